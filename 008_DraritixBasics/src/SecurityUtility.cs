using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace Draritix.Basics;

/// <summary>
/// Secrets: recognising and masking them, and encrypting with the fixed key of the product.
/// </summary>
public static class SecurityUtility
{
    /// <summary>
    /// Values registered as secret, such as licence keys; they are masked wherever a setting shows them.
    /// </summary>
    private static readonly ConcurrentDictionary<string, bool> _secretValues = new(StringComparer.Ordinal);

    /// <summary>
    /// Words in a name that mark its value as secret.
    /// </summary>
    private static readonly HashSet<string> _secretWords = new(StringComparer.Ordinal)
    {
        "apikey",
        "credential",
        "credentials",
        "passwd",
        "password",
        "pwd",
        "secret",
        "token"
    };

    /// <summary>
    /// Two adjacent words in a name that mark its value as secret.
    /// </summary>
    private static readonly HashSet<string> _secretWordPairs = new(StringComparer.Ordinal)
    {
        "accesskey",
        "apikey",
        "connectionstring",
        "connectionstrings",
        "licensekey",
        "licencekey",
        "lickey",
        "licxkey",
        "privatekey"
    };

    /// <summary>
    /// Registers a value as secret, so it is masked when it shows up as the value of a setting.
    /// Null, empty and white-space values are ignored.
    /// </summary>
    public static void RegisterSecretValue(string value)
    {
        if (!string.IsNullOrWhiteSpace(value))
        {
            _secretValues.TryAdd(value, true);
        }
    }

