using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Straat en huisnummer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorAddress : Attribute
    {
        /// <summary>
        /// Straat en huisnummer.
        /// </summary>
        public string LicensorAddress { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicensorAddress"/> type.
        /// </summary>
        /// <param name="licensorAddress">Straat en huisnummer.</param>
        public AssemblyLicensorAddress(string licensorAddress)
        {
            // Stored unchanged, with street and number kept together in one string. Only one
            // licensor address is allowed per assembly, and it is read-only afterwards.
            LicensorAddress = licensorAddress;
        }
    }
}
