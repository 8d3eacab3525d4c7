using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Naam contactpersoon.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorContactPersonName : Attribute
    {
        /// <summary>
        /// Naam contactpersoon.
        /// </summary>
        public string LicensorContactPersonName { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicensorContactPersonName"/> type.
        /// </summary>
        /// <param name="licensorContactPersonName">Naam contactpersoon.</param>
        public AssemblyLicensorContactPersonName(string licensorContactPersonName)
        {
            // Stored unchanged, null included. AllowMultiple false limits each assembly to one
            // licensor contact name.
            LicensorContactPersonName = licensorContactPersonName;
        }
    }
}
