/*
 * Connects the query engine to the translation service's REST API. It supplies the provider's
 * names, icons and discovery placement, fills in a default API base URL, and adds the password as
 * a bearer token to each request handed to it instead of logging on. It extends the base class's
 * tables with views that join each project to its per-project table functions, then attaches
 * foreign keys to those views. It also builds code lists that map API values to display labels.
 * The views and the code lists are each built once per instance and cached in a field behind its
 * own lock, so concurrent first calls build them a single time.
 */
using Draritix.Data.Providers.OData;
using Draritix.Basics;

namespace Draritix.Data.Providers.Localazy;

/// <summary>
/// The Localazy provider for http://localazy.com.
/// </summary>
public partial class LocalazyProvider : JsonProviderFromHttpBase
{
    /// <summary>
    /// Cache for GetViews. It is null until the first call builds it, and every later call on this
    /// instance returns it as is.
    /// </summary>
    private PredefinedQueryDefinitions predefinedQueryDefinitions;

    /// <summary>
    /// Folder within the main catalog that GetViews uses both to add the views and to set their
    /// foreign keys. Both steps must name the same folder, or the keys find no views.
    /// </summary>
    private const string ViewsFolder = "Views";
    private const string ProviderSchemaName = "Localazy";
    private const string ProviderName = "Localazy";
    private const string DataDictionaryFolder = "DataDictionary";

    /// <summary>
    /// Names of the service's tables and table functions. The view SQL in GetViews spells these
    /// names out literally, so renaming a constant here leaves the views unchanged; the constant
    /// and the SQL must be edited together.
    /// </summary>
    private const string Projects = "Projects";
    private const string ProjectLanguages = "ProjectLanguages";
    private const string ProjectWebhooksByProjectId = "ProjectWebhooksByProjectId";
    private const string ProjectWebhookEventsByProjectId = "ProjectWebhookEventsByProjectId";
    private const string ProjectWebhookSecretsByProjectId = "ProjectWebhookSecretsByProjectId";
    private const string ProjectFilesByProjectId = "ProjectFilesByProjectId";
    private const string ProjectFileFlavoursByProjectId = "ProjectFileFlavoursByProjectId";
    private const string ProjectFileKeysByProjectFileAndLanguage = "ProjectFileKeysByProjectFileAndLanguage";
    private const string ProjectFileDownloadsByProjectFileAndLanguage = "ProjectFileDownloadsByProjectFileAndLanguage";
    private const string ProjectLinksByProjectId = "ProjectLinksByProjectId";
    private const string ProjectGlossaryTermsByProjectId = "ProjectGlossaryTermsByProjectId";
    private const string ProjectGlossaryTermTranslationsByProjectId = "ProjectGlossaryTermTranslationsByProjectId";
    private const string ProjectScreenshotsByProjectId = "ProjectScreenshotsByProjectId";
    private const string ProjectScreenshotPhrasesByProjectId = "ProjectScreenshotPhrasesByProjectId";
    private const string ProjectScreenshotTagsByProjectId = "ProjectScreenshotTagsByProjectId";
    private const string ProjectScreenshotAvailableTagsByProjectId = "ProjectScreenshotAvailableTagsByProjectId";
    private const string ProjectCdnFilesByProjectId = "ProjectCdnFilesByProjectId";
    private const string ProjectCdnByProjectId = "ProjectCdnByProjectId";
    private const string ImportFormats = "ImportFormats";
    private const string ImportFormatPlurals = "ImportFormatPlurals";
    private const string ImportFormatPluralRequiredParameters = "ImportFormatPluralRequiredParameters";
    private const string ImportFormatArrays = "ImportFormatArrays";
    private const string ImportFormatTransformers = "ImportFormatTransformers";

    /// <summary>
    /// Cache for GetPredefinedCodeValueTables. It stays null until the first call fills it under
    /// domainsLock.
    /// </summary>
    private PredefinedDomains predefinedDomains;

    /// <summary>
    /// Guard the one-time building of the views and of the code lists.
    /// </summary>
    private readonly object viewsLock = new object();
    /// <summary>
    /// This lock is separate from viewsLock, so building the code lists never waits on a view
    /// build, and a view build never waits on the code lists.
    /// </summary>
    private readonly object domainsLock = new object();

    public LocalazyProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Name, DisplayName and MainCatalog all come from the one constant. Object lookups by
    /// ProviderName and the catalog holding the views therefore stay in step.
    /// </summary>
    public override string Name => ProviderName;

    public override string DisplayName => ProviderName;

    public override string ShortName => "localazy";

    public override string Abbreviation => "lcz";

    public override string Description => "{res:fenladex_product_description_localazy}";

