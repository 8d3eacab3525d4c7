/*
 * Declares the fixed names and cached state for this part of the Calendly provider: the function
 * group and catalog names, category labels, the table names, the setting keys, cache switches with
 * their backing fields, a read interval, a request-id header name, and the main catalog name. The
 * constants are private compile-time values, so they can only be read inside this class and cannot
 * change at run time.
 */
using System;
using System.Data.Common;
using System.Net.Http;
using System.Net.Http.Headers;

using Draritix.Data.Providers.OData;
using Draritix.Data.Quf;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Calendly;

public partial class CalendlyProvider
  {
    #region Constants

    /// <summary>
    /// Name of the function group.
    /// </summary>
    private const String MANIFEST_FUNCTION_GROUP = "Calendly";

    /// <summary>
    /// Name of the catalog.
    /// </summary>
    private const String MANIFEST_FUNCTION_GROUP_CATALOG = "Calendly";

    /// <summary>
    /// Category labels, one for view tables and one for data dictionary tables.
    /// </summary>
    private const string CATEGORY_VIEWS           = "Views";
    private const string CATEGORY_DATA_DICTIONARY = "DataDictionary";

    #region Table names

    /// <summary>
    /// Each value is the constant's own name written in Pascal case with the underscores removed,
    /// so renaming a value changes the table name that is exposed while the constant name stays the
    /// same.
    /// </summary>
    private const string TABLE_ME                                                        = "Me";
    private const string TABLE_ACTIVITY_LOG_ENTRIES_BY_ORGANIZATION_ID                   = "ActivityLogEntriesByOrganizationId";
    private const string TABLE_USER_BUSY_TIMES_BY_USER_AND_DATE                          = "UserBusyTimesByUserAndDate";
    private const string TABLE_USER_AVAILABILITY_SCHEDULES_BY_USER_ID                    = "UserAvailabilitySchedulesByUserId";
    private const string TABLE_USER_AVAILABILITY_SCHEDULE_RULES_BY_USER_ID               = "UserAvailabilityScheduleRulesByUserId";
    private const string TABLE_USER_AVAILABILITY_SCHEDULE_RULE_INTERVALS_BY_USER_ID      = "UserAvailabilityScheduleRuleIntervalsByUserId";
    private const string TABLE_EVENT_TYPES_BY_ORGANIZATION_ID                            = "EventTypesByOrganizationId";
    private const string TABLE_EVENT_TYPE_CUSTOM_QUESTIONS_BY_ORGANIZATION_ID            = "EventTypeCustomQuestionsByOrganizationId";
    private const string TABLE_EVENT_TYPE_CUSTOM_QUESTION_ANSWER_CHOICES_BY_ORGANIZATION_ID = "EventTypeCustomQuestionAnswerChoicesByOrganizationId";
    private const string TABLE_EVENT_TYPE_AVAILABLE_TIMES_BY_EVENT_TYPE_ID               = "EventTypeAvailableTimesByEventTypeId";
    private const string TABLE_EVENT_TYPE_HOSTS_BY_EVENT_TYPE_ID                         = "EventTypeHostsByEventTypeId";
    private const string TABLE_GROUPS_BY_ORGANIZATION_ID                                 = "GroupsByOrganizationId";
    private const string TABLE_GROUP_RELATIONS_BY_ORGANIZATION_ID                        = "GroupRelationsByOrganizationId";
    private const string TABLE_ORGANIZATION_INVITATIONS_BY_ORGANIZATION_UUID             = "OrganizationInvitationsByOrganizationUuid";
    private const string TABLE_ORGANIZATION_MEMBERSHIPS_BY_ORGANIZATION_ID               = "OrganizationMembershipsByOrganizationId";
    private const string TABLE_OUTGOING_COMMUNICATIONS_BY_ORGANIZATION_ID                = "OutgoingCommunicationsByOrganizationId";
    private const string TABLE_ROUTING_FORMS_BY_ORGANIZATION_ID                          = "RoutingFormsByOrganizationId";
    private const string TABLE_ROUTING_FORM_QUESTIONS_BY_ORGANIZATION_ID                 = "RoutingFormQuestionsByOrganizationId";
    private const string TABLE_ROUTING_FORM_QUESTION_ANSWER_CHOICES_BY_ORGANIZATION_ID   = "RoutingFormQuestionAnswerChoicesByOrganizationId";
    private const string TABLE_ROUTING_FORM_SUBMISSIONS_BY_FORM_ID                       = "RoutingFormSubmissionsByFormId";
    private const string TABLE_ROUTING_FORM_SUBMISSION_QUESTIONS_AND_ANSWERS_BY_FORM_ID  = "RoutingFormSubmissionQuestionsAndAnswersByFormId";
    private const string TABLE_EVENTS_BY_ORGANIZATION_ID                                 = "EventsByOrganizationId";
    private const string TABLE_EVENT_INVITEES_BY_EVENT_UUID                              = "EventInviteesByEventUuid";
    private const string TABLE_EVENT_INVITEE_QUESTIONS_AND_ANSWERS_BY_EVENT_UUID         = "EventInviteeQuestionsAndAnswersByEventUuid";
    private const string TABLE_WEBHOOK_SUBSCRIPTIONS_BY_ORGANIZATION_ID                  = "WebhookSubscriptionsByOrganizationId";
    private const string TABLE_WEBHOOK_SUBSCRIPTION_EVENTS_BY_ORGANIZATION_ID            = "WebhookSubscriptionEventsByOrganizationId";

    #endregion

    /// <summary>
    /// 60 seconds times 1000 milliseconds. It is a long so that scaling minute counts does not
    /// overflow: 40000 minutes times 60000 is 2,400,000,000, which is more than the int maximum of
    /// 2,147,483,647.
    /// </summary>
    private const long MILLISECONDS_PER_MINUTE = 60000L;

    #region Setting names

    /// <summary>
    /// Setting names.
    /// </summary>
    private const string CALENDLY_USE_TEST_ENVIRONMENT = "use-test-environment";
    /// <summary>
    /// Setting keys are lowercase and joined by hyphens, and they must match the stored setting
    /// names exactly.
    /// </summary>
    private const string CALENDLY_USE_PERSONAL_ACCESS_TOKEN = "use-personal-access-token";

    #endregion

    #region Cache controls

    /// <summary>
    /// A const cannot be changed at run time, so this switch is fixed. The two flags below are
    /// instance fields that start as false until code sets them.
    /// </summary>
    private const bool                                                         CACHE_ALL         = false;
    private       bool                                                         cachePredefinedQueryDefinitions;
    private       bool                                                         cachePredefinedProviders;

    /// <summary>
    /// Holds one User.Resource for the current provider instance. It is null until it is assigned.
    /// </summary>
    private Draritix.Data.Providers.Calendly.User.Resource draritix_company_me;

    /// <summary>
    /// Both fields are null until filled. The second field is typed PredefinedDomains even though
    /// its name says providers.
    /// </summary>
    private PredefinedQueryDefinitions            predefinedQueryDefinitions;
    private PredefinedDomains                     predefinedProviders;

    #endregion

    /// <summary>
    /// Interval for rate read operations.
    /// </summary>
    private const int INTERVAL_RATE_READS = 5;

    /// <summary>
    /// Header for unique request identification.
    /// </summary>
    private const string HEADER_REQUEST_ID = "X-Request-ID";
    #endregion constants

    #region Public properties

    /// <summary>
    /// Returns the literal "Calendly" rather than the catalog constant above. If one of them is
    /// edited, the other does not change with it.
    /// </summary>
    protected override string MainCatalog
    {
      get
      {
        return "Calendly";
      }
    }

    #endregion
  }
