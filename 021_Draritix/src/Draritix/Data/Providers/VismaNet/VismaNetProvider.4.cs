/*
 * Holds the provider's static throughput table and chooses which of an operation's supported
 * values, tokens such as Lines or HeaderDetails, to request for NextGen-style order operations.
 * The throughput table is built from an embedded tab-separated listing of table names and figures.
 * Determine is the only public entry point. It reads the operation path and base path, then walks
 * the source paths the query uses at the current nesting depth, mapping each first segment through
 * Classify onto tokens. An unrecognised segment, a null path list or an unsupported token makes it
 * fall back to BareSet, which requests everything.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.Json;

using FluentFTP;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Diagnostics;
using Draritix.Data.Engine.Base;
using Draritix.Data.Engine.Hybrid;
using Draritix.Data.Engine.Pushdown;
using Draritix.Data.Exceptions;
using Draritix.Data.Filters;
using Draritix.Data.Mapping;
using Draritix.Data.OperationIntegration;
using Draritix.Data.Providers.Swagger.Http;
using Draritix.Data.Providers.VismaNet.Organization;
using Draritix.Data.Providers.VismaNet.Organization.Exceptions;
using Draritix.Data.QueryProcessors;
using Draritix.Data.Remoting;
using Draritix.Data.Remoting.FromTable;
using Draritix.Data.Remoting.Runtime.Enumerators;
using Draritix.Remoting;
using Draritix.Data.TableFunctions;
using Draritix.Data.Trace;
using Draritix.Utility;

using Microsoft.Data.SqlClient;

using MySql.Data.MySqlClient;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Npgsql;

using NSwag;

namespace Draritix.Data.Providers.VismaNet;

/// <summary>
/// Provides API access to Visma.NET.
/// </summary>
/// <seealso cref="SwaggerHttpProvider"/>
public partial class VismaNetProvider : SwaggerHttpProvider, IFileManagementProvider
{
    /// <summary>
    /// Keeps the throughput data in its own nested static class, shared by every instance of the
    /// partial provider.
    /// </summary>
    private static class ThroughputTables
    {
        /// <summary>
        /// Each line of the verbatim string is a table name followed by tab-separated fields, many
        /// of them empty; the trailing tabs and final newline are part of the text handed to
        /// StaticThroughputTable.
        /// </summary>
        internal static readonly StaticThroughputTable Throughput =
            new StaticThroughputTable(new StaticThroughputFigures(155, 29100, 387), @"NgSalesOrders.SalesOrders.SalesOrderAttachments	326.0			
NgSalesOrders.SalesOrders.SalesOrderAttachments2	304.0			
NgSalesOrders.SalesOrders.SalesOrderAttachments4	307.0			
NgSalesOrders.SalesOrders.SalesOrderAttachmentsByType	301.0			
NgSalesOrders.SalesOrders.SalesOrderCommissions	294.0			
NgSalesOrders.SalesOrders.SalesOrderCommissions2	274.0			
NgSalesOrders.SalesOrders.SalesOrderCommissions4	305.0			
NgSalesOrders.SalesOrders.SalesOrderCommissionsByType	300.0			
NgSalesOrders.SalesOrders.SalesOrderDiscounts	320.0			
NgSalesOrders.SalesOrders.SalesOrderDiscounts2	305.0			
NgSalesOrders.SalesOrders.SalesOrderDiscounts4	301.0			
NgSalesOrders.SalesOrders.SalesOrderItemLines	105.0	3870		
NgSalesOrders.SalesOrders.SalesOrderItemOrderLinesAsyncByOrderId	123.0	3080		
NgSalesOrders.SalesOrders.SalesOrderLineAttachments	324.0			
NgSalesOrders.SalesOrders.SalesOrderLineAttachments2	260.0			
NgSalesOrders.SalesOrders.SalesOrderLineAttachments4	303.0			
NgSalesOrders.SalesOrders.SalesOrderLineAttachmentsByType	296.0			
NgSalesOrders.SalesOrders.SalesOrderLineFees	510.0			
NgSalesOrders.SalesOrders.SalesOrderLinePayments4	313.0			
NgSalesOrders.SalesOrders.SalesOrderLinePurchaseOrderNumbers	276.0			
NgSalesOrders.SalesOrders.SalesOrderLinePurchaseOrderNumbers2	310.0			
NgSalesOrders.SalesOrders.SalesOrderLinePurchaseOrderNumbers4	301.0			
NgSalesOrders.SalesOrders.SalesOrderLinePurchaseOrderNumbersByType	307.0			
NgSalesOrders.SalesOrders.SalesOrderLineRotRutDistributions4	287.0			
NgSalesOrders.SalesOrders.SalesOrderLineShipments4	240.0			
NgSalesOrders.SalesOrders.SalesOrderLines		77300		
NgSalesOrders.SalesOrders.SalesOrderLines2	57.0	110000		
NgSalesOrders.SalesOrders.SalesOrderPaymentsByType	306.0			
NgSalesOrders.SalesOrders.SalesOrderRotRutDistributionsByType	331.0			
NgSalesOrders.SalesOrders.SalesOrders	69.0	21700		
VismaNet.Account.Accounts	241.0	20700		
VismaNet.Attribute.AttributeDetails		8750		
VismaNet.Attribute.Attributes		8840		
VismaNet.Branch.Branches	210.0	884		
VismaNet.Contact.Contacts	94.0			
VismaNet.Country.Countries		144000		
VismaNet.CurrencyRate.CurrencyRate	239.0	3010000		
VismaNet.Customer.CustomerAttributes	450.0	39300		
VismaNet.Customer.CustomerBalances	438.0	11300		
VismaNet.Customer.CustomerClassAttributeDetails		9660		
VismaNet.Customer.CustomerClasses	222.0	1620		
VismaNet.Customer.CustomerInvoicesForCustomerByCustomerNumber	129.0			
VismaNet.Customer.CustomerInvoicesLinesForCustomerByCustomerNumber	110.0			
VismaNet.Customer.Customers	336.0	4000		
VismaNet.CustomerCreditNote.CustomerCreditNoteLines	8240.0	4620		
VismaNet.CustomerCreditNote.CustomerCreditNotes	1830.0	2470		
VismaNet.CustomerDebitNote.CustomerDebitNoteLines		19200		
VismaNet.CustomerDebitNote.CustomerDebitNotes	684.0	727		
VismaNet.CustomerInvoice.CustomerInvoiceLines	1060.0	15700		
VismaNet.CustomerInvoice.CustomerInvoices	102.0	5760		
VismaNet.CustomerPayment.CustomerPaymentLines		7150		
VismaNet.CustomerSalesPrice.CustomerSalesPrices		30000		
VismaNet.Discount.DiscountRecordCustomers		47300		
VismaNet.DiscountV2.DiscountCustomerPriceClassesV2	256.0	19100		
VismaNet.DiscountV2.DiscountCustomersV2	302.0	24900		
VismaNet.DiscountV2.DiscountV2Discounts		19600		
VismaNet.FinancialPeriod.FinancialPeriods	110.0	42100		
VismaNet.GeneralLedgerBalanceV2.GeneralLedgerBalancesV2	111.0	54500		
VismaNet.GeneralLedgerTransactions.GeneralLedgerTransactions	147.0	41400		
VismaNet.Inventory.InventoryAttributes	522.0	46800		
VismaNet.Inventory.InventoryCrossReferences		7290		
VismaNet.Inventory.InventoryItemClasses		9880		
VismaNet.Inventory.InventoryItems	762.0	17500		
VismaNet.Inventory.InventoryWarehouseDetails	636.0	18900		
VismaNet.InventoryIssue.InventoryIssueLineAllocations		5040		
VismaNet.InventoryIssue.InventoryIssueLines	5210.0	7300		
VismaNet.InventoryReceipt.InventoryReceiptAttachments	4050.0			
VismaNet.InventoryReceipt.InventoryReceiptLineAllocations		4070		
VismaNet.InventoryReceipt.InventoryReceiptLines	9700.0	7730		
VismaNet.JournalTransactionV2.JournalTransactionLinesByPeriodOrDateV2	232.0	23800		
VismaNet.JournalTransactionV2.JournalTransactionsByPeriodOrDateV2	154.0			
VismaNet.Ledger.Ledgers	66.0	666		
VismaNet.Location.Locations		10100		
VismaNet.Organization.Branches	109.0			
VismaNet.PurchaseOrder.PurchaseOrderLines	1430.0	22000		
VismaNet.PurchaseOrder.PurchaseOrderReceipts	828.0	7920		
VismaNet.PurchaseOrderBasic.BasicPurchaseOrderReceipts		12000		
VismaNet.PurchaseReceipt.BasicPurchaseReceiptLines	7650.0	3410		
VismaNet.PurchaseReceiptBasic.BasicPurchaseReceiptLines	9120.0	4340		
VismaNet.PurchaseReceiptV2.PurchaseReceiptLinesV2		39500		
VismaNet.SalesOrder.SalesOrderLines	5540.0	10500		
VismaNet.SalesOrder.SalesOrders	6120.0	2160		
VismaNet.SalesOrderV2.SalesOrderLinesV2	5440.0	40700		
VismaNet.SalesOrderV2.SalesOrderShipmentsV2	884.0	18000		
VismaNet.SalesOrderV2.SalesOrdersV2	486.0	12700		
VismaNet.SalesPerson.SalesPersonRecords	819.0	2490		
VismaNet.SalesPerson.SalespersonRecordCustomers	640.0	285000		
VismaNet.SalesPersonV2.SalesPersonCustomersV2		255000		
VismaNet.Shipment.ShipmentDetailLineAllocations	5440.0	104000		
VismaNet.Shipment.ShipmentDetailLines		99500		
VismaNet.Shipment.ShipmentOrderLines	353.0	23100		
VismaNet.Shipment.Shipments	308.0	24600		
VismaNet.Subaccount.SubaccountSegments	87.0	14000		
VismaNet.Subaccount.Subaccounts	91.0	8000		
VismaNet.Supplier.SupplierAttributes	728.0	11900		
VismaNet.Supplier.Suppliers	518.0	8570		
VismaNet.SupplierInvoice.SupplierInvoiceLines	845.0	30200		
VismaNet.SupplierInvoice.SupplierInvoices	2400.0	10400		
VismaNet.SupplierPayment.SupplierPaymentLines		11100		
VismaNet.SupplierPayment.SupplierPayments		22800		
VismaNet.Warehouse.Warehouses	258.0	2760		
organization	636.0		94	
userdetails	122.0		491	
");

    }
}

/// <summary>
/// Stateless helper whose lookups are case-insensitive sets and maps built once and only read by
/// the methods below.
/// </summary>
public static class VismaNetNextGenExpansions
{
    /// <summary>
    /// Segments that all fold into the single HeaderDetails token, so any one of them in use is
    /// enough to request it.
    /// </summary>
    private static readonly HashSet<string> HeaderDetailAliases =
      new(StringComparer.OrdinalIgnoreCase)
      {
        "branch",
        "cancelby",
        "createdby",
        "print",
        "project",
        "salesperson",
        "statusdetails",
        "totals",
        "usereplacementcostformarginandprofit",
        "version"
      };

    /// <summary>
    /// Segments that Classify accepts without adding a token: they count as known, so they do not
    /// force the fallback, but they request nothing extra.
    /// </summary>
    private static readonly HashSet<string> PayloadOnlyAliases =
      new(StringComparer.OrdinalIgnoreCase)
      {
        "_links",
        "currency",
        "currencyrate",
        "customerid",
        "customername",
        "date",
        "description",
        "emailed",
        "isrotrutdeductible",
        "lastmodified",
        "location",
        "orderid",
        "orderqty",
        "ordertotal",
        "requeston",
        "shippingscheduleddate",
        "status",
        "taxtotal",
        "type"
      };

    /// <summary>
    /// Maps a first path segment to the token that carries it; several keys differ from their
    /// token, e.g. orderLines becomes Lines and paymentSettings becomes Payment.
    /// </summary>
    private static readonly Dictionary<string, string> CanonicalNextGenExpand =
      new(StringComparer.OrdinalIgnoreCase)
      {
        { "attachments", "Attachments" },
        { "billing", "Billing" },
        { "commissions", "Commisions" },
        { "customer", "Customer" },
        { "customFields", "CustomFields" },
        { "discounts", "Discounts" },
        { "financialInformation", "FinancialInformation" },
        { "freight", "Freight" },
        { "note", "Note" },
        { "orderLines", "Lines" },
        { "origin", "Origin" },
        { "owner", "Owner" },
        { "parentCustomer", "ParentCustomer" },
        { "payments", "Payments" },
        { "paymentSettings", "Payment" },
        { "rotRut", "RotRut" },
        { "shipment", "Shipment" },
        { "shipping", "Shipping" },
        { "tax", "Tax" }
      };

    /// <summary>
    /// Consulted only for transfer order paths, where a segment other than orderLines is either in
    /// this set and adds nothing, or unknown and blocks pruning.
    /// </summary>
    private static readonly HashSet<string> CanonicalSupport =
      new(StringComparer.OrdinalIgnoreCase)
      {
        "_links",
        "branch",
        "cancelBy",
        "currency",
        "currencyRate",
        "date",
        "description",
        "destinationWarehouse",
        "lastModified",
        "orderId",
        "orderQty",
        "requestOn",
        "shippingScheduledDate",
        "status",
        "type"
      };
    /// <summary>
    /// Each leading copy of this prefix on a source path climbs one nesting level; Determine counts
    /// them to match paths against the base path depth.
    /// </summary>
    private const string AncestorPrefix = "::ancestor.";
    /// <summary>
    /// None is dropped by BareSet, and All, when supported, replaces the whole fallback list there.
    /// </summary>
    private const string NoneToken = "None";
    private const string AllToken = "All";
    private const string LinesToken = "Lines";
    private const string LineFeesToken = "LineFees";
    private const string HeaderDetailsToken = "HeaderDetails";

    /// <summary>
    /// Returns the subset of supportedValues, in their original order, that covers every source
    /// path at the current depth, or the BareSet fallback when a smaller set cannot be shown to
    /// suffice. Example for a non-transfer path not ending in /lines: basePath
    /// value[*].orderLines[*] has depth 1 and components [orderLines], giving Lines; source path
    /// ::ancestor.totals.amount has one prefix, matches depth 1 and adds HeaderDetails, so with
    /// both supported the result holds Lines and HeaderDetails.
    /// </summary>
    public static IReadOnlyList<string> Determine(
      string operationPath,
      string basePath,
      IReadOnlyCollection<string>? sourcePathsInUse,
      IReadOnlyList<string> supportedValues)
    {
      // Case-insensitive substring test, so any path containing /TransferOrders switches Classify
      // to its transfer rules.
      bool transferOrders = operationPath.Contains("/TransferOrders", StringComparison.OrdinalIgnoreCase);
      // Paths ending in /lines take the short route below and never look at sourcePathsInUse.
      bool sharedParentOnly = operationPath.EndsWith("/lines", StringComparison.OrdinalIgnoreCase);
      HashSet<string> needed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      // Set by any segment Classify does not recognise; once true it stays true and forces the
      // full fallback.
      bool cannotPrune = false;

      string[] baseComponents = Deep(basePath);

      // For /lines operations the only possible token is LineFees, returned when a fees component
      // appears in the base path and the operation supports it; otherwise an empty list is
      // returned.
      if (sharedParentOnly)
      {
        if (baseComponents.Contains("fees", StringComparer.OrdinalIgnoreCase)
            && supportedValues.Contains(LineFeesToken, StringComparer.OrdinalIgnoreCase))
        {
          return new SingleItemCollection<string>(LineFeesToken);
        }

        return Array.Empty<string>();
      }

      // Only the first base component is classified; deeper components matter only when one is
      // fees, which adds LineFees, and only if the first component was recognised.
      if (baseComponents.Length > 0)
      {
        if (!Classify(baseComponents[0], needed, transferOrders))
        {
          cannotPrune = true;
        }
        else if (baseComponents.Length > 1
                 && baseComponents.Contains("fees", StringComparer.OrdinalIgnoreCase))
        {
          needed.Add(LineFeesToken);
        }
      }

      // Without a list of used paths there is no way to narrow the set, so the fallback is taken.
      if (sourcePathsInUse is null)
      {
        cannotPrune = true;
      }
      else
      {
        // Computed once so each source path can be compared by its ancestor count; paths at other
        // depths are skipped.
        int currentDepth = Depth(basePath);
        foreach (string path in sourcePathsInUse)
        {
          if (string.IsNullOrEmpty(path))
          {
            continue;
          }

          string trimmed = path;
          int refDepth = 0;
          // Strips prefixes one at a time with an ordinal comparison, so ::ancestor.::ancestor.x
          // yields x with refDepth 2.
          while (trimmed.StartsWith(AncestorPrefix, StringComparison.Ordinal))
          {
            trimmed = trimmed.Substring(AncestorPrefix.Length);
            refDepth++;
          }

          if (refDepth != currentDepth)
          {
            continue;
          }

          // Only the first dotted segment decides the token, e.g. customer.name adds Customer; a
          // path with no dot is used whole.
          string firstSegment = trimmed.Split('.')[0];
          if (!Classify(firstSegment, needed, transferOrders))
          {
            cannotPrune = true;
          }
        }
      }

      if (cannotPrune)
      {
        return BareSet(supportedValues);
      }

      // Filtering supportedValues rather than projecting needed keeps the operation's own spelling
      // and order.
      List<string> result = supportedValues
        .Where(v => needed.Contains(v))
        .ToList();

      // A mismatch means some needed token is unsupported, or a needed value appears more than
      // once in supportedValues; either way the fallback is returned instead.
      if (result.Count != needed.Count)
      {
        return BareSet(supportedValues);
      }

      return result;
    }

    /// <summary>
    /// Adds to needed the token a segment requires and returns whether the segment is known; true
    /// with nothing added means no extra token is needed for it.
    /// </summary>
    private static bool Classify(string segment, HashSet<string> needed, bool transferOrders)
    {
      // Transfer orders recognise only orderLines as needing a token (Lines); the NextGen maps and
      // alias sets are not consulted here.
      if (transferOrders)
      {
        if (string.Equals(segment, "orderLines", StringComparison.OrdinalIgnoreCase))
        {
          needed.Add(LinesToken);
          return true;
        }

        return CanonicalSupport.Contains(segment);
      }

      // Mapped segments add their own token; for example customFields adds CustomFields.
      if (CanonicalNextGenExpand.TryGetValue(segment, out string? token))
      {
        needed.Add(token);
        return true;
      }

      if (HeaderDetailAliases.Contains(segment))
      {
        needed.Add(HeaderDetailsToken);
        return true;
      }

      if (PayloadOnlyAliases.Contains(segment))
      {
        return true;
      }

      // Unknown segments return false, which makes Determine fall back to BareSet.
      return false;
    }

    /// <summary>
    /// Counts [*] wildcards, minus one when the path starts with value[*]. Example:
    /// value[*].orderLines[*] splits into three parts, giving 2, then 1 after the adjustment; null
    /// or empty gives 0.
    /// </summary>
    private static int Depth(string? basePath)
    {
      if (string.IsNullOrEmpty(basePath))
      {
        return 0;
      }

      int depth = basePath.Split(new[] { "[*]" }, StringSplitOptions.None).Length - 1;
      if (basePath.StartsWith("value[*]", StringComparison.OrdinalIgnoreCase))
      {
        depth -= 1;
      }

      return depth;
    }

    /// <summary>
    /// Fallback result: just All when supported, otherwise every supported value except None.
    /// Example: [None, Lines, Totals] gives [Lines, Totals].
    /// </summary>
    private static IReadOnlyList<string> BareSet(IReadOnlyList<string> supportedValues)
    {
      if (supportedValues.Contains(AllToken, StringComparer.OrdinalIgnoreCase))
      {
        return new SingleItemCollection<string>(AllToken);
      }

      return supportedValues
        .Where(v => !string.Equals(v, NoneToken, StringComparison.OrdinalIgnoreCase))
        .ToList();
    }

    /// <summary>
    /// Splits the base path on dots, removes [*], and drops empty parts and any value component.
    /// Example: value[*].orderLines[*].fees gives [orderLines, fees].
    /// </summary>
    private static string[] Deep(string basePath)
    {
      if (string.IsNullOrEmpty(basePath))
      {
        return Array.Empty<string>();
      }

      return basePath.Split('.')
        .Select(s => s.Replace("[*]", string.Empty))
        .Where(s => s.Length > 0 && !string.Equals(s, "value", StringComparison.OrdinalIgnoreCase))
        .ToArray();
    }
}
