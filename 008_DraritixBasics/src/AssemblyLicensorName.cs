using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Licentieverlener.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorName : Attribute
    {
        /// <summary>
        /// Bedrijfsnaam van de licentieverlener.
        /// </summary>
        public string LicensorName { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicensorName"/> type.
        /// </summary>
        /// <param name="licensorName">Bedrijfsnaam van de licentieverlener.</param>
        public AssemblyLicensorName(string licensorName)
        {
            // No validation takes place; the string is kept as passed. A single instance per
            // assembly is enforced by AllowMultiple false on the usage attribute.
            LicensorName = licensorName;
        }
    }
}
