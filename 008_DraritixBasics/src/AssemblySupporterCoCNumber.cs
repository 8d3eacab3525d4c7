using System;

namespace Draritix.Basics
{
    /// <summary>
    /// KvK-nummer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblySupporterCoCNumber : Attribute
    {
        /// <summary>
        /// KvK-nummer.
        /// </summary>
        public string SupporterCoCNumber { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblySupporterCoCNumber"/> type.
        /// </summary>
        /// <param name="supporterCoCNumber">KvK-nummer.</param>
        public AssemblySupporterCoCNumber(string supporterCoCNumber)
        {
            // Stored as text without validation, so leading zeros are preserved. Any string is
            // accepted, including one that contains letters.
            SupporterCoCNumber = supporterCoCNumber;
        }
    }
}
