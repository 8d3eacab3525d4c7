/*
 * Carries a page of rows of T with its counts, and ListApiResponse.FromRows reads all of them. The
 * parameterless constructor gives an empty array and zero rows. The enumerable constructor counts
 * the rows it was given. The result-set constructor maps query results to T and prefers the
 * query's unpaged count. NumberOfRowsWithoutFilters and IsNumberOfRowsLowerBound are set only
 * through their properties.
 */
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core.Lists;

[JsonDocumentation("A page of rows of one entity type, together with the total row count.", Title = "List", AvailableSince = "27.0")]
public class ListModel<T>
    where T : new()
{
    [JsonDocumentation("Full name of the .NET type of this object, which tells a reader what shape the JSON has. The generic type parameter makes the exact name vary with the entity type carried.", AvailableSince = "27.0")]
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(ListModel<T>).FullName;

    public ListModel()
    {
        // Data is an empty array and never null here, and NumberOfRows stays 0.
        Data = Array.Empty<T>();
    }

    public ListModel(IEnumerable<T> data)
    {
        this.Data = data.ToArray();

        this.NumberOfRows = this.Data.Length;
    }

    public ListModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ResultSet resultSet,
        QueryObject queryObject,
        ObjectDefinition sourceObjectDefinition,
        EntityFieldCollection sourceEntityFieldCollection)
    {
        // A null resultSet gives an empty array. A null queryObject or CountUnPaged falls back to
        // the mapped row count. A page of 25 rows with CountUnPaged 300 gives NumberOfRows 300.
        this.Data = resultSet?.MapTo<T>(owner, executionOptions, sourceObjectDefinition, sourceEntityFieldCollection).ToArray()
                    ??
                    Array.Empty<T>();

        this.NumberOfRows = queryObject?.CountUnPaged ?? this.Data.Length;
    }
    
    [JsonDocumentation("The rows returned.", AvailableSince = "27.0")]
    [JsonProperty("Data")]
    [JsonPropertyName("Data")]
    public T[] Data { get; set; }

    [JsonDocumentation("Total number of rows matching the request, whether returned in `Data` or not.", AvailableSince = "27.0")]
    [JsonProperty("NumberOfRows")]
    [JsonPropertyName("NumberOfRows")]
    public long NumberOfRows { get; set; }

    [JsonDocumentation("Whether `NumberOfRows` is a lower bound: a search or column filter is counted up to a ceiling, and more rows match.", AvailableSince = "27.0")]
    [JsonProperty("IsNumberOfRowsLowerBound")]
    [JsonPropertyName("IsNumberOfRowsLowerBound")]
    public bool IsNumberOfRowsLowerBound { get; set; }

    /// <summary>
    /// Null makes FromRows report NumberOfRows as the total as well.
    /// </summary>
    [JsonDocumentation("Number of rows without the search and the column filters of the request, when the request had any; lets a list say how many rows it filtered from.", AvailableSince = "27.0")]
    [JsonProperty("NumberOfRowsWithoutFilters")]
    [JsonPropertyName("NumberOfRowsWithoutFilters")]
    public long? NumberOfRowsWithoutFilters { get; set; }
}
