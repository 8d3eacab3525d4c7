using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.Data.Diagnostics;
using Draritix.Data.Exceptions;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.Freshdesk.Errors;
using Draritix.Data.Providers.Freshdesk.Properties;
using Draritix.Util.Http;
using Draritix.Util.Log;
using Draritix.Util.Security;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Freshdesk
{
    /// <summary>
    /// Provider for Freshdesk services.
    /// </summary>
    public partial class FreshdeskProvider: Draritix.Data.Providers.OData.ODataProvider
    {
        /// <summary>
        /// Identifier of the catalog.
        /// </summary>
        private const string C_CATALOG_ID = "Freshdesk";

        /// <summary>
        /// Views not directly corresponding to a table.
        /// </summary>
        private const string C_VIEWS = "Views";

        /// <summary>
        /// Converted descriptions of tables.
        /// </summary>
        private const string C_DATA_DICTIONARY = "DataDictionary";

        /// <summary>
        /// Information in rate limits.
        /// </summary>
        private const string RATE_LIMITS = "RateLimits";

        /// <summary>
        /// Description of the creation date/time system column.
        /// </summary>
        private const string C_CREATED_AT_DESCRIPTION = "Date/time at which the record was created.";

        /// <summary>
        /// Description of the last update date/time system column.
        /// </summary>
        private const string C_UPDATED_AT_DESCRIPTION = "Date/time at which the record was last updated.";

        /// <summary>
        /// This catalog name is used both for the predefined views and for the code-value domains.
        /// </summary>
        protected override string MainCatalog
        {
            get
            {
                return C_CATALOG_ID;
            }
        }

        /// <summary>
        /// This provider reports no OAuth support.
        /// </summary>
        public override bool SupportsOAuthAuthentication
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Retrieves system columns on this provider.
        /// </summary>
        /// <param name="owner">Holder of the state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Execution step within an SQL statement.</param>
        /// <returns>Future results.</returns>
        public override IEnumerable<ISparseArray> GetSystemColumnsLive(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The base provider's system columns are passed through first, and this provider's own
            // columns follow them.
            foreach (var s in base.GetSystemColumnsLive(owner, executionOptions, sqlExecutionStep))
            {
                yield return s;
            }

            // The iterator is lazy, so nothing here runs until the caller enumerates it. Each
            // enumeration creates new descriptor instances for created_at and updated_at.
            yield return
                new SparseArray
                (
                    new PropertyDescriptors
                    {
                        new
                            PropertyDescriptor
                            (
                                owner,
                                "created_at",
                                typeof(DateTime),
                                C_CREATED_AT_DESCRIPTION
                            )
                        {
                            // Both date columns are marked neither filterable nor sortable. The
                            // updated_at descriptor below repeats the same two flags and has to be
                            // kept in step with this one.
                            IsFilterable = false,
                            IsSortable = false
                        },
                        new
                            PropertyDescriptor
                            (
                                owner,
                                "updated_at",
                                typeof(DateTime),
                                C_UPDATED_AT_DESCRIPTION
                            )
                        {
                            IsFilterable = false,
                            IsSortable = false
                        }
                    }
                );
        }

        /// <summary>
        /// Queries for available predefined tables/views. 
        /// </summary>
        /// <param name="owner">Holder of the state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step requesting views.</param>
        /// <returns>Definitions of views available with predefined SQL command.</returns>
        public override PredefinedQueryDefinitions GetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Expensive operation; use lock to prevent unneeded multiple executions.
            if (predefinedQueryDefinitions == null)
            {
                // The set of views is built once per provider instance and then reused. The second
                // null check inside the lock keeps a thread that waited on the lock from building
                // the set again after another thread has already stored it.
                lock (jrf)
                {
                    // Use second check: maybe first thread was finished.
                    if (predefinedQueryDefinitions == null)
                    {
                        var c = MainCatalog;

                        // The Add calls below extend the object returned by the base provider, and
                        // that same object is what gets cached, so base views and these views
                        // share one set.
                        var vs = base.GetViews(owner, executionOptions, sqlExecutionStep);

                        // Each view joins a parent table with a function that takes the parent id,
                        // so the view holds one row per child item of each parent row.
                        vs.Add(owner, executionOptions, sqlExecutionStep, c, C_VIEWS, "AgentGroups", false, "select d.* from agents m join agent_group_ids_by_id(m.id) d");
                        vs.Add(owner, executionOptions, sqlExecutionStep, c, C_VIEWS, "AgentRoles", false, "select d.* from agents m join agent_role_ids_by_id(m.id) d");
                        vs.Add(owner, executionOptions, sqlExecutionStep, c, C_VIEWS, "AgentSkills", false, "select d.* from agents m join agent_skill_ids_by_id(m.id) d");
                        vs.Add(owner, executionOptions, sqlExecutionStep, c, C_VIEWS, "CompanyDomains", false, "select cdn.* from companies cpy join company_domains_by_id(cpy.id) cdn");
                        vs.Add(owner, executionOptions, sqlExecutionStep, c, C_VIEWS, "ContactTags", false, "select d.* from contacts m join contact_tags_by_id(m.id) d");
                        vs.Add(owner, executionOptions, sqlExecutionStep, c, C_VIEWS, "CannedResponses", false, "select crd.* from canned_response_folders crr join canned_responses_by_folder_id(crr.id) crd");
                        vs.Add(owner, executionOptions, sqlExecutionStep, c, C_VIEWS, "DiscussionForums", false, "select d.* from discussion_categories m join discussion_category_forums_by_id(m.id) d");
                        // This view reads DiscussionForums, the view defined just above, rather
                        // than a table. Renaming that view breaks this one.
                        vs.Add(owner, executionOptions, sqlExecutionStep, c, C_VIEWS, "DiscussionForumTopics", false, "select d.* from DiscussionForums m join discussion_forum_topics_by_id(m.id) d");
                        // The ticket columns are renamed with a ticket_ prefix so they stay apart
                        // from the tcn.* columns of the conversation.
                        vs.Add(owner, executionOptions, sqlExecutionStep, c, C_VIEWS, "TicketConversations", false, "select tkt.name ticket_name, tkt.email ticket_email, tkt.subject ticket_subject, tcn.* from tickets tkt join ticket_conversations_by_id(tkt.id) tcn");
                        vs.Add(owner, executionOptions, sqlExecutionStep, c, C_VIEWS, "TicketAttachments", false, "select tkt.name ticket_name, tkt.email ticket_email, tkt.subject ticket_subject, tat.* from tickets tkt join ticket_attachments_by_id(tkt.id) tat");
                        // Both sides get a column prefix so their columns do not clash. A folder
                        // id becomes scr_id and a category id becomes scy_id.
                        // SolutionFolderArticles depends on the scr_ prefix.
                        vs.Add(owner, executionOptions, sqlExecutionStep, c, C_VIEWS, "SolutionCategoryFolders", false, "select scr.* prefix with 'scr_', scy.* prefix with 'scy_' from solution_categories scy join solution_category_folders_by_id(scy.id) scr");
                        // This view reads SolutionCategoryFolders and joins on scr.scr_id, which
                        // exists only because of the 'scr_' prefix above. The scr.* columns keep
                        // their scr_ and scy_ names, and the article columns become sfe_, so an
                        // article id becomes sfe_id.
                        vs.Add(owner, executionOptions, sqlExecutionStep, c, C_VIEWS, "SolutionFolderArticles", false, "select sfe.* prefix with 'sfe_', scr.* from SolutionCategoryFolders scr join solution_folder_articles_by_id(scr.scr_id) sfe");
                        // This view builds on SolutionFolderArticles and joins on sfe.sfe_id.
                        // Changing the 'sfe_' prefix there breaks this view and the tags view
                        // below.
                        vs.Add(owner, executionOptions, sqlExecutionStep, c, C_VIEWS, "SolutionFolderArticleAttachments", false, "select sft.* prefix with 'sft_', sfe.* from SolutionFolderArticles sfe join solution_article_attachments_by_id(sfe.sfe_id) sft");
                        // This view has the same dependency on SolutionFolderArticles and its
                        // sfe_id column as the attachments view above.
                        vs.Add(owner, executionOptions, sqlExecutionStep, c, C_VIEWS, "SolutionFolderArticleTags", false, "select sfg.* prefix with 'sfg_', sfe.* from SolutionFolderArticles sfe join solution_article_tags_by_id(sfe.sfe_id) sfg");

                        // The field is assigned only after every Add has run, so a caller that
                        // sees it non-null outside the lock gets the full set of views.
                        predefinedQueryDefinitions = vs;
                    }
                }
            }

            // Every call after the first returns the cached set, so the owner, options and
            // execution step of later calls have no effect on it.
            return predefinedQueryDefinitions;
        }

        /// <summary>
        /// Delivers code values.
        /// </summary>
        /// <param name="owner">Holder of the state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>Predefined code values for provider.</returns>
        public override PredefinedDomains GetPredefinedCodeValueTables(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This uses the same check, lock, check pattern as GetViews, so the code lists are
            // built once per provider instance.
            if (!predefinedCodeValueTablesReady)
            {
                lock (jrh)
                {
                    if (!predefinedCodeValueTablesReady)
                    {
                        // The domains are registered under MainCatalog, the same catalog the
                        // predefined views use.
                        predefinedCodeValueTables = new PredefinedDomains(MainCatalog);

                        // The keys are the numeric codes as strings. A lookup for a code that is
                        // not listed finds no entry here.
                        PredefinedDomainValues cvt1 =
                            new PredefinedDomainValues
                            {
                                {"1", "Email"},
                                {"2", "Portal"},
                                {"3", "Phone"},
                                {"4", "Forum"},
                                {"5", "Twitter"},
                                {"6", "Facebook"},
                                {"7", "Chat"},
                                {"8", "Mobihelp"},
                                {"9", "Feedback Widget"},
                                {"10", "Outbound Email"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "TicketSourceCodes", cvt1);

                        // These codes are sparse: 1, 3, 4 and 10 have no entry.
                        PredefinedDomainValues cvt2 =
                            new PredefinedDomainValues
                            {
                                {"0", "Reply"},
                                {"2", "Note"},
                                {"5", "Tweets"},
                                {"6", "Survey feedback"},
                                {"7", "Facebook post"},
                                {"8", "Forwarded email"},
                                {"9", "Phone"},
                                {"11", "E-commerce"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "ConversationSources", cvt2);

                        // This list shares codes 8, 9 and 11 with ConversationSources, but code 10
                        // appears only here.
                        PredefinedDomainValues cvt3 =
                            new PredefinedDomainValues
                            {
                                {"8", "Forwarded email"},
                                {"9", "Phone"},
                                {"10", "Mobilehelp"},
                                {"11", "E-commerce"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "ConversationSourceTypes", cvt3);

                        // The status codes start at 2. Code 1 has no entry.
                        PredefinedDomainValues cvt4 =
                            new PredefinedDomainValues
                            {
                                {"2", "Open"},
                                {"3", "Pending"},
                                {"4", "Resolved"},
                                {"5", "Closed"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "TicketStatusCodes", cvt4);

                        PredefinedDomainValues cvt5 =
                            new PredefinedDomainValues
                            {
                                {"1", "Global access"},
                                {"2", "Group access"},
                                {"3", "Restricted access"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "TicketPermissions", cvt5);

                        PredefinedDomainValues cvt6 =
                            new PredefinedDomainValues
                            {
                                {"1", "Low"},
                                {"2", "Medium"},
                                {"3", "High"},
                                {"4", "Urgent"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "TicketPriorityCodes", cvt6);

                        PredefinedDomainValues cvt7 =
                            new PredefinedDomainValues
                            {
                                {"1", "How to"},
                                {"2", "Ideas"},
                                {"3", "Problems"},
                                {"4", "Announcements"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "ForumTypes", cvt7);

                        PredefinedDomainValues cvt8 =
                            new PredefinedDomainValues
                            {
                                {"1", "Anyone"},
                                {"2", "Logged-in users"},
                                {"3", "Agents"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "ForumVisibilities", cvt8);

                        PredefinedDomainValues cvt9 =
                            new PredefinedDomainValues
                            {
                                {"1", "Awesome"},
                                {"2", "Just Okay"},
                                {"3", "Not Good"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "SurveyRatingTypes", cvt9);

                        // Codes 1 to 3 carry the same texts as ForumVisibilities. Codes 4 to 7
                        // exist only for solution folders.
                        PredefinedDomainValues cvt10 =
                            new PredefinedDomainValues
                            {
                                {"1", "Anyone"},
                                {"2", "Logged-in users"},
                                {"3", "Agents"},
                                {"4", "Company-specific users"},
                                {"5", "Bots"},
                                {"6", "Selected contact segments"},
                                {"7", "Selected company segments"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "SolutionFolderVisibilities", cvt10);

                        PredefinedDomainValues cvt11 =
                            new PredefinedDomainValues
                            {
                                {"1", "Permanent"},
                                {"2", "Workaround"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "SolutionArticleTypes", cvt11);

                        PredefinedDomainValues cvt12 =
                            new PredefinedDomainValues
                            {
                                {"1", "Draft"},
                                {"2", "Published"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "SolutionArticleStatuses", cvt12);

                        PredefinedDomainValues cvt13 =
                            new PredefinedDomainValues
                            {
                                {"1", "Planned"},
                                {"2", "Implemented"},
                                {"3", "Taken"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "TopicStamps", cvt13);

                        PredefinedDomainValues cvt14 =
                            new PredefinedDomainValues
                            {
                                {"1", "Parent"},
                                {"2", "Child"},
                                {"3", "Tracker"},
                                {"4", "Related"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "TicketAssociationTypes", cvt14);

                        // Codes 4 to 11 have no entry, and Omniroute is listed under 12.
                        PredefinedDomainValues cvt15 =
                            new PredefinedDomainValues
                            {
                                {"0", "Disabled"},
                                {"1", "Round Robin"},
                                {"2", "Skill-based Round Robin"},
                                {"3", "Load-based Round Robin"},
                                {"12", "Omniroute"}
                            };

                        predefinedCodeValueTables.Add(owner, executionOptions, "AutoTicketAssignTypes", cvt15);

                        predefinedCodeValueTablesReady = true;
                    }
                }
            }

            // As with the views, later calls get the cached instance whatever owner or options
            // they pass.
            return predefinedCodeValueTables;
        }

        /// <summary>
        /// Tables without reflection data provided.
        /// </summary>
        private const string C_STATS = "stats";

        /// <summary>
        /// Name of the service.
        /// </summary>
        private const string C_SERVICE_NAME = "Freshdesk";

        /// <summary>
        /// Account.
        /// </summary>
        private const string C_ACCOUNT = "account";

        /// <summary>
        /// Agents by Id.
        /// </summary>
        private const string C_AGENT_BY_ID = "agent_by_id";

        /// <summary>
        /// Agent group Ids paged by Id.
        /// </summary>
        private const string C_AGENT_GROUP_IDS_BY_ID = "agent_group_ids_by_id";

        /// <summary>
        /// Agent role Ids paged by Id.
        /// </summary>
        private const string C_AGENT_ROLE_IDS_BY_ID = "agent_role_ids_by_id";

        /// <summary>
        /// Agent skill Ids paged by Id.
        /// </summary>
        private const string C_AGENT_SKILL_IDS_BY_ID = "agent_skill_ids_by_id";

        /// <summary>
        /// Agents.
        /// </summary>
        private const string C_AGENTS = "agents";

        /// <summary>
        /// Business hour by Id.
        /// </summary>
        private const string C_BUSINESS_HOUR_BY_ID = "business_hour_by_id";

        /// <summary>
        /// Business hours.
        /// </summary>
        private const string C_BUSINESS_HOURS = "business_hours";

        /// <summary>
        /// Companies.
        /// </summary>
        private const string C_COMPANIES = "companies";

        /// <summary>
        /// Domains of a company.
        /// </summary>
        private const string C_COMPANY_DOMAINS_BY_ID = "company_domains_by_id";

        /// <summary>
        /// Contact by Id.
        /// </summary>
        private const string C_CONTACT_BY_ID = "contact_by_id";

        /// <summary>
        /// Other companies of contact by Id.
        /// </summary>
        private const string C_CONTACT_OTHER_COMPANIES_BY_ID = "contact_other_companies_by_id";

        /// <summary>
        /// Other emails of contact by Id.
        /// </summary>
        private const string C_CONTACT_OTHER_EMAILS_BY_ID = "contact_other_emails_by_id";

        /// <summary>
        /// Contact tags by Id.
        /// </summary>
        private const string C_CONTACT_TAGS_BY_ID = "contact_tags_by_id";

        /// <summary>
        /// Contacts.
        /// </summary>
        private const string C_CONTACTS = "contacts";

        /// <summary>
        /// Discussion categories.
        /// </summary>
        private const string C_DISCUSSION_CATEGORIES = "discussion_categories";

        /// <summary>
        /// Forums by their Id.
        /// </summary>
        private const string C_DISCUSSION_CATEGORY_FORUMS_BY_ID = "discussion_category_forums_by_id";

        /// <summary>
        /// Topics by their Id.
        /// </summary>
        private const string C_DISCUSSION_FORUM_TOPICS_BY_ID = "discussion_forum_topics_by_id";

        /// <summary>
        /// Forums by their Id.
        /// </summary>
        private const string C_DISCUSSION_FORUMS_BY_ID = "discussion_forums_by_id";

        /// <summary>
        /// Discussion topic comments by Id.
        /// </summary>
        private const string C_DISCUSSION_TOPIC_COMMENTS_BY_ID = "discussion_topic_comments_by_id";

        /// <summary>
        /// Email configurations.
        /// </summary>
        private const string C_EMAIL_CONFIGS = "email_configs";

        /// <summary>
        /// Email mailboxes.
        /// </summary>
        private const string C_EMAIL_MAILBOXES = "email_mailboxes";

        /// <summary>
        /// Group agents by Id.
        /// </summary>
        private const string C_GROUP_AGENT_IDS_BY_ID = "group_agent_ids_by_id";

        /// <summary>
        /// Groups.
        /// </summary>
        private const string C_GROUPS = "groups";

        /// <summary>
        /// Products.
        /// </summary>
        private const string C_PRODUCTS = "products";

        /// <summary>
        /// Recent tickets.
        /// </summary>
        private const string C_RECENT_TICKETS = "recent_tickets";

        /// <summary>
        /// Ticket fields.
        /// </summary>
        private const string C_TICKET_CUSTOM_FIELDS = "ticket_custom_fields";

        /// <summary>
        /// Ticket forms.
        /// </summary>
        private const string C_TICKET_FORMS = "ticket_forms";

        /// <summary>
        /// Company fields.
        /// </summary>
        private const string C_COMPANY_CUSTOM_FIELDS = "company_custom_fields";

        /// <summary>
        /// Contact fields.
        /// </summary>
        private const string C_CONTACT_CUSTOM_FIELDS = "contact_custom_fields";

        /// <summary>
        /// Roles.
        /// </summary>
        private const string C_ROLES = "roles";

        /// <summary>
        /// Skills.
        /// </summary>
        private const string C_SKILLS = "skills";

        /// <summary>
        /// SLA policies.
        /// </summary>
        private const string C_SLA_POLICIES = "sla_policies";

        /// <summary>
        /// Scenario automations.
        /// </summary>
        private const string C_SCENARIO_AUTOMATIONS = "scenario_automations";

        /// <summary>
        /// Canned response folders.
        /// </summary>
        private const string C_CANNED_RESPONSE_FOLDERS = "canned_response_folders";

        /// <summary>
        /// Canned responses by folder Id.
        /// </summary>
        private const string C_CANNED_RESPONSES_BY_FOLDER_ID = "canned_responses_by_folder_id";

        /// <summary>
        /// Custom objects.
        /// </summary>
        private const string C_CUSTOM_OBJECTS = "custom_objects";

        /// <summary>
        /// Custom object fields.
        /// </summary>
        private const string C_CUSTOM_OBJECT_FIELDS = "custom_object_fields";

        /// <summary>
        /// Attachments of a solution article based on the attachment Id.
        /// </summary>
        private const string C_SOLUTION_ARTICLE_ATTACHMENTS_BY_ID = "solution_article_attachments_by_id";

        /// <summary>
        /// Solution article by Id.
        /// </summary>
        private const string C_SOLUTION_ARTICLE_BY_ID = "solution_article_by_id";

        /// <summary>
        /// Tags of a solution article based on the attachment Id.
        /// </summary>
        private const string C_SOLUTION_ARTICLE_TAGS_BY_ID = "solution_article_tags_by_id";

        /// <summary>
        /// Solution Categories.
        /// </summary>
        private const string C_SOLUTION_CATEGORIES = "solution_categories";

        /// <summary>
        /// Folders by their category id.
        /// </summary>
        private const string C_SOLUTION_CATEGORY_FOLDERS_BY_ID = "solution_category_folders_by_id";

        /// <summary>
        /// Solution articles by their folder Id.
        /// </summary>
        private const string C_SOLUTION_FOLDER_ARTICLES_BY_ID = "solution_folder_articles_by_id";

        /// <summary>
        /// Solution folder by Id.
        /// </summary>
        private const string C_SOLUTION_FOLDER_BY_ID = "solution_folder_by_id";

        /// <summary>
        /// Survey questions.
        /// </summary>
        private const string C_SURVEY_QUESTIONS = "survey_questions";

        /// <summary>
        /// Survey question accepted ratings.
        /// </summary>
        private const string C_SURVEY_QUESTION_ACCEPTED_RATINGS = "survey_question_accepted_ratings";

        /// <summary>
        /// Survey Satisfaction ratings.
        /// </summary>
        private const string C_SURVEY_SATISFACTION_RATINGS = "survey_satisfaction_ratings";

        /// <summary>
        /// Surveys.
        /// </summary>
        private const string C_SURVEYS = "surveys";

        /// <summary>
        /// Attachments of a ticket conversation based on the attachment Id.
        /// </summary>
        private const string C_TICKET_ATTACHMENTS_BY_ID = "ticket_attachments_by_id";

        /// <summary>
        /// Ticket by Id.
        /// </summary>
        private const string C_TICKET_BY_ID = "ticket_by_id";

        /// <summary>
        /// Associated tickets by Ticket Id.
        /// </summary>
        private const string C_ASSOCIATED_TICKETS_BY_TICKET_ID = "associated_tickets_by_ticket_id";

        /// <summary>
        /// Trimmed representation of child tickets based on the parent ticket Id.
        /// </summary>
        private const string C_PRIME_TICKET_ASSOCIATION_BY_ID = "prime_ticket_association_by_id";

        /// <summary>
        /// Ticket summary by Id.
        /// </summary>
        private const string C_TICKET_SUMMARY_BY_ID = "ticket_summary_by_id";

        /// <summary>
        /// Ticket CC emails.
        /// </summary>
        private const string C_TICKET_CC_EMAILS_BY_ID = "ticket_cc_emails_by_id";

        /// <summary>
        /// Attachments of a ticket conversation based on the attachment Id.
        /// </summary>
        private const string C_TICKET_CONVERSATIONS_ATTACHMENTS_BY_ID = "ticket_conversations_attachments_by_id";

        /// <summary>
        /// Ticket conversation BCC emails.
        /// </summary>
        private const string C_TICKET_CONVERSATIONS_BCC_EMAILS_BY_ID = "ticket_conversations_bcc_emails_by_id";

        /// <summary>
        /// Ticket conversation.
        /// </summary>
        private const string C_TICKET_CONVERSATIONS_BY_ID = "ticket_conversations_by_id";

        /// <summary>
        /// Ticket conversation CC emails.
        /// </summary>
        private const string C_TICKET_CONVERSATIONS_CC_EMAILS_BY_ID = "ticket_conversations_cc_emails_by_id";

        /// <summary>
        /// Ticket conversation recipients.
        /// </summary>
        private const string C_TICKET_CONVERSATIONS_TO_EMAILS_BY_ID = "ticket_conversations_to_emails_by_id";

        /// <summary>
        /// Ticket FWD emails.
        /// </summary>
        private const string C_TICKET_FWD_EMAILS_BY_ID = "ticket_fwd_emails_by_id";

        /// <summary>
        /// Ticket reply cc emails.
        /// </summary>
        private const string C_TICKET_REPLY_CC_EMAILS_BY_ID = "ticket_reply_cc_emails_by_id";

        /// <summary>
        /// Tags by ticket Id.
        /// </summary>
        private const string C_TICKET_TAGS_BY_ID = "ticket_tags_by_id";

        /// <summary>
        /// Ticket recipients emails.
        /// </summary>
        private const string C_TICKET_TO_EMAILS_BY_ID = "ticket_to_emails_by_id";

        /// <summary>
        /// Tickets.
        /// </summary>
        private const string C_TICKETS = "tickets";

        /// <summary>
        /// Tickets with search engines.
        /// </summary>
        private const string C_SEARCH_TICKETS = "search_tickets";

        /// <summary>
        /// Ticket tags.
        /// </summary>
        private const string C_TICKET_TAGS = "ticket_tags";

        /// <summary>
        /// Time entries.
        /// </summary>
        private const string C_TIME_ENTRIES = "time_entries";

        /// <summary>
        /// Tickets.
        /// </summary>
        private const string C_TICKETS_INCREMENTAL = "tickets_incremental";

        /// <summary>
        /// Statistics.
        /// </summary>
        private const string C_STATISTICS_INCREMENTAL = "statistics_incremental";

        /// <summary>
        /// This holds the cached views. It stays null until the first GetViews call fills it and is
        /// not reset afterwards.
        /// </summary>
        private PredefinedQueryDefinitions predefinedQueryDefinitions;

        /// <summary>
        /// This holds the cached code-value tables. It stays null until the first
        /// GetPredefinedCodeValueTables call fills it.
        /// </summary>
        private PredefinedDomains predefinedCodeValueTables;
        private volatile bool predefinedCodeValueTablesReady;

        /// <summary>
        /// Creates but only after too many requests, whereas subsequent request are using a new provider.
        /// </summary>
        private const long HTTP_WEB_REQUEST_CREATION_DELAY_IN_MILLISECONDS = 60 * 1000;

        private Partition PARTITION_AGENTS_BY_ID;
        private Partition PARTITION_COMPANIES_BY_ID;
        private Partition PARTITION_CONTACTS_BY_ID;
        private Partition PARTITION_TICKETS_BY_ID;

        private Helpdesk helpdesk;

        private Draritix.Data.Providers.Freshdesk.Errors.Account account;

        private string SERVICE_ROOT;

        /// <summary>
        /// Response header for total number of requests per time period.
        /// </summary>
        private const string RESPONSE_HEADER_X_RATE_LIMIT_TOTAL = "X-Ratelimit-Total";

        /// <summary>
        /// Response header for number of requests used by the current request.
        /// </summary>
        private const string RESPONSE_HEADER_X_RATE_LIMIT_USED_CURRENT_REQUEST = "X-RateLimit-Used-CurrentRequest";

        /// <summary>
        /// Number of retries for a rejected request.
        /// </summary>
        private const int DELTA_NUMBER_OF_MAX_HTTP_REQUEST_RETRIES = 5;
    }
}
