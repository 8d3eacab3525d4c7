using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Email-adres contactpersoon.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseeContactPersonEmail : Attribute
    {
        /// <summary>
        /// Email-adres contactpersoon.
        /// </summary>
        public string LicenseeContactPersonEmail { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseeContactPersonEmail"/> type.
        /// </summary>
        /// <param name="licenseeContactPersonEmail">Email-adres contactpersoon.</param>
        public AssemblyLicenseeContactPersonEmail(string licenseeContactPersonEmail)
        {
            // Kept as given, without email-format checks. It stands apart from the contact name
            // attribute, and either may be present without the other.
            LicenseeContactPersonEmail = licenseeContactPersonEmail;
        }
    }
}
