using System;
using System.Security.Cryptography;
using System.Text;

using Draritix.Basics;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Provides utility functionalities for visitor registrations.
/// </summary>
public static class CrispRegistrationUtility
{
    private const string DomainSeparationPrefixOfDerivedSessionToken = "crisp-session-token:";

    /// <summary>
    /// Normalises the email address to the form it is compared and hashed in.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="emailAddress">The chat e-mail address.</param>
    /// <returns>The e-mail address trimmed and lowercased, or none when empty.</returns>
    public static string NormaliseEmailAddress(GlobalState owner, ExecutionOptions executionOptions, string emailAddress)
    {
        if (string.IsNullOrWhiteSpace(emailAddress))
        {
            return null;
        }

        return emailAddress.Trim().ToLowerInvariant();
    }

    /// <summary>
    /// Signs a chat e-mail address with the key of the chat widget of the application.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="secret">Secret of the chat widget.</param>
    /// <param name="emailAddress">The chat e-mail address, preferably normalised first.</param>
    /// <returns>The HMAC-SHA256 hash, lowercase in hexadecimal, or none when a value is missing.</returns>
    public static string SignEmailAddress(GlobalState owner, ExecutionOptions executionOptions, string secret, string emailAddress)
    {
        if (string.IsNullOrEmpty(secret) || string.IsNullOrEmpty(emailAddress))
        {
            return null;
        }

        return Convert.ToHexStringLower(HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret), Encoding.UTF8.GetBytes(emailAddress)));
    }

    /// <summary>
    /// Derives the session token of the chat from the secret and the subject.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="secret">Secret of the chat widget.</param>
    /// <param name="subject">The chat e-mail address, when registered, otherwise the name of the chat widget.</param>
    /// <returns>
    /// A version four UUID with the variant of the RFC, built from the first sixteen bytes of a keyed hash.
    /// None when a value is missing.
    /// </returns>
    public static string DeriveSessionToken(GlobalState owner, ExecutionOptions executionOptions, string secret, string subject)
    {
        if (string.IsNullOrEmpty(secret) || string.IsNullOrWhiteSpace(subject))
        {
            return null;
        }

        var digest = HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret),
                                         Encoding.UTF8.GetBytes(DomainSeparationPrefixOfDerivedSessionToken + subject.Trim().ToLowerInvariant()))[..16];

        // Sets the version four field and the variant field of the RFC 4122 layout.
        digest[6] = (byte)((digest[6] & 0x0f) | 0x40);
        digest[8] = (byte)((digest[8] & 0x3f) | 0x80);

        var hex = Convert.ToHexStringLower(digest);

        return $"{hex[..8]}-{hex[8..12]}-{hex[12..16]}-{hex[16..20]}-{hex[20..]}";
    }
}
