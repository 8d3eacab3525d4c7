using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Naam contactpersoon.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseeContactPersonName : Attribute
    {
        /// <summary>
        /// Naam contactpersoon.
        /// </summary>
        public string LicenseeContactPersonName { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseeContactPersonName"/> type.
        /// </summary>
        /// <param name="licenseeContactPersonName">Naam contactpersoon.</param>
        public AssemblyLicenseeContactPersonName(string licenseeContactPersonName)
        {
            // A single instance per assembly, so only one licensee contact name can be recorded.
            // The string is stored verbatim, with no checks.
            LicenseeContactPersonName = licenseeContactPersonName;
        }
    }
}
