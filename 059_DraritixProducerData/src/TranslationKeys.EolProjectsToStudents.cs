using System;
using System.Linq;
using Draritix.Data;
using Draritix.Configuration;
using Accessors;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Application specific translation keys.
  /// </summary> 
  public partial class TranslationKeys : ITranslationKeys
  {
    /// <summary>
    /// Notes field description of the project.
    /// </summary>
    public string fenladex_eol_projects_notes
    {
      // The property name is the translation key and the number passed to ReadString selects its
      // text. Renaming the property or changing the number breaks the pairing with callers that
      // look up this key by name.
      get
      {
        // Each getter calls EmbeddedStringReader.ReadString on every access and keeps nothing in
        // this class, so callers that need the text repeatedly can hold on to the returned string
        // themselves.
        return EmbeddedStringReader.ReadString(162293);
      }
    }

    /// <summary>
    /// This indicates the expense item and  hence money for expenses should be added to the hourly rate.
    /// </summary>
    public string fenladex_eol_projects_prepaid_item
    {
      get
      {
        // The number passed in is fixed at compile time and no two properties in this file share
        // one, even where their summaries read alike. Reusing a number would make two keys show
        // the same text.
        return EmbeddedStringReader.ReadString(162354);
      }
    }

    /// <summary>
    /// Indicates ifs it is fixed price type of project or contract.
    /// </summary>
    public string fenladex_eol_projects_prepaid_type
    {
      get
      {
        return EmbeddedStringReader.ReadString(162429);
      }
    }

    /// <summary>
    /// This is a comma delimited list of what should be included in budget for productive hours, budget for non productive hours and budget for expense hours.
    /// </summary>
    public string fenladex_eol_projects_project_budgeted_hour_types
    {
      get
      {
        // The numbers rise in the same order as the properties are declared, from 162293 at the
        // top to 173930 at the bottom. A new key inserted here should keep that ordering so the
        // file stays easy to check against the data it reads from.
        return EmbeddedStringReader.ReadString(162504);
      }
    }

    /// <summary>
    /// Classification code for the project.
    /// </summary>
    public string fenladex_eol_projects_project_classification
    {
      get
      {
        return EmbeddedStringReader.ReadString(162609);
      }
    }

    /// <summary>
    /// Invoice terms.
    /// </summary>
    public string fenladex_eol_projects_project_invoice_terms
    {
      get
      {
        return EmbeddedStringReader.ReadString(162704);
      }
    }

    /// <summary>
    /// Employee who is responsible for the project.
    /// </summary>
    public string fenladex_eol_projects_project_manager
    {
      get
      {
        return EmbeddedStringReader.ReadString(162797);
      }
    }

    /// <summary>
    /// Rebillable items.
    /// </summary>
    public string fenladex_eol_projects_rebillable_items
    {
      get
      {
        return EmbeddedStringReader.ReadString(162878);
      }
    }

    /// <summary>
    /// Start date for the project or contract.
    /// </summary>
    public string fenladex_eol_projects_start_date
    {
      get
      {
        return EmbeddedStringReader.ReadString(162961);
      }
    }

    /// <summary>
    /// Relevant translations for the project or contract lines.
    /// </summary>
    public string fenladex_eol_projects_translations
    {
      get
      {
        return EmbeddedStringReader.ReadString(163032);
      }
    }

    /// <summary>
    /// Type code for project or contract.
    /// </summary>
    public string fenladex_eol_projects_type
    {
      get
      {
        return EmbeddedStringReader.ReadString(163107);
      }
    }

    /// <summary>
    /// Purchase order for which the lines need to be determined.
    /// </summary>
    public string fenladex_eol_purchaseorder
    {
      get
      {
        // This key and the plural one below it are separate entries with their own numbers, 163166
        // and 163225. The singular and plural forms are never derived from each other.
        return EmbeddedStringReader.ReadString(163166);
      }
    }

    /// <summary>
    /// Purchase orders to search for.
    /// </summary>
    public string fenladex_eol_purchaseorders
    {
      get
      {
        return EmbeddedStringReader.ReadString(163225);
      }
    }

    /// <summary>
    /// Description field of the purchase order.
    /// </summary>
    public string fenladex_eol_purchaseorders_description
    {
      get
      {
        return EmbeddedStringReader.ReadString(163286);
      }
    }

    /// <summary>
    /// Document identifier of the latest created document.
    /// </summary>
    public string fenladex_eol_purchaseorders_document
    {
      get
      {
        return EmbeddedStringReader.ReadString(163371);
      }
    }

    /// <summary>
    /// Amount in original currency.
    /// </summary>
    public string fenladex_eol_purchaseorders_foreign_amount
    {
      // This summary matches the sales order foreign amount key, but the two read different
      // entries (163450 here, 165672 there). Changing one text does not change the other.
      get
      {
        return EmbeddedStringReader.ReadString(163450);
      }
    }

    /// <summary>
    /// Date the purchase order was started on.
    /// </summary>
    public string fenladex_eol_purchaseorders_order_date
    {
      get
      {
        return EmbeddedStringReader.ReadString(163541);
      }
    }

    /// <summary>
    /// Number of the concerned purchase order.
    /// </summary>
    public string fenladex_eol_purchaseorders_ordernumber
    {
      get
      {
        return EmbeddedStringReader.ReadString(163624);
      }
    }

    /// <summary>
    /// Payment condition code and description.
    /// </summary>
    public string fenladex_eol_purchaseorders_payment_condition
    {
      get
      {
        return EmbeddedStringReader.ReadString(163709);
      }
    }

    /// <summary>
    /// Line number.
    /// </summary>
    public string fenladex_eol_purchaseorders_purchase_order_line
    {
      // The purchase order line and sales order line keys share the summary "Line number." but use
      // distinct numbers, 163806 and 166150. They must stay separate.
      get
      {
        return EmbeddedStringReader.ReadString(163806);
      }
    }

    /// <summary>
    /// Date the delivery was last registered or the date requested for delivery.
    /// </summary>
    public string fenladex_eol_purchaseorders_receipt_date
    {
      // The purchase order receipt date key and the sales order delivery date key share the same
      // summary, yet each keeps its own number, 163907 and 165352.
      get
      {
        return EmbeddedStringReader.ReadString(163907);
      }
    }

    /// <summary>
    /// Indicator of status in the Purchase Order Cycle.
    /// </summary>
    public string fenladex_eol_purchaseorders_status
    {
      get
      {
        return EmbeddedStringReader.ReadString(163994);
      }
    }

    /// <summary>
    /// Supplier code and name.
    /// </summary>
    public string fenladex_eol_purchaseorders_supplier
    {
      get
      {
        return EmbeddedStringReader.ReadString(164069);
      }
    }

    /// <summary>
    /// Code and description of the ordered warehouse.
    /// </summary>
    public string fenladex_eol_purchaseorders_warehouse
    {
      get
      {
        return EmbeddedStringReader.ReadString(164148);
      }
    }

    /// <summary>
    /// Reference that was supplied with order.
    /// </summary>
    public string fenladex_eol_purchaseorders_your_ref
    {
      get
      {
        return EmbeddedStringReader.ReadString(164229);
      }
    }

    /// <summary>
    /// Reason code for the action done.
    /// </summary>
    public string fenladex_eol_reason_code
    {
      get
      {
        return EmbeddedStringReader.ReadString(164308);
      }
    }

    /// <summary>
    /// Code and type selection for the reason codes.
    /// </summary>
    public string fenladex_eol_reason_codes
    {
      get
      {
        return EmbeddedStringReader.ReadString(164363);
      }
    }

    /// <summary>
    /// Indicates if the reason code is active.
    /// </summary>
    public string fenladex_eol_reasoncodes_active
    {
      get
      {
        return EmbeddedStringReader.ReadString(164420);
      }
    }

    /// <summary>
    /// Code the reason.
    /// </summary>
    public string fenladex_eol_reasoncodes_code
    {
      get
      {
        return EmbeddedStringReader.ReadString(164489);
      }
    }

    /// <summary>
    /// Description of the reason code.
    /// </summary>
    public string fenladex_eol_reasoncodes_description
    {
      get
      {
        return EmbeddedStringReader.ReadString(164554);
      }
    }

    /// <summary>
    /// Notes attached to the reason code.
    /// </summary>
    public string fenladex_eol_reasoncodes_notes
    {
      get
      {
        return EmbeddedStringReader.ReadString(164633);
      }
    }

    /// <summary>
    /// Describes what region the reason is relevant for, for instance service calls.
    /// </summary>
    public string fenladex_eol_reasoncodes_type
    {
      get
      {
        return EmbeddedStringReader.ReadString(164700);
      }
    }

    /// <summary>
    /// Receipt number to search receipt lines for.
    /// </summary>
    public string fenladex_eol_receipt
    {
      get
      {
        return EmbeddedStringReader.ReadString(164765);
      }
    }

    /// <summary>
    /// Generic set of receipt numbers to search receipt lines for.
    /// </summary>
    public string fenladex_eol_receipts
    {
      get
      {
        return EmbeddedStringReader.ReadString(164812);
      }
    }

    /// <summary>
    /// Description field of the selected receipt.
    /// </summary>
    public string fenladex_eol_receipts_description
    {
      get
      {
        return EmbeddedStringReader.ReadString(164861);
      }
    }

    /// <summary>
    /// Date of stock entry of the selected receipt.
    /// </summary>
    public string fenladex_eol_receipts_entry_date
    {
      get
      {
        return EmbeddedStringReader.ReadString(164934);
      }
    }

    /// <summary>
    /// Line number of the selected receipt.
    /// </summary>
    public string fenladex_eol_receipts_receipt_line
    {
      get
      {
        return EmbeddedStringReader.ReadString(165005);
      }
    }

    /// <summary>
    /// Sales order to search for.
    /// </summary>
    public string fenladex_eol_saleorder
    {
      // The singular sales order key keeps the spelling "saleorder" while the plural uses
      // "salesorders". Callers resolve keys by these exact names, so the spelling stands as
      // written.
      get
      {
        return EmbeddedStringReader.ReadString(165080);
      }
    }

    /// <summary>
    /// Generic set of sales orders to use as filter.
    /// </summary>
    public string fenladex_eol_salesorders
    {
      get
      {
        return EmbeddedStringReader.ReadString(165131);
      }
    }

    /// <summary>
    /// Code and name of the client the order is for.
    /// </summary>
    public string fenladex_eol_salesorders_deliver_to
    {
      get
      {
        return EmbeddedStringReader.ReadString(165186);
      }
    }

    /// <summary>
    /// Delivery address of the order.
    /// </summary>
    public string fenladex_eol_salesorders_delivery_address
    {
      get
      {
        return EmbeddedStringReader.ReadString(165263);
      }
    }

    /// <summary>
    /// Date the delivery was last registered or the date requested for delivery.
    /// </summary>
    public string fenladex_eol_salesorders_delivery_date
    {
      get
      {
        return EmbeddedStringReader.ReadString(165352);
      }
    }

    /// <summary>
    /// Description field of the concerned sales order.
    /// </summary>
    public string fenladex_eol_salesorders_description
    {
      get
      {
        return EmbeddedStringReader.ReadString(165435);
      }
    }

    /// <summary>
    /// Document identifier of the latest created document.
    /// </summary>
    public string fenladex_eol_salesorders_document
    {
      get
      {
        return EmbeddedStringReader.ReadString(165514);
      }
    }

    /// <summary>
    /// Discount given for the complete order.
    /// </summary>
    public string fenladex_eol_salesorders_entry_discount
    {
      get
      {
        return EmbeddedStringReader.ReadString(165587);
      }
    }

    /// <summary>
    /// Amount in original currency.
    /// </summary>
    public string fenladex_eol_salesorders_foreign_amount
    {
      get
      {
        return EmbeddedStringReader.ReadString(165672);
      }
    }

    /// <summary>
    /// Code and name of the recipient of the invoice.
    /// </summary>
    public string fenladex_eol_salesorders_invoice_to
    {
      get
      {
        return EmbeddedStringReader.ReadString(165757);
      }
    }

    /// <summary>
    /// Date the sales order was started on.
    /// </summary>
    public string fenladex_eol_salesorders_order_date
    {
      get
      {
        return EmbeddedStringReader.ReadString(165834);
      }
    }

    /// <summary>
    /// Code and name of the client who placed the order.
    /// </summary>
    public string fenladex_eol_salesorders_ordered_by
    {
      get
      {
        return EmbeddedStringReader.ReadString(165911);
      }
    }

    /// <summary>
    /// Payment condition code and description.
    /// </summary>
    public string fenladex_eol_salesorders_payment_condition
    {
      get
      {
        return EmbeddedStringReader.ReadString(165988);
      }
    }

    /// <summary>
    /// Additional remarks field of the sales order.
    /// </summary>
    public string fenladex_eol_salesorders_remarks
    {
      get
      {
        return EmbeddedStringReader.ReadString(166079);
      }
    }

    /// <summary>
    /// Line number.
    /// </summary>
    public string fenladex_eol_salesorders_sales_order_line
    {
      get
      {
        return EmbeddedStringReader.ReadString(166150);
      }
    }

    /// <summary>
    /// Sales order number.
    /// </summary>
    public string fenladex_eol_salesorders_salesordernumber
    {
      get
      {
        return EmbeddedStringReader.ReadString(166239);
      }
    }

    /// <summary>
    /// Code and name of the sales person dealing with the customer.
    /// </summary>
    public string fenladex_eol_salesorders_sales_person
    {
      get
      {
        return EmbeddedStringReader.ReadString(166328);
      }
    }

    /// <summary>
    /// Shipping method code and description.
    /// </summary>
    public string fenladex_eol_salesorders_shipping_method
    {
      get
      {
        return EmbeddedStringReader.ReadString(166409);
      }
    }

    /// <summary>
    /// Status of the order.
    /// </summary>
    public string fenladex_eol_salesorders_status
    {
      get
      {
        return EmbeddedStringReader.ReadString(166496);
      }
    }

    /// <summary>
    /// Warehouse used, code and name.
    /// </summary>
    public string fenladex_eol_salesorders_warehouse
    {
      get
      {
        return EmbeddedStringReader.ReadString(166565);
      }
    }

    /// <summary>
    /// Referrence that was supplied with order.
    /// </summary>
    public string fenladex_eol_salesorders_your_ref
    {
      get
      {
        return EmbeddedStringReader.ReadString(166640);
      }
    }

    /// <summary>
    /// Sales types to search for.
    /// </summary>
    public string fenladex_eol_sales_types
    {
      get
      {
        return EmbeddedStringReader.ReadString(166713);
      }
    }

    /// <summary>
    /// Active status of the sales type.
    /// </summary>
    public string fenladex_eol_salestypes_active
    {
      get
      {
        return EmbeddedStringReader.ReadString(166768);
      }
    }

    /// <summary>
    /// Sales type code.
    /// </summary>
    public string fenladex_eol_salestypes_code
    {
      get
      {
        return EmbeddedStringReader.ReadString(166835);
      }
    }

    /// <summary>
    /// Short description of the sales type.
    /// </summary>
    public string fenladex_eol_salestypes_description
    {
      get
      {
        return EmbeddedStringReader.ReadString(166898);
      }
    }

    /// <summary>
    /// Further notes for the sales type.
    /// </summary>
    public string fenladex_eol_salestypes_notes
    {
      get
      {
        return EmbeddedStringReader.ReadString(166975);
      }
    }

    /// <summary>
    /// Sale type to search for.
    /// </summary>
    public string fenladex_eol_sale_type
    {
      // "sale_type" here and "sales_types" above are different keys with different numbers, 167040
      // and 166713. Renaming one to match the other changes which key callers find.
      get
      {
        return EmbeddedStringReader.ReadString(167040);
      }
    }

    /// <summary>
    /// Setting to retrieve.
    /// </summary>
    public string fenladex_eol_setting
    {
      get
      {
        return EmbeddedStringReader.ReadString(167091);
      }
    }

    /// <summary>
    /// Settings to retrieve.
    /// </summary>
    public string fenladex_eol_settings
    {
      get
      {
        return EmbeddedStringReader.ReadString(167138);
      }
    }

    /// <summary>
    /// Shipping method to search for.
    /// </summary>
    public string fenladex_eol_shippingmethod
    {
      get
      {
        return EmbeddedStringReader.ReadString(167187);
      }
    }

    /// <summary>
    /// Shipping methods to search for.
    /// </summary>
    public string fenladex_eol_shippingmethods
    {
      get
      {
        return EmbeddedStringReader.ReadString(167248);
      }
    }

    /// <summary>
    /// Code of shipping method.
    /// </summary>
    public string fenladex_eol_shippingmethods_code
    {
      get
      {
        return EmbeddedStringReader.ReadString(167311);
      }
    }

    /// <summary>
    /// Description of shipping method.
    /// </summary>
    public string fenladex_eol_shippingmethods_description
    {
      get
      {
        return EmbeddedStringReader.ReadString(167384);
      }
    }

    /// <summary>
    /// Shop order to search for.
    /// </summary>
    public string fenladex_eol_shoporder
    {
      get
      {
        return EmbeddedStringReader.ReadString(167471);
      }
    }

    /// <summary>
    /// Generic set of shop orders to search for.
    /// </summary>
    public string fenladex_eol_shoporders
    {
      get
      {
        return EmbeddedStringReader.ReadString(167522);
      }
    }

    /// <summary>
    /// Cost center code.
    /// </summary>
    public string fenladex_eol_shoporders_costcenter
    {
      get
      {
        return EmbeddedStringReader.ReadString(167575);
      }
    }

    /// <summary>
    /// Cost unit within cost center.
    /// </summary>
    public string fenladex_eol_shoporders_costunit
    {
      get
      {
        return EmbeddedStringReader.ReadString(167650);
      }
    }

    /// <summary>
    /// Description of the shop order.
    /// </summary>
    public string fenladex_eol_shoporders_description
    {
      get
      {
        return EmbeddedStringReader.ReadString(167721);
      }
    }

    /// <summary>
    /// Date of entry in EOL.
    /// </summary>
    public string fenladex_eol_shoporders_entry_date
    {
      get
      {
        return EmbeddedStringReader.ReadString(167798);
      }
    }

    /// <summary>
    /// Unique identifier for the shop order.
    /// </summary>
    public string fenladex_eol_shoporders_id
    {
      get
      {
        return EmbeddedStringReader.ReadString(167873);
      }
    }

    /// <summary>
    /// Planning indicator.
    /// </summary>
    public string fenladex_eol_shoporders_is_in_planning
    {
      get
      {
        return EmbeddedStringReader.ReadString(167932);
      }
    }

    /// <summary>
    /// Whether the order is on or off hold.
    /// </summary>
    public string fenladex_eol_shoporders_is_on_hold
    {
      get
      {
        return EmbeddedStringReader.ReadString(168015);
      }
    }

    /// <summary>
    /// Whether the order is released or not.
    /// </summary>
    public string fenladex_eol_shoporders_is_released
    {
      get
      {
        return EmbeddedStringReader.ReadString(168090);
      }
    }

    /// <summary>
    /// Item to manufacture.
    /// </summary>
    public string fenladex_eol_shoporders_item
    {
      get
      {
        return EmbeddedStringReader.ReadString(168167);
      }
    }

    /// <summary>
    /// Material component plans in the shop order.
    /// </summary>
    public string fenladex_eol_shoporders_material_plans
    {
      get
      {
        return EmbeddedStringReader.ReadString(168230);
      }
    }

    /// <summary>
    /// Error order type if relevant.
    /// </summary>
    public string fenladex_eol_shoporders_number
    {
      get
      {
        return EmbeddedStringReader.ReadString(168313);
      }
    }

    /// <summary>
    /// Planned date.
    /// </summary>
    public string fenladex_eol_shoporders_planned_date
    {
      get
      {
        return EmbeddedStringReader.ReadString(168380);
      }
    }

    /// <summary>
    /// Planned quantity.
    /// </summary>
    public string fenladex_eol_shoporders_planned_quantity
    {
      get
      {
        return EmbeddedStringReader.ReadString(168459);
      }
    }

    /// <summary>
    /// Remarks field of the shop order.
    /// </summary>
    public string fenladex_eol_shoporders_remarks
    {
      get
      {
        return EmbeddedStringReader.ReadString(168546);
      }
    }

    /// <summary>
    /// Routing plan operations.
    /// </summary>
    public string fenladex_eol_shoporders_routing_plans
    {
      get
      {
        return EmbeddedStringReader.ReadString(168615);
      }
    }

    /// <summary>
    /// Status of the shop order.
    /// </summary>
    public string fenladex_eol_shoporders_status
    {
      get
      {
        return EmbeddedStringReader.ReadString(168696);
      }
    }

    /// <summary>
    /// Stock receipt for item based of shop order.
    /// </summary>
    public string fenladex_eol_shoporderstockreceipts
    {
      get
      {
        return EmbeddedStringReader.ReadString(168763);
      }
    }

    /// <summary>
    /// Maintained field.
    /// </summary>
    public string fenladex_eol_shoporderstockreceipts_disposition
    {
      // The text for this key comes only from entry 168840. The summary gives no further rule that
      // this class enforces.
      get
      {
        return EmbeddedStringReader.ReadString(168840);
      }
    }

    /// <summary>
    /// Code of the item.
    /// </summary>
    public string fenladex_eol_shoporderstockreceipts_item_code
    {
      get
      {
        return EmbeddedStringReader.ReadString(168941);
      }
    }

    /// <summary>
    /// Amount.
    /// </summary>
    public string fenladex_eol_shoporderstockreceipts_quantity
    {
      get
      {
        return EmbeddedStringReader.ReadString(169038);
      }
    }

    /// <summary>
    /// Number of the shop order.
    /// </summary>
    public string fenladex_eol_shoporderstockreceipts_shop_order_number
    {
      get
      {
        return EmbeddedStringReader.ReadString(169133);
      }
    }

    /// <summary>
    /// Date of the transaction.
    /// </summary>
    public string fenladex_eol_shoporderstockreceipts_transaction_date
    {
      get
      {
        return EmbeddedStringReader.ReadString(169246);
      }
    }

    /// <summary>
    /// General warehouse code of the stock transaction.
    /// </summary>
    public string fenladex_eol_shoporderstockreceipts_warehouse
    {
      get
      {
        return EmbeddedStringReader.ReadString(169357);
      }
    }

    /// <summary>
    /// Warehouse code and description.
    /// </summary>
    public string fenladex_eol_shoporders_warehouse
    {
      get
      {
        return EmbeddedStringReader.ReadString(169454);
      }
    }

    /// <summary>
    /// Your reference field.
    /// </summary>
    public string fenladex_eol_shoporders_your_ref
    {
      get
      {
        return EmbeddedStringReader.ReadString(169527);
      }
    }

    /// <summary>
    /// Generic set of shop order receipt numbers to search.
    /// </summary>
    public string fenladex_eol_shopordertockreceipt
    {
      // The name is used exactly as it stands. Callers look the key up by this spelling, so it
      // must not be altered to match the other shop order stock receipt keys.
      get
      {
        return EmbeddedStringReader.ReadString(169598);
      }
    }

    /// <summary>
    /// Stock count record to search for.
    /// </summary>
    public string fenladex_eol_stockcount
    {
      get
      {
        return EmbeddedStringReader.ReadString(169671);
      }
    }

    /// <summary>
    /// Generic set of stock counts to search for.
    /// </summary>
    public string fenladex_eol_stockcounts
    {
      get
      {
        return EmbeddedStringReader.ReadString(169724);
      }
    }

    /// <summary>
    /// Line number of the selected stock count record.
    /// </summary>
    public string fenladex_eol_stockcounts_stock_count_line
    {
      get
      {
        return EmbeddedStringReader.ReadString(169779);
      }
    }

    /// <summary>
    /// Number of the concerned stock count.
    /// </summary>
    public string fenladex_eol_stockcounts_stock_count_number
    {
      get
      {
        return EmbeddedStringReader.ReadString(169868);
      }
    }

    /// <summary>
    /// Stock position record to search for.
    /// </summary>
    public string fenladex_eol_stockposition
    {
      get
      {
        return EmbeddedStringReader.ReadString(169961);
      }
    }

    /// <summary>
    /// Generic set of stock positions to search for.
    /// </summary>
    public string fenladex_eol_stockpositions
    {
      get
      {
        return EmbeddedStringReader.ReadString(170020);
      }
    }

    /// <summary>
    /// Stock quantity on hand for this position.
    /// </summary>
    public string fenladex_eol_stockpositions_current_quantity
    {
      get
      {
        return EmbeddedStringReader.ReadString(170081);
      }
    }

    /// <summary>
    /// Unique identifier for the stock position.
    /// </summary>
    public string fenladex_eol_stockpositions_id
    {
      get
      {
        return EmbeddedStringReader.ReadString(170176);
      }
    }

    /// <summary>
    /// Code and description of the concerned item.
    /// </summary>
    public string fenladex_eol_stockpositions_item
    {
      get
      {
        return EmbeddedStringReader.ReadString(170243);
      }
    }

    /// <summary>
    /// Planning in stock of items being supplied.
    /// </summary>
    public string fenladex_eol_stockpositions_planning_in
    {
      get
      {
        return EmbeddedStringReader.ReadString(170314);
      }
    }

    /// <summary>
    /// Planning out of stock of items being sold.
    /// </summary>
    public string fenladex_eol_stockpositions_planning_out
    {
      get
      {
        return EmbeddedStringReader.ReadString(170399);
      }
    }

    /// <summary>
    /// Code and description of the concerned warehouse.
    /// </summary>
    public string fenladex_eol_stockpositions_warehouse
    {
      get
      {
        return EmbeddedStringReader.ReadString(170486);
      }
    }

    /// <summary>
    /// Student to search for.
    /// </summary>
    public string fenladex_eol_student
    {
      get
      {
        return EmbeddedStringReader.ReadString(170567);
      }
    }

    /// <summary>
    /// Generic set of students to search for.
    /// </summary>
    public string fenladex_eol_students
    {
      get
      {
        return EmbeddedStringReader.ReadString(170614);
      }
    }

    /// <summary>
    /// Type of transportation of the student to and from the school.
    /// </summary>
    public string fenladex_eol_students_accompaniment
    {
      get
      {
        return EmbeddedStringReader.ReadString(170663);
      }
    }

    /// <summary>
    /// The street name associated with the student.
    /// </summary>
    public string fenladex_eol_students_address_street
    {
      get
      {
        return EmbeddedStringReader.ReadString(170740);
      }
    }

    /// <summary>
    /// The house number assocated with the student.
    /// </summary>
    public string fenladex_eol_students_address_street_number
    {
      get
      {
        return EmbeddedStringReader.ReadString(170819);
      }
    }

    /// <summary>
    /// Additional information regarding the student's address.
    /// </summary>
    public string fenladex_eol_students_address_street_number_suffix
    {
      get
      {
        return EmbeddedStringReader.ReadString(170912);
      }
    }

    /// <summary>
    /// Date the student was born.
    /// </summary>
    public string fenladex_eol_students_birth_date
    {
      get
      {
        return EmbeddedStringReader.ReadString(171019);
      }
    }

    /// <summary>
    /// Set of organizational unit codes in which the student is registered.
    /// </summary>
    public string fenladex_eol_students_bron
    {
      // The name is used as it stands. Callers depend on this exact spelling of the key.
      get
      {
        return EmbeddedStringReader.ReadString(171090);
      }
    }

    /// <summary>
    /// The city which the student lives in.
    /// </summary>
    public string fenladex_eol_students_city
    {
      get
      {
        return EmbeddedStringReader.ReadString(171149);
      }
    }

    /// <summary>
    /// Unique identifier of the student.
    /// </summary>
    public string fenladex_eol_students_code
    {
      // The student code key and the student id key carry the same summary but read different
      // entries, 171208 and 172530. Both are kept as separate keys.
      get
      {
        return EmbeddedStringReader.ReadString(171208);
      }
    }

    /// <summary>
    /// The country the student was born in.
    /// </summary>
    public string fenladex_eol_students_country_of_birth
    {
      get
      {
        return EmbeddedStringReader.ReadString(171267);
      }
    }

    /// <summary>
    /// Date the student is removed from school.
    /// </summary>
    public string fenladex_eol_students_date_of_deregistration
    {
      get
      {
        return EmbeddedStringReader.ReadString(171350);
      }
    }

    /// <summary>
    /// The start date of the type a student's stay at the school and which type of stay.
    /// </summary>
    public string fenladex_eol_students_date_type_of_stay
    {
      get
      {
        return EmbeddedStringReader.ReadString(171445);
      }
    }

    /// <summary>
    /// The religion or ethical conviction.
    /// </summary>
    public string fenladex_eol_students_denomination
    {
      get
      {
        return EmbeddedStringReader.ReadString(171530);
      }
    }

    /// <summary>
    /// The educational number of the student.
    /// </summary>
    public string fenladex_eol_students_educational_number
    {
      get
      {
        return EmbeddedStringReader.ReadString(171605);
      }
    }

    /// <summary>
    /// The type of education the student attends.
    /// </summary>
    public string fenladex_eol_students_educational_type
    {
      get
      {
        return EmbeddedStringReader.ReadString(171692);
      }
    }

    /// <summary>
    /// The map end date of the training location of the student.
    /// </summary>
    public string fenladex_eol_students_end_date_training_periode
    {
      // The spelling "periode" is part of the key name that callers resolve, so it must stay as
      // written.
      get
      {
        return EmbeddedStringReader.ReadString(171775);
      }
    }

    /// <summary>
    /// The extra infomation of medical care.
    /// </summary>
    public string fenladex_eol_students_extra_medical_account
    {
      get
      {
        return EmbeddedStringReader.ReadString(171876);
      }
    }

    /// <summary>
    /// The first day the student attended school.
    /// </summary>
    public string fenladex_eol_students_first_day_at_school
    {
      get
      {
        return EmbeddedStringReader.ReadString(171969);
      }
    }

    /// <summary>
    /// The date the student started attending school.
    /// </summary>
    public string fenladex_eol_students_first_lesson_date
    {
      get
      {
        return EmbeddedStringReader.ReadString(172058);
      }
    }

    /// <summary>
    /// The student's first name.
    /// </summary>
    public string fenladex_eol_students_first_name
    {
      get
      {
        return EmbeddedStringReader.ReadString(172143);
      }
    }

    /// <summary>
    /// The full name of the student.
    /// </summary>
    public string fenladex_eol_students_full_name
    {
      get
      {
        return EmbeddedStringReader.ReadString(172214);
      }
    }

    /// <summary>
    /// The gender of the student.
    /// </summary>
    public string fenladex_eol_students_gender
    {
      get
      {
        return EmbeddedStringReader.ReadString(172283);
      }
    }

    /// <summary>
    /// The general practioner of the student.
    /// </summary>
    public string fenladex_eol_students_general_practioner
    {
      // The spelling "practioner" is part of the key name and must stay unchanged for lookups to
      // keep matching.
      get
      {
        return EmbeddedStringReader.ReadString(172346);
      }
    }

    /// <summary>
    /// The student's health insurance number.
    /// </summary>
    public string fenladex_eol_students_health_insurance_number
    {
      get
      {
        return EmbeddedStringReader.ReadString(172433);
      }
    }

    /// <summary>
    /// Unique identifier of the student.
    /// </summary>
    public string fenladex_eol_students_id
    {
      get
      {
        return EmbeddedStringReader.ReadString(172530);
      }
    }

    /// <summary>
    /// The students last name.
    /// </summary>
    public string fenladex_eol_students_last_name
    {
      get
      {
        return EmbeddedStringReader.ReadString(172585);
      }
    }

    /// <summary>
    /// The middle name.
    /// </summary>
    public string fenladex_eol_students_middle_name
    {
      get
      {
        return EmbeddedStringReader.ReadString(172654);
      }
    }

    /// <summary>
    /// The nationality of the student.
    /// </summary>
    public string fenladex_eol_students_nationality
    {
      get
      {
        return EmbeddedStringReader.ReadString(172727);
      }
    }

    /// <summary>
    /// The nickname of the student.
    /// </summary>
    public string fenladex_eol_students_nick_name
    {
      get
      {
        return EmbeddedStringReader.ReadString(172800);
      }
    }

    /// <summary>
    /// The status of the parent living with the student.
    /// </summary>
    public string fenladex_eol_students_parent_status
    {
      get
      {
        return EmbeddedStringReader.ReadString(172869);
      }
    }

    /// <summary>
    /// Unique identifier of the student as assigned by the PGN (Datadienst Onderwijs).
    /// </summary>
    public string fenladex_eol_students_pgnstudent_number
    {
      // This text covers the student number assigned externally. It is still read from the
      // embedded data like every other key, entry 172946, with no outside call.
      get
      {
        return EmbeddedStringReader.ReadString(172946);
      }
    }

    /// <summary>
    /// The student's telephone number.
    /// </summary>
    public string fenladex_eol_students_phone
    {
      get
      {
        return EmbeddedStringReader.ReadString(173031);
      }
    }

    /// <summary>
    /// The postcode associted with the student's address.
    /// </summary>
    public string fenladex_eol_students_postcode
    {
      get
      {
        return EmbeddedStringReader.ReadString(173092);
      }
    }

    /// <summary>
    /// If story is program for vocationally qualifying socialization.
    /// </summary>
    public string fenladex_eol_students_pre_school_program
    {
      get
      {
        return EmbeddedStringReader.ReadString(173159);
      }
    }

    /// <summary>
    /// The residential of the student.
    /// </summary>
    public string fenladex_eol_students_residential
    {
      get
      {
        return EmbeddedStringReader.ReadString(173246);
      }
    }

    /// <summary>
    /// The school career of the student.
    /// </summary>
    public string fenladex_eol_students_school_careers
    {
      get
      {
        return EmbeddedStringReader.ReadString(173319);
      }
    }

    /// <summary>
    /// The meals the school serves to the student on a daily basis.
    /// </summary>
    public string fenladex_eol_students_school_drink
    {
      // The key name and its summary describe the field differently. Only the key name and entry
      // 173398 decide what callers receive.
      get
      {
        return EmbeddedStringReader.ReadString(173398);
      }
    }

    /// <summary>
    /// Type of school.
    /// </summary>
    public string fenladex_eol_students_school_type
    {
      get
      {
        return EmbeddedStringReader.ReadString(173473);
      }
    }

    /// <summary>
    /// The secondary nationality of the student.
    /// </summary>
    public string fenladex_eol_students_second_nationality
    {
      get
      {
        return EmbeddedStringReader.ReadString(173546);
      }
    }

    /// <summary>
    /// The social security number the student has.
    /// </summary>
    public string fenladex_eol_students_social_security_number
    {
      get
      {
        return EmbeddedStringReader.ReadString(173633);
      }
    }

    /// <summary>
    /// Start date of the didactic age the student is in.
    /// </summary>
    public string fenladex_eol_students_start_date_didactic_age
    {
      get
      {
        return EmbeddedStringReader.ReadString(173728);
      }
    }

    /// <summary>
    /// The type of education and the start date of that year.
    /// </summary>
    public string fenladex_eol_students_start_date_educational_type
    {
      get
      {
        return EmbeddedStringReader.ReadString(173825);
      }
    }

    /// <summary>
    /// Start date of the school type the student is in.
    /// </summary>
    public string fenladex_eol_students_start_date_school_type
    {
      get
      {
        // This is the last key in this part of the partial class. Other parts of TranslationKeys
        // supply the remaining ITranslationKeys members, so a key missing here may be defined
        // there rather than absent.
        return EmbeddedStringReader.ReadString(173930);
      }
    }
  }

}
