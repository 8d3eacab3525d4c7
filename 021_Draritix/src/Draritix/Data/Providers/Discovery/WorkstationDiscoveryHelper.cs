using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.Discovery;

/// <summary>
/// Turns the connections found in the tool configurations of this workstation into the discovered databases of a
/// provider.
/// </summary>
public static class WorkstationDiscoveryHelper
{
  /// <summary>
  /// Whether the definition is of the platform, as DBeaver names it in its provider or driver (such as 'postgres',
  /// 'oracle' or 'mssql').
  /// </summary>
  public static Boolean IsOfPlatform(this WorkstationDefinition definition, String platform)
  {
    return (definition.Extra.TryGetValue("provider", out var provider) && provider.Contains(platform, StringComparison.OrdinalIgnoreCase))
        || (definition.Extra.TryGetValue("driver", out var driver) && driver.Contains(platform, StringComparison.OrdinalIgnoreCase));
  }

  /// <summary>
  /// One database with one data container of the provider per definition with a host; the same connection string
  /// found in several tools is taken once.
  /// </summary>
  public static ObservableCollection<SerializableDatabase> BuildDatabases(GlobalState owner, ExecutionOptions executionOptions, GenericConnectionDataProvider provider, IEnumerable<WorkstationDefinition> definitions, Func<WorkstationDefinition, String> buildConnectionString)
  {
    var result = new ObservableCollection<SerializableDatabase>();
    var seen = new HashSet<String>(StringComparer.OrdinalIgnoreCase);

    foreach (var definition in definitions.Where(d => !String.IsNullOrEmpty(d.Host)))
    {
      var connectionString = buildConnectionString(definition);

      if (!seen.Add(connectionString))
      {
        continue;
      }

      var dataContainer = new SerializableDataContainer(owner, executionOptions, 10, provider.Name, connectionString, true, true, null, $"{definition.Tool}: {definition.SourcePath}", provider.UserLogonCodeMode, provider.PasswordMode, provider.UserLogOnCodeLabel, provider.UserLogonCodeHint, provider.PasswordLabel, provider.PasswordHint);

      result.Add(new SerializableDatabase(owner, executionOptions, Guid.NewGuid(), definition.Name, definition.ToString(), definition.Group, provider.DiscoveryDatabaseSortingOrder, AuthenticationMode.Default, AuthenticationMode.Default, null, false, [dataContainer], iconResourceName16: provider.IconResourceName16));
    }

    return result;
  }

  /// <summary>
  /// The discovery group of the provider holding the databases; none when no database was found.
  /// </summary>
  public static SerializableDatabaseGroup[] BuildGroup(GlobalState owner, ExecutionOptions executionOptions, GenericConnectionDataProvider provider, IEnumerable<SerializableDatabase> databases)
  {
    if (!databases.Any())
    {
      return [];
    }

    return [new SerializableDatabaseGroup(owner, executionOptions, provider.DiscoveryGroupId, provider.DiscoveryGroupName, provider.DiscoveryGroupSortingOrder, null, null, provider.Description, provider.DiscoveryGroupIconResourceName16, provider.DiscoveryGroupIconResourceName32, databases)];
  }
}
