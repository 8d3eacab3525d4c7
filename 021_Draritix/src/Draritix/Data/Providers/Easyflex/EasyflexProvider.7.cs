using System;
using System.Linq;
using System.Xml.Schema;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.MetadataProviders;
using Draritix.Data.Providers.Soap;
using Draritix.Proxy;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Easyflex
{
    public partial class EasyflexProvider: SoapProvider
    {

        /// <summary>
        /// Main catalog.
        /// </summary>
        private const string CatalogEasyflex = "Easyflex";

        /// <summary>
        /// DataService
        /// </summary>
        private const string ServiceDataService = "DataService";

        /// <summary>
        /// WebService
        /// </summary>
        private const string ServiceWebService = "WebService";

        /// <summary>
        /// Algemeen
        /// </summary>
        private const string SchemaAlgemeen = "Algemeen";

        /// <summary>
        /// Werkmaatschappij
        /// </summary>
        private const string SchemaWerkmaatschappij = "Werkmaatschappij";

        /// <summary>
        /// Main schema.
        /// </summary>
        private const string MainSchemaName = "BITool";

        /// <summary>
        /// Combinatie
        /// </summary>
        private const string SchemaCombinatie = "Combinatie";

        /// <summary>
        /// Flexwerker
        /// </summary>
        private const string SchemaFlexwerker = "Flexwerker";

        /// <summary>
        /// Relatie
        /// </summary>
        private const string SchemaRelatie = "Relatie";

        /// <summary>
        /// Werkmaatschappij
        /// </summary>
        private const string SchemaWebServiceWerkmaatschappij = "Werkmaatschappij";

        /// <summary>
        /// Functies
        /// </summary>
        private const string GeneralTableFuncties = "Functies";

        /// <summary>
        /// FunctieParents
        /// </summary>
        private const string GeneralTableFunctieParents = "FunctieParents";

        /// <summary>
        /// FunctieChildren
        /// </summary>
        private const string GeneralTableFunctieChildren = "FunctieChildren";

        /// <summary>
        /// FunctieSearch
        /// </summary>
        private const string GeneralTableFunctieSearch = "FunctieSearch";

        /// <summary>
        /// Branches
        /// </summary>
        private const string GeneralTableBranches = "Branches";

        /// <summary>
        /// BranchParents
        /// </summary>
        private const string GeneralTableBranchParents = "BranchParents";

        /// <summary>
        /// BranchChildren
        /// </summary>
        private const string GeneralTableBranchChildren = "BranchChildren";

        /// <summary>
        /// BranchSearch
        /// </summary>
        private const string GeneralTableBranchSearch = "BranchSearch";

        /// <summary>
        /// Vaardigheden
        /// </summary>
        private const string GeneralTableVaardigheden = "Vaardigheden";

        /// <summary>
        /// VaardigheidParents
        /// </summary>
        private const string GeneralTableVaardigheidParents = "VaardigheidParents";

        /// <summary>
        /// VaardigheidChildren
        /// </summary>
        private const string GeneralTableVaardigheidChildren = "VaardigheidChildren";

        /// <summary>
        /// VaardigheidSearch
        /// </summary>
        private const string GeneralTableVaardigheidSearch = "VaardigheidSearch";

        /// <summary>
        /// Opleidingen
        /// </summary>
        private const string GeneralTableOpleidingen = "Opleidingen";

        /// <summary>
        /// OpleidingParents
        /// </summary>
        private const string GeneralTableOpleidingParents = "OpleidingParents";

        /// <summary>
        /// OpleidingChildren
        /// </summary>
        private const string GeneralTableOpleidingChildren = "OpleidingChildren";

        /// <summary>
        /// OpleidingSearch
        /// </summary>
        private const string GeneralTableOpleidingSearch = "OpleidingSearch";

        /// <summary>
        /// Landen
        /// </summary>
        private const string GeneralTableLanden = "Landen";

        /// <summary>
        /// WerkmaatschappijLink
        /// </summary>
        private const string GeneralTableWerkmaatschappijLink = "WerkmaatschappijLink";

        /// <summary>
        /// Administraties
        /// </summary>
        private const string CompanyTableAdministraties = "Administraties";

        /// <summary>
        /// Aftrekposten
        /// </summary>
        private const string CompanyTableAftrekposten = "Aftrekposten";

        /// <summary>
        /// BIC
        /// </summary>
        private const string CompanyTableBic = "BIC";

        /// <summary>
        /// BusinessUnits
        /// </summary>
        private const string CompanyTableBusinessUnits = "BusinessUnits";

        /// <summary>
        /// CAOs
        /// </summary>
        private const string CompanyTableCaos = "CAOs";

        /// <summary>
        /// DocumentFolders
        /// </summary>
        private const string CompanyTableDocumentFolders = "DocumentFolders";

        /// <summary>
        /// DocumentOvkPlb
        /// </summary>
        private const string CompanyTableDocumentOvkPlb = "DocumentOvkPlb";

        /// <summary>
        /// DocumentTypes
        /// </summary>
        private const string CompanyTableDocumentTypes = "DocumentTypes";

        /// <summary>
        /// Locaties
        /// </summary>
        private const string CompanyTableLocaties = "Locaties";

        /// <summary>
        /// LoonComponenten
        /// </summary>
        private const string CompanyTableLoonComponenten = "LoonComponenten";

        /// <summary>
        /// Loonjaren
        /// </summary>
        private const string CompanyTableLoonjaren = "Loonjaren";

        /// <summary>
        /// Loonschemas
        /// </summary>
        private const string CompanyTableLoonschemas = "Loonschemas";

        /// <summary>
        /// Medewerkers
        /// </summary>
        private const string CompanyTableMedewerkers = "Medewerkers";

        /// <summary>
        /// MedewerkerAutorisaties
        /// </summary>
        private const string CompanyTableMedewerkerAutorisaties = "MedewerkerAutorisaties";

        /// <summary>
        /// MiddelenByUitgiftedatum
        /// </summary>
        private const string CompanyTableMiddelenByUitgiftedatum = "MiddelenByUitgiftedatum";

        /// <summary>
        /// Middelen
        /// </summary>
        private const string CompanyTableMiddelen = "Middelen";

        /// <summary>
        /// Middelsoorten
        /// </summary>
        private const string CompanyTableMiddelsoorten = "Middelsoorten";

        /// <summary>
        /// MiddelSoortRubrieken
        /// </summary>
        private const string CompanyTableMiddelSoortRubrieken = "MiddelSoortRubrieken";

        /// <summary>
        /// Notificaties
        /// </summary>
        private const string CompanyTableNotificaties = "Notificaties";

        /// <summary>
        /// NotificatieBerichtgevingen
        /// </summary>
        private const string CompanyTableNotificatieBerichtgevingen = "NotificatieBerichtgevingen";

        /// <summary>
        /// Rayons
        /// </summary>
        private const string CompanyTableRayons = "Rayons";

        /// <summary>
        /// Sectorrisicogroepen
        /// </summary>
        private const string CompanyTableSectorrisicogroepen = "Sectorrisicogroepen";

        /// <summary>
        /// Selectietabellen
        /// </summary>
        private const string CompanyTableSelectietabellen = "Selectietabellen";

        /// <summary>
        /// Specialismen
        /// </summary>
        private const string CompanyTableSpecialismen = "Specialismen";

        /// <summary>
        /// TariefSchemas
        /// </summary>
        private const string CompanyTableTariefSchemas = "TariefSchemas";

        /// <summary>
        /// TariefschemasArtiest
        /// </summary>
        private const string CompanyTableTariefschemasArtiest = "TariefschemasArtiest";

        /// <summary>
        /// Templates
        /// </summary>
        private const string CompanyTableTemplates = "Templates";

        /// <summary>
        /// TemplatesVast
        /// </summary>
        private const string CompanyTableTemplatesVast = "TemplatesVast";

        /// <summary>
        /// TemplateTypes
        /// </summary>
        private const string CompanyTableTemplateTypes = "TemplateTypes";

        /// <summary>
        /// VasteDocumenten
        /// </summary>
        private const string CompanyTableVasteDocumenten = "VasteDocumenten";

        /// <summary>
        /// Verzekeringen
        /// </summary>
        private const string CompanyTableVerzekeringen = "Verzekeringen";

        /// <summary>
        /// Aantekeningen
        /// </summary>
        private const string FlexWorkerTableAantekeningen = "Aantekeningen";

        /// <summary>
        /// Aftrekposten
        /// </summary>
        private const string FlexWorkerTableAftrekposten = "Aftrekposten";

        /// <summary>
        /// AOMeldingen
        /// </summary>
        private const string FlexWorkerTableAoMeldingen = "AOMeldingen";

        /// <summary>
        /// Arbeidscontracten
        /// </summary>
        private const string FlexWorkerTableArbeidscontracten = "Arbeidscontracten";

        /// <summary>
        /// ETUitruil
        /// </summary>
        private const string FlexWorkerTableEtUitruil = "ETUitruil";

        /// <summary>
        /// Factuurgegevens
        /// </summary>
        private const string FlexWorkerTableFactuurgegevens = "Factuurgegevens";

        /// <summary>
        /// Fases
        /// </summary>
        private const string FlexWorkerTableFases = "Fases";

        /// <summary>
        /// FaseDetails
        /// </summary>
        private const string FlexWorkerTableFaseDetails = "FaseDetails";

        /// <summary>
        /// GewerkteWeken
        /// </summary>
        private const string FlexWorkerTableGewerkteWeken = "GewerkteWeken";

        /// <summary>
        /// HuidigeFase
        /// </summary>
        private const string FlexWorkerTableHuidigeFase = "HuidigeFase";

        /// <summary>
        /// JaaropgavePdf
        /// </summary>
        private const string FlexWorkerTableJaaropgavePdf = "JaaropgavePdf";

        /// <summary>
        /// Jaaropgaven
        /// </summary>
        private const string FlexWorkerTableJaaropgaven = "Jaaropgaven";

        /// <summary>
        /// Journaalposten
        /// </summary>
        private const string FlexWorkerTableJournaalposten = "Journaalposten";

        /// <summary>
        /// Loonbeslagen
        /// </summary>
        private const string FlexWorkerTableLoonbeslagen = "Loonbeslagen";

        /// <summary>
        /// Loonjournaal
        /// </summary>
        private const string FlexWorkerTableLoonjournaal = "Loonjournaal";

        /// <summary>
        /// Loonopgaven
        /// </summary>
        private const string FlexWorkerTableLoonopgaven = "Loonopgaven";

        /// <summary>
        /// Loonschemas
        /// </summary>
        private const string FlexWorkerTableLoonschemas = "Loonschemas";

        /// <summary>
        /// LoonspecificatiePdf
        /// </summary>
        private const string FlexWorkerTableLoonspecificatiePdf = "LoonspecificatiePdf";

        /// <summary>
        /// Loonspecificaties
        /// </summary>
        private const string FlexWorkerTableLoonspecificaties = "Loonspecificaties";

        /// <summary>
        /// Loontijdvakken
        /// </summary>
        private const string FlexWorkerTableLoontijdvakken = "Loontijdvakken";

        /// <summary>
        /// Middelen
        /// </summary>
        private const string FlexWorkerTableMiddelen = "Middelen";

        /// <summary>
        /// Minimumloon
        /// </summary>
        private const string FlexWorkerTableMinimumloon = "Minimumloon";

        /// <summary>
        /// Opleidingen
        /// </summary>
        private const string FlexWorkerTableOpleidingen = "Opleidingen";

        /// <summary>
        /// OpvolgWerkWeken
        /// </summary>
        private const string FlexWorkerTableOpvolgWerkWeken = "OpvolgWerkWeken";

        /// <summary>
        /// PersoonsgegevensByRegistratienummerAndDossierNummer
        /// </summary>
        private const string FlexWorkerTablePersoonsgegevensByRegistratienummerAndDossierNummer = "PersoonsgegevensByRegistratienummerAndDossierNummer";

        /// <summary>
        /// Persoonsgegevens
        /// </summary>
        private const string FlexWorkerTablePersoonsgegevens = "Persoonsgegevens";

        /// <summary>
        /// PersoonsgegevenReserveringen
        /// </summary>
        private const string FlexWorkerTablePersoonsgegevenReserveringen = "PersoonsgegevenReserveringen";

        /// <summary>
        /// PersoonsgegevenBusinessUnits
        /// </summary>
        private const string FlexWorkerTablePersoonsgegevenBusinessUnits = "PersoonsgegevenBusinessUnits";

        /// <summary>
        /// PersoonsgegevenMemoRubrieken
        /// </summary>
        private const string FlexWorkerTablePersoonsgegevenMemoRubrieken = "PersoonsgegevenMemoRubrieken";

        /// <summary>
        /// PersoonsgegevenCommunicaties
        /// </summary>
        private const string FlexWorkerTablePersoonsgegevenCommunicaties = "PersoonsgegevenCommunicaties";

        /// <summary>
        /// Profielschetsen
        /// </summary>
        private const string FlexWorkerTableProfielschetsen = "Profielschetsen";

        /// <summary>
        /// ProfielschetsEigenschappen
        /// </summary>
        private const string FlexWorkerTableProfielschetsEigenschappen = "ProfielschetsEigenschappen";

        /// <summary>
        /// ProfielschetsFuncties
        /// </summary>
        private const string FlexWorkerTableProfielschetsFuncties = "ProfielschetsFuncties";

        /// <summary>
        /// ProfielschetsVaardigheden
        /// </summary>
        private const string FlexWorkerTableProfielschetsVaardigheden = "ProfielschetsVaardigheden";

        /// <summary>
        /// Reserveringen
        /// </summary>
        private const string FlexWorkerTableReserveringen = "Reserveringen";

        /// <summary>
        /// Sectoren
        /// </summary>
        private const string FlexWorkerTableSectoren = "Sectoren";

        /// <summary>
        /// Sollicitaties
        /// </summary>
        private const string FlexWorkerTableSollicitaties = "Sollicitaties";

        /// <summary>
        /// SollicitatieMemoRubrieken
        /// </summary>
        private const string FlexWorkerTableSollicitatieMemoRubrieken = "SollicitatieMemoRubrieken";

        /// <summary>
        /// Tariefschemas
        /// </summary>
        private const string FlexWorkerTableTariefschemas = "Tariefschemas";

        /// <summary>
        /// Templates
        /// </summary>
        private const string FlexWorkerTableTemplates = "Templates";

        /// <summary>
        /// VasteBeloningen
        /// </summary>
        private const string FlexWorkerTableVasteBeloningen = "VasteBeloningen";

        /// <summary>
        /// Verrekeningen
        /// </summary>
        private const string FlexWorkerTableVerrekeningen = "Verrekeningen";

        /// <summary>
        /// Verzekeringen
        /// </summary>
        private const string FlexWorkerTableVerzekeringen = "Verzekeringen";

        /// <summary>
        /// Voorschotten
        /// </summary>
        private const string FlexWorkerTableVoorschotten = "Voorschotten";

        /// <summary>
        /// Werkervaringen
        /// </summary>
        private const string FlexWorkerTableWerkervaringen = "Werkervaringen";

        /// <summary>
        /// WWPremies
        /// </summary>
        private const string FlexWorkerTableWwPremies = "WWPremies";

        /// <summary>
        /// Bedrijfsgegevens
        /// </summary>
        private const string CustomerTableBedrijfsgegevens = "Bedrijfsgegevens";

        /// <summary>
        /// BedrijfsgegevenCommunicaties
        /// </summary>
        private const string CustomerTableBedrijfsgegevenCommunicaties = "BedrijfsgegevenCommunicaties";

        /// <summary>
        /// BedrijfsgegevenBusinessUnits
        /// </summary>
        private const string CustomerTableBedrijfsgegevenBusinessUnits = "BedrijfsgegevenBusinessUnits";

        /// <summary>
        /// BedrijfsgegevenSpecialismen
        /// </summary>
        private const string CustomerTableBedrijfsgegevenSpecialismen = "BedrijfsgegevenSpecialismen";

        /// <summary>
        /// BedrijfsgegevenMemoRubrieken
        /// </summary>
        private const string CustomerTableBedrijfsgegevenMemoRubrieken = "BedrijfsgegevenMemoRubrieken";

        /// <summary>
        /// BedrijfsgegevenCaos
        /// </summary>
        private const string CustomerTableBedrijfsgegevenCaos = "BedrijfsgegevenCaos";

        /// <summary>
        /// BedrijfsgegevenAccorderingsOpties
        /// </summary>
        private const string CustomerTableBedrijfsgegevenAccorderingsOpties = "BedrijfsgegevenAccorderingsOpties";

        /// <summary>
        /// BedrijfsgegevenSamenwerkingen
        /// </summary>
        private const string CustomerTableBedrijfsgegevenSamenwerkingen = "BedrijfsgegevenSamenwerkingen";

        /// <summary>
        /// Contactpersonen
        /// </summary>
        private const string CustomerTableContactpersonen = "Contactpersonen";

        /// <summary>
        /// Factuurgegevens
        /// </summary>
        private const string CustomerTableFactuurgegevens = "Factuurgegevens";

        /// <summary>
        /// FactuurPdf
        /// </summary>
        private const string CustomerTableFactuurPdf = "FactuurPdf";

        /// <summary>
        /// Handfactuurregels
        /// </summary>
        private const string CustomerTableHandfactuurregels = "Handfactuurregels";

        /// <summary>
        /// Kostenplaatsen
        /// </summary>
        private const string CustomerTableKostenplaatsen = "Kostenplaatsen";

        /// <summary>
        /// MeldWerkadressen
        /// </summary>
        private const string CustomerTableMeldWerkadressen = "MeldWerkadressen";

        /// <summary>
        /// Aanvragen
        /// </summary>
        private const string CustomerTableAanvragen = "Aanvragen";

        /// <summary>
        /// AanvraagBusinessUnits
        /// </summary>
        private const string CustomerTableAanvraagBusinessUnits = "AanvraagBusinessUnits";

        /// <summary>
        /// AanvraagMemoRubrieken
        /// </summary>
        private const string CustomerTableAanvraagMemoRubrieken = "AanvraagMemoRubrieken";

        /// <summary>
        /// AanvraagOpleidingseisen
        /// </summary>
        private const string CustomerTableAanvraagOpleidingseisen = "AanvraagOpleidingseisen";

        /// <summary>
        /// AanvraagFunctieEisen
        /// </summary>
        private const string CustomerTableAanvraagFunctieEisen = "AanvraagFunctieEisen";

        /// <summary>
        /// AanvraagVaardigheidseisen
        /// </summary>
        private const string CustomerTableAanvraagVaardigheidseisen = "AanvraagVaardigheidseisen";

        /// <summary>
        /// AanvraagPlanningen
        /// </summary>
        private const string CustomerTableAanvraagPlanningen = "AanvraagPlanningen";

        /// <summary>
        /// Plaatsingen
        /// </summary>
        private const string CustomerTablePlaatsingen = "Plaatsingen";

        /// <summary>
        /// PlaatsingMemoRubrieken
        /// </summary>
        private const string CustomerTablePlaatsingMemoRubrieken = "PlaatsingMemoRubrieken";

        /// <summary>
        /// PlaatsingBusinessUnits
        /// </summary>
        private const string CustomerTablePlaatsingBusinessUnits = "PlaatsingBusinessUnits";

        /// <summary>
        /// Looncomponenten
        /// </summary>
        private const string CombinationTableLooncomponenten = "Looncomponenten";

        /// <summary>
        /// Loonschemas
        /// </summary>
        private const string CombinationTableLoonschemas = "Loonschemas";

        /// <summary>
        /// Tariefschemas
        /// </summary>
        private const string CombinationTableTariefschemas = "Tariefschemas";

        /// <summary>
        /// Uren
        /// </summary>
        private const string CombinationTableUren = "Uren";

        /// <summary>
        /// WebserviceGebruikers
        /// </summary>
        private const string CombinationTableWebserviceGebruikers = "WebserviceGebruikers";

        /// <summary>
        /// Controlelijst
        /// </summary>
        private const string CombinationTableControlelijst = "Controlelijst";

        /// <summary>
        /// Declaraties
        /// </summary>
        private const string CombinationTableDeclaraties = "Declaraties";

        /// <summary>
        /// DeclaratiesAll
        /// </summary>
        private const string CombinationTableDeclaratiesAll = "DeclaratiesAll";

        /// <summary>
        /// DeclaratieKostenplaatsen
        /// </summary>
        private const string CombinationTableDeclaratieKostenplaatsen = "DeclaratieKostenplaatsen";

        /// <summary>
        /// DeclaratiePerioden
        /// </summary>
        private const string CombinationTableDeclaratiePerioden = "DeclaratiePerioden";

        /// <summary>
        /// DeclaratieBijlagen
        /// </summary>
        private const string CombinationTableDeclaratieBijlagen = "DeclaratieBijlagen";

        /// <summary>
        /// DeclaratieBijlageGegevens
        /// </summary>
        private const string CombinationTableDeclaratieBijlageGegevens = "DeclaratieBijlageGegevens";

        /// <summary>
        /// DeclaratieLog
        /// </summary>
        private const string CombinationTableDeclaratieLog = "DeclaratieLog";

        /// <summary>
        /// DeclaratieLooncomponenten
        /// </summary>
        private const string CombinationTableDeclaratieLooncomponenten = "DeclaratieLooncomponenten";

        /// <summary>
        /// Declaratieregels
        /// </summary>
        private const string CombinationTableDeclaratieregels = "Declaratieregels";

        /// <summary>
        /// DeclaratieregelsAll
        /// </summary>
        private const string CombinationTableDeclaratieregelsAll = "DeclaratieregelsAll";

        /// <summary>
        /// Document
        /// </summary>
        private const string CombinationTableDocument = "Document";

        /// <summary>
        /// Documenten
        /// </summary>
        private const string CombinationTableDocumenten = "Documenten";

        /// <summary>
        /// Documentinhoud
        /// </summary>
        private const string CombinationTableDocumentinhoud = "Documentinhoud";

        /// <summary>
        /// Koppelingen
        /// </summary>
        private const string CombinationTableKoppelingen = "Koppelingen";

        /// <summary>
        /// Loontarieven
        /// </summary>
        private const string CombinationTableLoontarieven = "Loontarieven";

        /// <summary>
        /// PlaatsingDocumentafhandeling
        /// </summary>
        private const string CombinationTablePlaatsingDocumentafhandeling = "PlaatsingDocumentafhandeling";

        /// <summary>
        /// Uitsluitingen
        /// </summary>
        private const string CombinationTableUitsluitingen = "Uitsluitingen";

        /// <summary>
        /// LoonschemaSpecificaties
        /// </summary>
        private const string CombinationTableLoonschemaSpecificaties = "LoonschemaSpecificaties";

        /// <summary>
        /// TariefschemaSpecificaties
        /// </summary>
        private const string CombinationTableTariefschemaSpecificaties = "TariefschemaSpecificaties";

        /// <summary>
        /// Declaratieregels
        /// </summary>
        private const string MainSchemaTableDeclaratieregels = "Declaratieregels";

        /// <summary>
        /// Views
        /// </summary>
        private const string MainSchemaTableViews = "Views";

        /// <summary>
        /// Easyflex
        /// </summary>
        private const string MainCatalogName = "Easyflex";

        /// <summary>
        /// Placement start date. Default to current time.
        /// </summary>
        private const string DescriptionPlacementStartDate = "Placement start date. Default to current time.";

        /// <summary>
        /// Identification number (idnr) of the request.
        /// </summary>
        private const string DescriptionRequestId = "Identification number (idnr) of the request.";

        /// <summary>
        /// Whether to retrieve all placements. Default is false.
        /// </summary>
        private const string DescriptionAllPlacements = "Whether to retrieve all placements. Default is false.";

        /// <summary>
        /// Whether to include solely available resources. Default is false.
        /// </summary>
        private const string DescriptionSolelyAvailableResources = "Whether to solely include available resources. Default is false.";

        /// <summary>
        /// Identification number (idnr) of the disability notification.
        /// </summary>
        private const string DescriptionDisabilityNotificationId = "Identification number (idnr) of the disability notification.";

        /// <summary>
        /// Autorisations: a1_alleen_loonbelasting , anoniementarief , aut_nuluren , contract_bepaaldetijd , contract_onbepaaldetijd , declperiode_29770 , declperiode_29771 , declperiode_29772 , efacturatie_rl_wijzigen , fs_alleen_sociale_verzekeringen , fw_webservice_externid , loonbeslagen , maak_contactpersoon , maak_flexwerker , maak_relatie , middelen , nieuwe_betaalrekening , nieuwe_betaalrekening2 , ow_uren_sparen , rl_webservice_externid , selecteren_vm , verplicht_loonschema , verplicht_loonschema_niet_beschikbaar , verplicht_tarievenschema , verplicht_tarievenschema_niet_beschikbaar , verwijderen_documenten , verwijderen_id_bewijzen , verwijderen_verloonde_flexwerkers , voll_inhouden , wijzig_contactpersoon , wijzig_flexwerker , wijzig_relatie , wijzigen_betaalrekening , wijzigen_betaalrekening2 , wijzigen_factuurtekst , wijzigen_loonsliptekst , wijzigen_reservering_stand , wijzigen_reservering_stand_vm , wijzigen_volgnummer , wijzigen_ww_premie.
        /// </summary>
        private const string DescriptionAuthorizations = "Autorisations: a1_alleen_loonbelasting , anoniementarief , aut_nuluren , contract_bepaaldetijd , contract_onbepaaldetijd , declperiode_29770 , declperiode_29771 , declperiode_29772 , efacturatie_rl_wijzigen , fs_alleen_sociale_verzekeringen , fw_webservice_externid , loonbeslagen , maak_contactpersoon , maak_flexwerker , maak_relatie , middelen , nieuwe_betaalrekening , nieuwe_betaalrekening2 , ow_uren_sparen , rl_webservice_externid , selecteren_vm , verplicht_loonschema , verplicht_loonschema_niet_beschikbaar , verplicht_tarievenschema , verplicht_tarievenschema_niet_beschikbaar , verwijderen_documenten , verwijderen_id_bewijzen , verwijderen_verloonde_flexwerkers , voll_inhouden , wijzig_contactpersoon , wijzig_flexwerker , wijzig_relatie , wijzigen_betaalrekening , wijzigen_betaalrekening2 , wijzigen_factuurtekst , wijzigen_loonsliptekst , wijzigen_reservering_stand , wijzigen_reservering_stand_vm , wijzigen_volgnummer , wijzigen_ww_premie.";

        /// <summary>
        /// BIC/SWIFT code: bank (4 chars), country (2 chars), location (2-5 chars).
        /// </summary>
        private const string DescriptionBic = "BIC/SWIFT code: bank (4 chars), country (2 chars), location (2-5 chars).";

        /// <summary>
        /// Identification number (idnr) of the BIC/SWIFT code.
        /// </summary>
        private const string DescriptionBicId = "Identification number (idnr) of the BIC/SWIFT code.";

        /// <summary>
        /// Layout: 23350 = Formal, 23351 = Informal.
        /// </summary>
        private const string DescriptionLayout = "Layout: 23350 = Formal, 23351 = Informal.";

        /// <summary>
        /// Origin: 5000 = Employees, 5001 = Customers - cost centers, 5002 = Customers - contacts, 5003 = Business institutions, 5004 = Customers, 5005 = Customers - cost centers - contacts, 5006 = Customers - applications, 5007 = Accounts - applications - contacts, 5008 = Customers - placements, 5009 = Locations, 6000 = Flexworkers, 6001 = Job applications
        /// </summary>
        private const string DescriptionOrigin = "Origin: 5000 = Employees, 5001 = Customers - cost centers, 5002 = Customers - contacts, 5003 = Business institutions, 5004 = Customers, 5005 = Customers - cost centers - contacts, 5006 = Customers - applications, 5007 = Accounts - applications - contacts, 5008 = Customers - placements, 5009 = Locations, 6000 = Flexworkers, 6001 = Job applications";

        /// <summary>
        /// Identification number (idnr) of the business unit.
        /// </summary>
        private const string DescriptionBusinessUnitId = "Identification number (idnr) of the business unit.";

        /// <summary>
        /// Number of CAO searched.
        /// </summary>
        private const string DescriptionCaoNumber = "Number of CAO searched.";

        /// <summary>
        /// Type of check: 29720 (Kaartcontrole flexwerker algemeen), 29721 (Kaartcontrole flexwerker bij plaatsing), 29722 (Kaartcontrole flexwerker bij einde plaatsing), 29723 (Kaartcontrole flexwerker bij aanvang dienstverband), 29724 (Kaartcontrole flexwerker bij beëindigen dienstverband), 29725 (Kaartcontrole bij nieuwe loon- en tariefafspraak), 29730 (Kaartcontrole relatie algemeen), 29731 (Kaartcontrole relatie bij aanvang plaatsing), 29732 (Kaartcontrole relatie bij einde plaatsing), 29736 (Controle bij accorderen loon en tarief afspraak), 29737 (Controle bij openen urendeclaratie), 29738 (Controle bij accorderen urendeclaratie).
        /// </summary>
        private const string DescriptionCheckType = "Type of check: 29720 (Kaartcontrole flexwerker algemeen), 29721 (Kaartcontrole flexwerker bij plaatsing), 29722 (Kaartcontrole flexwerker bij einde plaatsing), 29723 (Kaartcontrole flexwerker bij aanvang dienstverband), 29724 (Kaartcontrole flexwerker bij beëindigen dienstverband), 29725 (Kaartcontrole bij nieuwe loon- en tariefafspraak), 29730 (Kaartcontrole relatie algemeen), 29731 (Kaartcontrole relatie bij aanvang plaatsing), 29732 (Kaartcontrole relatie bij einde plaatsing), 29736 (Controle bij accorderen loon en tarief afspraak), 29737 (Controle bij openen urendeclaratie), 29738 (Controle bij accorderen urendeclaratie).";

        /// <summary>
        /// Whether to include communication headings.
        /// </summary>
        private const string DescriptionIncludeCommunicationHeadings = "Whether to include communication headings.";

        /// <summary>
        /// Identification number (idnr) of the contact person.
        /// </summary>
        private const string DescriptionContactPersonId = "Identification number (idnr) of the contact person.";

        /// <summary>
        /// Identification number (idnr) of the template type.
        /// </summary>
        private const string DescriptionTemplateTypeId = "Identification number (idnr) of the template type.";

        /// <summary>
        /// Date on which the check is based. System date when not specified.
        /// </summary>
        private const string DescriptionCheckDate = "Date on which the check is based. System date when not specified.";

        /// <summary>
        /// Compensation type: 23340 = Minimum loon, 23341 = Inlenersbeloning, 23342 = Uitzend-cao.
        /// </summary>
        private const string DescriptionCompensationType = "Compensation type: 23340 = Minimum loon, 23341 = Inlenersbeloning, 23342 = Uitzend-cao.";

        /// <summary>
        /// Payrolling date.
        /// </summary>
        private const string DescriptionPayrollingDate = "Payrolling date.";

        /// <summary>
        /// Reference date for validity. No check on valid by default.
        /// </summary>
        private const string DescriptionValidityReferenceDate = "Reference date for validity. No check on valid by default.";

        /// <summary>
        /// Date from which the process status has been changed.
        /// </summary>
        private const string DescriptionProcessStatusChangeDate = "Date from which the process status has been changed.";

        /// <summary>
        /// Start date of the validity.
        /// </summary>
        private const string DescriptionValidityStartDate = "Start date of the validity.";

        /// <summary>
        /// Select rows added and/or changed from specified date.
        /// </summary>
        private const string DescriptionChangedFromDate = "Select rows added and/or changed from specified date.";

        /// <summary>
        /// Debtor number of customer.
        /// </summary>
        private const string DescriptionDebtorNumber = "Debtor number of customer.";

        /// <summary>
        /// Identification number (idnr) of the declaration.
        /// </summary>
        private const string DescriptionDeclarationId = "Identification number (idnr) of the declaration.";

        /// <summary>
        /// Identification number (idnr) of the declaration.
        /// </summary>
        private const string DescriptionDeclarationId2 = "Identification number (idnr) of the declaration.";

        /// <summary>
        /// Identification number (idnr) of the declaration.
        /// </summary>
        private const string DescriptionDeclarationId3 = "Identification number (idnr) of the declaration.";

        /// <summary>
        /// Source of document folder: 24560 = Flex workers, 24561 = Customers. Defaults to all document folders.
        /// </summary>
        private const string DescriptionDocumentFolderSource = "Source of document folder: 24560 = Flex workers, 24561 = Customers. Defaults to all document folders.";

        /// <summary>
        /// Required when authorizations fetched for document folder.
        /// </summary>
        private const string DescriptionDocumentFolderRequired = "Required when authorizations fetched for document folder.";

        /// <summary>
        /// Identification number (idnr) of the document.
        /// </summary>
        private const string DescriptionDocumentId = "Identification number (idnr) of the document.";

        /// <summary>
        /// A specific number assigned to the flex worker.
        /// </summary>
        private const string DescriptionFlexWorkerNumber = "A specific number assigned to the flex worker.";

        /// <summary>
        /// Whether document type is active.
        /// </summary>
        private const string DescriptionDocumentTypeActive = "Whether document type is active.";

        /// <summary>
        /// Identification number (idnr) of the activity sector.
        /// </summary>
        private const string DescriptionActivitySectorId = "Identification number (idnr) of the activity sector.";

        /// <summary>
        /// Search query for activity sectors.
        /// </summary>
        private const string DescriptionActivitySectorSearch = "Search query for activity sectors.";

        /// <summary>
        /// Identification number (idnr) of the function.
        /// </summary>
        private const string DescriptionFunctionId = "Identification number (idnr) of the function.";

        /// <summary>
        /// Search query for functions.
        /// </summary>
        private const string DescriptionFunctionSearch = "Search query for functions.";

        /// <summary>
        /// Identification number (idnr) of the education.
        /// </summary>
        private const string DescriptionEducationId = "Identification number (idnr) of the education.";

        /// <summary>
        /// Search query for educations.
        /// </summary>
        private const string DescriptionEducationSearch = "Search query for educations.";

        /// <summary>
        /// Identification number (idnr) of the skill.
        /// </summary>
        private const string DescriptionSkillId = "Identification number (idnr) of the skill.";

        /// <summary>
        /// Search query for skills.
        /// </summary>
        private const string DescriptionSkillSearch = "Search query for skills.";

        /// <summary>
        /// End date.
        /// </summary>
        private const string DescriptionEndDate = "End date.";

        /// <summary>
        /// Identification number (idnr) of the invoice.
        /// </summary>
        private const string DescriptionInvoiceId = "Identification number (idnr) of the invoice.";

        /// <summary>
        /// Invoice number.
        /// </summary>
        private const string DescriptionInvoiceNumber = "Invoice number.";

        /// <summary>
        /// Number of employees.
        /// </summary>
        private const string DescriptionEmployeeCount = "Number of employees.";

        /// <summary>
        /// Function group 1-10.
        /// </summary>
        private const string DescriptionFunctionGroup = "Function group 1-10.";

        /// <summary>
        /// Identification number (idnr) of the function.
        /// </summary>
        private const string DescriptionFunctionId2 = "Identification number (idnr) of the function.";

        /// <summary>
        /// Identification number (idnr) of the flex worker memo field.
        /// </summary>
        private const string DescriptionFlexWorkerMemoFieldId = "Identification number (idnr) of the flex worker memo field.";

        /// <summary>
        /// Identification number (idnr) of the flex worker.
        /// </summary>
        private const string DescriptionFlexWorkerId = "Identification number (idnr) of the flex worker.";

        /// <summary>
        /// Identification number (idnr) of the flex worker.
        /// </summary>
        private const string DescriptionFlexWorkerId2 = "Identification number (idnr) of the flex worker.";

        /// <summary>
        /// Whether the employee is blocked.
        /// </summary>
        private const string DescriptionEmployeeBlocked = "Whether the employee is blocked.";

        /// <summary>
        /// Identification number (idnr) of the user.
        /// </summary>
        private const string DescriptionUserId = "Identification number (idnr) of the user.";

        /// <summary>
        /// Whether the selected invoice lines are invoiced.
        /// </summary>
        private const string DescriptionInvoiced = "Whether the selected invoice lines are invoiced.";

        /// <summary>
        /// Whether true, only show manual entered notification. When false, only show automatic system notifications.
        /// </summary>
        private const string DescriptionManualNotifications = "Whether true, only show manual entered notification. When false, only show automatic system notifications.";

        /// <summary>
        /// Document origin: 25300 Generated document, 25301 Imported document, 25302 Scanned document 25303, Digitally signed document.
        /// </summary>
        private const string DescriptionDocumentOrigin = "Document origin: 25300 Generated document, 25301 Imported document, 25302 Scanned document 25303, Digitally signed document.";

        /// <summary>
        /// Whether to also retrieve hidden rows.
        /// </summary>
        private const string DescriptionHiddenRows = "Whether to retrieve hidden rows.";

        /// <summary>
        /// Identification number.
        /// </summary>
        private const string DescriptionId = "Identification number.";

        /// <summary>
        /// Whether to also select payroll schemas of inactive business units. Default is true.
        /// </summary>
        private const string DescriptionInactiveBusinessUnitSchemas = "Whether to also select payroll schemas of inactive business units. Default is true.";

        /// <summary>
        /// Whether to also retrieve obsoleted rows.
        /// </summary>
        private const string DescriptionObsoletedRows = "Whether to include obsoleted rows.";

        /// <summary>
        /// Start date.
        /// </summary>
        private const string DescriptionStartDate = "Start date.";

        /// <summary>
        /// Intake date.
        /// </summary>
        private const string DescriptionIntakeDate = "Intake date.";

        /// <summary>
        /// Include solely flex workers registered from specified date.
        /// </summary>
        private const string DescriptionRegisteredFromDate = "Include solely flex workers registered from specified date.";

        /// <summary>
        /// Year to retrieve data from.
        /// </summary>
        private const string DescriptionYear = "Year to retrieve data from.";

        /// <summary>
        /// Identification number (idnr) of the annual statement.
        /// </summary>
        private const string DescriptionAnnualStatementId = "Identification number (idnr) of the annual statement.";

        /// <summary>
        /// Filter on cost center, 0 = No cost center.
        /// </summary>
        private const string DescriptionCostCenterFilter = "Filter on cost center, 0 = No cost center.";

        /// <summary>
        /// Identification number (idnr) of the cost center.
        /// </summary>
        private const string DescriptionCostCenterId = "Identification number (idnr) of the cost center.";

        /// <summary>
        /// Stauts of cost center: 21720 = Active, 21721 = Passive.
        /// </summary>
        private const string DescriptionCostCenterStatus = "Stauts of cost center: 21720 = Active, 21721 = Passive.";

        /// <summary>
        /// Identification number (idnr) of the payroll component.
        /// </summary>
        private const string DescriptionPayrollComponentId = "Identification number (idnr) of the payroll component.";

        /// <summary>
        /// Type of the payroll component.
        /// </summary>
        private const string DescriptionPayrollComponentType = "Type of the payroll component.";

        /// <summary>
        /// Delivery method: 23320 = Temporary work, 23321 = Vacation work, 23322 = Secondment, 23323 = Payroll, 23324 = Recruitment and Selection, 23325 = Secondment, 23326 = Self-employed.
        /// </summary>
        private const string DescriptionDeliveryMethod = "Delivery method: 23320 = Temporary work, 23321 = Vacation work, 23322 = Secondment, 23323 = Payroll, 23324 = Recruitment and Selection, 23325 = Secondment, 23326 = Self-employed.";

        /// <summary>
        /// Identification number (idnr) of the location.
        /// </summary>
        private const string DescriptionLocationId = "Identification number (idnr) of the location.";

        /// <summary>
        /// Status of location: 21690 = Active, 21691 = Passive, 21692 = Canceled.
        /// </summary>
        private const string DescriptionLocationStatus = "Status of location: 21690 = Active, 21691 = Passive, 21692 = Canceled.";

        /// <summary>
        /// Payroll component type: 20810 = Wages for normal hours , 20811 = overtime pay , 20812 = Wages for irregular shifts , 20813 = Wage reduced , 20814 = Wages increased , 20815 = Fixed salary , 20817 = Empty hours wages , 20818 = Disability wage , 20819 = Working day compensation , 20820 = Short-term absence , 20821 = Public holidays , 20822 = Vacation days , 20823 = Holiday pay , 20825 = Reduced working hours , 20826 = P.o.b. (taxed) , 20827 = Time for time , 20829 = Extra reserves.
        /// </summary>
        private const string DescriptionPayrollComponentTypeCodes = "Payroll component type: 20810 = Wages for normal hours , 20811 = overtime pay , 20812 = Wages for irregular shifts , 20813 = Wage reduced , 20814 = Wages increased , 20815 = Fixed salary , 20817 = Empty hours wages , 20818 = Disability wage , 20819 = Working day compensation , 20820 = Short-term absence , 20821 = Public holidays , 20822 = Vacation days , 20823 = Holiday pay , 20825 = Reduced working hours , 20826 = P.o.b. (taxed) , 20827 = Time for time , 20829 = Extra reserves.";

        /// <summary>
        /// Paygrade type: 20153 = Instroomtabel, 20154 = Normtabel, 20155 = Inlenersbeloning, 20156 = Loongebouw allocatie, 20157 = Loongebouw overige.
        /// </summary>
        private const string DescriptionPaygradeType = "Paygrade type: 20153 = Instroomtabel, 20154 = Normtabel, 20155 = Inlenersbeloning, 20156 = Loongebouw allocatie, 20157 = Loongebouw overige.";

        /// <summary>
        /// Payroll schema code.
        /// </summary>
        private const string DescriptionPayrollSchemaCode = "Payroll schema code.";

        /// <summary>
        /// Type of payroll schema code: wm = operating unit, rl = customer.
        /// </summary>
        private const string DescriptionPayrollSchemaCodeType = "Type of payroll schema code: wm = operating unit, rl = customer.";

        /// <summary>
        /// Identification number (idnr) of payroll slip.
        /// </summary>
        private const string DescriptionPayrollSlipId = "Identification number (idnr) of payroll slip.";

        /// <summary>
        /// Identification number (idnr) of the payroll specification.
        /// </summary>
        private const string DescriptionPayrollSpecificationId = "Identification number (idnr) of the payroll specification.";

        /// <summary>
        /// Identification number (idnr) of the payroll and tariff agreement.
        /// </summary>
        private const string DescriptionPayrollTariffAgreementId = "Identification number (idnr) of the payroll and tariff agreement.";

        /// <summary>
        /// Payroll month
        /// </summary>
        private const string DescriptionPayrollMonth = "Payroll month";

        /// <summary>
        /// Identification number (idnr) of the employee.
        /// </summary>
        private const string DescriptionEmployeeId = "Identification number (idnr) of the employee.";

        /// <summary>
        /// Identification number (idnr) of the employee.
        /// </summary>
        private const string DescriptionEmployeeId2 = "Identification number (idnr) of the employee.";

        /// <summary>
        /// Identification number (idnr) of memo heading.
        /// </summary>
        private const string DescriptionMemoHeadingId = "Identification number (idnr) of memo heading.";

        /// <summary>
        /// Whether to include memo headings. Defaults to false.
        /// </summary>
        private const string DescriptionIncludeMemoHeadings = "Whether to include memo headings. Defaults to false.";

        /// <summary>
        /// Resource number. Required when authorizations requested for resources.
        /// </summary>
        private const string DescriptionResourceNumber = "Resource number. Required when autorisations requested for resources.";

        /// <summary>
        /// Status of resource: 26996 = Active, 26997 = Deleted, 26998 = Completely depreciated.
        /// </summary>
        private const string DescriptionResourceStatus = "Status of resource: 26996 = Active, 26997 = Deleted, 26998 = Completely depreciated.";

        /// <summary>
        /// Identification number (idnr) of the resource type.
        /// </summary>
        private const string DescriptionResourceTypeId = "Identification number (idnr) of the resource type.";

        /// <summary>
        /// Whether to include notifications of a changed employee. Default is true.
        /// </summary>
        private const string DescriptionChangedEmployeeNotifications = "Whether to include notifications of a changed employee. Default is true.";

        /// <summary>
        /// Identification number (idnr) of the notification.
        /// </summary>
        private const string DescriptionNotificationId = "Identification number (idnr) of the notification.";

        /// <summary>
        /// Identification number (idnr) of the reporting address.
        /// </summary>
        private const string DescriptionReportingAddressId = "Identification number (idnr) of the reporting address.";

        /// <summary>
        /// Subject to search for.
        /// </summary>
        private const string DescriptionSubject = "Subject to search for.";

        /// <summary>
        /// Whether to solely retrieve wage garnishments with a remaining amount.
        /// </summary>
        private const string DescriptionRemainingGarnishments = "Whether to solely retrieve wage garnishments with a remaining amount.";

        /// <summary>
        /// Whether the payroll component must be operational.
        /// </summary>
        private const string DescriptionPayrollComponentOperational = "Whether the payroll component must be operational.";

        /// <summary>
        /// Identification number (idnr) of successive employer role.
        /// </summary>
        private const string DescriptionSuccessiveEmployerRoleId = "Identification number (idnr) of successive employer role.";

        /// <summary>
        /// External integration: 12470 = Plan4Flex , 12471 = SalesForce , 12472 = Carerix , 12473 = SAP , 12474 = Easyflex2Go , 12475 = Solid Online , 12476 = Payday , 12477 = Extern1 , 12478 = Extern2 , 12479 = Extern3.
        /// </summary>
        private const string DescriptionExternalIntegration = "External integration: 12470 = Plan4Flex , 12471 = SalesForce , 12472 = Carerix , 12473 = SAP , 12474 = Easyflex2Go , 12475 = Solid Online , 12476 = Payday , 12477 = Extern1 , 12478 = Extern2 , 12479 = Extern3.";

        /// <summary>
        /// Reference date.
        /// </summary>
        private const string DescriptionReferenceDate = "Reference date.";

        /// <summary>
        /// Period number.
        /// </summary>
        private const string DescriptionPeriodNumber = "Period number.";

        /// <summary>
        /// Period number.
        /// </summary>
        private const string DescriptionPeriodNumber2 = "Period number.";

        /// <summary>
        /// Type of payroll period: 29770 = Week, 29771 = Four weeks, 29772 = Month.
        /// </summary>
        private const string DescriptionPayrollPeriodType = "Type of payroll period: 29770 = Week, 29771 = Four weeks, 29772 = Month.";

        /// <summary>
        /// Identification number (idnr) of the placement.
        /// </summary>
        private const string DescriptionPlacementId = "Identification number (idnr) of the placement.";

        /// <summary>
        /// Identification number (idnr) of the cost center.
        /// </summary>
        private const string DescriptionCostCenterId2 = "Identification number (idnr) of the cost center.";

        /// <summary>
        /// Placement number.
        /// </summary>
        private const string DescriptionPlacementNumber = "Placement number.";

        /// <summary>
        /// Identification number (idnr) of the region.
        /// </summary>
        private const string DescriptionRegionId = "Identification number (idnr) of the region.";

        /// <summary>
        /// Source dependent reference number.
        /// </summary>
        private const string DescriptionSourceReferenceNumber = "Source dependent reference number.";

        /// <summary>
        /// Identification number (idnr) of the customer.
        /// </summary>
        private const string DescriptionCustomerId = "Identification number (idnr) of the customer.";

        /// <summary>
        /// Identification number (idnr) of the customer.
        /// </summary>
        private const string DescriptionCustomerId2 = "Identification number (idnr) of the customer.";

        /// <summary>
        /// Whether to include data on automatic payment of reservations. Defaults to false.
        /// </summary>
        private const string DescriptionReservationPayments = "Whether to include data on automatic payment of reservations. Defaults to false.";

        /// <summary>
        /// Identification number (idnr) of the customer.
        /// </summary>
        private const string DescriptionCustomerId3 = "Identification number (idnr) of the customer.";

        /// <summary>
        /// Identification number (idnr) of the customer.
        /// </summary>
        private const string DescriptionCustomerId4 = "Identification number (idnr) of the customer.";

        /// <summary>
        /// Identification number (idnr) of the heading.
        /// </summary>
        private const string DescriptionHeadingId = "Identification number (idnr) of the heading.";

        /// <summary>
        /// Type of heading: 21281 = Text field, 21283 = Date field, 21284 = Number field, 21285 = Amount field, 21286 = Pick list, 21287 = Check box.
        /// </summary>
        private const string DescriptionHeadingType = "Type of heading: 21281 = Text field, 21283 = Date field, 21284 = Number field, 21285 = Amount field, 21286 = Pick list, 21287 = Check box.";

        /// <summary>
        /// Identification number (idnr) of the activity sector.
        /// </summary>
        private const string DescriptionActivitySectorId2 = "Identification number (idnr) of the activity sector.";

        /// <summary>
        /// Sourcecode of criteria: 2001 = Customer - knows us, 2002 = Customer - reason working together, 2003 = Customer - prospect qualification, 2004 = Customer - qualification, 2005 = Customer - Reason request, 2007 = Application status, 2008 = Reason end request, 2011 = Flex worker - knows us, 2012 = Flex worker - reason registration, 2013 = Flex worker - first impression, 2014 = Flex worker - previous occupation, 2016 = Reason end of placement.
        /// </summary>
        private const string DescriptionCriteriaSourceCode = "Sourcecode of criteria: 2001 = Customer - knows us, 2002 = Customer - reason working together, 2003 = Customer - prospect qualification, 2004 = Customer - qualification, 2005 = Customer - Reason request, 2007 = Application status, 2008 = Reason end request, 2011 = Flex worker - knows us, 2012 = Flex worker - reason registration, 2013 = Flex worker - first impression, 2014 = Flex worker - previous occupation, 2016 = Reason end of placement.";

        /// <summary>
        /// Specify value when control type is 2971. Possible values: 23320 Uitzendwerk, 23321 Vakantiewerk, 23322 Detacheren, 23323 Payroll, 23324 Werving & selectie, 23325 Doorlenen, 23326 ZZP'er, 23328 Onbekend, 23329 Vaste medewerker
        /// </summary>
        private const string DescriptionControlTypeValue = "Specify value when control type is 2971. Possible values: 23320 Uitzendwerk, 23321 Vakantiewerk, 23322 Detacheren, 23323 Payroll, 23324 Werving & selectie, 23325 Doorlenen, 23326 ZZP'er, 23328 Onbekend, 23329 Vaste medewerker";

        /// <summary>
        /// Identification number (idnr) of specialism.
        /// </summary>
        private const string DescriptionSpecialismId = "Identification number (idnr) of specialism.";

        /// <summary>
        /// Start date.
        /// </summary>
        private const string DescriptionStartDate2 = "Start date.";

        /// <summary>
        /// Whether to include with state 'Waiting'. Defaults to false.
        /// </summary>
        private const string DescriptionIncludeWaiting = "Whether to include with state 'Waiting'. Defaults to false.";

        /// <summary>
        /// Status.
        /// </summary>
        private const string DescriptionStatus = "Status.";

        /// <summary>
        /// Status: 21350 = Registered, 21356 = Active, 21357 = Passive, 21358 = Deregistered.
        /// </summary>
        private const string DescriptionRegistrationStatus = "Status: 21350 = Registered, 21356 = Active, 21357 = Passive, 21358 = Deregistered.";

        /// <summary>
        /// Status: 12150 = Available, 12151 = Unavailable.
        /// </summary>
        private const string DescriptionAvailabilityStatus = "Status: 12150 = Available, 12151 = Unavailable.";

        /// <summary>
        /// Status: 26984 = Created in management , 26985 = Type is already linked in back office, 26986 = Type is already linked to a flexworker in front office, 26987 = Leased, 26988 = Deleted.
        /// </summary>
        private const string DescriptionResourceState = "Status of resource: 26984 = Created in management, 26985 = Type is already linked in back office, 26986 = Type is already linked to a flexworker in front office, 26987 = Leased, 26988 = Deleted.";

        /// <summary>
        /// Declaration status: 0 = Open, 1 = Submitted, 2 = All.
        /// </summary>
        private const string DescriptionDeclarationStatus = "Declaration status: 0 = Open, 1 = Submitted, 2 = All.";

        /// <summary>
        /// Customer status: 21340 = Audience, 21341 = Prospect, 21346 = Active, 21347 = Passive, 21348 = Lost.
        /// </summary>
        private const string DescriptionCustomerStatus = "Customer status: 21340 = Audience, 21341 = Prospect, 21346 = Active, 21347 = Passive, 21348 = Lost.";

        /// <summary>
        /// Status of payroll year: 22770 = Not activated, 22771 = Activated, 22772 = Operational, 22773 = Closing phase, 22774 = Closed, 22775 = No longer accessible, 22776 = Deleted. No value selects all payroll years.
        /// </summary>
        private const string DescriptionPayrollYearStatus = "Status of payroll year: 22770 = Not activated, 22771 = Activated, 22772 = Operational, 22773 = Closing phase, 22774 = Closed, 22775 = No longer accessible, 22776 = Deleted. No value selects all payroll years.";

        /// <summary>
        /// Tariff schema code.
        /// </summary>
        private const string DescriptionTariffSchemaCode = "Tariff schema code.";

        /// <summary>
        /// Type of tariff schema: wm = operating unit, rl = customer.
        /// </summary>
        private const string DescriptionTariffSchemaType = "Type of tariff schema: wm = operating unit, rl = customer.";

        /// <summary>
        /// Whether to include future contracts. Defaults to false.
        /// </summary>
        private const string DescriptionFutureContracts = "Whether to include future contracts. Defaults to false.";

        /// <summary>
        /// End row of data to be selected (at most 1000).
        /// </summary>
        private const string DescriptionEndRow1000 = "End row of data to be selected (at most 1000).";

        /// <summary>
        /// End row of data to be selected (at most 5000).
        /// </summary>
        private const string DescriptionEndRow5000 = "End row of data to be selected (at most 5000).";

        /// <summary>
        /// Identification number (idnr) of the template type.
        /// </summary>
        private const string DescriptionTemplateTypeId2 = "Identification number (idnr) of the template type.";

        /// <summary>
        /// External integration: 12460 = Flex worker, 12461 = Customer.
        /// </summary>
        private const string DescriptionExternalIntegrationType = "External integration: 12460 = Flex worker, 12461 = Customer.";

        /// <summary>
        /// Request type: 23281 = One-time, 23282 Ongoing, 23283 = Potential, 23289 Model.
        /// </summary>
        private const string DescriptionRequestType = "Request type: 23281 = One-time, 23282 Ongoing, 23283 = Potential, 23289 Model.";

        /// <summary>
        /// Type of resource: 27130 = Cars, 27131 = Living, 27132 = Bikes, 27133 = Other resources.
        /// </summary>
        private const string DescriptionResourceType = "Type of resource: 27130 = Cars, 27131 = Living, 27132 = Bikes, 27133 = Other resources.";

        /// <summary>
        /// Limit data to specific types of employees: 0 = Flex worker (default), 1 = Own staff, 2 = All.
        /// </summary>
        private const string DescriptionEmployeeKind = "Limit data to specific types of employees: 0 = Flex worker (default), 1 = Own staff, 2 = All.";

        /// <summary>
        /// Custom document type.
        /// </summary>
        private const string DescriptionCustomDocumentType = "Custom document type.";

        /// <summary>
        /// Employee type: 10040 = Flex worker, 10041 = Own staff, 10042 = Self-employed.
        /// </summary>
        private const string DescriptionEmployeeType = "Employee type: 10040 = Flex worker, 10041 = Own staff, 10042 = Self-employed.";

        /// <summary>
        /// Type of contract document: 29610 Overeenkomst ABU A (Uitzendbeding), 29611 Overeenkomst ABU AB uldb (Bepaalde tijd), 29612 Overeenkomst ABU AB (Bepaalde tijd), 29613 Overeenkomst ABU ABC (Onbepaalde tijd), 29620 Plaatsingsbevestiging relatie ABU A (Uitzendbeding), 29621 Plaatsingsbevestiging relatie ABU AB uldb (Bepaalde tijd), 29622 Plaatsingsbevestiging relatie ABU AB (Bepaalde tijd), 29623 Plaatsingsbevestiging relatie ABU ABC (Onbepaalde tijd), 29625 Plaatsingsbevestiging flexwerker ABU A (Uitzendbeding), 29626 Plaatsingsbevestiging flexwerker ABU AB uldb (Bepaalde tijd), 29627 Plaatsingsbevestiging flexwerker ABU AB (Bepaalde tijd), 29628 Plaatsingsbevestiging flexwerker ABU ABC (Onbepaalde tijd), 29630 Overeenkomst NBBU 1 (Uitzendbeding), 29631 Overeenkomst NBBU 2 (Uitzendbeding), 29632 Overeenkomst NBBU 3 (Bepaalde tijd), 29633 Overeenkomst NBBU 4 (Onbepaalde tijd), 29634 Overeenkomst NBBU 1/2 uldb (Bepaalde tijd), 29635 Overeenkomst NBBU 1/2 (Bepaalde tijd), 29636 Overeenkomst NBBU 1/2 (Uitzendbeding), 29638 Plaatsingsbevestiging flexwerker NBBU 1/2 uldb (Bepaalde tijd), 29639 Plaatsingsbevestiging relatie NBBU 1/2 uldb (Bepaalde tijd), 29640 Plaatsingsbevestiging relatie NBBU 1 (Uitzendbeding), 29641 Plaatsingsbevestiging relatie NBBU 2 (Uitzendbeding), 29642 Plaatsingsbevestiging relatie NBBU 3 (Bepaalde tijd), 29643 Plaatsingsbevestiging relatie NBBU 4 (Onbepaalde tijd), 29644 Plaatsingsbevestiging relatie NBBU 1/2 (Bepaalde tijd), 29645 Plaatsingsbevestiging flexwerker NBBU 1 (Uitzendbeding), 29646 Plaatsingsbevestiging flexwerker NBBU 2 (Uitzendbeding), 29647 Plaatsingsbevestiging flexwerker NBBU 3 (Bepaalde tijd), 29648 Plaatsingsbevestiging flexwerker NBBU 4 (Onbepaalde tijd), 29649 Plaatsingsbevestiging flexwerker NBBU 1/2 (Bepaalde tijd), 29650 Overeenkomst (Wettelijk beding), 29652 Overeenkomst (Onbepaalde tijd), 29654 Overeenkomst uldb (Onbepaalde tijd), 29660 Plaatsingsbevestiging relatie (Wettelijk beding), 29661 Plaatsingsbevestiging relatie (Bepaalde tijd), 29662 Plaatsingsbevestiging relatie (Onbepaalde tijd), 29665 Plaatsingsbevestiging flexwerker (Wettelijk beding), 29666 Plaatsingsbevestiging flexwerker (Bepaalde tijd), 29667 Plaatsingsbevestiging flexwerker (Onbepaalde tijd), 29680 Plaatsingsbevestiging flexwerker NBBU 1/2 (Uitzendbeding), 29681 Plaatsingsbevestiging relatie NBBU 1/2 (Uitzendbeding).
        /// </summary>
        private const string DescriptionContractDocumentType = "Type of contract document: 29610 Overeenkomst ABU A (Uitzendbeding), 29611 Overeenkomst ABU AB uldb (Bepaalde tijd), 29612 Overeenkomst ABU AB (Bepaalde tijd), 29613 Overeenkomst ABU ABC (Onbepaalde tijd), 29620 Plaatsingsbevestiging relatie ABU A (Uitzendbeding), 29621 Plaatsingsbevestiging relatie ABU AB uldb (Bepaalde tijd), 29622 Plaatsingsbevestiging relatie ABU AB (Bepaalde tijd), 29623 Plaatsingsbevestiging relatie ABU ABC (Onbepaalde tijd), 29625 Plaatsingsbevestiging flexwerker ABU A (Uitzendbeding), 29626 Plaatsingsbevestiging flexwerker ABU AB uldb (Bepaalde tijd), 29627 Plaatsingsbevestiging flexwerker ABU AB (Bepaalde tijd), 29628 Plaatsingsbevestiging flexwerker ABU ABC (Onbepaalde tijd), 29630 Overeenkomst NBBU 1 (Uitzendbeding), 29631 Overeenkomst NBBU 2 (Uitzendbeding), 29632 Overeenkomst NBBU 3 (Bepaalde tijd), 29633 Overeenkomst NBBU 4 (Onbepaalde tijd), 29634 Overeenkomst NBBU 1/2 uldb (Bepaalde tijd), 29635 Overeenkomst NBBU 1/2 (Bepaalde tijd), 29636 Overeenkomst NBBU 1/2 (Uitzendbeding), 29638 Plaatsingsbevestiging flexwerker NBBU 1/2 uldb (Bepaalde tijd), 29639 Plaatsingsbevestiging relatie NBBU 1/2 uldb (Bepaalde tijd), 29640 Plaatsingsbevestiging relatie NBBU 1 (Uitzendbeding), 29641 Plaatsingsbevestiging relatie NBBU 2 (Uitzendbeding), 29642 Plaatsingsbevestiging relatie NBBU 3 (Bepaalde tijd), 29643 Plaatsingsbevestiging relatie NBBU 4 (Onbepaalde tijd), 29644 Plaatsingsbevestiging relatie NBBU 1/2 (Bepaalde tijd), 29645 Plaatsingsbevestiging flexwerker NBBU 1 (Uitzendbeding), 29646 Plaatsingsbevestiging flexwerker NBBU 2 (Uitzendbeding), 29647 Plaatsingsbevestiging flexwerker NBBU 3 (Bepaalde tijd), 29648 Plaatsingsbevestiging flexwerker NBBU 4 (Onbepaalde tijd), 29649 Plaatsingsbevestiging flexwerker NBBU 1/2 (Bepaalde tijd), 29650 Overeenkomst (Wettelijk beding), 29652 Overeenkomst (Onbepaalde tijd), 29654 Overeenkomst uldb (Onbepaalde tijd), 29660 Plaatsingsbevestiging relatie (Wettelijk beding), 29661 Plaatsingsbevestiging relatie (Bepaalde tijd), 29662 Plaatsingsbevestiging relatie (Onbepaalde tijd), 29665 Plaatsingsbevestiging flexwerker (Wettelijk beding), 29666 Plaatsingsbevestiging flexwerker (Bepaalde tijd), 29667 Plaatsingsbevestiging flexwerker (Onbepaalde tijd), 29680 Plaatsingsbevestiging flexwerker NBBU 1/2 (Uitzendbeding), 29681 Plaatsingsbevestiging relatie NBBU 1/2 (Uitzendbeding).";

        /// <summary>
        /// Type of personal data: 10040 = Flex worker, 10041 = Own staff, 10042 = Self-employed.
        /// </summary>
        private const string DescriptionPersonalDataType = "Type of personal data: 10040 = Flex worker, 10041 = Own staff, 10042 = Self-employed.";

        /// <summary>
        /// Fixed document type: 13020 Identiteitsbewijs , 13021 Loonbelastingverklaring , 13022 VAR-verklaring , 13023 Rijbewijs , 13024 Tewerkstellingsvergunning , 13025 Verblijfsvergunning , 13026 Studentenregeling aanvang , 13027 Studentenregeling einde , 13028 Diploma , 13029 A1-verklaring.
        /// </summary>
        private const string DescriptionFixedDocumentType = "Fixed document type: 13020 Identiteitsbewijs , 13021 Loonbelastingverklaring , 13022 VAR-verklaring , 13023 Rijbewijs , 13024 Tewerkstellingsvergunning , 13025 Verblijfsvergunning , 13026 Studentenregeling aanvang , 13027 Studentenregeling einde , 13028 Diploma , 13029 A1-verklaring.";

        /// <summary>
        /// Issue date.
        /// </summary>
        private const string DescriptionIssueDate = "Issue date.";

        /// <summary>
        /// Start row of data to be selected.
        /// </summary>
        private const string DescriptionStartRow = "Start row of data to be selected.";

        /// <summary>
        /// Whether to include own employees. Defaults to false.
        /// </summary>
        private const string DescriptionIncludeOwnEmployees = "Whether to include own employees. Defaults to false.";

        /// <summary>
        /// Whether to include all employees. When false, the setting of vastemedewerker is used.
        /// </summary>
        private const string DescriptionIncludeAllEmployees = "Whether to include all employees. When false, the setting of vastemedewerker is used.";

        /// <summary>
        /// Whether all required headings should be included.
        /// </summary>
        private const string DescriptionRequiredHeadings = "Whether all required headings should be included.";

        /// <summary>
        /// Insurance status: 22260 = Active, 22261 = Passive
        /// </summary>
        private const string DescriptionInsuranceStatus = "Insurance status: 22260 = Active, 22261 = Passive.";

        /// <summary>
        /// Sorting order: oplopend = ascending, aflopend = descending
        /// </summary>
        private const string DescriptionSortingOrder = "Sorting order: oplopend = ascending, aflopend = descending.";

        /// <summary>
        /// Identification number (idnr) of the advance.
        /// </summary>
        private const string DescriptionAdvanceId = "Identification number (idnr) of the advance.";

        /// <summary>
        /// Identification number (idnr) of flex worker / customer on external interface.
        /// </summary>
        private const string DescriptionExternalId = "Identification number (idnr) of flex worker / customer on external interface.";

        /// <summary>
        /// Payroll week
        /// </summary>
        private const string DescriptionPayrollWeek = "Payroll week";

        /// <summary>
        /// Payroll year.
        /// </summary>
        private const string DescriptionPayrollYear = "Payroll year.";

        /// <summary>
        /// int64
        /// </summary>
        private const string DataTypeInt64 = "int64";

        /// <summary>
        /// Easyflex specifieke XML-schema.
        /// </summary>
        private XmlSchema easyflexSpecificSchema;

        /// <summary>
        /// Easyflex XML-schema gegevens.
        /// </summary>
        private XmlSchema easyflexDataSchema;

        private string settingValue;

        /// <summary>
        /// Attribute key for the context.
        /// </summary>
        new public const string UseSandboxProviderAttributeKey = "use-sandbox-environment";

        /// <summary>
        /// Whether the connection uses JSON for communications; if not it's XML.
        /// </summary>
        private bool useJson;

        private string sessionValue;

        /// <summary>
        /// Schema used in all SOAP envelopes (applies to the request body element only).
        /// </summary>
        private const string SoapEnvelopeNamespace =
            "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>
        /// Vooraf gedefinieerde SQL-query's voor gebruik als tabellen.
        /// </summary>
        private PredefinedQueryDefinitions predefinedQueryDefinitions;

        /// <summary>
        /// Vooraf gedefinieerde packages (applications).
        /// </summary>
        private PredefinedPackages predefinedPackages;

        #region Configuration

        /// <summary>
        /// Specifieke hoofd-/hulpprogramma-catalogus van deze provider.
        /// Dat kan gerelateerd zijn aan een specifieke kolom in INFORMATION_SCHEMA.CATALOGS, zoals 'Easyflex' of 'CaRelsys'.
        /// </summary>
        /// <returns>Specifieke naam van deze provider.</returns>
        protected override string MainCatalog => MainCatalogName;

        /// <summary>
        /// Always false, whatever the connection attributes say (the sandbox attribute included),
        /// so every instance of this provider gives callers the same answer.
        /// </summary>
        public override bool SupportsOAuthAuthentication => false;


        /// <summary>
        /// Adds metadata of this provider to the collection of the base provider.
        /// </summary>
        /// <param name="owner">Global state of this connection.</param>
        /// <param name="executionOptions">Execution options for data providers like Draritix SQL .</param>
        /// <param name="sqlExecutionStep">Execution step in which context the connection is used.</param>
        /// <param name="connection">Connection for the SQL processing.</param>
        /// <param name="dataContainerMetadata">To add connection-specific tables to.</param>
        protected override void RegisterDataContainerMetadata(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IConnection connection,
            DataContainerMetadata dataContainerMetadata)
        {
            // Both provider-specific registrations run before the base call, so the data service
            // and web service tables are already in dataContainerMetadata when the base
            // registration runs. Moving the base call to the front changes what the base sees in
            // the collection.
            RegisterDataServiceMetadata(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata);

            // Web service metadata goes into the same collection as the data service entries
            // registered just above, and runs after them.
            RegisterWebServiceMetadata(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata);

            // The connection argument is passed on here unchanged, and only here.
            base.RegisterDataContainerMetadata(
                owner,
                executionOptions,
                sqlExecutionStep,
                connection,
                dataContainerMetadata);
        }

        #endregion Configuration
    }
}
