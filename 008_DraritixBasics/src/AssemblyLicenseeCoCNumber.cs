using System;

namespace Draritix.Basics
{
    /// <summary>
    /// KvK-nummer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseeCoCNumber : Attribute
    {
        /// <summary>
        /// KvK-nummer.
        /// </summary>
        public string LicenseeCoCNumber { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseeCoCNumber"/> type.
        /// </summary>
        /// <param name="licenseeCoCNumber">KvK-nummer.</param>
        public AssemblyLicenseeCoCNumber(string licenseeCoCNumber)
        {
            // Held as a string, so leading zeros survive. No length or digit check is made, and
            // any text, or null, is accepted as the number.
            LicenseeCoCNumber = licenseeCoCNumber;
        }
    }
}
