/*
 * Error body model for Newtonsoft.Json. It holds a nullable error code, a developer-facing message
 * and an error id, each bound to a JSON key of the same name.
 */
using System.Diagnostics;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.VismaEAccounting.Errors
{
    public class RootObject
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? errorCodeField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string developerErrorMessageField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string errorIdField;

        /// <summary>
        /// Nullable, so a missing or null ErrorCode stays null instead of 0. Callers can then tell
        /// a reply with no code from one with code zero.
        /// </summary>
        [JsonProperty("ErrorCode")]
        public int? ErrorCode
        {
            get
            {
                return errorCodeField;
            }
            set
            {
                errorCodeField = value;
            }
        }

        [JsonProperty("DeveloperErrorMessage")]
        public string DeveloperErrorMessage
        {
            get
            {
                return developerErrorMessageField;
            }
            set
            {
                developerErrorMessageField = value;
            }
        }

        [JsonProperty("ErrorId")]
        public string ErrorId
        {
            get
            {
                return errorIdField;
            }
            set
            {
                errorIdField = value;
            }
        }
    }
}
