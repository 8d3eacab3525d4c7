using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Woonplaats.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorCity : Attribute
    {
        /// <summary>
        /// Woonplaats.
        /// </summary>
        public string LicensorCity { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicensorCity"/> type.
        /// </summary>
        /// <param name="licensorCity">Woonplaats.</param>
        public AssemblyLicensorCity(string licensorCity)
        {
            // Stored as passed, without checks. AllowMultiple false prevents a second licensor
            // city from being applied to the same assembly.
            LicensorCity = licensorCity;
        }
    }
}
