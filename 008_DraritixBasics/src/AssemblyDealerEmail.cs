using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Email-adres.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDealerEmail : Attribute
    {
        /// <summary>
        /// Email-adres.
        /// </summary>
        public string DealerEmail { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyDealerEmail"/> type.
        /// </summary>
        /// <param name="dealerEmail">Email-adres.</param>
        public AssemblyDealerEmail(string dealerEmail)
        {
            // Accepted without any format check, so empty or malformed addresses are kept
            // unchanged.
            DealerEmail = dealerEmail;
        }
    }
}
