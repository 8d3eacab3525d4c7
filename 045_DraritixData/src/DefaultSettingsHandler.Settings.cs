using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Draritix.Basics;

namespace Draritix.Data
{
  /// <summary>
  /// Storage object for <ref name="dataContainers" /> which can be passed to the constructor of an <ref name="IPhysicalTable"> directly.
  /// </summary>
  [JsonDocumentation(
    "Defines a set of data containers that can be used when another in the database is not available.",
    AvailableSince = "17.32",
    Title = "Serializable Failover Data Container Cluster" )]
  [Serializable]
  public class SerializableFailoverDataContainerCluster
  {
    /// <summary>
    /// Constructs an empty fail-over cluster.
    /// </summary>
    public SerializableFailoverDataContainerCluster( )
    {
      // Initial capacity 2 suits a primary container with one fail-over container. The list grows
      // beyond that as needed.
      DataContainers = new List<DataContainer>( 2 );
    }

    /// <summary>
    /// Constructs a failkover cluster of a single data container.
    /// </summary>
    public SerializableFailoverDataContainerCluster( DataContainer dataContainer )
      : this( )
    {
      // The single container passed in, even null, becomes the only entry.
      DataContainers.Add( dataContainer );
    }

    /// <summary>
    /// Data containers in the fail-over cluster, tried in order until one succeeds.
    /// </summary>
    [JsonDocumentation(
      "Data containers in the fail-over cluster, tried in order until one succeeds.",
      AvailableSince = "17.32" )]
    [XmlElement( ElementName = "database", Type = typeof( SerializableDataContainer ), Order = 10 )]
    [XmlElement( ElementName = "credentials", Type = typeof( SerializableCredentialsDataContainer ), Order = 10 )]
    [JsonPropertyName( "dataContainers" )]
    [JsonObjectCreationHandling( JsonObjectCreationHandling.Populate )]
    public List<DataContainer> DataContainers { get; set; }

    [XmlIgnore]
    internal bool IsValid
    {
      get
      {
        return true;
      }
    }

    [XmlIgnore]
    internal string? InvalidReason
    {
      get
      {
        return null;
      }
    }


    /// <summary>
    /// Answer a copy of this instance.
    /// </summary>
    /// <param name="owner">Owner of the state of this call.</param>
    /// <param name="executionOptions">Options for execution of commands and queries.</param>
    /// <returns>Copy of this.</returns>
    public SerializableFailoverDataContainerCluster Clone(
      GlobalState owner,
      ExecutionOptions executionOptions )
    {
      // Each container is cloned in turn, keeping the fail-over order of the source.
      var result =
        new SerializableFailoverDataContainerCluster( );

      foreach ( var dataContainer
        in DataContainers )
      {
        result.DataContainers.Add( dataContainer.Clone( owner, executionOptions ) );
      }

      return result;
    }

    internal void Sort()
    {
      // Stable ordering: ascending Order, then the newest CreationDateUtc first among equal
      // orders. For example, with orders 1, 1, 0 the container with order 0 comes first. Because
      // the list is replaced by a new one, anyone holding the old list no longer sees the sorted
      // order.
      DataContainers =
        new List<DataContainer>( from x
                                 in DataContainers
                                 orderby x.Order, x.CreationDateUtc descending
                                 select x );
    }

    /// <summary>
    /// Answer the fingerprint of this container.
    /// </summary>
    /// <param name="owner">Owner of the state of this call.</param>
    /// <param name="executionOptions">Options for execution of in this call.</param>
    public string GetFingerprint(
      GlobalState owner,
      ExecutionOptions executionOptions )
    {
      // The fingerprint depends on the order of the containers, so the same containers in another
      // order give a different fingerprint.
      return
        StringifyFormat.GetFingerprint(
          owner,
          executionOptions,
          "SerializableFailoverDataContainerCluster",
          ( from x
            in DataContainers
            select x.GetFingerprint( owner, executionOptions ) ).ToArray( ) );
    }
  }


  /// <summary>
  /// Storage object for <ref name="Draritix.Database.Parameter"> which can be passed to the constructor of an <ref name="Draritix.Database.IParameter"> directly.
  /// </summary>
  [XmlRoot( "Parameter" )]
  [Serializable]
  public class SerializableParameter
  {
    /// <summary>
    /// Constructs a parameter of no content.
    /// </summary>
    public SerializableParameter( )
      : this( null, null, false, null )
    {
    }

