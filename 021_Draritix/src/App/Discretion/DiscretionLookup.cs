using System;
using System.Collections.Generic;

using Draritix.Data;

namespace App.Discretion;

static class DiscretionLookup
{
    /// <summary>
    /// Keys compare case-insensitively, so two keys that differ only in case throw as duplicates
    /// when the type initializes. A lookup must match the whole key: "Balance" does not match
    /// "Articles.Balance". Unlisted fields have no entry.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypes =
        new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            {
                "AllocationPeriods.Amount",
                DiscretionType.Cost
            },
            {
                "Articles.GrossPrice",
                DiscretionType.Cost
            },
            {
                "Articles.NetPrice",
                DiscretionType.Cost
            },
            {
                "Articles.PurchasePrice",
                DiscretionType.Cost
            },
            {
                "Articles.StockBalance",
                DiscretionType.Cost
            },
            {
                "Articles.StockBalanceAvailable",
                DiscretionType.Cost
            },
            {
                "Articles.StockBalanceReserved",
                DiscretionType.Cost
            },
            {
                "Balance",
                DiscretionType.Cost
            }
        };
}
