using System.Text.Json.Serialization;

namespace Draritix.Drive.Configuration;

/// <summary>
///     A database as known to the Draritix Credentials Server.
/// </summary>
public sealed class CredentialsDatabase
{
    /// <summary>
    ///     The unique identifier of the database in the configuration of the server.
    /// </summary>
    public Guid? Uid
    {
        get;
        set;
    }

    /// <summary>
    ///     The numeric identifier of the database in the configuration of the server.
    /// </summary>
    public long? Id
    {
        get;
        set;
    }

    /// <summary>
    ///     The company that owns the database.
    /// </summary>
    public string? PartyName
    {
        get;
        set;
    }

    /// <summary>
    ///     The name through which the database is known.
    /// </summary>
    public string? Name
    {
        get;
        set;
    }

    /// <summary>
    ///     The function of the database.
    /// </summary>
    public string? Description
    {
        get;
        set;
    }

    /// <summary>
    ///     The segment of the database in the address of the server.
    /// </summary>
    public string? Segment
    {
        get;
        set;
    }

    /// <summary>
    ///     The settings file in which the database is defined, for a database read from there.
    /// </summary>
    [JsonIgnore]
    public string? SettingsFile
    {
        get;
        set;
    }

    /// <summary>
    ///     The identifier of the database.
    /// </summary>
    [JsonIgnore]
    public string? DatabaseId
    {
        get;
        set;
    }

    /// <summary>
    ///     The data sources of the database in the configuration of the server.
    /// </summary>
    [JsonIgnore]
    public List<CredentialsDataContainer> Connections
    {
        get;
        set;
    } = new();

    /// <summary>
    ///     Whether the database is defined in a settings file.
    /// </summary>
    [JsonIgnore]
    public bool IsDefinedLocally => SettingsFile is not null;

    /// <summary>
    ///     Whether one of its data sources has the provider Dummy.
    /// </summary>
    [JsonIgnore]
    public bool HasDummyConnection => Connections.Any(d => string.Equals(d.ProviderName, "Dummy", StringComparison.OrdinalIgnoreCase));

    /// <summary>
    ///     The name of the database with its company and, when it is defined locally, its settings file.
    /// </summary>
    public override string ToString()
    {
        // A database from the server is shown by its name with its company, falling back to its
        // segment and then to a question mark when it has no name.
        if (!IsDefinedLocally)
        {
            return string.IsNullOrEmpty(PartyName) ? Name ?? Segment ?? "?" : Name + " (" + PartyName + ")";
        }

        // A locally defined database also names its settings file without extension, such as Sales
        // (Acme · production).
        return $"{Name} ({PartyName} · {System.IO.Path.GetFileNameWithoutExtension(SettingsFile)})";
    }
}

/// <summary>
///     A set of data sources in the database of the Draritix Credentials Server.
/// </summary>
public sealed class CredentialsDataContainer
{
    /// <summary>
    ///     The provider of the data source.
    /// </summary>
    [JsonPropertyName("Provider")]
    public string? ProviderName
    {
        get;
        set;
    }

    /// <summary>
    ///     The properties of the data source, such as the <c>baseAddress</c>.
    /// </summary>
    public string? ConnectionString
    {
        get;
        set;
    }

    /// <summary>
    ///     The alias of the data source.
    /// </summary>
    public string? Alias
    {
        get;
        set;
    }

    /// <summary>
    ///     The log on code of the user on the data source.
    /// </summary>
    public string? UserLogOnCode
    {
        get;
        set;
    }

    /// <summary>
    ///     The password of the user on the data source; only returned when the caller may see it.
    /// </summary>
    public string? Password
    {
        get;
        set;
    }
}