    /// <summary>
    /// Constructs a parameter.
    /// </summary>
    public SerializableParameter(
      string? name,
      string? dotnetDataType,
      bool forceValue,
      string? valueString )
    {
      // No validation is done here, so any field may be null.
      Name = name;
      DotnetDataType = dotnetDataType;
      ForceValue = forceValue;
      Value = valueString;
    }

    /// <summary>
    /// Name of the parameter.
    /// </summary>
    [XmlElement( ElementName = "Name" )]
    public string? Name { get; set; }

    /// <summary>
    /// Data type in .NET of the datatype.
    /// </summary>
    [XmlElement( ElementName = "DotnetDataType" )]
    public string? DotnetDataType { get; set; }

    /// <summary>
    /// Explicitly passed to the procedure.
    /// </summary>
    [XmlElement( ElementName = "ForceValue" )]
    public bool ForceValue { get; set; }

    /// <summary>
    /// Value as string.
    /// </summary>
    [XmlElement( ElementName = "Value" )]
    public string? Value { get; set; }
  }


  /// <summary>
  /// Storage object for <ref name="Draritix.Database.Parameters"> which can be passed to the constructor of an <ref name="Draritix.Database.Parameters"> directly.
  /// </summary>
  [XmlRoot( "Parameters" )]
  [Serializable]
  public class SerializableParameters : ISerializableQueryable
  {
    /// <summary>
    /// This only records what callers set with SetLoaded. Nothing in this class sets it.
    /// </summary>
    private bool isLoaded;

    /// <summary>
    /// Constructs a collection of parameters of no content.
    /// </summary>
    public SerializableParameters( )
    {
      // Starts non-null so callers can add to it without a check. The XML serializer fills this
      // list with the repeated "Parameter" elements.
      Parameters = new List<SerializableParameter>( );
    }

    /// <summary>
    /// Answers whether this instance has already been opened for reading data from it.
    /// </summary>
    public bool IsLoaded( )
    {
      return isLoaded;
    }

    /// <summary>
    /// Sets whether this instance has already been opened for reading data from it.
    /// </summary>
    public void SetLoaded( bool loaded )
    {
      isLoaded = loaded;
    }

    /// <summary>
    /// Collection of parameters.
    /// </summary>
    [XmlElement( ElementName = "Parameter", Type = typeof( SerializableParameter ) )]
    public List<SerializableParameter> Parameters { get; set; }
  }


  /// <summary>
  /// A configuration settings file with metadata.
  /// </summary>
  public class SettingsFile
  {
    /// <summary>
    /// Create a settings file for the given full name and priority number.
    /// </summary>
    public SettingsFile(string fileNamePath, int priority, bool isDiscovery) {
      FileNamePath = fileNamePath;
      Priority = priority;
      IsDiscovery = isDiscovery;
    }
    /// <summary>
    /// Whether this file contains automatically discovered information.
    /// </summary>
    public bool IsDiscovery { get; set; }
    /// <summary>
    /// Full name of the settings file.
    /// </summary>
    public string FileNamePath { get; set; }
    /// <summary>
    /// Priority for this file.
    /// </summary>
    public int Priority { get; set; }
    /// <summary>
    /// Answers whether this configuration file is in JSON format.
    /// </summary>
    public bool IsJson {
      get {
        // Format is decided from the file name only, without reading the file.
        return
          SerializableDefinedDatabases.IsJsonFile( FileNamePath );
      }
    }


    /// <summary>
    /// Answer a textual expression of this instance.
    /// </summary>
    public override string ToString( )
    {
      return $"{FileNamePath}; priority = {Priority}; Discovery = {IsDiscovery}; JSON = {IsJson}";
    }
  }


