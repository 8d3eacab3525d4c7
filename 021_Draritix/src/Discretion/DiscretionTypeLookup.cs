using System;
using System.Collections.Generic;

using Draritix.Data;

using static Draritix.Data.DiscretionType;

namespace Discretion;

/// <summary>
/// This maps a column name, or a "Table.column" pair, to its sensitivity category. Keys compare
/// case-insensitively, so two keys that differ only in case are duplicates. A duplicate makes the
/// initializer throw when the type is first used.
/// </summary>
internal static class DiscretionTypeLookup
{
    /// <summary>
    /// Most entries are amounts. Attention fields map to Person, and free-text fields such as
    /// message and last_http_body map to Description.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypesByName =

        new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            { "*base",                                   FinancialCustomerAmount},
            { "amount_decimal",                          FinancialCustomerAmount},
            { "attention",                               Person},
            { "balance",                                 FinancialCustomerAmount},
            { "bank",                                    FinancialCustomerAmount},
            { "credit",                                  FinancialCustomerAmount},
            { "debit",                                   FinancialCustomerAmount},
            { "discount",                                FinancialCustomerAmount},
            { "final_balance",                           FinancialCustomerAmount},
            { "FinancialMutations.amount",               FinancialCustomerAmount},
            { "FinancialMutations.message",              Description},
            { "FinancialMutations.original_amount",      FinancialCustomerAmount},
            { "price",                                   FinancialCustomerAmount},
            { "Projects.budget",                         FinancialCustomerAmount},
            { "PurchaseTransactions.amount",             FinancialCustomerAmount},
            { "send_estimates_to_attention",             Person},
            { "send_invoices_to_attention",              Person},
            { "send_reminders_to_attention",             Person},
            { "start_balance",                           FinancialCustomerAmount},
            { "tax",                                     FinancialCustomerAmount},
            { "tax_amount",                              FinancialCustomerAmount},
            { "taxable_amount",                          FinancialCustomerAmount},
            { "TaxByPeriod.amount",                      FinancialCustomerAmount},
            { "TaxThisYear.amount",                      FinancialCustomerAmount},
            { "total_discount",                          FinancialCustomerAmount},
            { "total_paid",                              FinancialCustomerAmount},
            { "total_price_excl_tax",                    FinancialCustomerAmount},
            { "total_price_excl_tax_with_discount",      FinancialCustomerAmount},
            { "total_price_incl_tax",                    FinancialCustomerAmount},
            { "total_unpaid",                            FinancialCustomerAmount},
            { "total_value_changes_since_purchase",      FinancialCustomerAmount},
            { "Webhooks.last_http_body",                 Description}
        };
}
