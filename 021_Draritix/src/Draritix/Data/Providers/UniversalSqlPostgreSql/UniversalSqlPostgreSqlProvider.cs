using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Draritix.Basics;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.UniversalSqlPostgreSql;

/// <summary>
/// Runtime access provider for Draritix UniversalSQL Server (PostgreSQL).
/// </summary>
public class UniversalSqlPostgreSqlProvider
    : Draritix.Data.Providers.PostgreSql.PostgreSqlProvider
{
    private static readonly DateTime DRIVER_CREATED_ON =
        new(2024, 12, 16);

    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON =
        new(2024, 12, 16);


    /// <summary>
    /// Do the primary keys in the catalog for this provider have values?
    /// If so, we can use them for discovery.
    /// </summary>
    protected override bool CatalogPrimaryKeysAreEnforced =>
        false;

    /// <summary>
    /// May the provider be discovered?
    /// </summary>
    public override bool Discoverable =>
        true;

    /// <summary>
    /// Icon URL for the provider at 16 x 16 pixels.
    /// </summary>
    public override string IconResourceName16 =>
        "universalsqlserver_postgresql_16.png";

    /// <summary>
    /// Icon URL for the provider at 32 x 32 pixels.
    /// </summary>
    public override string IconResourceName32 =>
        "universalsqlserver_postgresql_32.png";

    /// <summary>
    /// Name of the data provider (short, used in supervision).
    /// </summary>
    public override string Name =>
        "UniversalSqlPostgreSql";

    /// <summary>
    /// Display name of this data provider (in UI).
    /// </summary>
    public override string DisplayName =>
        "Draritix UniversalSQL Server (PostgreSQL)";

    /// <summary>
    /// Short name of the data provider, e.g. in CLI.
    /// </summary>
    public override string ShortName =>
        "usqlsrv-pg";

    /// <summary>
    /// Abbreviation of the data protocol; e.g. AS2, FTP, ODBC, OLEDB, ADO.NET.
    /// </summary>
    public override string Abbreviation =>
        "usp";

    /// <summary>
    /// Description of the data provider.
    /// </summary>
    public override string Description =>
        "{res:fenladex_universalsql_server_pg_provider_description}";

    /// <summary>
    /// Documentation of the data provider.
    /// </summary>
    public override string Documentation =>
        ProviderDocumentation;

    /// <summary>
    /// Platform technical product documentation URL.
    /// </summary>
    public override string? PlatformTechnicalDocumentationURL =>
        "https://cloud.draritix.eu/product-manuals";

    /// <summary>
    /// Platform technical support e-mail address.
    /// Can be null in case of web community support.
    /// </summary>
    public override string? PlatformTechnicalSupportEmailAddress =>
        null;

    /// <summary>
    /// Platform technical support forum or chat, or in case of e-mail more details on the support conditions.
    /// </summary>
    public override string? PlatformTechnicalSupportUrl =>
        "https://forums.draritix.eu";

    /// <summary>
    /// Platform technical support telephone number.
    /// Can be null in case of web community support.
    /// </summary>
    public override string? PlatformTechnicalSupportPhoneNumber =>
        null;

    /// <summary>
    /// Platform technical support Discord channel.
    /// Can be null in case of e-mail support.
    /// </summary>
    public override string? PlatformTechnicalSupportDiscordCommunity =>
        null;

    /// <summary>
    /// Platform data model documentation URL.
    /// </summary>
    public override string? PlatformFunctionalDocumentationURL =>
        "https://cloud.draritix.eu/data-models";

    /// <summary>
    /// Platform data model support e-mail address.
    /// Can be null in case of web communty support.
    /// </summary>
    public override string? PlatformFunctionalSupportEmailAddress =>
        null;

    /// <summary>
    /// Platform feature data model support forum or chat, or in case of e-mail more details on the support conditions.
    /// </summary>
    public override string? PlatformFunctionalSupportUrl =>
        "https://forums.draritix.eu";

    /// <summary>
    /// Platform data model support telephone number.
    /// Can be null in case of web community support.
    /// </summary>
    public override string? PlatformFunctionalSupportPhoneNumber =>
        null;

    /// <summary>
    /// Platform data model support Discord channel.
    /// Can be null in case of e-mail support.
    /// </summary>
    public override string? PlatformFunctionalSupportDiscordCommunity =>
        null;

    /// <summary>
    /// URL for purchasing add-ons for this platform.
    /// </summary>
    public override string? PlatformMarketplaceUrl =>
        null;

    /// <summary>
    /// Documentation for this data provider.
    /// </summary>
    private readonly string ProviderDocumentation =
        @"The Draritix UniversalSQL Server client on PostgreSQL uses the PostgreSQL protocol to connect to Draritix UniversalSQL Server.";


    /// <summary>
    /// Initializes a new instance of type <see cref="UniversalSqlPostgreSqlProvider"/>.
    /// </summary>
    /// <param name="owner">
    /// The program or layer requesting configuration settings.
    /// </param>
    /// <param name="executionOptions">
    /// Options for execution, e.g. during a call on the HTTP(S)-server.
    /// </param>
    /// <param name="sqlExecutionStep">
    /// The parent execution step.
    /// </param>
    public UniversalSqlPostgreSqlProvider(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep sqlExecutionStep
    )
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Discovers the default settings for the provider.
    /// </summary>
    /// <param name="owner">
    /// The program or layer requesting configuration settings.
    /// </param>
    /// <param name="executionOptions">
    /// Options for execution, e.g. during a call on the HTTP(S)-server.
    /// </param>
    /// <param name="sqlExecutionStep">
    /// The parent execution step.
    /// </param>
    public override SerializableDatabaseGroup[]? Discover(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep sqlExecutionStep
    )
    {
        // Discoverable is fixed to true in this class, so this branch only applies to a subclass
        // that overrides it. In that case the result is null, not an empty array.
        if (!Discoverable)
        {
            return
                null;
        }

        // The collection holds exactly one database, so discovery offers a single entry for this
        // provider.
        var list =
            new ObservableCollection<SerializableDatabase>();

        // A single data container is created from the provider Name. The numeric value and the
        // settings text are passed as they stand.
        List<DataContainer> netList =
            [
                new SerializableDataContainer(
                    owner,
                    executionOptions,
                    10
                    , Name
                    , "xxx=false"
                    , true, false, null, null, Editability.Auto, Editability.Auto, null, null, null, null
                )
            ];

        // DefaultConnectionId, DiscoveryDatabaseSortingOrder and the discovery group members are
        // not overridden here, so their values come from PostgreSqlProvider. The key flags are
        // false, which matches CatalogPrimaryKeysAreEnforced.
        var comparatime =
            new SerializableDatabase(
                owner,
                executionOptions,
                DefaultConnectionId,
                Helpers.Translations.GetTranslation(owner, executionOptions, DisplayName),
                Description,
                label: null,
                sortingOrder: DiscoveryDatabaseSortingOrder,
                authenticationMode: AuthenticationMode.Default,
                remoteAuthenticationMode: AuthenticationMode.Default,
                starred: false,
                manual: false,
                dataContainers: netList,
                iconResourceName16: IconResourceName16,
                sourceFileNamePath: SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions)
            );

        list.Add(comparatime);

        // The group id, name, order and icons are inherited from the base provider. This class
        // supplies the description.
        var result =
            new SerializableDatabaseGroup(
                owner,
                executionOptions,
                DiscoveryGroupId,
                DiscoveryGroupName,
                DiscoveryGroupSortingOrder,
                shortDescription: null,
                comment: null,
                description: Description,
                iconResourceName16: DiscoveryGroupIconResourceName16,
                iconResourceName32: DiscoveryGroupIconResourceName32,
                databases: list
            );

        // When the provider is discoverable, the result is always an array with exactly one group.
        return
            [ result ];
    }
}
