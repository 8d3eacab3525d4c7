using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The metadata of a database: the metadata of each of its data containers, by data container alias.
/// </summary>
public class DatabaseMetadata : Dictionary<string, DataContainerMetadata>
{
    /// <summary>
    /// Constructs empty metadata; aliases are compared case insensitive.
    /// </summary>
    public DatabaseMetadata() : base(StringComparer.OrdinalIgnoreCase)
    {
    }

    /// <summary>
    /// The data containers in the order in which they are shown: by label, then by alias.
    /// </summary>
    public IEnumerable<KeyValuePair<string, DataContainerMetadata>> DataContainersInDisplayOrder =>
        this.OrderBy(p => p.Value?.Label ?? p.Key, StringComparer.OrdinalIgnoreCase).ThenBy(p => p.Key, StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The definition of an object by its name, which may be qualified with catalog, schema and data container
    /// alias. Without alias, the data containers are searched in display order and the first that knows the
    /// object answers. Null when no data container knows it.
    /// </summary>
    public ObjectDefinition GetObjectDefinitionByName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string possiblyFullQualifiedName)
    {
        if (ObjectSpecification.TryParse(owner, executionOptions, possiblyFullQualifiedName, out ObjectSpecification objectSpecification)
            && !string.IsNullOrEmpty(objectSpecification.DataContainerAlias))
        {
            return TryGetValue(objectSpecification.DataContainerAlias, out DataContainerMetadata dataContainerMetadata) && dataContainerMetadata != null
                ? dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, objectSpecification.GetFullQualifiedNameWithoutDataContainerAlias(owner, executionOptions, sqlExecutionStep))
                : null;
        }

        foreach (KeyValuePair<string, DataContainerMetadata> dataContainer in DataContainersInDisplayOrder)
        {
            ObjectDefinition result = dataContainer.Value?.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, possiblyFullQualifiedName);

            if (result != null)
            {
                return result;
            }
        }

        return null;
    }

    /// <summary>
    /// The number of objects of all data containers.
    /// </summary>
    public int ObjectCount => Values.Sum(dataContainerMetadata => dataContainerMetadata?.Count ?? 0);
}
