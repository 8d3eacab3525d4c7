// net48 polyfills: static and instance members of BCL types that .NET Framework 4.8 lacks and the shared code calls,
// as C# 14 extension members (the compiler takes them where the type has no applicable member of its own). Each does
// what the .NET member does, on what .NET Framework has.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace System;

internal static class BclMemberPolyfills
{
    extension(Interlocked)
    {
        /// <summary>Reads a 64-bit value atomically (.NET 8 takes it by <c>in</c>).</summary>
        public static long Read(in long location) => Interlocked.Read(ref Unsafe.AsRef(in location));
    }

    extension(ValueTask)
    {
        /// <summary>A completed task with the result.</summary>
        public static ValueTask<TResult> FromResult<TResult>(TResult result) => new ValueTask<TResult>(result);
    }

    extension(RuntimeHelpers)
    {
        /// <summary>Whether the stack has room for an average .NET function.</summary>
        public static bool TryEnsureSufficientExecutionStack()
        {
            try
            {
                RuntimeHelpers.EnsureSufficientExecutionStack();
                return true;
            }
            catch (InsufficientExecutionStackException)
            {
                return false;
            }
        }

        /// <summary>An instance of the type without a constructor run.</summary>
        public static object GetUninitializedObject(Type type) => System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
    }

    extension(Array)
    {
        /// <summary>The largest number of elements an array may hold.</summary>
        public static int MaxLength => 0x7FFFFFC7;

        /// <summary>Clears the whole array.</summary>
        public static void Clear(Array array) => Array.Clear(array, 0, array.Length);
    }

    extension(DateTime)
    {
        /// <summary>1970-01-01 00:00:00 UTC.</summary>
        public static DateTime UnixEpoch => new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }

    extension(double)
    {
        /// <summary>Whether the value is neither infinite nor NaN.</summary>
        public static bool IsFinite(double value) => !double.IsNaN(value) && !double.IsInfinity(value);
    }

    extension(float)
    {
        /// <summary>Whether the value is neither infinite nor NaN.</summary>
        public static bool IsFinite(float value) => !float.IsNaN(value) && !float.IsInfinity(value);
    }

    extension(decimal value)
    {
        /// <summary>The scale of the value: the number of digits after the decimal point, 0 to 28.</summary>
        public byte Scale => (byte)((decimal.GetBits(value)[3] >> 16) & 0xFF);
    }

    extension(decimal)
    {
        /// <summary>Writes the four 32-bit parts of the value into the span; gives their number.</summary>
        public static int GetBits(decimal d, Span<int> destination)
        {
            decimal.GetBits(d).AsSpan().CopyTo(destination);
            return 4;
        }
    }

    extension(Environment)
    {
        /// <summary>Milliseconds since the system started, without the 32-bit wrap.</summary>
        public static long TickCount64 => (long)(Diagnostics.Stopwatch.GetTimestamp() / (Diagnostics.Stopwatch.Frequency / 1000.0));

        /// <summary>Whether the process runs as an administrator (Windows) or as root (elsewhere).</summary>
        public static bool IsPrivilegedProcess => Environment.OSVersion.Platform == PlatformID.Win32NT
            ? new Security.Principal.WindowsPrincipal(Security.Principal.WindowsIdentity.GetCurrent()).IsInRole(Security.Principal.WindowsBuiltInRole.Administrator)
            : NativeMethods.geteuid() == 0;
    }

    extension(GC)
    {
        /// <summary>.NET Framework does not measure the time the collector paused the program: zero.</summary>
        public static TimeSpan GetTotalPauseDuration() => TimeSpan.Zero;

        /// <summary>The memory of the machine as the collector sees it: its total and what is in use.</summary>
        public static GCMemoryInfo GetGCMemoryInfo() => GCMemoryInfo.Read();
    }

    extension(RuntimeInformation)
    {
        /// <summary>The runtime identifier of the platform, such as linux-x64 or win-x86.</summary>
        public static string RuntimeIdentifier =>
            (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? "win" : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? "osx" : "linux")
            + "-" + RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant();
    }

