using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Email-adres contactpersoon.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorContactPersonEmail : Attribute
    {
        /// <summary>
        /// Email-adres contactpersoon.
        /// </summary>
        public string LicensorContactPersonEmail { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicensorContactPersonEmail"/> type.
        /// </summary>
        /// <param name="licensorContactPersonEmail">Email-adres contactpersoon.</param>
        public AssemblyLicensorContactPersonEmail(string licensorContactPersonEmail)
        {
            // No format validation is applied to the address. It is independent of the licensor
            // contact name attribute, and either may be omitted.
            LicensorContactPersonEmail = licensorContactPersonEmail;
        }
    }
}
