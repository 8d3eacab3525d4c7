/*
 * Exposes a fixed set of UI text keys as read-only string properties on Translations, covering
 * project planning, projects, purchase orders, reason codes, receipts, sales orders, sales types,
 * settings, shipping methods, shop orders, shop order stock receipts, stock counts, stock
 * positions and students. Each getter passes a string literal equal to its own property name to
 * GetTranslation, inherited from TranslationsBase, and returns that call's result unchanged.
 * Callers can then refer to a key by a member name the compiler checks instead of a raw string.
 * Nothing is stored here: each property read makes a fresh lookup, and the properties can be read
 * in any order.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Translatable strings accessible per property.
    /// </summary>
    public partial class Translations : TranslationsBase
    {
        /// <summary>
        /// Every property in this class follows one pattern, and the lookup uses only the quoted
        /// literal, never the property name. Renaming the property with a refactoring tool leaves
        /// the looked-up key unchanged. Editing the literal while keeping the name changes which
        /// entry is fetched. A rename of a key therefore means editing both the identifier and the
        /// literal together.
        /// </summary>
        public string fenladex_eol_projectplanning_item
        {
            get
            {
                // Nothing is cached in the getter: two reads of this property make two
                // GetTranslation calls and return whatever that call yields at each moment. The
                // same holds for every getter below.
                return GetTranslation("fenladex_eol_projectplanning_item");
            }
        }

        /// <summary>
        /// The projectplanning keys (item, notes, over_allocate, project, quantity, start_date,
        /// status) share the prefix fenladex_eol_projectplanning_. No singular or plural entity key
        /// with that exact prefix appears among these properties.
        /// </summary>
        public string fenladex_eol_projectplanning_notes
        {
            get
            {
                return GetTranslation("fenladex_eol_projectplanning_notes");
            }
        }

        /// <summary>
        /// Each projectplanning field key is its own entry. For example,
        /// fenladex_eol_projectplanning_quantity and fenladex_eol_shoporders_planned_quantity are
        /// looked up separately, so changing one caption leaves the other as it was.
        /// </summary>
        public string fenladex_eol_projectplanning_over_allocate
        {
            get
            {
                return GetTranslation("fenladex_eol_projectplanning_over_allocate");
            }
        }

        public string fenladex_eol_projectplanning_project
        {
            get
            {
                return GetTranslation("fenladex_eol_projectplanning_project");
            }
        }

        public string fenladex_eol_projectplanning_quantity
        {
            get
            {
                return GetTranslation("fenladex_eol_projectplanning_quantity");
            }
        }

        /// <summary>
        /// This start-date key is distinct from fenladex_eol_projects_start_date further down. The
        /// two differ only in the projectplanning versus projects segment, so the literal must be
        /// copied exactly when a caption is reused.
        /// </summary>
        public string fenladex_eol_projectplanning_start_date
        {
            get
            {
                return GetTranslation("fenladex_eol_projectplanning_start_date");
            }
        }

        public string fenladex_eol_projectplanning_status
        {
            get
            {
                return GetTranslation("fenladex_eol_projectplanning_status");
            }
        }

        /// <summary>
        /// Plural key for the projects group. Its text also serves as the prefix of the field keys
        /// that follow, so fenladex_eol_projects plus the suffix _code gives
        /// fenladex_eol_projects_code, the key read by the code property below.
        /// </summary>
        public string fenladex_eol_projects
        {
            get
            {
                return GetTranslation("fenladex_eol_projects");
            }
        }

        /// <summary>
        /// Projects field keys run from account to type. Each getter is independent, and no key is
        /// composed at run time from the group prefix.
        /// </summary>
        public string fenladex_eol_projects_account
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_account");
            }
        }

        public string fenladex_eol_projects_alert_time
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_alert_time");
            }
        }

        public string fenladex_eol_projects_block_entry
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_block_entry");
            }
        }

        public string fenladex_eol_projects_block_rebilling
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_block_rebilling");
            }
        }

        /// <summary>
        /// The four budgeted_* keys (amount, costs, revenue, time) are separate entries. None is
        /// derived from another, so each needs its own translation and its own getter.
        /// </summary>
        public string fenladex_eol_projects_budgeted_amount
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_budgeted_amount");
            }
        }

        public string fenladex_eol_projects_budgeted_costs
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_budgeted_costs");
            }
        }

        public string fenladex_eol_projects_budgeted_revenue
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_budgeted_revenue");
            }
        }

        public string fenladex_eol_projects_budgeted_time
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_budgeted_time");
            }
        }

        public string fenladex_eol_projects_code
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_code");
            }
        }

        public string fenladex_eol_projects_customer_ponumber
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_customer_ponumber");
            }
        }

        public string fenladex_eol_projects_description
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_description");
            }
        }

        public string fenladex_eol_projects_employees
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_employees");
            }
        }

        public string fenladex_eol_projects_end_date
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_end_date");
            }
        }

        /// <summary>
        /// The fixed_price_item, prepaid_item and prepaid_type keys each name a separate entry.
        /// Their shared words do not link them in the lookup, which only matches the full literal.
        /// </summary>
        public string fenladex_eol_projects_fixed_price_item
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_fixed_price_item");
            }
        }

        public string fenladex_eol_projects_items
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_items");
            }
        }

        public string fenladex_eol_projects_markup_percentage
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_markup_percentage");
            }
        }

        public string fenladex_eol_projects_notes
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_notes");
            }
        }

        public string fenladex_eol_projects_prepaid_item
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_prepaid_item");
            }
        }

        public string fenladex_eol_projects_prepaid_type
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_prepaid_type");
            }
        }

        /// <summary>
        /// The key repeats the word project after the projects prefix, giving
        /// fenladex_eol_projects_project_budgeted_hour_types. The same holds for
        /// project_classification, project_invoice_terms and project_manager, and the literal must
        /// keep that repetition for the lookup to hit the same entry.
        /// </summary>
        public string fenladex_eol_projects_project_budgeted_hour_types
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_project_budgeted_hour_types");
            }
        }

        public string fenladex_eol_projects_project_classification
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_project_classification");
            }
        }

        public string fenladex_eol_projects_project_invoice_terms
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_project_invoice_terms");
            }
        }

        public string fenladex_eol_projects_project_manager
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_project_manager");
            }
        }

        public string fenladex_eol_projects_rebillable_items
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_rebillable_items");
            }
        }

        public string fenladex_eol_projects_start_date
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_start_date");
            }
        }

        /// <summary>
        /// This key is read like any other caption key. The getter treats its text no differently
        /// from the field captions around it.
        /// </summary>
        public string fenladex_eol_projects_translations
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_translations");
            }
        }

        public string fenladex_eol_projects_type
        {
            get
            {
                return GetTranslation("fenladex_eol_projects_type");
            }
        }

        /// <summary>
        /// Singular key for purchase orders, paired with fenladex_eol_purchaseorders below. The
        /// field keys are built on the plural spelling, for example
        /// fenladex_eol_purchaseorders_order_date, not on this singular one.
        /// </summary>
        public string fenladex_eol_purchaseorder
        {
            get
            {
                return GetTranslation("fenladex_eol_purchaseorder");
            }
        }

        public string fenladex_eol_purchaseorders
        {
            get
            {
                return GetTranslation("fenladex_eol_purchaseorders");
            }
        }

        public string fenladex_eol_purchaseorders_description
        {
            get
            {
                return GetTranslation("fenladex_eol_purchaseorders_description");
            }
        }

        public string fenladex_eol_purchaseorders_document
        {
            get
            {
                return GetTranslation("fenladex_eol_purchaseorders_document");
            }
        }

        /// <summary>
        /// The purchase order and sales order groups each have their own foreign_amount,
        /// description, document, payment_condition, status, warehouse and your_ref keys. A caption
        /// edited for purchase orders does not carry over to sales orders.
        /// </summary>
        public string fenladex_eol_purchaseorders_foreign_amount
        {
            get
            {
                return GetTranslation("fenladex_eol_purchaseorders_foreign_amount");
            }
        }

        public string fenladex_eol_purchaseorders_order_date
        {
            get
            {
                return GetTranslation("fenladex_eol_purchaseorders_order_date");
            }
        }

        /// <summary>
        /// The purchase order number key ends in ordernumber with no underscore. The sales order
        /// counterpart is salesordernumber, so the two are not parallel by simple substitution of
        /// the group name.
        /// </summary>
        public string fenladex_eol_purchaseorders_ordernumber
        {
            get
            {
                return GetTranslation("fenladex_eol_purchaseorders_ordernumber");
            }
        }

        public string fenladex_eol_purchaseorders_payment_condition
        {
            get
            {
                return GetTranslation("fenladex_eol_purchaseorders_payment_condition");
            }
        }

        public string fenladex_eol_purchaseorders_purchase_order_line
        {
            get
            {
                return GetTranslation("fenladex_eol_purchaseorders_purchase_order_line");
            }
        }

        public string fenladex_eol_purchaseorders_receipt_date
        {
            get
            {
                return GetTranslation("fenladex_eol_purchaseorders_receipt_date");
            }
        }

        public string fenladex_eol_purchaseorders_status
        {
            get
            {
                return GetTranslation("fenladex_eol_purchaseorders_status");
            }
        }

        public string fenladex_eol_purchaseorders_supplier
        {
            get
            {
                return GetTranslation("fenladex_eol_purchaseorders_supplier");
            }
        }

        public string fenladex_eol_purchaseorders_warehouse
        {
            get
            {
                return GetTranslation("fenladex_eol_purchaseorders_warehouse");
            }
        }

        public string fenladex_eol_purchaseorders_your_ref
        {
            get
            {
                return GetTranslation("fenladex_eol_purchaseorders_your_ref");
            }
        }

        /// <summary>
        /// The reason code entity keys use an underscore (reason_code, reason_codes), but their
        /// field keys use the prefix fenladex_eol_reasoncodes_ without one. A field key cannot be
        /// formed by appending a suffix to the plural entity key here; each literal is written out
        /// as shown.
        /// </summary>
        public string fenladex_eol_reason_code
        {
            get
            {
                return GetTranslation("fenladex_eol_reason_code");
            }
        }

        public string fenladex_eol_reason_codes
        {
            get
            {
                return GetTranslation("fenladex_eol_reason_codes");
            }
        }

        /// <summary>
        /// Reason code field keys: active, code, description, notes and type. The sales type group
        /// below uses the same five suffixes under its own prefix.
        /// </summary>
        public string fenladex_eol_reasoncodes_active
        {
            get
            {
                return GetTranslation("fenladex_eol_reasoncodes_active");
            }
        }

        public string fenladex_eol_reasoncodes_code
        {
            get
            {
                return GetTranslation("fenladex_eol_reasoncodes_code");
            }
        }

        public string fenladex_eol_reasoncodes_description
        {
            get
            {
                return GetTranslation("fenladex_eol_reasoncodes_description");
            }
        }

        public string fenladex_eol_reasoncodes_notes
        {
            get
            {
                return GetTranslation("fenladex_eol_reasoncodes_notes");
            }
        }

        public string fenladex_eol_reasoncodes_type
        {
            get
            {
                return GetTranslation("fenladex_eol_reasoncodes_type");
            }
        }

        /// <summary>
        /// Singular and plural receipt keys. The receipts field keys (description, entry_date,
        /// receipt_line) use the plural as their prefix.
        /// </summary>
        public string fenladex_eol_receipt
        {
            get
            {
                return GetTranslation("fenladex_eol_receipt");
            }
        }

        public string fenladex_eol_receipts
        {
            get
            {
                return GetTranslation("fenladex_eol_receipts");
            }
        }

        public string fenladex_eol_receipts_description
        {
            get
            {
                return GetTranslation("fenladex_eol_receipts_description");
            }
        }

        public string fenladex_eol_receipts_entry_date
        {
            get
            {
                return GetTranslation("fenladex_eol_receipts_entry_date");
            }
        }

        /// <summary>
        /// The receipt_line key is a caption entry of its own. The purchase order, sales order and
        /// stock count groups likewise have their own line keys (purchase_order_line,
        /// sales_order_line, stock_count_line).
        /// </summary>
        public string fenladex_eol_receipts_receipt_line
        {
            get
            {
                return GetTranslation("fenladex_eol_receipts_receipt_line");
            }
        }

        public string fenladex_eol_saleorder
        {
            get
            {
                return GetTranslation("fenladex_eol_saleorder");
            }
        }

        /// <summary>
        /// Plural key for sales orders. The field keys that follow use fenladex_eol_salesorders_ as
        /// their prefix, and the getters keep the grouping only by name, not by any shared code.
        /// </summary>
        public string fenladex_eol_salesorders
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders");
            }
        }

        /// <summary>
        /// The deliver_to, delivery_address and delivery_date keys are three unrelated entries
        /// despite their shared stem. Removing or renaming one leaves the other two lookups
        /// unaffected.
        /// </summary>
        public string fenladex_eol_salesorders_deliver_to
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_deliver_to");
            }
        }

        public string fenladex_eol_salesorders_delivery_address
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_delivery_address");
            }
        }

        public string fenladex_eol_salesorders_delivery_date
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_delivery_date");
            }
        }

        public string fenladex_eol_salesorders_description
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_description");
            }
        }

        public string fenladex_eol_salesorders_document
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_document");
            }
        }

        public string fenladex_eol_salesorders_entry_discount
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_entry_discount");
            }
        }

        public string fenladex_eol_salesorders_foreign_amount
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_foreign_amount");
            }
        }

        /// <summary>
        /// The invoice_to and ordered_by keys are separate from deliver_to. Each has its own entry
        /// and its own getter.
        /// </summary>
        public string fenladex_eol_salesorders_invoice_to
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_invoice_to");
            }
        }

        public string fenladex_eol_salesorders_order_date
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_order_date");
            }
        }

        public string fenladex_eol_salesorders_ordered_by
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_ordered_by");
            }
        }

        public string fenladex_eol_salesorders_payment_condition
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_payment_condition");
            }
        }

        public string fenladex_eol_salesorders_remarks
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_remarks");
            }
        }

        /// <summary>
        /// The sales_order_line and salesordernumber suffixes differ in underscore use within the
        /// same group, so their literals are copied exactly rather than built from a common stem.
        /// </summary>
        public string fenladex_eol_salesorders_sales_order_line
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_sales_order_line");
            }
        }

        public string fenladex_eol_salesorders_salesordernumber
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_salesordernumber");
            }
        }

        public string fenladex_eol_salesorders_sales_person
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_sales_person");
            }
        }

        public string fenladex_eol_salesorders_shipping_method
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_shipping_method");
            }
        }

        public string fenladex_eol_salesorders_status
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_status");
            }
        }

        public string fenladex_eol_salesorders_warehouse
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_warehouse");
            }
        }

        public string fenladex_eol_salesorders_your_ref
        {
            get
            {
                return GetTranslation("fenladex_eol_salesorders_your_ref");
            }
        }

        /// <summary>
        /// The plural sales type key is written sales_types with an underscore, while its field
        /// keys below use the prefix fenladex_eol_salestypes_. This matches the split seen in the
        /// reason code group, and field keys again cannot be made by appending to the plural key.
        /// </summary>
        public string fenladex_eol_sales_types
        {
            get
            {
                return GetTranslation("fenladex_eol_sales_types");
            }
        }

        public string fenladex_eol_salestypes_active
        {
            get
            {
                return GetTranslation("fenladex_eol_salestypes_active");
            }
        }

        public string fenladex_eol_salestypes_code
        {
            get
            {
                return GetTranslation("fenladex_eol_salestypes_code");
            }
        }

        public string fenladex_eol_salestypes_description
        {
            get
            {
                return GetTranslation("fenladex_eol_salestypes_description");
            }
        }

        public string fenladex_eol_salestypes_notes
        {
            get
            {
                return GetTranslation("fenladex_eol_salestypes_notes");
            }
        }

        /// <summary>
        /// This key and fenladex_eol_sales_types are separate entries. The singular label is not
        /// derived from the plural one, so each needs its own translation.
        /// </summary>
        public string fenladex_eol_sale_type
        {
            get
            {
                return GetTranslation("fenladex_eol_sale_type");
            }
        }

        /// <summary>
        /// Settings have only a singular and a plural key among these properties. No
        /// fenladex_eol_settings_ field keys follow.
        /// </summary>
        public string fenladex_eol_setting
        {
            get
            {
                return GetTranslation("fenladex_eol_setting");
            }
        }

        public string fenladex_eol_settings
        {
            get
            {
                return GetTranslation("fenladex_eol_settings");
            }
        }

        /// <summary>
        /// The shipping method keys here serve the entity itself. The sales order field caption for
        /// shipping method uses the separate key fenladex_eol_salesorders_shipping_method.
        /// </summary>
        public string fenladex_eol_shippingmethod
        {
            get
            {
                return GetTranslation("fenladex_eol_shippingmethod");
            }
        }

        /// <summary>
        /// The plural shipping method key is the prefix for the two field keys after it, code and
        /// description.
        /// </summary>
        public string fenladex_eol_shippingmethods
        {
            get
            {
                return GetTranslation("fenladex_eol_shippingmethods");
            }
        }

        public string fenladex_eol_shippingmethods_code
        {
            get
            {
                return GetTranslation("fenladex_eol_shippingmethods_code");
            }
        }

        public string fenladex_eol_shippingmethods_description
        {
            get
            {
                return GetTranslation("fenladex_eol_shippingmethods_description");
            }
        }

        /// <summary>
        /// Singular and plural shop order keys. The shop order field keys use
        /// fenladex_eol_shoporders_ but are not one contiguous run, because the
        /// shoporderstockreceipts group sits among them.
        /// </summary>
        public string fenladex_eol_shoporder
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporder");
            }
        }

        public string fenladex_eol_shoporders
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders");
            }
        }

        /// <summary>
        /// The costcenter and costunit keys are written as single words after the prefix, unlike
        /// multi-word suffixes such as planned_date that use underscores.
        /// </summary>
        public string fenladex_eol_shoporders_costcenter
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_costcenter");
            }
        }

        public string fenladex_eol_shoporders_costunit
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_costunit");
            }
        }

        public string fenladex_eol_shoporders_description
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_description");
            }
        }

        public string fenladex_eol_shoporders_entry_date
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_entry_date");
            }
        }

        public string fenladex_eol_shoporders_id
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_id");
            }
        }

        /// <summary>
        /// The three is_* keys (is_in_planning, is_on_hold, is_released) are independent of
        /// fenladex_eol_shoporders_status and of each other. Changing any one caption does not
        /// alter the rest.
        /// </summary>
        public string fenladex_eol_shoporders_is_in_planning
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_is_in_planning");
            }
        }

        public string fenladex_eol_shoporders_is_on_hold
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_is_on_hold");
            }
        }

        public string fenladex_eol_shoporders_is_released
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_is_released");
            }
        }

        public string fenladex_eol_shoporders_item
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_item");
            }
        }

        /// <summary>
        /// The material_plans and routing_plans keys are plain caption lookups like the others.
        /// Nothing here links them to the shop order item or quantity keys.
        /// </summary>
        public string fenladex_eol_shoporders_material_plans
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_material_plans");
            }
        }

        public string fenladex_eol_shoporders_number
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_number");
            }
        }

        public string fenladex_eol_shoporders_planned_date
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_planned_date");
            }
        }

        public string fenladex_eol_shoporders_planned_quantity
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_planned_quantity");
            }
        }

        public string fenladex_eol_shoporders_remarks
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_remarks");
            }
        }

        public string fenladex_eol_shoporders_routing_plans
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_routing_plans");
            }
        }

        public string fenladex_eol_shoporders_status
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_status");
            }
        }

        /// <summary>
        /// The shoporderstockreceipts group is placed between shoporders_status and
        /// shoporders_warehouse. Searching by full prefix is the reliable way to find or add a key
        /// in either group.
        /// </summary>
        public string fenladex_eol_shoporderstockreceipts
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporderstockreceipts");
            }
        }

        /// <summary>
        /// The stock receipt field keys are disposition, item_code, quantity, shop_order_number,
        /// transaction_date and warehouse. Each duplicates no other group's key text, so, for
        /// example, this warehouse caption is looked up separately from the shop order and stock
        /// position ones.
        /// </summary>
        public string fenladex_eol_shoporderstockreceipts_disposition
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporderstockreceipts_disposition");
            }
        }

        public string fenladex_eol_shoporderstockreceipts_item_code
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporderstockreceipts_item_code");
            }
        }

        public string fenladex_eol_shoporderstockreceipts_quantity
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporderstockreceipts_quantity");
            }
        }

        public string fenladex_eol_shoporderstockreceipts_shop_order_number
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporderstockreceipts_shop_order_number");
            }
        }

        public string fenladex_eol_shoporderstockreceipts_transaction_date
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporderstockreceipts_transaction_date");
            }
        }

        public string fenladex_eol_shoporderstockreceipts_warehouse
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporderstockreceipts_warehouse");
            }
        }

        /// <summary>
        /// The last two shop order field keys follow the stock receipt block. They share the
        /// shoporders prefix with the keys above that block.
        /// </summary>
        public string fenladex_eol_shoporders_warehouse
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_warehouse");
            }
        }

        public string fenladex_eol_shoporders_your_ref
        {
            get
            {
                return GetTranslation("fenladex_eol_shoporders_your_ref");
            }
        }

        /// <summary>
        /// The lookup uses this literal verbatim. Its spelling must stay exactly as written for the
        /// getter to keep fetching the same entry.
        /// </summary>
        public string fenladex_eol_shopordertockreceipt
        {
            get
            {
                return GetTranslation("fenladex_eol_shopordertockreceipt");
            }
        }

        /// <summary>
        /// Singular and plural stock count keys. The two field keys after them (stock_count_line,
        /// stock_count_number) are built on the plural prefix.
        /// </summary>
        public string fenladex_eol_stockcount
        {
            get
            {
                return GetTranslation("fenladex_eol_stockcount");
            }
        }

        public string fenladex_eol_stockcounts
        {
            get
            {
                return GetTranslation("fenladex_eol_stockcounts");
            }
        }

        public string fenladex_eol_stockcounts_stock_count_line
        {
            get
            {
                return GetTranslation("fenladex_eol_stockcounts_stock_count_line");
            }
        }

        public string fenladex_eol_stockcounts_stock_count_number
        {
            get
            {
                return GetTranslation("fenladex_eol_stockcounts_stock_count_number");
            }
        }

        /// <summary>
        /// Singular and plural stock position keys. Their field keys cover current_quantity, id,
        /// item, planning_in, planning_out and warehouse.
        /// </summary>
        public string fenladex_eol_stockposition
        {
            get
            {
                return GetTranslation("fenladex_eol_stockposition");
            }
        }

        public string fenladex_eol_stockpositions
        {
            get
            {
                return GetTranslation("fenladex_eol_stockpositions");
            }
        }

        public string fenladex_eol_stockpositions_current_quantity
        {
            get
            {
                return GetTranslation("fenladex_eol_stockpositions_current_quantity");
            }
        }

        public string fenladex_eol_stockpositions_id
        {
            get
            {
                return GetTranslation("fenladex_eol_stockpositions_id");
            }
        }

        public string fenladex_eol_stockpositions_item
        {
            get
            {
                return GetTranslation("fenladex_eol_stockpositions_item");
            }
        }

        /// <summary>
        /// The planning_in and planning_out keys are a pair of separate entries. Each getter
        /// returns its own translation, with no shared value between them.
        /// </summary>
        public string fenladex_eol_stockpositions_planning_in
        {
            get
            {
                return GetTranslation("fenladex_eol_stockpositions_planning_in");
            }
        }

        public string fenladex_eol_stockpositions_planning_out
        {
            get
            {
                return GetTranslation("fenladex_eol_stockpositions_planning_out");
            }
        }

        public string fenladex_eol_stockpositions_warehouse
        {
            get
            {
                return GetTranslation("fenladex_eol_stockpositions_warehouse");
            }
        }

        /// <summary>
        /// Singular and plural student keys. The student field keys that follow use the plural as
        /// their prefix.
        /// </summary>
        public string fenladex_eol_student
        {
            get
            {
                return GetTranslation("fenladex_eol_student");
            }
        }

        public string fenladex_eol_students
        {
            get
            {
                return GetTranslation("fenladex_eol_students");
            }
        }

        public string fenladex_eol_students_accompaniment
        {
            get
            {
                return GetTranslation("fenladex_eol_students_accompaniment");
            }
        }

        /// <summary>
        /// Street, street number and street number suffix each have their own key. A form showing
        /// all three reads three properties and makes three separate GetTranslation calls.
        /// </summary>
        public string fenladex_eol_students_address_street
        {
            get
            {
                return GetTranslation("fenladex_eol_students_address_street");
            }
        }

        public string fenladex_eol_students_address_street_number
        {
            get
            {
                return GetTranslation("fenladex_eol_students_address_street_number");
            }
        }

        public string fenladex_eol_students_address_street_number_suffix
        {
            get
            {
                return GetTranslation("fenladex_eol_students_address_street_number_suffix");
            }
        }

        public string fenladex_eol_students_birth_date
        {
            get
            {
                return GetTranslation("fenladex_eol_students_birth_date");
            }
        }

        /// <summary>
        /// This key is used as it stands: its getter returns GetTranslation for the literal
        /// fenladex_eol_students_bron. A new key added after it follows the same getter pattern
        /// with its literal equal to the property name.
        /// </summary>
        public string fenladex_eol_students_bron
        {
            get
            {
                return GetTranslation("fenladex_eol_students_bron");
            }
        }
    }
}
