/*
 * Maps columns named as "Table.column" to a DiscretionType category, so a column's category can be
 * looked up by name.
 */
namespace Discretion
{
    internal static class ColumnDiscretionMap
    {
        /// <summary>
        /// Keys compare with OrdinalIgnoreCase, so "contracts.COST" finds the same entry as
        /// "Contracts.cost". The indexer throws on an unlisted column, while TryGetValue returns
        /// false.
        /// </summary>
        internal static readonly System.Collections.Generic.IReadOnlyDictionary<string, Draritix.Data.DiscretionType> ColumnDiscretionTypes =
        new System.Collections.Generic.Dictionary<string, Draritix.Data.DiscretionType>(System.StringComparer.OrdinalIgnoreCase)
        {
            ["Announcements.body"] = Draritix.Data.DiscretionType.FreeText,
            ["CannedResponses.content"] = Draritix.Data.DiscretionType.FreeText,
            ["Contracts.cost"] = Draritix.Data.DiscretionType.CompanyFinancial,
            ["PurchaseOrders.shipping_cost"] = Draritix.Data.DiscretionType.CompanyFinancial,
        };
    }
}
