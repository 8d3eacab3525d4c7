/*
 * Declares part of the Calendly data provider, which derives from
 * JsonProviderFromHttpWithOAuthBase. It defines the schema names and the table names for each
 * Calendly domain, along with a wait time, a parallel request limit, a response header name and
 * two connection setting keys. It also holds the per-instance state for the provider: two flags, a
 * user resource and containers for predefined queries and domains.
 */
using Draritix.Cryptography;


#pragma warning disable 1591

using Draritix.Data.Providers.Abstract;
using Draritix.Data.Providers.Calendly.ActivityLogEntry;
using Draritix.Data.Providers.Calendly.Event;
using Draritix.Data.Providers.Calendly.EventInvitee;
using Draritix.Data.Providers.Calendly.CustomQuestion;
using Draritix.Data.Providers.Calendly.EventInviteeQuestionsAndAnswer;
using Draritix.Data.Providers.Calendly.EventType;
using Draritix.Data.Providers.Calendly.EventTypeAvailableTime;
using Draritix.Data.Providers.Calendly.EventTypeCustomQuestion;
using Draritix.Data.Providers.Calendly.CustomQuestionAnswerChoice;
using Draritix.Data.Providers.Calendly.EventTypeHost;
using Draritix.Data.Providers.Calendly.Group;
using Draritix.Data.Providers.Calendly.GroupRelation;
using Draritix.Data.Providers.Calendly.Invitation;
using Draritix.Data.Providers.Calendly.Membership;
using Draritix.Data.Providers.Calendly.OutgoingCommunication;
using Draritix.Data.Providers.Calendly.RoutingForm;
using Draritix.Data.Providers.Calendly.RoutingFormQuestion;
using Draritix.Data.Providers.Calendly.RoutingFormQuestionAnswerChoice;
using Draritix.Data.Providers.Calendly.RoutingFormSubmission;
using Draritix.Data.Providers.Calendly.RoutingFormSubmissionQuestionsAndAnswer;
using Draritix.Data.Providers.Calendly.WebhookSubscription;
using Draritix.Data.Providers.Calendly.WebhookSubscriptionEvent;

using Draritix.Data.Providers.OData;
using Draritix.Data.Quality;
using Draritix.Data.Subversion;

using Draritix.Util.Log;

using Microsoft.Extensions.ObjectPool;

using Microsoft.OData.Edm;

using System.Collections.Concurrent;

using static System.Net.WebRequestMethods;

// http://docs.calendly.com/docs/tips.
// http://docs.calendly.com/docs#section/Authentication.

