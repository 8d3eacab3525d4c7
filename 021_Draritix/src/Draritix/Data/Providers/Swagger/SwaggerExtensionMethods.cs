using NJsonSchema;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// Some Swagger extensions depending on language settings.
/// </summary>
public static class SwaggerExtensionMethods
{
    /// <summary>
    /// An exception safe varasion of <see cref="JsonSchema.ActualProperties"/>
    /// </summary>
    /// <remarks>
    /// Empty enumerations in other languages like Dutch are tagged as "Collection was modified" in Swagger doc.
    /// </remarks>
    /// <param name="schema">JSON schema.</param>
    public static IReadOnlyDictionary<string, JsonSchemaProperty> GetActualPropertiesSafe(this JsonSchema schema)
    {
        // A null schema and a failed read both return null, so callers cannot tell them apart and
        // must treat null as "no properties known".
        if (schema == null)
        {
            return null;
        }

        // Only InvalidOperationException is caught; any other exception from reading the
        // properties still reaches the caller.
        try
        {
            return schema.ActualProperties;
        }
        catch (System.InvalidOperationException)
        {
            return null;
        }
    } 
}
