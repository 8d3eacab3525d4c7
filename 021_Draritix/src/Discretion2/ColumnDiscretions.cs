using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Discretion2
{
    /// <summary>
    /// Assigns a discretion class to columns of payroll and invoicing tables, looked up by a
    /// table-qualified or a bare column name.
    /// </summary>
    internal static class ColumnDiscretions
    {
        /// <summary>
        /// Keys compare case-insensitively, so "Declaratieregels.OMZET" and
        /// "DeclaratieRegels.OMZET" are one key. The indexer initializer assigns rather than adds,
        /// so the later entry silently wins instead of throwing; both are Monetary here. For the
        /// same reason, "LoonComponenten" and "Looncomponenten" keys refer to one table name. Keys
        /// are either "Table.COLUMN" or a bare "COLUMN". Lookups are exact apart from case, so
        /// "*kosten" matches only that literal text. Likewise "CREDIT" (Monetary) and
        /// "Loonjournaal.CREDIT" (ConfidentialAccounting) are separate entries, and choosing
        /// between a qualified and a bare key is left to the caller. The table is built once, when
        /// the class is first used, and is exposed only through a read-only interface.
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionByColumn =
          new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
          {
            ["*kosten"] = DiscretionType.Monetary
            , ["AOMeldingen.INTREKKEN_TOELICHTING"] = DiscretionType.Commentary
            , ["BEDRAG"] = DiscretionType.Monetary
            , ["BTW"] = DiscretionType.Monetary
            , ["CREDIT"] = DiscretionType.Monetary
            , ["Declaratieregels.OMZET"] = DiscretionType.Monetary
            , ["DeclaratieRegels.OMZET"] = DiscretionType.Monetary
            , ["Factuurgegevens.BEDRAG_INCL"] = DiscretionType.Monetary
            , ["LoonComponenten.AANV_UITK"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.AFW_SOORT_IKV"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.ARTIEST"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.AUTH"] = DiscretionType.ConfidentialEmployeeData
            , ["Looncomponenten.BEDRAG_FW"] = DiscretionType.Monetary
            , ["Looncomponenten.BEDRAG_RL"] = DiscretionType.Monetary
            , ["LoonComponenten.BESCHIKBAAR_VOOR"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.BETALEN"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.CONTROLE_WML"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.ET_STANDAARD"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.FACTUREREN"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.FACTUURTEKST"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.GEWIJZIGD"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.IN_STAT_OPNEMEN"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.INK_VERMINDERING"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.JAARGEGEVENS"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.LOONBELASTINGTABEL"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.LOONSLIPTEKST"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.NEWML_STANDAARD"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.NIETBEREKENENOVER"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.OPERATIONEEL"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.REKENINGGROEPEN"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.RES_BASISDEEL"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.RES_TOESLAGDEEL"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.RES_VAKGELD_OVER"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.TEL_UREN_FASE"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.TEL_UREN_LOONAANG"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.TEL_UREN_PENSIOEN"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.UITK_WN_VERZ"] = DiscretionType.ConfidentialEmployeeData
            , ["LoonComponenten.WERKKOSTENREGELING"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.AANTAL"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.BDATUM"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.BJAAR"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.CREDIT"] = DiscretionType.ConfidentialAccounting
            , ["Loonjournaal.DEBET"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.DECL"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.DIRECT"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.FW"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.JDATUM"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.JPG"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.LB"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.LC"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.LS"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.OPS"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.REKENINGGROEP"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.SECTOR"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.SECTORCODE"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.SOORT"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.UWV"] = DiscretionType.ConfidentialEmployeeData
            , ["Loonjournaal.VEST"] = DiscretionType.ConfidentialEmployeeData
            , ["Reserveringen.SALDO_GELD"] = DiscretionType.Monetary
            , ["Reserveringen.SALDO_TIJD"] = DiscretionType.Monetary
            , ["TARIEF"] = DiscretionType.Monetary
            , ["TOELICHTING"] = DiscretionType.Commentary
            , ["VasteBeloningen.BEDRAG_ONBELAST"] = DiscretionType.Monetary
            , ["VasteBeloningen.MARGE_EURO"] = DiscretionType.Monetary
            , ["VasteBeloningen.MARGE_PERC"] = DiscretionType.Monetary
            , ["Verrekeningen.BEDRAG_NEWML"] = DiscretionType.Monetary
            , ["Voorschotten.SALDO_BANK"] = DiscretionType.Monetary
          };
    }
}
