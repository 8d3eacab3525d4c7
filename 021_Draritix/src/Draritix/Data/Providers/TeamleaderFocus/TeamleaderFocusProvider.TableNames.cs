/*
 * Declares the constants and per-instance state of the Teamleader Focus provider: the names of its
 * tables, the separators and version suffixes used in names, the API version and endpoints, the
 * rate-limit settings, and caches for metadata, the current user, custom field definitions and
 * file management. No methods appear here, so these members only hold names and state that the
 * provider's code reads and sets. Most fields start at their default (null or false).
 * filterMapping gets its object when the instance is built, and predefinedPackages is the only
 * static field.
 */
using Draritix.Data.Providers.OData;

using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Draritix.Data.Providers.TeamleaderFocus
{
    public partial class TeamleaderFocusProvider :
        JsonProviderFromHttpWithOAuthBase,
        ISupportsOAuth,
        IConnectionDataProvider,
        IDataProvider,
        DrabeDexProvider,
        Draritix.Basics.IBasicProviderInfo,
        IDmlProvider
    {
        /// <summary>
        /// The field initializer runs for every new provider instance, so each instance gets its
        /// own mapping object. It is never null unless the field is later set to null.
        /// </summary>
        private SimpleFilterToTableFunctionParameterMapping filterMapping =
            new SimpleFilterToTableFunctionParameterMapping();

        /// <summary>
        /// Plain name text with no separator in it. It is kept apart from the table name constants
        /// below.
        /// </summary>
        private const string TeamleaderName = "Teamleader";
        /// <summary>
        /// A single underscore. Table names in this file are PascalCase with no underscore, so this
        /// separator cannot clash with characters inside those names.
        /// </summary>
        private const string NameSeparator = "_";
        /// <summary>
        /// This is NameSeparator written twice, so any text that contains "__" also contains "_".
        /// When a name is checked for separators, testing the double form first is the only way to
        /// tell the two apart.
        /// </summary>
        private const string DoubleNameSeparator = "__";
        /// <summary>
        /// Lowercase snake_case with embedded single underscores, unlike the PascalCase table
        /// names. Splitting a name that contains it on NameSeparator would break it into three
        /// pieces ("custom", "field", "options").
        /// </summary>
        private const string CustomFieldOptionsName = "custom_field_options";
        /// <summary>
        /// Each Table* constant below has the same text as its identifier with the "Table" prefix
        /// removed, for example TableActivityTypes is "ActivityTypes". Adding a table keeps to this
        /// pattern, and every value must stay unique.
        /// </summary>
        private const string TableActivityTypes = "ActivityTypes";
        private const string TableBookkeepingSubmissionsBySubject = "BookkeepingSubmissionsBySubject";
        private const string TableBusinessTypes = "BusinessTypes";
        /// <summary>
        /// Names ending in "ById" name a single record by id, while plural names such as "Calls"
        /// name a whole set. These constants keep that pattern for each entity.
        /// </summary>
        private const string TableCallById = "CallById";
        private const string TableIncomingCreditNoteById = "IncomingCreditNoteById";
        private const string TableIncomingInvoiceById = "IncomingInvoiceById";
        private const string TableReceiptById = "ReceiptById";


        /// <summary>
        /// Names with a "By…" part state the key the rows are grouped by. For example,
        /// "CompanyAddressesByCompanyId" is keyed by a company id and "CloudPlatformUrlByTypeAndId"
        /// by a type and an id.
        /// </summary>
        private const string TableCallOutcomes = "CallOutcomes";
        private const string TableCalls = "Calls";
        private const string TableClosingDays = "ClosingDays";
        private const string TableCloudPlatformUrlByTypeAndId = "CloudPlatformUrlByTypeAndId";
        private const string TableCommercialDiscounts = "CommercialDiscounts";
        private const string TableCompanies = "Companies";
        private const string TableCompanyAddressesByCompanyId = "CompanyAddressesByCompanyId";
        private const string TableCompanyById = "CompanyById";
        private const string TableCompanyEmailAddresses = "CompanyEmailAddresses";
        private const string TableCompanyTags = "CompanyTags";
        private const string TableCompanyTelephones = "CompanyTelephones";
        private const string TableContactAddressesByContactId = "ContactAddressesByContactId";
        private const string TableContactById = "ContactById";
        private const string TableContactCompaniesByContactId = "ContactCompaniesByContactId";
        private const string TableContactEmailAddresses = "ContactEmailAddresses";
        private const string TableContactTags = "ContactTags";
        private const string TableContactTelephones = "ContactTelephones";
        private const string TableContacts = "Contacts";
        private const string TableCreditNoteTaxes = "CreditNoteTaxes";
        private const string TableCreditNotes = "CreditNotes";
        private const string TableCreditNotesById = "CreditNotesById";
        private const string TableCreditNoteGroupedLinesByCreditNoteId = "CreditNoteGroupedLinesByCreditNoteId";
        private const string TableCreditNoteLinesByCreditNoteId = "CreditNoteLinesByCreditNoteId";
        private const string TableCurrencyExchangeRates = "CurrencyExchangeRates";
        private const string TableCurrentTimer = "CurrentTimer";
        /// <summary>
        /// Custom field tables come in one definitions table plus one
        /// "CustomFieldsBy&lt;Entity&gt;Id" table for each of nine entities (company, contact,
        /// deal, invoice, milestone, product, project, subscription, task).
        /// </summary>
        private const string TableCustomFieldDefinitions = "CustomFieldDefinitions";
        private const string TableCustomFieldsByCompanyId = "CustomFieldsByCompanyId";
        private const string TableCustomFieldsByContactId = "CustomFieldsByContactId";
        private const string TableCustomFieldsByDealId = "CustomFieldsByDealId";
        private const string TableCustomFieldsByInvoiceId = "CustomFieldsByInvoiceId";
        private const string TableCustomFieldsByMilestoneId = "CustomFieldsByMilestoneId";
        private const string TableCustomFieldsByProductId = "CustomFieldsByProductId";
        private const string TableCustomFieldsByProjectId = "CustomFieldsByProjectId";
        private const string TableCustomFieldsBySubscriptionId = "CustomFieldsBySubscriptionId";
        private const string TableCustomFieldsByTaskId = "CustomFieldsByTaskId";
        private const string TableDayOffTypes = "DayOffTypes";
        private const string TableDealById = "DealById";
        private const string TableDealPhaseHistoryByDealId = "DealPhaseHistoryByDealId";
        private const string TableDealPhases = "DealPhases";
        private const string TableDealPipelines = "DealPipelines";
        private const string TableDealSources = "DealSources";
        private const string TableDeals = "Deals";
        private const string TableDepartmentById = "DepartmentById";
        private const string TableDepartments = "Departments";
        private const string TableDocumentTemplates = "DocumentTemplates";
        private const string TableEmailTrackingAttachmentsByTypeAndId = "EmailTrackingAttachmentsByTypeAndId";
        private const string TableEmailTrackingsByTypeAndId = "EmailTrackingsByTypeAndId";
        private const string TableEventAttendees = "EventAttendees";
        private const string TableEventLinks = "EventLinks";
        private const string TableEvents = "Events";
        private const string TableExpenses = "Expenses";
        private const string TableFileById = "FileById";
        private const string TableFileDownloadLocationById = "FileDownloadLocationById";
        private const string TableFileUploadLocationBySubject = "FileUploadLocationBySubject";
        private const string TableCustomFieldDefinitionById = "CustomFieldDefinitionById";
        private const string TableEventById = "EventById";
        private const string TablePlannableItems = "PlannableItems";
        private const string TablePlannableItemById = "PlannableItemById";
        private const string TableReservationsByPlannableItems = "ReservationsByPlannableItems";
        /// <summary>
        /// Names ending in "V2" sit beside older names for the same entity, such as
        /// TableProjectById and TableProjectByIdV2. The two versions are separate tables, and both
        /// must be kept when one of them changes.
        /// </summary>
        private const string TableProjectGroupByIdV2 = "ProjectGroupByIdV2";
        private const string TableUserSchedulePeriods = "UserSchedulePeriods";
        private const string TableUserById = "UserById";
        private const string TableUserAvailabilityDaily = "UserAvailabilityDaily";
        private const string TableUserAvailabilityTotal = "UserAvailabilityTotal";
        private const string TableIncomingCreditNotePaymentsById = "IncomingCreditNotePaymentsById";
        private const string TableIncomingInvoicePaymentsById = "IncomingInvoicePaymentsById";
        private const string TableReceiptPaymentsById = "ReceiptPaymentsById";
        private const string TableInvoiceDownloadLocationById = "InvoiceDownloadLocationById";
        private const string TableCreditNoteDownloadLocationById = "CreditNoteDownloadLocationById";
        private const string TableQuotationDownloadLocationById = "QuotationDownloadLocationById";
        private const string TableTicketMessageById = "TicketMessageById";
        private const string TableFilesByTypeAndId = "FilesByTypeAndId";
        private const string TableInvoiceById = "InvoiceById";
        private const string TableInvoiceGroupedLinesById = "InvoiceGroupedLinesById";
        private const string TableInvoiceLinesById = "InvoiceLinesById";
        private const string TableInvoiceTaxes = "InvoiceTaxes";
        private const string TableInvoices = "Invoices";
        private const string TableLevelTwoAreasByCountry = "LevelTwoAreasByCountry";
        private const string TableLostReasons = "LostReasons";
        private const string TableMailTemplates = "MailTemplates";
        private const string TableMaterialByIdV2 = "MaterialByIdV2";
        private const string TableMaterialsV2 = "MaterialsV2";
        private const string TableMe = "Me";
        private const string TableMeetingAttendees = "MeetingAttendees";
        private const string TableMeetingById = "MeetingById";
        private const string TableMeetings = "Meetings";
        private const string TableMilestoneById = "MilestoneById";
        private const string TableMilestones = "Milestones";
        private const string TableMyTelephones = "MyTelephones";
        private const string TableNotesById = "NotesById";
        private const string TableOrderById = "OrderById";
        private const string TableOrderGroupedLinesByOrderId = "OrderGroupedLinesByOrderId";
        private const string TableOrderLinesByOrderId = "OrderLinesByOrderId";
        private const string TableOrders = "Orders";
        private const string TablePaymentMethods = "PaymentMethods";
        private const string TablePaymentTerms = "PaymentTerms";
        private const string TablePriceLists = "PriceLists";
        private const string TableProductById = "ProductById";
        private const string TableProductCategories = "ProductCategories";
        private const string TableProductCategoryLedgers = "ProductCategoryLedgers";
        private const string TableProducts = "Products";
        private const string TableProjectAssigneesByProjectIdV2 = "ProjectAssigneesByProjectIdV2";
        private const string TableProjectAssigneesV2 = "ProjectAssigneesV2";
        private const string TableProjectById = "ProjectById";
        private const string TableProjectByIdV2 = "ProjectByIdV2";
        private const string TableProjectExternalPartiesByIdV2 = "ProjectExternalPartiesByIdV2";
        private const string TableProjectCustomersV2 = "ProjectCustomersV2";
        private const string TableProjectDealsV2 = "ProjectDealsV2";
        private const string TableProjectGroupsV2 = "ProjectGroupsV2";
        private const string TableProjectItemsByProjectId = "ProjectItemsByProjectId";
        private const string TableProjectLinesByProjectIdV2 = "ProjectLinesByProjectIdV2";
        private const string TableProjectMilestonesByProjectId = "ProjectMilestonesByProjectId";
        private const string TableProjectOwnersV2 = "ProjectOwnersV2";
        private const string TableProjectParticipantsByProjectId = "ProjectParticipantsByProjectId";
        private const string TableProjectQuotationsV2 = "ProjectQuotationsV2";
        private const string TableProjects = "Projects";
        private const string TableProjectsV2 = "ProjectsV2";
        /// <summary>
        /// "ProjectsV2Status" has "V2" in the middle, not at the end. A check that a name ends with
        /// SuffixV2 therefore gives false here, even though TableProjectsV2 gives true.
        /// </summary>
        private const string TableProjectsV2Status = "ProjectsV2Status";
        private const string TableQuotationById = "QuotationById";
        private const string TableQuotationGroupedLinesById = "QuotationGroupedLinesById";
        private const string TableQuotationLinesById = "QuotationLinesById";
        private const string TableQuotations = "Quotations";
        private const string TableSubscriptionById = "SubscriptionById";
        private const string TableSubscriptionGroupedLinesBySubscriptionId = "SubscriptionGroupedLinesBySubscriptionId";
        private const string TableSubscriptionLinesBySubscriptionId = "SubscriptionLinesBySubscriptionId";
        private const string TableSubscriptions = "Subscriptions";
        private const string TableTags = "Tags";
        private const string TableTaskAssigneesByTaskIdV2 = "TaskAssigneesByTaskIdV2";
        private const string TableTaskById = "TaskById";
        private const string TableTaskByIdV2 = "TaskByIdV2";
        private const string TableTasks = "Tasks";
        private const string TableTasksV2 = "TasksV2";
        private const string TableTaxRates = "TaxRates";
        private const string TableTeamMembers = "TeamMembers";
        private const string TableTeams = "Teams";
        private const string TableTicketById = "TicketById";
        private const string TableTicketMessagesByTicketId = "TicketMessagesByTicketId";
        private const string TableTicketStatuses = "TicketStatuses";
        private const string TableTickets = "Tickets";
        private const string TableTimeTracking = "TimeTracking";
        private const string TableTimeTrackingById = "TimeTrackingById";
        private const string TableTimeTrackingMaterials = "TimeTrackingMaterials";
        private const string TableTimeTrackingMaterialsByTimeTrackingId = "TimeTrackingMaterialsByTimeTrackingId";
        private const string TableUnitsOfMeasure = "UnitsOfMeasure";
        private const string TableUserDaysOffByUserId = "UserDaysOffByUserId";
        private const string TableUserTeams = "UserTeams";
        private const string TableUserTelephones = "UserTelephones";
        private const string TableUserWeekScheduleByUserId = "UserWeekScheduleByUserId";
        private const string TableUsers = "Users";
        private const string TableWebhookTypes = "WebhookTypes";
        private const string TableWebhooks = "Webhooks";
        private const string TableWithholdingTaxRates = "WithholdingTaxRates";
        private const string TableWorkTypes = "WorkTypes";

        /// <summary>
        /// A verbatim string (@"…"), so backslashes would not act as escapes, and the single quotes
        /// inside need no escaping. The text lists rate labels for a description and is not parsed
        /// here.
        /// </summary>
        private const string VatRateLabelDescription =
            @"Label of the VAT rate. For custom VAT rates typically 'CUST' will be used. Default Belgium rates are: '00' for 0%, '06' for 6%, '12' for 12%, '21' for 21%, 'CM' for 'Sales inside EU', 'EX' for 'Sales outside EU', 'MC' for 'Sales medecontractant' and 'VCMD' for 'Sales inside EU services'.";

        /// <summary>
        /// SuffixV2 is the start of the other two suffixes. "ProjectsV2Flat" ends with SuffixV2Flat
        /// but not with SuffixV2, because its last two characters are "at". "ProjectsV2View"
        /// likewise does not end with SuffixV2, so an end-of-name test for one suffix never matches
        /// a name that ends with another.
        /// </summary>
        private const string SuffixV2 = "V2";
        private const string SuffixV2Flat = "V2Flat";
        private const string SuffixV2View = "V2View";

        /// <summary>
        /// Null until assigned, so code must check for null before reading it. Its items are of
        /// type CustomFields.V2.CustomFieldData.
        /// </summary>
        private System.Collections.Generic.List<CustomFields.V2.CustomFieldData> customFieldDefinitions;

        /// <summary>
        /// API version.
        /// </summary>
        private const string ApiVersion = "2023-09-26";

        /// <summary>
        /// URL for the platform.
        /// </summary>
        private const string PlatformUrl = "https://app.teamleader.eu";

        /// <summary>
        /// URL for the API.
        /// </summary>
        private const string ApiUrl = "https://api.focus.teamleader.eu";

        /// <summary>
        /// 60 * 60 is worked out when compiling and gives 3600, the number of seconds in an hour.
        /// </summary>
        const int SecondsPerHour = 60 * 60;

        /// <summary>
        /// Has the same value as SecondsPerHour, 3600. Changing one does not change the other.
        /// </summary>
        const int SecondsPerHourAlternate = 60 * 60;

        /// <summary>
        /// Both flags start false when the instance is created. They are separate, so either one
        /// can be true while the other is still false.
        /// </summary>
        private bool initialized;
        private bool metadataLoaded;

        /// <summary>
        /// Null until a user record is assigned. Any read must allow for null before the first
        /// load.
        /// </summary>
        private Users.UserNew.Data currentUser;

        /// <summary>
        /// No limiter object is created here, so the field is null until one is assigned.
        /// RateLimitSlotCount and RateLimitWindowMilliseconds below hold the numbers that go with
        /// it.
        /// </summary>
        private SlotbasedRateLimit rateLimit;

        /// <summary>
        /// Nullable, so null means no request time has been stored yet. Any difference taken from
        /// it must first check HasValue.
        /// </summary>
        private DateTime? lastRequestTime;

        /// <summary>
        /// Declared as long, with the value 2.
        /// </summary>
        const long RateLimitSlotCount = 2;

        /// <summary>
        /// 60000.0 ms is 60 seconds, one minute. It is declared as double, so arithmetic with it is
        /// done in floating point.
        /// </summary>
        const double RateLimitWindowMilliseconds = 60000.0;

        /// <summary>
        /// Predefined domains.
        /// </summary>
        private PredefinedDomains predefinedDomains;

        /// <summary>
        /// Predefined tables/views.
        /// </summary>
        private PredefinedQueryDefinitions predefinedQueryDefinitions;

        /// <summary>
        /// Lowercase header name. Under the HTTP standard header names do not depend on case, so a
        /// lookup should compare them without regard to case.
        /// </summary>
        const string TraceIdHeaderName = "x-trace-id";

        /// <summary>
        /// Null until a tree is assigned.
        /// </summary>
        private FileManagement.FileManagementTree fileManagementTree;

        /// <summary>
        /// snake_case like CustomFieldOptionsName, so it contains NameSeparator. Splitting it on
        /// "_" gives "teamleader" and "actions".
        /// </summary>
        private const string ActionsPackageName = "teamleader_actions";

        /// <summary>
        /// Static, so one value is shared by every TeamleaderFocusProvider instance in the process,
        /// unlike the instance fields above. A write from any instance is seen by all of them, and
        /// it starts as null.
        /// </summary>
        private static PredefinedPackages predefinedPackages;
    }
}
