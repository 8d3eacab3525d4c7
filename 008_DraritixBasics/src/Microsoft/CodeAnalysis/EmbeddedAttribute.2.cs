using System;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Marks types as embedded in this assembly so the compiler does not treat them as clashing
    /// with another assembly's.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
        public EmbeddedAttribute()
        { }
    }
}
