using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Website.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblySupporterWebsite : Attribute
    {
        /// <summary>
        /// Website.
        /// </summary>
        public string SupporterWebsite { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblySupporterWebsite"/> type.
        /// </summary>
        /// <param name="supporterWebsite">Website.</param>
        public AssemblySupporterWebsite(string supporterWebsite)
        {
            // Stored verbatim, without URI parsing. Null and empty strings pass through, and
            // AllowMultiple false limits the assembly to one supporter website.
            SupporterWebsite = supporterWebsite;
        }
    }
}
