using Draritix.Basics;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Web.Core.Lists;

/// <summary>
/// A column of a DataTables.js server-side table: its key, title and data type, plus its sorting;
/// the value and CSS-class generators are the application's own use and are not serialized.
/// </summary>
[JsonDocumentation("A column of a DataTables.js server-side table: its key, title and data type, plus its sorting; the value and CSS-class generators are the application's own use and are not serialized.", Title = "Data Tables Column", AvailableSince = "27.0")]
public class DataTablesColumn<TModel>
    : IDataTablesColumn
{
    public DataTablesColumn(
        string key,
        string title,
        string dataType,
        Func<TModel, object> generator,
        string sort = null,
        Func<TModel, string> cssClassGenerator = null)
    {
        Priority = DataTablesColumnPriority.Normal;

        Key = key;
        Title = title;
        DataType = dataType;
        Generator = generator;
        Sort = sort;
        CssClassGenerator = cssClassGenerator;
    }

    /// <summary>
    /// Key of the column, used by DataTables.js to read the value from a row's data object.
    /// </summary>
    [JsonDocumentation("Key of the column, used by DataTables.js to read the value from a row's data object.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "data")]
    [JsonPropertyName("data")]
    public string Key
    {
        get;
        set;
    }

    /// <summary>
    /// Title shown in the column header.
    /// </summary>
    [JsonDocumentation("Title shown in the column header.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "title")]
    [JsonPropertyName("title")]
    public string Title
    {
        get;
        set;
    }

    /// <summary>
    /// Data type of the column, for example "string" or "num".
    /// </summary>
    [JsonDocumentation("Data type of the column, for example \"string\" or \"num\".", Example = "string", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "dataType")]
    [JsonPropertyName("dataType")]
    public string DataType
    {
        get;
        set;
    }

    /// <summary>
    /// Sort order applied to the column, when any.
    /// </summary>
    [JsonDocumentation("Sort order applied to the column, when any.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "sort")]
    [JsonPropertyName("sort")]
    public string Sort
    {
        get;
        set;
    }

    /// <summary>
    /// How much the column matters when there is little room, one of DataTablesColumnPriority:
    /// 1 essential, 2 normal, 3 optional.
    /// </summary>
    [JsonDocumentation("How much the column matters when there is little room, one of DataTablesColumnPriority: 1 essential, 2 normal, 3 optional.", Example = "2", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "priority")]
    [JsonPropertyName("priority")]
    public int Priority
    {
        get;
        set;
    }

    /// <summary>
    /// Not part of the JSON contract; kept for the application's own use to compute the cell value from a row.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use to compute the cell value from a row.", AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Func<TModel, object> Generator
    {
        get; set;
    }

    /// <summary>
    /// Not part of the JSON contract; kept for the application's own use to compute the CSS class of a cell from a row.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use to compute the CSS class of a cell from a row.", AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Func<TModel, string> CssClassGenerator
    {
        get;
        set;
    }
}
