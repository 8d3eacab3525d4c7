using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Naam ondertekenaar van licentieverlener.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorSignatoryName : Attribute
    {
        /// <summary>
        /// Naam ondertekenaar.
        /// </summary>
        public string LicensorSignatoryName { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicensorSignatoryName"/> type.
        /// </summary>
        /// <param name="licensorSignatoryName">Naam ondertekenaar.</param>
        public AssemblyLicensorSignatoryName(string licensorSignatoryName)
        {
            // Kept as passed, with no validation. Only one licensor signatory name may be applied
            // to an assembly.
            LicensorSignatoryName = licensorSignatoryName;
        }
    }
}
