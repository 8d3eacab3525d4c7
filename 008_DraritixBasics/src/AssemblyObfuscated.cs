using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Obfuscated?
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyObfuscated : Attribute
    {
        /// <summary>
        /// Obfuscated?
        /// </summary>
        public bool Obfuscated { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyObfuscated"/> type.
        /// </summary>
        /// <param name="obfuscated">Obfuscated?</param>
        public AssemblyObfuscated(bool obfuscated)
        {
            // Only records the flag passed at build time. Nothing in this type inspects the
            // assembly itself, so the value can differ from the actual state.
            Obfuscated = obfuscated;
        }
    }
}
