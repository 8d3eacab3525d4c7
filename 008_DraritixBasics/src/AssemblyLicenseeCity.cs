using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Woonplaats.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseeCity : Attribute
    {
        /// <summary>
        /// Woonplaats.
        /// </summary>
        public string LicenseeCity { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseeCity"/> type.
        /// </summary>
        /// <param name="licenseeCity">Woonplaats.</param>
        public AssemblyLicenseeCity(string licenseeCity)
        {
            // Assigned unchanged, so null and empty values pass through. Only one licensee city is
            // allowed per assembly, and it is fixed after construction.
            LicenseeCity = licenseeCity;
        }
    }
}
