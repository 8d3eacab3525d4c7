/*
 * Flattens a JSON value into (path, kind) pairs, one per non-null scalar leaf, by walking objects
 * and arrays depth-first and joining property keys with dots. Array elements share their parent's
 * path plus ArrayPathSuffix instead of an index, so duplicate paths can be yielded. The owner and
 * options arguments are passed down unchanged and are not otherwise used here.
 */
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace App.Discretion;

internal static partial class SwaggerSchemaImporter
{
    /// <summary>
    /// Enumerate over all paths and values.
    /// </summary>
    /// <param name="owner">The execution property bag.</param>
    /// <param name="executionOptions">Execution options including performance monitoring.</param>
    /// <param name="token">The JSON value to enumerate.</param>
    /// <param name="previousPath">The path of the value in the total value.</param>
    public static IEnumerable<(string Path, JsonRefKind jsonRefKind)> Flatten(
        GlobalState                                                             owner,
        ExecutionOptions                                                        executionOptions,
        JsonValueRef token,
        string                                                                  previousPath)
    {
        // A null token yields nothing, and because this is an iterator nothing runs until the
        // caller enumerates.
        if (token is not null)
        {
            if (token.IsArray)
            {
                // An array at the root (empty previousPath) gets a null path, so its scalar
                // elements are dropped while nested objects still recurse and start their keys
                // afresh; with previousPath "tags" the path becomes "tags" plus ArrayPathSuffix.
                var totalPath = string.IsNullOrEmpty(previousPath)
                                    ? null
                                    : previousPath + ArrayPathSuffix;

                foreach (var child in token.Children)
                {
                    if (child.IsScalar)
                    {
                        if (!child.IsNull && totalPath is not null)
                        {
                            yield return (totalPath, child.Kind);
                        }

                        continue;
                    }

                    foreach (var childFound in Flatten(owner, executionOptions, child, totalPath))
                    {
                        yield return childFound;
                    }
                }
            }
            else
            {
                // Any non-array token is walked by its properties.
                var tokenProperties = token.Properties;

                foreach (var property in tokenProperties)
                {
                    // Example: previousPath "a.b" and key "c" give "a.b.c"; at the root the key
                    // stands alone.
                    var totalPath = string
                                    .IsNullOrEmpty(previousPath)
                                        ? property.Key
                                        : previousPath +
                                          "." +
                                          property.Key;

                    var propertyValue = property.Value;

                    if (propertyValue.IsScalar)
                    {
                        // A null property value produces no entry at all.
                        if (propertyValue.IsNull)
                        {
                            continue;
                        }

                        yield return (totalPath, propertyValue.Kind);
                    }
                    else
                    {
                        foreach (var propertyFound in Flatten(owner, executionOptions, propertyValue, totalPath))
                        {
                            yield return propertyFound;
                        }
                    }
                }
            }
        }
    }
}
