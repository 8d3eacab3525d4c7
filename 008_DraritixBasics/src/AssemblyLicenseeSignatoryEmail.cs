using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Email-adres ondertekenaar namens licentiegebruiker.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseeSignatoryEmail : Attribute
    {
        /// <summary>
        /// Email-adres.
        /// </summary>
        public string LicenseeSignatoryEmail { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseeSignatoryEmail"/> type.
        /// </summary>
        /// <param name="licenseeSignatoryEmail">Email-adres ondertekenaar licentiegebruiker.</param>
        public AssemblyLicenseeSignatoryEmail(string licenseeSignatoryEmail)
        {
            // Not checked as an email address, and null passes through. It is not tied to the
            // signatory name attribute in any way.
            LicenseeSignatoryEmail = licenseeSignatoryEmail;
        }
    }
}