    /// <summary>
    /// The expression builds a new Guid on each read, but always from the same fixed string, so
    /// every read returns an equal value.
    /// </summary>
    public override Guid DefaultConnectionId => new Guid("b3d4c2a1-8f6e-4c57-9e0a-2d61f4a7c3b8");

    public override string IconResourceName16 => "localazy_16.png";

    public override string IconResourceName32 => "localazy_32.png";

    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

    public override int DiscoveryGroupSortingOrder => 3000;

    public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

    public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    public override int DiscoveryDatabaseSortingOrder => 4380;

    public override int? SupportedEdmVersion => null;

    protected override bool UseNewJsonPathSyntax => true;

    /// <summary>
    /// No file gives the licence answer of this service's objects: none counts as licensed (the fetch refuses them
    /// with the licence message).
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

    /// <summary>
    /// The API of Localazy, unless the connection's api-url names another.
    /// </summary>
    public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // Only a null or empty ApiBaseUrl gets the default; a URL already set on the connection is
        // kept.
        if (string.IsNullOrEmpty(ApiBaseUrl))
        {
            SetApiBaseUrl(owner, executionOptions, "https://api.localazy.com");
        }

        // Runs after the default is set, so the base check always has a base URL to work with.
        base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// The project or organization token in the password is sent with each request: no log on.
    /// </summary>
    protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) => true;

    /// <summary>
    /// Sends the password as a bearer token. Because Login makes no round trip, a wrong or expired
    /// token is only noticed when the first data request is answered.
    /// </summary>
    protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request)
    {
        request.Headers.Add(Microsoft.Net.Http.Headers.HeaderNames.Authorization, "Bearer " + Password);
    }

    /// <summary>
    /// Returns the glossary for this provider.
    /// </summary>
    /// <param name="owner">For administration.</param>
    /// <param name="executionOptions">The execution options governing the retrieval.</param>
    /// <returns>List of predefined named tables and their columns.</returns>
    public override ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Hands back the Glossary property unchanged; owner and executionOptions play no part in
        // the result.
        return Glossary;
    }

    /// <summary>
    /// Turns each ForeignKeyRelationships entry into a declared foreign key and attaches the keys
    /// to the table they belong to. As used here, Item1 and Item2 locate the table, Item3 lists its
    /// columns, and Item4 to Item6 pass straight into ForeignKeyDefinition.
    /// </summary>
    private void AddForeignKeys(
        GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep? sqlExecutionStep
        , DataContainerMetadata dataContainerMetadata
    )
    {
        // The key name is Item2, then the columns joined by underscores, then Item5, all separated
        // by "_" and ending in "_fk". For example, Item2 "ProjectFiles", columns {"project_id"}
        // and Item5 "Projects" give "ProjectFiles_project_id_Projects_fk". Two entries with the
        // same table, columns and Item5 get the same name.
        var tablesWithGlobalFk =
            ForeignKeyRelationships
                .Select(
                    f => (

                        f.Item1
                        , f.Item2
                        , new ForeignKeyDefinition(
                            $"{f.Item2}_{String.Join("_", f.Item3)}_{f.Item5}_fk"
                            , f.Item3
                            , f.Item4
                            , f.Item5
                            , f.Item6
                            , KeyGuarantee.Declared
                        )
                    )
                );

        // Grouping by (Item1, Item2) gathers all keys of one table, so each table gets its keys in
        // a single assignment below.
        var tablesWithForeignKeys =
            tablesWithGlobalFk
                .GroupBy(f => (f.Item1, f.Item2));

        foreach (var objectWithFk in tablesWithForeignKeys)
        {
            // Looks the table up under the provider name. When the lookup returns null, that
            // group's keys are dropped without error.
            var objectDefinition =
                dataContainerMetadata
                    .GetObjectDefinitionByName(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , ProviderName
                        , objectWithFk.Key.Item1
                        , objectWithFk.Key.Item2
                    );

            if (objectDefinition != null)
            {
                // Replaces the table's ForeignKeys with this group's array instead of adding to
                // it, so any keys set earlier on that object are lost.
                objectDefinition.ForeignKeys =
                    objectWithFk
                        .Select(f => f.Item3)
                        .ToArray();
            }
        }
    }

    /// <inheritdoc />
    protected override string MainCatalog => ProviderName;

    /// <inheritdoc />
    public override bool SupportsOAuthAuthentication => false;

    /// <summary>
    /// Returns the predefined views of this provider.
    /// </summary>
    /// <param name="owner">For administration.</param>
    /// <param name="executionOptions">The execution options governing the retrieval.</param>
    /// <param name="sqlExecutionStep">Where the definitions are requested from.</param>
    /// <returns>List of predefined named tables and their columns.</returns>
    public override PredefinedQueryDefinitions GetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        // The first check, made without the lock, keeps the common path (views already built) free
        // of locking.
        if (predefinedQueryDefinitions == null)
        {
            lock (viewsLock)
            {
                // Checked again inside the lock: a thread that waited while another thread built
                // the views finds the field set and skips a second build.
                if (predefinedQueryDefinitions == null)
                {
                    var mainCatalog = MainCatalog;

                    // Starts from the base class's definitions and adds to that same object, so
                    // the result holds both the base objects and the views below.
                    var predefinedObjects =
                        base.GetViews(owner, executionOptions, sqlExecutionStep);

                    // Each per-project view follows one pattern. Every row of Projects is joined
                    // to the table function called with that project's id, and the project's id,
                    // name and slug are appended to each returned row. The join is inner, so a
                    // project for which the function returns no rows is absent from the view.
                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectFiles"
                            , false
                            , $@"select pfe.*
,      pjt.id project_id
,      pjt.name project_name
,      pjt.slug project_slug
from   Projects pjt
join   ProjectFilesByProjectId(pjt.id) pfe"
                            , null
                        );

                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectFileFlavours"
                            , false
                            , $@"select pfe.*
,      pjt.id project_id
,      pjt.name project_name
,      pjt.slug project_slug
from   Projects pjt
join   ProjectFileFlavoursByProjectId(pjt.id) pfe"
                            , null
                        );

                    // This view works per language rather than per project. Each ProjectLanguages
                    // row is paired with every file of its project, and the keys function is
                    // called with the project id, file id and language code. A project with 3
                    // languages and 4 files thus feeds 12 file and language pairs into that
                    // function. The project columns come from ProjectLanguages, not from Projects.
                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectFileKeys"
                            , false
                            , $@"select pfk.*
,      ple.project_id
,      ple.project_name
,      ple.project_slug
,      ple.code language_code
,      ple.id language_id
,      ple.name language_name
,      pfe.id file_id
,      pfe.name file_name
,      pfe.path file_path
,      pfe.type file_type
from   ProjectLanguages ple
join   ProjectFilesByProjectId(ple.project_id) pfe
join   ProjectFileKeysByProjectFileAndLanguage(ple.project_id, pfe.id, ple.code) pfk"
                            , null
                        );

                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectGlossaryTerms"
                            , false
                            , $@"select d.*
