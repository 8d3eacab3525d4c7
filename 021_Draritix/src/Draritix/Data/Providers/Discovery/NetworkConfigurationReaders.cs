using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.Discovery;

/// <summary>
/// Reads the Oracle Net definitions (tnsnames.ora): the aliases with the connect descriptor (host,
/// port, service).
/// </summary>
public static class TnsNamesParser
{
  /// <summary>
  /// Reads all aliases and their connect descriptors of the contents of a tnsnames.ora file.
  /// </summary>
  public static List<WorkstationDefinition> Read(String? text, String sourcePath)
  {
    List<WorkstationDefinition> result = new(8);

    if (String.IsNullOrWhiteSpace(text))
    {
      return result;
    }

    // Comments are removed first so that '=' or parentheses inside them cannot start or end an
    // alias.
    var clean = StripComments(text);

    // An alias is 'name = (description...)', where the description is a nested set of
    // parentheses.
    var position  = 0;

    while (position < clean.Length)
    {
      var equals = clean.IndexOf('=', position);

      if (equals < 0)
      {
        break;
      }

      // The name is all the text between the end of the previous descriptor and this '='.
      var name   = clean.Substring(position, equals - position).Trim();
      var open     = clean.IndexOf('(', equals);

      if (open < 0)
      {
        break;
      }

      var close = FindMatchingParenthesis(clean, open);

      if (close < 0)
      {
        // An unbalanced descriptor ends the scan; the aliases found before it are still returned.
        break;
      }

      var descriptor = clean.Substring(open, close - open + 1);
      // Position moves past the descriptor before any skip, so a rejected entry cannot make the
      // loop repeat.
      position = close + 1;

      // Text holding '(' is leftover descriptor content, not an alias name.
      if (String.IsNullOrWhiteSpace(name) || name.IndexOf('(') >= 0)
      {
        continue;
      }

      var plain = name;
      var comma = plain.IndexOf(',');

      // For a list such as "PROD, PROD.WORLD = (...)", only "PROD" is used.
      if (comma > 0)
      {
        plain = plain.Substring(0, comma).Trim();
      }

      var aliasDefinition = new WorkstationDefinition("Oracle Net", sourcePath, plain)
      {
        Host        = GetDescriptorValue(descriptor, "HOST"),
        Database    = GetDescriptorValue(descriptor, "SERVICE_NAME") ?? GetDescriptorValue(descriptor, "SID")
      };

      var portText = GetDescriptorValue(descriptor, "PORT");

      if (portText != null && Int32.TryParse(portText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var port))
      {
        aliasDefinition.Port = port;
      }

      // Aliases without a HOST are dropped.
      if (!String.IsNullOrEmpty(aliasDefinition.Host))
      {
        result.Add(aliasDefinition);
      }
    }

    return result;
  }

  private static String StripComments(String text)
  {
    var result = new System.Text.StringBuilder(text.Length);

    foreach (var line in text.Split('\n'))
    {
      // A '#' anywhere on a line cuts the rest of the line. A trailing '\r' stays and is treated
      // as whitespace.
      var comment = line.IndexOf('#');
      var clean     = comment < 0 ? line : line.Substring(0, comment);
      result.Append(clean);
      result.Append('\n');
    }

    return result.ToString();
  }

  /// <summary>
  /// The character at start must be '('. The result is -1 when the parentheses never balance.
  /// </summary>
  private static Int32 FindMatchingParenthesis(String text, Int32 start)
  {
    var depth = 0;

    for (var i = start; i < text.Length; i++)
    {
      if (text[i] == '(')
      {
        depth++;
      }
      else if (text[i] == ')')
      {
        depth--;

        if (depth == 0)
        {
          return i;
        }
      }
    }

    return -1;
  }

