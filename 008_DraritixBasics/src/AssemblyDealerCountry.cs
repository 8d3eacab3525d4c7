using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Land.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDealerCountry : Attribute
    {
        /// <summary>
        /// Land.
        /// </summary>
        public string DealerCountry { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyDealerCountry"/> type.
        /// </summary>
        /// <param name="dealerCountry">Land.</param>
        public AssemblyDealerCountry(string dealerCountry)
        {
            // Kept exactly as given, with no check on its content. Each assembly carries at most
            // one dealer country value.
            DealerCountry = dealerCountry;
        }
    }
}
