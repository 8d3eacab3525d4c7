/*
 * The KDBX file format is used by the KeePass and KeePassXC password manager applications.
 */

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

using Draritix.Basics;

using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;

namespace Draritix.Data.Kdbx;

/// <summary>
/// An opened KeePass database file (KDBX 3.1 or 4): decrypted with the password and/or key file, its protected
/// values made readable, its groups and entries flattened to <see cref="Entities"/>.
/// </summary>
public class KdbxFile
{
    /// <summary>
    /// The file must start with these two 32-bit words, at offsets 0 and 4; Decrypt rejects
    /// anything else before it reads the version.
    /// </summary>
    private const uint Signature1 = 0x9AA2D903;
    private const uint Signature2 = 0xB54BFB67;

    /// <summary>
    /// Cipher and KDF identifiers are compared byte for byte with the header fields and the "$UUID"
    /// of the KDF parameters. They are never parsed.
    /// </summary>
    private static readonly byte[] CipherAes256 = Convert.FromHexString("31C1F2E6BF714350BE5805216AFC5AFF");
    private static readonly byte[] CipherChaCha20 = Convert.FromHexString("D6038A2B8B6F4CB5A524339A31DBB59A");
    private static readonly byte[] KdfAes = Convert.FromHexString("C9D9F39A628A4460BF740D08C18A4FEA");
    private static readonly byte[] KdfArgon2d = Convert.FromHexString("EF636DDF8C29444B91F7A9A403E30A0C");
    private static readonly byte[] KdfArgon2id = Convert.FromHexString("9E298B1956DB4773B23DFC3EC6F0A1E6");
    /// <summary>
    /// Fixed IV for the Salsa20 inner stream. Its key comes from the file, as ReadXml shows.
    /// </summary>
    private static readonly byte[] Salsa20InnerStreamIv = { 0xE8, 0x30, 0x09, 0x4B, 0x97, 0x20, 0x5D, 0x2A };

    /// <summary>
    /// Elements that hold a point in time; KDBX 4 writes them as Base64 of the seconds since 0001-01-01.
    /// </summary>
    private static readonly HashSet<string> TimeElementNames = new HashSet<string>(StringComparer.Ordinal)
    {
        "CreationTime", "LastModificationTime", "LastAccessTime", "ExpiryTime", "LocationChanged", "DeletionTime",
        "SettingsChanged", "DatabaseNameChanged", "DatabaseDescriptionChanged", "DefaultUserNameChanged",
        "MasterKeyChanged", "RecycleBinChanged", "EntryTemplatesGroupChanged"
    };

    /// <summary>
    /// Opened files by path and key, reused while the file is unchanged.
    /// </summary>
    private static readonly ConcurrentDictionary<string, (DateTime LastWriteTimeUtc, long Length, KdbxFile File)> cache = new ConcurrentDictionary<string, (DateTime, long, KdbxFile)>();

    /// <summary>
    /// Opens and decrypts a KeePass database file.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options of the statement being executed.</param>
    /// <param name="manager">Connection manager of the caller.</param>
    /// <param name="path">Path of the KDBX file.</param>
    /// <param name="password">Master password; null when the database has no password.</param>
    /// <param name="keyFilePath">Path of the key file; null when the database has no key file.</param>
    public KdbxFile(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string path, string password, string keyFilePath)
    {
        // A null or empty path is caught here, before any file access. That is also why OpenCached
        // sends such paths straight to this constructor.
        if (string.IsNullOrEmpty(path))
        {
            throw new ValidationException(owner, executionOptions, "itgenkdf001", "No KeePass file has been specified.", "Specify the path of a KeePass file in KDBX format.");
        }

        if (!FileBasicUtility.CheckFileExists(owner, executionOptions, path))
        {
            throw new ValidationException(owner, executionOptions, "itgenkdf002", StringifyFormat.FormatSafe("The KeePass file '{0}' does not exist.", path), "Check the path of the KeePass file.", parameter1: path);
        }

        // A null password means no password component at all. An empty string still counts as a
        // password and is hashed, so "" together with no key file gets past this check.
        if (password == null && string.IsNullOrEmpty(keyFilePath))
        {
            throw new ValidationException(owner, executionOptions, "itgenkdf003", StringifyFormat.FormatSafe("Neither a password nor a key file has been specified to open the KeePass file '{0}'.", path), "Specify the master password and/or the key file of the KeePass file.", parameter1: path);
        }

        // Path is set first so it is available whatever the decryption throws later.
        Path = path;

        // A null read becomes an empty array. Decrypt then reports it as "not a KDBX file",
        // because it is shorter than 12 bytes.
        byte[] data = FileBasicUtility.ReadAllBytesFromFile(owner, executionOptions, path, FileShare.Read, numberOfRetries: 3, averageSleepMsBetweenTries: 250, maxDeviationSleepMsBetweenTries: 100) ?? Array.Empty<byte>();

        // The composite key depends only on the secrets, not on the file. It is built before
        // Decrypt because both format versions derive their keys from it.
        byte[] compositeKey = GetCompositeKey(owner, executionOptions, password, keyFilePath);

        // Decrypt also sets MajorVersion and MinorVersion. ReadXml, running inside it, relies on
        // MajorVersion being set already. The out values are null for KDBX 3.1 binaries, and for
        // KDBX 4 the header hash stays null.
        string xml = Decrypt(owner, executionOptions, path, data, compositeKey, out List<KeePassFileMeta.Binary> innerBinaries, out byte[] headerHash);

        Storage = KeePassXmlStorage.Deserialize(xml);

        // KDBX 4 keeps attachments in the inner header rather than in the XML, so they replace the
        // Meta binaries here. Their IDs are positions, "0", "1", ….
        if (innerBinaries != null)
        {
            Storage.Meta.Binaries = innerBinaries;
        }

        // KDBX 3.1 keeps the hash of the header in the encrypted XML: a difference means the header was changed.
        if (headerHash != null && !string.IsNullOrEmpty(Storage.Meta.HeaderHash) && Storage.Meta.HeaderHash != Convert.ToBase64String(headerHash))
        {
            throw new ValidationException(owner, executionOptions, "itgenkdf004", StringifyFormat.FormatSafe("The header of the KeePass file '{0}' has been changed or is damaged.", path), "Open the file with KeePass to check it, or use a backup.", parameter1: path);
        }

        // The list must exist before AddGroup runs, because AddGroup appends to it recursively.
        // The root group gets a null parent.
        Entities = new List<Entity>();

        AddGroup(Storage.Root?.Group, null);

        // This trace runs only after a successful open. Every failure before it throws a
        // ValidationException with its own message code.
        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Opened KeePass file '{0}' (KDBX {1}.{2}) with {3:N0} groups and entries.", path, MajorVersion, MinorVersion, Entities.Count), "itgenkdf005");
    }

