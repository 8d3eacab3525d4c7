using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Naam van handelaar bij wie de licentie is aangekocht.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDealerName : Attribute
    {
        /// <summary>
        /// Naam van handelaar.
        /// </summary>
        /// <example>
        /// Draritix B.V.
        /// </example>
        public string DealerName { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyDealerName"/> type.
        /// </summary>
        /// <param name="dealerName">Naam van handelaar.</param>
        public AssemblyDealerName(string dealerName)
        {
            // Stored verbatim. The example in the existing comment is only illustrative, since the
            // code accepts any string, null included, and enforces nothing.
            DealerName = dealerName;
        }
    }
}
