using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Telefoon.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblySupporterPhone : Attribute
    {
        /// <summary>
        /// Telefoon.
        /// </summary>
        public string SupporterPhone { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblySupporterPhone"/> type.
        /// </summary>
        /// <param name="supporterPhone">Telefoon.</param>
        public AssemblySupporterPhone(string supporterPhone)
        {
            // Held as unvalidated text, so null and empty values pass through. AllowMultiple false
            // limits each assembly to a single supporter phone.
            SupporterPhone = supporterPhone;
        }
    }
}
