using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Email-adres.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorEmail : Attribute
    {
        /// <summary>
        /// Email-adres.
        /// </summary>
        public string LicensorEmail { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicensorEmail"/> type.
        /// </summary>
        /// <param name="licensorEmail">Email-adres.</param>
        public AssemblyLicensorEmail(string licensorEmail)
        {
            // Kept as given, with no address-format check. A null value is stored as null without
            // any error.
            LicensorEmail = licensorEmail;
        }
    }
}
