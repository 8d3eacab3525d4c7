/*
 * Classifies column names, some of them qualified by a table name, by the kind of sensitive
 * content they hold: company financial amounts, person names or free text. The table is built
 * once, when the type is first used, and lookups ignore case.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

using static Draritix.Data.DiscretionType;

namespace Discretion;

/// <summary>
/// The dictionary uses StringComparer.OrdinalIgnoreCase, so "Balance" and "balance" find the same
/// entry. Keys come in two forms: bare column names such as "tax", and names qualified by a table,
/// such as "Projects.budget". Because the collection initializer calls Add, a new key that differs
/// from an existing one only in case throws during type initialization. That makes the whole class
/// unusable. Callers see the table only through IReadOnlyDictionary.
/// </summary>
internal static class DiscretionTypeLookup
{
    /// <summary>
    /// Most entries are amounts. Attention fields map to PersonName, and free-text fields such as
    /// message and last_http_body map to FreeText.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypesByName =

        new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            { "*base",                                   CompanyFinancial},
            { "amount_decimal",                          CompanyFinancial},
            { "attention",                               PersonName},
            { "balance",                                 CompanyFinancial},
            { "bank",                                    CompanyFinancial},
            { "credit",                                  CompanyFinancial},
            { "debit",                                   CompanyFinancial},
            { "discount",                                CompanyFinancial},
            { "final_balance",                           CompanyFinancial},
            { "FinancialMutations.amount",               CompanyFinancial},
            { "FinancialMutations.message",              FreeText},
            { "FinancialMutations.original_amount",      CompanyFinancial},
            { "price",                                   CompanyFinancial},
            { "Projects.budget",                         CompanyFinancial},
            { "PurchaseTransactions.amount",             CompanyFinancial},
            { "send_estimates_to_attention",             PersonName},
            { "send_invoices_to_attention",              PersonName},
            { "send_reminders_to_attention",             PersonName},
            { "start_balance",                           CompanyFinancial},
            { "tax",                                     CompanyFinancial},
            { "tax_amount",                              CompanyFinancial},
            { "taxable_amount",                          CompanyFinancial},
            { "TaxByPeriod.amount",                      CompanyFinancial},
            { "TaxThisYear.amount",                      CompanyFinancial},
            { "total_discount",                          CompanyFinancial},
            { "total_paid",                              CompanyFinancial},
            { "total_price_excl_tax",                    CompanyFinancial},
            { "total_price_excl_tax_with_discount",      CompanyFinancial},
            { "total_price_incl_tax",                    CompanyFinancial},
            { "total_unpaid",                            CompanyFinancial},
            { "total_value_changes_since_purchase",      CompanyFinancial},
            { "Webhooks.last_http_body",                 FreeText}
        };
}
