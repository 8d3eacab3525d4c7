using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// A data loader definition: the data source read from, the transformation applied, and the target written to.
/// </summary>
[JsonDocumentation(
  "A data loader definition: the data source read from, the transformation applied, and the target written to.",
  Title = "Loader File")]
public class LoaderFile
{
  /// <summary>
  /// Data source the loader reads from.
  /// </summary>
  [JsonProperty("Source")]
  [JsonPropertyName("Source")]
  [JsonDocumentation("Data source the loader reads from.")]
  public DataSourceInfo Source { get; set; }
  
  /// <summary>
  /// Transformation the loader applies to the rows read.
  /// </summary>
  [JsonProperty("Transformation")]
  [JsonPropertyName("Transformation")]
  [JsonDocumentation("Transformation the loader applies to the rows read.")]
  public TransformationInfo Transformation { get; set; }
  
  /// <summary>
  /// Data target the loader writes to.
  /// </summary>
  [JsonProperty("Target")]
  [JsonPropertyName("Target")]
  [JsonDocumentation("Data target the loader writes to.")]
  public DataSourceInfo Target { get; set; }
}
