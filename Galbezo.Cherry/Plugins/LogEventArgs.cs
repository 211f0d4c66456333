/*
 * Event data holding one text message, set once when constructed and then readable only.
 */
using System;

namespace Galbezo.Cherry.Plugins
{
    public class LogEventArgs : EventArgs
    {

        private string _message;

        public LogEventArgs(string message)
        {
            // Stored as passed, null included, with no check.
            _message = message;
        }

        public string Message
        {
            get
            {
                return _message;
            }
        }
    }
}
