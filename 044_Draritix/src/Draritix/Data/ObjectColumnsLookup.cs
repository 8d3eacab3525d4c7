using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Lookup of columns of an object or view.
/// </summary>
public static class ObjectColumnsLookup
{
    /// <summary>
    /// Finds the object in all data sources.
    /// </summary>
    /// <param name="owner">For context information.</param>
    /// <param name="executionOptions">For culture information and parsing switches.</param>
    /// <param name="manager">To use the appropriate active connection providers.</param>
    /// <param name="objectDefinition">Definition of object to find in database.</param>
    /// <param name="dataContainerAlias">Non-null alias of the data container in which to look. If it is null, then all active connections will be queried.</param>
    /// <param name="provider">Found provider.</param>
    /// <param name="metadata">Found object metadata.</param>
    /// <param name="found">Found object definition.</param>
    public static bool TryFind(GlobalState owner, ExecutionOptions executionOptions, ConnectionManager manager, ObjectDefinition objectDefinition, string dataContainerAlias, [NotNullWhen(true)] out IDataProvider? provider, [NotNullWhen(true)] out DataContainerMetadata? metadata, [NotNullWhen(true)] out ObjectDefinition? found)
    {
        // Find the table metadata in the data source.

        IEnumerable<IDataProvider> providers;

        // An alias limits the search to that one connection; an unknown or inactive alias gives an
        // empty list, and the result is false, not a search of the others.
        if (!string.IsNullOrEmpty(dataContainerAlias))
        {
            var activeProvider = manager.GetActiveProviderByConnectionAlias(owner, executionOptions, dataContainerAlias, false);

            providers = activeProvider is null
                ? Array.Empty<IDataProvider>()
                : [activeProvider];
        }
        else
        {
            // Without an alias every active container is tried in order of preference, and the
            // first match wins.
            providers = manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions).Select(m => m.Value);
        }

        foreach (var currentProvider in providers)
        {
            var dataContainerMetadata = currentProvider.GetDataContainerMetadata(owner, executionOptions, null);

            // Names are compared ignoring case, and a null schema or catalog counts the same as an
            // empty one, so an object without a schema matches a definition without one.
            var currentFound = dataContainerMetadata?.Values.FirstOrDefault(c => string.Equals(c.TableName, objectDefinition.TableName, StringComparison.OrdinalIgnoreCase) &&
                                                            string.Equals(c.SchemaName ?? string.Empty, objectDefinition.SchemaName ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
                                                            string.Equals(c.CatalogName ?? string.Empty, objectDefinition.CatalogName ?? string.Empty, StringComparison.OrdinalIgnoreCase));

            if (currentFound is not null)
            {
                provider = currentProvider;
                // Not null here, because a match can only come from metadata that is not null.
                metadata = dataContainerMetadata!;
                found    = currentFound;

                return true;
            }
        }

        provider = default;
        metadata = default;
        found    = default;

        return false;
    }
    
    /// <summary>
    /// Retrieves the primary key columns of the object.
    /// </summary>
    public static IReadOnlyList<string>? GetPrimaryKeyColumns(ObjectDefinition objectDefinition)
    {
        // Only a key flagged as primary and of kind primary key counts; other unique keys are
        // ignored.
        var uniqueKey = objectDefinition.UniqueKeys?.FirstOrDefault(c => c.IsPrimaryKey && c.Kind == UniqueKeyKind.Key)?.ColumnNames;

        // Note, some APIs return a dictionary indexed by PK while it is not configured as such in API set on page or column level, so try these too.

        if (uniqueKey != null)
        {
            return uniqueKey;
        }

        // An empty composite key array counts as missing, so the single key field is tried next.
        if (objectDefinition.CompositePrimaryKeyFields is { Length: > 0 })
        {
            return objectDefinition.CompositePrimaryKeyFields;
        }

        if (!string.IsNullOrEmpty(objectDefinition.PrimaryKeyField))
        {
            return new string[] { objectDefinition.PrimaryKeyField };
        }

        // Null means no primary key is known, which is not the same as a key with no columns.
        return null;
    }

    /// <summary>
    /// Gives the view query only when the object is found on a data dictionary provider; every
    /// other provider, or no match, gives null.
    /// </summary>
    public static string? GetViewQuery(GlobalState owner, ExecutionOptions executionOptions, ConnectionManager manager, ObjectDefinition objectDefinition, string dataContainerAlias)
    {
        if (TryFind(owner, executionOptions, manager, objectDefinition, dataContainerAlias, out var provider, out _, out _) &&
            provider is DataDictionaryProvider dataDictionaryProvider)
        {
            return dataDictionaryProvider.GetViewPublicSourceDefinition(owner, executionOptions, objectDefinition.TableName);
        }

        return null;
    }

    /// <summary>
    /// Retrieves the columns of the object.
    /// </summary>
    public static DatabaseColumnDefinitionCollection GetColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, IDataProvider provider, ObjectDefinition objectDefinition)
    {
        // The fields known from the definition win; the provider is asked only when they are null
        // or empty.
        var columns = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        if (columns == null || columns.Count == 0)
        {
            // No columns available till now, so get from metadata, too.

            var objectMetadataResult = provider.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, objectDefinition.ObjectSpecification, true);

            if (objectMetadataResult.Item1.IsSuccessState() && objectMetadataResult.Item2 is not null)
            {
                // Only the first metadata entry is used, and the result may still be null or empty
                // when that lookup fails or finds nothing.
                columns = objectMetadataResult.Item2.FirstOrDefault().Value?.GetFields(owner, executionOptions, sqlExecutionStep);
            }
        }

        return columns;
    }
}
