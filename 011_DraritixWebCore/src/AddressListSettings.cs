using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Web.Core;

/// <summary>
/// Fetching the address lists of Draritix Customer Service, with the customer addresses and the
/// blocks of attack prevention of every server, and reporting the blocks of this process.
/// </summary>
[JsonDocumentation("Fetching the address lists of Draritix Customer Service, with the customer addresses and the blocks of attack prevention of every server, and reporting the blocks of this process.", AvailableSince = "27.1")]
public sealed class AddressListSettings
{
  /// <summary>
  /// Fetching is on by default; turned off, the lists from Draritix Customer Service are not
  /// fetched.
  /// </summary>
  private bool _enable = true;
  /// <summary>
  /// Default 300 seconds gives an incremental fetch every five minutes.
  /// </summary>
  private int _refreshIntervalSec = 300;
  /// <summary>
  /// Reporting is on by default, so a block of this process reaches the other servers through
  /// Draritix Customer Service.
  /// </summary>
  private bool _reportBlocks = true;
  /// <summary>
  /// Default 60 is an upper bound on the delay of a report, not a fixed beat, since nothing is sent
  /// without a new block.
  /// </summary>
  private int _reportIntervalSec = 60;
  /// <summary>
  /// Default 900 seconds is fifteen minutes; with a refresh every 300 seconds a block this long
  /// reaches the other servers before it ends, while a shorter one might not.
  /// </summary>
  private int _minimumPropagatedBlockSec = 900;

  /// <summary>
  /// Whether the address lists are fetched from Draritix Customer Service.
  /// </summary>
  [JsonDocumentation("Whether the address lists are fetched from Draritix Customer Service.", AvailableSince = "27.1", Default = true)]
  [JsonPropertyName(  "Enable")]
  [JsonProperty(      "Enable")]
  [ConfigurationKeyName("Enable")]
  public bool Enable
  {
    get => _enable;
    set => _enable = value;
  }

  /// <summary>
  /// Number of seconds between two incremental fetches of the address lists.
  /// </summary>
  [JsonDocumentation("Number of seconds between two incremental fetches of the address lists.", AvailableSince = "27.1", Default = 300)]
  [JsonPropertyName(  "RefreshIntervalSec")]
  [JsonProperty(      "RefreshIntervalSec")]
  [ConfigurationKeyName("RefreshIntervalSec")]
  public int RefreshIntervalSec
  {
    get => _refreshIntervalSec;
    set => _refreshIntervalSec = value;
  }

  /// <summary>
  /// Whether the blocks of attack prevention of this process are reported to Draritix Customer
  /// Service, which passes them to every server.
  /// </summary>
  [JsonDocumentation("Whether the blocks of attack prevention of this process are reported to Draritix Customer Service, which passes them to every server.", AvailableSince = "27.1", Default = true)]
  [JsonPropertyName(  "ReportBlocks")]
  [JsonProperty(      "ReportBlocks")]
  [ConfigurationKeyName("ReportBlocks")]
  public bool ReportBlocks
  {
    get => _reportBlocks;
    set => _reportBlocks = value;
  }

  /// <summary>
  /// Largest number of seconds between a block and its report; nothing is sent when there is
  /// nothing new.
  /// </summary>
  [JsonDocumentation("Largest number of seconds between a block and its report; nothing is sent when there is nothing new.", AvailableSince = "27.1", Default = 60)]
  [JsonPropertyName(  "ReportIntervalSec")]
  [JsonProperty(      "ReportIntervalSec")]
  [ConfigurationKeyName("ReportIntervalSec")]
  public int ReportIntervalSec
  {
    get => _reportIntervalSec;
    set => _reportIntervalSec = value;
  }

  /// <summary>
  /// Number of seconds a block must last at least to be reported; a shorter block would end before
  /// it reached the other servers.
  /// </summary>
  [JsonDocumentation("Number of seconds a block must last at least to be reported; a shorter block would end before it reached the other servers.", AvailableSince = "27.1", Default = 900)]
  [JsonPropertyName(  "MinimumPropagatedBlockSec")]
  [JsonProperty(      "MinimumPropagatedBlockSec")]
  [ConfigurationKeyName("MinimumPropagatedBlockSec")]
  public int MinimumPropagatedBlockSec
  {
    // A block shorter than this stays on this server alone.
    get => _minimumPropagatedBlockSec;
    set => _minimumPropagatedBlockSec = value;
  }
}
