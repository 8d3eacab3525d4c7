/*
 * Publishes the Calendly data as a fixed set of SQL views, a lazily built code-value domain set,
 * and the page-reading and authentication hooks that the HTTP/OAuth JSON base class calls.
 * GetViews builds its view list once under a lock and caches it, and GetPredefinedCodeValueTables
 * does the same for domains. Each view joins the connected user row from Me to one or more table
 * functions, so every view reads data for that user or their current organization.
 * GetAndReadTextFromServiceResponse fetches and parses one page at a time and attaches call
 * details to any exception that escapes. The authentication methods pick between a personal access
 * token sent as a bearer header and an OAuth endpoint built from the connection string.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Microsoft.Net.Http.Headers;

namespace Draritix.Data.Providers.Calendly;

/// <summary>
/// Exposes Calendly as tables.
/// </summary>
public partial class CalendlyProvider
: JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Returns the base class views plus the Calendly views and their foreign keys. The list is
    /// built on the first call and the same instance is returned on later calls, so the SQL below
    /// is fixed for the provider's lifetime.
    /// </summary>
    public override PredefinedQueryDefinitions GetViews(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        SqlExecutionStep          sqlExecutionStep)
    {
        // Checking before and again after taking the lock means only the first callers pay for the
        // lock, and at most one of them builds the list.
        if (this.predefinedQueryDefinitions == null)
        {
            // userLock is shared with other members of this partial class, so building the views
            // can wait on, or block, any other work guarded by the same lock.
            lock (userLock)
            {
                // Second check: another thread may have finished building the list while this one
                // waited for the lock.
                if (this.predefinedQueryDefinitions == null)
                {
                    // Every view is registered under MainCatalog in the "Views" schema, so their
                    // full names differ only in the view name.
                    var catalogName = MainCatalog;

                    // The base class definitions are extended rather than replaced, so any views
                    // it supplies stay available beside the Calendly ones.
                    var predefinedQueryDefinitions =
                        base.GetViews(owner, executionOptions, sqlExecutionStep);

                    // The calendar join gives one row per date whose day_in_week is 1, so each
                    // table-function call covers a window of exactly 7 days starting at that date.
                    // The window is about 84 months, which is about 365 weeks, so one user means
                    // about 365 separate calls.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "UserBusyTimes", false,
                        """
                        select me.uri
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
                               ) ube
                        """,
                        "{res:fenladex_calendly_user_busy_times}");

                    // Like most views below, this reads Me once and passes the user's current
                    // organization to a table function, so it only returns rows for that one
                    // organization.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "ActivityLogEntries", false,
                        """
                        select me.current_organization
                               organization
                        ,      ale.*
                        from   Me me
                        join   ActivityLogEntriesByOrganizationId
                               ( me.current_organization
                               ) ale
                        """,
                        "{res:fenladex_calendly_activity_log_entries}");

                    // Schedules, rules and rule intervals each have their own view with the same
                    // shape: user columns from Me followed by all columns of the per-user table
                    // function, keyed by the user URI.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "UserAvailabilitySchedules", false,
                        """
                        select me.uri
                               user_uri
                        ,      me.user_id
                        ,      me.email
                               user_email
                        ,      uae.*
                        from   Me me
                        join   UserAvailabilitySchedulesByUserId
                               ( me.uri
                               ) uae
                        """,
                        "{res:fenladex_calendly_user_availability_schedules}");

                    // Same join pattern as the schedules view, with rules as the returned level.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "UserAvailabilityScheduleRules", false,
                        """
                        select me.uri
                               user_uri
                        ,      me.user_id
                        ,      me.email
                               user_email
                        ,      uae.*
                        from   Me me
                        join   UserAvailabilityScheduleRulesByUserId
                               ( me.uri
                               ) uae
                        """,
                        "{res:fenladex_calendly_user_availability_schedule_rules}");

                    // Same join pattern again, with the rule intervals as the returned level.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "UserAvailabilityScheduleRuleIntervals", false,
                        """
                        select me.uri
                               user_uri
                        ,      me.user_id
                        ,      me.email
                               user_email
                        ,      uae.*
                        from   Me me
                        join   UserAvailabilityScheduleRuleIntervalsByUserId
                               ( me.uri
                               ) uae
                        """,
                        "{res:fenladex_calendly_user_availability_schedule_rule_intervals}");

                    // This view, Groups, RoutingForms and Events are the ones that pass
                    // DefaultRequiredParameters after the eight null arguments. The other views in
                    // this method stop at the description resource. The $ prefix has no effect
                    // here because the SQL text contains no braces.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "EventTypes", false,
                        $"""
                        select me.current_organization
                               organization
                        ,      d.*
                        from   Me me
                        join   EventTypesByOrganizationId
                               ( me.current_organization
                               ) d

                        """,
                        "{res:fenladex_calendly_event_types}",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        DefaultRequiredParameters);

                    // Reads custom questions for the whole organization in one table-function
                    // call, not one call per event type.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "EventTypeCustomQuestions", false,
                        $"""
                        select me.current_organization
                               organization
                        ,      d.*
                        from   Me me
                        join   EventTypeCustomQuestionsByOrganizationId
                               ( me.current_organization
                               ) d

                        """,
                        "{res:fenladex_calendly_event_type_custom_questions}");

                    // Answer choices are read at organization level too, so they can be related to
                    // questions only through the columns the table function itself returns.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "EventTypeCustomQuestionAnswerChoices", false,
                        $"""
                        select me.current_organization
                               organization
                        ,      d.*
                        from   Me me
                        join   EventTypeCustomQuestionAnswerChoicesByOrganizationId
                               ( me.current_organization
                               ) d

                        """,
                        "{res:fenladex_calendly_event_type_custom_question_answer_choices}");

                    // Also used as the driving set for GroupRelations, so a group missing from
                    // here gets no relation rows.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "Groups", false,
                        """
                        select me.current_organization
                               organization
                        ,      d.*
                        from   Me me
                        join   GroupsByOrganizationId
                               ( me.current_organization
                               ) d

                        """,
                        "{res:fenladex_calendly_groups}",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        DefaultRequiredParameters);

                    // A nested join. First all groups of the organization are listed, then one
                    // relations call is made per group, passing both the group URI and the
                    // organization. With 20 groups this means 21 table-function calls.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "GroupRelations", false,
                        """
                        select me.current_organization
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

                        """,
                        "{res:fenladex_calendly_group_relations}");

                    // Plain organization-level view with no required parameters.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "OutgoingCommunications", false,
                        """
                        select me.current_organization
                               organization
                        ,      d.*
                        from   Me me
                        join   OutgoingCommunicationsByOrganizationId
                               ( me.current_organization
                               ) d
                        """,
                        "{res:fenladex_calendly_outgoin_communications}");

                    // Its table function also drives RoutingFormSubmissions and the submission
                    // answers view, which call once per form.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "RoutingForms", false,
                        """
                        select me.current_organization
                               organization
                        ,      d.*
                        from   Me me
                        join   RoutingFormsByOrganizationId
                               ( me.current_organization
                               ) d
                        """,
                        "{res:fenladex_calendly_routing_forms}",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        DefaultRequiredParameters);

                    // Organization-level question list, read in one call rather than one call per
                    // form.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "RoutingFormQuestions", false,
                        """
                        select me.current_organization
                               organization
                        ,      d.*
                        from   Me me
                        join   RoutingFormQuestionsByOrganizationId
                               ( me.current_organization
                               ) d
                        """,
                        "{res:fenladex_calendly_routing_form_questions}");

                    // The same function also drives EventInvitees and
                    // EventInviteeQuestionsAndAnswers, and their per-event calls grow with the
                    // number of events returned here.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "Events", false,
                        """
                        select me.current_organization
                               organization
                        ,      d.*
                        from   Me me
                        join   EventsByOrganizationId
                               ( me.current_organization
                               ) d
                        """,
                        "{res:fenladex_calendly_events}",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        DefaultRequiredParameters);

                    // Organization-level answer choices for routing form questions, read in one
                    // call.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "RoutingFormQuestionAnswerChoices", false,
                        """
                        select me.current_organization
                               organization
                        ,      d.*
                        from   Me me
                        join   RoutingFormQuestionAnswerChoicesByOrganizationId
                               ( me.current_organization
                               ) d
                        """,
                        "{res:fenladex_calendly_routing_form_question_answer_choices}");

                    // Unlike the other organization views, this passes current_organization_id
                    // rather than current_organization, because its table function is keyed by the
                    // organization's UUID.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "OrganizationInvitations", false,
                        """
                        select me.current_organization
                               organization
                        ,      d.*
                        from   Me me
                        join   OrganizationInvitationsByOrganizationUuid
                               ( me.current_organization_id
                               ) d
                        """,
                        "{res:fenladex_calendly_organization_invitations}");

                    // Only event types with active true are queried. With days as the date unit,
                    // 1/24 is one hour, so each active event type asks for times from one hour
                    // after now up to seven days and one hour after now, in UTC.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "EventTypeAvailableTimesNextWeek", false,
                        """
                        select me.current_organization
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
                               ) d
                        """,
                        "{res:fenladex_calendly_event_type_available_times_next_week}");

                    // Calls the hosts function once per active event type. Inactive types are
                    // filtered out before any call is made.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "EventTypeHosts", false,
    """
    select me.current_organization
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
           ) d
    """,
                        "{res:fenladex_calendly_event_type_hosts}");

                    // Makes one invitee call per event returned for the organization and repeats
                    // the event's identifying and timing columns beside each invitee row.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "EventInvitees", false,
                        """
                        select me.current_organization
                               organization
                        ,      evt.event_uuid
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
                               ) d
                        """,
                        "{res:fenladex_calendly_event_invitees}");

                    // Same event drive as EventInvitees, but it returns the invitees' answers to
                    // questions instead of the invitees themselves.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "EventInviteeQuestionsAndAnswers", false,
                        """
                        select me.current_organization
                               organization
                        ,      evt.event_uuid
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
                               ) d
                        """,
                        "{res:fenladex_calendly_event_invitee_questions_and_answers}");

                    // Makes one submissions call per routing form and keeps the form's URI, name
                    // and status on each row.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "RoutingFormSubmissions", false,
                        """
                        select me.current_organization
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

                        """,
                        "{res:fenladex_calendly_routing_form_submissions}");

                    // Same per-form drive as RoutingFormSubmissions, returning the
                    // question-and-answer rows of the submissions.
                    predefinedQueryDefinitions.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "RoutingFormSubmissionQuestionsAndAnswers", false,
                        """
                        select me.current_organization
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
                               ) d
                        """,
                        "{res:fenladex_calendly_routing_form_submission_questions_and_answers}");

                    // Foreign keys are applied after all views are added, so ForeignKeyDefinitions
                    // can refer to any view defined above.
                    predefinedQueryDefinitions.SetForeignKeys(owner, executionOptions, sqlExecutionStep, catalogName, "Views", ForeignKeyDefinitions);

                    // The field is assigned only after the list is complete, so a thread that sees
                    // it non-null outside the lock never gets a partly built list.
                    this.predefinedQueryDefinitions = predefinedQueryDefinitions;
                }
            }
        }

        // Returns the cached instance, or whatever was already cached when the method was entered.
        return this.predefinedQueryDefinitions;
    }

    /// <summary>
    /// Lazily creates and caches the code-value domain tables for MainCatalog.
    /// </summary>
    public override PredefinedDomains GetPredefinedCodeValueTables(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Unlocked first check, so calls after the first one skip the lock.
        if (predefinedDomains == null)
        {
            // Guarded by settingsLock, not userLock, so building domains does not wait on
            // GetViews.
            lock (settingsLock)
            {
                // The null-coalescing assignment repeats the check inside the lock, so only one
                // PredefinedDomains is created even when several threads pass the outer check
                // together.
                predefinedDomains ??= new PredefinedDomains(owner, executionOptions, MainCatalog);
            }
        }

        return predefinedDomains;
    }

    /// <summary>
    /// Fetches one page from url, parses it into rows, and returns whether more data follows plus
    /// the partition code the reader reports. The ref counters carry totals across repeated page
    /// calls by the caller, and the out values come from the HTTP call.
    /// </summary>
    protected override (bool, string) GetAndReadTextFromServiceResponse(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        List<NamedArray> rows,
        string basePath,
        List<JsonWalkInfo> allFieldTypes,
        string url,
        string partitionCode,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        ref int pagesRetrieved,
        ref long rowsRetrieved,
        AdditionalResultInformation additionalInfo,
        string callSafeNameOverrule,
        bool allowRetry,
        bool preventRetryOnAuthenticationFailure,
        HashSet<string> selectFields,
        out ExecutionStatistics executionStatistics,
        out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
        NamedArrayPool namedArrayPool)
    {
        // Read once into a local so the same config instance is used for the cache settings of
        // this call.
        var config = HttpWorkerConfig;

        // The outer try adds call details to every exception, including HTTP ones rethrown by the
        // inner catch below.
        try
        {
            try
            {
                #region Get JSON

                // UTC start time, used only to measure the duration of the fetch for the trace
                // lines below.
                var startTime = DateTime.UtcNow;

                // Cache behaviour depends on the execution options and on whether the source is
                // public. It is passed into the fetch below.
                var cacheSettings =
                    config.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

                // Performs the request with a fixed JSON accept type and fills executionStatistics
                // and oDataErrorProcessingInstructions. A null result skips parsing further down.
                var tokenJson =
                    GetAndDeserializeJsonPlace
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

                // Counted as soon as the fetch returns, even when the token is null, so the count
                // includes pages that yield no rows.
                pagesRetrieved++;

                // Covers only the fetch and deserialization, not the row reading done afterwards.
                var ms = (DateTime.UtcNow - startTime).TotalMilliseconds;

                // Two trace messages with separate ids, so log entries show whether a partition
                // was being read. The URL is anonymized before it is logged.
                if (string.IsNullOrEmpty(partitionCode))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved page {pagesRetrieved:N0} in {ms:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.", "itgencly007", LoggingLevel.Debug, null, null, ms, pagesRetrieved);
                }
                else
                {
                    // Partitioned variant of the page trace. It names the partition code as given
                    // by the caller.
                    DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved page {pagesRetrieved:N0} of partition '{partitionCode}' in {ms:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.", "itgencly008", LoggingLevel.Debug, null, null, ms, pagesRetrieved);
                }

                #endregion

                // A null token yields (false, null), which ends paging with no rows added. The
                // reader gets "DEFAULT" when no partition code is given, while the trace lines
                // keep the raw value, which may be null or empty.
                var (hasMoreData, resultPartitionCode) = tokenJson != null
                    ? ReadDataFromJsonToken(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        tokenJson,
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
                        callSafeNameOverrule,
                        namedArrayPool)
                    : (false, null);

                // Logs the running total in rowsRetrieved, not this page's rows. The byte count
                // prints empty when executionStatistics is null.
                DraritixTrace.WriteLine(owner, executionOptions, $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition?.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.", "itgencly009", LoggingLevel.Debug, null, null, null, rowsRetrieved);

                // The caller uses hasMoreData to decide whether to request another page.
                return (hasMoreData, resultPartitionCode);
            }
            catch (DraritixHttpException ihe)
            {
                // Marks the execution option data for this HTTP failure as finished unsuccessfully
                // before rethrowing. The handler id comes from the exception itself.
                DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, ihe.GetNoExecutionOptionsHandlerId(), false);

                // Rethrowing with "throw;" keeps the stack trace, and the outer catch still adds
                // its own details.
                throw;
            }
        }
        catch (Exception e)
        {
            // Base path, URL and call-safe-name overrule are added under provider-specific keys so
            // the failing request can be identified from the exception.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-calendly-get-and-read-data-from-service-response-base-path", basePath);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-calendly-get-and-read-data-from-service-response-url", url);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-calendly-get-and-read-data-from-service-response-call-safe-name-overrule", callSafeNameOverrule);

            // Adds the natural key and the partition properties of the failing call, which are
            // derived from the same partition, object and parameters used for the request.
            AddNaturalKeyToException(owner, executionOptions, e, partitionCode, objectDefinition, queryObject, parameters);
            AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, e, partitionCode, objectDefinition, queryObject, parameters);

            // The exception is passed on, not swallowed, so a failed page always stops the read.
            throw;
        }
    }

    /// <summary>
    /// Adds the credentials to each outgoing request, choosing between a personal access token and
    /// the OAuth handling of the base class.
    /// </summary>
    protected override void AddAuthenticationToRequest
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IDraritixHttpRequest request
    )
    {
        // With the personal access token flag set, the Password property holds the token, and no
        // OAuth exchange happens.
        if (UsePersonalAccessTokenFlag)
        {
            // Sent as a bearer token in the standard Authorization header.
            request.Headers.Add(HeaderNames.Authorization, $"Bearer {Password}");
        }
        else // OAuth implicit grant flow or the simple redirect user must have accepted first.
        {
            // Leaves the header to the base class, which works from the OAuth token the user
            // obtained earlier.
            base.AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, request);
        }
    }

    /// <summary>
    /// Tells the framework whether this connection needs the OAuth flow. It is the inverse of the
    /// personal access token setting.
    /// </summary>
    public override bool UseOAuthToken(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        SerializableDatabase    database,
        DataContainer           dataContainer)
    {
        // The connection attributes are taken from the data container's connection string, so the
        // answer can differ per container.
        var connectionAttributes = dataContainer.GetConnectionAttributes(owner, executionOptions, true, out var wasParsed);

        // The flag is resolved from the attributes passed in rather than read from
        // UsePersonalAccessTokenFlag, so it reflects this data container's own settings.
        return !ResolvePersonalAccessTokenFlag(owner, executionOptions, connectionAttributes);
    }

    /// <summary>
    /// Builds the OAuth endpoint description from the connection string. The client ID, secret,
    /// redirect URL and TOTP secret come from it, and the token and authorize endpoints are fixed
    /// Calendly URLs.
    /// </summary>
    public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string apiUrl,
        ConnectionStringAttributes connectionAttributes
    )
    {
        try
        {
            // An empty or missing secret is allowed. It selects the implicit-style flow further
            // down.
            var clientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);

            // Only whether a secret is present is traced, never its value.
            if (string.IsNullOrEmpty(clientSecret))
            {
               DraritixTrace.WriteLine(owner, executionOptions, "No overridden client secret.", "itgencly017", LoggingLevel.Debug);
            }
            else
            {
               DraritixTrace.WriteLine(owner, executionOptions, "Non-empty client secret set.", "itgencly018", LoggingLevel.Debug);
            }

            // A missing client ID does not stop the build. It is only traced, and the endpoint is
            // returned anyway.
            var result = new OAuthAuthEndpoint
            {
                ClientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes)
            };

            // The trace names the data container alias so a missing client ID can be traced to its
            // connection.
            if (string.IsNullOrEmpty(result.ClientId))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"No client ID specified in connection attributes for data container alias '{DataContainerAlias}'.", "itgencly019", LoggingLevel.Debug);
            }

            // Stored as read, possibly empty. The response type below depends on the same value.
            result.ClientSecret = clientSecret;

            // A missing redirect URL is also only traced and does not stop the build.
            result.RedirectUrl = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes);

            if (string.IsNullOrEmpty(result.RedirectUrl))
            {
               DraritixTrace.WriteLine(owner, executionOptions, "No redirect URL specified in connection attributes.", "itgencly020", LoggingLevel.Debug);
            }

            // Without a client secret the implicit grant alternative flow is used, and with one
            // the authorization code grant flow. For example, an empty secret string gives
            // ImplicitGrantAlternativeFlow.
            result.SetResponseType(owner, executionOptions, string.IsNullOrEmpty(clientSecret) ? OAuthTokenResponseType.ImplicitGrantAlternativeFlow : OAuthTokenResponseType.AuthorizationCodeGrantFlow);

            // Token and authorize endpoints are fixed and do not depend on apiUrl or the
            // connection string.
            result.TokenUrl = $"https://auth.calendly.com/oauth/token";

            result.SetAuthenticationUrl(owner, executionOptions, $"https://auth.calendly.com/oauth/authorize");

            // The TOTP secret is copied from the connection so the OAuth handling can use it.
            result.TotpSecret = GetTotpSecretFromConnection(owner, executionOptions, connectionAttributes);

            // Configured Scopes win. AllScopes is used only when Scopes is null, so an empty
            // string is passed through as it is.
            result.Scope = Scopes ?? AllScopes;

            // Returned as a new instance on every call. Nothing is cached here.
            return result;
        }
        catch (Exception e)
        {
            // apiUrl is used only here, added to the exception data so a failure can be linked to
            // the API it was building the endpoint for.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-calendly-oauth-api-url", apiUrl);

            throw;
        }
    }
}
