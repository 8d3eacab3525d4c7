using System;

namespace Draritix.Data;

/// <summary>
/// Account for which a TOTP secret is stored and needed for 2-factor authentication (2FA).
/// </summary>
public class SerializableTotpAccount
{
    /// <summary>
    /// Default number of seconds between two successive OTP codes.
    /// </summary>
    public const int DefaultGenerationInterval = 30;
    
    /// <summary>
    /// Default number of characters in a secret OTP code.
    /// </summary>
    public const int DefaultPasswordLength     = 6;

    /// <summary>
    /// Default algorithm.
    /// </summary>
    public const string DefaultAlgorithm       = "SHA1";

    /// <summary>
    /// Creates the account.
    /// </summary>
    public SerializableTotpAccount(
        string id,
        string username,
        string issuer,
        string totpSecret,
        int generationInterval,
        int passwordLength,
        DateTime? startOfEpoch,
        string algorithm,
        DateTime? lastUsedDateUtc,
        DateTime? lastModifiedDateUtc, 
        DateTime registrationDateUtc,
        string originalUrl
        )
    {
        // Stores every argument as given; nothing here checks for null, empty strings or a
        // non-positive interval or length, so callers must validate before constructing.
        Id                  = id;
        TotpSecret          = totpSecret;
        Username            = username;
        Issuer              = issuer;
        GenerationInterval  = generationInterval;
        PasswordLength      = passwordLength;
        // A null start of epoch is kept as null rather than replaced, so code generating OTP codes
        // must decide what base time null means.
        StartOfEpoch        = startOfEpoch;
        Algorithm           = algorithm;
        OriginalUrl         = originalUrl;

        // A missing last-used moment becomes the construction time, so two accounts built from the
        // same incomplete data get different values, and a round trip never yields null again.
        LastUsedDateUtc     = lastUsedDateUtc ?? DateTime.UtcNow;
        // Same rule as last-used: null becomes the current UTC time when the object is built.
        LastModifiedDateUtc = lastModifiedDateUtc ?? DateTime.UtcNow;

        // Registration date is not nullable and is stored as is, so default(DateTime) passes
        // through unchanged if the caller supplies it.
        RegistrationDateUtc = registrationDateUtc;
    }

    /// <summary>
    /// Internal.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// The TOTP secret.
    /// </summary>
    public string TotpSecret { get; set; }

    /// <summary>
    /// Username responsible for the secret.
    /// </summary>
    public string Username { get; set; }

    /// <summary>
    /// Type of website for which the secret is needed.
    /// </summary>
    public string Issuer { get; set; }

    /// <summary>
    /// Algorithm used for the OTP code generation.
    /// </summary>
    public string Algorithm { get; set; }

    /// <summary>
    /// Number of seconds between two successive OTP codes.
    /// </summary>
    public int GenerationInterval { get; set; } = DefaultGenerationInterval;

    /// <summary>
    /// Number of characters in a secret OTP code.
    /// </summary>
    public int PasswordLength { get; set; } = DefaultPasswordLength;

    /// <summary>
    /// Defines the base-time of which the validity are calculated.
    /// </summary>
    public DateTime? StartOfEpoch { get; set; }
    
    /// <summary>
    /// No more needed for functionality; saved as metadata.
    /// </summary>
    public DateTime LastUsedDateUtc { get; set; }
    
    /// <summary>
    /// No more needed for functionality; saved as metadata.
    /// </summary>
    public DateTime LastModifiedDateUtc { get; set; }
    
    /// <summary>
    /// No more needed for functionality; saved as metadata.
    /// </summary>
    public DateTime RegistrationDateUtc { get; set; }

    /// <summary>
    /// No more needed for functionality; saved as metadata.
    /// </summary>
    public string OriginalUrl { get; set; }
}
