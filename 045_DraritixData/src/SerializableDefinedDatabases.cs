using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The contents of a settings file: the databases that can be opened, in groups. Settings files are JSON
/// files named 'settings*.json' in the databases folder; the databases found on this system by discovery
/// are kept in a settings file of their own, which is never edited by hand.
/// </summary>
[JsonDocumentation(
    "The databases defined in a settings file, in groups.",
    AvailableSince = "17.32",
    Title = "Serializable Defined Databases")]
[XmlRoot("databases")]
[Serializable]
public class SerializableDefinedDatabases
{
    /// <summary>
    /// Start of the file name of every settings file.
    /// </summary>
    public const string SettingsFileNamePrefix = "settings";

    /// <summary>
    /// Start of the file name of the settings files written by discovery.
    /// </summary>
    public const string DiscoverySettingsFileNamePrefix = "settings-discovery";

    /// <summary>
    /// Extension of settings files in JSON.
    /// </summary>
    public const string JsonFileExtension = ".json";

    /// <summary>
    /// Version of the format of the settings files that this version writes.
    /// </summary>
    public const string CurrentVersionString = "5";

    /// <summary>
    /// Constructs an empty set of databases.
    /// </summary>
    public SerializableDefinedDatabases()
    {
        DatabaseGroups = new List<SerializableDatabaseGroup>();
    }

    /// <summary>
    /// The groups of databases.
    /// </summary>
    [XmlElement("group")]
    [JsonPropertyName("groups")]
    [JsonObjectCreationHandling(JsonObjectCreationHandling.Populate)]
    public List<SerializableDatabaseGroup> DatabaseGroups { get; set; }

    /// <summary>
    /// Version of the format of the settings file.
    /// </summary>
    [XmlAttribute("version")]
    [JsonPropertyName("version")]
    public string? VersionString { get; set; }

    /// <summary>
    /// Full name of the database that is opened by default; null when none.
    /// </summary>
    [XmlAttribute("default")]
    [JsonPropertyName("default")]
    public string? Default { get; set; }

    /// <summary>
    /// Provenance of a settings file that was migrated from a settings file in XML format; null otherwise.
    /// </summary>
    [XmlIgnore]
    [JsonPropertyName("migration")]
    public SettingsFileMigration? Migration { get; set; }

    /// <summary>
    /// Under which application and discovery version discovery last ran into this settings file; null when the file
    /// was not written by discovery.
    /// </summary>
    [XmlIgnore]
    [JsonPropertyName("discovery")]
    public SettingsFileDiscovery? Discovery { get; set; }

    /// <summary>
    /// Who last wrote the settings file.
    /// </summary>
    [XmlIgnore]
    [JsonPropertyName("lastWrittenBy")]
    public string? LastWrittenBy { get; set; }

    /// <summary>
    /// On what machine the settings file was last written.
    /// </summary>
    [XmlIgnore]
    [JsonPropertyName("lastWrittenOn")]
    public string? LastWrittenOn { get; set; }

    /// <summary>
    /// Application version that last wrote the settings file.
    /// </summary>
    [XmlIgnore]
    [JsonPropertyName("lastWrittenUsing")]
    public string? LastWrittenUsing { get; set; }

    /// <summary>
    /// When the settings file was last written (UTC).
    /// </summary>
    [XmlIgnore]
    [JsonPropertyName("lastWriteDate")]
    public DateTime? LastWriteDateUtc { get; set; }

    /// <summary>
    /// Settings file the databases were read from; null when not read from a file.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public string? SourceFileNamePath { get; set; }

    /// <summary>
    /// Number of databases in all groups.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public int NumberOfDefinedDatabases => DatabaseGroups.Sum(g => g.Databases.Count);

    /// <summary>
    /// Full path of the settings file that discovery writes, in the databases folder.
    /// </summary>
    public static string GetDiscoverySettingsFileNamePath(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(Draritix.Basics.Helpers.Environment.GetDatabasesFolder(owner, executionOptions), DiscoverySettingsFileNamePrefix + JsonFileExtension);
    }

