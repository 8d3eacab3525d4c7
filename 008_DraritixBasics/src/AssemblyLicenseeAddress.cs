using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Straat en huisnummer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseeAddress : Attribute
    {
        /// <summary>
        /// Straat en huisnummer.
        /// </summary>
        public string LicenseeAddress { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseeAddress"/> type.
        /// </summary>
        /// <param name="licenseeAddress">Straat en huisnummer.</param>
        public AssemblyLicenseeAddress(string licenseeAddress)
        {
            // Street and number go in one string, stored as given. The code does not split the two
            // parts or check them, so any text is accepted.
            LicenseeAddress = licenseeAddress;
        }
    }
}
