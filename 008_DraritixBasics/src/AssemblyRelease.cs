using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Release identifier.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyRelease : Attribute
    {
        /// <summary>
        /// Release
        /// </summary>
        public string Release { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyRelease"/> type.
        /// </summary>
        /// <param name="release">Release.</param>
        public AssemblyRelease(string release)
        {
            // Held as a string, so no version parsing or ordering is applied. Comparisons between
            // releases are left to the code that reads it.
            Release = release;
        }
    }
}
