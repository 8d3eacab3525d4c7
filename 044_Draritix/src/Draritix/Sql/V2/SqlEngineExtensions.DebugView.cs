using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;

namespace Draritix.Sql.V2
{
    /// <summary>
    /// SQL extensions: the debug view of an expression (the one member of this class that the V1 engine uses; the rest of the class is V2-only).
    /// </summary>
    public static partial class SqlEngineExtensions
    {
        /// <summary>
        /// Returns the debug view for the expression.
        /// </summary>
        /// <param name="expr">Expression.</param>
        /// <returns>String representation in debug view.</returns>
        [return: NotNullIfNotNull("expr")]
        public static string GetDebugView(this Expression expr)
        {
            // Null in gives null out, as NotNullIfNotNull declares; any non-null expression gets a
            // string.
            if (expr == null)
            {
                return null;
            }
            
            // DebugView is a non-public instance property of Expression and is looked up by
            // reflection on each call.
            PropertyInfo debugViewProperty = typeof(Expression).GetProperty("DebugView", BindingFlags.Instance | BindingFlags.NonPublic);
            
            // If the property is absent or does not return a string, the result is an empty string
            // rather than an exception.
            if (debugViewProperty != null)
            {
                return debugViewProperty.GetValue(expr) as string ?? string.Empty;
            }

            return string.Empty;
        }
    }
}
