/*
 * Persists a generic key/value entry collection as JSON in one backing file and rebuilds it from
 * that file. Save serializes the whole object with Newtonsoft.Json and writes it through atomic
 * file writes, either as plain text or as compressed UTF-8 bytes; whether CompressionLevel has a
 * value decides which. Both Save and Load add an optional bitmap converter. Load reads the file,
 * and DecompressBytes reports through a shared flag whether the contents were compressed. Load
 * then deserializes into the requested subtype, or builds a fresh instance when the file is
 * missing, empty or deserializes to null. Both paths add the file name and related settings to the
 * Data of any exception before rethrowing it.
 */
using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// Storage of key/value entries persisted to a file: the entries themselves
/// (inherited from 'StorageEntryCollection'), the file they are backed by, and
/// its compression.
/// </summary>
[JsonDocumentation("Storage of key/value entries persisted to a file: the entries themselves (inherited from 'StorageEntryCollection'), the file they are backed by, and its compression.", Title = "Persistent Storage", AvailableSince = "17.32")]
public class PersistentStorage<K, T, V>: StorageEntryCollection<K, T, V>
    where T : StorageEntry<V>
{
  /// <summary>
  /// Path of the file this storage is persisted to and loaded from. Absent means
  /// the storage is not made persistent.
  /// </summary>
  [JsonDocumentation("Path of the file this storage is persisted to and loaded from. Absent means the storage is not made persistent.", AvailableSince = "17.32")]
  [JsonProperty(PropertyName = "bf")]
  [JsonPropertyName("bf")]
  public string BackingFileName { get; private set; }

  /// <summary>
  /// Compression level applied when writing the backing file: 1 to 9. Absent
  /// means the file is written uncompressed.
  /// </summary>
  [JsonDocumentation("Compression level applied when writing the backing file: 1 to 9. Absent means the file is written uncompressed.", Example = "6", AvailableSince = "17.32")]
  [JsonProperty(PropertyName = "cl")]
  [JsonPropertyName("cl")]
  public int? CompressionLevel { get; private set; }

  /// <summary>
  /// Creates a new storage.
  /// </summary>
  /// <param name="fileName">File name of the persistent storage.</param>
  /// <param name="minimumLifetimeBeforePurgeSec">Seconds between successive purging.</param>
  /// <param name="compressionLevel">Level of compression when stored in the file.</param>
  public PersistentStorage(string? fileName, int? minimumLifetimeBeforePurgeSec, int? compressionLevel)
    : base(minimumLifetimeBeforePurgeSec ?? int.MaxValue, minimumLifetimeBeforePurgeSec.HasValue, null, minimumLifetimeBeforePurgeSec)
  {
    // Both values may be null: a null file name makes Save skip writing, and a null level makes
    // Save write plain text.
    BackingFileName = fileName;
    CompressionLevel = compressionLevel;
  }

  /// <summary>
  /// Creates an new instance.
  /// </summary>
  [Newtonsoft.Json.JsonConstructor]
  private PersistentStorage()
    : base(int.MaxValue, false, null, null)
  {
  }

  /// <summary>
  /// Stores information to a file.
  /// </summary>
  public void Save(GlobalState owner, ExecutionOptions executionOptions)
  {
    try
    {
      // A null or empty name keeps the storage in memory only, so nothing is written and only a
      // debug trace is emitted.
      if (!string.IsNullOrEmpty(BackingFileName))
      {
        var jsonConverters =
          new List<Newtonsoft.Json.JsonConverter>();

        // The bitmap converter is optional, and Load builds the same converter list, so values
        // written with it can be read back.
        var converter =
          Helpers.System.GetJsonBitmapConverter(owner, executionOptions);

        if (converter != null)
        {
          jsonConverters.Add(converter);
        }

        // Defaults and nulls are left out of the output, so a null BackingFileName or
        // CompressionLevel does not appear in the JSON at all.
        var contents = JsonConvert.SerializeObject(
          this,
          Formatting.Indented,
          new JsonSerializerSettings
          {
            DefaultValueHandling = DefaultValueHandling.Ignore,
            NullValueHandling = NullValueHandling.Ignore,
            DateFormatHandling = DateFormatHandling.IsoDateFormat,
            Converters = jsonConverters
          });

        // Only whether a level is set chooses this branch; the level's value goes into the trace
        // message below but is not passed to the compressor.
        if (!CompressionLevel.HasValue)
        {
          // Go via the buffered method, so no partial result is written.
          FileBasicUtility.WriteAllTextToFileAtomic(owner,
            executionOptions,
            BackingFileName,
            contents);
        }
        else
        {
          // Compression works on bytes, so the JSON is encoded as UTF-8 without a byte order mark,
          // the same encoding Load decodes with.
          var dataBytes =
            EncodingUtility
              .Utf8NoBom
              .GetBytes(contents);

          var bytesToPersist =
            CompressionUtility.CompressBytesForCache(owner, executionOptions, dataBytes);

          FileBasicUtility.WriteAllBytesToFileAtomic(owner,
            executionOptions,
            BackingFileName,
            bytesToPersist);
        }

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          StringifyFormat.FormatSafe("Saved information with {0:N0} keys of type '{1}' and entries with value of type '{2}' to '{3}' with compression level {4}.", Count, typeof(K).Name, typeof(V).Name, BackingFileName, CompressionLevel),
          "itgenpse230",
          LoggingLevel.Debug,
          recordsAffected: Count);
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "There is no backing file specified. The cache will not be made persistent.",
          "itgenpse231",
          LoggingLevel.Debug);
      }
    }
    catch (Exception e)
    {
      // Context goes into the exception's Data, replacing any earlier value under the same key,
      // and the bare throw below keeps the original stack trace.
      e.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-storage-save-compression-level", CompressionLevel);
      e.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-storage-save-file-name", BackingFileName);
      e.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-storage-save-fileinfo", FileBasicUtility.GetFileInfo(owner, executionOptions, BackingFileName));

      throw;
    }
  }

  /// <summary>
  /// Returns in memory object including load from file, if it exists.
  /// </summary>
  public static G Load<G>(GlobalState owner, ExecutionOptions executionOptions, string fileName, int? minimumLifetimeBeforePurgeSec, IProviderManager? manager = null)
    where G : PersistentStorage<K, T, V>
  {
    // This check runs before the try block, so this exception does not get the file context added
    // in the catch below.
    if (string.IsNullOrEmpty(fileName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenpse002", "The name of the file with cache data to be loaded is not specified.", "Please specify the file name.");
    }

    // DecompressBytes sets this through ref, and it is declared outside the try so the catch can
    // record whether the contents were compressed.
    var result = false;

    try
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        StringifyFormat.FormatSafe("When it exists, load information from file '{0}'", fileName),
        "itgenpse232",
        LoggingLevel.Debug);

      if (FileBasicUtility.CheckFileExists(owner, executionOptions, fileName))
      {
        // Other processes may still read the file meanwhile, and numberOfRetries is 0, so no retry
        // is requested.
        var storageData =
          FileBasicUtility.ReadAllBytesFromFile(owner,
            executionOptions,
            fileName,
            System.IO.FileShare.Read,
            numberOfRetries: 0);

        var decompressedStorageData =
          CompressionUtility.DecompressBytes(owner, executionOptions, storageData, ref result);

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Contents were compressed: {result}.",
          "itgenpse235",
          LoggingLevel.Debug);

        // A null decompression result becomes a null string, which the empty check below treats
        // like an empty file.
        var asString =
          decompressedStorageData != null
            ? EncodingUtility.Utf8NoBom.GetString(decompressedStorageData)
            : null;

        var jsonConverters =
          new List<Newtonsoft.Json.JsonConverter>();

        var converter =
          Helpers.System.GetJsonBitmapConverter(owner, executionOptions);

        if (converter != null)
        {
          jsonConverters.Add(converter);
        }

        G? resultSetCacheSerializable;

        if (!string.IsNullOrEmpty(asString))
        {
          try
          {
            // AllowNonPublicDefaultConstructor lets Newtonsoft use a private parameterless
            // constructor, such as the one this class declares.
            resultSetCacheSerializable =
              JsonConvert
                .DeserializeObject<G>(
                  asString,
                  new JsonSerializerSettings
                  {
                    ConstructorHandling =
                      ConstructorHandling.AllowNonPublicDefaultConstructor,
                    Converters = jsonConverters
                  });
          }
          catch (Exception e)
          {
            // Only the first 4096 characters of the JSON are attached, which keeps the exception
            // data bounded for large files.
            e.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-persistent-load-json", asString?.CutOutWithEllipsis(4096));

            throw;
          }
        }
        else
        {
          resultSetCacheSerializable = null;
        }

        // A null deserialization result, as from empty contents or the JSON literal null, falls
        // back to a new instance built with G's constructor that takes a file name and a lifetime,
        // like the one ResultSetCache has. The minimumLifetimeBeforePurgeSec argument is used only
        // on these fallback paths; a deserialized object keeps the settings stored in its JSON.
        var result2 =
          (resultSetCacheSerializable ??
          Activator.CreateInstance(typeof(G), fileName, minimumLifetimeBeforePurgeSec)
            as G)
            ?? throw new DraritixSystemException(owner, executionOptions, "itgenpse150", $"Could not create instance of persistent storage object of type '{typeof(G).FullName}'.");

        // This overrides the path stored in the file under "bf", so a later Save writes back to
        // the file that was actually loaded.
        result2.BackingFileName =
          fileName;

        // Purge runs before the count is logged, so the trace reports the entries left after it.
        result2.Purge(
          owner,
          executionOptions);

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          StringifyFormat.FormatSafe("Loaded information with {0:N0} keys of type '{1}' and entries with value of type '{2}' from '{3}'.", result2.Count, typeof(K).Name, typeof(V).Name, fileName),
          "itgenpse233",
          LoggingLevel.Debug,
          recordsAffected: result2.Count);

        return
          result2;
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          StringifyFormat.FormatSafe("Created empty information of type '{0}' and entries with value of type '{1}' for storage in '{2}'.", typeof(K).Name, typeof(V).Name, fileName),
          "itgenpse234",
          LoggingLevel.Debug);

        // A missing file is not an error: a new instance is returned, and its first Save writes
        // the file.
        return
          Activator.CreateInstance(typeof(G), fileName, minimumLifetimeBeforePurgeSec)
            as G
            ?? throw new DraritixSystemException(owner, executionOptions, "itgenpse151", $"Could not create instance of persistent storage object of type '{typeof(G).FullName}'.");
      }
    }
    catch (Exception e)
    {
      e.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-storage-load-file-name", fileName);
      e.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-storage-load-was-compressed", result);
      e.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-storage-load-minimum-lifetime-before-purge-sec", minimumLifetimeBeforePurgeSec);
      // File information is gathered on every failure, parse errors included, next to the name and
      // the compression flag.
      e.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-storage-load-fileinfo", FileBasicUtility.GetFileInfo(owner, executionOptions, fileName));

      // Malformed JSON becomes a user-facing validation error only when a provider manager is
      // given. This includes a JsonReaderException rethrown by the inner catch with its
      // 4096-character excerpt. Without a manager, the original exception propagates unchanged.
      if (e is JsonReaderException && manager != null)
      {
        throw
          new ValidationException(
            owner,
            executionOptions,
            "itgenpse001",
            StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pse001_user_message_par1"), fileName),
            innerException: e);
      }

      throw;
    }
  }
}
