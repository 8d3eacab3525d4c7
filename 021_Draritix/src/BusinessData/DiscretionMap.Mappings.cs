/*
 * Holds a fixed, case-insensitive table that assigns a discretion category to named data columns.
 * Keys come in two shapes: a qualified "Source.column" form such as "Orders.final_amount", and a
 * bare column name such as "body" or "created_by". Categories include free text, company financial
 * amounts, party addresses and postal codes, person attributes, online identifiers, and an
 * unclassified marker.
 */
using System;

using Draritix.Data;

namespace BusinessData;

#nullable enable
/// <summary>
/// Static holder, so the table is built once when the type is first used.
/// </summary>
internal static class DiscretionMap
    {

    /// <summary>
    /// The comparer makes lookups ignore case, so "orders.FINAL_AMOUNT" finds "Orders.final_amount"
    /// and yields CompanyFinancial. The collection initializer adds each entry through Add, so a
    /// duplicate key, including one that differs only in case, throws ArgumentException during type
    /// initialization and surfaces as TypeInitializationException on first access. Exposing it as
    /// IReadOnlyDictionary keeps callers of this field from adding entries through it.
    /// </summary>
    internal static readonly System.Collections.Generic.IReadOnlyDictionary<System.String, Draritix.Data.DiscretionType> ColumnDiscretions
        = new System.Collections.Generic.Dictionary<System.String, Draritix.Data.DiscretionType>(System.StringComparer.OrdinalIgnoreCase)
        {
                {"AccountById.name",Draritix.Data.DiscretionType.FreeText},
				{"Accounts.name",Draritix.Data.DiscretionType.FreeText},
				{"body",Draritix.Data.DiscretionType.FreeText},
				{"BrowseAbandonments.total_amount",Draritix.Data.DiscretionType.CompanyFinancial},
				{"ContactListsByContactId.message",Draritix.Data.DiscretionType.FreeText},
				{"eComCustomers.totalRevenue",Draritix.Data.DiscretionType.CompanyFinancial},
				{"eComOrderProducts.price",Draritix.Data.DiscretionType.CompanyFinancial},
				{"eComOrders.discountAmount",Draritix.Data.DiscretionType.CompanyFinancial},
				{"eComOrders.shippingAmount",Draritix.Data.DiscretionType.CompanyFinancial},
				{"eComOrders.taxAmount",Draritix.Data.DiscretionType.CompanyFinancial},
				{"eComOrders.totalPrice",Draritix.Data.DiscretionType.CompanyFinancial},
				{"EmailActivities.message",Draritix.Data.DiscretionType.FreeText},
				{"Messages.reply2",Draritix.Data.DiscretionType.FreeText},
				{"Orders.discounts_amount",Draritix.Data.DiscretionType.CompanyFinancial},
				{"Orders.field_billing_address_postal",Draritix.Data.DiscretionType.PartyPostalCode},
				{"Orders.field_billing_address_province",Draritix.Data.DiscretionType.PartyAddress},
				{"Orders.field_shipping_address_postal",Draritix.Data.DiscretionType.PartyPostalCode},
				{"Orders.field_shipping_address_province",Draritix.Data.DiscretionType.PartyAddress},
				{"Orders.final_amount",Draritix.Data.DiscretionType.CompanyFinancial},
				{"Products.variant_price",Draritix.Data.DiscretionType.CompanyFinancial},
				{"RecurringPayments.billing_address_postal",Draritix.Data.DiscretionType.PartyPostalCode},
				{"RecurringPayments.billing_address_province",Draritix.Data.DiscretionType.PartyAddress},
				{"RecurringPayments.discount_amount",Draritix.Data.DiscretionType.CompanyFinancial},
				{"RecurringPayments.payment_amount",Draritix.Data.DiscretionType.CompanyFinancial},
				{"RecurringPayments.shipping_address_postal",Draritix.Data.DiscretionType.PartyPostalCode},
				{"RecurringPayments.shipping_address_province",Draritix.Data.DiscretionType.PartyAddress},
				{"RecurringPayments.tax_amount",Draritix.Data.DiscretionType.CompanyFinancial},
				{"shipping_amount",Draritix.Data.DiscretionType.CompanyFinancial},
				{"created_by",Draritix.Data.DiscretionType.Unclassified},
				{"Lists.facebook_session",Draritix.Data.DiscretionType.PersonOnlineIdentifier},
				{"Lists.subscription_notify",Draritix.Data.DiscretionType.PersonAttribute},
				{"Lists.unsubscription_notify",Draritix.Data.DiscretionType.PersonAttribute},
				{"updated_by",Draritix.Data.DiscretionType.Unclassified},
        };
    }
