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
}