,      pjt.id project_id
,      pjt.name project_name
,      pjt.slug project_slug
from   Projects pjt
join   ProjectGlossaryTermsByProjectId(pjt.id) d"
                            , null
                        );

                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectGlossaryTermTranslations"
                            , false
                            , $@"select d.*
,      pjt.id project_id
,      pjt.name project_name
,      pjt.slug project_slug
from   Projects pjt
join   ProjectGlossaryTermTranslationsByProjectId(pjt.id) d"
                            , null
                        );

                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectWebhooks"
                            , false
                            , $@"select d.*
,      pjt.id project_id
,      pjt.name project_name
,      pjt.slug project_slug
from   Projects pjt
join   ProjectWebhooksByProjectId(pjt.id) d"
                            , null
                        );

                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectWebhookEvents"
                            , false
                            , $@"select d.*
,      pjt.id project_id
,      pjt.name project_name
,      pjt.slug project_slug
from   Projects pjt
join   ProjectWebhookEventsByProjectId(pjt.id) d"
                            , null
                        );

                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectWebhookSecrets"
                            , false
                            , $@"select d.*
,      pjt.id project_id
,      pjt.name project_name
,      pjt.slug project_slug
from   Projects pjt
join   ProjectWebhookSecretsByProjectId(pjt.id) d"
                            , null
                        );

                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectCdnFiles"
                            , false
                            , $@"select d.*
,      pjt.id project_id
,      pjt.name project_name
,      pjt.slug project_slug
from   Projects pjt
join   ProjectCdnFilesByProjectId(pjt.id) d"
                            , null
                        );

                    // The view is named ProjectCdns while the function it reads is
                    // ProjectCdnByProjectId; queries must use the view name.
                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectCdns"
                            , false
                            , $@"select d.*
,      pjt.id project_id
,      pjt.name project_name
,      pjt.slug project_slug
from   Projects pjt
join   ProjectCdnByProjectId(pjt.id) d"
                            , null
                        );

                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectScreenshots"
                            , false
                            , $@"select d.*
,      pjt.id project_id
,      pjt.name project_name
,      pjt.slug project_slug
from   Projects pjt
join   ProjectScreenshotsByProjectId(pjt.id) d"
                            , null
                        );

                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectScreenshotTags"
                            , false
                            , $@"select d.*
