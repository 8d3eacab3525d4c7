/*
 * Describes one list column. Key, title, data type, sort and priority are written under the same
 * names by both Newtonsoft.Json and System.Text.Json, with Key named "data". Both serializers skip
 * Generator and CssClassGenerator. ListApiResponse uses Key as the dictionary entry name,
 * Generator for cell values and DataType to choose searchable columns. ListExportTable uses
 * DataType to drop "post-action" columns and parse dates.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core.Lists;

[JsonDocumentation("A column of a server-side list (draritix-list.js): its key, title and data type, plus its sorting; the value and CSS-class generators are the application's own use and are not serialized.", Title = "List Column", AvailableSince = "27.0")]
public class ListColumn<TModel> : IListColumn
{
    /// <summary>
    /// Priority is not a constructor parameter. It stays Normal unless it is set through its
    /// property afterwards.
    /// </summary>
    public ListColumn(
        string key,
        string title,
        string dataType,
        Func<TModel, object?> generator,
        string sort = null,
        Func<TModel, string?> cssClassGenerator = null)
    {
        Key = key;
        Title = title;
        DataType = dataType;
        Generator = generator;
        Sort = sort;
        CssClassGenerator = cssClassGenerator;
    }
    
    /// <summary>
    /// Key names the row dictionary entry, and the per-cell class entry is Key plus "$CssClass".
    /// Keys should therefore differ within one list, because a duplicate overwrites the earlier
    /// entry.
    /// </summary>
    [JsonDocumentation("Key of the column, used by draritix-list.js to read the value from a row's data object.", AvailableSince = "27.0")]
    [JsonProperty("data")]
    [JsonPropertyName("data")]
    public string Key { get; set; }
    
    [JsonDocumentation("Title shown in the column header.", AvailableSince = "27.0")]
    [JsonProperty("title")]
    [JsonPropertyName("title")]
    public string Title { get; set; }
    
    [JsonDocumentation("Data type of the column, for example \"string\" or \"num\".", Example = "string", AvailableSince = "27.0")]
    [JsonProperty("dataType")]
    [JsonPropertyName("dataType")]
    public string DataType { get; set; }

    [JsonDocumentation("Sort order applied to the column, when any.", AvailableSince = "27.0")]
    [JsonProperty("sort")]
    [JsonPropertyName("sort")]
    public string Sort { get; set; }
    
    [JsonDocumentation("How much the column matters when there is little room, one of ListColumnPriority: 1 essential, 2 normal, 3 optional.", Example = "2", AvailableSince = "27.0")]
    [JsonProperty("priority")]
    [JsonPropertyName("priority")]
    public int Priority { get; set; } = ListColumnPriority.Normal;

    /// <summary>
    /// Search, sort, DataBuilder and export call this generator without a null check, so every
    /// column needs one.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use to compute the cell value from a row.", AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Func<TModel, object?> Generator { get; set; }
    
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use to compute the CSS class of a cell from a row.", AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Func<TModel, string?> CssClassGenerator { get; set; }
}
