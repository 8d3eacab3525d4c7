namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// This marker attribute is declared locally for the compiler to recognise.
    /// </summary>
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
        public EmbeddedAttribute() { }
    }
}
