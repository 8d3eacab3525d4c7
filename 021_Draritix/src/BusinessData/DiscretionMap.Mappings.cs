using System;

using Draritix.Data;

namespace BusinessData;

#nullable enable
/// <summary>
/// Holds the column-to-DiscretionType table, which is filled once when the class is first used.
/// </summary>
internal static class DiscretionMap
    {

    /// <summary>
    /// Keys that differ only in letter case count as the same key, and the case folding does not
    /// depend on culture. Adding such a pair, or any exact duplicate, makes the initializer throw
    /// the first time the class is used. Keys are either "Table.column" or a bare column name. The
    /// dictionary matches whole strings only, so looking up "final_amount" does not find
    /// "Orders.final_amount".
    /// </summary>
    internal static readonly System.Collections.Generic.IReadOnlyDictionary<System.String, Draritix.Data.DiscretionType> ColumnDiscretions
        = new System.Collections.Generic.Dictionary<System.String, Draritix.Data.DiscretionType>(System.StringComparer.OrdinalIgnoreCase)
        {
                {"AccountById.name",Draritix.Data.DiscretionType.String},
				{"Accounts.name",Draritix.Data.DiscretionType.String},
				{"body",Draritix.Data.DiscretionType.HtmlFragment},
				{"BrowseAbandonments.total_amount",Draritix.Data.DiscretionType.Amount},
				{"ContactListsByContactId.message",Draritix.Data.DiscretionType.HtmlFragment},
				{"eComCustomers.totalRevenue",Draritix.Data.DiscretionType.Amount},
				{"eComOrderProducts.price",Draritix.Data.DiscretionType.Amount},
				{"eComOrders.discountAmount",Draritix.Data.DiscretionType.Amount},
				{"eComOrders.shippingAmount",Draritix.Data.DiscretionType.Amount},
				{"eComOrders.taxAmount",Draritix.Data.DiscretionType.Amount},
				{"eComOrders.totalPrice",Draritix.Data.DiscretionType.Amount},
				{"EmailActivities.message",Draritix.Data.DiscretionType.HtmlFragment},
				{"Messages.reply2",Draritix.Data.DiscretionType.HtmlFragment},
				{"Orders.discounts_amount",Draritix.Data.DiscretionType.Amount},
				{"Orders.field_billing_address_postal",Draritix.Data.DiscretionType.ZipCodeImageBase64},
				{"Orders.field_billing_address_province",Draritix.Data.DiscretionType.Description250},
				{"Orders.field_shipping_address_postal",Draritix.Data.DiscretionType.ShippingZipCode},
				{"Orders.field_shipping_address_province",Draritix.Data.DiscretionType.ShippingProvince},
				{"Orders.final_amount",Draritix.Data.DiscretionType.Amount},
				{"Products.variant_price",Draritix.Data.DiscretionType.Amount},
				{"RecurringPayments.billing_address_postal",Draritix.Data.DiscretionType.ZipCodeImageBase64},
				{"RecurringPayments.billing_address_province",Draritix.Data.DiscretionType.Description250},
				{"RecurringPayments.discount_amount",Draritix.Data.DiscretionType.Amount},
				{"RecurringPayments.payment_amount",Draritix.Data.DiscretionType.Amount},
				{"RecurringPayments.shipping_address_postal",Draritix.Data.DiscretionType.ShippingZipCode},
				{"RecurringPayments.shipping_address_province",Draritix.Data.DiscretionType.ShippingProvince},
				{"RecurringPayments.tax_amount",Draritix.Data.DiscretionType.Amount},
				{"shipping_amount",Draritix.Data.DiscretionType.Amount},
				{"created_by",Draritix.Data.DiscretionType.IDNumeric},
				{"Lists.facebook_session",Draritix.Data.DiscretionType.IDStringUpTo128},
				{"Lists.subscription_notify",Draritix.Data.DiscretionType.SizedLanguageCode},
				{"Lists.unsubscription_notify",Draritix.Data.DiscretionType.SizedLanguageCode},
				{"updated_by",Draritix.Data.DiscretionType.IDNumeric},
        };
    }
