/*
 * Binds a paged list of users. RootObject holds the page as a User array plus two page counters,
 * and each User nests one UserRole object alongside scalar fields. Data flows one way, from the
 * JSON keys named in JsonProperty attributes into private fields through plain setters; nothing is
 * computed, validated or kept in sync between the classes. User carries two parallel role
 * descriptions, the nested UserRole and the text UserRoleString, and neither is derived from the
 * other.
 */
namespace Draritix.Data.Providers.Simplicate.Users
{
    /// <summary>
    /// Holds a role as an id, a name and a list of role strings. The lowercase property names are
    /// C# names only, because JsonProperty fixes the keys.
    /// </summary>
    [DRABEDEXData(true)]
    [DRABEDEX(false)]
    public class UserRole
    {
        #region Private fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int roleId;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string roleName;

        /// <summary>
        /// The roles list stays null if its key is missing, while an empty JSON array gives an
        /// empty list. Null and empty therefore reach callers as different values.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<string> roleList;
        #endregion

        #region Public properties
        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public int id
        {
            get
            {
                return roleId;
            }

            set
            {
                roleId = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "name")]
        public string name
        {
            get
            {
                return roleName;
            }

            set
            {
                roleName = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "roles")]
        public System.Collections.Generic.List<string> roles
        {
            get
            {
                return roleList;
            }

            set
            {
                roleList = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// User properties are PascalCase while several keys are lowercase: FullName is read from
    /// fullname and UserName from username. The attribute strings, not the property names, define
    /// the keys.
    /// </summary>
    [DRABEDEXData(true)]
    [DRABEDEX(false)]
    public class User
    {
        #region Private fields
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int id;

        /// <summary>
        /// Version is a plain int copied from the version key, and nothing here reads or increments
        /// it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int version;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string fullName;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string emailAddress;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string schema;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private UserRole userRole;

        /// <summary>
        /// EmployeeId is nullable, so a null or missing employeeId key leaves null rather than 0.
        /// Id and Version are plain ints and fall back to 0 when their keys are absent.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<int> employeeId;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string userName;

        /// <summary>
        /// userRoleString is bound from its own key and is not built from userRole. The two can
        /// disagree, or one can be null while the other is set.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string userRoleString;
        #endregion

        #region Public properties
        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public int Id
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

        [Newtonsoft.Json.JsonProperty(PropertyName = "version")]
        public int Version
        {
            get
            {
                return version;
            }

            set
            {
                version = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "fullname")]
        public string FullName
        {
            get
            {
                return fullName;
            }

            set
            {
                fullName = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "email")]
        public string EmailAddress
        {
            get
            {
                return emailAddress;
            }

            set
            {
                emailAddress = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "schema")]
        public string Schema
        {
            get
            {
                return schema;
            }

            set
            {
                schema = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "userRole")]
        public UserRole UserRole
        {
            get
            {
                return userRole;
            }

            set
            {
                userRole = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "employeeId")]
        public System.Nullable<int> EmployeeId
        {
            get
            {
                return employeeId;
            }

            set
            {
                employeeId = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "username")]
        public string UserName
        {
            get
            {
                return userName;
            }

            set
            {
                userName = value;
            }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "userRoleString")]
        public string UserRoleString
        {
            get
            {
                return userRoleString;
            }

            set
            {
                userRoleString = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds one page of users. Content holds the items, and Size and TotalPages are read as
    /// separate numbers.
    /// </summary>
    [DRABEDEXData(true)]
    [DRABEDEX(false)]
    public class RootObject
    {
        #region Private fields
        /// <summary>
        /// Content is an array, not a list. A missing content key leaves it null, so check it
        /// before reading Length.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private User[] content;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int size;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int totalPages;
        #endregion

        #region Public properties
        [Newtonsoft.Json.JsonProperty(PropertyName = "content")]
        public User[] Content
        {
            get
            {
                return content;
            }

            set
            {
                content = value;
            }
        }

        /// <summary>
        /// Size is read from its own key and never compared with Content.Length. For example, a
        /// body with size 20 and three users yields Size 20 and Length 3, as they stand.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "size")]
        public int Size
        {
            get
            {
                return size;
            }

            set
            {
                size = value;
            }
        }

        /// <summary>
        /// TotalPages is likewise copied as given, and nothing here requests further pages from it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "totalPages")]
        public int TotalPages
        {
            get
            {
                return totalPages;
            }

            set
            {
                totalPages = value;
            }
        }
        #endregion
    }
}
