using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Land.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorCountry : Attribute
    {
        /// <summary>
        /// Land.
        /// </summary>
        public string LicensorCountry { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicensorCountry"/> type.
        /// </summary>
        /// <param name="licensorCountry">Land.</param>
        public AssemblyLicensorCountry(string licensorCountry)
        {
            // Stored verbatim, without normalising or checking the country. The private setter
            // keeps the value fixed once the attribute has been constructed.
            LicensorCountry = licensorCountry;
        }
    }
}
