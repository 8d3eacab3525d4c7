/*
 * Holds an error read from JSON by Json.NET, mapping the "message" and "status-code" keys onto two
 * properties whose backing fields are hidden from the debugger so each value shows once.
 */
using Newtonsoft.Json;

using System.Diagnostics;


namespace Draritix.Data.Providers.Atlassian.JiraServiceDesk.Errors
{

    public class Error
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _message;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _statusCode;

        [JsonProperty("message")]
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
            }
        }

        /// <summary>
        /// Nullable, so it stays null when the JSON has no "status-code" key or gives it null.
        /// </summary>
        [JsonProperty("status-code")]
        public int? StatusCode
        {
            get
            {
                return _statusCode;
            }
            set
            {
                _statusCode = value;
            }
        }
    }
}
