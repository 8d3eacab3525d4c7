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
    /// Keys compare case-insensitively, so "Saldo" and "saldo" are one entry. The entries are index
    /// initializers, which assign through the setter. A repeated key, including one that differs
    /// only in case, therefore does not throw and silently replaces the earlier value. Keys take
    /// three forms: a plain column name, a name starting with "*", and a "Name.column" form.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> Discretions = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
    {
        ["*btw"] = DiscretionType.CurrencyAmount,
        ["*omzet"] = DiscretionType.CurrencyAmount,
        ["*omzetschatting"] = DiscretionType.CurrencyAmount,
        ["balansCredit"] = DiscretionType.CurrencyAmount,
        ["bedrag"] = DiscretionType.CurrencyAmount,
        ["bedragOntvangen"] = DiscretionType.CurrencyAmount,
        ["bedragUitgegeven"] = DiscretionType.CurrencyAmount,
        ["btwBedrag"] = DiscretionType.CurrencyAmount,
        ["credit"] = DiscretionType.CurrencyAmount,
        ["eindSaldoPeriode"] = DiscretionType.CurrencyAmount,
        ["Inkoopfacturen.factuurBedrag"] = DiscretionType.CurrencyAmount,
        ["kleineOndernemersregeling_maximaalBedragKleineOndernemersRegeling"] = DiscretionType.CurrencyAmount,
        ["kleineOndernemersregeling_maximaalBedragVolledigeVerrekening"] = DiscretionType.CurrencyAmount,
        ["openstaandSaldo"] = DiscretionType.CurrencyAmount,
        ["PeriodebalansenByStartAndEinde.startSaldoPeriode"] = DiscretionType.CurrencyAmount,
        ["RGSPeriodeBalansenByStartAndEinde.startSaldoPeriode"] = DiscretionType.CurrencyAmount,
        ["saldo"] = DiscretionType.CurrencyAmount,
        ["startSaldoBoekjaar"] = DiscretionType.CurrencyAmount,
        ["totaal"] = DiscretionType.CurrencyAmount,
        ["totaalExclusiefBtw"] = DiscretionType.CurrencyAmount,
        ["totaalInclusiefBtw"] = DiscretionType.CurrencyAmount,
        ["VerkoopFacturen.factuurBedrag"] = DiscretionType.CurrencyAmount,
        ["VerkoopfactuurById.factuurBedrag"] = DiscretionType.CurrencyAmount,
        ["VerkoopFactuurRegelsUitOrder.factuurBedrag"] = DiscretionType.CurrencyAmount,
        ["VerkoopFactuurVerkoopOrders.factuurBedrag"] = DiscretionType.CurrencyAmount,
        ["VerkoopFactuurVerkoopOrdersByVerkoopFactuurId.factuurBedrag"] = DiscretionType.CurrencyAmount,
        ["verliesEnWinstCredit"] = DiscretionType.CurrencyAmount,
        ["verliesEnWinstDebet"] = DiscretionType.CurrencyAmount,
    };
}
