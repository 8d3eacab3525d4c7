using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Draritix.Basics;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Discovery;

/// <summary>
/// Reads the connections of DBeaver (data-sources.json of each workspace project): name, folder, host, port, database
/// and user, with the DBeaver provider and driver kept as the platform.
/// </summary>
public sealed class DBeaverReader : WorkstationDefinitionReaderBase
{
  public DBeaverReader(IEnumerable<String>? probePaths = null)
    : base(probePaths)
  {
  }

  public override String ToolName => "DBeaver";

  protected override IEnumerable<String> GetDefaultProbePaths(GlobalState owner, ExecutionOptions executionOptions)
  {
    // DBeaver keeps its workspace under the roaming application data folder on Windows and under the local data
    // folder elsewhere; each project of the workspace has its own data-sources.json.
    foreach (var root in new[] { ApplicationDataFolder, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) }.Where(r => !String.IsNullOrEmpty(r)).Distinct())
    {
      var workspace = Path.Combine(root, "DBeaverData", "workspace6");

      if (!Directory.Exists(workspace))
      {
        continue;
      }

      foreach (var project in Directory.EnumerateDirectories(workspace))
      {
        yield return Path.Combine(project, ".dbeaver", "data-sources.json");
      }
    }
  }

  protected override IEnumerable<WorkstationDefinition> ReadFile(GlobalState owner, ExecutionOptions executionOptions, String fileNamePath)
  {
    var connections = JObject.Parse(File.ReadAllText(fileNamePath))["connections"] as JObject;

    if (connections == null)
    {
      yield break;
    }

    foreach (var connection in connections.Properties())
    {
      var configuration = connection.Value["configuration"];
      var definition = new WorkstationDefinition(ToolName, fileNamePath, (String?)connection.Value["name"] ?? connection.Name)
      {
        Group    = (String?)connection.Value["folder"],
        Host     = (String?)configuration?["host"],
        Database = (String?)configuration?["database"],
        User     = (String?)configuration?["user"],
      };

      if (Int32.TryParse((String?)configuration?["port"], out var port))
      {
        definition.Port = port;
      }

      // Without a host the connection is given by its JDBC url only.
      if (String.IsNullOrEmpty(definition.Host) && JdbcUrlParser.TryParse((String?)configuration?["url"], out _, out var host, out var urlPort, out var urlDatabase))
      {
        definition.Host     = host;
        definition.Port   ??= urlPort;
        definition.Database ??= urlDatabase;
      }

      definition.Extra["provider"] = (String?)connection.Value["provider"] ?? String.Empty;
      definition.Extra["driver"]   = (String?)connection.Value["driver"] ?? String.Empty;

      yield return definition;
    }
  }
}
