/*
 * Holds a plug-in's metadata, save-history audit fields and its scripts, and moves them to and
 * from JSON with Newtonsoft.Json. Saving to a file first stamps the audit fields and then writes
 * indented JSON, either as plain text or as compressed bytes when CompressionLevel has a value.
 * Saving to a caller's StreamWriter writes the same JSON but leaves the audit fields alone.
 * Loading takes raw bytes, decompresses them if needed, deserializes them and records the source
 * path. Each public method adds context entries to any exception's Data and rethrows it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Newtonsoft.Json;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// A plug-in for Draritix Producer Runtime.
  /// </summary>
  [JsonDocumentation("A plug-in for Draritix Producer Runtime: its identity, author and support details, its scripts and the save-history audit fields, as read from and written to its own JSON file.", Title = "Plugin")]
  public class Plugin
  {

    /// <summary>
    /// Sets up an empty script collection that this instance watches, so scripts added later are
    /// linked back to this plug-in.
    /// </summary>
    public Plugin()
    {
      Scripts = new ObservableCollection<PluginScript>();

      // The handler is attached only to the collection created here; a collection assigned later
      // through the Scripts setter is not watched.
      Scripts.CollectionChanged += Scripts_CollectionChanged;
    }
    /// <summary>
    /// Reacts only to Add, setting Parent on each new script; Remove, Replace, Move and Reset leave
    /// every script's Parent as it was.
    /// </summary>
    private void Scripts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      switch (e.Action)
      {

        case NotifyCollectionChangedAction.Add:
          // Items are cast to PluginScript as they are enumerated, so adding an object of any
          // other type would throw here.
          foreach (PluginScript added in e.NewItems)
            added.Parent = this;
          break;
      }
    }

    /// <summary>
    /// Omits nulls and default values, so a new plug-in leaves out SaveCount 0 and an unset
    /// PublicationDateUtc. For Int32? the default is null, so a CompressionLevel of 0 is still
    /// written.
    /// </summary>
    private String ToSerializedJson(GlobalState owner, ExecutionOptions executionOptions)
    {
      return JsonConvert.SerializeObject(this,
                                          Newtonsoft.Json.Formatting.Indented,
                                          new JsonSerializerSettings
                                          {
                                            DefaultValueHandling   = DefaultValueHandling.Ignore,
                                            NullValueHandling      = NullValueHandling.Ignore,
                                            DateFormatHandling     = DateFormatHandling.IsoDateFormat
                                          }
                                        );
    }

    /// <summary>
    /// Saves the plug-in to the file in JSON, optionally gzip-compressed.
    /// </summary>
    public void SaveAsJson(GlobalState owner, ExecutionOptions executionOptions, string fileNamePath)
    {
      try
      {

        // Checked before any audit field changes, so an empty path leaves the object exactly as it
        // was.
        if (String.IsNullOrEmpty(fileNamePath))
        {
          throw new ValidationException(owner, executionOptions,
                                        "itgenpin001",
                                        DataContext.Current.Translations.fenladex_pin001_user_message);
        }

        DraritixTrace.WriteLine(owner, executionOptions, "Save plug-in to '" + fileNamePath + "' as JSON.", "itgenpin002");

        var now = DateTime.UtcNow;

        // A missing CreationDateUtc marks a plug-in that has never been saved. Loaded files carry
        // the value, so the creator fields are kept from then on.
        if (!CreationDateUtc.HasValue)
        {
          CreationDateUtc   = now;
          CreatedBy         = DeviceInfoUtility.UserLogonCodeWithDomain;
          CreatedOn         = DeviceInfoUtility.MachineNameFull;
          // Reset to 0 only so the increment below yields 1. A new plug-in saved twice gets
          // SaveCount 1 and then 2, while CreationDateUtc keeps the first time.
          SaveCount         = 0;
        }

        // The same timestamp is used for creation and last save, so on a first save the two are
        // equal. These fields change before the write, so a failed write still leaves them updated
        // in memory.
        LastSaveDateUtc   = now;
        LastSavedBy       = DeviceInfoUtility.UserLogonCodeWithDomain;
        LastSavedOn       = DeviceInfoUtility.MachineNameFull;
        SaveCount        += 1;

        // Serialized after stamping, so the written JSON already contains the new save count and
        // times.
        var json = ToSerializedJson(owner, executionOptions);

        // Only whether the value is present matters; the number itself is never passed to the
        // compressor.
        if (!CompressionLevel.HasValue)
        {
          FileBasicUtility.WriteAllTextToFile(owner,
                                              executionOptions,
                                              fileNamePath,
                                              json);
        }
        else
        {
          // The compressed path encodes as UTF-8 without a byte order mark before compressing.
          var bytes           = EncodingUtility.Utf8NoBom.GetBytes(json);
          var bytesCompressed = CompressionUtility.CompressBytesForCache(owner, executionOptions, bytes);

          FileBasicUtility.WriteAllBytesToFile(owner,
                                               executionOptions,
                                               fileNamePath,
                                               bytesCompressed);
        }

        DraritixTrace.WriteLine(owner, executionOptions,
                                  String.Format("Saved plug-in with compression level {0}.",
                                                CompressionLevel),
                                  "itgenpin003");
      }
      catch (Exception e)
      {
        // These entries are attached whatever step failed, including the validation of an empty
        // path.
        e.Data.AddOrKeepUntyped(owner, executionOptions,
                                "draritix-plugin-save-json-compression-level", CompressionLevel);
        e.Data.AddOrKeepUntyped(owner, executionOptions,
                                "draritix-plugin-save-json-file-name", fileNamePath);
        e.Data.AddOrKeepUntyped(owner, executionOptions,
                                "draritix-plugin-save-json-fileinfo",
                                FileBasicUtility.GetFileInfo(owner, executionOptions, fileNamePath));

        // A bare throw rethrows the original exception with its stack trace and the added Data
        // entries.
        throw;
      }
    }

    /// <summary>
    /// Saves the plug-in to a stream in JSON, optionally gzip-compressed.
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    public void SaveAsJson(GlobalState owner, ExecutionOptions executionOptions, StreamWriter sw)
    {
      try
      {
        // Unlike the file overload, this one neither validates a target nor updates the audit
        // fields, so SaveCount and the last-save fields stay unchanged.
        DraritixTrace.WriteLine(owner, executionOptions, "Save plug-in as JSON.", "itgenpin004");

        var json = ToSerializedJson(owner, executionOptions);

        if (!CompressionLevel.HasValue)
        {
          // Uncompressed text goes through the writer, so the writer's own encoding applies rather
          // than the UTF-8-without-BOM used for compressed output.
          sw.Write(json);
        }
        else
        {
          var bytes           = EncodingUtility.Utf8NoBom.GetBytes(json);
          var bytesCompressed = CompressionUtility.CompressBytesForCache(owner, executionOptions, bytes);

          // Flushes any text already buffered in the writer so it lands in the stream before the
          // compressed bytes written directly to BaseStream. The caller keeps ownership of the
          // writer, which is not closed here.
          sw.Flush();
          sw.BaseStream.Write(bytesCompressed, 0, bytesCompressed.Length);
        }

        DraritixTrace.WriteLine(owner, executionOptions,
                                  StringifyFormat.FormatSafe("Saved plug-in with compression level {0}.",
                                                              CompressionLevel),
                                  "itgenpin005");
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(owner, executionOptions,
                                "draritix-plugin-save-json-compression-level", CompressionLevel);

        throw;
      }
    }

    /// <summary>
    /// Load information from JSON-text, optionally gzip-compressed.
    /// </summary>
    public static Plugin LoadFromJson(GlobalState owner, ExecutionOptions executionOptions, byte[] bytes, string fileNamePath, string context)
    {
      // Declared outside the try so the outer catch can report whether decompression had happened
      // before the failure.
      bool wasCompressed = false;

      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Load information from JSON-text, context: " + context + ".", "itgenpin006");

        // Sets wasCompressed through the ref argument and returns the bytes to decode,
        // decompressed if needed.
        var bytesDecompressed = CompressionUtility.DecompressBytes(owner, executionOptions, bytes, ref wasCompressed);

        var json              = DataUtility.GetContentsAsUTF8(owner, executionOptions, bytesDecompressed);

        Plugin par;

        try
        {
          // Empty text or a JSON literal null deserializes to null, which is reported as the same
          // validation error as bytes that are not JSON at all.
          par = JsonConvert.DeserializeObject<Plugin>(json);
          if (par == null)
          {
            throw new ValidationException(owner, executionOptions,
                                          "itgenpgn001",
                                          DataContext.Current.Translations.fenladex_pgn001_user_message);
          }
          // The path is recorded only after a non-null plug-in is read; its setter is private, so
          // this is the only assignment shown.
          par.FileNamePath = fileNamePath;
        }
        catch (JsonReaderException jre)
        {
          if (jre.LineNumber == 0 && jre.LinePosition == 0)
          {
            throw new ValidationException(owner, executionOptions,
                                          "itgenpgn001",
                                          DataContext.Current.Translations.fenladex_pgn001_user_message,
                                          innerException: jre);
          }
          else
          {
            // Errors further into the text keep the original exception, whose message carries the
            // position, and only tag it with a message code.
            jre.Data.AddOrKeepUntyped(owner, executionOptions,
                                      "draritix-exception-message-code", "itgenpgn002");

            throw;
          }
        }

        DraritixTrace.WriteLine(owner, executionOptions,
                                  String.Format("Loaded plug-in, compressed: {0}. Context: {1}.",
                                                 wasCompressed,
                                                 context),
                                  "itgenpin007");

        return par;
      }
      catch (Exception e)
      {
        // Exceptions from the inner block, including the ValidationException raised for a null
        // result, also pass through here.
        e.Data.AddOrKeepUntyped(owner, executionOptions,
                                "draritix-plugin-load-json-bytes-was-compressed",
                                wasCompressed);
        // The value stored under this key is the caller's context text, not the bytes.
        e.Data.AddOrKeepUntyped(owner, executionOptions,
                                "draritix-plugin-load-json-bytes-content", context);

        throw;
      }
    }

    [JsonDocumentation("Name of the plug-in.")]
    [JsonProperty("Name", Order = 10)]
    [JsonPropertyName("Name")]
    [JsonPropertyOrder(10)]
    public String Name
    {
      get;
      set;
    }

    /// <summary>
    /// Non-nullable, so when unset it holds DateTime.MinValue and the default-value setting leaves
    /// it out of the JSON. The JSON key is PublicationDate, without the Utc suffix.
    /// </summary>
    [JsonDocumentation("Date and time the plug-in was published, respective to UTC.", Example = "2022-11-21T15:32:47Z")]
    [JsonProperty("PublicationDate", Order = 30)]
    [JsonPropertyName("PublicationDate")]
    [JsonPropertyOrder(30)]
    public DateTime PublicationDateUtc
    {
      get;
      set;
    }

    /// <summary>
    /// Stays null until the first file save, which is how SaveAsJson tells a new plug-in from an
    /// existing one.
    /// </summary>
    [JsonDocumentation("Date and time the plug-in file was first saved, respective to UTC.", Example = "2022-11-21T15:32:47Z")]
    [JsonProperty("CreationDateUtc", Order = 130)]
    [JsonPropertyName("CreationDateUtc")]
    [JsonPropertyOrder(130)]
    public DateTime? CreationDateUtc
    {
      get;
      set;
    }

    [JsonDocumentation("Logon code of the user who first saved the plug-in file.")]
    [JsonProperty("CreatedBy", Order = 100)]
    [JsonPropertyName("CreatedBy")]
    [JsonPropertyOrder(100)]
    public String CreatedBy
    {
      get;
      set;
    }

    [JsonDocumentation("Full name of the machine on which the plug-in file was first saved.")]
    [JsonProperty("CreatedOn", Order = 120)]
    [JsonPropertyName("CreatedOn")]
    [JsonPropertyOrder(120)]
    public String CreatedOn
    {
      get;
      set;
    }

    [JsonDocumentation("Date and time the plug-in file was last saved, respective to UTC.", Example = "2022-11-21T15:32:47Z")]
    [JsonProperty("LastSaveDateUtc", Order = 160)]
    [JsonPropertyName("LastSaveDateUtc")]
    [JsonPropertyOrder(160)]
    public DateTime? LastSaveDateUtc
    {
      get;
      set;
    }

    [JsonDocumentation("Logon code of the user who last saved the plug-in file.")]
    [JsonProperty("LastSavedBy", Order = 140)]
    [JsonPropertyName("LastSavedBy")]
    [JsonPropertyOrder(140)]
    public String LastSavedBy
    {
      get;
      set;
    }

    [JsonDocumentation("Full name of the machine on which the plug-in file was last saved.")]
    [JsonProperty("LastSavedOn", Order = 150)]
    [JsonPropertyName("LastSavedOn")]
    [JsonPropertyOrder(150)]
    public String LastSavedOn
    {
      get;
      set;
    }

    /// <summary>
    /// Raised by one on each file save; stream saves do not change it.
    /// </summary>
    [JsonDocumentation("Number of times the plug-in file has been saved.")]
    [JsonProperty("SaveCount", Order = 170)]
    [JsonPropertyName("SaveCount")]
    [JsonPropertyOrder(170)]
    public Int32 SaveCount
    {
      get;
      set;
    }

    [JsonDocumentation("Legacy gzip compression level; its numeric value no longer selects the compression level (Zstd's level is fixed by measurement instead), but its presence still decides whether the plug-in file is saved compressed at all. Absent means the file is saved uncompressed.")]
    [JsonProperty("CompressionLevel", Order = 50)]
    [JsonPropertyName("CompressionLevel")]
    [JsonPropertyOrder(50)]
    public Int32? CompressionLevel
    {
      get;
      set;
    }

    [JsonDocumentation("Version of the plug-in.")]
    [JsonProperty("Version", Order = 40)]
    [JsonPropertyName("Version")]
    [JsonPropertyOrder(40)]
    public String Version
    {
      get;
      set;
    }

    /// <summary>
    /// Unlike every other serialized property, this one carries no order value.
    /// </summary>
    [JsonDocumentation("Release notes of the plug-in.")]
    [JsonProperty("ReleaseNotes")]
    [JsonPropertyName("ReleaseNotes")]
    public String ReleaseNotes
    {
      get;
      set;
    }

    [JsonDocumentation("Name of the author of the plug-in.")]
    [JsonProperty("AuthorName", Order = 60)]
    [JsonPropertyName("AuthorName")]
    [JsonPropertyOrder(60)]
    public String AuthorName
    {
      get;
      set;
    }

    [JsonDocumentation("Email address of the author of the plug-in.")]
    [JsonProperty("AuthorEmailAddress", Order = 70)]
    [JsonPropertyName("AuthorEmailAddress")]
    [JsonPropertyOrder(70)]
    public String AuthorEmailAddress
    {
      get;
      set;
    }

    [JsonDocumentation("Name of the company of the author of the plug-in.")]
    [JsonProperty("AuthorCompanyName", Order = 80)]
    [JsonPropertyName("AuthorCompanyName")]
    [JsonPropertyOrder(80)]
    public String AuthorCompanyName
    {
      get;
      set;
    }

    [JsonDocumentation("Email address for support of the plug-in.")]
    [JsonProperty("SupportEmailAddress", Order = 90)]
    [JsonPropertyName("SupportEmailAddress")]
    [JsonPropertyOrder(90)]
    public String SupportEmailAddress
    {
      get;
      set;
    }

    [JsonDocumentation("Website for support of the plug-in.", Format = "uri")]
    [JsonProperty("SupportWebsite", Order = 110)]
    [JsonPropertyName("SupportWebsite")]
    [JsonPropertyOrder(110)]
    public String SupportWebsite
    {
      get;
      set;
    }

    [JsonDocumentation("Conditions under which support is given for the plug-in.")]
    [JsonProperty("SupportConditions", Order = 180)]
    [JsonPropertyName("SupportConditions")]
    [JsonPropertyOrder(180)]
    public String SupportConditions
    {
      get;
      set;
    }

    [JsonDocumentation("Documentation of the plug-in.")]
    [JsonProperty("Documentation", Order = 220)]
    [JsonPropertyName("Documentation")]
    [JsonPropertyOrder(220)]
    public String Documentation
    {
      get;
      set;
    }

    [JsonDocumentation("Instructions for using the plug-in.")]
    [JsonProperty("Instructions", Order = 190)]
    [JsonPropertyName("Instructions")]
    [JsonPropertyOrder(190)]
    public String Instructions
    {
      get;
      set;
    }

    [JsonDocumentation("Copyright notice of the plug-in.")]
    [JsonProperty("Copyright", Order = 20)]
    [JsonPropertyName("Copyright")]
    [JsonPropertyOrder(20)]
    public String Copyright
    {
      get;
      set;
    }

    [JsonDocumentation("Sorting order of the plug-in among others.")]
    [JsonProperty("SortingOrder", Order = 200)]
    [JsonPropertyName("SortingOrder")]
    [JsonPropertyOrder(200)]
    public String SortingOrder
    {
      get;
      set;
    }

    /// <summary>
    /// Starts with an empty instance, so a new plug-in never has null requirements.
    /// </summary>
    [JsonDocumentation("Requirements the plug-in places on the environment it runs in.")]
    [JsonProperty("Requirements", Order = 210)]
    [JsonPropertyName("Requirements")]
    [JsonPropertyOrder(210)]
    public PluginRequirements Requirements
    {
      get;
      set;
    } = new PluginRequirements();

    /// <summary>
    /// Whether Newtonsoft fills the constructor's collection or replaces it through the setter
    /// decides if loaded scripts get their Parent set by the handler.
    /// </summary>
    [JsonDocumentation("Scripts available within the plug-in.")]
    [JsonProperty("Scripts", Order = 230)]
    [JsonPropertyName("Scripts")]
    [JsonPropertyOrder(230)]
    public ObservableCollection<PluginScript> Scripts
    {
      get;
      set;
    }

    /// <summary>
    /// Ignored by both serializers, so it is never written and is filled only by LoadFromJson.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use to remember the path the plug-in was loaded from.")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public String FileNamePath
    {
      get;
      private set;
    }
  }
}
