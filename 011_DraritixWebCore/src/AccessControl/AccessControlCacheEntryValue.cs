/*
 * Carries the result of one access control evaluation as stored in AccessControlCache: the
 * composite request key, the rule that matched and the resulting allow status. AccessAllowed
 * builds it only when a rule matched. On a cache hit it reads AccessControlElement back into its
 * out parameter and returns FinalAllowStatus.
 */
namespace Draritix.Web.Core.AccessControl
{
    /// <summary>
    /// Cached outcome of an access control evaluation.
    /// </summary>
    public class AccessControlCacheEntryValue
    {
        private string _key;
        private AccessControlElement _accessControlElement;
        private bool _finalAllowStatus;

        public AccessControlCacheEntryValue(
            string key
        ,   AccessControlElement accessControlElement
        ,   bool finalAllowStatus        
        )
        {
            // Assigns through the setters without checking any value, so a null key or element is
            // stored as given.
            this.Key = key;
            this.AccessControlElement = accessControlElement;
            this.FinalAllowStatus = finalAllowStatus;
        }

        public string Key
        {
            get
            {
                return _key;
            }

            set
            {
                _key = value;
            }
        }

        /// <summary>
        /// The access control element matching the request.
        /// </summary>
        public AccessControlElement AccessControlElement
        {
            get
            {
                return _accessControlElement;
            }

            set
            {
                _accessControlElement = value;
            }
        }

        /// <summary>
        /// The final allow status.
        /// </summary>
        public bool FinalAllowStatus
        {
            get
            {
                return _finalAllowStatus;
            }

            set
            {
                _finalAllowStatus = value;
            }
        }
    }
}
