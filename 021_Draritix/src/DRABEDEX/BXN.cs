/*
 * Holds an identifier, a number and a name as three strings, each read and written through a plain
 * property with no checks, so null and empty values are stored as given. Uniqueness of Id and
 * Number is not enforced here and must be kept by whoever fills the object.
 */
using System.Diagnostics;

namespace DRABEDEX
{
    [QVX(0)]
    [HVX(1)]
    internal class BXN
    {
        /// <summary>
        /// Hiding the backing fields from the debugger leaves only the properties visible, so each
        /// value shows once when inspected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string id_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string number_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name_;

        /// <summary>
        /// Unique identifier.
        /// </summary>
        public string Id
        {
            get
            {
                return id_;
            }

            set
            {
                id_ = value;
            }
        }

        /// <summary>
        /// Unique number.
        /// </summary>
        public string Number
        {
            get
            {
                return number_;
            }

            set
            {
                number_ = value;
            }
        }

        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            get
            {
                return name_;
            }

            set
            {
                name_ = value;
            }
        }
    }
}
