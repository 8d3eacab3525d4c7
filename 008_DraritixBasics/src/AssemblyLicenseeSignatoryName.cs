using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Naam ondertekening namens licentiegebruiker.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseeSignatoryName : Attribute
    {
        /// <summary>
        /// Naam ondertekenaar.
        /// </summary>
        public string LicenseeSignatoryName { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseeSignatoryName"/> type.
        /// </summary>
        /// <param name="licenseeSignatoryName">Naam ondertekenaar.</param>
        public AssemblyLicenseeSignatoryName(string licenseeSignatoryName)
        {
            // Assigned verbatim, and only one per assembly. The value is fixed by the private
            // setter once the attribute has been built.
            LicenseeSignatoryName = licenseeSignatoryName;
        }
    }
}
