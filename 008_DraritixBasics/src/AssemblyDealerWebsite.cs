using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Website.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDealerWebsite : Attribute
    {
        /// <summary>
        /// Website.
        /// </summary>
        public string DealerWebsite { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyDealerWebsite"/> type.
        /// </summary>
        /// <param name="dealerWebsite">Website.</param>
        public AssemblyDealerWebsite(string dealerWebsite)
        {
            // No format check is made on the value. It is stored as given and fixed by the private
            // setter.
            DealerWebsite = dealerWebsite;
        }
    }
}
