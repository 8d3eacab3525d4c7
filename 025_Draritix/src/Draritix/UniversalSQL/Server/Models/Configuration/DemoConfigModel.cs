using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Microsoft.Extensions.Configuration;

namespace Draritix.UniversalSQL.Server.Models.Configuration;

/// <summary>
/// The single account in demo mode, shown on the console at start-up.
/// </summary>
[JsonDocumentation(title: "Demo Mode Settings", description: "The single account of Draritix UniversalSQL Server in demo mode, in which a client logging on with it is served a dummy database.", availableSince: "25.0")]
public class DemoConfigModel
{
  /// <summary>
  /// User name with which a client logs on in demo mode.
  /// </summary>
  [JsonDocumentation(description: "User name with which a client logs on in demo mode; shown on the console at start-up. An empty value stops the start-up.", defaultValue: "test", availableSince: "25.0")]
  [JsonPropertyName("DemoUserName")]
  [ConfigurationKeyName("DemoUserName")]
  public string? DemoUserName { get; set; } = "test";

  /// <summary>
  /// Password with which a client logs on in demo mode.
  /// </summary>
  [JsonDocumentation(description: "Password with which a client logs on in demo mode; shown on the console at start-up. `secret` when absent, so it is to be set on a server others can reach; an empty value stops the start-up.", format: "password", availableSince: "25.0")]
  [JsonPropertyName("DemoUserPassword")]
  [ConfigurationKeyName("DemoUserPassword")]
  public string? DemoUserPassword { get; set; } = "secret";

  /// <summary>
  /// Checks the settings of demo mode.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  [MemberNotNull(nameof(DemoUserName))]
  [MemberNotNull(nameof(DemoUserPassword))]
  public void PreflightCheck(
    GlobalState     owner,
    ExecutionOptions executionOptions
  )
  {
    // An empty user name fails here just as a missing one does, so demo mode never starts with an
    // account nobody can log on with. Together with the next check this makes good the
    // MemberNotNull promise the callers rely on.
    if (string.IsNullOrEmpty(DemoUserName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentsr093", "Demo user name is not configured.");
    }

    // The default password applies only when the key is absent; a key set to an empty value
    // overrides it and stops the start-up here.
    if (string.IsNullOrEmpty(DemoUserPassword))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentsr094", "Demo user password is not configured.");
    }
  }
}