,      pjt.id project_id
,      pjt.name project_name
,      pjt.slug project_slug
from   Projects pjt
join   ProjectScreenshotTagsByProjectId(pjt.id) d"
                            , null
                        );

                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectScreenshotPhrases"
                            , false
                            , $@"select d.*
,      pjt.id project_id
,      pjt.name project_name
,      pjt.slug project_slug
from   Projects pjt
join   ProjectScreenshotPhrasesByProjectId(pjt.id) d"
                            , null
                        );

                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectScreenshotAvailableTags"
                            , false
                            , $@"select d.*
,      pjt.id project_id
,      pjt.name project_name
,      pjt.slug project_slug
from   Projects pjt
join   ProjectScreenshotAvailableTagsByProjectId(pjt.id) d"
                            , null
                        );

                    predefinedObjects
                        .Add(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , "ProjectLinks"
                            , false
                            , $@"select d.*
,      pjt.id project_id
,      pjt.name project_name
,      pjt.slug project_slug
from   Projects pjt
join   ProjectLinksByProjectId(pjt.id) d"
                            , null
                        );

                    // Runs after every view is added, so ProjectChildForeignKeys can attach to
                    // views that already exist in the Views folder of the main catalog.
                    predefinedObjects
                        .SetForeignKeys(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , mainCatalog
                            , ViewsFolder
                            , ProjectChildForeignKeys
                        );

					// Published only once the views and their keys are complete, so a caller that
					// finds the field non-null outside the lock gets the whole set.
					predefinedQueryDefinitions = predefinedObjects;

				}
            }
        }

        // Every call after the first returns the same object, so a change one caller makes to it
        // is seen by all later callers.
        return predefinedQueryDefinitions;
    }

    /// <inheritdoc />
    public override PredefinedDomains GetPredefinedCodeValueTables(
        GlobalState owner
        , ExecutionOptions executionOptions
    )
    {
        // Uses the same check, lock and check-again pattern as GetViews, guarded by domainsLock.
        if (predefinedDomains == null)
        {
            lock (domainsLock)
            {
                if (predefinedDomains == null)
                {
                    // The code lists are placed in the MainCatalog catalog, the same catalog as
                    // the views.
                    var domains =
                        new PredefinedDomains(
                            owner, executionOptions, MainCatalog
                        );

                    // In each list, the key is the value as the API uses it, and the value is the
                    // label shown for it.
                    PredefinedDomainValues projectTypes =
                        new PredefinedDomainValues
                        {
                            { "public", "Public" },
                            { "private", "Private" },
                            { "restricted", "Restricted" },
                        };

                    domains
                        .Add(
                            owner
                            , executionOptions
                            , @"ProjectTypes"
                            , projectTypes
                        );

                    // Here the label differs from the key: "not_specified" appears as
                    // "Unspecified".
                    PredefinedDomainValues projectTones =
                        new PredefinedDomainValues
                        {
                            { "not_specified", "Unspecified" },
                            { "formal", "Formal" },
                            { "informal", "Informal" },
                        };

                    domains
                        .Add(
                            owner
                            , executionOptions
                            , @"ProjectTones"
                            , projectTones
                        );

                    // Multi-word keys use underscores. For example, "trusted_translator" maps to
                    // the label "Trusted translator".
                    PredefinedDomainValues projectRoles =
                        new PredefinedDomainValues
                        {
                            { "none", "None" },
                            { "translator", "Translator" },
                            { "trusted_translator", "Trusted translator" },
                            { "reviewer", "Reviewer" },
                            { "manager", "Manager" },
                            { "owner", "Owner" },
                            { "developer", "Developer" },
                        };

                    domains
                        .Add(
                            owner
                            , executionOptions
                            , @"ProjectRoles"
                            , projectRoles
                        );

                    // Event keys are mapped to readable labels in the same way. For example,
                    // "import_finished_empty" becomes "Import finished empty".
                    PredefinedDomainValues webhookEventTypes =
                        new PredefinedDomainValues
                        {
                            { "comment_added", "Comment added" },
                            { "import_finished", "Import finished" },
                            { "import_finished_empty", "Import finished empty" },
                            { "project_published", "Project published" },
                            { "tag_promoted", "Tag promoted" },
                        };

                    domains
                        .Add(
                            owner
                            , executionOptions
                            , @"WebhookEventTypes"
                            , webhookEventTypes
                        );

                    // Assigned only after every code list is added, so a thread that skips the
                    // lock never sees a half-built set.
                    predefinedDomains = domains;
                }
            }
        }

        // Like GetViews, every call returns the one cached instance built by the first call.
        return predefinedDomains;
    }

}
