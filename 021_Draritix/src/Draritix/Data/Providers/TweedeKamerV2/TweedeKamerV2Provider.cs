/*
 * Holds the fixed metadata of a data provider for the Tweede Kamer open data register (the
 * Gegevensmagazijn), built on an OData v4 provider base. The static tables describe the register's
 * relations, its entity and table names, its file endpoints and a glossary of its Dutch terms.
 * Each table is keyed by Dutch entity type names such as Zaak or by plural table names such as
 * Zaken. The same names recur from table to table and in the glossary prose, so renaming an entity
 * or table means changing every occurrence by hand. The rest is constants and two instance fields.
 */
using Draritix.Basics;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Draritix.Data.Providers.TweedeKamerV2
    {
    /// <summary>
    /// Provider for the register, extending ODataV4ProviderBase and taking on the file management,
    /// connection data, data, DML and basic provider info interfaces alongside DrabeDexProvider.
    /// All of its lookup tables are static and read-only, so every instance shares them; only
    /// predefinedDomains and fileManagementTree are per instance.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class TweedeKamerV2Provider : ODataV4ProviderBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
        {
        /// <summary>
        /// Catalog name for the register. The schemas Resources and Data below are named separately
        /// from it, and the glossary refers to tables only by schema and table, as in Data.Zaken.
        /// </summary>
        private const string CATALOG = "TweedeKamer";
        /// <summary>
        /// Schema for the table functions that return files. The glossary cites them as
        /// Resources.PersoonResourcesById and so on, and their names match the keys of
        /// resourceTablesWithEndpoints.
        /// </summary>
        private const string RESOURCES_SCHEMA_NAME = "Resources";
        /// <summary>
        /// Schema for the entity tables. The glossary cites them with plural names such as
        /// Data.Zaken and Data.Personen, which are the values of pluralNames.
        /// </summary>
        private const string DATA_SCHEMA_NAME = "Data";
        /// <summary>
        /// Name of the flag column that marks a record withdrawn at the source. The glossary
        /// describes it as present on nearly every table in schema Data, with rows that stay as
        /// mostly empty placeholders and that a query about the current state should leave out.
        /// </summary>
        private const string COLUMN_DELETED = "Verwijderd";
        /// <summary>
        /// Base address of the register's SyncFeed, the Atom feed of changes described in the
        /// glossary's SyncFeed term. The feed uses property names of an older information model, so
        /// names read from it need not match the OData column names used elsewhere in this class.
        /// </summary>
        private const string SYNC_FEED_BASE_URL = "https://gegevensmagazijn.tweedekamer.nl/SyncFeed/2.0/";

        /// <summary>
        /// Per-instance field with no initializer, so it is null until something assigns it. Unlike
        /// the static tables, it is not shared between provider instances.
        /// </summary>
        private PredefinedDomains predefinedDomains;
        /// <summary>
        /// Per-instance file management tree, holding state for the IFileManagementProvider role of
        /// the class. Like predefinedDomains, it starts out null and is not shared across
        /// instances.
        /// </summary>
        private FileManagementTree fileManagementTree;

        /// <summary>
        /// Foreign keys as table, column and referenced table.
        /// </summary>
        private static readonly (string, string, string)[] FOREIGN_KEYS = new (string, string, string)[]
            {
            ("Persooncontactinformatie", "Persoon_Id", "Personen")
            , ("PersoonGeschenken", "Persoon_Id", "Personen")
            , ("PersoonLoopbanen", "Persoon_Id", "Personen")
            , ("PersoonNevenfuncties", "Persoon_Id", "Personen")
            , ("Persoonnevenfunctieinkomsten", "Nevenfunctie_Id", "PersoonNevenfuncties")
            , ("Persoononderwijs", "Persoon_Id", "Personen")
            , ("PersoonReizen", "Persoon_Id", "Personen")
            , ("CommissieZetels", "Commissie_Id", "Commissies")
            , ("CommissieZetelVastePersonen", "CommissieZetel_Id", "CommissieZetels")
            , ("CommissieZetelVastePersonen", "Persoon_Id", "Personen")
            , ("CommissieZetelVasteVacatures", "CommissieZetel_Id", "CommissieZetels")
            , ("CommissieZetelVasteVacatures", "Fractie_Id", "Fracties")
            , ("CommissieZetelVervangerPersonen", "CommissieZetel_Id", "CommissieZetels")
            , ("CommissieZetelVervangerPersonen", "Persoon_Id", "Personen")
            , ("CommissieZetelVervangerVacatures", "CommissieZetel_Id", "CommissieZetels")
            , ("CommissieZetelVervangerVacatures", "Fractie_Id", "Fracties")
            , ("FractieZetels", "Fractie_Id", "Fracties")
            , ("FractieZetelPersonen", "FractieZetel_Id", "FractieZetels")
            , ("FractieZetelPersonen", "Persoon_Id", "Personen")
            , ("FractieZetelVacatures", "FractieZetel_Id", "FractieZetels")
            , ("ActiviteitActoren", "Activiteit_Id", "Activiteiten")
            , ("ActiviteitActoren", "Commissie_Id", "Commissies")
            , ("ActiviteitActoren", "Fractie_Id", "Fracties")
            , ("Agendapunten", "Activiteit_Id", "Activiteiten")
            , ("Besluiten", "Agendapunt_Id", "Agendapunten")
            , ("Stemmingen", "Besluit_Id", "Besluiten")
            , ("Stemmingen", "Fractie_Id", "Fracties")
            , ("ZaakActoren", "Fractie_Id", "Fracties")
            , ("ZaakActoren", "Zaak_Id", "Zaken")
            , ("DocumentActoren", "Commissie_Id", "Commissies")
            , ("DocumentActoren", "Document_Id", "Documenten")
            , ("DocumentActoren", "Fractie_Id", "Fracties")
            , ("Documenten", "HuidigeDocumentVersie_Id", "DocumentVersies")
            , ("DocumentVersies", "Document_Id", "Documenten")
            , ("Documentpublicatiemetadata", "DocumentVersie_Id", "DocumentVersies")
            , ("Verslagen", "Vergadering_Id", "Vergaderingen")
            , ("ActiviteitDocumenten", "Activiteit_Id", "Activiteiten")
            , ("ActiviteitDocumenten", "Document_Id", "Documenten")
            , ("ActiviteitReserveringen", "Activiteit_Id", "Activiteiten")
            , ("ActiviteitReserveringen", "Reservering_Id", "Reserveringen")
            , ("ActiviteitVervangenDoor", "Activiteit_Id", "Activiteiten")
            , ("ActiviteitVervangenDoor", "VervangenDoor_Id", "Activiteiten")
            , ("ActiviteitVervangenVanuit", "Activiteit_Id", "Activiteiten")
            , ("ActiviteitVervangenVanuit", "VervangenVanuit_Id", "Activiteiten")
            , ("ActiviteitVoortgezetIn", "Activiteit_Id", "Activiteiten")
            , ("ActiviteitVoortgezetIn", "VoortgezetIn_Id", "Activiteiten")
            , ("ActiviteitVoortgezetVanuit", "Activiteit_Id", "Activiteiten")
            , ("ActiviteitVoortgezetVanuit", "VoortgezetVanuit_Id", "Activiteiten")
            , ("ActiviteitZaken", "Activiteit_Id", "Activiteiten")
            , ("ActiviteitZaken", "Zaak_Id", "Zaken")
            , ("AgendapuntDocumenten", "Agendapunt_Id", "Agendapunten")
            , ("AgendapuntDocumenten", "Document_Id", "Documenten")
            , ("DocumentBijlageDocumenten", "Document_Id", "Documenten")
            , ("DocumentBijlageDocumenten", "BijlageDocument_Id", "Documenten")
            , ("DocumentBronDocument", "Document_Id", "Documenten")
            , ("DocumentBronDocument", "BronDocument_Id", "Documenten")
            , ("KamerstukdossierDocumenten", "Kamerstukdossier_Id", "Kamerstukdossiers")
            , ("KamerstukdossierDocumenten", "Document_Id", "Documenten")
            , ("KamerstukdossierZaken", "Kamerstukdossier_Id", "Kamerstukdossiers")
            , ("KamerstukdossierZaken", "Zaak_Id", "Zaken")
            , ("ToezeggingActiviteiten", "Toezegging_Id", "Toezeggingen")
            , ("ToezeggingActiviteiten", "Activiteit_Id", "Activiteiten")
            , ("ToezeggingIsAangevuldVanuit", "Toezegging_Id", "Toezeggingen")
            , ("ToezeggingIsAangevuldVanuit", "IsAangevuldVanuit_Id", "Toezeggingen")
            , ("ToezeggingIsAanvullingOp", "Toezegging_Id", "Toezeggingen")
            , ("ToezeggingIsAanvullingOp", "IsAanvullingOp_Id", "Toezeggingen")
            , ("ToezeggingIsGewijzigdDoor", "Toezegging_Id", "Toezeggingen")
            , ("ToezeggingIsGewijzigdDoor", "IsGewijzigdDoor_Id", "Toezeggingen")
            , ("ToezeggingIsHerhaaldDoor", "Toezegging_Id", "Toezeggingen")
            , ("ToezeggingIsHerhaaldDoor", "IsHerhaaldDoor_Id", "Toezeggingen")
            , ("ToezeggingIsHerhalingVan", "Toezegging_Id", "Toezeggingen")
            , ("ToezeggingIsHerhalingVan", "IsHerhalingVan_Id", "Toezeggingen")
            , ("ToezeggingIsWijzigingVan", "Toezegging_Id", "Toezeggingen")
            , ("ToezeggingIsWijzigingVan", "IsWijzigingVan_Id", "Toezeggingen")
            , ("ToezeggingKamerbriefNakomingen", "KamerbriefNakoming_Id", "Documenten")
            , ("ZaakAgendapunten", "Zaak_Id", "Zaken")
            , ("ZaakAgendapunten", "Agendapunt_Id", "Agendapunten")
            , ("ZaakBesluiten", "Zaak_Id", "Zaken")
            , ("ZaakBesluiten", "Besluit_Id", "Besluiten")
            , ("ZaakDocumenten", "Zaak_Id", "Zaken")
            , ("ZaakDocumenten", "Document_Id", "Documenten")
            , ("ZaakGerelateerdNaar", "Zaak_Id", "Zaken")
            , ("ZaakGerelateerdNaar", "GerelateerdNaar_Id", "Zaken")
            , ("ZaakGerelateerdVanuit", "Zaak_Id", "Zaken")
            , ("ZaakGerelateerdVanuit", "GerelateerdVanuit_Id", "Zaken")
            , ("ZaakVervangenDoor", "Zaak_Id", "Zaken")
            , ("ZaakVervangenDoor", "VervangenDoor_Id", "Zaken")
            , ("ZaakVervangenVanuit", "Zaak_Id", "Zaken")
            , ("ZaakVervangenVanuit", "VervangenVanuit_Id", "Zaken")
            , ("ZaalReserveringen", "Zaal_Id", "Zalen")
            , ("ZaalReserveringen", "Reservering_Id", "Reserveringen")
            };

        /// <summary>
        /// Foreign keys held as text, as table, column, referenced table and a description of the referenced entity.
        /// </summary>
        private static readonly (string, string, string, string)[] TEXTUAL_FOREIGN_KEYS = new (string, string, string, string)[]
            {
            ("Commissiecontactinformatie", "Commissie_Id", "Commissies", "committee")
            , ("Activiteiten", "VoortouwCommissie_Id", "Commissies", "committee")
            , ("ActiviteitActoren", "Persoon_Id", "Personen", "person")
            , ("Stemmingen", "Persoon_Id", "Personen", "person")
            , ("ZaakActoren", "Commissie_Id", "Commissies", "committee")
            , ("ZaakActoren", "Persoon_Id", "Personen", "person")
            , ("DocumentActoren", "Persoon_Id", "Personen", "person")
            , ("DocumentPublicaties", "DocumentVersie_Id", "DocumentVersies", "document version")
            , ("ToezeggingKamerbriefNakomingen", "Toezegging_Id", "Toezeggingen", "undertaking")
            };

        /// <summary>
        /// Candidate foreign keys as table, column, referenced table and referenced column.
        /// </summary>
        private static readonly (string, string, string, string)[] CANDIDATE_FOREIGN_KEYS = new (string, string, string, string)[]
            {
            ("Toezeggingen", "ActiviteitNummer", "Activiteiten", "Nummer")
            };

        /// <summary>
        /// Static glossary of 25 terms, one per key concept of the register. Each
        /// ProviderGlossaryTerm takes three strings: the Dutch term, a one-sentence definition, and
        /// a longer explanation. The term names are kept in Dutch, as the tables are. Most
        /// explanations end with a parenthesis naming the tables, columns or table functions they
        /// concern, such as Data.Stemmingen or Resources.VerslagResourcesById. These references are
        /// plain text, so a change to pluralNames, resourceTablesWithEndpoints or the schema
        /// constants is not reflected here unless the prose is edited too.
        /// </summary>
        private static readonly ProviderGlossary glossary = new ProviderGlossary
            ( new ProviderGlossaryTerm[]
              {
              new ProviderGlossaryTerm("Gegevensmagazijn", "The open data register of the Tweede Kamer, the Dutch House of Representatives, holding its parliamentary process since 2008.", "The Gegevensmagazijn, Dutch for data warehouse, is one public register of everything the House records about its work: members and parliamentary groups, committees, cases, documents, activities, decisions, votes and commitments of ministers. It needs no log-on and is read-only. The register is one flat set of entity types linked by ids; most of it comes from the parliamentary system of the House and starts on 1 September 2008, with older records only when an activity after that date refers to them. Entity names are Dutch and are kept as such; the driver offers each entity type as a table with a Dutch plural name in the schema Data, such as Data.Zaken for Zaak.")
              , new ProviderGlossaryTerm("Kamer", "Which chamber of the Dutch parliament a record concerns: the Tweede Kamer, the Eerste Kamer (Senate), or both.", "The Dutch parliament has two chambers: the Tweede Kamer, the House of Representatives, and the Eerste Kamer, the Senate. The register belongs to the Tweede Kamer, but cases, documents, dossiers and activities can concern the Eerste Kamer or both chambers, and say so in their column Kamer. Members of the Eerste Kamer can appear as persons as well (column Kamer of Data.Zaken, Data.Documenten, Data.Kamerstukdossiers and Data.Activiteiten).")
              , new ProviderGlossaryTerm("Vergaderjaar", "The parliamentary session year, which starts on the third Tuesday of September and so spans two calendar years.", "The House organises its work in session years that open on the third Tuesday of September. Cases, documents, activities and meetings record the session year in which they were submitted or held, and parliamentary papers are cited by it. A count or report per year of parliament therefore groups on this column rather than on the calendar year (column Vergaderjaar of Data.Zaken, Data.Documenten, Data.Activiteiten and Data.Vergaderingen).")
              , new ProviderGlossaryTerm("Persoon", "A person known to the House: a current or former member of the Tweede Kamer or the Eerste Kamer, with personal and career details.", "A person has a name with initials, prefix and titles, a gender, a date and place of birth, a place of residence and a function, being member of the Tweede Kamer, former member or member of the Eerste Kamer, plus a photo. Around the person the register keeps education, career, contact details, side activities and their income, gifts received, and trips with their destination, purpose and who paid for them. Persons are linked to the seats they held in groups and committees, to their votes, and to the cases, documents and activities in which they played a role (tables Data.Personen, Data.PersoonGeschenken and Data.PersoonReizen, table function Resources.PersoonResourcesById for the photo).")
              , new ProviderGlossaryTerm("Nevenfunctie", "A side activity of a member next to the membership, recorded as paid, unpaid or reimbursed, with the income it yields.", "The register lists the positions that members hold outside parliament. Each side activity has a description, whether it is paid, unpaid or only reimbursed, a period from and to, and whether it is still active. The income from a side activity is recorded per year, with the amount, whether it is gross, net or unknown, and how often it is received. Together with the gifts and trips this shows the outside interests of a member (tables Data.PersoonNevenfuncties and Data.PersoonNevenfunctieInkomsten).")
              , new ProviderGlossaryTerm("Fractie", "A parliamentary group of members in the House, usually of one party, with its seats, the votes it received and its period of activity.", "A group has a name and abbreviation in Dutch and English, the number of seats it holds and the number of votes it received in the election, and the dates it became active and, when it ended, inactive. Groups cast votes, appear as actors on cases, documents and activities, and receive commitments of ministers. Their logo is available as a file (table Data.Fracties, table function Resources.FractieResourcesById).")
              , new ProviderGlossaryTerm("Fractiezetel", "One seat of a parliamentary group, occupied over time by persons, each for a period and as member or group chair, or vacant.", "Membership of a group is modelled through seats rather than directly on the person. Each seat of a group is held by a sequence of persons, each with a start date, an end date and a function, being Lid (member) or Fractievoorzitter (chair of the group), and can be vacant in between. This keeps the history: who sat for which group on a given day follows from the periods (tables Data.FractieZetels, Data.FractieZetelPersonen and Data.FractieZetelVacatures).")
              , new ProviderGlossaryTerm("Commissie", "A committee of the House, such as a standing committee, a temporary committee or a delegation, with its seats and members.", "The register distinguishes standing, temporary, general and other committees and delegations to international meetings, each with names in Dutch and English, an abbreviation and an active period. Like groups, committees have seats; each seat has a permanent holder and a substitute, each for a period and with a function such as Voorzitter (chair), Ondervoorzitter (vice chair), Lid (member) or Plv. lid (substitute member), and either can be vacant. A committee can lead activities and cases as the lead committee (tables Data.Commissies, Data.CommissieZetels, Data.CommissieZetelVastePersonen and Data.CommissieZetelVervangerPersonen).")
              , new ProviderGlossaryTerm("Zaak", "A matter in the parliamentary process, such as a bill, motion, amendment, written question or letter, followed from submission to completion.", "The case is the spine of the register: it ties together the documents, activities, agenda items and decisions about one matter. A case has a number, one of about forty kinds, a title, a subject, a date, a session year and a flag that tells whether it has been dealt with. Cases relate to each other, for instance when one replaces another. A case can belong to one or more Kamerstukdossiers and has actors, such as the member who submitted it or the committee in the lead. Withdrawn cases stay in the register marked as deleted (table Data.Zaken).")
              , new ProviderGlossaryTerm("Kabinetsappreciatie", "The opinion of the government on a motion or amendment, such as left to the House, advised against, or adopted.", "The government can give its view on a motion or amendment before the House decides on it. The register records that view on the case, with values such as Oordeel Kamer (left to the judgement of the House), Ontraden (advised against), Ontraden, tenzij gewijzigd (advised against unless amended), Overgenomen (taken over) and Overbodig (superfluous), and values for an opinion that is still to come or not available, for instance for motions from before April 2019 (column Kabinetsappreciatie of Data.Zaken).")
              , new ProviderGlossaryTerm("Actor", "A person, parliamentary group or committee in a role on a case, document or activity, such as submitter, signatory or lead committee.", "Cases, documents and activities record who was involved and how as actors. An actor names a person, a group or a committee, and keeps the name and group as they were at the time. The roles differ per kind of record: on a case for instance Indiener (submitter), Medeindiener (co-submitter), Gericht aan (addressed to), Rapporteur, Voortouwcommissie (lead committee) and Volgcommissie (following committee); on a document Afzender (sender), Eerste ondertekenaar (first signatory) and Mede ondertekenaar (co-signatory); on an activity for instance Deelnemer (participant), Aanvrager (requester) or Bewindspersoon (minister) (tables Data.ZaakActoren, Data.DocumentActoren and Data.ActiviteitActoren).")
              , new ProviderGlossaryTerm("Document", "A paper in the parliamentary process, such as a letter of the government, a bill, a motion, a report or an agenda, with its file.", "A document has a document number, one of over a hundred kinds, a title, a subject, a date and a session year, and, when it is part of a parliamentary dossier, a sequence number within that dossier and a citation title. Documents are linked to cases, activities, agenda items and dossiers, and to each other as attachment and source. The file itself, mostly a PDF, is fetched separately and is answered by the current version of the document (tables Data.Documenten and Data.DocumentActoren, table function Resources.DocumentResourcesById).")
              , new ProviderGlossaryTerm("DocumentVersie", "One version of the file of a document, with its version number, format and size; a document points at its current version.", "When a document is replaced, the earlier file is kept as an older version and the document points at the newest one. Each version can have publications, which are renditions of the paper as published officially, in PDF, XML, HTML or ODT, together with metadata in XML. The XML rendition is far smaller than the PDF and suits reading the full text (tables Data.DocumentVersies and Data.DocumentPublicaties, table functions Resources.DocumentPublicatieResourcesById and Resources.DocumentPublicatieMetadataResourcesById).")
              , new ProviderGlossaryTerm("Kamerstukdossier", "A parliamentary dossier: the numbered series of papers on one subject, such as a bill or a budget, by which papers are cited.", "Parliamentary papers are cited by the number of their dossier and the sequence number within it, so a dossier holds everything published on one bill, budget or subject over the years. A dossier has a number, an addition that for budgets names the budget chapter, a title, a citation title, the number of documents it holds and a flag that tells whether it is closed. It is linked to its documents and to the cases it concerns, both many to many (table Data.Kamerstukdossiers).")
              , new ProviderGlossaryTerm("Activiteit", "Something on the calendar of the House: a debate, committee meeting, hearing, round-table, vote or working visit.", "An activity has a kind, of which there are over forty, a subject, a date or period, a start and end time, a location and a status: Gepland (planned), Uitgevoerd (held), Verplaatst (moved), Geannuleerd (cancelled) or Vervallen (lapsed). It can be closed to the public, is led by a committee, and has actors, agenda items, related cases and documents, and room reservations. An activity can be continued in, or replaced by, another activity, and both directions are recorded (table Data.Activiteiten).")
              , new ProviderGlossaryTerm("Agendapunt", "One item on the agenda of an activity, with its subject, order and times, linked to the cases and documents it deals with.", "The agenda of an activity is a list of items, each with a number, a subject, a position and, where known, a start and end time. Items carry the cases and documents discussed under them, and the decisions taken on them are recorded per item. This is the bridge from the calendar to the outcome: activity, agenda item, decision, vote (table Data.Agendapunten).")
              , new ProviderGlossaryTerm("Besluit", "A decision taken on an agenda item about one or more cases, such as adopting a motion or scheduling a debate, with its votes.", "A decision belongs to an agenda item and concerns one or more cases. It has a kind, of which there are over a hundred, ranging from procedural choices such as postponing or scheduling to the outcome of a vote, a text, a position within the item and a status: Besluit (decided), Voorstel (proposal), Concept voorstel (draft proposal) or Nog te verwerken besluit (decision still to be processed). When the decision was put to a vote, the votes cast are recorded with it (table Data.Besluiten).")
              , new ProviderGlossaryTerm("Stemming", "One vote cast on a decision, by a parliamentary group as a whole or by a single member: for, against, or not taking part.", "A decision can be voted on by show of hands or by roll call. A vote per group names the group and its size, so the number of seats behind each side can be added up; in a roll call every member votes separately and each vote names the person as well as the group. The kind is Voor (for), Tegen (against) or Niet deelgenomen (did not take part). A vote later recorded as cast in error is marked with the flag Vergissing (table Data.Stemmingen).")
              , new ProviderGlossaryTerm("Toezegging", "A commitment made by a minister or state secretary to the House during an activity, followed until it is fulfilled.", "During debates, ministers often promise to send information or take a step. The register records each commitment with its number, text, the minister or state secretary with function and ministry, the activity in which it was made, and to which members or groups it was made. Its status is Openstaand (open), Deels Afgedaan (partly dealt with), Afgedaan (dealt with) or Vervallen (lapsed), and the date of fulfilment and the letter that fulfils it are kept. Commitments can repeat, change or supplement earlier ones; the register starts in September 2022 (table Data.Toezeggingen).")
              , new ProviderGlossaryTerm("Vergadering", "A sitting of the plenary House or of a committee, for which a report of the proceedings is made.", "A sitting has a kind, Plenair (plenary) or Commissie (committee), a title, a number within the session year, a date, a start and end time and a room. It is the unit for which the report of what was said is published, and it is recorded apart from the activities that planned the work (tables Data.Vergaderingen and Data.Verslagen).")
              , new ProviderGlossaryTerm("Verslag", "The report of what was said in a sitting, published in stages from a skeleton to a corrected text, as an XML file.", "Reports are available from June 2013. A sitting can have several reports, each of a kind: Voorpublicatie (preliminary publication), Tussenpublicatie (interim publication) or Eindpublicatie (final publication). Each report also has a status: Casco (skeleton), Ongecorrigeerd (uncorrected), Gecorrigeerd (corrected) or Gerectificeerd (rectified after publication). The text itself is an XML file fetched separately (table Data.Verslagen, table function Resources.VerslagResourcesById).")
              , new ProviderGlossaryTerm("Reservering", "The booking of a room of the House for an activity.", "Activities that take place in the building of the House book one of its rooms. A reservation links an activity to a room, and a room has a name; together they show where and how intensively the rooms are used (tables Data.Reserveringen and Data.Zalen).")
              , new ProviderGlossaryTerm("Verwijderd", "The flag that marks a record withdrawn from the source system; such a record remains in the register as an empty placeholder.", "Records are never removed from the register. When the source system deletes one, it stays with the flag Verwijderd set and most of its content empty, so a copy kept elsewhere can learn that it should drop the record. Nearly every entity type has this column. A query about the current state of parliament should leave these rows out; the driver can exclude them for every table at once (column Verwijderd of nearly every table in schema Data).")
              , new ProviderGlossaryTerm("GewijzigdOp", "When a record was last created or changed in the source system, next to ApiGewijzigdOp, when that change reached the register.", "Every record carries two moments. GewijzigdOp is the moment of the change in the system where the record is maintained; ApiGewijzigdOp is the moment that change became visible in the Gegevensmagazijn, which can be later. To pick up changes since a previous read, filter on ApiGewijzigdOp, since a change can arrive in the register well after it was made at the source (columns GewijzigdOp and ApiGewijzigdOp of every table in schema Data).")
              , new ProviderGlossaryTerm("SyncFeed", "A second interface of the register that publishes every change as an entry of an Atom feed, to keep a copy up to date.", "Next to the OData interface, the Gegevensmagazijn offers the SyncFeed: an Atom feed of all additions, changes and withdrawals in the order they reached the register, which a client reads page by page from the last position it saw. A withdrawal appears as an entry marked deleted without content. The feed still uses the names of the older version 4 of the information model, which differ from the current OData names in several dozen properties.")
              }
            );

        /// <summary>
        /// Entity sets that are listed as not readable directly. The set is case-insensitive, so
        /// toegezegdaan or TOEGEZEGDAAN also match the single entry. That entry, ToegezegdAan, also
        /// maps to null in pluralNames, so it has no table of its own either. Any entity added here
        /// will most likely also need a null plural name.
        /// </summary>
        private static readonly HashSet<string> entitySetsNotReadableDirectly = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "ToegezegdAan"
            };

        /// <summary>
        /// Plural table name per entity type; null when the entity type has no table of its own.
        /// </summary>
        [Localizable(false)]
        private static readonly Dictionary<string, string> pluralNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            { { "Activiteit", "Activiteiten" }
            , { "ActiviteitActor", "ActiviteitActoren" }
            , { "Agendapunt", "Agendapunten" }
            , { "Besluit", "Besluiten" }
            , { "BijlageDocument", "BijlageDocumenten" }
            , { "Commissie", "Commissies" }
            , { "CommissieContactinformatie", null }
            , { "CommissieZetel", "CommissieZetels" }
            , { "CommissieZetelVastPersoon", "CommissieZetelVastePersonen" }
            , { "CommissieZetelVastVacature", "CommissieZetelVasteVacatures" }
            , { "CommissieZetelVervangerPersoon", "CommissieZetelVervangerPersonen" }
            , { "CommissieZetelVervangerVacature", "CommissieZetelVervangerVacatures" }
            , { "Document", "Documenten" }
            , { "DocumentActor", "DocumentActoren" }
            , { "DocumentPublicatie", "DocumentPublicaties" }
            , { "DocumentPublicatieMetadata", null }
            , { "DocumentVersie", "DocumentVersies" }
            , { "Fractie", "Fracties" }
            , { "FractieZetel", "FractieZetels" }
            , { "FractieZetelPersoon", "FractieZetelPersonen" }
            , { "FractieZetelVacature", "FractieZetelVacatures" }
            , { "KamerbriefNakoming", "KamerbriefNakomingen" }
            , { "Kamerstukdossier", "Kamerstukdossiers" }
            , { "Persoon", "Personen" }
            , { "PersoonContactInformatie", null }
            , { "PersoonGeschenk", "PersoonGeschenken" }
            , { "PersoonLoopbaan", "PersoonLoopbanen" }
            , { "PersoonNevenfunctie", "PersoonNevenfuncties" }
            , { "PersoonNevenfunctieInkomsten", null }
            , { "PersoonOnderwijs", null }
            , { "PersoonReis", "PersoonReizen" }
            , { "Reservering", "Reserveringen" }
            , { "Stemming", "Stemmingen" }
            , { "ToegezegdAan", null }
            , { "Toezegging", "Toezeggingen" }
            , { "Vergadering", "Vergaderingen" }
            , { "Verslag", "Verslagen" }
            , { "Zaak", "Zaken" }
            , { "ZaakActor", "ZaakActoren" }
            , { "Zaal", "Zalen" }
            };

        /// <summary>
        /// Maps each file table function in schema Resources to a relative endpoint template,
        /// matched case-insensitively. For example, DocumentResourcesById gives
        /// Document({id})/resource, where {id} is a literal placeholder in the template. All six
        /// templates share the form EntityType({id})/resource, with the entity type name in the
        /// singular, not the plural table name. According to the glossary, they yield a person's
        /// photo, a group's logo, a document's file, a publication rendition, publication metadata
        /// and a report's XML text.
        /// </summary>
        private static readonly Dictionary<string, string> resourceTablesWithEndpoints = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            { { "PersoonResourcesById", "Persoon({id})/resource" }
            , { "FractieResourcesById", "Fractie({id})/resource" }
            , { "DocumentResourcesById", "Document({id})/resource" }
            , { "DocumentPublicatieResourcesById", "DocumentPublicatie({id})/resource" }
            , { "DocumentPublicatieMetadataResourcesById", "DocumentPublicatieMetadata({id})/resource" }
            , { "VerslagResourcesById", "Verslag({id})/resource" }
            };

        /// <summary>
        /// Foreign key column names for entity type pairs whose link column does not follow the
        /// usual form. In FOREIGN_KEYS the column is usually the referenced entity type plus _Id,
        /// as in Persoon_Id pointing to Personen. Here PersoonNevenfunctie is linked through
        /// Nevenfunctie_Id, and Commissie to Activiteit through VoortouwCommissie_Id, matching the
        /// rows in FOREIGN_KEYS and TEXTUAL_FOREIGN_KEYS. The Nevenfunctie pair is listed in both
        /// orders, so the same column comes back either way. The Commissie pair is listed only as
        /// (Commissie, Activiteit). The tuple key uses the default string comparison, so unlike the
        /// other dictionaries here it is case-sensitive.
        /// </summary>
        private static readonly Dictionary<(string, string), string> foreignKeyColumnNameOverrides = new Dictionary<(string, string), string>()
            { { ("PersoonNevenfunctieInkomsten", "PersoonNevenfunctie"), "Nevenfunctie_Id" }
            , { ("PersoonNevenfunctie", "PersoonNevenfunctieInkomsten"), "Nevenfunctie_Id" }
            , { ("Commissie", "Activiteit"), "VoortouwCommissie_Id" }
            };

        /// <summary>
        /// For each many-to-many link between two entity types, names which of the two ends is
        /// chosen. Every key is ordered alphabetically, first name before second, so a pair in the
        /// other order, such as (Zaak, Document), is not a key. A lookup on (Document, Zaak) gives
        /// Zaak. In all eleven entries, the chosen end is the entity type whose name begins the
        /// matching junction table in FOREIGN_KEYS. For example, (Activiteit, Toezegging) gives
        /// Toezegging, matching ToezeggingActiviteiten, and (Reservering, Zaal) gives Zaal,
        /// matching ZaalReserveringen. Keys are compared case-sensitively.
        /// </summary>
        private static readonly Dictionary<(string, string), string> junctionHarvestEnds = new Dictionary<(string, string), string>()
            { { ("Activiteit", "Document"), "Activiteit" }
            , { ("Activiteit", "Reservering"), "Activiteit" }
            , { ("Activiteit", "Toezegging"), "Toezegging" }
            , { ("Activiteit", "Zaak"), "Activiteit" }
            , { ("Agendapunt", "Document"), "Agendapunt" }
            , { ("Agendapunt", "Zaak"), "Zaak" }
            , { ("Besluit", "Zaak"), "Zaak" }
            , { ("Document", "Kamerstukdossier"), "Kamerstukdossier" }
            , { ("Document", "Zaak"), "Zaak" }
            , { ("Kamerstukdossier", "Zaak"), "Kamerstukdossier" }
            , { ("Reservering", "Zaal"), "Zaal" }
            };

        /// <summary>
        /// Date the driver was created, built from year, month and day only. The time is midnight
        /// and the DateTimeKind is Unspecified, so the value carries no time zone.
        /// </summary>
        private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2026, 8, 27);
        /// <summary>
        /// Date of the driver's last full review, built the same way as DRIVER_CREATED_ON: midnight
        /// with DateTimeKind.Unspecified. It holds the same date as that field.
        /// </summary>
        private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 8, 27);
        }
    }
