using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Email-adres ondertekenaar namens licentieverlener.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorSignatoryEmail : Attribute
    {
        /// <summary>
        /// Email-adres ondertekenaar namens licentieverlener.
        /// </summary>
        public string LicensorSignatoryEmail { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicensorSignatoryEmail"/> type.
        /// </summary>
        /// <param name="licensorSignatoryEmail">Email-adres.</param>
        public AssemblyLicensorSignatoryEmail(string licensorSignatoryEmail)
        {
            // Stored verbatim without any email-format check. It is read-only afterwards and
            // limited to one instance per assembly.
            LicensorSignatoryEmail = licensorSignatoryEmail;
        }
    }
}
