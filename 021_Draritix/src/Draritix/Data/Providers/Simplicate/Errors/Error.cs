/*
 * Maps an error response body onto five properties, each bound to a JSON key through a
 * JsonProperty name and backed by a private field with a plain get and set. The nullable status
 * and timestamp let a reader tell an absent or null key from a real value, since either case
 * leaves them null instead of 0 or DateTime.MinValue.
 */
namespace Draritix.Data.Providers.Simplicate.Errors
{
    [DRABEDEXData(true)]
    [DRABEDEX(false)]
    public class Error
    {
        #region Private fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string shortError;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<int> status;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string message;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string path;

        /// <summary>
        /// Newtonsoft turns an ISO 8601 date string into this DateTime by default, and a null or
        /// missing key leaves it null.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> timestamp;
        #endregion

        #region Public properties
        /// <summary>
        /// The JSON key error binds to ShortError. The attribute name, not the property name, fixes
        /// the key, so the property can be renamed without changing what is read.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "error")]
        public string ShortError
        {
            get
            {
                return shortError;
            }

            set
            {
                shortError = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "status")]
        public System.Nullable<int> Status
        {
            get
            {
                return status;
            }

            set
            {
                status = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "message")]
        public string Message
        {
            get
            {
                return message;
            }

            set
            {
                message = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "path")]
        public string Path
        {
            get
            {
                return path;
            }

            set
            {
                path = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "timestamp")]
        public System.Nullable<System.DateTime> Timestamp
        {
            get
            {
                return timestamp;
            }

            set
            {
                timestamp = value;
            }
        }
        #endregion
    }
}
