/*
 * Holds the fixed metadata for this part of the provider class in static fields, with no methods
 * of its own. Three arrays of string tuples name table links as (group, table, column) → (parent
 * or lookup group, table, column or note): plain foreign keys, links that can point to more than
 * one parent, and links that match on a text value. A glossary of Pipedrive business terms names
 * tables in the same Group.Table form. A list maps record kinds to their custom-field resource
 * paths. A shared lock, three fixed dates and two compiled regular expressions complete it; all
 * are set up once per type, before first use.
 */
using System;
using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Pipedrive;

/// <summary>
/// Draritix Data Provider for Pipedrive.
/// </summary>
public partial class PipedriveProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Plain foreign keys. Each tuple says that the child column (tableGroup, tableName,
    /// columnName) holds the value of primaryKeyColumnName in parent (tableGroupParent,
    /// tableNameParent). For example, ("Deals", "Stages"...) reads: a Deals.Deals row with stage_id
    /// 7 points to the Pipelines.Stages row whose id is 7. The parent column is usually id, but not
    /// always: currency columns point to Settings.Currencies.code, Activities.type to
    /// ActivityTypes.key_string, and each *FieldOptions.field_code to the matching
    /// *Fields.field_code. Self-links such as Tasks.parent_task_id, Roles.parent_role_id and
    /// CurrentUsers.id → Users.id live here too. Archived tables repeat the links of their live
    /// tables. The readonly modifier guards only the reference, so the array elements can still be
    /// changed.
    /// </summary>
    static private readonly (string tableGroup, string tableName, string columnName, string tableGroupParent, string tableNameParent, string primaryKeyColumnName)[] ForeignKeyRelations = new (string tableGroup, string tableName, string columnName, string tableGroupParent, string tableNameParent, string primaryKeyColumnName)[]
    {
        // FKs
        ("Deals", "Deals", "person_id", "Contacts", "Persons", "id"),
        ("Deals", "Deals", "org_id", "Contacts", "Organizations", "id"),
        ("Deals", "Deals", "pipeline_id", "Pipelines", "Pipelines", "id"),
        ("Deals", "Deals", "stage_id", "Pipelines", "Stages", "id"),
        ("Deals", "Deals", "owner_id", "Users", "Users", "id"),
        ("Deals", "ArchivedDeals", "person_id", "Contacts", "Persons", "id"),
        ("Deals", "ArchivedDeals", "org_id", "Contacts", "Organizations", "id"),
        ("Deals", "ArchivedDeals", "pipeline_id", "Pipelines", "Pipelines", "id"),
        ("Deals", "ArchivedDeals", "stage_id", "Pipelines", "Stages", "id"),
        ("Deals", "ArchivedDeals", "owner_id", "Users", "Users", "id"),
        ("Deals", "DealProducts", "deal_id", "Deals", "Deals", "id"),
        ("Deals", "DealProducts", "product_id", "Products", "Products", "id"),
        ("Contacts", "Persons", "org_id", "Contacts", "Organizations", "id"),
        ("Contacts", "Persons", "owner_id", "Users", "Users", "id"),
        ("Contacts", "Organizations", "owner_id", "Users", "Users", "id"),
        ("Activities", "Activities", "org_id", "Contacts", "Organizations", "id"),
        ("Activities", "Activities", "person_id", "Contacts", "Persons", "id"),
        ("Activities", "Activities", "owner_id", "Users", "Users", "id"),
        ("Activities", "Activities", "creator_user_id", "Users", "Users", "id"),
        ("Activities", "CallLogs", "person_id", "Contacts", "Persons", "id"),
        ("Activities", "CallLogs", "org_id", "Contacts", "Organizations", "id"),
        ("Activities", "CallLogs", "user_id", "Users", "Users", "id"),
        ("Products", "Products", "owner_id", "Users", "Users", "id"),
        ("Pipelines", "Stages", "pipeline_id", "Pipelines", "Pipelines", "id"),
        ("Leads", "Leads", "person_id", "Contacts", "Persons", "id"),
        ("Leads", "Leads", "organization_id", "Contacts", "Organizations", "id"),
        ("Leads", "Leads", "owner_id", "Users", "Users", "id"),
        ("Notes", "Notes", "person_id", "Contacts", "Persons", "id"),
        ("Notes", "Notes", "org_id", "Contacts", "Organizations", "id"),
        ("Notes", "Notes", "user_id", "Users", "Users", "id"),
        ("Deals", "Deals", "currency", "Settings", "Currencies", "code"),
        ("Deals", "ArchivedDeals", "currency", "Settings", "Currencies", "code"),
        ("Deals", "DealProducts", "currency", "Settings", "Currencies", "code"),
        ("Leads", "Leads", "creator_id", "Users", "Users", "id"),
        ("Leads", "Leads", "value_currency", "Settings", "Currencies", "code"),
        ("Leads", "Leads", "next_activity_id", "Activities", "Activities", "id"),
        ("Leads", "ArchivedLeads", "person_id", "Contacts", "Persons", "id"),
        ("Leads", "ArchivedLeads", "organization_id", "Contacts", "Organizations", "id"),
        ("Leads", "ArchivedLeads", "owner_id", "Users", "Users", "id"),
        ("Leads", "ArchivedLeads", "creator_id", "Users", "Users", "id"),
        ("Leads", "ArchivedLeads", "value_currency", "Settings", "Currencies", "code"),
        ("Activities", "Activities", "type", "Activities", "ActivityTypes", "key_string"),
        ("Activities", "CallLogs", "activity_id", "Activities", "Activities", "id"),
        ("Notes", "Notes", "last_update_user_id", "Users", "Users", "id"),
        ("Notes", "Notes", "task_id", "Projects", "Tasks", "id"),
        ("Notes", "Files", "person_id", "Contacts", "Persons", "id"),
        ("Notes", "Files", "org_id", "Contacts", "Organizations", "id"),
        ("Notes", "Files", "product_id", "Products", "Products", "id"),
        ("Notes", "Files", "activity_id", "Activities", "Activities", "id"),
        ("Notes", "Files", "user_id", "Users", "Users", "id"),
        ("Settings", "Filters", "user_id", "Users", "Users", "id"),
        ("Settings", "Webhooks", "user_id", "Users", "Users", "id"),
        ("Settings", "Webhooks", "owner_id", "Users", "Users", "id"),
        ("Goals", "Goals", "owner_id", "Users", "Users", "id"),
        ("Users", "Users", "role_id", "Users", "Roles", "id"),
        ("Users", "CurrentUsers", "role_id", "Users", "Roles", "id"),
        ("Users", "CurrentUsers", "id", "Users", "Users", "id"),
        ("Users", "Roles", "parent_role_id", "Users", "Roles", "id"),
        ("Users", "LegacyTeams", "manager_id", "Users", "Users", "id"),
        ("Users", "LegacyTeams", "created_by_user_id", "Users", "Users", "id"),
        ("Fields", "LeadFields", "created_by_user_id", "Users", "Users", "id"),
        ("Fields", "LeadFields", "last_updated_by_user_id", "Users", "Users", "id"),
        ("Fields", "DealFieldOptions", "field_code", "Fields", "DealFields", "field_code"),
        ("Fields", "PersonFieldOptions", "field_code", "Fields", "PersonFields", "field_code"),
        ("Fields", "OrganizationFieldOptions", "field_code", "Fields", "OrganizationFields", "field_code"),
        ("Fields", "ProductFieldOptions", "field_code", "Fields", "ProductFields", "field_code"),
        ("Fields", "ProjectFieldOptions", "field_code", "Fields", "ProjectFields", "field_code"),
        ("Projects", "Projects", "board_id", "Projects", "Boards", "id"),
        ("Projects", "Projects", "owner_id", "Users", "Users", "id"),
        ("Projects", "Projects", "template_id", "Projects", "ProjectTemplates", "id"),
        ("Projects", "ArchivedProjects", "board_id", "Projects", "Boards", "id"),
        ("Projects", "ArchivedProjects", "owner_id", "Users", "Users", "id"),
        ("Projects", "Tasks", "assignee_id", "Users", "Users", "id"),
        ("Projects", "Tasks", "creator_id", "Users", "Users", "id"),
        ("Projects", "Tasks", "parent_task_id", "Projects", "Tasks", "id"),
        ("Projects", "ProjectTemplates", "owner_id", "Users", "Users", "id"),
        ("Projects", "ProjectTemplates", "projects_board_id", "Projects", "Boards", "id"),
    };

    /// <summary>
    /// Links that cannot be one strict foreign key, because a single child column can point to
    /// several parents. Such a column therefore gets one tuple per possible parent, with the same
    /// note on each. A deal_id, lead_id or project_id is either in the live table or in its
    /// archived twin. Other columns are polymorphic and are told apart by a type column named in
    /// the note. For example, a RecentChangesBySinceTimestamp row with item 'deal' and id 42 points
    /// to Deals.Deals id 42, and its id column alone has twelve possible parents. The tuples carry
    /// no parent key column, only the note.
    /// </summary>
    static private readonly (string tableGroup, string tableName, string columnName, string tableGroupParent, string tableNameParent, string note)[] ForeignKeyRelationsWithNotes = new (string tableGroup, string tableName, string columnName, string tableGroupParent, string tableNameParent, string note)[]
    {
        ("Activities", "Activities", "deal_id", "Deals", "Deals", "The deal, in Deals or, once archived, in ArchivedDeals; a deleted deal stays readable for 30 days with status 'deleted'."),
        ("Activities", "Activities", "deal_id", "Deals", "ArchivedDeals", "The deal, in Deals or, once archived, in ArchivedDeals; a deleted deal stays readable for 30 days with status 'deleted'."),
        ("Activities", "Activities", "lead_id", "Leads", "Leads", "The lead, in Leads or, once archived, in ArchivedLeads."),
        ("Activities", "Activities", "lead_id", "Leads", "ArchivedLeads", "The lead, in Leads or, once archived, in ArchivedLeads."),
        ("Activities", "CallLogs", "deal_id", "Deals", "Deals", "The deal, in Deals or, once archived, in ArchivedDeals; a deleted deal stays readable for 30 days with status 'deleted'."),
        ("Activities", "CallLogs", "deal_id", "Deals", "ArchivedDeals", "The deal, in Deals or, once archived, in ArchivedDeals; a deleted deal stays readable for 30 days with status 'deleted'."),
        ("Activities", "CallLogs", "lead_id", "Leads", "Leads", "The lead, in Leads or, once archived, in ArchivedLeads."),
        ("Activities", "CallLogs", "lead_id", "Leads", "ArchivedLeads", "The lead, in Leads or, once archived, in ArchivedLeads."),
        ("Notes", "Notes", "deal_id", "Deals", "Deals", "The deal, in Deals or, once archived, in ArchivedDeals; a deleted deal stays readable for 30 days with status 'deleted'."),
        ("Notes", "Notes", "deal_id", "Deals", "ArchivedDeals", "The deal, in Deals or, once archived, in ArchivedDeals; a deleted deal stays readable for 30 days with status 'deleted'."),
        ("Notes", "Notes", "lead_id", "Leads", "Leads", "The lead, in Leads or, once archived, in ArchivedLeads."),
        ("Notes", "Notes", "lead_id", "Leads", "ArchivedLeads", "The lead, in Leads or, once archived, in ArchivedLeads."),
        ("Notes", "Files", "deal_id", "Deals", "Deals", "The deal, in Deals or, once archived, in ArchivedDeals; a deleted deal stays readable for 30 days with status 'deleted'."),
        ("Notes", "Files", "deal_id", "Deals", "ArchivedDeals", "The deal, in Deals or, once archived, in ArchivedDeals; a deleted deal stays readable for 30 days with status 'deleted'."),
        ("Notes", "Files", "lead_id", "Leads", "Leads", "The lead, in Leads or, once archived, in ArchivedLeads."),
        ("Notes", "Files", "lead_id", "Leads", "ArchivedLeads", "The lead, in Leads or, once archived, in ArchivedLeads."),
        ("Notes", "NoteCommentsByNoteId", "object_id", "Notes", "Notes", "The note commented on, when object_type is 'note'."),
        ("Deals", "DealParticipantsByDealId", "related_item_id", "Deals", "Deals", "The deal the participant takes part in, when related_item_type is 'deal'."),
        ("Contacts", "PersonPicturesByPersonId", "item_id", "Contacts", "Persons", "The person of the picture, when item_type is 'person'."),
        ("Settings", "RecentChangesBySinceTimestamp", "id", "Activities", "Activities", "The changed row of Activities, when item is 'activity'."),
        ("Settings", "RecentChangesBySinceTimestamp", "id", "Activities", "ActivityTypes", "The changed row of ActivityTypes, when item is 'activityType'."),
        ("Settings", "RecentChangesBySinceTimestamp", "id", "Deals", "Deals", "The changed row of Deals, when item is 'deal'."),
        ("Settings", "RecentChangesBySinceTimestamp", "id", "Notes", "Files", "The changed row of Files, when item is 'file'."),
        ("Settings", "RecentChangesBySinceTimestamp", "id", "Settings", "Filters", "The changed row of Filters, when item is 'filter'."),
        ("Settings", "RecentChangesBySinceTimestamp", "id", "Notes", "Notes", "The changed row of Notes, when item is 'note'."),
        ("Settings", "RecentChangesBySinceTimestamp", "id", "Contacts", "Organizations", "The changed row of Organizations, when item is 'organization'."),
        ("Settings", "RecentChangesBySinceTimestamp", "id", "Contacts", "Persons", "The changed row of Persons, when item is 'person'."),
        ("Settings", "RecentChangesBySinceTimestamp", "id", "Pipelines", "Pipelines", "The changed row of Pipelines, when item is 'pipeline'."),
        ("Settings", "RecentChangesBySinceTimestamp", "id", "Products", "Products", "The changed row of Products, when item is 'product'."),
        ("Settings", "RecentChangesBySinceTimestamp", "id", "Pipelines", "Stages", "The changed row of Stages, when item is 'stage'."),
        ("Settings", "RecentChangesBySinceTimestamp", "id", "Users", "Users", "The changed row of Users, when item is 'user'."),
        ("Projects", "Tasks", "project_id", "Projects", "Projects", "The project, in Projects or, once archived, in ArchivedProjects."),
        ("Projects", "Tasks", "project_id", "Projects", "ArchivedProjects", "The project, in Projects or, once archived, in ArchivedProjects."),
        ("Activities", "Activities", "project_id", "Projects", "Projects", "The project, in Projects or, once archived, in ArchivedProjects."),
        ("Activities", "Activities", "project_id", "Projects", "ArchivedProjects", "The project, in Projects or, once archived, in ArchivedProjects."),
        ("Notes", "Notes", "project_id", "Projects", "Projects", "The project, in Projects or, once archived, in ArchivedProjects."),
        ("Notes", "Notes", "project_id", "Projects", "ArchivedProjects", "The project, in Projects or, once archived, in ArchivedProjects."),
        ("Notes", "Files", "project_id", "Projects", "Projects", "The project, in Projects or, once archived, in ArchivedProjects."),
        ("Notes", "Files", "project_id", "Projects", "ArchivedProjects", "The project, in Projects or, once archived, in ArchivedProjects."),
        ("Deals", "Deals", "source_lead_id", "Leads", "Leads", "The lead the deal was converted from, in Leads or, once archived, in ArchivedLeads."),
        ("Deals", "Deals", "source_lead_id", "Leads", "ArchivedLeads", "The lead the deal was converted from, in Leads or, once archived, in ArchivedLeads."),
        ("Deals", "ArchivedDeals", "source_lead_id", "Leads", "Leads", "The lead the deal was converted from, in Leads or, once archived, in ArchivedLeads."),
        ("Deals", "ArchivedDeals", "source_lead_id", "Leads", "ArchivedLeads", "The lead the deal was converted from, in Leads or, once archived, in ArchivedLeads."),
        ("Leads", "Leads", "source_deal_id", "Deals", "Deals", "The deal the lead was converted from, in Deals or, once archived, in ArchivedDeals."),
        ("Leads", "Leads", "source_deal_id", "Deals", "ArchivedDeals", "The deal the lead was converted from, in Deals or, once archived, in ArchivedDeals."),
        ("Leads", "ArchivedLeads", "source_deal_id", "Deals", "Deals", "The deal the lead was converted from, in Deals or, once archived, in ArchivedDeals."),
        ("Leads", "ArchivedLeads", "source_deal_id", "Deals", "ArchivedDeals", "The deal the lead was converted from, in Deals or, once archived, in ArchivedDeals."),
    };

    /// <summary>
    /// Columns that match a lookup table on a descriptive text value rather than on a key; the last
    /// tuple field names the lookup column. For example, a Leads.Leads row whose source_name equals
    /// the name of a Leads.LeadSources row belongs to that source, and the same goes for origin on
    /// deals and leads, live or archived. The last tuple is in the same shape but links
    /// Statistics.DealSummaries.currency to Settings.Currencies.code. A value with no matching row
    /// simply has no lookup partner, since the match is on text.
    /// </summary>
    static private readonly (string tableGroup, string tableName, string columnName, string tableGroupLookup, string tableNameLookup, string lookupColumnName)[] LeadSourceMappings = new (string tableGroup, string tableName, string columnName, string tableGroupLookup, string tableNameLookup, string lookupColumnName)[]
    {
        ("Deals", "Deals", "origin", "Leads", "LeadSources", "name"),
        ("Deals", "ArchivedDeals", "origin", "Leads", "LeadSources", "name"),
        ("Leads", "Leads", "origin", "Leads", "LeadSources", "name"),
        ("Leads", "ArchivedLeads", "origin", "Leads", "LeadSources", "name"),
        ("Leads", "Leads", "source_name", "Leads", "LeadSources", "name"),
        ("Leads", "ArchivedLeads", "source_name", "Leads", "LeadSources", "name"),
        ("Statistics", "DealSummaries", "currency", "Settings", "Currencies", "code"),
    };

    /// <summary>
    /// Business glossary of 22 terms, from Company to Goal. Each ProviderGlossaryTerm gets its
    /// name, a one-sentence definition and a longer explanation, in that order. Most explanations
    /// end with a parenthesis naming tables or columns as Group.Table, such as Deals.Deals or
    /// Pipelines.Stages, written in the same group and table names used by the relation arrays
    /// above. Renaming a table therefore also means editing these texts, because nothing checks
    /// that they still match. The order of the terms in the array is the order passed to the
    /// ProviderGlossary constructor.
    /// </summary>
    static private readonly ProviderGlossary BusinessGlossary = new ProviderGlossary(new ProviderGlossaryTerm[]
    {
        new ProviderGlossaryTerm(
            "Company",
            "One Pipedrive account of an organisation, with its own web address, users, contacts, deals and settings.",
            "All data in Pipedrive belongs to a company, and one company never sees the data of another. A company is reached at a domain of its own below pipedrive.com, and its plan, such as Lite, Growth, Premium or Ultimate, decides which features exist, for example recurring revenue on deals, custom visibility groups or projects. Each company has a daily budget of API tokens shared by all its integrations; every request costs tokens depending on its kind. A connection uses the token of one user in one company and sees what that user may see (table Users.CurrentUsers)."),

        new ProviderGlossaryTerm(
            "User",
            "A person of the own organisation who logs on to the company, owns records and plans activities.",
            "Users are the sales people, managers and administrators of the company, not its customers. A user has a language, a default currency and a time zone, and is active until deactivated. What a user may do is set by a permission set; what a user may see follows from the visibility of each record and the visibility group the user belongs to. Most records have an owner, which is a user, and for a deal the owner is the one credited when it is won or lost (tables Users.Users, Users.PermissionSets and Users.Roles)."),

        new ProviderGlossaryTerm(
            "Visibility",
            "The setting of a deal, lead, person, organisation or product that decides which users of the company can see it.",
            "Each of these records has a visibility. On the smaller plans it is either the owner of the record or all users; on the larger plans it can also be the visibility group of the owner, with or without the groups below it. The owner, the followers and the administrators of the company always see a record. Visibility groups are a tree of groups of users kept by the administrators. Because a connection reads as one user, the visibility of records decides which rows it returns (column visible_to of tables such as Deals.Deals and Contacts.Persons)."),

        new ProviderGlossaryTerm(
            "Person",
            "An individual a company has contact with, such as a buyer or decision maker, linked to at most one organisation.",
            "Persons and organisations together are the contacts of Pipedrive. A person has names, e-mail addresses and telephone numbers, an owner and a visibility, and can work for one organisation. Deals, leads, activities, notes and files can be linked to a person, and the history of a person shows all of these in time order. Two persons that turn out to be the same can be merged, keeping the data of both; the package pipedrive has merge_persons for this (tables Contacts.Persons and Contacts.PersonUpdatesByPersonId)."),

        new ProviderGlossaryTerm(
            "Organization",
            "A company or other body that persons work for and that deals are made with.",
            "An organisation has a name, an address, an owner and a visibility, and can have any number of persons and open deals. Organisations can be related to each other, for instance as parent and daughter. Like persons they carry custom fields and a history of activities, notes, e-mails and changes, and duplicates can be merged with merge_organizations of the package pipedrive. Pipedrive spells the word with a z in its data and screens (tables Contacts.Organizations and Contacts.OrganizationRelationshipsByOrganizationId)."),

        new ProviderGlossaryTerm(
            "Lead",
            "A potential deal that is not yet qualified, kept in the leads inbox until it is turned into a deal or archived.",
            "A lead has a title, an owner, a person or an organisation, a source, labels, a potential value and an expected close date, but no pipeline or stage. Leads are reviewed in a separate inbox, which keeps the pipeline free of opportunities that are not yet real. A qualified lead is converted into a deal, and a deal can be turned back into a lead; the conversion runs in the background and its outcome can be read afterwards. A lead that is not pursued is archived with a reason. The package pipedrive has convert_lead_to_deal and convert_deal_to_lead (tables Leads.Leads, Leads.ArchivedLeads and Leads.LeadConversionStatusesByLeadId)."),

        new ProviderGlossaryTerm(
            "Deal",
            "A sales opportunity with a person or organisation, which moves through the stages of a pipeline until it is won or lost.",
            "A deal has a title, an owner, a value in a currency, a person and an organisation, an expected close date and a probability. It is in one stage of one pipeline at a time. Its status is open while it is pursued, and won or lost once it is decided, with the time of that decision and, for a lost deal, the reason. Products, activities, notes, files, e-mails, participants and followers hang off the deal. A deal made from a lead keeps a reference to that lead. On the larger plans a deal also shows recurring and contract value (tables Deals.Deals and Deals.DealUpdatesByDealId)."),

        new ProviderGlossaryTerm(
            "Deal Status",
            "Whether a deal is open, won, lost or deleted; archiving a deal is a separate flag on top of its status.",
            "An open deal is still being pursued. Marking a deal won or lost closes it and records the moment, and the close time is kept apart from the won and lost times. Deleting a deal does not remove it at once: for 30 days it can still be listed by filtering on the status deleted. Archiving takes a deal out of the regular lists while keeping it, and archived deals are read from a table of their own; the list of archived deals knows only the statuses open, won and lost (tables Deals.Deals and Deals.ArchivedDeals)."),

        new ProviderGlossaryTerm(
            "Pipeline",
            "An ordered series of stages that deals pass through for one kind of sales process; a company can have several.",
            "A pipeline models how a company sells, for instance one for new customers and one for renewals. Each has its own stages and can use the probabilities of its stages for weighted forecasts or not. Pipedrive reports per pipeline how deals move between stages and which share of them reaches the next stage over a period (tables Pipelines.Pipelines, Pipelines.PipelineConversionStatisticsByPipelineId and Pipelines.PipelineMovementStatisticsByPipelineId)."),

        new ProviderGlossaryTerm(
            "Stage",
            "One step of a pipeline, with a position, a probability of winning, and an optional number of days after which deals rot.",
            "The stages of a pipeline are ordered from the first step to the last before the sale closes. Moving a deal to the next stage is the main daily action in Pipedrive, and the time of the last move is kept on the deal. A stage carries a probability, used for the weighted value of the deals in it, and can switch on rotting (tables Pipelines.Stages and Deals.Deals)."),

        new ProviderGlossaryTerm(
            "Rotting",
            "The marking of a deal that has stayed in its stage without any update for longer than that stage allows.",
            "A stage can set a number of days after which a deal that has not been updated is considered rotten. Pipedrive then marks the deal as rotten, so the owner can follow it up. Rotting is a signal, not a change of state: the deal keeps its status and stage. Rotting is switched on or off per stage (columns is_deal_rot_enabled and days_to_rotten of Pipelines.Stages)."),

        new ProviderGlossaryTerm(
            "Activity",
            "Something to do or done for a sale, such as a call, meeting or task, with a type, a due date and a done flag.",
            "An activity has a subject, a type, a due date and time, a duration, an owner and participants, and is either still to do or done. It can be linked to a deal, a lead, a person, an organisation and a project; linking it to a deal also links the person and organisation of that deal. Activities can mark the owner as busy in the calendar and can hold a location and a conference link. The types are a list of the company, which can be extended beyond calls, meetings and tasks. Telephone calls can also be logged separately (tables Activities.Activities, Activities.ActivityTypes and Activities.CallLogs)."),

        new ProviderGlossaryTerm(
            "Product",
            "A good or service the company sells, with a code, a unit, a tax percentage and prices in one or more currencies.",
            "Products form the catalogue of the company. A product can have variations, a category, an owner and a visibility, and can be switched off for use on deals. On the larger plans a product can also be billed at a frequency, such as monthly, for a number of cycles. A product can be duplicated with duplicate_product of the package pipedrive (tables Products.Products and Products.ProductVariationsByProductId)."),

        new ProviderGlossaryTerm(
            "Deal Product",
            "A product added to a deal, with its own quantity, price, discount and tax, which together make up the value of the deal.",
            "Adding products to a deal records what is being sold: each line has a product, optionally a variation, a quantity, a price, a discount as an amount or a percentage, and a tax method. The price can differ from the catalogue price. The lines of a deal are ordered, and a deal can also carry discounts of its own. From the products side it shows in which deals a product is sold (tables Deals.DealProducts, Deals.DealDiscountsByDealId and Products.ProductDealsByProductId)."),

        new ProviderGlossaryTerm(
            "Participant",
            "A person, besides the main contact, who takes part in a deal, such as a colleague of the buyer.",
            "A deal has one main person but often involves more people at the customer. These are added to the deal as participants. Participants are persons, not users, which sets them apart from followers; the changes to the participants are kept (tables Deals.DealParticipantsByDealId and Deals.DealParticipantChangesByDealId)."),

        new ProviderGlossaryTerm(
            "Follower",
            "A user who follows a deal, person, organisation, product or other user, to be kept informed of its changes.",
            "Following a record keeps a user other than the owner informed of its updates. When the visibility of a record is limited to its owner, its followers can still see it. Followers are users, not customers. Pipedrive keeps who followed what and since when (tables such as Deals.DealFollowersByDealId, Contacts.PersonFollowersByPersonId and Products.ProductFollowersByProductId)."),

        new ProviderGlossaryTerm(
            "Label",
            "A coloured marker put on deals, leads, persons, organisations or projects, used to group and filter them.",
            "Labels are kept by the company per kind of record, each with a name and a colour. A record can have several. They have no effect on the process and serve to select records in filters and views (tables Leads.LeadLabels and column label_ids of Deals.Deals)."),

        new ProviderGlossaryTerm(
            "Note",
            "A free text written on a deal, lead, person, organisation or project, shown in its history and open to comments.",
            "Notes record what is not captured in fields, such as the outcome of a conversation. A note can be pinned on the deal, lead, person, organisation or project it belongs to, which keeps it in view there, and colleagues can comment on it. Files can be attached to the same kinds of records and to activities and notes (tables Notes.Notes, Notes.NoteCommentsByNoteId and Notes.Files)."),

        new ProviderGlossaryTerm(
            "Custom Field",
            "An extra field a company adds to deals, persons, organisations, products, projects or leads, with its own type and options.",
            "Each kind of record has its standard fields plus the custom fields the company created, such as text, numbers, amounts, dates, single and multiple choices, or a reference to a person or organisation. A custom field is identified by a generated code rather than by its name, and the options of a choice field are stored by id with a label. Fields can be made required or important per stage. Custom fields differ per company, so the same name can mean something else in another company (tables Fields.DealFields, Fields.DealFieldOptions and Fields.PersonFields)."),

        new ProviderGlossaryTerm(
            "Project",
            "Work delivered after a deal is won, planned on a board through phases, with tasks, an owner and dates.",
            "Projects are a separately subscribed part of Pipedrive for what happens after the sale. A project has a title, an owner, a start and end date, a status, a health status and labels, and is linked to deals, persons and organisations. It sits in one phase of a board, which works like a pipeline for delivery. Projects can be made from templates, broken down into tasks, and archived when finished; the package pipedrive has archive_project (tables Projects.Projects, Projects.Boards, Projects.PhasesByBoardId and Projects.Tasks)."),

        new ProviderGlossaryTerm(
            "Filter",
            "A saved set of conditions that selects deals, leads, persons, organisations, products or activities.",
            "Users build filters to make lists such as all open deals of one region above an amount. A filter applies to one kind of record and has its own visibility, so it can be kept private or shared with colleagues. Lists in the web application and many API requests can be limited to the rows of a filter (table Settings.Filters)."),

        new ProviderGlossaryTerm(
            "Goal",
            "A target for a user, a team or the company, such as a number of deals won or activities done within a period.",
            "A goal has a type, which states what is measured, such as deals won or progressed or activities completed; an assignee, which is a user, a team or the company; an interval, such as weekly or monthly; a start and end date; and a target with the metric it is tracked in, such as a count or a sum. Pipedrive tracks the results against the target per interval, and a goal can be active or not (tables Goals.Goals and Goals.GoalResultsByGoalId)."),
    });

    /// <summary>
    /// Resource paths of the custom-field metadata per kind of record.
    /// </summary>
    static private readonly (string entityType, string customFieldResourcePath)[] CustomFieldEndpoints = new (string entityType, string customFieldResourcePath)[]
    {
        ("deal", "/api/v2/dealFields"),
        ("person", "/api/v2/personFields"),
        ("organization", "/api/v2/organizationFields"),
        ("product", "/api/v2/productFields"),
        ("project", "/api/v2/projectFields"),
    };

    #region Private variables

    /// <summary>
    /// Because this field is static, one lock object is shared by every instance of the provider in
    /// the process. Code that locks on it is serialized across all connections, not per connection.
    /// As a private, dedicated object, it cannot be locked by code outside this class, so no other
    /// code can join in and block it.
    /// </summary>
    static private readonly object SyncLock = new object();

    #endregion Private variables

    #region Driver metadata review

    /// <summary>
    /// Built with the year-month-day constructor, so the time is midnight and Kind is Unspecified.
    /// A comparison with DateTime.Now or DateTime.UtcNow compares ticks only and ignores Kind.
    /// </summary>
    static private readonly DateTime DRIVER_CREATED_ON = new DateTime(2026, 10, 30);

    /// <summary>
    /// Built the same way as the creation date above: midnight, with Kind Unspecified.
    /// </summary>
    static private readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 10, 30);

    /// <summary>
    /// Also midnight with Kind Unspecified, and set to a later day than the two dates above; any
    /// code comparing these three sees that order.
    /// </summary>
    static private readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026, 12, 5);

    #endregion Driver metadata review

    /// <summary>
    /// Accepts only the exact shape of four digits, dash, two digits, dash, two digits, a single
    /// space, then two-digit hours, minutes and seconds separated by colons. It does not accept a
    /// 'T' separator, fractional seconds, a 'Z' or an offset. It checks shape, not range, so a
    /// month of 13 or an hour of 99 still matches. In .NET, \d also matches non-ASCII decimal
    /// digits, and $ also matches just before a final newline, so a value ending in "\n" passes
    /// too. Compiled and CultureInvariant, the instance is shared and safe for concurrent matching.
    /// </summary>
    private static readonly Regex DateTimeTextPattern = new Regex("^\\d{4}-\\d{2}-\\d{2} \\d{2}:\\d{2}:\\d{2}$", RegexOptions.Compiled | RegexOptions.CultureInvariant);
    /// <summary>
    /// Finds every {name} placeholder in a text, where the name is one or more lowercase ASCII
    /// letters or underscores, and group 1 captures the name without the braces. For example, in
    /// "/x/{id}/y/{field_code}", Matches yields "id" and "field_code". Uppercase letters, digits,
    /// hyphens or spaces inside the braces prevent a match, so "{dealId}" or "{item2}" is left as
    /// it is. The pattern is not anchored, so any number of placeholders in one text is found.
    /// </summary>
    private static readonly Regex PlaceholderPattern = new Regex("\\{([a-z_]+)\\}", RegexOptions.Compiled | RegexOptions.CultureInvariant);
}
