using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Ondertekeningsplaats.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseSigningLocation : Attribute
    {
        /// <summary>
        /// Ondertekeningsplaats.
        /// </summary>
        public string LicenseSigningLocation { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseSigningLocation"/> type.
        /// </summary>
        /// <param name="licenseSigningLocation">Ondertekeningsplaats.</param>
        public AssemblyLicenseSigningLocation(string licenseSigningLocation)
        {
            // Copied without checks, so a null or empty location passes through unchanged. Because
            // AllowMultiple is false, the compiler rejects a second signing location on the same
            // assembly.
            LicenseSigningLocation = licenseSigningLocation;
        }
    }
}
