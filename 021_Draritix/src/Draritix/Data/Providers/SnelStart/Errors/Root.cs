using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.SnelStart.Errors;

/// <summary>
/// SnelStart errors.
/// </summary>
public class Root
{
	/// <summary>
	/// The error text.
	/// </summary>
	[JsonProperty(PropertyName = "error")]
	[JsonPropertyName("error")]
	public string ErrorText { get; set; }
}
