using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Bedrijfsnaam van licentiegebruiker.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseeName : Attribute
    {
        /// <summary>
        /// Bedrijfsnaam van licentiegebruiker.
        /// </summary>
        public string LicenseeName { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseeName"/> type.
        /// </summary>
        /// <param name="licenseeName">Bedrijfsnaam van de licentiegebruiker.</param>
        public AssemblyLicenseeName(string licenseeName)
        {
            // Assigned without validation, so an empty or null name is stored as given. The
            // private setter keeps the value fixed once the attribute is built.
            LicenseeName = licenseeName;
        }
    }
}
