using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Postcode NL 9999AA.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicenseePostalCode : Attribute
    {
        /// <summary>
        /// Postcode NL 9999AA.
        /// </summary>
        public string LicenseePostalCode { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicenseePostalCode"/> type.
        /// </summary>
        /// <param name="licenseePostalCode">Postcode NL 9999AA.</param>
        public AssemblyLicenseePostalCode(string licenseePostalCode)
        {
            // The 9999AA pattern in the comments is not enforced. Any string, including a
            // space-separated or foreign code, is stored unchanged by this constructor.
            LicenseePostalCode = licenseePostalCode;
        }
    }
}
