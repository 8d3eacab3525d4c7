using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Website.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorWebsite : Attribute
    {
        /// <summary>
        /// Website.
        /// </summary>
        public string LicensorWebsite { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicensorWebsite"/> type.
        /// </summary>
        /// <param name="licensorWebsite">Website.</param>
        public AssemblyLicensorWebsite(string licensorWebsite)
        {
            // Kept as plain text and never checked for a valid address. The value is read-only
            // after construction.
            LicensorWebsite = licensorWebsite;
        }
    }
}
