/*
 * Declares an internal sealed attribute with no members or data.
 */
namespace Microsoft.CodeAnalysis {
    internal sealed class EmbeddedAttribute : System.Attribute {
        public EmbeddedAttribute() {
        }
    }
}