  /// <summary>
  /// Discovery metadata for a settings file: which application version
  /// ran discovery into this file and on what date and time.
  /// </summary>
  [JsonDocumentation(
    "Under which application version discovery last ran into this settings file. Present only on a file written by discovery.",
    Title = "Settings File Discovery",
    AvailableSince = "27.0" )]
  [Serializable]
  public class SettingsFileDiscovery
  {
    /// <summary>
    /// Application version which ran discovery, such as 27.0.125.6580.
    /// </summary>
    [JsonDocumentation(
      "Application version which ran discovery, such as 27.0.125.6580.",
      AvailableSince = "27.0" )]
    [XmlIgnore]
    [JsonPropertyName( "applicationVersion" )]
    [JsonPropertyOrder( 10 )]
    public string ApplicationVersion { get; set; } = null!;


    /// <summary>
    /// Version of the discovery protocol which ran; a product which knows a higher version discovers again.
    /// </summary>
    [JsonDocumentation(
      "Version of the discovery protocol which ran. A product which knows a higher version discovers again.",
      AvailableSince = "27.0" )]
    [XmlIgnore]
    [JsonPropertyName( "discoveryVersion" )]
    [JsonPropertyOrder( 20 )]
    public int DiscoveryVersion { get; set; }


    /// <summary>
    /// Moment discovery ran, in UTC.
    /// </summary>
    [JsonDocumentation(
      "Moment discovery ran, in UTC.",
      AvailableSince = "27.0" )]
    [XmlIgnore]
    [JsonPropertyName( "discoveredOnUtc" )]
    [JsonPropertyOrder( 30 )]
    public DateTime DiscoveredOnUtc { get; set; }
  }


  /// <summary>
  /// Provenance of a settings file which was produced by migrating a settings file in XML format.
  /// </summary>
  [JsonDocumentation(
    "Provenance of a settings file that was produced by migrating a settings file in XML format. Present only on a migrated file.",
    Title = "Settings File Migration",
    AvailableSince = "27.0" )]
  [Serializable]
  public class SettingsFileMigration
  {
    /// <summary>
    /// Creates an empty instance.
    /// </summary>
    public SettingsFileMigration( )
    {
    }

    /// <summary>
    /// Creates a new instance that contains the migration metadata for a given migrated configuration settings file.
    /// </summary>
    /// <param name="owner">Owner of the state of this call.</param>
    /// <param name="executionOptions">Options for execution of commands and queries.</param>
    /// <param name="sourceFileNamePath">Full path of the file from which the new settings were migrated.</param>
    public SettingsFileMigration(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string sourceFileNamePath )
    {
      SourceFileNamePath = sourceFileNamePath;
      MigratedBy =
        DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(
          owner,
          executionOptions );
      MigratedOn =
        DeviceInfoUtility.GetMachineNameFullWhenAccessible(
          owner,
          executionOptions );
      // The migration moment is always recorded in UTC, matching the "(UTC)" in ToString.
      MigrationDateUtc = DateTime.UtcNow;
      MigratedUsing =
        AssemblyInfo.GetTopLevelFileVersion(
          owner,
          executionOptions );
    }

    /// <summary>
    /// File name and path of the settings file in XML format this file was derived from.
    /// </summary>
    [JsonDocumentation(
      "File name and path of the settings file in XML format this file was derived from.",
      AvailableSince = "27.0" )]
    [XmlIgnore]
    [JsonPropertyName( "sourceFileNamePath" )]
    [JsonPropertyOrder( 10 )]
    public string? SourceFileNamePath { get; set; }

    /// <summary>
    /// Who migrated the settings file.
    /// </summary>
    [JsonDocumentation(
      "Who migrated the settings file.",
      AvailableSince = "27.0" )]
    [XmlIgnore]
    [JsonPropertyName( "migratedBy" )]
    [JsonPropertyOrder( 20 )]
    public string? MigratedBy { get; set; }


    /// <summary>
    /// On what machine the settings file was migrated.
    /// </summary>
    [JsonDocumentation(
      "On what machine the settings file was migrated.",
      AvailableSince = "27.0" )]
    [XmlIgnore]
    [JsonPropertyName( "migratedOn" )]
    [JsonPropertyOrder( 30 )]
    public string? MigratedOn { get; set; }


    /// <summary>
    /// When the settings file was migrated (UTC).
    /// </summary>
    [JsonDocumentation(
      "When the settings file was migrated (UTC).",
      AvailableSince = "27.0" )]
    [XmlIgnore]
    [JsonPropertyName( "migrationDate" )]
    [JsonPropertyOrder( 40 )]
    public DateTime MigrationDateUtc { get; set; }


