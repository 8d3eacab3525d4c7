using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Verkooporder Draritix Licentiering.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseProcessCode : Attribute
    {
        /// <summary>
        /// Licentieprocesnummer.
        /// </summary>
        public string LicenseProcessCode { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseProcessCode"/> type.
        /// </summary>
        /// <param name="licenseProcessCode">Verkooporder Draritix Licentiering.</param>
        public AssemblyLicenseProcessCode(string licenseProcessCode)
        {
            // Stored as given, with no format rule enforced. Only one process code may be applied
            // per assembly, and the private setter makes it read-only afterwards.
            LicenseProcessCode = licenseProcessCode;
        }
    }
}
