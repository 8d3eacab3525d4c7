namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// An internal-only copy of CodeAnalysisEmbeddedAttribute so that source generators can use it.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
        /// <summary>
        /// Takes no arguments because it only marks the type it is applied to.
        /// </summary>
        public EmbeddedAttribute()
        {
        }
    }
}
