using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Web.Core.Lists;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A Google Charts Timeline API data table, its rows each a fixed 6-element array of
/// label/bar/tooltip/style/start/end per the Timeline chart's own row shape
/// (https://developers.google.com/chart/interactive/docs/gallery/timeline).
/// </summary>
[JsonDocumentation(Title = "Timeline Api Response", AvailableSince = "25.0")]
public class TimelineApiResponse
{
  /// <summary>
  /// A cell value of the Timeline data table paired with extra
  /// properties, such as a link, used by the label cell.
  /// </summary>
  [JsonDocumentation(Title = "Value With Properties", AvailableSince = "25.0")]
  public class ValueWithProperties
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TimelineApiResponse.ValueWithProperties"/> class.
    /// </summary>
    public ValueWithProperties()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TimelineApiResponse.ValueWithProperties"/> class.
    /// </summary>
    public ValueWithProperties(object value)
    {
      Value = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TimelineApiResponse.ValueWithProperties"/> class.
    /// </summary>
    public ValueWithProperties(object value, Dictionary<string, object> properties)
    {
      Value = value;
      Properties = properties;
    }


    /// <summary>
    /// The cell's own value, e.g. the label text.
    /// </summary>
    [JsonDocumentation(AvailableSince = "25.0")]
    [Newtonsoft.Json.JsonProperty("v")]
    [System.Text.Json.Serialization.JsonPropertyName("v")]
    public object Value { get; set; }

    /// <summary>
    /// Extra name/value properties attached to this cell, e.g. a link or unique row identifier.
    /// </summary>
    [JsonDocumentation(AvailableSince = "25.0")]
    [Newtonsoft.Json.JsonProperty("p")]
    [System.Text.Json.Serialization.JsonPropertyName("p")]
    public Dictionary<string, object> Properties { get; set; }
  }


  // Constructor kept private as,
  // for now, there's no strong reason to promote
  // the generic use of it.
  // For instance, using this piece of generic code to
  // compose Google's Timeline chart's data is a lot easier
  // and programming error friendly than composing the JSON fragment
  // by hand using e.g. string formatting or concatenation.
  private TimelineApiResponse(IEnumerable<object[]> data)
  {
    Data = data;
  }


  /// <summary>
  /// Rows of the timeline, each a 6-element array of label/bar/tooltip/style/start/end.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0")]
  [Newtonsoft.Json.JsonProperty("data")]
  [System.Text.Json.Serialization.JsonPropertyName("data")]
  public IEnumerable<object[]> Data { get; }


  /// <summary>
  /// From rows.
  /// </summary>
  public static TimelineApiResponse FromRows<T>(GlobalState owner, ExecutionOptions executionOptions, ListModel<T> rows
    , Func<T, string> uniqueIdGenerator, Func<T, string> itemLinkGenerator, Func<T, string> labelGenerator
    , Func<T, string> barGenerator, Func<T, DateTime?> startGenerator, Func<T, DateTime?> endGenerator, Func<T, string> linkGenerator, Func<T, object> tooltipGenerator, Func<T, string> styleGenerator)
    where T : new()
  {
    // Rows are projected lazily, so every generator runs again each time Data is enumerated, for
    // instance once per serialization, and not when FromRows is called.
    return new TimelineApiResponse
    (
      rows.Data.Select(row =>
        {
          var uniqueId = uniqueIdGenerator(row);
          var itemLink = itemLinkGenerator(row);
          var label = labelGenerator(row);
          var bar = barGenerator(row);
          var start = startGenerator(row);
          var end = endGenerator(row);
          var link = linkGenerator(row);
          var tooltip = tooltipGenerator(row);
          // All nine generators run for every row, even those whose result ends up unused, such as
          // uniqueId and itemLink when no link is given.
          var style = styleGenerator(row);

          object labelCell;
          // A row with a link sends its label as an object carrying "v" and "p" so the link,
          // unique id and item link travel with the label cell; without a link the label goes out
          // as a plain string.
          if (!string.IsNullOrEmpty(link))
          {
            labelCell = new ValueWithProperties
            {
              Value = label
              , Properties = new Dictionary<string, object>
              {
                ["link"] = link
                , ["uniqueId"] = uniqueId
                , ["itemLink"] = itemLink
              }
            };
          }
          else
          {
            labelCell = label;
          }

          // The order of the cells is the data table's column order (label, bar, tooltip, style,
          // start, end); swapping two of them puts the values in the wrong columns.
          return new object[]
          {
            labelCell,
            bar,
            tooltip,
            style,
            start,
            end
          };
        }
      )
    );
  }
}
