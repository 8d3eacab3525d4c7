/*
 * Holds the fixed names and per-instance state of the Calendly provider, one part of a partial
 * class built on a JSON-over-HTTP base with OAuth. String constants name the catalog, its two
 * schemas and each table. Most of these names come from nameof, so they follow the identifiers
 * they point at. Further constants give setting keys and defaults. Fields hold the current user,
 * the predefined query definitions and the domains, all of which start as null.
 */
using Newtonsoft.Json.Linq;

using Draritix.Data.Providers.OData;
using System.Collections.Concurrent;

using Draritix.Data.Acl.Calc;
using Draritix.Data.Core;
using Draritix.Data.Providers.Calendly.User;
using Draritix.Data.Providers.Calendly.Route;
using Draritix.Data.Providers.Calendly.Event;
using Draritix.Data.Providers.Calendly.AvailabilityEvent;
using Draritix.Data.Providers.Calendly.Organization;
using Draritix.Data.Exceptions;
using Draritix.Data.Warnings;
using Draritix.Data.Warnings.Calendly;
using Draritix.Data.Providers.OAuth;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Http.Response;
using System.Net.Http;

using NSwag;


namespace Draritix.Data.Providers.Calendly;

/// <summary>
/// Provides access to Calendly data using the Calendly API v2.
/// </summary>
public partial class CalendlyProvider
    : JsonProviderFromHttpWithOAuthBase
{
    private const string ProviderName = "Calendly";
    /// <summary>
    /// nameof(Calendly) yields "Calendly", the same text as ProviderName, but this value follows
    /// the identifier if it is renamed while the literal above does not.
    /// </summary>
    private const string CatalogName = nameof(Calendly);

    /// <summary>
    /// nameof returns only the last identifier, so these constants hold "Views" and
    /// "DataDictionary".
    /// </summary>
    private const string SchemaNameViews = nameof(Views);
    private const string SchemaNameDataDictionary = nameof(DataDictionary);

    /// <summary>
    /// The qualified path selects User.Me, but nameof still yields only "Me", so the table name is
    /// "Me".
    /// </summary>
    private const string TableMe = nameof(Draritix.Data.Providers.Calendly.User.Me);
    /// <summary>
    /// Each table constant holds its own referenced identifier as text, for example
    /// "EventInviteesByEventUuid"; renaming that member changes the table name string.
    /// </summary>
    private const string TableActivityLogEntriesByOrganizationId = nameof(ActivityLogEntriesByOrganizationId);
    private const string TableUserBusyTimesByUserAndDate = nameof(UserBusyTimesByUserAndDate);
    private const string TableUserAvailabilitySchedulesByUserId = nameof(UserAvailabilitySchedulesByUserId);

    private const string TableUserAvailabilityScheduleRulesByUserId = nameof(UserAvailabilityScheduleRulesByUserId);
    private const string TableUserAvailabilityScheduleRuleIntervalsByUserId = nameof(UserAvailabilityScheduleRuleIntervalsByUserId);

    private const string TableEventTypesByOrganizationId = nameof(EventTypesByOrganizationId);
    private const string TableEventTypeCustomQuestionsByOrganizationId = nameof(EventTypeCustomQuestionsByOrganizationId);
    private const string TableEventTypeCustomQuestionAnswerChoicesByOrganizationId = nameof(EventTypeCustomQuestionAnswerChoicesByOrganizationId);
    private const string TableEventTypeAvailableTimesByEventTypeId = nameof(EventTypeAvailableTimesByEventTypeId);
    private const string TableEventTypeHostsByEventTypeId = nameof(EventTypeHostsByEventTypeId);

    private const string TableGroupsByOrganizationId = nameof(GroupsByOrganizationId);
    private const string TableGroupRelationsByOrganizationId = nameof(GroupRelationsByOrganizationId);
    private const string TableOrganizationInvitationsByOrganizationUuid = nameof(OrganizationInvitationsByOrganizationUuid);
    private const string TableOrganizationMembershipsByOrganizationId = nameof(OrganizationMembershipsByOrganizationId);

    private const string TableOutgoingCommunicationsByOrganizationId = nameof(OutgoingCommunicationsByOrganizationId);

    private const string TableRoutingFormsByOrganizationId = nameof(RoutingFormsByOrganizationId);
    private const string TableRoutingFormQuestionsByOrganizationId = nameof(RoutingFormQuestionsByOrganizationId);
    private const string TableRoutingFormQuestionAnswerChoicesByOrganizationId = nameof(RoutingFormQuestionAnswerChoicesByOrganizationId);
    private const string TableRoutingFormSubmissionsByFormId = nameof(RoutingFormSubmissionsByFormId);
    private const string TableRoutingFormSubmissionQuestionsAndAnswersByFormId = nameof(RoutingFormSubmissionQuestionsAndAnswersByFormId);

    private const string TableEventsByOrganizationId = nameof(EventsByOrganizationId);
    private const string TableEventInviteesByEventUuid = nameof(EventInviteesByEventUuid);
    private const string TableEventInviteeQuestionsAndAnswersByEventUuid = nameof(EventInviteeQuestionsAndAnswersByEventUuid);

    private const string TableWebhookSubscriptionsByOrganizationId = nameof(WebhookSubscriptionsByOrganizationId);
    private const string TableWebhookSubscriptionEventsByOrganizationId = nameof(WebhookSubscriptionEventsByOrganizationId);

    /// <summary>
    /// 60_000 is 60 seconds in milliseconds; the underscore is only a digit separator.
    /// </summary>
    private const long DefaultIntervalMs = 60_000;

    /// <summary>
    /// Unlike the nameof constants, these setting keys are literal hyphenated strings, so renaming
    /// code leaves them unchanged.
    /// </summary>
    private const string SettingUseTestEnvironment = "use-test-environment";
    private const string SettingUsePersonalAccessToken = "use-personal-access-token";

    private const bool DefaultUsePersonalAccessToken = false;

    /// <summary>
    /// Both flags start as false: useTestEnvironment directly, and usePersonalAccessToken through
    /// DefaultUsePersonalAccessToken.
    /// </summary>
    private bool useTestEnvironment = false;
    private bool usePersonalAccessToken = DefaultUsePersonalAccessToken;

    /// <summary>
    /// These fields have no access modifier, so C# makes them private. All three references start
    /// as null, so code must check or assign them before dereferencing.
    /// </summary>
    Draritix.Data.Providers.Calendly.User.Resource currentUser = null;
    PredefinedQueryDefinitions predefinedQueryDefinitions = null;
    PredefinedDomains predefinedDomains = null;

    /// <summary>
    /// DefaultCount is also implicitly private, and as a const it cannot be changed per instance.
    /// </summary>
    const int DefaultCount = 5;

    // Custom header name
    const string RequestIdHeaderName = "X-Request-ID";
}