    /// <summary>
    /// Version of the Draritix product that migrated the settings file.
    /// </summary>
    [JsonDocumentation(
      "Version of the Draritix product that migrated the settings file.",
      AvailableSince = "27.0" )]
    [XmlIgnore]
    [JsonPropertyName( "migratedUsing" )]
    [JsonPropertyOrder( 50 )]
    public string? MigratedUsing { get; set; }


    /// <summary>
    /// Answer a textual expression of this instance.
    /// </summary>
    /// <returns>Textual expression such as 'Migrated from 'Hello.json.xml' by user 'MeMyselfAndI' on machine 'Hello' at '2024-04-02-2022:15:17'.</returns>
    public override string ToString()
    {
      // Null fields show as empty text. The date uses a fixed 24-hour pattern.
      return $"Migrated from '{SourceFileNamePath}' by {MigratedBy} on {MigratedOn} at {MigrationDateUtc:yyyy-MM-dd HH:mm:ss} (UTC).";
    }
  }


  /// <summary>
  /// Configuration of settings files read from disk.
  /// </summary>
  public class SettingsFilesConfiguration
  {
    private Dictionary<string, List<SettingsFile>> folders;
    /// <summary>
    /// A running total of added files, never decreased by this class.
    /// </summary>
    private int settingsFilesCount;
    private string? backupFolder;


    /// <summary>
    /// Creates an empty settings files configuration.
    /// </summary>
    public SettingsFilesConfiguration()
    {
      Folders = new Dictionary<string, List<SettingsFile>>(4);
      SettingsFilesCount = 0;
    }


    /// <summary>
    /// Settings files of different folders managed by this instance..
    /// </summary>
    public Dictionary<string, List<SettingsFile>> Folders
    {
      get
      {
        return folders;
      }
      private set
      {
        folders = value;
      }
    }


    /// <summary>
    /// Number of configuration settings files encountered.
    /// </summary>
    public int SettingsFilesCount
    {
      get
      {
        return settingsFilesCount;
      }
      private set
      {
        settingsFilesCount = value;
      }
    }


    /// <summary>
    /// Backup folder with full path, or <c>null</c> when there is none.
    /// </summary>
    public string? BackupFolder
    {
      get
      {
        return backupFolder;
      }
      set
      {
        backupFolder = value;
      }
    }
    

    /// <summary>
    /// Settings files of all <tt>Folders</tt>.
    /// </summary>
    public IEnumerable<SettingsFile> SettingsFiles {
      get {
        // Folders in dictionary order, then files in the order they were added for each folder.
        // The query runs again on each enumeration.
        return
          from a
          in Folders
          from b
          in a.Value
          select b;
      }
    }

    /// <summary>
    /// Add found settings files in a folder.
    /// </summary>
    public void AddFolderSettingsFiles(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string folderName,
        IEnumerable<SettingsFile> settingsFiles)
    {
      // Locking makes the dictionary update and the count update atomic with respect to other
      // callers of this method. Reads of Folders and SettingsFiles are not locked.
      lock(this) {
        // Materialised once, so the count added below matches exactly the files stored, even when
        // the source is a lazy sequence.
        var settingsFilesList =
          settingsFiles.ToList();

        // Add sorted; in the order given.
        // File names should be unique but can be in different folders.
        Folders.AddSafe(
          owner,
          executionOptions,
          folderName,
          settingsFilesList );

        // The count grows by this batch's size whether or not AddSafe stored it under an existing
        // folder name, so it can differ from the number of files in SettingsFiles.
        SettingsFilesCount += settingsFilesList.Count;
      };
    }
  }


  /// <summary>
  /// Static per-provider throughput estimates; shared between ADO.NET and ODBC. A provider with no table carries no estimates.
  /// </summary>
  public sealed class StaticThroughputFigures
  {
    /// <summary>
    /// Creates static throughput figures.
    /// </summary>
    public StaticThroughputFigures(double? accessLatencyMs, int? fullScanRowsPerMinute, int? pointQueryRowsPerMinute, int? writeRowsPerMinute)
    {
      AccessLatencyMs = accessLatencyMs;
      FullScanRowsPerMinute = fullScanRowsPerMinute;
      PointQueryRowsPerMinute = pointQueryRowsPerMinute;
      WriteRowsPerMinute = writeRowsPerMinute;
    }

