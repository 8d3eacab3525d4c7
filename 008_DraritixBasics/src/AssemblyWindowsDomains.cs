using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Windows domeinen waarbinnen licentie geldig is.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyWindowsDomains : Attribute
    {
        /// <summary>
        /// Windows domeinen waarbinnen licentie geldig is.
        /// </summary>
        public string WindowsDomains { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyWindowsDomains"/> type.
        /// </summary>
        /// <param name="windowsDomains">Windows domeinen waarbinnen licentie geldig is.</param>
        public AssemblyWindowsDomains(string windowsDomains)
        {
            // A single string, stored untouched, with no splitting or separator rule applied here.
            // Any parsing into separate domains must happen in the code that reads it.
            WindowsDomains = windowsDomains;
        }
    }
}
