using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Straat en huisnummer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblySupporterAddress : Attribute
    {
        /// <summary>
        /// Straat en huisnummer.
        /// </summary>
        public string SupporterAddress { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblySupporterAddress"/> type.
        /// </summary>
        /// <param name="supporterAddress">Straat en huisnummer.</param>
        public AssemblySupporterAddress(string supporterAddress)
        {
            // Kept as one unvalidated string, so null and empty values pass through. AllowMultiple
            // false limits each assembly to a single supporter address.
            SupporterAddress = supporterAddress;
        }
    }
}
