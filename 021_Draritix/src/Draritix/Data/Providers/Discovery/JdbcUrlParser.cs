using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Providers.Discovery;

/// <summary>
/// Parses JDBC url's of tool configurations.
/// </summary>
public static class JdbcUrlParser
{
  /// <summary>
  /// Tries to parse a JDBC url such as 'jdbc:oracle:thin:@//host:port/service' or
  /// 'jdbc:sqlserver://host:port;databaseName=db'. On success scheme, host, port and database are
  /// available (port can be empty).
  /// </summary>
  public static Boolean TryParse([NotNullWhen(true)] String? url, out String? scheme, [NotNullWhen(true)] out String? host, out Int32? port, out String? database)
  {
    // All outputs start as null, so every early false return leaves them unset except the scheme,
    // which the Oracle branch sets before checking the rest.
    scheme = null;
    host   = null;
    port   = null;
    database = null;

    if (String.IsNullOrWhiteSpace(url) || !url.StartsWith("jdbc:", StringComparison.OrdinalIgnoreCase))
    {
      return false;
    }

    var rest = url.Substring("jdbc:".Length);

    // Oracle is tested first because 'oracle:thin:@...' has no '//' right after the scheme's
    // colon, so the generic branch would reject it.
    if (rest.StartsWith("oracle:", StringComparison.OrdinalIgnoreCase))
    {
      scheme = "oracle";
      var at = rest.IndexOf('@');

      if (at < 0)
      {
        return false;
      }

      var target = rest.Substring(at + 1);

      if (target.StartsWith("//", StringComparison.Ordinal))
      {
        return ParseHostPortDatabase(target.Substring(2), '/', out host, out port, out database);
      }

      if (target.IndexOf('/') >= 0)
      {
        // For example "db1:1521/ORCL" gives host db1, port 1521 and database ORCL.
        return ParseHostPortDatabase(target, '/', out host, out port, out database);
      }

      // @host:port:service
      var parts = target.Split(':');

      if (parts.Length >= 1)
      {
        host = parts[0];
      }

      // A port that is not an integer is simply left null and the parse still succeeds. For
      // example 'db1:1521:ORCL' gives host db1, port 1521 and database ORCL.
      if (parts.Length >= 2 && Int32.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var port1))
      {
        port = port1;
      }

      if (parts.Length >= 3)
      {
        database = parts[2];
      }

      return !String.IsNullOrEmpty(host);
    }

    var colon = rest.IndexOf(':');

    // A colon at index 0 means an empty scheme, as in 'jdbc::...', and is rejected.
    if (colon <= 0)
    {
      return false;
    }

    // Lowercasing lets 'SQLServer' match the ordinal 'sqlserver' check below.
    scheme = rest.Substring(0, colon).ToLowerInvariant();
    var remainder = rest.Substring(colon + 1);

    if (!remainder.StartsWith("//", StringComparison.Ordinal))
    {
      return false;
    }

    remainder = remainder.Substring(2);

    if (String.Equals(scheme, "sqlserver", StringComparison.Ordinal))
    {
      // host[:port];databaseName=db;...
      var segments = remainder.Split(';');
      // For 'srv:1433;databaseName=db' the first segment gives host srv and port 1433. If
      // databaseName appears more than once, the last one wins.
      ParseHostPort(segments[0], out host, out port);

      for (var i = 1; i < segments.Length; i++)
      {
        var kv = segments[i].IndexOf('=');
        if (kv > 0 && String.Equals(segments[i].Substring(0, kv).Trim(), "databaseName", StringComparison.OrdinalIgnoreCase))
        {
          database = segments[i].Substring(kv + 1).Trim();
        }
      }

      return !String.IsNullOrEmpty(host);
    }

    return ParseHostPortDatabase(remainder, '/', out host, out port, out database);
  }

  private static Boolean ParseHostPortDatabase(String text, Char databaseSeparator, [NotNullWhen(true)] out String? host, out Int32? port, out String? database)
  {
    database = null;

    var separator = text.IndexOf(databaseSeparator);
    var hostPort  = separator < 0 ? text : text.Substring(0, separator);

    if (separator >= 0)
    {
      database = text.Substring(separator + 1);
      var stop = database.IndexOfAny(new[] { '?', ';' });     // drop query string / settings

      if (stop >= 0)
      {
        database = database.Substring(0, stop);
      }
    }

    ParseHostPort(hostPort, out host, out port);

    return !String.IsNullOrEmpty(host);
  }

  private static void ParseHostPort(String? text, out String? host, out Int32? port)
  {
    host = null;
    port = null;

    if (String.IsNullOrWhiteSpace(text))
    {
      return;
    }

    // Only the last colon counts, and index > 0 keeps the host non-empty. 'h:abc' has no integer
    // suffix, so the whole text 'h:abc' becomes the host.
    var index = text.LastIndexOf(':');

    if (index > 0 && Int32.TryParse(text.Substring(index + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out var p))
    {
      host = text.Substring(0, index);
      port = p;
    }
    else
    {
      host = text;
    }
  }
}
