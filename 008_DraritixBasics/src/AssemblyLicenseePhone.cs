using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Telefoon.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseePhone : Attribute
    {
        /// <summary>
        /// Telefoon.
        /// </summary>
        public string LicenseePhone { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseePhone"/> type.
        /// </summary>
        /// <param name="licenseePhone">Telefoon.</param>
        public AssemblyLicenseePhone(string licenseePhone)
        {
            // Free text, so no number format, country prefix or length rule is enforced. Only one
            // licensee phone is allowed per assembly.
            LicenseePhone = licenseePhone;
        }
    }
}