    /// <summary>
    /// Opens a KeePass database file, reusing an earlier opening with the same path, password and key file while
    /// the file is unchanged.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options of the statement being executed.</param>
    /// <param name="manager">Connection manager of the caller.</param>
    /// <param name="path">Path of the KDBX file.</param>
    /// <param name="password">Master password; null when the database has no password.</param>
    /// <param name="keyFilePath">Path of the key file; null when the database has no key file.</param>
    /// <returns>The opened file.</returns>
    public static KdbxFile OpenCached(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string path, string password, string keyFilePath)
    {
        // File.Exists is checked directly here, with no FileBasicUtility, so missing paths never
        // reach the cache.
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            // The constructor reports the problem.
            return new KdbxFile(owner, executionOptions, manager, path, password, keyFilePath);
        }

        // The cache is valid only while both the last write time and the length match the values
        // stored at opening. A rewrite that keeps both unchanged is served from the cache.
        FileInfo fileInfo = new FileInfo(path);

        // The key holds a hash of the secrets, never the secrets themselves.
        string key = System.IO.Path.GetFullPath(path) + "|" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes((password == null ? "0" : "1" + password) + "\0" + keyFilePath)));

        // Every caller with the same key gets the same KdbxFile instance, including its Entities
        // list, so changes one caller makes to it are seen by the others. A null password hashes
        // with prefix "0" and an empty one with "1", so they get different keys.
        if (cache.TryGetValue(key, out var cached) && cached.LastWriteTimeUtc == fileInfo.LastWriteTimeUtc && cached.Length == fileInfo.Length)
        {
            return cached.File;
        }

        // If two callers miss at the same time, both open the file, and the later store replaces
        // the earlier one in the cache.
        KdbxFile result = new KdbxFile(owner, executionOptions, manager, path, password, keyFilePath);

        // The file info is taken before opening. A write during the open leaves older metadata in
        // the cache, so the next call opens the file again.
        cache[key] = (fileInfo.LastWriteTimeUtc, fileInfo.Length, result);

        return result;
    }

    /// <summary>
    /// Path of the file.
    /// </summary>
    public string Path { get; }

    /// <summary>
    /// Major version of the KDBX format, 3 or 4.
    /// </summary>
    public int MajorVersion { get; private set; }

    /// <summary>
    /// Minor version of the KDBX format.
    /// </summary>
    public int MinorVersion { get; private set; }

    /// <summary>
    /// The decrypted XML document.
    /// </summary>
    public KeePassXmlStorage Storage { get; }

    /// <summary>
    /// The metadata of the database.
    /// </summary>
    public KeePassFileMeta Metadata => Storage.Meta;

    /// <summary>
    /// The groups and entries, each group followed by its entries and then its sub groups.
    /// </summary>
    public List<Entity> Entities { get; }

    /// <summary>
    /// The composite key: SHA-256 over the hash of the password and the key of the key file.
    /// </summary>
    private static byte[] GetCompositeKey(GlobalState owner, ExecutionOptions executionOptions, string password, string keyFilePath)
    {
        // The components are joined in a fixed order, password hash first and key file key second.
        // Example: with only a password, the result is SHA-256(SHA-256(UTF-8 password)), 32 bytes.
        using (MemoryStream components = new MemoryStream())
        {
            if (password != null)
            {
                components.Write(SHA256.HashData(Encoding.UTF8.GetBytes(password)));
            }

            // A key file path that is null or empty adds nothing. The constructor has already made
            // sure at least one component is present.
            if (!string.IsNullOrEmpty(keyFilePath))
            {
                if (!FileBasicUtility.CheckFileExists(owner, executionOptions, keyFilePath))
                {
                    throw new ValidationException(owner, executionOptions, "itgenkdf006", StringifyFormat.FormatSafe("The key file '{0}' does not exist.", keyFilePath), "Check the path of the key file.", parameter1: keyFilePath);
                }

                byte[] keyFileData = FileBasicUtility.ReadAllBytesFromFile(owner, executionOptions, keyFilePath, FileShare.Read) ?? Array.Empty<byte>();

                components.Write(GetKeyFileKey(keyFileData));
            }

            // The result is always 32 bytes. Both version paths use it as input to their key
            // transformation.
            return SHA256.HashData(components.ToArray());
        }
    }

    /// <summary>
    /// The key in a key file: the Data of an XML key file (version 1.0 in Base64, 2.0 in hexadecimal), 32 bytes
    /// as they are, 64 hexadecimal digits, or else the SHA-256 of the whole file.
    /// </summary>
    private static byte[] GetKeyFileKey(byte[] keyFileData)
    {
        // Only non-empty files under 1 MiB are tried as XML. Larger files fall through to the raw,
        // hex and hash rules.
        if (keyFileData.Length > 0 && keyFileData.Length < 1024 * 1024)
        {
            try
            {
                XDocument keyFile = XDocument.Parse(Encoding.UTF8.GetString(keyFileData));

                // Only a root named KeyFile with a Key/Data child counts as an XML key file. Any
                // other well-formed XML falls through to the length rules below.
                XElement dataElement = keyFile.Root?.Name.LocalName == "KeyFile" ? keyFile.Root.Element("Key")?.Element("Data") : null;

                if (dataElement != null)
                {
                    string version = keyFile.Root.Element("Meta")?.Element("Version")?.Value?.Trim();

                    // The version is read from Meta/Version. For versions starting with "2.",
                    // whitespace is stripped from Data and the rest is read as hex. Every other
                    // version, or none, reads Data as Base64.
                    if (version != null && version.StartsWith("2.", StringComparison.Ordinal))
                    {
                        return Convert.FromHexString(string.Concat(dataElement.Value.Where(c => !char.IsWhiteSpace(c))));
                    }

                    return Convert.FromBase64String(dataElement.Value.Trim());
                }
            }
            catch (System.Xml.XmlException)
            {
                // Not an XML key file.
            }
        }

        // A 32-byte file is used as the key directly. The 64-byte hex rule and the hash rule never
        // see it.
        if (keyFileData.Length == 32)
        {
            return keyFileData;
        }

        if (keyFileData.Length == 64)
        {
            string text = Encoding.ASCII.GetString(keyFileData);

            // The 64 bytes are used only if every character is a hex digit. For example, 64 hex
            // characters give a 32-byte key. Any other character falls through to hashing the
            // whole file.
            if (text.All(Uri.IsHexDigit))
            {
                return Convert.FromHexString(text);
            }
        }

        // Any file none of the rules above matched, including an empty one, is reduced to its
        // SHA-256.
        return SHA256.HashData(keyFileData);
    }

    /// <summary>
    /// Decrypts the file to its XML document with readable protected values.
    /// </summary>
    private string Decrypt(GlobalState owner, ExecutionOptions executionOptions, string path, byte[] data, byte[] compositeKey, out List<KeePassFileMeta.Binary> innerBinaries, out byte[] headerHash)
    {
        innerBinaries = null;
        headerHash = null;

        // At least 12 bytes are needed for the two signature words and the two 16-bit version
        // numbers, minor at offset 8 and major at offset 10.
        if (data.Length < 12 || BitConverter.ToUInt32(data, 0) != Signature1 || BitConverter.ToUInt32(data, 4) != Signature2)
        {
            throw new ValidationException(owner, executionOptions, "itgenkdf007", StringifyFormat.FormatSafe("The file '{0}' is not a KeePass file in KDBX format.", path), "Check that the file is a KeePass 2 database (.kdbx).", parameter1: path);
        }

        MinorVersion = BitConverter.ToUInt16(data, 8);
        MajorVersion = BitConverter.ToUInt16(data, 10);

        byte[] cipherId;
        byte[] compressionFlags;
        byte[] masterSeed;
        byte[] encryptionIv;
        byte[] transformedKey;
        int headerLength;
        byte[] payload;

        // KDBX 3.1 leaves header parsing to KdbxHeaderCollection. The fields it returns feed the
        // same DecryptPayload and Decompress steps that version 4 uses below.
        if (MajorVersion == 3)
        {
            KdbxHeaderCollection header = KdbxHeaderCollection.LoadFromBytes(owner, executionOptions, path, data);

            cipherId = header.CiperPhrase;
            compressionFlags = header.CompressionFlags;
            masterSeed = header.MasterSeed;
            encryptionIv = header.EncryptionIv;
            headerLength = header.TotalHeaderLength;

            // The transform rounds must be exactly 8 bytes, because they are read as a 64-bit
            // unsigned number and then cast to long for the transformation.
            if (header.TransformSeed == null || header.TransformRoundsBytes == null || header.TransformRoundsBytes.Length != 8)
            {
                throw GetDamagedException(owner, executionOptions, path, "itgenkdf008");
            }

            transformedKey = SHA256.HashData(KdbxKeyTransformation.Transform(owner, executionOptions, compositeKey, header.TransformSeed, (long)BitConverter.ToUInt64(header.TransformRoundsBytes, 0)));

            // The payload key is SHA-256(master seed || transformed key). The cipher text starts
            // right after the header.
            byte[] plain = DecryptPayload(owner, executionOptions, path, cipherId, SHA256.HashData(Concat(masterSeed, transformedKey)), encryptionIv, data.AsSpan(headerLength).ToArray());

            // If the first decrypted bytes differ from the stream start bytes in the header, the
            // key is treated as wrong, not the file as damaged.
            if (header.StreamStartBytes == null || plain.Length < header.StreamStartBytes.Length || !plain.AsSpan(0, header.StreamStartBytes.Length).SequenceEqual(header.StreamStartBytes))
            {
                throw GetInvalidKeyException(owner, executionOptions, path);
            }

            // The hashed blocks start immediately after the stream start bytes.
            payload = ReadHashedBlocks(owner, executionOptions, path, plain, header.StreamStartBytes.Length);

            payload = Decompress(compressionFlags, payload);

            // The header hash covers exactly the header bytes. The constructor compares it with
            // HeaderHash from the XML only when that value is present.
            headerHash = SHA256.HashData(data.AsSpan(0, headerLength));

            // A missing inner random stream ID becomes 0, which leaves protected values as they
            // are in ReadXml.
            return ReadXml(owner, executionOptions, path, payload, 0, header.InnerRandomStreamId == null ? 0 : BitConverter.ToUInt32(header.InnerRandomStreamId, 0), header.ProtectedStreamKey);
        }

        // Any major version other than 3 or 4 stops here, after the minor version has already been
        // recorded.
        if (MajorVersion != 4)
        {
            throw new ValidationException(owner, executionOptions, "itgenkdf009", StringifyFormat.FormatSafe("The KeePass file '{0}' has format version {1}.{2}; only KDBX 3.1 and 4 are supported.", path, MajorVersion, MinorVersion), "Save the database with a recent version of KeePass.", parameter1: path);
        }

        // KDBX 4: header fields with a 4-byte length.
        cipherId = null;
        // In KDBX 4 these fields come from the header loop below. A missing cipher ID or IV is
        // rejected later by DecryptPayload or the cipher itself, not here.
        compressionFlags = null;
        masterSeed = null;
        encryptionIv = null;
        byte[] kdfParameters = null;
        // The header fields start right after the 12-byte signature and version. Each field is a
        // 1-byte ID, a 4-byte length and then its data.
        int cursor = 12;

        while (true)
        {
            if (cursor + 5 > data.Length)
            {
                throw GetDamagedException(owner, executionOptions, path, "itgenkdf010");
            }

            byte fieldId = data[cursor];
            int fieldLength = BitConverter.ToInt32(data, cursor + 1);
            cursor += 5;

            // Both the length and the bounds are checked before slicing. A negative length or one
            // running past the end counts as damage and never becomes an exception from the slice
            // itself.
            if (fieldLength < 0 || cursor + fieldLength > data.Length)
            {
                throw GetDamagedException(owner, executionOptions, path, "itgenkdf011");
            }

            byte[] fieldData = data.AsSpan(cursor, fieldLength).ToArray();
            cursor += fieldLength;

            // The end field's data is consumed before the loop breaks, so headerLength includes
            // the terminating field.
            if (fieldId == 0)
            {
                break;
            }

            // Unknown field IDs are read and ignored, so new header fields do not stop the parse.
            // A repeated ID keeps its last value.
            switch (fieldId)
            {
                case 2: cipherId = fieldData; break;
                case 3: compressionFlags = fieldData; break;
                case 4: masterSeed = fieldData; break;
                case 7: encryptionIv = fieldData; break;
                case 11: kdfParameters = fieldData; break;
                // 12 is public custom data of plugins; it is not needed to read the database.
            }
        }

        headerLength = cursor;

        // After the header come its SHA-256 (32 bytes) and its HMAC (32 bytes), which is why 64
        // bytes are required. The master seed and KDF parameters are required as well.
        if (cursor + 64 > data.Length || masterSeed == null || kdfParameters == null)
        {
            throw GetDamagedException(owner, executionOptions, path, "itgenkdf012");
        }

        // The plain hash is checked first, so a changed header is reported as damage before the
        // HMAC below can blame the key.
        if (!SHA256.HashData(data.AsSpan(0, headerLength)).AsSpan().SequenceEqual(data.AsSpan(headerLength, 32)))
        {
            throw GetDamagedException(owner, executionOptions, path, "itgenkdf013");
        }

        transformedKey = DeriveKey(owner, executionOptions, path, compositeKey, ReadVariantDictionary(owner, executionOptions, path, kdfParameters));

        // The HMAC base key is SHA-512(master seed || transformed key || 0x01), giving 64 bytes.
        // GetBlockHmac derives a separate key from it for each block.
        byte[] hmacBaseKey = SHA512.HashData(Concat(masterSeed, transformedKey, new byte[] { 1 }));

        // The HMAC of the header is the check of the key.
        if (!GetBlockHmac(hmacBaseKey, ulong.MaxValue, data.AsSpan(0, headerLength), false).AsSpan().SequenceEqual(data.AsSpan(headerLength + 32, 32)))
        {
            // The header HMAC uses the reserved index ulong.MaxValue, with the index itself left
            // out of the hashed data.
            throw GetInvalidKeyException(owner, executionOptions, path);
        }

        // The block stream starts after the header, its hash and its HMAC. Every block is
        // authenticated before it is decrypted.
        byte[] encrypted = ReadHmacBlocks(owner, executionOptions, path, data, headerLength + 64, hmacBaseKey);

        // KDBX 4 decrypts the whole joined block data in one go and then decompresses it. The
        // inner header is inside this plain payload.
        payload = Decompress(compressionFlags, DecryptPayload(owner, executionOptions, path, cipherId, SHA256.HashData(Concat(masterSeed, transformedKey)), encryptionIv, encrypted));

        // Inner header: the stream cipher of the protected values and the attachments.
        uint innerStreamId = 0;
        // The inner header has the same ID, length, data layout as the outer header. An end field
        // with ID 0 marks where the XML starts.
        byte[] innerStreamKey = null;
        innerBinaries = new List<KeePassFileMeta.Binary>();
        cursor = 0;

        while (true)
        {
            if (cursor + 5 > payload.Length)
            {
                throw GetDamagedException(owner, executionOptions, path, "itgenkdf014");
            }

            byte fieldId = payload[cursor];
            int fieldLength = BitConverter.ToInt32(payload, cursor + 1);
            cursor += 5;

            if (fieldLength < 0 || cursor + fieldLength > payload.Length)
            {
                throw GetDamagedException(owner, executionOptions, path, "itgenkdf015");
            }

            ReadOnlySpan<byte> fieldData = payload.AsSpan(cursor, fieldLength);
            cursor += fieldLength;

            if (fieldId == 0)
            {
                break;
            }

            switch (fieldId)
            {
                case 1:
                    innerStreamId = BitConverter.ToUInt32(fieldData);
                    break;
                case 2:
                    innerStreamKey = fieldData.ToArray();
                    break;
                // Binary IDs come from their position in the inner header: the first is "0", the
                // second "1". A zero-length field adds an empty value, because there is no flag
                // byte to skip.
                case 3:
                    // First byte: flags (1 = protected); then the contents, not compressed.
                    innerBinaries.Add(new KeePassFileMeta.Binary { ID = innerBinaries.Count.ToString(System.Globalization.CultureInfo.InvariantCulture), Compressed = KdbxBoolean.False, Value = fieldLength > 0 ? Convert.ToBase64String(fieldData.Slice(1)) : string.Empty });
                    break;
            }
        }

        // The cursor now points just past the inner header's end field, where the XML document
        // begins.
        return ReadXml(owner, executionOptions, path, payload, cursor, innerStreamId, innerStreamKey);
    }

    /// <summary>
    /// The key from the key derivation function of a KDBX 4 file: AES-KDF or Argon2 (d or id).
    /// </summary>
    private static byte[] DeriveKey(GlobalState owner, ExecutionOptions executionOptions, string path, byte[] compositeKey, Dictionary<string, object> parameters)
    {
        // A missing or non-byte "$UUID" falls through to the unsupported-KDF exception.
        byte[] kdfId = parameters.GetValueOrDefault("$UUID") as byte[];

        if (kdfId != null && kdfId.AsSpan().SequenceEqual(KdfAes))
        {
            byte[] seed = parameters.GetValueOrDefault("S") as byte[];
            // AES-KDF takes its seed from "S" and its rounds from "R". Missing rounds count as 0,
            // and the result is hashed with SHA-256 the same way as in KDBX 3.1.
            ulong rounds = Convert.ToUInt64(parameters.GetValueOrDefault("R") ?? 0UL);

            return SHA256.HashData(KdbxKeyTransformation.Transform(owner, executionOptions, compositeKey, seed, (long)rounds));
        }

        if (kdfId != null && (kdfId.AsSpan().SequenceEqual(KdfArgon2d) || kdfId.AsSpan().SequenceEqual(KdfArgon2id)))
        {
            // Argon2 type d or id follows the KDF UUID. A missing version "V" defaults to 0x13.
            // "M" holds bytes, so 67108864 becomes WithMemoryAsKB(65536).
            Argon2Parameters.Builder builder =
                new Argon2Parameters.Builder(kdfId.AsSpan().SequenceEqual(KdfArgon2d) ? Argon2Parameters.Argon2d : Argon2Parameters.Argon2id)
                    .WithVersion((int)Convert.ToUInt32(parameters.GetValueOrDefault("V") ?? 0x13U))
                    .WithSalt(parameters.GetValueOrDefault("S") as byte[])
                    .WithIterations((int)Convert.ToUInt64(parameters.GetValueOrDefault("I")))
                    .WithMemoryAsKB((int)(Convert.ToUInt64(parameters.GetValueOrDefault("M")) / 1024))
                    .WithParallelism((int)Convert.ToUInt32(parameters.GetValueOrDefault("P")));

            // The optional secret "K" and associated data "A" are applied only when they are byte
            // arrays.
            if (parameters.GetValueOrDefault("K") is byte[] secret)
            {
                builder = builder.WithSecret(secret);
            }

            if (parameters.GetValueOrDefault("A") is byte[] additional)
            {
                builder = builder.WithAdditional(additional);
            }

            Argon2BytesGenerator generator = new Argon2BytesGenerator();
            generator.Init(builder.Build());

            // Argon2 always produces 32 bytes here, used directly as the transformed key with no
            // further hashing.
            byte[] result = new byte[32];
            generator.GenerateBytes(compositeKey, result);

            return result;
        }

        throw new ValidationException(owner, executionOptions, "itgenkdf016", StringifyFormat.FormatSafe("The key derivation function of the KeePass file '{0}' is not supported; only AES-KDF and Argon2 are.", path), "Change the key derivation function in the database settings of KeePass.", parameter1: path);
    }

    /// <summary>
    /// Reads the variant dictionary of the KDF parameters of a KDBX 4 header.
    /// </summary>
    private static Dictionary<string, object> ReadVariantDictionary(GlobalState owner, ExecutionOptions executionOptions, string path, byte[] data)
    {
        Dictionary<string, object> result = new Dictionary<string, object>(StringComparer.Ordinal);
        // The first two bytes are the dictionary version and are skipped without being checked.
        int cursor = 2; // Version.

        // Each item is a type byte, a 4-byte name length, the UTF-8 name, a 4-byte value length
        // and the value. Type 0 ends the dictionary.
        while (cursor < data.Length)
        {
            byte type = data[cursor];
            cursor += 1;

            if (type == 0)
            {
                break;
            }

            if (cursor + 4 > data.Length)
            {
                throw GetDamagedException(owner, executionOptions, path, "itgenkdf017");
            }

            int nameLength = BitConverter.ToInt32(data, cursor);
            cursor += 4;

            // The name length check also reserves the 4 bytes of the value length, so the read
            // that follows stays inside the array.
            if (nameLength < 0 || cursor + nameLength + 4 > data.Length)
            {
                throw GetDamagedException(owner, executionOptions, path, "itgenkdf018");
            }

            string name = Encoding.UTF8.GetString(data, cursor, nameLength);
            cursor += nameLength;

            int valueLength = BitConverter.ToInt32(data, cursor);
            cursor += 4;

            if (valueLength < 0 || cursor + valueLength > data.Length)
            {
                throw GetDamagedException(owner, executionOptions, path, "itgenkdf019");
            }

            ReadOnlySpan<byte> value = data.AsSpan(cursor, valueLength);
            cursor += valueLength;

            // Types 0x04, 0x05, 0x0C and 0x0D become numbers, 0x08 becomes a bool from its first
            // byte, and 0x18 becomes a string. Every other type keeps its raw bytes. A repeated
            // name keeps its last value.
            result[name] = type switch
            {
                0x04 => BitConverter.ToUInt32(value),
                0x05 => BitConverter.ToUInt64(value),
                0x08 => value[0] != 0,
                0x0C => BitConverter.ToInt32(value),
                0x0D => BitConverter.ToInt64(value),
                0x18 => Encoding.UTF8.GetString(value),
                _ => value.ToArray()
            };
        }

        return result;
    }

    /// <summary>
    /// Decrypts the payload with the outer cipher: AES-256 in CBC mode or ChaCha20.
    /// </summary>
    private static byte[] DecryptPayload(GlobalState owner, ExecutionOptions executionOptions, string path, byte[] cipherId, byte[] key, byte[] iv, byte[] encrypted)
    {
        if (cipherId != null && cipherId.AsSpan().SequenceEqual(CipherAes256))
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;

                // AES-256 CBC with PKCS7 padding fails on a wrong key in most cases. That failure
                // is reported as an invalid key, not as damage.
                try
                {
                    return aes.DecryptCbc(encrypted, iv, PaddingMode.PKCS7);
                }
                catch (CryptographicException)
                {
                    // Wrong padding: a wrong key.
                    throw GetInvalidKeyException(owner, executionOptions, path);
                }
            }
        }

        if (cipherId != null && cipherId.AsSpan().SequenceEqual(CipherChaCha20))
        {
            // ChaCha20 here takes a 12-byte IV. As a stream cipher it keeps the length, so the
            // output is exactly as long as the input.
            IStreamCipher chaCha = new ChaCha7539Engine();
            chaCha.Init(false, new ParametersWithIV(new KeyParameter(key), iv));

            byte[] result = new byte[encrypted.Length];
            chaCha.ProcessBytes(encrypted, 0, encrypted.Length, result, 0);

            return result;
        }

        throw new ValidationException(owner, executionOptions, "itgenkdf020", StringifyFormat.FormatSafe("The encryption algorithm of the KeePass file '{0}' is not supported; only AES-256 and ChaCha20 are.", path), "Change the encryption algorithm in the database settings of KeePass.", parameter1: path);
    }

    /// <summary>
    /// The data of the hashed block stream of KDBX 3.1: each block an index, the SHA-256 of its data, its size and
    /// its data, ending with an empty block.
    /// </summary>
    private static byte[] ReadHashedBlocks(GlobalState owner, ExecutionOptions executionOptions, string path, byte[] data, int cursor)
    {
        using (MemoryStream result = new MemoryStream())
        {
            while (true)
            {
                // Each block header is 40 bytes: a 4-byte index, the 32-byte SHA-256 of the data,
                // and a 4-byte size.
                if (cursor + 40 > data.Length)
                {
                    throw GetDamagedException(owner, executionOptions, path, "itgenkdf021");
                }

                ReadOnlySpan<byte> hash = data.AsSpan(cursor + 4, 32);
                int size = BitConverter.ToInt32(data, cursor + 36);
                cursor += 40;

                // A size of 0 ends the stream before any hash check. The final empty block's hash
                // is not compared.
                if (size == 0)
                {
                    return result.ToArray();
                }

                // Each block is checked against its hash before it is appended, so a changed block
                // stops the read instead of ending up in the payload.
                if (size < 0 || cursor + size > data.Length || !SHA256.HashData(data.AsSpan(cursor, size)).AsSpan().SequenceEqual(hash))
                {
                    throw GetDamagedException(owner, executionOptions, path, "itgenkdf022");
                }

                result.Write(data, cursor, size);
                cursor += size;
            }
        }
    }

    /// <summary>
    /// The data of the HMAC block stream of KDBX 4: each block the HMAC-SHA-256 of its index, size and data, its
    /// size and its data, ending with an empty block.
    /// </summary>
    private static byte[] ReadHmacBlocks(GlobalState owner, ExecutionOptions executionOptions, string path, byte[] data, int cursor, byte[] hmacBaseKey)
    {
        using (MemoryStream result = new MemoryStream())
        {
            for (ulong blockIndex = 0; ; blockIndex++)
            {
                // Each block header is 36 bytes: a 32-byte HMAC and a 4-byte size.
                if (cursor + 36 > data.Length)
                {
                    throw GetDamagedException(owner, executionOptions, path, "itgenkdf023");
                }

                ReadOnlySpan<byte> hmac = data.AsSpan(cursor, 32);
                int size = BitConverter.ToInt32(data, cursor + 32);

                if (size < 0 || cursor + 36 + size > data.Length)
                {
                    throw GetDamagedException(owner, executionOptions, path, "itgenkdf024");
                }

                // The HMAC covers the 64-bit block index, the 4-byte size and the data. The index
                // counts from 0 in block order, so reordering blocks fails this check.
                if (!GetBlockHmac(hmacBaseKey, blockIndex, data.AsSpan(cursor + 32, 4 + size), true).AsSpan().SequenceEqual(hmac))
                {
                    throw GetDamagedException(owner, executionOptions, path, "itgenkdf025");
                }

                // The HMAC is checked before the size-0 test, so the final empty block is
                // authenticated too.
                cursor += 36;

                if (size == 0)
                {
                    return result.ToArray();
                }

                result.Write(data, cursor, size);
                cursor += size;
            }
        }
    }

    /// <summary>
    /// HMAC-SHA-256 of the data, preceded by the index for a block of the payload, with the key of the block.
    /// </summary>
    private static byte[] GetBlockHmac(byte[] hmacBaseKey, ulong blockIndex, ReadOnlySpan<byte> data, bool includeIndex)
    {
        byte[] index = BitConverter.GetBytes(blockIndex);
        // The block key is SHA-512(index || base key). For example, block 0 uses eight zero bytes
        // as its index, and the header uses ulong.MaxValue.
        byte[] blockKey = SHA512.HashData(Concat(index, hmacBaseKey));

        using (IncrementalHash hmac = IncrementalHash.CreateHMAC(HashAlgorithmName.SHA256, blockKey))
        {
            // Payload blocks include the index in the HMAC data. The header HMAC, called with
            // false, does not.
            if (includeIndex)
            {
                hmac.AppendData(index);
            }

            hmac.AppendData(data);

            return hmac.GetHashAndReset();
        }
    }

    /// <summary>
    /// The payload decompressed when the compression flags say gzip.
    /// </summary>
    private static byte[] Decompress(byte[] compressionFlags, byte[] payload)
    {
        // Flags that are missing, shorter than 4 bytes, or 0 leave the payload as it is. Any
        // nonzero value is treated as gzip.
        if (compressionFlags == null || compressionFlags.Length < 4 || BitConverter.ToUInt32(compressionFlags, 0) == 0)
        {
            return payload;
        }

        using (MemoryStream input = new MemoryStream(payload))
        using (GZipStream gzip = new GZipStream(input, CompressionMode.Decompress))
        using (MemoryStream output = new MemoryStream())
        {
            gzip.CopyTo(output);

            return output.ToArray();
        }
    }

    /// <summary>
    /// The XML document with the protected values decrypted by the inner stream cipher (in document order), the
    /// times of KDBX 4 written as ISO 8601 and empty times left out.
    /// </summary>
    private string ReadXml(GlobalState owner, ExecutionOptions executionOptions, string path, byte[] payload, int offset, uint innerStreamId, byte[] innerStreamKey)
    {
        XDocument document;

        using (MemoryStream xmlStream = new MemoryStream(payload, offset, payload.Length - offset))
        {
            document = XDocument.Load(xmlStream);
        }

        // A stream ID of 0 leaves innerStream null, so protected values keep their Base64 cipher
        // text in the output.
        IStreamCipher innerStream = null;

        switch (innerStreamId)
        {
            case 0:
                break;
            case 2:
                innerStream = new Salsa20Engine();
                // Salsa20 uses SHA-256 of the inner stream key with the fixed IV. A null key is
                // hashed as empty input.
                innerStream.Init(false, new ParametersWithIV(new KeyParameter(SHA256.HashData(innerStreamKey ?? Array.Empty<byte>())), Salsa20InnerStreamIv));
                break;
            case 3:
                // ChaCha20 splits SHA-512 of the inner stream key: bytes 0 to 31 form the key and
                // bytes 32 to 43 the 12-byte nonce.
                byte[] hash = SHA512.HashData(innerStreamKey ?? Array.Empty<byte>());
                innerStream = new ChaCha7539Engine();
                innerStream.Init(false, new ParametersWithIV(new KeyParameter(hash.AsSpan(0, 32).ToArray()), hash.AsSpan(32, 12).ToArray()));
                break;
            default:
                throw new ValidationException(owner, executionOptions, "itgenkdf026", StringifyFormat.FormatSafe("The protection of values in the KeePass file '{0}' is not supported; only Salsa20 and ChaCha20 are.", path), "Save the database with a recent version of KeePass.", parameter1: path);
        }

        // The list is taken up front because time elements may be removed during the loop.
        // Descendants are visited in document order, which matters because the stream cipher
        // carries its state from one protected value to the next.
        foreach (XElement element in document.Descendants().ToList())
        {
            XAttribute protectedAttribute = element.Attribute("Protected");

            // Only a Protected attribute equal to "True", in any case, triggers decryption. Every
            // such value uses up keystream, so skipping one would garble every value after it.
            if (protectedAttribute != null && string.Equals(protectedAttribute.Value, "True", StringComparison.OrdinalIgnoreCase) && innerStream != null)
            {
                byte[] cipherText = Convert.FromBase64String(element.Value);
                byte[] plainText = new byte[cipherText.Length];
                innerStream.ProcessBytes(cipherText, 0, cipherText.Length, plainText, 0);

                // Binary values are stored again as Base64, because their plain bytes need not be
                // text. All other elements are read as UTF-8.
                element.Value = element.Name.LocalName == "Binary" ? Convert.ToBase64String(plainText) : Encoding.UTF8.GetString(plainText);
            }
            else if (TimeElementNames.Contains(element.Name.LocalName) && !element.HasElements && string.IsNullOrWhiteSpace(element.Value))
            {
                // An empty time is no time.
                element.Remove();
            }
            else if (MajorVersion >= 4 && TimeElementNames.Contains(element.Name.LocalName) && !element.HasElements && !DateTime.TryParse(element.Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out _))
            {
                // Time values that do not parse as a date are read as Base64 of the seconds since
                // 0001-01-01 UTC. Only 8-byte results are converted, and any other length is left
                // unchanged.
                byte[] seconds = Convert.FromBase64String(element.Value);

                if (seconds.Length == 8)
                {
                    // Example: seconds 86400 become 0001-01-02T00:00:00Z in XML UTC form.
                    element.Value = System.Xml.XmlConvert.ToString(new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(BitConverter.ToInt64(seconds, 0)), System.Xml.XmlDateTimeSerializationMode.Utc);
                }
            }
        }

        // Formatting is turned off so the serialized text keeps the element values exactly as
        // decrypted.
        return document.ToString(SaveOptions.DisableFormatting);
    }

    /// <summary>
    /// Adds the group, its entries and its sub groups to <see cref="Entities"/>.
    /// </summary>
    private void AddGroup(Group group, string parentId)
    {
        if (group == null)
        {
            return;
        }

        // Each group comes before its own entries, and then its sub groups recursively, so the
        // list is a depth-first pre-order. Expires is true only when Times exists and says true.
        Entities.Add(new Entity
        {
            Id = group.UUID,
            IconId = group.IconID,
            ParentEntryId = parentId,
            Name = group.Name,
            Type = EntityType.Group,
            Title = group.Name,
            Notes = group.Notes,
            Expires = group.Times?.Expires.ToBoolean() == true,
            ExpiryTime = group.Times?.ExpiryTime
        });

        foreach (Entry entry in group.Entries ?? new List<Entry>())
        {
            Entity entity = ToEntity(entry, group.UUID);

            // History items get the group's UUID as their parent, just like the current entry.
            // They are attached to the entity, not added to Entities.
            entity.HistoryEntries = (entry.History?.Entries ?? new List<EntryHistItem>()).Select(h => ToEntity(h, group.UUID)).ToList();

            Entities.Add(entity);
        }

        // A null list of entries or sub groups counts as empty.
        foreach (Group childGroup in group.Groups ?? new List<Group>())
        {
            AddGroup(childGroup, group.UUID);
        }
    }

    /// <summary>
    /// The entity of an entry or history item.
    /// </summary>
    private static Entity ToEntity(EntryHistItem entry, string parentId)
    {
        List<String> strings = entry.Strings ?? new List<String>();

        // Name and Title both come from the "Title" string. AutoType is true when the entry has no
        // AutoType element.
        return new Entity
        {
            Id = entry.UUID,
            IconId = entry.IconID,
            ParentEntryId = parentId,
            Name = strings.GetStringValueByName("Title"),
            Type = EntityType.Entry,
            Title = strings.GetStringValueByName("Title"),
            Username = strings.GetStringValueByName("UserName"),
            Password = strings.GetStringValueByName("Password"),
            URL = strings.GetStringValueByName("URL"),
            Notes = strings.GetStringValueByName("Notes"),
            Expires = entry.Times?.Expires.ToBoolean() == true,
            ExpiryTime = entry.Times?.ExpiryTime,
            CustomForegroundColor = entry.ForegroundColor,
            CustomBackgroundColor = entry.BackgroundColor,
            Tags = entry.Tags,
            OverrideUrl = entry.OverrideURL,
            AutoType = entry.AutoType?.Enabled.ToBoolean() ?? true,
            StringFields = strings.Where(s => s.Key != null).GroupBy(s => s.Key).ToDictionary(g => g.Key, g => g.First().Value?.Value),
            FileAttachments = (entry.Binaries ?? new List<EntryBinary>()).Select(b => b.Key).ToList(),
            CustomSequences = (entry.AutoType?.Associations ?? new List<AutoTypeAssociation>()).Select(a => new KeyValuePair<string, string>(a.Window, a.KeystrokeSequence)).ToList()
        };
    }

    private static byte[] Concat(params byte[][] parts)
    {
        // The output length is the sum of all parts. For example, a 32-byte seed, a 32-byte key
        // and one byte give 65 bytes.
        byte[] result = new byte[parts.Sum(p => p.Length)];
        int offset = 0;

        foreach (byte[] part in parts)
        {
            Buffer.BlockCopy(part, 0, result, offset, part.Length);
            offset += part.Length;
        }

        return result;
    }

    /// <summary>
    /// Every wrong-key case shares one message code, whether it is caught by stream start bytes,
    /// padding or the header HMAC.
    /// </summary>
    private static ValidationException GetInvalidKeyException(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        return new ValidationException(owner, executionOptions, "itgenkdf027", StringifyFormat.FormatSafe("The password and/or key file do not open the KeePass file '{0}'.", path), "Check the master password and the key file of the KeePass file.", parameter1: path);
    }

    /// <summary>
    /// Damage messages share their text, but each check passes its own code, so the code shows
    /// which check failed.
    /// </summary>
    private static ValidationException GetDamagedException(GlobalState owner, ExecutionOptions executionOptions, string path, string messageCode)
    {
        return new ValidationException(owner, executionOptions, messageCode, StringifyFormat.FormatSafe("The KeePass file '{0}' is damaged.", path), "Open the file with KeePass to check it, or use a backup.", parameter1: path);
    }
}
