namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Marks compiler-visible types that are defined locally in this assembly for use only inside
    /// it.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
