using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

using Draritix.Basics;
using Draritix.Cloud.Shared.Models;

namespace Draritix.Cloud.Shared.Waypoint;

/// <summary>
/// Signs the user with which Draritix Waypoint associates what that user has worked on before and in later
/// visits, so that none of it leaks between visitors.
/// </summary>
public static class WaypointSignature
{
  /// <summary>
  /// Validity of a signature; long enough for a normal session, short enough that a copied page stops working.
  /// </summary>
  public static readonly TimeSpan Validity = TimeSpan.FromHours(24);

  /// <summary>
  /// Identifier Draritix Waypoint stores per user.
  /// </summary>
  /// <param name="owner">                Owner. </param>
  /// <param name="executionOptions">     Execution options. </param>
  /// <param name="user">                 User of the session. </param>
  /// <returns>The identifier, or null when the user cannot be known, for example when not signed in.</returns>
  public static string? GetEndUserId(
    GlobalState owner,
    ExecutionOptions executionOptions,
    UserModel? user)
  {
    // Null tells the caller not to sign, rather than signing an anonymous identity.
    if (user == null)
    {
      return null;
    }

    // Iwid takes precedence over Uid; the prefixes keep an Iwid and a Uid with equal text from
    // becoming the same identifier.
    if (!string.IsNullOrWhiteSpace(user.Iwid))
    {
      return $"IWID-{user.Iwid.Trim()}";
    }

    if (user.Uid.HasValue)
    {
      // "D" gives the hyphenated form without braces, e.g.
      // "UID-3f2504e0-4f89-11d3-9a0c-0305e82c3301".
      return $"UID-{user.Uid.Value.ToString("D", CultureInfo.InvariantCulture)}";
    }

    return null;
  }

  /// <summary>
  /// Compute the signature, hexadecimal, of a user at a moment.
  /// </summary>
  /// <param name="owner">                Owner. </param>
  /// <param name="executionOptions">     Execution options. </param>
  /// <param name="secret">               Secret key of the application, as in the console of Draritix Waypoint, at least 32 characters. </param>
  /// <param name="userId">               Identifier of the user. </param>
  /// <param name="unixTimeSeconds">      Moment, in seconds since 1970-01-01 UTC. </param>
  /// <returns>The signature, hexadecimal.</returns>
  public static string ComputeHex(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? secret,
    string? userId,
    long unixTimeSeconds)
  {
    // An empty secret would still produce a hash, so it is refused here.
    if (string.IsNullOrEmpty(secret))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenwpi004",
        "Missing secret of Draritix Waypoint.");
    }

    if (string.IsNullOrEmpty(userId))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenwpi005",
        "Missing user id to sign for Draritix Waypoint.");
    }

    // Time comes first and the dot separates it from the user, e.g. "1763633400.UID-…"; the
    // service must build the same string.
    var payload = $"{unixTimeSeconds.ToString(CultureInfo.InvariantCulture)}.{userId}";

    var hmac = HMACSHA256.HashData(
      Encoding.UTF8.GetBytes(secret),
      Encoding.UTF8.GetBytes(payload));

    // Lower-case hex of the 32-byte hash, 64 characters.
    return Convert.ToHexStringLower(hmac);
  }

  /// <summary>
  /// Render the value of the data-signature attribute.
  /// </summary>
  /// <param name="unixTimeSeconds">  Moment, in seconds since 1970-01-01 UTC. </param>
  /// <param name="hex">              Signature, hexadecimal. </param>
  /// <returns>The value of the data-signature attribute.</returns>
  public static string FormatAttribute(long unixTimeSeconds, string hex)
  {
    // Example: "t=1763633400;s=9c1e…42f"; the time must equal the one hashed.
    return $"t={unixTimeSeconds.ToString(CultureInfo.InvariantCulture)};s={hex}";
  }

  /// <summary>
  /// Sign a user for the loading of Draritix Waypoint.
  /// </summary>
  /// <param name="owner">                Owner. </param>
  /// <param name="executionOptions">     Execution options. </param>
  /// <param name="config">               Settings of Draritix Waypoint. </param>
  /// <param name="userId">               Identifier of the user, from <see cref="GetEndUserId"/>. </param>
  /// <param name="now">                  Moment of signing. </param>
  /// <returns>The signed identity, including the moment after which it should be replaced.</returns>
  /// <exception cref="DraritixSystemException">When the settings are incomplete.</exception>
  public static WaypointSignedUserModel Sign(
    GlobalState owner,
    ExecutionOptions executionOptions,
    WaypointConfig? config,
    string? userId,
    DateTimeOffset now)
  {
    if (config == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenwpi006",
        "Missing settings of Draritix Waypoint.");
    }

    // Checked again here because the settings can be bound without Validate being called.
    if (!config.IsUsable)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenwpi007",
        "Draritix Waypoint is switched off or its settings are incomplete.");
    }

    // Whole seconds, so the expiry below is computed from the same truncated moment that is
    // signed.
    var unixTimeSeconds = now.ToUnixTimeSeconds();
    // Trimmed to match the length check in IsValidSecret; the service must hold the secret without
    // surrounding spaces.
    var hex = ComputeHex(owner, executionOptions, config.Secret?.Trim(), userId, unixTimeSeconds);

    // Example: signed at 1763633400 expires at 1763719800, 24 hours later.
    var expiresAt = DateTimeOffset
      .FromUnixTimeSeconds(unixTimeSeconds)
      .Add(Validity);

    return new WaypointSignedUserModel
    {
      Enabled = true,
      Host = config.HostDefaulted,
      LoaderUrl = config.LoaderUrl,
      ApplicationKey = config.ApplicationKey,
      User = userId,
      Signature = FormatAttribute(unixTimeSeconds, hex),
      SignedAt = unixTimeSeconds,
      ExpiresUtc = expiresAt.UtcDateTime,
    };
  }
}
