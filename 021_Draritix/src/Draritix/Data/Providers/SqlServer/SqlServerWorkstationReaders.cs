using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.Data.Providers.Discovery;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.SqlServer;

/// <summary>
/// Reads the SQL Server connections of a JSON settings file of a tool: the entries of one array, each naming a server,
/// a database, a user and an authentication type. Passwords are never taken.
/// </summary>
public abstract class SqlServerSettingsJsonReader : WorkstationDefinitionReaderBase
{
  protected SqlServerSettingsJsonReader(IEnumerable<String>? probePaths)
    : base(probePaths)
  {
  }

  /// <summary>
  /// Name of the settings array holding the connections.
  /// </summary>
  protected abstract String ConnectionsKey { get; }

  /// <summary>
  /// The object of one connection holding server, database, user and authentication type.
  /// </summary>
  protected virtual JToken? GetOptions(JToken connection) => connection;

  protected override IEnumerable<WorkstationDefinition> ReadFile(GlobalState owner, ExecutionOptions executionOptions, String fileNamePath)
  {
    // Settings files of these editors allow comments.
    var settings = JObject.Parse(File.ReadAllText(fileNamePath), new JsonLoadSettings { CommentHandling = CommentHandling.Ignore });

    if (settings[ConnectionsKey] is not JArray connections)
    {
      yield break;
    }

    foreach (var connection in connections)
    {
      var options = GetOptions(connection);
      var server = (String?)options?["server"];

      if (String.IsNullOrWhiteSpace(server))
      {
        continue;
      }

      SplitHostAndPort(server, out var host, out var port);

      var definition = new WorkstationDefinition(ToolName, fileNamePath, (String?)connection["profileName"] ?? (String?)options?["connectionName"] ?? server)
      {
        Group              = (String?)connection["groupId"],
        Host               = host,
        Port               = port,
        Database           = (String?)options?["database"],
        User               = (String?)options?["user"],
        IntegratedSecurity = String.Equals((String?)options?["authenticationType"], "Integrated", StringComparison.OrdinalIgnoreCase),
      };

      if (definition.Port == null && Int32.TryParse((String?)options?["port"], out var explicitPort))
      {
        definition.Port = explicitPort;
      }

      yield return definition;
    }
  }
}

/// <summary>
/// Reads the SQL Server connections of Azure Data Studio ('datasource.connections' of its user settings, each with an 'options' object).
/// </summary>
public sealed class AzureDataStudioReader : SqlServerSettingsJsonReader
{
  public AzureDataStudioReader(IEnumerable<String>? probePaths = null)
    : base(probePaths)
  {
  }

  public override String ToolName => "Azure Data Studio";

  protected override String ConnectionsKey => "datasource.connections";

  protected override JToken? GetOptions(JToken connection) => connection["options"];

  protected override IEnumerable<String> GetDefaultProbePaths(GlobalState owner, ExecutionOptions executionOptions)
  {
    yield return Path.Combine(ApplicationDataFolder, "azuredatastudio", "User", "settings.json");
  }
}

/// <summary>
/// Reads the SQL Server connections of the mssql extension of Visual Studio Code ('mssql.connections' of its user settings).
/// </summary>
public sealed class VsCodeMssqlReader : SqlServerSettingsJsonReader
{
  public VsCodeMssqlReader(IEnumerable<String>? probePaths = null)
    : base(probePaths)
  {
  }

  public override String ToolName => "Visual Studio Code mssql";

  protected override String ConnectionsKey => "mssql.connections";

  protected override IEnumerable<String> GetDefaultProbePaths(GlobalState owner, ExecutionOptions executionOptions)
  {
    yield return Path.Combine(ApplicationDataFolder, "Code", "User", "settings.json");
  }
}

/// <summary>
/// Reads the OLE DB connection strings of Office data connection files (.odc, in the ConnectionString element) and data link files
/// (.udl, the line after the [oledb] header and its comment) in the user's 'My Data Sources' folder. The provider goes into Extra['Provider'].
/// </summary>
public sealed class OdcUdlReader : WorkstationDefinitionReaderBase
{
  private static readonly Regex OdcConnectionString = new Regex("<odc:ConnectionString>(.*?)</odc:ConnectionString>", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);

  public OdcUdlReader(IEnumerable<String>? probePaths = null)
    : base(probePaths)
  {
  }

  public override String ToolName => "ODC/UDL";

  protected override IEnumerable<String> GetDefaultProbePaths(GlobalState owner, ExecutionOptions executionOptions)
  {
    var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "My Data Sources");

    if (!Directory.Exists(folder))
    {
      return [];
    }

    return Directory.EnumerateFiles(folder, "*.odc").Concat(Directory.EnumerateFiles(folder, "*.udl"));
  }

  protected override IEnumerable<WorkstationDefinition> ReadFile(GlobalState owner, ExecutionOptions executionOptions, String fileNamePath)
  {
    // File.ReadAllText detects the UTF-16 byte order mark data link files are written with.
    var text = File.ReadAllText(fileNamePath);
    String? connectionString;

    if (String.Equals(Path.GetExtension(fileNamePath), ".udl", StringComparison.OrdinalIgnoreCase))
    {
      connectionString = text.Split('\n').Select(l => l.Trim()).LastOrDefault(l => l.Length != 0 && !l.StartsWith('[') && !l.StartsWith(';'));
    }
    else
    {
      var match = OdcConnectionString.Match(text);
      connectionString = match.Success ? System.Net.WebUtility.HtmlDecode(match.Groups[1].Value) : null;
    }

    var values = OleDbConnectionStringReader.Read(connectionString ?? String.Empty);
    SplitHostAndPort(OleDbConnectionStringReader.GetHost(values), out var host, out var port);

    if (String.IsNullOrEmpty(host))
    {
      yield break;
    }

    var definition = new WorkstationDefinition(ToolName, fileNamePath, Path.GetFileNameWithoutExtension(fileNamePath))
    {
      Host               = host,
      Port               = port,
      Database           = OleDbConnectionStringReader.GetDatabase(values),
      User               = values.TryGetValue("User ID", out var user) ? user : null,
      IntegratedSecurity = OleDbConnectionStringReader.GetIntegratedSecurity(values),
    };

    definition.Extra["Provider"] = values.TryGetValue("Provider", out var provider) ? provider : String.Empty;

    yield return definition;
  }
}
