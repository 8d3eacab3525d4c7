/*
 * Maps field names, written either as Table.Column or as a bare name, to a DiscretionType,
 * comparing keys ordinally and ignoring case so callers need not match the casing.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

namespace App.Discretion;

static class DiscretionLookup
{
    /// <summary>
    /// The dictionary is built once when the type is first used, through Add calls, so two keys
    /// differing only in case would throw and make the whole class unusable. All eight entries map
    /// to CompanyFinancial. An unlisted name is simply absent, so TryGetValue is safe where the
    /// indexer would throw KeyNotFoundException.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypes =
        new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            {
                "AllocationPeriods.Amount",
                DiscretionType.CompanyFinancial
            },
            {
                "Articles.GrossPrice",
                DiscretionType.CompanyFinancial
            },
            {
                "Articles.NetPrice",
                DiscretionType.CompanyFinancial
            },
            {
                "Articles.PurchasePrice",
                DiscretionType.CompanyFinancial
            },
            {
                "Articles.StockBalance",
                DiscretionType.CompanyFinancial
            },
            {
                "Articles.StockBalanceAvailable",
                DiscretionType.CompanyFinancial
            },
            {
                "Articles.StockBalanceReserved",
                DiscretionType.CompanyFinancial
            },
            {
                "Balance",
                DiscretionType.CompanyFinancial
            }
        };
}
