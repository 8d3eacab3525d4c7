using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Email-adres contactpersoon.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDealerContactPersonEmail : Attribute
    {
        /// <summary>
        /// Email-adres contactpersoon.
        /// </summary>
        public string DealerContactPersonEmail { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyDealerContactPersonEmail"/> type.
        /// </summary>
        /// <param name="dealerContactPersonEmail">Email-adres contactpersoon.</param>
        public AssemblyDealerContactPersonEmail(string dealerContactPersonEmail)
        {
            // Not validated as an email address. It pairs with the dealer contact name, but
            // nothing here links the two values or requires both to be set.
            DealerContactPersonEmail = dealerContactPersonEmail;
        }
    }
}
