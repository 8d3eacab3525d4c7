using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Naam contactpersoon.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDealerContactPersonName : Attribute
    {
        /// <summary>
        /// Naam contactpersoon.
        /// </summary>
        public string DealerContactPersonName { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyDealerContactPersonName"/> type.
        /// </summary>
        /// <param name="dealerContactPersonName">Naam contactpersoon.</param>
        public AssemblyDealerContactPersonName(string dealerContactPersonName)
        {
            // Only one contact name fits per assembly, since AllowMultiple is false. Several
            // contacts would therefore have to share this single string.
            DealerContactPersonName = dealerContactPersonName;
        }
    }
}
