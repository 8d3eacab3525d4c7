using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Licentienummer (intern bij Draritix).
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseCode: Attribute
    {
        /// <summary>
        /// Code met licentienummer.
        /// </summary>
        public string LicenseCode { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseCode"/> type.
        /// </summary>
        /// <param name="licenseCode">Code met licentienummer.</param>
        public AssemblyLicenseCode(string licenseCode)
        {
            // Stored exactly as passed, with no trimming, format check or null check. Private
            // setter keeps it fixed after construction; AllowMultiple false permits one code per
            // assembly.
            LicenseCode = licenseCode;
        }
    }
}