    extension(Marshal)
    {
        /// <summary>The UTF-8 string that ends at the first zero byte from the address; null for a null address.</summary>
        public static string PtrToStringUTF8(IntPtr address)
        {
            if (address == IntPtr.Zero)
            {
                return null;
            }

            int length = 0;

            while (Marshal.ReadByte(address, length) != 0)
            {
                length++;
            }

            byte[] bytes = new byte[length];
            Marshal.Copy(address, bytes, 0, length);

            return Text.Encoding.UTF8.GetString(bytes);
        }

        /// <summary>The error of the last platform call that set it.</summary>
        public static int GetLastPInvokeError() => Marshal.GetLastWin32Error();
    }

    extension(HMACSHA256)
    {
        /// <summary>The HMAC-SHA256 of the data under the key.</summary>
        public static byte[] HashData(byte[] key, byte[] source)
        {
            using var hmac = new HMACSHA256(key);
            return hmac.ComputeHash(source);
        }
    }

    extension(Rfc2898DeriveBytes)
    {
        /// <summary>PBKDF2 of the password and salt.</summary>
        public static byte[] Pbkdf2(string password, byte[] salt, int iterations, HashAlgorithmName hashAlgorithm, int outputLength)
        {
            using var deriveBytes = new Rfc2898DeriveBytes(password, salt, iterations, hashAlgorithm);
            return deriveBytes.GetBytes(outputLength);
        }
    }

    extension(SymmetricAlgorithm algorithm)
    {
        /// <summary>Encrypts with the algorithm's key in CBC mode; the algorithm's own mode and padding stay.</summary>
        public byte[] EncryptCbc(byte[] plaintext, byte[] iv, PaddingMode paddingMode = PaddingMode.PKCS7)
            => TransformCbc(algorithm, plaintext, iv, paddingMode, encrypt: true);

        /// <summary>Decrypts with the algorithm's key in CBC mode; the algorithm's own mode and padding stay.</summary>
        public byte[] DecryptCbc(byte[] ciphertext, byte[] iv, PaddingMode paddingMode = PaddingMode.PKCS7)
            => TransformCbc(algorithm, ciphertext, iv, paddingMode, encrypt: false);
    }

