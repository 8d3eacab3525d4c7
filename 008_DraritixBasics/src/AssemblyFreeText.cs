using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Vrije tekst.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyFreeText : Attribute
    {
        /// <summary>
        /// Vrije tekst.
        /// </summary>
        public string FreeText { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyFreeText"/> type.
        /// </summary>
        /// <param name="freeText">Vrije tekst.</param>
        public AssemblyFreeText(string freeText)
        {
            // Any text is accepted and stored as given. It is limited to one instance per assembly
            // and is read-only afterwards.
            FreeText = freeText;
        }
    }
}
