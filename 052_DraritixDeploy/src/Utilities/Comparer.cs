namespace Draritix.Deploy.Utilities
{
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// Custom comparer for comparing two instances of types dependency for ILMerging.
    /// </summary>
    internal class Comparer : IEqualityComparer<dependency>
    {
        [Obfuscation(Exclude = true, Feature = "Renaming")]
        public bool Equals(dependency d1, dependency d2)
        {
            // Two dependencies are equal only when both version and id match. A null argument
            // throws.
            return d1.version == d2.version && d1.id == d2.id;
        }

        [Obfuscation(Exclude = true, Feature = "Renaming")]
        public int GetHashCode(dependency dep)
        {
            // The hash comes from the dependency's text form, not from version and id directly.
            return dep.ToString().GetHashCode();
        }
    }
}
