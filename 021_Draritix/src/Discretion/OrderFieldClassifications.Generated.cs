/*
 * Maps order-related field names to a DiscretionType category in one static, case-insensitive
 * lookup table. Keys come in several forms: bare names, names qualified with a table-like prefix
 * and a dot, and two entries that begin with an asterisk. Each key maps to exactly one category,
 * and most entries map to CompanyFinancial. The table is built once, when the class is first used,
 * and nothing in this code changes it afterwards. Callers must therefore look up a field name
 * exactly as it is spelled here, apart from letter case.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;
namespace Discretion
{
	/// <summary>
	/// Holds no instance state and exposes a single internal field, so code in the same assembly
	/// reads the table directly. Because the class is static, its field initializer runs once,
	/// before the first access to the class. A Dictionary that is never modified after construction
	/// can be read from several threads at once without locking. Nothing in this class writes to it
	/// after initialization, and the IReadOnlyDictionary type gives callers no methods that would.
	/// </summary>
	internal static class OrderFieldClassifications
	{
		/// <summary>
		/// StringComparer.OrdinalIgnoreCase compares characters without culture rules and ignores
		/// case, so "Orders.Total_Due" and "orders.total_due" find the same entry. The dot and
		/// asterisk are ordinary characters to this comparer, not patterns: "*price" only matches
		/// that literal string, never "base_price". The initializer assigns through the indexer
		/// rather than calling Add, so if two keys are equal ignoring case, the later entry
		/// silently overwrites the earlier one instead of throwing. New entries should therefore be
		/// checked for case-insensitive clashes. A name with no entry is not an error here:
		/// TryGetValue returns false, but reading it through the indexer throws
		/// KeyNotFoundException.
		/// </summary>
		internal static readonly IReadOnlyDictionary<string, DiscretionType> OrderFieldDiscretions = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
		{
			[@"*price"] = DiscretionType.CompanyFinancial, 
			[@"*tax"] = DiscretionType.CompanyFinancial, 
			[@"base_discount_amount"] = DiscretionType.CompanyFinancial, 
			[@"base_discount_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"base_discount_tax_compensation_amount"] = DiscretionType.CompanyFinancial, 
			[@"base_discount_tax_compensation_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"base_grand_total"] = DiscretionType.CompanyFinancial, 
			[@"base_shipping_amount"] = DiscretionType.CompanyFinancial, 
			[@"base_shipping_tax_amount"] = DiscretionType.CompanyFinancial, 
			[@"base_subtotal"] = DiscretionType.CompanyFinancial, 
			[@"base_tax_amount"] = DiscretionType.CompanyFinancial, 
			[@"base_tax_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"billing_address_region"] = DiscretionType.Employment, 
			[@"content"] = DiscretionType.FreeText, 
			[@"discount_amount"] = DiscretionType.CompanyFinancial, 
			[@"discount_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"discount_tax_compensation_amount"] = DiscretionType.CompanyFinancial, 
			[@"discount_tax_compensation_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"extension_attributes_gift_message_message"] = DiscretionType.FreeText, 
			[@"grand_total"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.amount_refunded"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.base_amount_refunded"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.base_cost"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.base_row_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.base_row_total"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.base_tax_before_discount"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.base_weee_tax_applied_amount"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.gw_base_price_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.gw_base_price_refunded"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.gw_base_tax_amount"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.gw_base_tax_amount_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.gw_base_tax_amount_refunded"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.gw_price_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.gw_price_refunded"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.gw_tax_amount"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.gw_tax_amount_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.gw_tax_amount_refunded"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.locked_do_invoice"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.no_discount"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.row_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.row_total"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.tax_before_discount"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.weee_tax_applied_amount"] = DiscretionType.CompanyFinancial, 
			[@"OrderItems.weee_tax_applied_row_amount"] = DiscretionType.CompanyFinancial, 
			[@"Orders.base_shipping_discount_amount"] = DiscretionType.CompanyFinancial, 
			[@"Orders.base_shipping_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"Orders.base_subtotal_canceled"] = DiscretionType.CompanyFinancial, 
			[@"Orders.base_subtotal_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"Orders.base_subtotal_refunded"] = DiscretionType.CompanyFinancial, 
			[@"Orders.base_total_due"] = DiscretionType.CompanyFinancial, 
			[@"Orders.base_total_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"Orders.base_total_invoiced_cost"] = DiscretionType.CompanyFinancial, 
			[@"Orders.base_total_paid"] = DiscretionType.CompanyFinancial, 
			[@"Orders.forced_shipment_with_invoice"] = DiscretionType.CompanyFinancial, 
			[@"Orders.payment_amount_authorized"] = DiscretionType.CompanyFinancial, 
			[@"Orders.payment_amount_canceled"] = DiscretionType.CompanyFinancial, 
			[@"Orders.payment_amount_ordered"] = DiscretionType.CompanyFinancial, 
			[@"Orders.payment_amount_paid"] = DiscretionType.CompanyFinancial, 
			[@"Orders.payment_amount_refunded"] = DiscretionType.CompanyFinancial, 
			[@"Orders.payment_base_amount_authorized"] = DiscretionType.CompanyFinancial, 
			[@"Orders.payment_base_amount_canceled"] = DiscretionType.CompanyFinancial, 
			[@"Orders.payment_base_amount_ordered"] = DiscretionType.CompanyFinancial, 
			[@"Orders.payment_base_amount_paid"] = DiscretionType.CompanyFinancial, 
			[@"Orders.payment_base_amount_paid_online"] = DiscretionType.CompanyFinancial, 
			[@"Orders.payment_base_amount_refunded"] = DiscretionType.CompanyFinancial, 
			[@"Orders.payment_base_amount_refunded_online"] = DiscretionType.CompanyFinancial, 
			[@"Orders.payment_base_shipping_amount"] = DiscretionType.CompanyFinancial, 
			[@"Orders.payment_cc_debug_request_body"] = DiscretionType.FreeText, 
			[@"Orders.payment_cc_debug_response_body"] = DiscretionType.FreeText, 
			[@"Orders.payment_extension_attributes_notification_message"] = DiscretionType.FreeText, 
			[@"Orders.payment_shipping_amount"] = DiscretionType.CompanyFinancial, 
			[@"Orders.shipping_discount_amount"] = DiscretionType.CompanyFinancial, 
			[@"Orders.shipping_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"Orders.subtotal_canceled"] = DiscretionType.CompanyFinancial, 
			[@"Orders.subtotal_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"Orders.subtotal_refunded"] = DiscretionType.CompanyFinancial, 
			[@"Orders.total_due"] = DiscretionType.CompanyFinancial, 
			[@"Orders.total_invoiced"] = DiscretionType.CompanyFinancial, 
			[@"Orders.total_paid"] = DiscretionType.CompanyFinancial, 
			[@"Products.custom_cost"] = DiscretionType.CompanyFinancial, 
			[@"shipping_amount"] = DiscretionType.CompanyFinancial, 
			[@"shipping_discount_tax_compensation_amount"] = DiscretionType.CompanyFinancial, 
			[@"shipping_tax_amount"] = DiscretionType.CompanyFinancial, 
			[@"subtotal"] = DiscretionType.CompanyFinancial, 
			[@"tax_amount"] = DiscretionType.CompanyFinancial, 
			[@"tax_invoiced"] = DiscretionType.CompanyFinancial, 
		};
	}
}
