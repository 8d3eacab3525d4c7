using System.Linq;
using System;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Lookup of relations of an object or view.
/// </summary>
public static class ObjectRelationsLookup
{
    /// <summary>
    /// Gets all object relations.
    /// </summary>
    public static IReadOnlyList<ObjectRelation> Get(GlobalState owner, ExecutionOptions executionOptions, ConnectionManager manager, ObjectDefinition objectDefinition, string dataContainerAlias)
    {
        // Find the table metadata in the data source.
        if (ObjectColumnsLookup.TryFind(owner, executionOptions, manager, objectDefinition, dataContainerAlias, out var dataSource, out var dataContainerMetadata, out var _))
        {
            // Relations are read from the metadata of the first container that holds the object.
            return ObjectRelations.Get(dataContainerMetadata, objectDefinition);
        }

        // No match gives an empty list, never null.
        return Array.Empty<ObjectRelation>();
    }
}
