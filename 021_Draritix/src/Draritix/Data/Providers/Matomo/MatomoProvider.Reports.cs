/*
 * Implements three Matomo procedures of the provider, along with a static glossary and a column
 * alias table. Each procedure checks that the calling provider is a MatomoProvider, reads its
 * snake_case arguments and maps them to Matomo's camelCase form fields, with the provider's
 * Password as token_auth. It then POSTs those fields to index.php, with module=API and the API
 * method in the query string. GetImageGraph and GenerateScheduledReport encode the form body
 * themselves and return the raw response bytes from HttpWorker.PostReturningBytes.
 * AddScheduledReport hands its field dictionary to PostFormUrlEncoded and turns the JSON reply
 * into a dictionary whose id_report key is the same argument name GenerateScheduledReport reads,
 * so a report can be added first and rendered afterwards.
 */
namespace Draritix.Data.Providers.Matomo;

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using Draritix.Basics;
using global::Draritix.Data;
using global::ArgumentAccess;
using global::Draritix.Data.Providers.Http;
using global::Draritix.Data.Providers.OData;
using Newtonsoft.Json.Linq;
using static global::ArgumentAccess.ArgumentHelpers;

///<summary>
/// Provider for the web analytics platform Matomo.
///
/// Documentation:
/// - http://developer.matomo.org/api-reference/reporting-api
/// - http://developer.matomo.org/api-reference/tracking-api
/// - https://developer.matomo.org/api-reference/proxy-api
/// </summary>
public partial class MatomoProvider : JsonProviderFromHttpBase
{
    #region Procedures

    #region GetImageGraph

    /// <summary>
    /// Image Graph: Get a rendered PNG image graph for the provided visits summary metric (examples of metrics are Visits, Actions, PageViews, AvgTimeOnSite, VisitsConverted, ...) for the provided period and the provided date(s).
    ///
    /// The API will request the image to the Graph generation service hosted on piwik.org, and serve this image to you. (This will work only if your Matomo is on a public server).
    /// </summary>
    /// <param name="idSite">		Site ID</param>
    /// <param name="period">		Period to return data for or MetaData . Can be one of day, week, month, year, range (use The Reporting API reference to manually build and call API.getProcessedReport for more advanced use-cases with other periods)</param>
    /// <param name="dates">		Dates for which to return data. Can either be dates in the form of YYYY-mm-dd (for instance 'date=2010-01-12') Or some keywords can be used like 'today' 'yesterday'.
    /// Or you can get even better graphs with complex period and date ranges, for example: last30 (shows the last 30 days excluding today), previous10 (previous 10 weeks, months, or years),
    /// YYYY-MM-DD,YYYY-MM-DD (arbitrary period expressed as two dates)
    /// </param>
    /// <param name="apiModule">	Module of the API to call the method from, ie. <code>VisitsSummary</code></param>
    /// <param name="apiAction">	Method to call from the plugin, ie. <code>getEvolutionGraph</code></param>
    /// <param name="graphType">	Can be lineGraph or verticalBar</param>
    /// <param name="width">		Image width</param>
    /// <param name="height">		Image height</param>
    private static object GetImageGraph(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryState,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object parentValue)
    {
        // The procedures are static and receive the provider only as IDataProvider. The pattern
        // match rejects any other provider with this procedure's own error code, and it yields mp,
        // whose Password becomes token_auth and which is passed to HttpWorker as the request
        // target. The check runs before any argument is read, so a wrong provider fails even when
        // the arguments are also invalid.
        if (callingProvider is not MatomoProvider mp)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmat012", "Provider is not the Matomo provider.");
        }

