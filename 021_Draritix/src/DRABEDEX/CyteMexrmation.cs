/*
 * A mutable holder for nine independent string values, created empty and filled through plain get
 * and set properties. No property validates, converts or derives anything, and no value depends on
 * another, so callers may set them in any order and read back exactly what they stored.
 */
namespace DRABEDEX
{
    internal class CyteMexrmation
    {
        /// <summary>
        /// Every backing field starts as null because the constructor assigns nothing, so a
        /// property that is never set reads back as null rather than an empty string.
        /// </summary>
        private string id;

        private string number;

        private string name;

        private string phoneNumber;

        private string faxNumber;

        private string email;

        private string website;

        /// <summary>
        /// Held as text like the others, so whatever string is set, including leading zeros or
        /// surrounding spaces, comes back exactly as given.
        /// </summary>
        private string loonaangifteTijdvak;

        private string kvkNr;

        /// <summary>
        /// Leaves all nine values null; no setter reads another field, so there is no required
        /// order for filling them in.
        /// </summary>
        public CyteMexrmation()
        {
        }

        public string ID
        {
            // DebuggerNonUserCode marks the accessor as non-user code, so a debugger with Just My
            // Code enabled steps over it rather than into it; every accessor in this class carries
            // the same attribute.
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.id;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.id = value;
            }
        }

        public string Number
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.number;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.number = value;
            }
        }

        public string Name
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.name;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.name = value;
            }
        }

        public string PhoneNumber
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.phoneNumber;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.phoneNumber = value;
            }
        }

        public string FaxNumber
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.faxNumber;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.faxNumber = value;
            }
        }

        public string Email
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.email;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.email = value;
            }
        }

        public string Website
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.website;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.website = value;
            }
        }

        public string LoonaangifteTijdvak
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.loonaangifteTijdvak;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.loonaangifteTijdvak = value;
            }
        }

        /// <summary>
        /// Setting replaces the stored value without comparing it to the old one, so null, empty or
        /// repeated assignments are all accepted silently.
        /// </summary>
        public string KvkNr
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.kvkNr;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.kvkNr = value;
            }
        }
    }
}
