using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Licentiekosten in EUR.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseInvestmentEur : Attribute
    {
        /// <summary>
        /// Licentiekosten in EUR.
        /// </summary>
        public int LicenseInvestmentEur { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseInvestmentEur"/> type.
        /// </summary>
        /// <param name="licenseInvestmentEur">Licentiekosten in EUR.</param>
        public AssemblyLicenseInvestmentEur(int licenseInvestmentEur)
        {
            // Plain int with no range check, so zero or negative amounts are accepted unchanged. A
            // literal value is required here, because attribute arguments must be constants.
            LicenseInvestmentEur = licenseInvestmentEur;
        }
    }
}
