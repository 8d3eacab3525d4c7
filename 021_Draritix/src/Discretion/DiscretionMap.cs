using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Discretion
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A name that is not listed has no classification; the indexer throws KeyNotFoundException for
    /// it, so look names up with TryGetValue.
    /// </summary>
    internal static class DiscretionMap
    {
        /// <summary>
        /// Keys compare case-insensitively, so "Price" finds the price entry. Two keys that differ
        /// only in case make the type initializer fail. Keys match whole, so "Vats.amount" never
        /// falls back to a bare "amount" entry.
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypes = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            { "balance", DiscretionType.Financial },
            { "contact_salutation", DiscretionType.Personal },
            { "credit", DiscretionType.Financial },
            { "credit_restriction", DiscretionType.Financial },
            { "customer_salutation", DiscretionType.Personal },
            { "CustomerAddressByCustomerId.extended_name", DiscretionType.Company },
            { "CustomerAddresses.extended_name", DiscretionType.Company },
            { "CustomerAddressesByExternalId.extended_name", DiscretionType.Company },
            { "CustomersByEmail2.extended_name", DiscretionType.Company },
            { "debit", DiscretionType.Financial },
            { "discount", DiscretionType.Financial },
            { "DocumentTexts.general_page_margin_left", DiscretionType.Financial },
            { "explanation", DiscretionType.IP },
            { "inclusive_amount", DiscretionType.Financial },
            { "OrderLinesByOrderDocumentId.totals_amount_2", DiscretionType.Financial },
            { "OrderLinesByOrderDocumentId.totals_excl_amount", DiscretionType.Financial },
            { "OrderLinesByOrderDocumentId.totals_vat_amount", DiscretionType.Financial },
            { "paid", DiscretionType.Financial },
            { "payment_discount", DiscretionType.Financial },
            { "price", DiscretionType.Financial },
            { "price_purchase", DiscretionType.Financial },
            { "price_recommended", DiscretionType.Financial },
            { "sales_revenue_category", DiscretionType.Financial },
            { "salutation", DiscretionType.Personal },
            { "tax_amount", DiscretionType.Financial },
            { "taxable_amount", DiscretionType.Financial },
            { "total", DiscretionType.Financial },
            { "totals_amount", DiscretionType.Financial },
            { "totals_credit_restriction", DiscretionType.Financial },
            { "totals_discount", DiscretionType.Financial },
            { "totals_payment_discount", DiscretionType.Financial },
            { "totals_total", DiscretionType.Financial },
            { "vat_amount", DiscretionType.Financial },
            { "Vats.amount", DiscretionType.Financial },
        };
    }
}