        // Arguments are read under snake_case names and sent under Matomo's camelCase field names:
        // id_site becomes idSite, api_module becomes apiModule and api_action becomes apiAction.
        // The optional value helpers return nullable ints, which is why the code below compares
        // width and height with null and reads them through .Value.
        var argIdSite = GetRequiredValue<int>(owner, executionOptions, arguments, "id_site");
        var argPeriod = GetRequiredReference<string>(owner, executionOptions, arguments, "period");
        var argDates = GetRequiredReference<string>(owner, executionOptions, arguments, "dates");
        var argApiModule = GetRequiredReference<string>(owner, executionOptions, arguments, "api_module");
        var argApiAction = GetRequiredReference<string>(owner, executionOptions, arguments, "api_action");
        // graph_type, width and height are the only optional inputs. When they are not given, no
        // field is posted for them.
        var argGraphType = GetOptionalReference<string>(owner, executionOptions, arguments, "graph_type");
        var argWidth = GetOptionalValue<int>(owner, executionOptions, arguments, "width");
        var argHeight = GetOptionalValue<int>(owner, executionOptions, arguments, "height");

        // token_auth is taken from the provider, not from the arguments, so every request carries
        // the provider's credential inside the posted body and never in the path. Numbers are
        // formatted with the invariant culture so the text does not depend on the machine's
        // culture; for example, id_site 42 is always posted as "42".
        var parameters = new Dictionary<string, string>
                         {
                             { "token_auth", mp.Password },
                             {
                                 "idSite", argIdSite.ToString(CultureInfo.InvariantCulture)
                             },
                             { "period", argPeriod },
                             { "date", argDates },
                             { "apiModule", argApiModule },
                             { "apiAction", argApiAction }
                         };

        // An empty graph_type string is treated the same as a missing one, because IsNullOrEmpty
        // skips both and no graphType field is added.
        if (!string.IsNullOrEmpty(argGraphType))
        {
            parameters["graphType"] = argGraphType;
        }

        // Only null is checked here, so an explicit width of 0 is still sent as "width=0". This
        // differs from the string arguments, where an empty value is dropped.
        if (argWidth != null)
        {
            parameters["width"] = argWidth.Value.ToString(CultureInfo.InvariantCulture);
        }

        if (argHeight != null)
        {
            parameters["height"] = argHeight.Value.ToString(CultureInfo.InvariantCulture);
        }

        // Builds an application/x-www-form-urlencoded body: each key and value is URL-encoded as
        // UTF-8, the pairs are joined with "&", and the whole text is turned into bytes. Encoding
        // the keys matters for the bracketed keys used elsewhere in this file. For example, a
        // dates value of "2010-01-01,2010-01-31" is posted as "date=2010-01-01%2c2010-01-31".
        var bytes = EncodingUtility.Utf8NoBom.GetBytes(
            StringifyFormat.JoinNull(
                "&",
                parameters
                    .Select(
                        x
                            => System.Web.HttpUtility.UrlEncode(x.Key, Encoding.UTF8)
                               + "="
                               + System.Web.HttpUtility.UrlEncode(x.Value, Encoding.UTF8))));

        // The cache settings start from the AllUserDisabledSettings preset and are merged with
        // CacheType.Permanent and the calling provider's IsPublicDataSource flag. The same
        // construction is repeated in all three procedures, so any change to caching behaviour has
        // to be made in each of them.
        var cacheSettings = PredefinedCacheSettings
                            .AllUserDisabledSettings
                            .ClonePredefinedAndMerge(
                                owner,
                                executionOptions,
                                CacheType.Permanent,
                                callingProvider.IsPublicDataSource);

        // Only module and method travel in the query string; every other field goes in the POST
        // body. Unlike the scheduled-report add path, no format=json is requested, because the
        // reply is read as image bytes rather than parsed.
        const string pathGetImageGraph = "/index.php?module=API&method=ImageGraph.get";

