/*
 * A TextBox whose native edit control gets the ES_NUMBER style, so Windows lets the user type only
 * digits into it.
 */
using System.Windows.Forms;

namespace Galbezo.Cherry.Plugins.Jsonp
{
    public class NumericTextBox : TextBox
    {
        private static readonly int _ES_NUMBER = 0x2000;

        // http://msdn.microsoft.com/ja-jp/library/system.windows.forms.control.createparams.aspx
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;

                cp.Style |= _ES_NUMBER;

                return cp;
            }
        }
    }
}
