/*
 * Holds fixed settings for the ActiveCampaign provider rather than logic. An HTTP worker config
 * subclass changes only the retry count after an HTTP 403, so a refused request is sent up to ten
 * times before the refusal reaches the caller. A nested column set keeps three string-to-string
 * maps and one name set, all keyed by the SQL column-name comparer. A static throughput table
 * pairs two default figures with tab-separated rows, one per table name, and many rows leave their
 * first or second figure empty. Two small classes describe error JSON shapes, and each property is
 * named for both Newtonsoft.Json and System.Text.Json, so either serializer reads the same
 * lowercase keys.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Draritix.Data.Providers.ActiveCampaign.Errors;

namespace Draritix.Data.Providers.ActiveCampaign
{
    /// <summary>
    /// Provider for ActiveCampaign.
    ///
    /// API Documentation online: https://developers.activecampaign.com/reference/overview .
    /// </summary>
    public partial class ActiveCampaignProvider
        : JsonProviderFromHttpBase
    {
        /// <summary>
        /// HTTP worker settings for this provider. Only the number of tries after an HTTP 403
        /// refusal differs from the base config.
        /// </summary>
        internal class ActiveCampaignHttpWorkerConfig
            : HttpWorkerConfig
        {
            /// <summary>
            /// A request refused with HTTP 403 is tried up to 10 times in total before the refusal
            /// is passed on to the caller.
            /// </summary>
            public override int DefaultHttp403MaximumTries => 10;
        }

        internal sealed partial class ColumnDefinitionSet
        {
            /// <summary>
            /// All three maps and the set use SqlUtility.ColumnNameComparer. Two names that this
            /// comparer treats as equal share one entry, so lookups match SQL column naming rules.
            /// </summary>
            private readonly Dictionary<string, string> columnNameMapOne = new Dictionary<string, string>(SqlUtility.ColumnNameComparer);
            /// <summary>
            /// Readonly fixes only the reference, so entries can still be added or removed later.
            /// As with any Dictionary, Add throws ArgumentException for a key the comparer sees as
            /// equal to one already stored, while assignment through the indexer replaces the
            /// stored value. Names the comparer treats as equal can therefore never be held as
            /// separate keys.
            /// </summary>
            private readonly Dictionary<string, string> columnNameMapTwo = new Dictionary<string, string>(SqlUtility.ColumnNameComparer);
            /// <summary>
            /// Built the same way as the map above and also starts empty. It shares no entries with
            /// the other maps, so one name may map to a different value in each.
            /// </summary>
            private readonly Dictionary<string, string> columnNameMapThree = new Dictionary<string, string>(SqlUtility.ColumnNameComparer);
            /// <summary>
            /// A set rather than a map, so it answers only whether a name is present. HashSet.Add
            /// returns false instead of throwing when the comparer finds the name already there.
            /// Contains uses the same comparer, so a lookup with a differently written but
            /// comparer-equal name still succeeds.
            /// </summary>
            private readonly HashSet<string> columnNameSet = new HashSet<string>(SqlUtility.ColumnNameComparer);
        }

        /// <summary>
        /// Measured throughput figures per table, keyed by table name.
        /// </summary>
        private static class ThroughputTables
        {
            /// <summary>
            /// The defaults (264 and 13400) are the same as the figures in the "Me" and "Stages"
            /// rows. The first default is a double and the second an int, and the table columns
            /// follow those types.
            /// </summary>
            internal static readonly StaticThroughputTable ActiveCampaignThroughputTable
                = new StaticThroughputTable(
                    new StaticThroughputFigures(264d, 13400, null, null),
                    "ActiveCampaign.CustomObjects.DealMyTags\t\t2450\t\t\n"
                    + "ActiveCampaign.V3.AccountWithCustomFieldValues\t228.0\t\t\t\n"
                    + "ActiveCampaign.V3.Accounts\t241.0\t20100\t\t\n"
                    + "ActiveCampaign.V3.ActivitiesByContactId\t\t5890\t\t\n"
                    + "ActiveCampaign.V3.Associations\t\t4560\t\t\n"
                    + "ActiveCampaign.V3.AutomationEntryCountsByContactId\t241.0\t\t\t\n"
                    + "ActiveCampaign.V3.Automations\t228.0\t\t\t\n"
                    + "ActiveCampaign.V3.BounceLogsByContactId\t237.0\t\t\t\n"
                    + "ActiveCampaign.V3.Calendars\t\t4630\t\t\n"
                    + "ActiveCampaign.V3.Campaigns\t247.0\t4860\t\t\n"
                    + "ActiveCampaign.V3.Connections\t217.0\t4340\t\t\n"
                    + "ActiveCampaign.V3.ContactAutomations\t208.0\t\t\t\n"
                    + "ActiveCampaign.V3.ContactAutomationsByContactId\t227.0\t\t\t\n"
                    + "ActiveCampaign.V3.ContactDataByContactId\t233.0\t\t\t\n"
                    + "ActiveCampaign.V3.ContactDealsByContactId\t243.0\t\t\t\n"
                    + "ActiveCampaign.V3.ContactGoalsByContactId\t231.0\t\t\t\n"
                    + "ActiveCampaign.V3.ContactLogsByContactId\t234.0\t\t\t\n"
                    + "ActiveCampaign.V3.ContactTagsByContactId\t231.0\t\t\t\n"
                    + "ActiveCampaign.V3.ContactWithAccountContacts\t\t2310\t\t\n"
                    + "ActiveCampaign.V3.ContactWithCustomFieldValues\t471.0\t89800\t\t\n"
                    + "ActiveCampaign.V3.ContactWithScoreValues\t367.0\t\t\t\n"
                    + "ActiveCampaign.V3.Contacts\t321.0\t12000\t\t\n"
                    + "ActiveCampaign.V3.CustomFieldOptions\t\t8340\t\t\n"
                    + "ActiveCampaign.V3.CustomFieldRelations\t209.0\t\t\t\n"
                    + "ActiveCampaign.V3.CustomFields\t\t6630\t\t\n"
                    + "ActiveCampaign.V3.CustomObjectSchemas\t255.0\t1490\t\t\n"
                    + "ActiveCampaign.V3.DealActivities\t453.0\t12400\t\t\n"
                    + "ActiveCampaign.V3.DealCustomFieldValues\t247.0\t19600\t\t\n"
                    + "ActiveCampaign.V3.DealCustomFields\t\t11700\t\t\n"
                    + "ActiveCampaign.V3.DealRoles\t\t2550\t\t\n"
                    + "ActiveCampaign.V3.DealWithActivities\t236.0\t6420\t\t\n"
                    + "ActiveCampaign.V3.DealWithNotes\t232.0\t32200\t\t\n"
                    + "ActiveCampaign.V3.DealWithTasks\t\t3390\t\t\n"
                    + "ActiveCampaign.V3.Deals\t228.0\t13500\t\t\n"
                    + "ActiveCampaign.V3.Events\t219.0\t\t\t\n"
                    + "ActiveCampaign.V3.FieldValuesByContactId\t226.0\t\t\t\n"
                    + "ActiveCampaign.V3.Forms\t204.0\t\t\t\n"
                    + "ActiveCampaign.V3.GeoIpsByContactId\t227.0\t\t\t\n"
                    + "ActiveCampaign.V3.GroupLimits\t209.0\t777\t\t\n"
                    + "ActiveCampaign.V3.Groups\t\t3280\t\t\n"
                    + "ActiveCampaign.V3.Lists\t224.0\t12800\t\t\n"
                    + "ActiveCampaign.V3.Messages\t571.0\t5700\t\t\n"
                    + "ActiveCampaign.V3.Notes\t\t6510\t\t\n"
                    + "ActiveCampaign.V3.NotesByContactId\t232.0\t\t\t\n"
                    + "ActiveCampaign.V3.OutstandingImports\t247.0\t\t\t\n"
                    + "ActiveCampaign.V3.PipelineWithStages\t\t14300\t\t\n"
                    + "ActiveCampaign.V3.Pipelines\t323.0\t1330\t\t\n"
                    + "ActiveCampaign.V3.SavedResponses\t\t4020\t\t\n"
                    + "ActiveCampaign.V3.ScoreValuesByContactId\t227.0\t\t\t\n"
                    + "ActiveCampaign.V3.Scores\t213.0\t\t\t\n"
                    + "ActiveCampaign.V3.SecondaryContacts\t\t3450\t\t\n"
                    + "ActiveCampaign.V3.Segments\t215.0\t779\t\t\n"
                    + "ActiveCampaign.V3.SiteTrackingWhitelistedDomains\t215.0\t\t\t\n"
                    + "ActiveCampaign.V3.Stages\t\t13400\t\t\n"
                    + "ActiveCampaign.V3.Tags\t\t8480\t\t\n"
                    + "ActiveCampaign.V3.TaskTypes\t245.0\t1970\t\t\n"
                    + "ActiveCampaign.V3.Tasks\t496.0\t12100\t\t\n"
                    + "ActiveCampaign.V3.TrackingLogsByContactId\t232.0\t\t\t\n"
                    + "ActiveCampaign.V3.Users\t218.0\t4860\t\t\n"
                    + "ActiveCampaign.V3.WebhookEvents\t\t8640\t\t\n"
                    + "ActiveCampaign.V3.Webhooks\t\t1600\t\t\n"
                    + "ActiveCampaign.V3.eComCustomers\t211.0\t8320\t\t\n"
                    + "ActiveCampaign.V3.eComOrderProducts\t\t3780\t\t\n"
                    + "ActiveCampaign.V3.eComOrders\t\t3770\t\t\n"
                    + "CustomObjectSchemas\t236.0\t\t\t\n"
                    + "Me\t264.0\t\t\t\n"
                    + "probe\t246.0\t\t\t\n");
        }
    }
}

namespace Draritix.Data.Providers.ActiveCampaign.Errors
{
    /// <summary>
    /// Alternative message format.
    /// </summary>
    public class ErrorMessageFormatAlternative
    {
        /// <summary>
        /// Message.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("message")]
        [System.Text.Json.Serialization.JsonPropertyName("message")]
        public string? Message { get; set; }
    }

    /// <summary>
    /// Source.
    /// </summary>
    public class Source
    {
        /// <summary>
        /// Pointer.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("pointer")]
        [System.Text.Json.Serialization.JsonPropertyName("pointer")]
        public string? Pointer { get; set; }
    }
}
