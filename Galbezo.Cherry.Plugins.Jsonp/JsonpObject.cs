/*
 * Carries one reply from a time server: an id, a client timestamp, the server timestamp, the
 * TAI−UTC offset in whole seconds and the next leap-second instant. Deserialize strips the jsont(
 * … ) wrapper with a regular expression, parses the inner JSON into a dictionary and copies the
 * five values into a fresh instance. Serialize writes them back in the same wrapper, and ToString
 * renders them as UTC lines for logging. Only Initialize and Deserialize set the fields, so a
 * newly constructed object reports the epoch and zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace Galbezo.Cherry.Plugins.Jsonp
{
    public class JsonpObject
    {
        public JsonpObject()
        {
            Initialize();
        }

        private void Initialize()
        {
            _id = "";
            _client_timestamp = new PosixTimestamp();
            _server_timestamp = new PosixTimestamp();
            _tai_utc_difference = 0;
            _next_leap_second_event = new PosixTimestamp();
        }

        public string Id
        { get { return _id; } }

        private string _id;

        public PosixTimestamp ClientTimestamp
        { get { return _client_timestamp; } }

        private PosixTimestamp _client_timestamp;

        public PosixTimestamp ServerTimestamp
        { get { return _server_timestamp; } }

        private PosixTimestamp _server_timestamp;

        public int TaiUtcDifference
        { get { return _tai_utc_difference; } }

        private int _tai_utc_difference;

        public PosixTimestamp NextLeapSecondEvent
        { get { return _next_leap_second_event; } }

        private PosixTimestamp _next_leap_second_event;

        public string Serialize()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("jsont( {\n");
            sb.AppendFormat(" \"id\": \"{0}\",\n", Id);
            // Right-aligned to 14 characters with three decimals, e.g. "  10000000.250", with a
            // decimal point whatever the current culture.
            sb.AppendFormat(CultureInfo.InvariantCulture, " \"it\": {0,14:F3},\n", ClientTimestamp.ToDouble());
            sb.AppendFormat(CultureInfo.InvariantCulture, " \"st\": {0,14:F3},\n", ServerTimestamp.ToDouble());
            sb.AppendFormat(" \"leap\": {0},\n", TaiUtcDifference);
            // F0 keeps whole seconds only, rounding away any fractional part of the leap-second
            // instant.
            sb.AppendFormat(CultureInfo.InvariantCulture, " \"next\": {0:F0}\n", NextLeapSecondEvent.ToDouble());
            sb.Append("} )\n");

            return sb.ToString();
        }

        public static JsonpObject Deserialize(string jsonp)
        {
            // The capture takes everything between the parentheses but may not itself contain a
            // ')', so a payload with a ')' anywhere, even inside a string, fails the match and
            // throws.
            Regex regex = new Regex(@"^\s*jsont\s*\((?<json>[^\)]*)\)\s*$");
            Match m = regex.Match(jsonp);

            if (!m.Success)
            {
                throw new Exception("format unmatched.");
            }

            string json = m.Groups["json"].Value;

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // The cast assumes the top-level JSON is an object, and any key missing below throws
            // KeyNotFoundException instead of leaving a default.
            Dictionary<string, object> dict = (Dictionary<string, object>)serializer.DeserializeObject(json);

            JsonpObject jo = new JsonpObject();
            jo._id = (string)        dict["id"];
            jo._client_timestamp = new PosixTimestamp(Convert.ToDouble(dict["it"]));
            jo._server_timestamp = new PosixTimestamp(Convert.ToDouble(dict["st"]));
            jo._tai_utc_difference = Convert.ToInt32( dict["leap"]);
            jo._next_leap_second_event = new PosixTimestamp(Convert.ToDouble(dict["next"]));

            return jo;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("id: {0}\n", Id);
            // The literal Z is accurate because every PosixTimestamp holds a UTC DateTime.
            sb.AppendFormat("it: {0}\n", ClientTimestamp.Value.ToString(@"yyyy-MM-dd\THH:mm:ss.fff\Z"));
            sb.AppendFormat("st: {0}\n", ServerTimestamp.Value.ToString(@"yyyy-MM-dd\THH:mm:ss.fff\Z"));
            sb.AppendFormat("leap: {0}\n", TaiUtcDifference);
            sb.AppendFormat("next: {0}\n", NextLeapSecondEvent.Value.ToString(@"yyyy-MM-dd\THH:mm:ss.fff\Z"));

            return sb.ToString();
        }
    }
}
