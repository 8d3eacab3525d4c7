using System;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Discovery;

/// <summary>
/// A database connection as defined in the configuration of a tool on the workstation: the tool name,
/// the file the definition was read from and the name of the connection in that tool, extended with
/// the parsed components (host, port, database and who logs on) where known. Extra keeps additional
/// tool specific settings.
/// </summary>
public sealed class WorkstationDefinition
{
  public WorkstationDefinition(String tool, String sourcePath, String name)
  {
    Tool       = tool;
    SourcePath = sourcePath;
    Name       = name;
    // The tool specific keys are looked up case-insensitively.
    Extra      = new Dictionary<String, String>(4, StringComparer.OrdinalIgnoreCase);
  }

  public String       Tool       { get; }
  public String       SourcePath { get; }
  public String       Name       { get; }
  public String?      Group      { get; set; }
  public String?      Host       { get; set; }
  public Int32?       Port       { get; set; }
  public String?      Database   { get; set; }
  public String?      User       { get; set; }
  public Boolean      IntegratedSecurity { get; set; }
  public Dictionary<String, String> Extra { get; }

  /// <summary>
  /// Null parts show as empty, so a definition without host, port or database prints as "Tool: Name
  /// (:/)".
  /// </summary>
  public override String ToString() => $"{Tool}: {Name} ({Host}:{Port}/{Database})";
}
