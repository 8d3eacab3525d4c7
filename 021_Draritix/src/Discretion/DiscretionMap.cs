/*
 * Maps column names to the DiscretionType category each belongs to. Some keys are bare column
 * names and others are prefixed with a table or query name and a dot. Most entries are
 * CompanyFinancial, with a few PersonAttribute, CompanyName and PersonIpAddress entries. Lookups
 * use an ordinal, case-insensitive comparer, so "Balance" and "BALANCE" both find the "balance"
 * entry.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Discretion
{
    using System;
    using System.Collections.Generic;

    internal static class DiscretionMap
    {
        /// <summary>
        /// Built once, when the class is first used. The comparer ignores case, so two keys that
        /// differ only in case count as the same key, and the collection initializer would throw
        /// while the type initializes; keep every new key unique ignoring case. Only the exact
        /// string is matched, with no splitting on the dot, so "Vats.amount" is a separate entry
        /// from any bare "amount". A name not listed, such as TryGetValue("customer_name", out _),
        /// returns false rather than a default category.
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypes = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            { "balance", DiscretionType.CompanyFinancial },
            { "contact_salutation", DiscretionType.PersonAttribute },
            { "credit", DiscretionType.CompanyFinancial },
            { "credit_restriction", DiscretionType.CompanyFinancial },
            { "customer_salutation", DiscretionType.PersonAttribute },
            { "CustomerAddressByCustomerId.extended_name", DiscretionType.CompanyName },
            { "CustomerAddresses.extended_name", DiscretionType.CompanyName },
            { "CustomerAddressesByExternalId.extended_name", DiscretionType.CompanyName },
            { "CustomersByEmail2.extended_name", DiscretionType.CompanyName },
            { "debit", DiscretionType.CompanyFinancial },
            { "discount", DiscretionType.CompanyFinancial },
            { "DocumentTexts.general_page_margin_left", DiscretionType.CompanyFinancial },
            { "explanation", DiscretionType.PersonIpAddress },
            { "inclusive_amount", DiscretionType.CompanyFinancial },
            { "OrderLinesByOrderDocumentId.totals_amount_2", DiscretionType.CompanyFinancial },
            { "OrderLinesByOrderDocumentId.totals_excl_amount", DiscretionType.CompanyFinancial },
            { "OrderLinesByOrderDocumentId.totals_vat_amount", DiscretionType.CompanyFinancial },
            { "paid", DiscretionType.CompanyFinancial },
            { "payment_discount", DiscretionType.CompanyFinancial },
            { "price", DiscretionType.CompanyFinancial },
            { "price_purchase", DiscretionType.CompanyFinancial },
            { "price_recommended", DiscretionType.CompanyFinancial },
            { "sales_revenue_category", DiscretionType.CompanyFinancial },
            { "salutation", DiscretionType.PersonAttribute },
            { "tax_amount", DiscretionType.CompanyFinancial },
            { "taxable_amount", DiscretionType.CompanyFinancial },
            { "total", DiscretionType.CompanyFinancial },
            { "totals_amount", DiscretionType.CompanyFinancial },
            { "totals_credit_restriction", DiscretionType.CompanyFinancial },
            { "totals_discount", DiscretionType.CompanyFinancial },
            { "totals_payment_discount", DiscretionType.CompanyFinancial },
            { "totals_total", DiscretionType.CompanyFinancial },
            { "vat_amount", DiscretionType.CompanyFinancial },
            { "Vats.amount", DiscretionType.CompanyFinancial },
        };
    }
}
