/*
 * Defines the Freshdesk provider's resource and section names and its per-instance state. It also
 * builds two catalogs, each on first use and then cached for later calls. GetViews extends the
 * base class views with SQL views that join a parent listing to a table function called with each
 * parent row's id; some of these views read from views added earlier in the same method.
 * GetPredefinedCodeValueTables fills a container of code-to-description domains, such as ticket
 * status and priority codes. Each builder uses double-checked locking on its own lock (ViewsLock
 * and DomainsLock), so concurrent first callers build the result once and all later callers get
 * the same object. GetSystemColumnsLive yields nothing.
 */
namespace Draritix.Data.Providers.Freshdesk;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Freshdesk.Errors;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

public partial class FreshdeskProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
    /// <summary>
    /// ProviderName and ProductName hold the same text; the section names below group the views and
    /// other definitions by category.
    /// </summary>
    private const string ProviderName = "Freshdesk";
    private const string ViewsSection = "Views";
    private const string DataDictionarySection = "DataDictionary";
    private const string RateLimitsSection = "RateLimits";
    private const string CreatedAtDescription = "Date/time at which the record was created.";
    private const string UpdatedAtDescription = "Date/time at which the record was last updated.";
    private const string StatsResource = "stats";
    private const string ProductName = "Freshdesk";
    private const string AccountResource = "account";
    /// <summary>
    /// Resource names ending in _by_id are the table functions the view SQL in GetViews calls with
    /// a parent row's id, for example agent_group_ids_by_id(m.id); the others are plain listings
    /// such as agents or tickets.
    /// </summary>
    private const string AgentByIdResource = "agent_by_id";
    private const string AgentGroupIdsByIdResource = "agent_group_ids_by_id";
    private const string AgentRoleIdsByIdResource = "agent_role_ids_by_id";
    private const string AgentSkillIdsByIdResource = "agent_skill_ids_by_id";
    private const string AgentsResource = "agents";
    private const string BusinessHourByIdResource = "business_hour_by_id";
    private const string BusinessHoursResource = "business_hours";
    private const string CompaniesResource = "companies";
    private const string CompanyDomainsByIdResource = "company_domains_by_id";
    private const string ContactByIdResource = "contact_by_id";
    private const string ContactOtherCompaniesByIdResource = "contact_other_companies_by_id";
    private const string ContactOtherEmailsByIdResource = "contact_other_emails_by_id";
    private const string ContactTagsByIdResource = "contact_tags_by_id";
    private const string ContactsResource = "contacts";
    private const string DiscussionCategoriesResource = "discussion_categories";
    private const string DiscussionCategoryForumsByIdResource = "discussion_category_forums_by_id";
    private const string DiscussionForumTopicsByIdResource = "discussion_forum_topics_by_id";
    private const string DiscussionForumsByIdResource = "discussion_forums_by_id";
    private const string DiscussionTopicCommentsByIdResource = "discussion_topic_comments_by_id";
    private const string EmailConfigsResource = "email_configs";
    private const string EmailMailboxesResource = "email_mailboxes";
    private const string GroupAgentIdsByIdResource = "group_agent_ids_by_id";
    private const string GroupsResource = "groups";
    private const string ProductsResource = "products";
    private const string RecentTicketsResource = "recent_tickets";
    private const string TicketCustomFieldsResource = "ticket_custom_fields";
    private const string TicketFormsResource = "ticket_forms";
    private const string CompanyCustomFieldsResource = "company_custom_fields";
    private const string ContactCustomFieldsResource = "contact_custom_fields";
    private const string RolesResource = "roles";
    private const string SkillsResource = "skills";
    private const string SlaPoliciesResource = "sla_policies";
    private const string ScenarioAutomationsResource = "scenario_automations";
    private const string CannedResponseFoldersResource = "canned_response_folders";
    private const string CannedResponsesByFolderIdResource = "canned_responses_by_folder_id";
    private const string CustomObjectsResource = "custom_objects";
    private const string CustomObjectFieldsResource = "custom_object_fields";
    private const string SolutionArticleAttachmentsByIdResource = "solution_article_attachments_by_id";
    private const string SolutionArticleByIdResource = "solution_article_by_id";
    private const string SolutionArticleTagsByIdResource = "solution_article_tags_by_id";
    private const string SolutionCategoriesResource = "solution_categories";
    private const string SolutionCategoryFoldersByIdResource = "solution_category_folders_by_id";
    private const string SolutionFolderArticlesByIdResource = "solution_folder_articles_by_id";
    private const string SolutionFolderByIdResource = "solution_folder_by_id";
    private const string SurveyQuestionsResource = "survey_questions";
    private const string SurveyQuestionAcceptedRatingsResource = "survey_question_accepted_ratings";
    private const string SurveySatisfactionRatingsResource = "survey_satisfaction_ratings";
    private const string SurveysResource = "surveys";
    private const string TicketAttachmentsByIdResource = "ticket_attachments_by_id";
    private const string TicketByIdResource = "ticket_by_id";
    private const string AssociatedTicketsByTicketIdResource = "associated_tickets_by_ticket_id";
    private const string PrimeTicketAssociationByIdResource = "prime_ticket_association_by_id";
    private const string TicketSummaryByIdResource = "ticket_summary_by_id";
    private const string TicketCcEmailsByIdResource = "ticket_cc_emails_by_id";
    private const string TicketConversationsAttachmentsByIdResource = "ticket_conversations_attachments_by_id";
    private const string TicketConversationsBccEmailsByIdResource = "ticket_conversations_bcc_emails_by_id";
    private const string TicketConversationsByIdResource = "ticket_conversations_by_id";
    private const string TicketConversationsCcEmailsByIdResource = "ticket_conversations_cc_emails_by_id";
    private const string TicketConversationsToEmailsByIdResource = "ticket_conversations_to_emails_by_id";
    private const string TicketFwdEmailsByIdResource = "ticket_fwd_emails_by_id";
    private const string TicketReplyCcEmailsByIdResource = "ticket_reply_cc_emails_by_id";
    private const string TicketTagsByIdResource = "ticket_tags_by_id";
    private const string TicketToEmailsByIdResource = "ticket_to_emails_by_id";
    private const string TicketsResource = "tickets";
    private const string SearchTicketsResource = "search_tickets";
    private const string TicketTagsResource = "ticket_tags";
    private const string TimeEntriesResource = "time_entries";
    private const string IncrementalTicketsResource = "tickets_incremental";
    private const string IncrementalStatisticsResource = "statistics_incremental";

    /// <summary>
    /// Stays null until the first GetViews call finishes building the collection; a non-null value
    /// is the signal that views are ready.
    /// </summary>
    private PredefinedQueryDefinitions? predefinedQueries;
    /// <summary>
    /// Assigned at the start of domain construction, before any values are added, so a non-null
    /// value alone does not mean it is complete; predefinedDomainsReady is the completeness signal.
    /// </summary>
    private PredefinedDomains? predefinedDomains;
    /// <summary>
    /// Volatile so a thread that reads true on the unlocked fast path also sees the fully filled
    /// predefinedDomains written before the flag was set.
    /// </summary>
    private volatile bool predefinedDomainsReady;

    private Partition? primaryPartition;
    private Partition? secondaryPartition;
    private Partition? tertiaryPartition;
    private Partition? quaternaryPartition;
    private Helpdesk? helpdesk;
    private Account? accountErrors;

    private string? domainName;

    /// <summary>
    /// Works out to 1 × 60 × 1000 = 60,000 milliseconds, a one-minute window.
    /// </summary>
    private const long RateLimitWindowMilliseconds = 1 * 60 * 1000;
    private int requestCount;

    private const string RateLimitTotalHeader = "X-Ratelimit-Total";
    private const string RateLimitUsedHeader = "X-RateLimit-Used-CurrentRequest";
    /// <summary>
    /// Fixed at five attempts.
    /// </summary>
    private const int MaxRetryCount = 5;
    private const string RequestIdHeader = "X-Request-ID";
    private const string TraceIdHeader = "X-Trace-Id";

    private Draritix.Data.Providers.FileManagement.FileManagementTree? fileManagementTree;

    /// <summary>
    /// Works out to 10 × 60 = 600 seconds, ten minutes.
    /// </summary>
    private const double MaxWaitSeconds = 10 * 60;

    /// <summary>
    /// Serves as the owner catalog of every view added in GetViews and as the catalog of the domain
    /// container.
    /// </summary>
    protected override string MainCatalog { get; } = "Freshdesk";
    public override bool SupportsOAuthAuthentication => false;

    /// Freshdesk has no predefined information_schema structure.
    public override IEnumerable<ISparseArray> GetSystemColumnsLive(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // Because the method is an iterator, callers get an empty sequence, and the parameters are
        // never read.
        yield break;
    }

    /// <summary>
    /// View to the tables of the provider.
    /// </summary>
    /// <param name="owner">The state in which this event occurs.</param>
    /// <param name="executionOptions">The optional options given on execution.</param>
    /// <param name="sqlExecutionStep">The step executing.</param>
    public override PredefinedQueryDefinitions GetViews(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // Unlocked fast path: once the collection has been published, callers return it without
        // taking ViewsLock.
        if (this.predefinedQueries == null)
        {
            lock (this.ViewsLock)
            {
                // Rechecked under the lock because a thread that waited here may find that another
                // thread already built the views; without this check the views would be added a
                // second time.
                if (this.predefinedQueries == null)
                {
                    var ownerCatalog = this.MainCatalog;

                    // Starts from the base class views, so the Freshdesk views are added to the
                    // generic ones rather than replacing them.
                    var views
                        = base.GetViews(owner, executionOptions, sqlExecutionStep);

                    // Each Add call gets the catalog, the Views section, the view name, a false
                    // flag, the SQL text and the name again. The join passes each agent's id to
                    // agent_group_ids_by_id, so the view returns the group ids of every agent in
                    // one result.
                    views.Add(
                        owner, executionOptions, sqlExecutionStep, ownerCatalog, ViewsSection, "AgentGroups", false,
                        "select d.* " +
                        "from agents m " +
                        "join agent_group_ids_by_id(m.id) d", "AgentGroups");

                    views.Add(
                        owner, executionOptions, sqlExecutionStep, ownerCatalog, ViewsSection, "AgentRoles", false,
                        "select d.* " +
                        "from agents m " +
                        "join agent_role_ids_by_id(m.id) d", "AgentRoles");

                    views.Add(
                        owner, executionOptions, sqlExecutionStep, ownerCatalog, ViewsSection, "AgentSkills", false,
                        "select d.* " +
                        "from agents m " +
                        "join agent_skill_ids_by_id(m.id) d", "AgentSkills");

                    // Same parent-to-child pattern as the agent views, with companies as the
                    // parent and each company's domains as the children.
                    views.Add(
                        owner, executionOptions, sqlExecutionStep, ownerCatalog, ViewsSection, "CompanyDomains", false,
                        "select cdn.* " +
                        "from companies cpy " +
                        "join company_domains_by_id(cpy.id) cdn", "CompanyDomains");

                    views.Add(
                        owner, executionOptions, sqlExecutionStep, ownerCatalog, ViewsSection, "ContactTags", false,
                        "select d.* " +
                        "from contacts m " +
                        "join contact_tags_by_id(m.id) d", "ContactTags");

                    // Canned responses are reached through their folders: every folder id from
                    // canned_response_folders feeds canned_responses_by_folder_id.
                    views.Add(
                        owner, executionOptions, sqlExecutionStep, ownerCatalog, ViewsSection, "CannedResponses", false,
                        "select crd.* " +
                        "from canned_response_folders crr " +
                        "join canned_responses_by_folder_id(crr.id) crd", "CannedResponses");

                    views.Add(
                        owner, executionOptions, sqlExecutionStep, ownerCatalog, ViewsSection, "DiscussionForums", false,
                        "select d.* " +
                        "from discussion_categories m " +
                        "join discussion_category_forums_by_id(m.id) d", "DiscussionForums");

                    // Selects from the DiscussionForums view defined just above, not from a base
                    // listing, so topics come from a chain of categories, then forums, then
                    // topics.
                    views.Add(
                        owner, executionOptions, sqlExecutionStep, ownerCatalog, ViewsSection, "DiscussionForumTopics", false,
                        "select d.* " +
                        "from DiscussionForums m " +
                        "join discussion_forum_topics_by_id(m.id) d", "DiscussionForumTopics");

                    // Ticket name, email and subject are renamed with a ticket_ prefix so they sit
                    // beside all conversation columns under distinct names.
                    views.Add(
                        owner, executionOptions, sqlExecutionStep, ownerCatalog, ViewsSection, "TicketConversations", false,
                        "select tkt.name ticket_name, tkt.email ticket_email, tkt.subject ticket_subject, tcn.* " +
                        "from tickets tkt " +
                        "join ticket_conversations_by_id(tkt.id) tcn", "TicketConversations");

                    views.Add(
                        owner, executionOptions, sqlExecutionStep, ownerCatalog, ViewsSection, "TicketAttachments", false,
                        "select tkt.name ticket_name, tkt.email ticket_email, tkt.subject ticket_subject, tat.* " +
                        "from tickets tkt " +
                        "join ticket_attachments_by_id(tkt.id) tat", "TicketAttachments");

                    // Prefixes keep both sides' columns apart. For example, the folder's id comes
                    // out as scr_id and the category's id as scy_id, and later views depend on
                    // these names.
                    views.Add(
                        owner, executionOptions, sqlExecutionStep, ownerCatalog, ViewsSection, "SolutionCategoryFolders", false,
                        "select scr.* prefix with 'scr_', scy.* prefix with 'scy_' " +
                        "from solution_categories scy " +
                        "join solution_category_folders_by_id(scy.id) scr", "SolutionCategoryFolders");

                    // Reads the SolutionCategoryFolders view and joins on its prefixed scr_id.
                    // Article columns get the sfe_ prefix, so the article id becomes sfe_id, while
                    // scr.* carries the scr_ and scy_ columns through unchanged.
                    views.Add(
                        owner, executionOptions, sqlExecutionStep, ownerCatalog, ViewsSection, "SolutionFolderArticles", false,
                        "select sfe.* prefix with 'sfe_', scr.* " +
                        "from SolutionCategoryFolders scr " +
                        "join solution_folder_articles_by_id(scr.scr_id) sfe", "SolutionFolderArticles");

                    // Built on SolutionFolderArticles through sfe_id, so each attachment row
                    // carries sft_ columns plus the article, folder and category columns.
                    views.Add(
                        owner, executionOptions, sqlExecutionStep, ownerCatalog, ViewsSection, "SolutionFolderArticleAttachments", false,
                        "select sft.* prefix with 'sft_', sfe.* " +
                        "from SolutionFolderArticles sfe " +
                        "join solution_article_attachments_by_id(sfe.sfe_id) sft", "SolutionFolderArticleAttachments");

                    // Same shape as the attachments view, with sfg_ tag columns added to each
                    // article row.
                    views.Add(
                        owner, executionOptions, sqlExecutionStep, ownerCatalog, ViewsSection, "SolutionFolderArticleTags", false,
                        "select sfg.* prefix with 'sfg_', sfe.* " +
                        "from SolutionFolderArticles sfe " +
                        "join solution_article_tags_by_id(sfe.sfe_id) sfg", "SolutionFolderArticleTags");

                    // Published only after every view has been added, so the unlocked null check
                    // at the top never hands out a half-built collection.
                    this.predefinedQueries = views;
                }
            }
        }

        // Cannot be null here, because either the fast path saw it set or the locked block just
        // assigned it.
        return this.predefinedQueries!;
    }

    /// <summary>
    /// Predefined domains of codevalue and description tables.
    /// </summary>
    /// <param name="owner">The state in which this event occurs.</param>
    /// <param name="executionOptions">The optional options given on execution.</param>
    public override PredefinedDomains GetPredefinedCodeValueTables(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Checks the volatile flag rather than the field, because the field becomes non-null
        // before its domains are filled.
        if (!this.predefinedDomainsReady)
        {
            lock (this.DomainsLock)
            {
                // Second check under DomainsLock so threads that queued behind the first builder
                // do not create and refill a new container.
                if (!this.predefinedDomainsReady)
                {
                    // Replaces any earlier reference with a fresh container, which is empty until
                    // the Add calls below fill it.
                    this.predefinedDomains = new PredefinedDomains(
                        owner, executionOptions,
                        this.MainCatalog);

                    // Codes are stored as strings mapped to display text. For example, a ticket
                    // source of 3 has the entry "3" with the description Phone.
                    var ticketSourceCodes
                        = new PredefinedDomainValues
                        {
                            { "1", "Email" },
                            { "2", "Portal" },
                            { "3", "Phone" },
                            { "4", "Forum" },
                            { "5", "Twitter" },
                            { "6", "Facebook" },
                            { "7", "Chat" },
                            { "8", "Mobihelp" },
                            { "9", "Feedback Widget" },
                            { "10", "Outbound Email" }
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "TicketSourceCodes", ticketSourceCodes);

                    // Codes here are not contiguous: 1, 3, 4 and 10 have no entry, so only the
                    // listed values get a description.
                    var conversationSourceCodes
                        = new PredefinedDomainValues
                        {
                            { "0", "Reply" },
                            { "2", "Note" },
                            { "5", "Tweets" },
                            { "6", "Survey feedback" },
                            { "7", "Facebook post" },
                            { "8", "Forwarded email" },
                            { "9", "Phone" },
                            { "11", "E-commerce" }
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "ConversationSources", conversationSourceCodes);

                    // Shares codes 8, 9 and 11, with the same descriptions, with
                    // ConversationSources and adds code 10, which that domain lacks.
                    var conversationSourceTypes
                        = new PredefinedDomainValues
                        {
                            { "8", "Forwarded email" },
                            { "9", "Phone" },
                            { "10", "Mobilehelp" },
                            { "11", "E-commerce" }
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "ConversationSourceTypes", conversationSourceTypes);

                    // Status codes start at 2; no entry exists for 0 or 1.
                    var ticketStatusCodes
                        = new PredefinedDomainValues
                        {
                            { "2", "Open" },
                            { "3", "Pending" },
                            { "4", "Resolved" },
                            { "5", "Closed" }
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "TicketStatusCodes", ticketStatusCodes);

                    // Covers three access levels, from 1 for global to 3 for restricted.
                    var ticketPermissionCodes
                        = new PredefinedDomainValues
                        {
                            { "1", "Global access" },
                            { "2", "Group access" },
                            { "3", "Restricted access" }
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "TicketPermissions", ticketPermissionCodes);

                    var ticketPriorityCodes
                        = new PredefinedDomainValues
                        {
                            { "1", "Low" },
                            { "2", "Medium" },
                            { "3", "High" },
                            { "4", "Urgent" }
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "TicketPriorityCodes", ticketPriorityCodes);

                    // ForumVisibilities below and the first three SolutionFolderVisibilities
                    // entries use the same codes and descriptions.
                    var forumTypes
                        = new PredefinedDomainValues
                        {
                            { "1", "How to" },
                            { "2", "Ideas" },
                            { "3", "Problems" },
                            { "4", "Announcements" }
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "ForumTypes", forumTypes);

                    var forumVisibilities
                        = new PredefinedDomainValues
                        {
                            { "1", "Anyone" },
                            { "2", "Logged-in users" },
                            { "3", "Agents" }
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "ForumVisibilities", forumVisibilities);

                    var surveyRatingTypes
                        = new PredefinedDomainValues
                        {
                            { "1", "Awesome" },
                            { "2", "Just Okay" },
                            { "3", "Not Good" }
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "SurveyRatingTypes", surveyRatingTypes);

                    // Extends the forum visibility codes 1 to 3 with codes 4 to 7 for companies,
                    // bots and segments.
                    var solutionFolderVisibilities
                        = new PredefinedDomainValues
                        {
                            { "1", "Anyone" },
                            { "2", "Logged-in users" },
                            { "3", "Agents" },
                            { "4", "Company-specific users" },
                            { "5", "Bots" },
                            { "6", "Selected contact segments" },
                            { "7", "Selected company segments" },
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "SolutionFolderVisibilities", solutionFolderVisibilities);

                    var solutionArticleTypes
                        = new PredefinedDomainValues
                        {
                            { "1", "Permanent" },
                            { "2", "Workaround" },
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "SolutionArticleTypes", solutionArticleTypes);

                    var solutionArticleStatuses
                        = new PredefinedDomainValues
                        {
                            { "1", "Draft" },
                            { "2", "Published" },
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "SolutionArticleStatuses", solutionArticleStatuses);

                    // The domain is registered as TopicStamps, not under the variable's name, so
                    // lookups must use TopicStamps.
                    var topicStatusations
                        = new PredefinedDomainValues
                        {
                            { "1", "Planned" },
                            { "2", "Implemented" },
                            { "3", "Taken" }
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "TopicStamps", topicStatusations);

                    // The four association roles are codes 1 to 4.
                    var ticketAssociationTypes
                        = new PredefinedDomainValues
                        {
                            { "1", "Parent" },
                            { "2", "Child" },
                            { "3", "Tracker" },
                            { "4", "Related" },
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "TicketAssociationTypes", ticketAssociationTypes);

                    // Codes jump from 3 to 12, so values between 4 and 11 have no description
                    // here.
                    var autoTicketAssignTypes
                        = new PredefinedDomainValues
                        {
                            { "0", "Disabled" },
                            { "1", "Round Robin" },
                            { "2", "Skill-based Round Robin" },
                            { "3", "Load-based Round Robin" },
                            { "12", "Omniroute" },
                        };

                    this.predefinedDomains.Add(owner, executionOptions, "AutoTicketAssignTypes", autoTicketAssignTypes);

                    // Set last, after every domain is added, so the unlocked check above only
                    // passes once the container is complete.
                    this.predefinedDomainsReady = true;
                }
            }
        }

        // Not null at this point, because the flag becomes true only after the assignment inside
        // the lock.
        return this.predefinedDomains!;
    }
}
