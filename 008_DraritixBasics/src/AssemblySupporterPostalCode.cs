using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Postcode NL 9999AA.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblySupporterPostalCode : Attribute
    {
        /// <summary>
        /// Postcode NL 9999AA.
        /// </summary>
        public string SupporterPostalCode { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblySupporterPostalCode"/> type.
        /// </summary>
        /// <param name="supporterPostalCode">Postcode NL 9999AA.</param>
        public AssemblySupporterPostalCode(string supporterPostalCode)
        {
            // The 9999AA format is documentation only; nothing in this constructor checks it. A
            // null or wrongly formatted code is stored without any error being raised.
            SupporterPostalCode = supporterPostalCode;
        }
    }
}
