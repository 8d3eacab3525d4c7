/*
 * Declares the Easyflex provider as a partial class that derives from SoapProvider and lists
 * several provider interfaces, and holds its naming data and cached state. Long runs of private
 * string constants give the provider name, service folders, remote view names, the text describing
 * each view's input columns, and one SOAP envelope namespace. Instance fields hold a sandbox flag,
 * predefined query definitions and packages, two XML schemas, an authorization string and a file
 * management tree. The two overrides return the stored definitions and packages unchanged. None of
 * these fields is given a value in these declarations, so whatever assigns them must run before
 * callers rely on the overrides.
 */
using System;
using System.Linq;
using System.Xml.Schema;

using Draritix.Basics;
using Draritix.Data.Common;
using Draritix.Data.Providers.Easyflex.Configuration;
using Draritix.Data.Providers.Soap;
using Draritix.Data.Plugins.Predefined.Interfaces;

namespace Draritix.Data.Providers.Easyflex
{
  /// <summary>
  /// Draritix Data Provider for Easyflex WWW-dienst.
  /// </summary>
  public partial class EasyflexProvider
    : SoapProvider
    , IFileManagementProvider
    , IConnectionDataProvider
    , IDataProvider
    , DrabeDexProvider
    , IBasicProviderInfo
    , IDmlProvider
  {
    #region Public literals

    /// <summary>
    /// Whether to use a sandboxed version of the Easyflex API.
    /// This attribute applies to Easyflex-specific providers.
    /// </summary>
    public const string
      UseSandboxProviderAttributeKey = "use-sandbox-environment";

    /// <summary>
    /// Instance state, even though it sits in the public literals region. As a bool field with no
    /// initializer it starts out false, so the non-sandbox case holds until some member assigns it.
    /// The public key constant above only holds an attribute name as text. Nothing in these
    /// declarations copies that attribute into this field, so editing the key's text does not by
    /// itself change this value.
    /// </summary>
    private bool
      _useSandbox;
    #endregion

    #region Private literals

    /// <summary>
    /// Private compile-time constants for the provider name, service folders and remote view names;
    /// the compiler substitutes each value wherever it is used inside the class. Several values
    /// repeat under different names. _folderWerkmaatschappij and _folderWerkmaatschappij2 are
    /// equal, _viewDeductions and _viewDeducations are both Aftrekposten, and Loonschemas appears
    /// three times. Other pairs share text as well, such as Middelen, Opleidingen, Templates,
    /// Verzekeringen, Factuurgegevens, Tariefschemas and Declaratieregels. String equality can't
    /// tell such names apart, and a switch with both as case labels won't compile. _viewPaygrades
    /// (TariefSchemas) differs from Tariefschemas only by case, so it matches only under
    /// case-insensitive comparison.
    /// </summary>
    private const string
      _providerName = "Easyflex",

      _folderDataService = "DataService",
      _folderWebService = "WebService",
      _folderAlgemeen = "Algemeen",
      _folderWerkmaatschappij = "Werkmaatschappij",
      _folderBitool = "BITool",
      _folderCombinatie = "Combinatie",
      _folderFlexwerker = "Flexwerker",
      _folderRelatie = "Relatie",
      _folderWerkmaatschappij2 = "Werkmaatschappij",

      _viewFunctions = "Functies",
      _viewFunctionParents = "FunctieParents",
      _viewFunctionChildren = "FunctieChildren",
      _viewFunctionSearch = "FunctieSearch",

      _viewBranches = "Branches",
      _viewBranchParents = "BranchParents",
      _viewBranchChildren = "BranchChildren",
      _viewBranchSearch = "BranchSearch",

      _viewSkills = "Vaardigheden",
      _viewSkillParents = "VaardigheidParents",
      _viewSkillChildren = "VaardigheidChildren",
      _viewSkillSearch = "VaardigheidSearch",

      _viewEducations = "Opleidingen",
      _viewEducationParents = "OpleidingParents",
      _viewEducationChildren = "OpleidingChildren",
      _viewEducationSearch = "OpleidingSearch",

      _viewCountries = "Landen",
      
      _viewWerkmaatschappijLink = "WerkmaatschappijLink",

      _viewAdministrations = "Administraties",
      _viewDeductions = "Aftrekposten",
      _viewBIC = "BIC",
      _viewBusinessUnits = "BusinessUnits",
      _viewCaos = "CAOs",

      _viewDocumentFolders = "DocumentFolders",
      _viewDocumentOvkPlb = "DocumentOvkPlb",
      _viewDocumentTypes = "DocumentTypes",

      _viewLocations = "Locaties",

      _viewPayrollComponents = "LoonComponenten",
      _viewPayrollYear = "Loonjaren",
      _viewPayrollSchemas = "Loonschemas",

      _viewWorkers = "Medewerkers",
      _viewWorkerAut = "MedewerkerAutorisaties",

      _viewRessources = "MiddelenByUitgiftedatum",
      _viewRessource = "Middelen",
      _viewRessourceTypes = "Middelsoorten",
      _viewRessourceTypeLinked = "MiddelSoortRubrieken",

      _viewNotifications = "Notificaties",
      _viewNotificationContent = "NotificatieBerichtgevingen",

      _viewRegions = "Rayons",
      _viewRisks = "Sectorrisicogroepen",
      _viewOptions = "Selectietabellen",
      _viewQualifications = "Specialismen",

      _viewPaygrades = "TariefSchemas",
      _viewArtistPaygrades = "TariefschemasArtiest",

      _viewTemplates = "Templates",
      _viewTemplatesStatic = "TemplatesVast",
      _viewTemplateTypes = "TemplateTypes",
      _viewFixedDocuments = "VasteDocumenten",

      _viewInsurances = "Verzekeringen",

      _viewNotes = "Aantekeningen",
      _viewDeducations = "Aftrekposten",
      _viewAOMeldingen = "AOMeldingen",
      _viewArbeidscontracten = "Arbeidscontracten",
      _viewETUitruil = "ETUitruil",
      _viewFactuurgegevens = "Factuurgegevens",
      _viewFases = "Fases",
      _viewFaseDetails = "FaseDetails",
      _viewGewerkteWeken = "GewerkteWeken",
      _viewHuidigeFase = "HuidigeFase",
      _viewJaaropgavePdf = "JaaropgavePdf",
      _viewJaaropgaven = "Jaaropgaven",
      _viewJournaalposten = "Journaalposten",
      _viewLoonbeslagen = "Loonbeslagen",
      _viewLoonjournaal = "Loonjournaal",
      _viewLoonopgaven = "Loonopgaven",
      _viewLoonschemas = "Loonschemas",
      _viewLoonspecificatiePdf = "LoonspecificatiePdf",
      _viewLoonspecificaties = "Loonspecificaties",
      _viewLoontijdvakken = "Loontijdvakken",
      _viewMiddelen = "Middelen",
      _viewMinimumLoon = "Minimumloon",
      _viewOpleidingen = "Opleidingen",
      _viewOpvolgWerkweken = "OpvolgWerkWeken",
      _viewPersoonsgegevens = "PersoonsgegevensByRegistratienummerAndDossierNummer",
      _viewPersoonsGegevensStap2 = "Persoonsgegevens",
      _viewPersoonsgegevensReserveringen = "PersoonsgegevenReserveringen",
      _viewPersoonsgegevensBusinessUnits = "PersoonsgegevenBusinessUnits",
      _viewPersoonsgegevensMemorubrieken = "PersoonsgegevenMemoRubrieken",
      _viewPersoonsgegevensCommunicaties = "PersoonsgegevenCommunicaties",
      _viewProfielschetsen = "Profielschetsen",
      _viewProfielschetsEigenschappen = "ProfielschetsEigenschappen",
      _viewProfielschetsFuncties = "ProfielschetsFuncties",
      _viewProfielschetsVaardigheden = "ProfielschetsVaardigheden",
      _viewReserveringen = "Reserveringen",
      _viewSectoren = "Sectoren",
      _viewSollicitaties = "Sollicitaties",
      _viewSollicitatiesMemorubrieken = "SollicitatieMemoRubrieken",
      _viewSollicitatiesProcesstappen = "SollicitatieProcesStappen",
      _viewTariefschemas = "Tariefschemas",
      _viewTemplates2 = "Templates",
      _viewVasteBeloningen = "VasteBeloningen",
      _viewVerrekeningen = "Verrekeningen",
      _viewVerzekeringen = "Verzekeringen",
      _viewVoorschotten = "Voorschotten",
      _viewWerkervaringen = "Werkervaringen",
      _viewWWPremies = "WWPremies",

      _viewBedrijfsgegevens = "Bedrijfsgegevens",
      _viewBedrijfsgegevensCommunicaties = "BedrijfsgegevenCommunicaties",
      _viewBedrijfsgegevensBusinessUnits = "BedrijfsgegevenBusinessUnits",
      _viewBedrijfsgegevensSpecialismen = "BedrijfsgegevenSpecialismen",
      _viewBedrijfsgegevensMemorubrieken = "BedrijfsgegevenMemoRubrieken",
      _viewBedrijfsgegevensCaos = "BedrijfsgegevenCaos",
      _viewBedrijfsgegevensAccorderingsOpties = "BedrijfsgegevenAccorderingsOpties",
      _viewBedrijfsgegevensSamenwerkingen = "BedrijfsgegevenSamenwerkingen",
      _viewContactpersonen = "Contactpersonen",
      _viewFactuurgegevens2 = "Factuurgegevens",
      _viewFactuurgegevensFactuurPdf = "FactuurPdf",
      _viewFactuurgegevensHandfactuurregels = "Handfactuurregels",
      _viewKostenplaatsen = "Kostenplaatsen",
      _viewMeldWerkadressen = "MeldWerkadressen",
      _viewAanvragen = "Aanvragen",
      _viewAanvragenBusinessUnits = "AanvraagBusinessUnits",
      _viewAanvragenMemorubrieken = "AanvraagMemoRubrieken",
      _viewAanvragenOpleidingseisen = "AanvraagOpleidingseisen",
      _viewAanvragenFunctieeisen = "AanvraagFunctieEisen",
      _viewAanvragenVaardigheidseisen = "AanvraagVaardigheidseisen",
      _viewAanvragenPlanningspop = "AanvraagPlanningen",
      _viewPlacements = "Plaatsingen",
      _viewPlacementMemoHeadings = "PlaatsingMemoRubrieken",
      _viewPlacementBusinessUnits = "PlaatsingBusinessUnits",
      _viewLooncomponenten = "Looncomponenten",
      _viewLoonschemas2 = "Loonschemas",
      _viewTariefschemas2 = "Tariefschemas",
      _viewUren = "Uren",
      _viewWebserviceUsers = "WebserviceGebruikers",
      _viewControlelijst = "Controlelijst",
      _viewDeclaraties = "Declaraties",
      _viewDeclaratiesAll = "DeclaratiesAll",
      _viewDeclaratieKostenplaatsen = "DeclaratieKostenplaatsen",
      _viewDeclaratiePerioden = "DeclaratiePerioden",
      _viewDeclaratieBijlagen = "DeclaratieBijlagen",
      _viewDeclaratieBijlageGegeven = "DeclaratieBijlageGegevens",
      _viewDeclaratieLog = "DeclaratieLog",
      _viewDeclaratieLooncomponenten = "DeclaratieLooncomponenten",
      _viewDeclaratieregels = "Declaratieregels",
      _viewDeclaratieregelsAll = "DeclaratieregelsAll",
      _viewDocument = "Document",
      _viewDocumenten = "Documenten",
      _viewDocumentinhoud = "Documentinhoud",
      _viewKoppelingen = "Koppelingen",
      _viewLoontarieven = "Loontarieven",
      _viewPlaatsingDocumentafhandeling = "PlaatsingDocumentafhandeling",
      _viewUitsluitingen = "Uitsluitingen",
      _viewLoonschemaSpecificaties = "LoonschemaSpecificaties",
      _viewTariefschemaSpecificaties = "TariefschemaSpecificaties",
      _viewDeclaratieregels2 = "Declaratieregels",
      _viewResourceOverview = "Views",

      _definitionGroup = "Easyflex";

    /// <summary>
    /// Human-readable descriptions for view input columns. Each piece joined with + is a constant,
    /// so the compiler folds it into one string and the long lists stay const. The codes written
    /// inside them, such as 0 = Open, 1 = Submitted, 2 = All for declaration status, are text only.
    /// No line here checks inputs against those codes. The row limits quoted in
    /// _columnPageEndDescription (1000) and _columnEndRowDescription (5000) are likewise just text.
    /// Many names carry identical text, for example the three customer idnr descriptions and the
    /// paired Description2 entries. The declaration ends with _typeInt64, which names a type rather
    /// than describing a column.
    /// </summary>
    private const string
      _columnPlacementStartDateDescription = "Placement start date. Default to current time.",
      _columnRequestIdNumberDescription = "Identification number (idnr) of the request.",
      _columnPlacementReturnAllDescription = "Whether to retrieve all placements. Default is false.",
      _columnOnlyAvailableDescription = "Whether to solely include available resources. Default is false.",
      _columnDisabilityNotificationIdNumberDescription = "Identification number (idnr) of the disability notification.",
      _columnAuthorizationDescription = "Autorisations: " +
"a1_alleen_loonbelasting , " +
"anoniementarief , " +
"aut_nuluren , " +
"contract_bepaaldetijd , " +
"contract_onbepaaldetijd , " +
"declperiode_29770 , " +
"declperiode_29771 , " +
"declperiode_29772 , " +
"efacturatie_rl_wijzigen , " +
"fs_alleen_sociale_verzekeringen , " +
"fw_webservice_externid , " +
"loonbeslagen , " +
"maak_contactpersoon , " +
"maak_flexwerker , " +
"maak_relatie , " +
"middelen , " +
"nieuwe_betaalrekening , " +
"nieuwe_betaalrekening2 , " +
"ow_uren_sparen , " +
"rl_webservice_externid , " +
"selecteren_vm , " +
"verplicht_loonschema , " +
"verplicht_loonschema_niet_beschikbaar , " +
"verplicht_tarievenschema , " +
"verplicht_tarievenschema_niet_beschikbaar , " +
"verwijderen_documenten , " +
"verwijderen_id_bewijzen , " +
"verwijderen_verloonde_flexwerkers , " +
"voll_inhouden , " +
"wijzig_contactpersoon , " +
"wijzig_flexwerker , " +
"wijzig_relatie , " +
"wijzigen_betaalrekening , " +
"wijzigen_betaalrekening2 , " +
"wijzigen_factuurtekst , " +
"wijzigen_loonsliptekst , " +
"wijzigen_reservering_stand , " +
"wijzigen_reservering_stand_vm , " +
"wijzigen_volgnummer , " +
"wijzigen_ww_premie.",
      _columnBicSwiftDescription = "BIC/SWIFT code: bank (4 chars), country (2 chars), location (2-5 chars).",
      _columnBicIdNumberDescription = "Identification number (idnr) of the BIC/SWIFT code.",
      _columnLayoutDescription = "Layout: 23350 = Formal, 23351 = Informal.",
      _columnSourceOriginDescription = "Origin: 5000 = Employees, 5001 = Customers - cost centers, 5002 = Customers - contacts, 5003 = Business institutions, 5004 = Customers, 5005 = Customers - cost centers - contacts, 5006 = Customers - applications, 5007 = Accounts - applications - contacts, 5008 = Customers - placements, 5009 = Locations, 6000 = Flexworkers, 6001 = Job applications",
      _columnBusinessUnitIdNumberDescription = "Identification number (idnr) of the business unit.",
      _columnNumberOfCao = "Number of CAO searched.",
      _columnCheckTypeDescription = "Type of check: " +
"29720 (Kaartcontrole flexwerker algemeen), " +
"29721 (Kaartcontrole flexwerker bij plaatsing), " +
"29722 (Kaartcontrole flexwerker bij einde plaatsing), " +
"29723 (Kaartcontrole flexwerker bij aanvang dienstverband), " +
"29724 (Kaartcontrole flexwerker bij beëindigen dienstverband), " +
"29725 (Kaartcontrole bij nieuwe loon- en tariefafspraak), " +
"29730 (Kaartcontrole relatie algemeen), " +
"29731 (Kaartcontrole relatie bij aanvang plaatsing), " +
"29732 (Kaartcontrole relatie bij einde plaatsing), " +
"29736 (Controle bij accorderen loon en tarief afspraak), " +
"29737 (Controle bij openen urendeclaratie), " +
"29738 (Controle bij accorderen urendeclaratie).",
      _columnCommunicationHeadingDescription = "Whether to include communication headings.",
      _columnContactpersonIdNumberDescription = "Identification number (idnr) of the contact person.",
      _columnAgreementNumberDescription = "Agreement number.",
      _columnTemplateTypeIdNumberDescription = "Identification number (idnr) of the template type.",
      _columnCheckDateDescription = "Date on which the check is based. System date when not specified.",
      _columnCompensationTypeDescription = "Compensation type: " +
"23340 = Minimum loon, " +
"23341 = Inlenersbeloning, " +
"23342 = Uitzend-cao.",
      _columnPaymentDayDescription = "Payrolling date.",
      _columnReferenceDateDescription = "Reference date for validity. No check on valid by default.",
      _columnChangeDateDescription = "Date from which the process status has been changed.",
      _columnStartDateOfValidityDescription = "Start date of the validity.",
      _columnModificationDateDescription = "Select rows added and/or changed from specified date.",
      _columnDeclarationDebtorDescription = "Debtor number of customer.",
      _columnDeclarationIdentificationNumberDescription = "Identification number (idnr) of the declaration.",
      _columnDeclarationIdNumberDescription = "Identification number (idnr) of the declaration.",
      _columnDeclarationIdNumberDescription2 = "Identification number (idnr) of the declaration.",
      _columnDocumentFolderOriginDescription = "Source of document folder: 24560 = Flex workers, 24561 = Customers. Defaults to all document folders.",
      _columnAuthorizationForDocumentFolderDescription = "Required when authorizations fetched for document folder.",
      _columnDocumentIdNumberDescription = "Identification number (idnr) of the document.",
      _columnFlexWorkerNumberDescription = "A specific number assigned to the flex worker.",
      _columnActiveDescription = "Whether document type is active.",
      _columnActivitySectorIdNumberDescription = "Identification number (idnr) of the activity sector.",
      _columnSearchActivitySectorDescription = "Search query for activity sectors.",
      _columnFunctionIdNumberDescription = "Identification number (idnr) of the function.",
      _columnSearchFunctionDescription = "Search query for functions.",
      _columnEducationIdNumberDescription = "Identification number (idnr) of the education.",
      _columnSearchEducationDescription = "Search query for educations.",
      _columnSkillIdNumberDescription = "Identification number (idnr) of the skill.",
      _columnSearchSkillDescription = "Search query for skills.",
      _columnEndDateDescription = "End date.",
      _columnInvoiceIdNumberDescription = "Identification number (idnr) of the invoice.",
      _columnInvoiceNumberDescription = "Invoice number.",
      _columnNumberOfEmployeesDescription = "Number of employees.",
      _columnFunctionGroupDescription = "Function group 1-10.",
      _columnFunctionIdNumberDescription2 = "Identification number (idnr) of the function.",
      _columnFlexWorkerMemoFieldIdNumberDescription = "Identification number (idnr) of the flex worker memo field.",
      _columnFlexWorkerIdNumberDescription = "Identification number (idnr) of the flex worker.",
      _columnFlexWorkerIdNumberDescription2 = "Identification number (idnr) of the flex worker.",
      _columnEmployeeIsBlockedDescription = "Whether the employee is blocked.",
      _columnUserIdNumberDescription = "Identification number (idnr) of the user.",
      _columnInvoiceLineInvoicedDescription = "Whether the selected invoice lines are invoiced.",
      _columnManualEnteredNotificationDescription = "Whether true, only show manual entered notification. When false, only show automatic system notifications.",
      _columnOriginDescription = "Document origin: 25300 Generated document, 25301 Imported document, 25302 Scanned document 25303, Digitally signed document.",
      _columnRetrieveHiddenDescription = "Whether to retrieve hidden rows.",
      _columnIdentificationNumberDescription = "Identification number.",
      _columnInactivePayrollSchemaDescription = "Whether to also select payroll schemas of inactive business units. Default is true.",
      _columnPayrollSchemaActiveDescription = "Whether to also select payroll schemas that are inactive. Default is true.",
      _columnObsoleteDescription = "Whether to include obsoleted rows.",
      _columnStartDateDescription = "Start date.",
      _columnIntakeDateDescription = "Intake date.",
      _columnRegisteredAfterDescription = "Include solely flex workers registered from specified date.",
      _columnYearDescription = "Year to retrieve data from.",
      _columnAnnualStatementIdNumberDescription = "Identification number (idnr) of the annual statement.",
      _columnCostCenterFilterDescription = "Filter on cost center, 0 = No cost center.",
      _columnCostCenterIdNumberDescription = "Identification number (idnr) of the cost center.",
      _columnComplianeStatusDescription = "Stauts of cost center: 21720 = Active, 21721 = Passive.",
      _columnPayrollComponentIdNumberDescription = "Identification number (idnr) of the payroll component.",
      _columnPayrollComponentTypeDescription = "Type of the payroll component.",
      _columnDeliveryMethodDescription = "Delivery method: " +
"23320 = Temporary work, " +
"23321 = Vacation work, " +
"23322 = Secondment, " +
"23323 = Payroll, " +
"23324 = Recruitment and Selection, " +
"23325 = Secondment, " +
"23326 = Self-employed.",
      _columnLocationIdNumberDescription = "Identification number (idnr) of the location.",
      _columnLocationStatusDescription = "Status of location: 21690 = Active, 21691 = Passive, 21692 = Canceled.",
      _columnPayrollComponentTypeValuesDescription = "Payroll component type: 20810 = Wages for normal hours , 20811 = overtime pay , 20812 = Wages for irregular shifts , 20813 = Wage reduced , 20814 = Wages increased , 20815 = Fixed salary , 20817 = Empty hours wages , 20818 = Disability wage , 20819 = Working day compensation , 20820 = Short-term absence , 20821 = Public holidays , 20822 = Vacation days , 20823 = Holiday pay , 20825 = Reduced working hours , 20826 = P.o.b. (taxed) , 20827 = Time for time , 20829 = Extra reserves.",
      _columnPaygradeTypeDescription = "Paygrade type: 20153 = Instroomtabel, 20154 = Normtabel, 20155 = Inlenersbeloning, 20156 = Loongebouw allocatie, 20157 = Loongebouw overige.",
      _columnPaymentSchemaCodeDescription = "Payroll schema code.",
      _columnPaymentSchemaIdNumberDescription = "Identification number (idnr) of the payroll schema.",
      _columnEmployerRoleDescription = "Type of payroll schema code: wm = operating unit, rl = customer.",
      _columnPayrollSlipIdNumberDescription = "Identification number (idnr) of payroll slip.",
      _columnPayrollSpecificationIdNumberDescription = "Identification number (idnr) of the payroll specification.",
      _columnPayrollTariffIdNumberDescription = "Identification number (idnr) of the payroll and tariff agreement.",
      _columnPayrollYearMonthDescription = "Payroll month",
      _columnPersonIdNumberDescription = "Identification number (idnr) of the employee.",
      _columnEmployeeIdNumberDescription = "Identification number (idnr) of the employee.",
      _columnMemoHeadingIdNumberDescription = "Identification number (idnr) of memo heading.",
      _columnMemoHeadingsDescription = "Whether to include memo headings. Defaults to false.",
      _columnResourceNumberDescription = "Resource number. Required when autorisations requested for resources.",
      _columnResourceStatusDescription = "Status of resource: 26996 = Active, 26997 = Deleted, 26998 = Completely depreciated.",
      _columnResourceTypeIdNumberDescription = "Identification number (idnr) of the resource type.",
      _columnIncludeChangedEmployeeDescription = "Whether to include notifications of a changed employee. Default is true.",
      _columnNotificationIdNumberDescription = "Identification number (idnr) of the notification.",
      _columnReportingAddressIdNumberDescription = "Identification number (idnr) of the reporting address.",
      _columnSearchDescription = "Subject to search for.",
      _columnWageGarnishmentRemainingAmountDescription = "Whether to solely retrieve wage garnishments with a remaining amount.",
      _columnPayrollComponentOperationalDescription = "Whether the payroll component must be operational.",
      _columnSuccessionarEmployerRoleDescription = "Identification number (idnr) of successive employer role.",
      _columnExternalAdministratorDescription = "External integration: " +
"12470 = Plan4Flex , " +
"12471 = SalesForce , " +
"12472 = Carerix , " +
"12473 = SAP , " +
"12474 = Easyflex2Go , " +
"12475 = Solid Online , " +
"12476 = Payday , " +
"12477 = Extern1 , " +
"12478 = Extern2 , " +
"12479 = Extern3.",
      _columnReferenceDateShortDescription = "Reference date.",
      _columnPayrollPeriodDescription = "Period number.",
      _columnPayrollPeriodDescription2 = "Period number.",
      _columnPayrollPeriodTypeDescription = "Type of payroll period: 29770 = Week, 29771 = Four weeks, 29772 = Month.",
      _columnPlacementIdNumberDescription = "Identification number (idnr) of the placement.",
      _columnProcessStepsDescription = "Whether to include process steps. Defaults to false.",
      _columnCostCenterIdNumberDescription2 = "Identification number (idnr) of the cost center.",
      _columnPlacementNumberDescription = "Placement number.",
      _columnRegionNumberDescription = "Identification number (idnr) of the region.",
      _columnSourceReferenceNumberDescription = "Source dependent reference number.",
      _columnCustomerNumberDescription = "Identification number (idnr) of the customer.",
      _columnPayrollTariffSchemaIdNumberDescription = "Identification number (idnr) of the rate schema.",
      _columnPaygradeIdNumberDescription = "Identification number (idnr) of the renumeration.",
      _columnCustomerIdNumberDescription = "Identification number (idnr) of the customer.",
      _columnIncludeAutomaticReservationPayment = "Whether to include data on automatic payment of reservations. Defaults to false.",
      _columnCustomerIdNumberDescription2 = "Identification number (idnr) of the customer.",
      _columnCustomerIdNumberDescription3 = "Identification number (idnr) of the customer.",
      _columnHeadingIdNumberDescription = "Identification number (idnr) of the heading.",
      _columnHeadingTypeDescription = "Type of heading: " +
"21281 = Text field, " +
"21283 = Date field, " +
"21284 = Number field, " +
"21285 = Amount field, " +
"21286 = Pick list, " +
"21287 = Check box.",
      _columnActivitySectorIdNumberDescription2 = "Identification number (idnr) of the activity sector.",
      _columnCriterionSourceDescription = "Sourcecode of criteria: " +
"2001 = Customer - knows us, " +
"2002 = Customer - reason working together, " +
"2003 = Customer - prospect qualification, " +
"2004 = Customer - qualification, " +
"2005 = Customer - Reason request, " +
"2007 = Application status, " +
"2008 = Reason end request, " +
"2011 = Flex worker - knows us, " +
"2012 = Flex worker - reason registration, " +
"2013 = Flex worker - first impression, " +
"2014 = Flex worker - previous occupation, " +
"2016 = Reason end of placement.",
      _columnJobApplicationIdNumberDescription = "Identification number (idnr) of the job application.",
      _columnDeliveryMethodControlDescription = "Specify value when control type is 2971. Possible values: " +
"23320 Uitzendwerk, " +
"23321 Vakantiewerk, " +
"23322 Detacheren, " +
"23323 Payroll, " +
"23324 Werving & selectie, " +
"23325 Doorlenen, " +
"23326 ZZP'er, " +
"23328 Onbekend, " +
"23329 Vaste medewerker",
      _columnQualificationIdNumberDescription = "Identification number (idnr) of specialism.",
      _columnBeginDateDescription = "Start date.",
      _columnIncludeWaitingDescription = "Whether to include with state 'Waiting'. Defaults to false.",
      _columnStatusDescription = "Status.",
      _columnJobApplicationStatusDescription = "Status: 21350 = Registered, 21356 = Active, 21357 = Passive, 21358 = Deregistered.",
      _columnFlexWorkerStatusDescription = "Status: 12150 = Available, 12151 = Unavailable.",
      _columnResourceDocumentStatusDescription = "Status of resource: 26984 = Created in management, 26985 = Type is already linked in back office, 26986 = Type is already linked to a flexworker in front office, 26987 = Leased, 26988 = Deleted.",
      _columnDeclarationStatusDescription = "Declaration status: 0 = Open, 1 = Submitted, 2 = All.",
      _columnCustomerStatusDescription = "Customer status: 21340 = Audience, 21341 = Prospect, 21346 = Active, 21347 = Passive, 21348 = Lost.",
      _columnPayrollYearStatusDescription = "Status of payroll year: 22770 = Not activated, 22771 = Activated, 22772 = Operational, 22773 = Closing phase, 22774 = Closed, 22775 = No longer accessible, 22776 = Deleted. No value selects all payroll years.",
      _columnTariffSchemaCodeDescription = "Tariff schema code.",
      _columnTariffSchemaEmployerRoleDescription = "Type of tariff schema: wm = operating unit, rl = customer.",
      _columnIncludeFutureContracts = "Whether to include future contracts. Defaults to false.",
      _columnPageEndDescription = "End row of data to be selected (at most 1000).", _columnEndRowDescription = "End row of data to be selected (at most 5000).",
      _columnTemplateTypeIdNumberDescription2 = "Identification number (idnr) of the template type.",
      _columnExternalIntegrationDescription = "External integration: " +
"12460 = Flex worker, " +
"12461 = Customer.",
      _columnRequestTypeDescription = "Request type: " +
"23281 = One-time, " +
"23282 Ongoing, " +
"23283 = Potential, " +
"23289 Model.",
      _columnResourceTypeDescription = "Type of resource: " +
"27130 = Cars, " +
"27131 = Living, " +
"27132 = Bikes, " +
"27133 = Other resources.",
      _columnOwnWorkers = "Limit data to specific types of employees: 0 = Flex worker (default), 1 = Own staff, 2 = All.",
      _columnDocumentTypeDescription = "Custom document type.",
      _columnEmployeeTypeDescription = "Employee type: " +
"10040 = Flex worker, " +
"10041 = Own staff, " +
"10042 = Self-employed.",
      _columnContractDocumentDescription = "Type of contract document: " +
"29610 Overeenkomst ABU A (Uitzendbeding), " +
"29611 Overeenkomst ABU AB uldb (Bepaalde tijd), " +
"29612 Overeenkomst ABU AB (Bepaalde tijd), " +
"29613 Overeenkomst ABU ABC (Onbepaalde tijd), " +
"29620 Plaatsingsbevestiging relatie ABU A (Uitzendbeding), " +
"29621 Plaatsingsbevestiging relatie ABU AB uldb (Bepaalde tijd), " +
"29622 Plaatsingsbevestiging relatie ABU AB (Bepaalde tijd), " +
"29623 Plaatsingsbevestiging relatie ABU ABC (Onbepaalde tijd), " +
"29625 Plaatsingsbevestiging flexwerker ABU A (Uitzendbeding), " +
"29626 Plaatsingsbevestiging flexwerker ABU AB uldb (Bepaalde tijd), " +
"29627 Plaatsingsbevestiging flexwerker ABU AB (Bepaalde tijd), " +
"29628 Plaatsingsbevestiging flexwerker ABU ABC (Onbepaalde tijd), " +
"29630 Overeenkomst NBBU 1 (Uitzendbeding), " +
"29631 Overeenkomst NBBU 2 (Uitzendbeding), " +
"29632 Overeenkomst NBBU 3 (Bepaalde tijd), " +
"29633 Overeenkomst NBBU 4 (Onbepaalde tijd), " +
"29634 Overeenkomst NBBU 1/2 uldb (Bepaalde tijd), " +
"29635 Overeenkomst NBBU 1/2 (Bepaalde tijd), " +
"29636 Overeenkomst NBBU 1/2 (Uitzendbeding), " +
"29638 Plaatsingsbevestiging flexwerker NBBU 1/2 uldb (Bepaalde tijd), " +
"29639 Plaatsingsbevestiging relatie NBBU 1/2 uldb (Bepaalde tijd), " +
"29640 Plaatsingsbevestiging relatie NBBU 1 (Uitzendbeding), " +
"29641 Plaatsingsbevestiging relatie NBBU 2 (Uitzendbeding), " +
"29642 Plaatsingsbevestiging relatie NBBU 3 (Bepaalde tijd), " +
"29643 Plaatsingsbevestiging relatie NBBU 4 (Onbepaalde tijd), " +
"29644 Plaatsingsbevestiging relatie NBBU 1/2 (Bepaalde tijd), " +
"29645 Plaatsingsbevestiging flexwerker NBBU 1 (Uitzendbeding), " +
"29646 Plaatsingsbevestiging flexwerker NBBU 2 (Uitzendbeding), " +
"29647 Plaatsingsbevestiging flexwerker NBBU 3 (Bepaalde tijd), " +
"29648 Plaatsingsbevestiging flexwerker NBBU 4 (Onbepaalde tijd), " +
"29649 Plaatsingsbevestiging flexwerker NBBU 1/2 (Bepaalde tijd), " +
"29650 Overeenkomst (Wettelijk beding), " +
"29652 Overeenkomst (Onbepaalde tijd), " +
"29654 Overeenkomst uldb (Onbepaalde tijd), " +
"29660 Plaatsingsbevestiging relatie (Wettelijk beding), " +
"29661 Plaatsingsbevestiging relatie (Bepaalde tijd), " +
"29662 Plaatsingsbevestiging relatie (Onbepaalde tijd), " +
"29665 Plaatsingsbevestiging flexwerker (Wettelijk beding), " +
"29666 Plaatsingsbevestiging flexwerker (Bepaalde tijd), " +
"29667 Plaatsingsbevestiging flexwerker (Onbepaalde tijd), " +
"29680 Plaatsingsbevestiging flexwerker NBBU 1/2 (Uitzendbeding), " +
"29681 Plaatsingsbevestiging relatie NBBU 1/2 (Uitzendbeding).",
      _columnPersonalTypeDescription = "Type of personal data: " +
"10040 = Flex worker, " +
"10041 = Own staff, " +
"10042 = Self-employed.",
      _columnFixedDocumentTypeDescription = "Fixed document type: " +
"13020 Identiteitsbewijs , " +
"13021 Loonbelastingverklaring , " +
"13022 VAR-verklaring , " +
"13023 Rijbewijs , " +
"13024 Tewerkstellingsvergunning , " +
"13025 Verblijfsvergunning , " +
"13026 Studentenregeling aanvang , " +
"13027 Studentenregeling einde , " +
"13028 Diploma , " +
"13029 A1-verklaring.",
      _columnIssueDateDescription = "Issue date.",
      _columnStartRowDescription = "Start row of data to be selected.",
      _columnOwnWorkersDescription = "Whether to include own employees. Defaults to false.",
      _columnAllWorkersDescription = "Whether to include all employees. When false, the setting of vastemedewerker is used.",
      _columnAllRequiredHeadingsDescription = "Whether all required headings should be included.",
      _columnInsuranceStatusDescription = "Insurance status: 22260 = Active, 22261 = Passive.",
      _columnSortOrderDescription = "Sorting order: oplopend = ascending, aflopend = descending.",
      _columnAdvanceIdNumberDescription = "Identification number (idnr) of the advance.",
      _columnDossierNumberDescription = "Identification number (idnr) of flex worker / customer on external interface.",
      _columnPayrollWeekDescription = "Payroll week",
      _columnPayrollYearDescription = "Payroll year.",
      _typeInt64 = "int64";

    /// <summary>
    /// The standard SOAP 1.1 envelope namespace URI. XML namespace names match only when their
    /// strings are exactly equal. Any change to this text, even one character or a trailing slash,
    /// would stop elements qualified with it from matching those of a standard SOAP 1.1 envelope.
    /// </summary>
    private const string
      _xmlNamespaceSoapEnvelope = "http://schemas.xmlsoap.org/soap/envelope/";
    #endregion

    // ReSharper disable PossibleNullReferenceException
    // ReSharper disable InconsistentNaming

    #region Private properties
    private PredefinedQueryDefinitions predefinedQueryDefinitions;

    /// <summary>
    /// Like predefinedQueryDefinitions above, it has no initializer and GetPackages returns it as
    /// is. Callers therefore see the field's default value until some member of the class assigns
    /// it.
    /// </summary>
    private PredefinedPackages predefinedPackages;

    /// <summary>
    /// System.Xml.Schema object for the API schema, null until assigned. An XmlSchema loaded on its
    /// own does not resolve type and element references. Those are filled in when it is compiled
    /// through an XmlSchemaSet, so any lookup against it depends on that step having been done.
    /// </summary>
    private XmlSchema
      _xmlSchemaApi;

    /// <summary>
    /// Second schema field, kept apart from _xmlSchemaApi so each schema can be loaded and queried
    /// on its own. It is also null until assigned. The compile-before-use point made for the API
    /// schema applies here in the same way.
    /// </summary>
    private XmlSchema
      _xmlSchemaCoreService;

    /// <summary>
    /// Plain string field with no initializer, so it is null rather than empty until a member sets
    /// it. Code that reads it should handle null separately from the empty string.
    /// </summary>
    private string
      _webserviceAuthorizationRequestedNew;
    #endregion

    #region Public properties
    /// <summary>
    /// Returns the definitions field directly, with no lazy creation, caching or null check. A
    /// caller that runs before the field is assigned gets the field's default value. Because it
    /// overrides a base member, calls made through the base type also reach this field.
    /// </summary>
    public override PredefinedQueryDefinitions GetPredefinedQueryDefinitions()
    {
      return predefinedQueryDefinitions;
    }

    /// <summary>
    /// Same direct return as GetPredefinedQueryDefinitions, applied to predefinedPackages. Nothing
    /// is built or validated here, so the result is exactly what the field holds when the call is
    /// made, including its default if it was never set.
    /// </summary>
    public override PredefinedPackages GetPackages()
    {
      return predefinedPackages;
    }

    /// <summary>
    /// Private despite sitting in the public properties region, and unassigned in these
    /// declarations, so it starts as null. Its type name is qualified through the enclosing
    /// namespaces: Providers resolves from within Draritix.Data, unless a nearer namespace also
    /// declares Providers. Renaming namespaces on that path changes which type this refers to.
    /// </summary>
    private Providers.FileManagement.FileManagementTree _fileManagementTree;
    #endregion
  }
}
