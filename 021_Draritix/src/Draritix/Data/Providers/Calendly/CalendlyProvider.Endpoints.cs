/*
 * Holds the fixed names, endpoint keys, setting keys and per-instance state of this provider, and
 * adds foreign keys to its table metadata. ApplyForeignKeyDefinitions turns the entries of three
 * join lists into ForeignKeyDefinition objects, groups them by the first two items of each entry,
 * and looks up the matching object definition in the provider's catalog. Each definition that is
 * found gets every key from its group in one assignment. The metadata must already contain those
 * object definitions when it is called.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Security.Authentication;
using System.Security.Cryptography;
using Draritix.Basics;
using Draritix.Data.Providers.OData;


namespace Draritix.Data.Providers.Calendly;


public partial class CalendlyProvider : JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Used both as the MainCatalog value and as the catalog argument of the object lookup in
    /// ApplyForeignKeyDefinitions, so the two always name the same catalog.
    /// </summary>
    private const string ProviderName = "Calendly";

    private const string ProductName = "Calendly";

    private const string ViewsSchema = "Views";

    private const string dataDictionaryPath = "DataDictionary";

    #region Constants

    #region Simple collections

    private const string MeEndpoint = "Me";
    private const string ActivityLogEntriesEndpoint = "ActivityLogEntriesByOrganizationId";
    private const string UserBusyTimesEndpoint = "UserBusyTimesByUserAndDate";
    private const string UserAvailabilitySchedulesEndpoint = "UserAvailabilitySchedulesByUserId";
    private const string UserAvailabilityScheduleRulesEndpoint = "UserAvailabilityScheduleRulesByUserId";
    private const string UserAvailabilityScheduleRuleIntervalsEndpoint = "UserAvailabilityScheduleRuleIntervalsByUserId";
    private const string EventTypesEndpoint = "EventTypesByOrganizationId";
    private const string EventTypeCustomQuestionsEndpoint = "EventTypeCustomQuestionsByOrganizationId";
    private const string EventTypeCustomQuestionAnswerChoicesEndpoint = "EventTypeCustomQuestionAnswerChoicesByOrganizationId";
    private const string EventTypeAvailableTimesEndpoint = "EventTypeAvailableTimesByEventTypeId";
    private const string EventTypeHostsEndpoint = "EventTypeHostsByEventTypeId";
    private const string GroupsEndpoint = "GroupsByOrganizationId";
    private const string GroupRelationsEndpoint = "GroupRelationsByOrganizationId";
    private const string OrganizationInvitationsEndpoint = "OrganizationInvitationsByOrganizationUuid";
    private const string OrganizationMembershipsEndpoint = "OrganizationMembershipsByOrganizationId";
    private const string OutgoingCommunicationsEndpoint = "OutgoingCommunicationsByOrganizationId";
    private const string RoutingFormsEndpoint = "RoutingFormsByOrganizationId";
    private const string RoutingFormQuestionsEndpoint = "RoutingFormQuestionsByOrganizationId";
    private const string RoutingFormQuestionAnswerChoicesEndpoint = "RoutingFormQuestionAnswerChoicesByOrganizationId";
    private const string RoutingFormSubmissionsEndpoint = "RoutingFormSubmissionsByFormId";
    private const string RoutingFormSubmissionQuestionsAndAnswersEndpoint = "RoutingFormSubmissionQuestionsAndAnswersByFormId";
    private const string EventsEndpoint = "EventsByOrganizationId";
    private const string EventInviteesEndpoint = "EventInviteesByEventUuid";
    private const string EventInviteeQuestionsAndAnswersEndpoint = "EventInviteeQuestionsAndAnswersByEventUuid";
    private const string WebhookSubscriptionsEndpoint = "WebhookSubscriptionsByOrganizationId";
    private const string WebhookSubscriptionEventsEndpoint = "WebhookSubscriptionEventsByOrganizationId";
    #endregion // Simple collections

    #endregion

    #region Configuration properties

    /// <summary>
    /// Well-known network timeout (in MS) for Calendly.
    ///
    /// Currently 60s.
    /// </summary>
    private const long TimeoutMilliseconds = 60000;

    private const string UseTestEnvironmentSetting = "use-test-environment";
    private const string UsePersonalAccessTokenSetting = "use-personal-access-token";
    /// <summary>
    /// Same value as the initial value of useTestEnvironment.
    /// </summary>
    private const bool UseTestEnvironmentDefault = false;

    #endregion // Configuration properties

    #region Bookkeeping

    /// <summary>
    /// Both flags start false, so a new instance behaves as if neither setting were switched on
    /// until they are assigned.
    /// </summary>
    private bool useTestEnvironment = false;
    private bool usePersonalAccessToken = false;
    private Draritix.Data.Providers.Calendly.User.Resource userResource;

    private PredefinedQueryDefinitions predefinedQueryDefinitions;
    private PredefinedDomains predefinedDomains;

    #endregion // Bookkeeping

    private const int MaximumAttempts = 5;

    private const string RequestIdHeader = "X-Request-ID";

    #region Implementation of abstract PackageProvider

    /// <summary>
    /// Returns the same string used as the catalog when looking up tables for foreign keys.
    /// </summary>
    protected override string MainCatalog => ProviderName;

    /// <summary>
    /// Applies foreign keys to columns as the metadata does not contain them.
    /// </summary>
    private void ApplyForeignKeyDefinitions(GlobalState nmsCtx, ExecutionOptions options, SqlExecutionStep step, DataContainerMetadata dataContainerMetadata)
    {
        // Each join entry gives a table pair (Item1, Item2), a child column (Item3) and parent
        // details (Item4 to Item6), which become a ForeignKeyDefinition. The three lists differ in
        // name suffix and kind. A first-list entry with Item2 "events" and Item3 "user_id" becomes
        // "events_user_id_fk", a declared key on the parent column Item6. A second-list entry with
        // Item2 "events", Item3 "owner" and Item5 "users" becomes "events_owner_users_txt", a
        // Textual key on the parent column "uri" with Item6 as its extra argument. A third-list
        // entry becomes a Candidate key with suffix "_cnd" and a fixed explanatory note. GroupBy
        // then collects all keys for one table so they can be set together.
        foreach (var foreignKey in
                 EmptyJoinsFirst.Select(f => new ValueTuple<string, string, ForeignKeyDefinition>(
                                        f.Item1,
                                        f.Item2,
                                        new ForeignKeyDefinition(
                                            f.Item2 + "_" + f.Item3 + "_fk",
                                            [f.Item3],
                                            f.Item4,
                                            f.Item5,
                                            [f.Item6],
                                            KeyGuarantee.Declared
                                        ))
                                    )
                         .Concat(EmptyJoinsSecond.Select(f => new ValueTuple<string, string, ForeignKeyDefinition>(
                                                        f.Item1,
                                                        f.Item2,
                                                        new ForeignKeyDefinition(
                                                            $"{f.Item2}_{f.Item3}_{f.Item5}_txt",
                                                            [f.Item3],
                                                            f.Item4,
                                                            f.Item5,
                                                            ["uri"],
                                                            KeyGuarantee.Declared,
                                                            ForeignKeyKind.Textual,
                                                            f.Item6
                                                        ))
                                                    ))
                         .Concat(EmptyJoinsThird.Select(f => new ValueTuple<string, string, ForeignKeyDefinition>(
                                                        f.Item1,
                                                        f.Item2,
                                                        new ForeignKeyDefinition(
                                                            f.Item2 + "_" + f.Item3 + "_cnd",
                                                            [f.Item3],
                                                            f.Item4,
                                                            f.Item5,
                                                            [f.Item6],
                                                            KeyGuarantee.Declared,
                                                            ForeignKeyKind.Candidate,
                                                            "Follows from the name of the column and held in the data of the test account on 2026-10-31; not stated by Calendly."
                                                        ))
                                                    ))
                         .GroupBy(f => new ValueTuple<string, string>(f.Item1, f.Item2)))
        {
            // The group key supplies the two name parts after the catalog, so a pair that does not
            // match any object definition finds nothing.
            var child = dataContainerMetadata.GetObjectDefinitionByName(nmsCtx, options, step, ProviderName, foreignKey.Key.Item1, foreignKey.Key.Item2);

            // When no object matches the pair, that group's keys are skipped without an error.
            if (child != null)
            {
                // The whole array is replaced, so any earlier foreign keys on the object are
                // dropped. Grouping first means each table is assigned once with all its keys.
                // Assigning per entry would instead leave only the last key for that table.
                child.ForeignKeys = foreignKey.Select(f => f.Item3).ToArray();
            }
        }
    }

    #endregion
}
