/*
 * Declares the fixed table and column names the Postman provider exposes, and lazily builds its
 * predefined views and code-value domains once per instance. Both getters use double-checked
 * locking. An unlocked null test skips the lock once the value exists, and a second test under the
 * lock stops concurrent first callers from building it twice. Views come from the HTTP base
 * provider, and domains are built against MainCatalog.
 */
using Draritix.Data.Providers.Http;
using System.Collections.Generic;
using System.Net.Http.Headers;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Provider for Postman collections.
/// </summary>
public partial class PostmanProvider : HttpBasedProvider
{
    private const string ProviderSchemaName = "Postman";

    private const string ViewsTableName = "Views";

    private const string SchemaName = "Postman";

    private const string DataDictionaryTableName = "DataDictionary";

    private const string AuthPropertiesTableName = "AuthProperties";

    private const string CollectionsTableName = "Collections";

    private const string EventExecsTableName = "EventExecs";

    private const string EventsTableName = "Events";

    private const string ItemEventExecsTableName = "ItemEventExecs";

    private const string ItemEventsTableName = "ItemEvents";

    private const string ItemGroupAuthPropertiesTableName = "ItemGroupAuthProperties";

    private const string ItemGroupEventExecsTableName = "ItemGroupEventExecs";

    private const string ItemGroupEventsTableName = "ItemGroupEvents";

    private const string ItemGroupProtocolProfileBehaviorsTableName = "ItemGroupProtocolProfileBehaviors";

    private const string ItemGroupVariablesTableName = "ItemGroupVariables";

    private const string ItemGroupsTableName = "ItemGroups";

    private const string ItemProtocolProfileBehaviorsTableName = "ItemProtocolProfileBehaviors";

    private const string ItemVariablesTableName = "ItemVariables";

    private const string ItemsTableName = "Items";

    private const string ProtocolProfileBehaviorsTableName = "ProtocolProfileBehaviors";

    private const string RequestAuthPropertiesTableName = "RequestAuthProperties";

    private const string RequestCertificateMatchesTableName = "RequestCertificateMatches";

    private const string RequestHeadersTableName = "RequestHeaders";

    private const string ResponseCookiesTableName = "ResponseCookies";

    private const string ResponseHeadersTableName = "ResponseHeaders";

    private const string ResponsesTableName = "Responses";

    private const string VariablesTableName = "Variables";

    /// <summary>
    /// A column name, unlike the table names above.
    /// </summary>
    private const string CollectionPathColumn = "collection_path";

    private PredefinedQueryDefinitions predefinedQueries;

    private PredefinedDomains predefinedDomains;

    private string[] secondaryNames;

    private string catalogName;

    private string[] tertiaryNames;

    /// <summary>
    /// Keyed by string, each entry pairs a parsed PostmanCollection with two further strings. It
    /// starts empty for each provider instance.
    /// </summary>
    private Dictionary<string, (PostmanCollection collection, string, string)> collectionCache = new Dictionary<string, (PostmanCollection, string, string)>();

    /// <summary>
    /// Catalog name passed to PredefinedDomains when the domain tables are first built.
    /// </summary>
    protected override string MainCatalog => "Postman";

    public override string MainCategory => "File";

    public override PredefinedQueryDefinitions GetViews(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep)
    {
        if (predefinedQueries == null)
        {
            // View creation and domain creation take separate locks, so building one never blocks
            // the other.
            lock (directoriesLock)
            {
                if (predefinedQueries == null)
                {
                    _ = MainCatalog;
                    // The result is held in a local and stored only after base.GetViews returns,
                    // so an unlocked reader never sees a partly built value. If the base call
                    // throws, the field stays null and the next call tries again.
                    PredefinedQueryDefinitions q = base.GetViews(owner, executionOptions, sqlExecutionStep);
                    predefinedQueries = q;
                }
            }
        }
        // Later calls return this cached instance even when owner, options or step differ from the
        // first call.
        return predefinedQueries;
    }

    public override PredefinedDomains GetPredefinedCodeValueTables(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
    {
        if (predefinedDomains == null)
        {
            lock (domainsLock)
            {
                if (predefinedDomains == null)
                {
                    predefinedDomains = new PredefinedDomains(owner, executionOptions, MainCatalog);
                }
            }
        }
        // Like the views, the domains reflect only the owner and options of the first call.
        return predefinedDomains;
    }
}
