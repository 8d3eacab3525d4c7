/*
 * Exposes the Inspectlet session-recording API as read-only SQL tables, and each website of the
 * account serves as a partition. Opening a connection lists the websites once and keeps them. Each
 * request carries basic authentication built from the logon e-mail and the API token.
 * FetchDataOnePartition sends each table down one of several read paths: a single GET for the
 * website list or for one session, or a paged POST search for sessions and for the tags and pages
 * of all sessions, whose child rows ExpandSessionChildren flattens and stamps with session
 * columns. BuildWebsiteSearchText turns SQL filters into the JSON search object of Inspectlet, and
 * FetchAggregatesInternal reuses it to answer a count on sessions from the 'sessions_count' the
 * search returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using static Draritix.Basics.Helpers;
using static Draritix.Basics.StringifyFormat;

namespace Draritix.Data.Providers.Inspectlet;

/// <summary>
/// Main SQL provider class which provides the Inspectlet-driver.
/// </summary>
public class InspectletProvider
    : JsonProviderFromHttpBase
{
    #region Table names

    /// <summary>
    /// Serves as the schema name of every registered table. It is also the first test in each
    /// routing branch of FetchDataOnePartition, in FetchAggregatesInternal and in
    /// PushChildExistsSearchFilters. The glossary texts concatenate it into table references such
    /// as 'Inspectlet.Sessions', so changing it renames the tables, their documentation and the
    /// routing keys together.
    /// </summary>
    internal const string ProviderName = "Inspectlet";

    /// <summary>
    /// These four names are table names and routing keys at once: FetchDataOnePartition compares
    /// objectDefinition.TableName against them to choose a read path, and FetchAggregatesInternal
    /// only answers for SessionsEntityName. Being internal, they can also be referred to by other
    /// code in the same assembly.
    /// </summary>
    internal const string WebsitesEntityName = "Websites";
    internal const string SessionsEntityName = "Sessions";
    internal const string SessionTagsEntityName = "SessionTags";
    internal const string SessionPagesEntityName = "SessionPages";
    /// <summary>
    /// The three table-function names stay private because only this class registers them and
    /// routes on them. Each of them reads one session through a service path that ends in '/{sid}'.
    /// </summary>
    private const string TableSessionById = "SessionById";
    private const string TableSessionTagsBySessionId = "SessionTagsBySessionId";
    private const string TableSessionPagesBySessionId = "SessionPagesBySessionId";

    /// <summary>
    /// Placeholder for the website ID in the service URLs.
    /// </summary>
    internal const string WebsiteIdPlaceholder = "{wid}";

    #endregion

    #region Country names in filter order

    /// <summary>
    /// The English country names, mapped to their two letter code.
    /// </summary>
    /// <remarks>
    /// Inspectlet reports a country by its full English name, while its search takes the two letter code.
    /// </remarks>
    private static readonly Dictionary<string, string> CountryCodesByName = BuildCountryCodesByName();

    /// <summary>
    /// Returns the English name of every specific culture together with its region code.
    /// </summary>
    private static Dictionary<string, string> BuildCountryCodesByName()
    {
        // Case-insensitive keys let a country filter match a region name whatever its letter case.
        // The key is RegionInfo.EnglishName and the value is the two-letter ISO region code that
        // the session search takes.
        Dictionary<string, string> names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // Many specific cultures share one region, for example several languages spoken in the
        // same country, so the same English name comes up more than once. The indexer assignment
        // below simply overwrites the entry, where Dictionary.Add would throw on the duplicate
        // key.
        foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
        {
            try
            {
                // RegionInfo throws ArgumentException for a culture name it cannot turn into a
                // region. Catching it per culture keeps one such culture from failing the static
                // field initializer, which would make the whole type unusable through a
                // TypeInitializationException.
                RegionInfo region = new RegionInfo(culture.Name);
                // For the culture 'de-DE', for instance, this stores the key 'Germany' with the
                // value 'DE'.
                names[region.EnglishName] = region.TwoLetterISORegionName;
            }
            catch (ArgumentException)
            {
                // A culture this library does not know the region of.
            }
        }

        // Built once per process through the static field initializer. A country name that no
        // culture yields, or one spelled differently from RegionInfo.EnglishName, is not found,
        // and BuildWebsiteSearchText then counts a country filter on it as untranslatable.
        return names;
    }

    #endregion

    #region Glossary

    /// <summary>
    /// The terms of Inspectlet.
    /// </summary>
    private static readonly ProviderGlossary Glossary = new(new[]
    {
        new ProviderGlossaryTerm(
            "Account",
            "The Inspectlet subscription of a company, holding one or more websites and the recordings of their visits.",
            "Everything recorded in Inspectlet belongs to one account, which is opened with an e-mail address. An account can track several websites, and anyone who may view sessions in the account can see what was recorded on all of them, including the tags. The API reads one account at a time and offers no way to change anything in it: it only lists the websites and their sessions."),
        new ProviderGlossaryTerm(
            "API Token",
            "The secret from the API credentials page of the account which, with the e-mail address, gives access to the API.",
            "The API uses basic authentication: the e-mail address of the account as user name and the API token as password. The token is not the password used to log on to the dashboard, so it can be replaced on its own without changing the login. A request without a valid token is refused rather than answered with less data, and a request rejected for its rate answers that the limit was hit, without stating the limit itself."),
        new ProviderGlossaryTerm(
            "Website",
            "A site registered in the account, identified by its website id, whose visits Inspectlet records through a script on its pages.",
            "To record a site, its owner places the Inspectlet script on the pages; from then on the visits are recorded under the website id of that site. The website id is the key by which the site is known in the dashboard, in the API and in the driver, where each website is a partition: queries read the sessions of the websites selected. A website has a name and the date it was added (table " + ProviderName + "." + WebsitesEntityName + ")."),
        new ProviderGlossaryTerm(
            "Session",
            "One recorded visit of a visitor to a website: a series of consecutive page views that can be replayed as a recording.",
            "A session starts when a visitor arrives and covers the pages viewed one after another. Inspectlet follows the rules of Google Analytics to decide when a new session begins, based on a period of 30 minutes and a maximum of 24 hours; a site can also start a new session from its own script. Each session has an id, a start time and the time of the last recorded activity, its duration in seconds and its number of pages, together with details of the visitor and the device. Sessions can be replayed in the dashboard as a recording of what the visitor saw and did (tables " + ProviderName + "." + SessionsEntityName + " and " + ProviderName + "." + TableSessionById + ")."),
        new ProviderGlossaryTerm(
            "Visitor",
            "The person behind one or more sessions on a website, recognised by Inspectlet through a visitor identifier.",
            "Inspectlet gives each visitor an identifier and marks whether a session is the first of that visitor on the website, which separates new from returning visitors. A session also records the IP address, the country by its full English name, the browser family and full user agent, the type of device and the size of the browser window. Without identification the visitor stays anonymous (columns uid and new_visitor of " + ProviderName + "." + SessionsEntityName + ")."),
        new ProviderGlossaryTerm(
            "Identify",
            "A call from the script of the website that links the current session to a name, e-mail address or id of the visitor.",
            "A website that knows who its visitor is, for instance after a log on, can pass that identity to Inspectlet once during the session, at any moment, and replace it later if it changes. The identity then appears as the display name of the session in the dashboard, which makes it possible to find the sessions of one customer when they report a problem. Identifying is optional (column display_name of " + ProviderName + "." + SessionsEntityName + ")."),
        new ProviderGlossaryTerm(
            "Session Tag",
            "A label or key and value that the script of the website attaches to a session, to mark an event or store a trait of the visitor.",
            "Tags add facts to a recording which Inspectlet cannot see on its own. A plain tag marks that something happened, such as a purchase; a tag with a key and value stores data such as a plan or a customer number. Setting a key again replaces its value, an identical tag is ignored, and tags stay with the session for all of its length. Keys and values are case-sensitive and are stored as text. Sessions can be searched by a tag, with or without a value, and every viewer of the account can see the tags, so they should hold no secrets (tables " + ProviderName + "." + SessionTagsEntityName + " and " + ProviderName + "." + TableSessionTagsBySessionId + ")."),
        new ProviderGlossaryTerm(
            "Page View",
            "One page opened within a session, with its address, title and the time it was opened.",
            "A session consists of the pages the visitor opened in order. Each page view has an id of its own, the URL and the title of the page and the moment it was opened, so the path of a visitor through the website can be followed step by step. Sessions can be searched by a page that was visited anywhere within them (tables " + ProviderName + "." + SessionPagesEntityName + " and " + ProviderName + "." + TableSessionPagesBySessionId + ")."),
        new ProviderGlossaryTerm(
            "Landing Page and Exit Page",
            "The first and the last page of a session: where the visitor entered the website and where they left it.",
            "The landing page shows what brought a visitor in, such as a campaign page or an article found through a search engine, and the exit page where they stopped, which may point to a problem in a form or a checkout. Both are stored with the session as URLs, and sessions can be searched on them with operators such as is, begins with and contains (columns landing_page and exit_page of " + ProviderName + "." + SessionsEntityName + ")."),
        new ProviderGlossaryTerm(
            "Traffic Source",
            "Where a visitor came from before the session, such as a search engine, another site or a direct visit, as free text.",
            "Inspectlet records the referring source of each session, which helps to compare the behaviour of visitors from different channels. Sessions can be searched by traffic source (column referrer_source of " + ProviderName + "." + SessionsEntityName + ")."),
        new ProviderGlossaryTerm(
            "Device Type",
            "The kind of device used for a session, such as a desktop computer or a phone.",
            "Websites often behave differently on small screens, so the device type is one of the first filters when watching recordings. It is recorded per session together with the width and height of the browser window, and sessions can be searched by it (columns device_type, page_width and page_height of " + ProviderName + "." + SessionsEntityName + ")."),
        new ProviderGlossaryTerm(
            "Starred Session",
            "A session that a user of the dashboard marked with a star, to find it back easily or to point it out to others.",
            "While watching recordings, a user can star the interesting ones, such as a session that shows a defect or an unusual path. The star is stored with the session and searches can be limited to starred sessions only (column starred of " + ProviderName + "." + SessionsEntityName + ")."),
        new ProviderGlossaryTerm(
            "Session Link",
            "A shareable address at which a session recording can be watched without access to the account.",
            "Each session has a link that opens its recording for a guest, so a recording can be passed to a developer or a colleague who has no login to the dashboard. Anyone with the link can watch the session, which matters when the recording shows personal data (column sessionlink of " + ProviderName + "." + SessionsEntityName + ")."),
        new ProviderGlossaryTerm(
            "Session Search",
            "Filtering the sessions of a website by visitor, page, tag, time and length, done by Inspectlet before the sessions are returned.",
            "The API searches sessions by display name, country, IP address, new or returning visitor, browser, device, traffic source and starred; by landing, visited or exit page; by tag; by a date range; and by the duration or number of pages of the session. Without a filter, reading sessions walks the whole history of a website, so limiting the period is the most effective way to keep a query fast. The driver passes most conditions on the sessions table to this search."),
    });

    #endregion

    #region Misc

    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2026, 8, 27);
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 8, 27);

    /// <summary>
    /// The websites of the account, once retrieved.
    /// </summary>
    private List<(string code, string label, DateTime? dateAdded)> Websites;

    /// <summary>
    /// Guards the retrieval of the websites.
    /// </summary>
    private readonly object WebsitesLock = new object();

    #endregion

    #region Construction

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Execution parameters.</param>
    /// <param name="sqlExecutionStep">The execution step to create the driver for.</param>
    public InspectletProvider(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    { }

    #endregion

    #region Provider properties

    /// <summary>
    /// If not null, the glossary of domain terms of the platform to show in de data model.
    /// </summary>
    /// <param name="owner">Global state owning this action.</param>
    /// <param name="executionOptions">Draritix execution parameters.</param>
    /// <returns>Either the glossary of this provider or null.</returns>
    public override ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Ignores owner and executionOptions and returns the same static instance to every caller,
        // so callers share one glossary object.
        return Glossary;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns the name of the main catalog for this provider.
    /// </summary>
    protected override string MainCatalog
    {
        get
        {
            // Used as the catalog name of every table registered in RegisterDataContainerMetadata.
            return "Inspectlet";
        }
    }

    /// <summary>
    /// Adds tables and fields to the metadata provider when is basic table information.
    /// </summary>
    /// <remarks>
    /// It is the task of the implementation of this method to ensure that the metadata provider also provides glossary and extended information.
    ///
    /// The implement of this method should use 'AddTable', 'AddView', 'AddTableFunction', 'AddField'.
    /// </remarks>
    /// <param name="owner">Global state owning this action.</param>
    /// <param name="executionOptions">Draritix execution parameters.</param>
    /// <param name="sqlExecutionStep">Execution step invoking this method.</param>
    /// <param name="connection">The connection to use to communicate with the actual data source.</param>
    /// <param name="dataContainerMetadata">The information object to fill.</param>
    protected override void RegisterDataContainerMetadata(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IConnection? connection,
        DataContainerMetadata dataContainerMetadata)
    {
        // The base registration runs first, and the Inspectlet tables below are then added to the
        // same metadata object.
        base.RegisterDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep,
            connection,
            dataContainerMetadata);

        // Each table below is registered under this catalog and under schema ProviderName, which
        // is the schema that the routing in FetchDataOnePartition and FetchAggregatesInternal
        // tests for.
        string schemaInventoryCatalogName = MainCatalog;
        string schemaName = ProviderName;

        #region Websites

        // The service path 'websites' has no '{wid}', and the boolean argument is false here while
        // it is true for every other table, which matches a list that covers the whole account
        // rather than one website. The key field is 'wid'.
        ObjectDefinition definitionWebsites =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                schemaInventoryCatalogName,
                schemaName,
                WebsitesEntityName,
                "table",
                "{res:fenladex_inspectlet_websites}",
                "websites",
                null,
                null,
                false,
                "wid",
                ODataFieldSelectionMethod.NotRequired,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                supportsFiltering:
                true,
                documentation:
                "Every site registered on the Inspectlet account.");

        // Declared int64 as a column, while GetWebsites reads the same element as text through
        // ToString, because partition codes are strings.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionWebsites,
            "wid",
            "int64",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The website's ID. It is also the partition code and the identifier by which the website is known everywhere else in Inspectlet.");

        // Not nullable; when GetWebsites builds partitions from the same element, it falls back to
        // the website code if the name is missing.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionWebsites,
            "site_name",
            "string",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The site's name.");

        // Declared datetime. GetWebsites reads the same 'date_added' element as Unix seconds to
        // give each partition its creation time.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionWebsites,
            "date_added",
            "datetime",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The date the website was created (UTC).");

        #endregion

        #region Sessions

        // The path carries '{wid}', which the fetch code replaces with the partition code. This
        // table is not read with a plain GET of the path: FetchDataOnePartition posts the paged
        // session search to it.
        ObjectDefinition definitionSessions =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                schemaInventoryCatalogName,
                schemaName,
                SessionsEntityName,
                "table",
                "{res:fenladex_inspectlet_sessions}",
                "websites/{wid}/sessions",
                null,
                null,
                true,
                "sid",
                ODataFieldSelectionMethod.NotRequired,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                supportsFiltering:
                true,
                documentation:
                "Session recordings of the selected websites, one row per recorded visit.");

        // Sessions and SessionById both get their columns from AddAllSessionColumns, so the two
        // tables expose identical columns.
        AddAllSessionColumns(owner, executionOptions, sqlExecutionStep, definitionSessions);

        #endregion

        #region SessionTags

        // Uses the same path as Sessions, because the tags arrive inside the session objects of
        // the search result. No key field is given, as a tag has no id of its own.
        ObjectDefinition definitionSessionTags =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                schemaInventoryCatalogName,
                schemaName,
                SessionTagsEntityName,
                "table",
                "{res:fenladex_inspectlet_session_tags}",
                "websites/{wid}/sessions",
                null,
                null,
                true,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                supportsFiltering:
                true,
                documentation:
                "Tags on every session of the selected websites, one row per tag, each carrying the session it was recorded on.");

        // Not read from the tag element itself: ExpandSessionChildren copies the session's 'sid'
        // onto each tag object before the rows are extracted.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionTags,
            "sid",
            "int64",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The session this tag belongs to. Inspectlet reports a tag as part of its session rather than with a session of its own, so the value is carried over from that session.");

        // Filters on this column are passed to the session search as a tag condition, which
        // selects whole sessions; every tag of a matching session then comes out as a row.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionTags,
            "tag",
            "string",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The tag name.");

        // Nullable, because a plain tag that only marks an event has a name but no value.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionTags,
            "value",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The tag value.");

        // Nullable and not mapped into the session search; a filter on it is counted as
        // untranslatable by BuildWebsiteSearchText.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionTags,
            "timestamp",
            "datetime",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "When the tag was recorded (UTC). A tag which Inspectlet records without a time of its own is reported as 1 January 1970.");

        // AddSessionColumns registers the columns whose JSON keys ExpandSessionChildren copies
        // from the session onto each tag, so the two methods have to stay in step.
        AddSessionColumns(owner, executionOptions, sqlExecutionStep, definitionSessionTags);

        #endregion

        #region SessionPages

        // Keyed on 'rid', the page view's own id, and read through the same session path as
        // Sessions, since the pages are nested in each session.
        ObjectDefinition definitionSessionPages =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                schemaInventoryCatalogName,
                schemaName,
                SessionPagesEntityName,
                "table",
                "{res:fenladex_inspectlet_session_pages}",
                "websites/{wid}/sessions",
                null,
                null,
                true,
                "rid",
                ODataFieldSelectionMethod.NotRequired,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                supportsFiltering:
                true,
                documentation:
                "Pages viewed in every session of the selected websites, one row per page view, each carrying the session it was viewed in.");

        // Filled by ExpandSessionChildren from the enclosing session, like the same column of the
        // tags table.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionPages,
            "sid",
            "int64",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The session this page view belongs to. Inspectlet reports a page as part of its session rather than with a session of its own, so the value is carried over from that session.");

        // 'rid' is the key field named when the entity was registered above.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionPages,
            "rid",
            "int64",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The page view's own ID.");

        // Not nullable, unlike the tag timestamp, which may be missing on a tag.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionPages,
            "opened_at",
            "datetime",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "When the page was opened (UTC).");

        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionPages,
            "pagetitle",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "Title of the page.");

        // On this table a filter on 'url' reaches the search as a 'visitedpage' condition, which
        // selects sessions; all pages of those sessions come out as rows.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionPages,
            "url",
            "string",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "URL of the page.");

        // Same session columns as on the tags table, copied by ExpandSessionChildren.
        AddSessionColumns(owner, executionOptions, sqlExecutionStep, definitionSessionPages);

        #endregion

        #region SessionById

        // Registered as a table function with one 'sid' parameter, and its path adds '/{sid}' to
        // the sessions path. FetchDataOnePartition reads it with a single GET and takes 'response'
        // as one session object.
        ObjectDefinition definitionSessionById =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                schemaInventoryCatalogName,
                schemaName,
                TableSessionById,
                "tablefunction",
                "{res:fenladex_inspectlet_sessions}",
                "websites/{wid}/sessions/{sid}",
                null,
                null,
                true,
                "sid",
                ODataFieldSelectionMethod.NotRequired,
                null,
                null,
                null,
                null,
                null,
                null,
                new()
                {
                    new(
                        owner,
                        executionOptions,
                        "sid",
                        "int64",
                        "number",
                        false,
                        null,
                        "The session ID.",
                        null,
                        null,
                        null,
                        false)
                },
                null,
                null,
                supportsFiltering:
                true,
                documentation:
                "One session recording, looked up by its session ID.");

        // Shares all columns with the Sessions table, so a row looked up by id has the same shape
        // as a row from the search.
        AddAllSessionColumns(owner, executionOptions, sqlExecutionStep, definitionSessionById);

        #endregion

        #region SessionTagsBySessionId

        // Same path and parameter as SessionById. The rows come from FetchDataForSessions, which
        // turns the 'tags' array of the one session into rows.
        ObjectDefinition definitionSessionTagsBySessionId =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                schemaInventoryCatalogName,
                schemaName,
                TableSessionTagsBySessionId,
                "tablefunction",
                "{res:fenladex_inspectlet_session_tags}",
                "websites/{wid}/sessions/{sid}",
                null,
                null,
                true,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                null,
                null,
                null,
                null,
                null,
                new()
                {
                    new(
                        owner,
                        executionOptions,
                        "sid",
                        "int64",
                        "number",
                        false,
                        null,
                        "The session ID.",
                        null,
                        null,
                        null,
                        false)
                },
                null,
                null,
                supportsFiltering:
                true,
                documentation:
                "The tags of one session, looked up by its session ID. Reads that one session only, where SessionTags has to read every session of the website.");

        // As on SessionTags, this value is stamped onto each tag by ExpandSessionChildren.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionTagsBySessionId,
            "sid",
            "int64",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The session this tag belongs to. Inspectlet reports a tag as part of its session rather than with a session of its own, so the value is carried over from that session.");

        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionTagsBySessionId,
            "tag",
            "string",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The tag name.");

        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionTagsBySessionId,
            "value",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The tag value.");

        // Nullable for the same reason as on SessionTags.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionTagsBySessionId,
            "timestamp",
            "datetime",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "When the tag was recorded (UTC). A tag which Inspectlet records without a time of its own is reported as 1 January 1970.");

        // The carried session columns match those of SessionTags, so both tag tables have the same
        // columns.
        AddSessionColumns(owner, executionOptions, sqlExecutionStep, definitionSessionTagsBySessionId);

        #endregion

        #region SessionPagesBySessionId

        // The page counterpart of SessionTagsBySessionId, keyed on 'rid'; FetchDataForSessions
        // expands the 'pages' array instead.
        ObjectDefinition definitionSessionPagesBySessionId =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                schemaInventoryCatalogName,
                schemaName,
                TableSessionPagesBySessionId,
                "tablefunction",
                "{res:fenladex_inspectlet_session_pages}",
                "websites/{wid}/sessions/{sid}",
                null,
                null,
                true,
                "rid",
                ODataFieldSelectionMethod.NotRequired,
                null,
                null,
                null,
                null,
                null,
                null,
                new()
                {
                    new(
                        owner,
                        executionOptions,
                        "sid",
                        "int64",
                        "number",
                        false,
                        null,
                        "The session ID.",
                        null,
                        null,
                        null,
                        false)
                },
                null,
                null,
                supportsFiltering:
                true,
                documentation:
                "The pages of one session, looked up by its session ID. Reads that one session only, where SessionPages has to read every session of the website.");

        // Stamped from the enclosing session by ExpandSessionChildren.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionPagesBySessionId,
            "sid",
            "int64",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The session this page view belongs to. Inspectlet reports a page as part of its session rather than with a session of its own, so the value is carried over from that session.");

        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionPagesBySessionId,
            "rid",
            "int64",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The page view's own ID.");

        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionPagesBySessionId,
            "opened_at",
            "datetime",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "When the page was opened (UTC).");

        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionPagesBySessionId,
            "pagetitle",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "Title of the page.");

        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            definitionSessionPagesBySessionId,
            "url",
            "string",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "URL of the page.");

        // Completes the columns so that both page tables have the same shape.
        AddSessionColumns(owner, executionOptions, sqlExecutionStep, definitionSessionPagesBySessionId);

        #endregion
    }

    /// <summary>
    /// The columns of the session carried over onto each row which belongs to it.
    /// </summary>
    private void AddSessionColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition)
    {
        // The positional argument 'date_start_session' differs from the column name: it names the
        // response element the column reads, the same key ExpandSessionChildren copies from the
        // session onto each child row.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "date_start_session_utc",
            "datetime",
            false,
            null,
            null,
            null,
            "date_start_session",
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The start time (UTC) of the session this row belongs to, carried over from that session.");

        // Mapped from 'date_end_session', which is also a key copied by ExpandSessionChildren.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "date_end_session_utc",
            "datetime",
            false,
            null,
            null,
            null,
            "date_end_session",
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The last recorded activity (UTC) of the session this row belongs to, carried over from that session.");

        // Copied as 'session_duration'; the column name and the JSON key are the same here, so no
        // mapping argument is given.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "session_duration",
            "int64",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The total duration in seconds of the session this row belongs to, carried over from that session.");

        // Copied from the session's 'uid'. On a child table, a filter on it is not mapped into the
        // search and counts as untranslatable.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "uid",
            "string",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The visitor identifier of the session this row belongs to, carried over from that session.");

        // Nullable. The session's 'ip' is copied as is, and a missing value stays null on each
        // child row.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "ip",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The IP address of the visitor of the session this row belongs to, carried over from that session.");
    }

    /// <summary>
    /// All columns of a session.
    /// </summary>
    private void AddAllSessionColumns(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition)
    {
        // Passing this column as 'sid' lets TryGetSingleSessionId and PushChildExistsSearchFilters
        // find it by name, compared case-insensitively.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "sid",
            "int64",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The session ID.");

        // The website id repeated on the session row; a filter on it is not mapped into the search
        // by BuildWebsiteSearchText.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "wid",
            "int64",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The website ID.");

        // Filters on this column become the search's 'daterange' and 'daterangecustom' in Unix
        // seconds, which is the main way to keep a session read short.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "date_start_session_utc",
            "datetime",
            false,
            null,
            null,
            null,
            "date_start_session",
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The session's start time (UTC), to fractions of a second.");

        // Not mapped into the search; a filter on it counts as untranslatable.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "date_end_session_utc",
            "datetime",
            false,
            null,
            null,
            null,
            "date_end_session",
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The session's last recorded activity (UTC).");

        // Range filters on it become 'sestime_start' and 'sestime_end' in the search, with the
        // value in seconds.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "session_duration",
            "int64",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The total session duration in seconds.");

        // Range filters on it become 'seslength_start' and 'seslength_end', the page count bounds
        // of the search.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "num_pages",
            "int32",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The total number of pages in this session.");

        // Equality on this column has no search counterpart in BuildWebsiteSearchText, so it
        // counts as untranslatable.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "uid",
            "string",
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The identifier Inspectlet uses for the visitor, reported as text.");

        // Equality filters on it go to the search as 'ipaddress'.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "ip",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The visitor's IP address.");

        // Equality filters on it go to the search under the same name, 'browser'.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "browser",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The visitor's browser's major family name.");

        // The dotted argument 'referrer.source' reads a nested element; equality filters on the
        // column go to the search as 'trafficsource'.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "referrer_source",
            "string",
            true,
            null,
            null,
            null,
            "referrer.source",
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The referring traffic source of this session, as free text.");

        // Not mapped into the search, so filtering on the user agent makes a pushed count
        // impossible.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "useragent",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The visitor's browser's complete user agent string.");

        // An equality filter with a boolean value becomes the 'newold' search object; a
        // non-boolean value counts as untranslatable.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "new_visitor",
            "boolean",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "Whether this is the first session from this visitor on this website.");

        // Equality filters on it go to the search as 'showstarredonly'.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "starred",
            "boolean",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "Whether this session recording is starred.");

        // Stored as the full English name, while the search takes a two-letter code;
        // CountryCodesByName bridges the two in BuildWebsiteSearchText.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "country",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The visitor's country, as its full English name rather than as an ISO code.");

        // Filters on this column go to the search's 'startpage' through
        // SearchPageSearchFieldNames.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "landing_page",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The URL of the first page in the session.");

        // Filters on this column go to the search's 'exitpage'.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "exit_page",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The URL of the last page in the session.");

        // Equality filters on it go to the search as 'devices'.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "device_type",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The type of device used during this visit (desktop/phone).");

        // Equality filters on it go to the search as 'displayname'.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "display_name",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The visitor's display name, as sent in when identifying the visitor from client-side JavaScript.");

        // Width and height have no search counterpart; filters on them count as untranslatable.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "page_width",
            "int32",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The browser page width.");

        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "page_height",
            "int32",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "The browser page height.");

        // Kept as text and not mapped into the search.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "mltimebucket",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "Reported by Inspectlet without a documented meaning, and carried through as text.");

        // Not mapped into the search; filters on it count as untranslatable.
        AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            "sessionlink",
            "string",
            true,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            canFilterServerSide: true,
            documentation: "A guest-accessible, sharable URL to watch this session recording.");
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Configure the URL to use in the requests.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Execution parameters to retrieve any Draritix SQL Server environment variables.</param>
    /// <param name="sqlExecutionStep">Current execution step.</param>
    public override void CheckUrls(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Configure URLs of Inspectlet provider.",
            "itgenisl001");

        // The fixed API root for this provider; relative paths used in this class, such as
        // '/websites' in GetWebsites, are requested under it.
        SetApiBaseUrl(
            owner,
            executionOptions,
            "https://api.inspectlet.com/v1");

        // The base implementation runs after the root is set.
        base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Login to service for provider.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Execution parameters.</param>
    /// <param name="sqlExecutionStep">Current execution step.</param>
    /// <param name="credentials">Credentials to use during login.</param>
    /// <returns>true when login was successful; false otherwise.</returns>
    protected override bool Login(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Credentials credentials)
    {
        // No login exchange is made here: the credentials travel with every request through
        // AddAuthenticationToRequest, so a wrong token only shows up when the first request is
        // refused.
        return true;
    }

    /// <summary>
    /// Extra actions after the core 'open' part has been executed (when an open connection is required).
    /// </summary>
    /// <remarks>
    ///   <para>Retrieves the websites of the account.</para>
    /// </remarks>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Execution parameters.</param>
    /// <param name="sqlExecutionStep">Step requesting the action.</param>
    /// <param name="context">Context within 'open' is called.</param>
    protected override void OnAfterOpenInternal(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string? context)
    {
        // The base open steps run first, before the website list is requested.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Retrieve post-logon info on Inspectlet provider.",
            "itgenisl002");

        // Fills the website cache during open, so partitions are known once the connection is
        // open; an exception from that request propagates out of open.
        GetWebsites(owner, executionOptions, sqlExecutionStep);

        // The null-forgiving operator only silences the compiler warning; nothing here checks that
        // the e-mail is present.
        string email =
            GetUserLogOnCode(owner, executionOptions)!;

        // A checksum of the e-mail, not the address itself, goes into the data container id below.
        string emailChecksum =
            Draritix.Basics.Encryption.DetermineChecksum(
                owner,
                executionOptions,
                email);

        // The account is the login. Two connections with the same e-mail address see the same
        // sessions, so they share one cache of the data container. The API token is left out,
        // since it is the secret.
        SetDataContainerId(
            owner,
            executionOptions,
            () => $"inspectlet/{emailChecksum}");
    }

    /// <summary>
    /// Adds the authentication for Inspectlet to the request.
    /// </summary>
    /// <remarks>
    /// The API uses basic authentication with your Inspectlet account e-mail address and your personal
    /// API token as user name and password.
    /// </remarks>
    protected override void AddAuthenticationToRequest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IDraritixHttpRequest request)
    {
        // Read on every request rather than kept from open, so the header always uses the current
        // logon code.
        string email =
            GetUserLogOnCode(owner, executionOptions);

        // A missing e-mail is reported before a missing token, each with its own code and its own
        // translated message and hint.
        if (string.IsNullOrEmpty(email))
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenisl003",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_spe004_user_message"),
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_spe004_hint"));
        }

        // Password is the API token; an empty token is refused here before any request leaves.
        if (string.IsNullOrEmpty(Password))
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenisl004",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_spe005_user_message"),
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_spe005_hint"));
        }

        // The 'user:password' form of basic authentication, with the e-mail as user and the API
        // token as password.
        string credentialsText = email + ":" + Password;

        // UTF-8 without a byte-order mark, so non-ASCII characters in the e-mail or token are sent
        // as UTF-8 bytes with no BOM bytes in front of the credentials.
        string credentialsBase64 =
            Convert.ToBase64String(EncodingUtility.Utf8NoBom.GetBytes(credentialsText));

        // Added as 'Authorization: Basic ' followed by the Base64 text.
        request.Headers.Add(
            Microsoft.Net.Http.Headers.HeaderNames.Authorization,
            "Basic " + credentialsBase64);
    }

    /// <summary>
    /// Is true indicating that the provider supports partitions: the websites.
    /// </summary>
    public override bool SupportsPartitions
    {
        get
        {
            // The partitions are the websites returned by GetWebsites, and the session paths carry
            // '{wid}' for them.
            return true;
        }
    }

    /// <summary>
    /// Is false indicating that the provider does not support that no website is selected.
    /// </summary>
    public override bool SupportsNoSelectedPartitions
    {
        // The sessions, tags and pages paths all contain '{wid}', so without a website there is no
        // URL to read them from.
        get
        {
            // Needs at least one website to read the sessions of.
            return false;
        }
    }

    /// <summary>
    /// Is true indicating that the provider supports multiple websites (and not only one at a time).
    /// </summary>
    public override bool SupportsMultipleSelectedPartitions
    {
        get
        {
            // The same query runs against each selected website and the results are merged.
            return true;
        }
    }

    /// <summary>
    /// Is true indicating that the data model does not change with databases or tenants, is not adapted to instance, etc.
    /// </summary>
    public override bool IsDataModelStatic
    {
        get
        {
            // RegisterDataContainerMetadata registers the same tables and columns for every
            // account and never reads from the connection to do so.
            return true;
        }
    }

    /// <summary>
    /// Is driver supporting child (or inverse) exists filters for correlated sub queries possible.
    /// </summary>
    public override bool SupportsChildExistsFilters
    {
        get
        {
            // Child-exists filters from sessions to tags or pages are turned into search
            // conditions by PushChildExistsSearchFilters.
            return true;
        }
    }

    /// <summary>
    /// Gets string replaced onURL for partition code.
    /// </summary>
    /// <remarks>
    /// Inspectlet puts the website ID into the path rather than into the URL as a setting.
    /// </remarks>
    public override string ServiceUrlPartitionPlaceHolder
    {
        get
        {
            // Replaced by the partition code in every service URL; 'websites/{wid}/sessions' with
            // partition '123' becomes 'websites/123/sessions'.
            return WebsiteIdPlaceholder;
        }
    }

    #endregion

    #region Partitions

    /// <summary>
    /// The websites in the account, they are the partitions.
    /// </summary>
    /// <remarks>
    /// Obtained with one request and kept for the life of this provider instance.
    /// </remarks>
    private List<(string code, string label, DateTime? dateAdded)> GetWebsites(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // Double-checked locking: the outer test avoids the lock once the list exists, and the
        // inner test stops a thread that waited on the lock from requesting the websites again
        // after another thread has filled the field.
        if (Websites == null)
        {
            lock (WebsitesLock)
            {
                if (Websites == null)
                {
                    // No parameters and no query object go with this request, so no filter of a
                    // running query can narrow the website list.
                    ParameterList parameters = null;
                    QueryObject queryObject = null;

                    // Cache settings come from PredefinedCacheSettings.AllUserDisabledSettings
                    // merged with CacheType.Temporary, not from the execution options as the data
                    // reads in FetchDataOnePartition do.
                    CacheSettings cacheSettings =
                        PredefinedCacheSettings
                            .AllUserDisabledSettings
                            .ClonePredefinedAndMerge(
                                owner,
                                executionOptions,
                                CacheType.Temporary,
                                IsPublicDataSource);

                    // The path '/websites' is relative to the root set in CheckUrls. Retry on
                    // connection loss is allowed, and preventRetryOnAuthenticationFailure is
                    // false.
                    JToken jsonData =
                        GetAndDeserializeJson<JToken>(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            "/websites",
                            parameters,
                            out _,
                            out _,
                            null,
                            queryObject: queryObject,
                            partitionCode: null,
                            cacheSettings,
                            allowRetryOnConnectionLoss: true,
                            preventRetryOnAuthenticationFailure: false,
                            "application/json",
                            WebsitesEntityName);

                    List<(string code, string label, DateTime? dateAdded)> websites = new();

                    // A missing or non-array 'response' leaves the list empty; that empty list is
                    // still stored in Websites below, so it is kept and not asked for again.
                    JArray responses = jsonData?["response"] as JArray;

                    if (responses != null)
                    {
                        foreach (JToken website in responses)
                        {
                            // Taken as text whatever its JSON type, since partition codes are
                            // strings; a numeric 123 becomes '123'.
                            string code = website["wid"]?.ToString();
                            string siteName = website["site_name"]?.ToString();

                            DateTime? dateAdded = null;

                            // 'date_added' holds Unix seconds. A missing element, text that is not
                            // an integer, zero or a negative number leaves dateAdded null instead
                            // of producing the epoch start.
                            if (long.TryParse(website["date_added"]?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long dateAddedEpoch)
                                && dateAddedEpoch > 0)
                            {
                                dateAdded = DateTimeOffset.FromUnixTimeSeconds(dateAddedEpoch).UtcDateTime;
                            }

                            // A website without a 'wid' cannot be a partition and is dropped; a
                            // missing 'site_name' falls back to the code, so each partition has a
                            // label.
                            if (!string.IsNullOrEmpty(code))
                            {
                                websites.Add((code, siteName ?? code, dateAdded));
                            }
                        }
                    }

                    // Assigned only after the list is complete, so a thread passing the unlocked
                    // test never sees a half-filled list. If the request throws, Websites stays
                    // null and the next call tries again.
                    Websites = websites;
                }
            }
        }

        return Websites;
    }

    /// <summary>
    /// Retrieve list of partitions in system.
    /// </summary>
    /// <param name="owner">Owner causing retrieval.</param>
    /// <param name="executionOptions">Database options during execution.</param>
    /// <param name="sqlExecutionStep">The execution step to execute.</param>
    /// <param name="failWhenPartitionListNotAvailable">Fail when the partition list is not available.</param>
    /// <returns>The websites as partitions, or no partition information when not connected.</returns>
    /// <remarks>
    /// Retrieved partitions are cached for this data provider instance.
    /// </remarks>
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool failWhenPartitionListNotAvailable)
    {
        ActionResultStatus status;
        PartitionInfo partitionInformation;

        // Without an open connection the method answers Incapable instead of requesting anything;
        // OnAfterOpenInternal normally filled the website list already.
        if (IsOpened)
        {
            var websites = GetWebsites(owner, executionOptions, sqlExecutionStep);

            PartitionCollection packages = new(websites.Count + 1);

            bool isFirst = true;

            foreach ((string code, string label, DateTime? dateAdded) in websites)
            {
                // With no explicit selection only the first website is selected; otherwise a
                // website is selected when its code is in SelectedPartitionCodes. With websites
                // '11', '22' and '33' and no selection, '11' is selected and the other two are
                // listed but not selected.
                bool isSelectedPartition =
                    SelectedPartitionCodes == null
                        ? isFirst
                        : SelectedPartitionCodes.Contains(code);

                // The first website returned is the default whatever the selection, so at most one
                // partition is marked as selected by default.
                bool isUserSelectedPartition = isFirst;
                isFirst = false;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Register website '{label}' as a partition.",
                    "itgenisl005");

                // The code is passed as both identifier arguments, and the label as label,
                // description and forced label. allowWrite is false, matching a provider that only
                // reads.
                Partition package =
                    new(
                        owner,
                        executionOptions,
                        code,
                        code,
                        label,
                        description: label,
                        allowWrite: false,
                        isSelected: isSelectedPartition,
                        isSelectedByDefault: isUserSelectedPartition,
                        forcedLabel: label,
                        createdUtc: dateAdded);

                // A website whose use is not licensed is left out when it is not selected. When it
                // is selected, the whole call fails with a licence exception, so a query does not
                // run on fewer websites than were chosen.
                if (IsPartitionUseLicensed(
                    owner,
                    executionOptions,
                    Draritix.Basics.Application.GetMyApp(owner, executionOptions),
                    DataContainerId,
                    package,
                    out _))
                {
                    packages.Add(
                        owner,
                        executionOptions,
                        package);
                }
                else if (isSelectedPartition)
                {
                    throw new DraritixLicenceException(
                        owner,
                        executionOptions,
                        "itgenisl006",
                        FormatSafe(
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_lic262_user_message_par1"),
                            package.Label),
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_lic262_hint"));
                }
            }

            // Only licensed websites reach packages, so if the first website is unlicensed and not
            // selected, no default partition remains and this array is empty.
            string[] loggedOnPartitions =
                packages
                    .Where(i => i.IsSelectedByDefault)
                    .Select(i => i.Code)
                    .ToArray();

            partitionInformation =
                new(
                    owner,
                    executionOptions,
                    Manager,
                    this,
                    packages,
                    loggedOnPartitions);

            // The same default codes are stored on the provider as well as inside the returned
            // PartitionInfo.
            UserInitialPartitions = loggedOnPartitions;

            status = ActionResultStatus.Successful;
        }
        else
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Get partitions uncached not possible since provider not open.",
                "itgenisl007");

            partitionInformation = null;

            // Incapable with null partition information tells the caller that nothing was
            // determined, without throwing.
            status = ActionResultStatus.Incapable;
        }

        return new(status, partitionInformation);
    }

    #endregion

    #region Data retrieval

    /// <summary>
    /// Fetch the data of one website.
    /// </summary>
    /// <remarks>
    /// The websites, a single session and the tags or pages of a single session are read with one request.
    /// Sessions, and the tags and pages of all sessions, are read page by page with the session search,
    /// to which the filters are passed. A filter on one session ID reads the tags or pages of that session only.
    /// </remarks>
    protected override IEnumerable<NamedArray> FetchDataOnePartition(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string serviceUrl,
        string partitionCode,
        string basePath,
        List<JsonWalkInfo> allFieldTypes,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        SqlExecutionStep sqlExecutionStep,
        string callSafeNameOverrule,
        HashSet<string> selectFields,
        NamedArrayPool namedArrayPool)
    {
        // The websites list is read with one GET of the service URL, not from the cached Websites
        // field, so this read follows the cache settings of the execution options.
        if (objectDefinition.SchemaName == ProviderName
            && objectDefinition.TableName == WebsitesEntityName)
        {
            // Each Inspectlet branch below starts with this check before any request is made.
            ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCode, objectDefinition, queryObject, parameters, true);

            CacheSettings cacheSettings =
                HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

            // A null element name makes GetResponseArray return 'response' itself, which for this
            // endpoint is the array of websites; any other shape gives null and no rows.
            JArray websites =
                GetResponseArray(
                    GetAndDeserializeJson<JToken>(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        serviceUrl,
                        parameters,
                        out ExecutionStatistics statistics,
                        out _,
                        objectDefinition,
                        queryObject,
                        partitionCode,
                        cacheSettings,
                        true,
                        false,
                        "application/json",
                        callSafeNameOverrule),
                    null);

            // Rows are gathered into a list and yielded only after extraction and the I/O
            // accounting, so the statistics are complete before the caller sees the first row.
            List<NamedArray> namedArrays = new();

            if (websites != null)
            {
                long rows =
                    ExtractRowsFromJsonData(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        parameters,
                        namedArrays,
                        null,
                        allFieldTypes,
                        JsonValueRef.Of(owner, executionOptions, websites),
                        fields,
                        new AdditionalResultInformation(),
                        partitionCode,
                        selectFields,
                        serviceUrl,
                        callSafeNameOverrule,
                        namedArrayPool);

                IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, statistics, rows);
            }

            foreach (NamedArray namedArray in namedArrays)
            {
                yield return namedArray;
            }
        }
        else if (objectDefinition.SchemaName == ProviderName
                 && objectDefinition.TableName == TableSessionById)
        {
            ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCode, objectDefinition, queryObject, parameters, true);

            // Replaces only '{wid}': '.../websites/{wid}/sessions/{sid}' with partition '123'
            // becomes '.../websites/123/sessions/{sid}', while '{sid}' is left untouched by this
            // line.
            string url =
                string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder)
                    ? serviceUrl
                    : serviceUrl.Replace(ServiceUrlPartitionPlaceHolder, partitionCode);

            CacheSettings cacheSettings =
                HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

            // The session object sits directly in 'response'. When the response is missing or
            // holds anything but an object, the branch yields no rows.
            JToken session =
                GetAndDeserializeJson<JToken>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    url,
                    parameters,
                    out ExecutionStatistics statistics,
                    out _,
                    objectDefinition,
                    queryObject,
                    partitionCode,
                    cacheSettings,
                    true,
                    false,
                    "application/json",
                    callSafeNameOverrule)?["response"];

            if (session is JObject)
            {
                foreach (var (namedArray, _) in
                    ExtractRowFromJsonData(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        parameters,
                        null,
                        allFieldTypes,
                        JsonValueRef.Of(owner, executionOptions, session),
                        partitionCode,
                        url,
                        callSafeNameOverrule,
                        namedArrayPool))
                {
                    // Here I/O rows are counted one at a time as each row is yielded, whereas the
                    // list-based branches count a whole batch at once.
                    IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, statistics, 1);

                    yield return namedArray;
                }
            }
        }
        else if (objectDefinition.SchemaName == ProviderName
                 && (objectDefinition.TableName == TableSessionTagsBySessionId
                     || objectDefinition.TableName == TableSessionPagesBySessionId))
        {
            ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCode, objectDefinition, queryObject, parameters, true);

            string url =
                string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder)
                    ? serviceUrl
                    : serviceUrl.Replace(ServiceUrlPartitionPlaceHolder, partitionCode);

            // Picks the element of the session that holds the rows; the two table functions differ
            // only in this name.
            string childName =
                objectDefinition.TableName == TableSessionTagsBySessionId
                    ? "tags"
                    : "pages";

            // FetchDataForSessions performs one GET of the session and returns its tags or pages
            // as a finished list.
            foreach (NamedArray namedArray in FetchDataForSessions(owner, executionOptions, sqlExecutionStep, url, childName, allFieldTypes, objectDefinition, fields, queryObject, parameters, partitionCode, callSafeNameOverrule, selectFields, namedArrayPool))
            {
                yield return namedArray;
            }
        }
        else if (objectDefinition.SchemaName == ProviderName
                 && (objectDefinition.TableName == SessionTagsEntityName
                     || objectDefinition.TableName == SessionPagesEntityName)
                 && TryGetSingleSessionId(queryObject, out long sessionId))
        {
            // TryGetSingleSessionId in the branch condition sends a tags or pages query that pins
            // exactly one sid to a single-session GET, instead of the search over all sessions of
            // the website in the next branch.
            ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCode, objectDefinition, queryObject, parameters, true);

            string url =
                string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder)
                    ? serviceUrl
                    : serviceUrl.Replace(ServiceUrlPartitionPlaceHolder, partitionCode);

            // Everything from '?' on is cut before the session id is appended, so the id lands in
            // the path: '.../websites/123/sessions?x=1' with sid 42 becomes
            // '.../websites/123/sessions/42'.
            int queryStart = url.IndexOf('?');

            string sessionUrl =
                (queryStart < 0 ? url : url.Substring(0, queryStart))
                + "/"
                + sessionId.ToString(CultureInfo.InvariantCulture);

            // Chooses 'tags' or 'pages' by table, just as the table-function branch does.
            string childName =
                objectDefinition.TableName == SessionTagsEntityName
                    ? "tags"
                    : "pages";

            foreach (NamedArray namedArray in FetchDataForSessions(owner, executionOptions, sqlExecutionStep, sessionUrl, childName, allFieldTypes, objectDefinition, fields, queryObject, parameters, partitionCode, callSafeNameOverrule, selectFields, namedArrayPool))
            {
                yield return namedArray;
            }
        }
        else if (objectDefinition.SchemaName == ProviderName
                 && (objectDefinition.TableName == SessionsEntityName
                     || objectDefinition.TableName == SessionTagsEntityName
                     || objectDefinition.TableName == SessionPagesEntityName))
        {
            // Paged session search, used for Sessions and for the tag and page tables when no
            // single sid pins the query.
            ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCode, objectDefinition, queryObject, parameters, true);

            string url =
                string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder)
                    ? serviceUrl
                    : serviceUrl.Replace(ServiceUrlPartitionPlaceHolder, partitionCode);

            AdditionalResultInformation additionalResultInformation = new();

            // Counts the rows produced (tags or pages for the child tables, sessions otherwise),
            // and the row limit is tested against it; sessionsRead and pagesRead only feed the
            // trace.
            long rowsExposed = 0;
            long sessionsRead = 0;
            int pagesRead = 0;
            int pageNumber = 1;
            // Stays null until a page carries 'sessions_count'; it is used for the trace only.
            long? sessionsKnown = null;

            // Built once and sent unchanged with every page; filters it cannot express are left
            // out of it.
            string searchText = BuildWebsiteSearchText(owner, executionOptions, objectDefinition, queryObject);

            bool hasMore;

            do
            {
                // The body is a flat JSON object of strings such as
                // {"limit":"10000","page":"2","search":"..."}; the search is itself serialized
                // JSON carried as a string value, so it is encoded twice.
                Dictionary<string, string> requestParameters = new()
                {
                    ["limit"] = PageSize.ToString(CultureInfo.InvariantCulture),
                    ["page"] = pageNumber.ToString(CultureInfo.InvariantCulture)
                };

                // With no translatable filter the 'search' key is omitted entirely, which asks for
                // all sessions of the website.
                if (!string.IsNullOrEmpty(searchText))
                {
                    requestParameters["search"] = searchText;
                }

                CacheSettings cacheSettings =
                    HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

                // Posted as UTF-8 JSON without a byte-order mark; both media type arguments are
                // JSON.
                JToken document =
                    PostTyped<JToken>(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        "READ",
                        url,
                        null,
                        EncodingUtility.Utf8NoBom.GetBytes(JsonConvert.SerializeObject(requestParameters)),
                        null,
                        cacheSettings,
                        objectDefinition,
                        queryObject,
                        true,
                        parameters,
                        out ExecutionStatistics statistics,
                        out _,
                        partitionCode,
                        null,
                        "application/json",
                        "application/json; charset=utf-8",
                        callSafeNameOverrule);

                pagesRead++;

                // Taken from the first page that carries the count; later pages do not overwrite
                // it.
                if (!sessionsKnown.HasValue)
                {
                    sessionsKnown = (long?)document?["response"]?["sessions_count"];
                }

                // A page without a 'sessions' array counts as empty, which also ends the loop,
                // since 0 is below PageSize.
                JArray sessions = GetResponseArray(document, "sessions") ?? new JArray();

                sessionsRead += sessions.Count;

                JArray rowsData;

                // For the tag and page tables each session is flattened into its children, so a
                // page of 10000 sessions can produce more or fewer than 10000 rows, including none
                // when no session has tags.
                if (objectDefinition.TableName == SessionTagsEntityName)
                {
                    rowsData = ExpandSessionChildren(sessions, "tags");
                }
                else if (objectDefinition.TableName == SessionPagesEntityName)
                {
                    rowsData = ExpandSessionChildren(sessions, "pages");
                }
                else
                {
                    rowsData = sessions;
                }

                List<NamedArray> namedArrays = new();

                long rows =
                    ExtractRowsFromJsonData(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        parameters,
                        namedArrays,
                        null,
                        allFieldTypes,
                        JsonValueRef.Of(owner, executionOptions, rowsData),
                        fields,
                        additionalResultInformation,
                        partitionCode,
                        selectFields,
                        url,
                        callSafeNameOverrule,
                        namedArrayPool);

                // The I/O rows counted are the rows extracted from this page, not the sessions
                // read.
                IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, statistics, rows);

                rowsExposed += rows;

                // This page's rows are yielded before the next request, so a consumer that stops
                // reading early keeps the later pages from being requested.
                foreach (NamedArray namedArray in namedArrays)
                {
                    yield return namedArray;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieved page {pagesRead:N0} of Inspectlet sessions, {sessionsRead:N0} sessions so far of {sessionsKnown:N0} known ({rowsExposed:N0} rows exposed).",
                    "itgenisl008");

                // Pages are numbered from 1, the value sent with the first request.
                pageNumber++;

                // A full page means there may be more. With PageSize 10000 and 25000 matching
                // sessions the pages hold 10000, 10000 and 5000 and three requests are made; with
                // exactly 20000 a third request returns no sessions before the loop ends.
                hasMore = sessions.Count >= PageSize;

                // Tested after the page's rows were yielded, so the last page can push rowsExposed
                // past the limit: a limit of 15000 on Sessions stops after the second page, with
                // 20000 rows produced.
                if (queryObject?.EffectiveMaximumNumberOfRows != null
                    && rowsExposed >= queryObject.EffectiveMaximumNumberOfRows.Value)
                {
                    hasMore = false;
                }
            }
            while (hasMore);
        }
        else
        {
            // Any other table goes through the generic JSON fetch of the base class.
            foreach (NamedArray namedArray in base.FetchDataOnePartition(owner, executionOptions, serviceUrl, partitionCode, basePath, allFieldTypes, objectDefinition, fields, queryObject, parameters, sqlExecutionStep, callSafeNameOverrule, selectFields, namedArrayPool))
            {
                yield return namedArray;
            }
        }
    }

    /// <summary>
    /// Fetch the tags or pages of one session of Inspectlet.
    /// </summary>
    /// <param name="owner">Executing party.</param>
    /// <param name="executionOptions">Options of execution.</param>
    /// <param name="sqlExecutionStep">The execution step this source describes.</param>
    /// <param name="serviceUrl">URL of the session.</param>
    /// <param name="childName">Name of the element of the session holding the rows: 'tags' or 'pages'.</param>
    /// <param name="allFieldTypes">Fields to extract.</param>
    /// <param name="objectDefinition">Entity selected from.</param>
    /// <param name="fields">Complete definition of columns.</param>
    /// <param name="queryObject">Additional filtering, sorting, due to query execution parameters.</param>
    /// <param name="parameters">Parameters passed to the query.</param>
    /// <param name="partitionCode">The website read from.</param>
    /// <param name="callSafeNameOverrule">Optional text to use as name when handling this source. Needed in case of parallel execution.</param>
    /// <param name="selectFields">Case insensitive set of field names to really select, null for all.</param>
    /// <param name="namedArrayPool">Pool of named arrays to prevent re-allocation of memory of same size.</param>
    /// <returns>Relevant data from the JSON result.</returns>
    private List<NamedArray> FetchDataForSessions(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string serviceUrl,
        string childName,
        List<JsonWalkInfo> allFieldTypes,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        string partitionCode,
        string callSafeNameOverrule,
        HashSet<string> selectFields,
        NamedArrayPool namedArrayPool)
    {
        // Cache settings follow the execution options, as in the other data reads.
        CacheSettings cacheSettings =
            HttpWorkerConfig
                .GetCacheSettingsFromExecutionOptions(
                    owner,
                    executionOptions,
                    IsPublicDataSource);

        // One GET of the session URL built by the caller; its 'response' holds the session with
        // its 'tags' and 'pages' arrays.
        var sessions =
            GetAndDeserializeJson<JToken>(
                owner,
                executionOptions,
                sqlExecutionStep,
                serviceUrl,
                parameters,
                out ExecutionStatistics statistics,
                out _,
                objectDefinition,
                queryObject,
                partitionCode,
                cacheSettings,
                true,
                false,
                "application/json",
                callSafeNameOverrule)?["response"];

        List<NamedArray> namedArrays = new();

        // Anything but an object in 'response' returns an empty list. Wrapping the object in a
        // one-element array lets it take the same ExpandSessionChildren and extraction path as a
        // page of search results.
        if (sessions is JObject jObject)
        {
            // The single session is turned into rows of its tags or pages.
            JArray asArray = ExpandSessionChildren(new JArray(jObject), childName);

            var allRows =
                ExtractRowsFromJsonData(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectDefinition,
                    queryObject,
                    parameters,
                    namedArrays,
                    null,
                    allFieldTypes,
                    JsonValueRef.Of(owner, executionOptions, asArray),
                    fields,
                    new(),
                    partitionCode,
                    selectFields,
                    serviceUrl,
                    callSafeNameOverrule,
                    namedArrayPool);

            // I/O rows are counted as the tag or page rows extracted, not as the one session read.
            IncreaseLogicalSessionIORows(
                owner,
                executionOptions,
                sqlExecutionStep,
                statistics,
                allRows);
        }

        // Returns a finished list rather than yielding, so the request and the accounting complete
        // before the caller iterates.
        return namedArrays;
    }

    /// <summary>
    /// Returns the array in the 'response' element, or in the named element within it.
    /// </summary>
    private static JArray GetResponseArray(JToken document, string elementName)
    {
        // A null document gives a null response, and from it a null result instead of an
        // exception.
        JToken response = document != null ? document["response"] : null;

        // With no element name the 'response' itself must be the array, as for '/websites'; with
        // 'sessions' the array is read from 'response.sessions'. A value that is not an array
        // gives null.
        if (elementName == null)
        {
            return response as JArray;
        }

        return (response != null ? response[elementName] : null) as JArray;
    }

    /// <summary>
    /// Turns the tags or pages of each session into rows, each carrying the session's own columns.
    /// </summary>
    private static JArray ExpandSessionChildren(JArray sessions, string childName)
    {
        // The result holds the child tokens themselves, not copies, so the input sessions lose
        // nothing but their children are changed in place below.
        JArray rows = new JArray();

        foreach (JToken session in sessions)
        {
            // The session's values are read once per session. 'sid' is cast to long?, so a missing
            // 'sid' becomes null on every child row.
            long? sessionId = (long?)session["sid"];
            JToken dateStartSession = session["date_start_session"];
            JToken dateEndSession = session["date_end_session"];
            JToken sessionDuration = session["session_duration"];
            JToken visitorId = session["uid"];
            JToken ipAddress = session["ip"];

            // A session without the child element, or with something other than an array there,
            // adds no rows and so does not appear in the tag or page tables at all.
            if (session[childName] is JArray children)
            {
                foreach (JToken child in children)
                {
                    // Only object children receive the session values. The copied keys are 'sid'
                    // plus the JSON keys of the columns AddSessionColumns registers, so adding a
                    // carried column means changing both places.
                    if (child is JObject childObject)
                    {
                        childObject["sid"] = sessionId;
                        // Each value is deep-cloned, so every row holds its own token instead of
                        // one shared with the session.
                        childObject["date_start_session"] = dateStartSession?.DeepClone();
                        childObject["date_end_session"] = dateEndSession?.DeepClone();
                        childObject["session_duration"] = sessionDuration?.DeepClone();
                        childObject["uid"] = visitorId?.DeepClone();
                        childObject["ip"] = ipAddress?.DeepClone();
                    }

                    // A child that is not an object, such as a bare string, is still added as a
                    // row but carries no session values.
                    rows.Add(child);
                }
            }
        }

        return rows;
    }

    /// <summary>
    /// Finds the session ID when the query is limited to exactly one session.
    /// </summary>
    private static bool TryGetSingleSessionId(QueryObject queryObject, out long sessionId)
    {
        // Set to 0 on every path, so a false return leaves a defined value.
        sessionId = 0;

        // An OR anywhere could admit other sessions, so only filters joined entirely by AND can
        // pin one session; a null query object cannot.
        if (queryObject == null || !queryObject.AreAllFiltersAnd)
        {
            return false;
        }

        // Only equality filters with a value on a column named 'sid' (any letter case) count; 'sid
        // > 5' does not.
        SimpleFilter[] sessionFilters =
            queryObject
                .GetAllFilters()
                .Where(f => f.CompareOperator == CompareOperator.Equals
                            && f.Value != null
                            && string.Equals(f.Field?.Name, "sid", StringComparison.OrdinalIgnoreCase))
                .ToArray();

        // No match, or two or more, even 'sid = 42 AND sid = 42', falls back to the full search,
        // as one id is needed to build one URL.
        if (sessionFilters.Length != 1)
        {
            return false;
        }

        try
        {
            // The value can arrive as another type: the text '42' converts to 42, while 'abc'
            // (FormatException) or a number beyond the range of long (OverflowException) makes the
            // method return false, so the paged search runs instead.
            sessionId = Convert.ToInt64(sessionFilters[0].Value, CultureInfo.InvariantCulture);
            return true;
        }
        catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
        {
            return false;
        }
    }

    #endregion

    #region Aggregates

    /// <summary>
    /// Is the default data container able to provide aggregates (see FetchAggregates) - yes.
    /// </summary>
    public override bool SupportsAggregatePushdown
    {
        get
        {
            // Only a count on the Sessions table is actually answered; FetchAggregatesInternal
            // reports Incapable for everything else.
            return true;
        }
    }

    /// <summary>
    /// Which of the allowed calls is preferred for counting rows - the cheaper one.
    /// </summary>
    public override RowCountCost GetRowCountCost(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        bool withFilter)
    {
        // A count spends one call per website, whatever it counts.
        return RowCountCost.OneRequest;
    }

    /// <summary>
    /// See IJsonDataProvider.FetchAggregates.
    /// </summary>
    /// <remarks>
    /// Inspectlet's sessions search returns 'sessions_count', the number of sessions which matched the
    /// search, next to the sessions themselves. Only count(*) on the sessions table is answered this way.
    ///
    /// Every filter has to be expressed in the platform's search; otherwise, and when a child-exists
    /// condition is present, the count is not pushed, since it would be too high.
    /// </remarks>
    protected override (ActionResultStatus, object[]) FetchAggregatesInternal(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        EntityFieldCollection entityFields,
        QueryObject? queryObject,
        ParameterList? parameters,
        AggregateRequest[] aggregateRequests)
    {
        // With no aggregates requested, Incapable is returned without any request.
        if (aggregateRequests == null || aggregateRequests.Length == 0)
        {
            return new(ActionResultStatus.Incapable, null);
        }

        // The full name serves both for the trace messages and to look the table up again in the
        // metadata.
        string datasetName = entityFields.GetFullQualifiedName(owner, executionOptions);

        // Only a count is answered by the platform.
        foreach (AggregateRequest aggregateRequest in aggregateRequests)
        {
            // One non-Count request makes the whole batch Incapable, so a count together with a
            // maximum is not pushed at all. Any Count request passes this check, whatever column
            // it names.
            if (aggregateRequest.Function != AggregateFunction.Count)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"No aggregate pushed to '{datasetName}': '{aggregateRequest}' is not answered by this platform - it has no server-side ordering to answer an extreme row with.",
                    "itgenagg019");

                return new(ActionResultStatus.Incapable, null);
            }
        }

        // The definition is looked up by name, so that the schema, table and service URL
        // registered for it can be checked below.
        ObjectDefinition definition = GetDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep)
            .GetObjectDefinitionByName(
                owner,
                executionOptions,
                sqlExecutionStep,
                datasetName);

        ODataObjectDefinition objectDefinition = definition as ODataObjectDefinition;

        // Only Sessions qualifies: 'sessions_count' counts sessions, while the tag and page tables
        // have more or fewer rows than sessions. Without a select URL no request can be built.
        if (objectDefinition is null
            || definition.SchemaName != ProviderName
            || definition.TableName != SessionsEntityName
            || string.IsNullOrEmpty(objectDefinition.ServiceUrlForSelect))
        {
            return new(ActionResultStatus.Incapable, null);
        }

        // A child-exists condition narrows the sessions counted; it is not pushed.
        if (queryObject?.ChildExistsFilters?.Count > 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"No aggregate pushed to '{datasetName}': a child-exists condition is present, which this method has not been measured against.",
                "itgenagg020");

            return new(ActionResultStatus.Incapable, null);
        }

        // Every filter must be expressed in the search, otherwise the count would be too high.
        int untranslatableSelectionCount;
        // The same translation as the data path, but here the number of left-out filters decides:
        // an unknown country name or any filter on 'useragent' makes it 1, and the count is not
        // pushed.
        string websiteSearchText =
            BuildWebsiteSearchText(owner, executionOptions, objectDefinition, queryObject, out untranslatableSelectionCount);

        if (untranslatableSelectionCount > 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"No aggregate pushed to '{datasetName}': {untranslatableSelectionCount:N0} filter(s) could not be expressed for the platform, so it would answer over more rows than were asked for.",
                "itgenagg003");

            return new(ActionResultStatus.Incapable, null);
        }

        // The partitions the query names itself; null means the query does not restrict them.
        string[]? selectedPartitions = queryObject == null
            ? null
            : GetPartitionsFromQueryObject(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject);

        // With ForcePartitionsOutOfContext the query's own partitions are used, duplicates
        // removed; otherwise the partitions to query are intersected with them. Partitions '11'
        // and '22' to query and a query naming '22' and '33' leave only '22'.
        string[] partitionsToQuery =
            executionOptions.ForcePartitionsOutOfContext && selectedPartitions != null
                ? selectedPartitions.Distinct().ToArray()
                : (GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition) ?? Array.Empty<string>())
                      .Where(i => selectedPartitions == null || selectedPartitions.Contains(i))
                      .ToArray();

        // No website to ask means no count can be given.
        if (partitionsToQuery.Length == 0)
        {
            return new(ActionResultStatus.Incapable, null);
        }

        CacheSettings cacheSettings =
            HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

        long result = 0;
        // Checked non-empty above, so this throw only guards the nullable type.
        string baseUrl =
            objectDefinition.ServiceUrlForSelect
            ?? throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenisl011",
                "Missing service URL for select.");

        foreach (string partitionCode in partitionsToQuery)
        {
            // Gives a non-null code for this partition; it replaces '{wid}' and is passed on with
            // the request.
            string partitionCodeNotNullable = GetPartitionCodeNotNull(partitionCode, objectDefinition);

            string serviceUrl =
                !string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder)
                    ? baseUrl.Replace(ServiceUrlPartitionPlaceHolder, partitionCodeNotNullable)
                    : baseUrl;

            // One session per page is enough: only 'sessions_count' is used.
            Dictionary<string, string> requestParameters = new()
            {
                ["limit"] = "1",
                ["page"] = "1"
            };

            // The same search text is sent to each website.
            if (!string.IsNullOrEmpty(websiteSearchText))
            {
                requestParameters["search"] = websiteSearchText;
            }

            // One POST per website with limit 1; the call is named '<dataset>/count' instead of
            // the dataset name used by data reads.
            JToken countDocument =
                PostTyped<JToken>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "READ",
                    serviceUrl,
                    null,
                    EncodingUtility.Utf8NoBom.GetBytes(JsonConvert.SerializeObject(requestParameters)),
                    null,
                    cacheSettings,
                    objectDefinition,
                    queryObject,
                    true,
                    parameters,
                    out var statistics,
                    out _,
                    partitionCodeNotNullable,
                    null,
                    "application/json",
                    "application/json; charset=utf-8",
                    $"{datasetName}/count");

            // A website whose answer lacks 'sessions_count' makes the whole result Incapable, even
            // if earlier websites were already counted; a partial sum is never returned.
            long? count = (long?)countDocument?["response"]?["sessions_count"];

            if (count is null)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"No aggregate pushed to '{datasetName}': the platform answered a search request with no 'sessions_count'.",
                    "itgenagg021");

                return new(ActionResultStatus.Incapable, null);
            }

            // The I/O rows are the sessions actually returned, 0 or 1 with limit 1, not the
            // counted number.
            long rows = (countDocument?["response"]?["sessions"] as JArray)?.Count ?? 0;

            IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, statistics, rows);

            // The counts of all websites are added: 120 sessions on one and 35 on another give
            // 155.
            result += count.Value;
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Pushed count(*) on '{datasetName}' to the platform's own 'sessions_count': {result:N0}.",
            "itgenagg008");

        // The single result value is the summed count, as a long.
        return new(ActionResultStatus.Successful, new object[] { result });
    }

    #endregion

    #region Inspectlet's invitation

    /// <summary>
    /// The driver's identifier within Draritix.
    /// </summary>
    public override Guid DiscoveryGroupId =>
        SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    /// <summary>
    /// The driver's name within Draritix.
    /// </summary>
    public override string DiscoveryGroupName =>
        "{res:fenladex_business_apps}";

    /// <summary>
    /// The driver's sorting order within Draritix.
    /// </summary>
    public override int DiscoveryGroupSortingOrder =>
        3000;

    /// <summary>
    /// The driver's 16x16 icon within Draritix.
    /// </summary>
    public override string DiscoveryGroupIconResourceName16 =>
        "business_apps_16.png";

    /// <summary>
    /// The driver's 32x32 icon within Draritix.
    /// </summary>
    public override string DiscoveryGroupIconResourceName32 =>
        "business_apps_32.png";

    /// <summary>
    /// The driver's sorting order within its group.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder =>
        4520;

    /// <summary>
    /// Is true: JSON paths use the new syntax.
    /// </summary>
    protected override bool UseNewJsonPathSyntax
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// The number of sessions requested per call.
    /// </summary>
    public override int PageSize
    {
        get
        {
            // Sent as 'limit' in every search request, and a page with this many sessions is taken
            // as a sign that more may follow.
            return 10000;
        }
    }

    /// <summary>
    /// The number of requests allowed per rate limit period.
    /// </summary>
    public override int? DefaultSlotbasedRateLimitSlots
    {
        get
        {
            // Up to 6000 requests are allowed per rate limit period.
            return 6000;
        }
    }

    /// <summary>
    /// The length of the rate limit period: one minute.
    /// </summary>
    public override long DefaultSlotbasedRateLimitLengthSpecificationMs
    {
        get
        {
            // 1 * 60 * 1000 = 60000 ms, the specified period of one minute.
            return 1 * 60 * 1000;
        }
    }

    /// <summary>
    /// Plus some extra milliseconds.
    /// </summary>
    public override long DefaultSlotbasedRateLimitLengthMs
    {
        get
        {
            // The period actually used is one second longer than the specified one: 60000 + 1000 =
            // 61000 ms.
            return DefaultSlotbasedRateLimitLengthSpecificationMs + 1 * 1000;
        }
    }

    #endregion

    #region Product information

    /// <summary>
    /// Name of data provider, preferably less than four characters.
    /// </summary>
    public override string Name
    {
        get
        {
            return "Inspectlet";
        }
    }

    /// <summary>
    /// Display name for data provider to display to users.
    /// </summary>
    public override string DisplayName
    {
        get
        {
            return "{res:fenladex_inspectlet}";
        }
    }

    /// <summary>
    /// Short name of data provider to display to users.
    /// </summary>
    public override string? ShortName
    {
        get
        {
            // The short name 'inp' differs from the abbreviation 'isl', which is the code embedded
            // in this provider's trace identifiers such as 'itgenisl001'.
            return "inp";
        }
    }

    /// <summary>
    /// Unique three character code in upper case to distinguish the data sources.
    /// </summary>
    public override string Abbreviation
    {
        get
        {
            // Lower case here, although the summary asks for upper case; the same 'isl' appears in
            // the trace codes of this class.
            return "isl";
        }
    }

    /// <summary>
    /// Resource identifier for short name to display to users.
    /// </summary>
    public override string ShortNameResource
    {
        get
        {
            return "isl";
        }
    }

    /// <summary>
    /// Description of this provider.
    /// </summary>
    public override string Description
    {
        get
        {
            return "{res:fenladex_inspectlet_provider_description_text}";
        }
    }

    /// <summary>
    /// Documentation of this provider.
    /// </summary>
    public override string? Documentation
    {
        get
        {
            return
                "The password is the API token from \"API Credentials\" on the Inspectlet account page, "
                + "not the account's own login password.";
        }
    }
    #endregion

    #region Platform support (IDataProviderPlatformInformation)

    /// <summary>
    /// Platform documentation of this provider.
    /// </summary>
    public override string? PlatformTechnicalDocumentationURL
    {
        get
        {
            return "https://apidocs.inspectlet.com";
        }
    }

    /// <summary>
    /// Platform technical support email of this provider.
    /// </summary>
    public override string? PlatformTechnicalSupportEmailAddress
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Platform technical support information URL of this provider.
    /// </summary>
    public override string? PlatformTechnicalSupportUrl
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Platform technical support phone number of this provider.
    /// </summary>
    public override string? PlatformTechnicalSupportPhoneNumber
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Platform technical support Discord community of this provider.
    /// </summary>
    public override string? PlatformTechnicalSupportDiscordCommunity
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Platform functional documentation of this provider.
    /// </summary>
    public override string? PlatformFunctionalDocumentationURL
    {
        get
        {
            return "https://www.inspectlet.com/hello";
        }
    }

    /// <summary>
    /// Platform functional support email of this provider.
    /// </summary>
    public override string? PlatformFunctionalSupportEmailAddress
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Platform functional support information URL of this provider.
    /// </summary>
    public override string? PlatformFunctionalSupportUrl
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Platform functional support phone number of this provider.
    /// </summary>
    public override string? PlatformFunctionalSupportPhoneNumber
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Platform functional support Discord community of this provider.
    /// </summary>
    public override string? PlatformFunctionalSupportDiscordCommunity
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Provider marketplace URL.
    /// </summary>
    public override string? PlatformMarketplaceUrl
    {
        get
        {
            return null;
        }
    }

    #endregion

    #region Capabilities

    /// <summary>
    /// Gets the default user logon code to display to users.
    /// </summary>
    public override string? DefaultUserLogonCode
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Cleartext password being the API token from the API credentials page of the account.
    /// </summary>
    public override string? DefaultPassword
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// How does Draritix see the ability to edit the login user name.
    /// </summary>
    public override Editability UserLogonCodeMode
    {
        get
        {
            return Editability.Auto;
        }
    }

    /// <summary>
    /// How does Draritix see the ability to edit the login password.
    /// </summary>
    public override Editability PasswordMode
    {
        get
        {
            return Editability.Auto;
        }
    }

    /// <summary>
    /// Gets the default connection id to use in edit UIs.
    /// </summary>
    public override Guid DefaultConnectionId
    {
        get
        {
            return
                new Guid("6E5B9D9C-7B7B-4E5D-9B7E-6C5A6C6B6D6E");
        }
    }

    /// <summary>
    /// Gets the user logon code label to connect to a database.
    /// </summary>
    public override string UserLogOnCodeLabel
    {
        get
        {
            return "{res:fenladex_inspectlet_email}";
        }
    }

    /// <summary>
    /// Gets the password code label to connect to a database.
    /// </summary>
    public override string? PasswordLabel
    {
        get
        {
            return "{res:fenladex_inspectlet_api_token}";
        }
    }

    /// <summary>
    /// Gets the password hint to display to users.
    /// </summary>
    public override string? PasswordHint
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Gets the provider's 16x16 icon embedded resource name.
    /// </summary>
    public override string? IconResourceName16
    {
        get
        {
            return "inspectlet_16.png";
        }
    }

    /// <summary>
    /// Gets the provider's 32x32 icon embedded resource name.
    /// </summary>
    public override string? IconResourceName32
    {
        get
        {
            return "inspectlet_32.png";
        }
    }

    /// <summary>
    /// The user logon code hint to display to users.
    /// </summary>
    public override string? UserLogonCodeHint
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Documentation URL of this provider.
    /// </summary>
    public override string? DocumentationURL
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Download implementation URL to download required libraries to use this provider.
    /// </summary>
    public override string? DownloadImplementationURL
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Is using this provider allowed in production.
    /// </summary>
    public override bool IsProductionUseAllowed
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Is using this provider able to used as public information source.
    /// </summary>
    public override bool IsPublicDataSource
    {
        get
        {
            // Passed to every cache settings call in this class, both for GetWebsites and for the
            // data and count reads.
            return false;
        }
    }

    /// <summary>
    /// Is this provider part of the community edition.
    /// </summary>
    public override bool IsCommunityEdition
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Are the Draritix Data SQL limits on maximum number of joins more strict than for normal situations.
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins
    {
        get
        {
            // Set to true for this provider, so the stricter limits on the number of joins apply
            // to it.
            return true;
        }
    }

    /// <summary>
    /// The (major) EDM version that is supported, or null for unrestricted support.
    /// </summary>
    public override int? SupportedEdmVersion
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Is query object licensed for use under the current license.
    /// </summary>
    /// <param name="owner">Owner causing invokation.</param>
    /// <param name="executionOptions">Execution parameterization.</param>
    /// <param name="objectDefinition">Object to determine usability of.</param>
    /// <param name="queryObject">Parameters for object to determine usability of.</param>
    /// <returns>true if licensed or if not yet completely licensed, but not to be blocked yet, false whe explicitly not allowed.</returns>
    public override bool IsObjectUseLicensed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject queryObject)
    {
        // Every object is allowed here; licensing is enforced per website in GetPartitionsUncached
        // instead.
        return true;
    }

    #endregion

    #region Filter translation

    /// <summary>
    /// The search element for each URL column of a session.
    /// </summary>
    private static readonly Dictionary<string, string> SearchPageSearchFieldNames = new()
    {
        ["landing_page"] = "startpage",
        ["exit_page"] = "exitpage",
        ["url"] = "visitedpage"
    };

    /// <summary>
    /// Builds the 'search' text from a query object on the sessions table.
    /// </summary>
    private string BuildWebsiteSearchText(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject queryObject)
    {
        // The data path discards the untranslatable count, because a left-out filter only widens
        // the set of sessions read; FetchAggregatesInternal uses the other overload, which exposes
        // that count.
        return BuildWebsiteSearchText(owner, executionOptions, objectDefinition, queryObject, out _);
    }

    /// <summary>
    /// Builds the 'search' text from a query object on the sessions table.
    /// </summary>
    /// <remarks>
    /// Inspectlet searches sessions with operators such as 'is', 'contains', 'begins with' and
    /// 'patternmatch' on the pages, by tag, by a date range, by the number of pages and the duration of
    /// a session and by most of the other columns with exact equality.
    ///
    /// Every filter which cannot be translated is counted and left out, which makes the set answered
    /// too large rather than too small.
    /// </remarks>
    /// <returns>The search text, or null when nothing could be translated.</returns>
    private string BuildWebsiteSearchText(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        out int untranslatableFilterCount)
    {
        // Starts at zero so the early return and the loop both report a correct total.
        untranslatableFilterCount = 0;

        // Leaving out one side of an OR would narrow the result, so nothing is sent and every
        // filter counts as untranslatable; with a null query object the count stays 0.
        if (queryObject == null
            || !queryObject.AreAllFiltersAnd)
        {
            untranslatableFilterCount += queryObject?.FilterCount ?? 0;
            return null;
        }

        // Collects the search keys; it ends up serialized as the 'search' string, or as null when
        // no key was set.
        JObject search = new();

        // The bounds of the three ranges are gathered over all filters and written after the loop,
        // so each range key appears at most once in the search.
        long? rangeStart = null;
        long? rangeEnd = null;

        long? lengthStart = null;
        long? lengthEnd = null;

        long? timeStart = null;
        long? timeEnd = null;

        foreach (SimpleFilter atomicFilter in queryObject.GetAllFilters())
        {
            DatabaseColumn fieldObject = atomicFilter.Field;

            if (fieldObject == null)
            {
                untranslatableFilterCount += 1;
                continue;
            }

            // Lower-cased with the invariant culture, so column names match the lower-case keys
            // below whatever case the query used.
            string fieldName = fieldObject.Name?.ToLowerInvariant();

            // The start time of the session limits the date range of the search.
            if (fieldName == "date_start_session_utc")
            {
                switch (atomicFilter.CompareOperator)
                {
                    case CompareOperator.MoreThan:
                    case CompareOperator.MoreThanOrEqual:
                        // The first lower bound found is kept; MoreThan and MoreThanOrEqual both
                        // give the same start in Unix seconds, and a later lower bound on this
                        // column does not replace it.
                        rangeStart = rangeStart ?? DataUtility.ConvertToUnixEpoch(
                            owner,
                            executionOptions,
                            atomicFilter.Value as DateTime?);
                        break;
                    case CompareOperator.LessThan:
                    case CompareOperator.LessThanOrEqual:
                        // Likewise, the first upper bound is kept, and strict and non-strict
                        // bounds give the same end value.
                        rangeEnd = rangeEnd ?? DataUtility.ConvertToUnixEpoch(
                            owner,
                            executionOptions,
                            atomicFilter.Value as DateTime?);
                        break;
                    case CompareOperator.Between:
                        // Between fills both ends from Value and Value2, again only where no bound
                        // was found before.
                        rangeStart = rangeStart ?? DataUtility.ConvertToUnixEpoch(
                            owner,
                            executionOptions,
                            atomicFilter.Value as DateTime?);
                        rangeEnd = rangeEnd ?? DataUtility.ConvertToUnixEpoch(
                            owner,
                            executionOptions,
                            atomicFilter.Value2 as DateTime?);
                        break;
                    default:
                        // Equality or inequality on the start time has no range form and is
                        // counted as untranslatable.
                        untranslatableFilterCount += 1;
                        break;
                }
            }
            else if (fieldName == "num_pages")
            {
                switch (atomicFilter.CompareOperator)
                {
                    case CompareOperator.MoreThan:
                    case CompareOperator.MoreThanOrEqual:
                        // Convert.ToInt64 with the invariant culture; a null operand leaves the
                        // bound unset without counting it as untranslatable.
                        lengthStart = lengthStart ?? (atomicFilter.Value == null
                            ? (long?)null
                            : Convert.ToInt64(atomicFilter.Value, CultureInfo.InvariantCulture));
                        break;
                    case CompareOperator.LessThan:
                    case CompareOperator.LessThanOrEqual:
                        lengthEnd = lengthEnd ?? (atomicFilter.Value == null
                            ? (long?)null
                            : Convert.ToInt64(atomicFilter.Value, CultureInfo.InvariantCulture));
                        break;
                    case CompareOperator.Between:
                        lengthStart = lengthStart ?? (atomicFilter.Value == null
                            ? (long?)null
                            : Convert.ToInt64(atomicFilter.Value, CultureInfo.InvariantCulture));
                        lengthEnd = lengthEnd ?? (atomicFilter.Value2 == null
                            ? (long?)null
                            : Convert.ToInt64(atomicFilter.Value2, CultureInfo.InvariantCulture));
                        break;
                    default:
                        // Equality on 'num_pages' is not expressed as a range of one value; it
                        // counts as untranslatable.
                        untranslatableFilterCount += 1;
                        break;
                }
            }
            else if (fieldName == "session_duration")
            {
                switch (atomicFilter.CompareOperator)
                {
                    case CompareOperator.MoreThan:
                    case CompareOperator.MoreThanOrEqual:
                        // Same handling as 'num_pages', filling 'sestime_start' and 'sestime_end'
                        // instead.
                        timeStart = timeStart ?? (atomicFilter.Value == null
                            ? (long?)null
                            : Convert.ToInt64(atomicFilter.Value, CultureInfo.InvariantCulture));
                        break;
                    case CompareOperator.LessThan:
                    case CompareOperator.LessThanOrEqual:
                        timeEnd = timeEnd ?? (atomicFilter.Value == null
                            ? (long?)null
                            : Convert.ToInt64(atomicFilter.Value, CultureInfo.InvariantCulture));
                        break;
                    case CompareOperator.Between:
                        timeStart = timeStart ?? (atomicFilter.Value == null
                            ? (long?)null
                            : Convert.ToInt64(atomicFilter.Value, CultureInfo.InvariantCulture));
                        timeEnd = timeEnd ?? (atomicFilter.Value2 == null
                            ? (long?)null
                            : Convert.ToInt64(atomicFilter.Value2, CultureInfo.InvariantCulture));
                        break;
                    default:
                        untranslatableFilterCount += 1;
                        break;
                }
            }
            else if (atomicFilter.Value == null)
            {
                // Comparison with the null literal.
                untranslatableFilterCount += 1;
            }
            // A URL is searched where it sits in the session: the landing page, the exit page or any visited page.
            else if (
                fieldName != null
                && SearchPageSearchFieldNames.TryGetValue(fieldName, out string searchPageName))
            {
                // Equality and inequality send the value as it is; the LIKE cases below replace it
                // with the translated pattern.
                string operatorValue = null;
                object operand = atomicFilter.Value;

                switch (atomicFilter.CompareOperator)
                {
                    case CompareOperator.Equals:
                        // 'landing_page = X' gives {"startpage":{"operator":"is","url":X}}, and
                        // NotEqual gives the 'notis' operator.
                        operatorValue = "is";
                        break;
                    case CompareOperator.NotEqual:
                        operatorValue = "notis";
                        break;
                    case CompareOperator.Like:
                    // A LIKE such as 'exit_page LIKE '%checkout%'' becomes 'contains' with
                    // 'checkout', and NOT LIKE becomes 'notcontains'.
                    case CompareOperator.NotLike:
                        (PatternKind translated, string pattern) =
                            TranslateUrlPattern(atomicFilter.Value.ToString() ?? string.Empty);

                        bool negated = atomicFilter.CompareOperator == CompareOperator.NotLike;

                        // No negated form of 'patternmatch' is used, and PatternKind.None maps to
                        // no operator; both leave operatorValue null, so the filter counts as
                        // untranslatable.
                        operatorValue =
                            translated switch
                            {
                                PatternKind.BeginsWith =>
                                    negated ? "notbeginswith" : "beginswith",
                                PatternKind.Contains =>
                                    negated ? "notcontains" : "contains",
                                PatternKind.PatternMatch =>
                                    negated ? null : "patternmatch",
                                _ =>
                                    null
                            };

                        operand = pattern;
                        break;
                }

                // Any other operator, such as MoreThan on a URL, also leaves operatorValue null
                // and is counted below.
                if (operatorValue != null)
                {
                    // A second filter on the same URL column replaces the condition written by the
                    // first.
                    search[searchPageName] = new JObject
                    {
                        ["operator"] = operatorValue,
                        ["url"] = JToken.FromObject(operand ?? throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenisl012",
                            "Missing URL match value."))
                    };
                }
                else
                {
                    untranslatableFilterCount += 1;
                }
            }
            else if (fieldName == "tag" && atomicFilter.CompareOperator == CompareOperator.Equals)
            {
                // Only one tag condition is written; a later tag equality replaces an earlier one.
                // On the tag table this selects whole sessions, and each tag of those sessions
                // still comes out as a row.
                search["tags"] = new JObject
                {
                    ["tagslist"] = new JArray
                    {
                        new JObject
                        {
                            // JToken.FromObject keeps the value's JSON type, so a tag given as a
                            // number is sent as a number.
                            ["tag"] = JToken.FromObject(atomicFilter.Value),
                        }
                    },
                    ["operator"] = "and"
                };
            }
            else if (atomicFilter.CompareOperator != CompareOperator.Equals)
            {
                // Every remaining column only supports equality; any other operator on it,
                // including a non-equality on 'tag', counts as untranslatable.
                untranslatableFilterCount += 1;
            }
            // A country is reported by its English name, but searched by its two letter code.
            else if (fieldName == "country")
            {
                // The English name is looked up case-insensitively; a name unknown to
                // CountryCodesByName is counted as untranslatable rather than sent as it is.
                if (CountryCodesByName.TryGetValue(atomicFilter.Value.ToString() ?? string.Empty, out string countryCode))
                {
                    search["country"] = countryCode;
                }
                else
                {
                    untranslatableFilterCount += 1;
                }
            }
            else if (fieldName == "new_visitor"
                     && atomicFilter.Value is bool isNew)
            {
                // Expressed as a pair of flags: 'new_visitor = true' gives
                // {"new":true,"old":false}, and false gives the opposite.
                search["newold"] = new JObject
                {
                    ["new"] = isNew,
                    ["old"] = !isNew
                };
            }
            else
            {
                string searchName;

                // Maps the remaining searchable columns to their search names; any other column,
                // such as 'useragent', 'sid' or 'wid', falls to the default and is counted as
                // untranslatable.
                switch (fieldName)
                {
                    case "browser":
                        searchName = "browser";
                        break;
                    case "device_type":
                        searchName = "devices";
                        break;
                    case "ip":
                        searchName = "ipaddress";
                        break;
                    case "starred":
                        searchName = "showstarredonly";
                        break;
                    case "referrer_source":
                        searchName = "trafficsource";
                        break;
                    case "display_name":
                        searchName = "displayname";
                        break;
                    default:
                        searchName = null;
                        break;
                }

                if (searchName != null)
                {
                    // The value keeps its JSON type: 'starred = true' gives "showstarredonly":
                    // true, and 'browser = X' gives "browser": X.
                    search[searchName] = JToken.FromObject(atomicFilter.Value);
                }
                else
                {
                    untranslatableFilterCount += 1;
                }
            }
        }

        // An open end of the date range is closed at the epoch or at the current time.
        if (rangeStart.HasValue || rangeEnd.HasValue)
        {
            // Only a lower bound L gives start L and an end at the current time; only an upper
            // bound U gives start 0, the epoch, and end U, all in Unix seconds.
            long searchRangeStart = rangeStart
                                    ?? DataUtility.ConvertToUnixEpoch(
                                        owner,
                                        executionOptions,
                                        new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).GetValueOrDefault();

            long searchRangeEnd = rangeEnd
                                  ?? DataUtility.ConvertToUnixEpoch(
                                      owner,
                                      executionOptions,
                                      DateTime.UtcNow).GetValueOrDefault();

            // The custom date range is sent with its start and end as strings, unlike the length
            // and time bounds below, which are sent as numbers.
            search["daterange"] = "custom";
            search["daterangecustom"] = new JObject
            {
                ["start"] = searchRangeStart.ToString(CultureInfo.InvariantCulture),
                ["end"] = searchRangeEnd.ToString(CultureInfo.InvariantCulture),
            };
        }

        // Page count bounds go in as plain numbers; only the bounds that were found are written.
        if (lengthStart.HasValue)
        {
            search["seslength_start"] = lengthStart.Value;
        }

        if (lengthEnd.HasValue)
        {
            search["seslength_end"] = lengthEnd.Value;
        }

        // Duration bounds in seconds, written the same way.
        if (timeStart.HasValue)
        {
            search["sestime_start"] = timeStart.Value;
        }

        if (timeEnd.HasValue)
        {
            search["sestime_end"] = timeEnd.Value;
        }

        // Child-exists conditions are added last; because it checks ContainsKey, a 'tags' key
        // already set by a filter on this table keeps priority over one from a child table.
        PushChildExistsSearchFilters(owner, executionOptions, objectDefinition, queryObject, search);

        // Compact JSON; null when no key was set, so callers leave the 'search' key out
        // altogether.
        return search.Count > 0
            ? search.ToString(Newtonsoft.Json.Formatting.None)
            : null;
    }

    /// <summary>
    /// Adds the search conditions which identify sessions by the rows of another table.
    /// </summary>
    /// <remarks>
    /// When a query on the sessions table only keeps sessions having a row in the session tags or
    /// session pages, correlated on 'sid', a tag or a visited page from those rows is added to the search.
    /// </remarks>
    private void PushChildExistsSearchFilters(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject? queryObject,
        JObject search)
    {
        // Only applies to queries on the Sessions table; for the tag and page tables the method
        // returns without change.
        if (queryObject?.ChildExistsFilters == null
            || objectDefinition.SchemaName != ProviderName
            || objectDefinition.TableName != SessionsEntityName)
        {
            return;
        }

        foreach (ChildExistsFilter childExistsFilter in queryObject.ChildExistsFilters)
        {
            // The condition has to correlate 'sid' on both sides and point to a table of this
            // schema; any other child-exists filter is skipped without changing the search.
            if (!string.Equals(childExistsFilter.ParentCorrelationColumn.Name, "sid", StringComparison.OrdinalIgnoreCase)
                || !string.Equals(childExistsFilter.ChildCorrelationColumn.Name, "sid", StringComparison.OrdinalIgnoreCase)
                || childExistsFilter.ChildObjectDefinition.SchemaName != ProviderName)
            {
                continue;
            }

            // Taken from the tags table only when the search has no tag condition yet, so a tag
            // filter on the query itself wins.
            if (childExistsFilter.ChildObjectDefinition.TableName == SessionTagsEntityName
                && !search.ContainsKey("tags"))
            {
                foreach (SimpleFilter filter in childExistsFilter.Conjuncts)
                {
                    if (filter is SimpleFilter simpleFilter
                        && string.Equals(simpleFilter.Field?.Name, "tag", StringComparison.OrdinalIgnoreCase)
                        && simpleFilter.CompareOperator == CompareOperator.Equals
                        && simpleFilter.Value != null)
                    {
                        search["tags"] = new JObject
                        {
                            ["tagslist"] = new JArray
                            {
                                new JObject
                                {
                                    ["tag"] = JToken.FromObject(simpleFilter.Value),
                                }
                            },
                            ["operator"] = "and"
                        };
                        // Only the first matching tag equality is used; further tag conditions of
                        // the same child filter are not added.
                        break;
                    }
                }
            }
            else if (childExistsFilter.ChildObjectDefinition.TableName == SessionPagesEntityName
                     && !search.ContainsKey("visitedpage"))
            {
                // Pages give a 'visitedpage' condition, so sessions in which some page matched are
                // selected.
                foreach (SimpleFilter filter in childExistsFilter.Conjuncts)
                {
                    if (filter is SimpleFilter simpleFilter
                        && string.Equals(simpleFilter.Field?.Name, "url", StringComparison.OrdinalIgnoreCase)
                        && simpleFilter.Value != null)
                    {
                        string searchOperator = null;
                        object operand = simpleFilter.Value;

                        // Only Equals and Like are taken; a negated operator inside an exists
                        // condition would ask for some page that does not match, which a
                        // session-level 'notis' or 'notcontains' does not express.
                        if (simpleFilter.CompareOperator == CompareOperator.Equals)
                        {
                            searchOperator = "is";
                        }
                        else if (simpleFilter.CompareOperator == CompareOperator.Like)
                        {
                            (PatternKind translated, string pattern) =
                                TranslateUrlPattern(simpleFilter.Value.ToString() ?? string.Empty);

                            // Patterns that TranslateUrlPattern cannot express leave
                            // searchOperator null, and the loop tries the next conjunct.
                            searchOperator =
                                translated switch
                                {
                                    PatternKind.BeginsWith =>
                                        "beginswith",
                                    PatternKind.Contains =>
                                        "contains",
                                    PatternKind.PatternMatch =>
                                        "patternmatch",
                                    _ =>
                                        null
                                };

                            operand = pattern;
                        }

                        if (searchOperator != null)
                        {
                            search["visitedpage"] = new JObject
                            {
                                ["operator"] = searchOperator,
                                ["url"] = JToken.FromObject(operand ?? throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenisl013",
                                    "Missing URL match value."))
                            };
                            // The first usable URL condition ends the search over this child
                            // filter's conjuncts.
                            break;
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region Functions

    /// <summary>
    /// Translates a SQL LIKE pattern on a URL into a search operator and value.
    /// </summary>
    /// <remarks>
    /// The search offers three wildcard operators on a URL: 'beginswith', 'contains' and 'patternmatch',
    /// where the latter uses '*' as wildcard. A pattern with '_' or '*' cannot be expressed.
    /// </remarks>
    /// <param name="sqlPattern">SQL LIKE pattern such as 'http://%' or '/setup%modules%'.</param>
    /// <returns>The kind of pattern and the value to search for.</returns>
    private static (PatternKind Kind, string Pattern) TranslateUrlPattern(string sqlPattern)
    {
        // '_' stands for one character in LIKE, which none of the operators expresses, and a
        // literal '*' would be read as a wildcard by 'patternmatch'; both, like an empty pattern,
        // give None.
        if (sqlPattern.Length == 0
            || sqlPattern.IndexOf('_') >= 0
            || sqlPattern.IndexOf('*') >= 0)
        {
            return (PatternKind.None, null);
        }

        // Marks a leading '%', for which the match may start anywhere in the URL.
        bool before = sqlPattern[0] == '%';
        // The length guard keeps a lone '%' from counting as both leading and trailing.
        bool after = sqlPattern[sqlPattern.Length - 1] == '%' && sqlPattern.Length > 1;

        int start = before ? 1 : 0;
        int length = sqlPattern.Length - start - (after ? 1 : 0);

        string body = sqlPattern.Substring(start, length);

        if (body.Length > 0 && body.IndexOf('%') < 0)
        {
            if (!before && after)
            {
                return (PatternKind.BeginsWith, body);
            }

            if (before && after)
            {
                return (PatternKind.Contains, body);
            }
        }

        // Any other use of '%' turns each one into '*': '/setup%modules%' becomes
        // '/setup*modules*', '%abc' becomes '*abc' and a lone '%' becomes '*'.
        if (sqlPattern.IndexOf('%') >= 0)
        {
            return (PatternKind.PatternMatch, sqlPattern.Replace('%', '*'));
        }

        // A pattern without '%' is not translated, so 'url LIKE 'abc'' counts as untranslatable
        // even though it means the same as an equality.
        return (PatternKind.None, null);
    }

    /// <summary>
    /// The kind of URL pattern the search supports.
    /// </summary>
    private enum PatternKind : int
    {
        /// <summary>
        /// None means the pattern cannot be sent, and the callers turn it into no operator.
        /// </summary>
        None = 0,
        BeginsWith = 1,
        Contains = 2,
        PatternMatch = 3,
    }

    #endregion
}
