/*
 * Holds a fixed, case-insensitive lookup from field keys to a DiscretionType category, built once
 * when the class is first used and exposed only through a read-only dictionary interface. Keys
 * come in two forms: bare field names such as "amount_value", and names prefixed with a dotted
 * segment such as "Balances.availableAmount_value".
 */
namespace Discretion
{
    internal static class DiscretionMap3
    {
        /// <summary>
        /// With StringComparer.OrdinalIgnoreCase, a lookup of "AMOUNT_value" finds the
        /// "amount_value" entry. The indexer-style initializer assigns through the indexer, so a
        /// repeated key, including one that differs only in case, silently replaces the earlier
        /// value instead of throwing.
        /// </summary>
        internal static readonly global::System.Collections.Generic.IReadOnlyDictionary<string, global::Draritix.Data.DiscretionType> Mappings = new global::System.Collections.Generic.Dictionary<string, global::Draritix.Data.DiscretionType>(global::System.StringComparer.OrdinalIgnoreCase)
        {
            ["amount_value"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
            ["amountCanceled_value"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
            ["amountRefunded_value"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
            ["amountShipped_value"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
            ["Balances.availableAmount_value"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
            ["Balances.pendingAmount_value"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
            ["BalanceTransactions.initialAmount_value"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
            ["BalanceTransactions.resultAmount_value"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
            ["discountAmount_value"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
            ["Payments.amountRemaining_value"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
            ["SalesOrders.amountCaptured_value"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
            ["SalesOrders.billingAddress_region"] = global::Draritix.Data.DiscretionType.PartyAddress,
            ["SalesOrders.shippingAddress_region"] = global::Draritix.Data.DiscretionType.PartyAddress,
            ["settlementAmount_value"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
            ["Subscriptions.applicationFee_amount"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
            ["totalAmount_value"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
            ["vatAmount_value"] = global::Draritix.Data.DiscretionType.CompanyFinancial,
        };
    }
}
