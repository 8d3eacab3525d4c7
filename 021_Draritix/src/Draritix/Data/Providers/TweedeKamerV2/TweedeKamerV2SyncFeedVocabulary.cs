using System.Collections.Frozen;

using Draritix.Basics;

namespace Draritix.Data.Providers.TweedeKamerV2;

/// <summary>
/// Names of properties the SyncFeed carries under other names in the objects of the open data.
///
/// Properties are renamed only where the feed and the open data name the same property differently.
/// See https://opendata.tweedekamer.nl/informatie-over-de-open-data/gesyncte-feed-tk/algemene-info/
/// </summary>
public static class TweedeKamerV2SyncFeedVocabulary
{
    /// <summary>
    /// Composes the column name for one property of the feed.
    ///
    /// The name from the feed is the column name unless the vocabulary renames it. A property known to
    /// have no column yields null.
    /// </summary>
    public static string? GetColumnName(GlobalState owner, ExecutionOptions executionOptions, string entityTypeName, string feedPropertyName)
    {
        // Both parts are needed to form the lookup key.
        if (String.IsNullOrEmpty(entityTypeName) || String.IsNullOrEmpty(feedPropertyName))
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgentkv028",
                "An entity type and a property name are needed to translate a SyncFeed property."
            );
        }

        // The key joins type and feed name, as in 'Zaak.volgnummer'. Both tables compare without
        // case, so 'zaak.Volgnummer' matches the same entry.
        var key = entityTypeName + "." + feedPropertyName;

        // A rename is checked before the drop list, so a key present in both would be renamed.
        // 'PersoonNevenfunctie.persoonId' gives 'Persoon_Id', so a plain value fills a foreign key
        // column.
        if (renamedProperties.TryGetValue(key, out var columnName))
        {
            return columnName;
        }

        if (propertiesWithoutColumn.Contains(key))
        {
            // Counted by the caller; left out rather than written to a phantom column.
            return null;
        }

        // Any name not listed passes through unchanged, so an unlisted type or property never
        // yields null. The entity's columns ignore case, so a feed name differing only in case
        // lands on the same column.
        return feedPropertyName;
    }

    /// <summary>
    /// Whether the feed property is known to have no column in the model.
    /// </summary>
    public static bool IsKnowinglyDropped(GlobalState owner, ExecutionOptions executionOptions, string entityTypeName, string feedPropertyName)
    {
        // This uses the same key and case rule as GetColumnName. It does not check for empty names
        // and does not look at the renames.
        return propertiesWithoutColumn.Contains(entityTypeName + "." + feedPropertyName);
    }

    /// <summary>
    /// Sizes of the two tables. They are fixed once the type is initialised.
    /// </summary>
    public static int RenameCount => renamedProperties.Count;

    public static int DroppedCount => propertiesWithoutColumn.Count;

    /// <summary>
    /// Feed name to open data name, keyed with the entity name.
    /// </summary>
    private static readonly FrozenDictionary<string, string> renamedProperties =
        new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["Activiteit.noot"] = "Notitie",
            ["Activiteit.voortouwafkorting"] = "VoortouwCommissieAfkorting",
            ["Activiteit.voortouwkortenaam"] = "VoortouwCommissieKorteNaam",
            ["Activiteit.voortouwnaam"] = "VoortouwCommissieNaam",
            ["ActiviteitActor.actorFractie"] = "FractieNaam",
            ["ActiviteitActor.actorNaam"] = "Naam",
            ["ActiviteitActor.relatie"] = "Rol",
            ["Agendapunt.noot"] = "Notitie",
            ["Besluit.agendapuntZaakBesluitVolgorde"] = "Volgorde",
            ["Besluit.besluitSoort"] = "Soort",
            ["Besluit.opmerking"] = "Notitie",
            ["Document.documentNummer"] = "Nummer",
            ["Document.organisatie"] = "Kamer",
            ["Document.volgnummer"] = "Ondernummer",
            ["DocumentActor.actorFractie"] = "FractieNaam",
            ["DocumentActor.actorNaam"] = "Naam",
            ["DocumentActor.relatie"] = "Rol",
            ["DocumentVersie.extensie"] = "Bestandsformaat",
            ["Kamerstukdossier.hoogsteVolgnummer"] = "AantalDocumenten",
            ["PersoonLoopbaan.gewicht"] = "Volgorde",
            ["PersoonNevenfunctie.gewicht"] = "Volgorde",
            ["PersoonNevenfunctie.isActief"] = "Actief",
            ["PersoonNevenfunctie.periodeTotEnMet"] = "TotEnMet",
            ["PersoonNevenfunctie.periodeVan"] = "Van",
            ["PersoonNevenfunctie.persoonId"] = "Persoon_Id",
            ["PersoonNevenfunctie.vergoedingSoort"] = "Soort",
            ["PersoonNevenfunctie.vergoedingToelichting"] = "Toelichting",
            ["PersoonOnderwijs.gewicht"] = "Volgorde",
            ["PersoonReis.gewicht"] = "Volgorde",
            ["Stemming.actorFractie"] = "FractieNaam",
            ["Stemming.actorNaam"] = "Naam",
            ["Vergadering.sluiting"] = "Eindtijd",
            ["Vergadering.vergaderingNummer"] = "Nummer",
            ["Zaak.gestartOp"] = "Datum",
            ["Zaak.grondslagvoorhang"] = "Voorhang",
            ["Zaak.organisatie"] = "Kamer",
            ["Zaak.volgnummer"] = "Ondernummer",
            ["ZaakActor.actorAfkorting"] = "Afkorting",
            ["ZaakActor.actorFractie"] = "FractieNaam",
            ["ZaakActor.actorNaam"] = "Naam",
            ["ZaakActor.relatie"] = "Rol"
        }
            .ToFrozenDictionary(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Feed names the open data objects carry under no column.
    /// </summary>
    private static readonly FrozenSet<string> propertiesWithoutColumn =
        new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Activiteit.sidVoortouw",
            "Activiteit.vrsNummer",
            "ActiviteitActor.sidActor",
            "Agendapunt.status",
            "Besluit.stemmingsSoort",
            "Commissie.inhoudsopgave",
            "Commissie.naamWebEN",
            "Commissie.naamWebNL",
            "CommissieZetel.gewicht",
            "Document.datumOntvangst",
            "Document.datumRegistratie",
            "Document.kenmerkAfzender",
            "Document.kamer",
            "DocumentActor.sidActor",
            "DocumentVersie.status",
            "FractieZetel.gewicht",
            "Reservering.activiteitNummer",
            "Reservering.nummer",
            "Reservering.statusCode",
            "Reservering.statusNaam",
            "Stemming.sidActorFractie",
            "Stemming.sidActorLid",
            "Toezegging.notities",
            "Zaak.grootProject",
            "Zaak.huidigeBehandelstatus",
            "Zaak.status",
            "ZaakActor.sidActor",
            "Zaal.sysCode"
        }
            .ToFrozenSet(StringComparer.OrdinalIgnoreCase);
}
