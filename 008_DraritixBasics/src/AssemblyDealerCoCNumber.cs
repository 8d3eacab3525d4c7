using System;

namespace Draritix.Basics
{
    /// <summary>
    /// KvK-nummer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDealerCoCNumber : Attribute
    {
        /// <summary>
        /// KvK-nummer.
        /// </summary>
        public string DealerCoCNumber { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyDealerCoCNumber"/> type.
        /// </summary>
        /// <param name="dealerCoCNumber">KvK-nummer.</param>
        public AssemblyDealerCoCNumber(string dealerCoCNumber)
        {
            // Held as a string to keep leading zeros, with no digit or length check. Null and
            // empty values are stored as they are.
            DealerCoCNumber = dealerCoCNumber;
        }
    }
}