    /// <summary>
    /// Latencies for the object access, in ms.
    /// </summary>
    public double? AccessLatencyMs { get; }

    /// <summary>
    /// Estimated rows per minute for a full scan through the provider.
    /// </summary>
    public int? FullScanRowsPerMinute { get; }

    /// <summary>
    /// Estimated rows per minute for point queries via the provider.
    /// </summary>
    public int? PointQueryRowsPerMinute { get; }

    /// <summary>
    /// Estimated rows per minute for write actions via the provider.
    /// </summary>
    public int? WriteRowsPerMinute { get; }
  }


  /// <summary>
  /// Static per-provider throughput estimates for objects without cache; shared by the ADO.NET and ODBC engines, which publish them in a tabular resource.
  /// </summary>
  public sealed class StaticThroughputTable
  {
    private readonly string staticThroughputFiguresTable;
    private volatile Dictionary<string, StaticThroughputFigures> parsed;
    private readonly StaticThroughputFigures ofProvider;
    private readonly object mutex = new object( );

    /// <summary>
    /// Creates a static throughput table with the provider-level figures and the tab-separated object lines; the per-object resource is parsed lazily at its first lookup.
    /// </summary>
    public StaticThroughputTable(StaticThroughputFigures ofProvider, string objectLines)
    {
      this.ofProvider = ofProvider;
      this.staticThroughputFiguresTable = objectLines;
    }

    /// <summary>
    /// Provider-level figures, sourced from the engine's own metadata resource.
    /// </summary>
    public StaticThroughputFigures OfProvider
    {
      get
      {
        return ofProvider;
      }
    }

    /// <summary>
    /// Finds the static figures for an object of this provider by its call-safe qualified name; null when the object carries no estimates.
    /// </summary>
    public StaticThroughputFigures FindObject(string callSafeName)
    {
      // Double-checked lazy parse: the field is volatile, so the lock-free read either sees null
      // or a fully built dictionary. The dictionary is filled in a local and published only once
      // it is complete, so no reader sees a half-filled table.
      var localParsed = parsed;

      if ( localParsed == null )
      {
        lock ( mutex )
        {
          // Read again under the lock because another thread may have published the table while
          // this one waited. Without this second check the text would be parsed twice.
          localParsed = parsed;

          if ( localParsed == null )
          {
            // Lookups ignore case and culture, so "Dbo.Orders" and "dbo.orders" find the same
            // figures.
            localParsed = new Dictionary<string, StaticThroughputFigures>( StringComparer.OrdinalIgnoreCase );

            // Lines are split on '\n' only, so a '\r' from CRLF text stays at the end of the last
            // column and int.Parse rejects it. Blank lines are dropped by RemoveEmptyEntries.
            // Every remaining line needs at least five tab-separated columns, or the indexing
            // below throws IndexOutOfRangeException inside the lock and the table stays unparsed,
            // to be retried on the next lookup.
            foreach ( var line in staticThroughputFiguresTable.Split( new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries ) )
            {
              var columns = line.Split( '\t' );

              // A later line with the same name overwrites an earlier one rather than throwing.
              // The last occurrence wins.
              localParsed[columns[0]] =
                new StaticThroughputFigures(
                  columns[1].Length == 0 ? ( double? ) null : double.Parse( columns[1], System.Globalization.CultureInfo.InvariantCulture ),
                  Parse( columns[2] ),
                  Parse( columns[3] ),
                  Parse( columns[4] ) );
            }

            parsed = localParsed;
          }
        }
      }

      // An unknown name returns null rather than throwing, even though the declared return type is
      // not nullable.
      return localParsed.TryGetValue( callSafeName, out var figures ) ? figures : null;
    }

    /// <summary>
    /// Empty text becomes null. Anything else must be an invariant-culture Int32, or
    /// FormatException or OverflowException is thrown.
    /// </summary>
    private static int? Parse(string value)
    {
      return value.Length == 0 ? ( int? ) null : int.Parse( value, System.Globalization.CultureInfo.InvariantCulture );
    }
  }


