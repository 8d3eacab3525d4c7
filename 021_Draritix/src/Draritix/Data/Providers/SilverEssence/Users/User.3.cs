/*
 * Holds one user profile as ten string properties, each a plain get and set over its own private
 * field with no checks, conversion or defaults. Nothing is computed or validated: a value that is
 * set comes back unchanged, and a property never set returns null. The properties carry no JSON
 * attributes, so when the type is serialized by member name their own lowercase names, such as id,
 * bio and age_range, are the keys. Renaming a property therefore changes its key.
 */
namespace Draritix.Data.Providers.SilverEssence.Users
{
    [DRABEDEXData(true)]
    [DRABEDEX(false)]
    public class User
    {
        #region Private fields
        /// <summary>
        /// Every backing field is hidden from debugger variable windows, so a debugger shows only
        /// the public properties even though the fields hold the data.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string userId;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string aboutText;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string ageRange;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string biography;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string birthdayText;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string contextValue;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string coverValue;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string currencyCode;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string userName;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string emailAddress;
        #endregion

        #region Public properties
        /// <summary>
        /// The identifier is a string, not a number, so it passes through exactly as received,
        /// including leading zeros or non-digit characters.
        /// </summary>
        public string id
        {
            get
            {
                return userId;
            }

            set
            {
                userId = value;
            }
        }

        public string about
        {
            get
            {
                return aboutText;
            }

            set
            {
                aboutText = value;
            }
        }

        /// <summary>
        /// The underscore in age_range is part of the member name, so it matches a snake_case key
        /// when bound by name. The range stays free text and is not parsed into numbers.
        /// </summary>
        public string age_range
        {
            get
            {
                return ageRange;
            }

            set
            {
                ageRange = value;
            }
        }

        public string bio
        {
            get
            {
                return biography;
            }

            set
            {
                biography = value;
            }
        }

        /// <summary>
        /// The birthday stays text and no date parsing happens here, so any format that is set
        /// comes back unchanged.
        /// </summary>
        public string birthday
        {
            get
            {
                return birthdayText;
            }

            set
            {
                birthdayText = value;
            }
        }

        public string context
        {
            get
            {
                return contextValue;
            }

            set
            {
                contextValue = value;
            }
        }

        public string cover
        {
            get
            {
                return coverValue;
            }

            set
            {
                coverValue = value;
            }
        }

        public string currency
        {
            get
            {
                return currencyCode;
            }

            set
            {
                currencyCode = value;
            }
        }

        public string name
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

        public string email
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
        #endregion
    }
}
