using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Klantvriendelijke omschrijving van de licentie.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseDescription : Attribute
    {
        /// <summary>
        /// Omschrijving van de licentie.
        /// </summary>
        public string LicenseDescription { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseDescription"/> type.
        /// </summary>
        /// <param name="licenseDescription">Omschrijving van de licentie.</param>
        public AssemblyLicenseDescription(string licenseDescription)
        {
            // Kept verbatim, null included, since nothing here checks the input. Only one
            // description may be applied per assembly, and Inherited false keeps it from spreading
            // to derived targets.
            LicenseDescription = licenseDescription;
        }
    }
}
