/*
 * Models an error response as a list of error entries. Errors2 holds the list under the JSON key
 * errors, and each Error2 carries a numeric code plus three text fields bound by explicit key
 * names. Both classes are plain get and set over private fields, so the list and its items stay
 * exactly as deserialized.
 */
namespace Draritix.Data.Providers.Simplicate.Errors
{
    [DRABEDEX(false)]
    [DRABEDEXData(true)]
    public class Error2
    {
        #region Private fields
        /// <summary>
        /// Code is a non-nullable int. A missing code key leaves it at 0, and a JSON null for it
        /// makes Newtonsoft deserialization throw instead of yielding a value.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int code;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string type;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string message;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string errorMessage;
        #endregion

        #region Public properties
        [Newtonsoft.Json.JsonProperty("code")]
        public int Code
        {
            get
            {
                return code;
            }

            set
            {
                code = value;
            }
        }

        [Newtonsoft.Json.JsonProperty("type")]
        public string Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        [Newtonsoft.Json.JsonProperty("message")]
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

        /// <summary>
        /// error_message is bound separately from message and the two are never merged, so a caller
        /// reading one does not see text that arrived only in the other.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("error_message")]
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }

            set
            {
                errorMessage = value;
            }
        }
        #endregion
    }

    [DRABEDEX(false)]
    [DRABEDEXData(true)]
    public class Errors2
    {
        #region Private fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<Error2> errors;
        #endregion

        #region Public properties
        /// <summary>
        /// If the body has no errors key, the list stays null rather than empty, so callers must
        /// check for null before counting or iterating.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("errors")]
        public System.Collections.Generic.List<Error2> Errors
        {
            get
            {
                return errors;
            }

            set
            {
                errors = value;
            }
        }
        #endregion
    }
}
