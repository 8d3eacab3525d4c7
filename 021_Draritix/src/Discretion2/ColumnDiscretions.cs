/*
 * Holds one fixed lookup table that assigns a DiscretionType category to database column names.
 * The table is built once, when the class is first used, and is shared by every caller in the
 * assembly. Keys come in three forms: table-qualified names such as "Loonjournaal.CREDIT", bare
 * names such as "BEDRAG", and one key with a leading asterisk. The table is offered read-only, for
 * querying.
 */
using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Discretion2
{
    /// <summary>
    /// Static class whose only member is the table, so there is nothing to construct or reset.
    /// Changing which category a column gets means changing the entries in the initializer below.
    /// </summary>
    internal static class ColumnDiscretions
    {
        /// <summary>
        /// Matching is ordinal and case-insensitive, so "loonjournaal.credit" and
        /// "LOONJOURNAAL.CREDIT" hit the same entry, and no culture-specific equivalences apply.
        /// Because of this comparer, the mixed capitalisation of the LoonComponenten prefix among
        /// entries makes no difference to matching. Lookups compare the whole key exactly, so
        /// "*kosten" is matched as those literal characters. A qualified key and a bare key are
        /// separate entries: "Loonjournaal.CREDIT" is mapped to PersonFinancial while "CREDIT" is
        /// mapped to CompanyFinancial, and the dictionary never falls back from one to the other.
        /// Most LoonComponenten and Loonjournaal columns map to Employment, but
        /// Looncomponenten.BEDRAG_FW and BEDRAG_RL map to CompanyFinancial. The indexer throws
        /// KeyNotFoundException for an unlisted name, so TryGetValue suits columns that may be
        /// absent.
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionByColumn =
          new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
          {
            ["*kosten"] = DiscretionType.CompanyFinancial
            , ["AOMeldingen.INTREKKEN_TOELICHTING"] = DiscretionType.FreeText
            , ["BEDRAG"] = DiscretionType.CompanyFinancial
            , ["BTW"] = DiscretionType.CompanyFinancial
            , ["CREDIT"] = DiscretionType.CompanyFinancial
            , ["Declaratieregels.OMZET"] = DiscretionType.CompanyFinancial
            , ["DeclaratieRegels.OMZET"] = DiscretionType.CompanyFinancial
            , ["Factuurgegevens.BEDRAG_INCL"] = DiscretionType.CompanyFinancial
            , ["LoonComponenten.AANV_UITK"] = DiscretionType.Employment
            , ["LoonComponenten.AFW_SOORT_IKV"] = DiscretionType.Employment
            , ["LoonComponenten.ARTIEST"] = DiscretionType.Employment
            , ["LoonComponenten.AUTH"] = DiscretionType.Employment
            , ["Looncomponenten.BEDRAG_FW"] = DiscretionType.CompanyFinancial
            , ["Looncomponenten.BEDRAG_RL"] = DiscretionType.CompanyFinancial
            , ["LoonComponenten.BESCHIKBAAR_VOOR"] = DiscretionType.Employment
            , ["LoonComponenten.BETALEN"] = DiscretionType.Employment
            , ["LoonComponenten.CONTROLE_WML"] = DiscretionType.Employment
            , ["LoonComponenten.ET_STANDAARD"] = DiscretionType.Employment
            , ["LoonComponenten.FACTUREREN"] = DiscretionType.Employment
            , ["LoonComponenten.FACTUURTEKST"] = DiscretionType.Employment
            , ["LoonComponenten.GEWIJZIGD"] = DiscretionType.Employment
            , ["LoonComponenten.IN_STAT_OPNEMEN"] = DiscretionType.Employment
            , ["LoonComponenten.INK_VERMINDERING"] = DiscretionType.Employment
            , ["LoonComponenten.JAARGEGEVENS"] = DiscretionType.Employment
            , ["LoonComponenten.LOONBELASTINGTABEL"] = DiscretionType.Employment
            , ["LoonComponenten.LOONSLIPTEKST"] = DiscretionType.Employment
            , ["LoonComponenten.NEWML_STANDAARD"] = DiscretionType.Employment
            , ["LoonComponenten.NIETBEREKENENOVER"] = DiscretionType.Employment
            , ["LoonComponenten.OPERATIONEEL"] = DiscretionType.Employment
            , ["LoonComponenten.REKENINGGROEPEN"] = DiscretionType.Employment
            , ["LoonComponenten.RES_BASISDEEL"] = DiscretionType.Employment
            , ["LoonComponenten.RES_TOESLAGDEEL"] = DiscretionType.Employment
            , ["LoonComponenten.RES_VAKGELD_OVER"] = DiscretionType.Employment
            , ["LoonComponenten.TEL_UREN_FASE"] = DiscretionType.Employment
            , ["LoonComponenten.TEL_UREN_LOONAANG"] = DiscretionType.Employment
            , ["LoonComponenten.TEL_UREN_PENSIOEN"] = DiscretionType.Employment
            , ["LoonComponenten.UITK_WN_VERZ"] = DiscretionType.Employment
            , ["LoonComponenten.WERKKOSTENREGELING"] = DiscretionType.Employment
            , ["Loonjournaal.AANTAL"] = DiscretionType.Employment
            , ["Loonjournaal.BDATUM"] = DiscretionType.Employment
            , ["Loonjournaal.BJAAR"] = DiscretionType.Employment
            , ["Loonjournaal.CREDIT"] = DiscretionType.PersonFinancial
            , ["Loonjournaal.DEBET"] = DiscretionType.Employment
            , ["Loonjournaal.DECL"] = DiscretionType.Employment
            , ["Loonjournaal.DIRECT"] = DiscretionType.Employment
            , ["Loonjournaal.FW"] = DiscretionType.Employment
            , ["Loonjournaal.JDATUM"] = DiscretionType.Employment
            , ["Loonjournaal.JPG"] = DiscretionType.Employment
            , ["Loonjournaal.LB"] = DiscretionType.Employment
            , ["Loonjournaal.LC"] = DiscretionType.Employment
            , ["Loonjournaal.LS"] = DiscretionType.Employment
            , ["Loonjournaal.OPS"] = DiscretionType.Employment
            , ["Loonjournaal.REKENINGGROEP"] = DiscretionType.Employment
            , ["Loonjournaal.SECTOR"] = DiscretionType.Employment
            , ["Loonjournaal.SECTORCODE"] = DiscretionType.Employment
            , ["Loonjournaal.SOORT"] = DiscretionType.Employment
            , ["Loonjournaal.UWV"] = DiscretionType.Employment
            , ["Loonjournaal.VEST"] = DiscretionType.Employment
            , ["Reserveringen.SALDO_GELD"] = DiscretionType.CompanyFinancial
            , ["Reserveringen.SALDO_TIJD"] = DiscretionType.CompanyFinancial
            , ["TARIEF"] = DiscretionType.CompanyFinancial
            , ["TOELICHTING"] = DiscretionType.FreeText
            , ["VasteBeloningen.BEDRAG_ONBELAST"] = DiscretionType.CompanyFinancial
            , ["VasteBeloningen.MARGE_EURO"] = DiscretionType.CompanyFinancial
            , ["VasteBeloningen.MARGE_PERC"] = DiscretionType.CompanyFinancial
            , ["Verrekeningen.BEDRAG_NEWML"] = DiscretionType.CompanyFinancial
            , ["Voorschotten.SALDO_BANK"] = DiscretionType.CompanyFinancial
          };
    }
}
