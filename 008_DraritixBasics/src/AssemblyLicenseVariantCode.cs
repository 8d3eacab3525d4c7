using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Licentievariant.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseVariantCode : Attribute
    {
        /// <summary>
        /// Code met licentievariant.
        /// </summary>
        public string LicenseVariantCode { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseVariantCode"/> type.
        /// </summary>
        /// <param name="licenseVariantCode">Code met licentievariant.</param>
        public AssemblyLicenseVariantCode(string licenseVariantCode)
        {
            // Stored verbatim and never compared against any known list of variants. The private
            // setter means reflection readers see the value exactly as it was applied.
            LicenseVariantCode = licenseVariantCode;
        }
    }
}
