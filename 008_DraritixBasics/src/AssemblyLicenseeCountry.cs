using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Land.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseeCountry : Attribute
    {
        /// <summary>
        /// Land.
        /// </summary>
        public string LicenseeCountry { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseeCountry"/> type.
        /// </summary>
        /// <param name="licenseeCountry">Land.</param>
        public AssemblyLicenseeCountry(string licenseeCountry)
        {
            // Free text with no country-code rule applied, so any string is accepted. Only one
            // instance is allowed per assembly, and the value is read-only afterwards.
            LicenseeCountry = licenseeCountry;
        }
    }
}
