using System.Security.Cryptography;

namespace Draritix.Basics;

/// <summary>
/// Encryption of long messages with AES-GCM under a key of 16, 24 or 32 bytes, as kept in caches on disk
/// (<see cref="AesTuple"/>).
/// </summary>
public static class StrongAsymmetricKey
{
    /// <summary>
    /// The first bytes of an encrypted message.
    /// </summary>
    internal static readonly byte[] EncryptionFingerprint = "DXAESGCM1"u8.ToArray();

    /// <summary>
    /// Whether the bytes start as an encrypted message.
    /// </summary>
    public static bool HasEncryptionFingerprint(GlobalState owner, ExecutionOptions executionOptions, byte[] contents)
        => contents != null && contents.AsSpan().StartsWith(EncryptionFingerprint);

    /// <summary>
    /// Encrypts the message with the key, under a new nonce.
    /// </summary>
    public static AesTuple EncryptAesBytesLongMessage(GlobalState owner, ExecutionOptions executionOptions, byte[] message, byte[] key)
    {
        byte[] nonce = RandomNumberGenerator.GetBytes(AesTuple.NonceLength);
        byte[] tag = new byte[AesTuple.TagLength];
        byte[] cipherText = new byte[message.Length];

        using AesGcm aes = new AesGcm(key, AesTuple.TagLength);
        aes.Encrypt(nonce, message, cipherText, tag);

#if NETFRAMEWORK
        // .NET Framework has no conversion of an array to an ArraySegment.
        return new AesTuple(new ArraySegment<byte>(nonce), new ArraySegment<byte>(tag), new ArraySegment<byte>(cipherText));
#else
        return new AesTuple(nonce, tag, cipherText);
#endif
    }

    /// <summary>
    /// Decrypts the message with the key into a new array.
    /// </summary>
    /// <exception cref="ValidationException">When the message was not encrypted with the key, or was changed.</exception>
    public static byte[] DecryptAesLongMessageToBytes(GlobalState owner, ExecutionOptions executionOptions, AesTuple aesTuple, byte[] key)
#if NETFRAMEWORK
        => DecryptAesLongMessageToSegment(owner, executionOptions, new AesTuple(aesTuple.Nonce, aesTuple.Tag, new ArraySegment<byte>(aesTuple.CipherText.ToArray())), key, null, null).ToArray();
#else
        => DecryptAesLongMessageToSegment(owner, executionOptions, new AesTuple(aesTuple.Nonce, aesTuple.Tag, aesTuple.CipherText.ToArray()), key, null, null).ToArray();
#endif

    /// <summary>
    /// Decrypts the message with the key; the plain text is written over the cipher text.
    /// </summary>
    /// <param name="customRsaKeyToExtractPrivateFrom">An RSA key to take the key from instead; not supported here, so null.</param>
    /// <param name="customRsaKeyLabel">Label of that RSA key; null.</param>
    /// <exception cref="ValidationException">When the message was not encrypted with the key, or was changed.</exception>
    public static ArraySegment<byte> DecryptAesLongMessageToSegment(GlobalState owner, ExecutionOptions executionOptions, AesTuple aesTuple, byte[] key, byte[] customRsaKeyToExtractPrivateFrom, string customRsaKeyLabel)
    {
        if (customRsaKeyToExtractPrivateFrom != null)
        {
            throw new NotSupportedException($"Decryption with the RSA key '{customRsaKeyLabel}' is not supported.");
        }

        try
        {
            using AesGcm aes = new AesGcm(key, AesTuple.TagLength);
            aes.Decrypt(aesTuple.Nonce, aesTuple.CipherText, aesTuple.Tag, aesTuple.CipherText);

            return aesTuple.CipherText;
        }
        catch (CryptographicException exception)
        {
            throw new ValidationException(owner, executionOptions, "itgenale005", "The encrypted message can not be decrypted with the key.", null, null, null, exception);
        }
    }

    /// <summary>
    /// The file names of the RSA key containers (under Microsoft\Crypto\RSA) that hold the keys of this build: none,
    /// as its keys are AES keys kept outside key containers.
    /// </summary>
    public static string[] GetKeyContainerFilePaths(GlobalState owner, ExecutionOptions executionOptions) => Array.Empty<string>();
}
