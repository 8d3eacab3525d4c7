using System.Collections.Concurrent;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Names of well-known provider attributes, and the rules that decide which attribute values are
/// hidden in traces, display values and exception data.
/// </summary>
public static class ProviderAttributeConstants
{
  public const string MINIMUM_LENGTH_TEXT = "minimum-length-text";

  public const string API_CLIENT_SECRET = "api-client-secret";
  public const string API_REDIRECT_URL = "api-redirect-url";
  public const string API_TOKEN_URL = "api-token-url";
  public const string API_SCOPE = "api-scope";
  public const string API_ACCESS_TOKEN = "api-access-token";
  public const string API_REFRESH_TOKEN = "api-refresh-token";
  public const string API_CLIENT_ID = "api-client-id";
  public const string CLIENT_ID_DASH = "client-id";
  public const string CLIENT_SECRET_DASH = "client-secret";

  /// <summary>
  /// These codes are always sensitive. Matching ignores case, so "PWD" and "Password" match too.
  /// </summary>
  private static readonly HashSet<string> sensitiveCodes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    { "pwd", "password", API_CLIENT_SECRET, API_REFRESH_TOKEN, "connectionString", "SVCPWD", "ODBCPWD" };

  /// <summary>
  /// Codes registered at run time, also matched ignoring case. In traces their values are lightly
  /// anonymized rather than replaced by "***".
  /// </summary>
  private static readonly ConcurrentDictionary<string, string> registeredSensitiveCodes
    = new ConcurrentDictionary<string, string>(2, 64, StringComparer.OrdinalIgnoreCase);

  internal static HashSet<string> SensitiveCodes
  {
    get
    {
      return sensitiveCodes;
    }
  }

  internal static ConcurrentDictionary<string, string> RegisteredSensitiveCodes
  {
    get
    {
      return registeredSensitiveCodes;
    }
  }

  internal static bool IsSensitiveCode(GlobalState owner, string code)
  {
    if (code == null)
    {
      return false;
    }

    return SensitiveCodes.Contains(code);
  }

  internal static void RegisterSensitiveCode(GlobalState owner, ExecutionOptions executionOptions, string code)
  {
    // The first lookup skips the lock for codes that are already registered. The second lookup,
    // under the lock, stops two threads from both adding the same code.
    if (code != null && !RegisteredSensitiveCodes.ContainsKey(code))
    {
      lock (RegisteredSensitiveCodes)
      {
        if (!RegisteredSensitiveCodes.ContainsKey(code))
        {
          RegisteredSensitiveCodes.AddOrKeep(owner, executionOptions, code, code);
        }
      }
    }
  }

  internal static bool IsRegisteredSensitiveCode(GlobalState owner, ExecutionOptions executionOptions, string code)
  {
    if (code == null)
    {
      return false;
    }

    return RegisteredSensitiveCodes.ContainsKey(code);
  }

  /// <summary>
  /// The value as text for traces, display values and exception data: a sensitive value (see
  /// <see cref="IsSensitiveValue"/>) becomes "***", except that the value of a code registered at run
  /// time that is longer than 8 characters is lightly anonymized to its first and last two
  /// characters around "***", unless its display level is Hide. A null value gives null.
  /// </summary>
  public static string GetObfuscatedStringValue(GlobalState owner, ExecutionOptions executionOptions, string code, ProviderAttributeValueDisplaySecurityLevel valueDisplaySecurityLevel, object val)
  {
    if (val == null)
    {
      return null;
    }

    string text = val as string ?? System.Convert.ToString(val, System.Globalization.CultureInfo.InvariantCulture);

    if (!IsSensitiveValue(owner, executionOptions, code, valueDisplaySecurityLevel, val))
    {
      return text;
    }

    if (valueDisplaySecurityLevel != ProviderAttributeValueDisplaySecurityLevel.Hide
        && code != null
        && RegisteredSensitiveCodes.ContainsKey(code)
        && text.Length > 8)
    {
      return text.Substring(0, 2) + "***" + text.Substring(text.Length - 2);
    }

    return "***";
  }

  /// <summary>
  /// A value is sensitive when its display level is not Visible, or its code is registered or
  /// fixed. Failing those, a null or string value is also sensitive when its code contains
  /// password, key, token or secret, e.g. "api-key" or "SessionToken".
  /// </summary>
  public static bool IsSensitiveValue(GlobalState owner, ExecutionOptions executionOptions, string code, ProviderAttributeValueDisplaySecurityLevel valueDisplaySecurityLevel, object val)
  {
    if (valueDisplaySecurityLevel != ProviderAttributeValueDisplaySecurityLevel.Show)
    {
      return true;
    }

    if (RegisteredSensitiveCodes.ContainsKey(code))
    {
      return true;
    }

    if (SensitiveCodes.Contains(code))
    {
      return true;
    }

    // Treat other values than strings as non-sensitive. Most of the special sensitive values are encoded in strings; there are some JSON options.
    if (val != null && !(val is string))
    {
      return false;
    }

    // Any attribute containing password? That's a password. Key, token or secret? Sensitive too.
    if (code.IndexOf("password", StringComparison.OrdinalIgnoreCase) != -1 ||
        code.IndexOf("key", StringComparison.OrdinalIgnoreCase) != -1 ||
        code.IndexOf("token", StringComparison.OrdinalIgnoreCase) != -1 ||
        code.IndexOf("token", StringComparison.OrdinalIgnoreCase) != -1 ||
        code.IndexOf("access_token", StringComparison.OrdinalIgnoreCase) != -1 ||
        code.IndexOf("refresh_token", StringComparison.OrdinalIgnoreCase) != -1 ||
        code.IndexOf("secret", StringComparison.OrdinalIgnoreCase) != -1)
    {
      return true;
    }

    return false;
  }

  internal static string? GetDisplayValue(GlobalState owner, ExecutionOptions executionOptions, string code, ProviderAttributeValueDisplaySecurityLevel valueDisplaySecurityLevel, object val)
  {
    if (IsSensitiveValue(owner, executionOptions, code, valueDisplaySecurityLevel, val))
    {
      // Null and empty values need no obfuscation.
      if ((val is string || val == null) &&
          string.IsNullOrEmpty(val as string))
      {
        return null;
      }

      // Every non-empty sensitive value becomes "***" whatever its length, so the display reveals
      // nothing about the value's length either.
      return "***";
    }

    var strVal = val as string;
    if (strVal != null)
    // Important to keep the string as string to avoid as much as possible generating substitution code with literals in the SQL.
    // This is particularly true when creating a FLATTEN or DATA EXPANSION DEFINITION resource.
    {
      return strVal;
    }

    return $"{val}";
  }
}
