using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Straat en huisnummer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDealerAddress : Attribute
    {
        /// <summary>
        /// Straat en huisnummer.
        /// </summary>
        public string DealerAddress { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyDealerAddress"/> type.
        /// </summary>
        /// <param name="dealerAddress">Straat en huisnummer.</param>
        public AssemblyDealerAddress(string dealerAddress)
        {
            // Stored verbatim, without checks on its content. Street and house number share this
            // one value, and it is fixed once the attribute is built.
            DealerAddress = dealerAddress;
        }
    }
}