  // Looks for 'findThis = value' at whichever nesting of the descriptor the value is defined.
  private static String? GetDescriptorValue(String descriptor, String findThis)
  {
    var index = descriptor.IndexOf(findThis, StringComparison.OrdinalIgnoreCase);

    while (index >= 0)
    {
      // Only a whole key counts, so PORT is not found inside TRANSPORT_CONNECT_TIMEOUT.
      if (index > 0 && (Char.IsLetterOrDigit(descriptor[index - 1]) || descriptor[index - 1] == '_'))
      {
        index = descriptor.IndexOf(findThis, index + findThis.Length, StringComparison.OrdinalIgnoreCase);
        continue;
      }

      var equals = descriptor.IndexOf('=', index);

      if (equals < 0)
      {
        return null;
      }

      var stop = descriptor.IndexOfAny(new[] { ')', '(' }, equals);

      if (stop < 0)
      {
        return null;
      }

      // The value runs up to the next parenthesis, so "(HOST = db1)(PORT=1521)" gives "db1" for
      // HOST.
      var value = descriptor.Substring(equals + 1, stop - equals - 1).Trim();

      if (value.Length > 0)
      {
        return value;
      }

      // Empty value on this nesting, so look further.
      index = descriptor.IndexOf(findThis, stop, StringComparison.OrdinalIgnoreCase);
    }

    return null;
  }
}

/// <summary>
/// Base for reading tool configurations: the connections of a configuration file.
/// </summary>
public abstract class WorkstationDefinitionReaderBase : IWorkstationDefinitionReader
{
  protected WorkstationDefinitionReaderBase(IEnumerable<String>? probePaths = null)
  {
    // The paths are copied into a list, and a null list means the default paths are used.
    ProbePathsOverride = probePaths != null ? probePaths.ToList() : null;
  }

  public abstract String ToolName { get; }

  protected List<String>? ProbePathsOverride { get; }

  public IEnumerable<WorkstationDefinition> Read(GlobalState owner, ExecutionOptions executionOptions)
  {
    List<WorkstationDefinition> result = new(8);

    // An override replaces the default paths entirely. Without one, the defaults are worked out
    // again on every Read.
    foreach (var fileNamePath in ProbePathsOverride ?? GetDefaultProbePaths(owner, executionOptions).ToList())
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Looking for the connections of {ToolName} in '{fileNamePath}'.", "itgentdr001", LoggingLevel.Debug);

      if (!File.Exists(fileNamePath))
      {
        continue;
      }

      try
      {
        // The result is materialized inside the try so that errors thrown while enumerating lazily
        // are caught here.
        var found = ReadFile(owner, executionOptions, fileNamePath).ToList();

        result.AddRange(found);
        DraritixTrace.WriteLine(owner, executionOptions, $"Read {found.Count:N0} connections of {ToolName} from '{fileNamePath}'.", "itgentdr002", LoggingLevel.Debug, null, null, null, found.Count);
      }
      catch (Exception exception)
      {
        // A file that fails adds nothing, and the remaining paths are still read; the failure is
        // only traced.
        DraritixTrace.WriteLine(owner, executionOptions, $"The connections of {ToolName} in '{fileNamePath}' could not be read: {exception.Message}", "itgentdr003", LoggingLevel.Debug,
          null, null, null, null, null,
          null, null, null, null, null,
          null, null, null, null, null, null, null, null, null, null,
          null, null, null, null,
          exception.GetNoExecutionOptionsHandlerId());
      }
    }

    return result;
  }

  /// <summary>
  /// The configuration paths this tool is looking in by default (existing or not).
  /// </summary>
  protected abstract IEnumerable<String> GetDefaultProbePaths(GlobalState owner, ExecutionOptions executionOptions);

  /// <summary>
  /// Reads the connections of one configuration file.
  /// </summary>
  protected abstract IEnumerable<WorkstationDefinition> ReadFile(GlobalState owner, ExecutionOptions executionOptions, String fileNamePath);

  /// <summary>
  /// The roaming application data folder of the current user.
  /// </summary>
  protected static String ApplicationDataFolder => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) ?? String.Empty;

  /// <summary>
  /// Splits 'host', 'host:port' and 'host,port' forms into host and port separately.
  /// </summary>
  protected static void SplitHostAndPort(String? text, out String? host, out Int32? port)
  {
    host = null;
    port = null;

    if (String.IsNullOrWhiteSpace(text))
    {
      return;
    }

    // The last ':' or ',' is the split point: "srv,1433" gives srv and 1433, while "srv\inst"
    // stays whole as the host.
    var index = text.LastIndexOfAny(new[] { ':', ',' });

    if (index > 0 && Int32.TryParse(text.Substring(index + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out var parsedPort))
    {
      host = text.Substring(0, index);
      port = parsedPort;
    }
    else
    {
      host = text;
    }
  }
}
