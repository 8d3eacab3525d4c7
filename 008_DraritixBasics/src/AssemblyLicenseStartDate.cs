using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Licentie ingangsdatum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseStartDate : Attribute
    {
        /// <summary>
        /// Datum.
        /// </summary>
        public DateTime? LicenseStartDateUtc { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseStartDate"/> type.
        /// </summary>
        /// <param name="licenseStartYear">Ingangsjaar.</param>
        /// <param name="licenseStartMonth">Ingangsmaand.</param>
        /// <param name="licenseStartDay">Ingangsdag.</param>
        public AssemblyLicenseStartDate(int licenseStartYear, int licenseStartMonth, int licenseStartDay)
        {
            // Midnight UTC on the given day, with the time always zero. Invalid parts like month
            // 13 or day 0 throw ArgumentOutOfRangeException, so a constructed instance always
            // holds a value.
            LicenseStartDateUtc = new DateTime(licenseStartYear, licenseStartMonth, licenseStartDay, 0, 0, 0, DateTimeKind.Utc);
        }
   }
}
