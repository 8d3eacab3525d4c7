/*
 * Lays out the Postman provider's fixed names and cached state, and lazily builds two shared
 * results. String constants name the catalog, the schemas, the tables and a query parameter.
 * Fields hold the cached views and domains, collection and environment paths, and a cache of
 * loaded collections. GetViews and GetPredefinedCodeValueTables each build their result on the
 * first call under a lock and return that same object afterwards.
 */
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.Postman;
public partial class PostmanProvider
    : HttpBasedProvider
{
    private const string CatalogName = "Postman";

    private const string SchemaViews = "Views";

    private const string ProviderName = "Postman";

    private const string SchemaDataDictionary = "DataDictionary";

    /// <summary>
    /// Each table constant's value is its identifier without the Table prefix: for example,
    /// TableItems is "Items".
    /// </summary>
    private const string TableAuthProperties = "AuthProperties";

    private const string TableCollections = "Collections";

    private const string TableEventExecs = "EventExecs";

    private const string TableEvents = "Events";

    private const string TableItemEventExecs = "ItemEventExecs";

    private const string TableItemEvents = "ItemEvents";

    private const string TableItemGroupAuthProperties = "ItemGroupAuthProperties";

    private const string TableItemGroupEventExecs = "ItemGroupEventExecs";

    private const string TableItemGroupEvents = "ItemGroupEvents";

    private const string TableItemGroupProtocolProfileBehaviors = "ItemGroupProtocolProfileBehaviors";

    private const string TableItemGroupVariables = "ItemGroupVariables";

    private const string TableItemGroups = "ItemGroups";

    private const string TableItemProtocolProfileBehaviors = "ItemProtocolProfileBehaviors";

    private const string TableItemVariables = "ItemVariables";

    private const string TableItems = "Items";

    private const string TableProtocolProfileBehaviors = "ProtocolProfileBehaviors";

    private const string TableRequestAuthProperties = "RequestAuthProperties";

    private const string TableRequestCertificateMatches = "RequestCertificateMatches";

    private const string TableRequestHeaders = "RequestHeaders";

    private const string TableResponseCookies = "ResponseCookies";

    private const string TableResponseHeaders = "ResponseHeaders";

    private const string TableResponses = "Responses";

    private const string TableVariables = "Variables";

    /// <summary>
    /// This parameter name is lower case with an underscore, unlike the table names.
    /// </summary>
    private const string ParameterCollectionPath = "collection_path";

    /// <summary>
    /// Stays null until the first GetViews call fills it.
    /// </summary>
    private PredefinedQueryDefinitions views;

    /// <summary>
    /// Stays null until the first GetPredefinedCodeValueTables call fills it.
    /// </summary>
    private PredefinedDomains predefinedDomains;

    private string[] collectionPaths;

    private string environmentPath;

    private string[] environmentPaths;

    /// <summary>
    /// Each entry keeps a parsed collection together with the collection path and environment path
    /// stored with it.
    /// </summary>
    private Dictionary<string, (PostmanCollection Collection, string PathCollection, string PathEnvironment)> collectionCache;

    /// <summary>
    /// Returns the same text as CatalogName and ProviderName.
    /// </summary>
    protected override string MainCatalog => "Postman";

    public override string MainCategory => "File";

    /// <summary>
    /// Retrieves the predefined queries for this data source.
    /// </summary>
    /// <param name="owner">The Draritix.Data connection to which the predefined queries should apply.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step for which we need to obtain the views.</param>
    /// <returns>The predefined queries.</returns>
    public override PredefinedQueryDefinitions GetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // The unlocked check lets calls after the first skip the lock entirely.
        if (views == null)
        {
            lock (fea)
            {
                // Checked again inside the lock because another thread may have filled views while
                // this one waited.
                if (views == null)
                {
                    _ = MainCatalog;
                    PredefinedQueryDefinitions queryDefinitions = base.GetViews(owner, executionOptions, sqlExecutionStep);
                    // Assigned only after base.GetViews returns, so if that call throws, views
                    // stays null and the next call tries again.
                    views = queryDefinitions;
                }
            }
        }
        // Every call after the first returns the same instance.
        return views;
    }

    /// <summary>
    /// Retrieves the predefined domains for this data source.
    /// </summary>
    /// <param name="owner">The Draritix.Data connection to which the predefined domains should apply.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <returns>The predefined domains.</returns>
    public override PredefinedDomains GetPredefinedCodeValueTables(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (predefinedDomains == null)
        {
            // Uses a different lock from GetViews, so the two caches can be built at the same
            // time.
            lock (fec)
            {
                if (predefinedDomains == null)
                {
                    // The domains are built for the "Postman" catalog returned by MainCatalog.
                    predefinedDomains = new PredefinedDomains(MainCatalog);
                }
            }
        }
        return predefinedDomains;
    }
}
