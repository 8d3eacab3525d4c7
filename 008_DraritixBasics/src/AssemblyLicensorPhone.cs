using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Telefoon.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorPhone : Attribute
    {
        /// <summary>
        /// Telefoon.
        /// </summary>
        public string LicensorPhone { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicensorPhone"/> type.
        /// </summary>
        /// <param name="licensorPhone">Telefoon.</param>
        public AssemblyLicensorPhone(string licensorPhone)
        {
            // Stored as given, with no normalisation of spaces or prefixes. The value is fixed by
            // the private setter.
            LicensorPhone = licensorPhone;
        }
    }
}
