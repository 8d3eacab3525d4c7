namespace Draritix.Basics;

/// <summary>
/// A message encrypted with AES-GCM: its nonce, authentication tag and cipher text, as parts of the bytes it
/// was read from. Encoded, it starts with the encryption fingerprint (<see cref="StrongAsymmetricKey.HasEncryptionFingerprint"/>).
/// </summary>
public sealed class AesTuple
{
    internal const int NonceLength = 12;
    internal const int TagLength = 16;

    public AesTuple(ArraySegment<byte> nonce, ArraySegment<byte> tag, ArraySegment<byte> cipherText)
    {
        Nonce = nonce;
        Tag = tag;
        CipherText = cipherText;
    }

    public ArraySegment<byte> Nonce { get; }
    public ArraySegment<byte> Tag { get; }
    public ArraySegment<byte> CipherText { get; }

    /// <summary>
    /// The fingerprint, nonce, tag and cipher text, one after the other.
    /// </summary>
    public static byte[] Encode(GlobalState owner, ExecutionOptions executionOptions, AesTuple aesTuple)
    {
        byte[] fingerprint = StrongAsymmetricKey.EncryptionFingerprint;
        byte[] result = new byte[fingerprint.Length + NonceLength + TagLength + aesTuple.CipherText.Count];

        fingerprint.CopyTo(result, 0);
        aesTuple.Nonce.CopyTo(result, fingerprint.Length);
        aesTuple.Tag.CopyTo(result, fingerprint.Length + NonceLength);
        aesTuple.CipherText.CopyTo(result, fingerprint.Length + NonceLength + TagLength);

        return result;
    }

    /// <summary>
    /// Reads an encoded message (<see cref="Encode"/>) into a copy of its bytes, so the encoded bytes stay as they are
    /// when the message is decrypted.
    /// </summary>
    /// <param name="label">What the bytes are, for the error.</param>
    /// <exception cref="ValidationException">When the bytes are no encoded message.</exception>
    public static AesTuple Decode(GlobalState owner, ExecutionOptions executionOptions, byte[] encoded, string label)
        => DecodeInPlace(owner, executionOptions, (byte[])encoded?.Clone(), label);

    /// <summary>
    /// Reads an encoded message (<see cref="Encode"/>) without copying its bytes.
    /// </summary>
    /// <param name="label">What the bytes are, for the error.</param>
    /// <exception cref="ValidationException">When the bytes are no encoded message.</exception>
    public static AesTuple DecodeInPlace(GlobalState owner, ExecutionOptions executionOptions, byte[] encoded, string label)
    {
        int start = StrongAsymmetricKey.EncryptionFingerprint.Length;

        if (!StrongAsymmetricKey.HasEncryptionFingerprint(owner, executionOptions, encoded) || encoded.Length < start + NonceLength + TagLength)
        {
            throw new ValidationException(owner, executionOptions, "itgenale003", $"The {label} is not an encrypted message.");
        }

        return new AesTuple(
            new ArraySegment<byte>(encoded, start, NonceLength),
            new ArraySegment<byte>(encoded, start + NonceLength, TagLength),
            new ArraySegment<byte>(encoded, start + NonceLength + TagLength, encoded.Length - start - NonceLength - TagLength));
    }
}
