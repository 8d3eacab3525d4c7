/*
 * Turns the JSON answer of the data model compare call into a read-only view for the screen: a
 * product caption, the target data container's ID, alias and platform, and the rows of
 * differences. Parse is the only way to build one, because the constructor is private. Count and
 * Corrected then tally those rows. Where the root, source, target or differences are missing or
 * are not of the expected JSON type, empty objects or lists take their place. A missing text value
 * becomes an empty string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Draritix.Data.DataModel;

/// <summary>
/// The comparison of a data model with a data container, as shown on the screen.
/// </summary>
public sealed class DataModelComparisonView
{
  private DataModelComparisonView(string product, string? dataContainerId, string? dataContainerAlias, string? platform, List<DataModelDifferenceRow> differences)
  {
    Product = product;
    DataContainerId = dataContainerId;
    DataContainerAlias = dataContainerAlias;
    Platform = platform;
    Differences = differences;
  }

  public string Product { get; }

  public string? DataContainerId { get; }

  public string? DataContainerAlias { get; }

  public string? Platform { get; }

  /// <summary>
  /// Rows are kept in the order of the differences array of the answer; entries that are not JSON
  /// objects are not among them.
  /// </summary>
  public List<DataModelDifferenceRow> Differences { get; }

  /// <summary>
  /// The number of differences of a class.
  /// </summary>
  public int Count(string differenceClass)
  {
    // Matches with ordinal string equality, so a class must match exactly, such as
    // "data_dependent" from the Classes list of the screen.
    return Differences.Count(c => c.Class == differenceClass);
  }

  /// <summary>
  /// The number of differences corrected at a level.
  /// </summary>
  public int Corrected(string level)
  {
    // Counts the rows for which IsCorrectedAt(level) is true; how a level is matched is left to
    // the row.
    return Differences.Count(c => c.IsCorrectedAt(level));
  }

  /// <summary>
  /// Reads the answer of compare.
  /// </summary>
  public static DataModelComparisonView Parse(string json)
  {
    // A root that is not an object, such as an array or the literal null, becomes an empty object,
    // so every later lookup yields null.
    var root = JsonNode.Parse(json) as JsonObject ?? new JsonObject();
    var source = root["source"] as JsonObject ?? new JsonObject();
    var target = root["target"] as JsonObject ?? new JsonObject();

    var sourceVersion = DataModelWriter.Text(source["productVersion"]);
    var targetVersion = DataModelWriter.Text(target["productVersion"]);
    // The product and its version come from the source and the version in parentheses from the
    // target: product "crm", source "2.1", target "2.0" gives "crm 2.1 (2.0)"; with no versions it
    // is just "crm".
    var product = (DataModelWriter.Text(source["product"]) ?? string.Empty)
      + (string.IsNullOrEmpty(sourceVersion) ? string.Empty : " " + sourceVersion)
      + (string.IsNullOrEmpty(targetVersion) ? string.Empty : " (" + targetVersion + ")");

    var differences = new List<DataModelDifferenceRow>();

    foreach (var difference in (root["differences"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
    {
      // A missing statements array gives an empty list; a statement without text becomes an empty
      // string.
      var statements = (difference["statements"] as JsonArray)?.OfType<JsonObject>()
        .Select(c => DataModelWriter.Text(c["text"]) ?? string.Empty)
        .ToList() ?? [];

      var differenceTarget = DataModelWriter.Text(difference["target"]);

      // Null unless the value is a JSON value that reads as a long, so an absent count stays apart
      // from zero.
      long? rowsViolating = difference["rowsViolating"] is JsonValue rowsValue && rowsValue.TryGetValue<long>(out var rows) ? rows : null;

      // The difference text takes its target after a colon, such as "missing column" and "email"
      // giving "missing column: email"; with no target it stays as it is.
      differences.Add(new DataModelDifferenceRow(DataModelWriter.Text(difference["class"]) ?? string.Empty
        , DataModelWriter.Text(difference["object"]) ?? string.Empty
        , DataModelWriter.Text(difference["objectKind"]) ?? string.Empty
        , (DataModelWriter.Text(difference["difference"]) ?? string.Empty) + (string.IsNullOrEmpty(differenceTarget) ? string.Empty : ": " + differenceTarget)
        , statements
        , DataModelWriter.Text(difference["correctedAt"])
        , rowsViolating));
    }

    // ID, alias and platform are read from the target part, not from the source.
    return new DataModelComparisonView(product, DataModelWriter.Text(target["dataContainerId"]), DataModelWriter.Text(target["dataContainerAlias"]), DataModelWriter.Text(target["platform"]), differences);
  }
}
