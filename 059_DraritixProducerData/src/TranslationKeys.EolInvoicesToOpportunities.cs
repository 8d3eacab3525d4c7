/*
 * Exposes a run of translation keys as read-only string properties of TranslationKeys, the class
 * that implements ITranslationKeys. Every getter here passes one fixed integer literal to
 * EmbeddedStringReader.ReadString and returns the result unchanged, with no branching, no setter
 * and no local state. The getters store nothing on the instance, so the properties can be read in
 * any order and as often as needed, and each read makes its own ReadString call. The literals rise
 * from one property to the next down the file, from 137705 to 149432, and properties sharing a
 * name prefix sit together.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// Like every property below it, this one has only a getter and no backing field. Callers
        /// cannot assign a label, and each read calls ReadString again instead of returning a value
        /// kept on the instance.
        /// </summary>
        public string fenladex_eol_invoices_status
        {
            get
            {
                // The argument is a compile-time literal and nothing here checks it. A mistyped
                // number still compiles, because the compiler has no way to tie the number to the
                // property name.
                return EmbeddedStringReader.ReadString(137705);
            }
        }

        /// <summary>
        /// The property name and its argument are independent of each other. Renaming the member
        /// leaves 137768 as it is, and changing 137768 leaves the name as it is, so the two must be
        /// kept in step by hand.
        /// </summary>
        public string fenladex_eol_invoices_type
        {
            get
            {
                // 137768 lies between 137705 above and 137827 below. Across the whole file the
                // arguments rise from one property to the next, so a value that breaks the order
                // shows up when reading down the file.
                return EmbeddedStringReader.ReadString(137768);
            }
        }

        public string fenladex_eol_invoices_warehouse
        {
            get
            {
                return EmbeddedStringReader.ReadString(137827);
            }
        }

        public string fenladex_eol_invoices_your_ref
        {
            get
            {
                // 137896 is the last argument of the fenladex_eol_invoices_ group. The next group
                // starts at 137963, and this stretch uses no numbers in between.
                return EmbeddedStringReader.ReadString(137896);
            }
        }

        /// <summary>
        /// This is the collection label for items. The properties that follow, named
        /// fenladex_eol_items_*, are the field labels on that record.
        /// </summary>
        public string fenladex_eol_items
        {
            get
            {
                // 137963 is below 138006 and every other argument of the fenladex_eol_items_
                // properties that follow. The collection property therefore comes first in both
                // declaration order and argument order within its group.
                return EmbeddedStringReader.ReadString(137963);
            }
        }

        public string fenladex_eol_items_assortment
        {
            get
            {
                return EmbeddedStringReader.ReadString(138006);
            }
        }

        public string fenladex_eol_items_code
        {
            get
            {
                // Several properties end in _code, such as this one, fenladex_eol_jobgroups_code
                // and fenladex_eol_journals_code, and each passes its own number (138071 here).
                // They are distinct lookups, so editing one argument does not touch the others.
                return EmbeddedStringReader.ReadString(138071);
            }
        }

        public string fenladex_eol_items_copy_remarks
        {
            get
            {
                return EmbeddedStringReader.ReadString(138124);
            }
        }

        public string fenladex_eol_items_costs
        {
            get
            {
                return EmbeddedStringReader.ReadString(138193);
            }
        }

        public string fenladex_eol_items_date_end
        {
            get
            {
                return EmbeddedStringReader.ReadString(138248);
            }
        }

        public string fenladex_eol_items_date_start
        {
            get
            {
                return EmbeddedStringReader.ReadString(138309);
            }
        }

        public string fenladex_eol_items_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(138374);
            }
        }

        public string fenladex_eol_items_extra_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(138441);
            }
        }

        /// <summary>
        /// The four gl properties, glasset, glcosts, glpurchase and glrevenue, read 138520, 138579,
        /// 138638 and 138703 in that order. Sharing a prefix does not link them: each is a separate
        /// ReadString call.
        /// </summary>
        public string fenladex_eol_items_glasset
        {
            get
            {
                return EmbeddedStringReader.ReadString(138520);
            }
        }

        public string fenladex_eol_items_glcosts
        {
            get
            {
                return EmbeddedStringReader.ReadString(138579);
            }
        }

        public string fenladex_eol_items_glpurchase
        {
            get
            {
                return EmbeddedStringReader.ReadString(138638);
            }
        }

        public string fenladex_eol_items_glrevenue
        {
            get
            {
                return EmbeddedStringReader.ReadString(138703);
            }
        }

        public string fenladex_eol_items_id
        {
            get
            {
                return EmbeddedStringReader.ReadString(138766);
            }
        }

        public string fenladex_eol_items_image
        {
            get
            {
                return EmbeddedStringReader.ReadString(138815);
            }
        }

        /// <summary>
        /// The eleven fenladex_eol_items_is_ properties, from is_batch_item to is_webshop_item, sit
        /// together and read rising arguments from 138870 to 139620. No argument is worked out from
        /// a name, so a new property among them needs its own literal.
        /// </summary>
        public string fenladex_eol_items_is_batch_item
        {
            get
            {
                return EmbeddedStringReader.ReadString(138870);
            }
        }

        public string fenladex_eol_items_is_fraction_allowed_item
        {
            get
            {
                return EmbeddedStringReader.ReadString(138941);
            }
        }

        public string fenladex_eol_items_is_make_item
        {
            get
            {
                return EmbeddedStringReader.ReadString(139034);
            }
        }

        public string fenladex_eol_items_is_on_demand_item
        {
            get
            {
                return EmbeddedStringReader.ReadString(139103);
            }
        }

        public string fenladex_eol_items_is_purchase_item
        {
            get
            {
                return EmbeddedStringReader.ReadString(139182);
            }
        }

        public string fenladex_eol_items_is_sales_item
        {
            get
            {
                return EmbeddedStringReader.ReadString(139259);
            }
        }

        public string fenladex_eol_items_is_serial_item
        {
            get
            {
                return EmbeddedStringReader.ReadString(139330);
            }
        }

        public string fenladex_eol_items_is_stock_item
        {
            get
            {
                return EmbeddedStringReader.ReadString(139403);
            }
        }

        public string fenladex_eol_items_is_subcontracted_item
        {
            get
            {
                return EmbeddedStringReader.ReadString(139474);
            }
        }

        /// <summary>
        /// This name ends in is_time, without the _item ending its neighbours carry. It is used as
        /// spelled and reads 139561, which fits between 139474 above and 139620 below.
        /// </summary>
        public string fenladex_eol_items_is_time
        {
            get
            {
                return EmbeddedStringReader.ReadString(139561);
            }
        }

        public string fenladex_eol_items_is_webshop_item
        {
            get
            {
                return EmbeddedStringReader.ReadString(139620);
            }
        }

        /// <summary>
        /// item_accounts, item_category, item_price and item_warehouses repeat the word item inside
        /// the fenladex_eol_items_ prefix. They are used exactly as spelled and read 139695,
        /// 139766, 139837 and 139902.
        /// </summary>
        public string fenladex_eol_items_item_accounts
        {
            get
            {
                return EmbeddedStringReader.ReadString(139695);
            }
        }

        public string fenladex_eol_items_item_category
        {
            get
            {
                return EmbeddedStringReader.ReadString(139766);
            }
        }

        public string fenladex_eol_items_item_price
        {
            get
            {
                return EmbeddedStringReader.ReadString(139837);
            }
        }

        public string fenladex_eol_items_item_warehouses
        {
            get
            {
                return EmbeddedStringReader.ReadString(139902);
            }
        }

        public string fenladex_eol_items_note
        {
            get
            {
                return EmbeddedStringReader.ReadString(139977);
            }
        }

        public string fenladex_eol_items_number
        {
            get
            {
                return EmbeddedStringReader.ReadString(140030);
            }
        }

        public string fenladex_eol_items_sales
        {
            get
            {
                return EmbeddedStringReader.ReadString(140087);
            }
        }

        public string fenladex_eol_items_searchcode
        {
            get
            {
                return EmbeddedStringReader.ReadString(140142);
            }
        }

        public string fenladex_eol_items_shape_characteristics
        {
            get
            {
                return EmbeddedStringReader.ReadString(140207);
            }
        }

        public string fenladex_eol_items_statistical
        {
            get
            {
                return EmbeddedStringReader.ReadString(140294);
            }
        }

        public string fenladex_eol_items_translations
        {
            get
            {
                return EmbeddedStringReader.ReadString(140361);
            }
        }

        public string fenladex_eol_items_transport_data
        {
            get
            {
                // 140430 closes the fenladex_eol_items_ group. The job group properties that
                // follow continue upward from 140503.
                return EmbeddedStringReader.ReadString(140430);
            }
        }

        /// <summary>
        /// The singular fenladex_eol_job_group and the plural fenladex_eol_job_groups below are
        /// separate properties reading 140503 and 140554. A change to one leaves the other as it
        /// is.
        /// </summary>
        public string fenladex_eol_job_group
        {
            get
            {
                return EmbeddedStringReader.ReadString(140503);
            }
        }

        public string fenladex_eol_job_groups
        {
            get
            {
                return EmbeddedStringReader.ReadString(140554);
            }
        }

        /// <summary>
        /// The field properties use the prefix fenladex_eol_jobgroups_ with no underscore before
        /// groups, while the two properties above use job_group and job_groups. A text search on
        /// one spelling will not find the other.
        /// </summary>
        public string fenladex_eol_jobgroups_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(140607);
            }
        }

        public string fenladex_eol_jobgroups_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(140668);
            }
        }

        /// <summary>
        /// The same split repeats here: fenladex_eol_job_title and fenladex_eol_job_titles (140743,
        /// 140794) are followed by fields under the prefix fenladex_eol_jobtitles_.
        /// </summary>
        public string fenladex_eol_job_title
        {
            get
            {
                return EmbeddedStringReader.ReadString(140743);
            }
        }

        public string fenladex_eol_job_titles
        {
            get
            {
                return EmbeddedStringReader.ReadString(140794);
            }
        }

        public string fenladex_eol_jobtitles_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(140847);
            }
        }

        public string fenladex_eol_jobtitles_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(140908);
            }
        }

        /// <summary>
        /// job_code and job_group keep the word job inside the fenladex_eol_jobtitles_ prefix. They
        /// are used as spelled and read 140983 and 141052.
        /// </summary>
        public string fenladex_eol_jobtitles_job_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(140983);
            }
        }

        public string fenladex_eol_jobtitles_job_group
        {
            get
            {
                return EmbeddedStringReader.ReadString(141052);
            }
        }

        /// <summary>
        /// job_level_from and job_level_to below form a pair with separate arguments, 141123 and
        /// 141204. Swapping the two literals would swap the texts returned without any compile
        /// error.
        /// </summary>
        public string fenladex_eol_jobtitles_job_level_from
        {
            get
            {
                return EmbeddedStringReader.ReadString(141123);
            }
        }

        public string fenladex_eol_jobtitles_job_level_to
        {
            get
            {
                return EmbeddedStringReader.ReadString(141204);
            }
        }

        /// <summary>
        /// 141281 opens the fenladex_eol_journals_ group, whose fields run from allow_vat at 141330
        /// to variable_exchange_rate at 142186.
        /// </summary>
        public string fenladex_eol_journals
        {
            get
            {
                return EmbeddedStringReader.ReadString(141281);
            }
        }

        public string fenladex_eol_journals_allow_vat
        {
            get
            {
                return EmbeddedStringReader.ReadString(141330);
            }
        }

        public string fenladex_eol_journals_auto_save
        {
            get
            {
                return EmbeddedStringReader.ReadString(141399);
            }
        }

        public string fenladex_eol_journals_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(141468);
            }
        }

        public string fenladex_eol_journals_currency
        {
            get
            {
                return EmbeddedStringReader.ReadString(141527);
            }
        }

        public string fenladex_eol_journals_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(141594);
            }
        }

        public string fenladex_eol_journals_glaccount
        {
            get
            {
                return EmbeddedStringReader.ReadString(141667);
            }
        }

        public string fenladex_eol_journals_own_bank_account
        {
            get
            {
                return EmbeddedStringReader.ReadString(141736);
            }
        }

        public string fenladex_eol_journals_status
        {
            get
            {
                return EmbeddedStringReader.ReadString(141819);
            }
        }

        public string fenladex_eol_journals_type
        {
            get
            {
                return EmbeddedStringReader.ReadString(141882);
            }
        }

        public string fenladex_eol_journals_use_sepa
        {
            get
            {
                return EmbeddedStringReader.ReadString(141941);
            }
        }

        /// <summary>
        /// use_sepa_direct_debit is its own property at 142008 and is not built from
        /// fenladex_eol_journals_use_sepa at 141941. Each name reaches ReadString only through its
        /// own literal.
        /// </summary>
        public string fenladex_eol_journals_use_sepa_direct_debit
        {
            get
            {
                return EmbeddedStringReader.ReadString(142008);
            }
        }

        /// <summary>
        /// variable_currency and variable_exchange_rate read 142101 and 142186. They are the last
        /// two properties of the journals group before layout at 142281.
        /// </summary>
        public string fenladex_eol_journals_variable_currency
        {
            get
            {
                return EmbeddedStringReader.ReadString(142101);
            }
        }

        public string fenladex_eol_journals_variable_exchange_rate
        {
            get
            {
                return EmbeddedStringReader.ReadString(142186);
            }
        }

        /// <summary>
        /// fenladex_eol_layout and fenladex_eol_layouts are a singular and plural pair with
        /// separate arguments, 142281 and 142326. This group has no field properties with a
        /// fenladex_eol_layouts_ prefix.
        /// </summary>
        public string fenladex_eol_layout
        {
            get
            {
                return EmbeddedStringReader.ReadString(142281);
            }
        }

        public string fenladex_eol_layouts
        {
            get
            {
                return EmbeddedStringReader.ReadString(142326);
            }
        }

        /// <summary>
        /// This key is spelled as it stands, and fenladex_eol_leadtage further down follows the same
        /// pattern. Correcting the spelling changes the public member name that ITranslationKeys
        /// consumers bind to.
        /// </summary>
        public string fenladex_eol_leadource
        {
            get
            {
                // 142373 sits between 142326 of fenladex_eol_layouts and 142424 of
                // fenladex_eol_leadrating. This member therefore keeps its place in the rising
                // sequence under the name it has.
                return EmbeddedStringReader.ReadString(142373);
            }
        }

        public string fenladex_eol_leadrating
        {
            get
            {
                return EmbeddedStringReader.ReadString(142424);
            }
        }

        /// <summary>
        /// The fenladex_eol_leadratings_ fields that follow are active, code, description and
        /// notes. The leadsources_ group repeats those four suffixes and leadstages_ adds to them,
        /// and each group has its own arguments.
        /// </summary>
        public string fenladex_eol_leadratings
        {
            get
            {
                return EmbeddedStringReader.ReadString(142477);
            }
        }

        public string fenladex_eol_leadratings_active
        {
            get
            {
                return EmbeddedStringReader.ReadString(142532);
            }
        }

        public string fenladex_eol_leadratings_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(142601);
            }
        }

        public string fenladex_eol_leadratings_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(142666);
            }
        }

        public string fenladex_eol_leadratings_notes
        {
            get
            {
                return EmbeddedStringReader.ReadString(142745);
            }
        }

        public string fenladex_eol_leadsources
        {
            get
            {
                return EmbeddedStringReader.ReadString(142812);
            }
        }

        /// <summary>
        /// fenladex_eol_leadsources_active mirrors fenladex_eol_leadratings_active by suffix only.
        /// It reads 142867 and the other reads 142532, so changing one leaves the other's text as
        /// it is.
        /// </summary>
        public string fenladex_eol_leadsources_active
        {
            get
            {
                return EmbeddedStringReader.ReadString(142867);
            }
        }

        public string fenladex_eol_leadsources_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(142936);
            }
        }

        public string fenladex_eol_leadsources_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(143001);
            }
        }

        public string fenladex_eol_leadsources_notes
        {
            get
            {
                return EmbeddedStringReader.ReadString(143080);
            }
        }

        /// <summary>
        /// The leadstages group reads 143147 for the collection. It has two more fields than the
        /// ratings and sources groups, lead_status at 143407 and sort_order at 143549.
        /// </summary>
        public string fenladex_eol_leadstages
        {
            get
            {
                return EmbeddedStringReader.ReadString(143147);
            }
        }

        public string fenladex_eol_leadstages_active
        {
            get
            {
                return EmbeddedStringReader.ReadString(143200);
            }
        }

        public string fenladex_eol_leadstages_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(143267);
            }
        }

        public string fenladex_eol_leadstages_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(143330);
            }
        }

        public string fenladex_eol_leadstages_lead_status
        {
            get
            {
                return EmbeddedStringReader.ReadString(143407);
            }
        }

        public string fenladex_eol_leadstages_notes
        {
            get
            {
                return EmbeddedStringReader.ReadString(143484);
            }
        }

        public string fenladex_eol_leadstages_sort_order
        {
            get
            {
                return EmbeddedStringReader.ReadString(143549);
            }
        }

        public string fenladex_eol_leadtage
        {
            get
            {
                // 143624 follows 143549 of fenladex_eol_leadstages_sort_order. This singular
                // property therefore comes after its whole group, whereas fenladex_eol_leadource
                // comes before fenladex_eol_leadrating.
                return EmbeddedStringReader.ReadString(143624);
            }
        }

        /// <summary>
        /// fenladex_eol_manufacturedbillofmaterial and its plural below read 143673 and 143758. The
        /// fenladex_eol_manufacturedbillofmaterials_ fields then run from 143845 to 145169.
        /// </summary>
        public string fenladex_eol_manufacturedbillofmaterial
        {
            get
            {
                return EmbeddedStringReader.ReadString(143673);
            }
        }

        public string fenladex_eol_manufacturedbillofmaterials
        {
            get
            {
                return EmbeddedStringReader.ReadString(143758);
            }
        }

        public string fenladex_eol_manufacturedbillofmaterials_batch_quantity
        {
            get
            {
                return EmbeddedStringReader.ReadString(143845);
            }
        }

        /// <summary>
        /// calculated_cost_price reads 143962, after batch_quantity at 143845. Like the other
        /// fields it returns only what ReadString yields and computes no price itself.
        /// </summary>
        public string fenladex_eol_manufacturedbillofmaterials_calculated_cost_price
        {
            get
            {
                return EmbeddedStringReader.ReadString(143962);
            }
        }

        public string fenladex_eol_manufacturedbillofmaterials_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(144094);
            }
        }

        public string fenladex_eol_manufacturedbillofmaterials_id
        {
            get
            {
                return EmbeddedStringReader.ReadString(144205);
            }
        }

        public string fenladex_eol_manufacturedbillofmaterials_item
        {
            get
            {
                return EmbeddedStringReader.ReadString(144298);
            }
        }

        public string fenladex_eol_manufacturedbillofmaterials_lead_time
        {
            get
            {
                return EmbeddedStringReader.ReadString(144395);
            }
        }

        /// <summary>
        /// The member name repeats manufactured_billof_material inside the
        /// manufacturedbillofmaterials prefix. Callers must use it exactly as spelled, and it reads
        /// 144502.
        /// </summary>
        public string fenladex_eol_manufacturedbillofmaterials_manufactured_billof_material_item_details
        {
            get
            {
                return EmbeddedStringReader.ReadString(144502);
            }
        }

        /// <summary>
        /// The routing_details counterpart uses the same repeated segment and reads 144674. It
        /// differs from the item_details property above only in its last word and its argument.
        /// </summary>
        public string fenladex_eol_manufacturedbillofmaterials_manufactured_billof_material_routing_details
        {
            get
            {
                return EmbeddedStringReader.ReadString(144674);
            }
        }

        public string fenladex_eol_manufacturedbillofmaterials_remarks
        {
            get
            {
                return EmbeddedStringReader.ReadString(144852);
            }
        }

        public string fenladex_eol_manufacturedbillofmaterials_status
        {
            get
            {
                return EmbeddedStringReader.ReadString(144955);
            }
        }

        public string fenladex_eol_manufacturedbillofmaterials_version_date
        {
            get
            {
                return EmbeddedStringReader.ReadString(145056);
            }
        }

        /// <summary>
        /// version_date at 145056 and version_number at 145169 are the last two fields of the
        /// group. A caller needing both labels makes two separate ReadString calls.
        /// </summary>
        public string fenladex_eol_manufacturedbillofmaterials_version_number
        {
            get
            {
                return EmbeddedStringReader.ReadString(145169);
            }
        }

        /// <summary>
        /// fenladex_eol_manufacturingtimetransaction and its plural read 145286 and 145375. The
        /// twelve fenladex_eol_manufacturingtimetransactions_ fields that follow run from activity
        /// at 145466 to workcenter at 146691.
        /// </summary>
        public string fenladex_eol_manufacturingtimetransaction
        {
            get
            {
                return EmbeddedStringReader.ReadString(145286);
            }
        }

        public string fenladex_eol_manufacturingtimetransactions
        {
            get
            {
                return EmbeddedStringReader.ReadString(145375);
            }
        }

        public string fenladex_eol_manufacturingtimetransactions_activity
        {
            get
            {
                return EmbeddedStringReader.ReadString(145466);
            }
        }

        public string fenladex_eol_manufacturingtimetransactions_employee
        {
            get
            {
                return EmbeddedStringReader.ReadString(145575);
            }
        }

        public string fenladex_eol_manufacturingtimetransactions_entry_date
        {
            get
            {
                return EmbeddedStringReader.ReadString(145684);
            }
        }

        /// <summary>
        /// hours at 145797 and labor_hours at 145997 are separate properties. Reading one never
        /// returns the other's text, although their names overlap.
        /// </summary>
        public string fenladex_eol_manufacturingtimetransactions_hours
        {
            get
            {
                return EmbeddedStringReader.ReadString(145797);
            }
        }

        public string fenladex_eol_manufacturingtimetransactions_id
        {
            get
            {
                return EmbeddedStringReader.ReadString(145900);
            }
        }

        public string fenladex_eol_manufacturingtimetransactions_labor_hours
        {
            get
            {
                return EmbeddedStringReader.ReadString(145997);
            }
        }

        public string fenladex_eol_manufacturingtimetransactions_percent_complete
        {
            get
            {
                return EmbeddedStringReader.ReadString(146112);
            }
        }

        public string fenladex_eol_manufacturingtimetransactions_quantity
        {
            get
            {
                return EmbeddedStringReader.ReadString(146237);
            }
        }

        /// <summary>
        /// routing_step_plan and shop_order read 146346 and 146473. Their names echo the
        /// bill-of-materials routing property, but their arguments are their own.
        /// </summary>
        public string fenladex_eol_manufacturingtimetransactions_routing_step_plan
        {
            get
            {
                return EmbeddedStringReader.ReadString(146346);
            }
        }

        public string fenladex_eol_manufacturingtimetransactions_shop_order
        {
            get
            {
                return EmbeddedStringReader.ReadString(146473);
            }
        }

        public string fenladex_eol_manufacturingtimetransactions_status
        {
            get
            {
                return EmbeddedStringReader.ReadString(146586);
            }
        }

        public string fenladex_eol_manufacturingtimetransactions_workcenter
        {
            get
            {
                return EmbeddedStringReader.ReadString(146691);
            }
        }

        /// <summary>
        /// matching_definition and matching_definitions keep an underscore before definition,
        /// unlike names such as manufacturingtimetransaction. They are used as spelled and read
        /// 146804 and 146875.
        /// </summary>
        public string fenladex_eol_matching_definition
        {
            get
            {
                return EmbeddedStringReader.ReadString(146804);
            }
        }

        public string fenladex_eol_matching_definitions
        {
            get
            {
                return EmbeddedStringReader.ReadString(146875);
            }
        }

        /// <summary>
        /// fenladex_eol_materialissue and fenladex_eol_materialissues read 146948 and 147007. The
        /// five field properties after them run from item_code at 147068 to warehouse at 147438.
        /// </summary>
        public string fenladex_eol_materialissue
        {
            get
            {
                return EmbeddedStringReader.ReadString(146948);
            }
        }

        public string fenladex_eol_materialissues
        {
            get
            {
                return EmbeddedStringReader.ReadString(147007);
            }
        }

        public string fenladex_eol_materialissues_item_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(147068);
            }
        }

        /// <summary>
        /// material_plan_line_number reads 147149, between item_code at 147068 and quantity at
        /// 147262. It is ordered with the other fields of its group only by that literal.
        /// </summary>
        public string fenladex_eol_materialissues_material_plan_line_number
        {
            get
            {
                return EmbeddedStringReader.ReadString(147149);
            }
        }

        public string fenladex_eol_materialissues_quantity
        {
            get
            {
                return EmbeddedStringReader.ReadString(147262);
            }
        }

        public string fenladex_eol_materialissues_shop_order_number
        {
            get
            {
                return EmbeddedStringReader.ReadString(147341);
            }
        }

        public string fenladex_eol_materialissues_warehouse
        {
            get
            {
                return EmbeddedStringReader.ReadString(147438);
            }
        }

        public string fenladex_eol_materialpurchaseorder
        {
            get
            {
                return EmbeddedStringReader.ReadString(147519);
            }
        }

        public string fenladex_eol_materialpurchaseorders
        {
            get
            {
                return EmbeddedStringReader.ReadString(147594);
            }
        }

        /// <summary>
        /// The materialpurchaseorders group has three fields: assign_supplier_via at 147671,
        /// combine_like_requirements at 147788 and requirements at 147918. The longer and shorter
        /// requirements names are separate lookups.
        /// </summary>
        public string fenladex_eol_materialpurchaseorders_assign_supplier_via
        {
            get
            {
                return EmbeddedStringReader.ReadString(147671);
            }
        }

        public string fenladex_eol_materialpurchaseorders_combine_like_requirements
        {
            get
            {
                return EmbeddedStringReader.ReadString(147788);
            }
        }

        public string fenladex_eol_materialpurchaseorders_requirements
        {
            get
            {
                return EmbeddedStringReader.ReadString(147918);
            }
        }

        /// <summary>
        /// fenladex_eol_message and fenladex_eol_messages read 148021 and 148068. The four message
        /// fields, date, description, topic and type, run from 148117 to 148310.
        /// </summary>
        public string fenladex_eol_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(148021);
            }
        }

        public string fenladex_eol_messages
        {
            get
            {
                return EmbeddedStringReader.ReadString(148068);
            }
        }

        public string fenladex_eol_messages_date
        {
            get
            {
                return EmbeddedStringReader.ReadString(148117);
            }
        }

        public string fenladex_eol_messages_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(148176);
            }
        }

        public string fenladex_eol_messages_topic
        {
            get
            {
                return EmbeddedStringReader.ReadString(148249);
            }
        }

        public string fenladex_eol_messages_type
        {
            get
            {
                return EmbeddedStringReader.ReadString(148310);
            }
        }

        public string fenladex_eol_operation
        {
            get
            {
                return EmbeddedStringReader.ReadString(148369);
            }
        }

        /// <summary>
        /// fenladex_eol_operationresource begins with fenladex_eol_operation but is a separate
        /// property reading 148420. Its group, including the plural at 148487, lies between the
        /// singular operation at 148369 and the plural operations at 148979.
        /// </summary>
        public string fenladex_eol_operationresource
        {
            get
            {
                return EmbeddedStringReader.ReadString(148420);
            }
        }

        public string fenladex_eol_operationresources
        {
            get
            {
                return EmbeddedStringReader.ReadString(148487);
            }
        }

        public string fenladex_eol_operationresources_id
        {
            get
            {
                return EmbeddedStringReader.ReadString(148556);
            }
        }

        /// <summary>
        /// is_active at 148631 and is_primary at 148720 are independent flags' labels. Each getter
        /// makes its own ReadString call with its own literal.
        /// </summary>
        public string fenladex_eol_operationresources_is_active
        {
            get
            {
                return EmbeddedStringReader.ReadString(148631);
            }
        }

        public string fenladex_eol_operationresources_is_primary
        {
            get
            {
                return EmbeddedStringReader.ReadString(148720);
            }
        }

        public string fenladex_eol_operationresources_operation
        {
            get
            {
                return EmbeddedStringReader.ReadString(148811);
            }
        }

        public string fenladex_eol_operationresources_type
        {
            get
            {
                return EmbeddedStringReader.ReadString(148900);
            }
        }

        /// <summary>
        /// The fenladex_eol_operations_ fields, code, description, id and status, read 149032 to
        /// 149231. They come after the whole operationresources group even though operation comes
        /// before it.
        /// </summary>
        public string fenladex_eol_operations
        {
            get
            {
                return EmbeddedStringReader.ReadString(148979);
            }
        }

        public string fenladex_eol_operations_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(149032);
            }
        }

        public string fenladex_eol_operations_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(149095);
            }
        }

        public string fenladex_eol_operations_id
        {
            get
            {
                return EmbeddedStringReader.ReadString(149172);
            }
        }

        public string fenladex_eol_operations_status
        {
            get
            {
                return EmbeddedStringReader.ReadString(149231);
            }
        }

        /// <summary>
        /// fenladex_eol_opportunities reads 149298 and opens the last group in this file. Its
        /// fields account and action_date follow at 149357 and 149432.
        /// </summary>
        public string fenladex_eol_opportunities
        {
            get
            {
                return EmbeddedStringReader.ReadString(149298);
            }
        }

        public string fenladex_eol_opportunities_account
        {
            get
            {
                return EmbeddedStringReader.ReadString(149357);
            }
        }

        public string fenladex_eol_opportunities_action_date
        {
            get
            {
                // 149432 is the highest argument in this file, closing the rising run that began
                // at 137705 with fenladex_eol_invoices_status.
                return EmbeddedStringReader.ReadString(149432);
            }
        }
    }
}
