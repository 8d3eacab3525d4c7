using System;
using System.Collections.Generic;
using Draritix.Data;
namespace Discretion
{
	/// <summary>
	/// Holds the category table for order fields. The table is built once, when the type is first
	/// used, and the class has no other state.
	/// </summary>
	internal static class OrderFieldClassifications
	{
		/// <summary>
		/// Keys compare with ordinal, case-insensitive rules, so "Grand_Total" finds the same entry
		/// as "grand_total", and the current culture never changes the result. Entries are added
		/// through the indexer, so a key repeated here, even in another casing, does not throw: the
		/// later line silently replaces the earlier one. Check for clashes before adding. The
		/// dictionary treats "*" and "." as plain characters. "*price" matches only the literal
		/// string "*price", and "Orders.total_due" is a different key from an unqualified
		/// "total_due". Any wildcard or prefix meaning has to come from the code that reads this
		/// table. A lookup with a null key throws ArgumentNullException. An unlisted name throws
		/// from the indexer and returns false from TryGetValue. The field is readonly and typed as
		/// IReadOnlyDictionary, so callers cannot reassign it or add entries through this
		/// reference.
		/// </summary>
		internal static readonly IReadOnlyDictionary<string, DiscretionType> OrderFieldDiscretions = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
		{
			[@"*price"] = DiscretionType.Money, 
			[@"*tax"] = DiscretionType.Money, 
			[@"base_discount_amount"] = DiscretionType.Money, 
			[@"base_discount_invoiced"] = DiscretionType.Money, 
			[@"base_discount_tax_compensation_amount"] = DiscretionType.Money, 
			[@"base_discount_tax_compensation_invoiced"] = DiscretionType.Money, 
			[@"base_grand_total"] = DiscretionType.Money, 
			[@"base_shipping_amount"] = DiscretionType.Money, 
			[@"base_shipping_tax_amount"] = DiscretionType.Money, 
			[@"base_subtotal"] = DiscretionType.Money, 
			[@"base_tax_amount"] = DiscretionType.Money, 
			[@"base_tax_invoiced"] = DiscretionType.Money, 
			[@"billing_address_region"] = DiscretionType.Employee, 
			[@"content"] = DiscretionType.Comment, 
			[@"discount_amount"] = DiscretionType.Money, 
			[@"discount_invoiced"] = DiscretionType.Money, 
			[@"discount_tax_compensation_amount"] = DiscretionType.Money, 
			[@"discount_tax_compensation_invoiced"] = DiscretionType.Money, 
			[@"extension_attributes_gift_message_message"] = DiscretionType.Comment, 
			[@"grand_total"] = DiscretionType.Money, 
			[@"OrderItems.amount_refunded"] = DiscretionType.Money, 
			[@"OrderItems.base_amount_refunded"] = DiscretionType.Money, 
			[@"OrderItems.base_cost"] = DiscretionType.Money, 
			[@"OrderItems.base_row_invoiced"] = DiscretionType.Money, 
			[@"OrderItems.base_row_total"] = DiscretionType.Money, 
			[@"OrderItems.base_tax_before_discount"] = DiscretionType.Money, 
			[@"OrderItems.base_weee_tax_applied_amount"] = DiscretionType.Money, 
			[@"OrderItems.gw_base_price_invoiced"] = DiscretionType.Money, 
			[@"OrderItems.gw_base_price_refunded"] = DiscretionType.Money, 
			[@"OrderItems.gw_base_tax_amount"] = DiscretionType.Money, 
			[@"OrderItems.gw_base_tax_amount_invoiced"] = DiscretionType.Money, 
			[@"OrderItems.gw_base_tax_amount_refunded"] = DiscretionType.Money, 
			[@"OrderItems.gw_price_invoiced"] = DiscretionType.Money, 
			[@"OrderItems.gw_price_refunded"] = DiscretionType.Money, 
			[@"OrderItems.gw_tax_amount"] = DiscretionType.Money, 
			[@"OrderItems.gw_tax_amount_invoiced"] = DiscretionType.Money, 
			[@"OrderItems.gw_tax_amount_refunded"] = DiscretionType.Money, 
			[@"OrderItems.locked_do_invoice"] = DiscretionType.Money, 
			[@"OrderItems.no_discount"] = DiscretionType.Money, 
			[@"OrderItems.row_invoiced"] = DiscretionType.Money, 
			[@"OrderItems.row_total"] = DiscretionType.Money, 
			[@"OrderItems.tax_before_discount"] = DiscretionType.Money, 
			[@"OrderItems.weee_tax_applied_amount"] = DiscretionType.Money, 
			[@"OrderItems.weee_tax_applied_row_amount"] = DiscretionType.Money, 
			[@"Orders.base_shipping_discount_amount"] = DiscretionType.Money, 
			[@"Orders.base_shipping_invoiced"] = DiscretionType.Money, 
			[@"Orders.base_subtotal_canceled"] = DiscretionType.Money, 
			[@"Orders.base_subtotal_invoiced"] = DiscretionType.Money, 
			[@"Orders.base_subtotal_refunded"] = DiscretionType.Money, 
			[@"Orders.base_total_due"] = DiscretionType.Money, 
			[@"Orders.base_total_invoiced"] = DiscretionType.Money, 
			[@"Orders.base_total_invoiced_cost"] = DiscretionType.Money, 
			[@"Orders.base_total_paid"] = DiscretionType.Money, 
			[@"Orders.forced_shipment_with_invoice"] = DiscretionType.Money, 
			[@"Orders.payment_amount_authorized"] = DiscretionType.Money, 
			[@"Orders.payment_amount_canceled"] = DiscretionType.Money, 
			[@"Orders.payment_amount_ordered"] = DiscretionType.Money, 
			[@"Orders.payment_amount_paid"] = DiscretionType.Money, 
			[@"Orders.payment_amount_refunded"] = DiscretionType.Money, 
			[@"Orders.payment_base_amount_authorized"] = DiscretionType.Money, 
			[@"Orders.payment_base_amount_canceled"] = DiscretionType.Money, 
			[@"Orders.payment_base_amount_ordered"] = DiscretionType.Money, 
			[@"Orders.payment_base_amount_paid"] = DiscretionType.Money, 
			[@"Orders.payment_base_amount_paid_online"] = DiscretionType.Money, 
			[@"Orders.payment_base_amount_refunded"] = DiscretionType.Money, 
			[@"Orders.payment_base_amount_refunded_online"] = DiscretionType.Money, 
			[@"Orders.payment_base_shipping_amount"] = DiscretionType.Money, 
			[@"Orders.payment_cc_debug_request_body"] = DiscretionType.Comment, 
			[@"Orders.payment_cc_debug_response_body"] = DiscretionType.Comment, 
			[@"Orders.payment_extension_attributes_notification_message"] = DiscretionType.Comment, 
			[@"Orders.payment_shipping_amount"] = DiscretionType.Money, 
			[@"Orders.shipping_discount_amount"] = DiscretionType.Money, 
			[@"Orders.shipping_invoiced"] = DiscretionType.Money, 
			[@"Orders.subtotal_canceled"] = DiscretionType.Money, 
			[@"Orders.subtotal_invoiced"] = DiscretionType.Money, 
			[@"Orders.subtotal_refunded"] = DiscretionType.Money, 
			[@"Orders.total_due"] = DiscretionType.Money, 
			[@"Orders.total_invoiced"] = DiscretionType.Money, 
			[@"Orders.total_paid"] = DiscretionType.Money, 
			[@"Products.custom_cost"] = DiscretionType.Money, 
			[@"shipping_amount"] = DiscretionType.Money, 
			[@"shipping_discount_tax_compensation_amount"] = DiscretionType.Money, 
			[@"shipping_tax_amount"] = DiscretionType.Money, 
			[@"subtotal"] = DiscretionType.Money, 
			[@"tax_amount"] = DiscretionType.Money, 
			[@"tax_invoiced"] = DiscretionType.Money, 
		};
	}
}
