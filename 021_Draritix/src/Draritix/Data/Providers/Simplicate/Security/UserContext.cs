/*
 * Binds a user context object from JSON into an id, a name and a type. Each is a plain get and set
 * over a private field, with its key fixed by JsonProperty.
 */
namespace Draritix.Data.Providers.Simplicate.Security
{
    [DRABEDEXData(true)]
    [DRABEDEX(false)]
    public class UserContext
    {
        #region Private fields
        /// <summary>
        /// The id is a long, so values beyond the int range fit. A missing id key leaves it at 0.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long id;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string name;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string type;
        #endregion

        #region Public properties
        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public long Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "name")]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Type is kept as free text, and no set of allowed values is enforced here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "type")]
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
        #endregion
    }
}
