using Draritix.Basics;

using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The applications offered in the app launcher menu at the top left of the pages of Draritix Cloud and Draritix Connect.
/// </summary>
[JsonDocumentation ("The applications offered in the app launcher menu at the top left of the pages of Draritix Cloud and Draritix Connect.", Title = "App Launcher Settings", AvailableSince="20.0")]
public class AppLauncherConfig
{
  /// <summary>
  /// The applications in the app launcher, in the order shown. At least one is required: a page showing the app launcher fails without.
  /// </summary>
  [JsonDocumentation ("The applications in the app launcher, in the order shown. At least one is required: a page showing the app launcher fails without.", AvailableSince="20.0")]
  [JsonProperty ("Apps")]
  [JsonPropertyName ("Apps")]
  [ConfigurationKeyName ("Apps")]
  public AppLauncherAppConfig[] Apps { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.AppLauncherConfig, which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation ("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.AppLauncherConfig, which tells a reader what shape the JSON has.", Example="Draritix.Cloud.Shared.Models.AppLauncherConfig", AvailableSince="24.0")]
  [JsonProperty ("MetadataType")]
  [JsonPropertyName ("MetadataType")]
  public string MetadataType { get; } = typeof (AppLauncherConfig).FullName;
}
