/*
 * Binds an error body holding a numeric code and a description, reading the keys error_code and
 * error_description through JsonProperty into private fields via plain setters.
 */
namespace Draritix.Data.Providers.Snelstart.Errors
{
    [DRABEDEX(false)]
    [DRABEDEXData(true)]
    public class RootObject
    {
        #region Private fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int errorCode;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string errorDescription;
        #endregion

        #region Public properties
        /// <summary>
        /// error_code is a non-nullable int, so a missing key leaves 0, which cannot be told apart
        /// from a real code of 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("error_code")]
        public int error_code
        {
            get
            {
                return errorCode;
            }

            set
            {
                errorCode = value;
            }
        }

        [Newtonsoft.Json.JsonProperty("error_description")]
        public string error_description
        {
            get
            {
                return errorDescription;
            }

            set
            {
                errorDescription = value;
            }
        }
        #endregion
    }
}
