using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Email-adres.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseeEmail : Attribute
    {
        /// <summary>
        /// Email-adres.
        /// </summary>
        public string LicenseeEmail { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseeEmail"/> type.
        /// </summary>
        /// <param name="licenseeEmail">Email-adres.</param>
        public AssemblyLicenseeEmail(string licenseeEmail)
        {
            // Not validated as an email address, so any string is accepted. Only one licensee
            // email may be applied per assembly.
            LicenseeEmail = licenseeEmail;
        }
    }
}
