using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Security.Cryptography;

using Draritix.Basics;

using static Draritix.Basics.Helpers;

namespace Draritix.Data;

/// <summary>
///  Class to create a time based one-time password in C#
///
/// A C# port of https://passwordsgenerator.net/time-based-otp-source-code-for-programming-languages/
/// </summary>
public static class TimebasedOnetimePasswordGenerator
{
  private const int DefaultDigits = 6;
  private const int DefaultIntervalSeconds = 30;
  private const int MaximumTotpGeneratorsBeforeSweep = 1024;
  private const int ShortSecretLength = 16;
  private const int MediumSecretLength = 32;
  private const int LongSecretLength = 64;

  private static readonly DateTime _unixEpoch = new(1970,
                                                    1,
                                                    1,
                                                    0,
                                                    0,
                                                    0,
                                                    DateTimeKind.Utc);

  private static NamedLock? _verifyPassword = null;
  private static readonly object _verifyPasswordLock = new();

  private sealed class TotpBruteForceState
  {
    private readonly PartitionSlotbasedRateLimit _bruteForceToGeneratorDictionary;
    private DateTime _lastUsageUtc;

    public TotpBruteForceState(PartitionSlotbasedRateLimit bruteForceToGeneratorDictionary)
    {
      this._bruteForceToGeneratorDictionary = bruteForceToGeneratorDictionary;
      this._lastUsageUtc = DateTime.UtcNow;
    }
    
    public PartitionSlotbasedRateLimit BruteForceToGeneratorDictionary => this._bruteForceToGeneratorDictionary;

    public DateTime LastUsageUtc
    {
      get => this._lastUsageUtc;
      set => this._lastUsageUtc = value;
    }
  }

  /// <summary>
  /// Determine the TOTP password as generated during a given timestamp/interval and optionally
  /// checks the validity of a given password.
  /// </summary>
  /// <returns>OTP.</returns>
  public static string? GetOneTimePassword(
      GlobalState owner
    , ExecutionOptions executionOptions
    , string sharedSecretBase32
    , int intervalSeconds = 30
    , int digits = 6
    , DateTime? startOfEpochUtc = null
    , string algorithm = "SHA1")
  {
    var utcNow = owner.GetUtcNowCorrected(executionOptions);

    startOfEpochUtc ??= _unixEpoch;

    sharedSecretBase32 = Clean(owner, executionOptions, sharedSecretBase32);

    var sharedSecret = DataUtility.FromBase32String(owner, executionOptions, sharedSecretBase32);

    if (sharedSecret == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentor011", "The shared secret is empty.");
    }

    var hashAlgorithm = ToHashAlgoritm(owner, executionOptions, algorithm, sharedSecret);

    var refreshIntervalOneTimePasswordSeconds = (ulong) intervalSeconds;
    var localStartOfEpoch = startOfEpochUtc ?? _unixEpoch;

    return ToÓneTimePassword(
      (ulong) (utcNow.Subtract(localStartOfEpoch).TotalSeconds),
      refreshIntervalOneTimePasswordSeconds,
      digits,
      hashAlgorithm);
  }

  /// <summary>
  /// Determine the moment of generation of the given TOTP password
  ///
  /// Reverses GetOneTimePassword; unknown when password not found because expired.
  /// </summary>
  /// <returns>Time of generation.</returns>
  public static DateTime? GetOneTimePasswordGenerationUtcTime(
      GlobalState owner
    , ExecutionOptions executionOptions
    , string password
    , string sharedSecretBase32
    , int digits
    , string algorithm
    , ulong refreshIntervalOneTimePasswordSeconds
    )
  {
    var utcNow = owner.GetUtcNowCorrected(executionOptions);

    var timeStamp = (ulong) (DataUtility.ConvertToUnixEpoch(owner, executionOptions, utcNow) ?? 0);
    int passWord;

    try
    {
      passWord = DataUtility.ConvertToInt32(owner, executionOptions, password) ?? 0;
    }
    catch (Exception e)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentor008", "Could not parse the password.", innerException: e);
    }

