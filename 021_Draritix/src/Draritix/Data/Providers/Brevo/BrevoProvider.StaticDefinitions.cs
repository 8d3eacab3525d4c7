/*
 * Declares the Brevo provider on the Swagger HTTP base, with its file, connection, data and DML
 * interfaces. It fills the provider's static lookup tables once, in the static constructor, before
 * the type is first used. The tables add column references and foreign keys, a glossary of terms,
 * review dates, renames of imported table names, and operation name prefixes to skip. They also
 * hold per-area lists of endpoint names with a flag, and the key columns that can fill each
 * request path placeholder. The fields are static and read-only, so every instance shares the one
 * set assigned here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;

namespace Draritix.Data.Providers.Brevo;

/// <summary>
/// Brevo.
/// </summary>
public partial class BrevoProvider
  : SwaggerHttpProvider,
    IFileManagementProvider,
    IConnectionDataProvider,
    IDataProvider,
    DrabeDexProvider,
    IBasicProviderInfo,
    IDmlProvider
{
  /// <summary>
  /// Runs once, before the first use of the type. An exception here, such as a duplicate key in a
  /// dictionary initializer, surfaces as a TypeInitializationException and leaves the type
  /// unusable. Rows of TableColumnReferences read as group, table and column, then the same three
  /// for the column they point to, as Contacts.Lists.folderId to Contacts.Folders.id.
  /// ObjectNameAliases compares keys ordinally and case-sensitively, so emailExportRecipients
  /// matches only in that casing. Several keys share a target, such as Ips and Ips_Ips.
  /// INTERKIT_TO_API_COLUMNS is empty, so no lookup in it succeeds. The endpoint lists mark three
  /// contact entries true, and one each for companies and deals.
  /// </summary>
  static BrevoProvider()
  {
    // Toegevoegde verwijzingen tussen kolommen van tabellen die in de metadata ontbreken.
    TableColumnReferences = new[]
      {
        ("Contacts", "Lists", "folderId", "Contacts", "Folders", "id"),
        ("Tasks", "CrmTasks", "taskTypeId", "Tasks", "CrmTasktypes", "id"),
        ("Deals", "CrmDeals", "pipeline", "Deals", "Pipelines", "pipeline"),
        ("Deals", "CrmDeals", "deal_stage", "Deals", "PipelineStages", "id"),
        ("Deals", "PipelineStages", "pipeline", "Deals", "Pipelines", "pipeline"),
        ("Deals", "CrmPipeline_StagesDetails", "pipeline", "Deals", "Pipelines", "pipeline"),
        ("TransactionalEmails", "SmtpTemplates", "sender_id", "Senders", "Senders", "id"),
        ("TransactionalEmails", "EmailEvents", "templateId", "TransactionalEmails", "SmtpTemplates", "id"),
        ("Event", "Events", "contact_id", "Contacts", "Contacts", "id"),
        ("Files", "CrmFiles", "contactId", "Contacts", "Contacts", "id"),
        ("Files", "CrmFiles", "dealId", "Deals", "CrmDeals", "id"),
        ("Files", "CrmFiles", "companyId", "Companies", "Companies", "id"),
        ("WhatsAppCampaigns", "WhatsAppCampaigns", "templateId", "WhatsAppCampaigns", "WhatsAppTemplates", "id"),
        ("Ecommerce", "Products", "parentId", "Ecommerce", "Products", "id")
      };

    // Toegevoegde foreign keys voor tabellen die in de metadata ontbreken.
    ForeignKeyDefinitions = new (string, IReadOnlyList<string>, string, string, IReadOnlyList<string>, ForeignKeyKind, string)[]
      {
        ("AbTestCampaignResults", new[] { "CampaignId" }, "EmailCampaigns", "EmailCampaigns", new[] { "id" }, ForeignKeyKind.Key, null),
        ("FolderLists", new[] { "Folderid" }, "Contacts", "Folders", new[] { "id" }, ForeignKeyKind.Key, null),
      };

    // Ordered list of glossary terms for Brevo, starting from general high-level meaning and moving to more specific terms.
    Glossary = new ProviderGlossary(
      [
        new ProviderGlossaryTerm("Account", 
          "One Brevo subscription of an organisation, formerly called Sendinblue, holding its contacts, campaigns, CRM and settings.",
          "All data in Brevo belongs to an account, and one account never sees the data of another. An API key is made in the account and gives access to its data. The plan of the account, such as free, pay as you go or a subscription, decides which parts are available, for instance marketing, chat or CRM, and the account holds credits, such as the number of e-mails or text messages it may still send. A part that the account has not activated, such as e-commerce, answers an error instead of rows. Brevo was earlier named Sendinblue, which still shows in some names."),
        new ProviderGlossaryTerm("Sub-account", 
          "An account managed under a master account, for instance per brand or client, with its own data and its own share of credits.",
          "Organisations with several brands, branches or clients can work with one master account and a number of sub-accounts. Each sub-account is an organisation of its own within Brevo, with its own name, and can be active or not. Credits for e-mail, text messages, WhatsApp and other channels are kept per sub-account, while the billing details belong to the master account."),
        new ProviderGlossaryTerm("Contact", 
          "A person known by e-mail address, mobile number or external id, with attributes, list memberships and blocklisting flags.",
          "A contact is the person a campaign or message is sent to. It is identified by its e-mail address, an SMS number or an identifier from another system, and holds the values of its attributes, the lists it belongs to, and whether it is blocklisted for e-mail, SMS or WhatsApp. Its statistics show which campaigns it received, opened and clicked. In the CRM a contact can be linked to companies, deals, tasks, notes and files (tables Contacts.Contacts and Contacts.Lists)."),
        new ProviderGlossaryTerm("Contact Attribute", 
          "A field of a contact, such as first name or birthday, defined by the account in one of several categories.",
          "Brevo keeps almost everything it knows about a contact in attributes. Normal attributes hold values such as text, numbers, dates, yes or no, or a choice. Transactional attributes keep data of transactions such as orders, category attributes offer a fixed set of choices, calculated attributes are derived by a formula, and global attributes compute one value over all contacts. Attribute names are the placeholders in the text of e-mails and SMS messages, so each recipient gets personal content. Attributes differ per account, which matters when the data of several accounts is combined (table Contacts.Attributes)."),
        new ProviderGlossaryTerm("List", 
          "A named group of contacts, kept in a folder, to which campaigns are sent.",
          "A list is the usual target of a campaign. Contacts are added by import, by a sign-up form, through the API or by an automation, and one contact can be on many lists. A list belongs to exactly one folder. Lists can also be used to exclude their contacts from a campaign (tables Contacts.Lists and Contacts.Folders)."),
        new ProviderGlossaryTerm("Folder", 
          "A container that groups lists, for instance per country, product or campaign type.",
          "Folders keep the lists of an account in order. Every list sits in exactly one folder, and a folder can hold any number of lists. Folders have no effect on sending; they only organise the lists for the people who work with them (tables Contacts.Folders and Contacts.Lists)."),
        new ProviderGlossaryTerm("Segment", 
          "A selection of contacts by conditions on attributes, list membership or behaviour, which follows the contacts as they change.",
          "Unlike a list, a segment does not hold contacts that were put in it. It is a rule that Brevo evaluates, such as all contacts in Amsterdam who opened a mail in the last month, and its members change as the data of contacts changes. Segments can be the target of a campaign and are grouped in categories (table Contacts.Segments)."),
        new ProviderGlossaryTerm("Blocklist", 
          "The marking of a contact, address or domain that must no longer receive marketing e-mail, SMS or WhatsApp messages.",
          "A contact that unsubscribes, or that an administrator blocks, is blocklisted for that channel and is skipped by campaigns, while staying in the account with its history. Blocklisting is kept per channel, so a contact can refuse e-mail but still receive SMS. For transactional e-mail Brevo keeps a separate list of blocked addresses, filled for instance by hard bounces, complaints and unsubscribes, and whole domains can be blocked as well (table Contacts.Contacts, columns such as emailBlacklisted)."),
        new ProviderGlossaryTerm("Sender", 
          "A name and e-mail address from which campaigns and transactional e-mails are sent, kept in a list of the account.",
          "Every e-mail that leaves Brevo states a sender. The account keeps a list of senders, each with a name, an address and whether it is active. A sender can be bound to dedicated IP addresses, so that its mail is sent from those addresses only. Templates and campaigns refer to a sender (tables Senders.Senders and TransactionalEmails.SmtpTemplates)."),
        new ProviderGlossaryTerm("Domain", 
          "An internet domain of the account, authenticated with DNS records so that receivers trust the e-mails sent for it.",
          "To send in the name of its own domain, an account registers the domain and adds the records Brevo asks for to its DNS, such as DKIM and SPF. Once Brevo has found them, the domain counts as authenticated, which tells receiving mail servers that Brevo may send for it."),
        new ProviderGlossaryTerm("Email Campaign", 
          "A marketing e-mail sent once to lists or segments, with its content, sender, schedule and results.",
          "A campaign has a subject, a sender, content from the editor or from a template, recipient lists and exclusion lists, and a moment of sending. Its status runs from draft through queued and in process to sent, and a campaign can also be suspended, archived or cancelled. Campaigns are of the type classic or trigger. A campaign can be an A/B test that sends variants to part of the recipients first. Afterwards it shows deliveries, opens, clicks, bounces, unsubscribes and complaints (table EmailCampaigns.EmailCampaigns)."),
        new ProviderGlossaryTerm("Template", 
          "A stored e-mail design with subject, sender and HTML content, used for transactional e-mails and reusable in campaigns.",
          "A template holds the layout and the texts of an e-mail, with placeholders for attributes and for parameters passed when sending. Applications send transactional e-mail by naming the template and filling in its parameters, so the text can change without changing the application. A template is active or inactive and refers to a sender. Events of transactional mail refer to the template they came from (tables TransactionalEmails.SmtpTemplates and TransactionalEmails.EmailEvents)."),
        new ProviderGlossaryTerm("Transactional Email", 
          "An e-mail sent to one person because of something they did, such as an order confirmation or password reset.",
          "Transactional e-mails are sent by applications through the API or by SMTP relay, one at a time, often from a template. Brevo keeps a list of addresses that are blocked for transactional mail. Brevo reports on them per day and per event, and can be told to tag them for grouping in the statistics (tables TransactionalEmails.EmailEvents and TransactionalEmails.SmtpTemplates)."),
        new ProviderGlossaryTerm("Email Event", 
          "One step in the life of a sent e-mail, such as delivered, opened, clicked, bounced, marked as spam or unsubscribed.",
          "For every e-mail Brevo records what happened to it: the request to send it, delivery or deferral, a hard or soft bounce, a block, a first and later opens, clicks on links, a spam complaint and an unsubscribe. Opens recorded by a mail provider's privacy proxy are reported separately, since they do not show that a person read the mail. The events are the basis of all delivery and engagement statistics (table TransactionalEmails.EmailEvents)."),
        new ProviderGlossaryTerm("Webhook", 
          "An address that Brevo calls when events occur, for transactional mail, marketing campaigns or inbound mail.",
          "A webhook has a URL, a type and a selection of events. Transactional webhooks report the events of single e-mails, marketing webhooks those of campaigns, and inbound webhooks pass on e-mails received on a parsing domain. The call can carry basic or token authentication and extra headers, so the receiving system can trust it."),
        new ProviderGlossaryTerm("SMS Campaign", 
          "A text message sent to the mobile numbers of the contacts of one or more lists, paid with SMS credits.",
          "An SMS campaign has a sender name, a short content and recipient lists, optionally with exclusion lists, and is sent at once or on a schedule. Contacts that are blocklisted for SMS are skipped. Like e-mail campaigns, SMS campaigns report deliveries, bounces, replies and unsubscribes."),
        new ProviderGlossaryTerm("WhatsApp Campaign", 
          "A message sent through WhatsApp to the contacts of lists or segments, built on a WhatsApp template.",
          "Brevo sends WhatsApp messages from a business number of the account, whose WhatsApp business account and number name are approved, pending or rejected. A campaign is built on a template, each in the category marketing or utility. A campaign goes from draft through scheduled, pending and approved to running and sent, and can be suspended or rejected. Events record whether a message was sent, delivered, read, answered or refused (tables WhatsAppCampaigns.WhatsAppCampaigns and WhatsAppCampaigns.WhatsAppTemplates)."),
        new ProviderGlossaryTerm("Company", 
          "In the CRM of Brevo, an organisation that contacts work for and that deals are made with.",
          "A company has attributes such as a name and an owner, which is a user of the account, and can be linked to any number of contacts and deals. Like contacts and deals it carries attributes defined by the account, and files can be attached to it (tables Companies.Companies and Files.CrmFiles)."),
        new ProviderGlossaryTerm("Deal", 
          "A sales opportunity in the CRM, in a stage of a pipeline, with an owner, an amount and linked contacts and companies.",
          "A deal records a possible sale. Its attributes include a name, an owner, an amount, the pipeline and the stage it is in, and the contacts and companies it concerns. Moving it through the stages shows how far the sale has come. Tasks, notes and files can be linked to a deal (tables Deals.CrmDeals and Files.CrmFiles)."),
        new ProviderGlossaryTerm("Pipeline", 
          "An ordered series of stages through which the deals of one sales process move; an account can have several.",
          "Each pipeline has its own stages, and every deal is in one stage of one pipeline. Stages give a quick view of where the sales of a team stand (tables Deals.Pipelines and Deals.PipelineStages)."),
        new ProviderGlossaryTerm("Task", 
          "Something to do in the CRM, such as a call, e-mail or meeting, with a type, a due date, an assignee and linked records.",
          "A task has a name, a task type, a date, a duration, a user it is assigned to and whether it is done, and can be linked to contacts, companies and deals. The task types are a list of the account (tables Tasks.CrmTasks and Tasks.CrmTasktypes)."),
        new ProviderGlossaryTerm("Note", 
          "A free text written in the CRM on contacts, companies or deals, with its author and date.",
          "Notes record what is not captured in attributes, such as the summary of a call, and appear in the history of the records they are linked to. A note can be linked to several contacts, companies and deals at once."),
        new ProviderGlossaryTerm("Event", 
          "Something a contact did on a website or in an application, sent to Brevo to drive segments and automations.",
          "An event has a name, a moment, the contact it concerns and properties, such as the amount of a purchase or the page visited. Brevo uses events to start or steer automations and to select contacts in segments, for instance all contacts who left a cart without buying (table Event.Events)."),
        new ProviderGlossaryTerm("Product", 
          "An item from a connected shop, with a name, price, category and stock, used in e-commerce automations and messages.",
          "When the e-commerce part of an account is activated, a shop sends its catalogue of products and categories and its orders to Brevo. A product can be a variant of a parent product. Orders link contacts to the products they bought, which makes it possible to recommend products and follow up purchases (table Ecommerce.Products)."),
        new ProviderGlossaryTerm("Loyalty Program", 
          "A scheme in which contacts become members, collect points in balances and reach tiers that give rewards.",
          "A loyalty program is draft, active or inactive. Its members are contacts; their activity, such as purchases, credits or debits a balance according to the rules of the program, and the balance decides the tier a member is in. Rewards, such as vouchers, are handed out based on tiers and rules, and can have limits. Each program, tier and reward has its own identifier.")
      ] );

    // Datum waarop de driver gemaakt is.
    DRIVER_CREATED_ON = new DateTime( 2019, 1, 16 );

    // Datum van het laatste volledige onderzoek van de driver.
    DRIVER_LAST_FULL_REVIEW_ON = new DateTime( 2019, 1, 16 );

    // Datum van het laatste onderzoek of privacy goed gedekt wordt.
    DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime( 2026, 12, 5 );

    // Opschonen tabelnamen uit Draritix Interkit.
    ObjectNameAliases = new Dictionary<string, string>()
                        {
                          { "AbTestCampaignResult", "AbTestCampaignResultById" },
                          { "Account", "SubscriptionAccount" },
                          { "Account_Plan", "SubscriptionAccountPlans" },
                          { "AccountActivity", "AccountActivities" },
                          { "Activities", "Activities" },
                          { "AggregatedSmtpReport", "AggregatedSmtpReports" },
                          { "Attributes_Attributes", "Attributes" },
                          { "Attributes_AttributesEnumeration", "AttributeValues" },
                          { "Attributes_AttributesMultiCategoryOptions", "AttributeMultiCategoryOptions" },
                          { "BalanceDefinition", "BalanceDefinitionByPidAndBdid" },
                          { "BalanceDefinitionList", "BalanceDefinitionsByPid" },
                          { "BalanceLimit", "BalanceLimitsByPidAndBdid" },
                          { "BlockedDomains_Domains", "BlockedDomains" },
                          { "CategoryInfo", "CategoryById" },
                          { "ChildAccountCreationStatus", "ChildAccountCreationStatusById" },
                          { "ChildDomains", "ChildDomainsByChildId" },
                          { "ChildInfo", "ChildById" },
                          { "ChildInfo_ApiKeysV2", "ChildApiKeysV2ByChildId" },
                          { "ChildInfo_ApiKeysV3", "ChildApiKeysV3ByChildId" },
                          { "ChildInfo_Ips", "ChildIpAddressesByChildId" },
                          { "CodeCount", "CodeCountsByPidAndCpid" },
                          { "ContactInfo", "ContactInfoByEmail" },
                          { "ContactInfo_StatisticsClicked", "ContactDetailClickStatisticsByEmail" },
                          { "ContactInfo_StatisticsClickedLinks", "ContactDetailLinkClickStatisticsByEmail" },
                          { "ContactInfo_StatisticsComplaints", "ContactDetailComplaintStatisticsByEmail" },
                          { "ContactInfo_StatisticsDelivered", "ContactDetailDeliveryStatisticsByEmail" },
                          { "ContactInfo_StatisticsHardBounces", "ContactDetailHardBounceStatisticsByEmail" },
                          { "ContactInfo_StatisticsMessagesSent", "ContactDetailMessageSentStatisticsByEmail" },
                          { "ContactInfo_StatisticsOpened", "ContactDetailOpenStatisticsByEmail" },
                          { "ContactInfo_StatisticsSoftBounces", "ContactDetailSoftBounceStatisticsByEmail" },
                          { "ContactInfo_StatisticsTransacAttributes", "ContactDetailTransactionAttributesByEmail" },
                          { "ContactInfo_StatisticsUnsubscriptionsAdminUnsubscription", "ContactDetailAdminUnsubscriptionsByEmail" },
                          { "ContactInfo_StatisticsUnsubscriptionsUserUnsubscription", "ContactDetailUserUnsubscriptionsByEmail" },
                          { "ContactInfoByEmail", "ContactDetailByEmail" },
                          { "ContactsFromList", "ContactsByListId" },
                          { "ContactStats_Clicked", "ContactClickStatisticsByEmail" },
                          { "ContactStats_ClickedLinks", "ContactLinkClicksByEmail" },
                          { "ContactStats_Complaints", "ContactComplaintStatisticsByEmail" },
                          { "ContactStats_Delivered", "ContactDeliveryStatisticsByEmail" },
                          { "ContactStats_HardBounces", "ContactHardBounceStatisticsByEmail" },
                          { "ContactStats_MessagesSent", "ContactMessageSentStatisticsByEmail" },
                          { "ContactStats_Opened", "ContactOpenStatisticsByEmail" },
                          { "ContactStats_SoftBounces", "ContactSoftBounceStatisticsByEmail" },
                          { "ContactStats_TransacAttributes", "ContactTransactionAttributesByEmail" },
                          { "ContactStats_UnsubscriptionsAdminUnsubscription", "ContactAdminUnsubscriptionsByEmail" },
                          { "ContactStats_UnsubscriptionsUserUnsubscription", "ContactUserUnsubscriptionsByEmail" },
                          { "ConversationsMessages_BccById", "ConversationMessageBccsByConversationId" },
                          { "ConversationsMessages_CcById", "ConversationMessageCcsByConversationId" },
                          { "ConversationsMessages_ToById", "ConversationMessageTosByConversationId" },
                          { "ConversationsPushedMessages_BccById", "ConversationPushedMessageBccsByConversationId" },
                          { "ConversationsPushedMessages_CcById", "ConversationPushedMessageCcsByConversationId" },
                          { "ConversationsPushedMessages_ToById", "ConversationPushedMessageTosByConversationId" },
                          { "Corporate_PlanInfoFeaturesMasterAccount", "CorporatePlanMasterAccounts" },
                          { "Corporate_SubAccountsGroupsSubAccount", "CorporateSubAccountGroups" },
                          { "CorporateGroup_Sub-accountsById", "CorporateGroupSubAccountsById" },
                          { "CorporateGroup_UsersById", "CorporateGroupUsersById" },
                          { "CorporateInvitedUsersList", "CorporateInvitedUsers" },
                          { "CorporateInvitedUsersList_UsersFeature_accessApps_management", "CorporateInvitedUserAppsManagement" },
                          { "CorporateInvitedUsersList_UsersFeature_accessMy_plan", "CorporateInvitedUserMyPlans" },
                          { "CorporateInvitedUsersList_UsersFeature_accessUser_management", "CorporateInvitedUserUserManagement" },
                          { "CorporateIp", "CorporateIpAddresses" },
                          { "CorporateMasterAccount", "CorporateMasterAccounts" },
                          { "CorporateSubAccount", "CorporateSubAccounts" },
                          { "CorporateSubAccount_GroupsById", "CorporateSubAccountGroupsBySubAccountId" },
                          { "CorporateUserPermission", "CorporateUserPermissionsByEmail" },
                          { "CorporateUserPermission_Feature_accessAnalytics", "CorporateUserPermissionAnalyticsByEmail" },
                          { "CorporateUserPermission_Feature_accessApi_keys", "CorporateUserPermissionApiKeysByEmail" },
                          { "CorporateUserPermission_Feature_accessApps_management", "CorporateUserPermissionAppsManagementByEmail" },
                          { "CorporateUserPermission_Feature_accessCreate_sub_organizations", "CorporateUserPermissionCreateSubOrganizationsByEmail" },
                          { "CorporateUserPermission_Feature_accessManage_sub_organizations", "CorporateUserPermissionManageSubOrganizationsByEmail" },
                          { "CorporateUserPermission_Feature_accessMy_plan", "CorporateUserPermissionMyPlansByEmail" },
                          { "CorporateUserPermission_Feature_accessSub_organization_groups", "CorporateUserPermissionSubOrganizationGroupsByEmail" },
                          { "CorporateUserPermission_Feature_accessUser_management", "CorporateUserPermissionUserManagementByEmail" },
                          { "CorporateUserPermission_Groups", "CorporateUserPermissionGroupsByEmail" },
                          { "CouponCollection", "CouponsById" },
                          { "CrmPipelineDetails_StagesAll", "PipelineStages" },
                          { "CrmPipelineDetailsAll", "Pipelines" },
                          { "DomainConfiguration", "DomainByName" },
                          { "EcommerceConfigDisplayCurrency", "EcommerceDisplayCurrencies" },
                          { "EmailCampaign", "EmailCampaignById" },
                          { "EmailCampaigns_CampaignsRecipientsExclusionLists", "EmailCampaignRecipientExclusionLists" },
                          { "EmailCampaigns_CampaignsRecipientsLists", "EmailCampaignRecipientLists" },
                          { "EmailCampaigns_CampaignsStatisticsCampaignStats", "EmailCampaignStatistics" },
                          { "EmailEventReport", "EmailEvents" },
                          { "EmailEventReport_Events", "EmailEvents" },
                          { "emailExportRecipients", "EmailCampaignRecipientsByCampaignId" },
                          { "Folder", "FolderById" },
                          { "FolderLists", "ListsByFolderId" },
                          { "InboundEmailAttachment", "InboundEmailAttachmentByToken" },
                          { "InvitedUsersList", "InvitedUsers" },
                          { "Ips", "IpAddresses" },
                          { "Ips_Ips", "IpAddresses" },
                          { "IpsFromSender", "IpAddressesBySenderId" },
                          { "IpsFromSender_Ips", "IpAddressesBySenderId" },
                          { "List", "ListById" },
                          { "List_CampaignStats", "ListCampaignStatisticsByListId" },
                          { "ListOfTierGroups_ItemsTierOrder", "TierGroupItemsByPid" },
                          { "LoyaltyProgramInfo", "LoyaltyProgramsByPid" },
                          { "LoyaltyProgramTier", "LoyaltyProgramTiersByPid" },
                          { "LPList", "LoyaltyPrograms" },
                          { "ParameterSubscriptionInfo", "ParameterSubscriptionById" },
                          { "ParameterSubscriptionInfo_Reward", "ParameterSubscriptionRewardsByPid" },
                          { "ParameterSubscriptionInfo_Tier", "ParameterSubscriptionTiersByPid" },
                          { "PaymentRequest", "PaymentRequestsById" },
                          { "Process", "BackgroundProcessById" },
                          { "Processes", "BackgroundProcesses" },
                          { "ProductInfo", "ProductById" },
                          { "records", "Records" },
                          { "records_RecordsAssociations", "RecordAssociations" },
                          { "Senders_Senders", "Senders" },
                          { "Senders_SendersIps", "SenderIpAddresses" },
                          { "SharedTemplateUrl", "SharedTemplateUrlByCampaignId" },
                          { "SmsCampaign", "SmsCampaignById" },
                          { "SmsCampaigns_CampaignsRecipientsExclusionLists", "SmsCampaignRecipientExclusionLists" },
                          { "SmsCampaigns_CampaignsRecipientsLists", "SmsCampaignRecipientLists" },
                          { "SmsEvents_Events", "SmsEvents" },
                          { "SmtpReport", "SmtpReports" },
                          { "SmtpReport_Reports", "SmtpReports" },
                          { "SmtpTemplate", "SmtpTemplateById" },
                          { "SsoToken", "SsoTokenByChildId" },
                          { "TierGroup", "TierGroupByPidAndGid" },
                          { "TierGroup_TierOrder", "TierGroupOrdersByPidAndGid" },
                          { "TransacAggregatedSmsReport", "TransactionAggregatedSmsReports" },
                          { "TransacEmailContent", "TransactionEmailContentByUuuid" },
                          { "TransacEmailsList", "TransactionEmailsByEmail" },
                          { "TransacSmsReport", "TransactionalSmsReports" },
                          { "TransacSmsReport_Reports", "TransactionSmsReports" },
                          { "UserPermission", "UserPermissionsByEmail" },
                          { "Webhook", "WebhookById" },
                          { "Webhook_Events", "WebhookEventsByWebhookId" },
                          { "WhatsAppCampaign", "WhatsAppCampaignById" },
                          { "WhatsAppConfig", "WhatsAppConfigurations" },
                          { "WhatsappEventReport", "WhatsappEventReports" },
                        };

    // Brevo uses rare column identifiers.
    INTERKIT_TO_API_COLUMNS = new Dictionary<string, string>
                              {
                              };

    // Opschonen operations from Draritix Interkit.
    SkippedOperationPrefixes = new[]
      {
        "add",
        "associate",
        "create",
        "delete",
        "dissociate",
        "export",
        "import",
        "remove",
        "request",
        "send",
        "update",
        "upload"
      };

    // Views resulting from Interkit or internal views not being in the underlying metadata.
    ContactEndpoints = new[]
      {
        ("Brevo.Contacts.Contacts", true),
        ("Brevo.Contacts.ContactInfoByEmail", true),
        ("Brevo.Contacts.ContactsByListId", true),
        ("Brevo.Contacts.ContactDetailAdminUnsubscriptionsByEmail", false),
        ("Brevo.Contacts.ContactDetailClickStatisticsByEmail", false),
        ("Brevo.Contacts.ContactDetailComplaintStatisticsByEmail", false),
        ("Brevo.Contacts.ContactDetailDeliveryStatisticsByEmail", false),
        ("Brevo.Contacts.ContactDetailHardBounceStatisticsByEmail", false),
        ("Brevo.Contacts.ContactDetailLinkClickStatisticsByEmail", false),
        ("Brevo.Contacts.ContactDetailMessageSentStatisticsByEmail", false),
        ("Brevo.Contacts.ContactDetailOpenStatisticsByEmail", false),
        ("Brevo.Contacts.ContactDetailSoftBounceStatisticsByEmail", false),
        ("Brevo.Contacts.ContactDetailTransactionAttributesByEmail", false),
        ("Brevo.Contacts.ContactDetailUserUnsubscriptionsByEmail", false),
      };

    // Views resulting from Interkit or internal views not being in the underlying metadata.
    CompanyEndpoints = new[]
      {
        ("Brevo.Companies.Companies", true),
        ("Brevo.Companies.CompaniesById", false),
        ("Brevo.Companies.Companies_ItemsLinkedContactsIds", false),
        ("Brevo.Companies.Companies_ItemsLinkedDealsIds", false),
        ("Brevo.Companies.Companies_LinkedContactsIdsById", false),
        ("Brevo.Companies.Companies_LinkedDealsIdsById", false),
      };

    // Views resulting from Interkit or internal views not being in the underlying metadata.
    DealEndpoints = new[]
      {
        ("Brevo.Deals.CrmDeals", true),
        ("Brevo.Deals.CrmDealsById", false),
        ("Brevo.Deals.Crm_ItemsLinkedCompaniesIdsDeals", false),
        ("Brevo.Deals.Crm_ItemsLinkedContactsIdsDeals", false),
        ("Brevo.Deals.CrmDeals_LinkedCompaniesIdsById", false),
        ("Brevo.Deals.CrmDeals_LinkedContactsIdsById", false),
      };

    // Each key is a request path template written exactly as in the API description, leading slash
    // and braces included, and the default string comparer makes the lookup ordinal and
    // case-sensitive. The inner map goes from the name of a path placeholder to the key columns
    // whose value can fill it. An array holds more than one column only for
    // "/contacts/{identifier}". There the one path value is matched against both id and
    // EmailColumn, so a contact can be addressed either way. For "/smtp/blockedContacts/{email}"
    // the placeholder is spelled email in the path, but the inner key and its column are
    // EmailColumn. Changing that constant therefore changes this entry too. The collection
    // initializer calls Add, so a second entry with the same path, or the same placeholder within
    // one path, throws while the type is being initialised.
    PathParameterMap =
      new Dictionary<string, Dictionary<string, string[]>>
      {
        {
          "/contacts/lists/{listId}",
          new Dictionary<string, string[]>
          {
            { "listId", new[] { "id" } }
          }
        },
        {
          "/emailCampaigns/{campaignId}", new Dictionary<string, string[]>
                                          {
                                            { "campaignId", new[] { "id" } }
                                          }
        },
        {
          "/smtp/log/{identifier}", new Dictionary<string, string[]>
                                    {
                                      { "identifier", new[] { "id" } }
                                    }
        },
        {
          "/smtp/templates/{templateId}", new Dictionary<string, string[]>
                                          {
                                            { "templateId", new[] { "id" } }
                                          }
        },
        {
          "/smtp/blockedContacts/{email}", new Dictionary<string, string[]>
                                           {
                                             { EmailColumn, new[] { EmailColumn } }
                                           }
        },
        {
          "/smtp/blockedDomains/{domain}", new Dictionary<string, string[]>
                                           {
                                             { "domain", new[] { "domain" } }
                                           }
        },
        {
          "/contacts/{identifier}",
          new Dictionary<string, string[]>
          {
            { "identifier", new[] { "id", EmailColumn } }
          }
        },
        {
          "/contacts/folders/{folderId}",
          new Dictionary<string, string[]>
          {
            { "folderId", new[] { "id" } }
          }
        },
        {
          "/smsCampaigns/{campaignId}", new Dictionary<string, string[]>
                                        {
                                          { "campaignId", new[] { "id" } }
                                        }
        },
        {
          "/whatsappCampaigns/{campaignId}", new Dictionary<string, string[]>
                                             {
                                               { "campaignId", new[] { "id" } }
                                             }
        },
        {
          "/senders/{senderId}", new Dictionary<string, string[]>
                                 {
                                   { "senderId", new[] { "id" } }
                                 }
        },
        {
          "/webhooks/{webhookId}", new Dictionary<string, string[]>
                                   {
                                     { "webhookId", new[] { "id" } }
                                   }
        },
      };
  }
}
