/*
 * Defines a "Matomo" package of procedures on the provider, and implements the handlers for two of
 * them: recording one tracking hit, and invalidating archived reports. Registration ties each
 * procedure name to a handler delegate, a typed parameter list and a fixed set of output columns.
 * At call time a handler reads the argument dictionary and checks that the calling provider is a
 * MatomoProvider. It then builds a dictionary of form fields and posts it through the provider's
 * PostFormUrlEncoded with per-call cache settings. Each call creates its own state object, whose
 * CreateRows turns the outcome into result rows; calls share nothing except the provider's
 * Password and IsPublicDataSource.
 */
namespace Draritix.Data.Providers.Matomo;

using ArgumentAccess;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Csdl;

using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;

/// <summary>
/// Matomo provider.
/// Uses the Matomo REST API.
/// </summary>
public partial class MatomoProvider : JsonProviderFromHttpBase
{
  /// <summary>
  /// Builds every procedure definition into one local collection and registers that collection as a
  /// single package at the end. In each output column list, the index argument numbers the columns
  /// from 0 in declaration order: 0 to 2 for RecordHit, only 0 for the others. Each handler
  /// delegate passed here must accept the same eight-argument signature that ExecuteRecordHit and
  /// ExecuteInvalidateArchivedReports use.
  /// </summary>
  private void RegisterTableFunctions(
    GlobalState                       owner,
    ExecutionOptions                  executionOptions,
    PredefinedPackages                pPredefinedPackages
    )
  {
    // Collects all five definitions. The collection only becomes visible as a package when it is
    // passed to AddSafe at the end, so a new procedure must be added here, before that call.
    PredefinedPackageFunctions
      pFunctions
        = new PredefinedPackageFunctions();

    //
    // Matomo.RecordHit
    //   Records one tracking hit or conversion from a source other than the tracked website's own
    //   browser or app.
    //
    pFunctions
      .AddPipelinedTableFunction(
         owner
       , executionOptions
       , "RecordHit"
       , "Record a tracking hit or conversion."
       , "Records one hit through Matomo's Tracking API (matomo.php) from a source other than the tracked website's own browser or app - a backend order, an imported conversion, a phone sale. id_site is required; every other parameter is optional. Ecommerce order detail (ec_id/ec_items) and custom dimensions are not yet supported by this procedure - see design chapter 20a."
       , MatomoProvider.ExecuteRecordHit
       , new TableFunctionParameterList
         {
           new TableFunctionParameter(owner, executionOptions, "id_site", "int32", "number", true, null, "Matomo site ID the hit is recorded on.")
         , new TableFunctionParameter(owner, executionOptions, "url", "string", "varchar2", false, null, "URL of the page or resource the hit is attributed to.")
         , new TableFunctionParameter(owner, executionOptions, "action_name", "string", "varchar2", false, null, "Name of the action, shown in Matomo's reports in place of a page title.")
         , new TableFunctionParameter(owner, executionOptions, "visitor_id", "string", "varchar2", false, null, "16-character hexadecimal visitor ID to attribute the hit to an existing visitor. A new visitor is created when omitted.")
         , new TableFunctionParameter(owner, executionOptions, "id_goal", "int32", "number", false, null, "ID of the goal to convert.")
         , new TableFunctionParameter(owner, executionOptions, "revenue", "double", "double", false, null, "Revenue of the goal conversion.")
         , new TableFunctionParameter(owner, executionOptions, "event_category", "string", "varchar2", false, null, "Category of the event to record.")
         , new TableFunctionParameter(owner, executionOptions, "event_action", "string", "varchar2", false, null, "Action of the event to record.")
         , new TableFunctionParameter(owner, executionOptions, "event_name", "string", "varchar2", false, null, "Name of the event to record.")
         , new TableFunctionParameter(owner, executionOptions, "event_value", "double", "double", false, null, "Numeric value of the event to record.")
         , new TableFunctionParameter(owner, executionOptions, "custom_date_utc", "datetime", "date", false, null, "Date and time (UTC) to record the hit under, instead of now.")
         }
       , new SqlColumnDefinitionCollection
         {
           new DatabaseColumn(owner, executionOptions, 0, "STATUS_CODE", "int32", "number", null, false, "HTTP status code Matomo answered with. 204 is success; every other code is a rejection.", null, null, null, null, null, null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
         , new DatabaseColumn(owner, executionOptions, 1, "SUCCESS", "boolean", "boolean", null, false, "Whether the hit was accepted (status code 204).", null, null, null, null, null, null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
         , new DatabaseColumn(owner, executionOptions, 2, "RESPONSE_TEXT", "string", "clob", null, false, "Body Matomo answered with, if any. Matomo's tracker does not report why a hit was rejected, so on a rejection this is the same generic page whatever the cause, rather than a specific reason.", null, null, null, null, null, null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
         }
       );

    //
    // Matomo.InvalidateArchivedReports
    //   Marks archived reports as invalid so the next read re-computes rather than serving a
    //   cached archive.
    //
    pFunctions
      .AddPipelinedTableFunction(
         owner
       , executionOptions
       , "InvalidateArchivedReports"
       , "Force Matomo to re-archive a report instead of serving a cached one."
       , "Marks the archived reports for the given sites/dates as invalid, so the next read of a reporting table (VisitsSummary.VisitsSummaries, Actions.PageUrls, Events.EventsByCategory, and the rest of design chapter 6b) re-computes rather than answers from cache. "
       + "Needed because Matomo caches 'today' for todayarchivetimetolive seconds (default 150) regardless of hits recorded since - measured 2026-08-26 write-then-read-back against Events.EventsByCategory: an event tracked through RecordHit moments earlier was still absent from an immediate read, present only after this procedure ran first. "
       + "Requires admin access on every site named."
       , MatomoProvider.ExecuteInvalidateArchivedReports
       , new TableFunctionParameterList
         {
           new TableFunctionParameter(owner, executionOptions, "id_sites", "string", "varchar2", true, null, "Site ID, or a comma-separated list of site IDs, to invalidate archived reports for.")
         , new TableFunctionParameter(owner, executionOptions, "dates", "string", "varchar2", true, null, "Date, or a comma-separated list of dates (YYYY-MM-DD), to invalidate archived reports for.")
         , new TableFunctionParameter(owner, executionOptions, "period", "string", "varchar2", false, null, "Restrict invalidation to one period: day, week, month or year. Every period covering the given dates is invalidated when omitted.")
         , new TableFunctionParameter(owner, executionOptions, "segment", "string", "varchar2", false, null, "Restrict invalidation to archives of one segment definition.")
         , new TableFunctionParameter(owner, executionOptions, "cascade_down", "boolean", "boolean", false, null, "Whether invalidating a period also invalidates every shorter period it covers (a year also invalidating its own months, weeks and days). Defaults to false.")
         }
       , new SqlColumnDefinitionCollection
         {
           new DatabaseColumn(owner, executionOptions, 0, "MESSAGE", "string", "varchar2", null, false, "One line of Matomo's own invalidation log, one row per line.", null, null, null, null, null, null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
         }
       );

    //
    // Matomo.GetImageGraph
    //   Renders a graph image of a reporting table.
    //
    pFunctions
      .AddPipelinedTableFunction(
         owner
       , executionOptions
       , "GetImageGraph"
       , "Render one reporting table as a PNG graph image."
       , "Wraps Matomo's ImageGraph.get - design chapter 6e's one binary-response table, exposed as a procedure rather than a SELECT-able table since a blob column of this shape has no precedent anywhere else in this driver's own declarative table registration, only in hand-written PSQL procedures (RecordHit, InvalidateArchivedReports) that already call the HTTP layer directly. api_module/api_action name the reporting table to graph, for instance VisitsSummary/get."
       , MatomoProvider.GetImageGraph
       , new TableFunctionParameterList
         {
           new TableFunctionParameter(owner, executionOptions, "id_site", "int32", "number", true, null, "Matomo site ID to graph.")
         , new TableFunctionParameter(owner, executionOptions, "period", "string", "varchar2", true, null, "The reporting period: day, week, month, year or range.")
         , new TableFunctionParameter(owner, executionOptions, "dates", "string", "varchar2", true, null, "The date the period is anchored on, or a range such as '2026-08-01,2026-08-31'.")
         , new TableFunctionParameter(owner, executionOptions, "api_module", "string", "varchar2", true, null, "The reporting plugin to graph, for instance 'VisitsSummary'.")
         , new TableFunctionParameter(owner, executionOptions, "api_action", "string", "varchar2", true, null, "The method of api_module to graph, for instance 'get'.")
         , new TableFunctionParameter(owner, executionOptions, "graph_type", "string", "varchar2", false, null, "Graph shape: 'evolution', 'verticalBar', 'pie' or '3dPie'. Matomo's own default applies when omitted.")
         , new TableFunctionParameter(owner, executionOptions, "width", "int32", "number", false, null, "Image width in pixels.")
         , new TableFunctionParameter(owner, executionOptions, "height", "int32", "number", false, null, "Image height in pixels.")
         }
       , new SqlColumnDefinitionCollection
         {
           new DatabaseColumn(owner, executionOptions, 0, "IMAGE_BYTES", "byte[]", "blob", null, false, "The rendered graph's own bytes, ordinarily a PNG image - Matomo's own error response (JSON, not an image) answers here unchanged on failure, since this procedure does not itself parse or validate the response body.", null, null, null, null, null, null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
         }
       );

    //
    // Matomo.AddScheduledReport
    //   Creates one new scheduled report definition holding a single report.
    //
    pFunctions
      .AddPipelinedTableFunction(
         owner
       , executionOptions
       , "AddScheduledReport"
       , "Create a scheduled report definition."
       , "Wraps ScheduledReports.addReport - design chapter 7d's write side, exposed as a procedure rather than a generic-path insert on ScheduledReports.Reports because both addReport's 'reports' and 'parameters' arguments are PHP bracket-array form fields (reports[]=..., parameters[key]=...), not the single JSON-text value this driver's generic insert path (Matomo.ParametersToFormBody) can build from one column - confirmed live 2026-08-26 that a JSON-text 'reports' value is rejected outright ('must be of type array, string given'), not merely ignored, correcting this procedure's own first round, which had wrongly inferred the JSON-text shape worked from a call that failed earlier, on 'parameters', before ever reaching the reports check. report_unique_id therefore names exactly one report; a multi-report call needs several repeated reports[]= fields, which this procedure's own single-value PSQL parameters cannot build any more than the generic path could - the same bracket-array encoding gap already deferred for TagManager. Only the two most commonly-needed parameters entries (displayFormat, emailMe) are exposed as their own procedure parameters; evolutionGraph and additionalEmails follow the same nested shape and are not yet reachable through this procedure. idSegment/evolutionPeriodFor/evolutionPeriodN/periodParam all take Matomo's own defaults (no segment filter, evolution compared against the previous period)."
       , MatomoProvider.AddScheduledReport
       , new TableFunctionParameterList
         {
           new TableFunctionParameter(owner, executionOptions, "id_site", "int32", "number", true, null, "Matomo site the report's own data is drawn from.")
         , new TableFunctionParameter(owner, executionOptions, "description", "string", "varchar2", true, null, "Report title, shown in Matomo's own UI and used to build the sent filename. Truncated to 250 characters by Matomo.")
         , new TableFunctionParameter(owner, executionOptions, "period", "string", "varchar2", true, null, "Delivery schedule: 'day', 'week', 'month' or 'never'.")
         , new TableFunctionParameter(owner, executionOptions, "hour", "int32", "number", true, null, "Hour of day (0-23) the report is sent at, for a period other than 'never'.")
         , new TableFunctionParameter(owner, executionOptions, "report_format", "string", "varchar2", true, null, "Output format: 'pdf' or 'html'.")
         , new TableFunctionParameter(owner, executionOptions, "report_unique_id", "string", "varchar2", true, null, "The one reporting table to include, by its unique ID, for instance 'VisitsSummary_get'. One report per call: a report definition in Matomo may hold several, but this procedure adds one.")
         , new TableFunctionParameter(owner, executionOptions, "display_format", "int32", "number", true, null, "Matomo's own mandatory display-format code for the 'email' transport - 1 for the classic per-table layout.")
         , new TableFunctionParameter(owner, executionOptions, "email_me", "boolean", "boolean", false, null, "Whether the calling user is also sent a copy. Matomo's own default is true when omitted.")
         , new TableFunctionParameter(owner, executionOptions, "evolution_graph", "boolean", "boolean", false, null, "Whether an evolution graph is included alongside each table. Matomo's own default is false when omitted.")
         }
       , new SqlColumnDefinitionCollection
         {
           new DatabaseColumn(owner, executionOptions, 0, "ID_REPORT", "int32", "number", null, false, "ID Matomo assigned the new scheduled report - the same value ScheduledReports.Reports' own idreport column would answer back for this row.", null, null, null, null, null, null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
         }
       );

    //
    // Matomo.GenerateScheduledReport
    //   Renders one already-defined scheduled report definition on demand, without sending it.
    //
    pFunctions
      .AddPipelinedTableFunction(
         owner
       , executionOptions
       , "GenerateScheduledReport"
       , "Render a scheduled report definition on demand, without sending it."
       , "Wraps ScheduledReports.generateReport, always with Matomo's own outputType=1 (OUTPUT_DOWNLOAD) - a fixed constant of this call, not a parameter, chosen because it is the one output mode that answers the rendered document as a raw HTTP response body rather than wrapped in JSON. Every other outputType either streams to a browser Matomo has none of here, writes to disk (design has no use for a file this driver's own connection cannot read back), or - format=json's own OUTPUT_RETURN - answers the rendered bytes as a JSON string value, which a genuine PDF response confirmed live 2026-08-26 is not always valid JSON text (Matomo writes the raw bytes into the JSON string without base64-encoding them). Built on GetImageGraph's own precedent (HttpWorker.PostReturningBytes, not this class's own JSON-parsing PostFormUrlEncoded) for exactly that reason, rather than risk a corrupted response. reportFormat/period/language all default to the report's own stored settings when omitted - matching generateReport's own PHP defaults, not reproduced here."
       , MatomoProvider.GenerateScheduledReport
       , new TableFunctionParameterList
         {
           new TableFunctionParameter(owner, executionOptions, "id_report", "int32", "number", true, null, "Scheduled report to render - ScheduledReports.Reports' own idreport, or the id_report a prior Matomo.AddScheduledReport call answered back.")
         , new TableFunctionParameter(owner, executionOptions, "dates", "string", "varchar2", true, null, "The date the report's own period is anchored on, for instance 'today' or '2026-08-01'.")
         , new TableFunctionParameter(owner, executionOptions, "period", "string", "varchar2", false, null, "Overrides the report's own stored delivery period ('day', 'week', 'month') for this one rendering. The report's own period applies when omitted.")
         , new TableFunctionParameter(owner, executionOptions, "report_format", "string", "varchar2", false, null, "Overrides the report's own stored output format ('pdf', 'html', ...) for this one rendering. The report's own format applies when omitted.")
         , new TableFunctionParameter(owner, executionOptions, "language", "string", "varchar2", false, null, "Language the rendered report's own text is written in, for instance 'en' or 'nl'. Matomo's own default language applies when omitted.")
         }
       , new SqlColumnDefinitionCollection
         {
           new DatabaseColumn(owner, executionOptions, 0, "REPORT_BYTES", "byte[]", "blob", null, false, "The rendered report's own bytes - a PDF, an HTML document, or whichever format was asked for. Matomo's own error response (JSON, not the rendered format) answers here unchanged on failure, since this procedure does not itself parse or validate the response body.", null, null, null, null, null, null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
         }
       );

    // Registers the collected functions under the key "Matomo", which is also the package's own
    // name and the qualifier seen in names such as Matomo.RecordHit.
    pPredefinedPackages.AddSafe(
      owner
    , executionOptions
    , "Matomo"
    , new PredefinedPackage(
        owner
      , executionOptions
      , "Matomo"
      , "Matomo tracking actions"
      , "Procedures wrapping Matomo API methods which are not row CRUD - starting with RecordHit, which records a tracking hit or conversion from a source other than the tracked website's own browser or app. See design chapter 20.",
        pFunctions
      )
    );
  }

  /// <summary>
  /// Handle the PSQL function.
  /// </summary>
  private static object ExecuteRecordHit(
    global::Draritix.Basics.GlobalState                     owner
    , global::Draritix.Basics.ExecutionOptions              executionOptions
    , global::Draritix.Basics.SqlExecutionStep           be
    , SparseArrayPool                                     sparseArrayPool
    , IQueryStatePerExecution                             queryStatePerExecution
    , Dictionary<string, object>                          arguments
    , IDataProvider                                       callingProvider
    , object                                              customState
    )
  {
    // A fresh state object is created for each call, so concurrent or repeated calls never see
    // each other's responses.
    RecordHitState
      state
        = new RecordHitState();

    // CreateRows is called with no arguments, so the state must carry the execution context and
    // array pool that it builds rows with.
    state.owner = owner;
    state.executionOptions = executionOptions;
    state.sparseArrayPool = sparseArrayPool;

    // The `as` cast yields null for any other provider type rather than throwing, so the next
    // check can raise a descriptive system error instead of an InvalidCastException.
    MatomoProvider
      matomoProvider
        = callingProvider as MatomoProvider;

    if (matomoProvider == null)
    {
      // This error code differs from the one in ExecuteInvalidateArchivedReports, so a report
      // shows which handler rejected the provider.
      throw new DraritixSystemException(owner, executionOptions, "itgenmat008", "Provider is not the Matomo provider.");
    }

    // id_site is the only required argument of this procedure. It is read as a non-nullable int,
    // unlike every other argument below.
    int
      idSite
        = ArgumentHelpers.GetRequiredValue<int>(owner, executionOptions, arguments, IdSiteParameter);

    // Optional string arguments come back as null references when omitted. Later, each one is sent
    // only when it is non-empty.
    string
      url
        = ArgumentHelpers.GetOptionalReference<string>(owner, executionOptions, arguments, UrlParameter);

    string
      actionName
        = ArgumentHelpers.GetOptionalReference<string>(owner, executionOptions, arguments, ActionNameParameter);

    string
      visitorId
        = ArgumentHelpers.GetOptionalReference<string>(owner, executionOptions, arguments, VisitorIdParameter);

    // Optional numeric and date arguments come back as nullable values. They are sent only when
    // HasValue is true, so a value of 0 is still sent.
    int?
      idGoal
        = ArgumentHelpers.GetOptionalValue<int>(owner, executionOptions, arguments, IdGoalParameter);

    double?
      revenue
        = ArgumentHelpers.GetOptionalValue<double>(owner, executionOptions, arguments, RevenueParameter);

    string
      eventCategory
        = ArgumentHelpers.GetOptionalReference<string>(owner, executionOptions, arguments, EventCategoryParameter);

    string
      eventAction
        = ArgumentHelpers.GetOptionalReference<string>(owner, executionOptions, arguments, EventActionParameter);

    string
      eventName
        = ArgumentHelpers.GetOptionalReference<string>(owner, executionOptions, arguments, EventNameParameter);

    double?
      eventValue
        = ArgumentHelpers.GetOptionalValue<double>(owner, executionOptions, arguments, EventValueParameter);

    DateTime?
      customDateUtc
        = ArgumentHelpers.GetOptionalValue<DateTime>(owner, executionOptions, arguments, CustomDateUtcParameter);

    // These five fields go with every hit, whatever optional arguments are given. The
    // authentication token comes from the provider's Password. The site ID uses the invariant
    // culture so that its digits and sign never vary with the server's culture.
    Dictionary<string, string>
      formFields
        = new Dictionary<string, string>
      {
          { "rec", "1" } // Tracking API does nothing without this.
        , { "apiv", "1" }
        , { "send_image", "0" } // return a real response, not a GIF.
        , { "token_auth", matomoProvider.Password }
        , { "idsite", idSite.ToString(CultureInfo.InvariantCulture) }
        };

    // An empty string counts the same as an omitted argument, so url = '' sends no url field at
    // all. The same rule holds for every optional string below. None of these keys overlap with
    // the base fields, so the indexer always adds a field rather than replacing one.
    if (!string.IsNullOrEmpty(url))
    {
      formFields["url"] = url;
    }

    if (!string.IsNullOrEmpty(actionName))
    {
      formFields["action_name"] = actionName;
    }

    if (!string.IsNullOrEmpty(visitorId))
    {
      // The visitor ID is passed through exactly as given, under the Tracking API key _id. Its
      // format is not checked here, so Matomo alone decides whether to accept it.
      formFields["_id"] = visitorId;
    }

    if (idGoal.HasValue)
    {
      // The goal ID is sent whenever it is present, independent of revenue. Revenue can therefore
      // be sent without a goal, and a goal without revenue.
      formFields["idgoal"] = idGoal.Value.ToString(CultureInfo.InvariantCulture);
    }

    if (revenue.HasValue)
    {
      // With the invariant culture, a revenue of 12.5 is sent as "12.5". A comma-decimal culture
      // would have produced "12,5" instead.
      formFields["revenue"] = revenue.Value.ToString(CultureInfo.InvariantCulture);
    }

    if (!string.IsNullOrEmpty(eventCategory))
    {
      // The four event fields (e_c, e_a, e_n, e_v) are added independently. This handler sends any
      // subset of them, including an event value with no category.
      formFields["e_c"] = eventCategory;
    }

    if (!string.IsNullOrEmpty(eventAction))
    {
      formFields["e_a"] = eventAction;
    }

    if (!string.IsNullOrEmpty(eventName))
    {
      formFields["e_n"] = eventName;
    }

    if (eventValue.HasValue)
    {
      // The event value uses the same invariant-culture formatting as revenue, so 3.75 is sent as
      // "3.75".
      formFields["e_v"] = eventValue.Value.ToString(CultureInfo.InvariantCulture);
    }

    if (customDateUtc.HasValue)
    {
      // The value is formatted exactly as it stands: 24-hour clock, seconds, and no zone suffix.
      // No conversion to UTC happens here, so the caller must already pass a UTC time. A local
      // time would be recorded shifted by the local offset.
      formFields["cdt"] = customDateUtc.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    // Cache settings are derived on each call from the predefined all-user-disabled settings,
    // merged with CacheType.Temporary and the provider's IsPublicDataSource flag.
    CacheSettings
      dataCacheSettings
        = PredefinedCacheSettings
          .AllUserDisabledSettings
          .ClonePredefinedAndMerge(owner
                                  , executionOptions
                                  , CacheType.Temporary
                                  , matomoProvider.IsPublicDataSource
                                  );

    // Filled by the post below. The response status code, read from it after the call, decides
    // both STATUS_CODE and SUCCESS.
    ExecutionStatistics
      httpExecutionStatistics;

    ODataErrorProcessingInstructions
      httpErrorProcessingInstructions;

    // The tracking request goes to MatomoPhpPath and is tagged RecordHitMethod. JSON validation is
    // left on (pIgnoreJsonValidation is false). The response body text is kept on the state as the
    // source of RESPONSE_TEXT.
    state.responseText
      = matomoProvider.PostFormUrlEncoded(
          owner
        , executionOptions
        , be
        , "READ"
        , MatomoPhpPath // (see https://developer.matomo.org/api-reference/tracking-api)
        , null /* customURL */
        , formFields
        , dataCacheSettings
        , null /* csdlTypeProvider */
        , null /* queryObject */
        , true /* fPerformPaging */
        , null // pProperties
        , "DEFAULT"
        , out httpExecutionStatistics
        , out httpErrorProcessingInstructions
        , "application/json" // pAccept
        , true
        , false
        , null
        , RecordHitMethod
        , false // pIgnoreJsonValidation
        );

    // The null-conditional and the ?? 0 make a missing statistics object give status code 0 rather
    // than an exception.
    state.statusCode
      = (int?)httpExecutionStatistics?.ResponseStatusCode ?? 0;

    // Only an exact 204 counts as success. For example, a 200 answer gives STATUS_CODE 200 but
    // SUCCESS false, and missing statistics compare as null, which also gives false.
    state.success
      = httpExecutionStatistics?.ResponseStatusCode == HttpStatusCode.NoContent;

    // The handler's return value is whatever CreateRows builds from the status code, success flag
    // and response text stored on the state.
    return state.CreateRows();
  }

  /// <summary>
  /// Handle the PSQL function.
  /// </summary>
  private static object ExecuteInvalidateArchivedReports(
    global::Draritix.Basics.GlobalState                     owner
    , global::Draritix.Basics.ExecutionOptions              executionOptions
    , global::Draritix.Basics.SqlExecutionStep           be
    , SparseArrayPool                                     sparseArrayPool
    , IQueryStatePerExecution                             queryStatePerExecution
    , Dictionary<string, object>                          arguments
    , IDataProvider                                       callingProvider
    , object                                              customState
    )
  {
    // A new state object is created per call, as in ExecuteRecordHit. Here it carries the parsed
    // log lines instead of a status code.
    InvalidateArchivesState
      state
        = new InvalidateArchivesState();

    // CreateRows takes no arguments, so the context and array pool are copied onto the state
    // before it runs.
    state.owner = owner;
    state.executionOptions = executionOptions;
    state.sparseArrayPool = sparseArrayPool;

    MatomoProvider
      matomoProvider
        = callingProvider as MatomoProvider;

    // The same provider check as in ExecuteRecordHit, with its own error code, so a report shows
    // which handler failed.
    if (matomoProvider == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenmat011", "Provider is not the Matomo provider.");
    }

    // Both required lists are taken as raw strings and sent verbatim. A value such as "1,3" for
    // id_sites, or two comma-separated dates, is not split or validated here.
    string
      idSites
        = ArgumentHelpers.GetRequiredReference<string>(owner, executionOptions, arguments, IdSitesParameter);

    string
      dates
        = ArgumentHelpers.GetRequiredReference<string>(owner, executionOptions, arguments, DatesParameter);

    // Period and segment are optional strings. As in ExecuteRecordHit, null and empty both mean
    // that no field is sent.
    string
      period
        = ArgumentHelpers.GetOptionalReference<string>(owner, executionOptions, arguments, PeriodParameter);

    string
      segment
        = ArgumentHelpers.GetOptionalReference<string>(owner, executionOptions, arguments, SegmentParameter);

    // cascade_down is read as a nullable bool, so three cases are kept apart: omitted, true and
    // false.
    bool?
      cascadeDown
        = ArgumentHelpers.GetOptionalValue<bool>(owner, executionOptions, arguments, CascadeDownParameter);

    // These three fields go with every call. Their keys follow Matomo's camel-case API argument
    // names (idSites, dates), not the procedure's snake-case parameter names.
    Dictionary<string, string>
      formFields
        = new Dictionary<string, string>
      {
          { "token_auth", matomoProvider.Password }
        , { "idSites", idSites }
        , { "dates", dates }
        };

    // Leaving period out lets Matomo invalidate every period that covers the given dates. Sending
    // it restricts the invalidation to that one period.
    if (!string.IsNullOrEmpty(period))
    {
      formFields["period"] = period;
    }

    if (!string.IsNullOrEmpty(segment))
    {
      formFields["segment"] = segment;
    }

    if (cascadeDown.HasValue)
    {
      // true is sent as "1" and false as "0". An omitted value sends no field, which leaves
      // Matomo's own default in effect.
      formFields["cascadeDown"] = cascadeDown.Value ? "1" : "0";
    }

    // Cache settings are built per call, in the same way as for RecordHit.
    CacheSettings
      dataCacheSettings
        = PredefinedCacheSettings
          .AllUserDisabledSettings
          .ClonePredefinedAndMerge(owner
                                  , executionOptions
                                  , CacheType.Temporary
                                  , matomoProvider.IsPublicDataSource
                                  );

    ExecutionStatistics
      httpExecutionStatistics;

    ODataErrorProcessingInstructions
      httpErrorProcessingInstructions;

    // JSON validation is switched off for this post (pIgnoreJsonValidation is true). The body is
    // instead parsed just below as a JSON array of log messages, tagged
    // InvalidateArchivedReportsMethod.
    string
      responseMessageLines
        = matomoProvider.PostFormUrlEncoded(
                    owner
                  , executionOptions
                  , be
                  , "READ"
                  , InvalidateArchivedReportsPath
                  , null /* customURL */
                  , formFields
                  , dataCacheSettings
                  , null /* csdlTypeProvider */
                  , null /* queryObject */
                  , true /* fPerformPaging */
                  , null // pProperties
                  , "DEFAULT"
                  , out httpExecutionStatistics
                  , out httpErrorProcessingInstructions
                  , "application/json" // pAccept
                  , true
                  , false
                  , null
                  , InvalidateArchivedReportsMethod
                  , true // pIgnoreJsonValidation
                  );

    // A null or empty body becomes an empty array, so CreateRows gets no log lines instead of a
    // parse error. For example, a body holding a two-element JSON array gives a two-element
    // JArray. A body that is not a JSON array makes JArray.Parse throw a JsonReaderException.
    state.logLines
      = string.IsNullOrEmpty(responseMessageLines)
        ? new JArray()
        : JArray.Parse(responseMessageLines)
        ;

    // The log lines on the state are turned into MESSAGE rows, which are returned as the
    // procedure's result.
    return state.CreateRows();
  }
}