    private static byte[] TransformCbc(SymmetricAlgorithm algorithm, byte[] input, byte[] iv, PaddingMode paddingMode, bool encrypt)
    {
        CipherMode mode = algorithm.Mode;
        PaddingMode padding = algorithm.Padding;

        try
        {
            algorithm.Mode = CipherMode.CBC;
            algorithm.Padding = paddingMode;

            using ICryptoTransform transform = encrypt ? algorithm.CreateEncryptor(algorithm.Key, iv) : algorithm.CreateDecryptor(algorithm.Key, iv);
            using var output = new MemoryStream();
            using (var cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write))
            {
                cryptoStream.Write(input, 0, input.Length);
            }

            return output.ToArray();
        }
        finally
        {
            algorithm.Mode = mode;
            algorithm.Padding = padding;
        }
    }

    extension(HashAlgorithm hashAlgorithm)
    {
        /// <summary>Hashes the source into the destination; false when the destination is too short.</summary>
        public bool TryComputeHash(ReadOnlySpan<byte> source, Span<byte> destination, out int bytesWritten)
        {
            byte[] hash = hashAlgorithm.ComputeHash(source.ToArray());

            if (hash.Length > destination.Length)
            {
                bytesWritten = 0;
                return false;
            }

            hash.CopyTo(destination);
            bytesWritten = hash.Length;
            return true;
        }
    }

    extension(IncrementalHash hash)
    {
        /// <summary>Appends the bytes to the data hashed.</summary>
        public void AppendData(ReadOnlySpan<byte> data) => hash.AppendData(data.ToArray());
    }

    extension(Convert)
    {
        /// <summary>The base-64 text of the bytes.</summary>
        public static string ToBase64String(ReadOnlySpan<byte> bytes) => Convert.ToBase64String(bytes.ToArray());
    }

    extension(string text)
    {
        /// <summary>Replaces each occurrence of a text, compared as the comparison says.</summary>
        public string Replace(string oldValue, string newValue, StringComparison comparisonType)
        {
            if (comparisonType == StringComparison.Ordinal)
            {
                return text.Replace(oldValue, newValue);
            }

            var result = new Text.StringBuilder(text.Length);
            int start = 0;

            for (int at = text.IndexOf(oldValue, comparisonType); at >= 0; at = text.IndexOf(oldValue, start, comparisonType))
            {
                result.Append(text, start, at - start).Append(newValue);
                start = at + oldValue.Length;
            }

            return result.Append(text, start, text.Length - start).ToString();
        }
    }

    extension(string)
    {
        /// <summary>The two texts one after the other.</summary>
        public static string Concat(ReadOnlySpan<char> first, ReadOnlySpan<char> second)
        {
            char[] chars = new char[first.Length + second.Length];
            first.CopyTo(chars);
            second.CopyTo(chars.AsSpan(first.Length));

            return new string(chars);
        }
    }

    extension(StringSplitOptions)
    {
        /// <summary>Trims the white space around each part; the Polyfill package's Split takes it.</summary>
        public static StringSplitOptions TrimEntries => (StringSplitOptions)2;
    }

    extension(CompressionLevel)
    {
        /// <summary>.NET Framework's smallest output is its optimal level.</summary>
        public static CompressionLevel SmallestSize => CompressionLevel.Optimal;
    }

    extension(DecompressionMethods)
    {
        /// <summary>Brotli, which .NET Framework's handlers do not decompress.</summary>
        public static DecompressionMethods Brotli => (DecompressionMethods)4;
    }

    extension(HttpRequestException exception)
    {
        /// <summary>.NET Framework's request exception carries no status code: null.</summary>
        public HttpStatusCode? StatusCode => null;

        /// <summary>.NET Framework's request exception does not tell the kind of its error.</summary>
        public HttpRequestError HttpRequestError => HttpRequestError.Unknown;
    }

    extension(DbException exception)
    {
        /// <summary>The SQLSTATE of the error; null where the provider gives none (SqlClient gives none).</summary>
        public string SqlState => null;
    }

    extension(DbDataReader reader)
    {
        /// <summary>Disposes of the reader, as DbDataReader's own DisposeAsync does.</summary>
        public ValueTask DisposeAsync()
        {
            reader.Dispose();
            return default;
        }
    }

    extension<TKey, TValue>(ConcurrentDictionary<TKey, TValue> dictionary)
    {
        /// <summary>Removes the key only while it has the value.</summary>
        public bool TryRemove(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Remove(item);
    }

    extension(TimeZoneInfo)
    {
        /// <summary>.NET Framework has no table of IANA and Windows time zone ids: no conversion is known.</summary>
        public static bool TryConvertWindowsIdToIanaId(string windowsId, out string ianaId)
        {
            ianaId = null;
            return false;
        }

        /// <inheritdoc cref="TryConvertWindowsIdToIanaId"/>
        public static bool TryConvertIanaIdToWindowsId(string ianaId, out string windowsId)
        {
            windowsId = null;
            return false;
        }
    }

    extension(Numerics.BitOperations)
    {
        /// <summary>The number of bits set.</summary>
        public static int PopCount(ulong value)
        {
            value -= (value >> 1) & 0x5555555555555555UL;
            value = (value & 0x3333333333333333UL) + ((value >> 2) & 0x3333333333333333UL);
            value = (value + (value >> 4)) & 0x0F0F0F0F0F0F0F0FUL;

            return (int)((value * 0x0101010101010101UL) >> 56);
        }

        /// <inheritdoc cref="PopCount(ulong)"/>
        public static int PopCount(uint value) => Numerics.BitOperations.PopCount((ulong)value);
    }

    private static class NativeMethods
    {
        [DllImport("libc")]
        internal static extern uint geteuid();
    }
}

