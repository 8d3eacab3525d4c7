/*
 * Holds two strings, a provider name and an external user id, behind fields hidden from the
 * debugger. With no naming attributes, a name-matching serializer binds keys spelled exactly
 * provider and extern_uid, and an absent key leaves null.
 */
using System.Diagnostics;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Twitter.Users
{
    public class Identity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string providerField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string extern_uidField;

        public string provider
        {
            get
            {
                return this.providerField;
            }
            set
            {
                this.providerField = value;
            }
        }

        public string extern_uid
        {
            get
            {
                return this.extern_uidField;
            }
            set
            {
                this.extern_uidField = value;
            }
        }
    }
}
