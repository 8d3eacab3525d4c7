/*
 * Static helpers and lookup data for the provider's nested file tree, plus a fixed throughput
 * table. Row arrays are turned into file tree items, and text identifiers are parsed into numbers
 * or rejected with a translated validation error. Column lists and two maps keyed by attachment
 * kind hold the names used for tickets, folders, articles and attachments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Freshdesk;

public partial class FreshdeskProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
  private sealed partial class FreshdeskFileTree : FileTreeSource
  {
    /// <summary>
    /// Reads a row by position: index 0 is the id, 1 the display name, 2 the creation time and 3
    /// the modification time. This matches the order of FolderColumns and ArticleColumns, so
    /// reordering those arrays would shift what lands in each property.
    /// </summary>
    private static FileTreeItem CreateFileItem(Object[] values, String parentPath)
    {
      // The name falls back to the id when the name converts to null, and to an empty string when
      // both do, so the item never gets a null name.
      return new FileTreeItem(ToText(values[1]) ?? ToText(values[0]) ?? String.Empty, true, parentPath)
      {
        Id = ToText(values[0]),
        CreatedUtc = ToUtc(values[2]),
        ModifiedUtc = ToUtc(values[3])
      };
    }

    /// <summary>
    /// Turns a text id into a Decimal and throws a ValidationException when the text is not an
    /// integer.
    /// </summary>
    private static Decimal ParseIdentifier(GlobalState owner, ExecutionOptions executionOptions, String id)
    {
      // NumberStyles.Integer permits surrounding whitespace and a leading sign but no decimal
      // point or group separators, so "42" parses while "4.2" and "1,000" fail. The invariant
      // culture makes the result the same under any thread culture. Decimal holds ids longer than
      // Int64 can, for example twenty digits.
      if (!Decimal.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result))
      {
        // The message comes from a translation key with an English default, and the rejected id is
        // inserted at {0}.
        throw new ValidationException(owner, executionOptions, "itgenfpr304", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_fpr304_msg_par1", "The Freshdesk identifier '{0}' is not a number."), id));
      }

      return result;
    }

    /// <summary>
    /// A fixed span of 90 days.
    /// </summary>
    private static readonly TimeSpan TicketLookback = TimeSpan.FromDays(90);

    /// <summary>
    /// Field names for ticket rows, including the deleted and spam flags.
    /// </summary>
    private static readonly String[] TicketColumns = new String[] { "id", "subject", "created_at", "updated_at", "deleted", "spam" };

    /// <summary>
    /// Attachment fields added to every attachment kind, beside the kind-specific ones in
    /// ExtraColumnsByKind.
    /// </summary>
    private static readonly String[] CommonColumns = new String[] { "attachments_id", "attachments_name", "attachments_size", "attachments_attachment_url", "attachments_created_at", "attachments_updated_at", "attachments_content_type" };

    /// <summary>
    /// Kind-specific extra fields. The keys are the same three kinds as in EndpointByKind, so a new
    /// kind needs an entry in both maps. Lookups use the default case-sensitive comparer.
    /// </summary>
    private static readonly Dictionary<String, String[]> ExtraColumnsByKind = new Dictionary<String, String[]>()
    {
      { "TicketAttachment", new String[] { "subject", "status", "priority", "due_by", "group_id", "responder_id" } },
      { "ConversationAttachment", new String[] { "private", "user_id", "from_email" } },
      { "ArticleAttachment", new String[] { "seo_data_meta_keywords", "status", "agent_id" } }
    };

    private static readonly String[] FolderColumns = new String[] { "id", "name", "created_at", "updated_at" };

    private static readonly String[] ArticleColumns = new String[] { "id", "title", "created_at", "updated_at" };

    /// <summary>
    /// Maps each attachment kind to the name of the endpoint that lists its attachments by id.
    /// </summary>
    private static readonly Dictionary<String, String> EndpointByKind = new Dictionary<String, String>()
    {
      { "TicketAttachment", "ticket_attachments_by_id" },
      { "ConversationAttachment", "ticket_conversations_attachments_by_id" },
      { "ArticleAttachment", "solution_article_attachments_by_id" }
    };
  }

  private static class ThroughputTables
  {
    /// <summary>
    /// Fixed throughput figures plus a text table with one row per newline. Each row is a name
    /// followed by four tab-separated fields, which are left empty where there is no value, so
    /// every row must keep all four tabs for its columns to line up.
    /// </summary>
    internal static readonly StaticThroughputTable ThroughputTable = new StaticThroughputTable(
        new StaticThroughputFigures(
           209.00
         , 11800
         , 287
         , null
         )
        , "Account\t148.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskcompanies\t125.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskcompany_domains_by_id\t123.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskcontact_by_id\t145.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskcontact_other_companies_by_id\t129.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskcontact_other_emails_by_id\t125.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskcontact_tags_by_id\t138.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskcontacts\t128.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskrecent_tickets\t127.0\t\t\t\n"
        + "FieldsFreshdeskFreshdesksearch_tickets\t115.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskticket_attachments_by_id\t103.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskticket_by_id\t115.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskticket_cc_emails_by_id\t110.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskticket_fwd_emails_by_id\t103.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskticket_reply_cc_emails_by_id\t107.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskticket_tags_by_id\t108.0\t\t\t\n"
        + "FieldsFreshdeskFreshdeskticket_to_emails_by_id\t105.0\t\t\t\n"
        + "FieldsFreshdeskFreshdesktickets\t121.0\t\t\t\n"
        + "FieldsFreshdeskFreshdesktickets_incremental\t114.0\t\t\t\n"
        + "Freshdesk.Freshdesk.agent_group_ids_by_id\t183.0\t968\t327\t\n"
        + "Freshdesk.Freshdesk.agent_role_ids_by_id\t179.0\t800\t335\t\n"
        + "Freshdesk.Freshdesk.agents\t193.0\t5270\t\t\n"
        + "Freshdesk.Freshdesk.companies\t\t5200\t\t\n"
        + "Freshdesk.Freshdesk.company_custom_fields\t171.0\t2470\t\t\n"
        + "Freshdesk.Freshdesk.contact_custom_fields\t\t4080\t\t\n"
        + "Freshdesk.Freshdesk.contacts\t\t2490\t\t\n"
        + "Freshdesk.Freshdesk.groups\t161.0\t2640\t\t\n"
        + "Freshdesk.Freshdesk.products\t178.0\t2110\t\t\n"
        + "Freshdesk.Freshdesk.recent_tickets\t149.0\t10700\t\t\n"
        + "Freshdesk.Freshdesk.roles\t165.0\t1270\t\t\n"
        + "Freshdesk.Freshdesk.solution_categories\t\t6330\t\t\n"
        + "Freshdesk.Freshdesk.solution_category_folders_by_id\t200.0\t2560\t300\t\n"
        + "Freshdesk.Freshdesk.solution_folder_articles_by_id\t212.0\t930\t283\t\n"
        + "Freshdesk.Freshdesk.survey_question_accepted_ratings\t187.0\t574\t\t\n"
        + "Freshdesk.Freshdesk.survey_questions\t189.0\t826\t\t\n"
        + "Freshdesk.Freshdesk.survey_satisfaction_ratings\t\t9840\t\t\n"
        + "Freshdesk.Freshdesk.surveys\t180.0\t597\t\t\n"
        + "Freshdesk.Freshdesk.ticket_conversations_by_id\t197.0\t635\t\t\n"
        + "Freshdesk.Freshdesk.ticket_custom_fields\t\t5430\t\t\n"
        + "Freshdesk.Freshdesk.ticket_tags\t\t11300\t\t\n"
        + "Freshdesk.Freshdesk.tickets\t\t9580\t\t\n"
        + "Freshdesk.Freshdesk.time_entries\t\t31400\t\t\n"
        + "Settings\t176.0\t\t\t\n"
        + "SyncTickets\t166.0\t12300\t\t\n"
        );
  }
}
