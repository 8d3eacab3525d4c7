using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Ondertekeningsdatum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseSigningDate : Attribute
    {
        /// <summary>
        /// Datum.
        /// </summary>
        public DateTime? LicenseSigningDateUtc { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseSigningDate"/> type.
        /// </summary>
        /// <param name="licenseSigningYear">Ondertekeningsjaar.</param>
        /// <param name="licenseSigningMonth">Ondertekeningsmaand.</param>
        /// <param name="licenseSigningDay">Ondertekeningsdag.</param>
        public AssemblyLicenseSigningDate(int licenseSigningYear, int licenseSigningMonth, int licenseSigningDay)
        {
            // Builds midnight UTC from the three parts. An impossible date such as year 2023,
            // month 2, day 30 throws ArgumentOutOfRangeException when the attribute is read, so
            // the property is never null here.
            LicenseSigningDateUtc = new DateTime(licenseSigningYear, licenseSigningMonth, licenseSigningDay, 0, 0, 0, DateTimeKind.Utc);
        }
   }
}
