using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Drive.Repository.UniversalSql;

/// <summary>
/// Describes a source of a UniversalSQL database available for use as a repository.
/// </summary>
/// <remarks>
/// Create via one of the factory methods: <see cref="Driver"/> (driver connection),
/// <see cref="Local"/> (local connection), <see cref="Defined"/> (reference to
/// a source defined in a settings file) or <see cref="CredentialsServer"/> (cloud
/// segment with explicit security and server properties).
/// </remarks>
public sealed class UniversalSqlSource
{
    /// <summary>
    /// Logical name of this source.
    /// </summary>
    /// <remarks>
    /// For cloud sources (<see cref="CredentialsServer"/>) this is the segment
    /// name. For driver sources this is the provider name.
    /// </remarks>
    public string Name { get; }

    /// <summary>
    /// Null means "not set"; an explicitly assigned value, even an empty string, is returned as is.
    /// </summary>
    private string _displayName;

    /// <summary>
    /// Display name. Defaults to <see cref="Name" /> when not set.
    /// </summary>
    public string DisplayName
    {
        // Falls back on each read, so a display name set back to null follows Name again.
        get => _displayName ?? Name;
        set => _displayName = value;
    }

    /// <summary>
    /// Matching is case-insensitive only for this default set; a set assigned through the property
    /// keeps its own comparer.
    /// </summary>
    private IReadOnlySet<string> _excludedTopFolders = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    ///   Optional collection of folder names to be excluded in the root. Default is empty.
    /// </summary>
    public IReadOnlySet<string> ExcludedTopFolders
    {
        get => _excludedTopFolders;
        // No null check, so assigning null makes the getter return null rather than an empty set.
        set => _excludedTopFolders = value;
    }

    /// <summary>
    /// Name of the data provider.
    /// </summary>
    public string ProviderName { get; }

    /// <summary>
    /// Connection string. Ignored when <see cref="SegmentOrNull"/> is set (credentials sources).
    /// </summary>
    public string ConnectionString { get; }

    /// <summary>
    /// Path to the settings file. Only set for defined sources.
    /// </summary>
    public string SettingsFile { get; private init; }

    /// <summary>
    /// Database identifier selected inside the settings file. Only set for defined sources.
    /// </summary>
    public string DatabaseId { get; private init; }

    /// <summary>
    /// Cloud segment name. When not <c>null</c>, the connection is routed via the cloud
    /// endpoint and the settings below are used to authenticate and scope.
    /// </summary>
    public string SegmentOrNull { get; }

    /// <summary>
    /// Cloud server URL. Only used when <see cref="SegmentOrNull"/> is set.
    /// </summary>
    public string Server { get; }

    /// <summary>
    /// Cloud aliases. Only used when <see cref="SegmentOrNull"/> is set.
    /// </summary>
    public string Aliases { get; }

    /// <summary>
    /// Cloud user logon code. Only used when <see cref="SegmentOrNull"/> is set.
    /// </summary>
    public string User { get; }

    /// <summary>
    /// Cloud user password. Only used when <see cref="SegmentOrNull"/> is set.
    /// </summary>
    public string Password { get; }

    /// <summary>
    /// Optional provider of a bearer token for cloud authentication.
    /// </summary>
    public Func<string> BearerTokenProvider { get; set; }

    /// <summary>
    /// Private so that only the factory methods below decide which combination of fields is filled
    /// in.
    /// </summary>
    private UniversalSqlSource(string name, string providerName, string connectionString, string segment, string server, string aliases, string user, string password)
    {
        Name             = name;
        ProviderName     = providerName;
        ConnectionString = connectionString;
        SegmentOrNull    = segment;
        Server           = server;
        Aliases          = aliases;
        User             = user;
        Password         = password;
    }

    /// <summary>
    /// Creates a source that executes directly via a registered driver.
    /// </summary>
    /// <param name="providerName">Provider name.</param>
    /// <param name="connectionString">Connection string for the driver.</param>
    /// <param name="user">Optional user logon code.</param>
    /// <param name="password">Optional password.</param>
    /// <returns>Driver source.</returns>
    public static UniversalSqlSource Driver(string providerName, string connectionString, string user, string password) =>
        new(providerName, providerName, connectionString, null, null, null, user, password);

    /// <summary>
    /// Creates a local source.
    /// </summary>
    /// <param name="name">Logical name of the source.</param>
    /// <param name="providerName">Provider name.</param>
    /// <param name="connectionString">Connection string for the local engine.</param>
    /// <returns>Local source.</returns>
    public static UniversalSqlSource Local(string name, string providerName, string connectionString) =>
        new(name, providerName, connectionString, null, null, null, null, null);

    /// <summary>
    /// Creates a source referring to a definition in a settings file.
    /// </summary>
    /// <param name="name">Logical name of the source.</param>
    /// <param name="settingsFile">Path to the settings file.</param>
    /// <param name="databaseId">Database identifier selected inside the settings file.</param>
    /// <returns>Defined source.</returns>
    public static UniversalSqlSource Defined(string name, string settingsFile, string databaseId) =>
        new(name, null, null, null, null, null, null, null) { SettingsFile = settingsFile, DatabaseId = databaseId };

    /// <summary>
    /// Creates a cloud source using explicit security and server properties.
    /// </summary>
    /// <param name="segment">Cloud segment name.</param>
    /// <param name="server">Cloud server URL.</param>
    /// <param name="aliases">Cloud aliases.</param>
    /// <param name="user">Cloud user logon code.</param>
    /// <param name="password">Cloud user password.</param>
    /// <returns>Cloud source.</returns>
    public static UniversalSqlSource CredentialsServer(string segment, string server, string aliases, string user, string password) =>
        new(segment, null, null, segment, server, aliases, user, password);

    /// <summary>
    /// Chooses the container from SegmentOrNull alone; each call builds a new container.
    /// </summary>
    internal DataContainer CreateDataContainer(GlobalState global, ExecutionOptions options, string impersonationString)
    {
        // Any non-null segment, including an empty string, selects the credentials container;
        // ProviderName and ConnectionString are then not used.
        if (SegmentOrNull is null)
        {
            // Null provider name and connection string are passed as empty strings, which is what
            // a defined source yields because it sets neither; its SettingsFile and DatabaseId are
            // not passed here.
            return new SerializableDataContainer
                (
                 global,
                 options,
                 0,
                 ProviderName ?? string.Empty,
                 ConnectionString ?? string.Empty,
                 true,
                 true,
                 impersonationString,
                 null,
                 Editability.Auto,
                 Editability.Auto,
                 null,
                 null,
                 null,
                 null
                );
        }

        // Segment, server and aliases are passed as stored, without null checks, so a cloud source
        // created with null server or aliases hands those nulls on.
        var credentialsContainer = new SerializableCredentialsDataContainer
            (
             global,
             options,
             0,
             SegmentOrNull,
             Server,
             Aliases
            );

        // User and password are applied after construction as the container's defaults; they may
        // be null, as nothing here checks them.
        credentialsContainer.DefaultUserLogonCode = User;
        credentialsContainer.DefaultPassword      = Password;

        // Read once into a local so the null check and the captured delegate see the same value.
        var tokenProvider = BearerTokenProvider;

        if (tokenProvider is not null)
        {
            // The lambda captures the local copy, so later changes to BearerTokenProvider on this
            // source do not affect a container already created; both arguments supplied by the
            // container are ignored.
            credentialsContainer.BearerTokenProvider =
                (_, _) => tokenProvider();
        }

        return credentialsContainer;
    }
}