  /// <summary>
  /// Describes a parameter of a table-valued function.
  /// </summary>
  public class TableFunctionParameter
  {
    /// <summary>
    /// Creates an unknown value of ANY type and allow it to be not present (i.e. not provided).
    /// </summary>
    public TableFunctionParameter( )
    {
      // The parameterless constructor must set a non-empty type, because the DotnetDataType setter
      // throws on an empty value.
      Name = "default";

      DotnetDataType = "string";
    }


    /// <summary>
    /// Create an instance with the given values.
    /// </summary>
    /// <param name="owner">Owner of the state of this call.</param>
    /// <param name="executionOptions">Options for execution of commands and queries.</param>
    /// <param name="name">Parameter name.</param>
    /// <param name="dotnetDataType">.NET data type, such as a fully defined type name.</param>
    /// <param name="databaseDataType">Data type understood by the database, such as CLOB or Int32.</param>
    /// <param name="isPresenceRequired">Whether information should be provided.</param>
    /// <param name="defaultValue">Optional default value; must match the dotnetDataType.</param>
    /// <param name="documentation">Documentation for tooling and user interface purposes.</param>
    /// <param name="format">Format of the data as string.</param>
    /// <param name="tag">User interface specific data.</param>
    /// <param name="source">Source to use instead of the target name.</param>
    /// <param name="isArray">Whether multiple values are available for the tableFunctionName.</param>
    /// <example>new TableFunctionParameter(owner, executionOptions, &quot;in_name&quot;, typeof(System.String).Name, &quot;String&quot;, true)</example>
    /// <example>
    /// new TableFunctionParameter(owner, executionOptions, 
    ///    &quot;in_number&quot;, typeof(System.Int32).Name, &quot;Int32&quot;, true,
    ///    null, null, DataFormat.NumberValue)
    /// </example>
    public TableFunctionParameter(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string? name,
      string? dotnetDataType,
      string? databaseDataType,
      bool isPresenceRequired = true,
      object? defaultValue = null,
      string? documentation = null,
      DataFormat? format = null,
      object? tag = null,
      string? source = null,
      bool isArray = false )
    {
      // The type check comes before the name check, so a mismatched default value on an unnamed
      // parameter reports the type error, not the missing name.
      if ( defaultValue != null )
      {
        // The runtime type must equal the resolved type exactly. A boxed int default is rejected
        // when the declared type resolves to long, and a subclass instance is rejected for its
        // base type.
        var definedDataType = defaultValue.GetType( );

        var expectedDataType =
          Draritix.Data.DotnetDataType.GetType( owner, executionOptions, dotnetDataType, false );

        // Only exactly matching data types allowed.
        if ( definedDataType != expectedDataType )
        {
          var value = defaultValue.ToString( );

          // The error code tells apart a required parameter (itgentpr023) from an optional one
          // (itgentpr046).
          var errorCode =
            isPresenceRequired
              ? "itgentpr023"
              : "itgentpr046";

          var draritixSystemException =
            new DraritixSystemException(
              owner,
              executionOptions,
              errorCode,
              $"The default value '{value}' of the parameter with name '{name}' must match the data type '{expectedDataType}'. The default value currently has data type '{definedDataType}'",
                $"Please change the data type of the default value to match '{expectedDataType}'.",
                null,
                name );

          // The exception data carries the parameter's declared attributes, so a handler can
          // report them without parsing the message.
          draritixSystemException.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-table-function-parameter-name", name );

          draritixSystemException.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-table-function-parameter-dotnet-data-type", dotnetDataType );

          draritixSystemException.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-table-function-parameter-required", isPresenceRequired );

          draritixSystemException.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-table-function-parameter-format", format );

          draritixSystemException.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-table-function-parameter-tag", tag );

          throw draritixSystemException;
        }
      }

      if ( string.IsNullOrEmpty( name ) )
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgentpr108",
          "Missing name." );
      }

