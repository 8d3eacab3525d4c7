/*
 * Turns each usable line of a PostgreSQL password file into a WorkstationDefinition. ReadFile
 * walks the lines, Split breaks each line into fields while honoring backslash escapes, and only
 * host, port, database and user are kept. GetDefaultProbePaths yields candidate locations in
 * order: PGPASSFILE when set, then the application-data file, then the profile file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Draritix.Basics;
using Draritix.Data.Providers.Discovery;

namespace Draritix.Data.Providers.PostgreSql;

/// <summary>
/// Reads the connections of the PostgreSQL password file (pgpass): one 'host:port:database:user:password' line each,
/// with ':' and '\' escaped by a backslash and '*' for any value. The password is never taken.
/// </summary>
public sealed class PgPassReader : WorkstationDefinitionReaderBase
{
  public PgPassReader(IEnumerable<String>? probePaths = null)
    : base(probePaths)
  {
  }

  public override String ToolName => "pgpass";

  protected override IEnumerable<String> GetDefaultProbePaths(GlobalState owner, ExecutionOptions executionOptions)
  {
    var fromEnvironment = Environment.GetEnvironmentVariable("PGPASSFILE");

    if (!String.IsNullOrEmpty(fromEnvironment))
    {
      yield return fromEnvironment;
    }

    yield return Path.Combine(ApplicationDataFolder, "postgresql", "pgpass.conf");
    yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pgpass");
  }

  protected override IEnumerable<WorkstationDefinition> ReadFile(GlobalState owner, ExecutionOptions executionOptions, String fileNamePath)
  {
    foreach (var line in File.ReadLines(fileNamePath))
    {
      // Blank lines and lines whose first non-space character is '#' are comments.
      if (String.IsNullOrWhiteSpace(line) || line.TrimStart().StartsWith('#'))
      {
        continue;
      }

      var fields = Split(line);

      // A host of '*' matches any server and names none.
      if (fields.Count < 4 || fields[0] == "*")
      {
        continue;
      }

      // The label reads host:port/database, such as 'db1:5432/sales'; a '*' port or database stays
      // literal in it.
      var definition = new WorkstationDefinition(ToolName, fileNamePath, $"{fields[0]}:{fields[1]}/{fields[2]}")
      {
        Host     = fields[0],
        Database = fields[2] == "*" ? null : fields[2],
        User     = fields[3] == "*" ? null : fields[3],
      };

      // A '*' or non-numeric port leaves Port unset.
      if (Int32.TryParse(fields[1], out var port))
      {
        definition.Port = port;
      }

      yield return definition;
    }
  }

  private static List<String> Split(String line)
  {
    var fields = new List<String>(5);
    var current = new StringBuilder();

    for (var i = 0; i < line.Length; i++)
    {
      // A backslash takes the next character literally, so 'a\:b' stays one field 'a:b'; a
      // trailing backslash is kept as itself.
      if (line[i] == '\\' && i + 1 < line.Length)
      {
        current.Append(line[++i]);
      }
      else if (line[i] == ':')
      {
        fields.Add(current.ToString());
        current.Clear();
      }
      else
      {
        current.Append(line[i]);
      }
    }

    // The last field has no closing colon, so it is added here.
    fields.Add(current.ToString());

    return fields;
  }
}
