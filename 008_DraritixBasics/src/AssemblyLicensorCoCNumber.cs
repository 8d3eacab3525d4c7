using System;

namespace Draritix.Basics
{
    /// <summary>
    /// KvK-nummer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorCoCNumber : Attribute
    {
        /// <summary>
        /// KvK-nummer.
        /// </summary>
        public string LicensorCoCNumber { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicensorCoCNumber"/> type.
        /// </summary>
        /// <param name="licensorCoCNumber">KvK-nummer.</param>
        public AssemblyLicensorCoCNumber(string licensorCoCNumber)
        {
            // A string rather than a number, which keeps leading zeros intact. Nothing here checks
            // the length or whether the characters are digits.
            LicensorCoCNumber = licensorCoCNumber;
        }
    }
}
