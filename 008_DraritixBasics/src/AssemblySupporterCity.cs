using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Woonplaats.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblySupporterCity : Attribute
    {
        /// <summary>
        /// Woonplaats.
        /// </summary>
        public string SupporterCity { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblySupporterCity"/> type.
        /// </summary>
        /// <param name="supporterCity">Woonplaats.</param>
        public AssemblySupporterCity(string supporterCity)
        {
            // No validation is done, so the value is stored verbatim. The private setter keeps it
            // fixed, and only one instance may be applied per assembly.
            SupporterCity = supporterCity;
        }
    }
}
