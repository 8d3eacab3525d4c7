/*
 * Pairs a provider name with an external user id as two strings, each a plain get and set over a
 * private field. There are no JSON attributes, so the member names provider and extern_uid are the
 * keys when bound by name.
 */
namespace Draritix.Data.Providers.Slack.Users
{
    [DRABEDEXData(true)]
    [DRABEDEX(false)]
    public class Identity
    {
        #region Private fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string providerName;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string externUid;
        #endregion

        #region Public properties
        public string provider
        {
            get
            {
                return providerName;
            }

            set
            {
                providerName = value;
            }
        }

        /// <summary>
        /// extern_uid is text, so an id of any format is kept unchanged.
        /// </summary>
        public string extern_uid
        {
            get
            {
                return externUid;
            }

            set
            {
                externUid = value;
            }
        }
        #endregion
    }
}
