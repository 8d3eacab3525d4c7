/*
 * Exposes the open parliamentary register as an OData v4 data source: the service metadata becomes
 * a table per readable entity set in schema Data, key-less collection relationships become
 * junction tables read by expanding from one end, and six id-based table functions in schema
 * Resources fetch file contents. RegisterDataContainerMetadata drives registration in a fixed
 * order: tables, then junction tables, then foreign keys, then resource functions. The instance
 * state it fills, collectionNavigations and junctionTables, is later read by the row reader, the
 * always-applied filters and the SyncFeed walk. Junction reads are flattened from expanded parent
 * rows into key pairs, and withdrawn rows are filtered out unless exclude-deleted-rows is off. A
 * nested tree source lists documents with contents by dossier number range and by year, month and
 * kind, and reports which listed folders changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using global::Draritix.Data.Providers.FileManagement;

using Draritix;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Text;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.TweedeKamerV2;

/// <summary>
/// Driver providing database objects for the Gegevensmagazijn of the Tweede Kamer, the House of Representatives of the Netherlands.
/// </summary>
/// <remarks>
/// The interface is OData version 4. Each entity type is offered as a table with a Dutch plural name in the schema Data,
/// such as Data.Zaken for Zaak. The contents of photos, logos, documents, publications and reports are offered as table
/// functions in the schema Resources.
///
/// Records are withdrawn, not removed: nearly every table has the flag Verwijderd. With the driver attribute
/// exclude-deleted-rows, which is on by default, withdrawn rows are left out of every table.
///
/// Relationships that carry no key on either side are offered as junction tables, read by expanding the relationship
/// from one of its ends.
///
/// The service declares an entity set ToegezegdAan that answers HTTP 404 on every direct access; it is left out of the model.
///
/// The documents are also offered as a read-only file tree, by parliamentary dossier and by year, month and kind of document.
/// </remarks>
[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class TweedeKamerV2Provider : ODataV4ProviderBase, IFileManagementProvider
{
    /// <summary>
    /// Catalog under which every table, junction table and table function is qualified. MainCatalog
    /// returns it, and the file tree's qualified names such as TweedeKamer.Data.Documenten start
    /// with it, so renaming it means changing those constants too.
    /// </summary>
    private const string CATALOG = "TweedeKamer";

    /// <summary>
    /// Schema of the id-based table functions; GetDataForAddedApplicationTables recognises its own
    /// functions by this schema together with a name listed in resourceTablesWithEndpoints, and
    /// hands everything else to the base class.
    /// </summary>
    private const string RESOURCES_SCHEMA_NAME = "Resources";
    /// <summary>
    /// Schema of the entity tables and of the junction tables; every foreign key definition built
    /// in AddForeignKeys points into this schema, so a referenced table must be registered here to
    /// be found.
    /// </summary>
    private const string DATA_SCHEMA_NAME = "Data";

    /// <summary>
    /// Base URL of the SyncFeed.
    /// </summary>
    private const string SYNC_FEED_BASE_URL = "https://gegevensmagazijn.tweedekamer.nl/SyncFeed/2.0/";

    private static readonly DateTime DRIVER_CREATED_ON = new(2026, 8, 27);
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new(2026, 8, 27);

    /// <summary>
    /// Predefined code value tables, deserialized on the first request and then kept for the life
    /// of the instance; null means not loaded yet.
    /// </summary>
    private PredefinedDomains predefinedDomains;

    /// <summary>
    /// Lock object for the double-checked load in GetPredefinedCodeValueTables, so that only one
    /// thread deserializes the embedded JSON.
    /// </summary>
    private readonly object predefinedDomainsDoubleCheckedLocker = new();

    /// <summary>
    /// The foreign keys.
    /// </summary>
    /// <remarks>
    /// Referencing table, referencing column, referenced table. The key is described rather than enforced by the register.
    /// </remarks>
    private static readonly (string ReferencingTable, string Column, string ReferencedTable)[] FOREIGN_KEYS =
    [
        ("Persooncontactinformatie", "Persoon_Id", "Personen"),
        ("PersoonGeschenken", "Persoon_Id", "Personen"),
        ("PersoonLoopbanen", "Persoon_Id", "Personen"),
        ("PersoonNevenfuncties", "Persoon_Id", "Personen"),
        ("Persoonnevenfunctieinkomsten", "Nevenfunctie_Id", "PersoonNevenfuncties"),
        ("Persoononderwijs", "Persoon_Id", "Personen"),
        ("PersoonReizen", "Persoon_Id", "Personen"),
        ("CommissieZetels", "Commissie_Id", "Commissies"),
        ("CommissieZetelVastePersonen", "CommissieZetel_Id", "CommissieZetels"),
        ("CommissieZetelVastePersonen", "Persoon_Id", "Personen"),
        ("CommissieZetelVasteVacatures", "CommissieZetel_Id", "CommissieZetels"),
        ("CommissieZetelVasteVacatures", "Fractie_Id", "Fracties"),
        ("CommissieZetelVervangerPersonen", "CommissieZetel_Id", "CommissieZetels"),
        ("CommissieZetelVervangerPersonen", "Persoon_Id", "Personen"),
        ("CommissieZetelVervangerVacatures", "CommissieZetel_Id", "CommissieZetels"),
        ("CommissieZetelVervangerVacatures", "Fractie_Id", "Fracties"),
        ("FractieZetels", "Fractie_Id", "Fracties"),
        ("FractieZetelPersonen", "FractieZetel_Id", "FractieZetels"),
        ("FractieZetelPersonen", "Persoon_Id", "Personen"),
        ("FractieZetelVacatures", "FractieZetel_Id", "FractieZetels"),
        ("ActiviteitActoren", "Activiteit_Id", "Activiteiten"),
        ("ActiviteitActoren", "Commissie_Id", "Commissies"),
        ("ActiviteitActoren", "Fractie_Id", "Fracties"),
        ("Agendapunten", "Activiteit_Id", "Activiteiten"),
        ("Besluiten", "Agendapunt_Id", "Agendapunten"),
        ("Stemmingen", "Besluit_Id", "Besluiten"),
        ("Stemmingen", "Fractie_Id", "Fracties"),
        ("ZaakActoren", "Fractie_Id", "Fracties"),
        ("ZaakActoren", "Zaak_Id", "Zaken"),
        ("DocumentActoren", "Commissie_Id", "Commissies"),
        ("DocumentActoren", "Document_Id", "Documenten"),
        ("DocumentActoren", "Fractie_Id", "Fracties"),
        ("Documenten", "HuidigeDocumentVersie_Id", "DocumentVersies"),
        ("DocumentVersies", "Document_Id", "Documenten"),
        ("Documentpublicatiemetadata", "DocumentVersie_Id", "DocumentVersies"),
        ("Verslagen", "Vergadering_Id", "Vergaderingen"),
        ("ActiviteitDocumenten", "Activiteit_Id", "Activiteiten"),
        ("ActiviteitDocumenten", "Document_Id", "Documenten"),
        ("ActiviteitReserveringen", "Activiteit_Id", "Activiteiten"),
        ("ActiviteitReserveringen", "Reservering_Id", "Reserveringen"),
        ("ActiviteitVervangenDoor", "Activiteit_Id", "Activiteiten"),
        ("ActiviteitVervangenDoor", "VervangenDoor_Id", "Activiteiten"),
        ("ActiviteitVervangenVanuit", "Activiteit_Id", "Activiteiten"),
        ("ActiviteitVervangenVanuit", "VervangenVanuit_Id", "Activiteiten"),
        ("ActiviteitVoortgezetIn", "Activiteit_Id", "Activiteiten"),
        ("ActiviteitVoortgezetIn", "VoortgezetIn_Id", "Activiteiten"),
        ("ActiviteitVoortgezetVanuit", "Activiteit_Id", "Activiteiten"),
        ("ActiviteitVoortgezetVanuit", "VoortgezetVanuit_Id", "Activiteiten"),
        ("ActiviteitZaken", "Activiteit_Id", "Activiteiten"),
        ("ActiviteitZaken", "Zaak_Id", "Zaken"),
        ("AgendapuntDocumenten", "Agendapunt_Id", "Agendapunten"),
        ("AgendapuntDocumenten", "Document_Id", "Documenten"),
        ("DocumentBijlageDocumenten", "Document_Id", "Documenten"),
        ("DocumentBijlageDocumenten", "BijlageDocument_Id", "Documenten"),
        ("DocumentBronDocument", "Document_Id", "Documenten"),
        ("DocumentBronDocument", "BronDocument_Id", "Documenten"),
        ("KamerstukdossierDocumenten", "Kamerstukdossier_Id", "Kamerstukdossiers"),
        ("KamerstukdossierDocumenten", "Document_Id", "Documenten"),
        ("KamerstukdossierZaken", "Kamerstukdossier_Id", "Kamerstukdossiers"),
        ("KamerstukdossierZaken", "Zaak_Id", "Zaken"),
        ("ToezeggingActiviteiten", "Toezegging_Id", "Toezeggingen"),
        ("ToezeggingActiviteiten", "Activiteit_Id", "Activiteiten"),
        ("ToezeggingIsAangevuldVanuit", "Toezegging_Id", "Toezeggingen"),
        ("ToezeggingIsAangevuldVanuit", "IsAangevuldVanuit_Id", "Toezeggingen"),
        ("ToezeggingIsAanvullingOp", "Toezegging_Id", "Toezeggingen"),
        ("ToezeggingIsAanvullingOp", "IsAanvullingOp_Id", "Toezeggingen"),
        ("ToezeggingIsGewijzigdDoor", "Toezegging_Id", "Toezeggingen"),
        ("ToezeggingIsGewijzigdDoor", "IsGewijzigdDoor_Id", "Toezeggingen"),
        ("ToezeggingIsHerhaaldDoor", "Toezegging_Id", "Toezeggingen"),
        ("ToezeggingIsHerhaaldDoor", "IsHerhaaldDoor_Id", "Toezeggingen"),
        ("ToezeggingIsHerhalingVan", "Toezegging_Id", "Toezeggingen"),
        ("ToezeggingIsHerhalingVan", "IsHerhalingVan_Id", "Toezeggingen"),
        ("ToezeggingIsWijzigingVan", "Toezegging_Id", "Toezeggingen"),
        ("ToezeggingIsWijzigingVan", "IsWijzigingVan_Id", "Toezeggingen"),
        ("ToezeggingKamerbriefNakomingen", "KamerbriefNakoming_Id", "Documenten"),
        ("ZaakAgendapunten", "Zaak_Id", "Zaken"),
        ("ZaakAgendapunten", "Agendapunt_Id", "Agendapunten"),
        ("ZaakBesluiten", "Zaak_Id", "Zaken"),
        ("ZaakBesluiten", "Besluit_Id", "Besluiten"),
        ("ZaakDocumenten", "Zaak_Id", "Zaken"),
        ("ZaakDocumenten", "Document_Id", "Documenten"),
        ("ZaakGerelateerdNaar", "Zaak_Id", "Zaken"),
        ("ZaakGerelateerdNaar", "GerelateerdNaar_Id", "Zaken"),
        ("ZaakGerelateerdVanuit", "Zaak_Id", "Zaken"),
        ("ZaakGerelateerdVanuit", "GerelateerdVanuit_Id", "Zaken"),
        ("ZaakVervangenDoor", "Zaak_Id", "Zaken"),
        ("ZaakVervangenDoor", "VervangenDoor_Id", "Zaken"),
        ("ZaakVervangenVanuit", "Zaak_Id", "Zaken"),
        ("ZaakVervangenVanuit", "VervangenVanuit_Id", "Zaken"),
        ("ZaalReserveringen", "Zaal_Id", "Zalen"),
        ("ZaalReserveringen", "Reservering_Id", "Reserveringen"),
    ];

    /// <summary>
    /// The foreign keys whose referenced row can be a withdrawn record, which is hidden by default.
    /// </summary>
    private static readonly (string ReferencingTable, string Column, string ReferencedTable, string ReferencedKind)[]
        TEXTUAL_FOREIGN_KEYS =
        [
            ("Commissiecontactinformatie", "Commissie_Id", "Commissies", "committee"),
            ("Activiteiten", "VoortouwCommissie_Id", "Commissies", "committee"),
            ("ActiviteitActoren", "Persoon_Id", "Personen", "person"),
            ("Stemmingen", "Persoon_Id", "Personen", "person"),
            ("ZaakActoren", "Commissie_Id", "Commissies", "committee"),
            ("ZaakActoren", "Persoon_Id", "Personen", "person"),
            ("DocumentActoren", "Persoon_Id", "Personen", "person"),
            ("DocumentPublicaties", "DocumentVersie_Id", "DocumentVersies", "document version"),
            ("ToezeggingKamerbriefNakomingen", "Toezegging_Id", "Toezeggingen", "undertaking"),
        ];

    /// <summary>
    /// The foreign keys that follow from the name of the column, but that the register does not state.
    /// </summary>
    private static readonly (string ReferencingTable, string Column, string ReferencedTable, string ReferencedColumn)[]
        CANDIDATE_FOREIGN_KEYS =
        [
            ("Toezeggingen", "ActiviteitNummer", "Activiteiten", "Nummer"),
        ];

    /// <summary>
    /// Gets the specific glossary of this data product.
    /// </summary>
    private static readonly ProviderGlossary glossary =
        new(
        [
            new("Gegevensmagazijn"
                , "The open data register of the Tweede Kamer, the Dutch House of Representatives, holding its parliamentary process since 2008."
                , $"The Gegevensmagazijn, Dutch for data warehouse, is one public register of everything the House records about its work: members and parliamentary groups, committees, cases, documents, activities, decisions, votes and commitments of ministers. It needs no log-on and is read-only. The register is one flat set of entity types linked by ids; most of it comes from the parliamentary system of the House and starts on 1 September 2008, with older records only when an activity after that date refers to them. Entity names are Dutch and are kept as such; the driver offers each entity type as a table with a Dutch plural name in the schema {DATA_SCHEMA_NAME}, such as {DATA_SCHEMA_NAME}.Zaken for Zaak.")

            , new("Kamer"
                , "Which chamber of the Dutch parliament a record concerns: the Tweede Kamer, the Eerste Kamer (Senate), or both."
                , "The Dutch parliament has two chambers: the Tweede Kamer, the House of Representatives, and the Eerste Kamer, the Senate. The register belongs to the Tweede Kamer, but cases, documents, dossiers and activities can concern the Eerste Kamer or both chambers, and say so in their column Kamer. Members of the Eerste Kamer can appear as persons as well (column Kamer of Data.Zaken, Data.Documenten, Data.Kamerstukdossiers and Data.Activiteiten).")

            , new("Vergaderjaar"
                , "The parliamentary session year, which starts on the third Tuesday of September and so spans two calendar years."
                , "The House organises its work in session years that open on the third Tuesday of September. Cases, documents, activities and meetings record the session year in which they were submitted or held, and parliamentary papers are cited by it. A count or report per year of parliament therefore groups on this column rather than on the calendar year (column Vergaderjaar of Data.Zaken, Data.Documenten, Data.Activiteiten and Data.Vergaderingen).")

            , new("Persoon"
                , "A person known to the House: a current or former member of the Tweede Kamer or the Eerste Kamer, with personal and career details."
                , "A person has a name with initials, prefix and titles, a gender, a date and place of birth, a place of residence and a function, being member of the Tweede Kamer, former member or member of the Eerste Kamer, plus a photo. Around the person the register keeps education, career, contact details, side activities and their income, gifts received, and trips with their destination, purpose and who paid for them. Persons are linked to the seats they held in groups and committees, to their votes, and to the cases, documents and activities in which they played a role (tables Data.Personen, Data.PersoonGeschenken and Data.PersoonReizen, table function Resources.PersoonResourcesById for the photo).")

            , new("Nevenfunctie"
                , "A side activity of a member next to the membership, recorded as paid, unpaid or reimbursed, with the income it yields."
                , "The register lists the positions that members hold outside parliament. Each side activity has a description, whether it is paid, unpaid or only reimbursed, a period from and to, and whether it is still active. The income from a side activity is recorded per year, with the amount, whether it is gross, net or unknown, and how often it is received. Together with the gifts and trips this shows the outside interests of a member (tables Data.PersoonNevenfuncties and Data.PersoonNevenfunctieInkomsten).")

            , new("Fractie"
                , "A parliamentary group of members in the House, usually of one party, with its seats, the votes it received and its period of activity."
                , "A group has a name and abbreviation in Dutch and English, the number of seats it holds and the number of votes it received in the election, and the dates it became active and, when it ended, inactive. Groups cast votes, appear as actors on cases, documents and activities, and receive commitments of ministers. Their logo is available as a file (table Data.Fracties, table function Resources.FractieResourcesById).")

            , new("Fractiezetel"
                , "One seat of a parliamentary group, occupied over time by persons, each for a period and as member or group chair, or vacant."
                , "Membership of a group is modelled through seats rather than directly on the person. Each seat of a group is held by a sequence of persons, each with a start date, an end date and a function, being Lid (member) or Fractievoorzitter (chair of the group), and can be vacant in between. This keeps the history: who sat for which group on a given day follows from the periods (tables Data.FractieZetels, Data.FractieZetelPersonen and Data.FractieZetelVacatures).")

            , new("Commissie"
                , "A committee of the House, such as a standing committee, a temporary committee or a delegation, with its seats and members."
                , "The register distinguishes standing, temporary, general and other committees and delegations to international meetings, each with names in Dutch and English, an abbreviation and an active period. Like groups, committees have seats; each seat has a permanent holder and a substitute, each for a period and with a function such as Voorzitter (chair), Ondervoorzitter (vice chair), Lid (member) or Plv. lid (substitute member), and either can be vacant. A committee can lead activities and cases as the lead committee (tables Data.Commissies, Data.CommissieZetels, Data.CommissieZetelVastePersonen and Data.CommissieZetelVervangerPersonen).")

            , new("Zaak"
                , "A matter in the parliamentary process, such as a bill, motion, amendment, written question or letter, followed from submission to completion."
                , "The case is the spine of the register: it ties together the documents, activities, agenda items and decisions about one matter. A case has a number, one of about forty kinds, a title, a subject, a date, a session year and a flag that tells whether it has been dealt with. Cases relate to each other, for instance when one replaces another. A case can belong to one or more Kamerstukdossiers and has actors, such as the member who submitted it or the committee in the lead. Withdrawn cases stay in the register marked as deleted (table Data.Zaken).")

            , new("Kabinetsappreciatie"
                , "The opinion of the government on a motion or amendment, such as left to the House, advised against, or adopted."
                , "The government can give its view on a motion or amendment before the House decides on it. The register records that view on the case, with values such as Oordeel Kamer (left to the judgement of the House), Ontraden (advised against), Ontraden, tenzij gewijzigd (advised against unless amended), Overgenomen (taken over) and Overbodig (superfluous), and values for an opinion that is still to come or not available, for instance for motions from before April 2019 (column Kabinetsappreciatie of Data.Zaken).")

            , new("Actor"
                , "A person, parliamentary group or committee in a role on a case, document or activity, such as submitter, signatory or lead committee."
                , "Cases, documents and activities record who was involved and how as actors. An actor names a person, a group or a committee, and keeps the name and group as they were at the time. The roles differ per kind of record: on a case for instance Indiener (submitter), Medeindiener (co-submitter), Gericht aan (addressed to), Rapporteur, Voortouwcommissie (lead committee) and Volgcommissie (following committee); on a document Afzender (sender), Eerste ondertekenaar (first signatory) and Mede ondertekenaar (co-signatory); on an activity for instance Deelnemer (participant), Aanvrager (requester) or Bewindspersoon (minister) (tables Data.ZaakActoren, Data.DocumentActoren and Data.ActiviteitActoren).")

            , new("Document"
                , "A paper in the parliamentary process, such as a letter of the government, a bill, a motion, a report or an agenda, with its file."
                , "A document has a document number, one of over a hundred kinds, a title, a subject, a date and a session year, and, when it is part of a parliamentary dossier, a sequence number within that dossier and a citation title. Documents are linked to cases, activities, agenda items and dossiers, and to each other as attachment and source. The file itself, mostly a PDF, is fetched separately and is answered by the current version of the document (tables Data.Documenten and Data.DocumentActoren, table function Resources.DocumentResourcesById).")

            , new("DocumentVersie"
                , "One version of the file of a document, with its version number, format and size; a document points at its current version."
                , "When a document is replaced, the earlier file is kept as an older version and the document points at the newest one. Each version can have publications, which are renditions of the paper as published officially, in PDF, XML, HTML or ODT, together with metadata in XML. The XML rendition is far smaller than the PDF and suits reading the full text (tables Data.DocumentVersies and Data.DocumentPublicaties, table functions Resources.DocumentPublicatieResourcesById and Resources.DocumentPublicatieMetadataResourcesById).")

            , new("Kamerstukdossier"
                , "A parliamentary dossier: the numbered series of papers on one subject, such as a bill or a budget, by which papers are cited."
                , "Parliamentary papers are cited by the number of their dossier and the sequence number within it, so a dossier holds everything published on one bill, budget or subject over the years. A dossier has a number, an addition that for budgets names the budget chapter, a title, a citation title, the number of documents it holds and a flag that tells whether it is closed. It is linked to its documents and to the cases it concerns, both many to many (table Data.Kamerstukdossiers).")

            , new("Activiteit"
                , "Something on the calendar of the House: a debate, committee meeting, hearing, round-table, vote or working visit."
                , "An activity has a kind, of which there are over forty, a subject, a date or period, a start and end time, a location and a status: Gepland (planned), Uitgevoerd (held), Verplaatst (moved), Geannuleerd (cancelled) or Vervallen (lapsed). It can be closed to the public, is led by a committee, and has actors, agenda items, related cases and documents, and room reservations. An activity can be continued in, or replaced by, another activity, and both directions are recorded (table Data.Activiteiten).")

            , new("Agendapunt"
                , "One item on the agenda of an activity, with its subject, order and times, linked to the cases and documents it deals with."
                , "The agenda of an activity is a list of items, each with a number, a subject, a position and, where known, a start and end time. Items carry the cases and documents discussed under them, and the decisions taken on them are recorded per item. This is the bridge from the calendar to the outcome: activity, agenda item, decision, vote (table Data.Agendapunten).")

            , new("Besluit"
                , "A decision taken on an agenda item about one or more cases, such as adopting a motion or scheduling a debate, with its votes."
                , "A decision belongs to an agenda item and concerns one or more cases. It has a kind, of which there are over a hundred, ranging from procedural choices such as postponing or scheduling to the outcome of a vote, a text, a position within the item and a status: Besluit (decided), Voorstel (proposal), Concept voorstel (draft proposal) or Nog te verwerken besluit (decision still to be processed). When the decision was put to a vote, the votes cast are recorded with it (table Data.Besluiten).")

            , new("Stemming"
                , "One vote cast on a decision, by a parliamentary group as a whole or by a single member: for, against, or not taking part."
                , "A decision can be voted on by show of hands or by roll call. A vote per group names the group and its size, so the number of seats behind each side can be added up; in a roll call every member votes separately and each vote names the person as well as the group. The kind is Voor (for), Tegen (against) or Niet deelgenomen (did not take part). A vote later recorded as cast in error is marked with the flag Vergissing (table Data.Stemmingen).")

            , new("Toezegging"
                , "A commitment made by a minister or state secretary to the House during an activity, followed until it is fulfilled."
                , "During debates, ministers often promise to send information or take a step. The register records each commitment with its number, text, the minister or state secretary with function and ministry, the activity in which it was made, and to which members or groups it was made. Its status is Openstaand (open), Deels Afgedaan (partly dealt with), Afgedaan (dealt with) or Vervallen (lapsed), and the date of fulfilment and the letter that fulfils it are kept. Commitments can repeat, change or supplement earlier ones; the register starts in September 2022 (table Data.Toezeggingen).")

            , new("Vergadering"
                , "A sitting of the plenary House or of a committee, for which a report of the proceedings is made."
                , "A sitting has a kind, Plenair (plenary) or Commissie (committee), a title, a number within the session year, a date, a start and end time and a room. It is the unit for which the report of what was said is published, and it is recorded apart from the activities that planned the work (tables Data.Vergaderingen and Data.Verslagen).")

            , new("Verslag"
                , "The report of what was said in a sitting, published in stages from a skeleton to a corrected text, as an XML file."
                , "Reports are available from June 2013. A sitting can have several reports, each of a kind: Voorpublicatie (preliminary publication), Tussenpublicatie (interim publication) or Eindpublicatie (final publication). Each report also has a status: Casco (skeleton), Ongecorrigeerd (uncorrected), Gecorrigeerd (corrected) or Gerectificeerd (rectified after publication). The text itself is an XML file fetched separately (table Data.Verslagen, table function Resources.VerslagResourcesById).")

            , new("Reservering"
                , "The booking of a room of the House for an activity."
                , "Activities that take place in the building of the House book one of its rooms. A reservation links an activity to a room, and a room has a name; together they show where and how intensively the rooms are used (tables Data.Reserveringen and Data.Zalen).")

            , new("Verwijderd"
                , "The flag that marks a record withdrawn from the source system; such a record remains in the register as an empty placeholder."
                , "Records are never removed from the register. When the source system deletes one, it stays with the flag Verwijderd set and most of its content empty, so a copy kept elsewhere can learn that it should drop the record. Nearly every entity type has this column. A query about the current state of parliament should leave these rows out; the driver can exclude them for every table at once (column Verwijderd of nearly every table in schema Data).")

            , new("GewijzigdOp"
                , "When a record was last created or changed in the source system, next to ApiGewijzigdOp, when that change reached the register."
                , "Every record carries two moments. GewijzigdOp is the moment of the change in the system where the record is maintained; ApiGewijzigdOp is the moment that change became visible in the Gegevensmagazijn, which can be later. To pick up changes since a previous read, filter on ApiGewijzigdOp, since a change can arrive in the register well after it was made at the source (columns GewijzigdOp and ApiGewijzigdOp of every table in schema Data).")

            , new("SyncFeed"
                , "A second interface of the register that publishes every change as an entry of an Atom feed, to keep a copy up to date."
                , "Next to the OData interface, the Gegevensmagazijn offers the SyncFeed: an Atom feed of all additions, changes and withdrawals in the order they reached the register, which a client reads page by page from the last position it saw. A withdrawal appears as an entry marked deleted without content. The feed still uses the names of the older version 4 of the information model, which differ from the current OData names in several dozen properties.")
        ]);

    /// <summary>
    /// The Dutch plural names of the entity types, maintained by hand.
    /// </summary>
    /// <remarks>
    /// A null value means the entity type is offered under its singular name.
    /// </remarks>
    [System.ComponentModel.Localizable(false)]
    private static readonly Dictionary<string, string> pluralNames = new(StringComparer.OrdinalIgnoreCase)
    {
        { "Activiteit", "Activiteiten" },
        { "ActiviteitActor", "ActiviteitActoren" },
        { "Agendapunt", "Agendapunten" },
        { "Besluit", "Besluiten" },
        { "BijlageDocument", "BijlageDocumenten" },
        { "Commissie", "Commissies" },
        { "CommissieContactinformatie", null },
        { "CommissieZetel", "CommissieZetels" },
        { "CommissieZetelVastPersoon", "CommissieZetelVastePersonen" },
        { "CommissieZetelVastVacature", "CommissieZetelVasteVacatures" },
        { "CommissieZetelVervangerPersoon", "CommissieZetelVervangerPersonen" },
        { "CommissieZetelVervangerVacature", "CommissieZetelVervangerVacatures" },
        { "Document", "Documenten" },
        { "DocumentActor", "DocumentActoren" },
        { "DocumentPublicatie", "DocumentPublicaties" },
        { "DocumentPublicatieMetadata", null },
        { "DocumentVersie", "DocumentVersies" },
        { "Fractie", "Fracties" },
        { "FractieZetel", "FractieZetels" },
        { "FractieZetelPersoon", "FractieZetelPersonen" },
        { "FractieZetelVacature", "FractieZetelVacatures" },
        { "KamerbriefNakoming", "KamerbriefNakomingen" },
        { "Kamerstukdossier", "Kamerstukdossiers" },
        { "Persoon", "Personen" },
        { "PersoonContactInformatie", null },
        { "PersoonGeschenk", "PersoonGeschenken" },
        { "PersoonLoopbaan", "PersoonLoopbanen" },
        { "PersoonNevenfunctie", "PersoonNevenfuncties" },
        { "PersoonNevenfunctieInkomsten", null },
        { "PersoonOnderwijs", null },
        { "PersoonReis", "PersoonReizen" },
        { "Reservering", "Reserveringen" },
        { "Stemming", "Stemmingen" },
        { "ToegezegdAan", null },
        { "Toezegging", "Toezeggingen" },
        { "Vergadering", "Vergaderingen" },
        { "Verslag", "Verslagen" },
        { "Zaak", "Zaken" },
        { "ZaakActor", "ZaakActoren" },
        { "Zaal", "Zalen" },
    };

    /// <summary>
    /// The resource table functions with the path of their endpoint below the service.
    /// </summary>
    private static readonly Dictionary<string, string> resourceTablesWithEndpoints = new(StringComparer.OrdinalIgnoreCase)
    {
        { "PersoonResourcesById", "Persoon({id})/resource" },
        { "FractieResourcesById", "Fractie({id})/resource" },
        { "DocumentResourcesById", "Document({id})/resource" },
        { "DocumentPublicatieResourcesById", "DocumentPublicatie({id})/resource" },
        { "DocumentPublicatieMetadataResourcesById", "DocumentPublicatieMetadata({id})/resource" },
        { "VerslagResourcesById", "Verslag({id})/resource" },
    };

    /// <summary>
    /// The foreign key column names that derivation from the navigation property names gets wrong.
    /// </summary>
    private static readonly Dictionary<(string EntityTypeName, string NavigationPropertyName), string>
        foreignKeyColumnNameOverrides = new()
        {
            {
                ("PersoonNevenfunctieInkomsten", "PersoonNevenfunctie"),
                "Nevenfunctie_Id"
            },
            {
                ("PersoonNevenfunctie", "PersoonNevenfunctieInkomsten"),
                "Nevenfunctie_Id"
            },
            {
                ("Commissie", "Activiteit"),
                "VoortouwCommissie_Id"
            },
        };

    /// <summary>
    /// For relationships that carry no key on either side and are declared from both ends, the end from
    /// which the relationship is read.
    /// </summary>
    /// <remarks>
    /// The key holds the two entity type names in ordinal order. Pairs not listed are read from the first end.
    /// </remarks>
    private static readonly Dictionary<(string Left, string Right), string> junctionHarvestEnds = new()
    {
        { ("Activiteit", "Document"), "Activiteit" },
        { ("Activiteit", "Reservering"), "Activiteit" },
        { ("Activiteit", "Toezegging"), "Toezegging" },
        { ("Activiteit", "Zaak"), "Activiteit" },
        { ("Agendapunt", "Document"), "Agendapunt" },
        { ("Agendapunt", "Zaak"), "Zaak" },
        { ("Besluit", "Zaak"), "Zaak" },
        { ("Document", "Kamerstukdossier"), "Kamerstukdossier" },
        { ("Document", "Zaak"), "Zaak" },
        { ("Kamerstukdossier", "Zaak"), "Kamerstukdossier" },
        { ("Reservering", "Zaal"), "Zaal" },
    };

    /// <summary>
    /// A registered junction table with the place of its relationship in the service.
    /// </summary>
    internal sealed record JunctionTableInfo(
        string ParentPath,
        string NavigationName,
        string ParentColumnName,
        string ChildColumnName,
        string HarvestedFrom,
        string HarvestedTo);

    /// <summary>
    /// Gets the driver configuration.
    /// </summary>
    protected override HttpWorkerConfig HttpWorkerConfig { get; } = new TweedeKamerV2HttpWorkerConfig();

    /// <summary>
    /// HTTP configuration of this driver.
    /// </summary>
    internal class TweedeKamerV2HttpWorkerConfig : HttpWorkerConfig
    {
        /// <summary>
        /// The data is public, so the disk cache is not encrypted.
        /// </summary>
        public override bool EncryptHttpDiskCache => false;

        /// <summary>
        /// Maximum length of a URL accepted by the service.
        /// </summary>
        public override int GetDefaultMaxAcceptedUrlLength()
        {
            // Caps request URLs at 7000 characters. Filters travel in the query string, so long
            // filters, such as the In filter of up to a hundred document keys the file tree
            // builds, count toward this cap.
            return 7000;
        }
    }

    /// <summary>
    /// Navigation properties are not enumerated.
    /// </summary>
    protected override bool EnumerateNavigationProperties
    {
        get
        {
            // Returning false keeps navigation properties out of the base enumeration; the
            // collection relationships reach the model through the junction tables registered in
            // RegisterJunctionTables instead.
            return false;
        }
    }

    /// <summary>
    /// Navigation property bindings are not enumerated.
    /// </summary>
    protected override bool EnumerateNavigationPropertyBindings
    {
        get
        {
            // Bindings are not enumerated either, matching the choice for the navigation
            // properties themselves.
            return false;
        }
    }

    /// <summary>
    /// Single-valued navigation properties are not flattened.
    /// </summary>
    protected override bool FlattenSingleValuedNavigationProperties
    {
        get
        {
            // Single-valued relationships stay as their key columns, such as Besluit_Id on
            // Stemmingen, which the hand-kept foreign key lists describe.
            return false;
        }
    }

    /// <summary>
    /// Whether rows withdrawn from the register are excluded.
    /// </summary>
    public bool ExcludeDeletedRows { get; set; } = true;

    /// <summary>
    /// Column marking a record withdrawn from the register.
    /// </summary>
    private const string COLUMN_DELETED = "Verwijderd";

    /// <summary>
    /// The entity sets that the service declares, but that answer HTTP 404 on every direct access.
    /// </summary>
    private static readonly HashSet<string> entitySetsNotReadableDirectly =
        new(StringComparer.OrdinalIgnoreCase)
        {
            "ToegezegdAan",
        };

    /// <summary>
    /// Initializes an instance of this driver.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    public TweedeKamerV2Provider(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        : base(
            owner,
            executionOptions,
            sqlExecutionStep)
    {
    }

    /// <summary>
    /// Adds the foreign keys to the registered tables.
    /// </summary>
    private void AddForeignKeys(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata)
    {
        // Merges the three lists into pairs of referencing table and definition and groups them by
        // table, because the assignment below replaces a table's whole key array: a table in more
        // than one list, such as ZaakActoren, must get all its keys at once. Names add the column
        // and a suffix per list, for example Stemmingen_Besluit_Id_fk, ZaakActoren_Persoon_Id_txt
        // and Toezeggingen_ActiviteitNummer_cnd; declared and textual keys point at Id, candidate
        // keys at their listed column.
        foreach (var group in FOREIGN_KEYS.Select(
                        f =>
                            (f.ReferencingTable
                             , new ForeignKeyDefinition(
                                f.ReferencingTable + "_" + f.Column + "_fk"
                                , [f.Column]
                                , DATA_SCHEMA_NAME
                                , f.ReferencedTable
                                , ["Id"]
                                , KeyGuarantee.Declared)))
                    .Concat(
                        TEXTUAL_FOREIGN_KEYS.Select(
                            f => (f.ReferencingTable
                                  , new ForeignKeyDefinition(
                                    f.ReferencingTable + "_" + f.Column + "_txt"
                                    , [f.Column]
                                    , DATA_SCHEMA_NAME
                                    , f.ReferencedTable
                                    , ["Id"]
                                    , KeyGuarantee.Declared
                                    , ForeignKeyKind.Textual
                                    , $"Holds for every {f.ReferencedKind} that is read. A {f.ReferencedKind} the register has withdrawn is hidden by default, so a row that refers to one finds none unless withdrawn rows are included."))))
                    .Concat(
                        CANDIDATE_FOREIGN_KEYS.Select(
                            f => (f.ReferencingTable
                                  , new ForeignKeyDefinition(
                                      f.ReferencingTable + "_" + f.Column + "_cnd"
                                      , [f.Column]
                                      , DATA_SCHEMA_NAME
                                      , f.ReferencedTable
                                      , [f.ReferencedColumn]
                                      , KeyGuarantee.Declared
                                      , ForeignKeyKind.Candidate
                                      , "Follows from the name of the column and held in a sample of 1000 filled rows on 2026-10-31; the register does not state it."))))
                    .GroupBy(f => f.ReferencingTable))
        {
            // A table absent from the container, such as a set that failed to build, yields null
            // and receives no keys.
            var objectDefinition =
                dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, CATALOG, DATA_SCHEMA_NAME, group.Key);

            if (objectDefinition != null)
            {
                // Assigning replaces any keys already on the definition with the keys of this
                // group.
                objectDefinition.ForeignKeys = group.Select(f => f.Item2).ToArray();
            }
        }
    }

    /// <summary>
    /// Gets product specific glossary entries.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    public override ProviderGlossary GetGlossary(
            GlobalState owner,
            ExecutionOptions executionOptions)
    {
        // The same static glossary serves every instance; its texts name tables by schema, built
        // from DATA_SCHEMA_NAME.
        return glossary;
    }

    /// <summary>
    /// Plural name of an entity type, or the singular name when no plural name is listed.
    /// </summary>
    private static string GetPluralName(string singularName, HashSet<string> namesConsulted)
    {
        // Looks the singular name up case-insensitively; only listed names are recorded as
        // consulted, so entries with a null plural also count as used in the dead-entry check.
        if (pluralNames.TryGetValue(singularName, out var pluralName))
        {
            namesConsulted.Add(singularName);

            // A null plural keeps the singular: PersoonOnderwijs stays PersoonOnderwijs, while
            // Zaak becomes Zaken.
            return pluralName ?? singularName;
        }

        // Unlisted names pass through unchanged and are not recorded.
        return singularName;
    }

    /// <summary>
    /// Driver catalog.
    /// </summary>
    protected override string MainCatalog
    {
        get
        {
            return CATALOG;
        }
    }

    /// <summary>
    /// Foreign key column name for a navigation property when derivation from the names gets it wrong.
    /// </summary>
    /// <param name="entityTypeName">Entity type name.</param>
    /// <param name="navigationPropertyName">Navigation property name.</param>
    protected override string GetForeignKeyColumnNameOverride(
        string entityTypeName,
        string navigationPropertyName)
    {
        // Exact pair lookup, for example (Commissie, Activiteit) gives VoortouwCommissie_Id; the
        // tuple key compares its strings ordinally, so case must match.
        if (!foreignKeyColumnNameOverrides.TryGetValue((entityTypeName, navigationPropertyName), out var columnName))
        {
            // Null means this pair has no override.
            return null;
        }

        return columnName;
    }

    /// <summary>
    /// Name of the driver.
    /// </summary>
    public override string Name
    {
        get
        {
            // Besides identifying the driver, this name is put into every mapped error built by
            // GetErrorFromResponseContent.
            return "TweedeKamerV2";
        }
    }

    /// <summary>
    /// Display name.
    /// </summary>
    public override string DisplayName
    {
        get
        {
            return "Tweede Kamer (NL) v5";
        }
    }

    /// <summary>
    /// Short name.
    /// </summary>
    public override string ShortName
    {
        get
        {
            return "tk2";
        }
    }

    /// <summary>
    /// Abbreviation of the driver.
    /// </summary>
    public override string Abbreviation
    {
        get
        {
            return "tk2";
        }
    }

    /// <summary>
    /// Short name used in resource names.
    /// </summary>
    public override string ShortNameResource
    {
        get
        {
            return "twk";
        }
    }

    /// <summary>
    /// Description of the data product.
    /// </summary>
    public override string Description
    {
        get
        {
            return "{res:fenladex_product_description_tweedekamernl}.";
        }
    }

    /// <summary>
    /// Technical documentation of the driver; none.
    /// </summary>
    public override string Documentation
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// URL with technical documentation on the data product.
    /// </summary>
    public override string PlatformTechnicalDocumentationURL
    {
        get
        {
            return "https://opendata.tweedekamer.nl/";
        }
    }

    /// <summary>
    /// E-mail address of technical support; none.
    /// </summary>
    public override string PlatformTechnicalSupportEmailAddress
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// URL of technical support; none.
    /// </summary>
    public override string PlatformTechnicalSupportUrl
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Phone number of technical support; none.
    /// </summary>
    public override string PlatformTechnicalSupportPhoneNumber
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Discord community of technical support; none.
    /// </summary>
    public override string PlatformTechnicalSupportDiscordCommunity
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// URL with functional documentation on the data product; none.
    /// </summary>
    public override string PlatformFunctionalDocumentationURL
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// E-mail address of functional support; none.
    /// </summary>
    public override string PlatformFunctionalSupportEmailAddress
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// URL of functional support; none.
    /// </summary>
    public override string PlatformFunctionalSupportUrl
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Phone number of functional support; none.
    /// </summary>
    public override string PlatformFunctionalSupportPhoneNumber
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Discord community of functional support; none.
    /// </summary>
    public override string PlatformFunctionalSupportDiscordCommunity
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Documentation URL; none.
    /// </summary>
    public override string DocumentationURL
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// All tables may be used.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="objectDefinition">Table with column definitions.</param>
    /// <param name="queryObject">Query model.</param>
    public override bool IsObjectUseLicensed(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject)
    {
        // Every table may be used; no licence check applies.
        return true;
    }

    /// <summary>
    /// No default user log on code.
    /// </summary>
    public override string DefaultUserLogonCode
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// No default password.
    /// </summary>
    public override string DefaultPassword
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// No user log on code is needed.
    /// </summary>
    public override Editability UserLogonCodeMode
    {
        get
        {
            // The log on code field is read-only, as the register asks for none.
            return Editability.ReadOnly;
        }
    }

    /// <summary>
    /// No password is needed.
    /// </summary>
    public override Editability PasswordMode
    {
        get
        {
            return Editability.ReadOnly;
        }
    }

    /// <summary>
    /// Default connection ID.
    /// </summary>
    public override Guid DefaultConnectionId
    {
        get
        {
            // A constant GUID, so every instance reports the same default connection.
            return new("5b1f0a6e-2c74-4f8d-9a31-7e0c4d6b8f52");
        }
    }

    /// <summary>
    /// No user log on code label.
    /// </summary>
    public override string UserLogOnCodeLabel
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// No password label.
    /// </summary>
    public override string PasswordLabel
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// No password hint.
    /// </summary>
    public override string PasswordHint
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// No user log on code hint.
    /// </summary>
    public override string UserLogonCodeHint
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Icon resource of 16x16.
    /// </summary>
    public override string IconResourceName16
    {
        get
        {
            return "tweedekamernl_16.png";
        }
    }

    /// <summary>
    /// Icon resource of 32x32.
    /// </summary>
    public override string IconResourceName32
    {
        get
        {
            return "tweedekamernl_32.png";
        }
    }

    /// <summary>
    /// Marketplace URL; none.
    /// </summary>
    public override string PlatformMarketplaceUrl
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Download URL; none.
    /// </summary>
    public override string DownloadImplementationURL
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Data product can be used for production.
    /// </summary>
    public override bool IsProductionUseAllowed
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// The register is a public data source.
    /// </summary>
    public override bool IsPublicDataSource
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Whether the product has a community edition.
    /// </summary>
    public override bool IsCommunityEdition
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Whether the maximum number of joins is influenced.
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// No log on is needed.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="credentials">Credentials.</param>
    protected override bool Login(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Credentials credentials)

    {
        // The register asks for no log on, so login succeeds without looking at the credentials.
        return true;
    }

    /// <summary>
    /// Sets the data container ID and the user language.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="context">Additional context.</param>
    protected override void OnAfterOpenInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string context)
    {
        // Base opening runs first; the container id, language and user information below are then
        // set the same way for every connection.
        base.OnAfterOpenInternal(
            owner,
            executionOptions,
            sqlExecutionStep,
            context);

        // The id is a fixed text supplied through a delegate, so every connection of this driver
        // reports the same data container.
        SetDataContainerId(
            owner,
            executionOptions,
            () => "tweedekamerv2");

        // Dutch, matching the Dutch names and values of the register; the same code is passed to
        // the user information below so both agree.
        var userLanguageCode = "nl";

        SetUserLanguageCode(
            owner,
            executionOptions,
            userLanguageCode);

        // Only the language is passed to the user information; the two null arguments carry
        // nothing about a user.
        SetUserInformation(
                owner,
                executionOptions,
                new UserInformation(
                    owner,
                    executionOptions,
                    null,
                    null,
                    userLanguageCode));

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Data container ID is '{DataContainerId}'.",
            messageId: "itgentkv001");
    }

    /// <summary>
    /// Sets the base URL of the OData service.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    public override void CheckUrls(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // The base URL ends with a slash: GetMetadataForDataSet appends $metadata and entity paths
        // directly, and resource reads append paths such as Document({id})/resource, so dropping
        // the slash would break every address.
        SetApiBaseUrl(
            owner,
            executionOptions,
            "https://gegevensmagazijn.tweedekamer.nl/OData/v5/");
    }

    /// <summary>
    /// Configurable driver parameters.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    public override ProviderAttributes GetProviderAttributes(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // Starts from the attributes of the base driver and adds the one attribute of this driver.
        var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

        // The getter and setter delegates read and write ExcludeDeletedRows, so a change takes
        // effect the next time GetAlwaysAppliedODataFilters builds filters; the availability
        // delegate always returns true.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<bool>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(TweedeKamerV2Provider),
                "exclude-deleted-rows",
                null,
                "{res:fenladex_pae_exclude_deleted_rows_desc}",
                null,
                // Always available.
                (_owner, _executionOptions, _sqlExecutionStep) => true,
                (_owner, _executionOptions, _sqlExecutionStep) => ExcludeDeletedRows,
                (_owner, _executionOptions, _sqlExecutionStep, value) => ExcludeDeletedRows = value,
                true,
                true,
                true,
                false,
                ProviderAttributeValueDisplaySecurityLevel.Show,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                false,
                ProviderAttributeValueKind.Text,
                null,
                false)
        );

        return result;
    }

    /// <summary>
    /// Gets the predefined code value table catalog.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    public override PredefinedDomains GetPredefinedCodeValueTables(
            GlobalState owner,
            ExecutionOptions executionOptions)
    {
        // Double-checked load: the unlocked test skips the lock once the catalog is loaded, and
        // the test under the lock stops a thread that waited from deserializing a second time.
        if (predefinedDomains == null)
        {
            lock (predefinedDomainsDoubleCheckedLocker)
            {
                if (predefinedDomains == null)
                {
                    try
                    {
                        // Deserializes the embedded JSON resource with Newtonsoft.Json into the
                        // domain catalog.
                        predefinedDomains =
                            JsonConvert.DeserializeObject<PredefinedDomains>(global::Draritix.Data.Providers.Properties.Resources.tweedekamer_domain_values);
                    }
                    catch (Exception e)
                    {
                        // On a parse failure the raw JSON is attached to the exception data before
                        // rethrowing, so the log shows the text that failed; the bare throw keeps
                        // the original stack trace.
                        e.Data.AddOrKeepUntyped(owner, executionOptions, @"draritix-tkv2-predefined-json", global::Draritix.Data.Providers.Properties.Resources.tweedekamer_domain_values);
                        throw;
                    }

                    // DeserializeObject returns null for input such as the literal null, so an
                    // unusable resource is reported as an error here instead of leaving the field
                    // null and retrying on every later call.
                    if (predefinedDomains == null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgentkv026",
                            "Could not read the predefined code value tables of the Tweede Kamer.");
                    }

                    // Traces how many code value tables the catalog holds, also as the row figure.
                    DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Loaded {predefinedDomains.Values.Count:N0} predefined code value tables.",
                            messageId: "itgentkv027",
                            rows: predefinedDomains.Values.Count);
                }
            }
        }

        return predefinedDomains;
    }

    /// <summary>
    /// Discovery group: public data.
    /// </summary>
    public override Guid DiscoveryGroupId
    {
        get
        {
            return SerializableDatabaseGroup.GroupPublicDataDefaultId;
        }
    }

    /// <summary>
    /// Name of the discovery group.
    /// </summary>
    public override string DiscoveryGroupName
    {
        get
        {
            return "{res:fenladex_public_data}";
        }
    }

    /// <summary>
    /// Sorting order of the discovery group.
    /// </summary>
    public override int DiscoveryGroupSortingOrder
    {
        get
        {
            return 8000;
        }
    }

    /// <summary>
    /// Icon of the discovery group of 16x16.
    /// </summary>
    public override string DiscoveryGroupIconResourceName16
    {
        get
        {
            return "open_data_16.png";
        }
    }

    /// <summary>
    /// Icon of the discovery group of 32x32.
    /// </summary>
    public override string DiscoveryGroupIconResourceName32
    {
        get
        {
            return "open_data_32.png";
        }
    }

    /// <summary>
    /// Sorting order within the discovery group.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder
    {
        get
        {
            return 2402;
        }
    }

    /// <summary>
    /// The collection-valued navigation properties, as entity type name and navigation name separated by a dot.
    /// </summary>
    private readonly HashSet<string> collectionNavigations = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The registered junction tables by fully qualified name.
    /// </summary>
    private readonly Dictionary<string, JunctionTableInfo> junctionTables = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Gets all objects.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="defaultCatalog">Default catalog.</param>
    /// <param name="dataSetUrl">URL to data set, ending on a slash.</param>
    /// <param name="dataContainerMetadata">Accumulator data container.</param>
    private void GetMetadataForDataSet(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string defaultCatalog,
        string dataSetUrl,
        DataContainerMetadata dataContainerMetadata)
    {
        // Guards: the URL is the prefix of every address built below, and the container is the
        // accumulator every table is added to, so neither can be missing.
        if (string.IsNullOrEmpty(dataSetUrl))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgentkv002",
                "Missing data set URL.");
        }

        if (dataContainerMetadata == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgentkv003",
                "Missing data container metadata.");
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Retrieve metadata for '{defaultCatalog}' on URL '{dataSetUrl}'.",
            messageId: "itgentkv004");

        // Counters for the summary trace: sets built into tables, sets skipped on purpose, and
        // sets whose definition threw. The last failure and its table are kept so a total failure
        // can report a cause.
        var tablesRetrieved = 0;
        var tablesSkipped = 0;
        var tablesFailed = 0;
        Exception? lastFailure = null;
        string? lastFailedTable = null;

        EdmEntityInformation[] metadataRetrieved;

        try
        {
            // Reads and parses the service $metadata document. The name built here, Metadata plus
            // catalog plus schema, is MetadataTweedeKamerData, the same name that heads the static
            // throughput table; the cache settings merge the driver's metadata settings with a
            // temporary cache flagged by IsPublicDataSource.
            metadataRetrieved =
                RetrieveMetadataFromUrl(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , $"{dataSetUrl}$metadata"
                    , $"Metadata{MainCatalog}{DATA_SCHEMA_NAME}"
                    , GetMetadataCacheSettings(owner, executionOptions)
                        .CloneAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource)
                    , GetTableNameFuncs(owner, executionOptions)
                    , 5)
                    .ToArray();

            // Date formats are set on the retrieved fields inside the same try, before any table
            // below is built from those fields.
            ApplyDateFilterFormats(owner, executionOptions, metadataRetrieved);
        }
        catch (Exception e)
        {
            // Any failure of the metadata read is fatal, since without it no table can be defined;
            // it is wrapped with the URL and catalog attached as exception data.
            var exception =
                new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgentkv005",
                    "Could not retrieve the metadata for the tables of the Tweede Kamer data set.",
                    null,
                    null,
                    null,
                    e);

            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tkv2-get-metadata-data-set-url", dataSetUrl);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tkv2-get-metadata-default-catalog", defaultCatalog);

            throw exception;
        }

        // Tallies of collection navigations for the trace: those joinable from the child, those
        // readable only by expanding, and among the latter those pointing back at their own type.
        var joinableNavigations = 0;
        var expandOnlyNavigations = 0;
        var selfReferencingNavigations = 0;

        // Collects every plural-name entry actually used, by the tables here and by the junction
        // tables later, so that dead entries can be reported at the end.
        var pluralNamesConsulted = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        foreach (var entity in metadataRetrieved)
        {
            // The entity type name is the singular form; it keys both pluralNames and
            // collectionNavigations.
            var singularName = entity.Name!;

            var pluralName = GetPluralName(singularName, pluralNamesConsulted);

            // An unlisted set still becomes a table under its singular name; the warning only
            // flags that the hand-kept list lags behind the service. A listed entry with a null
            // plural is deliberate and raises no warning.
            if (!pluralNames.ContainsKey(singularName))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Entity set '{singularName}' is absent from the manually maintained plural-name list and is therefore offered under the singular name the platform declares.",
                    $"itgentkv015",
                    LoggingLevel.Warning);
            }

            // Navigations are recorded before the skip below, so even a set that is not read
            // contributes to collectionNavigations, which the SyncFeed reader consults through
            // IsCollectionNavigation.
            foreach (var navigation in entity.CollectionNavigations)
            {
                // Key format is type, dot, navigation, for example Zaak.Document; the set compares
                // case-insensitively.
                collectionNavigations.Add(singularName + "." + navigation.Name);

                if (navigation.IsJoinableFromChild)
                {
                    joinableNavigations++;
                }
                else
                {
                    expandOnlyNavigations++;

                    if (navigation.IsSelfReferencing)
                    {
                        selfReferencingNavigations++;
                    }
                }
            }

            // ToegezegdAan is left out here, after its navigations were counted. It counts as
            // skipped, not failed, so it never feeds the all-failed error below.
            if (entitySetsNotReadableDirectly.Contains(singularName))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Entity set '{singularName}' is skipped: it is declared by the service but answers HTTP 404 on every direct access.",
                    $"itgentkv006",
                    LoggingLevel.Debug);

                tablesSkipped++;

                continue;
            }

            // Each table is built in its own try, so one bad entity set costs only that table and
            // the loop continues.
            try
            {
                // Of the many positional arguments, those set are the URL (data set URL plus
                // entity path), RequiredExpanded field selection, catalog, schema, the plural name
                // twice, the primary key, the label key made of the column label prefix and the
                // lowercased plural, and entity.CanFilter passed through.
                var df =
                    new ODataObjectDefinition(
                        owner
                        , executionOptions
                        , $"{dataSetUrl}{entity.Url}"
                        , null
                        , null
                        , null
                        , null
                        , null
                        , null
                        , ODataFieldSelectionMethod.RequiredExpanded
                        , null
                        , MainCatalog
                        , DATA_SCHEMA_NAME
                        , pluralName
                        , "table"
                        , null
                        , pluralName
                        , entity.PrimaryKey
                        , null
                        , null
                        , $"{{res:{ColumnLabelPrefix}{pluralName.ToLowerInvariant()}}}"
                        , null
                        , null
                        , null
                        , null
                        , true
                        , false
                        , false
                        , false
                        , null
                        , null
                        , true
                        , false
                        , null
                        , STATIC_AVG_LATENCY_MS
                        , STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                        , STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                        , STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
                        , null
                        , null
                        , null
                        , true
                        , false
                        , entity.CanFilter
                        , null
                        , null);

                // Columns come straight from the parsed metadata, already carrying the date
                // formats set above.
                df.SetFields(owner, executionOptions, entity.Fields);

                // Qualifies the plural name with catalog and schema; the result is the key under
                // which the table is added to the container.
                var fullyQualifiedName =
                    ObjectDefinition.Qualify(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        DATA_SCHEMA_NAME,
                        pluralName,
                        this,
                        true);

                dataContainerMetadata.Add(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    fullyQualifiedName,
                    df);

                tablesRetrieved++;
            }
            catch (Exception e)
            {
                // A failure is logged with its message and remembered; the loop goes on with the
                // next set.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieval of table '{pluralName}' failed: ignoring exception: {e.Message}",
                    "itgentkv007",
                    LoggingLevel.Warning);

                tablesFailed++;
                lastFailure = e;
                lastFailedTable = pluralName;
            }
        }


        // Only when no table at all could be built does the method throw, with the last failure as
        // inner exception and its table named; partial success continues and is reported as a
        // warning below.
        if (tablesRetrieved == 0)
        {
            var exception =
                new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgentkv008",
                    "Could not retrieve the metadata for any table of the Tweede Kamer data set.",
                    null,
                    null,
                    null,
                    lastFailure,
                    tableName: lastFailedTable);

            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tkv2-get-metadata-data-set-url", dataSetUrl);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tkv2-get-metadata-default-catalog", defaultCatalog);

            throw exception;
        }

        // Summary trace of retrieved, failed and skipped sets, with the retrieved count as row
        // figure.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Retrieved {tablesRetrieved:N0} tables for '{defaultCatalog}' on URL '{dataSetUrl}'. {tablesFailed:N0} tables failed retrieval and {tablesSkipped:N0} were skipped as not readable directly.",
            messageId: "itgentkv009",
            rows: tablesRetrieved);

        // The total in the message is failed plus retrieved; skipped sets are left out. For
        // example 40 retrieved and 2 failed read as 2 of the 42 entity sets.
        if (tablesFailed > 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"{tablesFailed:N0} of the {tablesRetrieved + tablesFailed:N0} entity sets of '{defaultCatalog}' could not be built into a table and are absent from the model; the last was '{lastFailedTable}'.",
                messageId: "itgentkv038",
                loggingLevel: LoggingLevel.Warning,
                rows: tablesFailed,
                tableName: lastFailedTable);
        }

        // The row figure is the number of expand-only navigations, the candidates for junction
        // tables.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Collection-valued navigation properties: {joinableNavigations:N0} joinable from the child, {expandOnlyNavigations:N0} readable only by expanding from the parent, of which {selfReferencingNavigations:N0} point back at their own entity type.",
            messageId: "itgentkv010",
            rows: expandOnlyNavigations);

        // Relationships that carry no key on either side are offered as junction tables.
        RegisterJunctionTables(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataSetUrl,
            MainCatalog,
            DATA_SCHEMA_NAME,
            metadataRetrieved,
            dataContainerMetadata,
            pluralNamesConsulted);

        // Runs after RegisterJunctionTables, because navigation names such as Document are
        // consulted there; checking earlier would report entries as dead that only junction tables
        // use. Names are sorted case-insensitively so the message is stable.
        var unusedNames = pluralNames.Keys
            .Where(name => !pluralNamesConsulted.Contains(name))
            .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
            .ToArray();

        // Dead entries only cause a warning; they do not change the model.
        if (unusedNames.Length > 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"The manually maintained plural-name list holds {unusedNames.Length:N0} entries that no name of this service matches, so they are dead and can be removed: {string.Join(", ", unusedNames)}.",
                "itgentkv016",
                LoggingLevel.Warning,
                rows: unusedNames.Length);
        }
    }

    /// <summary>
    /// Registers a junction table for each relationship that carries no key on either side.
    /// </summary>
    /// <remarks>
    /// The junction table is read by expanding the relationship from one of its ends, selecting only the keys.
    /// </remarks>
    private void RegisterJunctionTables(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string dataSetUrl,
            string catalogName,
            string schemaName,
            IEnumerable<EdmEntityInformation> tables,
            DataContainerMetadata dataContainerMetadata,
            HashSet<string> pluralNamesConsulted)
    {
        // Number of junction tables registered by this call, for the trace.
        var created = 0;

        // The relationships that can only be read by expanding, per end they are declared from.
        var declaredFromBothEnds = new HashSet<(string From, string To)>();

        // First pass collects every expand-only navigation as (declaring type, target type); a
        // relationship declared from both ends therefore appears as both (A, B) and (B, A).
        foreach (var parent in tables)
        {
            foreach (var navigation in parent.CollectionNavigations)
            {
                if (!navigation.IsJoinableFromChild)
                {
                    declaredFromBothEnds.Add((parent.Name!, navigation.TargetEntityTypeName));
                }
            }
        }

        foreach (var parent in tables)
        {
            // Only types with a column Id can host a junction table: the expand URL selects Id,
            // and both key columns of the junction copy their data types from it.
            var key = parent.Fields.Fields.FirstOrDefault(
                f => string.Equals(f.Name, "Id", StringComparison.OrdinalIgnoreCase));

            if (key == null)
            {
                continue;
            }

            foreach (var navigation in parent.CollectionNavigations)
            {
                // Looks up the reverse direction: true when the target type also declares an
                // expand-only navigation back to this parent, which makes the relationship
                // two-sided.
                var declaredFromBothEndsBool =
                    declaredFromBothEnds.Contains((navigation.TargetEntityTypeName, parent.Name!));

                // Skips navigations the child side can join on, and the end of a two-sided
                // relationship that is not its harvest end, so each pair yields exactly one
                // junction table.
                if (navigation.IsJoinableFromChild || !IsHarvestEnd(parent.Name!, navigation, declaredFromBothEndsBool))
                {
                    continue;
                }

                // The name joins the parent type and the plural of the navigation name: Zaak with
                // navigation Document gives ZaakDocumenten, while a navigation without a plural
                // entry, such as VervangenDoor, gives ZaakVervangenDoor.
                var pluralName = parent.Name! + GetPluralName(navigation.Name!, pluralNamesConsulted);

                // Columns are the parent type and the navigation name, each with _Id, for example
                // Zaak_Id and Document_Id; for a self-reference they stay distinct, such as
                // Zaak_Id and VervangenDoor_Id, which is what the foreign key lists expect.
                var parentColumnName = parent.Name! + "_Id";
                var childColumnName = navigation.Name! + "_Id";

                // Reads only keys: the parent Id and the Id of each expanded child, so a page
                // holds parents with nested child arrays that FlattenExpandedPairs turns into
                // rows.
                var expandUrl = $"{dataSetUrl}{parent.Url}?$select=Id&$expand={navigation.Name}($select=Id)";

                // Two columns, both typed after the parent key; the child column reuses the parent
                // key's .NET and database types.
                var fields = new DatabaseColumnDefinitionCollection(2);

                // Ordinal 0 holds the parent key, described as the key of the parent type the
                // relationship starts from.
                fields.Add(
                    owner,
                    executionOptions,
                    new JsonDatabaseColumnDefinition(
                        owner,
                        executionOptions,
                        0,
                        parentColumnName,
                        key.DotnetDataType,
                        key.DatabaseDataType,
                        parentColumnName,
                        null,
                        null,
                        null,
                        null,
                        $"Key of the {parent.Name} the relationship starts from.",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        false,
                        null,
                        true,
                        null,
                        null,
                        null,
                        key.Name,
                        false,
                        false,
                        null,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        null
                    ));

                // Ordinal 1 holds the child key; its values come from the flattened pairs rather
                // than from a field of the parent row.
                fields.Add(
                    owner,
                    executionOptions,
                    new JsonDatabaseColumnDefinition(
                        owner,
                        executionOptions,
                        1,
                        childColumnName,
                        key.DotnetDataType,
                        key.DatabaseDataType,
                        childColumnName,
                        null,
                        null,
                        null,
                        null,
                        $"Key of the {navigation.TargetEntityTypeName} the relationship points at.",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        false,
                        null,
                        false,
                        null,
                        null,
                        null,
                        null,
                        false,
                        false,
                        null,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        false,
                        null
                    ));

                // Field selection is NotAllowed here, where entity tables use RequiredExpanded;
                // the URL itself already fixes $select and $expand, and no primary key is given.
                // The description states that the relationship can only be read by expanding it
                // from the parent.
                var junctionEdm = new ODataObjectDefinition(
                    owner,
                    executionOptions,
                    expandUrl,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    ODataFieldSelectionMethod.NotAllowed,
                    null,
                    catalogName,
                    schemaName,
                    pluralName,
                    "table",
                    null,
                    pluralName,
                    null,
                    $"The {parent.Name} to {navigation.TargetEntityTypeName} relationship, which the service declares but carries no key for on either side, so it can only be read by expanding it from {parent.Name}.",
                    null,
                    $"{{res:{ColumnLabelPrefix}{pluralName.ToLowerInvariant()}}}",
                    null,
                    null,
                    null,
                    null,
                    true,
                    false,
                    false,
                    false,
                    null,
                    null,
                    true,
                    false,
                    null,
                    STATIC_AVG_LATENCY_MS,
                    STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                    STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                    STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    null,
                    null,
                    null,
                    true,
                    false,
                    true,
                    null,
                    null);

                // Attaches the two key columns built above.
                junctionEdm.SetFields(owner, executionOptions, fields);

                var qualifiedName =
                    ObjectDefinition.Qualify(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        catalogName,
                        schemaName,
                        pluralName,
                        this,
                        true);

                dataContainerMetadata.Add(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    qualifiedName,
                    junctionEdm);

                // The lookup entry uses the same qualified name that GetAlwaysAppliedODataFilters
                // and ReadDataFromJsonToken look up through GetFullQualifiedName to recognise a
                // junction table; a repeated name overwrites the earlier entry in this dictionary.
                junctionTables[qualifiedName] =
                    new(
                        ParentPath: parent.Url!,
                        NavigationName: navigation.Name!,
                        ParentColumnName: parentColumnName,
                        ChildColumnName: childColumnName,
                        HarvestedFrom: parent.Name!,
                        HarvestedTo: navigation.TargetEntityTypeName);

                created++;
            }
        }

        // Lists the registered names without catalog and schema, taking everything after the last
        // dot, sorted case-insensitively.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Registered {created:N0} junction tables for relationships that carry no key on either side: {string.Join(", ", junctionTables.Keys.Select(k => k[(k.LastIndexOf('.') + 1)..]).OrderBy(k => k, StringComparer.OrdinalIgnoreCase))}.",
            "itgentkv011",
            rows: created);

        // Report relationships between two different entity types of which no end was harvested.
        foreach (var direction in declaredFromBothEnds)
        {
            // third is true when the direction is a self-reference or when some junction table
            // covers the pair in either orientation; both orientations are compared because only
            // one end of a two-sided relationship is harvested.
            var third =
                string.Equals(direction.Item1, direction.Item2, StringComparison.OrdinalIgnoreCase) ||
                junctionTables.Values.Any(
                    j =>
                        (string.Equals(j.HarvestedFrom, direction.Item1, StringComparison.OrdinalIgnoreCase) &&
                         string.Equals(j.HarvestedTo, direction.Item2, StringComparison.OrdinalIgnoreCase)) ||
                        (string.Equals(j.HarvestedFrom, direction.Item2, StringComparison.OrdinalIgnoreCase) &&
                         string.Equals(j.HarvestedTo, direction.Item1, StringComparison.OrdinalIgnoreCase)));

            // A warning here means the pair is absent from the model, for instance when its
            // harvest end has no Id column and was skipped above.
            if (!third)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The relationship between '{direction.Item1}' and '{direction.Item2}' carries no key on either side and no end of it was harvested, so it is absent from the model.",
                    "itgentkv014",
                    LoggingLevel.Warning);
            }
        }
    }

    /// <summary>
    /// Whether a relationship that carries no key on either side is read from this end.
    /// </summary>
    /// <remarks>
    /// A relationship declared from both ends is read from one end only, so that it yields one junction table.
    /// </remarks>
    private static bool IsHarvestEnd(
        string parentEntityTypeName,
        EdmEntityCollectionNavigation navigation,
        bool declaredFromBothEnds)
    {
        // Self-references and one-sided relationships have only one declaring end, so that end
        // always harvests.
        if (navigation.IsSelfReferencing || !declaredFromBothEnds)
        {
            return true;
        }

        // The pair is put in ordinal order, so Zaak and Document give (Document, Zaak) from either
        // end and both ends look up the same entry.
        var key =
            string.CompareOrdinal(parentEntityTypeName, navigation.TargetEntityTypeName) <= 0
                ? (parentEntityTypeName, navigation.TargetEntityTypeName)
                : (navigation.TargetEntityTypeName, parentEntityTypeName);

        // A listed pair names its harvest end, so (Document, Zaak) gives Zaak; an unlisted pair
        // falls back to the ordinally first name, so (Activiteit, Besluit) would give Activiteit.
        var perspective = junctionHarvestEnds.TryGetValue(key, out var perspectiveUltimate)
            ? perspectiveUltimate
            : key.Item1;

        // Both ends compute the same perspective, so only one of them answers true.
        return string.Equals(parentEntityTypeName, perspective, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Registers the metadata of the data container.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="connection">Open connection.</param>
    /// <param name="dataContainerMetadata">Accumulator data container.</param>
    protected override void RegisterDataContainerMetadata(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IConnection connection,
        DataContainerMetadata dataContainerMetadata)
    {
        // Base registration first; the driver's own tables are then added to the same accumulator.
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        // Tables and their foreign keys need the base URL set by CheckUrls; without it only the
        // resource functions are registered.
        if (!string.IsNullOrEmpty(ApiBaseUrl))
        {
            GetMetadataForDataSet(
                owner,
                executionOptions,
                sqlExecutionStep,
                MainCatalog,
                ApiBaseUrl,
                dataContainerMetadata);

            // Foreign keys come after the tables, since AddForeignKeys looks each referencing
            // table up and skips names that were not registered.
            AddForeignKeys(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata);
        }

        // Resource functions need no metadata and are registered in every case.
        RegisterResourceTableFunctions(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata);
    }

    /// <summary>
    /// Registers the table functions in the Resources schema.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="dataContainerMetadata">Accumulator data container.</param>
    private void RegisterResourceTableFunctions(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata)
    {
        // One parameter list, a guid id, shared by every function registered below.
        var tableFunctionParameters = new TableFunctionParameterList(1)
        {
            new(owner, executionOptions, "id", @"guid", "uniqueidentifier", true, null, null, null, null, null, false)
        };

        foreach (var item in resourceTablesWithEndpoints)
        {
            // Each function goes into schema Resources under its dictionary key, with its endpoint
            // path passed along and Id as key column.
            var contentsObjectDefinition = AddGenericEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                MainCatalog,
                RESOURCES_SCHEMA_NAME,
                item.Key,
                "tablefunction",
                null,
                item.Value,
                null,
                null,
                false,
                false,
                null,
                STATIC_AVG_LATENCY_MS,
                STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "Id",
                tableFunctionParameters,
                true,
                true,
                false,
                false,
                false,
                null,
                null,
                null,
                null,
                null,
                false,
                null);

            // Columns Id, ContentsBlob and ContentsChar at ordinals 0, 1 and 2; the counter is
            // advanced after each of the first two only. GetDataForAddedApplicationTables fills
            // rows under exactly these names.
            var ordinalIdKey = 0;

            contentsObjectDefinition.AddField(
                owner,
                executionOptions,
                new(owner, executionOptions, ordinalIdKey++, "Id", "guid", "uniqueidentifier", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));

            contentsObjectDefinition.AddField(
                owner,
                executionOptions,
                new(owner, executionOptions, ordinalIdKey++, "ContentsBlob", "byte[]", "varbinary", null, false, null, null, null, null, null, null, null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));

            contentsObjectDefinition.AddField(
                owner,
                executionOptions,
                new(owner, executionOptions, ordinalIdKey, "ContentsChar", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
        }

        // Debug trace with the number of functions registered.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Registered {resourceTablesWithEndpoints.Count:N0} resource table functions in schema '{RESOURCES_SCHEMA_NAME}'.",
            "itgentkv020", LoggingLevel.Debug, rows: resourceTablesWithEndpoints.Count);
    }

    /// <summary>
    /// Sets the filter format of the date and timestamp columns.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="tables">All registered tables with their fields.</param>
    private static void ApplyDateFilterFormats(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IEnumerable<EdmEntityInformation> tables)
    {
        // Counters for the trace: datetime columns are reported as date columns and datetimeoffset
        // columns as timestamp columns.
        var dateApplied = 0;
        var dateTimeApplied = 0;

        foreach (var field in tables.SelectMany(t => t.Fields))
        {
            switch (field)
            {
                // Only JSON column definitions carry a data format; other kinds are left alone.
                case JsonDatabaseColumnDefinition jsonField:
                {
                    switch (jsonField.DotnetDataType)
                    {
                        case "datetime":
                            // Both types get the RFC 3339 format, the date-time notation OData v4
                            // uses in literals, such as yyyy-MM-ddTHH:mm:ssZ.
                            jsonField.DataFormat = DataFormat.DateTimeAsRfc3339;
                            dateApplied++;
                            break;

                        case "datetimeoffset":
                            jsonField.DataFormat = DataFormat.DateTimeAsRfc3339;
                            dateTimeApplied++;
                            break;

                        default:
                            break;
                    }
                }
                    break;

                default:
                    break;
            }
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Applied a filter format to {dateApplied:N0} date column(s) and {dateTimeApplied:N0} timestamp column(s).",
            "itgentkv022");
    }

    /// <summary>
    /// Whether the navigation property of the entity type is collection-valued.
    /// </summary>
    /// <param name="entityTypeName">Entity type name.</param>
    /// <param name="navigationName">Name of the navigation property.</param>
    private bool IsCollectionNavigation(
        string entityTypeName,
        string navigationName)
    {
        // Answers from the set filled while the metadata was read; before metadata registration
        // the set is empty and every navigation counts as single-valued.
        return collectionNavigations.Contains(entityTypeName + "." + navigationName);
    }

    /// <summary>
    /// Filters always applied: on junction tables only parents with children, elsewhere optionally no withdrawn rows.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="objectDefinition">Object definition.</param>
    /// <param name="currentODataFilters">Current filters.</param>
    protected override Draritix.Data.Providers.OData.ODataFilterCollection GetAlwaysAppliedODataFilters(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ODataObjectDefinition objectDefinition,
        Draritix.Data.Providers.OData.ODataFilterCollection currentODataFilters)
    {
        // Junction tables get only the any() filter and return here, so the Verwijderd test
        // further down is never applied to them; their two key columns do not include it anyway.
        if (junctionTables.TryGetValue(
            objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), out var junctionTableInfo))
        {
            // Only parents that have at least one child.
            return AddAlwaysAppliedODataFilter(
                owner,
                executionOptions,
                currentODataFilters,
                new()
                {
                    FilterText = $"{junctionTableInfo.NavigationName}/any()",
                });
        }

        // With exclude-deleted-rows off, the current filters pass through unchanged.
        if (!ExcludeDeletedRows)
        {
            return currentODataFilters;
        }

        // Checks the table's own columns; nearly every table has Verwijderd, but the filter is
        // added only where the column exists.
        var fields =
            objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        var deletedColumnAvailable =
            fields.Any(f => string.Equals(f.Name, COLUMN_DELETED, StringComparison.OrdinalIgnoreCase));

        if (!deletedColumnAvailable)
        {
            return currentODataFilters;
        }

        // OData comparison that keeps rows not withdrawn.
        var addedFilter =
            new Draritix.Data.Providers.OData.ODataFilter()
            {
                FilterText = $"{COLUMN_DELETED} eq false",
            };

        return AddAlwaysAppliedODataFilter(owner, executionOptions, currentODataFilters, addedFilter);
    }

    /// <summary>
    /// Combines the current filters with a filter that is always applied.
    /// </summary>
    private static Draritix.Data.Providers.OData.ODataFilterCollection AddAlwaysAppliedODataFilter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Draritix.Data.Providers.OData.ODataFilterCollection currentODataFilters,
        Draritix.Data.Providers.OData.ODataFilter alwaysAppliedFilter)
    {
        Draritix.Data.Providers.OData.ODataFilterCollection result;

        // With no current filters the result holds only the added filter.
        if (currentODataFilters is null || !currentODataFilters.Any())
        {
            result = new()
            {
                alwaysAppliedFilter,
            };
        }
        else
        {
            // Otherwise the current filters become the children of one group entry placed next to
            // the added filter, so they stay together as a unit beside it; a user filter on Soort
            // plus the deleted test gives a group holding the Soort filter, then Verwijderd eq
            // false.
            result = new()
            {
                new()
                {
                    ChildFilters = currentODataFilters,
                }
                , alwaysAppliedFilter,
            };
        }

        // Length and probability are recomputed for the new collection before it is returned.
        result.CalculateLengthAndProbability(owner, executionOptions);

        return result;
    }

    /// <summary>
    /// Reads the contents of a resource table function.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="objectDefinition">Object definition.</param>
    /// <param name="allFields">Columns.</param>
    /// <param name="queryObject">Query context.</param>
    /// <param name="parameters">Table function parameters.</param>
    /// <param name="selectFields">Requested columns.</param>
    /// <param name="namedArrayPool">Pool of named arrays.</param>
    /// <param name="sparseArrayPool">Pool of sparse arrays.</param>
    /// <param name="partitionCodeToQuery">Partition to query.</param>
    protected override IEnumerable<NamedArray> GetDataForAddedApplicationTables(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection allFields,
        string partitionCodeToQuery,
        QueryObject queryObject,
        ParameterList parameters,
        HashSet<string> selectFields,
        NamedArrayPool namedArrayPool,
        SparseArrayPool sparseArrayPool)
    {
        // Anything that is not one of the six resource functions goes to the base class.
        if (!string.Equals(objectDefinition.SchemaName, RESOURCES_SCHEMA_NAME, StringComparison.OrdinalIgnoreCase) ||
            !resourceTablesWithEndpoints.TryGetValue(objectDefinition.TableName, out var urlList))
        {
            return base.GetDataForAddedApplicationTables(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                allFields,
                partitionCodeToQuery,
                queryObject,
                parameters,
                selectFields,
                namedArrayPool,
                sparseArrayPool);
        }

        // The function argument id is required; null parameters also end in the error below.
        var id = parameters?.GetValueOrDefault<Guid>(owner, executionOptions, "id");

        if (!id.HasValue)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgentkv021",
                "Missing the key of the entity whose contents are requested.");
        }

        // Replaces {id} in the endpoint path with the key and prefixes the base URL, so
        // Verslag({id})/resource becomes Verslag(key)/resource below the service.
        var url = ApiBaseUrl + urlList.Replace("{id}", id.Value.ToString());

        try
        {
            // Fetches the raw body accepting any media type, with the predefined 90-day settings
            // merged into a temporary cache.
            var webResponse =
                GetBytes(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , url
                    , objectDefinition
                    , null
                    , "*/*"
                    , null
                    , PredefinedCacheSettings.AllUserEnabledMax90DaysSettings
                        .ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource)
                    , true
                    , true
                    , false
                    , null
                    , null
                    , true
                    , null
                    , out var executionStatistics
                    , null);

            // Anything not known to be text, a missing content type included, is returned as
            // bytes; only a text media type fills ContentsChar.
            var returnsBlob =
                MimeType.IsTextMimeType(
                    owner,
                    executionOptions,
                    executionStatistics?.ResponseContentType) != true;

            // Counts one logical row for the request.
            IncreaseLogicalSessionIORows(
                owner, executionOptions, sqlExecutionStep, executionStatistics, 1);

            // One row with three slots, matching the three columns registered for each resource
            // function.
            var namedArray =
                NamedArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    namedArrayPool,
                    3);

            namedArray["Id"] = id;
            namedArray["ContentsBlob"] = returnsBlob ? webResponse : null;
            // Text is decoded as UTF-8 without BOM whatever charset the response names; a null
            // body gives null.
            namedArray["ContentsChar"] = !returnsBlob ? webResponse == null ? null : EncodingUtility.Utf8NoBom.GetString(webResponse) : null;

            // The function always yields exactly one row.
            return new SingleItemCollection<NamedArray>(namedArray);
        }
        catch (Exception e)
        {
            // The URL is attached to the exception data; the bare throw keeps the original stack
            // trace.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tkv2-resource-url", url);

            throw;
        }
    }

    /// <summary>
    /// Sample SQL statements on this public data source.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="productBasedLimit">A recommended single-entity limit suitable for the product.</param>
    public override IEnumerable<string> GetSampleSqlStatements(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        long? productBasedLimit)
    {
        // Each yielded text is one sample statement, with CRLF line ends and the catalog-dot-dot
        // form, as in TweedeKamer..Fracties; groups without an inactive date are the active ones.
        yield return
            // Active parliamentary groups.
            "select fce.afkorting\r\n" +
            ",      fce.naamnl\r\n" +
            "from   TweedeKamer..Fracties fce\r\n" +
            "where  fce.datuminactief is null\r\n" +
            "order\r\n" +
            "by     fce.afkorting";

        // Joins cases to persons through the ZaakActoren columns zaak_id and persoon_id, both
        // declared by AddForeignKeys.
        yield return
            // Motions with the persons in a role on them.
            "select zak.nummer\r\n" +
            ",      zak.onderwerp\r\n" +
            ",      zar.rol\r\n" +
            ",      psn.achternaam\r\n" +
            "from   TweedeKamer..Zaken zak\r\n" +
            "join   TweedeKamer..ZaakActoren zar\r\n" +
            "on     zar.zaak_id = zak.id\r\n" +
            "join   TweedeKamer..Personen psn\r\n" +
            "on     psn.id = zar.persoon_id\r\n" +
            "where  zak.soort = 'Motie'\r\n" +
            "limit  100";

        // Joins votes to decisions through besluit_id; vergissing shows the votes later marked as
        // cast in error.
        yield return
            // Votes of the parliamentary groups on decisions.
            "select bst.tekst\r\n" +
            ",      stg.fractienaam\r\n" +
            ",      stg.soort\r\n" +
            ",      stg.fractiegrootte\r\n" +
            ",      stg.vergissing\r\n" +
            "from   TweedeKamer..Stemmingen stg\r\n" +
            "join   TweedeKamer..Besluiten bst\r\n" +
            "on     bst.id = stg.besluit_id\r\n" +
            "where  bst.tekst is not null\r\n" +
            "order\r\n" +
            "by     stg.soort\r\n" +
            ",      stg.fractienaam\r\n" +
            "limit  200";
    }

    /// <summary>
    /// Maps an error body of the service to an OData error.
    /// </summary>
    /// <remarks>
    /// The body holds either an object "error" with "code" and "message", or a "title" with a "status".
    /// </remarks>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="responseText">Response body.</param>
    /// <param name="objectDefinition">Data object definition.</param>
    /// <param name="queryObject">Query context.</param>
    /// <param name="partitionCode">The partition code.</param>
    /// <param name="httpWebResponse">HTTP response.</param>
    /// <param name="parameters">Parameters.</param>
    /// <param name="url">URL causing the error.</param>
    /// <param name="occurredUtc">Time the error occurred.</param>
    public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string? responseText,
        ObjectDefinition? objectDefinition,
        QueryObject? queryObject,
        string? partitionCode,
        HttpWebResponsePayload httpWebResponse,
        ParameterList? parameters,
        string url,
        DateTime occurredUtc)
    {
        // Bodies that cannot be JSON return null at once, so no mapped error is produced.
        if (!DataUtility.IsTextPossiblyJson(responseText))
        {
            return null;
        }

        // The table name, when known, goes into the mapped error for context.
        var fullyQualifiedTableName =
            objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        JObject? tree;

        try
        {
            // Parsed with Newtonsoft.Json for the title and status fallback; JObject.Parse rejects
            // a body whose top level is not an object, such as an array, and that also ends in
            // null.
            tree = JObject.Parse(responseText!);
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Could not read the error body as JSON: {e.Message}",
                "itgentkv017");

            return null;
        }

        string? errorMessageText = null;
        string? errorId = null;

        try
        {
            // A second parse with System.Text.Json reads error: an object supplies message and
            // code, any other value, such as a plain string, supplies only the message text.
            var firstError =
                JsonNode.Parse(responseText!)?["error"];

            if (firstError is JsonObject errorDetails)
            {
                errorMessageText = errorDetails["message"]?.ToString();
                errorId = errorDetails["code"]?.ToString();
            }
            else
            {
                errorMessageText = firstError?.ToString();
            }
        }
        catch (System.Text.Json.JsonException)
        {
            // Fall back to title and status below.
        }

        // Fallback when error gave no text: title and status, so title Not Found with status 404
        // gives Not Found (404), or the title alone when the status is missing.
        if (string.IsNullOrEmpty(errorMessageText))
        {
            var title = tree["title"]?.ToObject<string>();
            var status = tree["status"]?.Value<int?>();

            if (!string.IsNullOrEmpty(title))
            {
                errorMessageText = status.HasValue
                    ? StringifyFormat.FormatSafe("{0} ({1})", title, status.Value)
                    : title;
            }
        }

        // No message from either form means no mapped error.
        if (string.IsNullOrEmpty(errorMessageText))
        {
            return null;
        }

        // A missing code gets the driver's own id.
        if (string.IsNullOrEmpty(errorId))
        {
            errorId = "itgentkv018";
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Mapped a Tweede Kamer error to '{errorId}': {errorMessageText}",
            "itgentkv019");

        // Wraps the message in an OData3Error with the driver name, the table and the partition
        // code.
        return
            new(
                new OData3Error(
                    owner,
                    executionOptions,
                    errorId,
                    errorMessageText,
                    null,
                    null,
                    null,
                    occurredUtc,
                    Name,
                    fullyQualifiedTableName,
                    partitionCode));
    }

    /// <summary>
    /// URL to count the rows.
    /// </summary>
    /// <param name="baseUrl">URL.</param>
    /// <param name="filterQueryParameter">Filter, which should not be prefixed using an ampersand.</param>
    protected override string? GetUrlForCount(
        string baseUrl,
        string? filterQueryParameter)
    {
        // A junction table is recognised by the $expand= its URL carries.
        if (baseUrl.Contains("$expand="))
        {
            // Not available on an expanded junction table.
            return null;
        }

        // Appends /$count and the filter as query string: Zaken with $filter=Soort eq 'Motie'
        // gives Zaken/$count?$filter=Soort eq 'Motie'.
        return !string.IsNullOrEmpty(filterQueryParameter)
            ? $"{baseUrl}/$count?{filterQueryParameter}"
            : $"{baseUrl}/$count";
    }

    /// <summary>
    /// URL for a grouped aggregate.
    /// </summary>
    /// <param name="baseUrl">URL.</param>
    /// <param name="filterExpression">Filter expression.</param>
    /// <param name="groupingColumnNames">Grouping columns.</param>
    /// <param name="aggregateTerms">Aggregate terms.</param>
    protected override string? GetUrlForGroupedAggregate(
        string baseUrl,
        string filterExpression,
        string[] groupingColumnNames,
        string aggregateTerms)
    {
        if (baseUrl.Contains("$expand="))
        {
            // Not available on an expanded junction table.
            return null;
        }

        // Other tables use the shared OData builder for grouped aggregates.
        return JsonProviderFromHttpBase.BuildODataUrlForGroupedAggregate(baseUrl, filterExpression, groupingColumnNames, aggregateTerms);
    }

    /// <summary>
    /// Whether the column can be grouped on.
    /// </summary>
    /// <param name="column">Column.</param>
    protected override bool CanGroupByColumn(
        DatabaseColumn column)
    {
        // Grouping is allowed on integer, guid, string, decimal, boolean and date types; columns
        // of any other type, floating point and binary included, are refused.
        switch (column.DotnetDataTypeChecked)
        {
            case "sbyte":
            case "int16":
            case "int32":
            case "int64":
            case "byte":
            case "guid":
            case "uint16":
            case "uint32":
            case "uint64":
            case "string":
            case "decimal":
            case "boolean":
            case "datetime":
            case "datetimeoffset":
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Whether the column can be aggregated over.
    /// </summary>
    /// <param name="column">Column.</param>
    protected override bool CanAggregateOverColumn(
        DatabaseColumn column)
    {
        // Aggregating is allowed over integers, decimal and string; unlike grouping, guid, boolean
        // and date columns are refused.
        switch (column.DotnetDataTypeChecked)
        {
            case "sbyte":
            case "int16":
            case "int32":
            case "int64":
            case "byte":
            case "uint16":
            case "uint32":
            case "uint64":
            case "string":
            case "decimal":
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// URL for the minimum or maximum of a column.
    /// </summary>
    /// <param name="baseUrl">URL.</param>
    /// <param name="filterQueryParameter">Filter, which should not be prefixed using an ampersand.</param>
    /// <param name="columnName">Column name.</param>
    /// <param name="descending">Whether descending.</param>
    protected override string? GetUrlForExtreme(
            string baseUrl,
            string? filterQueryParameter,
            string columnName,
            bool descending)
    {
        if (baseUrl.Contains("$expand="))
        {
            // Not available on an expanded junction table.
            return null;
        }

        // Other tables use the shared OData builder for the minimum or maximum.
        return JsonProviderFromHttpBase.BuildODataUrlForExtreme(baseUrl, filterQueryParameter, columnName, descending);
    }

    /// <summary>
    /// Filter expression for a column that is not null.
    /// </summary>
    /// <param name="columnName">Column name.</param>
    protected override string? GetFilterExpressionColumnIsNotNull(
        string columnName)
    {
        // Spaces are pre-encoded as %20, so Titel gives Titel%20ne%20null.
        return $"{columnName}%20ne%20null";
    }

    /// <summary>
    /// Flattens the expanded parents with their children into pairs of keys, following continuations of children.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="token">JSON page with the expanded parents.</param>
    /// <param name="junctionTableInfo">Junction table.</param>
    /// <param name="objectDefinition">Object definition.</param>
    private Newtonsoft.Json.Linq.JArray FlattenExpandedPairs(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        JsonValueRef token,
        JunctionTableInfo junctionTableInfo,
        ObjectDefinition objectDefinition)
    {
        // Output rows are JSON objects named after the two junction columns, such as {Zaak_Id: A,
        // Document_Id: X}, in one array that the generic extraction then reads like an ordinary
        // page.
        var results = new Newtonsoft.Json.Linq.JArray();

        var valueArray = token["value"];

        // A page without a value array yields no pairs.
        if (valueArray == null || !valueArray.IsArray)
        {
            return results;
        }

        // Counts continuation pages fetched, for a single trace after the page.
        var followedLinks = 0;

        foreach (var row in valueArray.Children)
        {
            // Parents without Id are skipped, since their children could not be paired.
            var parentKey = row["Id"];

            if (parentKey == null)
            {
                continue;
            }

            var children = row[junctionTableInfo.NavigationName];

            // A parent {Id: A, Document: [{Id: X}, {Id: Y}]} gives pairs (A, X) and (A, Y); an
            // empty array gives none.
            if (children != null && children.IsArray)
            {
                var parentToken = parentKey.AsTokenOrRefuse(owner, executionOptions, nameof(AppendPairs));
                var childrenArray = children.AsTokenOrRefuse(owner, executionOptions, nameof(AppendPairs)) as Newtonsoft.Json.Linq.JArray;

                // The children token must convert to a Newtonsoft array; anything else stops the
                // read with itgentkv040.
                if (childrenArray == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgentkv040",
                        "Missing children array of junction table.");
                }

                AppendPairs(results, parentToken, childrenArray, junctionTableInfo);
            }

            // Follow the continuation of the children of this parent.
            var nextLink = row[junctionTableInfo.NavigationName + "@odata.nextLink"]?.ToObject<string>();

            while (!string.IsNullOrEmpty(nextLink))
            {
                var nestedToken = GetJsonForUrl(owner, executionOptions, sqlExecutionStep, nextLink, objectDefinition);

                // A failed or empty continuation ends the loop for this parent; pairs gathered so
                // far stay, and GetJsonForUrl has already logged the failure.
                if (nestedToken == null)
                {
                    break;
                }

                followedLinks++;

                var nestedArray = nestedToken["value"] as Newtonsoft.Json.Linq.JArray;

                if (nestedArray != null)
                {
                    // Continuation children are paired with the same parent key as the first
                    // batch.
                    AppendPairs(results, parentKey.AsTokenOrRefuse(owner, executionOptions, nameof(AppendPairs)), nestedArray, junctionTableInfo);
                }

                nextLink = nestedToken["@odata.nextLink"]?.ToObject<string>();
            }
        }

        // One trace per page, only when continuations were followed.
        if (followedLinks > 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Followed {followedLinks:N0} continuations for children of a single parent on '{junctionTableInfo.ParentPath}/{junctionTableInfo.NavigationName}'.",
                messageId: "itgentkv012",
                rows: followedLinks);
        }

        return results;
    }

    /// <summary>
    /// Adds one pair of keys per child.
    /// </summary>
    /// <param name="pairs">Collection to add to.</param>
    /// <param name="parentKey">Parent key.</param>
    /// <param name="children">Child entries.</param>
    /// <param name="junctionTableInfo">Junction table.</param>
    private static void AppendPairs(
        Newtonsoft.Json.Linq.JArray pairs,
        Newtonsoft.Json.Linq.JToken parentKey,
        Newtonsoft.Json.Linq.JArray children,
        JunctionTableInfo junctionTableInfo)
    {
        // Children without Id are skipped; every other child adds one row, so a parent with n
        // keyed children adds n rows.
        foreach (var child in children)
        {
            var childKey = child["Id"];

            if (childKey == null)
            {
                continue;
            }

            pairs.Add(
                new Newtonsoft.Json.Linq.JObject
                {
                    { junctionTableInfo.ParentColumnName, parentKey },
                    { junctionTableInfo.ChildColumnName, childKey },
                });
        }
    }

    /// <summary>
    /// Retrieves the JSON of a URL; null when it fails.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="url">URL to retrieve.</param>
    /// <param name="objectDefinition">Object definition.</param>
    private Newtonsoft.Json.Linq.JToken? GetJsonForUrl(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string url,
        ObjectDefinition objectDefinition)
    {
        try
        {
            // Fetched as JSON through the same 90-day temporary cache settings as the resource
            // reads.
            var webResponse =
                GetBytes(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , url
                    , objectDefinition
                    , null
                    , "application/json"
                    , null
                    , PredefinedCacheSettings.AllUserEnabledMax90DaysSettings
                        .ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource)
                    , true
                    , true
                    , false
                    , null
                    , null
                    , true
                    , null
                    , out var executionStatistics
                    , null);

            // Counts one logical row for the request.
            IncreaseLogicalSessionIORows(
                owner, executionOptions, sqlExecutionStep, executionStatistics, 1);

            // An empty body counts as no page.
            if (webResponse == null || webResponse.Length == 0)
            {
                return null;
            }

            // Decoded as UTF-8 and parsed with Newtonsoft.Json.
            return Newtonsoft.Json.Linq.JToken.Parse(Encoding.UTF8.GetString(webResponse));
        }
        catch (Exception exception)
        {
            // Every failure, a parse error included, is logged as a warning and turned into null,
            // so one broken continuation does not stop the whole read.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Could not retrieve the continuation '{url}': {exception.Message}",
                messageId: "itgentkv013",
                loggingLevel: LoggingLevel.Warning);

            return null;
        }
    }

    /// <summary>
    /// Reads rows from a JSON page; junction tables are flattened into pairs of keys.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="token">JSON page.</param>
    /// <param name="executionStatistics">Execution statistics to update.</param>
    /// <param name="basePath">Base path.</param>
    /// <param name="allFieldTypes">Field types.</param>
    /// <param name="rows">Rows to fill.</param>
    /// <param name="objectDefinition">Object definition.</param>
    /// <param name="fields">Fields.</param>
    /// <param name="queryObject">Query model.</param>
    /// <param name="parameters">Parameters.</param>
    /// <param name="rowsRetrieved">Number of rows retrieved.</param>
    /// <param name="additionalResultInformation">Additional result information.</param>
    /// <param name="url">URL read.</param>
    /// <param name="partitionCode">Partition.</param>
    /// <param name="selectFields">Requested fields.</param>
    /// <param name="fullQualifiedNameOverrule">Overruling qualified name.</param>
    /// <param name="namedArrayPool">Pool of named arrays.</param>
    /// <returns>Whether there is a continuation, and its URL.</returns>
    protected override (bool, string?) ReadDataFromJsonToken(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        JsonValueRef token,
        ExecutionStatistics executionStatistics,
        string basePath,
        List<JsonWalkInfo> allFieldTypes,
        List<NamedArray> rows,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        ref long rowsRetrieved,
        AdditionalResultInformation additionalResultInformation,
        string url,
        string partitionCode,
        HashSet<string> selectFields,
        string fullQualifiedNameOverrule,
        NamedArrayPool namedArrayPool)
    {
        // Junction tables are handled here; every other table goes to the base reader below.
        if (token != null &&
            objectDefinition != null &&
            junctionTables.TryGetValue(
                objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                out var junctionTableInfo))
        {
            // Flattens the expanded page into key pairs, following any child continuations before
            // the rows are extracted.
            var junctionFlattening = FlattenExpandedPairs(owner, executionOptions, sqlExecutionStep,  token, junctionTableInfo, objectDefinition);

            // The flattened array is wrapped as a JsonValueRef and read by the generic extractor
            // against the junction columns, so pairs become rows like any other page.
            var rowsRetrievedOwnSession =
                ExtractRowsFromJsonData(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectDefinition,
                    queryObject,
                    parameters,
                    rows,
                    basePath,
                    allFieldTypes,
                    JsonValueRef.Of(owner, executionOptions, junctionFlattening),
                    fields,
                    additionalResultInformation,
                    partitionCode,
                    selectFields,
                    url,
                    fullQualifiedNameOverrule,
                    namedArrayPool);

            // Rows count toward the session IO and toward the caller's running total.
            IncreaseLogicalSessionIORows(
                owner,
                executionOptions,
                sqlExecutionStep,
                executionStatistics,
                rowsRetrievedOwnSession);

            rowsRetrieved += rowsRetrievedOwnSession;

            // The outer page's top-level @odata.nextLink decides whether another page of parents
            // follows; child continuations were already consumed above.
            var nextLink = token["@odata.nextLink"]?.ToObject<string>();

            return (!string.IsNullOrEmpty(nextLink), nextLink);
        }

        return base.ReadDataFromJsonToken(
            owner,
            executionOptions,
            sqlExecutionStep,
            token,
            executionStatistics,
            basePath,
            allFieldTypes,
            rows,
            objectDefinition,
            fields,
            queryObject,
            parameters,
            ref rowsRetrieved,
            additionalResultInformation,
            url,
            partitionCode,
            selectFields,
            fullQualifiedNameOverrule,
            namedArrayPool);
    }

    /// <summary>
    /// Partitions are not supported.
    /// </summary>
    public override bool SupportsPartitions
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Selecting no partitions is not supported.
    /// </summary>
    public override bool SupportsNoSelectedPartitions
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Selecting multiple partitions is not supported.
    /// </summary>
    public override bool SupportsMultipleSelectedPartitions
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// The data model is static.
    /// </summary>
    public override bool IsDataModelStatic
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Gets the partitions; there are none.
    /// </summary>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="failWhenPartitionListNotAvailable">Whether to fail when the list is not available.</param>
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool failWhenPartitionListNotAvailable)
    {
        // Reports success with a partition info that names no partitions.
        return
            (
                ActionResultStatus.Successful,
                new PartitionInfo(owner, executionOptions, Manager, this, null, null)
            );
    }

    /// <summary>
    /// The IN operator is supported in filters by default.
    /// </summary>
    public override bool GetDefaultSupportsFilterInOperator()
    {
        return true;
    }

    #region File management

    /// <summary>
    /// Created on first use through FileTree and then reused, so the tree source's listed ranges
    /// and dossier map persist across calls.
    /// </summary>
    private FileManagementTree fileManagementTree;

    private FileManagementTree FileTree =>
        fileManagementTree ??=
            new(
                new TweedeKamerV2FileTreeSource(this));

    public IReadOnlyList<FileManagementEntry> ListFolder(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string folderPath)
    {
        // Every file-management call delegates to the one tree, whose source supplies listings,
        // contents and change detection.
        return FileTree.ListFolder(owner, executionOptions, folderPath);
    }

    public byte[] ReadFile(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string filePath,
        string version,
        long offset,
        int length)
    {
        return FileTree.ReadFile(owner, executionOptions, filePath, version, offset, length);
    }

    public FileManagementEntry WriteFile(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string filePath,
        long offset,
        long size,
        byte[] data,
        bool newVersion)
    {
        return FileTree.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);
    }

    public FileManagementEntry CreateFolder(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string folderPath)
    {
        return FileTree.CreateFolder(owner, executionOptions, folderPath);
    }

    public void Delete(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string path)
    {
        FileTree.Delete(owner, executionOptions, path);
    }

    public FileManagementEntry Move(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string sourcePath,
        string targetPath)
    {
        return FileTree.Move(owner, executionOptions, sourcePath, targetPath);
    }

    public FileManagementChanges GetChanges(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string cursor)
    {
        return FileTree.GetChanges(owner, executionOptions, cursor);
    }

    public bool IsReadOnly(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return FileTree.IsReadOnly;
    }

    /// <summary>
    /// File tree of the documents, by parliamentary dossier and by year, month and kind of document.
    /// </summary>
    private sealed class TweedeKamerV2FileTreeSource : FileTreeSource
    {
        /// <summary>
        /// Folder kinds, stored in each node's Kind and switched on by ListChildren and
        /// GetChangedFolders; each folder's Id carries the number or key needed to list it.
        /// </summary>
        private const string Dossiers = "Dossiers";
        private const string DossierThousand = "DossierThousand";
        private const string DossierHundred = "DossierHundred";
        private const string Dossier = "Dossier";
        private const string Years = "Years";
        private const string Year = "Year";
        private const string Month = "Month";
        private const string DocumentKind = "DocumentKind";
        private const string Document = "Document";

        /// <summary>
        /// Qualified names passed to Fetch, pointing at the tables and the document function the
        /// provider registers under catalog TweedeKamer.
        /// </summary>
        private const string DocumentsTable = "TweedeKamer.Data.Documenten";
        private const string DossiersTable = "TweedeKamer.Data.Kamerstukdossiers";
        private const string DossierDocumentsTable = "TweedeKamer.Data.KamerstukdossierDocumenten";
        private const string DocumentResourceTable = "TweedeKamer.Resources.DocumentResourcesById";

        /// <summary>
        /// First year that is listed in full.
        /// </summary>
        private const int FirstFullYear = 2008;

        /// <summary>
        /// Maximum number of keys per request.
        /// </summary>
        private const int KeysPerRequest = 100;

        /// <summary>
        /// Maximum length of a file name.
        /// </summary>
        private const int MaximumNameLength = 120;

        private static readonly string[] DocumentColumns =
        [
            "Id", "Nummer", "Titel", "Onderwerp", "ContentType", "ContentLength", "Datum", "GewijzigdOp",
            "Soort", "Ondernummer", "Citeertitel", "Vergaderjaar", "Kamer", "Alias", "Aanhangselnummer"
        ];

        /// <summary>
        /// Dutch month names for folder labels, indexed by month minus one.
        /// </summary>
        private static readonly string[] MonthNames =
        [
            "januari", "februari", "maart", "april", "mei", "juni",
            "juli", "augustus", "september", "oktober", "november", "december"
        ];

        /// <summary>
        /// Maps the media type of a document to a file extension, ignoring case; ExtensionOf falls
        /// back to bin for anything not listed.
        /// </summary>
        private static readonly Dictionary<string, string> ExtensionsByContentType = new(StringComparer.OrdinalIgnoreCase)
        {
            { "application/pdf", "pdf" },
            { "application/msword", "doc" },
            { "application/rtf", "rtf" },
            { "application/vnd.ms-excel", "xls" },
            { "application/vnd.ms-powerpoint", "ppt" },
            { "application/vnd.oasis.opendocument.text", "odt" },
            { "application/vnd.openxmlformats-officedocument.presentationml.presentation", "pptx" },
            { "application/vnd.openxmlformats-officedocument.presentationml.slideshow", "ppsx" },
            { "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "xlsx" },
            { "application/vnd.openxmlformats-officedocument.wordprocessingml.document", "docx" },
            { "application/vnd.openxmlformats-officedocument.wordprocessingml.template", "dotx" },
            { "application/xml", "xml" },
            { "application/zip", "zip" },
            { "audio/mpeg", "mp3" },
            { "image/bmp", "bmp" },
            { "image/jpeg", "jpg" },
            { "image/png", "png" },
            { "message/rfc822", "eml" },
            { "text/html", "html" },
            { "text/plain", "txt" },
        };

        /// <summary>
        /// The dossiers each listed document belongs to.
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> dossiersByDocument = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The ranges of a thousand dossier numbers last listed.
        /// </summary>
        private HashSet<int> listedThousands = new();

        public TweedeKamerV2FileTreeSource(TweedeKamerV2Provider provider)
            : base(provider, "Tweede Kamer")
        {
        }

        /// <summary>
        /// Reports a change interval of ten minutes to the tree.
        /// </summary>
        public override TimeSpan ChangeInterval => TimeSpan.FromMinutes(10);

        public override IEnumerable<FileTreeItem> ListChildren(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder)
        {
            // Dispatches on the kind of the folder; a null folder is the root.
            switch (folder?.Kind)
            {
                // The root holds two views of the same documents: by dossier and by year.
                case null:
                    return
                    [
                        new FileTreeItem("Kamerstukdossiers", true, Dossiers),
                        new FileTreeItem("Per jaar", true, Years)
                    ];

                case Dossiers:
                {
                    // All dossier numbers are fetched and rounded down to thousands: 36410 and
                    // 36560 both give 36000, shown as 36000-36999 with Id 36000, newest range
                    // first.
                    var thousands =
                        FetchDossierNumbers(owner, executionOptions, null)
                            .Select(n => n / 1000 * 1000)
                            .Distinct()
                            .OrderByDescending(n => n)
                            .ToList();

                    // Remembered so GetChangedFolders can tell when a changed dossier falls in a
                    // range not yet shown.
                    listedThousands = new HashSet<int>(thousands);

                    return thousands.Select(t => new FileTreeItem(RangeName(t, 1000), true, DossierThousand) { Id = ToText(t) });
                }

                case DossierThousand:
                    // Within a thousand range the numbers are rounded down to hundreds, so 36410
                    // gives 36400-36499.
                    return
                        FetchDossierNumbers(owner, executionOptions, ToNumber(owner, executionOptions, folder))
                            .Select(n => n / 100 * 100)
                            .Distinct()
                            .OrderByDescending(n => n)
                            .Select(h => new FileTreeItem(RangeName(h, 100), true, DossierHundred) { Id = ToText(h) });

                case DossierHundred:
                    // A hundred range lists its dossiers, a dossier its documents.
                    return ListDossiers(owner, executionOptions, ToNumber(owner, executionOptions, folder));

                case Dossier:
                    return ListDossierDocuments(owner, executionOptions, folder);

                case Years:
                    return ListYears(owner, executionOptions);

                case Year:
                    return ListMonths(ToNumber(owner, executionOptions, folder));

                case Month:
                    return ListDocumentKinds(owner, executionOptions, folder);

                case DocumentKind:
                {
                    // A kind folder's Id is the kind; the month number comes from its parent month
                    // folder, or from the folder itself when it has no parent.
                    var (monthStart, monthEnd) = MonthBoundaries(ToNumber(owner, executionOptions, folder.Parent ?? folder));

                    // Documents of that kind dated within the month, sorted by Datum and then by
                    // Nummer.
                    return
                        FetchDocuments(
                            owner,
                            executionOptions,
                            new (string, CompareOperator, object)[]
                            {
                                ("Datum", CompareOperator.MoreThanOrEqual, monthStart),
                                ("Datum", CompareOperator.LessThan, monthEnd),
                                ("Soort", CompareOperator.Equals, folder.Id),
                            })
                            .OrderBy(v => ToUtc(v[6]))
                            .ThenBy(v => ToText(v[1]), StringComparer.Ordinal)
                            .Select(ToDocument);
                }

                default:
                    // Unknown kinds have no children.
                    return Array.Empty<FileTreeItem>();
            }
        }

        public override byte[] ReadContent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode file)
        {
            // A file's Id must be a document key; anything else is an error.
            var key = ToKey(file.Id);

            if (!key.HasValue)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgentkv042",
                    $"The contents of '{file.Path}' cannot be read: '{file.Id}' is not the key of a document.");
            }

            // Calls the DocumentResourcesById function with the key and reads its two content
            // columns.
            var row =
                Fetch(
                    owner,
                    executionOptions,
                    DocumentResourceTable,
                    ["ContentsBlob", "ContentsChar"],
                    null,
                    new (string, object)[] { ("id", key.Value) },
                    null,
                    false,
                    null)
                .FirstOrDefault();

            // Bytes are used when present; otherwise text is re-encoded as UTF-8, and null is
            // returned when the row has neither.
            var contents = row?[0] as byte[];

            if (contents == null)
            {
                var text = row?[1] as string;

                if (text == null)
                {
                    return null;
                }

                contents = Encoding.UTF8.GetBytes(text);
            }

            return contents;
        }

        public override (IReadOnlyCollection<string>, DateTime)? GetChangedFolders(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DateTime sinceUtc,
            IReadOnlyList<FileTreeNode> listedFolders)
        {
            // Collects the paths of listed folders to refresh and the newest change seen, both
            // returned at the end.
            var changedPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var changedDossiers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var latestUtc = sinceUtc;

            // The filter value is the local form of sinceUtc, as the other filter dates of this
            // source are local.
            var sinceLocal = DateTime.SpecifyKind(sinceUtc, DateTimeKind.Utc).ToLocalTime();

            var changedSince = new (string, CompareOperator, object)[]
            {
                ("ApiGewijzigdOp", CompareOperator.MoreThan, sinceLocal),
            };

            foreach (var row in Fetch(owner, executionOptions, DocumentsTable, ["Id", "Datum", "Soort", "ApiGewijzigdOp"], null, null, changedSince, true, null))
            {
                // Rows are checked again in UTC and only later changes count; latestUtc keeps the
                // highest seen.
                var changedUtc = ToUtc(row[3]);

                if (changedUtc <= sinceUtc)
                {
                    continue;
                }

                latestUtc = changedUtc > latestUtc ? changedUtc : latestUtc;

                // A document's month number and kind pick the Month and DocumentKind folders to
                // refresh: a document of kind K dated in month 3 of 2008 marks month folder 200803
                // and folder K under it.
                var day = DocumentDay(row[1]);
                var month = ToText(MonthNumber(day)) ?? string.Empty;
                var kind = ToText(row[2]);

                foreach (var listed in listedFolders)
                {
                    bool changed;

                    switch (listed.Kind)
                    {
                        case Month:
                            changed = string.Equals(listed.Id, month, StringComparison.Ordinal);
                            break;

                        case DocumentKind:
                            changed =
                                string.Equals(listed.Parent?.Id, month, StringComparison.Ordinal) &&
                                string.Equals(listed.Id, kind, StringComparison.Ordinal);
                            break;

                        // Years before FirstFullYear are listed only from documents, so a change
                        // to an early document refreshes the Years folder.
                        case Years:
                            changed = day.Year < FirstFullYear;
                            break;

                        default:
                            changed = false;
                            break;
                    }

                    if (changed)
                    {
                        changedPaths.Add(listed.Path);
                    }
                }

                var documentId = ToText(row[0]);

                // Dossier folders are marked through the document-to-dossier map, which holds only
                // documents listed through a dossier folder.
                if (documentId != null && dossiersByDocument.TryGetValue(documentId, out var dossiers))
                {
                    changedDossiers.UnionWith(dossiers);
                }
            }

            // Dossier changes are fetched only when a dossier folder is listed, saving the request
            // otherwise.
            if (listedFolders.Any(f => f.Kind == Dossiers || f.Kind == DossierThousand || f.Kind == DossierHundred || f.Kind == Dossier))
            {
                foreach (var row in Fetch(owner, executionOptions, DossiersTable, ["Id", "Nummer", "ApiGewijzigdOp"], null, null, changedSince, true, null))
                {
                    var changedUtc = ToUtc(row[2]);

                    if (changedUtc <= sinceUtc)
                    {
                        continue;
                    }

                    latestUtc = changedUtc > latestUtc ? changedUtc : latestUtc;

                    // The changed dossier's thousand and hundred mark the matching range folders;
                    // the dossier itself is marked by key.
                    var number = (int)ToSize(row[1]);
                    var thousand = ToText(number / 1000 * 1000) ?? string.Empty;
                    var hundred = ToText(number / 100 * 100) ?? string.Empty;

                    changedDossiers.Add(ToText(row[0]) ?? string.Empty);

                    foreach (var listed in listedFolders)
                    {
                        bool changed;

                        switch (listed.Kind)
                        {
                            case Dossiers:
                                // The dossier root changes only when the dossier falls in a
                                // thousand range it did not list.
                                changed = !listedThousands.Contains(number / 1000 * 1000);
                                break;

                            case DossierThousand:
                                changed = string.Equals(listed.Id, thousand, StringComparison.Ordinal);
                                break;

                            case DossierHundred:
                                changed = string.Equals(listed.Id, hundred, StringComparison.Ordinal);
                                break;

                            default:
                                changed = false;
                                break;
                        }

                        if (changed)
                        {
                            changedPaths.Add(listed.Path);
                        }
                    }
                }
            }

            // Finally every listed dossier folder whose key changed, directly or through one of
            // its documents, is marked.
            foreach (var listed in listedFolders.Where(f => f.Kind == Dossier && f.Id != null && changedDossiers.Contains(f.Id)))
            {
                changedPaths.Add(listed.Path);
            }

            return (changedPaths, latestUtc);
        }

        /// <summary>
        /// The numbers of the dossiers, optionally within a range of a thousand.
        /// </summary>
        private IEnumerable<int> FetchDossierNumbers(
            GlobalState owner,
            ExecutionOptions executionOptions,
            int? thousand)
        {
            // Optional range from thousand up to, but not including, thousand plus 1000; null
            // fetches every number.
            IReadOnlyList<(string, CompareOperator, object)> filters =
                thousand.HasValue
                    ? new (string, CompareOperator, object)[]
                    {
                        ("Nummer", CompareOperator.MoreThanOrEqual, thousand.Value),
                        ("Nummer", CompareOperator.LessThan, thousand.Value + 1000),
                    }
                    : null;

            // Rows without a number are dropped.
            return
                Fetch(owner, executionOptions, DossiersTable, ["Nummer"], null, null, filters, true, null)
                    .Where(v => v[0] != null)
                    .Select(v => (int)ToSize(v[0]));
        }

        private IEnumerable<FileTreeItem> ListDossiers(
            GlobalState owner,
            ExecutionOptions executionOptions,
            int hundred)
        {
            // Dossiers numbered from hundred up to hundred plus 100, sorted by number and then by
            // addition, named by DossierName with the key as Id.
            return
                Fetch(
                    owner,
                    executionOptions,
                    DossiersTable,
                    ["Id", "Nummer", "Toevoeging", "Titel"],
                    null,
                    null,
                    new (string, CompareOperator, object)[]
                    {
                        ("Nummer", CompareOperator.MoreThanOrEqual, hundred),
                        ("Nummer", CompareOperator.LessThan, hundred + 100),
                    },
                    true,
                    null)
                .OrderBy(v => ToSize(v[1]))
                .ThenBy(v => ToText(v[2]) ?? string.Empty, StringComparer.Ordinal)
                .Select(v => new FileTreeItem(DossierName(v), true, Dossier) { Id = ToText(v[0]) });
        }

        private IEnumerable<FileTreeItem> ListDossierDocuments(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder)
        {
            // The folder Id must be a dossier key.
            var dossierKey = ToKey(folder.Id);

            if (!dossierKey.HasValue)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgentkv041",
                    $"The documents of '{folder.Path}' cannot be listed: '{folder.Id}' is not the key of a dossier.");
            }

            // Reads the document keys from the dossier junction table; non-GUID values are dropped
            // and duplicates removed.
            var documentKeys =
                Fetch(
                    owner,
                    executionOptions,
                    DossierDocumentsTable,
                    ["Document_Id"],
                    null,
                    null,
                    new (string, CompareOperator, object)[]
                    {
                        ("Kamerstukdossier_Id", CompareOperator.Equals, dossierKey.Value),
                    },
                    true,
                    null)
                .Select(v => ToKey(ToText(v[0])))
                .OfType<Guid>()
                .Distinct()
                .ToList();

            var documents = new List<object[]>(documentKeys.Count);

            // Fetches documents in batches of KeysPerRequest keys with an In filter, so 250 keys
            // give requests of 100, 100 and 50; FetchDocuments keeps only documents with contents.
            for (var offset = 0; offset < documentKeys.Count; offset += KeysPerRequest)
            {
                var keys = documentKeys.Skip(offset).Take(KeysPerRequest).ToList();

                documents.AddRange(
                    FetchDocuments(
                        owner,
                        executionOptions,
                        new (string, CompareOperator, object)[]
                        {
                            ("Id", CompareOperator.In, keys),
                        }));
            }

            var dossierId = ToText(dossierKey.Value) ?? string.Empty;

            // Records for each listed document that it belongs to this dossier, so
            // GetChangedFolders can mark the dossier when the document changes.
            foreach (var document in documents)
            {
                var documentId = ToText(document[0]) ?? string.Empty;

                if (!dossiersByDocument.TryGetValue(documentId, out var dossiers))
                {
                    dossiers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    dossiersByDocument[documentId] = dossiers;
                }

                dossiers.Add(dossierId);
            }

            // Sorted by Datum and then Nummer, like the kind folders.
            return
                documents
                    .OrderBy(v => ToUtc(v[6]))
                    .ThenBy(v => ToText(v[1]), StringComparer.Ordinal)
                    .Select(ToDocument)
                    .ToList();
        }

        /// <summary>
        /// The years from the first full year up to now, plus the earlier years in which a document with contents is dated.
        /// </summary>
        private IEnumerable<FileTreeItem> ListYears(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            var currentYear = DateTime.UtcNow.Year;

            // Years before FirstFullYear appear only when a document with contents is dated before
            // its first month start, computed with the same 12-hour shifted boundary as the
            // months.
            var earlierYears =
                Fetch(
                    owner,
                    executionOptions,
                    DocumentsTable,
                    ["Datum"],
                    null,
                    null,
                    new (string, CompareOperator, object)[]
                    {
                        ("Datum", CompareOperator.LessThan, MonthStart(FirstFullYear, 1)),
                        ("ContentLength", CompareOperator.MoreThan, 0),
                    },
                    true,
                    null)
                .Where(v => v[0] != null)
                .Select(v => DocumentDay(v[0]).Year);

            // The range runs from FirstFullYear through the current year, never with negative
            // length, merged with those earlier years, newest first.
            return
                Enumerable.Range(FirstFullYear, Math.Max(0, currentYear - FirstFullYear + 1))
                    .Concat(earlierYears)
                    .Distinct()
                    .OrderByDescending(y => y)
                    .Select(y => new FileTreeItem(ToText(y) ?? string.Empty, true, Year) { Id = ToText(y) });
        }

        private static IEnumerable<FileTreeItem> ListMonths(int year)
        {
            var now = DateTime.UtcNow;
            // The current year stops at the current month; other years show all twelve.
            var lastMonth = year == now.Year ? now.Month : 12;

            // Names like 03 maart; the Id is year times 100 plus month, so month 3 of 2008 gives
            // 200803, the form MonthBoundaries and GetChangedFolders read.
            return
                Enumerable.Range(1, lastMonth)
                    .Select(m => new FileTreeItem($"{m:00} {MonthNames[m - 1]}", true, Month) { Id = ToText(year * 100 + m) });
        }

        private IEnumerable<FileTreeItem> ListDocumentKinds(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder)
        {
            var (monthStart, monthEnd) = MonthBoundaries(ToNumber(owner, executionOptions, folder));

            // Distinct Soort values of documents with contents in the month, compared ordinally
            // but sorted ignoring case; each kind becomes a folder with the kind as Id.
            return
                Fetch(
                    owner,
                    executionOptions,
                    DocumentsTable,
                    ["Soort"],
                    null,
                    null,
                    new (string, CompareOperator, object)[]
                    {
                        ("Datum", CompareOperator.MoreThanOrEqual, monthStart),
                        ("Datum", CompareOperator.LessThan, monthEnd),
                        ("ContentLength", CompareOperator.MoreThan, 0),
                    },
                    true,
                    null)
                .Select(v => ToText(v[0]))
                .OfType<string>()
                .Distinct(StringComparer.Ordinal)
                .OrderBy(k => k, StringComparer.OrdinalIgnoreCase)
                .Select(k => new FileTreeItem(k, true, DocumentKind) { Id = k });
        }

        /// <summary>
        /// The documents with contents that match the filters.
        /// </summary>
        private List<object[]> FetchDocuments(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IEnumerable<(string, CompareOperator, object)> filters)
        {
            // Every document query adds ContentLength above 0, so files exist only for documents
            // with contents.
            return
                Fetch(
                    owner,
                    executionOptions,
                    DocumentsTable,
                    DocumentColumns,
                    null,
                    null,
                    filters.Concat(new (string, CompareOperator, object)[] { ("ContentLength", CompareOperator.MoreThan, 0) }).ToList(),
                    true,
                    null);
        }

        /// <summary>
        /// File item of a document row in the order of <see cref="DocumentColumns"/>.
        /// </summary>
        private static FileTreeItem ToDocument(object[] values)
        {
            // The name is Nummer, or the key when there is none, plus the title or, if that is
            // blank, the subject.
            var number = ToText(values[1]) ?? ToText(values[0]) ?? string.Empty;
            var title = ToText(values[2]);
            var label = string.IsNullOrWhiteSpace(title) ? ToText(values[3]) ?? string.Empty : title;
            var extension = ExtensionOf(ToText(values[4]));

            var name = (number + " " + label).Trim();
            // Shortened so name, dot and extension fit in 120 characters, 116 for pdf, with
            // trailing dots and spaces trimmed.
            var maximumLength = MaximumNameLength - extension.Length - 1;

            if (name.Length > maximumLength)
            {
                name = name.Substring(0, maximumLength).TrimEnd('.', ' ');
            }

            var size = ToSize(values[5]);
            var modifiedUtc = ToUtc(values[7]);

            // The version joins the change ticks and the size, so a new GewijzigdOp or a new size
            // gives a new version; CreatedUtc is the document date.
            var item =
                new FileTreeItem(name + "." + extension, false, Document)
                {
                    Id = ToText(values[0]),
                    Size = size,
                    CreatedUtc = ToUtc(values[6]),
                    ModifiedUtc = modifiedUtc,
                    Version = modifiedUtc.Ticks.ToString(CultureInfo.InvariantCulture) + "-" + size.ToString(CultureInfo.InvariantCulture),
                };

            // The code is Nummer, or Nummer-Ondernummer when Ondernummer is set and not 0, so N
            // with 2 gives N-2.
            var subNumber = ToText(values[9]);

            // The subject stands in as title when the title is missing, and becomes the comment
            // only when a title exists, so it is never shown twice.
            item.Set("System.Title", ToText(values[2]) ?? ToText(values[3]))
                .Set("System.Comment", string.IsNullOrWhiteSpace(ToText(values[2])) ? null : ToText(values[3]))
                .Set("Draritix.Drive.DocumentType", ToText(values[8]))
                .Set("Draritix.Drive.Code", subNumber == null || subNumber == "0" ? number : number + "-" + subNumber)
                .SetDate("Draritix.Drive.DocumentDate", ToUtc(values[6]))
                .Set("System.MIMEType", ToText(values[4]))
                .Set("System.Language", "nl");

            // Optional values are collected as lines of one extra property.
            AddExtra(item, "Citeertitel", ToText(values[10]));
            AddExtra(item, "Alias", ToText(values[13]));
            AddExtra(item, "Vergaderjaar", ToText(values[11]));
            AddExtra(item, "Kamer", ToText(values[12]));
            AddExtra(item, "Aanhangselnummer", ToText(values[14]));

            return item;
        }

        private static void AddExtra(FileTreeItem item, string name, string value)
        {
            // Blank values add nothing.
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }

            item.Properties.TryGetValue("Draritix.Drive.Extra", out var existing);

            // Appends a line, separated from earlier ones by a newline.
            item.Properties["Draritix.Drive.Extra"] = (existing == null ? string.Empty : existing + "\n") + DocumentProperties.ExtraLine(name, value);
        }

        /// <summary>
        /// File extension for a content type; "bin" when unknown.
        /// </summary>
        private static string ExtensionOf(string contentType)
        {
            // Drops parameters, so application/pdf; charset=x gives application/pdf and then pdf.
            var mediaType = contentType?.Split(';')[0].Trim();

            if (string.IsNullOrEmpty(mediaType))
            {
                return "bin";
            }

            return ExtensionsByContentType.TryGetValue(mediaType, out var extension) ? extension : "bin";
        }

        private static string DossierName(object[] values)
        {
            var number = ToText(values[1]) ?? string.Empty;
            var addition = ToText(values[2]);
            var title = ToText(values[3]);

            // Number, then a hyphen and addition when set, then a space and the title when set:
            // number N, addition VII and title T give N-VII T.
            var name = string.IsNullOrWhiteSpace(addition) ? number : number + "-" + addition;

            return string.IsNullOrWhiteSpace(title) ? name : name + " " + title;
        }

        private static string RangeName(int first, int size)
        {
            // Inclusive range text, so 36000 with size 1000 gives 36000-36999.
            return string.Format(CultureInfo.InvariantCulture, "{0}-{1}", first, first + size - 1);
        }

        private static int ToNumber(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder)
        {
            // A folder Id that is not an integer is an error.
            if (!int.TryParse(folder.Id, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgentkv043",
                    $"'{folder.Path}' cannot be listed: '{folder.Id}' is not a number.");
            }

            return number;
        }

        private static Guid? ToKey(string text)
        {
            // Null for text that is not a GUID.
            return Guid.TryParse(text, out var key) ? key : null;
        }

        /// <summary>
        /// Local moment twelve hours before the start of the month in UTC.
        /// </summary>
        private static DateTime MonthStart(int year, int month)
        {
            // Shifts the boundary 12 hours before UTC midnight and converts it to local time,
            // matching DocumentDay, which counts values from 12 hours before to 12 hours after a
            // UTC midnight as that day; 22:00 UTC on the last day of a month therefore belongs to
            // the next month in both.
            return new DateTime(year, month, 1, 0, 0, 0, DateTimeKind.Utc).AddHours(-12).ToLocalTime();
        }

        /// <summary>
        /// Start of the month and start of the next month, for a month number of year times 100 plus month.
        /// </summary>
        private static (DateTime Start, DateTime End) MonthBoundaries(int monthNumber)
        {
            // The month part is clamped into 1 to 12, so 200812 gives the first of December and
            // the first of January of the next year, both passed through MonthStart.
            var first = new DateTime(monthNumber / 100, Math.Min(12, Math.Max(1, monthNumber % 100)), 1);
            var next = first.AddMonths(1);

            return (MonthStart(first.Year, first.Month), MonthStart(next.Year, next.Month));
        }

        /// <summary>
        /// Day of a document date.
        /// </summary>
        private static DateTime DocumentDay(object datum)
        {
            var value = ToUtc(datum);

            // DateTime.MinValue passes through unchanged; other values move 12 hours ahead before
            // the date is taken.
            return value == DateTime.MinValue ? value : value.AddHours(12).Date;
        }

        private static int MonthNumber(DateTime day)
        {
            // Year times 100 plus month, the same form as the month folder Ids.
            return day.Year * 100 + day.Month;
        }
    }

    #endregion

    #region Static throughput

    /// <summary>
    /// Gets the static throughput figures of this data product.
    /// </summary>
    public static StaticThroughputTable StaticThroughputOfTweedeKamerV2Provider =>
        StaticThroughputHolder.Table;

    /// <summary>
    /// Gets the static throughput figures.
    /// </summary>
    public override StaticThroughputTable? StaticThroughput =>
        StaticThroughputOfTweedeKamerV2Provider;

    /// <summary>
    /// Measured throughput figures.
    /// </summary>
    private static class StaticThroughputHolder
    {
        /// <summary>
        /// Measured figures shared by all instances. The text holds one tab-separated row per name;
        /// MetadataTweedeKamerData and SyncFeed match the names passed with the metadata and
        /// SyncFeed reads, the others are qualified table names, some ending in /$count or /$apply.
        /// </summary>
        internal static readonly StaticThroughputTable Table =
            new(
                new StaticThroughputFigures(
                    50
                    , 429000
                    , null
                    , null),
                "MetadataTweedeKamerData\t143.0\t\t\t\n" +
                "SyncFeed\t18400.0\t\t\t\n" +
                "TweedeKamer.Data.ActiviteitVoortgezetIn\t72.0\t1560\t\t\n" +
                "TweedeKamer.Data.Activiteiten\t\t195000\t\t\n" +
                "TweedeKamer.Data.Besluiten\t85.0\t429000\t\t\n" +
                "TweedeKamer.Data.Besluiten/$apply\t80.0\t\t\t\n" +
                "TweedeKamer.Data.Besluiten/$count\t60.0\t\t\t\n" +
                "TweedeKamer.Data.Commissies\t\t95700\t\t\n" +
                "TweedeKamer.Data.Fracties\t29.0\t63300\t\t\n" +
                "TweedeKamer.Data.Fracties/$apply\t34.0\t\t\t\n" +
                "TweedeKamer.Data.Fracties/$count\t32.0\t\t\t\n" +
                "TweedeKamer.Data.Persoonnevenfunctieinkomsten\t\t191000\t\t\n" +
                "TweedeKamer.Data.Stemmingen\t\t259000\t\t\n" +
                "TweedeKamer.Data.ToezeggingIsAangevuldVanuit\t72.0\t1360\t\t\n" +
                "TweedeKamer.Data.ToezeggingIsAanvullingOp\t47.0\t2260\t\t\n" +
                "TweedeKamer.Data.ToezeggingIsGewijzigdDoor\t52.0\t\t\t\n" +
                "TweedeKamer.Data.ToezeggingIsHerhaaldDoor\t71.0\t1580\t\t\n" +
                "TweedeKamer.Data.ToezeggingIsHerhalingVan\t46.0\t2140\t\t\n" +
                "TweedeKamer.Data.ToezeggingIsWijzigingVan\t52.0\t1950\t\t\n" +
                "TweedeKamer.Data.ZaakActoren\t\t484000\t\t\n" +
                "TweedeKamer.Data.ZaalReserveringen\t37.0\t7450000\t\t\n" +
                "TweedeKamer.Data.Zalen\t\t36000\t\t\n" +
                "TweedeKamerV2..Besluiten\t\t178000\t\t\n" +
                "TweedeKamerV2..Commissies\t\t64300\t\t\n" +
                "TweedeKamerV2..Documenten\t\t144000\t\t\n" +
                "TweedeKamerV2..FractieZetelPersonen/$count\t43.0\t\t\t\n" +
                "TweedeKamerV2..FractieZetels/$count\t41.0\t\t\t\n" +
                "TweedeKamerV2..Fracties\t35.0\t52000\t\t\n" +
                "TweedeKamerV2..Fracties/$count\t30.0\t\t\t\n" +
                "TweedeKamerV2..Personen/$count\t40.0\t\t\t\n" +
                "TweedeKamerV2..PersoonGeschenken/$count\t39.0\t\t\t\n" +
                "TweedeKamerV2..PersoonLoopbanen/$count\t38.0\t\t\t\n" +
                "TweedeKamerV2..PersoonNevenfuncties/$count\t40.0\t\t\t\n" +
                "TweedeKamerV2..PersoonReizen/$count\t43.0\t\t\t\n" +
                "TweedeKamerV2..Persoonnevenfunctieinkomsten\t\t176000\t\t\n" +
                "TweedeKamerV2..Persoonnevenfunctieinkomsten/$count\t39.0\t\t\t\n" +
                "TweedeKamerV2..Stemmingen\t\t196000\t\t\n" +
                "TweedeKamerV2..Toezegging\t\t111000\t\t\n" +
                "TweedeKamerV2..ToezeggingIsAangevuldVanuit\t67.0\t1480\t\t\n" +
                "TweedeKamerV2..ToezeggingIsAanvullingOp\t45.0\t3270\t\t\n" +
                "TweedeKamerV2..ToezeggingIsGewijzigdDoor\t50.0\t\t\t\n" +
                "TweedeKamerV2..ToezeggingIsHerhaaldDoor\t69.0\t1160\t\t\n" +
                "TweedeKamerV2..ToezeggingIsHerhalingVan\t46.0\t2370\t\t\n" +
                "TweedeKamerV2..ToezeggingIsWijzigingVan\t50.0\t1560\t\t\n" +
                "TweedeKamerV2..Vergadering\t\t176000\t\t\n" +
                "TweedeKamerV2..Zaak\t\t160000\t\t\n" +
                "TweedeKamerV2..ZaalReserveringen\t38.0\t6400000\t\t\n" +
                "TweedeKamerV2..Zalen\t\t66900\t\t\n"
                );
    }

    #endregion

    #region SyncFeed

    /// <summary>
    /// Whether the entity type is one this driver knows a plural name for.
    /// </summary>
    private bool IsKnownEntityType(
        string entityTypeName)
    {
        // Lets the walker check an entity type name against the plural-name list, ignoring case,
        // before it builds a start URL.
        return pluralNames.ContainsKey(entityTypeName);
    }

    /// <summary>
    /// Reads one page of the SyncFeed.
    /// </summary>
    private string GetSyncFeedPage(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string url)
    {
        // Fetched as Atom XML without an object definition and under the name SyncFeed, with the
        // zero-minute predefined settings rather than the 90-day ones of the resource reads.
        var webResponse =
            GetBytes(
                owner
                , executionOptions
                , sqlExecutionStep
                , url
                , null
                , null
                , "application/atom+xml"
                , null
                , PredefinedCacheSettings.AllUserEnabledMax0MinuteSettings
                    .ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource)
                , true
                , true
                , false
                , "SyncFeed"
                , null
                , true
                , null
                , out var executionStatistics
                , null);

        IncreaseLogicalSessionIORows(
            owner, executionOptions, sqlExecutionStep, executionStatistics, 1);

        // An empty answer is an error here, not an empty page.
        if (webResponse == null || webResponse.Length == 0)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgentkv036",
                $"The SyncFeed answered nothing for '{url}'.");
        }

        // The page goes to the walker as UTF-8 text.
        return Encoding.UTF8.GetString(webResponse);
    }

    /// <summary>
    /// Walks the SyncFeed, either from the start for an entity type or from a position reported earlier.
    /// </summary>
    /// <remarks>
    /// Withdrawn records appear in the feed as entries marked deleted.
    /// </remarks>
    /// <param name="owner">Draritix engine context.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="entityTypeName">The entity type to walk.</param>
    /// <param name="resumeUrl">The URL to resume from; when empty, the start URL is derived.</param>
    /// <param name="onEntity">Called for every entity read.</param>
    /// <param name="onWithdrawal">Called for every withdrawn record with its entity type name and key.</param>
    public TweedeKamerV2SyncFeedWalkResult WalkSyncFeed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string entityTypeName,
        string resumeUrl,
        Action<TweedeKamerV2SyncFeedEntity> onEntity,
        Action<string, string> onWithdrawal)
    {
        // Both callbacks are required, since every entry goes to one of them.
        if (onEntity is null || onWithdrawal is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgentkv037",
                "A SyncFeed walk needs somewhere to put both the entities and the withdrawals.");
        }

        // A non-empty resume URL is used as is; otherwise the walker derives the start from the
        // feed base URL and the entity type.
        var startUrl =
            string.IsNullOrEmpty(resumeUrl)
                ? TweedeKamerV2SyncFeedWalker.GetStartUrl(
                    owner,
                    executionOptions,
                    SYNC_FEED_BASE_URL,
                    entityTypeName,
                    IsKnownEntityType)
                : resumeUrl;

        // The walker fetches pages through GetSyncFeedPage and calls back once per entry; its
        // result is passed on to the caller.
        return TweedeKamerV2SyncFeedWalker.Walk(
            owner,
            executionOptions,
            startUrl,
            url =>
                GetSyncFeedPage(owner, executionOptions, sqlExecutionStep, url),
            entry =>
            {
                // Withdrawals carry only a category and an id; the category becomes the entity
                // type name.
                if (entry.IsDeleted)
                {
                    onWithdrawal(EntityTypeNameOf(entry.Category), entry.Id);
                }
                else
                {
                    // Other entries are read with IsCollectionNavigation and the foreign key
                    // overrides, so metadata needs to be registered first, or every navigation
                    // counts as single-valued.
                    var entity =
                        TweedeKamerV2SyncFeedEntityReader.ReadEntity(
                            owner,
                            executionOptions,
                            entry,
                            IsCollectionNavigation,
                            GetForeignKeyColumnNameOverride);

                    // A null entity is dropped without calling back.
                    if (entity != null)
                    {
                        onEntity(entity);
                    }
                }
            });
    }

    /// <summary>
    /// The entity type name of a feed category: the category with an upper case first letter.
    /// </summary>
    private static string EntityTypeNameOf(
        string category)
    {
        // Upper-cases only the first letter, so zaak gives Zaak; null or empty comes back
        // unchanged.
        return
            string.IsNullOrEmpty(category)
                ? category
                : char.ToUpperInvariant(category[0]) + category[1..];
    }

    #endregion
}
