using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Woonplaats.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDealerCity : Attribute
    {
        /// <summary>
        /// Woonplaats.
        /// </summary>
        public string DealerCity { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyDealerCity"/> type.
        /// </summary>
        /// <param name="dealerCity">Woonplaats.</param>
        public AssemblyDealerCity(string dealerCity)
        {
            // Copied without checks, so null is kept as null. Each assembly can carry at most one
            // dealer city under AllowMultiple false.
            DealerCity = dealerCity;
        }
    }
}
