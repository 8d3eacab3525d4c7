/*
 * Registers the provider's predefined SQL views and code tables and implements its paged JSON
 * retrieval over HTTP. GetViews and GetPredefinedCodeValueTables each build their result once
 * under a lock and return the cached object on later calls. For a query, GetServerSideFilters
 * composes the request URL, and GetAndReadTextFromServiceResponse fetches one page and hands the
 * JSON to ReadDataFromJsonToken, which appends rows to the shared row list and returns a paging
 * flag and next page URL to the caller. Requests carry either a personal access token as a bearer
 * header or the inherited OAuth handling, whose endpoint settings GetOAuthAuthenticationEndpoint
 * builds from connection attributes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http.Headers;
using System.Web;
using Draritix.Basics;

using Draritix.Data.Providers.OData;

using Microsoft.Net.Http.Headers;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Calendly;

/// <summary>
/// Calendly provider.
/// </summary>
public partial class CalendlyProvider : ODataWithOAuthProvider
{
    /// <summary>
    /// Return all predefined queries.
    /// </summary>
    /// <param name="owner">Creator of state.</param>
    /// <param name="executionOptions">Scalable non-parameter compilation and execution session .</param>
    /// <param name="sqlExecutionStep">Data object being executed.</param>
    public override PredefinedQueryDefinitions GetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // The first check avoids taking the lock once the views exist; once oxt is set, every
        // later call returns that same collection regardless of the arguments it passes.
        if (oxt == null)
        {
            lock (oxu)
            {
                // Checked again under the lock on oxu because another thread may have finished
                // building the set while this one waited; without this second check the views
                // would be built and added a second time.
                if (oxt == null)
                {
                    // Every view added below is placed in schema Views of the main catalog, next
                    // to whatever the base class already returned.
                    const string schema = "Views";

                    string mainCatalog = MainCatalog;

                    // Starts from the inherited views, so the views added below extend that
                    // collection rather than replace it.
                    var queryDefinitions = base.GetViews(owner, executionOptions, sqlExecutionStep);

                    // Each view starts from the Me row and passes its URI, organization or
                    // organization ID into a table function; the last argument is the resource
                    // reference attached to the view. Here the calendar join keeps one day per
                    // week (day_in_week = 1), from 48 months before to 36 months after the
                    // truncated current date. Each kept day makes one call covering that day up to
                    // the day plus 7, so the 84 months give roughly 365 calls per user.
                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "UserBusyTimes", false,
                        $@"select me.uri
       user_uri
,      me.user_id
,      me.email
       user_email
,      ube.*
from   Me me
--
-- Retrieve 48 months back, 36 forward.
--
join   Calendar@DataDictionary clr
on     clr.day_in_week = 1
and    clr.day_date >= add_months(trunc(sysdate, -2), -48)
and    clr.day_date <  add_months(trunc(sysdate, -2), 36)
--
-- Retrieve by week, which is the maximum window size.
--
join   Calendly.Calendly.UserBusyTimesByUserAndDate
       ( me.uri
       , clr.day_date
       , clr.day_date + 7
       ) ube", "{res:fenladex_calendly_user_busy_times}");

                    // Scoped to the organization reported by Me rather than to the user URI, like
                    // the other organization-based views below.
                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "ActivityLogEntries", false,
                        $@"select me.current_organization
       organization
,      ale.*
from   Me me
join   ActivityLogEntriesByOrganizationId
       ( me.current_organization
       ) ale", "{res:fenladex_calendly_activity_log_entries}");

                    // This view and the two availability views after it pass me.uri, so their rows
                    // are tied to the user in Me and repeat that user's URI, ID and email.
                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "UserAvailabilitySchedules", false,
                        $@"select me.uri
       user_uri
,      me.user_id
,      me.email
       user_email
,      uae.*
from   Me me
join   UserAvailabilitySchedulesByUserId
       ( me.uri
       ) uae", "{res:fenladex_calendly_user_availability_schedules}");

                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "UserAvailabilityScheduleRules", false,
                        $@"select me.uri
       user_uri
,      me.user_id
,      me.email
       user_email
,      uae.*
from   Me me
join   UserAvailabilityScheduleRulesByUserId
       ( me.uri
       ) uae", "{res:fenladex_calendly_user_availability_schedule_rules}");

                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "UserAvailabilityScheduleRuleIntervals", false,
                        $@"select me.uri
       user_uri
,      me.user_id
,      me.email
       user_email
,      uae.*
from   Me me
join   UserAvailabilityScheduleRuleIntervalsByUserId
       ( me.uri
       ) uae", "{res:fenladex_calendly_user_availability_schedule_rule_intervals}");

                    // Event type data is read per organization URI; the two custom question views
                    // below use the same shape.
                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "EventTypes", false,
                        @"select me.current_organization
       organization
,      d.*
from   Me me
join   EventTypesByOrganizationId
       ( me.current_organization
       ) d
", "{res:fenladex_calendly_event_types}");

                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "EventTypeCustomQuestions", false,
                        @"select me.current_organization
       organization
,      d.*
from   Me me
join   EventTypeCustomQuestionsByOrganizationId
       ( me.current_organization
       ) d
", "{res:fenladex_calendly_event_type_custom_questions}");

                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "EventTypeCustomQuestionAnswerChoices", false,
                        @"select me.current_organization
       organization
,      d.*
from   Me me
join   EventTypeCustomQuestionAnswerChoicesByOrganizationId
       ( me.current_organization
       ) d
", "{res:fenladex_calendly_event_type_custom_question_answer_choices}");

                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "Groups", false,
                        $@"select me.current_organization
       organization
,      d.*
from   Me me
join   GroupsByOrganizationId
       ( me.current_organization
       ) d
", "{res:fenladex_calendly_groups}");

                    // Two-level view: the organization's groups are read first, and for each group
                    // row a second call receives that group's URI together with the organization,
                    // with the group URI and name repeated on every result row.
                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "GroupRelations", false,
                        $@"select me.current_organization
       organization
,      grp.uri
       group_uri
,      grp.name
       group_name
,      d.*
from   Me me
join   GroupsByOrganizationId
       ( me.current_organization
       ) grp
join   GroupRelationsByOrganizationId
       ( grp.uri
       , me.current_organization
       ) d
", "{res:fenladex_calendly_group_relations}");

                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "OutgoingCommunications", false,
                        $@"select me.current_organization
       organization
,      d.*
from   Me me
join   OutgoingCommunicationsByOrganizationId
       ( me.current_organization
       ) d", "{res:fenladex_calendly_outgoin_communications}");

                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "RoutingForms", false,
                        $@"select me.current_organization
       organization
,      d.*
from   Me me
join   RoutingFormsByOrganizationId
       ( me.current_organization
       ) d", "{res:fenladex_calendly_routing_forms}");

                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "RoutingFormQuestions", false,
                        $@"select me.current_organization
       organization
,      d.*
from   Me me
join   RoutingFormQuestionsByOrganizationId
       ( me.current_organization
       ) d", "{res:fenladex_calendly_routing_form_questions}");

                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "Events", false,
                        $@"select me.current_organization
       organization
,      d.*
from   Me me
join   EventsByOrganizationId
       ( me.current_organization
       ) d", "{res:fenladex_calendly_events}");

                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "RoutingFormQuestionAnswerChoices", false,
                        $@"select me.current_organization
       organization
,      d.*
from   Me me
join   RoutingFormQuestionAnswerChoicesByOrganizationId
       ( me.current_organization
       ) d", "{res:fenladex_calendly_routing_form_question_answer_choices}");

                    // Unlike the other organization views, this one passes current_organization_id
                    // instead of current_organization.
                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "OrganizationInvitations", false,
                        @"select me.current_organization
       organization
,      d.*
from   Me me
join   OrganizationInvitationsByOrganizationUuid
       ( me.current_organization_id
       ) d", "{res:fenladex_calendly_organization_invitations}");

                    // Only active event types are joined. For each one the window runs from one
                    // hour after the current UTC time to seven days plus one hour after it, since
                    // 1/24 of a day is one hour. For a current time of 10:00 UTC, the window is
                    // 11:00 today to 11:00 seven days later.
                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "EventTypeAvailableTimesNextWeek", false,
                        $@"select me.current_organization
       organization
,      evt.uri
       event_type_uri
,      evt.name
       event_type_name
,      d.*
from   Me me
join   EventTypesByOrganizationId
       ( me.current_organization
       ) evt
on     evt.active
join   EventTypeAvailableTimesByEventTypeId
       ( evt.uri
, sysdateutc + 1/24
, sysdateutc + 7 + 1/24
       ) d", "{res:fenladex_calendly_event_type_available_times_next_week}");

                    // Hosts are fetched only for active event types; the on clause drops inactive
                    // ones before any call is made.
                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "EventTypeHosts", false,
                        $@"select me.current_organization
       organization
,      evt.uri
       event_type_uri
,      evt.name
       event_type_name
,      d.*
from   Me me
join   EventTypesByOrganizationId
       ( me.current_organization
       ) evt
on     evt.active
join   EventTypeHostsByEventTypeId
       ( evt.uri
       ) d", "{res:fenladex_calendly_event_type_hosts}");

                    // Events are listed per organization first, and invitees are then fetched per
                    // event by its event_uuid, so the number of calls grows with the number of
                    // events; event columns are copied onto each invitee row.
                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "EventInvitees", false,
                        $@"select me.current_organization
       organization
,      evt.uri
       event_uri
,      evt.name
       event_name
,      evt.status
       event_status
,      evt.start_time
       event_start_time
,      evt.end_time
       event_end_time
,      evt.event_type
,      d.*
from   Me me
join   EventsByOrganizationId
       ( me.current_organization
       ) evt
join   EventInviteesByEventUuid
       ( evt.event_uuid
       ) d", "{res:fenladex_calendly_event_invitees}");

                    // Same event-then-detail shape as EventInvitees: one call per event, with the
                    // event columns repeated on each answer row.
                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "EventInviteeQuestionsAndAnswers", false,
                        $@"select me.current_organization
       organization
,      evt.uri
       event_uri
,      evt.name
       event_name
,      evt.status
       event_status
,      evt.start_time
       event_start_time
,      evt.end_time
       event_end_time
,      evt.event_type
,      d.*
from   Me me
join   EventsByOrganizationId
       ( me.current_organization
       ) evt
join   EventInviteeQuestionsAndAnswersByEventUuid
       ( evt.event_uuid
       ) d", "{res:fenladex_calendly_event_invitee_questions_and_answers}");

                    // Submissions are fetched once per routing form URI, with the form URI, name
                    // and status repeated on each submission row.
                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "RoutingFormSubmissions", false,
                        @"select me.current_organization
       organization
,      rfm.uri
       form_uri
,      rfm.name
       form_name
,      rfm.status
       form_status
,      d.*
from   Me me
join   RoutingFormsByOrganizationId
       ( me.current_organization
       ) rfm
join   RoutingFormSubmissionsByFormId
       ( rfm.uri
       ) d
", "{res:fenladex_calendly_routing_form_submissions}");

                    // Same per-form shape as RoutingFormSubmissions, one call for each routing
                    // form of the organization.
                    queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, mainCatalog, schema, "RoutingFormSubmissionQuestionsAndAnswers", false,
                        @"select me.current_organization
       organization
,      rfm.uri
       form_uri
,      rfm.name
       form_name
,      rfm.status
       form_status
,      d.*
from   Me me
join   RoutingFormsByOrganizationId
       ( me.current_organization
       ) rfm
join   RoutingFormSubmissionQuestionsAndAnswersByFormId
       ( rfm.uri
       ) d", "{res:fenladex_calendly_routing_form_submission_questions_and_answers}");

                    // Assigned only after every view has been added, so oxt stays null until the
                    // collection is complete.
                    oxt = queryDefinitions;
                }
            }
        }

        return oxt;
    }

    #region Code values

    /// <summary>
    /// Return all predefined code tables.
    /// </summary>
    /// <param name="owner">Creator of state.</param>
    /// <param name="executionOptions">Scalable non-parameter compilation and execution session .</param>
    public override PredefinedDomains GetPredefinedCodeValueTables(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same build-once pattern as GetViews, with oxw as the lock and oxv as the cached result.
        if (oxv == null)
        {
            lock (oxw)
            {
                if (oxv == null)
                {
                    // The domain set is created for the main catalog only, and no code tables are
                    // added to it here.
                    oxv = new PredefinedDomains(MainCatalog);
                }
            }
        }

        return oxv;
    }

    #endregion

    #region Implementations of functionality of OData collection class

    /// <summary>
    /// Get Json from service on path, including any paging.
    /// </summary>
    /// <param name="owner">Creator of state.</param>
    /// <param name="executionOptions">Scalable non-parameter compilation and execution session .</param>
    /// <param name="sqlExecutionStep">The current query object being executed.</param>
    /// <param name="rows">Database rows retrieved to add result to.</param>
    /// <param name="basePath">Base path to start to retrieve rows from.</param>
    /// <param name="allFieldTypes">All field types found.</param>
    /// <param name="url">URL to retrieve rows from.</param>
    /// <param name="partitionCode">optional partition to retrieve result.</param>
    /// <param name="objectDefinition">Definition of object being queried.</param>
    /// <param name="fields">SELECT only fields.</param>
    /// <param name="queryObject">Query executed, if specified.</param>
    /// <param name="parameters">Optional object parameters.</param>
    /// <param name="pagesRetrieved">Number of pages retrieved.</param>
    /// <param name="rowsRetrieved">Number of rows retrieved.</param>
    /// <param name="additionalInfo">Retrieve additional information.</param>
    /// <param name="callSafeNameOverrule">Alternative service method name path value sent.</param>
    /// <param name="allowRetry">Whether to allow a retry after a failure.</param>
    /// <param name="preventRetryOnAuthenticationFailure">Indication whether an authentication failure should prevent the retry on the same failure.</param>
    /// <param name="selectFields">Only option to return fields, when specified.</param>
    /// <param name="executionStatistics">Gathered statistics.</param>
    /// <param name="oDataErrorProcessingInstructions">Processing instructions.</param>
    /// <returns>Tuple which says whether filtering is still needed and the new url.</returns>
    protected override (bool, string?) GetAndReadTextFromServiceResponse
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        List<NamedArray> rows,
        string basePath,
        List<JsonWalkInfo> allFieldTypes,
        string url,
        string partitionCode,
        ObjectDefinition? objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject? queryObject,
        ParameterList parameters,
        ref int pagesRetrieved,
        ref long rowsRetrieved,
        AdditionalResultInformation? additionalInfo,
        string? callSafeNameOverrule,
        bool allowRetry,
        bool preventRetryOnAuthenticationFailure,
        HashSet<string>? selectFields,
        out ExecutionStatistics? executionStatistics,
        out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions)
    {
        // Declared outside the try so they can be returned after it; the catch block always
        // rethrows, so the return is reached only when the try completes.
        string? nextPageUrl;
        bool hasNextPage;

        try
        {
            // Start time for the trace lines below, which therefore measure only the fetch and
            // deserialization, not the row parsing that follows them.
            DateTime started = DateTime.UtcNow;

            // Cache settings are derived from the execution options and passed into the fetch.
            CacheSettings cacheSettings = GetCacheSettingsFromExecutionOptions(owner, executionOptions);

            // Fetches the URL and deserializes the body as a generic JSON token, requesting
            // application/json and filling the statistics and error instructions out parameters. A
            // null result skips the parsing below and yields (false, null), which ends paging.
            JToken? tokens =
                GetAndDeserializeJson<JToken>
                (
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    url,
                    parameters,
                    out executionStatistics,
                    out oDataErrorProcessingInstructions,
                    objectDefinition,
                    queryObject,
                    partitionCode,
                    cacheSettings,
                    allowRetry,
                    preventRetryOnAuthenticationFailure,
                    "application/json",
                    callSafeNameOverrule
                );

            // pagesRetrieved is a ref counter, so it keeps counting across the pages of one
            // retrieval; after two earlier pages, this call reports page 3.
            pagesRetrieved += 1;

            // The two trace variants differ only in whether the partition is named; the URL is
            // anonymized before it is logged.
            if (string.IsNullOrEmpty(partitionCode))
            {
                DraritixTrace.WriteLine
                (
                    owner,
                    executionOptions,
                    $"Retrieved page {pagesRetrieved:N0} in {(DateTime.UtcNow - started).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.",
                    "itgencly007"
                );
            }
            else
            {
                DraritixTrace.WriteLine
                (
                    owner,
                    executionOptions,
                    $"Retrieved page {pagesRetrieved:N0} of partition '{partitionCode}' in {(DateTime.UtcNow - started).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.",
                    "itgencly008"
                );
            }

            (hasNextPage, nextPageUrl) =
                tokens == null
                    ? (false, null)
                    : ReadDataFromJsonToken
                    (
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        tokens,
                        executionStatistics,
                        basePath,
                        allFieldTypes,
                        rows,
                        objectDefinition,
                        fields,
                        queryObject,
                        parameters,
                        ref rowsRetrieved,
                        additionalInfo,
                        url,
                        partitionCode ?? "DEFAULT",
                        selectFields,
                        callSafeNameOverrule
                    );

            // Logged after parsing, using the running row total and the bytes from the statistics;
            // a null statistics object formats as an empty byte count.
            DraritixTrace.WriteLine(owner, executionOptions, $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition?.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.", "itgencly009");
        }
        catch (Exception e)
        {
            // Details of the failing page are attached to the exception's Data so the path, URL
            // and name overrule travel with the error.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-calendly-get-and-read-data-from-service-response-base-path", basePath);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-calendly-get-and-read-data-from-service-response-url", url);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-calendly-get-and-read-data-from-service-response-call-safe-name-overrule", callSafeNameOverrule);

            // The request's natural key and partition details are added to the same exception.
            AddNaturalKeyToException(owner, executionOptions, e, partitionCode, objectDefinition, queryObject, parameters);
            AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, e, partitionCode, objectDefinition, queryObject, parameters);

            // The bare throw rethrows the same exception, keeping its original stack trace.
            throw;
        }

        return (hasNextPage, nextPageUrl);
    }

    /// <summary>
    /// Allows provider to add authentication to request.
    /// </summary>
    /// <param name="owner">Creator of state.</param>
    /// <param name="executionOptions">Scalable non-parameter compilation and execution session .</param>
    /// <param name="sqlExecutionStep">Data object being executed.</param>
    /// <param name="request">The request to add authentication to.</param>
    protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, HttpWebRequest request)
    {
        // With a personal access token, Password is sent as the bearer token, and the return skips
        // the inherited authentication entirely.
        if (UsesPersonalAccessToken())
        {
            request.Headers.Add(HeaderNames.Authorization, $"Bearer {Password}");
            return;
        }
        
        // Otherwise the base class's authentication is applied to the request.
        base.AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, request);
    }

    /// <summary>
    /// Whether the OAuth token should be used.
    /// </summary>
    /// <param name="owner">Creator of state.</param>
    /// <param name="executionOptions">Scalable non-parameter compilation and execution session .</param>
    /// <param name="sqlExecutionStep">Object being queried.</param>
    /// <param name="database">Serializable database specifications.</param>
    /// <param name="dataContainer">Data container being used.</param>
    public override bool UseOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer)
    {
        // The attributes are requested with throwNotFound set, and the null-forgiving operator
        // assumes a result is returned.
        var ca =
            dataContainer.GetConnectionAttributes
            (
                owner,
                executionOptions,
                throwNotFound: true,
                out _
            )!;
        
        // Returns true for every connection except one whose token is retrieved with a client
        // secret, for which it returns false.
        return !UsesOAuthTokenRetrievedWithClientSecret(owner, executionOptions, ca);
    }

    /// <summary>
    /// Returns OAuth configuration information based on the API URL.
    /// </summary>
    /// <param name="owner">Creator of state.</param>
    /// <param name="executionOptions">Scalable non-parameter compilation and execution session .</param>
    /// <param name="sqlExecutionStep">Data object being executed.</param>
    /// <param name="apiUrl">Calendly API URL.</param>
    /// <param name="connectionAttributes">Attributes to retrieve authentication from.</param>
    public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionAttributes)
    {
        try
        {
            // Only whether the client secret is empty is traced below, not its value; the same
            // emptiness test later chooses the grant flow.
            var clientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);

            if (string.IsNullOrEmpty(clientSecret))
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No overridden client secret.", "itgencly017");
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Non-empty client secret set.", "itgencly018");
            }

            OAuthAuthEndpoint result =
                new OAuthAuthEndpoint
                {
                    ClientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes)
                };

            // A missing client ID or redirect URL is only traced, not rejected, so the endpoint is
            // still returned with that value empty or null.
            if (string.IsNullOrEmpty(result.ClientId))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"No client ID specified in connection attributes for data container alias '{DataContainerAlias}'.", "itgencly019");
            }

            result.ClientSecret = clientSecret;
            result.RedirectUrl = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes);

            if (string.IsNullOrEmpty(result.RedirectUrl))
            {
                DraritixTrace.WriteLine(owner, executionOptions,  "No redirect URL specified in connection attributes.", "itgencly020");
            }

            // A non-empty client secret selects the authorization code grant; an empty or null one
            // selects the implicit alternative flow.
            result.ResponseType =
                string.IsNullOrEmpty(clientSecret)
                    ? OAuthTokenResponseType.ImplicitGrantAlternativeFlow
                    : OAuthTokenResponseType.AuthorizationCodeGrantFlow;

            // The token and authorization endpoints are fixed service addresses; apiUrl does not
            // change them and is used only for the exception context below.
            result.TokenUrl = "https://auth.calendly.com/oauth/token";
            result.AuthenticationUrl = "https://auth.calendly.com/oauth/authorize";

            result.TotpSecret = GetTotpSecretFromConnection(owner, executionOptions, connectionAttributes);

            // Configured Scopes take precedence; when they are null, AllScopes is requested.
            result.Scope = Scopes ?? AllScopes;

            return result;
        }
        catch (Exception e)
        {
            // apiUrl is added to the exception before it is rethrown, so a failure can be matched
            // to the endpoint that was requested.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-calendly-oauth-api-url", apiUrl);
            throw;
        }
    }

    /// <summary>
    /// Read data from JSON data.
    /// </summary>
    /// <param name="owner">Creator of state.</param>
    /// <param name="executionOptions">Scalable non-parameter compilation and execution session .</param>
    /// <param name="sqlExecutionStep">The current query object being executed.</param>
    /// <param name="token">Token received over API call.</param>
    /// <param name="executionStatistics">Overall statistics.</param>
    /// <param name="basePath">Base path to start to retrieve rows from.</param>
    /// <param name="allFieldTypes">Found fields in JSON structure during the parsing.</param>
    /// <param name="rows">Database rows retrieved to add result to.</param>
    /// <param name="objectDefinition">Definition of object being queried.</param>
    /// <param name="fields">SELECT only fields.</param>
    /// <param name="queryObject">Query executed, if specified.</param>
    /// <param name="parameters">Optional object parameters.</param>
    /// <param name="rowsRetrieved">Number of rows retrieved.</param>
    /// <param name="additionalResultInformation">AdditionalResultInformation.</param>
    /// <param name="url">URL from which the data has been read.</param>
    /// <param name="partitionCode">Optional code of the partition to use for reading the JSON structure.</param>
    /// <param name="selectFields">Only option to return fields, when specified.</param>
    /// <param name="fullQualifiedNameOverrule">Alternative value for the fully qualified object name.</param>
    /// <returns>Whether to read data from the new URL and read data from it.</returns>
    protected override (bool, string?) ReadDataFromJsonToken
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        JToken token,
        ExecutionStatistics? executionStatistics,
        string basePath,
        List<JsonWalkInfo> allFieldTypes,
        List<NamedArray> rows,
        ObjectDefinition? objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject? queryObject,
        ParameterList parameters,
        ref long rowsRetrieved,
        AdditionalResultInformation? additionalResultInformation,
        string url,
        string partitionCode,
        HashSet<string>? selectFields,
        string? fullQualifiedNameOverrule)
    {
        try
        {
            // With these defaults, a token that is not a JSON object, or an object without
            // pagination.next_page, yields no next page.
            string? nextPageUrl = null;
            bool isNeedingNextPage = false;
            int disruptTimeMs = 0;

            // A null token yields no rows and no next page.
            if (token != null)
            {
                // Only JSON objects are processed; any other token, such as a top-level array,
                // adds no rows.
                if (token is JObject jObjectToken)
                {
                    // A response with a collection array is a list page: ExtractRowsFromJsonData
                    // turns its elements into rows and returns the number added.
                    if (jObjectToken["collection"] is JArray collection)
                    {
                        var nrRowsRetrieved =
                            ExtractRowsFromJsonData
                            (
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition!,
                                queryObject!,
                                parameters,
                                rows,
                                basePath,
                                allFieldTypes,
                                collection,
                                fields,
                                additionalResultInformation,
                                partitionCode,
                                selectFields,
                                url,
                                fullQualifiedNameOverrule
                            );

                        // The statistics and the caller's running total grow by the same count;
                        // with 40 rows already read and a page of 25, rowsRetrieved becomes 65.
                        executionStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions,nrRowsRetrieved);
                        rowsRetrieved += nrRowsRetrieved;
                    }
                    else
                    {
                        // Without a collection array, the response is treated as a single
                        // resource, and FormSingleRowFromJsonData yields row and token pairs that
                        // are completed one at a time.
                        foreach
                        (
                            var (currentRow, currentJToken)
                            in
                            FormSingleRowFromJsonData
                            (
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                basePath,
                                allFieldTypes,
                                token
                            )
                        )
                        {
                            // Pseudo columns are filled before the row is appended, so each stored
                            // row is complete when it is added.
                            FillInPseudoColumnsDuringProcess
                            (
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition!,
                                currentJToken,
                                currentRow,
                                fields,
                                additionalResultInformation,
                                selectFields,
                                fullQualifiedNameOverrule
                            );

                            rows.Add(currentRow);
                            executionStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions, 1);
                            rowsRetrieved += 1;
                        }
                    }

                    // Paging is read from pagination.next_page for list and single-resource
                    // responses alike.
                    var nextPageToken = jObjectToken["pagination"];

                    if (nextPageToken != null)
                    {
                        var urlToken =
                            nextPageToken["next_page"];

                        if (urlToken != null)
                        {
                            // A JSON null in next_page gives a null string here, which leaves
                            // isNeedingNextPage false and stops paging.
                            nextPageUrl = urlToken.Value<string>();

                            // When the token is retrieved with a client secret, the fixed API host
                            // prefix of the returned URL is replaced with the configured API base
                            // URL, so the next request uses that base; URLs with any other prefix
                            // are kept as they are.
                            if (!string.IsNullOrEmpty(nextPageUrl) && UsesOAuthTokenRetrievedWithClientSecret() && nextPageUrl.StartsWith("https://api.calendly.com/"))
                            {
                                var apiBaseUrl =
                                    GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition);

                                // The base has its trailing slash trimmed, so exactly one slash is
                                // inserted. For a base B and a next page of the API host followed
                                // by scheduled_events?page_token=x, the result is
                                // B/scheduled_events?page_token=x.
                                nextPageUrl = apiBaseUrl + "/" + nextPageUrl.Substring("https://api.calendly.com/".Length);
                            }
                                
                            // The comparison uses the possibly rewritten URL; a next page equal to
                            // the current one would request the same page again without end.
                            if (!string.IsNullOrEmpty(nextPageUrl) && nextPageUrl == url)
                            {
                                // Unless the token comes from a client secret, a repeated URL is
                                // raised as an error, aborting the read.
                                if (!UsesOAuthTokenRetrievedWithClientSecret())
                                {
                                    throw new DraritixSystemException
                                        (owner, executionOptions, "itgencly022", "The next page URL is the same as the current page URL.", details: nextPageUrl);
                                }

                                // With a client-secret token, a repeated URL simply ends paging
                                // without an error.
                                isNeedingNextPage = false;
                            }
                            else
                            {
                                // Paging continues whenever a non-empty URL different from the
                                // current one was returned.
                                isNeedingNextPage = !string.IsNullOrEmpty(nextPageUrl);
                            }
                        }
                    }
                }
            }

            ReduceNextPreRequestDelayMs(owner, executionOptions, disruptTimeMs);

            return (isNeedingNextPage, nextPageUrl);
        }
        catch (Exception e)
        {
            // The base path is added to the exception context before it is rethrown.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-calendly-read-data-from-json-token-base-path", basePath);
            throw;
        }
    }

    /// <summary>
    /// Return a fully qualified query data object to be used to query.
    /// </summary>
    /// <param name="owner">Creator of state.</param>
    /// <param name="executionOptions">Scalable non-parameter compilation and execution session .</param>
    /// <param name="sqlExecutionStep">Statement under processing, if applicable.</param>
    /// <param name="dataObject">View or table to access.</param>
    /// <param name="requestedObject">View or table name specified in query.</param>
    /// <param name="objectDefinition">Definition of object.</param>
    /// <param name="fields">Used fields, mostly to be limited for performance gain.</param>
    /// <param name="queryObject">Query, typically allowed to reduce client-side result set.</param>
    /// <param name="parameters">Optional query object parameters.</param>
    /// <param name="baseServiceUrl">Base service URL.</param>
    /// <param name="clientSideFilters">Filters to be performed by client.</param>
    /// <param name="serviceUrls">Fully qualified data objects, where primary key is first.</param>
    protected override void GetServerSideFilters
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string dataObject,
        string requestedObject,
        ODataObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject? queryObject,
        ParameterList parameters,
        string baseServiceUrl,
        out Dictionary<string, List<SimpleFilter>>? clientSideFilters,
        out string[] serviceUrls)
    {
        // A single URL is built from the base in three steps: the parameter query string, then the
        // page size, then placeholder substitution.
        var serviceUrl = baseServiceUrl;

        // The separator below is '&' when the URL already has a '?', otherwise '?'. For a base of
        // event_types, parameters user=u1 and a PageSize of 100, the result is
        // event_types?user=u1&count=100.
        var parameterString =
            GetParametersAsQueryString(owner, executionOptions, objectDefinition, parameters);

        if (!string.IsNullOrEmpty(parameterString))
        {
            if (serviceUrl.Contains('?'))
            {
                serviceUrl += "&" + parameterString;
            }
            else
            {
                serviceUrl += "?" + parameterString;
            }
        }

        // The page size is sent as count only when the tag is a CalendlyObjectDefinitionTag with
        // SupportsPaging set; a null tag or another tag type adds nothing.
        CalendlyObjectDefinitionTag? tag = objectDefinition.Tag as CalendlyObjectDefinitionTag;
        if (tag is {
                SupportsPaging: true
            })
        {
            string allPagingText = $"count={PageSize}";

            if (serviceUrl.Contains('?'))
            {
                serviceUrl += "&" + allPagingText;
            }
            else
            {
                serviceUrl += "?" + allPagingText;
            }
        }

        if (queryObject != null)
        {
            if (queryObject.FilterGroups != null)
            {
                if (queryObject.HasAnyFilter)
                {
                    // The dictionary is sized by the filter count, and it is passed to
                    // GetServerSideFiltersRecursive for each filter group only when every filter
                    // is combined with AND. Otherwise it stays empty but non-null.
                    clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

                    if (queryObject.AreAllFiltersAnd)
                    {
                        foreach (var filterGroup in queryObject.FilterGroups)
                        {
                            GetServerSideFiltersRecursive
                            (
                                owner,
                                executionOptions,
                                filterGroup,
                                fields,
                                dataObject,
                                clientSideFilters
                            );
                        }
                    }
                }
                else
                {
                    // No filter, no filter groups or no query object all give a null client-side
                    // filter set.
                    clientSideFilters = null;
                }
            }
            else
            {
                clientSideFilters = null;
            }
        }
        else
        {
            clientSideFilters = null;
        }

        // Placeholders such as {user} are replaced with the URL-encoded value of the parameter of
        // that name. A parameter without a matching placeholder leaves the URL unchanged. The
        // substitution runs after the query string and page size were appended.
        if (parameters != null)
        {
            foreach (var currentParameter in parameters!)
            {
                var identifier = currentParameter.Name;
                if (serviceUrl.Contains("{" + identifier + "}"))
                {
                    // The value is turned into text with ToString and URL-encoded, so characters
                    // such as & or spaces are encoded rather than inserted raw.
                    var value = HttpHelper.UrlEncode(owner, executionOptions, currentParameter.Value?.ToString());
                    serviceUrl = serviceUrl.Replace("{" + identifier + "}", value);
                }
            }
        }

        // This method returns exactly one service URL in the array.
        serviceUrls = new[]
        {
            serviceUrl
        };
    }

    #endregion
}
