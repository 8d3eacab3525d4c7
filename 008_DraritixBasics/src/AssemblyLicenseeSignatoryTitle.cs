using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Titel ondertekening namens licentiegebruiker.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseeSignatoryTitle : Attribute
    {
        /// <summary>
        /// Titel ondertekening namens licentiegebruiker.
        /// </summary>
        public string LicenseeSignatoryTitle { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseeSignatoryTitle"/> type.
        /// </summary>
        /// <param name="licenseeSignatoryTitle">Titel ondertekenaar.</param>
        public AssemblyLicenseeSignatoryTitle(string licenseeSignatoryTitle)
        {
            // Free text, stored unchanged. Because only one instance is allowed per assembly, a
            // single title covers the whole licensee side.
            LicenseeSignatoryTitle = licenseeSignatoryTitle;
        }
    }
}