        // PostReturningBytes hands back the response body without decoding it. Accept asks for
        // image/png, and the throw-on-error flag is set. The positional arguments must stay in
        // this exact order, because several neighbouring ones share the same type (null, true), so
        // a swap would still compile.
        var imageBytes
            = HttpWorker.PostReturningBytes(
                owner,
                executionOptions,
                executionStep,
                mp,

                // Use the credentials from the provider as a user and password, basically.
                "READ",
                pathGetImageGraph,

                // not needed
                null,

                // Bytes to post
                bytes,

                // not needed
                null,

                // No caching.
                cacheSettings,

                // not needed
                null,

                // not needed
                null,

                // not needed
                true,

                // Character set ignored.
                null,

                // Not needed.
                out var _,

                // Accept.
                "image/png",

                // Content type for post; set from binary to ignore the encoding specified as body, but use in input command.
                "application/x-www-form-urlencoded",

                // Throw if an error response.
                true,

                // No meta data.
                false,

                // No impersonate code.
                null,

                // No logging requested code.
                null,

                // Operation target.
                nameof(GetImageGraph),

                // Automatically retry if quota hit.
                true,
                null);

        // The bytes are returned as the procedure's single object result, without any check that
        // they really form a PNG image.
        return imageBytes;
    }

    #endregion GetImageGraph

    #region AddScheduledReport

    /// <summary>
    /// Help page: https://developer.matomo.org/api-reference/reporting-api#ScheduledReports
    /// Adds a scheduled e-mail report for a website and returns the ID of the new report.</summary>
    private static object AddScheduledReport(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryState,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object parentValue)
    {
        // Same provider check as in GetImageGraph, with its own error code. It has to come first
        // because mp supplies both the token and the HTTP client used below.
        if (callingProvider is not MatomoProvider mp)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmat013", "Provider is not the Matomo provider.");
        }

        // Every field of the report definition is required except email_me and evolution_graph.
        // report_format is required here, while GenerateScheduledReport treats it as optional.
        var argIdSite = GetRequiredValue<int>(owner, executionOptions, arguments, "id_site");
        var argDescription = GetRequiredReference<string>(owner, executionOptions, arguments, "description");
        var argPeriod = GetRequiredReference<string>(owner, executionOptions, arguments, "period");
        var argHour = GetRequiredValue<int>(owner, executionOptions, arguments, "hour");
        var argReportFormat = GetRequiredReference<string>(owner, executionOptions, arguments, "report_format");
        var argReportUniqueId = GetRequiredReference<string>(owner, executionOptions, arguments, "report_unique_id");
        // display_format is an integer and is passed through unchanged as the
        // parameters[displayFormat] field. No range check happens on this side.
        var argDisplayFormat = GetRequiredValue<int>(owner, executionOptions, arguments, "display_format");

        // Nullable bools let the code tell "not given" apart from false. Only a given value is
        // sent, and then it is sent as "1" or "0".
        var argEmailMeOrNull = GetOptionalValue<bool>(owner, executionOptions, arguments, "email_me");
        var argEvolutionGraphOrNull = GetOptionalValue<bool>(owner, executionOptions, arguments, "evolution_graph");

        // reportType is always "email", so this procedure cannot create other report types.
        // Bracketed keys such as reports[] and parameters[displayFormat] name array entries in the
        // form body, and reports[] carries exactly the one report_unique_id passed in.
        var parameters = new Dictionary<string, string>
                         {
                             { "token_auth", mp.Password },
                             {
                                 "idSite", argIdSite.ToString(CultureInfo.InvariantCulture)
                             },
                             { "description", argDescription },
                             { "period", argPeriod },
                             { "hour", argHour.ToString(CultureInfo.InvariantCulture) },
                             { "reportType", "email" },
                             { "reportFormat", argReportFormat },

                             // Multiple parameters, but only one supported.
                             { "reports[]", argReportUniqueId },
                             { "parameters[displayFormat]", argDisplayFormat.ToString(CultureInfo.InvariantCulture) }
                         };

        // For example, email_me true adds parameters[emailMe] = "1". Because PostFormUrlEncoded is
        // given the dictionary rather than a pre-encoded body, any encoding of the brackets is
        // left to that method.
        if (argEmailMeOrNull != null)
        {
            parameters["parameters[emailMe]"] = argEmailMeOrNull.Value ? "1" : "0";
        }

        if (argEvolutionGraphOrNull != null)
        {
            parameters["parameters[evolutionGraph]"] = argEvolutionGraphOrNull.Value ? "1" : "0";
        }

        // Built the same way as in GetImageGraph. The result goes to PostFormUrlEncoded instead of
        // HttpWorker, but it uses the same argument position, after the parameter dictionary.
        var cacheSettings = PredefinedCacheSettings
                            .AllUserDisabledSettings
                            .ClonePredefinedAndMerge(
                                owner,
                                executionOptions,
                                CacheType.Permanent,
                                callingProvider.IsPublicDataSource);

        // format=json is in the path because this reply, unlike the other two, is parsed as JSON
        // to obtain the new report id.
        const string pathAddScheduledReport = "/index.php?module=API&method=ScheduledReports.addReport&format=json";

        // PostFormUrlEncoded takes the field dictionary directly and returns the response as text,
        // where the other two procedures encode the body themselves and receive bytes. Its two out
        // values are discarded, and Accept is application/json.
        var jsonString
            = mp.PostFormUrlEncoded(
                owner,
                executionOptions,
                executionStep,

                // Use the credentials from the provider as a user and password, basically.
                "READ",
                pathAddScheduledReport,
                null,

                // Parameters.
                parameters,

                // No caching.
                cacheSettings,

                null,
                null,
                true,
                null,
                "DEFAULT",
                out var _,
                out var _,
                "application/json",
                true,
                false,
                null,
                nameof(AddScheduledReport),
                true);

        // A null or empty reply yields id 0 instead of an exception. Otherwise the reply must be a
        // JSON object: a top-level array or a non-JSON body makes JObject.Parse throw. The id is
        // read from its "value" property; for example, a reply of {"value":7} gives 7.
        var idReport = string.IsNullOrEmpty(jsonString) ? 0 : JObject.Parse(jsonString).Value<int>("value");

        // The result is a one-entry dictionary keyed "id_report", the same name
        // GenerateScheduledReport reads as its required argument. This lets the id returned here
        // be passed straight into that procedure.
        var result = new Dictionary<string?, object?>();
        result.Add("id_report", idReport);

        return result;
    }

    #endregion AddScheduledReport

    #region GenerateScheduledReport

    /// <summary>
    /// Help page: https://developer.matomo.org/api-reference/reporting-api#ScheduledReports
    /// Generates the contents of an existing scheduled report for the given dates and returns them as bytes, without sending the report.</summary>
    private static object GenerateScheduledReport(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep executionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryState,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object parentValue)
    {
        // Same provider check as above, with its own error code, done before any argument is read.
        if (callingProvider is not MatomoProvider mp)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmat014", "Provider is not the Matomo provider.");
        }

        // Only the report id and the dates are required. period, report_format and language come
        // back as strings that may be null and are sent only when they are non-empty.
        var argIdReport = GetRequiredValue<int>(owner, executionOptions, arguments, "id_report");
        var argDates = GetRequiredReference<string>(owner, executionOptions, arguments, "dates");
        var argPeriodOrNull = GetOptionalReference<string>(owner, executionOptions, arguments, "period");
        var argReportFormatOrNull = GetOptionalReference<string>(owner, executionOptions, arguments, "report_format");
        var argLanguageOrNull = GetOptionalReference<string>(owner, executionOptions, arguments, "language");

        // The report is chosen by id alone, so the site, the report list and the stored format
        // come from the saved definition unless they are overridden below. The date field takes
        // the dates text exactly as given, such as a single day or two dates separated by a comma.
        var parameters = new Dictionary<string, string>
                         {
                             { "token_auth", mp.Password },

                             // Report is identified by ID.
                             {
                                 "idReport", argIdReport.ToString(CultureInfo.InvariantCulture)
                             },
                             { "date", argDates },
                             { "outputType", "1" } // Attachment in response, instead of rendered HTML 
                         };

        // Optional filters.
        if (!string.IsNullOrEmpty(argPeriodOrNull))
        {
            // An empty string counts as absent here too, so passing "" for period leaves the key
            // out entirely instead of sending an empty period.
            parameters["period"] = argPeriodOrNull;
        }

        if (!string.IsNullOrEmpty(argReportFormatOrNull))
        {
            parameters["reportFormat"] = argReportFormatOrNull;
        }

        if (!string.IsNullOrEmpty(argLanguageOrNull))
        {
            parameters["language"] = argLanguageOrNull;
        }

        // Same form encoding as in GetImageGraph, and for the same reason: PostReturningBytes
        // takes a prepared body instead of a field dictionary.
        var bytes = EncodingUtility.Utf8NoBom.GetBytes(
            StringifyFormat.JoinNull(
                "&",
                parameters
                    .Select(
                        x
                            => System.Web.HttpUtility.UrlEncode(x.Key, Encoding.UTF8)
                               + "="
                               + System.Web.HttpUtility.UrlEncode(x.Value, Encoding.UTF8))));

        // Same cache construction as in the other two procedures.
        var cacheSettings = PredefinedCacheSettings
                            .AllUserDisabledSettings
                            .ClonePredefinedAndMerge(
                                owner,
                                executionOptions,
                                CacheType.Permanent,
                                callingProvider.IsPublicDataSource);

        // As with the image graph, no format=json is added, because the reply is kept as raw bytes
        // rather than parsed.
        const string pathGenerateScheduledReport = "/index.php?module=API&method=ScheduledReports.generateReport";

        var reportBytes
            = HttpWorker.PostReturningBytes(
                owner,
                executionOptions,
                executionStep,
                mp,

                // Use the credentials from the provider as a user and password, basically.
                "READ",
                pathGenerateScheduledReport,

                // not needed
                null,

                // Bytes to post
                bytes,

                // not needed
                null,

                // No caching.
                cacheSettings,

                // not needed
                null,

                // not needed
                null,

                // not needed
                true,

                // Character set ignored.
                null,

                // Not needed.
                out var _,

                // Accept.
                "*/*",

                // Content type for post; set from binary to ignore the encoding specified as body, but use in input command.
                "application/x-www-form-urlencoded",

                // Throw if an error response.
                true,

                // No meta data.
                false,

                // No impersonate code.
                null,

                // No logging requested code.
                null,

                // Operation target.
                nameof(GenerateScheduledReport),

                // Automatically retry if quota hit.
                true,
                null);

        // The generated report is returned as the raw bytes, just as the image graph procedure
        // returns its image.
        return reportBytes;
    }

    #endregion GenerateScheduledReport

    #endregion Procedures

    /// <summary>
    /// A fixed list of glossary terms, each with a name, a one-line definition and a longer
    /// explanation. Several explanations end with table names in parentheses, and the Scheduled
    /// Report entry names the add and generate procedures that match the two scheduled-report
    /// methods above. The list is built once, when the type is initialised.
    /// </summary>
    private static readonly ProviderGlossary ProviderGlossary = new ProviderGlossary(new[]
        {
            new ProviderGlossaryTerm(
                "Instance",
                "One installation of Matomo, on premise or in Matomo Cloud, holding the tracked sites, the users and all collected data.",
                "Matomo is installed and run as a whole: an organisation hosts its own instance or uses one in Matomo Cloud. Everything lives inside the instance: the sites it tracks, the user accounts with their permissions, the raw visit log and the reports computed from it. What the instance can report depends on the plugins that are active, so a feature switched off answers no data rather than an error. A few figures concern the instance as a whole, such as the database space used, and need super user rights (tables DBStats.GeneralInformation and DBStats.DatabaseUsageSummary)."),
            new ProviderGlossaryTerm(
                "Site",
                "A website or app tracked by the instance, identified by its site id, to which every report and tracking call is tied.",
                "Each tracked property is registered as a site, with a name, a main address, a time zone and a currency, and gets a numeric id. The tracking code on the pages sends hits for that id, and every report is asked for one site, except the overview of all sites. The time zone of the site decides where a day starts and ends in its reports. A site can have Ecommerce switched on or off, which decides whether orders are tracked (tables SitesManager.Sites and MultiSites.AllSites)."),
            new ProviderGlossaryTerm(
                "Auth Token",
                "A personal secret of a Matomo user that gives software access to the API with the rights of that user.",
                "API requests carry an auth token instead of a password. A user creates tokens in the personal security settings and can revoke each separately. Whatever a request reads or changes follows the permissions of the user owning the token, so a token of a user with view access on one site sees only that site. The token is best sent in the body of the request rather than in the web address, where it may end up in logs."),
            new ProviderGlossaryTerm(
                "User and Access Level",
                "A person who can sign in to the instance, with per site an access level of view, write or admin, or as super user everywhere.",
                "Permissions in Matomo are given per site. View access allows reading all reports of the site and making personal segments, but not changing its configuration. Write access also allows managing tracking features such as goals. Admin access allows managing the site and giving others access to it. A super user has full control over the whole instance, including users, sites, plugins and the figures of the instance itself. No access means the site is not visible at all (tables UsersManager.Users and UsersManager.UserSitePermissionsByUserLogin)."),
            new ProviderGlossaryTerm(
                "Visit",
                "A continuous period of activity of one visitor on a site, ended by 30 minutes of inactivity, midnight or a new campaign.",
                "The visit is the basic unit of counting in Matomo. A new visit starts when the visitor returns more than 30 minutes after the last activity (the default, changeable per instance), when the day ends in the time zone of the site, or when the visitor arrives through a different campaign. Each device counts separately, and lost cookies can split a visit. Visits carry the referrer, the location, the device and the actions performed. Most reports count visits, unique visitors, actions, the time spent and the bounce rate, the share of visits with a single action (tables VisitsSummary.VisitsSummaries and Live.VisitsByFilter)."),
            new ProviderGlossaryTerm(
                "Visitor",
                "The person, or rather the browser or device, behind one or more visits, recognised by a visitor id and split into new and returning.",
                "Matomo recognises a visitor by a first-party cookie or, when the site sends one, by a User ID, and gives each a visitor id. A visitor seen for the first time is new; later visits of the same visitor are returning, and the two groups are often compared to see whether a site keeps its audience. Without a User ID, the same person on two devices counts as two visitors (table VisitFrequency.VisitFrequencies)."),
            new ProviderGlossaryTerm(
                "Action",
                "One thing a visitor does during a visit: viewing a page, downloading a file, following an outlink, searching the site or triggering an event.",
                "A visit consists of actions in order. Page views are reported both by address and by title; downloads and outlinks, links to other sites, are counted per target address; site searches per keyword; and events per category, action and name. Each action report offers per row the segment that isolates that row, so a page found in one report can be used to filter another (tables Actions.PageUrls, Actions.PageTitles, Actions.Downloads, Actions.Outlinks and Live.VisitActionsByFilter)."),
            new ProviderGlossaryTerm(
                "Period and Date",
                "The time frame of a report: a day, week, month or year containing the date given, or a range between two dates.",
                "Every report is asked for a site, a period and a date. The period is day, week, month, year or range; the date chooses which day, week, month or year, and for a range it holds the start and end date. Periods are calendar based in the time zone of the site. A report over a closed period gives the same figures each time it is read, whereas one including today still changes as visits come in."),
            new ProviderGlossaryTerm(
                "Report",
                "A pre-computed table of figures for one site and period, such as visits per country or views per page.",
                "Matomo does not answer reports by counting the raw visit log on each request. Instead each plugin computes its reports per site and period ahead of time and stores the result, which is then read back on every request. This makes reading fast, but means that a report reflects the data at the moment it was computed. Each report has a fixed set of metrics and one dimension, such as country, browser or page. The only per-visit, unaggregated data comes from the visit log (table Live.VisitsByFilter)."),
            new ProviderGlossaryTerm(
                "Archiving",
                "The process that turns the raw visit log into stored reports, run on a schedule or when a report is first asked for.",
                "Archiving is the step between tracking and reporting. An instance runs it from a scheduled job, which is the advised set-up for busy sites, or lets it run inside the first request for a period that has no reports yet, which makes that request slow. Visits tracked after a report was archived only appear once it is archived again, and after data for past days has been imported, the reports of those days must be invalidated so that they are archived anew. The driver offers the procedure Matomo.InvalidateArchivedReports for that."),
            new ProviderGlossaryTerm(
                "Segment",
                "A condition on visits, such as visitors from one country or visits that saw a certain page, that narrows the data a report is computed from.",
                "A segment selects visits, not rows: a report on pages with a segment on one page still lists all pages seen in the qualifying visits. Segments are written in a compact expression language over dimensions such as country, browser or page address, and the list of dimensions available is published by the instance itself. Segments can be saved under a name, for oneself or for all users of a site, and saved segments can be archived ahead of time so that reports with them stay fast (table SegmentEditor.Segments)."),
            new ProviderGlossaryTerm(
                "Referrer Type",
                "The kind of channel a visit came from: direct entry, a search engine, another website, a campaign or another recognised source.",
                "Matomo classifies the origin of each visit. Direct entry means the visitor typed the address or used a bookmark; a search engine visit also records the keyword when known; a website visit records the referring page. Campaigns are recognised by parameters added to links. Each channel has its own detailed report (tables Referrers.ReferrerType, Referrers.SearchEngines, Referrers.Keywords and Referrers.Websites)."),
            new ProviderGlossaryTerm(
                "Campaign",
                "A marketing action, such as a newsletter or advertisement, recognised by parameters in the link through which a visitor arrives.",
                "By adding campaign parameters to the links in an e-mail, an advertisement or a social media post, a site owner tells Matomo which campaign brought a visitor in, usually with a name and a keyword. Visits arriving through another campaign start a new visit. The campaign report then shows what each campaign yields in visits, goals and revenue (table Referrers.Campaigns)."),
            new ProviderGlossaryTerm(
                "Goal",
                "A business objective defined on a site, such as a sign-up or a visited thank-you page, whose achievement is counted as a conversion.",
                "A goal is defined by a rule, such as visiting a certain page, downloading a file or triggering an event, or is recorded by the site itself. Each time a visit meets the rule, Matomo counts a conversion, optionally with a revenue. Conversion rates per goal and per channel show which sources bring visitors that matter. A conversion that happens outside the browser, such as a sale by phone, can be recorded afterwards through the tracking interface; the driver offers the procedure Matomo.RecordHit for that (tables Goals.Goals and Goals.GoalConversions)."),
            new ProviderGlossaryTerm(
                "Ecommerce",
                "Tracking of orders and their products on a web shop, with revenue, quantities, product names, SKUs and categories.",
                "When Ecommerce is switched on for a site, the shop sends each order with its items to Matomo, which then reports revenue, orders and products sold per SKU, product name and category, and links them to the visits and channels that led to the sale. A site without Ecommerce, or without any order tracked, answers empty product reports (tables Ecommerce.ItemsSku, Ecommerce.ItemsName and Ecommerce.ItemsCategory)."),
            new ProviderGlossaryTerm(
                "Event",
                "An interaction the site reports itself, such as playing a video or clicking a button, described by a category, an action and a name.",
                "Not every interaction is a page view. Events let a site record what happens within a page, structured by a category, such as videos, an action, such as play, and an optional name and value. Events can serve as the rule of a goal, and are reported by each of their three parts (tables Events.EventsByCategory, Events.EventsByAction and Events.EventsByName)."),
            new ProviderGlossaryTerm(
                "Custom Dimension",
                "An extra property defined per site, holding a value per visit or per action, such as a customer type or the author of a page.",
                "Custom dimensions extend the standard dimensions with data of the site itself. A dimension has a scope: visit, holding one value for the whole visit, or action, holding a value per action. Each site configures its own dimensions within a limited number of slots per scope, and the value report lists the values seen per dimension (tables CustomDimensions.Configuration and CustomDimensions.ValuesByDimension)."),
            new ProviderGlossaryTerm(
                "User ID",
                "An identifier the site sends for a logged-in person, which lets Matomo recognise the same visitor across devices and browsers.",
                "Without a User ID, Matomo recognises visitors by a cookie, so a person on a phone and a laptop counts twice. A site that knows who is logged on can send its own identifier for that person, after which the visits of that person are linked. The report lists visits per User ID (table UserId.Users)."),
            new ProviderGlossaryTerm(
                "Content Tracking",
                "Measuring how often blocks of content, such as banners or teasers, are shown and how often visitors interact with them.",
                "Content tracking records impressions, the times a piece of content was visible, and interactions, such as a click on it. Each content block is described by a name and a piece, such as the image or text shown, and the reports give the interaction rate per name and per piece (tables Contents.ContentNames and Contents.ContentPieces)."),
            new ProviderGlossaryTerm(
                "Tag Manager Container",
                "A set of tags, triggers and variables for one site, managed in versions and published to an environment such as live.",
                "Matomo Tag Manager lets a site owner add tracking and other scripts to pages without changing the site. A container belongs to one site and one context, such as web. Tags say what to run, triggers say when, such as on a page view, a click or a timer, and variables supply values such as a cookie or URL parameter. Changes are made in a draft version, which is published to an environment once it is ready (tables TagManager.Containers, TagManager.ContainerVersionsByContainer, TagManager.ContainerTagsByContainerVersion and TagManager.ContainerTriggersByContainerVersion)."),
            new ProviderGlossaryTerm(
                "Scheduled Report",
                "A stored definition of which reports are sent, by e-mail or otherwise, to whom, how often and in which format.",
                "Instead of logging on, recipients can receive selected reports periodically, for instance every Monday for the past week. A scheduled report states the site, the reports, the period, the format and the recipients. The driver creates one with the procedure Matomo.AddScheduledReport and renders one on demand, without sending it, with Matomo.GenerateScheduledReport (table ScheduledReports.Reports)."),
            new ProviderGlossaryTerm(
                "Anonymisation",
                "The privacy settings that reduce what Matomo stores about visitors, such as masking part of the IP address.",
                "Matomo is often chosen for privacy reasons, and the instance can be set to mask part of IP addresses, to anonymise User IDs, order ids and referrers, to track without cookies and to honour the Do Not Track setting of browsers. Compliance policies bundle such requirements, and their status can be checked per site or for the whole instance (tables PrivacyManager.AnonymisationSettings, PrivacyManager.CompliancePolicies and PrivacyManager.ComplianceStatusesBySite).")
        });
    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2026, 8, 27);
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 8, 27);
    private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026, 12, 5);
    /// <summary>
    /// Maps a Module.Table.column key to a camelCase field name. Lookups ignore case, so
    /// "live.visitsbyfilter.VISIT_COUNT" still finds "visitCount". Only the five listed columns
    /// have an alias, and keys must include the full module and table prefix to match.
    /// </summary>
    private static readonly Dictionary<string, string> ColumnAliasMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["Actions.PageUrls.url"] = "pageUrl", ["UserCountry.Country.code"] = "countryCode", ["Live.VisitsByFilter.visit_count"] = "visitCount", ["Live.VisitsByFilter.referrer_type"] = "referrerType", ["Live.VisitsByFilter.visit_duration"] = "visitDuration" };
}
