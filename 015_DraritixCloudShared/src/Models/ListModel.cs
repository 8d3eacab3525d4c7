using System;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
///     Result, so, data set.
/// </summary>
/// <typeparam name="T">
///     Type of resulting object.
/// </typeparam>
public class ListModel<T>
    where T : new()
{
    public ListModel()
    {
        Data = [];
    }

    public ListModel(GlobalState owner, ExecutionOptions executionOptions, ResultSet resultSet, QueryObject queryObject, ObjectDefinition sourceObjectDefinition, EntityFieldCollection sourceEntityFieldCollection)
    {
        Data = resultSet?.MapTo<T>(owner, executionOptions, sourceObjectDefinition, sourceEntityFieldCollection).ToArray() ?? [];

        NumberOfRows = queryObject != null
            ? queryObject.CountUnPaged
            : Data.Length;
    }

    /// <summary>
    ///     Type of metadata.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(ListModel<T>).FullName;

    /// <summary>
    ///     The data.
    /// </summary>
    [JsonProperty("Data")]
    [JsonPropertyName("Data")]
    public T[] Data { get; set; }

    /// <summary>
    ///     Number of rows not limited by paging options.
    /// </summary>
    [JsonProperty("NumberOfRows")]
    [JsonPropertyName("NumberOfRows")]
    public long NumberOfRows { get; set; }
}