    sharedSecretBase32 = Clean(owner, executionOptions, sharedSecretBase32);

    var sharedSecret = DataUtility.FromBase32String(owner, executionOptions, sharedSecretBase32);

    if (sharedSecret == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentor009", "The shared secret is empty.");
    }

    var hashAlgorithm = ToHashAlgoritm(owner, executionOptions, algorithm, sharedSecret);

    // Loop from moment now back over the current slot and at most ten previous slots, the most
    // that verification accepts.
    var slotsToSearch = 11;
    while (timeStamp > refreshIntervalOneTimePasswordSeconds && slotsToSearch-- > 0)
    {
      var generated = GetOneTimePasswordForTimestamp(
        timeStamp,
        refreshIntervalOneTimePasswordSeconds,
        digits,
        hashAlgorithm);

      if (passWord == generated)
      {
        // The time returned is the current time stepped back by whole intervals, not the start of
        // the matching interval.
        return DataUtility.ConvertUnixEpochToDateTime(
          owner, executionOptions,
          (long?) timeStamp);
      }

      timeStamp -= refreshIntervalOneTimePasswordSeconds;
    }

    return null;
  }

  /// <summary>
  /// Generates a new shared secret for Time based one time password
  /// </summary>
  /// <returns>Shared secret.</returns>
  public static string? GenerateSharedSecret(GlobalState owner
    , ExecutionOptions executionOptions
    , string? algorithm = null)
  {
    // Although this buffer is used for a Base32 encoding and therefor could theoretically be shorter, testing 
    // has shown that the output is Padded with characters. We therefore 'over compute' the character array.

    var secretMasterBytes = RandomNumberGenerator.GetBytes(65);

    int length;

    switch (algorithm)
    {
      case null:
      case "SHA1":
      case "SHA256":
        // Thirty-two characters carry 160 bits, the key size of SHA1.
        length = MediumSecretLength;
        break;

      case "SHA512":
        length = LongSecretLength;
        break;

      default:
        throw new DraritixSystemException(owner, executionOptions, "itgentor002", $"The algorithm '{algorithm}' is not supported.");
    }

    var masterKey = DataUtility.ToBase32String(owner, executionOptions, secretMasterBytes);

    if (string.IsNullOrEmpty(masterKey))
    {
      return null;
    }

    // The Base32 text is cut to the character count for the algorithm, so the secret carries 5
    // bits per character, 160 bits for 32 characters.
    return masterKey[..length];
  }

  /// <summary>
  /// Validates the given one time password
  /// </summary>
  /// <returns>true : valid, false : invalid</returns>
  public static bool VerifyPasswordLocked(
      GlobalState owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep? sqlExecutionStep
    , string sharedSecretBase32
    , string password
    , int intervalSeconds = 30
    , int digits = 6
    , DateTime? startOfEpoch = null
    , string algorithm = "SHA1"
    , int previousSlotsToTest = 1
    , int nextSlotsToTest = 0 // Do not allow future slots
    )
  {
    // Verification runs under the per-secret lock; only a failed attempt is counted against the
    // rate limit.

    // Lock per default on this shared secret.

    var localSharedSecretBase32 =
      sharedSecretBase32;

    // The lock name is the raw secret as passed, before cleaning, so the same secret written with
    // different spacing gets separate locks and counters.
    var lck =
      VerifyPasswordLock(owner, executionOptions)
                     .GetLock(owner, executionOptions, sqlExecutionStep, "Static", localSharedSecretBase32);

    var cancellationToken = executionOptions.CancellationToken;

    // Waits at most 15 seconds for other attempts on the same secret; on timeout the caller
    // gets a validation error rather than a result.
    if (!lck.Wait(owner, executionOptions, 15000, cancellationToken, "itgentor012"))
    {
      throw new ValidationException(
          owner
        , executionOptions
        , "itgentor013"
        , ((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_tor013_msg")
        , ((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_tor013_hint"));
    }

    try
    {
      var result = VerifyPassword(
        owner, executionOptions, sqlExecutionStep,
        sharedSecretBase32, password, intervalSeconds, digits, startOfEpoch, algorithm,
        previousSlotsToTest, nextSlotsToTest
      );

      if (result)
      {
        return result;
      }

      // One brute-force state per raw secret, created on first failure with a bucket of ten
      // one-minute slots.
      var bruteForce2Secret =
        TotpGenerators
          .GetOrAdd(
            localSharedSecretBase32
            , _ =>
            {
              var localBucketId = Guid.NewGuid();

              return
                new TotpBruteForceState(
                  new PartitionSlotbasedRateLimit(
                    owner
                    , executionOptions
                    , durationPeriodMs: 60000
                    , durationPeriodSpecificationMs: 60000
                    , numberOfSlotsInPeriod: 10
                    , numberOfSlotsInPeriodSpecification: 10
                    , label: $"TOTPValidation-{localBucketId}"));
            });

      // The usage time is refreshed on every failure so the sweep below keeps secrets that are
      // still under attack.
      bruteForce2Secret.LastUsageUtc = DateTime.UtcNow;

      // Entries idle for over a minute are removed only once there are more than 1024, which
      // bounds memory without a sweep on every call.
      if (TotpGenerators.Count > MaximumTotpGeneratorsBeforeSweep)
      {
        SweepExpiredTotpGenerator(60000);
      }

      var bruteForce =
        bruteForce2Secret
          .BruteForceToGeneratorDictionary;

      // The first failure only creates the limiter; later failures register a slot use, and the
      // delay below then throttles the caller.
      if (bruteForce.TryGetValue(localSharedSecretBase32, out var slotbasedRateLimit))
      {
        slotbasedRateLimit.RegisterSlotUse(owner, executionOptions, DateTime.UtcNow);
      }
      else
      {
        var localId = Guid.NewGuid();

        slotbasedRateLimit =
          new SlotbasedRateLimit(
            owner
            , executionOptions
            , type: SlotbasedRateLimitType.Other
            , code: $"{bruteForce}-{localId}", durationPeriodMs: 60000, durationPeriodSpecificationMs: 60000
            , numberOfSlotsInPeriod: 10, numberOfSlotsInPeriodSpecification: 10, label: "TOTP verification");

        bruteForce.AddOrKeep(localSharedSecretBase32, slotbasedRateLimit);
      }

      slotbasedRateLimit.DelayWhenNecessary(owner, executionOptions, sqlExecutionStep, null, localSharedSecretBase32, true, "VerifyPasswordLocked");

      return result;
    }
    finally
    {
      lck.Release(owner, executionOptions, "itgentor014");
    }
  }

  private static bool VerifyPassword(GlobalState owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep? sqlExecutionStep
    , string sharedSecretBase32, string password, int intervalSeconds = 30, int digits = 6
    , DateTime? startOfEpoch = null, string algorithm = "SHA1"
    , int previousSlotsToTest = 1 // Allow slots preceeding the actual match, for clock drift and caching
    , int nextSlotsToTest = 0 // Do not allow slots succeeding the actual match, for clock drift and caching
    )
  {
    // Both slot counts are limited to 0 to 10, capping the work and the sleep one attempt can
    // cause.
    if (nextSlotsToTest < 0)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentor003", "The number of next slots must be non-negative.");
    }
    if (nextSlotsToTest > 10)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentor004", "The number of next slots must be at most 10.");
    }
    if (previousSlotsToTest < 0)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentor005", "The number of previous slots must be non-negative.");
    }
    if (previousSlotsToTest > 10)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentor006", "The number of previous slots must be at most 10.");
    }

    var utcNow = owner.GetUtcNowCorrected(executionOptions);

    try
    {
      int passWord;

      try
      {
        passWord = DataUtility.ConvertToInt32(owner, executionOptions, password) ?? 0;
      }
      catch (Exception e)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentor007", "Could not parse the password.", innerException: e);
      }

      sharedSecretBase32 = Clean(owner, executionOptions, sharedSecretBase32);
      var sharedSecret = DataUtility.FromBase32String(owner, executionOptions, sharedSecretBase32);

      if (sharedSecret == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentor010", "The shared secret is empty.");
      }

      var hashAlgorithm = ToHashAlgoritm(owner, executionOptions, algorithm, sharedSecret);

      var refreshIntervalOneTimePasswordSeconds = (ulong) intervalSeconds;

      var localStartOfEpoch = startOfEpoch ?? _unixEpoch;
      var unixTimestamp = (long?) utcNow.Subtract(localStartOfEpoch).TotalSeconds;
      var actualPassword = GetOneTimePasswordForTimestamp((ulong) unixTimestamp!, refreshIntervalOneTimePasswordSeconds, digits, hashAlgorithm);

      // First, we check the actual/current time to generate a token
      if (passWord == actualPassword)
      {
        return true;
      }

      // We check the previous and next minutes to generate a token, if generating a token during the actual time was not successful.
      // This provides more flexibility for scenarios where the user's clock might be a minute or two off.

      var totalSlotsToTest = nextSlotsToTest + previousSlotsToTest;

      if (totalSlotsToTest == 0)
      {
        return false;
      }

      var slotsToTest = new List<int>(totalSlotsToTest);

      // Both loops start at zero, so slot 0 is tested twice and the list holds two more entries
      // than totalSlotsToTest.
      for (var intervalCount = 0; intervalCount <= nextSlotsToTest; intervalCount++)
      {
        slotsToTest.Add(intervalCount);
      }
      for (var intervalCount = 0; intervalCount <= previousSlotsToTest; intervalCount++)
      {
        slotsToTest.Add(-1 * intervalCount);
      }

      foreach (var slot in slotsToTest)
      {
        // Each slot further from now waits 50 ms more, so testing ten previous slots adds up to
        // about 2.75 seconds on a miss.
        ThreadUtility.Sleep(owner, executionOptions, null, Math.Abs(slot) * 50, "itgenoat014", "avoid brute force password attack", null, null, 0);

        // Slots shift the corrected current time by whole intervals; slot -1 with 30 seconds
        // checks the code of the previous interval.
        unixTimestamp = (long?) utcNow.AddSeconds(slot * intervalSeconds).Subtract(localStartOfEpoch).TotalSeconds;
        actualPassword = GetOneTimePasswordForTimestamp((ulong) unixTimestamp!, refreshIntervalOneTimePasswordSeconds, digits, hashAlgorithm);

        if (passWord == actualPassword)
        {
          DraritixTrace.WriteLine(owner
                          , executionOptions
                          , $"Found a TOTP password match on slot {slot:N0}."
                          , "itgenoat012"
                          , LoggingLevel.Debug);

          return true;
        }
      }

      DraritixTrace.WriteLine(owner
                      , executionOptions
                      , $"Found no matching TOTP password across {totalSlotsToTest:N0} additional slots ({previousSlotsToTest:N0} previous, {nextSlotsToTest:N0} next)."
                      , "itgenoat013"
                      , LoggingLevel.Debug
                      , null
                      , null
                      , null
                      , totalSlotsToTest);

      return false;
    }
    catch (Exception ex)
    {
      // Context is attached to the exception for diagnosis; the secret and password are left out
      // on purpose of the data keys shown.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-totp-verify-password-utc-now", utcNow.ToString("yyyyMMddHHmmssfff"));
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-totp-verify-password-interval-seconds", intervalSeconds);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-totp-verify-password-digits", digits);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-totp-verify-password-start-epoch", startOfEpoch);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-totp-verify-password-algorithm", algorithm);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-totp-verify-password-previous-slots-to-test", previousSlotsToTest);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-totp-verify-password-next-slots-to-test", nextSlotsToTest);

      throw;
    }
  }

  private static NamedLock VerifyPasswordLock(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Double-checked creation: the fast path skips the monitor once the shared lock exists, and
    // ??= inside the lock keeps a single instance.
    if (_verifyPassword is not null)
    {
      return _verifyPassword;
    }

    lock (_verifyPasswordLock)
    {
      _verifyPassword ??=
        new NamedLock(
            owner
          , executionOptions
          , "itgentor015"
          , "VerifyPassword");
    }

    return _verifyPassword;
  }

  private static readonly ConcurrentDictionary<string, TotpBruteForceState> TotpGenerators = new ();

  private static HashSet<int> _permittedSecretLengths = [16, 32, 64];
  private static readonly int OneMillion = (int) Math.Pow(10, 6);
  private static readonly int OneHundredMillion = (int) Math.Pow(10, 8);

  private static void SweepExpiredTotpGenerator(double timeoutMilliseconds)
  {
    var utcNow =
      DateTime.UtcNow;

    foreach (var item in TotpGenerators)
    {
      if ((utcNow - item.Value.LastUsageUtc).TotalMilliseconds <= timeoutMilliseconds)
      {
        continue;
      }

      TotpGenerators.TryRemove(item.Key, out _);
    }
  }

  /// <summary>
  /// Indicates whether a TOTP token length off is valid in FenlaDex.
  /// </summary>
  /// <returns>Whether the length is valid.</returns>
  public static bool IsValidTotpSecretLength(string totpSecret)
  {
    // An empty or null secret counts as valid here; the callers then fail when no bytes decode
    // from it.
    return
      string.IsNullOrEmpty(totpSecret)
      || _permittedSecretLengths.Contains(totpSecret.Length);
  }

  /// <summary>
  /// Checks whether a given string is valid for use as TOTP shared secret.
  /// </summary>
  public static void CheckTotpSecret(GlobalState owner, ExecutionOptions executionOptions, string totpSecret)
  {
    if (string.IsNullOrEmpty(totpSecret))
    {
      return;
    }

    if (IsValidTotpSecretLength(totpSecret))
    {
      return;
    }

    // Is digits only.

    if (totpSecret.Length == 6 && totpSecret.Trim(ExtensionMethods.PositiveIntegerCharacters).Length == 0)
    {
      throw new ValidationException(owner, executionOptions, "itgenoat003", ((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_oat003_msg_par1").FormatSafe(MediumSecretLength), ((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_oat003_hint"));
    }

    throw new ValidationException(owner, executionOptions, "itgenoat002", ((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_oat002_msg_par1").FormatSafe(MediumSecretLength), ((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_oat002_hint_par1").FormatSafe(totpSecret.Length));
  }

  private static string? Clean(
      GlobalState owner
    , ExecutionOptions executionOptions
    , string? sharedSecretBase32)
  {
    if (string.IsNullOrEmpty(sharedSecretBase32))
    {
      return sharedSecretBase32;
    }

    // Whitespace is removed before the length check, so secrets shown in groups such as "ABCD
    // EFGH" are accepted.
    var done = sharedSecretBase32
               .Replace(" ", null)
               .Replace("\t", null)
               .Replace("\r", null)
               .Replace("\n", null)
               .Trim();

    CheckTotpSecret(owner, executionOptions, done);

    return done;
  }

  private static HashAlgorithm ToHashAlgoritm(
      GlobalState owner
    , ExecutionOptions executionOptions
    , string algorithm
    , byte[] sharedSecret
    )
  {
    return
      algorithm switch
      {
        "SHA1" => new HMACSHA1(sharedSecret),

        "SHA256" => new HMACSHA256(sharedSecret),

        "SHA512" => new HMACSHA512(sharedSecret),

        _ => throw new DraritixSystemException(owner, executionOptions, "itgentor001", $"The algorithm '{algorithm}' is not supported.")
      };
  }

  /// <summary>
  /// Computes the decimal same as 
  /// try {
  ///    SecretKeySpec signKey = new SecretKeySpec(decodedKey, "HmacSHA1");
  ///    Mac mac = Mac.getInstance("HmacSHA1");
  ///    mac.init(signKey);
  ///    byte[] hash = mac.doFinal(timeBytes);
  ///    int offset = hash[hash.length - 1] & 0xF;
  ///
  ///    long truncatedHash = 0;
  ///    for (int i = 0; i < 4; ++i) {
  ///      truncatedHash <<= 8;
  ///      // We are dealing with signed bytes:
  ///      // we just keep the first byte.
  ///      truncatedHash |= (hash[offset + i] & 0xFF);
  ///     }
  ///
  ///    truncatedHash &= 0x7FFFFFFF;
  ///    truncatedHash %= 1000000;
  ///
  ///    return (int) truncatedHash;
  /// } catch (GeneralSecurityException e) {
  ///    throw new RuntimeException(e);
  /// }
  /// </summary>
  /// <param name="timeStamp">The timestamp.</param>
  /// <param name="refreshIntervalOneTimePasswordSeconds">The refresh interval for one time passwords of this log in.</param>
  /// <param name="digits">The number of digits.</param>
  /// <param name="hashAlgorithm">The keyed hash algorithm.</param>
  /// <returns>One-time password.</returns>
  public static int GetOneTimePasswordForTimestamp(ulong timeStamp
    , ulong refreshIntervalOneTimePasswordSeconds, int digits, HashAlgorithm hashAlgorithm)
  {
    // The counter is whole intervals since the epoch; with a 30-second interval, timestamp 59
    // gives 1 and 60 gives 2. A zero interval divides by zero here.
    var truncatedTimestamp = timeStamp / refreshIntervalOneTimePasswordSeconds;

    Span<byte> timeBytes = stackalloc byte[8];
    // The counter is hashed as eight big-endian bytes, as RFC 4226 requires; a little-endian write
    // yields codes no authenticator app would match.
    BinaryPrimitives.WriteUInt64BigEndian(timeBytes, truncatedTimestamp);

    // Sixty-four bytes fit the largest supported digest (HMAC-SHA512); SHA1 and SHA256 fill only
    // the first 20 or 32 bytes, so the real length comes from hashLength.
    Span<byte> hash = stackalloc byte[64];
    if (!hashAlgorithm.TryComputeHash(timeBytes, hash, out var hashLength))
      throw new InvalidOperationException("The hash output buffer was too small for the selected algorithm.");

    // Dynamic truncation: the low nibble of the last digest byte picks a start from 0 to 15, so
    // offset + 3 stays inside even a 20-byte SHA1 digest.
    var offset = hash[hashLength - 1] & 0xF;

    var truncatedHash =
      ((hash[offset] & 0x7f) << 24)
      | ((hash[offset + 1] & 0xff) << 16)
      | ((hash[offset + 2] & 0xff) << 8)
      | (hash[offset + 3] & 0xff);

    // Six and eight digits use precomputed powers; other counts fall back to Math.Pow, and above
    // nine digits the int cast no longer gives a usable modulus.
    var power = digits switch
    {
      6 => OneMillion,
      8 => OneHundredMillion,
      _ => (int) Math.Pow(10, digits)
    };

    return truncatedHash % power;
  }

  private static string ToÓneTimePassword(ulong timeStamp, ulong refreshIntervalOneTimePasswordSeconds, int digits, HashAlgorithm hashAlgorithm)
  {
    int otp = GetOneTimePasswordForTimestamp(timeStamp, refreshIntervalOneTimePasswordSeconds, digits, hashAlgorithm);

    var keyString = otp.ToString();

    // Leading zeros are restored, so a code of 4321 with six digits becomes "004321".
    return keyString.PadLeft(digits, '0');
  }
}
