using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Land.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblySupporterCountry : Attribute
    {
        /// <summary>
        /// Land.
        /// </summary>
        public string SupporterCountry { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblySupporterCountry"/> type.
        /// </summary>
        /// <param name="supporterCountry">Land.</param>
        public AssemblySupporterCountry(string supporterCountry)
        {
            // Accepted without validation, so null and empty values pass through unchanged.
            // AllowMultiple false limits each assembly to one supporter country.
            SupporterCountry = supporterCountry;
        }
    }
}
