/*
 * Declares the fixed names and instance state of a Freshdesk data provider that derives from
 * JsonProviderFromHttpBase and implements IFileManagementProvider. String constants name the
 * schemas, the tables and views under them, and the HTTP headers for request tracing and rate
 * limits, so each name is written once and kept in one place. Instance fields hold two
 * sub-providers, four partitions, helpdesk and account objects, a file management tree, and a text
 * buffer with a counter. None of these fields is initialized here, so the reference fields start
 * as null and the counter starts at zero.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net.Http.Headers;
using System.Net.Mime;
using System.Security.Cryptography;
using System.Web;

using Draritix.Data;
using Draritix.Data.ADO;
using Draritix.Data.Expressions;
using Draritix.Data.Identifiers;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.Exceptions;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Freshdesk.Errors;
using Draritix.Data.Providers.OData;
using Draritix.Data.Query;
using Draritix.Data.Query.Explain;
using Draritix.Data.Query.Functional;
using Draritix.Data.Query.Iterator;
using Draritix.Data.Query.Iterator.Datatype;
using Draritix.Data.Query.Iterator.DataRow;
using Draritix.Data.Query.Iterator.Functional;
using Draritix.Data.Query.Iterator.Partition;
using Draritix.Data.Query.Iterator.Partition.Json;
using Draritix.Data.Query.Iterator.Partition.Json.OData;
using Draritix.Data.Query.OData;
using Draritix.Data.Query.Plan;
using Draritix.Data.Serialization;
using Draritix.Cryptography;
using Draritix.GUI;
using Draritix.OData.Json;
using Draritix.UserInterface;
using Draritix.Util;

using Microsoft.Data.SqlClient;
using Microsoft.Extensions.ObjectPool;
using Microsoft.Win32;
using Npgsql;
using Draritix.Basics;
using static Draritix.Util.ExceptionHelper;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

using NSwag;

using Oracle.ManagedDataAccess.Client;
using Renci.SshNet.Sftp;

namespace Draritix.Data.Providers.Freshdesk
{
   /// <summary>
   /// Data provider for Freshdesk.
   /// </summary>    
   public partial class FreshdeskProvider : JsonProviderFromHttpBase, IFileManagementProvider
   {
      #region Schemas
      /// <summary>
      /// Name of the schema/domain with the account information.
      /// </summary>
      private const string AccountSchemaName = "Freshdesk";

      /// <summary>
      /// Name of the schema/domain with the views.
      /// </summary>
      private const string ViewsSchemaName = "Views";

      /// <summary>
      /// Name of the schema/domain with the metadata.
      /// </summary>
      private const string DataDictionarySchemaName = "DataDictionary";

      /// <summary>
      /// Name of the schema/domain with the rate limits.
      /// </summary>
      private const string RateLimitsSchemaName = "RateLimits";
      #endregion Schemas

      #region Meta
      /// <summary>
      /// Description of the standard column 'created_at'.
      /// </summary>
      private const string CreatedAtDescription = "Date/time at which the record was created.";

      /// <summary>
      /// Description of the standard column 'updated_at'.
      /// </summary>
      private const string UpdatedAtDescription = "Date/time at which the record was last updated.";
      #endregion Meta

      #region Objects
      /// <summary>
      /// Name of the view with all statistics.
      /// </summary>
      private const string StatsViewName = "stats";

      /// <summary>
      /// Provider display name; it has the same value as AccountSchemaName, but the two are
      /// separate constants, so changing one leaves the other as it is.
      /// </summary>
      private const string FreshdeskName = "Freshdesk";
      /// <summary>
      /// Table names, all lowercase snake_case. Many come as a plural list table, such as tickets,
      /// beside a singular or child table ending in _by_id, such as ticket_by_id or
      /// ticket_tags_by_id. Private constants are resolved at compile time within this class, so
      /// changing a value here updates every use in one step.
      /// </summary>
      private const string AccountTable = "account";
      private const string AgentByIdTable = "agent_by_id";
      private const string AgentGroupIdsByIdTable = "agent_group_ids_by_id";
      private const string AgentRoleIdsByIdTable = "agent_role_ids_by_id";
      private const string AgentSkillIdsByIdTable = "agent_skill_ids_by_id";
      private const string AgentsTable = "agents";
      private const string BusinessHourByIdTable = "business_hour_by_id";
      private const string BusinessHoursTable = "business_hours";
      private const string CompaniesTable = "companies";
      private const string CompanyDomainsByIdTable = "company_domains_by_id";
      private const string ContactByIdTable = "contact_by_id";
      private const string ContactOtherCompaniesByIdTable = "contact_other_companies_by_id";
      private const string ContactOtherEmailsByIdTable = "contact_other_emails_by_id";
      private const string ContactTagsByIdTable = "contact_tags_by_id";
      private const string ContactsTable = "contacts";
      private const string DiscussionCategoriesTable = "discussion_categories";
      private const string DiscussionCategoryForumsByIdTable = "discussion_category_forums_by_id";
      private const string DiscussionForumTopicsByIdTable = "discussion_forum_topics_by_id";
      private const string DiscussionForumsByIdTable = "discussion_forums_by_id";
      private const string DiscussionTopicCommentsByIdTable = "discussion_topic_comments_by_id";
      private const string EmailConfigsTable = "email_configs";
      private const string EmailMailboxesTable = "email_mailboxes";
      private const string GroupAgentIdsByIdTable = "group_agent_ids_by_id";
      private const string GroupsTable = "groups";
      private const string ProductsTable = "products";
      private const string RecentTicketsTable = "recent_tickets";
      private const string TicketCustomFieldsTable = "ticket_custom_fields";
      private const string TicketFormsTable = "ticket_forms";
      private const string CompanyCustomFieldsTable = "company_custom_fields";
      private const string ContactCustomFieldsTable = "contact_custom_fields";
      private const string RolesTable = "roles";
      private const string SkillsTable = "skills";
      private const string SlaPoliciesTable = "sla_policies";
      private const string ScenarioAutomationsTable = "scenario_automations";
      private const string CannedResponseFoldersTable = "canned_response_folders";
      private const string CannedResponsesByFolderIdTable = "canned_responses_by_folder_id";
      private const string CustomObjectsTable = "custom_objects";
      private const string CustomObjectFieldsTable = "custom_object_fields";
      private const string SolutionArticleAttachmentsByIdTable = "solution_article_attachments_by_id";
      private const string SolutionArticleByIdTable = "solution_article_by_id";
      private const string SolutionArticleTagsByIdTable = "solution_article_tags_by_id";
      private const string SolutionCategoriesTable = "solution_categories";
      private const string SolutionCategoryFoldersByIdTable = "solution_category_folders_by_id";
      private const string SolutionFolderArticlesByIdTable = "solution_folder_articles_by_id";
      private const string SolutionFolderByIdTable = "solution_folder_by_id";
      private const string SurveyQuestionsTable = "survey_questions";
      private const string SurveyQuestionAcceptedRatingsTable = "survey_question_accepted_ratings";
      private const string SurveySatisfactionRatingsTable = "survey_satisfaction_ratings";
      private const string SurveysTable = "surveys";
      /// <summary>
      /// The names from here to TicketToEmailsByIdTable are grouped by ticket but are not strictly
      /// alphabetical: associated_tickets_by_ticket_id and prime_ticket_association_by_id sit among
      /// the ticket_ names, so do not rely on order when searching or adding entries.
      /// </summary>
      private const string TicketAttachmentsByIdTable = "ticket_attachments_by_id";
      private const string TicketByIdTable = "ticket_by_id";
      private const string AssociatedTicketsByTicketIdTable = "associated_tickets_by_ticket_id";
      private const string PrimeTicketAssociationByIdTable = "prime_ticket_association_by_id";
      private const string TicketSummaryByIdTable = "ticket_summary_by_id";
      private const string TicketCcEmailsByIdTable = "ticket_cc_emails_by_id";
      private const string TicketConversationsAttachmentsByIdTable = "ticket_conversations_attachments_by_id";
      private const string TicketConversationsBccEmailsByIdTable = "ticket_conversations_bcc_emails_by_id";
      private const string TicketConversationsByIdTable = "ticket_conversations_by_id";
      private const string TicketConversationsCcEmailsByIdTable = "ticket_conversations_cc_emails_by_id";
      private const string TicketConversationsToEmailsByIdTable = "ticket_conversations_to_emails_by_id";
      private const string TicketFwdEmailsByIdTable = "ticket_fwd_emails_by_id";
      private const string TicketReplyCcEmailsByIdTable = "ticket_reply_cc_emails_by_id";
      private const string TicketTagsByIdTable = "ticket_tags_by_id";
      private const string TicketToEmailsByIdTable = "ticket_to_emails_by_id";
      private const string TicketsTable = "tickets";
      private const string SearchTicketsTable = "search_tickets";
      private const string TicketTagsTable = "ticket_tags";
      private const string TimeEntriesTable = "time_entries";
      /// <summary>
      /// The two names ending in _incremental, tickets_incremental and statistics_incremental, are
      /// separate tables from the plain tickets table and come last in the list.
      /// </summary>
      private const string TicketsIncrementalTable = "tickets_incremental";
      private const string StatisticsIncrementalTable = "statistics_incremental";
      #endregion Objects

      #region Sub-providers
      /// <summary>
      /// Sub-provider fields are neither readonly nor assigned here, so they stay null until some
      /// member sets them, and they can be replaced later; code that reads them must run after that
      /// assignment.
      /// </summary>
      private PredefinedQueryDefinitions predefinedQueryDefinitions;
      private PredefinedDomains predefinedDomains;

      /// <summary>
      /// 60 seconds × 1000 milliseconds = 60000. It is typed long, so arithmetic that combines it
      /// with other long values stays in 64 bits.
      /// </summary>
      private const long SixtySecondsInMilliseconds = 60000;
      #endregion Sub-providers

      #region Partitions
      /// <summary>
      /// Four partitions named by ordinal, from primary to quaternary. Each is a mutable field that
      /// starts as null.
      /// </summary>
      private Partition primaryPartition;
      private Partition secondaryPartition;
      private Partition tertiaryPartition;
      private Partition quaternaryPartition;
      /// <summary>
      /// Helpdesk and account objects, also mutable and null until assigned, so a read before
      /// assignment yields null.
      /// </summary>
      private Helpdesk helpdesk;
      private Account account;
      #endregion Partitions

      /// <summary>
      /// storedText starts as null and counter as 0 until code in the class sets them. Both are
      /// plain instance fields with no synchronization, so each provider instance has its own copy.
      /// </summary>
      private string storedText;
      private int counter;

      /// <summary>
      /// The two rate limit header names differ in capitalization (Ratelimit versus RateLimit).
      /// HTTP header names are case-insensitive, and lookups through System.Net.Http.Headers ignore
      /// case, so the mixed casing does not affect matching.
      /// </summary>
      private const string RateLimitTotalHeader = "X-Ratelimit-Total";
      private const string RateLimitUsedCurrentRequestHeader = "X-RateLimit-Used-CurrentRequest";
      /// <summary>
      /// Integer constant 5; as an int, comparisons with other int counts use integer arithmetic
      /// with no rounding.
      /// </summary>
      private const int ThresholdCount = 5;

      #region Headers
      /// <summary>
      /// HTTP header with the request identifier.
      /// </summary>
      private const string RequestIdHeader = "X-Request-ID";

      /// <summary>
      /// Provider assigned request tracking identifier.
      /// </summary>
      private const string TraceIdHeader = "X-Trace-Id";
      #endregion Headers

      #region File Management
      /// <summary>
      /// In memory file structure.
      /// </summary>
      private FileManagementTree fileManagementTree;
      #endregion File Management

      #region Rate limiting
      /// <summary>
      /// Declared as double, so an expression that divides a count by RateLimitPeriod is done in
      /// floating point: 300 / 600 gives 0.5, where int division would give 0.
      /// </summary>
      private const double RateLimitPeriod = 600;
      #endregion Rate limiting

   }
}
