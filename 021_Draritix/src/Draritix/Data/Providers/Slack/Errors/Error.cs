/*
 * Holds an error reply as two strings, error and message, each a plain get and set over a private
 * field. There are no JSON attributes, so the lowercase property names themselves are the keys
 * when bound by name.
 */
namespace Draritix.Data.Providers.Slack.Errors
{
    [DRABEDEXData(true)]
    [DRABEDEX(false)]
    public class Error
    {
        #region Private fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string errorText;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string messageText;
        #endregion

        #region Public properties
        /// <summary>
        /// Either string stays null if its key is absent.
        /// </summary>
        public string error
        {
            get
            {
                return errorText;
            }

            set
            {
                errorText = value;
            }
        }

        public string message
        {
            get
            {
                return messageText;
            }

            set
            {
                messageText = value;
            }
        }
        #endregion
    }
}
