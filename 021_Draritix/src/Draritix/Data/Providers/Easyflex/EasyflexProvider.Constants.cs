/*
 * Holds the fixed names and help text for a SOAP-based data provider, plus the hook that fills its
 * data container metadata. Most of the file is private string constants. The first group gives
 * table and category names, mostly in Dutch. The larger second group is English text describing
 * parameters, much of it listing numeric codes with their meanings. Several instance fields hold
 * per-instance state: two XML schemas, a sandbox flag, a database name, and schema-exploration
 * objects. The single override registers data-service entities, then the remaining entities, and
 * only then calls the base SoapProvider, passing the same metadata object through all three calls.
 */
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Schema;

using Draritix.Basics;

using Draritix.Data.Providers.Soap;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Easyflex
{
  /// <summary>
  /// Driver for Easyflex
  /// </summary>
  public partial class EasyflexProvider : SoapProvider, IFileManagementProvider
  {
    /// <summary>
    /// Holds the same text as ProviderCode but is a separate constant, so editing one leaves the
    /// other unchanged.
    /// </summary>
    private const string EasyflexName = "Easyflex";
    private const string DataServiceName = "DataService";
    private const string WebServiceName = "WebService";
    /// <summary>
    /// Category names are mixed in with the table names and differ from them only by their Category
    /// suffix. A category value can also equal a table value, so the constant name is the only
    /// thing that tells them apart.
    /// </summary>
    private const string GeneralCategory = "Algemeen";
    private const string OperatingCompanyTable = "Werkmaatschappij";
    private const string BiToolCategory = "BITool";
    private const string CombinationTable = "Combinatie";
    private const string FlexWorkerTable = "Flexwerker";
    private const string RelationTable = "Relatie";
    /// <summary>
    /// Has the same value as OperatingCompanyTable. The two are independent constants that happen
    /// to share their text.
    /// </summary>
    private const string OperatingCompanyName = "Werkmaatschappij";
    /// <summary>
    /// Functions, branches, skills and educations each get four constants: a base table plus
    /// Parents, Children and Search variants. The variants are built from the singular stem, not
    /// the plural base name. For example, "Vaardigheden" becomes "VaardigheidParents", and
    /// "Opleidingen" becomes "OpleidingSearch".
    /// </summary>
    private const string FunctionsTable = "Functies";
    private const string FunctionParentsTable = "FunctieParents";
    private const string FunctionChildrenTable = "FunctieChildren";
    private const string FunctionSearchTable = "FunctieSearch";
    private const string BranchesTable = "Branches";
    private const string BranchParentsTable = "BranchParents";
    private const string BranchChildrenTable = "BranchChildren";
    private const string BranchSearchTable = "BranchSearch";
    private const string SkillsTable = "Vaardigheden";
    private const string SkillParentsTable = "VaardigheidParents";
    private const string SkillChildrenTable = "VaardigheidChildren";
    private const string SkillSearchTable = "VaardigheidSearch";
    /// <summary>
    /// EducationsListTable further down holds this same text. Changing one of them does not change
    /// the other.
    /// </summary>
    private const string EducationsTable = "Opleidingen";
    private const string EducationParentsTable = "OpleidingParents";
    private const string EducationChildrenTable = "OpleidingChildren";
    private const string EducationSearchTable = "OpleidingSearch";
    private const string CountriesTable = "Landen";
    private const string OperatingCompanyLinkTable = "WerkmaatschappijLink";
    private const string AdministrationsTable = "Administraties";
    /// <summary>
    /// DeductionItemsTable holds identical text under another name.
    /// </summary>
    private const string DeductionsTable = "Aftrekposten";
    private const string BicTable = "BIC";
    private const string BusinessUnitsTable = "BusinessUnits";
    private const string CaosTable = "CAOs";
    private const string DocumentFoldersTable = "DocumentFolders";
    private const string DocumentOvkPlbTable = "DocumentOvkPlb";
    private const string DocumentTypesTable = "DocumentTypes";
    private const string LocationsTable = "Locaties";
    /// <summary>
    /// Differs only in letter case from PayComponentsTable ("LoonComponenten" versus
    /// "Looncomponenten"). A case-sensitive comparison treats the two as different names.
    /// </summary>
    private const string PayrollComponentsTable = "LoonComponenten";
    private const string PayrollYearsTable = "Loonjaren";
    /// <summary>
    /// The same text appears under PayrollSchemaListTable and PayrollSchemaSummaryTable, so three
    /// constants carry this value.
    /// </summary>
    private const string PayrollSchemasTable = "Loonschemas";
    private const string EmployeesTable = "Medewerkers";
    private const string EmployeeAuthorisationsTable = "MedewerkerAutorisaties";
    private const string ResourcesByIssueDateTable = "MiddelenByUitgiftedatum";
    /// <summary>
    /// ResourcesListTable repeats this value under a second name.
    /// </summary>
    private const string ResourcesTable = "Middelen";
    private const string ResourceTypesTable = "Middelsoorten";
    private const string ResourceTypeHeadingsTable = "MiddelSoortRubrieken";
    private const string NotificationsTable = "Notificaties";
    private const string NotificationMessagesTable = "NotificatieBerichtgevingen";
    private const string RayonsTable = "Rayons";
    private const string SectorRiskGroupsTable = "Sectorrisicogroepen";
    private const string SelectionTablesTable = "Selectietabellen";
    private const string SpecialismsTable = "Specialismen";
    /// <summary>
    /// Differs only in case from TariffSchemaListTable and TariffSchemasSummaryTable:
    /// "TariefSchemas" here, "Tariefschemas" there. Ordinal comparisons will not match them.
    /// </summary>
    private const string TariffSchemasTable = "TariefSchemas";
    private const string ArtistTariffSchemasTable = "TariefschemasArtiest";
    /// <summary>
    /// TemplatesListTable carries the same text.
    /// </summary>
    private const string TemplatesTable = "Templates";
    private const string FixedTemplatesTable = "TemplatesVast";
    private const string TemplateTypesTable = "TemplateTypes";
    private const string FixedDocumentsTable = "VasteDocumenten";
    /// <summary>
    /// InsuranceListTable carries the same text.
    /// </summary>
    private const string InsurancesTable = "Verzekeringen";
    private const string NotesTable = "Aantekeningen";
    private const string DeductionItemsTable = "Aftrekposten";
    private const string AoNotificationsTable = "AOMeldingen";
    private const string EmploymentContractsTable = "Arbeidscontracten";
    private const string EtExchangeTable = "ETUitruil";
    /// <summary>
    /// InvoiceDataTable carries the same text.
    /// </summary>
    private const string InvoiceDetailsTable = "Factuurgegevens";
    private const string PhasesTable = "Fases";
    private const string PhaseDetailsTable = "FaseDetails";
    private const string WorkedWeeksTable = "GewerkteWeken";
    private const string CurrentPhaseTable = "HuidigeFase";
    /// <summary>
    /// One of three constants ending in Pdf rather than Table, alongside PayslipPdf and InvoicePdf.
    /// Their values also end in "Pdf".
    /// </summary>
    private const string AnnualStatementPdf = "JaaropgavePdf";
    private const string AnnualStatementsTable = "Jaaropgaven";
    private const string JournalEntriesTable = "Journaalposten";
    private const string WageGarnishmentsTable = "Loonbeslagen";
    private const string PayrollJournalTable = "Loonjournaal";
    private const string PayrollStatementsTable = "Loonopgaven";
    private const string PayrollSchemaListTable = "Loonschemas";
    private const string PayslipPdf = "LoonspecificatiePdf";
    private const string PayslipsTable = "Loonspecificaties";
    private const string PayrollPeriodsTable = "Loontijdvakken";
    private const string ResourcesListTable = "Middelen";
    private const string MinimumWageTable = "Minimumloon";
    private const string EducationsListTable = "Opleidingen";
    private const string FollowUpWorkWeeksTable = "OpvolgWerkWeken";
    /// <summary>
    /// The longest table name here. It joins two selection keys into one name, which marks it as a
    /// lookup by registration number and file number, unlike the plain PersonalDataTable below.
    /// </summary>
    private const string PersonalDataByRegistrationAndFileNumberTable = "PersoonsgegevensByRegistratienummerAndDossierNummer";
    private const string PersonalDataTable = "Persoonsgegevens";
    private const string PersonalDataReservationsTable = "PersoonsgegevenReserveringen";
    private const string PersonalDataBusinessUnitsTable = "PersoonsgegevenBusinessUnits";
    private const string PersonalDataMemoHeadingsTable = "PersoonsgegevenMemoRubrieken";
    private const string PersonalDataCommunicationsTable = "PersoonsgegevenCommunicaties";
    private const string ProfileSketchesTable = "Profielschetsen";
    private const string ProfileSketchPropertiesTable = "ProfielschetsEigenschappen";
    private const string ProfileSketchFunctionsTable = "ProfielschetsFuncties";
    private const string ProfileSketchSkillsTable = "ProfielschetsVaardigheden";
    private const string ReservationsTable = "Reserveringen";
    private const string SectorsTable = "Sectoren";
    private const string ApplicationsTable = "Sollicitaties";
    private const string ApplicationMemoHeadingsTable = "SollicitatieMemoRubrieken";
    private const string ApplicationProcessStepsTable = "SollicitatieProcesStappen";
    private const string TariffSchemaListTable = "Tariefschemas";
    private const string TemplatesListTable = "Templates";
    private const string FixedRemunerationsTable = "VasteBeloningen";
    private const string SettlementsTable = "Verrekeningen";
    private const string InsuranceListTable = "Verzekeringen";
    private const string AdvancesTable = "Voorschotten";
    private const string WorkExperiencesTable = "Werkervaringen";
    private const string UnemploymentPremiumsTable = "WWPremies";
    private const string CompanyDetailsTable = "Bedrijfsgegevens";
    private const string CompanyCommunicationsTable = "BedrijfsgegevenCommunicaties";
    private const string CompanyBusinessUnitsTable = "BedrijfsgegevenBusinessUnits";
    private const string CompanySpecialismsTable = "BedrijfsgegevenSpecialismen";
    private const string CompanyMemoHeadingsTable = "BedrijfsgegevenMemoRubrieken";
    private const string CompanyCaosTable = "BedrijfsgegevenCaos";
    private const string CompanyApprovalOptionsTable = "BedrijfsgegevenAccorderingsOpties";
    private const string CompanyCollaborationsTable = "BedrijfsgegevenSamenwerkingen";
    private const string ContactPersonsTable = "Contactpersonen";
    private const string InvoiceDataTable = "Factuurgegevens";
    private const string InvoicePdf = "FactuurPdf";
    private const string ManualInvoiceLinesTable = "Handfactuurregels";
    private const string CostCentersTable = "Kostenplaatsen";
    private const string ReportingWorkAddressesTable = "MeldWerkadressen";
    private const string RequestsTable = "Aanvragen";
    private const string RequestBusinessUnitsTable = "AanvraagBusinessUnits";
    private const string RequestMemoHeadingsTable = "AanvraagMemoRubrieken";
    private const string RequestEducationRequirementsTable = "AanvraagOpleidingseisen";
    private const string RequestFunctionRequirementsTable = "AanvraagFunctieEisen";
    private const string RequestSkillRequirementsTable = "AanvraagVaardigheidseisen";
    private const string RequestPlanningsTable = "AanvraagPlanningen";
    private const string PlacementsTable = "Plaatsingen";
    private const string PlacementMemoHeadingsTable = "PlaatsingMemoRubrieken";
    private const string PlacementBusinessUnitsTable = "PlaatsingBusinessUnits";
    /// <summary>
    /// The lower-case "componenten" spelling separates this value from PayrollComponentsTable.
    /// </summary>
    private const string PayComponentsTable = "Looncomponenten";
    private const string PayrollSchemaSummaryTable = "Loonschemas";
    private const string TariffSchemasSummaryTable = "Tariefschemas";
    private const string HoursTable = "Uren";
    private const string WebserviceUsersTable = "WebserviceGebruikers";
    private const string ControlListTable = "Controlelijst";
    private const string DeclarationsTable = "Declaraties";
    /// <summary>
    /// The "All" suffix gives a second name alongside DeclarationsTable. DeclarationLinesTable and
    /// AllDeclarationLinesTable follow the same pattern.
    /// </summary>
    private const string AllDeclarationsTable = "DeclaratiesAll";
    private const string DeclarationCostCentersTable = "DeclaratieKostenplaatsen";
    private const string DeclarationPeriodsTable = "DeclaratiePerioden";
    private const string DeclarationAttachmentsTable = "DeclaratieBijlagen";
    private const string DeclarationAttachmentDataTable = "DeclaratieBijlageGegevens";
    private const string DeclarationLogTable = "DeclaratieLog";
    private const string DeclarationPayComponentsTable = "DeclaratieLooncomponenten";
    /// <summary>
    /// DeclarationLinesListTable holds the identical value "Declaratieregels".
    /// </summary>
    private const string DeclarationLinesTable = "Declaratieregels";
    private const string AllDeclarationLinesTable = "DeclaratieregelsAll";
    private const string DocumentTable = "Document";
    private const string DocumentsTable = "Documenten";
    private const string DocumentContentTable = "Documentinhoud";
    private const string LinksTable = "Koppelingen";
    private const string PayrollRatesTable = "Loontarieven";
    private const string PlacementDocumentProcessingTable = "PlaatsingDocumentafhandeling";
    private const string ExclusionsTable = "Uitsluitingen";
    private const string PayrollSchemaSpecificationsTable = "LoonschemaSpecificaties";
    private const string TariffSchemaSpecificationsTable = "TariefschemaSpecificaties";
    private const string DeclarationLinesListTable = "Declaratieregels";
    private const string ViewsTable = "Views";
    /// <summary>
    /// MainCatalog returns this constant, so the provider's main catalog name is exactly this text.
    /// </summary>
    private const string ProviderCode = "Easyflex";
    /// <summary>
    /// From here down to Int64TypeName the constants are English sentences describing parameters.
    /// Any numeric codes exist only inside this text. Nothing in the file checks them or maps them
    /// to enums, so editing a code in a string changes only what a reader sees.
    /// </summary>
    private const string PlacementStartDateDescription = "Placement start date. Default to current time.";
    private const string RequestIdnrDescription = "Identification number (idnr) of the request.";
    private const string PlacementsRetrieveAllDescription = "Whether to retrieve all placements. Default is false.";
    private const string AvailableResourcesOnlyDescription = "Whether to solely include available resources. Default is false.";
    private const string DisabilityNotificationIdnrDescription = "Identification number (idnr) of the disability notification.";
    /// <summary>
    /// Tokens are separated by " , " (space, comma, space), and the last token is followed by a
    /// period. Anything splitting this text must trim spaces and strip that period. The three
    /// declperiode_ tokens end in 29770, 29771 and 29772, the same codes listed in
    /// PayrollPeriodTypeDescription.
    /// </summary>
    private const string AuthorisationsDescription = "Autorisations: a1_alleen_loonbelasting , anoniementarief , aut_nuluren , contract_bepaaldetijd , contract_onbepaaldetijd , declperiode_29770 , declperiode_29771 , declperiode_29772 , efacturatie_rl_wijzigen , fs_alleen_sociale_verzekeringen , fw_webservice_externid , loonbeslagen , maak_contactpersoon , maak_flexwerker , maak_relatie , middelen , nieuwe_betaalrekening , nieuwe_betaalrekening2 , ow_uren_sparen , rl_webservice_externid , selecteren_vm , verplicht_loonschema , verplicht_loonschema_niet_beschikbaar , verplicht_tarievenschema , verplicht_tarievenschema_niet_beschikbaar , verwijderen_documenten , verwijderen_id_bewijzen , verwijderen_verloonde_flexwerkers , voll_inhouden , wijzig_contactpersoon , wijzig_flexwerker , wijzig_relatie , wijzigen_betaalrekening , wijzigen_betaalrekening2 , wijzigen_factuurtekst , wijzigen_loonsliptekst , wijzigen_reservering_stand , wijzigen_reservering_stand_vm , wijzigen_volgnummer , wijzigen_ww_premie.";
    /// <summary>
    /// The stated part lengths give totals of 4+2+2 = 8 to 4+2+5 = 11 characters, in line with the
    /// standard 8- or 11-character BIC format.
    /// </summary>
    private const string BicSwiftCodeDescription = "BIC/SWIFT code: bank (4 chars), country (2 chars), location (2-5 chars).";
    private const string BicSwiftIdnrDescription = "Identification number (idnr) of the BIC/SWIFT code.";
    /// <summary>
    /// Only two layout codes are listed, and they are consecutive: 23350 and 23351.
    /// </summary>
    private const string LayoutDescription = "Layout: 23350 = Formal, 23351 = Informal.";
    /// <summary>
    /// The codes fall in two blocks, 5000 to 5009 and 6000 to 6001. A single numeric range check
    /// would wrongly accept 5010 through 5999.
    /// </summary>
    private const string OriginDescription = "Origin: 5000 = Employees, 5001 = Customers - cost centers, 5002 = Customers - contacts, 5003 = Business institutions, 5004 = Customers, 5005 = Customers - cost centers - contacts, 5006 = Customers - applications, 5007 = Accounts - applications - contacts, 5008 = Customers - placements, 5009 = Locations, 6000 = Flexworkers, 6001 = Job applications";
    private const string BusinessUnitIdnrDescription = "Identification number (idnr) of the business unit.";
    private const string CaoNumberDescription = "Number of CAO searched.";
    /// <summary>
    /// The listed codes are not contiguous: 29720 to 29725, 29730 to 29732, and 29736 to 29738.
    /// Values such as 29726 or 29733 are not among them.
    /// </summary>
    private const string CheckTypeDescription = "Type of check: 29720 (Kaartcontrole flexwerker algemeen), 29721 (Kaartcontrole flexwerker bij plaatsing), 29722 (Kaartcontrole flexwerker bij einde plaatsing), 29723 (Kaartcontrole flexwerker bij aanvang dienstverband), 29724 (Kaartcontrole flexwerker bij beëindigen dienstverband), 29725 (Kaartcontrole bij nieuwe loon- en tariefafspraak), 29730 (Kaartcontrole relatie algemeen), 29731 (Kaartcontrole relatie bij aanvang plaatsing), 29732 (Kaartcontrole relatie bij einde plaatsing), 29736 (Controle bij accorderen loon en tarief afspraak), 29737 (Controle bij openen urendeclaratie), 29738 (Controle bij accorderen urendeclaratie).";
    private const string IncludeCommunicationHeadingsDescription = "Whether to include communication headings.";
    private const string ContactPersonIdnrDescription = "Identification number (idnr) of the contact person.";
    private const string AgreementNumberDescription = "Agreement number.";
    private const string TemplateTypeIdnrDescription = "Identification number (idnr) of the template type.";
    private const string CheckDateDescription = "Date on which the check is based. System date when not specified.";
    /// <summary>
    /// Three compensation codes, 23340 to 23342, with their names given in Dutch inside the text.
    /// </summary>
    private const string CompensationTypeDescription = "Compensation type: 23340 = Minimum loon, 23341 = Inlenersbeloning, 23342 = Uitzend-cao.";
    private const string PayrollingDateDescription = "Payrolling date.";
    /// <summary>
    /// Unlike most descriptions, this one states the behaviour when the value is absent: no
    /// validity check is made by default.
    /// </summary>
    private const string ValidityReferenceDescription = "Reference date for validity. No check on valid by default.";
    private const string ProcessStatusChangeDateDescription = "Date from which the process status has been changed.";
    private const string ValidityStartDescription = "Start date of the validity.";
    private const string ChangedFromDateDescription = "Select rows added and/or changed from specified date.";
    private const string DebtorNumberDescription = "Debtor number of customer.";
    private const string DeclarationIdnrDescription = "Identification number (idnr) of the declaration.";
    /// <summary>
    /// DeclarationIdnrSecondDescription and DeclarationIdnrThirdDescription have the same text as
    /// DeclarationIdnrDescription. They are distinct constants, so rewording one leaves the others
    /// as they were.
    /// </summary>
    private const string DeclarationIdnrSecondDescription = "Identification number (idnr) of the declaration.";
    private const string DeclarationIdnrThirdDescription = "Identification number (idnr) of the declaration.";
    /// <summary>
    /// Two source codes, 24560 and 24561. The text says that leaving the value out returns all
    /// document folders rather than none.
    /// </summary>
    private const string DocumentFolderSourceDescription = "Source of document folder: 24560 = Flex workers, 24561 = Customers. Defaults to all document folders.";
    /// <summary>
    /// Marks the parameter as conditionally required: only when authorisations are fetched for a
    /// document folder.
    /// </summary>
    private const string DocumentFolderAuthorisationsDescription = "Required when authorizations fetched for document folder.";
    private const string DocumentIdnrDescription = "Identification number (idnr) of the document.";
    private const string FlexWorkerNumberDescription = "A specific number assigned to the flex worker.";
    private const string DocumentTypeActiveDescription = "Whether document type is active.";
    private const string ActivitySectorIdnrDescription = "Identification number (idnr) of the activity sector.";
    private const string ActivitySectorSearchDescription = "Search query for activity sectors.";
    private const string FunctionIdnrDescription = "Identification number (idnr) of the function.";
    private const string FunctionSearchDescription = "Search query for functions.";
    private const string EducationIdnrDescription = "Identification number (idnr) of the education.";
    private const string EducationSearchDescription = "Search query for educations.";
    private const string SkillIdnrDescription = "Identification number (idnr) of the skill.";
    private const string SkillSearchDescription = "Search query for skills.";
    private const string EndDateDescription = "End date.";
    private const string InvoiceIdnrDescription = "Identification number (idnr) of the invoice.";
    private const string InvoiceNumberDescription = "Invoice number.";
    private const string EmployeeCountDescription = "Number of employees.";
    /// <summary>
    /// States an inclusive range of 1 to 10 as text only. No constant here holds the bounds.
    /// </summary>
    private const string FunctionGroupDescription = "Function group 1-10.";
    /// <summary>
    /// Same wording as FunctionIdnrDescription above, kept as its own constant.
    /// </summary>
    private const string FunctionIdnrForRequirementDescription = "Identification number (idnr) of the function.";
    private const string FlexWorkerMemoFieldIdnrDescription = "Identification number (idnr) of the flex worker memo field.";
    private const string FlexWorkerIdnrDescription = "Identification number (idnr) of the flex worker.";
    /// <summary>
    /// Duplicates FlexWorkerIdnrDescription word for word.
    /// </summary>
    private const string FlexWorkerIdnrSecondDescription = "Identification number (idnr) of the flex worker.";
    private const string EmployeeBlockedDescription = "Whether the employee is blocked.";
    private const string UserIdnrDescription = "Identification number (idnr) of the user.";
    private const string InvoiceLinesInvoicedDescription = "Whether the selected invoice lines are invoiced.";
    /// <summary>
    /// Describes a boolean with two exclusive meanings. True keeps only manually entered
    /// notifications, and false keeps only automatic system ones. The text does not describe a
    /// setting that returns both.
    /// </summary>
    private const string ManualNotificationOnlyDescription = "Whether true, only show manual entered notification. When false, only show automatic system notifications.";
    /// <summary>
    /// Four origin codes, 25300 to 25303. In the text, the comma before 25303 sits after the number
    /// instead of before it, so "25303," reads as attached to the digitally signed entry.
    /// </summary>
    private const string DocumentOriginDescription = "Document origin: 25300 Generated document, 25301 Imported document, 25302 Scanned document 25303, Digitally signed document.";
    private const string HiddenRowsDescription = "Whether to retrieve hidden rows.";
    private const string IdentificationDescription = "Identification number.";
    /// <summary>
    /// This description and the next default to true. Most other include-style descriptions in the
    /// file default to false.
    /// </summary>
    private const string InactiveBusinessUnitSchemasDescription = "Whether to also select payroll schemas of inactive business units. Default is true.";
    private const string InactivePayrollSchemasDescription = "Whether to also select payroll schemas that are inactive. Default is true.";
    private const string ObsoletedRowsDescription = "Whether to include obsoleted rows.";
    private const string StartDateDescription = "Start date.";
    private const string IntakeDateDescription = "Intake date.";
    private const string RegisteredFromDateDescription = "Include solely flex workers registered from specified date.";
    private const string DataYearDescription = "Year to retrieve data from.";
    private const string AnnualStatementIdnrDescription = "Identification number (idnr) of the annual statement.";
    /// <summary>
    /// The value 0 has a special meaning here, "no cost center", rather than being an
    /// identification number.
    /// </summary>
    private const string CostCenterFilterDescription = "Filter on cost center, 0 = No cost center.";
    private const string CostCenterIdnrDescription = "Identification number (idnr) of the cost center.";
    /// <summary>
    /// Two cost-center status codes: 21720 for active and 21721 for passive.
    /// </summary>
    private const string CostCenterStatusDescription = "Stauts of cost center: 21720 = Active, 21721 = Passive.";
    private const string PayComponentIdnrDescription = "Identification number (idnr) of the payroll component.";
    private const string PayComponentTypeDescription = "Type of the payroll component.";
    /// <summary>
    /// Codes 23320 to 23326 also appear in ControlTypeValuesDescription, which lists two more,
    /// 23328 and 23329.
    /// </summary>
    private const string DeliveryMethodDescription = "Delivery method: 23320 = Temporary work, 23321 = Vacation work, 23322 = Secondment, 23323 = Payroll, 23324 = Recruitment and Selection, 23325 = Secondment, 23326 = Self-employed.";
    private const string LocationIdnrDescription = "Identification number (idnr) of the location.";
    /// <summary>
    /// Three location status codes, 21690 to 21692.
    /// </summary>
    private const string LocationStatusDescription = "Status of location: 21690 = Active, 21691 = Passive, 21692 = Canceled.";
    /// <summary>
    /// Codes run from 20810 to 20829 with gaps: 20816, 20824 and 20828 are not listed. Do not treat
    /// this as a contiguous range.
    /// </summary>
    private const string PayrollComponentTypeDescription = "Payroll component type: 20810 = Wages for normal hours , 20811 = overtime pay , 20812 = Wages for irregular shifts , 20813 = Wage reduced , 20814 = Wages increased , 20815 = Fixed salary , 20817 = Empty hours wages , 20818 = Disability wage , 20819 = Working day compensation , 20820 = Short-term absence , 20821 = Public holidays , 20822 = Vacation days , 20823 = Holiday pay , 20825 = Reduced working hours , 20826 = P.o.b. (taxed) , 20827 = Time for time , 20829 = Extra reserves.";
    /// <summary>
    /// Paygrade codes 20153 to 20157 are contiguous, with their names given in Dutch.
    /// </summary>
    private const string PaygradeTypeDescription = "Paygrade type: 20153 = Instroomtabel, 20154 = Normtabel, 20155 = Inlenersbeloning, 20156 = Loongebouw allocatie, 20157 = Loongebouw overige.";
    private const string PayrollSchemaCodeDescription = "Payroll schema code.";
    private const string PayrollSchemaIdnrDescription = "Identification number (idnr) of the payroll schema.";
    /// <summary>
    /// Uses short text codes, "wm" and "rl", rather than numbers. TariffSchemaTypeDescription uses
    /// the same two codes.
    /// </summary>
    private const string PayrollSchemaCodeTypeDescription = "Type of payroll schema code: wm = operating unit, rl = customer.";
    private const string PayslipIdnrDescription = "Identification number (idnr) of payroll slip.";
    private const string PayrollSpecificationIdnrDescription = "Identification number (idnr) of the payroll specification.";
    private const string PayrollTariffAgreementIdnrDescription = "Identification number (idnr) of the payroll and tariff agreement.";
    private const string PayrollMonthDescription = "Payroll month";
    private const string EmployeeIdnrDescription = "Identification number (idnr) of the employee.";
    /// <summary>
    /// Duplicates EmployeeIdnrDescription.
    /// </summary>
    private const string EmployeeIdnrSecondDescription = "Identification number (idnr) of the employee.";
    private const string MemoHeadingIdnrDescription = "Identification number (idnr) of memo heading.";
    private const string IncludeMemoHeadingsDescription = "Whether to include memo headings. Defaults to false.";
    /// <summary>
    /// Another conditionally required parameter: needed only when authorisations are requested for
    /// resources.
    /// </summary>
    private const string ResourceNumberDescription = "Resource number. Required when autorisations requested for resources.";
    /// <summary>
    /// Resource status codes 26996 to 26998. They are a different set from the 26984 to 26988 codes
    /// in ResourceStatusCreatedDescription, even though both describe a resource status.
    /// </summary>
    private const string ResourceStatusDescription = "Status of resource: 26996 = Active, 26997 = Deleted, 26998 = Completely depreciated.";
    private const string ResourceTypeIdnrDescription = "Identification number (idnr) of the resource type.";
    /// <summary>
    /// The stated default is true, so changed-employee notifications are included unless the caller
    /// turns them off.
    /// </summary>
    private const string ChangedEmployeeNotificationsDescription = "Whether to include notifications of a changed employee. Default is true.";
    private const string NotificationIdnrDescription = "Identification number (idnr) of the notification.";
    private const string ReportingAddressIdnrDescription = "Identification number (idnr) of the reporting address.";
    private const string SearchSubjectDescription = "Subject to search for.";
    private const string GarnishmentRemainingDescription = "Whether to solely retrieve wage garnishments with a remaining amount.";
    private const string PayComponentOperationalDescription = "Whether the payroll component must be operational.";
    private const string SuccessiveEmployerRoleIdnrDescription = "Identification number (idnr) of successive employer role.";
    /// <summary>
    /// Ten integration codes, 12470 to 12479, contiguous. This is a separate code set from the two
    /// in ExternalIntegrationTypeDescription.
    /// </summary>
    private const string ExternalIntegrationDescription = "External integration: 12470 = Plan4Flex , 12471 = SalesForce , 12472 = Carerix , 12473 = SAP , 12474 = Easyflex2Go , 12475 = Solid Online , 12476 = Payday , 12477 = Extern1 , 12478 = Extern2 , 12479 = Extern3.";
    private const string ReferenceDateDescription = "Reference date.";
    private const string PeriodNumberDescription = "Period number.";
    /// <summary>
    /// Same text as PeriodNumberDescription.
    /// </summary>
    private const string PeriodNumberSecondDescription = "Period number.";
    /// <summary>
    /// The three codes here match the declperiode_ tokens in AuthorisationsDescription.
    /// </summary>
    private const string PayrollPeriodTypeDescription = "Type of payroll period: 29770 = Week, 29771 = Four weeks, 29772 = Month.";
    private const string PlacementIdnrDescription = "Identification number (idnr) of the placement.";
    private const string IncludeProcessStepsDescription = "Whether to include process steps. Defaults to false.";
    /// <summary>
    /// Same text as CostCenterIdnrDescription.
    /// </summary>
    private const string CostCenterIdnrSecondDescription = "Identification number (idnr) of the cost center.";
    private const string PlacementNumberDescription = "Placement number.";
    private const string RegionIdnrDescription = "Identification number (idnr) of the region.";
    private const string SourceReferenceNumberDescription = "Source dependent reference number.";
    private const string CustomerIdnrDescription = "Identification number (idnr) of the customer.";
    private const string RateSchemaIdnrDescription = "Identification number (idnr) of the rate schema.";
    private const string RemunerationIdnrDescription = "Identification number (idnr) of the renumeration.";
    /// <summary>
    /// This constant and the Third and Fourth variants all repeat CustomerIdnrDescription exactly.
    /// </summary>
    private const string CustomerIdnrSecondDescription = "Identification number (idnr) of the customer.";
    private const string AutomaticReservationPaymentDescription = "Whether to include data on automatic payment of reservations. Defaults to false.";
    private const string CustomerIdnrThirdDescription = "Identification number (idnr) of the customer.";
    private const string CustomerIdnrFourthDescription = "Identification number (idnr) of the customer.";
    private const string HeadingIdnrDescription = "Identification number (idnr) of the heading.";
    /// <summary>
    /// Heading type codes run from 21281 to 21287 with 21282 missing.
    /// </summary>
    private const string HeadingTypeDescription = "Type of heading: 21281 = Text field, 21283 = Date field, 21284 = Number field, 21285 = Amount field, 21286 = Pick list, 21287 = Check box.";
    private const string ActivitySectorIdnrSecondDescription = "Identification number (idnr) of the activity sector.";
    /// <summary>
    /// Criteria source codes have gaps: 2006, 2009, 2010 and 2015 are not listed. The customer
    /// entries sit in 2001 to 2005, and the flex worker entries in 2011 to 2014.
    /// </summary>
    private const string CriteriaSourceDescription = "Sourcecode of criteria: 2001 = Customer - knows us, 2002 = Customer - reason working together, 2003 = Customer - prospect qualification, 2004 = Customer - qualification, 2005 = Customer - Reason request, 2007 = Application status, 2008 = Reason end request, 2011 = Flex worker - knows us, 2012 = Flex worker - reason registration, 2013 = Flex worker - first impression, 2014 = Flex worker - previous occupation, 2016 = Reason end of placement.";
    private const string JobApplicationIdnrDescription = "Identification number (idnr) of the job application.";
    /// <summary>
    /// The values 23320 to 23326 are the same codes as in DeliveryMethodDescription, with names
    /// given in Dutch. The text adds 23328 and 23329.
    /// </summary>
    private const string ControlTypeValuesDescription = "Specify value when control type is 2971. Possible values: 23320 Uitzendwerk, 23321 Vakantiewerk, 23322 Detacheren, 23323 Payroll, 23324 Werving & selectie, 23325 Doorlenen, 23326 ZZP'er, 23328 Onbekend, 23329 Vaste medewerker";
    private const string SpecialismIdnrDescription = "Identification number (idnr) of specialism.";
    /// <summary>
    /// Same text as StartDateDescription.
    /// </summary>
    private const string StartDateSecondDescription = "Start date.";
    private const string IncludeWaitingDescription = "Whether to include with state 'Waiting'. Defaults to false.";
    private const string StatusDescription = "Status.";
    /// <summary>
    /// Registration status codes are not contiguous: 21350, then 21356 to 21358.
    /// </summary>
    private const string RegistrationStatusDescription = "Status: 21350 = Registered, 21356 = Active, 21357 = Passive, 21358 = Deregistered.";
    /// <summary>
    /// Two availability codes: 12150 for available and 12151 for unavailable.
    /// </summary>
    private const string AvailabilityStatusDescription = "Status: 12150 = Available, 12151 = Unavailable.";
    /// <summary>
    /// Five resource status codes, 26984 to 26988. They are distinct from those in
    /// ResourceStatusDescription.
    /// </summary>
    private const string ResourceStatusCreatedDescription = "Status of resource: 26984 = Created in management, 26985 = Type is already linked in back office, 26986 = Type is already linked to a flexworker in front office, 26987 = Leased, 26988 = Deleted.";
    /// <summary>
    /// Uses small integers, 0 to 2, rather than five-digit codes. Here 2 means all statuses, not a
    /// third state.
    /// </summary>
    private const string DeclarationStatusDescription = "Declaration status: 0 = Open, 1 = Submitted, 2 = All.";
    /// <summary>
    /// Customer status codes are not contiguous: 21340 and 21341, then 21346 to 21348.
    /// </summary>
    private const string CustomerStatusDescription = "Customer status: 21340 = Audience, 21341 = Prospect, 21346 = Active, 21347 = Passive, 21348 = Lost.";
    /// <summary>
    /// Seven payroll year codes, 22770 to 22776. The text says an empty value selects every payroll
    /// year.
    /// </summary>
    private const string PayrollYearStatusDescription = "Status of payroll year: 22770 = Not activated, 22771 = Activated, 22772 = Operational, 22773 = Closing phase, 22774 = Closed, 22775 = No longer accessible, 22776 = Deleted. No value selects all payroll years.";
    private const string TariffSchemaCodeDescription = "Tariff schema code.";
    private const string TariffSchemaTypeDescription = "Type of tariff schema: wm = operating unit, rl = customer.";
    private const string IncludeFutureContractsDescription = "Whether to include future contracts. Defaults to false.";
    /// <summary>
    /// The limit of 1000 rows, and 5000 in EndRowLargeDescription, exists only as text. No check in
    /// the file enforces it.
    /// </summary>
    private const string EndRowDescription = "End row of data to be selected (at most 1000).";
    private const string EndRowLargeDescription = "End row of data to be selected (at most 5000).";
    /// <summary>
    /// Same text as TemplateTypeIdnrDescription.
    /// </summary>
    private const string TemplateTypeIdnrSecondDescription = "Identification number (idnr) of the template type.";
    private const string ExternalIntegrationTypeDescription = "External integration: 12460 = Flex worker, 12461 = Customer.";
    /// <summary>
    /// Request type codes 23281, 23282, 23283 and 23289. The gap before 23289 means this is not a
    /// contiguous range.
    /// </summary>
    private const string RequestTypeDescription = "Request type: 23281 = One-time, 23282 Ongoing, 23283 = Potential, 23289 Model.";
    /// <summary>
    /// Four resource type codes, 27130 to 27133, contiguous.
    /// </summary>
    private const string ResourceTypeDescription = "Type of resource: 27130 = Cars, 27131 = Living, 27132 = Bikes, 27133 = Other resources.";
    /// <summary>
    /// Uses 0, 1 and 2 for employee type, with 0 as the default. EmployeeTypeDescription encodes
    /// similar categories as 10040 to 10042, so the two encodings must not be mixed.
    /// </summary>
    private const string EmployeeTypeLimitDescription = "Limit data to specific types of employees: 0 = Flex worker (default), 1 = Own staff, 2 = All.";
    private const string CustomDocumentTypeDescription = "Custom document type.";
    private const string EmployeeTypeDescription = "Employee type: 10040 = Flex worker, 10041 = Own staff, 10042 = Self-employed.";
    private const string ContractDocumentTypeDescription = "Type of contract document: 29610 Overeenkomst ABU A (Uitzendbeding), 29611 Overeenkomst ABU AB uldb (Bepaalde tijd), 29612 Overeenkomst ABU AB (Bepaalde tijd), 29613 Overeenkomst ABU ABC (Onbepaalde tijd), 29620 Plaatsingsbevestiging relatie ABU A (Uitzendbeding), 29621 Plaatsingsbevestiging relatie ABU AB uldb (Bepaalde tijd), 29622 Plaatsingsbevestiging relatie ABU AB (Bepaalde tijd), 29623 Plaatsingsbevestiging relatie ABU ABC (Onbepaalde tijd), 29625 Plaatsingsbevestiging flexwerker ABU A (Uitzendbeding), 29626 Plaatsingsbevestiging flexwerker ABU AB uldb (Bepaalde tijd), 29627 Plaatsingsbevestiging flexwerker ABU AB (Bepaalde tijd), 29628 Plaatsingsbevestiging flexwerker ABU ABC (Onbepaalde tijd), 29630 Overeenkomst NBBU 1 (Uitzendbeding), 29631 Overeenkomst NBBU 2 (Uitzendbeding), 29632 Overeenkomst NBBU 3 (Bepaalde tijd), 29633 Overeenkomst NBBU 4 (Onbepaalde tijd), 29634 Overeenkomst NBBU 1/2 uldb (Bepaalde tijd), 29635 Overeenkomst NBBU 1/2 (Bepaalde tijd), 29636 Overeenkomst NBBU 1/2 (Uitzendbeding), 29638 Plaatsingsbevestiging flexwerker NBBU 1/2 uldb (Bepaalde tijd), 29639 Plaatsingsbevestiging relatie NBBU 1/2 uldb (Bepaalde tijd), 29640 Plaatsingsbevestiging relatie NBBU 1 (Uitzendbeding), 29641 Plaatsingsbevestiging relatie NBBU 2 (Uitzendbeding), 29642 Plaatsingsbevestiging relatie NBBU 3 (Bepaalde tijd), 29643 Plaatsingsbevestiging relatie NBBU 4 (Onbepaalde tijd), 29644 Plaatsingsbevestiging relatie NBBU 1/2 (Bepaalde tijd), 29645 Plaatsingsbevestiging flexwerker NBBU 1 (Uitzendbeding), 29646 Plaatsingsbevestiging flexwerker NBBU 2 (Uitzendbeding), 29647 Plaatsingsbevestiging flexwerker NBBU 3 (Bepaalde tijd), 29648 Plaatsingsbevestiging flexwerker NBBU 4 (Onbepaalde tijd), 29649 Plaatsingsbevestiging flexwerker NBBU 1/2 (Bepaalde tijd), 29650 Overeenkomst (Wettelijk beding), 29652 Overeenkomst (Onbepaalde tijd), 29654 Overeenkomst uldb (Onbepaalde tijd), 29660 Plaatsingsbevestiging relatie (Wettelijk beding), 29661 Plaatsingsbevestiging relatie (Bepaalde tijd), 29662 Plaatsingsbevestiging relatie (Onbepaalde tijd), 29665 Plaatsingsbevestiging flexwerker (Wettelijk beding), 29666 Plaatsingsbevestiging flexwerker (Bepaalde tijd), 29667 Plaatsingsbevestiging flexwerker (Onbepaalde tijd), 29680 Plaatsingsbevestiging flexwerker NBBU 1/2 (Uitzendbeding), 29681 Plaatsingsbevestiging relatie NBBU 1/2 (Uitzendbeding).";
    /// <summary>
    /// Lists the same three codes and meanings as EmployeeTypeDescription.
    /// </summary>
    private const string PersonalDataTypeDescription = "Type of personal data: 10040 = Flex worker, 10041 = Own staff, 10042 = Self-employed.";
    /// <summary>
    /// Ten contiguous codes, 13020 to 13029, each with a Dutch document name. The separators are "
    /// , ", as in AuthorisationsDescription.
    /// </summary>
    private const string FixedDocumentTypeDescription = "Fixed document type: 13020 Identiteitsbewijs , 13021 Loonbelastingverklaring , 13022 VAR-verklaring , 13023 Rijbewijs , 13024 Tewerkstellingsvergunning , 13025 Verblijfsvergunning , 13026 Studentenregeling aanvang , 13027 Studentenregeling einde , 13028 Diploma , 13029 A1-verklaring.";
    private const string IssueDateDescription = "Issue date.";
    private const string StartRowDescription = "Start row of data to be selected.";
    private const string IncludeOwnEmployeesDescription = "Whether to include own employees. Defaults to false.";
    private const string IncludeAllEmployeesDescription = "Whether to include all employees. When false, the setting of vastemedewerker is used.";
    private const string IncludeAllHeadingsDescription = "Whether all required headings should be included.";
    /// <summary>
    /// Two insurance status codes: 22260 for active and 22261 for passive.
    /// </summary>
    private const string InsuranceStatusDescription = "Insurance status: 22260 = Active, 22261 = Passive.";
    /// <summary>
    /// The accepted values are the Dutch words "oplopend" and "aflopend", not numbers.
    /// </summary>
    private const string SortingOrderDescription = "Sorting order: oplopend = ascending, aflopend = descending.";
    private const string AdvanceIdnrDescription = "Identification number (idnr) of the advance.";
    private const string ExternalInterfaceIdnrDescription = "Identification number (idnr) of flex worker / customer on external interface.";
    private const string PayrollWeekDescription = "Payroll week";
    private const string PayrollYearDescription = "Payroll year.";
    /// <summary>
    /// A lower-case type name string. It is the last private const in this block, and the instance
    /// fields follow.
    /// </summary>
    private const string Int64TypeName = "int64";

    /// <summary>
    /// Two separate schema fields, one next to each service name constant (WebServiceName and
    /// DataServiceName).
    /// </summary>
    private XmlSchema WebServiceSchema;
    private XmlSchema DataServiceSchema;

    /// <summary>
    /// A public const value is compiled into every assembly that references it. Changing this text
    /// therefore requires rebuilding the callers, or they keep the old key.
    /// </summary>
    public const string UseSandboxProviderAttributeKey =
      "use-sandbox-environment";

    /// <summary>
    /// Instance state, unlike the constants above. Each provider object carries its own sandbox
    /// flag and database name.
    /// </summary>
    private bool sandboxEnabled;
    private string databaseName;

    /// <summary>
    /// The SOAP 1.1 envelope namespace URI. XML namespace matching is exact, so any change to this
    /// string means envelope elements no longer match the namespace.
    /// </summary>
    private const string SoapEnvelopeNamespace = @"http://schemas.xmlsoap.org/soap/envelope/";

#region Schema Exploration
    /// <summary>
    /// The three fields in this region hold schema-exploration objects for each provider instance.
    /// fileTree uses a fully qualified type name, so no using directive for that namespace is
    /// needed.
    /// </summary>
    private PredefinedQueryDefinitions
      predefinedQueries;

    private PredefinedPackages
      predefinedPackages;

    private Draritix.Data.Providers.FileManagement.FileManagementTree
      fileTree;
#endregion Schema Exploration

    /// <inheritdoc />
    protected override string MainCatalog => ProviderCode;

    /// <inheritdoc />
    public override bool SupportsOAuthAuthentication => false;

    /// <inheritdoc />
    protected override void RegisterDataContainerMetadata(
      GlobalState           owner,
      ExecutionOptions      executionOptions,
      SqlExecutionStep      sqlExecutionStep,
      IConnection           connection,
      DataContainerMetadata dataContainerMetadata
      )
    {
      // Data-service entities are registered first, into the same metadata object as the later
      // calls. Neither this call nor the next receives the connection argument, which goes only to
      // the base method.
      RegisterDataServiceEntities(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata
        );

      // Runs after the data-service registration, so any entities this call adds go into metadata
      // that already holds the data-service entries.
      RegisterEntities(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata
        );

      // The base implementation runs last and is the only call given the connection. It therefore
      // sees the metadata after both of this provider's registration calls have added their
      // entities.
      base.RegisterDataContainerMetadata(
        owner,
        executionOptions,
        sqlExecutionStep,
        connection,
        dataContainerMetadata
        );
    }
  }
}
