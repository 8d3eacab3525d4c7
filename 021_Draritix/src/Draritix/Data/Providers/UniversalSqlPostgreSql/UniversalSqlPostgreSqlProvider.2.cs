/*
 * Builds the discovery result for this PostgreSQL based provider. When discovery is enabled, it
 * creates a single database entry with one data container, wraps it in one group and returns the
 * group in a one-element array. The entry and the group are filled from the provider's own
 * properties. Only the display name goes through translation, keyed by the owner and execution
 * options.
 */
using System.Collections.ObjectModel;
using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.PostgreSql;

namespace Draritix.Data.Providers.UniversalSqlPostgreSql;

/// <summary>
/// Universal Data Access provider.
/// </summary>
public class UniversalSqlPostgreSqlProvider : PostgreSqlProvider
{
    /// <summary>
    ///   Discovers all connections to databases.
    /// </summary>
    /// <returns>Discovered connections to databases.</returns>
    public override SerializableDatabaseGroup[]? Discover(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep
        )
    {
        // A disabled provider yields null, not an empty array, so callers must treat null as
        // "nothing discovered".
        if (!Discoverable)
        {
            return null;
        }

        // This collection becomes the group's database list and holds one entry after the Add call
        // below.
        var databases = new ObservableCollection<SerializableDatabase>();

        // Translation is done for the display name only; the description and the group name are
        // passed through unchanged.
        ITranslator translators = Helpers.Translations;

        // Username is given for both authentication mode arguments, and authentication is not
        // serialized on save. The single data container is named after the provider and uses
        // Editability.None twice. The discovery settings file path comes from the owner and
        // execution options.
        var databaseGroup = new SerializableDatabase
                            (
                               owner,
                               executionOptions,
                               DefaultConnectionId,
                               translators.GetTranslation(owner, executionOptions, DisplayName),
                               Description,
                               efficientFilteringColumnNames: null,
                               DiscoveryDatabaseSortingOrder,
                               AuthenticationMode.Username,
                               AuthenticationMode.Username,
                               false,
                               false,
                               new List<DataContainer>
                               {
                                   new SerializableDataContainer
                                   (
                                    owner,
                                    executionOptions,
                                    10,
                                    Name,
                                    "xxx=false",
                                    true,
                                    false,
                                    null, null,
                                    Editability.None,
                                    Editability.None,
                                    null,
                                    null,
                                    null,
                                    null
                                    )
                               },
                               null,
                               null,
                               databaseIconResourceName: IconResourceName16,
                               serializeAuthenticationOnSave: false,
                               discoverySettingsFileNamePath: SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions)
                            );
        // Despite its name, databaseGroup is one database entry, and it is the only item placed in
        // the list.
        databases.Add(databaseGroup);

        // The support email addresses are null. The group's id, name, sort order and both icon
        // sizes come from the DiscoveryGroup properties, and the description is the same one the
        // database entry uses.
        var result = new SerializableDatabaseGroup
                     (
                        owner,
                        executionOptions,
                        DiscoveryGroupId,
                        DiscoveryGroupName,
                        DiscoveryGroupSortingOrder,
                        databaseGroupEmailAddressSalesSupport: null,
                        databaseGroupEmailAddressTechSupport: null,
                        Description,
                        DiscoveryGroupIconResourceName16,
                        DiscoveryGroupIconResourceName32,
                        databases
                     );

        // Returning a one-element array means a discoverable provider always contributes exactly
        // one group with one database.
        return [result];
    }
}
