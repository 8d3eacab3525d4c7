using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// A database of the settings files: a named set of data containers that are opened together, with how
/// the user is authenticated on it. Its full name is the name of its group and its own name, separated by
/// a backslash.
/// </summary>
[JsonDocumentation(
    "A database: a named set of data containers that are opened together, with how the user is authenticated on it.",
    AvailableSince = "17.32",
    Title = "Serializable Database")]
[Serializable]
public class SerializableDatabase : INotifyPropertyChanged
{
    private static readonly GlobalState ownerForConstructor = GlobalState.ForAuto("SerializableDatabase", "ownerForConstructor");

    private static ExecutionOptions executionOptionsForConstructorCached;

    private static ExecutionOptions executionOptionsForConstructor => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(ownerForConstructor, ref executionOptionsForConstructorCached, nameof(executionOptionsForConstructor));

    private string? name;

    /// <summary>
    /// Constructs an empty database, to be filled by deserialization.
    /// </summary>
    public SerializableDatabase()
    {
        DataContainers = new List<DataContainer>();
    }

    /// <summary>
    /// Constructs a database.
    /// </summary>
    public SerializableDatabase(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Guid id,
        string? name,
        string? description,
        string? label,
        int sortingOrder,
        AuthenticationMode authenticationMode,
        AuthenticationMode remoteAuthenticationMode,
        bool? starred,
        bool manual,
        IEnumerable<DataContainer>? dataContainers,
        string? comment = null,
        string? encryptedDataCacheConnectionString = null,
        string? dataCacheConnectionString = null,
        string? dataDictionaryConnectionString = null,
        string? iconResourceName16 = null,
        bool allowSqlTrace = false,
        string? category = null,
        string? alias = null,
        string? sourceFileNamePath = null)
        : this()
    {
        Id = id;
        IdExplicit = id != Guid.Empty;
        Name = name;
        Description = description;
        Label = label;
        SortingOrder = sortingOrder;
        AuthenticationMode = authenticationMode;
        RemoteAuthenticationMode = remoteAuthenticationMode;
        Starred = starred ?? false;
        Manual = manual;
        Comment = comment;
        EncryptedDataCacheConnectionString = encryptedDataCacheConnectionString;
        DataCacheConnectionString = dataCacheConnectionString;
        DataDictionaryConnectionString = dataDictionaryConnectionString;
        IconResourceName16 = iconResourceName16;
        AllowSqlTrace = allowSqlTrace;
        Category = category;
        Alias = alias;
        SourceFileNamePath = sourceFileNamePath;

        if (dataContainers != null)
        {
            DataContainers.AddRange(dataContainers);
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Constructed database '{FullName}' with {DataContainers.Count:N0} data container(s).", "itgensdb001", LoggingLevel.Debug);
    }

    /// <inheritdoc/>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Identifier of the database.
    /// </summary>
    [XmlAttribute("id")]
    [JsonPropertyName("id")]
    public Guid Id { get; set; }

    /// <summary>
    /// Whether the identifier was given in the settings rather than made up when reading them.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public bool IdExplicit { get; set; }

    /// <summary>
    /// Name of the database within its group.
    /// </summary>
    [XmlAttribute("name")]
    [JsonPropertyName("name")]
    public string? Name
    {
        get => name;
        set
        {
            if (name != value)
            {
                name = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FullName)));
            }
        }
    }

    /// <summary>
    /// Group holding the database; null when not in a group.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public SerializableDatabaseGroup? Parent { get; set; }

    /// <summary>
    /// Name of the group and the name of the database, separated by a backslash; only the name when not in
    /// a group.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public string? FullName => Parent == null || string.IsNullOrEmpty(Parent.Name) ? Name : Parent.Name + "\\" + Name;

    /// <summary>
    /// Description of the database.
    /// </summary>
    [XmlAttribute("description")]
    [JsonPropertyName("description")]
    public string? Description { get; set; }

    /// <summary>
    /// Label shown instead of the name; null to show the name.
    /// </summary>
    [XmlAttribute("label")]
    [JsonPropertyName("label")]
    public string? Label { get; set; }

    /// <summary>
    /// Comment on the database.
    /// </summary>
    [XmlAttribute("comment")]
    [JsonPropertyName("comment")]
    public string? Comment { get; set; }

    /// <summary>
    /// Short description of the database, as shown in lists.
    /// </summary>
    [XmlAttribute("shortDescription")]
    [JsonPropertyName("shortDescription")]
    public string? ShortDescription { get; set; }

    /// <summary>
    /// Whether the statements are exchanged with the data containers without handling by the SQL engine.
    /// </summary>
    [XmlAttribute("forceNative")]
    [JsonPropertyName("forceNative")]
    public bool ForceNative { get; set; }

    /// <summary>
    /// Who defined the database, such as the log on code of the user with domain.
    /// </summary>
    [XmlAttribute("createdBy")]
    [JsonPropertyName("createdBy")]
    public string? CreatedBy { get; set; }

    /// <summary>
    /// On what machine the database was defined.
    /// </summary>
    [XmlAttribute("createdOn")]
    [JsonPropertyName("createdOn")]
    public string? CreatedOn { get; set; }

    /// <summary>
    /// When the database was defined (UTC).
    /// </summary>
    [XmlIgnore]
    [JsonPropertyName("creationDate")]
    public DateTime? CreationDateUtc { get; set; }

    /// <summary>
    /// When this definition of the database was registered in this process (UTC), such as when its settings file was read.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public DateTime RegistrationMomentUtc { get; } = DateTime.UtcNow;

    /// <summary>
    /// Whether the database and each of its data containers are valid.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public bool IsValidIncludingChildren => DataContainers.All(c => c == null || c.IsValid);

    /// <summary>
    /// Category of the database in lists.
    /// </summary>
    [XmlAttribute("category")]
    [JsonPropertyName("category")]
    public string? Category { get; set; }

    /// <summary>
    /// Alias of the database.
    /// </summary>
    [XmlAttribute("alias")]
    [JsonPropertyName("alias")]
    public string? Alias { get; set; }

    /// <summary>
    /// Order of the database within its group.
    /// </summary>
    [XmlAttribute("order")]
    [JsonPropertyName("order")]
    public int SortingOrder { get; set; }

    /// <summary>
    /// How the user is authenticated on the database.
    /// </summary>
    [XmlAttribute("authentication")]
    [JsonPropertyName("authentication")]
    public AuthenticationMode AuthenticationMode { get; set; }

    /// <summary>
    /// How the user is authenticated when the database is used remotely.
    /// </summary>
    [XmlAttribute("remoteAuthentication")]
    [JsonPropertyName("remoteAuthentication")]
    public AuthenticationMode RemoteAuthenticationMode { get; set; }

    /// <summary>
    /// Whether the user marked the database as a favourite.
    /// </summary>
    [XmlAttribute("starred")]
    [JsonPropertyName("starred")]
    public bool Starred { get; set; }

    /// <summary>
    /// Whether the database was defined by hand rather than discovered.
    /// </summary>
    [XmlAttribute("manual")]
    [JsonPropertyName("manual")]
    public bool Manual { get; set; }

    /// <summary>
    /// Whether SQL traces may be made on the database.
    /// </summary>
    [XmlAttribute("allowSqlTrace")]
    [JsonPropertyName("allowSqlTrace")]
    public bool AllowSqlTrace { get; set; }

    /// <summary>
    /// Resource name of the 16x16 icon of the database.
    /// </summary>
    [XmlAttribute("icon16")]
    [JsonPropertyName("icon16")]
    public string? IconResourceName16 { get; set; }

    /// <summary>
    /// Connection string of the data cache of the database; null when the default is used.
    /// </summary>
    [XmlAttribute("dataCacheConnectionString")]
    [JsonPropertyName("dataCacheConnectionString")]
    public string? DataCacheConnectionString { get; set; }

    /// <summary>
    /// Encrypted connection string of the data cache of the database.
    /// </summary>
    [XmlAttribute("encryptedDataCacheConnectionString")]
    [JsonPropertyName("encryptedDataCacheConnectionString")]
    public string? EncryptedDataCacheConnectionString { get; set; }

    /// <summary>
    /// Connection string of the data dictionary of the database; null when the default is used.
    /// </summary>
    [XmlAttribute("dataDictionaryConnectionString")]
    [JsonPropertyName("dataDictionaryConnectionString")]
    public string? DataDictionaryConnectionString { get; set; }

    /// <summary>
    /// The data containers of the database.
    /// </summary>
    [XmlElement(ElementName = "database", Type = typeof(SerializableDataContainer))]
    [XmlElement(ElementName = "credentials", Type = typeof(SerializableCredentialsDataContainer))]
    [XmlElement(ElementName = "webservice", Type = typeof(SerializableWebServiceDataContainer))]
    [JsonPropertyName("dataContainers")]
    [JsonObjectCreationHandling(JsonObjectCreationHandling.Populate)]
    public List<DataContainer> DataContainers { get; set; }

    /// <summary>
    /// Settings file the database was read from; null when not read from a file.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public string? SourceFileNamePath { get; set; }

    /// <summary>
    /// When the settings file the database was read from was last changed (UTC).
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public DateTime? SourceFileLastModifiedUtc { get; set; }

    /// <summary>
    /// Why the database can not be used, one reason per invalid data container; empty when it can be used.
    /// </summary>
    public IEnumerable<string> GetInvalidReasons(GlobalState owner, ExecutionOptions executionOptions)
    {
        return DataContainers.Where(c => c != null && !c.IsValid).Select(c => c.InvalidReason ?? c.ToString()!);
    }

    /// <summary>
    /// Whether the licence allows the use of all data containers of the database.
    /// </summary>
    public bool IsUseLicensed(GlobalState owner, ExecutionOptions executionOptions)
    {
        return DataContainers.All(c => c == null || c.IsUseLicensed(owner, executionOptions));
    }

    /// <summary>
    /// The database in JSON, as in a settings file.
    /// </summary>
    public string ToJson(GlobalState owner, ExecutionOptions executionOptions)
    {
        return System.Text.Json.JsonSerializer.Serialize(this, ExtensionMethods.GetJsonSerializerOptions(owner, executionOptions));
    }

    /// <summary>
    /// Makes a deep copy of the database; the copy has no group.
    /// </summary>
    public SerializableDatabase Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        var result = (SerializableDatabase)MemberwiseClone();

        result.PropertyChanged = null;
        result.Parent = null;
        result.DataContainers = DataContainers.Select(c => c?.Clone(owner, executionOptions)).ToList()!;

        return result;
    }

    /// <summary>
    /// Fingerprint of the settings of the database; equal settings give equal fingerprints.
    /// </summary>
    public string GetFingerprint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return StringifyFormat.GetFingerprint(owner, executionOptions,
            nameof(SerializableDatabase),
            Id,
            Name,
            Description,
            Label,
            Comment,
            ShortDescription,
            Category,
            Alias,
            SortingOrder,
            AuthenticationMode,
            RemoteAuthenticationMode,
            Manual,
            ForceNative,
            AllowSqlTrace,
            DataCacheConnectionString,
            EncryptedDataCacheConnectionString,
            DataDictionaryConnectionString,
            StringifyFormat.GetFingerprint(owner, executionOptions, DataContainers.Select(c => c?.GetFingerprint(owner, executionOptions)).ToArray()));
    }

    /// <summary>
    /// Label of the database in a tree of groups: its label, else its name.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public string? TreeLabel => string.IsNullOrEmpty(Label) ? Name : Label;

    /// <summary>
    /// Full name of the database followed by its short description, when it has one.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public string? GroupDatabaseNameAndShortDescription => string.IsNullOrEmpty(ShortDescription) ? FullName : FullName + " - " + ShortDescription;

    /// <summary>
    /// Fail-over databases of the format of earlier versions; read from a file and no longer used.
    /// </summary>
    [XmlIgnore]
    [JsonPropertyName("failOvers")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public List<object>? FailOvers { get; set; }

    /// <summary>
    /// Update providers of the format of earlier versions; read from a file and no longer used.
    /// </summary>
    [XmlIgnore]
    [JsonPropertyName("providers")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public List<object>? Providers { get; set; }

    /// <summary>
    /// The provider that opens this database inside its own open (a backing database), so that the connection is
    /// released through it; not saved.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public IDataProvider? MasterProvider { get; set; }

    /// <summary>
    /// Tool tip of the database: its full name and description, and a line per data container with
    /// its alias and provider.
    /// </summary>
    public string GetToolTip(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        var lines = new List<string?> { FullName, string.IsNullOrEmpty(Description) ? ShortDescription : Description };

        lines.AddRange(DataContainers.Where(c => c != null).Select(c => c.GetLabel()));

        return string.Join(Environment.NewLine, lines.Where(line => !string.IsNullOrEmpty(line)));
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        return FullName ?? Id.ToString();
    }
}
