/*
 * Turns single JSON field values read from ActiveCampaign into .NET values, choosing the
 * conversion from the field's data format and type. It also reads the correlation id from response
 * headers and exposes the provider's throughput table. The rest is static model data: relations
 * between V3 tables stated by API names, and a glossary of business terms. Account name, account
 * id, event key and retry flag have accessor pairs, and the account name also sets the storage
 * path. A nested set exposes its column-name maps and excluded keys under readable property names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.OData;

using Microsoft.OData.Edm;

using NJsonSchema.Infrastructure;


namespace Draritix.Data.Providers.ActiveCampaign;

/// <summary>
/// Provider for ActiveCampaign.
/// </summary>
public partial class ActiveCampaignProvider
    : JsonProviderFromHttpBase
{
    /// <summary>
    /// Converts one JSON value found during a walk into the object stored for that field. Arrays
    /// are joined into text unless the field has an array format. Other values go through a switch
    /// on jsonWalk.DataFormat: a null format means a plain conversion to jsonWalk.Type followed by
    /// the optional converter. Any exception raised along the way leaves the method with the
    /// field's name, type, path, format and origin attached to it.
    /// </summary>
    private object ConvertJsonField(
        GlobalState owner,
        ExecutionOptions executionOptions,
        JsonWalkInfo jsonWalk,
        JsonValueRef jsonValue)
    {
        // The outer try exists only so the catch below can attach field context to every exception
        // from the conversion, including the DraritixSystemException instances thrown inside it.
        try
        {
            // Each branch below either assigns result or throws, so result is always set when
            // control reaches the return.
            object result;

            // An array value is joined here into one text with ", " between the elements, unless
            // the field has an array data format. The format switch below therefore only sees
            // scalars, objects and the arrays of array-format fields.
            if (jsonValue.IsArray &&
                jsonWalk.DataFormat is not (DataFormat.ArrayAsCommaSeparatedString or DataFormat.ArrayAsSortedCommaSeparatedString))
            {
                // Turn array into CSV.
                result =
                    StringifyFormat.JoinNull(
                        ", ",
                        jsonValue.Values<Object>());
            }
            else
            {
                // Only scalars, objects and arrays of the two array formats reach this switch. A
                // scalar with an array format also lands here and gets null.
                switch (jsonWalk.DataFormat)
                {
                    // The JSON number is read as long?, so a JSON null reaches the converter as
                    // null and is not turned into zero. The choice of converter is the only
                    // difference between this case and the next.
                    case DataFormat.DateTimeAsUnixEpoch:
                        // Resolution of the number into a DateTime happens in the shared helper,
                        // which receives owner and executionOptions for its own error reporting.
                        result =
                            ConvertUnixEpochToDateTime(
                                owner,
                                executionOptions,
                                jsonValue.ToObject<long?>());
                        break;

                    // Same path as the case above, but the number is handed to the millisecond
                    // converter instead.
                    case DataFormat.DateTimeAsUnixMilliEpoch:
                        // The value is still read as long?, because millisecond counts exceed the
                        // int range.
                        result =
                            ConvertUnixEpochMilliToDateTime(
                                owner,
                                executionOptions,
                                jsonValue.ToObject<long?>());
                        break;

                    // For decimals written with a comma, the value is first taken as text, so a
                    // quoted "12,50" and a bare number both go through the same parse.
                    case DataFormat.DecimalCommaAsSeparator:
                        {
                            // A JSON null or missing value gives a null string here, which the
                            // next step maps to a null result.
                            string decimalText = jsonValue.ToObject<string>();

                            // Empty text yields null instead of an exception. Other text is parsed
                            // with the nl-NL culture, where a comma is the decimal separator.
                            // Under that culture "12,50" means twelve and a half, not 1250.
                            result =
                                string.IsNullOrEmpty(decimalText)
                                    ? null
                                    : DataUtility.ConvertToDecimal(
                                        owner,
                                        executionOptions,
                                        decimalText,
                                        CultureInfo.GetCultureInfo("nl-nl"));
                        }

                        // The braces around this case keep decimalText local to it.
                        break;

                    // Joins string elements with a bare "," and no space, unlike the ", " join
                    // used for arrays of fields without an array format. For example, ["a","b"]
                    // gives "a,b".
                    case DataFormat.ArrayAsCommaSeparatedString:
                        // The property pattern also fails when jsonValue is null, so a missing
                        // value gives null instead of a NullReferenceException.
                        result =
                            jsonValue is not { IsArray: true }
                                ? null
                                : StringifyFormat.JoinNull(
                                    ",",
                                    jsonValue.Values<string>());
                        // A non-array value with this format is not an error; it becomes null.
                        break;

                    // Reads the elements as long? numbers and joins them in ascending order, so
                    // the text stays the same whatever order the API returned. For example, [30,
                    // 4, 12] becomes "4,12,30".
                    case DataFormat.ArrayAsSortedCommaSeparatedString:
                        // As in the case above, a value that is missing or not an array gives
                        // null.
                        if (jsonValue is not { IsArray: true })
                        {
                            result = null;
                        }
                        else
                        {
                            // Each element must convert to a nullable long. An element that cannot
                            // convert throws, and the outer catch annotates that exception.
                            List<long?> numberValues = jsonValue.Values<long?>().ToList();

                            if (jsonWalk.DataFormat == DataFormat.ArrayAsSortedCommaSeparatedString)
                            {
                                // List.Sort on long? uses the default nullable comparer, which
                                // orders null before every number.
                                numberValues.Sort();
                            }

                            // The joined text uses "," without a space, matching the unsorted
                            // array format.
                            result =
                                StringifyFormat.JoinNull(
                                    ",",
                                    numberValues);
                        }

                        break;

                    // Maps a text flag of exactly "0" or "1" to a bool. Null or empty text gives
                    // null. Anything else, such as "true" or "2", is rejected with itgenacn071.
                    case DataFormat.BooleanAs01String:
                        {
                            // The value is read as text, so a JSON string "1" is what the
                            // comparisons below expect.
                            string smartBoolText = jsonValue.ToObject<string>();

                            // Missing flags stay null, so an unknown value is not mistaken for
                            // false.
                            if (string.IsNullOrEmpty(smartBoolText))
                            {
                                result = null;
                            }
                            else if (smartBoolText == "0")
                            {
                                result = false;
                            }
                            else if (smartBoolText == "1")
                            {
                                result = true;
                            }
                            else
                            {
                                // The message contains the field name, its format and the
                                // offending text, so the bad value can be seen without the source
                                // JSON.
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenacn071",
                                    $"Unexpected value for {jsonWalk.Name} with data format '{jsonWalk.DataFormat}': '{smartBoolText}'.");
                            }
                        }

                        // Only the null, "0" and "1" branches reach this break; the last branch
                        // always throws.
                        break;

                    // Fields without a data format are converted straight to jsonWalk.Type, then
                    // handed to the optional converter. Any failure inside this try, including
                    // itgenacn009 below and errors from the converter, is rethrown as itgenacn010
                    // with the original exception as its inner exception.
                    case null:
                        try
                        {
                            // Set in each branch of the scalar, object and error checks below.
                            object valueToConvert;

                            // Scalars are converted to the target type, objects pass through
                            // unchanged, and any other kind of value is refused.
                            if (jsonValue.IsScalar)
                            {
                                // A JSON null and an empty string both count as no value, so ""
                                // never reaches a type conversion. An empty string would fail to
                                // convert to a number or date.
                                if (jsonValue.RawValue == null ||
                                    (jsonValue.RawValue is string str && string.IsNullOrEmpty(str)))
                                {
                                    valueToConvert = null;
                                }
                                else if (jsonWalk.Type == typeof(DateTime?) &&
                                         jsonValue.RawValue is string { Length: > 0 } dateStr &&
                                         (dateStr == "0000-00-00" || dateStr == "0000-00-00 00:00:00"))
                                {
                                    // Both the date-only and the date-with-time all-zero forms end
                                    // here.
                                    valueToConvert = null;
                                }
                                else
                                {
                                    // Ordinary scalars are converted to the walk's declared .NET
                                    // type, for example "42" to int? when the walk says so.
                                    valueToConvert = jsonValue.ToObject(jsonWalk.Type);
                                }
                            }
                            else if (jsonValue is { IsObject: true })
                            {
                                // An object is passed on as the JsonValueRef itself. Building a
                                // .NET value from it is left to the converter, or the JSON object
                                // is stored as it is.
                                valueToConvert = jsonValue;
                            }
                            else
                            {
                                // Raised inside the try, so the catch below turns it into
                                // itgenacn010 and keeps this exception as the inner one.
                                throw new DraritixSystemException(owner,
                                                                   executionOptions,
                                                                   "itgenacn009",
                                                                   "Unsupported JToken type " + jsonValue.GetType().Name + ".");
                            }

                            // The converter receives the already typed value, or null for empty
                            // input, so it must accept null.
                            if (jsonWalk.Converter != null)
                            {
                                // Whatever the converter returns becomes the field value,
                                // including null.
                                result = jsonWalk.Converter(valueToConvert);
                            }
                            else
                            {
                                result = valueToConvert;
                            }

                            // Strings from either path are trimmed, so "  abc " is stored as
                            // "abc". Whitespace-only text becomes "", not null.
                            if (result is string jsonStr)
                            {
                                result = jsonStr.Trim();
                            }
                        }
                        catch (Exception e)
                        {
                            // Text form of the raw value, used only in the error message below.
                            string fieldValue;

                            // Reading the value as text can itself fail, for example for an
                            // object, so it has its own try.
                            try
                            {
                                fieldValue = jsonValue.ToObject<String>();
                            }
                            catch (Exception)
                            {
                                // The fallback keeps the real conversion error from being replaced
                                // by a secondary one.
                                fieldValue = "(unknown)";
                            }

                            // Wraps the failure with the field name, raw value and readable target
                            // type. The original exception is passed as the last argument so its
                            // details are kept.
                            throw new DraritixSystemException(owner,
                                                               executionOptions,
                                                               "itgenacn010",
                                                               $"Can't convert field '{jsonWalk.Name}' " +
                                                               $"with value '{fieldValue}' to " +
                                                               $"type '{jsonWalk.Type.GetReadableName()}'.",
                                                               null,
                                                               null,
                                                               null,
                                                               e);
                        }

                        // Reached only when the conversion succeeded; every failure in this case
                        // leaves through the throw above.
                        break;

                    // Any data format without a case here is refused with itgenacn008 instead of
                    // silently passing the raw value through.
                    default:
                        // The format name is in the message, so it shows which enum value lacks a
                        // conversion.
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenacn008",
                            $"Unspecified conversion for data format '{jsonWalk.DataFormat}'.");
                }
            }

            // result may be null for missing values, a string for joined arrays, or a typed value
            // for scalars.
            return
                result;
        }
        catch (Exception e)
        {
            // Six keys are added to the exception's Data: field name, type full name, .NET data
            // type, path, data format and backing field origin. They are added whatever exception
            // was thrown, including the wrapped itgenacn010.
            e.Data.AddOrKeepUntyped(owner,
                                    executionOptions,
                                    "draritix-active-campaign-extract-field-name",
                                    jsonWalk.Name);
            e.Data.AddOrKeepUntyped(owner,
                                    executionOptions,
                                    "draritix-active-campaign-extract-field-type-name",
                                    jsonWalk.Type.FullName);
            e.Data.AddOrKeepUntyped(owner,
                                    executionOptions,
                                    "draritix-active-campaign-extract-field-dotnet-type",
                                    jsonWalk.DotnetDataType);
            e.Data.AddOrKeepUntyped(owner,
                                    executionOptions,
                                    "draritix-active-campaign-extract-field-path",
                                    jsonWalk.Path);
            e.Data.AddOrKeepUntyped(owner,
                                    executionOptions,
                                    "draritix-active-campaign-extract-field-format",
                                    jsonWalk.DataFormat);
            e.Data.AddOrKeepUntyped(owner,
                                    executionOptions,
                                    "draritix-active-campaign-extract-field-name-origin",
                                    jsonWalk.BackingField.NameWithOrigin);

            // A bare throw rethrows the same exception with its original stack trace, now carrying
            // the added Data entries.
            throw;
        }
    }

    /// <inheritdoc />
    public override string GetRemoteCorrelationIds(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> httpHeaders)
    {
        // When the headers are missing or lack RayHeaderName, the result is null. The
        // null-conditional call yields null, and null == true is false. Otherwise the header value
        // is returned as "ray: " followed by the value.
        return
            httpHeaders?.TryGetValue(RayHeaderName, out var cfRay) == true
                ? $"ray: {cfRay}"
                : null;
    }

    /// <summary>
    /// Static throughput table for Active Campaign provider.
    /// </summary>
    public static StaticThroughputTable StaticThroughputOfActiveCampaignProvider =>
        ThroughputTables.ActiveCampaignThroughputTable;

    /// <inheritdoc />
    public override StaticThroughputTable StaticThroughput =>
        StaticThroughputOfActiveCampaignProvider;

    #region Model Relations

    // Relations against a primary key, stated by their API names: [schema, table, column], [schema, table, column].
    private static readonly (string, string, string, string, string, string)[] ForeignKeyLinks =
        new (string, string, string, string, string, string)[]
        {
                ("V3", "Deals", "group", "V3", "Pipelines", "id"),
                ("V3", "Deals", "stage", "V3", "Stages", "id"),
                ("V3", "Deals", "owner", "V3", "Users", "id"),
                ("V3", "Deals", "account", "V3", "Accounts", "id"),
                ("V3", "Stages", "group", "V3", "Pipelines", "id"),
                ("V3", "Deals", "contact", "V3", "Contacts", "id"),
                ("V3", "ContactWithTags", "contact", "V3", "Contacts", "id"),
                ("V3", "ContactTags", "contact", "V3", "Contacts", "id"),
        };


    private static readonly (string, string, string, string, string, string)[] NoForeignKeyLinks =
        new (string, string, string, string, string, string)[]
        {
        };

    /// <summary>
    /// Same six-part layout as ForeignKeyLinks: source schema, table and column, then target
    /// schema, table and key column. For example, ("V3", "Tasks", "dealTasktype", "V3",
    /// "TaskTypes", "id") states that Tasks.dealTasktype refers to TaskTypes.id. All entries point
    /// at an "id" column of a V3 table.
    /// </summary>
    private static readonly (string, string, string, string, string, string)[] ExtraForeignKeyLinks =
        new (string, string, string, string, string, string)[]
        {
                ("V3", "Deals", "customerAccount", "V3", "Accounts", "id"),
                ("V3", "PipelineWithStages", "group", "V3", "Pipelines", "id"),
                ("V3", "Associations", "account", "V3", "Accounts", "id"),
                ("V3", "ContactWithAccountContacts", "account", "V3", "Accounts", "id"),
                ("V3", "Tasks", "dealTasktype", "V3", "TaskTypes", "id"),
                ("V3", "CustomFieldOptions", "field", "V3", "CustomFields", "id"),
                ("V3", "CustomFieldValues", "field", "V3", "CustomFields", "id"),
                ("V3", "ContactWithCustomFieldValues", "field", "V3", "CustomFields", "id"),
                ("V3", "AccountCustomFieldValues", "accountId", "V3", "Accounts", "id"),
                ("V3", "AccountCustomFieldValues", "customFieldId", "V3", "AccountCustomFields", "id"),
                ("V3", "DealCustomFieldValues", "dealId", "V3", "Deals", "id"),
                ("V3", "DealCustomFieldValues", "customFieldId", "V3", "DealCustomFields", "id"),
                ("V3", "AccountWithCustomFieldValues", "customer_account_id", "V3", "Accounts", "id"),
                ("V3", "AccountWithCustomFieldValues", "custom_field_id", "V3", "AccountCustomFields", "id"),
                ("V3", "ContactWithTags", "tag", "V3", "Tags", "id"),
                ("V3", "ContactTags", "tag", "V3", "Tags", "id"),
                ("V3", "SecondaryContacts", "deal", "V3", "Deals", "id"),
                ("V3", "DealWithActivities", "deal", "V3", "Deals", "id"),
                ("V3", "DealWithActivities", "stage", "V3", "Stages", "id"),
                ("V3", "eComOrders", "connectionid", "V3", "Connections", "id"),
                ("V3", "eComOrders", "customerid", "V3", "eComCustomers", "id"),
                ("V3", "eComOrderProducts", "orderid", "V3", "eComOrders", "id"),
                ("V3", "eComOrderProducts", "connectionid", "V3", "Connections", "id"),
                ("V3", "ContactAutomations", "seriesid", "V3", "Automations", "id"),
                ("V3", "ContactAutomations", "automation", "V3", "Automations", "id"),
        };

    // Relations against a set of columns, stated by their API names: [table, columns], [schema, table, columns], kind, justification.
    private static readonly (string, IReadOnlyList<string>, string, string, IReadOnlyList<string>, ForeignKeyKind, string)[] ForeignKeyLinksWithKind =
        new (string, IReadOnlyList<string>, string, string, IReadOnlyList<string>, ForeignKeyKind, string)[]
        {
                // The name of the column points at Deals; on 2026-12-05 each of the 65 filled values
                // (32 distinct) in the test environment was found there.
                ("DealActivitiesNonEmail", new[] { "deal" }, "V3", "Deals", new[] { "id" }, ForeignKeyKind.Candidate, "The name of the column points at Deals; on 2026-12-05 each of the 65 filled values (32 distinct) in the test environment was found there."),

                ("ContactNotes", new[] { "contact_id" }, "V3", "Contacts", new[] { "id" }, ForeignKeyKind.Key, null),
                ("ContactGeoIps", new[] { "contact_id" }, "V3", "Contacts", new[] { "id" }, ForeignKeyKind.Key, null),
                ("ContactWithAutomations", new[] { "contact_id" }, "V3", "Contacts", new[] { "id" }, ForeignKeyKind.Key, null),
                ("ContactTrackingLogs", new[] { "contact_id" }, "V3", "Contacts", new[] { "id" }, ForeignKeyKind.Key, null),
                ("ContactAutomationEntryCounts", new[] { "contact_id" }, "V3", "Contacts", new[] { "id" }, ForeignKeyKind.Key, null),
                ("ContactBounceLogs", new[] { "contact_id" }, "V3", "Contacts", new[] { "id" }, ForeignKeyKind.Key, null),
        };

    /// <summary>
    /// Business vocabulary of the provider. Each term is built from a name, a one-line definition
    /// and a longer explanation that names the V3 tables or parameters where the term appears.
    /// "ActiveCampaign Account" and "Account" are separate entries: the first is the customer's
    /// subscription, the second a company in the CRM.
    /// </summary>
    private static readonly ProviderGlossary Glossary = new ProviderGlossary(new ProviderGlossaryTerm[] {
        new ProviderGlossaryTerm("ActiveCampaign Account", "One ActiveCampaign subscription of an organisation, with its own name and web address, holding all its contacts, lists and deals.", "Everything in ActiveCampaign lives in an account of the customer, reached through a host name that starts with the account name, and one account never sees the data of another. ActiveCampaign also uses the word account for a company in its CRM, which is a different thing. A connection uses the account name and the API key of one user, and reads what that user may see. Some parts of the API answer only when the plan of the account includes the feature behind them (table V3.Me)."),
        new ProviderGlossaryTerm("Contact", "A person known by e-mail address, who can be on lists, carry tags and field values, enter automations and be linked to deals.", "The contact is the centre of ActiveCampaign. Its e-mail address identifies it, and it holds names, a telephone number, custom field values, tags, scores and the history of what it received, opened and clicked. A contact can be on several lists with a separate subscription status on each. Hard and soft bounces are counted on the contact, as are the dates of its last open and click. A deleted contact carries a deletion flag and date, and a contact can be marked as anonymised (tables V3.Contacts and V3.ContactWithCustomFieldValues)."),
        new ProviderGlossaryTerm("List", "A mailing list that contacts subscribe to; campaigns are sent to lists, and every subscription has its own status.", "A list groups contacts who agreed to receive a kind of e-mail, such as a newsletter. It holds the sender details shown in its messages, the settings for confirming a subscription by e-mail, whether to ask a reason when someone unsubscribes, and whether it is private. The number of active subscribers is kept on the list. A contact is on a list through a subscription, and unsubscribing from one list leaves the other lists untouched (tables V3.Lists and V3.ContactListsByContactId)."),
        new ProviderGlossaryTerm("Subscription Status", "The state of a contact on one list: unconfirmed, active, unsubscribed or bounced, coded 0 to 3.", "An unconfirmed contact (0) has not yet confirmed an opt-in e-mail; an active contact (1) receives the campaigns of the list; an unsubscribed contact (2) asked to stop; a bounced contact (3) has an address that does not accept mail. The subscription records when it started, when it was last changed, how the contact came in and, for an unsubscribe, the reason and the campaign or automation involved. Setting an unsubscribed contact back to active through the API needs a separate permission (tables V3.ContactListsByContactId and V3.Contacts, parameter status)."),
        new ProviderGlossaryTerm("Tag", "A free label on contacts, used to segment them and to start or steer automations.", "Tags are kept per account, and a contact can carry any number of them. Unlike a list subscription, a tag carries no consent: it only describes the contact, for instance an interest, a source or a stage in a process. Automations can add and remove tags, and the adding of a tag can start an automation. The number of contacts per tag is kept (tables V3.Tags, V3.ContactTags and V3.ContactTagsByContactId)."),
        new ProviderGlossaryTerm("Custom Field", "An extra field an account adds to contacts, CRM accounts or deals, with a type, options and a personalisation tag.", "Contacts have only a few standard fields, so most of what an account knows about them sits in custom fields, such as text, dates, numbers, drop-downs or check boxes. A contact field has a personalisation tag, which places its value into the text of an e-mail. Fields of CRM accounts and of deals are defined separately. The fields differ per account, which matters when the data of several accounts is compared (tables V3.CustomFields, V3.CustomFieldValues, V3.AccountCustomFields and V3.DealCustomFields)."),
        new ProviderGlossaryTerm("Campaign", "One e-mail send to the contacts of one or more lists, optionally narrowed by a segment, with its delivery and response figures.", "A campaign joins a message to its recipients and a moment of sending. Most campaigns are a single send; the columns also cover split tests, automatic replies, date-based reminders and sends driven by an RSS feed. After sending, the campaign keeps the number of mails sent, opens, clicks, forwards, replies, bounces and unsubscribes, each in total and unique. A campaign can also be sent from within an automation, and then refers to it (tables V3.Campaigns and V3.CampaignLinksByCampaignId)."),
        new ProviderGlossaryTerm("Message", "The content of an e-mail: subject, preview text, sender, reply address and the HTML and plain text bodies.", "A message is what a campaign or automation sends. It holds the sender name and address, the address replies go to, the subject, the preview text shown in mail clients and the body as HTML and as plain text. Personalisation tags in the text are replaced by the values of each contact when sending (table V3.Messages)."),
        new ProviderGlossaryTerm("Automation", "A flow of steps, such as waiting, sending, tagging or updating, that contacts enter when a trigger fires.", "An automation starts when something happens, for instance a subscription to a list, a tag being added or a purchase in a connected shop. Each contact that enters walks through the steps on its own, such as waits, conditions, e-mails and changes to tags, fields and deals. The status of an automation is 0 for a draft, 1 for active, 2 for inactive and 3 for paused. The automation counts the contacts that ever entered and exited it (tables V3.Automations and V3.ContactAutomations)."),
        new ProviderGlossaryTerm("Contact Automation", "The journey of one contact through one automation, from the moment it entered until it finished or was removed.", "Each time a contact enters an automation, ActiveCampaign records it, with the date added, the date removed when that happened, the last step reached and how many of the steps were completed. A contact can be in several automations at once, and, depending on the settings of the automation, can enter the same one more than once. The number of entries per automation is also kept per contact (tables V3.ContactAutomations, V3.ContactAutomationsByContactId and V3.AutomationEntryCountsByContactId)."),
        new ProviderGlossaryTerm("Segment", "A saved set of conditions that selects contacts, for instance on field values, tags, behaviour or list membership.", "A segment is not a list of contacts but a rule that is evaluated when it is used. It narrows down who receives a campaign or who passes a condition in an automation, for example all active subscribers of a list who opened a mail in the last month. Because the result changes as contacts change, two sends with the same segment can reach different people (tables V3.Segments and V3.Campaigns, column segmentid)."),
        new ProviderGlossaryTerm("Form", "A web form through which visitors subscribe or leave details, creating or updating contacts and optionally deals.", "A form is placed on a website. Submitting it creates or updates a contact, can subscribe it to lists and can send an opt-in confirmation first. The form counts its entries and the contacts and deals it produced (table V3.Forms)."),
        new ProviderGlossaryTerm("Bounce", "A mail that could not be delivered: hard when the address is invalid, soft when the problem is temporary.", "ActiveCampaign counts hard and soft bounces per contact and per campaign. A soft bounce, such as a full mailbox, may resolve itself; a hard bounce will not. The subscription status bounced marks a contact on a list whose address does not accept mail. The bounce logs keep the answers of the receiving mail servers (tables V3.BounceLogsByContactId and V3.ContactWithBounceLogs)."),
        new ProviderGlossaryTerm("Account", "In the CRM of ActiveCampaign, a company that contacts work for and that deals are made with.", "An account here is a customer organisation, not the subscription of the user. It has a name, a website, an owner and custom fields, and keeps the number of its contacts and deals. Contacts are linked to accounts through associations, each with a job title, and a deal can refer to an account (tables V3.Accounts, V3.Associations and V3.AccountContactsByContactId)."),
        new ProviderGlossaryTerm("Deal", "A sales opportunity in a pipeline, with a value, an owner, a main contact and optionally an account, open until won or lost.", "A deal has a title, a value and currency, an owner, a main contact, an account and a stage in one pipeline. Its status is 0 while open, 1 when won and 2 when lost. ActiveCampaign can estimate a win probability, and keeps the next task, the number of activities and the history of changes. Other contacts can be added to a deal with a role (tables V3.Deals, V3.DealActivities and V3.DealsByContactId)."),
        new ProviderGlossaryTerm("Pipeline", "A series of stages that deals of one sales process move through, with its own currency and the users allowed to work in it.", "The API calls a pipeline a deal group. Each pipeline has a title, a currency, its stages, and settings for which users and groups have access and whether new deals are assigned to users automatically. An account can have several pipelines, for instance per product line or team (tables V3.Pipelines and V3.PipelineWithStages)."),
        new ProviderGlossaryTerm("Stage", "One step of a pipeline, with its position and colour, in which a deal sits until it moves on.", "Stages are ordered within their pipeline from the first contact to the closing of the sale. A deal is always in exactly one stage, and moving it there, by hand or by an automation, is the usual way to record progress (table V3.Stages)."),
        new ProviderGlossaryTerm("Deal Role", "The part a secondary contact plays in a deal, chosen from a list of roles kept by the account.", "Besides its main contact, a deal can involve more contacts. Each such secondary contact is linked to the deal with a role from the list of deal roles of the account, so that it is clear who decides, who advises and who uses the product (tables V3.DealRoles and V3.SecondaryContacts)."),
        new ProviderGlossaryTerm("Task", "Something to do for a deal or a contact, such as a call or e-mail, with a type, an assignee, a due date and a done flag.", "A task belongs to a deal, a contact or, when enabled, a CRM account. It has a title, a note, a task type from the list of the account, a due date and an end date, and a user it is assigned to. Its status is 0 while incomplete and 1 once complete. A task can refer to an automation, and to another one to run once the task is done (tables V3.Tasks and V3.TaskTypes)."),
        new ProviderGlossaryTerm("Score", "A points system that rates contacts or deals on their behaviour and details, to see who is most ready to buy.", "A score consists of rules that add or subtract points, based on what a contact does, such as opening mail or visiting pages, and on what is known about it. The current value of each score is kept per contact, so a sales team can see which contacts deserve attention first (tables V3.Scores and V3.ScoreValuesByContactId)."),
        new ProviderGlossaryTerm("User", "A colleague who logs on to the account; each user belongs to a group that sets what the user may do.", "Users send campaigns, own deals, accounts and tasks, and are the assignees of tasks. Every user is a member of one group, and the group grants permissions, such as managing lists, sending messages, editing contacts, managing automations or working with deals. The API key of a user carries the permissions of that user (tables V3.Users, V3.Groups and V3.Me)."),
        new ProviderGlossaryTerm("E-commerce Order", "A purchase in an online shop that is connected to the account, linked to a shop customer and through it to a contact.", "A shop is connected to ActiveCampaign through a connection, such as an integration with a shop platform. The connection sends its customers, with their e-mail address, total revenue and number of orders, and their orders with the products bought. An order is either historical, imported for reference, or real-time; only real-time orders count in the e-commerce dashboard and can start automations, such as one after a purchase or for an abandoned cart (tables V3.Connections, V3.eComCustomers, V3.eComOrders and V3.eComOrderProducts)."),
        new ProviderGlossaryTerm("Site Tracking", "The recording of the web pages that known contacts visit on the websites of the account.", "With site tracking switched on, ActiveCampaign records visits to pages on the domains of the allowed list and links them to known contacts. The visits can be used in segments, scores and automations. Event tracking goes further and records named events that a website or application reports for a contact, such as a sign-up or a trial start (tables V3.SiteTracking, V3.SiteTrackingWhitelistedDomains, V3.TrackingLogsByContactId and V3.Events)."),
        new ProviderGlossaryTerm("Note", "A free text written on a contact, a deal or a CRM account, kept in its history.", "Notes record what does not fit in fields, such as the summary of a call. The kind of record a note belongs to is stored with it: a contact appears there as a subscriber, the word ActiveCampaign uses in its data for a contact (tables V3.Notes and V3.NotesByContactId).") });

    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2017, 12, 27);
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 8, 29);
    private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026, 12, 5);

    #endregion

    #region Known discretion: declared primary keys

    // A column holding a sub-list (an array) rather than one value: a column name ending in "[*]",
    // such as "contacts[*]".
    private static readonly Regex ArrayPathPattern =
        new Regex(@"^[A-Za-z][A-Za-z0-9_]*\[\*\]$", RegexOptions.Compiled);

    private static readonly Object lockObject = new Object();
    #endregion

    #region Real-time variables

    /// <summary>
    /// The accessors in this region take owner, execution options and an execution step but use
    /// none of them. They read and write the provider's properties directly, so a value set here is
    /// what the rest of the instance sees.
    /// </summary>
    private string GetAccountName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep _sqlExecutionStep)
    {
        return
            AccountName;
    }

    /// <summary>
    /// Writes AccountName, which GetAccountStoragePath also reads, so changing it also moves the
    /// storage path.
    /// </summary>
    private void SetAccountName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep _sqlExecutionStep,
        string value)
    {
        AccountName = value;
    }

    /// <summary>
    /// Returns AccountID as it stands; nothing here checks or fills it.
    /// </summary>
    private string GetAccountId(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep _sqlExecutionStep)
    {
        return
            AccountID;
    }

    /// <summary>
    /// Replaces AccountID with the given value, including null, without any check.
    /// </summary>
    private void SetAccountId(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep _sqlExecutionStep,
        string value)
    {
        AccountID = value;
    }

    /// <summary>
    /// Returns the EventKey property unchanged.
    /// </summary>
    private string GetEventKey(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep _sqlExecutionStep)
    {
        return
            EventKey;
    }

    /// <summary>
    /// Stores the event key on the instance, so every later read through GetEventKey sees the new
    /// value.
    /// </summary>
    private void SetEventKey(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep _sqlExecutionStep,
        string value)
    {
        EventKey = value;
    }

    /// <summary>
    /// Returns the current RetryEventUpload flag.
    /// </summary>
    private bool GetRetryEventUpload(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep _sqlExecutionStep)
    {
        return
            RetryEventUpload;
    }

    /// <summary>
    /// Sets the flag directly; there is no validation or side effect beyond the assignment.
    /// </summary>
    private void SetRetryEventUpload(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep _sqlExecutionStep,
        bool value)
    {
        RetryEventUpload = value;
    }

    #endregion

    /// <summary>
    /// Builds the storage path by prefixing the account name with "activecampaign/". For example,
    /// account name "demo" gives "activecampaign/demo". A null AccountName gives just
    /// "activecampaign/", because string concatenation treats null as empty.
    /// </summary>
    private string GetAccountStoragePath()
    {
        return
            "activecampaign/" + AccountName;
    }

    internal sealed partial class ColumnDefinitionSet
    {
        /// <summary>
        /// Each property below returns the stored collection itself, not a copy, so changes made
        /// through the property show up in the set.
        /// </summary>
        public Dictionary<string, string> TableMappings =>
            columnNameMapOne;

        /// <summary>
        /// Exposes columnNameMapTwo under the name ColumnMappings.
        /// </summary>
        public Dictionary<string, string> ColumnMappings =>
            columnNameMapTwo;

        /// <summary>
        /// Exposes columnNameMapThree under the name ValueMappings.
        /// </summary>
        public Dictionary<string, string> ValueMappings =>
            columnNameMapThree;

        /// <summary>
        /// Exposes columnNameSet as ExcludedKeys; adding to or removing from it changes the set's
        /// own collection.
        /// </summary>
        public HashSet<string> ExcludedKeys =>
            columnNameSet;
    }
}
