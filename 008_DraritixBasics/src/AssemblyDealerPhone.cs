using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Telefoon.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDealerPhone : Attribute
    {
        /// <summary>
        /// Telefoon.
        /// </summary>
        public string DealerPhone { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyDealerPhone"/> type.
        /// </summary>
        /// <param name="dealerPhone">Telefoon.</param>
        public AssemblyDealerPhone(string dealerPhone)
        {
            // Kept verbatim, without any format rule. Each assembly can carry at most one dealer
            // phone value.
            DealerPhone = dealerPhone;
        }
    }
}
