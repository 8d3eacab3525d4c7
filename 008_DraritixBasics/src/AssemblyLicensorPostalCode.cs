using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Postcode NL 9999AA.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorPostalCode : Attribute
    {
        /// <summary>
        /// Postcode NL 9999AA.
        /// </summary>
        public string LicensorPostalCode { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicensorPostalCode"/> type.
        /// </summary>
        /// <param name="licensorPostalCode">Postcode NL 9999AA.</param>
        public AssemblyLicensorPostalCode(string licensorPostalCode)
        {
            // The pattern named in the comments is never checked here. The value is kept exactly
            // as passed, so readers that need a fixed format must validate it themselves.
            LicensorPostalCode = licensorPostalCode;
        }
    }
}
