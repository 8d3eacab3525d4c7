using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Website.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseeWebsite : Attribute
    {
        /// <summary>
        /// Website.
        /// </summary>
        public string LicenseeWebsite { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseeWebsite"/> type.
        /// </summary>
        /// <param name="licenseeWebsite">Website.</param>
        public AssemblyLicenseeWebsite(string licenseeWebsite)
        {
            // Not parsed as a URI, so any string is accepted and stored unchanged. Only one
            // licensee website is allowed per assembly.
            LicenseeWebsite = licenseeWebsite;
        }
    }
}
