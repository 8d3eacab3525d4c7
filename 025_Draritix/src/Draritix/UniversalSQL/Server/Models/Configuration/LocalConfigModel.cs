using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Microsoft.Extensions.Configuration;

namespace Draritix.UniversalSQL.Server.Models.Configuration;

/// <summary>
/// Setting model for Draritix UniversalSQL Server in LOCAL mode.
/// Works not need Draritix Cloud at all.
/// Supports a file system backed database configurations.
/// </summary>
[JsonDocumentation(title: "Local Mode Settings", description: "Accounts and databases of Draritix UniversalSQL Server in local mode, where it runs on premises without Draritix Cloud and serves databases defined in the settings files on the server.", availableSince: "25.0")]
public class LocalConfigModel
{
  /// <summary>
  /// Setting to log on over TDS.
  /// </summary>
  [JsonDocumentation(description: "Accounts with which a client may log on over the TDS protocol. Required.", availableSince: "25.0")]
  [JsonPropertyName("TdsUsers")]
  [ConfigurationKeyName("TdsUsers")]
  public Users? TdsUsers { get; set; }

  /// <summary>
  /// Names of the available databases, e.g. 'MY_GROUP\MY_DATABASE'.
  /// </summary>
  [JsonDocumentation(description: "Full names of the databases from the settings files which are made available, each as the group name and the database name separated by a backslash, such as `GROUP\\NAME`. At least one is required; a name without a definition is listed on the console at start-up, and two databases with the same name stop the start-up.", availableSince: "25.0")]
  [JsonPropertyName("AvailableDatabases")]
  [ConfigurationKeyName("AvailableDatabases")]
  public List<string>? AvailableDatabaseFullNames { get; set; }

  /// <summary>
  /// Checks the settings of LOCAL MODE.
  /// Could be checked before opening mutable state: dependent upon static options only.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  [MemberNotNull(nameof(TdsUsers))]
  public void PreflightCheck(
    GlobalState     owner,
    ExecutionOptions executionOptions
  )
  {
    // A missing TdsUsers section stops the start-up, because local mode has no other source of
    // accounts. The check depends only on static settings, so it can run before any mutable state
    // is opened.
    if (TdsUsers == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentsr095", "Cognito is not configured.");
    }

    // The section name is passed so that a failure inside CheckUsers can name the settings key at
    // fault. The null check above must come first, as CheckUsers is called on TdsUsers itself.
    // AvailableDatabaseFullNames is not checked in this method.
    TdsUsers.CheckUsers(owner, executionOptions, "TdsUsers");
  }
}
