/*
 * Static tables that describe the Teamleader Focus model to the rest of the provider. The fixed
 * foreign keys and the type-dependent foreign keys are combined by the foreignKeys property into
 * view keys that point to the id of their target; the variable ones also get a condition on their
 * type column, such as lead_customer_type = 'company'. TABLE_CAPABILITIES maps a table to the
 * names of its insert, update and delete methods, and each of those names is a key of API_METHODS,
 * which holds the fields every method accepts. Every field here is static, so it is built once for
 * the type and shared by all provider instances.
 */
using System;
using System.Collections.Generic;

using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.TeamleaderFocus;

/// <summary>
/// Teamleader Focus data provider. 
/// </summary>
public partial class TeamleaderFocusProvider
    : JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Creation date of this managed driver.
    /// </summary>
    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2017, 12, 27);

    /// <summary>
    /// The reference date for the full review of the driver.
    /// </summary>
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 11, 29);

    /// <summary>
    /// Foreign keys with fixed target tables.
    /// </summary>
    private static readonly (string tableName, string columnName, string targetTableName)[] FOREIGN_KEYS =
        [
            // With fixed target table.
            new ("Companies", "business_type_id", "BusinessTypes"),
            new ("Companies", "responsible_user_id", "Users"),
            new ("Deals", "current_phase_id", "DealPhases"),
            new ("Deals", "department_id", "Departments"),
            new ("Deals", "lead_contact_person_id", "Contacts"),
            new ("Deals", "lost_reason_id", "LostReasons"),
            new ("Deals", "pipeline_id", "DealPipelines"),
            new ("Deals", "responsible_user_id", "Users"),
            new ("Deals", "source_id", "DealSources"),
            new ("Invoices", "deal_id", "Deals"),
            new ("Invoices", "department_id", "Departments"),
            new ("CreditNotes", "department_id", "Departments"),
            new ("CreditNotes", "invoice_id", "Invoices"),
            new ("Quotations", "deal_id", "Deals"),
            new ("Orders", "department_id", "Departments"),
            new ("Orders", "deal_id", "Deals"),
            new ("Events", "activity_type_id", "ActivityTypes"),
            new ("Events", "creator_id", "Users"),
            new ("Events", "task_id", "Tasks"),
            new ("EventAttendees", "event_id", "Events"),
            new ("EventLinks", "event_id", "Events"),
            new ("MeetingAttendees", "meeting_id", "Meetings"),
            new ("TimeTracking", "user_id", "Users"),
            new ("TimeTracking", "work_type_id", "WorkTypes"),
            new ("TimeTracking", "billing_info_invoice_id", "Invoices"),
            new ("TasksV2", "project_id", "ProjectsV2"),
            new ("TasksV2", "work_type_id", "WorkTypes"),
            new ("TasksV2", "group_id", "ProjectGroupsV2"),
            new ("MaterialsV2", "product_id", "Products"),
            new ("MaterialsV2", "project_id", "ProjectsV2"),
            new ("MaterialsV2", "unit_id", "UnitsOfMeasure"),
            new ("MaterialsV2", "group_id", "ProjectGroupsV2"),
            new ("Products", "unit_id", "UnitsOfMeasure"),
            new ("ProjectGroupsV2", "project_id", "ProjectsV2"),
            new ("ProjectsV2", "company_entity_id", "Departments"),
            new ("Milestones", "responsible_user_id", "Users"),
            new ("Teams", "team_lead_id", "Users"),
            new ("TeamMembers", "team_id", "Teams"),
            new ("UserTeams", "user_id", "Users"),
            new ("UserTelephones", "user_id", "Users"),
            new ("Expenses", "company_entity_id", "Departments"),
            new ("CommercialDiscounts", "department_id", "Departments"),
            new ("TaxRates", "department_id", "Departments"),
            new ("ProductCategoryLedgers", "department_id", "Departments"),
            new ("WithholdingTaxRates", "department_id", "Departments"),
            new ("CompanyEmailAddresses", "company_id", "Companies"),
            new ("CompanyTelephones", "company_id", "Companies"),
            new ("CompanyTags", "company_id", "Companies"),
            new ("ContactEmailAddresses", "contact_id", "Contacts"),
            new ("ContactTelephones", "contact_id", "Contacts"),
            new ("ContactTags", "contact_id", "Contacts"),
            new ("InvoiceTaxes", "invoice_id", "Invoices"),
            new ("CreditNoteTaxes", "credit_note_id", "CreditNotes"),
            new ("TimeTrackingMaterials", "time_id", "TimeTracking"),
            new ("ProjectAssigneesV2", "project_id", "ProjectsV2"),
            new ("ProjectCustomersV2", "project_id", "ProjectsV2"),
            new ("ProjectDealsV2", "project_id", "ProjectsV2"),
            new ("ProjectOwnersV2", "project_id", "ProjectsV2"),
            new ("ProjectQuotationsV2", "project_id", "ProjectsV2"),
            new ("Deals", "second_responsible_user_id", "Users"),
            new ("Calls", "responsible_user_id", "Users"),
            new ("Meetings", "created_by_id", "Users"),
            new ("Invoices", "subscription_id", "Subscriptions"),
        ];

    /// <summary>
    /// Foreign keys with variable table depending on type.
    /// </summary>
    private static readonly (string tableName, string columnName, string targetTableName, string typeColumnName, string typeValue)[] FOREIGN_KEYS_VARIABLE =
        [
            // With variable target table.
            new ("Deals", "lead_customer_id", "Companies", "lead_customer_type", "company"),
            new ("Deals", "lead_customer_id", "Contacts", "lead_customer_type", "contact"),
            new ("Invoices", "invoicee_customer_id", "Companies", "invoicee_customer_type", "company"),
            new ("Invoices", "invoicee_customer_id", "Contacts", "invoicee_customer_type", "contact"),
            new ("CreditNotes", "invoicee_customer_id", "Companies", "invoicee_customer_type", "company"),
            new ("CreditNotes", "invoicee_customer_id", "Contacts", "invoicee_customer_type", "contact"),
            new ("Subscriptions", "invoicee_customer_id", "Companies", "invoicee_customer_type", "company"),
            new ("Subscriptions", "invoicee_customer_id", "Contacts", "invoicee_customer_type", "contact"),
            new ("Tasks", "customer_id", "Companies", "customer_type", "company"),
            new ("Tasks", "customer_id", "Contacts", "customer_type", "contact"),
            new ("Tasks", "assignee_id", "Users", "assignee_type", "user"),
            new ("Tasks", "project_id", "ProjectsV2", "project_type", "nextgenProject"),
            new ("Orders", "assignee_id", "Users", "assignee_type", "user"),
            new ("TimeTracking", "subject_id", "Tasks", "subject_type", "todo"),
            new ("TimeTracking", "subject_id", "Companies", "subject_type", "company"),
            new ("EventAttendees", "id", "Users", "type", "user"),
            new ("EventAttendees", "id", "Contacts", "type", "contact"),
            new ("EventLinks", "id", "Contacts", "type", "contact"),
            new ("EventLinks", "id", "Companies", "type", "company"),
            new ("EventLinks", "id", "Deals", "type", "deal"),
            new ("MeetingAttendees", "id", "Users", "type", "user"),
            new ("MeetingAttendees", "id", "Contacts", "type", "contact"),
            new ("Expenses", "supplier_id", "Companies", "supplier_type", "company"),
            new ("Expenses", "supplier_id", "Contacts", "supplier_type", "contact"),
            new ("ProjectCustomersV2", "id", "Companies", "type", "company"),
            new ("ProjectCustomersV2", "id", "Contacts", "type", "contact"),
            new ("Calls", "assignee_id", "Users", "assignee_type", "user"),
            new ("Tickets", "assignee_id", "Users", "assignee_type", "user"),
            new ("Tickets", "customer_id", "Companies", "customer_type", "company"),
            new ("Tickets", "customer_id", "Contacts", "customer_type", "contact"),
            new ("Meetings", "customer_id", "Companies", "customer_type", "company"),
            new ("Meetings", "customer_id", "Contacts", "customer_type", "contact"),
        ];

    /// <summary>
    /// Base glossary for Teamleader Focus data.
    /// </summary>
    private static readonly ProviderGlossary BASE_PROVIDER_GLOSSARY =
        new ProviderGlossary([
            // Entities in REST JSON API.
            new ProviderGlossaryTerm(
                "Account",
                definition:
                "One Teamleader Focus subscription of an organisation, holding its users, customers, deals, projects and invoices.",
                documentation:
                "All data in Teamleader Focus lives in an account, and one account never sees the data of another. " +
                "Every user belongs to exactly one account, and a connection acts on behalf of one user, " +
                "so it reads what that user is allowed to see in that account. " +
                "Modules and features are switched on per account: stock management on products, editing of booked invoices, " +
                "and the choice between the current projects module and the legacy one. " +
                "Tables of a module the account lacks answer an error rather than rows (tables V2.Me and V2.Users, column account_id)."),
            new ProviderGlossaryTerm(
                "Department",
                definition:
                "A company entity within the account, such as a legal entity or trade name, that sends its own quotations and invoices.",
                documentation:
                "The user interface calls it a company entity; the API calls it a department. " +
                "Each one has its own name, address, payment details, logo, terms and document layouts, " +
                "and numbers its invoices and credit notes in a series of its own. " +
                "Tax rates and commercial discounts are also defined per department. " +
                "Contacts, companies and users are not tied to a department: they are shared by the whole account, " +
                "and a user with access to invoicing sees the invoices of every department. " +
                "A department can be archived when it is no longer used (tables V2.Departments and V2.TaxRates)."),
            new ProviderGlossaryTerm(
                "User",
                definition:
                "A colleague who logs on to the account and is responsible for customers, deals, tasks, meetings and tracked time.",
                documentation:
                "Users are the people of the own organisation, not those of customers. " +
                "A user is active or deactivated, has a language, a function and a week schedule, and can be a member of teams. " +
                "Users appear throughout the data as the responsible person of a company or deal, " +
                "the assignee of a task or ticket, an attendee of a meeting and the owner of tracked time. " +
                "Days off and closing days determine when a user is available for planning " +
                "(tables V2.Users, V2.Teams, V2.UserDaysOffByUserId and V2.ClosingDays)."),
            new ProviderGlossaryTerm(
                "Company",
                definition:
                "An organisation the account does business with, such as a customer, prospect or supplier, with its addresses and invoicing preferences.",
                documentation:
                "Teamleader Focus keeps organisations and individual people in two lists: companies and contacts. " +
                "A company has a name, a legal form, a VAT number, addresses, e-mail addresses, telephone numbers and bank details, " +
                "and preferences that apply when it is invoiced, such as a payment term, a price list, a currency " +
                "and an address for electronic invoices. A responsible user looks after it. " +
                "A company is active or deactivated rather than removed, so its history stays available " +
                "(tables V2.Companies, V2.CompanyAddressesByCompanyId and V2.BusinessTypes)."),
            new ProviderGlossaryTerm(
                "Contact",
                definition:
                "An individual person, either a private customer in their own right or someone who works at one or more companies.",
                documentation:
                "A contact can be a customer by itself, for instance a consumer, or be linked to companies. " +
                "The link to a company records the position and division of the person there and whether they are a decision maker, " +
                "and one person can be linked to several companies. Deals, quotations and invoices can be addressed " +
                "to a contact directly or to a company with a contact as the person for whose attention it is. " +
                "Like companies, contacts are active or deactivated (tables V2.Contacts and V2.ContactCompaniesByContactId)."),
            new ProviderGlossaryTerm(
                "Tag",
                definition:
                "A free label on companies and contacts, used to group and select customers, for instance for a mailing or a report.",
                documentation:
                "Tags are shared by the account: the same tag can be put on any number of companies and contacts, " +
                "and a record can carry several. They have no meaning to Teamleader Focus itself and serve to segment " +
                "the customer base, for instance by sector, region or source. A tag is added to or removed from a record on its own " +
                "rather than by changing the record (tables V2.Tags, V2.CompanyTags and V2.ContactTags)."),
            new ProviderGlossaryTerm(
                "Deal",
                definition:
                "A sales opportunity with a customer, followed from first contact to won or lost through the phases of a pipeline.",
                documentation:
                "A deal has a lead, which is a contact or a company with optionally a contact person, " +
                "a department, a responsible user, an estimated value, an expected closing date and a probability. " +
                "The estimated value times the probability is the weighted value used for forecasts. " +
                "A deal sits in one phase of one pipeline at a time and moves forward as the sale progresses; " +
                "the history of its phases is kept. Its status is new, open, won or lost; a lost deal records a reason and a remark. " +
                "Quotations, invoices and projects can refer to the deal they come from. " +
                "The package teamleader_actions has deals_move, deals_win and deals_lose " +
                "(tables V2.Deals and V2.DealPhaseHistoryByDealId)."),
            new ProviderGlossaryTerm(
                "Deal Pipeline",
                definition:
                "An ordered series of phases through which deals of one kind of sale pass; an account can have several pipelines.",
                documentation:
                "Different kinds of sales often follow different steps, such as new business against renewals. " +
                "Each pipeline holds its own phases, and every deal belongs to one pipeline. One pipeline is marked as the default. " +
                "Besides open, a pipeline can have the status pending deletion (tables V2.DealPipelines and V2.DealPhases)."),
            new ProviderGlossaryTerm(
                "Deal Phase",
                definition:
                "One step in a deal pipeline, with a probability of winning and an optional time after which a deal there needs attention.",
                documentation:
                "The phases of a pipeline are ordered from the first contact to the closing of the sale. " +
                "Each phase can carry a probability, which estimates the chance that a deal in it is won, " +
                "and a period in days or weeks after which a deal that has not moved is flagged as needing attention. " +
                "A phase can also propose follow-up actions when a deal enters it, such as planning a call, a meeting or a task. " +
                "Moving a deal to another phase is recorded with the time and the user " +
                "(tables V2.DealPhases and V2.DealPhaseHistoryByDealId)."),
            new ProviderGlossaryTerm(
                "Lost Reason",
                definition:
                "A reason, chosen from a list kept by the account, why a deal was not won; the deal can add a free remark.",
                documentation:
                "A deal that is marked as lost can refer to one reason from a list maintained in the account, " +
                "which keeps the reasons consistent enough to report on why sales fail. " +
                "A remark on the deal can explain the specific case. In a similar way, a deal can refer to a deal source " +
                "from another list of the account, recording where the opportunity came from " +
                "(tables V2.LostReasons and V2.DealSources)."),
            new ProviderGlossaryTerm(
                "Quotation",
                definition:
                "An offer to a customer for a deal, with lines, prices and totals, which the customer can accept or reject.",
                documentation:
                "A quotation always belongs to a deal and is sent from a department or a user. Its status is open " +
                "while it awaits an answer, accepted or rejected once the customer decides, expired when its validity has passed, " +
                "and it can also be closed. On expiry a quotation can be locked or left as it is. " +
                "Lines carry a product or free text, a quantity, a unit price, a discount and a tax rate, and can be grouped in sections. " +
                "The package teamleader_actions has quotations_send and quotations_accept " +
                "(tables V2.Quotations and V2.QuotationLinesById)."),
            new ProviderGlossaryTerm(
                "Invoice",
                definition:
                "A bill to a customer, which starts as a draft, becomes final when booked and is then followed until it is paid.",
                documentation:
                "A draft invoice can be changed freely. Booking it makes it final; after that it changes only " +
                "through a credit note, or through a correction of a booked invoice when the settings of the account allow it. " +
                "The status is draft, outstanding or matched, where matched means that payments cover it. " +
                "An invoice belongs to a department, is numbered within its series, and can refer to a deal, a project or a subscription. " +
                "It records its due date, a payment reference and whether it was sent and paid. " +
                "The package teamleader_actions has, among others, invoices_book, invoices_send, invoices_register_payment and invoices_credit " +
                "(tables V2.Invoices and V2.InvoiceLinesById)."),
            new ProviderGlossaryTerm(
                "Invoicee",
                definition:
                "The party an invoice, credit note or subscription is addressed to: a contact or company, optionally for the attention of a person.",
                documentation:
                "The invoicee of a document holds the name and VAT number printed on it, together with a reference to the contact or company behind it " +
                "and, for a company, optionally the contact for whose attention the document is. " +
                "The invoicee need not be the lead of the deal the invoice comes from. " +
                "Queries that relate invoices to customers join on the customer type and id of the invoicee " +
                "(columns invoicee_customer_type and invoicee_customer_id of V2.Invoices)."),
            new ProviderGlossaryTerm(
                "Credit Note",
                definition:
                "A document that cancels all or part of a booked invoice, numbered per department like invoices.",
                documentation:
                "Because a booked invoice is final, a mistake or a return is corrected with a credit note. " +
            "It can credit the invoice in full or in part, and it refers back to the invoice it corrects. " +
                "A credit note is booked from the start, has its own number in the series of its department, " +
                "and records whether and when it was settled. Like invoices it can be sent through Peppol " +
                "(tables V2.CreditNotes and V2.CreditNoteLinesByCreditNoteId)."),
            new ProviderGlossaryTerm(
                "Subscription",
                definition:
                "An agreement to invoice a customer the same lines at a fixed interval, from a start date until an optional end date.",
                documentation:
                "A subscription holds an invoicee, a department, lines and a billing cycle, which sets how often an invoice is made " +
                "and how many days in advance. For each new invoice it can leave a draft, book it, or book and send it " +
                "by e-mail or post. It records the date of its next renewal. A subscription is active until it is deactivated, " +
                "after which no further invoices follow; the invoices it made refer to it " +
                "(tables V2.Subscriptions and V2.SubscriptionLinesBySubscriptionId)."),
            new ProviderGlossaryTerm(
                "Product",
                definition:
                "A good or service with a code, description, unit and prices, used to fill the lines of quotations, orders and invoices.",
                documentation:
                "A line of a quotation, order, subscription or invoice can refer to a product. A product has a selling price " +
                "and, visible only to users with access to it, a purchase price, and can have suppliers. " +
                "With stock management on, the account tracks the amount in stock and can warn below a minimum. " +
                "Products are grouped in categories, which carry the ledger accounts for the bookkeeping. " +
                "Price lists give customers other prices, entered by hand or derived from another price list or from the purchase price " +
                "(tables V2.Products, V2.ProductCategories and V2.PriceLists)."),
            new ProviderGlossaryTerm(
                "Incoming Invoice",
                definition:
                "An invoice received from a supplier, reviewed in Teamleader Focus and then passed on to the bookkeeping.",
                documentation:
                "The purchase side of Teamleader Focus holds incoming invoices, incoming credit notes and receipts. " +
                "Each has a supplier, a document number, dates, amounts and the department it is for. " +
                "A document is reviewed: it waits for review, is approved, or is refused. " +
                "Payments to the supplier are registered on it, which sets its payment status. " +
                "A document can be sent to the connected bookkeeping package, and the result of each submission is kept " +
                "(tables V2.IncomingInvoiceById, V2.ReceiptById and V2.BookkeepingSubmissionsBySubject)."),
            new ProviderGlossaryTerm(
                "Project",
                definition:
                "A piece of work for one or more customers, with a budget, a billing method and groups of tasks and materials.",
                documentation:
                "In the current projects module a project has customers, owners and assignees, a start and end date, a time budget " +
                "and internal and external budgets. Its billing method is time and materials, fixed price or not billable. " +
                "A project is open or closed, and lists can further select projects that are planned, running, overdue or over budget. " +
                "Deals and quotations can be linked to it, and the project shows what was billed, paid and still unbilled. " +
                "Whether an account uses this module or the legacy one is a setting of the account (tables V2.ProjectsV2 and V2.ProjectsV2Status)."),
            new ProviderGlossaryTerm(
                "Task",
                definition:
                "A unit of work within a project, with a work type, a time estimate, a billing method and a status from to do to done.",
                documentation:
                "The work of a project is broken down into tasks and materials, which can be put in groups. " +
                "A task is to do, in progress, on hold or done. It is billed at the rate of the user, the rate of its work type, " +
                "a custom rate or a fixed price, can fall under the fixed price of its group, or is not billable; its billing status " +
                "shows whether it was not, partly or fully billed. Materials are the goods used, billed at a fixed or unit price. " +
                "Time is tracked against tasks (tables V2.TasksV2, V2.MaterialsV2, V2.ProjectGroupsV2 and V2.ProjectLinesByProjectIdV2)."),
            new ProviderGlossaryTerm(
                "Legacy Project",
                definition:
                "A project of the older projects module, divided into milestones that carry their own budget and invoicing method.",
                documentation:
                "Accounts that have not moved to the current projects module still plan in legacy projects. " +
                "Such a project is active, on hold, done or cancelled, and has a customer and a budget. " +
                "Its work is divided into milestones, each open or closed, with a responsible user, dates and " +
                "an invoicing method of time and materials, fixed price or not invoiceable. Closing the last open milestone " +
                "also closes the project, and reopening a milestone reopens it. " +
                "On an account with the current module these tables answer an error (tables V2.Projects and V2.Milestones)."),
            new ProviderGlossaryTerm(
                "Time Tracking",
                definition:
                "A period of work registered by a user, on a customer, task, ticket or other subject, that can be invoiced.",
                documentation:
                "Each registration has a user, a work type, a start and an end or a duration, a description and the subject it was spent on. " +
                "When it is invoiceable, it can be put on an invoice or settled against prepaid hours, after which it refers to that billing. " +
                "Registrations older than a freeze window are locked against changes. Time can also be tracked live with a timer, " +
                "which a user starts and stops (tables V2.TimeTracking and V2.CurrentTimer)."),
            new ProviderGlossaryTerm(
                "Work Type",
                definition:
                "A kind of work, such as design or consultancy, given to tracked time and tasks and usable as the basis of a rate.",
                documentation:
                "Work types are a list kept by the account. Giving every registration and task a work type makes it possible " +
                "to see how time is spent and to bill tasks at the rate that belongs to the kind of work rather than to the person " +
                "(table V2.WorkTypes)."),
            new ProviderGlossaryTerm(
                "Calendar Event",
                definition:
                "An appointment or activity in the calendar of a user, such as a meeting or a call, linked to customers or a deal.",
                documentation:
                "Teamleader Focus plans activities in the calendars of its users. A calendar event has a title, a start and end, " +
                "an activity type and attendees, which are users and contacts, and can be linked to a contact, company or deal. " +
                "Meetings and calls are kept as records of their own: a meeting is open or done and can get a report afterwards, " +
                "and a call is open or completed and can record its outcome " +
                "(tables V2.Events, V2.Meetings, V2.Calls and V2.ActivityTypes)."),
            new ProviderGlossaryTerm(
                "Ticket",
                definition:
                "A support question of a customer, handled through messages until it is closed.",
                documentation:
                "A ticket has a subject, a customer, an assignee and a status. The standard statuses are new, open, waiting for the client, " +
                "escalated to a third party and closed, and an account can add custom statuses with its own label. The conversation consists " +
                "of messages, which are from the customer, internal notes or exchanges with a third party. " +
                "Time spent on a ticket can be tracked against it (tables V2.Tickets, V2.TicketStatuses and V2.TicketMessagesByTicketId)."),
            new ProviderGlossaryTerm(
                "Custom Field",
                definition:
                "An extra field an account defines on contacts, companies, deals, projects, products, invoices, subscriptions or tickets.",
                documentation:
                "A custom field definition names the kind of record it applies to, a label, a type and whether it is required. " +
                "Types range from single and multiple lines of text, numbers, amounts, dates and yes or no to single and multiple selections " +
                "and references to a contact, company, product or user. The fields differ per account, " +
                "so the same label can mean something else in another account " +
                "(tables V2.CustomFieldDefinitions and V2.CustomFieldsByDealId)."),
            new ProviderGlossaryTerm(
                "Payment Term",
                definition:
                "The rule that sets the due date of an invoice: cash, a number of days after the invoice date, or the end of the month.",
                documentation:
                "An account keeps a list of payment terms, one of which is the default. " +
                "A term of the type after invoice date or end of month adds a number of days. " +
                "A company can have a payment term of its own as a preference for its invoices " +
                "(tables V2.PaymentTerms and V2.Companies).")
        ]);

    #region Core

    /// <summary>
    /// Holds only the underscore, so a split on this array breaks a name at underscores and nowhere
    /// else. For example, "calls_add" gives "calls" and "add", and
    /// "projects_v2_project_groups_create" gives six parts. Hyphens, dots and slashes stay inside
    /// their part. Declaring it once as a static array avoids building a new array on every split.
    /// </summary>
    private static readonly Char[] CHAR_ARRAY_SEPARATOR = ['_'];

    /// <summary>
    /// One shared instance, created once when the type is initialised and reused by every provider
    /// instance. Its name is a fixed literal, so anything that looks the parameter up by name has
    /// to use exactly "independent-parameter".
    /// </summary>
    private static readonly ProviderExternalParameter EXTERNAL_PARAMETER_1_INDEPENDENT =
        new("independent-parameter");

    /// <summary>
    /// API operations of type 'list' with eventual consistency, meaning that
    /// they are consistent on the original data, but not necessarily the same
    /// as reality.
    /// Each list table has the suffix .list or .{type}.list
    /// See https://developer.focus.teamleader.eu/#/reference/eventual-consistency
    /// </summary>
    private static readonly HashSet<string> LST_OPERATIONS_WITH_EVENTUAL_CONSISTENCY =
        new(StringComparer.Ordinal)
        {
            "callOutcomes.list",
            "calls.list",
            "closingDays.list",
            "companies.list",
            "contacts.list",
            "creditNotes.list",
            "dealPipelines.list",
            "dealSources.list",
            "deals.list",
            "events.list",
            "expenses.list",
            "invoices.list",
            "lostReasons.list",
            "meetings.list",
            "orders.list",
            "products.list",
            "projects-v2/projectGroups.list",
            "projects-v2/projects.list",
            "quotations.list",
            "subscriptions.list",
            "tasks.list",
            "taxRates.list",
            "tickets.list",
            "timeTracking.list",
            "users.list",
            "workTypes.list",
        }; 

    /// <summary>
    /// Maps a table name to the API methods that insert, update and delete its rows, in that order.
    /// A null slot means the table offers no such action through this map. Examples: Invoices has
    /// no insert, ClosingDays has no update, Events and Tickets have no delete, and Subscriptions
    /// has only an update. Keys compare case-insensitively, so "calls" and "Calls" find the same
    /// entry. A table that is not listed has no write actions here at all. The method names keep
    /// the service's own verbs, which differ per table: "add" for calls, companies, contacts,
    /// products, closing days and time tracking, "create" for most others, and "addToProject" for
    /// external parties. Because these verbs are not uniform, they cannot be derived from the table
    /// name. Every non-null name in this map is also a key of API_METHODS. That lookup is ordinal,
    /// so a name added here has to match its API_METHODS key in exact case and spelling, including
    /// the "projects-v2/" prefix.
    /// </summary>
    private static readonly Dictionary<string, TableActionDefinition> TABLE_CAPABILITIES =
        new(StringComparer.OrdinalIgnoreCase)
        {
            {
                "Calls",
                new TableActionDefinition(
                    "calls.add",
                    "calls.update",
                    "calls.delete"
                )
            },
            {
                "ClosingDays",
                new TableActionDefinition(
                    "closingDays.add",
                    null,
                    "closingDays.delete"
                )
            },
            {
                "Companies",
                new TableActionDefinition(
                    "companies.add",
                    "companies.update",
                    "companies.delete"
                )
            },
            {
                "Contacts",
                new TableActionDefinition(
                    "contacts.add",
                    "contacts.update",
                    "contacts.delete"
                )
            },
            {
                "DayOffTypes",
                new TableActionDefinition(
                    "dayOffTypes.create",
                    "dayOffTypes.update",
                    "dayOffTypes.delete"
                )
            },
            {
                "DealPhases",
                new TableActionDefinition(
                    "dealPhases.create",
                    "dealPhases.update",
                    "dealPhases.delete"
                )
            },
            {
                "DealPipelines",
                new TableActionDefinition(
                    "dealPipelines.create",
                    "dealPipelines.update",
                    "dealPipelines.delete"
                )
            },
            {
                "Deals",
                new TableActionDefinition(
                    "deals.create",
                    "deals.update",
                    "deals.delete"
                )
            },
            {
                "Events",
                new TableActionDefinition(
                    "events.create",
                    "events.update",
                    null
                )
            },
            {
                "Invoices",
                new TableActionDefinition(
                    null,
                    "invoices.update",
                    "invoices.delete"
                )
            },
            { 
                "MaterialsV2",
                new TableActionDefinition(
                    "projects-v2/materials.create",
                    "projects-v2/materials.update",
                    "projects-v2/materials.delete"
                )
            },
            {
                "Meetings",
                new TableActionDefinition(
                    null,
                    "meetings.update",
                    "meetings.delete"
                )
            },
            {
                "Milestones",
                new TableActionDefinition(
                    "milestones.create",
                    "milestones.update",
                    "milestones.delete"
                )
            },
            {
                "NotesById",
                new TableActionDefinition(
                    "notes.create",
                    "notes.update",
                    "notes.delete"
                )
            },
            {
                "Products",
                new TableActionDefinition(
                    "products.add",
                    "products.update",
                    "products.delete"
                )
            },
            {
                "ProjectExternalPartiesByIdV2",
                new TableActionDefinition(
                    "projects-v2/externalParties.addToProject",
                    "projects-v2/externalParties.update",
                    "projects-v2/externalParties.delete"
                )
            },
            {
                "ProjectGroupsV2",
                new TableActionDefinition(
                    "projects-v2/projectGroups.create",
                    "projects-v2/projectGroups.update",
                    "projects-v2/projectGroups.delete"
                )
            },
            {
                "Projects",
                new TableActionDefinition(
                    null,
                    "projects.update",
                    "projects.delete"
                )
            },
            {
                "ProjectsV2",
                new TableActionDefinition(
                    "projects-v2/projects.create",
                    "projects-v2/projects.update",
                    "projects-v2/projects.delete"
                )
            },
            {
                "Quotations",
                new TableActionDefinition(
                    "quotations.create",
                    "quotations.update",
                    "quotations.delete"
                )
            },
            {
                "ReservationsByPlannableItems",
                new TableActionDefinition(
                    "reservations.create",
                    "reservations.update",
                    "reservations.delete"
                )
            },
            {
                "Subscriptions",
                new TableActionDefinition(
                    null,
                    "subscriptions.update",
                    null
                )
            },
            {
                "Tasks",
                new TableActionDefinition(
                    "tasks.create",
                    "tasks.update",
                    "tasks.delete"
                )
            },
            {
                "TasksV2",
                new TableActionDefinition(
                    "projects-v2/tasks.create",
                    "projects-v2/tasks.update",
                    "projects-v2/tasks.delete"
                )
            },
            {
                "Tickets",
                new TableActionDefinition(
                    "tickets.create",
                    "tickets.update",
                    null
                )
            },
            {
                "TimeTracking",
                new TableActionDefinition(
                    "timeTracking.add",
                    "timeTracking.update",
                    "timeTracking.delete"
                )
            },
        };

    /// <summary>
    /// Maps each API method name to its definition, and the key always matches the definition's
    /// Name. Unlike TABLE_CAPABILITIES, lookups here are ordinal and case-sensitive, so "Calls.add"
    /// finds nothing. FunctionName is the name with dots, slashes and hyphens turned into
    /// underscores and camel case split into words, so "projects-v2/projectGroups.create" becomes
    /// "projects_v2_project_groups_create". Dotted field names are paths into a nested request
    /// body, for example "participant.customer.type". Default values are stored as strings even for
    /// number fields ("1", "0"). Where a description lists options, the default is its first
    /// option, for example BAM for currencies. timers.stop takes no fields.
    /// </summary>
    static readonly Dictionary<string, ApiMethodDefinition> API_METHODS =
        new Dictionary<string, ApiMethodDefinition>(StringComparer.Ordinal)
        {
            {
                "calls.add",
                new ApiMethodDefinition(
                    "calls.add",
                    "calls_add",
                    "Add a new call.",
                    [
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("participant.customer.type", "string", isRequired: true, defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("participant.customer.id", "string", isRequired: true),
                        new ApiFieldDefinition("due_at", "date-time", isRequired: true),
                        new ApiFieldDefinition("assignee.type", "string", isRequired: true, defaultValue: "user", description: "One of user."),
                        new ApiFieldDefinition("assignee.id", "string", isRequired: true),
                        new ApiFieldDefinition("deal_id", "string"),
                        new ApiFieldDefinition("custom_fields", "array")
                    ])
            },
            {
                "calls.complete",
                new ApiMethodDefinition(
                    "calls.complete",
                    "calls_complete",
                    "Mark a call as complete.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("call_outcome_id", "string"),
                        new ApiFieldDefinition("outcome_summary", "string")
                    ])
            },
            {
                "calls.delete",
                new ApiMethodDefinition(
                    "calls.delete",
                    "calls_delete",
                    "Deletes a call.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "calls.update",
                new ApiMethodDefinition(
                    "calls.update",
                    "calls_update",
                    "Update a new call.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("participant.customer.type", "string", defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("participant.customer.id", "string"),
                        new ApiFieldDefinition("due_at", "date-time"),
                        new ApiFieldDefinition("assignee.type", "string", defaultValue: "user", description: "One of user."),
                        new ApiFieldDefinition("assignee.id", "string"),
                        new ApiFieldDefinition("deal_id", "string"),
                        new ApiFieldDefinition("custom_fields", "array")
                    ])
            },
            {
                "closingDays.add",
                new ApiMethodDefinition(
                    "closingDays.add",
                    "closing_days_add",
                    "Adds a closing day for the account.",
                    [
                        new ApiFieldDefinition("day", "date", isRequired: true)
                    ])
            },
            {
                "closingDays.delete",
                new ApiMethodDefinition(
                    "closingDays.delete",
                    "closing_days_delete",
                    "Removes a closing day for the account.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "companies.add",
                new ApiMethodDefinition(
                    "companies.add",
                    "companies_add",
                    "Add a new company.",
                    [
                        new ApiFieldDefinition("name", "string", isRequired: true),
                        new ApiFieldDefinition("business_type_id", "string"),
                        new ApiFieldDefinition("vat_number", "string"),
                        new ApiFieldDefinition("national_identification_number", "string"),
                        new ApiFieldDefinition("emails", "array"),
                        new ApiFieldDefinition("telephones", "array"),
                        new ApiFieldDefinition("website", "string"),
                        new ApiFieldDefinition("addresses", "array"),
                        new ApiFieldDefinition("iban", "string"),
                        new ApiFieldDefinition("bic", "string"),
                        new ApiFieldDefinition("language", "string"),
                        new ApiFieldDefinition("responsible_user_id", "string"),
                        new ApiFieldDefinition("remarks", "string", description: "This is the background information in Markdown"),
                        new ApiFieldDefinition("tags", "array"),
                        new ApiFieldDefinition("custom_fields", "array"),
                        new ApiFieldDefinition("marketing_mails_consent", "boolean"),
                        new ApiFieldDefinition("preferred_currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("price_list_id", "string")
                    ])
            },
            {
                "companies.delete",
                new ApiMethodDefinition(
                    "companies.delete",
                    "companies_delete",
                    "Delete a company.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "companies.tag",
                new ApiMethodDefinition(
                    "companies.tag",
                    "companies_tag",
                    "Add a new or existing tag to a company.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("tags", "array", isRequired: true)
                    ])
            },
            {
                "companies.untag",
                new ApiMethodDefinition(
                    "companies.untag",
                    "companies_untag",
                    "Remove a tag from a company.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("tags", "array", isRequired: true)
                    ])
            },
            {
                "companies.update",
                new ApiMethodDefinition(
                    "companies.update",
                    "companies_update",
                    "Update a company.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("name", "string"),
                        new ApiFieldDefinition("business_type_id", "string"),
                        new ApiFieldDefinition("vat_number", "string"),
                        new ApiFieldDefinition("national_identification_number", "string"),
                        new ApiFieldDefinition("emails", "array"),
                        new ApiFieldDefinition("telephones", "array"),
                        new ApiFieldDefinition("website", "string"),
                        new ApiFieldDefinition("addresses", "array"),
                        new ApiFieldDefinition("iban", "string"),
                        new ApiFieldDefinition("bic", "string"),
                        new ApiFieldDefinition("language", "string"),
                        new ApiFieldDefinition("responsible_user_id", "string"),
                        new ApiFieldDefinition("remarks", "string", description: "This is the background information in Markdown"),
                        new ApiFieldDefinition("tags", "array", description: "This will overwrite existing tags"),
                        new ApiFieldDefinition("custom_fields", "array"),
                        new ApiFieldDefinition("marketing_mails_consent", "boolean"),
                        new ApiFieldDefinition("preferred_currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("price_list_id", "string")
                    ])
            },
            {
                "contacts.add",
                new ApiMethodDefinition(
                    "contacts.add",
                    "contacts_add",
                    "Add a new contact.",
                    [
                        new ApiFieldDefinition("first_name", "string"),
                        new ApiFieldDefinition("last_name", "string", isRequired: true),
                        new ApiFieldDefinition("emails", "array"),
                        new ApiFieldDefinition("salutation", "string"),
                        new ApiFieldDefinition("telephones", "array"),
                        new ApiFieldDefinition("website", "string"),
                        new ApiFieldDefinition("addresses", "array"),
                        new ApiFieldDefinition("language", "string"),
                        new ApiFieldDefinition("gender", "string", defaultValue: "female", description: "One of female, male, non_binary, prefers_not_to_say, unknown."),
                        new ApiFieldDefinition("birthdate", "date"),
                        new ApiFieldDefinition("iban", "string"),
                        new ApiFieldDefinition("bic", "string"),
                        new ApiFieldDefinition("national_identification_number", "string"),
                        new ApiFieldDefinition("remarks", "string", description: "This is the background information in Markdown"),
                        new ApiFieldDefinition("tags", "array"),
                        new ApiFieldDefinition("custom_fields", "array"),
                        new ApiFieldDefinition("marketing_mails_consent", "boolean"),
                        new ApiFieldDefinition("price_list_id", "string")
                    ])
            },
            {
                "contacts.delete",
                new ApiMethodDefinition(
                    "contacts.delete",
                    "contacts_delete",
                    "Delete a contact.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "contacts.linkToCompany",
                new ApiMethodDefinition(
                    "contacts.linkToCompany",
                    "contacts_link_to_company",
                    "Link a contact to a company.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("company_id", "string", isRequired: true),
                        new ApiFieldDefinition("position", "string"),
                        new ApiFieldDefinition("decision_maker", "boolean")
                    ])
            },
            {
                "contacts.tag",
                new ApiMethodDefinition(
                    "contacts.tag",
                    "contacts_tag",
                    "Add a new or existing tag to a contact.",
                    [
                         new ApiFieldDefinition("id", "string", isRequired: true),
                         new ApiFieldDefinition("tags", "array", isRequired: true)
                    ])
            },
            {
                "contacts.unlinkFromCompany",
                new ApiMethodDefinition(
                    "contacts.unlinkFromCompany",
                    "contacts_unlink_from_company",
                    "Unlink a contact from a company.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("company_id", "string", isRequired: true)
                    ])
            },
            {
                "contacts.untag",
                new ApiMethodDefinition(
                    "contacts.untag",
                    "contacts_untag",
                    "Remove a tag from a contact.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("tags", "array", isRequired: true)
                    ])
            },
            {
                "contacts.update",
                new ApiMethodDefinition(
                    "contacts.update",
                    "contacts_update",
                    "Update a contact.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("first_name", "string"),
                        new ApiFieldDefinition("last_name", "string"),
                        new ApiFieldDefinition("salutation", "string"),
                        new ApiFieldDefinition("emails", "array"),
                        new ApiFieldDefinition("telephones", "array"),
                        new ApiFieldDefinition("website", "string"),
                        new ApiFieldDefinition("addresses", "array"),
                        new ApiFieldDefinition("language", "string"),
                        new ApiFieldDefinition("gender", "string", defaultValue: "female", description: "One of female, male, non_binary, prefers_not_to_say, unknown."),
                        new ApiFieldDefinition("birthdate", "date"),
                        new ApiFieldDefinition("iban", "string"),
                        new ApiFieldDefinition("bic", "string"),
                        new ApiFieldDefinition("national_identification_number", "string"),
                        new ApiFieldDefinition("remarks", "string", description: "This is the background information in Markdown"),
                        new ApiFieldDefinition("tags", "array", description: "This will overwrite existing tags"),
                        new ApiFieldDefinition("custom_fields", "array"),
                        new ApiFieldDefinition("marketing_mails_consent", "boolean"),
                        new ApiFieldDefinition("price_list_id", "string", description: "Pass `null` to remove the price list from the contact")
                    ])
            },
            {
                "contacts.updateCompanyLink",
                new ApiMethodDefinition(
                    "contacts.updateCompanyLink",
                    "contacts_update_company_link",
                    "Update contact to company link.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("company_id", "string", isRequired: true),
                        new ApiFieldDefinition("position", "string"),
                        new ApiFieldDefinition("decision_maker", "boolean")
                    ])
            },
            {
                "creditNotes.sendViaPeppol",
                new ApiMethodDefinition(
                    "creditNotes.sendViaPeppol",
                    "credit_notes_send_via_peppol",
                    "Send a credit note via the Peppol network.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "customFieldDefinitions.create",
                new ApiMethodDefinition(
                    "customFieldDefinitions.create",
                    "custom_field_definitions_create",
                    "Create a custom field definition. ***Required scopes:*** `settings`",
                    [
                        new ApiFieldDefinition("label", "string", isRequired: true),
                        new ApiFieldDefinition("type", "string", isRequired: true, defaultValue: "single_line", description: "One of single_line, multi_line, single_select, multi_select, date, money, auto_increment, integer, number, boolean, email, telephone, url, company, contact, product, user."),
                        new ApiFieldDefinition("context", "string", isRequired: true, defaultValue: "contact", description: "One of contact, company, deal, project, milestone, product, invoice, subscription, ticket."),
                        new ApiFieldDefinition("required", "boolean"),
                        new ApiFieldDefinition("configuration.options", "array"),
                        new ApiFieldDefinition("configuration.default_value", "number"),
                        new ApiFieldDefinition("configuration.searchable", "boolean")
                    ])
            },
            {
                "dayOffTypes.create",
                new ApiMethodDefinition(
                    "dayOffTypes.create",
                    "day_off_types_create",
                    "Create a new day off type.",
                    [
                        new ApiFieldDefinition("name", "string", isRequired: true),
                        new ApiFieldDefinition("color", "string"),
                        new ApiFieldDefinition("date_validity.from", "date"),
                        new ApiFieldDefinition("date_validity.until", "date")
                    ])
            },
            {
                "dayOffTypes.delete",
                new ApiMethodDefinition(
                    "dayOffTypes.delete",
                    "day_off_types_delete",
                    "Delete a day off type.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "dayOffTypes.update",
                new ApiMethodDefinition(
                    "dayOffTypes.update",
                    "day_off_types_update",
                    "Update a day off type.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("name", "string"),
                        new ApiFieldDefinition("color", "string"),
                        new ApiFieldDefinition("date_validity.from", "date"),
                        new ApiFieldDefinition("date_validity.until", "date")
                    ])
            },
            {
                "daysOff.bulkDelete",
                new ApiMethodDefinition(
                    "daysOff.bulkDelete",
                    "days_off_bulk_delete",
                    "Deletes a list of days off for the given user.",
                    [
                        new ApiFieldDefinition("user_id", "string", isRequired: true, description: "The id of the user that the days off belong to."),
                        new ApiFieldDefinition("ids", "array", description: "At least one day off id must be present.")
                    ])
            },
            {
                "daysOff.import",
                new ApiMethodDefinition(
                    "daysOff.import",
                    "days_off_import",
                    "Imports a list of days off for the given user. Each day is either timed, using `starts_at` and `ends_at`, or a full day, using `date` on its own.",
                    [
                        new ApiFieldDefinition("user_id", "string", isRequired: true, description: "The id of the user that the days off belong to."),
                        new ApiFieldDefinition("leave_type_id", "string", isRequired: true, description: "The id of the leave type that is associated with the given days off."),
                        new ApiFieldDefinition("days", "array", isRequired: true, description: "At least one day must be present, and at most 100.")
                    ])
            },
            {
                "dealPhases.create",
                new ApiMethodDefinition(
                    "dealPhases.create",
                    "deal_phases_create",
                    "Create a new deal phase.",
                    [
                        new ApiFieldDefinition("name", "string", isRequired: true),
                        new ApiFieldDefinition("deal_pipeline_id", "string", isRequired: true),
                        new ApiFieldDefinition("requires_attention_after.amount", "number", isRequired: true),
                        new ApiFieldDefinition("requires_attention_after.unit", "string", isRequired: true, defaultValue: "days", description: "One of days, weeks."),
                        new ApiFieldDefinition("estimated_probability", "number"),
                        new ApiFieldDefinition("follow_up_actions", "array")
                    ])
            },
            {
                "dealPhases.delete",
                new ApiMethodDefinition(
                "dealPhases.delete",
                "deal_phases_delete",
                "Delete a phase.",
                [
                    new ApiFieldDefinition("id", "string", isRequired: true),
                    new ApiFieldDefinition("new_phase_id", "string", description: "Phase to migrate deals to")
                ])
            },
            {
                "dealPhases.move",
                new ApiMethodDefinition(
                    "dealPhases.move",
                    "deal_phases_move",
                    "Move a phase to a new position in the pipeline.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("after_phase_id", "string", isRequired: true)
                    ])
            },
            {
                "dealPhases.update",
                new ApiMethodDefinition(
                    "dealPhases.update",
                    "deal_phases_update",
                    "Update a deal phase.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("name", "string"),
                        new ApiFieldDefinition("requires_attention_after.amount", "number", isRequired: true),
                        new ApiFieldDefinition("requires_attention_after.unit", "string", isRequired: true, defaultValue: "days", description: "One of days, weeks."),
                        new ApiFieldDefinition("estimated_probability", "number"),
                        new ApiFieldDefinition("follow_up_actions", "array")
                    ])
            },
            {
                "dealPipelines.create",
                new ApiMethodDefinition(
                    "dealPipelines.create",
                    "deal_pipelines_create",
                    "Create a new deal pipeline.",
                    [
                        new ApiFieldDefinition("name", "string", isRequired: true)
                    ])
            },
            {
                "dealPipelines.delete",
                new ApiMethodDefinition(
                    "dealPipelines.delete",
                    "deal_pipelines_delete",
                    "Delete a deal pipeline.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("migrate_phases", "array", description: "Array of phase ids to migrate deals to")
                    ])
            },
            {
                "dealPipelines.duplicate",
                new ApiMethodDefinition(
                    "dealPipelines.duplicate",
                    "deal_pipelines_duplicate",
                    "Create a new deal pipeline by duplicating an existing one.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true, description: "Id from source pipeline")
                    ])
            },
            {
                "dealPipelines.markAsDefault",
                new ApiMethodDefinition(
                    "dealPipelines.markAsDefault",
                    "deal_pipelines_mark_as_default",
                    "Mark a pipeline as default.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "dealPipelines.update",
                new ApiMethodDefinition(
                    "dealPipelines.update",
                    "deal_pipelines_update",
                    "Update a single deal pipeline.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("name", "string", isRequired: true)
                    ])
            },
            {
                "deals.create",
                new ApiMethodDefinition(
                    "deals.create",
                    "deals_create",
                    "Create a new deal for a customer.",
                    [
                        new ApiFieldDefinition("lead.customer.type", "string", isRequired: true, defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("lead.customer.id", "string", isRequired: true),
                        new ApiFieldDefinition("lead.contact_person_id", "string"),
                        new ApiFieldDefinition("title", "string", isRequired: true),
                        new ApiFieldDefinition("summary", "string", description: "This is the remarks field"),
                        new ApiFieldDefinition("source_id", "string"),
                        new ApiFieldDefinition("department_id", "string"),
                        new ApiFieldDefinition("responsible_user_id", "string"),
                        new ApiFieldDefinition("second_responsible_user_id", "string", description: "This requires the second deal responsible feature to be enabled. Contact support.focus@teamleader.eu to enable it"),
                        new ApiFieldDefinition("phase_id", "string"),
                        new ApiFieldDefinition("estimated_value.amount", "number"),
                        new ApiFieldDefinition("estimated_value.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("estimated_probability", "number", description: "A number between 0 and 1 (inclusive)"),
                        new ApiFieldDefinition("estimated_closing_date", "date"),
                        new ApiFieldDefinition("custom_fields", "array"),
                        new ApiFieldDefinition("currency.code", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("currency.exchange_rate", "number"),
                        new ApiFieldDefinition("purchase_order_number", "string")
                    ])
            },
            {
                "deals.delete",
                new ApiMethodDefinition(
                    "deals.delete",
                    "deals_delete",
                    "Delete a deal.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "deals.lose",
                new ApiMethodDefinition(
                    "deals.lose",
                    "deals_lose",
                    "Mark a deal as lost.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("reason_id", "string"),
                        new ApiFieldDefinition("extra_info", "string")
                    ])
            },
            {
                "deals.move",
                new ApiMethodDefinition(
                    "deals.move",
                    "deals_move",
                    "Move the deal to a different phase.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("phase_id", "string", isRequired: true)
                    ])
            },
            {
                "deals.update",
                new ApiMethodDefinition(
                    "deals.update",
                    "deals_update",
                    "Update a deal.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("lead.customer.type", "string", defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("lead.customer.id", "string"),
                        new ApiFieldDefinition("lead.contact_person_id", "string"),
                        new ApiFieldDefinition("title", "string"),
                        new ApiFieldDefinition("summary", "string", description: "This is the remarks field"),
                        new ApiFieldDefinition("source_id", "string"),
                        new ApiFieldDefinition("department_id", "string"),
                        new ApiFieldDefinition("responsible_user_id", "string"),
                        new ApiFieldDefinition("second_responsible_user_id", "string", description: "This requires the second deal responsible feature to be enabled. Contact support.focus@teamleader.eu to enable it. `null` clears it"),
                        new ApiFieldDefinition("estimated_value.amount", "number"),
                        new ApiFieldDefinition("estimated_value.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("estimated_probability", "number", description: "A number between 0 and 1 (inclusive)"),
                        new ApiFieldDefinition("estimated_closing_date", "date"),
                        new ApiFieldDefinition("custom_fields", "array"),
                        new ApiFieldDefinition("currency.code", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("currency.exchange_rate", "number"),
                        new ApiFieldDefinition("purchase_order_number", "string")
                    ])
            },
            {
                "deals.win",
                new ApiMethodDefinition(
                    "deals.win",
                    "deals_win",
                    "Mark a deal as won.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "emailTracking.create",
                new ApiMethodDefinition(
                    "emailTracking.create",
                    "email_tracking_create",
                    "Create a new email tracking.",
                    [
                         new ApiFieldDefinition("subject.id", "string", isRequired: true),
                         new ApiFieldDefinition("subject.type", "string", isRequired: true, defaultValue: "contact", description: "One of contact, company, deal, invoice, creditNote, subscription, product, quotation, nextgenProject."),
                         new ApiFieldDefinition("title", "string"),
                         new ApiFieldDefinition("content",  "string", isRequired: true),
                         new ApiFieldDefinition("attachments", "array", description: "All files must have the same subject as the email tracking subject")
                    ])
            },
            {
                "events.cancel",
                new ApiMethodDefinition(
                    "events.cancel",
                    "events_cancel",
                    "Cancel a calendar event (for all attendees).",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "events.create",
                new ApiMethodDefinition(
                    "events.create",
                    "events_create",
                    "Create a new calendar event.",
                    [
                        new ApiFieldDefinition("title", "string", isRequired: true),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("activity_type_id", "string", isRequired: true),
                        new ApiFieldDefinition("starts_at", "date-time", isRequired: true),
                        new ApiFieldDefinition("ends_at", "date-time", isRequired: true),
                        new ApiFieldDefinition("location", "string"),
                        new ApiFieldDefinition("work_type_id", "string", description: "Required when `activity_type_id` is a task. Not allowed for meetings and calls."),
                        new ApiFieldDefinition("attendees", "array", description: "Only allowed when `activity_type_id` is a meeting."),
                        new ApiFieldDefinition("links", "array")
                    ])
            },
            {
                "events.update",
                new ApiMethodDefinition(
                    "events.update",
                    "events_update",
                    "Update a calendar event.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("title", "string"),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("starts_at", "date-time"),
                        new ApiFieldDefinition("ends_at", "date-time"),
                        new ApiFieldDefinition("location", "string"),
                        new ApiFieldDefinition("work_type_id", "string", description: "Only allowed when the event is a task."),
                        new ApiFieldDefinition("attendees", "array", description: "Only allowed when the event is a meeting. Tasks and calls accept only an empty array."),
                        new ApiFieldDefinition("links", "array")
                    ])
            },
            {
                "files.delete",
                new ApiMethodDefinition(
                    "files.delete",
                    "files_delete",
                    "Delete a file.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "incomingCreditNotes.add",
                new ApiMethodDefinition(
                    "incomingCreditNotes.add",
                    "incoming_credit_notes_add",
                    "Adds an incoming credit note.",
                    [
                        new ApiFieldDefinition("title", "string", isRequired: true),
                        new ApiFieldDefinition("supplier_id", "string"),
                        new ApiFieldDefinition("document_number", "string"),
                        new ApiFieldDefinition("invoice_date", "string"),
                        new ApiFieldDefinition("due_date", "string"),
                        new ApiFieldDefinition("currency.code", "string", isRequired: true, defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("total.tax_exclusive.amount", "number"),
                        new ApiFieldDefinition("total.tax_inclusive.amount", "number"),
                        new ApiFieldDefinition("company_entity_id", "string", description: "Default company entity will be used if not provided"),
                        new ApiFieldDefinition("file_id", "string"),
                        new ApiFieldDefinition("payment_reference", "string"),
                        new ApiFieldDefinition("iban_number", "string")
                    ])
            },
            {
                "incomingCreditNotes.approve",
                new ApiMethodDefinition(
                    "incomingCreditNotes.approve",
                    "incoming_credit_notes_approve",
                    "Approve an incoming credit note.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "incomingCreditNotes.delete",
                new ApiMethodDefinition(
                    "incomingCreditNotes.delete",
                    "incoming_credit_notes_delete",
                    "Deletes an incoming credit note.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "incomingCreditNotes.markAsPendingReview",
                new ApiMethodDefinition(
                    "incomingCreditNotes.markAsPendingReview",
                    "incoming_credit_notes_mark_as_pending_review",
                    "Mark an incoming credit note as pending review.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "incomingCreditNotes.refuse",
                new ApiMethodDefinition(
                    "incomingCreditNotes.refuse",
                    "incoming_credit_notes_refuse",
                    "Refuse an incoming credit note.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("refusal_reason_code", "string", defaultValue: "INCORRECT_VAT_RATE", description: "The reason the document is refused. Required under the French e-invoicing reform when refusing an expense received as an electronic invoice; not needed for expenses uploaded manually or via OCR. One of INCORRECT_VAT_RATE, INCORRECT_TOTAL_AM")
                    ])
            },
            {
                "incomingCreditNotes.registerPayment",
                new ApiMethodDefinition(
                    "incomingCreditNotes.registerPayment",
                    "incoming_credit_notes_register_payment",
                    "Register a payment for an incoming credit note.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("payment.amount", "number", isRequired: true),
                        new ApiFieldDefinition("payment.currency", "string", isRequired: true, defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("paid_at", "date-time", isRequired: true),
                        new ApiFieldDefinition("payment_method_id", "string"),
                        new ApiFieldDefinition("remark", "string")
                    ])
            },
            {
                "incomingCreditNotes.removePayment",
                new ApiMethodDefinition(
                    "incomingCreditNotes.removePayment",
                    "incoming_credit_notes_remove_payment",
                    "Remove a payment from an incoming credit note.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("payment_id", "string", isRequired: true)
                    ])
            },
            {
                "incomingCreditNotes.sendToBookkeeping",
                new ApiMethodDefinition(
                    "incomingCreditNotes.sendToBookkeeping",
                    "incoming_credit_notes_send_to_bookkeeping",
                    "Send an incoming credit note to bookkeeping.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "incomingCreditNotes.update",
                new ApiMethodDefinition(
                    "incomingCreditNotes.update",
                    "incoming_credit_notes_update",
                    "Updates an incoming credit note.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("title", "string"),
                        new ApiFieldDefinition("supplier_id", "string"),
                        new ApiFieldDefinition("document_number", "string"),
                        new ApiFieldDefinition("invoice_date", "string"),
                        new ApiFieldDefinition("due_date", "string"),
                        new ApiFieldDefinition("currency.code", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("total.tax_exclusive.amount", "number"),
                        new ApiFieldDefinition("total.tax_inclusive.amount", "number"),
                        new ApiFieldDefinition("company_entity_id", "string"),
                        new ApiFieldDefinition("file_id", "string"),
                        new ApiFieldDefinition("payment_reference", "string"),
                        new ApiFieldDefinition("iban_number", "string")
                    ])
            },
            {
                "incomingCreditNotes.updatePayment",
                new ApiMethodDefinition(
                    "incomingCreditNotes.updatePayment",
                    "incoming_credit_notes_update_payment",
                    "Update a payment for an incoming credit note.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("payment_id", "string", isRequired: true),
                        new ApiFieldDefinition("payment.amount", "number"),
                        new ApiFieldDefinition("payment.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("paid_at", "date-time"),
                        new ApiFieldDefinition("payment_method_id", "string"),
                        new ApiFieldDefinition("remark", "string")
                    ])
            },
            {
                "incomingInvoices.add",
                new ApiMethodDefinition(
                    "incomingInvoices.add",
                    "incoming_invoices_add",
                    "Adds an incoming invoice.",
                    [
                        new ApiFieldDefinition("title", "string", isRequired: true),
                        new ApiFieldDefinition("supplier_id", "string"),
                        new ApiFieldDefinition("document_number", "string"),
                        new ApiFieldDefinition("invoice_date", "string"),
                        new ApiFieldDefinition("due_date", "string"),
                        new ApiFieldDefinition("currency.code", "string", isRequired: true, defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("total.tax_exclusive.amount", "number"),
                        new ApiFieldDefinition("total.tax_inclusive.amount", "number"),
                        new ApiFieldDefinition("company_entity_id", "string", description: "Default company entity will be used if not provided"),
                        new ApiFieldDefinition("file_id", "string"),
                        new ApiFieldDefinition("payment_reference", "string"),
                        new ApiFieldDefinition("iban_number", "string")
                    ])
            },
            {
                "incomingInvoices.approve",
                new ApiMethodDefinition(
                    "incomingInvoices.approve",
                    "incoming_invoices_approve",
                    "Approve an incoming invoice.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "incomingInvoices.delete",
                new ApiMethodDefinition(
                    "incomingInvoices.delete",
                    "incoming_invoices_delete",
                    "Deletes an incoming invoice.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "incomingInvoices.markAsPendingReview",
                new ApiMethodDefinition(
                    "incomingInvoices.markAsPendingReview",
                    "incoming_invoices_mark_as_pending_review",
                    "Mark an incoming invoice as pending review.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "incomingInvoices.refuse",
                new ApiMethodDefinition(
                    "incomingInvoices.refuse",
                    "incoming_invoices_refuse",
                    "Refuse an incoming invoice.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("refusal_reason_code", "string", defaultValue: "INCORRECT_VAT_RATE", description: "The reason the document is refused. Required under the French e-invoicing reform when refusing an expense received as an electronic invoice; not needed for expenses uploaded manually or via OCR. One of INCORRECT_VAT_RATE, INCORRECT_TOTAL_AM")
                    ])
            },
            {
                "incomingInvoices.registerPayment",
                new ApiMethodDefinition(
                    "incomingInvoices.registerPayment",
                    "incoming_invoices_register_payment",
                    "Register a payment for an incoming invoice.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("payment.amount", "number", isRequired: true),
                        new ApiFieldDefinition("payment.currency", "string", isRequired: true, defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("paid_at", "date-time", isRequired: true),
                        new ApiFieldDefinition("payment_method_id", "string"),
                        new ApiFieldDefinition("remark", "string")
                    ])
            },
            {
                "incomingInvoices.removePayment",
                new ApiMethodDefinition(
                    "incomingInvoices.removePayment",
                    "incoming_invoices_remove_payment",
                    "Remove a payment from an incoming invoice.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("payment_id", "string", isRequired: true)
                    ])
            },
            {
                "incomingInvoices.sendToBookkeeping",
                new ApiMethodDefinition(
                    "incomingInvoices.sendToBookkeeping",
                    "incoming_invoices_send_to_bookkeeping",
                    "Send an incoming invoice to bookkeeping.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "incomingInvoices.update",
                new ApiMethodDefinition(
                    "incomingInvoices.update",
                    "incoming_invoices_update",
                    "Updates an incoming invoice.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("title", "string"),
                        new ApiFieldDefinition("supplier_id", "string"),
                        new ApiFieldDefinition("document_number", "string"),
                        new ApiFieldDefinition("invoice_date", "string"),
                        new ApiFieldDefinition("due_date", "string"),
                        new ApiFieldDefinition("currency.code", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("total.tax_exclusive.amount", "number"),
                        new ApiFieldDefinition("total.tax_inclusive.amount", "number"),
                        new ApiFieldDefinition("company_entity_id", "string"),
                        new ApiFieldDefinition("file_id", "string"),
                        new ApiFieldDefinition("payment_reference", "string"),
                        new ApiFieldDefinition("iban_number", "string")
                    ])
            },
            {
                "incomingInvoices.updatePayment",
                new ApiMethodDefinition(
                    "incomingInvoices.updatePayment",
                    "incoming_invoices_update_payment",
                    "Update a payment for an incoming invoice.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("payment_id", "string", isRequired: true),
                        new ApiFieldDefinition("payment.amount", "number"),
                        new ApiFieldDefinition("payment.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("paid_at", "date-time"),
                        new ApiFieldDefinition("payment_method_id", "string"),
                        new ApiFieldDefinition("remark", "string")
                    ])
            },
            {
                "invoices.book",
                new ApiMethodDefinition(
                    "invoices.book",
                    "invoices_book",
                    "Book a draft invoice.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("on", "date", isRequired: true)
                    ])
            },
            {
                "invoices.copy",
                new ApiMethodDefinition(
                    "invoices.copy",
                    "invoices_copy",
                    "Creates a new draft invoice based on another invoice.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "invoices.credit",
                new ApiMethodDefinition(
                    "invoices.credit",
                    "invoices_credit",
                    "Credit an invoice completely.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("credit_note_date", "date")
                    ])
            },
            {
                "invoices.creditPartially",
                new ApiMethodDefinition(
                    "invoices.creditPartially",
                    "invoices_credit_partially",
                    "Credit an invoice partially.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("credit_note_date", "date"),
                        new ApiFieldDefinition("grouped_lines", "array", isRequired: true),
                        new ApiFieldDefinition("discounts", "array")
                    ])
            },
            {
                "invoices.delete",
                new ApiMethodDefinition(
                    "invoices.delete",
                    "invoices_delete",
                    "Delete an existing invoice. Only possible for draft invoices or the last booked invoice.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "invoices.draft",
                new ApiMethodDefinition(
                    "invoices.draft",
                    "invoices_draft",
                    "Draft a new invoice.",
                    [
                        new ApiFieldDefinition("invoicee.customer.type", "string", isRequired: true, defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("invoicee.customer.id", "string", isRequired: true),
                        new ApiFieldDefinition("invoicee.for_attention_of.name", "string"),
                        new ApiFieldDefinition("invoicee.for_attention_of.contact_id", "string"),
                        new ApiFieldDefinition("department_id", "string", isRequired: true),
                        new ApiFieldDefinition("payment_term.type", "string", defaultValue: "cash", description: "One of cash, end_of_month, after_invoice_date."),
                        new ApiFieldDefinition("payment_term.days", "number", description: "Modifier \"X\" for the above statements. Not required when type is 'cash'."),
                        new ApiFieldDefinition("currency.code", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("currency.exchange_rate", "number"),
                        new ApiFieldDefinition("project_id", "string"),
                        new ApiFieldDefinition("purchase_order_number", "string"),
                        new ApiFieldDefinition("quotation_id", "string", description: "Links the created invoice to the source quotation and its deal, marking the deal as won."),
                        new ApiFieldDefinition("grouped_lines", "array", isRequired: true),
                        new ApiFieldDefinition("invoice_date", "date"),
                        new ApiFieldDefinition("discounts", "array"),
                        new ApiFieldDefinition("note", "string", description: "This is the remarks field"),
                        new ApiFieldDefinition("invoice_content", "string", defaultValue: "goods", description: "Whether the invoice is for goods, services, or both. Required when the department and the customer's invoicing address are both in France and the account sends invoices via Peppol from France. Cleared otherwise. One of goods, services, good"),
                        new ApiFieldDefinition("expected_payment_method.method", "string", defaultValue: "direct_debit", description: "One of direct_debit, credit_card."),
                        new ApiFieldDefinition("expected_payment_method.reference", "string"),
                        new ApiFieldDefinition("custom_fields", "array"),
                        new ApiFieldDefinition("document_template_id", "string"),
                        new ApiFieldDefinition("delivery_date", "date")
                    ])
            },
            {
                "invoices.registerPayment",
                new ApiMethodDefinition(
                    "invoices.registerPayment",
                    "invoices_register_payment",
                    "Register a payment for an invoice.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("payment.amount", "number", isRequired: true),
                        new ApiFieldDefinition("payment.currency", "string", isRequired: true, defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("paid_at", "date-time", isRequired: true),
                        new ApiFieldDefinition("payment_method_id", "string")
                    ])
            },
            {
                "invoices.removePayments",
                new ApiMethodDefinition(
                    "invoices.removePayments",
                    "invoices_remove_payments",
                    "Marks an invoice as unpaid and removes all linked payments. This will also trigger a re-rendering of the invoice PDF.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "invoices.send",
                new ApiMethodDefinition(
                    "invoices.send",
                    "invoices_send",
                    "Send an invoice via e-mail.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("content.subject", "string", isRequired: true),
                        new ApiFieldDefinition("content.body", "string", isRequired: true),
                        new ApiFieldDefinition("content.mail_template_id", "string", description: "Important: use this to set the language of the email and to keep track of which template was used. If you want to use the mail_template content, this should be fetched in a separate request to mailTemplates.list and passed in the above subj"),
                        new ApiFieldDefinition("recipients.to", "array"),
                        new ApiFieldDefinition("recipients.cc", "array"),
                        new ApiFieldDefinition("recipients.bcc", "array"),
                        new ApiFieldDefinition("attachments", "array", description: "an array of file ids")
                    ])
            },
            {
                "invoices.sendViaPeppol",
                new ApiMethodDefinition(
                    "invoices.sendViaPeppol",
                    "invoices_send_via_peppol",
                    "Send an invoice via the Peppol network.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "invoices.update",
                new ApiMethodDefinition(
                    "invoices.update",
                    "invoices_update",
                    "Update a draft invoice. Booked invoices cannot be updated.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("invoicee.customer.type", "string", defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("invoicee.customer.id", "string"),
                        new ApiFieldDefinition("invoicee.for_attention_of.name", "string"),
                        new ApiFieldDefinition("invoicee.for_attention_of.contact_id", "string"),
                        new ApiFieldDefinition("payment_term.type", "string", defaultValue: "cash", description: "One of cash, end_of_month, after_invoice_date."),
                        new ApiFieldDefinition("payment_term.days", "number", description: "Modifier \"X\" for the above statements. Not required when type is 'cash'."),
                        new ApiFieldDefinition("currency.code", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("currency.exchange_rate", "number"),
                        new ApiFieldDefinition("project_id", "string"),
                        new ApiFieldDefinition("purchase_order_number", "string"),
                        new ApiFieldDefinition("grouped_lines", "array"),
                        new ApiFieldDefinition("invoice_date", "date"),
                        new ApiFieldDefinition("note", "string", description: "This is the remarks field"),
                        new ApiFieldDefinition("invoice_content", "string", defaultValue: "goods", description: "Whether the invoice is for goods, services, or both. Required when the department and the customer's invoicing address are both in France and the account sends invoices via Peppol from France. Cleared otherwise. One of goods, services, good"),
                        new ApiFieldDefinition("discounts", "array"),
                        new ApiFieldDefinition("expected_payment_method.method", "string", defaultValue: "direct_debit", description: "One of direct_debit, credit_card."),
                        new ApiFieldDefinition("expected_payment_method.reference", "string"),
                        new ApiFieldDefinition("custom_fields", "array"),
                        new ApiFieldDefinition("document_template_id", "string"),
                        new ApiFieldDefinition("delivery_date", "date")
                    ])
            },
            {
                "invoices.updateBooked",
                new ApiMethodDefinition(
                    "invoices.updateBooked",
                    "invoices_update_booked",
                    "Update a booked invoice. Only available when editing booked invoices is allowed through the settings.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("invoicee.customer.type", "string", defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("invoicee.customer.id", "string"),
                        new ApiFieldDefinition("invoicee.for_attention_of.name", "string"),
                        new ApiFieldDefinition("invoicee.for_attention_of.contact_id", "string"),
                        new ApiFieldDefinition("payment_term.type", "string", defaultValue: "cash", description: "One of cash, end_of_month, after_invoice_date."),
                        new ApiFieldDefinition("payment_term.days", "number", description: "Modifier \"X\" for the above statements. Not required when type is 'cash'."),
                        new ApiFieldDefinition("project_id", "string"),
                        new ApiFieldDefinition("grouped_lines", "array"),
                        new ApiFieldDefinition("invoice_date", "date"),
                        new ApiFieldDefinition("note", "string"),
                        new ApiFieldDefinition("invoice_content", "string", defaultValue: "goods", description: "Whether the invoice is for goods, services, or both. Required when the department and the customer's invoicing address are both in France and the account sends invoices via Peppol from France. Cleared otherwise. One of goods, services, good"),
                        new ApiFieldDefinition("expected_payment_method.method", "string", defaultValue: "direct_debit", description: "One of direct_debit, credit_card."),
                        new ApiFieldDefinition("expected_payment_method.reference", "string"),
                        new ApiFieldDefinition("custom_fields", "array")
                    ])
            },
            {
                "meetings.complete",
                new ApiMethodDefinition(
                    "meetings.complete",
                    "meetings_complete",
                    "Mark a meeting as complete.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "meetings.createReport",
                new ApiMethodDefinition(
                    "meetings.createReport",
                    "meetings_create_report",
                    "Creates a report for a meeting.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("attach_to.type", "string", defaultValue: "contact", description: "One of contact, company, deal."),
                        new ApiFieldDefinition("attach_to.id", "string"),
                        new ApiFieldDefinition("summary", "string"),
                        new ApiFieldDefinition("custom_fields", "array")
                    ])
            },
            {
                "meetings.delete",
                new ApiMethodDefinition(
                    "meetings.delete",
                    "meetings_delete",
                    "Deletes a meeting.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "meetings.schedule",
                new ApiMethodDefinition(
                    "meetings.schedule",
                    "meetings_schedule",
                    "Schedule a meeting.",
                    [
                        new ApiFieldDefinition("title", "string", isRequired: true),
                        new ApiFieldDefinition("starts_at", "date-time", isRequired: true),
                        new ApiFieldDefinition("ends_at", "date-time", isRequired: true),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("attendees", "array", isRequired: true, description: "at least one user attendee must be present"),
                        new ApiFieldDefinition("customer.type", "string", defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("customer.id", "string"),
                        new ApiFieldDefinition("location.type", "string"),
                        new ApiFieldDefinition("location.id", "string"),
                        new ApiFieldDefinition("location.address.line_1", "string"),
                        new ApiFieldDefinition("location.address.postal_code", "string"),
                        new ApiFieldDefinition("location.address.city", "string"),
                        new ApiFieldDefinition("location.address.country", "string"),
                        new ApiFieldDefinition("location.address.area_level_two_id", "string"),
                        new ApiFieldDefinition("project_id", "string", description: "Mutually exclusive with `milestone_id`."),
                        new ApiFieldDefinition("group_id", "string", description: "If omitted the meeting is not added to a group. Requires `project_id`. The group must belong to the specified project."),
                        new ApiFieldDefinition("milestone_id", "string", description: "Mutually exclusive with `project_id`."),
                        new ApiFieldDefinition("deal_id", "string"),
                        new ApiFieldDefinition("work_order_id", "string"),
                        new ApiFieldDefinition("custom_fields", "array")
                    ])
            },
            {
                "meetings.update",
                new ApiMethodDefinition(
                    "meetings.update",
                    "meetings_update",
                    "Update a meeting.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("title", "string"),
                        new ApiFieldDefinition("starts_at", "date-time"),
                        new ApiFieldDefinition("ends_at", "date-time"),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("attendees", "array", description: "when provided, at least one user attendee must be present"),
                        new ApiFieldDefinition("customer.type", "string", defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("customer.id", "string"),
                        new ApiFieldDefinition("location.type", "string"),
                        new ApiFieldDefinition("location.id", "string"),
                        new ApiFieldDefinition("location.address.line_1", "string"),
                        new ApiFieldDefinition("location.address.postal_code", "string"),
                        new ApiFieldDefinition("location.address.city", "string"),
                        new ApiFieldDefinition("location.address.country", "string"),
                        new ApiFieldDefinition("location.address.area_level_two_id", "string"),
                        new ApiFieldDefinition("project_id", "string", description: "Mutually exclusive with `milestone_id`. Required when `group_id` is provided."),
                        new ApiFieldDefinition("group_id", "string", description: "Requires `project_id`. The group must belong to the specified project."),
                        new ApiFieldDefinition("milestone_id", "string", description: "Mutually exclusive with `project_id`."),
                        new ApiFieldDefinition("deal_id", "string"),
                        new ApiFieldDefinition("custom_fields", "array")
                    ])
            },
            {
                "migrate.activityType",
                new ApiMethodDefinition(
                    "migrate.activityType",
                    "migrate_activity_type",
                    "Translates `meeting`, `call` and `task` into their respective activity type UUID.",
                    [
                        new ApiFieldDefinition("type", "string", defaultValue: "meeting", description: "One of meeting, call, task.")
                    ])
            },
            {
                "migrate.id",
                new ApiMethodDefinition(
                    "migrate.id",
                    "migrate_id",
                    "Translates an ID from the deprecated API into a new UUID.",
                    [
                         new ApiFieldDefinition("type", "string", defaultValue: "account", description: "One of account, user, department, product, contact, company, deal, dealPhase, project, milestone, task, meeting, call, ticket, invoice, creditNote, subscription, quotation, timeTracking, customField."),
                         new ApiFieldDefinition("id", "number")
                    ])
            },
            {
                "migrate.taxRate",
                new ApiMethodDefinition(
                    "migrate.taxRate",
                    "migrate_tax_rate",
                    "Translates tax rates from the deprecated API into a new UUID tax rate.",
                    [
                        new ApiFieldDefinition("department_id", "string"),
                        new ApiFieldDefinition("tax_rate", "string")
                    ])
            },
            {
                "milestones.close",
                new ApiMethodDefinition(
                    "milestones.close",
                    "milestones_close",
                    "Close a milestone. All open tasks will be closed, open meetings will remain open. Closing the last open milestone will also close the project.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "milestones.create",
                new ApiMethodDefinition(
                    "milestones.create",
                    "milestones_create",
                    "Create a new milestone.",
                    [
                        new ApiFieldDefinition("project_id", "string", isRequired: true),
                        new ApiFieldDefinition("starts_on", "date"),
                        new ApiFieldDefinition("due_on", "date", isRequired: true),
                        new ApiFieldDefinition("name", "string", isRequired: true),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("responsible_user_id", "string", isRequired: true),
                        new ApiFieldDefinition("depends_on", "string"),
                        new ApiFieldDefinition("custom_fields", "array"),
                        new ApiFieldDefinition("billing_method", "string", defaultValue: "non_invoiceable", description: "One of non_invoiceable, time_and_materials."),
                        new ApiFieldDefinition("budget.amount", "number"),
                        new ApiFieldDefinition("budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("price.amount", "number"),
                        new ApiFieldDefinition("price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR.")
                    ])
            },
            {
                "milestones.delete",
                new ApiMethodDefinition(
                    "milestones.delete",
                    "milestones_delete",
                    "Delete a milestone.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "milestones.open",
                new ApiMethodDefinition(
                    "milestones.open",
                    "milestones_open",
                    "(Re)open a milestone. If the milestone's project is closed, the project will be reopened.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "milestones.update",
                new ApiMethodDefinition(
                    "milestones.update",
                    "milestones_update",
                    "Update a milestone.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("starts_on", "date"),
                        new ApiFieldDefinition("due_on", "date"),
                        new ApiFieldDefinition("name", "string"),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("responsible_user_id", "string"),
                        new ApiFieldDefinition("depends_on", "string"),
                        new ApiFieldDefinition("propagate_date_changes", "boolean"),
                        new ApiFieldDefinition("custom_fields", "array"),
                        new ApiFieldDefinition("billing_method", "string", defaultValue: "non_invoiceable", description: "One of non_invoiceable, time_and_materials."),
                        new ApiFieldDefinition("budget.amount", "number"),
                        new ApiFieldDefinition("budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("price.amount", "number"),
                        new ApiFieldDefinition("price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR.")
                    ])
            },
            {
                "notes.create",
                new ApiMethodDefinition(
                    "notes.create",
                    "notes_create",
                    "Create a new note.",
                    [
                        new ApiFieldDefinition("subject.id", "string", isRequired: true),
                        new ApiFieldDefinition("subject.type", "string", isRequired: true, defaultValue: "company", description: "One of company, contact, creditNote, deal, invoice, meeting, nextgenProject, product, quotation, subscription."),
                        new ApiFieldDefinition("content", "string", isRequired: true),
                        new ApiFieldDefinition("notify", "array")
                    ])
            },
            {
                "notes.delete",
                new ApiMethodDefinition(
                    "notes.delete",
                    "notes_delete",
                    "Delete a note.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "notes.update",
                new ApiMethodDefinition(
                    "notes.update",
                    "notes_update",
                    "Update an existing note.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("content", "string")
                    ])
            },
            {
                "products.add",
                new ApiMethodDefinition(
                    "products.add",
                    "products_add",
                    "Add a new product.",
                    [
                        new ApiFieldDefinition("name", "string"),
                        new ApiFieldDefinition("code", "string"),
                        new ApiFieldDefinition("description", "string", description: "The description of the product in Markdown"),
                        new ApiFieldDefinition("purchase_price.amount", "number"),
                        new ApiFieldDefinition("purchase_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("selling_price.amount", "number"),
                        new ApiFieldDefinition("selling_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("unit_of_measure_id", "string"),
                        new ApiFieldDefinition("price_list_prices", "array"),
                        new ApiFieldDefinition("stock.amount", "number"),
                        new ApiFieldDefinition("configuration.stock_threshold.minimum", "number", description: "Cannot be negative"),
                        new ApiFieldDefinition("configuration.stock_threshold.action", "string", defaultValue: "notify", description: "One of notify."),
                        new ApiFieldDefinition("department_id", "string"),
                        new ApiFieldDefinition("product_category_id", "string", description: "These are ledger accounts"),
                        new ApiFieldDefinition("tax_rate_id", "string"),
                        new ApiFieldDefinition("custom_fields", "array")
                    ])
            },
            {
                "products.delete",
                new ApiMethodDefinition(
                    "products.delete",
                    "products_delete",
                    "Delete a product.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "products.update",
                new ApiMethodDefinition(
                    "products.update",
                    "products_update",
                    "Update a product.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("name", "string"),
                        new ApiFieldDefinition("code", "string"),
                        new ApiFieldDefinition("purchase_price.amount", "number"),
                        new ApiFieldDefinition("purchase_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("selling_price.amount", "number"),
                        new ApiFieldDefinition("selling_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("unit_of_measure_id", "string"),
                        new ApiFieldDefinition("price_list_prices", "array"),
                        new ApiFieldDefinition("stock.amount", "number"),
                        new ApiFieldDefinition("configuration.stock_threshold.minimum", "number", description: "Cannot be negative"),
                        new ApiFieldDefinition("configuration.stock_threshold.action", "string", defaultValue: "notify", description: "One of notify."),
                        new ApiFieldDefinition("department_id", "string"),
                        new ApiFieldDefinition("product_category_id", "string", description: "These are ledger accounts"),
                        new ApiFieldDefinition("tax_rate_id", "string"),
                        new ApiFieldDefinition("custom_fields", "array")
                    ])
            },
            {
                "projects-v2/externalParties.addToProject",
                new ApiMethodDefinition(
                    "projects-v2/externalParties.addToProject",
                    "projects_v2_external_parties_add_to_project",
                    "Add an external party to a project.",
                    [
                        new ApiFieldDefinition("project_id", "string", isRequired: true),
                        new ApiFieldDefinition("customer.type", "string", isRequired: true, defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("customer.id", "string", isRequired: true),
                        new ApiFieldDefinition("function", "string"),
                        new ApiFieldDefinition("sub_function", "string")
                    ])
            },
            {
                "projects-v2/externalParties.delete",
                new ApiMethodDefinition(
                    "projects-v2/externalParties.delete",
                    "projects_v2_external_parties_delete",
                    "Delete an external party.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/externalParties.update",
                new ApiMethodDefinition(
                    "projects-v2/externalParties.update",
                    "projects_v2_external_parties_update",
                    "Update an external party.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("customer.type", "string", defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("customer.id", "string"),
                        new ApiFieldDefinition("function", "string"),
                        new ApiFieldDefinition("sub_function", "string")
                    ])
            },
            {
                "projects-v2/materials.assign",
                new ApiMethodDefinition(
                    "projects-v2/materials.assign",
                    "projects_v2_materials_assign",
                    "Assign a user or a team to a material.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("assignee.type", "string", isRequired: true, defaultValue: "team", description: "One of team, user."),
                        new ApiFieldDefinition("assignee.id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/materials.create",
                new ApiMethodDefinition(
                    "projects-v2/materials.create",
                    "projects_v2_materials_create",
                    "Create a material. All properties except for `title` and `project_id` are optional.",
                    [
                        new ApiFieldDefinition("project_id", "string", isRequired: true),
                        new ApiFieldDefinition("title", "string", isRequired: true),
                        new ApiFieldDefinition("group_id", "string", description: "If omitted the material is not added to a group."),
                        new ApiFieldDefinition("after_id", "string", description: "If `after_id` is null, material is placed on top of the project/group. If `after_id` is not provided, material is placed at the bottom of the project/group."),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("billing_method", "string", defaultValue: "fixed_price", description: "`parent_fixed_price` is only valid if the parent is fixed price. One of fixed_price, unit_price, non_billable, parent_fixed_price."),
                        new ApiFieldDefinition("quantity", "number"),
                        new ApiFieldDefinition("quantity_estimated", "number"),
                        new ApiFieldDefinition("unit_price.amount", "number"),
                        new ApiFieldDefinition("unit_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("unit_cost.amount", "number"),
                        new ApiFieldDefinition("unit_cost.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("unit_id", "string"),
                        new ApiFieldDefinition("fixed_price.amount", "number"),
                        new ApiFieldDefinition("fixed_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("external_budget.amount", "number"),
                        new ApiFieldDefinition("external_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("internal_budget.amount", "number"),
                        new ApiFieldDefinition("internal_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("start_date", "date"),
                        new ApiFieldDefinition("end_date", "date"),
                        new ApiFieldDefinition("product_id", "string"),
                        new ApiFieldDefinition("assignees", "array")
                    ])
            },
            {
                "projects-v2/materials.delete",
                new ApiMethodDefinition(
                    "projects-v2/materials.delete",
                    "projects_v2_materials_delete",
                    "Delete a material.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/materials.duplicate",
                new ApiMethodDefinition(
                    "projects-v2/materials.duplicate",
                    "projects_v2_materials_duplicate",
                    "Duplicate a material.",
                    [
                        new ApiFieldDefinition("origin_id", "string", isRequired: true, description: "The id of the material that is being duplicated")
                    ])
            },
            {
                "projects-v2/materials.unassign",
                new ApiMethodDefinition(
                    "projects-v2/materials.unassign",
                    "projects_v2_materials_unassign",
                    "Unassign a user or a team from a material.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("assignee.type", "string", isRequired: true, defaultValue: "team", description: "One of team, user."),
                        new ApiFieldDefinition("assignee.id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/materials.update",
                new ApiMethodDefinition(
                    "projects-v2/materials.update",
                    "projects_v2_materials_update",
                    "Update a material. All attributes except for `id` are optional. Providing `null` will clear that value from the project (for properties that are nullable).",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("title", "string"),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("status", "string", defaultValue: "to_do", description: "One of to_do, in_progress, on_hold, done."),
                        new ApiFieldDefinition("billing_method", "string", defaultValue: "fixed_price", description: "`parent_fixed_price` is only valid if the parent is fixed price. One of fixed_price, unit_price, non_billable, parent_fixed_price."),
                        new ApiFieldDefinition("quantity", "number"),
                        new ApiFieldDefinition("quantity_estimated", "number"),
                        new ApiFieldDefinition("unit_price.amount", "number"),
                        new ApiFieldDefinition("unit_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("unit_cost.amount", "number"),
                        new ApiFieldDefinition("unit_cost.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("unit_id", "string"),
                        new ApiFieldDefinition("fixed_price.amount", "number"),
                        new ApiFieldDefinition("fixed_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("external_budget.amount", "number"),
                        new ApiFieldDefinition("external_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("internal_budget.amount", "number"),
                        new ApiFieldDefinition("internal_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("start_date", "date"),
                        new ApiFieldDefinition("end_date", "date"),
                        new ApiFieldDefinition("product_id", "string")
                    ])
            },
            {
                "projects-v2/projectGroups.assign",
                new ApiMethodDefinition(
                    "projects-v2/projectGroups.assign",
                    "projects_v2_project_groups_assign",
                    "Assign a user or a team to a group.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("assignee.type", "string", isRequired: true, defaultValue: "team", description: "One of team, user."),
                        new ApiFieldDefinition("assignee.id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projectGroups.create",
                new ApiMethodDefinition(
                    "projects-v2/projectGroups.create",
                    "projects_v2_project_groups_create",
                    "Create a group. All properties except for `title` and `project_id` are optional.",
                    [
                        new ApiFieldDefinition("project_id", "string", isRequired: true),
                        new ApiFieldDefinition("title", "string", isRequired: true),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("color", "string", defaultValue: "#00B2B2", description: "One of #00B2B2, #008A8C, #992600, #ED9E00, #D157D3, #A400B2, #0071F2, #004DA6, #64788F, #C0C0C4, #82828C, #1A1C20."),
                        new ApiFieldDefinition("billing_method", "string", defaultValue: "time_and_materials", description: "One of time_and_materials, fixed_price, parent_fixed_price, non_billable."),
                        new ApiFieldDefinition("fixed_price.amount", "number"),
                        new ApiFieldDefinition("fixed_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("external_budget.amount", "number"),
                        new ApiFieldDefinition("external_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("internal_budget.amount", "number"),
                        new ApiFieldDefinition("internal_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("start_date", "date"),
                        new ApiFieldDefinition("end_date", "date"),
                        new ApiFieldDefinition("assignees", "array")
                    ])
            },
            {
                "projects-v2/projectGroups.delete",
                new ApiMethodDefinition(
                    "projects-v2/projectGroups.delete",
                    "projects_v2_project_groups_delete",
                    "Delete a group.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("delete_strategy", "string", isRequired: true, defaultValue: "ungroup_tasks_and_materials", description: "One of ungroup_tasks_and_materials, delete_tasks_and_materials, delete_tasks_materials_and_unbilled_timetrackings.")
                    ])
            },
            {
                "projects-v2/projectGroups.duplicate",
                new ApiMethodDefinition(
                    "projects-v2/projectGroups.duplicate",
                    "projects_v2_project_groups_duplicate",
                    "Duplicate a group and its entities, without any time trackings.",
                    [
                        new ApiFieldDefinition("origin_id", "string", isRequired: true, description: "The id of the group that is being duplicated")
                    ])
            },
            {
                "projects-v2/projectGroups.unassign",
                new ApiMethodDefinition(
                    "projects-v2/projectGroups.unassign",
                    "projects_v2_project_groups_unassign",
                    "Unassign a user or a team from a group.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("assignee.type", "string", isRequired: true, defaultValue: "team", description: "One of team, user."),
                        new ApiFieldDefinition("assignee.id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projectGroups.update",
                new ApiMethodDefinition(
                    "projects-v2/projectGroups.update",
                    "projects_v2_project_groups_update",
                    "Update a group. All attributes except for `id` are optional. Providing `null` will clear that value from the project (for properties that are nullable).",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("title", "string"),
                        new ApiFieldDefinition("description", "string", description: "If `null`, the description is cleared."),
                        new ApiFieldDefinition("color", "string", defaultValue: "#00B2B2", description: "One of #00B2B2, #008A8C, #992600, #ED9E00, #D157D3, #A400B2, #0071F2, #004DA6, #64788F, #C0C0C4, #82828C, #1A1C20."),
                        new ApiFieldDefinition("billing_method.value", "string", defaultValue: "time_and_materials", description: "One of time_and_materials, fixed_price, parent_fixed_price, non_billable."),
                        new ApiFieldDefinition("billing_method.update_strategy", "string", defaultValue: "none", description: "One of none, cascade."),
                        new ApiFieldDefinition("fixed_price.amount", "number"),
                        new ApiFieldDefinition("fixed_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("external_budget.amount", "number"),
                        new ApiFieldDefinition("external_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("internal_budget.amount", "number"),
                        new ApiFieldDefinition("internal_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("start_date", "date"),
                        new ApiFieldDefinition("end_date", "date")
                    ])
            },
            {
                "projects-v2/projectLines.addToGroup",
                new ApiMethodDefinition(
                    "projects-v2/projectLines.addToGroup",
                    "projects_v2_project_lines_add_to_group",
                    "Add an existing task or material to a group.",
                    [
                        new ApiFieldDefinition("line_id", "string", isRequired: true, description: "The ID of the task or material. May not be a group."),
                        new ApiFieldDefinition("group_id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projectLines.removeFromGroup",
                new ApiMethodDefinition(
                    "projects-v2/projectLines.removeFromGroup",
                    "projects_v2_project_lines_remove_from_group",
                    "Remove a task or material from the group it is currently in.",
                    [
                        new ApiFieldDefinition("line_id", "string", isRequired: true, description: "The ID of the task or material. May not be a group.")
                    ])
            },
            {
                "projects-v2/projects.addCustomer",
                new ApiMethodDefinition(
                    "projects-v2/projects.addCustomer",
                    "projects_v2_projects_add_customer",
                    "Add a customer to the project. Doesn't fail if the customer was already added.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("customer.type", "string", isRequired: true, defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("customer.id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projects.addDeal",
                new ApiMethodDefinition(
                    "projects-v2/projects.addDeal",
                    "projects_v2_projects_add_deal",
                    "Add a deal to the project. Doesn't fail if the deal was already added.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("deal_id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projects.addOwner",
                new ApiMethodDefinition(
                    "projects-v2/projects.addOwner",
                    "projects_v2_projects_add_owner",
                    "Add a user as owner. Doesn't fail if the user was already added.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("user_id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projects.addQuotation",
                new ApiMethodDefinition(
                    "projects-v2/projects.addQuotation",
                    "projects_v2_projects_add_quotation",
                    "Add a quotation to the project. Doesn't fail if the quotation was already added.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("quotation_id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projects.assign",
                new ApiMethodDefinition(
                    "projects-v2/projects.assign",
                    "projects_v2_projects_assign",
                    "Assign a user or a team to a project.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("assignee.type", "string", isRequired: true, defaultValue: "team", description: "One of team, user."),
                        new ApiFieldDefinition("assignee.id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projects.close",
                new ApiMethodDefinition(
                    "projects-v2/projects.close",
                    "projects_v2_projects_close",
                    "Mark a project as closed.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("closing_strategy", "string", isRequired: true, defaultValue: "mark_tasks_and_materials_as_done", description: "One of mark_tasks_and_materials_as_done, none.")
                    ])
            },
            {
                "projects-v2/projects.create",
                new ApiMethodDefinition(
                    "projects-v2/projects.create",
                    "projects_v2_projects_create",
                    "Create a new project. Only `title` is required. All the other fields are optional.",
                    [
                        new ApiFieldDefinition("title", "string", isRequired: true),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("owner_ids", "array", description: "The creator is automatically added as an owner, these are additional owners to be added"),
                        new ApiFieldDefinition("time_budget.value", "number"),
                        new ApiFieldDefinition("time_budget.unit", "string", defaultValue: "hours", description: "One of hours, minutes, seconds."),
                        new ApiFieldDefinition("billing_method", "string", defaultValue: "time_and_materials", description: "One of time_and_materials, fixed_price, non_billable."),
                        new ApiFieldDefinition("external_budget.amount", "number"),
                        new ApiFieldDefinition("external_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("internal_budget.amount", "number"),
                        new ApiFieldDefinition("internal_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("fixed_price.amount", "number"),
                        new ApiFieldDefinition("fixed_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("start_date", "date", description: "Should not be after end_date if provided"),
                        new ApiFieldDefinition("end_date", "date", description: "Should not be before start_date if provided"),
                        new ApiFieldDefinition("purchase_order_number", "string"),
                        new ApiFieldDefinition("company_entity_id", "string"),
                        new ApiFieldDefinition("color","string",defaultValue: "#00B2B2", description: "One of #00B2B2, #008A8C, #992600, #ED9E00, #D157D3, #A400B2, #0071F2, #004DA6, #64788F, #C0C0C4, #82828C, #1A1C20."),
                        new ApiFieldDefinition("customers", "array"),
                        new ApiFieldDefinition("assignees", "array"),
                        new ApiFieldDefinition("deal_ids", "array"),
                        new ApiFieldDefinition("quotation_ids", "array"),
                        new ApiFieldDefinition("initial_time_tracked.value", "number"),
                        new ApiFieldDefinition("initial_time_tracked.unit", "string", defaultValue: "hours", description: "One of hours, minutes, seconds."),
                        new ApiFieldDefinition("initial_price.amount", "number"),
                        new ApiFieldDefinition("initial_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("initial_cost.amount", "number"),
                        new ApiFieldDefinition("initial_cost.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("initial_amount_billed.amount", "number"),
                        new ApiFieldDefinition("initial_amount_billed.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("initial_amount_paid.amount", "number"),
                        new ApiFieldDefinition("initial_amount_paid.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("custom_fields", "array", description: "Auto-increment custom fields are not supported on projects.")
                    ])
            },
            {
                "projects-v2/projects.delete",
                new ApiMethodDefinition(
                    "projects-v2/projects.delete",
                    "projects_v2_projects_delete",
                    "Delete a project.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("delete_strategy", "string", isRequired: true, defaultValue: "unlink_tasks_and_time_trackings", description: "One of unlink_tasks_and_time_trackings, delete_tasks_and_time_trackings, delete_tasks_unlink_time_trackings.")
                    ])
            },
            {
                "projects-v2/projects.duplicate",
                new ApiMethodDefinition(
                    "projects-v2/projects.duplicate",
                    "projects_v2_projects_duplicate",
                    "Duplicate a project.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("title", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projects.removeCustomer",
                new ApiMethodDefinition(
                    "projects-v2/projects.removeCustomer",
                    "projects_v2_projects_remove_customer",
                    "Remove a customer from the project. Doesn't fail if the customer was not added.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("customer.type", "string", isRequired: true, defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("customer.id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projects.removeDeal",
                new ApiMethodDefinition(
                    "projects-v2/projects.removeDeal",
                    "projects_v2_projects_remove_deal",
                    "Remove a deal from the project. Doesn't fail if the deal was already removed.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("deal_id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projects.removeOwner",
                new ApiMethodDefinition(
                    "projects-v2/projects.removeOwner",
                    "projects_v2_projects_remove_owner",
                    "Remove a user as owner. Doesn't fail if the user wasn't linked.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("user_id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projects.removeQuotation",
                new ApiMethodDefinition(
                    "projects-v2/projects.removeQuotation",
                    "projects_v2_projects_remove_quotation",
                    "Remove a quotation from the project. Doesn't fail if the quotation was already removed.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("quotation_id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projects.reopen",
                new ApiMethodDefinition(
                    "projects-v2/projects.reopen",
                    "projects_v2_projects_reopen",
                    "Reopen a closed project.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projects.unassign",
                new ApiMethodDefinition(
                    "projects-v2/projects.unassign",
                    "projects_v2_projects_unassign",
                    "Unassign a user or a team from a project.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("assignee.type", "string", isRequired: true, defaultValue: "team", description: "One of team, user."),
                        new ApiFieldDefinition("assignee.id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/projects.update",
                new ApiMethodDefinition(
                    "projects-v2/projects.update",
                    "projects_v2_projects_update",
                    "Update a project. All attributes except for `id` are optional. Providing `null` will clear that value from the project (for properties that are nullable).",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("title", "string"),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("time_budget.value", "number"),
                        new ApiFieldDefinition("time_budget.unit", "string", defaultValue: "hours", description: "One of hours, minutes, seconds."),
                        new ApiFieldDefinition("billing_method.value", "string", defaultValue: "time_and_materials", description: "One of time_and_materials, fixed_price, non_billable."),
                        new ApiFieldDefinition("billing_method.update_strategy", "string", defaultValue: "none", description: "One of none, cascade."),
                        new ApiFieldDefinition("external_budget.amount", "number"),
                        new ApiFieldDefinition("external_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("internal_budget.amount", "number"),
                        new ApiFieldDefinition("internal_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("fixed_price.amount", "number"),
                        new ApiFieldDefinition("fixed_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("start_date", "date", description: "Should not be after end_date if provided"),
                        new ApiFieldDefinition("end_date", "date", description: "Should not be before start_date if provided"),
                        new ApiFieldDefinition("purchase_order_number", "string"),
                        new ApiFieldDefinition("company_entity_id", "string"),
                        new ApiFieldDefinition("color","string",defaultValue: "#00B2B2", description: "One of #00B2B2, #008A8C, #992600, #ED9E00, #D157D3, #A400B2, #0071F2, #004DA6, #64788F, #C0C0C4, #82828C, #1A1C20."),
                        new ApiFieldDefinition("initial_time_tracked.value", "number"),
                        new ApiFieldDefinition("initial_time_tracked.unit", "string", defaultValue: "hours", description: "One of hours, minutes, seconds."),
                        new ApiFieldDefinition("initial_price.amount", "number"),
                        new ApiFieldDefinition("initial_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("initial_cost.amount", "number"),
                        new ApiFieldDefinition("initial_cost.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("initial_amount_billed.amount", "number"),
                        new ApiFieldDefinition("initial_amount_billed.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("initial_amount_paid.amount", "number"),
                        new ApiFieldDefinition("initial_amount_paid.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("custom_fields", "array", description: "Auto-increment custom fields are not supported on projects.")
                    ])
            },
            {
                "projects-v2/tasks.assign",
                new ApiMethodDefinition(
                    "projects-v2/tasks.assign",
                    "projects_v2_tasks_assign",
                    "Assign a user or a team to a task.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("assignee.type", "string", isRequired: true, defaultValue: "team", description: "One of team, user."),
                        new ApiFieldDefinition("assignee.id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/tasks.create",
                new ApiMethodDefinition(
                    "projects-v2/tasks.create",
                    "projects_v2_tasks_create",
                    "Create a task. All properties except for `title` and `project_id` are optional.",
                    [
                        new ApiFieldDefinition("project_id", "string", isRequired: true),
                        new ApiFieldDefinition("title", "string", isRequired: true),
                        new ApiFieldDefinition("group_id", "string", description: "If omitted the task is not added to a group."),
                        new ApiFieldDefinition("work_type_id", "string", description: "Cannot be null if `billing_method` is `task_type_rate`."),
                        new ApiFieldDefinition("task_type_id", "string", description: "DEPRECATED - Use `work_type_id` instead."),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("billing_method", "string", defaultValue: "user_rate", description: "One of user_rate, work_type_rate, custom_rate, fixed_price, parent_fixed_price, non_billable."),
                        new ApiFieldDefinition("fixed_price.amount", "number"),
                        new ApiFieldDefinition("fixed_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("external_budget.amount", "number"),
                        new ApiFieldDefinition("external_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("internal_budget.amount", "number"),
                        new ApiFieldDefinition("internal_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("custom_rate.amount", "number"),
                        new ApiFieldDefinition("custom_rate.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("start_date", "date"),
                        new ApiFieldDefinition("end_date", "date"),
                        new ApiFieldDefinition("time_estimated.value", "number"),
                        new ApiFieldDefinition("time_estimated.unit", "string", defaultValue: "hours", description: "One of hours, minutes, seconds."),
                        new ApiFieldDefinition("assignees", "array")
                    ])
            },
            {
                "projects-v2/tasks.delete",
                new ApiMethodDefinition(
                    "projects-v2/tasks.delete",
                    "projects_v2_tasks_delete",
                    "Delete a task.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("delete_strategy", "string", isRequired: true, defaultValue: "unlink_time_tracking", description: "One of unlink_time_tracking, delete_time_tracking.")
                    ])
            },
            {
                "projects-v2/tasks.duplicate",
                new ApiMethodDefinition(
                    "projects-v2/tasks.duplicate",
                    "projects_v2_tasks_duplicate",
                    "Duplicate a task, without its time trackings.",
                    [
                        new ApiFieldDefinition("origin_id", "string", isRequired: true, description: "The id of the task that is being duplicated")
                    ])
            },
            {
                "projects-v2/tasks.unassign",
                new ApiMethodDefinition(
                    "projects-v2/tasks.unassign",
                    "projects_v2_tasks_unassign",
                    "Unassign a user or a team from a task.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("assignee.type", "string", isRequired: true, defaultValue: "team", description: "One of team, user."),
                        new ApiFieldDefinition("assignee.id", "string", isRequired: true)
                    ])
            },
            {
                "projects-v2/tasks.update",
                new ApiMethodDefinition(
                    "projects-v2/tasks.update",
                    "projects_v2_tasks_update",
                    "Update a task. All attributes except for `id` are optional. Providing `null` will clear that value from the project (for properties that are nullable).",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("work_type_id", "string", description: "Cannot be null if `billing_method` is `work_type_rate`."),
                        new ApiFieldDefinition("task_type_id", "string", description: "DEPRECATED - Use `work_type_id` instead."),
                        new ApiFieldDefinition("status", "string", defaultValue: "to_do", description: "One of to_do, in_progress, on_hold, done."),
                        new ApiFieldDefinition("title", "string"),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("billing_method", "string", defaultValue: "user_rate", description: "One of user_rate, work_type_rate, custom_rate, fixed_price, parent_fixed_price, non_billable."),
                        new ApiFieldDefinition("fixed_price.amount", "number"),
                        new ApiFieldDefinition("fixed_price.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("external_budget.amount", "number"),
                        new ApiFieldDefinition("external_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("internal_budget.amount", "number"),
                        new ApiFieldDefinition("internal_budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("custom_rate.amount", "number"),
                        new ApiFieldDefinition("custom_rate.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("start_date", "date"),
                        new ApiFieldDefinition("end_date", "date"),
                        new ApiFieldDefinition("time_estimated.value", "number"),
                        new ApiFieldDefinition("time_estimated.unit", "string", defaultValue: "hours", description: "One of hours, minutes, seconds.")
                    ])
            },
            {
                "projects.addParticipant",
                new ApiMethodDefinition(
                    "projects.addParticipant",
                    "projects_add_participant",
                    "Add a participant to a project.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("participant.id", "string"),
                        new ApiFieldDefinition("participant.type", "string"),
                        new ApiFieldDefinition("role", "string", defaultValue: "decision_maker", description: "One of decision_maker, member.")
                    ])
            },
            {
                "projects.close",
                new ApiMethodDefinition(
                    "projects.close",
                    "projects_close",
                    "Closes a project, all its phases, and all tasks within each phase (but not meetings).",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "projects.create",
                new ApiMethodDefinition(
                    "projects.create",
                    "projects_create",
                    "Create a new project.",
                    [
                        new ApiFieldDefinition("title", "string", isRequired: true),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("starts_on", "date", isRequired: true),
                        new ApiFieldDefinition("milestones", "array", isRequired: true, description: "At least one milestone is required"),
                        new ApiFieldDefinition("participants", "array", isRequired: true, description: "At least one decision making participant is required"),
                        new ApiFieldDefinition("purchase_order_number", "string"),
                        new ApiFieldDefinition("custom_fields", "array"),
                        new ApiFieldDefinition("customer.type", "string", defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("customer.id", "string")
                    ])
            },
            {
                "projects.delete",
                new ApiMethodDefinition(
                    "projects.delete",
                    "projects_delete",
                    "Delete a project.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "projects.reopen",
                new ApiMethodDefinition(
                    "projects.reopen",
                    "projects_reopen",
                    "Reopens a project, changing its status to \"active\".",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "projects.update",
                new ApiMethodDefinition(
                    "projects.update",
                    "projects_update",
                    "Update a project.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("title", "string"),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("status", "string", defaultValue: "active", description: "One of active, on_hold, done, cancelled."),
                        new ApiFieldDefinition("starts_on", "date"),
                        new ApiFieldDefinition("customer.type", "string", defaultValue: "contact", description: "One of contact, company."),
                        new ApiFieldDefinition("customer.id", "string"),
                        new ApiFieldDefinition("budget.amount", "number"),
                        new ApiFieldDefinition("budget.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("purchase_order_number", "string"),
                        new ApiFieldDefinition("custom_fields", "array")
                    ])
            },
            {
                "projects.updateParticipant",
                new ApiMethodDefinition(
                    "projects.updateParticipant",
                    "projects_update_participant",
                    "Update a participant's role for a project.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("participant.id", "string"),
                        new ApiFieldDefinition("participant.type", "string"),
                        new ApiFieldDefinition("role", "string", isRequired: true, defaultValue: "decision_maker", description: "One of decision_maker, member.")
                    ])
            },
            {
                "quotations.accept",
                new ApiMethodDefinition(
                    "quotations.accept",
                    "quotations_accept",
                    "Mark a quotation as accepted.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "quotations.create",
                new ApiMethodDefinition(
                    "quotations.create",
                    "quotations_create",
                    "Create a quotation.",
                    [
                        new ApiFieldDefinition("deal_id", "string", isRequired: true),
                        new ApiFieldDefinition("currency.code", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("currency.exchange_rate", "number"),
                        new ApiFieldDefinition("grouped_lines", "array", description: "A quotation needs `grouped_lines` and/or `text` to be valid"),
                        new ApiFieldDefinition("discounts", "array"),
                        new ApiFieldDefinition("text", "string", description: "Uses Markdown formatting. A quotation needs `grouped_lines` and/or `text` to be valid"),
                        new ApiFieldDefinition("name", "string", description: "Between 1 and 80 characters. Only letters, digits and limited punctuation are accepted; characters such as `/`, `\\`, `*`, `?`, `<`, `>` and `|` are rejected. If omitted, a name is generated based on the quotation number."),
                        new ApiFieldDefinition("document_template_id", "string"),
                        new ApiFieldDefinition("expiry.expires_after", "date"),
                        new ApiFieldDefinition("expiry.action_after_expiry", "string", defaultValue: "lock", description: "One of lock, none.")
                    ])
            },
            {
                "quotations.delete",
                new ApiMethodDefinition(
                    "quotations.delete",
                    "quotations_delete",
                    "Delete a quotation.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ])
            },
            {
                "quotations.send",
                new ApiMethodDefinition(
                    "quotations.send",
                    "quotations_send",
                    "Send a quotation.",
                    [
                        new ApiFieldDefinition("quotations", "array", isRequired: true, description: "list of quotation ids you wish to send. These quotations need to come from the same deal."),
                        new ApiFieldDefinition("from.sender.type", "string", defaultValue: "user", description: "One of user, department."),
                        new ApiFieldDefinition("from.sender.id", "string"),
                        new ApiFieldDefinition("from.email_address", "string"),
                        new ApiFieldDefinition("recipients.to", "array", isRequired: true),
                        new ApiFieldDefinition("recipients.cc", "array"),
                        new ApiFieldDefinition("recipients.bcc", "array"),
                        new ApiFieldDefinition("subject", "string", isRequired: true),
                        new ApiFieldDefinition("content", "string", isRequired: true, description: "the shortcode '#LINK' will be replaced with the cloudsign url"),
                        new ApiFieldDefinition("attachments", "array", description: "an array of file ids"),
                        new ApiFieldDefinition("language", "string", isRequired: true, defaultValue: "en", description: "One of en, nl, fr, ch, jp, de, es, pt, it, gr, tr, cs, so, sk, ru, ko, ir, iq, hu, gh, bg, bs, br, ar, ag, al, af, ro, pl, ca, da, uk, no, fi, sv.")
                    ])
            },
            {
                "quotations.update",
                new ApiMethodDefinition(
                    "quotations.update",
                    "quotations_update",
                    "Update a quotation.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true),
                        new ApiFieldDefinition("currency.code", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."),
                        new ApiFieldDefinition("currency.exchange_rate", "number"),
                        new ApiFieldDefinition("grouped_lines", "array", description: "A quotation needs `grouped_lines` and/or `text` to be valid"),
                        new ApiFieldDefinition("discounts", "array"),
                        new ApiFieldDefinition("text", "string", description: "Uses Markdown formatting. A quotation needs `grouped_lines` and/or `text` to be valid"),
                        new ApiFieldDefinition("name", "string", description: "Between 1 and 80 characters. Only letters, digits and limited punctuation are accepted; characters such as `/`, `\\`, `*`, `?`, `<`, `>` and `|` are rejected."),
                        new ApiFieldDefinition("document_template_id", "string"),
                        new ApiFieldDefinition("expiry.expires_after", "date"),
                        new ApiFieldDefinition("expiry.action_after_expiry", "string", defaultValue: "lock", description: "One of lock, none.")
                    ])
            },
            {
                "receipts.add", 
                new ApiMethodDefinition(
                    "receipts.add", 
                    "receipts_add", 
                    "Adds a receipt.",
                    [
                        new ApiFieldDefinition("title", "string", isRequired: true), 
                        new ApiFieldDefinition("supplier_id", "string"), 
                        new ApiFieldDefinition("document_number", "string"), 
                        new ApiFieldDefinition("receipt_date", "string"), 
                        new ApiFieldDefinition("currency.code", "string", isRequired: true, defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."), 
                        new ApiFieldDefinition("total.tax_inclusive.amount", "number"), 
                        new ApiFieldDefinition("company_entity_id", "string", description: "Default company entity will be used if not provided"), 
                        new ApiFieldDefinition("file_id", "string")
                    ]
                )
            },
            {
                "receipts.approve", 
                new ApiMethodDefinition(
                    "receipts.approve", 
                    "receipts_approve", 
                    "Approve a receipt.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ]
                )
            },
            {
                "receipts.delete", 
                new ApiMethodDefinition(
                    "receipts.delete", 
                    "receipts_delete", 
                    "Deletes a receipt.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ]
                )
            },
            {
                "receipts.markAsPendingReview", 
                new ApiMethodDefinition(
                    "receipts.markAsPendingReview", 
                    "receipts_mark_as_pending_review", 
                    "Mark a receipt as pending review.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ]
                )
            },
            {
                "receipts.refuse", 
                new ApiMethodDefinition(
                    "receipts.refuse", 
                    "receipts_refuse", 
                    "Refuse a receipt.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ]
                )
            },
            {
                "receipts.registerPayment", 
                new ApiMethodDefinition(
                    "receipts.registerPayment", 
                    "receipts_register_payment", 
                    "Register a payment for a(n incoming) receipt.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true), 
                        new ApiFieldDefinition("payment.amount", "number", isRequired: true), 
                        new ApiFieldDefinition("payment.currency", "string", isRequired: true, defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."), 
                        new ApiFieldDefinition("paid_at", "date-time", isRequired: true), 
                        new ApiFieldDefinition("payment_method_id", "string"), 
                        new ApiFieldDefinition("remark", "string")
                    ]
                )
            },
            {
                "receipts.removePayment", 
                new ApiMethodDefinition(
                    "receipts.removePayment", 
                    "receipts_remove_payment", 
                    "Remove a payment from a receipt.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true), 
                        new ApiFieldDefinition("payment_id", "string", isRequired: true)
                    ]
                )
            },
            {
                "receipts.sendToBookkeeping", 
                new ApiMethodDefinition(
                    "receipts.sendToBookkeeping", 
                    "receipts_send_to_bookkeeping", 
                    "Send a receipt to bookkeeping for processing.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ]
                )
            },
            {
                "receipts.update", 
                new ApiMethodDefinition(
                    "receipts.update", 
                    "receipts_update", 
                    "Updates a receipt.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true), 
                        new ApiFieldDefinition("title", "string"), 
                        new ApiFieldDefinition("supplier_id", "string"), 
                        new ApiFieldDefinition("document_number", "string"), 
                        new ApiFieldDefinition("receipt_date", "string"), 
                        new ApiFieldDefinition("currency.code", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."), 
                        new ApiFieldDefinition("total.tax_inclusive.amount", "number"), 
                        new ApiFieldDefinition("company_entity_id", "string"), 
                        new ApiFieldDefinition("file_id", "string")
                    ]
                )
            },
            {
                "receipts.updatePayment", 
                new ApiMethodDefinition(
                    "receipts.updatePayment", 
                    "receipts_update_payment", 
                    "Update a payment for a(n incoming) receipt.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true), 
                        new ApiFieldDefinition("payment_id", "string", isRequired: true), 
                        new ApiFieldDefinition("payment.amount", "number"), 
                        new ApiFieldDefinition("payment.currency", "string", defaultValue: "BAM", description: "One of BAM, CAD, CHF, CLP, CNY, COP, CZK, DKK, EUR, GBP, INR, ISK, JPY, MAD, MXN, NOK, PEN, PLN, RON, SEK, TRY, USD, ZAR."), 
                        new ApiFieldDefinition("paid_at", "date-time"), 
                        new ApiFieldDefinition("payment_method_id", "string"), 
                        new ApiFieldDefinition("remark", "string")
                    ]
                )
            },
            {
                "reservations.create", 
                new ApiMethodDefinition(
                    "reservations.create", 
                    "reservations_create", 
                    "Create a new reservation.",
                    [
                        new ApiFieldDefinition("plannable_item_id", "string", isRequired: true), 
                        new ApiFieldDefinition("date", "date", isRequired: true), 
                        new ApiFieldDefinition("duration.unit", "string", defaultValue: "minutes", description: "One of minutes."), 
                        new ApiFieldDefinition("duration.value", "number"), 
                        new ApiFieldDefinition("assignee.type", "string", isRequired: true, defaultValue: "team", description: "One of team, user."), new ApiFieldDefinition("assignee.id", "string", isRequired: true)
                    ]
                )
            },
            {
                "reservations.delete", 
                new ApiMethodDefinition(
                    "reservations.delete", 
                    "reservations_delete", 
                    "Delete a reservation.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ]
                )
            },
            {
                "reservations.update", 
                new ApiMethodDefinition(
                    "reservations.update", 
                    "reservations_update", 
                    "Update an existing reservation.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true), 
                        new ApiFieldDefinition("date", "date"), 
                        new ApiFieldDefinition("duration.unit", "string", defaultValue: "minutes", description: "One of minutes."), 
                        new ApiFieldDefinition("duration.value", "number"), 
                        new ApiFieldDefinition("assignee.type", "string", defaultValue: "team", description: "One of team, user."), 
                        new ApiFieldDefinition("assignee.id", "string")
                    ]
                )
            },
            {
                "subscriptions.create", 
                new ApiMethodDefinition(
                    "subscriptions.create", 
                    "subscriptions_create", 
                    "Create a new subscription.",
                    [
                        new ApiFieldDefinition("invoicee.customer.type", "string", isRequired: true, defaultValue: "contact", description: "One of contact, company."), 
                        new ApiFieldDefinition("invoicee.customer.id", "string", isRequired: true), 
                        new ApiFieldDefinition("invoicee.for_attention_of.name", "string"), 
                        new ApiFieldDefinition("invoicee.for_attention_of.contact_id", "string"), 
                        new ApiFieldDefinition("department_id", "string", isRequired: true), 
                        new ApiFieldDefinition("starts_on", "date", isRequired: true), 
                        new ApiFieldDefinition("billing_cycle.periodicity.unit", "string", isRequired: true, defaultValue: "week", description: "One of week."), 
                        new ApiFieldDefinition("billing_cycle.periodicity.period", "number", isRequired: true, defaultValue: "1", description: "One of 1, 2."), 
                        new ApiFieldDefinition("billing_cycle.days_in_advance", "integer", isRequired: true, defaultValue: "0", description: "One of 0, 7, 14, 21, 28."), 
                        new ApiFieldDefinition("title", "string", isRequired: true), 
                        new ApiFieldDefinition("grouped_lines", "array", isRequired: true), 
                        new ApiFieldDefinition("ends_on", "date"), 
                        new ApiFieldDefinition("deal_id", "string"), 
                        new ApiFieldDefinition("project_id", "string"), 
                        new ApiFieldDefinition("note", "string"), 
                        new ApiFieldDefinition("invoice_content", "string", defaultValue: "goods", description: "Whether the invoices generated from this subscription are for goods, services, or both. Required when the department and the customer's invoicing address are both in France and the account sends invoices via Peppol from France. Cleared othe"), 
                        new ApiFieldDefinition("payment_term.type", "string", defaultValue: "cash", description: "One of cash, end_of_month, after_invoice_date."), 
                        new ApiFieldDefinition("payment_term.days", "number", description: "Modifier \"X\" for the above statements. Not required when type is 'cash'."), 
                        new ApiFieldDefinition("invoice_generation.action", "string", isRequired: true), 
                        new ApiFieldDefinition("invoice_generation.payment_method", "string", defaultValue: "direct_debit", description: "One of direct_debit."), 
                        new ApiFieldDefinition("invoice_generation.sending_methods", "array", description: "Only provided when action is \"book_and_send\". Method \"email\" is always required; when \"peppol\" is used, \"email\" acts as the fallback for when Peppol sending fails."), 
                        new ApiFieldDefinition("custom_fields", "array"), 
                        new ApiFieldDefinition("document_template_id", "string"), 
                        new ApiFieldDefinition("purchase_order_number", "string"), 
                        new ApiFieldDefinition("delivery_information.type", "string", defaultValue: "set_days_after_invoice_date", description: "One of set_days_after_invoice_date."), 
                        new ApiFieldDefinition("delivery_information.number_of_days_after_invoice_date", "integer")
                    ]
                )
            },
            {
                "subscriptions.deactivate", 
                new ApiMethodDefinition(
                    "subscriptions.deactivate", 
                    "subscriptions_deactivate", 
                    "Deactivate a subscription.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ]
                )
            },
            {
                "subscriptions.update", 
                new ApiMethodDefinition(
                    "subscriptions.update", 
                    "subscriptions_update", 
                    "Update a subscription.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true), 
                        new ApiFieldDefinition("starts_on", "date", description: "Can only be provided if no invoices have been created yet."), 
                        new ApiFieldDefinition("billing_cycle.periodicity.unit", "string", defaultValue: "week", description: "One of week."), 
                        new ApiFieldDefinition("billing_cycle.periodicity.period", "number", defaultValue: "1", description: "One of 1, 2."), 
                        new ApiFieldDefinition("billing_cycle.days_in_advance", "integer", defaultValue: "0", description: "One of 0, 7, 14, 21, 28."), 
                        new ApiFieldDefinition("ends_on", "date"), 
                        new ApiFieldDefinition("title", "string"), 
                        new ApiFieldDefinition("invoicee.customer.type", "string", defaultValue: "contact", description: "One of contact, company."), 
                        new ApiFieldDefinition("invoicee.customer.id", "string"), 
                        new ApiFieldDefinition("invoicee.for_attention_of.name", "string"), 
                        new ApiFieldDefinition("invoicee.for_attention_of.contact_id", "string"), 
                        new ApiFieldDefinition("department_id", "string"), 
                        new ApiFieldDefinition("payment_term.type", "string", defaultValue: "cash", description: "One of cash, end_of_month, after_invoice_date."), 
                        new ApiFieldDefinition("payment_term.days", "number", description: "Modifier \"X\" for the above statements. Not required when type is 'cash'."), 
                        new ApiFieldDefinition("project_id", "string"), 
                        new ApiFieldDefinition("deal_id", "string"), 
                        new ApiFieldDefinition("note", "string"), 
                        new ApiFieldDefinition("invoice_content", "string", defaultValue: "goods", description: "Whether the invoices generated from this subscription are for goods, services, or both. When the department and the customer's invoicing address are both in France and the account sends invoices via Peppol from France, an explicit `null` re"), 
                        new ApiFieldDefinition("grouped_lines", "array"), 
                        new ApiFieldDefinition("invoice_generation.action", "string"), 
                        new ApiFieldDefinition("invoice_generation.payment_method", "string", defaultValue: "direct_debit", description: "One of direct_debit."), 
                        new ApiFieldDefinition("invoice_generation.sending_methods", "array", description: "Only provided when action is \"book_and_send\". Method \"email\" is always required; when \"peppol\" is used, \"email\" acts as the fallback for when Peppol sending fails."), 
                        new ApiFieldDefinition("custom_fields", "array"), 
                        new ApiFieldDefinition("document_template_id", "string"), 
                        new ApiFieldDefinition("purchase_order_number", "string"), 
                        new ApiFieldDefinition("delivery_information.type", "string", defaultValue: "set_days_after_invoice_date", description: "One of set_days_after_invoice_date."), 
                        new ApiFieldDefinition("delivery_information.number_of_days_after_invoice_date", "integer")
                    ]
                )
            },
            {
                "tasks.complete", 
                new ApiMethodDefinition(
                    "tasks.complete", 
                    "tasks_complete", 
                    "Mark a task as complete.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ]
                )
            },
            {
                "tasks.create", 
                new ApiMethodDefinition(
                    "tasks.create", 
                    "tasks_create", 
                    "Create a new task.",
                    [
                        new ApiFieldDefinition("title", "string", isRequired: true), 
                        new ApiFieldDefinition("description", "string"), 
                        new ApiFieldDefinition("due_on", "date", isRequired: true), 
                        new ApiFieldDefinition("work_type_id", "string", isRequired: true), 
                        new ApiFieldDefinition("milestone_id", "string", description: "Only available for users that have access to the old projects module"), 
                        new ApiFieldDefinition("project_id", "string", description: "Only available for users that have access to the new projects module"), 
                        new ApiFieldDefinition("deal_id", "string"), 
                        new ApiFieldDefinition("ticket_id", "string"), 
                        new ApiFieldDefinition("estimated_duration.unit", "string", defaultValue: "min", description: "One of min."), 
                        new ApiFieldDefinition("estimated_duration.value", "number"), 
                        new ApiFieldDefinition("assignee.type", "string", defaultValue: "team", description: "One of team, user."), 
                        new ApiFieldDefinition("assignee.id", "string"), 
                        new ApiFieldDefinition("customer.type", "string", defaultValue: "contact", description: "One of contact, company."), 
                        new ApiFieldDefinition("customer.id", "string"), 
                        new ApiFieldDefinition("custom_fields", "array")
                    ]
                )
            },
            {
                "tasks.delete", 
                new ApiMethodDefinition(
                    "tasks.delete", 
                    "tasks_delete", 
                    "Delete a task.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ]
                )
            },
            {
                "tasks.reopen", 
                new ApiMethodDefinition(
                    "tasks.reopen", 
                    "tasks_reopen", 
                    "Reopen a task that had been marked as complete.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ]
                )
            },
            {
                "tasks.schedule", 
                new ApiMethodDefinition(
                    "tasks.schedule", 
                    "tasks_schedule", 
                    "Schedule a task in a user's calendar. Without `assignee_id`, the task is scheduled in your own calendar.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true), 
                        new ApiFieldDefinition("starts_at", "date-time", isRequired: true), 
                        new ApiFieldDefinition("ends_at", "date-time", isRequired: true), 
                        new ApiFieldDefinition("assignee_id", "string", description: "ID of the user in whose calendar the task is scheduled. Defaults to the authenticated user. Requires access to that user's calendar. This does not change the task's assignee.")
                    ]
                )
            },
            {
                "tasks.update", 
                new ApiMethodDefinition(
                    "tasks.update", 
                    "tasks_update", 
                    "Update a task.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true), 
                        new ApiFieldDefinition("title", "string"), 
                        new ApiFieldDefinition("description", "string"), 
                        new ApiFieldDefinition("due_on", "date"), 
                        new ApiFieldDefinition("work_type_id", "string"), 
                        new ApiFieldDefinition("milestone_id", "string", description: "Only available for users that have access to the old projects module"), 
                        new ApiFieldDefinition("project_id", "string", description: "Only available for users that have access to the new projects module"), 
                        new ApiFieldDefinition("deal_id", "string"), 
                        new ApiFieldDefinition("ticket_id", "string"), 
                        new ApiFieldDefinition("estimated_duration.unit", "string", defaultValue: "min", description: "One of min."), 
                        new ApiFieldDefinition("estimated_duration.value", "number"), 
                        new ApiFieldDefinition("assignee.type", "string", defaultValue: "team", description: "One of team, user."), 
                        new ApiFieldDefinition("assignee.id", "string"), 
                        new ApiFieldDefinition("customer.type", "string", defaultValue: "contact", description: "One of contact, company."), 
                        new ApiFieldDefinition("customer.id", "string"), 
                        new ApiFieldDefinition("custom_fields", "array")
                    ]
                )
            },
            {
                "tickets.addInternalMessage", 
                new ApiMethodDefinition(
                    "tickets.addInternalMessage", 
                    "tickets_add_internal_message", 
                    "Adds an internal message to a ticket.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true), 
                        new ApiFieldDefinition("body", "string", isRequired: true, description: "Uses HTML formatting"), 
                        new ApiFieldDefinition("ticket_status_id", "string"), 
                        new ApiFieldDefinition("attachments", "array", description: "All files must have the ticket as a subject")
                    ]
                )
            },
            {
                "tickets.addReply", 
                new ApiMethodDefinition(
                    "tickets.addReply", 
                    "tickets_add_reply", 
                    "Adds a message to a ticket.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true), 
                        new ApiFieldDefinition("body", "string", isRequired: true, description: "Uses HTML formatting"), 
                        new ApiFieldDefinition("ticket_status_id", "string"), 
                        new ApiFieldDefinition("attachments", "array", description: "All files must have the ticket as a subject")
                    ]
                )
            },
            {
                "tickets.create", 
                new ApiMethodDefinition(
                    "tickets.create", 
                    "tickets_create", 
                    "Create a ticket.",
                    [
                        new ApiFieldDefinition("subject", "string", isRequired: true), 
                        new ApiFieldDefinition("customer.type", "string", isRequired: true, defaultValue: "contact", description: "One of contact, company."), 
                        new ApiFieldDefinition("customer.id", "string", isRequired: true), 
                        new ApiFieldDefinition("ticket_status_id", "string", isRequired: true), 
                        new ApiFieldDefinition("assignee.type", "string", defaultValue: "user", description: "One of user."), 
                        new ApiFieldDefinition("assignee.id", "string"), 
                        new ApiFieldDefinition("custom_fields", "array"), 
                        new ApiFieldDefinition("description", "string", description: "Uses Markdown formatting"), 
                        new ApiFieldDefinition("participant.customer.type", "string", defaultValue: "company", description: "One of company."), 
                        new ApiFieldDefinition("participant.customer.id", "string"), 
                        new ApiFieldDefinition("initial_reply", "string", defaultValue: "automatic", description: "Create & send an initial autoreply according to configuration (default: automatic). One of automatic, disabled."), 
                        new ApiFieldDefinition("milestone_id", "string", description: "Links the ticket to a milestone. Only applicable to accounts using legacy projects. A ticket can be linked to either a `milestone_id` or a `project_id`, but not both."), 
                        new ApiFieldDefinition("project_id", "string", description: "Links the ticket to a project. Only applicable to accounts using the new projects. A ticket can be linked to either a `milestone_id` or a `project_id`, but not both.")
                    ]
                )
            },
            {
                "tickets.importMessage", 
                new ApiMethodDefinition(
                    "tickets.importMessage", 
                    "tickets_import_message", 
                    "Imports an existing message to a ticket.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true), 
                        new ApiFieldDefinition("body", "string", isRequired: true, description: "Uses HTML formatting"), 
                        new ApiFieldDefinition("sent_by.type", "string", isRequired: true, defaultValue: "company", description: "One of company, contact, user."), 
                        new ApiFieldDefinition("sent_by.id", "string", isRequired: true), 
                        new ApiFieldDefinition("sent_at", "date-time", isRequired: true), 
                        new ApiFieldDefinition("attachments", "array", description: "All files must have the ticket as a subject")
                    ]
                )
            },
            {
                "tickets.update", 
                new ApiMethodDefinition(
                    "tickets.update", 
                    "tickets_update", 
                    "Update a ticket.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true), 
                        new ApiFieldDefinition("subject", "string"), 
                        new ApiFieldDefinition("description", "string", description: "Uses Markdown formatting"), 
                        new ApiFieldDefinition("ticket_status_id", "string"), 
                        new ApiFieldDefinition("customer.type", "string", defaultValue: "contact", description: "One of contact, company."), 
                        new ApiFieldDefinition("customer.id", "string"), 
                        new ApiFieldDefinition("assignee.type", "string", defaultValue: "user", description: "One of user."), 
                        new ApiFieldDefinition("assignee.id", "string"), 
                        new ApiFieldDefinition("participant.customer.type", "string", defaultValue: "company", description: "One of company."), 
                        new ApiFieldDefinition("participant.customer.id", "string"), 
                        new ApiFieldDefinition("custom_fields", "array"), 
                        new ApiFieldDefinition("milestone_id", "string", description: "Links the ticket to a milestone. Only applicable to accounts using legacy projects. A ticket can be linked to either a `milestone_id` or a `project_id`, but not both."), 
                        new ApiFieldDefinition("project_id", "string", description: "Links the ticket to a project. Only applicable to accounts using the new projects. A ticket can be linked to either a `milestone_id` or a `project_id`, but not both.")
                    ]
                )
            },
            {
                "timeTracking.add", 
                new ApiMethodDefinition(
                    "timeTracking.add", 
                    "time_tracking_add", 
                    "Add tracked time.",
                    [
                        new ApiFieldDefinition("work_type_id", "string"), 
                        new ApiFieldDefinition("description", "string"), 
                        new ApiFieldDefinition("subject.id", "string"), 
                        new ApiFieldDefinition("subject.type", "string", defaultValue: "company", description: "One of company, contact, event, milestone, nextgenTask, ticket, todo."), 
                        new ApiFieldDefinition("invoiceable", "boolean"), 
                        new ApiFieldDefinition("user_id", "string", description: "To add tracked time for a different user."), 
                        new ApiFieldDefinition("started_at", "date-time"), 
                        new ApiFieldDefinition("duration", "number"), 
                        new ApiFieldDefinition("ended_at", "date-time"), 
                        new ApiFieldDefinition("started_on", "date", description: "Only available if duration time tracking is enabled.")
                    ]
                )
            },
            {
                "timeTracking.delete", 
                new ApiMethodDefinition(
                    "timeTracking.delete", 
                    "time_tracking_delete", 
                    "Delete a tracked time.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true)
                    ]
                )
            },
            {
                "timeTracking.resume", 
                new ApiMethodDefinition(
                    "timeTracking.resume", 
                    "time_tracking_resume", 
                    "Start a new timer based on previously tracked time.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true), 
                        new ApiFieldDefinition("started_at", "date-time", description: "If not provided, current time will be used")
                    ]
                )
            },
            {
                "timeTracking.update", 
                new ApiMethodDefinition(
                    "timeTracking.update", 
                    "time_tracking_update", 
                    "Update tracked time.",
                    [
                        new ApiFieldDefinition("id", "string", isRequired: true), 
                        new ApiFieldDefinition("work_type_id", "string"), 
                        new ApiFieldDefinition("duration", "integer", isRequired: true, description: "In seconds"), 
                        new ApiFieldDefinition("description", "string"), 
                        new ApiFieldDefinition("subject.id", "string"), 
                        new ApiFieldDefinition("subject.type", "string", defaultValue: "company", description: "One of company, contact, event, todo, milestone, ticket."), 
                        new ApiFieldDefinition("invoiceable", "boolean"), 
                        new ApiFieldDefinition("started_at", "date-time"), 
                        new ApiFieldDefinition("started_on", "date", description: "Only available if duration time tracking is enabled.")
                    ]
                )
            },
            {
                "timers.start",
                new ApiMethodDefinition(
                    "timers.start",
                    "timers_start",
                    "Start a new timer.",
                    [
                        new ApiFieldDefinition("work_type_id", "string"),
                        new ApiFieldDefinition("started_at", "date-time", description: "If not provided, current time will be used"),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("subject.id", "string"),
                        new ApiFieldDefinition("subject.type", "string", defaultValue: "company", description: "One of company, contact, event, todo, milestone, ticket."),
                        new ApiFieldDefinition("invoiceable", "boolean")
                    ]
                )
            },
            {
                "timers.stop",
                new ApiMethodDefinition(
                    "timers.stop",
                    "timers_stop",
                    "Stop the current timer. This will add a new time tracking in the background.",
                    [
                    ]
                )
            },
            {
                "timers.update",
                new ApiMethodDefinition(
                    "timers.update",
                    "timers_update",
                    "Update the current timer. Only possible if there is a timer running.",
                    [
                        new ApiFieldDefinition("work_type_id", "string"),
                        new ApiFieldDefinition("started_at", "date-time"),
                        new ApiFieldDefinition("description", "string"),
                        new ApiFieldDefinition("subject.id", "string"),
                        new ApiFieldDefinition("subject.type", "string", defaultValue: "company", description: "One of company, contact, event, todo, milestone, ticket."),
                        new ApiFieldDefinition("invoiceable", "boolean")
                    ]
                )
            },
            {
                "webhooks.register", 
                new ApiMethodDefinition(
                    "webhooks.register", 
                    "webhooks_register", 
                    "Register a new webhook.",
                    [
                        new ApiFieldDefinition("url", "string", isRequired: true, description: "Your webhook URL"), 
                        new ApiFieldDefinition("types", "array", isRequired: true, description: "Array of event types that fire the webhook")
                    ]
                )
            },
            {
                "webhooks.unregister", 
                new ApiMethodDefinition(
                    "webhooks.unregister", 
                    "webhooks_unregister", 
                    "Unregister a webhook.",
                    [
                        new ApiFieldDefinition("url", "string", isRequired: true, description: "Your webhook URL"), 
                        new ApiFieldDefinition("types", "array", isRequired: true, description: "Array of event types that fire the webhook")
                    ]
                )
            },
            
        };

    /// <summary>
    /// With foreign key mismatch list type.
    /// </summary>
    private static readonly Dictionary<(string tableName, string columnName), string> DERIVED_FK_TYPES =
        new Dictionary<(string tableName, string columnName), string>
        {
            { ("Deals", "current_phase_id"), "phase_id" },
            { ("Calls", "scheduled_at"), "due_at" },
            { ("ClosingDays", "date"), "day" },
            { ("Milestones", "depends_on_id"), "depends_on" },
            { ("Tickets", "status_id"), "ticket_status_id" }
        };

    /// <summary>
    /// Per-call default values keyed by method name and field name. The tuple compares its strings
    /// with the default equality, so both parts are case-sensitive. The single entry gives
    /// "initial_reply" on "tickets.create" the value "disabled", while the field's own definition
    /// in API_METHODS lists "automatic" as its default. The two values differ for the same field,
    /// and which one takes effect depends on the code that reads them.
    /// </summary>
    static readonly Dictionary<(string, string), string> DEFAULT_PARAMETER_VALUES =
        new Dictionary<(string, string), string>
        {
            { ("tickets.create", "initial_reply"), "disabled" }
        };

    /// <summary>
    /// Table names compared case-insensitively. Only "Events" is listed. Its entry in
    /// TABLE_CAPABILITIES has an insert and an update but no delete.
    /// </summary>
    private static readonly HashSet<string> TABLES_WITH_SPECIAL_HANDLING =
        new(StringComparer.OrdinalIgnoreCase)
        {
            "Events"
        };

    /// <summary>
    /// Private and static, so all provider instances share this one monitor. Code that locks on it
    /// runs one thread at a time across every instance, not per connection.
    /// </summary>
    private static readonly object SYNC_LOCK = new object();

    #endregion
}
