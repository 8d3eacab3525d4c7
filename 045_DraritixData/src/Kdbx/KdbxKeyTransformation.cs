using System;
using Draritix.Basics;
using System.Buffers.Binary;
#if !NETFRAMEWORK
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
#endif
using System.Security.Cryptography;
#if !NETFRAMEWORK
using Aes = System.Runtime.Intrinsics.X86.Aes;
#endif

namespace Draritix.Data.Kdbx;

/// <summary>
/// Derives the transformed master key by encrypting the 32-byte composite key with AES-256 under
/// the transform seed, repeated the given number of rounds, each 16-byte half encrypted on its own
/// in ECB mode.
/// </summary>
public static class KdbxKeyTransformation
{
    private const int KeySize = 32;

    private const int BlockSize = 16;

    /// <summary>
    /// The accelerated path needs both AES-NI and SSE2; otherwise the portable path gives the same
    /// bytes more slowly.
    /// </summary>
#if NETFRAMEWORK
    // .NET Framework has no hardware intrinsics: the portable path runs.
    public static bool IsHardwareAccelerated => false;
#else
    public static bool IsHardwareAccelerated => Aes.IsSupported && Sse2.IsSupported;
#endif

    public static byte[] Transform(GlobalState owner, ExecutionOptions executionOptions, byte[] compositeKey, byte[] transformSeed, long rounds)
    {
#if !NETFRAMEWORK
        if (IsHardwareAccelerated)
        {
            // Arguments are checked before the accelerated call because that path reads the key
            // and seed bytes without any checks of its own.
            ValidateArguments(owner, executionOptions, compositeKey, transformSeed);

            return TransformAccelerated(compositeKey, transformSeed, rounds);
        }
#endif

        return TransformPortable(owner, executionOptions, compositeKey, transformSeed, rounds);
    }

    public static byte[] TransformPortable(GlobalState owner, ExecutionOptions executionOptions, byte[] compositeKey, byte[] transformSeed, long rounds)
    {
        ValidateArguments(owner, executionOptions, compositeKey, transformSeed);

        // The composite key is copied first so the caller's array is never overwritten by in-place
        // encryption.
        byte[] result = new byte[KeySize];
        Buffer.BlockCopy(compositeKey, 0, result, 0, KeySize);

        using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
        {
            // ECB without padding makes one 32-byte TransformBlock call encrypt the two halves
            // separately, matching the left/right split in the accelerated path.
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.None;
            aes.Key = transformSeed;

            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                // Zero or negative rounds return an unchanged copy of the composite key.
                for (long remainingRounds = 0; remainingRounds < rounds; remainingRounds++)
                {
                    encryptor.TransformBlock(result, 0, KeySize, result, 0);
                }
            }
        }

        return result;
    }

    private static void ValidateArguments(
        GlobalState owner,
        ExecutionOptions executionOptions,
        byte[] compositeKey,
        byte[] transformSeed)
    {
        // Both inputs must be exactly 32 bytes; a null array is reported as 0 bytes.
        if (compositeKey == null || compositeKey.Length != 32)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenkuy056", $"The composite key has {compositeKey?.Length ?? 0:N0} bytes instead of {KeySize:N0}.");
        }

        if (transformSeed == null || transformSeed.Length != 32)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenkuy057", $"The transform seed has {transformSeed?.Length ?? 0:N0} bytes instead of {KeySize:N0}.");
        }
    }

