/*
 * Supplies localized texts as read-only string properties, each bound to one fixed integer key. A
 * getter hands its key to EmbeddedStringReader.ReadString and passes the string that comes back to
 * GetTranslation, inherited from TranslationsBase, returning that result as is. The properties
 * share no state among themselves and need no call order, so any of them can be read first or
 * alone. Their keys rise in the order the properties are declared and none appears twice, from
 * 137630 at the top to 148487 at the bottom.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// A class with all texts for localization.
  /// </summary>
  public partial class Translations : TranslationsBase
  {
    /// <summary>
    /// Returns the text for key 137630. With only a getter, callers can read the property but never
    /// assign it, and what it yields depends solely on that literal and on what the two calls in
    /// the body return.
    /// </summary>
    public string fenladex_eol_invoices_sales_person
    {
      // No backing field holds the result, so every access runs this body again: reading the
      // property twice performs two ReadString calls and two GetTranslation calls.
      get
      {
        // C# evaluates the argument first, so ReadString(137630) runs before GetTranslation is
        // entered. If ReadString throws, GetTranslation is skipped and the exception propagates
        // out of this getter to whoever read the property.
        return GetTranslation(EmbeddedStringReader.ReadString(137630));
      }
    }

    /// <summary>
    /// fenladex_eol_invoices_status and fenladex_eol_invoices_type use keys 137705 and 137768.
    /// Because the keys differ, the two properties can return different texts even though their
    /// bodies are otherwise identical.
    /// </summary>
    public string fenladex_eol_invoices_status
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(137705));
      }
    }

    public string fenladex_eol_invoices_type
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(137768));
      }
    }

    public string fenladex_eol_invoices_warehouse
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(137827));
      }
    }

    public string fenladex_eol_invoices_your_ref
    {
      get
      {
        // Key 137896 is the last invoice key in this class, and the next property,
        // fenladex_eol_items, continues with 137963.
        return GetTranslation(EmbeddedStringReader.ReadString(137896));
      }
    }

    /// <summary>
    /// This is an instance property, so reading it needs a Translations object, even though the
    /// body touches no field of its own.
    /// </summary>
    public string fenladex_eol_items
    {
      get
      {
        // Traced: reading fenladex_eol_items calls ReadString(137963). The string that call
        // returns is the sole argument to GetTranslation, and its result goes back to the caller
        // with no trimming, formatting or null check here.
        return GetTranslation(EmbeddedStringReader.ReadString(137963));
      }
    }

    public string fenladex_eol_items_assortment
    {
      get
      {
        // The literal, not the property name, selects the text. Renaming
        // fenladex_eol_items_assortment leaves the lookup for 138006 unchanged, while editing the
        // number switches the property to another entry.
        return GetTranslation(EmbeddedStringReader.ReadString(138006));
      }
    }

    public string fenladex_eol_items_code
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(138071));
      }
    }

    public string fenladex_eol_items_copy_remarks
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(138124));
      }
    }

    public string fenladex_eol_items_costs
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(138193));
      }
    }

    public string fenladex_eol_items_date_end
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(138248));
      }
    }

    public string fenladex_eol_items_date_start
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(138309));
      }
    }

    public string fenladex_eol_items_description
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(138374));
      }
    }

    public string fenladex_eol_items_extra_description
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(138441));
      }
    }

    /// <summary>
    /// fenladex_eol_items_glasset, glcosts, glpurchase and glrevenue read keys 138520, 138579,
    /// 138638 and 138703, one each, so no two of them can return the same text through a shared
    /// key.
    /// </summary>
    public string fenladex_eol_items_glasset
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(138520));
      }
    }

    public string fenladex_eol_items_glcosts
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(138579));
      }
    }

    public string fenladex_eol_items_glpurchase
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(138638));
      }
    }

    public string fenladex_eol_items_glrevenue
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(138703));
      }
    }

    public string fenladex_eol_items_id
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(138766));
      }
    }

    public string fenladex_eol_items_image
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(138815));
      }
    }

    /// <summary>
    /// Although the name starts with is_, the property returns a string like every other member;
    /// nothing in the body evaluates a condition or produces a bool.
    /// </summary>
    public string fenladex_eol_items_is_batch_item
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(138870));
      }
    }

    public string fenladex_eol_items_is_fraction_allowed_item
    {
      get
      {
        // The length of the name plays no part in the lookup. Only 138941 is passed on, so the
        // name itself never reaches ReadString or GetTranslation.
        return GetTranslation(EmbeddedStringReader.ReadString(138941));
      }
    }

    public string fenladex_eol_items_is_make_item
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(139034));
      }
    }

    public string fenladex_eol_items_is_on_demand_item
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(139103));
      }
    }

    /// <summary>
    /// fenladex_eol_items_is_purchase_item (139182) and fenladex_eol_items_is_sales_item (139259)
    /// are looked up on separate reads, and no getter combines or compares them.
    /// </summary>
    public string fenladex_eol_items_is_purchase_item
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(139182));
      }
    }

    public string fenladex_eol_items_is_sales_item
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(139259));
      }
    }

    public string fenladex_eol_items_is_serial_item
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(139330));
      }
    }

    public string fenladex_eol_items_is_stock_item
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(139403));
      }
    }

    public string fenladex_eol_items_is_subcontracted_item
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(139474));
      }
    }

    public string fenladex_eol_items_is_time
    {
      get
      {
        // fenladex_eol_items_is_time uses key 139561, which sits between is_subcontracted_item at
        // 139474 and is_webshop_item at 139620, in line with the rising order of keys.
        return GetTranslation(EmbeddedStringReader.ReadString(139561));
      }
    }

    public string fenladex_eol_items_is_webshop_item
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(139620));
      }
    }

    public string fenladex_eol_items_item_accounts
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(139695));
      }
    }

    public string fenladex_eol_items_item_category
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(139766));
      }
    }

    public string fenladex_eol_items_item_price
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(139837));
      }
    }

    public string fenladex_eol_items_item_warehouses
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(139902));
      }
    }

    public string fenladex_eol_items_note
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(139977));
      }
    }

    public string fenladex_eol_items_number
    {
      get
      {
        // Whatever GetTranslation returns for the string read from key 140030 leaves this getter
        // unaltered. This class adds no fallback, so a caller that needs a non-empty text has to
        // check for it.
        return GetTranslation(EmbeddedStringReader.ReadString(140030));
      }
    }

    public string fenladex_eol_items_sales
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(140087));
      }
    }

    public string fenladex_eol_items_searchcode
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(140142));
      }
    }

    public string fenladex_eol_items_shape_characteristics
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(140207));
      }
    }

    public string fenladex_eol_items_statistical
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(140294));
      }
    }

    public string fenladex_eol_items_translations
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(140361));
      }
    }

    public string fenladex_eol_items_transport_data
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(140430));
      }
    }

    /// <summary>
    /// The singular fenladex_eol_job_group reads key 140503 and the plural fenladex_eol_job_groups
    /// reads 140554. The two forms are therefore looked up separately and can return different
    /// texts.
    /// </summary>
    public string fenladex_eol_job_group
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(140503));
      }
    }

    public string fenladex_eol_job_groups
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(140554));
      }
    }

    public string fenladex_eol_jobgroups_code
    {
      get
      {
        // fenladex_eol_jobgroups_code and fenladex_eol_job_groups differ by an underscore and a
        // suffix in their names but read unrelated keys, 140607 and 140554, so a caller picking
        // one by name must use the exact spelling.
        return GetTranslation(EmbeddedStringReader.ReadString(140607));
      }
    }

    public string fenladex_eol_jobgroups_description
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(140668));
      }
    }

    public string fenladex_eol_job_title
    {
      get
      {
        // Key 140743 for fenladex_eol_job_title comes after the jobgroups keys, even though its
        // name sorts before them in ordinal order. The keys follow declaration order, not name
        // order.
        return GetTranslation(EmbeddedStringReader.ReadString(140743));
      }
    }

    public string fenladex_eol_job_titles
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(140794));
      }
    }

    public string fenladex_eol_jobtitles_code
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(140847));
      }
    }

    public string fenladex_eol_jobtitles_description
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(140908));
      }
    }

    public string fenladex_eol_jobtitles_job_code
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(140983));
      }
    }

    public string fenladex_eol_jobtitles_job_group
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(141052));
      }
    }

    public string fenladex_eol_jobtitles_job_level_from
    {
      get
      {
        // The from and to properties use keys 141123 and 141204, two separate lookups, so each can
        // yield its own text; neither property reads or depends on the other.
        return GetTranslation(EmbeddedStringReader.ReadString(141123));
      }
    }

    public string fenladex_eol_jobtitles_job_level_to
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(141204));
      }
    }

    public string fenladex_eol_journals
    {
      get
      {
        // fenladex_eol_journals opens the journal group at key 141281, and the
        // fenladex_eol_journals_ properties after it use keys from 141330 up to 142186.
        return GetTranslation(EmbeddedStringReader.ReadString(141281));
      }
    }

    public string fenladex_eol_journals_allow_vat
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(141330));
      }
    }

    public string fenladex_eol_journals_auto_save
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(141399));
      }
    }

    public string fenladex_eol_journals_code
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(141468));
      }
    }

    public string fenladex_eol_journals_currency
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(141527));
      }
    }

    public string fenladex_eol_journals_description
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(141594));
      }
    }

    public string fenladex_eol_journals_glaccount
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(141667));
      }
    }

    public string fenladex_eol_journals_own_bank_account
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(141736));
      }
    }

    public string fenladex_eol_journals_status
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(141819));
      }
    }

    public string fenladex_eol_journals_type
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(141882));
      }
    }

    public string fenladex_eol_journals_use_sepa
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(141941));
      }
    }

    public string fenladex_eol_journals_use_sepa_direct_debit
    {
      get
      {
        // fenladex_eol_journals_use_sepa_direct_debit shares its name prefix with
        // fenladex_eol_journals_use_sepa but reads key 142008 rather than 141941. Pointing one of
        // them at another entry does not affect the other.
        return GetTranslation(EmbeddedStringReader.ReadString(142008));
      }
    }

    public string fenladex_eol_journals_variable_currency
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(142101));
      }
    }

    public string fenladex_eol_journals_variable_exchange_rate
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(142186));
      }
    }

    public string fenladex_eol_layout
    {
      get
      {
        // The singular fenladex_eol_layout at 142281 and the plural fenladex_eol_layouts at 142326
        // are separate lookups and share nothing beyond the two calls every getter makes.
        return GetTranslation(EmbeddedStringReader.ReadString(142281));
      }
    }

    public string fenladex_eol_layouts
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(142326));
      }
    }

    public string fenladex_eol_leadource
    {
      get
      {
        // fenladex_eol_leadource reads key 142373, which lies between the layout keys and the
        // leadrating keys. It is unrelated to the fenladex_eol_leadsources properties, which start
        // at 142812.
        return GetTranslation(EmbeddedStringReader.ReadString(142373));
      }
    }

    public string fenladex_eol_leadrating
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(142424));
      }
    }

    public string fenladex_eol_leadratings
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(142477));
      }
    }

    /// <summary>
    /// The active, code, description and notes properties of this group use 142532, 142601, 142666
    /// and 142745. The leadsources and leadstages groups below repeat the same suffixes with keys
    /// of their own, so the same suffix never means the same entry.
    /// </summary>
    public string fenladex_eol_leadratings_active
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(142532));
      }
    }

    public string fenladex_eol_leadratings_code
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(142601));
      }
    }

    public string fenladex_eol_leadratings_description
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(142666));
      }
    }

    public string fenladex_eol_leadratings_notes
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(142745));
      }
    }

    public string fenladex_eol_leadsources
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(142812));
      }
    }

    public string fenladex_eol_leadsources_active
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(142867));
      }
    }

    public string fenladex_eol_leadsources_code
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(142936));
      }
    }

    public string fenladex_eol_leadsources_description
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(143001));
      }
    }

    public string fenladex_eol_leadsources_notes
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(143080));
      }
    }

    public string fenladex_eol_leadstages
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(143147));
      }
    }

    public string fenladex_eol_leadstages_active
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(143200));
      }
    }

    public string fenladex_eol_leadstages_code
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(143267));
      }
    }

    public string fenladex_eol_leadstages_description
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(143330));
      }
    }

    public string fenladex_eol_leadstages_lead_status
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(143407));
      }
    }

    public string fenladex_eol_leadstages_notes
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(143484));
      }
    }

    public string fenladex_eol_leadstages_sort_order
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(143549));
      }
    }

    public string fenladex_eol_leadtage
    {
      get
      {
        // fenladex_eol_leadtage reads key 143624, which comes after every fenladex_eol_leadstages
        // key, and it has no link to those properties in this code.
        return GetTranslation(EmbeddedStringReader.ReadString(143624));
      }
    }

    public string fenladex_eol_manufacturedbillofmaterial
    {
      get
      {
        // The singular fenladex_eol_manufacturedbillofmaterial at 143673 and the plural at 143758
        // are looked up independently, like the other singular and plural pairs here.
        return GetTranslation(EmbeddedStringReader.ReadString(143673));
      }
    }

    public string fenladex_eol_manufacturedbillofmaterials
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(143758));
      }
    }

    public string fenladex_eol_manufacturedbillofmaterials_batch_quantity
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(143845));
      }
    }

    public string fenladex_eol_manufacturedbillofmaterials_calculated_cost_price
    {
      get
      {
        // Despite the wording of its name, this property performs no calculation: the getter looks
        // up key 143962 and returns text, never an amount.
        return GetTranslation(EmbeddedStringReader.ReadString(143962));
      }
    }

    public string fenladex_eol_manufacturedbillofmaterials_description
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(144094));
      }
    }

    public string fenladex_eol_manufacturedbillofmaterials_id
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(144205));
      }
    }

    public string fenladex_eol_manufacturedbillofmaterials_item
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(144298));
      }
    }

    public string fenladex_eol_manufacturedbillofmaterials_lead_time
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(144395));
      }
    }

    public string fenladex_eol_manufacturedbillofmaterials_manufactured_billof_material_item_details
    {
      get
      {
        // Even the longest names here have the same two-call body. Key 144502 is all that
        // distinguishes this getter from the routing_details property at 144674.
        return GetTranslation(EmbeddedStringReader.ReadString(144502));
      }
    }

    public string fenladex_eol_manufacturedbillofmaterials_manufactured_billof_material_routing_details
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(144674));
      }
    }

    public string fenladex_eol_manufacturedbillofmaterials_remarks
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(144852));
      }
    }

    public string fenladex_eol_manufacturedbillofmaterials_status
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(144955));
      }
    }

    public string fenladex_eol_manufacturedbillofmaterials_version_date
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(145056));
      }
    }

    public string fenladex_eol_manufacturedbillofmaterials_version_number
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(145169));
      }
    }

    public string fenladex_eol_manufacturingtimetransaction
    {
      get
      {
        // The fenladex_eol_manufacturingtimetransaction group starts at 145286 and ends with the
        // workcenter property at 146691, and each member in between reads its own higher key.
        return GetTranslation(EmbeddedStringReader.ReadString(145286));
      }
    }

    public string fenladex_eol_manufacturingtimetransactions
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(145375));
      }
    }

    public string fenladex_eol_manufacturingtimetransactions_activity
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(145466));
      }
    }

    public string fenladex_eol_manufacturingtimetransactions_employee
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(145575));
      }
    }

    public string fenladex_eol_manufacturingtimetransactions_entry_date
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(145684));
      }
    }

    public string fenladex_eol_manufacturingtimetransactions_hours
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(145797));
      }
    }

    public string fenladex_eol_manufacturingtimetransactions_id
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(145900));
      }
    }

    public string fenladex_eol_manufacturingtimetransactions_labor_hours
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(145997));
      }
    }

    public string fenladex_eol_manufacturingtimetransactions_percent_complete
    {
      get
      {
        // A name mentioning percent does not change the type: key 146112 yields a string through
        // GetTranslation, and no number is parsed or formatted in this getter.
        return GetTranslation(EmbeddedStringReader.ReadString(146112));
      }
    }

    public string fenladex_eol_manufacturingtimetransactions_quantity
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(146237));
      }
    }

    public string fenladex_eol_manufacturingtimetransactions_routing_step_plan
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(146346));
      }
    }

    public string fenladex_eol_manufacturingtimetransactions_shop_order
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(146473));
      }
    }

    public string fenladex_eol_manufacturingtimetransactions_status
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(146586));
      }
    }

    public string fenladex_eol_manufacturingtimetransactions_workcenter
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(146691));
      }
    }

    public string fenladex_eol_matching_definition
    {
      get
      {
        // fenladex_eol_matching_definition (146804) and fenladex_eol_matching_definitions (146875)
        // are separate entries, so reading one never triggers the lookup for the other.
        return GetTranslation(EmbeddedStringReader.ReadString(146804));
      }
    }

    public string fenladex_eol_matching_definitions
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(146875));
      }
    }

    public string fenladex_eol_materialissue
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(146948));
      }
    }

    public string fenladex_eol_materialissues
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(147007));
      }
    }

    public string fenladex_eol_materialissues_item_code
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(147068));
      }
    }

    public string fenladex_eol_materialissues_material_plan_line_number
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(147149));
      }
    }

    public string fenladex_eol_materialissues_quantity
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(147262));
      }
    }

    public string fenladex_eol_materialissues_shop_order_number
    {
      get
      {
        // fenladex_eol_materialissues_shop_order_number and
        // fenladex_eol_manufacturingtimetransactions_shop_order read different keys, 147341 and
        // 146473. A name fragment shared across groups does not make them share text.
        return GetTranslation(EmbeddedStringReader.ReadString(147341));
      }
    }

    public string fenladex_eol_materialissues_warehouse
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(147438));
      }
    }

    public string fenladex_eol_materialpurchaseorder
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(147519));
      }
    }

    public string fenladex_eol_materialpurchaseorders
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(147594));
      }
    }

    public string fenladex_eol_materialpurchaseorders_assign_supplier_via
    {
      get
      {
        // Key 147671 is read again on every access. Code that reads this property in a loop
        // repeats ReadString and GetTranslation on every pass, so a caller needing it many times
        // can keep the returned string in a local.
        return GetTranslation(EmbeddedStringReader.ReadString(147671));
      }
    }

    public string fenladex_eol_materialpurchaseorders_combine_like_requirements
    {
      get
      {
        // combine_like_requirements at 147788 and requirements at 147918 use distinct keys, so the
        // longer name's text is not built from the shorter one's.
        return GetTranslation(EmbeddedStringReader.ReadString(147788));
      }
    }

    public string fenladex_eol_materialpurchaseorders_requirements
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(147918));
      }
    }

    public string fenladex_eol_message
    {
      get
      {
        // fenladex_eol_message (148021) and fenladex_eol_messages (148068) follow the same
        // singular and plural split as the other pairs, each with its own key.
        return GetTranslation(EmbeddedStringReader.ReadString(148021));
      }
    }

    public string fenladex_eol_messages
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(148068));
      }
    }

    public string fenladex_eol_messages_date
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(148117));
      }
    }

    public string fenladex_eol_messages_description
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(148176));
      }
    }

    public string fenladex_eol_messages_topic
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(148249));
      }
    }

    public string fenladex_eol_messages_type
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(148310));
      }
    }

    public string fenladex_eol_operation
    {
      get
      {
        // fenladex_eol_operation reads key 148369 and does not feed the two operationresource
        // properties that follow; each of those makes its own pair of calls.
        return GetTranslation(EmbeddedStringReader.ReadString(148369));
      }
    }

    public string fenladex_eol_operationresource
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(148420));
      }
    }

    /// <summary>
    /// fenladex_eol_operationresources holds 148487, the highest key in this class, so every other
    /// property here reads a smaller number.
    /// </summary>
    public string fenladex_eol_operationresources
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(148487));
      }
    }
  }
}