namespace Draritix.Data.Providers.Calendly
{
    public partial class CalendlyProvider
        : JsonProviderFromHttpWithOAuthBase
    {
        #region Constants

        // Schema.
        private const string SchemaNameCalendly =
            "Calendly";

        /// <summary>
        /// Defined as SchemaNameCalendly, so both constants always resolve to "Calendly", and
        /// renaming the schema name also renames this schema.
        /// </summary>
        private const string SchemaCalendly =
            SchemaNameCalendly;

        /// <summary>
        /// A separate schema name, "Views", kept apart from the main Calendly schema.
        /// </summary>
        private const string SchemaCalendlyViews =
            "Views";

        /// <summary>
        /// A third schema name, "DataDictionary", next to the main and Views schemas.
        /// </summary>
        private const string SchemaCalendlyDataDictionary =
            "DataDictionary";

        // Domains.

        private const string SchemaCalendlyUser =
            "Me";

        /// <summary>
        /// Each domain table name below ends in a "By..." suffix that names the value its rows are
        /// grouped or looked up by. Here the suffix is the organization id.
        /// </summary>
        private const string SchemaCalendlyActivityLogEntry =
            "ActivityLogEntriesByOrganizationId";

        /// <summary>
        /// The only name here whose suffix has two parts, user and date, where the others have one.
        /// </summary>
        private const string SchemaCalendlyUserBusyTime =
            "UserBusyTimesByUserAndDate";

        /// <summary>
        /// The three availability names from this one on are all keyed by user id.
        /// </summary>
        private const string SchemaCalendlyUserAvailabilitySchedule =
            "UserAvailabilitySchedulesByUserId";

        private const string SchemaCalendlyUserAvailabilityScheduleRule =
            "UserAvailabilityScheduleRulesByUserId";

        private const string SchemaCalendlyUserAvailabilityScheduleRuleInterval =
            "UserAvailabilityScheduleRuleIntervalsByUserId";

        /// <summary>
        /// Event type names are keyed by organization id, while available times and hosts further
        /// down are keyed by event type id.
        /// </summary>
        private const string SchemaCalendlyEventType =
            "EventTypesByOrganizationId";

        private const string SchemaCalendlyCustomQuestions =
            "EventTypeCustomQuestionsByOrganizationId";

        private const string SchemaCalendlyCustomQuestionsAnswerChoices =
            "EventTypeCustomQuestionAnswerChoicesByOrganizationId";

        /// <summary>
        /// Keyed by event type id, not organization id.
        /// </summary>
        private const string SchemaCalendlyEventTypeAvailableTime =
            "EventTypeAvailableTimesByEventTypeId";

        private const string SchemaCalendlyEventTypeHost =
            "EventTypeHostsByEventTypeId";
        /// <summary>
        /// Groups and group relations share the organization id suffix.
        /// </summary>
        private const string SchemaCalendlyGroup =
            "GroupsByOrganizationId";

        private const string SchemaCalendlyGroupRelation =
            "GroupRelationsByOrganizationId";

        /// <summary>
        /// Ends in "Uuid" where its neighbours use "Id", so the key names differ between these
        /// tables.
        /// </summary>
        private const string SchemaCalendlyOrganizationInvitation =
            "OrganizationInvitationsByOrganizationUuid";

        private const string SchemaCalendlyOrganizationMembership =
            "OrganizationMembershipsByOrganizationId";

        private const string SchemaCalendlyOutgoingCommunication =
            "OutgoingCommunicationsByOrganizationId";

        /// <summary>
        /// Routing form, question and answer choice tables are keyed by organization id, while
        /// submissions below are keyed by form id.
        /// </summary>
        private const string SchemaCalendlyRoutingForm =
            "RoutingFormsByOrganizationId";

        private const string SchemaCalendlyRoutingFormQuestion =
            "RoutingFormQuestionsByOrganizationId";

        private const string SchemaCalendlyRoutingFormQuestionAnswerChoice =
            "RoutingFormQuestionAnswerChoicesByOrganizationId";

        /// <summary>
        /// Keyed by form id; the questions-and-answers table below uses the same suffix.
        /// </summary>
        private const string SchemaCalendlyRoutingFormSubmission =
            "RoutingFormSubmissionsByFormId";

        private const string SchemaCalendlyRoutingFormSubmissionQuestionsAndAnswers =
            "RoutingFormSubmissionQuestionsAndAnswersByFormId";

        /// <summary>
        /// Scheduled events are keyed by organization id, but their invitees and answers below are
        /// keyed by event uuid.
        /// </summary>
        private const string SchemaCalendlyScheduledEvent =
            "EventsByOrganizationId";

        private const string SchemaCalendlyScheduledEventInvitee =
            "EventInviteesByEventUuid";

        private const string SchemaCalendlyScheduledEventInviteeQuestionsAndAnswers =
            "EventInviteeQuestionsAndAnswersByEventUuid";

        /// <summary>
        /// Webhook subscriptions and their events both use the organization id suffix.
        /// </summary>
        private const string SchemaCalendlyWebhookSubscription =
            "WebhookSubscriptionsByOrganizationId";

        private const string SchemaCalendlyWebhookSubscriptionEvent =
            "WebhookSubscriptionEventsByOrganizationId";

        /// <summary>
        /// Waiting time in milliseconds between rate limiting requests.
        /// </summary>
        private const long RateLimitingTimeInMs = 60000;

        // Connection settings.
        private const string ConnectionSettingUseTestEnvironment =
            "use-test-environment";

        /// <summary>
        /// A setting key written in lowercase with hyphens, in the same style as the test
        /// environment key above.
        /// </summary>
        private const string ConnectionSettingUsePersonalAccessToken =
            "use-personal-access-token";

        #endregion Constants

        #region Instance fields

        /// <summary>
        /// Instance flags that default to false until assigned, so unlike the constants they can
        /// differ between provider instances.
        /// </summary>
        private bool _useTestEnvironment;
        private bool _usePersonalAccessToken;

        /// <summary>
        /// Being const and false, this value is fixed at compile time, and any branch tested on it
        /// is decided then, not at run time.
        /// </summary>
        private const bool TranslatePasswordToProtectedString = false;

        /// <summary>
        /// Starts as null, so code that reads it has to allow for the null state until a resource
        /// is assigned.
        /// </summary>
        private User.Resource _userClient = null;

        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        private PredefinedQueryDefinitions _predefinedQueryDefinitions;

        /// <summary>
        /// Also null until assigned, like the query definitions field above.
        /// </summary>
        private PredefinedDomains _predefinedDomains;

        /// <summary>
        /// Maximum number of parallel requests.
        /// </summary>
        private const int CalendlyDefaultMaxNrParallelRequests = 5;

        /// <summary>
        /// Request id header to return from the URL Query Connector.
        /// </summary>
        /// <remarks>
        /// Useful to request support or track erroneous requests.
        /// </remarks>
        private const string HttpHeaderNameRequestId =
            "X-Request-ID";

        #endregion Instance fields
    }
}
