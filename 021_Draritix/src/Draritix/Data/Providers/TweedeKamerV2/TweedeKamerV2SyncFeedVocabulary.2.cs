using System;
using System.Collections.Generic;

namespace Draritix.Data.Providers.TweedeKamerV2;

/// <summary>
/// Vocabulary for the SyncFeed content.
/// </summary>
public static class TweedeKamerV2SyncFeedVocabulary
{
    /// <summary>
    /// Feed property names whose column is named otherwise.
    /// </summary>
    private static readonly Dictionary<string, string> renamedProperties = new (StringComparer.OrdinalIgnoreCase)
    {
        { "Activiteit.noot", "Notitie" },
        { "Activiteit.voortouwafkorting", "VoortouwCommissieAfkorting" },
        { "Activiteit.voortouwkortenaam", "VoortouwCommissieKorteNaam" },
        { "Activiteit.voortouwnaam", "VoortouwCommissieNaam" },

        { "ActiviteitActor.actorFractie", "FractieNaam" },
        { "ActiviteitActor.actorNaam", "Naam" },
        { "ActiviteitActor.relatie", "Rol" },

        { "Agendapunt.noot", "Notitie" },

        { "Besluit.agendapuntZaakBesluitVolgorde", "Volgorde" },
        { "Besluit.besluitSoort", "Soort" },
        { "Besluit.opmerking", "Notitie" },

        { "Document.documentNummer", "Nummer" },
        { "Document.organisatie", "Kamer" },
        { "Document.volgnummer", "Ondernummer" },

        { "DocumentActor.actorFractie", "FractieNaam" },
        { "DocumentActor.actorNaam", "Naam" },
        { "DocumentActor.relatie", "Rol" },

        { "DocumentVersie.extensie", "Bestandsformaat" },

        { "Kamerstukdossier.hoogsteVolgnummer", "AantalDocumenten" },

        { "PersoonLoopbaan.gewicht", "Volgorde" },

        { "PersoonNevenfunctie.gewicht", "Volgorde" },
        { "PersoonNevenfunctie.isActief", "Actief" },
        { "PersoonNevenfunctie.periodeTotEnMet", "TotEnMet" },
        { "PersoonNevenfunctie.periodeVan", "Van" },
        { "PersoonNevenfunctie.persoonId", "Persoon_Id" },
        { "PersoonNevenfunctie.vergoedingSoort", "Soort" },
        { "PersoonNevenfunctie.vergoedingToelichting", "Toelichting" },

        { "PersoonOnderwijs.gewicht", "Volgorde" },

        { "PersoonReis.gewicht", "Volgorde" },

        { "Stemming.actorFractie", "FractieNaam" },
        { "Stemming.actorNaam", "Naam" },

        { "Vergadering.sluiting", "Eindtijd" },
        { "Vergadering.vergaderingNummer", "Nummer" },

        { "Zaak.gestartOp", "Datum" },
        { "Zaak.grondslagvoorhang", "Voorhang" },
        { "Zaak.organisatie", "Kamer" },
        { "Zaak.volgnummer", "Ondernummer" },

        { "ZaakActor.actorAfkorting", "Afkorting" },
        { "ZaakActor.actorFractie", "FractieNaam" },
        { "ZaakActor.actorNaam", "Naam" },
        { "ZaakActor.relatie", "Rol" }
    };

    /// <summary>
    /// Feed properties deliberately not exposed as columns.
    /// </summary>
    private static readonly HashSet<string> propertiesWithoutColumn = new (StringComparer.OrdinalIgnoreCase)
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
    };
}