      if ( string.IsNullOrEmpty( dotnetDataType ) )
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgentpr109",
          "Missing dotnet data type for parameter '" + name + "'." );
      }

      // The DotnetDataType setter checks again and throws itgentpr010 on empty input. The check
      // above has already run with the caller's options, so the setter cannot fail here.
      Name = name;
      DotnetDataType = dotnetDataType;
      DatabaseDataType = databaseDataType;
      IsPresenceRequired = isPresenceRequired;
      DefaultValue = defaultValue;
      Documentation = documentation;
      DataFormat = format;
      Tag = tag;
      Source = source;
      IsArray = isArray;
    }


    /// <summary>
    /// Name of the parameter.
    /// </summary>
    [DataMember]
    public string? Name { get; set; }


    /// <summary>
    /// Instance with specific information.
    /// </summary>
    [DataMember]
    public object? Tag { get; set; }


    /// <summary>
    /// Source to use instead of the name.
    /// </summary>
    [DataMember]
    public string? Source { get; set; }


    /// <summary>
    /// Source, defaulting to the name when no source is provided.
    /// </summary>
    public string SourceDefaulted
    {
      get
      {
        // An empty Source counts as absent. Name is assumed to be set, which the checking
        // constructor guarantees, and for example Source null with Name "in_id" yields "in_id".
        if ( string.IsNullOrEmpty( Source ) )
        {
          return Name!;
        }

        return Source;
      }
    }


    [DataMember]
    public string? DotnetDataType
    {
      get
      {
        return dotnetDataType;
      }

      [MemberNotNull( "dotnetDataType" )]
      set
      {
        // Deserialization or direct assignment also goes through this check. Since there are no
        // per-call options here, the static property-level owner and options are used.
        if ( string.IsNullOrEmpty( value ) )
        {
          throw new DraritixSystemException(
            owner,
            ExecutionOptionsDotnetDataType,
            "itgentpr010",
            "The .NET data type is missing for table function parameter '" + Name + "'." );
        }

        dotnetDataType = value;
      }
    }


    [DataMember]
    public string? DatabaseDataType
    {
      get
      {
        return databaseDataType;
      }
      set
      {
        databaseDataType = value;
      }
    }


    [DataMember]
    public bool IsPresenceRequired
    {
      get
      {
        return isPresenceRequired;
      }
      set
      {
        isPresenceRequired = value;
      }
    }


    [DataMember]
    public object? DefaultValue
    {
      get
      {
        return defaultValue;
      }
      set
      {
        defaultValue = value;
      }
    }


    [DataMember]
    public string? Documentation
    {
      get
      {
        return documentation;
      }
      set
      {
        documentation = value;
      }
    }


    [DataMember]
    public DataFormat? DataFormat
    {
      get
      {
        return dataFormat;
      }
      set
      {
        dataFormat = value;
      }
    }


    [DataMember]
    public bool IsArray
    {
      get
      {
        return isArray;
      }
      set
      {
        isArray = value;
      }
    }


    /// <summary>
    /// Answers a textual encoding for this instance.
    /// </summary>
    public override string ToString( )
    {
      var result =
        new StringBuilder( 128 );

      result.Append( Name );

      result.Append( " (.NET " );

      result.Append( DotnetDataType );

      result.Append( ", DB " );

      result.Append( DatabaseDataType );

      if ( IsPresenceRequired )
      {
        result.Append( ", required" );
      }
      else
      {
        result.Append( ", optional" );
      }

      // The default value is shown only when present. It is formatted through its own ToString.
      if ( DefaultValue != null )
      {
        result.Append( ", default value '" );

        result.Append( DefaultValue );

        result.Append( "'" );
      }

      result.Append( ")" );

      return result.ToString( );
    }

    /// <summary>
    /// Static owner and options used only by the DotnetDataType setter, which has no per-call state
    /// to report errors with.
    /// </summary>
    private static readonly GlobalState owner =
      GlobalState.ForProperty( nameof( DotnetDataType ) );

    private static ExecutionOptions executionOptionsDotnetDataType;

    private static ExecutionOptions ExecutionOptionsDotnetDataType
    {
      get
      {
        // The options are created once on first use and cached in the referenced field.
        return
            ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(
              owner,
              ref executionOptionsDotnetDataType,
              "executionOptionsDotnetDataType" );
      }
    }

    private string? dotnetDataType;
    private string? databaseDataType;
    private bool isPresenceRequired;
    private object? defaultValue;
    private string? documentation;
    private DataFormat? dataFormat;
    private bool isArray;
  }
}
