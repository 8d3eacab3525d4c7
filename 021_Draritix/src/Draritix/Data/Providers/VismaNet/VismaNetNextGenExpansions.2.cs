/*
 * Holds fixed lookup data for Visma.Net order expansions: expansion-level names, sets of
 * header-only field names for regular and transfer orders, and a map from camel-case field names
 * to entity names. Every member is private and static and is built once when the type is first
 * used. The sets and the map compare keys with OrdinalIgnoreCase, so "OrderId" and "orderid" find
 * the same entry. They are mutable collections, so any change made to them is seen by every later
 * reader.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Data.Providers.VismaNet;

/// <summary>
/// Expansion definitions for the Visma.Net API.
/// </summary>
public static class VismaNetNextGenExpansions
{
	#region Expansion levels

	/// <summary>
	/// Ends in a dot, so appending a field name directly, such as "customer", gives
	/// "::ancestor.customer" with no extra separator.
	/// </summary>
	private const string AncestorPrefix = "::ancestor.";
	/// <summary>
	/// These level names are plain string constants with no comparer, so whether a match ignores
	/// case depends on how the caller compares them.
	/// </summary>
	private const string ExpandNone = "None";
	private const string ExpandAll = "All";
	/// <summary>
	/// This is the same text that the entity map gives for "orderLines", so that field resolves to
	/// this level name.
	/// </summary>
	private const string ExpandLines = "Lines";
	private const string ExpandLineFees = "LineFees";
	private const string ExpandHeaderDetails = "HeaderDetails";

	#endregion

	#region Header-only fields

	/// <summary>
	/// Header-only order fields.
	/// </summary>
	private static readonly HashSet<string> HeaderOnlyFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
	{
		"_links", "currency", "currencyRate", "customerId", "customerName", "date", "description",
		"emailed", "isRotRutDeductible", "lastModified", "location", "orderId", "orderQty",
		"orderTotal", "requestOn", "shippingScheduledDate", "status", "taxTotal", "type"
	};

	/// <summary>
	/// Additional header-only order fields.
	/// </summary>
	private static readonly HashSet<string> AdditionalHeaderOnlyFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
	{
		"branch", "cancelBy", "createdBy", "print", "project", "salesPerson",
		"statusDetails", "totals", "useReplacementCostForMarginAndProfit", "version"
	};

	#endregion

	#region Expandable entity names

	/// <summary>
	/// Expandable entity name mappings.
	/// </summary>
	private static readonly Dictionary<string, string> ExpandableEntityNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
	{
		{ "attachments",         "Attachments" },
		{ "billing",             "Billing" },
		{ "commissions",         "Commisions" },
		{ "customer",            "Customer" },
		{ "customFields",        "CustomFields" },
		{ "discounts",           "Discounts" },
		{ "financialInformation","FinancialInformation" },
		{ "freight",             "Freight" },
		{ "note",                "Note" },
		{ "orderLines",          "Lines" },
		{ "origin",              "Origin" },
		{ "owner",               "Owner" },
		{ "parentCustomer",      "ParentCustomer" },
		{ "payments",            "Payments" },
		{ "paymentSettings",     "Payment" },
		{ "rotRut",               "RotRut" },
		{ "shipment",            "Shipment" },
		{ "shipping",            "Shipping" },
		{ "tax",                 "Tax" },
	};

	#endregion

	#region Transfer orders

	/// <summary>
	/// Header-only fields for transfer orders.
	/// </summary>
	private static readonly HashSet<string> TransferOrderHeaderOnlyFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
	{
		"_links", "branch", "cancelBy", "currency", "currencyRate", "date", "description",
		"destinationWarehouse", "lastModified", "orderId", "orderQty",
		"requestOn", "shippingScheduledDate", "status", "type"
	};

	#endregion
}