/// <summary>
/// The memory of the machine as the collector sees it (.NET Core 3.0): read from /proc/meminfo, or from Windows'
/// memory status.
/// </summary>
internal readonly struct GCMemoryInfo
{
    private GCMemoryInfo(long totalAvailableMemoryBytes, long memoryLoadBytes)
    {
        TotalAvailableMemoryBytes = totalAvailableMemoryBytes;
        MemoryLoadBytes = memoryLoadBytes;
    }

    /// <summary>The memory the program may use; zero when the platform does not tell.</summary>
    public long TotalAvailableMemoryBytes { get; }

    /// <summary>The memory in use on the machine.</summary>
    public long MemoryLoadBytes { get; }

    internal static GCMemoryInfo Read()
    {
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            var status = new MemoryStatusEx { Length = (uint)Marshal.SizeOf<MemoryStatusEx>() };

            return GlobalMemoryStatusEx(ref status)
                ? new GCMemoryInfo((long)status.TotalPhys, (long)(status.TotalPhys - status.AvailPhys))
                : default;
        }

        long total = 0, available = 0;

        if (File.Exists("/proc/meminfo"))
        {
            foreach (string line in File.ReadLines("/proc/meminfo"))
            {
                string[] parts = line.Split(new[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);

                if (parts.Length >= 2 && long.TryParse(parts[1], out long kilobytes))
                {
                    if (parts[0] == "MemTotal")
                    {
                        total = kilobytes * 1024;
                    }
                    else if (parts[0] == "MemAvailable")
                    {
                        available = kilobytes * 1024;
                    }
                }
            }
        }

        return new GCMemoryInfo(total, total - available);
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct MemoryStatusEx
    {
        public uint Length;
        public uint MemoryLoad;
        public ulong TotalPhys;
        public ulong AvailPhys;
        public ulong TotalPageFile;
        public ulong AvailPageFile;
        public ulong TotalVirtual;
        public ulong AvailVirtual;
        public ulong AvailExtendedVirtual;
    }

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool GlobalMemoryStatusEx(ref MemoryStatusEx buffer);
}

internal static class BclMemberPolyfillsMore
{
    extension(Volatile)
    {
        /// <summary>Reads a value with acquire semantics (.NET 8 takes it by <c>in</c>).</summary>
        public static int Read(in int location) => Volatile.Read(ref Unsafe.AsRef(in location));

        /// <inheritdoc cref="Read(in int)"/>
        public static long Read(in long location) => Volatile.Read(ref Unsafe.AsRef(in location));

        /// <inheritdoc cref="Read(in int)"/>
        public static bool Read(in bool location) => Volatile.Read(ref Unsafe.AsRef(in location));

        /// <inheritdoc cref="Read(in int)"/>
        public static T Read<T>(in T location) where T : class => Volatile.Read(ref Unsafe.AsRef(in location));
    }

    extension(DateTimeOffset)
    {
        /// <summary>1970-01-01 00:00:00 +00:00.</summary>
        public static DateTimeOffset UnixEpoch => new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero);
    }

    extension(Guid guid)
    {
        /// <summary>Writes the 16 bytes of the value; false when the destination is too short.</summary>
        public bool TryWriteBytes(Span<byte> destination)
        {
            if (destination.Length < 16)
            {
                return false;
            }

            guid.ToByteArray().CopyTo(destination);
            return true;
        }
    }

    extension(Directory)
    {
        /// <summary>Creates the directory with the Unix file mode, when it does not exist yet.</summary>
        public static DirectoryInfo CreateDirectory(string path, UnixFileMode unixCreateMode)
        {
            bool existed = Directory.Exists(path);
            DirectoryInfo directory = Directory.CreateDirectory(path);

            if (!existed)
            {
                File.SetUnixFileMode(path, unixCreateMode);
            }

            return directory;
        }
    }

    extension(string)
    {
        /// <summary>The interpolated text, formatted with the provider.</summary>
        public static string Create(IFormatProvider provider, [InterpolatedStringHandlerArgument("provider")] ref DefaultInterpolatedStringHandler handler)
            => handler.ToStringAndClear();

    }
}