#if !NETFRAMEWORK
    private static byte[] TransformAccelerated(byte[] key, byte[] seed, long rounds)
    {
        // A 32-byte seed expands to 15 round keys, the AES-256 schedule of 14 rounds.
        Vector128<byte>[] roundKeys = ExpandKey(seed);

        Vector128<byte> left = Vector128.Create(key, 0);
        Vector128<byte> right = Vector128.Create(key, BlockSize);

        // Round keys are held in locals so the hot loop, which may run millions of times, does not
        // read the array on every iteration.
        Vector128<byte> roundKey0 = roundKeys[0];
        Vector128<byte> roundKey1 = roundKeys[1];
        Vector128<byte> roundKey2 = roundKeys[2];
        Vector128<byte> roundKey3 = roundKeys[3];
        Vector128<byte> roundKey4 = roundKeys[4];
        Vector128<byte> roundKey5 = roundKeys[5];
        Vector128<byte> roundKey6 = roundKeys[6];
        Vector128<byte> roundKey7 = roundKeys[7];
        Vector128<byte> roundKey8 = roundKeys[8];
        Vector128<byte> roundKey9 = roundKeys[9];
        Vector128<byte> roundKey10 = roundKeys[10];
        Vector128<byte> roundKey11 = roundKeys[11];
        Vector128<byte> roundKey12 = roundKeys[12];
        Vector128<byte> roundKey13 = roundKeys[13];
        Vector128<byte> roundKey14 = roundKeys[14];

        for (long remainingRounds = 0; remainingRounds < rounds; remainingRounds++)
        {
            // One full AES-256 block encryption: the initial XOR with key 0, thirteen middle
            // rounds, and a final round without MixColumns. The halves are interleaved so their
            // independent instructions can overlap.
            left = Sse2.Xor(left, roundKey0);
            right = Sse2.Xor(right, roundKey0);

            left = Aes.Encrypt(left, roundKey1);
            right = Aes.Encrypt(right, roundKey1);
            left = Aes.Encrypt(left, roundKey2);
            right = Aes.Encrypt(right, roundKey2);
            left = Aes.Encrypt(left, roundKey3);
            right = Aes.Encrypt(right, roundKey3);
            left = Aes.Encrypt(left, roundKey4);
            right = Aes.Encrypt(right, roundKey4);
            left = Aes.Encrypt(left, roundKey5);
            right = Aes.Encrypt(right, roundKey5);
            left = Aes.Encrypt(left, roundKey6);
            right = Aes.Encrypt(right, roundKey6);
            left = Aes.Encrypt(left, roundKey7);
            right = Aes.Encrypt(right, roundKey7);
            left = Aes.Encrypt(left, roundKey8);
            right = Aes.Encrypt(right, roundKey8);
            left = Aes.Encrypt(left, roundKey9);
            right = Aes.Encrypt(right, roundKey9);
            left = Aes.Encrypt(left, roundKey10);
            right = Aes.Encrypt(right, roundKey10);
            left = Aes.Encrypt(left, roundKey11);
            right = Aes.Encrypt(right, roundKey11);
            left = Aes.Encrypt(left, roundKey12);
            right = Aes.Encrypt(right, roundKey12);
            left = Aes.Encrypt(left, roundKey13);
            right = Aes.Encrypt(right, roundKey13);

            left = Aes.EncryptLast(left, roundKey14);
            right = Aes.EncryptLast(right, roundKey14);
        }

        byte[] result = new byte[KeySize];
        left.CopyTo(result, 0);
        right.CopyTo(result, BlockSize);

        return result;
    }

    private static Vector128<byte>[] ExpandKey(byte[] key)
    {
        // The first two round keys are the seed halves themselves; each later pair is derived from
        // the previous pair.
        Vector128<byte>[] roundKeys = new Vector128<byte>[15];
        Vector128<byte> knext = Vector128.Create(key, 0);
        Vector128<byte> z1 = Vector128.Create(key, 16);

        roundKeys[0] = knext;
        roundKeys[1] = z1;

        // The round constants 1, 2, 4 … 64 double each step; AES-256 needs seven, and the last
        // step yields only the even key 14.
        knext = ExpandEvenRoundKey(knext, Aes.KeygenAssist(z1, 1));
        // Odd keys use KeygenAssist with constant 0 on the new even key, so only the SubWord
        // result is used and no rotation or constant is applied.
        z1 = ExpandOddRoundKey(z1, Aes.KeygenAssist(knext, 0));
        roundKeys[2] = knext;
        roundKeys[3] = z1;

        knext = ExpandEvenRoundKey(knext, Aes.KeygenAssist(z1, 2));
        z1 = ExpandOddRoundKey(z1, Aes.KeygenAssist(knext, 0));
        roundKeys[4] = knext;
        roundKeys[5] = z1;

        knext = ExpandEvenRoundKey(knext, Aes.KeygenAssist(z1, 4));
        z1 = ExpandOddRoundKey(z1, Aes.KeygenAssist(knext, 0));
        roundKeys[6] = knext;
        roundKeys[7] = z1;

        knext = ExpandEvenRoundKey(knext, Aes.KeygenAssist(z1, 8));
        z1 = ExpandOddRoundKey(z1, Aes.KeygenAssist(knext, 0));
        roundKeys[8] = knext;
        roundKeys[9] = z1;

        knext = ExpandEvenRoundKey(knext, Aes.KeygenAssist(z1, 16));
        z1 = ExpandOddRoundKey(z1, Aes.KeygenAssist(knext, 0));
        roundKeys[10] = knext;
        roundKeys[11] = z1;

        knext = ExpandEvenRoundKey(knext, Aes.KeygenAssist(z1, 32));
        z1 = ExpandOddRoundKey(z1, Aes.KeygenAssist(knext, 0));
        roundKeys[12] = knext;
        roundKeys[13] = z1;

        knext = ExpandEvenRoundKey(knext, Aes.KeygenAssist(z1, 64));
        roundKeys[14] = knext;

        return roundKeys;
    }

    private static Vector128<byte> ExpandEvenRoundKey(Vector128<byte> encodingKey, Vector128<byte> assist)
    {
        // 0xFF broadcasts the fourth 32-bit word (RotWord+SubWord+Rcon) to every lane, the term
        // used for even round keys.
        var keySchedule = Sse2.Shuffle(assist.AsInt32(), 0xFF).AsByte();

        return MixRoundKey(encodingKey, keySchedule);
    }

    private static Vector128<byte> ExpandOddRoundKey(Vector128<byte> encodingKey, Vector128<byte> assist)
    {
        // 0xAA broadcasts the third word (SubWord only, no rotation), the extra substitution
        // AES-256 applies to odd round keys.
        var keySchedule = Sse2.Shuffle(assist.AsInt32(), 0xAA).AsByte();

        return MixRoundKey(encodingKey, keySchedule);
    }

    private static Vector128<byte> MixRoundKey(Vector128<byte> encodingKey, Vector128<byte> keySchedule)
    {
        // The three shift-and-XOR steps build a running XOR over the words, so word i becomes the
        // XOR of words 0..i before the schedule term is mixed in.
        Vector128<byte> temp = Sse2.ShiftLeftLogical128BitLane(encodingKey, 4);
        encodingKey = Sse2.Xor(encodingKey, temp);
        temp = Sse2.ShiftLeftLogical128BitLane(temp, 4);
        encodingKey = Sse2.Xor(encodingKey, temp);
        temp = Sse2.ShiftLeftLogical128BitLane(temp, 4);
        encodingKey = Sse2.Xor(encodingKey, temp);
        encodingKey = Sse2.Xor(encodingKey, keySchedule);

        return encodingKey;
    }
#endif
}
