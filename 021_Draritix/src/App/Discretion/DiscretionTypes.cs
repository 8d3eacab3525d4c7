/*
 * Maps column names to the discretion type that applies to them, in one static lookup table built
 * when the class is first used. Every entry listed here maps to CompanyFinancial.
 */
using System;
using System.Collections.Generic;

namespace App.Discretion;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// Discretion types of columns, by column name.
/// </summary>
internal static class DiscretionTypes
{
    /// <summary>
    /// Lookups ignore case under ordinal comparison, so "SALDO" finds the "saldo" entry. Keys are
    /// matched as whole strings. The asterisk-prefixed names and the dotted names with a leading
    /// qualifier are separate keys, so "btw" does not find "*btw", and "factuurBedrag" alone
    /// matches none of the qualified entries. The indexer-style initializer assigns rather than
    /// adds, so a key repeated with different casing would quietly replace the earlier value
    /// instead of throwing. Exposing the table as IReadOnlyDictionary keeps callers from adding
    /// entries through this field.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> Discretions = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
    {
        ["*btw"] = DiscretionType.CompanyFinancial,
        ["*omzet"] = DiscretionType.CompanyFinancial,
        ["*omzetschatting"] = DiscretionType.CompanyFinancial,
        ["balansCredit"] = DiscretionType.CompanyFinancial,
        ["bedrag"] = DiscretionType.CompanyFinancial,
        ["bedragOntvangen"] = DiscretionType.CompanyFinancial,
        ["bedragUitgegeven"] = DiscretionType.CompanyFinancial,
        ["btwBedrag"] = DiscretionType.CompanyFinancial,
        ["credit"] = DiscretionType.CompanyFinancial,
        ["eindSaldoPeriode"] = DiscretionType.CompanyFinancial,
        ["Inkoopfacturen.factuurBedrag"] = DiscretionType.CompanyFinancial,
        ["kleineOndernemersregeling_maximaalBedragKleineOndernemersRegeling"] = DiscretionType.CompanyFinancial,
        ["kleineOndernemersregeling_maximaalBedragVolledigeVerrekening"] = DiscretionType.CompanyFinancial,
        ["openstaandSaldo"] = DiscretionType.CompanyFinancial,
        ["PeriodebalansenByStartAndEinde.startSaldoPeriode"] = DiscretionType.CompanyFinancial,
        ["RGSPeriodeBalansenByStartAndEinde.startSaldoPeriode"] = DiscretionType.CompanyFinancial,
        ["saldo"] = DiscretionType.CompanyFinancial,
        ["startSaldoBoekjaar"] = DiscretionType.CompanyFinancial,
        ["totaal"] = DiscretionType.CompanyFinancial,
        ["totaalExclusiefBtw"] = DiscretionType.CompanyFinancial,
        ["totaalInclusiefBtw"] = DiscretionType.CompanyFinancial,
        ["VerkoopFacturen.factuurBedrag"] = DiscretionType.CompanyFinancial,
        ["VerkoopfactuurById.factuurBedrag"] = DiscretionType.CompanyFinancial,
        ["VerkoopFactuurRegelsUitOrder.factuurBedrag"] = DiscretionType.CompanyFinancial,
        ["VerkoopFactuurVerkoopOrders.factuurBedrag"] = DiscretionType.CompanyFinancial,
        ["VerkoopFactuurVerkoopOrdersByVerkoopFactuurId.factuurBedrag"] = DiscretionType.CompanyFinancial,
        ["verliesEnWinstCredit"] = DiscretionType.CompanyFinancial,
        ["verliesEnWinstDebet"] = DiscretionType.CompanyFinancial,
    };
}