    /// <summary>
    /// The settings files in JSON of the databases folder; the settings files written by discovery come first, so
    /// that the databases of the other files replace theirs, and the user settings file of the current user comes last,
    /// so that its databases always win.
    /// </summary>
    public static SettingsFilesConfiguration SearchSettingsFiles(GlobalState owner, ExecutionOptions executionOptions)
    {
        string folder = Draritix.Basics.Helpers.Environment.GetDatabasesFolder(owner, executionOptions);
        string userFileName = SettingsFileService.GetUserSettingsFileName(DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions));

        var result = new SettingsFilesConfiguration();

        result.AddFolderSettingsFiles(
            owner,
            executionOptions,
            folder,
            SearchSettingsFilesInFolder(owner, executionOptions, folder, null)
                .Where(IsJsonFile)
                .Select(f => new SettingsFile(f, IsDiscoveryFile(f) ? 0 : string.Equals(Path.GetFileName(f), userFileName, StringComparison.OrdinalIgnoreCase) ? 2 : 1, IsDiscoveryFile(f))));

        return result;
    }

    /// <summary>
    /// The settings files of a folder, in JSON and in the XML format of earlier versions, sorted by name. The XML files
    /// are searched for in their own folder when one is given. A folder that does not exist has none.
    /// </summary>
    public static string[] SearchSettingsFilesInFolder(GlobalState owner, ExecutionOptions executionOptions, string folder, string? xmlFolder)
    {
        IEnumerable<string> Search(string? path, string extension)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path)
                ? Directory.EnumerateFiles(path, SettingsFileNamePrefix + "*" + extension, SearchOption.TopDirectoryOnly)
                    .Where(f => string.Equals(Path.GetExtension(f), extension, StringComparison.OrdinalIgnoreCase))
                : Enumerable.Empty<string>();
        }

        return Search(folder, JsonFileExtension)
            .Concat(Search(string.IsNullOrEmpty(xmlFolder) ? folder : xmlFolder, ".xml"))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(f => Path.GetFileName(f), StringComparer.OrdinalIgnoreCase)
            .ToArray();
    }

    /// <summary>
    /// Orders the groups and the databases within each group by their order, then by name.
    /// </summary>
    public void Sort(GlobalState owner, ExecutionOptions executionOptions)
    {
        DatabaseGroups = DatabaseGroups.OrderBy(g => g.SortingOrder).ThenBy(g => g.Name, StringComparer.OrdinalIgnoreCase).ToList();

        foreach (SerializableDatabaseGroup group in DatabaseGroups)
        {
            var ordered = group.Databases.OrderBy(d => d.SortingOrder).ThenBy(d => d.Name, StringComparer.OrdinalIgnoreCase).ToList();

            group.Databases.Clear();

            foreach (SerializableDatabase database in ordered)
            {
                group.Databases.Add(database);
            }
        }
    }

    /// <summary>
    /// Stamps the version of the format, who writes the file with what application version, and who defined the
    /// databases that carry no creator yet.
    /// </summary>
    public void UpdateVersionAudit(GlobalState owner, ExecutionOptions executionOptions)
    {
        VersionString = CurrentVersionString;
        LastWrittenBy = DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);
        LastWrittenOn = DeviceInfoUtility.GetMachineNameFullWhenAccessible(owner, executionOptions);
        LastWrittenUsing = AssemblyInfo.GetTopLevelFileVersion(owner, executionOptions);
        LastWriteDateUtc = DateTime.UtcNow;

        foreach (SerializableDatabase database in DatabaseGroups.SelectMany(g => g.Databases).Where(d => d.CreationDateUtc == null))
        {
            database.CreatedBy = LastWrittenBy;
            database.CreatedOn = LastWrittenOn;
            database.CreationDateUtc = LastWriteDateUtc;
        }
    }

    /// <summary>
    /// Writes the databases as a settings file in JSON, replacing the file as a whole. A comment is written on top when
    /// given.
    /// </summary>
    public void Save(GlobalState owner, ExecutionOptions executionOptions, string fileNamePath, string? additionalComment = null)
    {
        string json = System.Text.Json.JsonSerializer.Serialize(this, ExtensionMethods.GetJsonSerializerOptions(owner, executionOptions));

        string contents = string.IsNullOrEmpty(additionalComment)
            ? json
            : string.Concat(additionalComment.Split('\n').Select(l => "//" + l.TrimEnd('\r') + System.Environment.NewLine)) + json;

        FileBasicUtility.WriteAllTextToFileAtomic(owner, executionOptions, fileNamePath, contents);

        SourceFileNamePath = fileNamePath;
    }

    /// <summary>
    /// Records that discovery ran now into these databases, with the running application version and the version of
    /// the discovery.
    /// </summary>
    public void MarkDiscovered(GlobalState owner, ExecutionOptions executionOptions, int discoveryVersion)
    {
        Discovery = new SettingsFileDiscovery
        {
            ApplicationVersion = Application.GetApplicationVersionShort(owner, executionOptions),
            DiscoveryVersion = discoveryVersion,
            DiscoveredOnUtc = DateTime.UtcNow
        };
    }

    /// <summary>
    /// The discovery record of a settings file written by discovery; null when the file does not exist or holds no
    /// record.
    /// </summary>
    public static SettingsFileDiscovery? ReadDiscoveryRecord(GlobalState owner, ExecutionOptions executionOptions, string fileNamePath)
    {
        if (string.IsNullOrEmpty(fileNamePath) || !File.Exists(fileNamePath))
        {
            return null;
        }

        return FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, fileNamePath)
            .FromJson<SerializableDefinedDatabases>(owner, executionOptions)?.Discovery;
    }

    /// <summary>
    /// What a discovery record is to the running application: unrecorded without a record, protocol older when
    /// the record has a lower discovery version, application unparsable when the recorded and running application
    /// versions differ and one of them is no version number, application newer when the running application is a
    /// later version, current otherwise.
    /// </summary>
    public static DiscoveryRecordVerdict GetDiscoveryRecordVerdict(SettingsFileDiscovery? record, string applicationVersion, int discoveryVersion)
    {
        if (record == null)
        {
            return DiscoveryRecordVerdict.Unrecorded;
        }

        if (record.DiscoveryVersion < discoveryVersion)
        {
            return DiscoveryRecordVerdict.ProtocolOlder;
        }

        if (string.Equals(record.ApplicationVersion, applicationVersion, StringComparison.OrdinalIgnoreCase))
        {
            return DiscoveryRecordVerdict.Current;
        }

        if (!Version.TryParse(record.ApplicationVersion, out Version? recorded) || !Version.TryParse(applicationVersion, out Version? running))
        {
            return DiscoveryRecordVerdict.ApplicationUnparsable;
        }

        return running > recorded ? DiscoveryRecordVerdict.ApplicationNewer : DiscoveryRecordVerdict.Current;
    }

    /// <summary>
    /// Whether the file is a settings file in JSON.
    /// </summary>
    public static bool IsJsonFile(string fileNamePath)
    {
        return !string.IsNullOrEmpty(fileNamePath)
            && string.Equals(Path.GetExtension(fileNamePath), JsonFileExtension, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Whether the file (name or path) is a settings file written by discovery, of this or an earlier version.
    /// </summary>
    public static bool IsDiscoveryFile(string fileName)
    {
        return !string.IsNullOrEmpty(fileName)
            && Path.GetFileName(fileName).StartsWith(DiscoverySettingsFileNamePrefix, StringComparison.OrdinalIgnoreCase)
            && IsJsonFile(fileName);
    }

    /// <summary>
    /// The full names of the defined databases whose use is licensed and whose settings are valid, in the order of
    /// their groups.
    /// </summary>
    public IEnumerable<string> GetAllLicensedAndValidDatabaseFullNames(GlobalState owner, ExecutionOptions executionOptions)
    {
        return DatabaseGroups
            .SelectMany(g => g.Databases)
            .Where(d => d.IsUseLicensed(owner, executionOptions) && d.IsValidIncludingChildren)
            .Select(d => d.FullName!);
    }
}
