/*
 * Turns a 'key=value;...' connection string into a case-insensitive dictionary. The getters then
 * check several alternative key names in priority order and return the value of the first one that
 * is present and non-blank.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Discovery;

/// <summary>
/// Reads 'key=value;key=value' connection strings.
/// </summary>
public static class OleDbConnectionStringReader
{
  /// <summary>
  /// Splits a 'key=value;key=value' connection string into its (case-insensitive) keys and values.
  /// </summary>
  public static Dictionary<String, String> Read(String connectionString)
  {
    Dictionary<String, String> result = new(StringComparer.OrdinalIgnoreCase);

    if (String.IsNullOrWhiteSpace(connectionString))
    {
      return result;
    }

    foreach (var part in connectionString.Split(';'))
    {
      var separator = part.IndexOf('=');

      if (separator > 0)
      {
        // Only the first '=' splits, so a value may itself contain '='. Parts with no '=' or with
        // an empty key are skipped, and a repeated key keeps its last value.
        result[part.Substring(0, separator).Trim()] = part.Substring(separator + 1).Trim().Trim('"');
      }
    }

    return result;
  }

  public static String? GetHost(Dictionary<String, String> values)
  {
    // Data Source takes priority over Server, which takes priority over Address and then Network
    // Address.
    foreach (var key in new[] { "Data Source", "Server", "Address", "Network Address" })
    {
      if (values.TryGetValue(key, out var value) && !String.IsNullOrWhiteSpace(value))
      {
        return value;
      }
    }

    return null;
  }

  public static String? GetDatabase(Dictionary<String, String> values)
  {
    foreach (var key in new[] { "Initial Catalog", "Database" })
    {
      if (values.TryGetValue(key, out var value) && !String.IsNullOrWhiteSpace(value))
      {
        return value;
      }
    }

    return null;
  }

  public static Boolean GetIntegratedSecurity(Dictionary<String, String> values)
  {
    foreach (var key in new[] { "Integrated Security", "Trusted_Connection" })
    {
      if (values.TryGetValue(key, out var value) && !String.IsNullOrWhiteSpace(value))
      {
        // Only the first present key is judged. 'Integrated Security=false;Trusted_Connection=yes'
        // returns false, and any value other than SSPI, true or yes also counts as false.
        return value.Equals("SSPI", StringComparison.OrdinalIgnoreCase)
               || value.Equals("true", StringComparison.OrdinalIgnoreCase)
               || value.Equals("yes", StringComparison.OrdinalIgnoreCase);
      }
    }

    return false;
  }
}