    /// <summary>
    /// Whether a column name, such as "user_password" or "ApiKey", is presumed to hold a secret.
    /// </summary>
    public static bool IsSecretColumnName(GlobalState owner, ExecutionOptions executionOptions, string name)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            return false;
        }

        var words = PersonalDataMasking.SplitNameIntoWords(name);

        for (int i = 0; i < words.Count; i++)
        {
            if (_secretWords.Contains(words[i])
                || i > 0 && _secretWordPairs.Contains(words[i - 1] + words[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Whether a statement, such as SQL, holds a word presumed to stand for a secret, such as
    /// "password" in "ALTER USER x PASSWORD 'y'". The names of bind variables, such as ":password"
    /// or "@password", do not count, as they hold no secret themselves.
    /// </summary>
    public static bool ContainsConfidentialKeywordsOutsideBindVariableNames(GlobalState owner, ExecutionOptions executionOptions, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }

        int position = 0;

        while (position < text.Length)
        {
            if (!char.IsLetter(text[position]) && text[position] != '_')
            {
                position++;
                continue;
            }

            int start = position;

            while (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] is '_' or '$' or '#'))
            {
                position++;
            }

            bool isBindVariableName = start > 0 && text[start - 1] is ':' or '@';

            if (!isBindVariableName && IsSecretColumnName(owner, executionOptions, text.Substring(start, position - start)))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Whether a setting name, such as "Basics:Cloud:ClientSecret", "ConnectionStrings:Main" or
    /// "DRARITIX_LIC_KEY", is presumed to hold a secret. The words of every part of the name count.
    /// </summary>
    public static bool IsSecretSettingName(GlobalState owner, ExecutionOptions executionOptions, string name)
    {
        return IsSecretColumnName(owner, executionOptions, name);
    }

    /// <summary>
    /// Returns the value of a setting, masked when the name marks it as secret or the value holds a
    /// registered secret.
    /// </summary>
    public static string MaskSecretSettingValue(GlobalState owner, ExecutionOptions executionOptions, string name, string value)
    {
        if (string.IsNullOrEmpty(value) || PersonalDataMasking.IsMask(value))
        {
            return value;
        }

        if (IsSecretSettingName(owner, executionOptions, name)
            || _secretValues.Keys.Any(secret => value.Contains(secret, StringComparison.Ordinal)))
        {
            return PersonalDataMasking.GetMask(PersonalDataMasking.KIND_SECRET, value.Length);
        }

        return value;
    }

    /// <summary>
    /// Whether sensitive information, such as a connection string, may be shown as it is in
    /// messages and traces. No setting of the product allows it, so it never may.
    /// </summary>
    public static bool GetDisplaySensitiveInformation(GlobalState owner, ExecutionOptions executionOptions)
    {
        return false;
    }

    /// <summary>
    /// Encrypts data with the fixed key of the product (AES, CBC, PKCS7 padding).
    /// </summary>
    public static byte[] EncryptFixedKey(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
    {
        using var aes = CreateFixedKeyAes();

        return aes.EncryptCbc(data, aes.IV);
    }

    /// <summary>
    /// Decrypts data encrypted by <see cref="EncryptFixedKey"/>.
    /// </summary>
    public static byte[] DecryptFixedKey(GlobalState owner, ExecutionOptions executionOptions, byte[] data)
    {
        using var aes = CreateFixedKeyAes();

        return aes.DecryptCbc(data, aes.IV);
    }

    /// <summary>
    /// Encrypts a password with the fixed key. The UTF-8 bytes are framed by their length, so a
    /// decryption can tell a password from other data.
    /// </summary>
    /// <returns>The encrypted bytes; null for a null password, or on failure when not failing.</returns>
    public static byte[] EncryptPasswordFixedKey(GlobalState owner, ExecutionOptions executionOptions, string password, bool failOnException = true)
    {
        if (password == null)
        {
            return null;
        }

        try
        {
            var text = EncodingUtility.Utf8NoBom.GetBytes(password);
            var framed = new byte[sizeof(int) + text.Length];

            BinaryPrimitives.WriteInt32LittleEndian(framed, text.Length);
            text.CopyTo(framed, sizeof(int));

            return EncryptFixedKey(owner, executionOptions, framed);
        }
        catch (Exception e) when (!failOnException)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Could not encrypt a password: {e.Message}", "itgensyu001", LoggingLevel.Warning);

            return null;
        }
    }

    /// <summary>
    /// Decrypts a password encrypted by <see cref="EncryptPasswordFixedKey"/>.
    /// </summary>
    /// <param name="naturalKeyHint">Identifies the password in a failure, such as the setting it was read from.</param>
    /// <returns>The password; null for no bytes, or on failure when not failing.</returns>
    public static string DecryptPasswordFixedKey(GlobalState owner, ExecutionOptions executionOptions, byte[] encrypted, bool failOnException = true, string naturalKeyHint = null)
    {
        if (encrypted == null)
        {
            return null;
        }

        try
        {
            using var aes = CreateFixedKeyAes();

            var framed = aes.DecryptCbc(encrypted, aes.IV);

            int length = framed.Length >= sizeof(int) ? BinaryPrimitives.ReadInt32LittleEndian(framed) : -1;

            if (length < 0 || length != framed.Length - sizeof(int))
            {
                throw new DraritixCryptographicException(owner, executionOptions, "itgensyu002", "The decrypted data is not a password.", naturalKey: naturalKeyHint);
            }

            return EncodingUtility.Utf8NoBom.GetString(framed, sizeof(int), length);
        }
        catch (Exception e) when (!failOnException)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Could not decrypt password '{naturalKeyHint}': {e.Message}", "itgensyu003", LoggingLevel.Warning);

            return null;
        }
        catch (CryptographicException e)
        {
            throw new DraritixCryptographicException(owner, executionOptions, "itgensyu004", "The password can not be decrypted with the fixed key.", naturalKey: naturalKeyHint, innerException: e);
        }
    }

    /// <summary>
    /// AES with the fixed routine key; the initialisation vector is the first block of the routine one.
    /// </summary>
    private static Aes CreateFixedKeyAes()
    {
        var aes = Aes.Create();

        aes.Key = LicenseUtility._routineKey;
#if NETFRAMEWORK
        // .NET Framework cannot slice an array by a range.
        aes.IV = LicenseUtility._routineInitVector.AsSpan(0, aes.BlockSize / 8).ToArray();
#else
        aes.IV = LicenseUtility._routineInitVector[..(aes.BlockSize / 8)];
#endif

        return aes;
    }

    /// <summary>
    /// Decrypts a connection string that was encrypted with the strong key, in base64. The strong
    /// key is not part of this installation: no file holds it, so every such value is refused
    /// with the decryption failure that the callers handle (itgenpuy006).
    /// </summary>
    public static string DecryptConnectionStringStrongKeyBase64(GlobalState owner, ExecutionOptions executionOptions, string encryptedBase64)
    {
        if (string.IsNullOrEmpty(encryptedBase64))
        {
            return encryptedBase64;
        }

        throw new ValidationException(owner, executionOptions, "itgenpuy006", "The encrypted connection string cannot be decrypted: the strong key is not part of this installation.");
    }

    /// <summary>
    /// Decrypts a password that was encrypted with the strong key, in base64. As for
    /// <see cref="DecryptConnectionStringStrongKeyBase64"/>, the strong key is not part of this
    /// installation, so every such value is refused.
    /// </summary>
    public static string DecryptPasswordStrongKeyBase64(GlobalState owner, ExecutionOptions executionOptions, string encryptedBase64)
    {
        if (string.IsNullOrEmpty(encryptedBase64))
        {
            return encryptedBase64;
        }

        throw new ValidationException(owner, executionOptions, "itgenpuy007", "The encrypted password cannot be decrypted: the strong key is not part of this installation.");
    }

    /// <summary>
    /// Encrypts a password with the strong key. The strong key is not part of this installation, so
    /// a password is refused, or gives null when not failing.
    /// </summary>
    public static byte[] EncryptPasswordStrongKey(GlobalState owner, ExecutionOptions executionOptions, string password, bool failOnException = true)
    {
        if (password == null || !failOnException)
        {
            return null;
        }

        throw new ValidationException(owner, executionOptions, "itgenpuy008", "The password cannot be encrypted: the strong key is not part of this installation.");
    }

    /// <summary>
    /// Encrypts a password with the strong key, in base64, as <see cref="EncryptPasswordStrongKey"/>
    /// does: refused, or null when not failing.
    /// </summary>
    public static string EncryptPasswordStrongKeyBase64(GlobalState owner, ExecutionOptions executionOptions, string password, bool failOnException = true)
    {
        byte[] encrypted = EncryptPasswordStrongKey(owner, executionOptions, password, failOnException);

        return encrypted == null ? null : Convert.ToBase64String(encrypted);
    }

    /// <summary>
    /// A short hash (four hexadecimal digits of the SHA-256 of the text) that stands in for personal information, such
    /// as a name, so that it can no longer be traced back; with <paramref name="ignoreCase"/> the text is hashed in
    /// lower case. Null for null.
    /// </summary>
    public static string HashPersonalInformation(GlobalState owner, ExecutionOptions executionOptions, string text, bool ignoreCase)
    {
        if (text == null)
        {
            return null;
        }

        byte[] hash = System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(ignoreCase ? text.ToLowerInvariant() : text));

        return Convert.ToHexString(hash).Substring(0, 4);
    }
}
