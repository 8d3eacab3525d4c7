using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Leverancier naam.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblySupporterName : Attribute
    {
        /// <summary>
        /// Leverancier naam.
        /// </summary>
        public string SupporterName { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblySupporterName"/> type.
        /// </summary>
        /// <param name="supporterName">Leverancier naam.</param>
        public AssemblySupporterName(string supporterName)
        {
            // Kept exactly as passed, with no null or empty check. AllowMultiple false limits each
            // assembly to a single supporter name.
            SupporterName = supporterName;
        }
    }
}
