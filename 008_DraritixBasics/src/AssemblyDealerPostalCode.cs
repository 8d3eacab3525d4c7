using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Postcode NL 9999AA.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDealerPostalCode : Attribute
    {
        /// <summary>
        /// Postcode NL 9999AA.
        /// </summary>
        public string DealerPostalCode { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyDealerPostalCode"/> type.
        /// </summary>
        /// <param name="dealerPostalCode">Postcode NL 9999AA.</param>
        public AssemblyDealerPostalCode(string dealerPostalCode)
        {
            // The postcode format is not validated at any point. Whatever string is passed, null
            // included, becomes the value that reflection readers see.
            DealerPostalCode = dealerPostalCode;
        }
    }
}
