using System;
using System.Text.RegularExpressions;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Waypoint;

/// <summary>
/// Configuration parameters required to load Draritix Waypoint and to sign users.
/// </summary>
public sealed class WaypointConfig
{
  /// <summary>
  /// Name of the configuration section.
  /// </summary>
  public const string SectionName = "Waypoint";

  /// <summary>
  /// Host name of the Draritix Waypoint intelligence service.
  /// </summary>
  public const string HostDefault = "assist.service.example";

  /// <summary>
  /// Prefix of public application keys, to lower the risk of mixing them up with secrets.
  /// </summary>
  public const string ApplicationKeyPrefix = "wpt_pub_";

  /// <summary>
  /// Number of characters of the shortest secret accepted by Draritix Waypoint.
  /// </summary>
  public const int SecretMinimumLength = 32;

  /// <summary>
  /// Lower-case labels of letters, digits and inner hyphens, at least two labels, optional port of
  /// up to five digits; "localhost" and any scheme, path or user info fail. Compare against
  /// HostDefaulted, which is already lower-cased.
  /// </summary>
  private static readonly Regex HostPattern = new Regex(@"^[a-z0-9]([a-z0-9-]*[a-z0-9])?(\.[a-z0-9]([a-z0-9-]*[a-z0-9])?)+(:[0-9]{1,5})?$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

  /// <summary>
  /// Prefix plus 1 to 100 characters of letters, digits, '_' or '-'; checked case-sensitively, so
  /// 'WPT_PUB_' fails.
  /// </summary>
  private static readonly Regex ApplicationKeyPattern = new Regex(@"^wpt_pub_[A-Za-z0-9_-]{1,100}$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

  /// <summary>
  /// Whether Draritix Waypoint will be loaded.
  /// </summary>
  public bool Enabled { get; set; }

  /// <summary>
  /// Host name of the Draritix Waypoint intelligence service; the default is used when not set.
  /// </summary>
  public string? Host { get; set; }

  /// <summary>
  /// Public key of the application in Draritix Waypoint, starting with 'wpt_pub_'.
  /// </summary>
  public string? ApplicationKey { get; set; }

  /// <summary>
  /// Secret key of the application in Draritix Waypoint; never published to browsers.
  /// </summary>
  public string? Secret { get; set; }

  /// <summary>
  /// Host name of Draritix Waypoint, defaulted when not configured.
  /// </summary>
  public string? HostDefaulted => string.IsNullOrWhiteSpace(Host) ? HostDefault : Host.Trim().ToLowerInvariant();

  /// <summary>
  /// Address of the loader, as stating a script with async.
  /// </summary>
  public string? LoaderUrl => "https://" + HostDefaulted + "/v1/loader.js";

  /// <summary>
  /// Origin of Draritix Waypoint, for Content Security Policy.
  /// </summary>
  public string? ContentSecurityPolicySource => "https://" + HostDefaulted;

  /// <summary>
  /// Whether switched on and the settings are valid.
  /// </summary>
  public bool IsUsable =>
    Enabled
    &&
    IsValidHost(HostDefaulted)
    &&
    IsValidApplicationKey(ApplicationKey)
    &&
    IsValidSecret(Secret);

  /// <summary>
  /// Whether the name is a plain host name, without scheme, path or credentials.
  /// </summary>
  /// <param name="host">   String with the host name to check. </param>
  /// <returns>Boolean.</returns>
  public static bool IsValidHost(string? host)
  {
    // 253 characters is the longest host name DNS allows; the port, when present, counts toward
    // this length as well.
    return !string.IsNullOrEmpty(host) && host.Length <= 253 && HostPattern.IsMatch(host);
  }

  /// <summary>
  /// Whether the key is a public application key of Draritix Waypoint.
  /// </summary>
  /// <param name="applicationKey">   String with the application key to check. </param>
  /// <returns>Boolean.</returns>
  public static bool IsValidApplicationKey(string? applicationKey)
  {
    // The pattern is anchored, so surrounding white space makes the key invalid rather than being
    // trimmed.
    return !string.IsNullOrEmpty(applicationKey) && ApplicationKeyPattern.IsMatch(applicationKey);
  }

  /// <summary>
  /// Whether the secret is long enough to be accepted by Draritix Waypoint.
  /// </summary>
  /// <param name="secret">   String with the secret to check. </param>
  /// <returns>Boolean.</returns>
  public static bool IsValidSecret(string? secret)
  {
    // Length is measured after trimming, matching Sign, which hashes with the trimmed secret; 31
    // characters plus spaces still fail.
    return !string.IsNullOrWhiteSpace(secret) && secret.Trim().Length >= SecretMinimumLength;
  }

  /// <summary>
  /// Validate the configuration when switched on, to leave no site to discover the missing part at visitor's end.
  /// Throws <see cref="DraritixSystemException"/> when mandatory parameters are missing or malformed.
  /// </summary>
  /// <param name="owner">            Owner.</param>
  /// <param name="executionOptions"> Execution options. </param>
  public void Validate(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Switched off needs no valid settings, so a site can keep partial settings while disabled.
    if (!Enabled)
    {
      return;
    }

    // Checks the defaulted host, so an empty Host passes with HostDefault, and mixed case passes
    // after lower-casing.
    if (!IsValidHost(HostDefaulted))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenwpi001",
        $"The setting {SectionName}:Host '{Host}' is not a bare host name such as '{HostDefault}'. Configure the host name of Draritix Waypoint without scheme or path, or set {SectionName}:Enabled to false.");
    }

    // Order of checks decides which error code is reported when several settings are wrong: host,
    // then key, then secret.
    if (!IsValidApplicationKey(ApplicationKey))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenwpi002",
        $"The setting {SectionName}:ApplicationKey is missing or does not start with '{ApplicationKeyPrefix}'. Copy the public key of the application from the console of Draritix Waypoint, or set {SectionName}:Enabled to false.");
    }

    // The secret is not echoed in the message, unlike Host, so it does not reach logs.
    if (!IsValidSecret(Secret))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenwpi003",
        $"The setting {SectionName}:Secret is missing or shorter than {SecretMinimumLength:N0} characters. Copy the secret of the application from the console of Draritix Waypoint, or set {SectionName}:Enabled to false.");
    }
  }
}
