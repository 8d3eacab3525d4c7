namespace Draritix.Data;

/// <summary>
/// A database definition with the settings file it comes from, and whether it prevails when several files
/// define a database of the same full name.
/// </summary>
public class DefinedDatabaseLocation
{
    /// <summary>
    /// Constructs the location of a database definition.
    /// </summary>
    /// <param name="database">The database.</param>
    /// <param name="group">The group of the database in the file.</param>
    /// <param name="fileNamePath">The settings file.</param>
    /// <param name="priority">Precedence of the file; the highest wins.</param>
    /// <param name="isDiscovery">Whether the file holds the databases found by discovery.</param>
    public DefinedDatabaseLocation(SerializableDatabase database, SerializableDatabaseGroup group, string fileNamePath, int priority, bool isDiscovery)
    {
        Database = database;
        Group = group;
        FileNamePath = fileNamePath;
        Priority = priority;
        IsDiscovery = isDiscovery;
    }

    /// <summary>
    /// The database.
    /// </summary>
    public SerializableDatabase Database { get; }

    /// <summary>
    /// The group of the database in the file.
    /// </summary>
    public SerializableDatabaseGroup Group { get; }

    /// <summary>
    /// The settings file.
    /// </summary>
    public string FileNamePath { get; }

    /// <summary>
    /// Precedence of the file; the highest wins.
    /// </summary>
    public int Priority { get; }

    /// <summary>
    /// Whether the file holds the databases found by discovery.
    /// </summary>
    public bool IsDiscovery { get; }

    /// <summary>
    /// Full name of the database: "group\database", or the name alone without a group name.
    /// </summary>
    public string FullName => string.IsNullOrEmpty(Group?.Name) ? Database.Name : Group.Name + "\\" + Database.Name;

    /// <summary>
    /// Whether this definition prevails over the others of the same full name.
    /// </summary>
    public bool WinsMerge { get; set; }

    /// <summary>
    /// The file whose definition prevails over this one; null when this one prevails.
    /// </summary>
    public string ShadowedBy { get; set; }
}
