/*
 * Registers the Exact Online "Purchase" catalog metadata for two OData entities, purchase invoice
 * lines and purchase invoices, with the given provider. For each entity, provider.AddODataEntity
 * is called first and returns an ObjectDefinition. The entity's columns are then attached to that
 * definition one at a time through a local helper that forwards to provider.AddField. Fields can
 * only be added after their entity exists, because every field call needs the returned definition.
 * The only state shared between the two blocks is the reused dataContainer variable and the method
 * parameters captured by the helper.
 */
using System;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.ExactOnline.Metadata.Columns
{
    /// <summary>
    /// Container for Exact Online data container metadata columns.
    /// </summary>
    internal static partial class ExactOnlineRestMetadataColumns
    {

        /// <summary>
        /// Builds both purchase entities and their columns in a fixed sequence. The owner,
        /// executionOptions and sqlExecutionStep values are passed unchanged to every provider
        /// call, so all registrations share the same execution context.
        /// </summary>
        public static void RegisterDataContainerMetadataColumnsGeneratedPurchase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, String catalogName)
        {
            // Wraps the long positional AddField call so each column needs only its varying
            // values: name, type, nullability, optional maximum length, filterability, description
            // and a tri-state flag. The flag defaults to null, so null, true and false reach
            // AddField as three distinct values.
            void AddPurchaseField(ObjectDefinition objectDefinition, String fieldName, String dataType, bool nullable, int? maxLength, bool filterable, String description, bool? additionalFlag = null)
            {
                // Arguments are bound by position, so the null runs must keep their exact count.
                // Shifting one slot would bind filterable, maxLength, description or the flag to a
                // neighbouring parameter of compatible type. The literal false in the middle is
                // passed the same way for every column registered here.
                provider.AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, fieldName, dataType, nullable
                    , null, null, null, null, null, null, null, null
                    , filterable, maxLength, description
                    , null, null, null
                    , null, null, null, null, null
                    , additionalFlag, null, null
                    , null, null, null, null
                    , false
                    , null, null, null, null, null, null, null, null, null, null, null, null
                    , null
                    );
            }

            // Holds the entity name passed to AddODataEntity. It is reassigned before the second
            // entity is registered, so each call reads the value current at that point.
            String dataContainer = "PurchaseInvoiceLines";

            // Registers the invoice-lines entity under catalog "Purchase" as a "table". It passes
            // a resource-key label, a REST path template containing a {division} placeholder, and
            // the shared purchase $metadata path. "ID" names the column later registered as a
            // non-nullable guid. The cost figures are the generic static averages. The third and
            // fourth booleans of the first flag group are false here but true for
            // PurchaseInvoices, which is the only argument difference between the two entity calls
            // apart from names and paths.
            ObjectDefinition poPurchaseInvoiceLinesObject = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Purchase", dataContainer, "table", "{res:fenladex_eol_purchase_invoice_lines}", "/api/v1/{division}/purchase/PurchaseInvoiceLines", "/api/v1/{division}/purchase/$metadata"
                , null
                , true
                , "ID"
                , ODataFieldSelectionMethod.Supported
                , null
                , GenericProvider.STATIC_AVG_LATENCY_MS
                , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
                , null, null, null, null, null
                , true
                , true
                , false
                , false
                , null, null, null, null, null
                , true
                , true
                , true
                , null
                , null
                );

            // Columns are added in alphabetical order. Non-nullable columns such as Amount pass
            // false for nullable, and unlimited text or numeric columns pass null for maxLength.
            AddPurchaseField(poPurchaseInvoiceLinesObject, "Amount", "double", false, null, false, "Amount in foreign currency. In a select the line amount is always returned excluding VAT. In an update request the line amount has to be submitted either including or excluding the VAT amount. This depends on the type (including or excluding) of the VAT code.");
            // AmountDC carries no description but passes true for the trailing flag, which is the
            // same pattern used for CustomField below.
            AddPurchaseField(poPurchaseInvoiceLinesObject, "AmountDC", "double", true, null, false, null, true);
            // String columns with a known size pass it as maxLength, so CostCenter and CostUnit
            // are capped at 8.
            AddPurchaseField(poPurchaseInvoiceLinesObject, "CostCenter", "string", true, 8, true, "The code of the cost center that is linked to this invoice line.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "CostUnit", "string", true, 8, true, "The code of the cost unit that is linked to this invoice line.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "Currency", "string", true, 30, false, "The currency of the line amount. The total invoice amount and all individual line amounts are in the same currency.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "CustomField", "string", true, null, false, null, true);
            AddPurchaseField(poPurchaseInvoiceLinesObject, "Description", "string", true, null, false, "Description of the invoice line.");
            // The discount is a fraction, not a percentage. For example, a value of 0.1 means 10%.
            AddPurchaseField(poPurchaseInvoiceLinesObject, "Discount", "double", true, null, false, "The discount given on the default price. A value of 0.1 translates to 10% discount.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "Expense", "guid", true, null, false, "Expense related to the Work Breakdown Structure of the selected project. Only available with a professional service license.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "ExpenseDescription", "string", true, null, false, "Description of expense. Only available with a professional service license.");
            // This column matches the "ID" key name given to AddODataEntity. It is declared
            // non-nullable and filterable, as a key column would need to be.
            AddPurchaseField(poPurchaseInvoiceLinesObject, "ID", "guid", false, null, true, "A guid that uniqely identifies the invoice line.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "InvoiceID", "guid", true, null, true, "The unique identifier of the purchase invoice this line belongs to.");
            // InvoiceType is non-nullable with no description and no flag. It is one of the few
            // non-nullable columns here, alongside Amount, ID, LineNumber, Modified and NetPrice.
            AddPurchaseField(poPurchaseInvoiceLinesObject, "InvoiceType", "int16", false, null, false, null);
            AddPurchaseField(poPurchaseInvoiceLinesObject, "Item", "guid", true, null, true, "Guid that identifies the purchase item. In a POST request either the Item or the PurchaseOrderLine has to be supplied.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "ItemUnit", "string", true, null, false, "The default unit of the purchased item.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "LineNumber", "int32", false, null, true, "The sequence number of the line.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "Modified", "datetime", false, null, true, "Last modified date.");
            // Worked example of the formula in the description: with a UnitPrice of 20.0 and a
            // Discount of 0.1, the NetPrice is 20.0 × 0.9 = 18.0.
            AddPurchaseField(poPurchaseInvoiceLinesObject, "NetPrice", "double", false, null, false, "The net price that has to be paid per unit. NetPrice = UnitPrice * (1.0 - Discount). Depending on the type of the VAT code the net price is including or excluding VAT.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "Notes", "string", true, null, false, "The user can enter notes related to the invoice line here.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "Project", "guid", true, null, false, "The project linked to the purchase invoice line. This field is only applicable for Manufacturing and Professional Services.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "PurchaseOrderLine", "guid", true, null, false, "Guid that identifies the purchase order line that is being invoiced. When doing a POST either the Item or the PurchaseOrderLine has to be supplied. The values of the purchase order line such as Quantity, Item and Amount will be copied to the purchase invoice line.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "Quantity", "double", true, null, false, "The number of purchased items in purchase units. The purchase unit is defined on the item card and it can also be found using the logistics/SupplierItem api endpoint.For divisible items the quantity can be a fractional number, otherwise it is an integer.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "QuantityInDefaultUnits", "double", true, null, false, "The number of purchased items in default units. An item has both a default unit and a purchase unit, for example piece and box with a box containing 12 pieces. The multiplication factor (12 in this example) between the default unit and purchase unit is maintained on the item card. When you GET a purchase invoice line for 1 box of items the field Quantity = 1 and QuantityInDefaultUnits = 12.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "Rebill", "boolean", true, null, false, "Indicates whether the purchase invoice line needs to be rebilled. Only available with a professional service license.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "Unit", "string", true, 8, false, "The code of the unit in which the item is purchased. For example piece, box or kg. The value is taken from the purchase unit in the item card.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "UnitPrice", "double", true, null, false, "The default purchase price per unit. Depending on the type of the VAT code the unit price is including or excluding VAT.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "VATAmount", "double", true, null, false, "The VAT amount of the invoice line.");
            // VATCode is both filterable and limited to 3 characters.
            AddPurchaseField(poPurchaseInvoiceLinesObject, "VATCode", "string", true, 3, true, "The VAT code used for the invoice line.");
            AddPurchaseField(poPurchaseInvoiceLinesObject, "VATPercentage", "double", true, null, false, "The VAT percentage.");

            // Switches the shared name to the header entity. The invoice-lines definition stays in
            // its own local variable, so the fields added below cannot land on the wrong entity.
            dataContainer = "PurchaseInvoices";

            // Same parameter layout as the invoice-lines registration, using the PurchaseInvoices
            // path and its own resource key. The two middle booleans of the first flag group are
            // true here.
            ObjectDefinition poPurchaseInvoicesObject = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Purchase", dataContainer, "table", "{res:fenladex_eol_purchase_invoices}", "/api/v1/{division}/purchase/PurchaseInvoices", "/api/v1/{division}/purchase/$metadata"
                , null
                , true
                , "ID"
                , ODataFieldSelectionMethod.Supported
                , null
                , GenericProvider.STATIC_AVG_LATENCY_MS
                , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
                , null, null, null, null, null
                , true
                , true
                , true
                , true
                , null, null, null, null, null
                , true
                , true
                , true
                , null
                , null
                );

            // On this entity, Amount is described as including VAT. This differs from the
            // line-level Amount, which is returned excluding VAT.
            AddPurchaseField(poPurchaseInvoicesObject, "Amount", "double", false, null, false, "The amount including VAT in the currency of the invoice.");
            AddPurchaseField(poPurchaseInvoicesObject, "AmountDC", "double", true, null, false, null, true);
            // AmountDiscount passes true for the flag, while the next two columns pass false
            // explicitly. Because the flag is nullable, these explicit false values are distinct
            // from the null that most columns leave in place.
            AddPurchaseField(poPurchaseInvoicesObject, "AmountDiscount", "double", true, null, false, null, true);
            AddPurchaseField(poPurchaseInvoicesObject, "AmountDiscountExclVat", "double", true, null, false, null, false);
            AddPurchaseField(poPurchaseInvoicesObject, "AmountFCExclVat", "double", true, null, false, null, false);
            AddPurchaseField(poPurchaseInvoicesObject, "ContactPerson", "guid", true, null, true, "Guid identifying the contact person of the supplier.");
            AddPurchaseField(poPurchaseInvoicesObject, "Currency", "string", true, 30, false, "The code of the currency of the invoiced amount.");
            AddPurchaseField(poPurchaseInvoicesObject, "Description", "string", true, null, false, "The description of the invoice.");
            // Discount on the invoice header also passes an explicit false flag and no
            // description, unlike the described line-level Discount.
            AddPurchaseField(poPurchaseInvoicesObject, "Discount", "double", true, null, false, null, false);
            AddPurchaseField(poPurchaseInvoicesObject, "Document", "guid", true, null, true, "Guid identifying a document that is attached to the invoice.");
            AddPurchaseField(poPurchaseInvoicesObject, "DueDate", "datetime", true, null, false, "The date before which the invoice has to be paid.");
            // EntryNumber is a filterable int32 with no length limit.
            AddPurchaseField(poPurchaseInvoicesObject, "EntryNumber", "int32", true, null, true, "The unique number of the purchase invoice. The entry number is based on a setting in the purchase journal and incremented for each new purchase invoice.");
            AddPurchaseField(poPurchaseInvoicesObject, "ExchangeRate", "double", true, null, false, "The exchange rate between the invoice currency and the default currency of the division.");
            AddPurchaseField(poPurchaseInvoicesObject, "FinancialPeriod", "int16", true, null, false, "Financial period.");
            AddPurchaseField(poPurchaseInvoicesObject, "FinancialYear", "int16", true, null, false, "The financial year in which the invoice is entered.");
            AddPurchaseField(poPurchaseInvoicesObject, "ID", "guid", false, null, true, "A GUID that is the unique identifier of the purchase invoice.");
            AddPurchaseField(poPurchaseInvoicesObject, "InvoiceDate", "datetime", true, null, true, "The date on which the supplier entered the invoice.");
            AddPurchaseField(poPurchaseInvoicesObject, "Journal", "string", true, 20, true, "The code of the purchase journal in which the invoice is entered.");
            AddPurchaseField(poPurchaseInvoicesObject, "Modified", "datetime", false, null, true, "Last modified date.");
            // PaymentCondition is a short code limited to 2 characters and can be used in filters.
            AddPurchaseField(poPurchaseInvoicesObject, "PaymentCondition", "string", true, 2, true, "The code of the payment condition that is used to calculate the due date and discount.");
            AddPurchaseField(poPurchaseInvoicesObject, "PaymentReference", "string", true, 60, false, "Unique reference to match payments and invoices.");
            AddPurchaseField(poPurchaseInvoicesObject, "Remarks", "string", true, null, false, "The user can enter remarks related to the invoice here.");
            // Enumerated values are stored as int16 codes, and their meanings appear only in the
            // description text. Source codes 1 to 5 fit well within the int16 range.
            AddPurchaseField(poPurchaseInvoicesObject, "Source", "int16", false, null, false, "Indicates the origin of the invoice. 1 Manual entry, 3 Purchase invoice, 4 Purchase order, 5 Web service.");
            // Status codes 10, 20 and 50 are not consecutive, so a consumer has to map the listed
            // values rather than assume a range.
            AddPurchaseField(poPurchaseInvoicesObject, "Status", "int16", false, null, false, "The status of the invoice. 10 Draft, 20 Open, 50 Processed.");
            AddPurchaseField(poPurchaseInvoicesObject, "Supplier", "guid", true, null, true, "Guid that identifies the supplier.");
            // The Type codes 8030 to 8034 are still below the int16 maximum of 32767. This is why
            // the int16 type can hold them.
            AddPurchaseField(poPurchaseInvoicesObject, "Type", "int16", false, null, false, "Indicates the type of the purchase invoice. 8030 Direct purchase invoice, 8031 Direct purchase invoice (Credit), 8033 Purchase invoice, 8034 Purchase invoice (Credit).");
            AddPurchaseField(poPurchaseInvoicesObject, "VATAmount", "double", true, null, false, "The total VAT amount of the purchase invoice.");
            AddPurchaseField(poPurchaseInvoicesObject, "Warehouse", "guid", true, null, true, "Guid that identifies the warehouse that will receive the purchased goods. This is mandatory for creating a direct purchase invoice.");
            // YourRef is the last column registered. After this line both entities are fully
            // described, and the method returns nothing, because all results are held by the
            // provider.
            AddPurchaseField(poPurchaseInvoicesObject, "YourRef", "string", true, 60, false, "The invoice number provided by the supplier.");
        }
    }
}
