/*
 * Supplies a set of read-only string properties on TranslationKeys, each of which returns whatever
 * Accessors.EmbeddedStringReader.ReadString gives back for one hard-coded integer argument. The
 * class keeps no fields here and caches nothing, so every property get makes a fresh ReadString
 * call and the text is produced on demand. Because the properties share no state, they can be read
 * in any order and any number of times.
 */
namespace Draritix.Producer.Data {
    using System;
    using Draritix.Data;

    public partial class TranslationKeys : ITranslationKeys
    {
		/// <summary>
		/// Every key in this class uses the same one-line shape. The property name is the key a
		/// caller uses, and the integer literal is the only input to ReadString. The literals rise
		/// strictly from 102313 here to 113841 at the last key, and no two properties share one. To
		/// add a key, copy this shape and give it its own literal rather than reusing a
		/// neighbour's.
		/// </summary>
		public String fenladex_eol_accounts_country_of_origin { get { return Accessors.EmbeddedStringReader.ReadString(102313); } }
		public String fenladex_eol_accounts_credit_line { get { return Accessors.EmbeddedStringReader.ReadString(102398); } }
		public String fenladex_eol_accounts_credit_management_scenario { get { return Accessors.EmbeddedStringReader.ReadString(102471); } }
		public String fenladex_eol_accounts_credit_management_status { get { return Accessors.EmbeddedStringReader.ReadString(102574); } }
		/// <summary>
		/// The accounts keys include several close spellings, such as currency, purchase_currency
		/// and sales_currency. Each is a distinct property with its own literal, and they are not
		/// derived from one another.
		/// </summary>
		public String fenladex_eol_accounts_currency { get { return Accessors.EmbeddedStringReader.ReadString(102673); } }
		public String fenladex_eol_accounts_customer_since { get { return Accessors.EmbeddedStringReader.ReadString(102740); } }
		public String fenladex_eol_accounts_discount { get { return Accessors.EmbeddedStringReader.ReadString(102819); } }
		public String fenladex_eol_accounts_duns_number { get { return Accessors.EmbeddedStringReader.ReadString(102886); } }
		public String fenladex_eol_accounts_email { get { return Accessors.EmbeddedStringReader.ReadString(102959); } }
		public String fenladex_eol_accounts_end_date { get { return Accessors.EmbeddedStringReader.ReadString(103020); } }
		public String fenladex_eol_accounts_fax { get { return Accessors.EmbeddedStringReader.ReadString(103087); } }
		public String fenladex_eol_accounts_fiscal_fiche { get { return Accessors.EmbeddedStringReader.ReadString(103144); } }
		public String fenladex_eol_accounts_glap { get { return Accessors.EmbeddedStringReader.ReadString(103219); } }
		public String fenladex_eol_accounts_glar { get { return Accessors.EmbeddedStringReader.ReadString(103278); } }
		public String fenladex_eol_accounts_glpurchase { get { return Accessors.EmbeddedStringReader.ReadString(103337); } }
		public String fenladex_eol_accounts_glsales { get { return Accessors.EmbeddedStringReader.ReadString(103408); } }
		public String fenladex_eol_accounts_home_page { get { return Accessors.EmbeddedStringReader.ReadString(103473); } }
		public String fenladex_eol_accounts_id { get { return Accessors.EmbeddedStringReader.ReadString(103542); } }
		public String fenladex_eol_accounts_image { get { return Accessors.EmbeddedStringReader.ReadString(103597); } }
		public String fenladex_eol_accounts_intra_stat { get { return Accessors.EmbeddedStringReader.ReadString(103658); } }
		public String fenladex_eol_accounts_invoice_account { get { return Accessors.EmbeddedStringReader.ReadString(103729); } }
		public String fenladex_eol_accounts_invoicing_method { get { return Accessors.EmbeddedStringReader.ReadString(103810); } }
		public String fenladex_eol_accounts_is_accountant { get { return Accessors.EmbeddedStringReader.ReadString(103893); } }
		public String fenladex_eol_accounts_is_blocked { get { return Accessors.EmbeddedStringReader.ReadString(103970); } }
		public String fenladex_eol_accounts_is_competitor { get { return Accessors.EmbeddedStringReader.ReadString(104041); } }
		public String fenladex_eol_accounts_is_inactive { get { return Accessors.EmbeddedStringReader.ReadString(104118); } }
		public String fenladex_eol_accounts_is_mailing { get { return Accessors.EmbeddedStringReader.ReadString(104191); } }
		public String fenladex_eol_accounts_is_member { get { return Accessors.EmbeddedStringReader.ReadString(104262); } }
		public String fenladex_eol_accounts_is_pilot { get { return Accessors.EmbeddedStringReader.ReadString(104331); } }
		public String fenladex_eol_accounts_is_purchase { get { return Accessors.EmbeddedStringReader.ReadString(104398); } }
		public String fenladex_eol_accounts_is_reseller { get { return Accessors.EmbeddedStringReader.ReadString(104471); } }
		public String fenladex_eol_accounts_is_sales { get { return Accessors.EmbeddedStringReader.ReadString(104544); } }
		public String fenladex_eol_accounts_is_supplier { get { return Accessors.EmbeddedStringReader.ReadString(104611); } }
		public String fenladex_eol_accounts_language { get { return Accessors.EmbeddedStringReader.ReadString(104684); } }
		public String fenladex_eol_accounts_lead_source { get { return Accessors.EmbeddedStringReader.ReadString(104751); } }
		public String fenladex_eol_accounts_name { get { return Accessors.EmbeddedStringReader.ReadString(104824); } }
		public String fenladex_eol_accounts_note { get { return Accessors.EmbeddedStringReader.ReadString(104883); } }
		public String fenladex_eol_accounts_phone { get { return Accessors.EmbeddedStringReader.ReadString(104942); } }
		/// <summary>
		/// phone and phone_ext are separate keys with separate literals. Reading one never affects
		/// the other, because neither getter touches any shared state.
		/// </summary>
		public String fenladex_eol_accounts_phone_ext { get { return Accessors.EmbeddedStringReader.ReadString(105003); } }
		public String fenladex_eol_accounts_price_list { get { return Accessors.EmbeddedStringReader.ReadString(105072); } }
		public String fenladex_eol_accounts_purchase_currency { get { return Accessors.EmbeddedStringReader.ReadString(105143); } }
		public String fenladex_eol_accounts_purchase_payment_condition { get { return Accessors.EmbeddedStringReader.ReadString(105228); } }
		public String fenladex_eol_accounts_reseller { get { return Accessors.EmbeddedStringReader.ReadString(105331); } }
		public String fenladex_eol_accounts_sales_currency { get { return Accessors.EmbeddedStringReader.ReadString(105398); } }
		public String fenladex_eol_accounts_sales_payment_condition { get { return Accessors.EmbeddedStringReader.ReadString(105477); } }
		public String fenladex_eol_accounts_searchcode { get { return Accessors.EmbeddedStringReader.ReadString(105574); } }
		public String fenladex_eol_accounts_sector { get { return Accessors.EmbeddedStringReader.ReadString(105645); } }
		public String fenladex_eol_accounts_security_level { get { return Accessors.EmbeddedStringReader.ReadString(105708); } }
		public String fenladex_eol_accounts_siren { get { return Accessors.EmbeddedStringReader.ReadString(105787); } }
		public String fenladex_eol_accounts_start_date { get { return Accessors.EmbeddedStringReader.ReadString(105848); } }
		public String fenladex_eol_accounts_status { get { return Accessors.EmbeddedStringReader.ReadString(105919); } }
		public String fenladex_eol_accounts_status_since { get { return Accessors.EmbeddedStringReader.ReadString(105982); } }
		public String fenladex_eol_accounts_sub_sector { get { return Accessors.EmbeddedStringReader.ReadString(106057); } }
		/// <summary>
		/// The VAT keys differ in underscore placement: vatliability, vatnumber, vatpurchase and
		/// vatsales, but vat_system_for_purchases. Callers have to use the names exactly as
		/// declared, since a property is matched by its exact identifier.
		/// </summary>
		public String fenladex_eol_accounts_vatliability { get { return Accessors.EmbeddedStringReader.ReadString(106128); } }
		public String fenladex_eol_accounts_vatnumber { get { return Accessors.EmbeddedStringReader.ReadString(106203); } }
		public String fenladex_eol_accounts_vatpurchase { get { return Accessors.EmbeddedStringReader.ReadString(106272); } }
		public String fenladex_eol_accounts_vatsales { get { return Accessors.EmbeddedStringReader.ReadString(106345); } }
		public String fenladex_eol_accounts_vat_system_for_purchases { get { return Accessors.EmbeddedStringReader.ReadString(106412); } }
		/// <summary>
		/// The activity sector group starts here. The singular fenladex_eol_activitysector and the
		/// plural fenladex_eol_activitysectors are two independent properties that call ReadString
		/// with 106511 and 106572 respectively.
		/// </summary>
		public String fenladex_eol_activitysector { get { return Accessors.EmbeddedStringReader.ReadString(106511); } }
		public String fenladex_eol_activitysectors { get { return Accessors.EmbeddedStringReader.ReadString(106572); } }
		public String fenladex_eol_activitysectors_code { get { return Accessors.EmbeddedStringReader.ReadString(106635); } }
		public String fenladex_eol_activitysectors_description { get { return Accessors.EmbeddedStringReader.ReadString(106708); } }
		public String fenladex_eol_activitysectors_parent { get { return Accessors.EmbeddedStringReader.ReadString(106795); } }
		/// <summary>
		/// The administration keys follow, again with separate singular and plural entries ahead of
		/// the field-level keys.
		/// </summary>
		public String fenladex_eol_administration { get { return Accessors.EmbeddedStringReader.ReadString(106872); } }
		public String fenladex_eol_administrations { get { return Accessors.EmbeddedStringReader.ReadString(106933); } }
		public String fenladex_eol_administrations_activity_sector { get { return Accessors.EmbeddedStringReader.ReadString(106996); } }
		public String fenladex_eol_administrations_activity_sub_sector { get { return Accessors.EmbeddedStringReader.ReadString(107091); } }
		/// <summary>
		/// address_line1 to address_line3 are three distinct properties with the literals 107194,
		/// 107285 and 107376. They are not one indexed lookup, so another address line would need
		/// its own property and literal.
		/// </summary>
		public String fenladex_eol_administrations_address_line1 { get { return Accessors.EmbeddedStringReader.ReadString(107194); } }
		public String fenladex_eol_administrations_address_line2 { get { return Accessors.EmbeddedStringReader.ReadString(107285); } }
		public String fenladex_eol_administrations_address_line3 { get { return Accessors.EmbeddedStringReader.ReadString(107376); } }
		public String fenladex_eol_administrations_administration_types { get { return Accessors.EmbeddedStringReader.ReadString(107467); } }
		public String fenladex_eol_administrations_blocking_status { get { return Accessors.EmbeddedStringReader.ReadString(107572); } }
		public String fenladex_eol_administrations_business_type { get { return Accessors.EmbeddedStringReader.ReadString(107667); } }
		public String fenladex_eol_administrations_chamber_of_commerce { get { return Accessors.EmbeddedStringReader.ReadString(107758); } }
		public String fenladex_eol_administrations_city { get { return Accessors.EmbeddedStringReader.ReadString(107861); } }
		public String fenladex_eol_administrations_code { get { return Accessors.EmbeddedStringReader.ReadString(107934); } }
		public String fenladex_eol_administrations_company_size { get { return Accessors.EmbeddedStringReader.ReadString(108007); } }
		public String fenladex_eol_administrations_country { get { return Accessors.EmbeddedStringReader.ReadString(108096); } }
		public String fenladex_eol_administrations_currency { get { return Accessors.EmbeddedStringReader.ReadString(108175); } }
		public String fenladex_eol_administrations_digital_post_boxes { get { return Accessors.EmbeddedStringReader.ReadString(108256); } }
		public String fenladex_eol_administrations_division_class_names { get { return Accessors.EmbeddedStringReader.ReadString(108357); } }
		public String fenladex_eol_administrations_email { get { return Accessors.EmbeddedStringReader.ReadString(108462); } }
		public String fenladex_eol_administrations_end_date { get { return Accessors.EmbeddedStringReader.ReadString(108537); } }
		public String fenladex_eol_administrations_ett_source { get { return Accessors.EmbeddedStringReader.ReadString(108618); } }
		public String fenladex_eol_administrations_fax { get { return Accessors.EmbeddedStringReader.ReadString(108703); } }
		public String fenladex_eol_administrations_home_page { get { return Accessors.EmbeddedStringReader.ReadString(108774); } }
		public String fenladex_eol_administrations_name { get { return Accessors.EmbeddedStringReader.ReadString(108857); } }
		public String fenladex_eol_administrations_number { get { return Accessors.EmbeddedStringReader.ReadString(108930); } }
		public String fenladex_eol_administrations_phone { get { return Accessors.EmbeddedStringReader.ReadString(109007); } }
		public String fenladex_eol_administrations_phone_ext { get { return Accessors.EmbeddedStringReader.ReadString(109082); } }
		public String fenladex_eol_administrations_postcode { get { return Accessors.EmbeddedStringReader.ReadString(109165); } }
		public String fenladex_eol_administrations_sbicode { get { return Accessors.EmbeddedStringReader.ReadString(109246); } }
		public String fenladex_eol_administrations_sepa_ddcreditor_identifier { get { return Accessors.EmbeddedStringReader.ReadString(109325); } }
		public String fenladex_eol_administrations_start_date { get { return Accessors.EmbeddedStringReader.ReadString(109442); } }
		public String fenladex_eol_administrations_state { get { return Accessors.EmbeddedStringReader.ReadString(109527); } }
		public String fenladex_eol_administrations_user_administrations { get { return Accessors.EmbeddedStringReader.ReadString(109602); } }
		public String fenladex_eol_administrations_vatnumber { get { return Accessors.EmbeddedStringReader.ReadString(109707); } }
		/// <summary>
		/// administrationtype and administrationtypes are spelled without the underscore that the
		/// administrations_... keys above use. Reference them exactly as written.
		/// </summary>
		public String fenladex_eol_administrationtype { get { return Accessors.EmbeddedStringReader.ReadString(109790); } }
		public String fenladex_eol_administrationtypes { get { return Accessors.EmbeddedStringReader.ReadString(109859); } }
		public String fenladex_eol_administrationtypes_code { get { return Accessors.EmbeddedStringReader.ReadString(109930); } }
		public String fenladex_eol_administrationtypes_description { get { return Accessors.EmbeddedStringReader.ReadString(110011); } }
		/// <summary>
		/// In the agencies group, the plural key and its field keys come first and the singular
		/// fenladex_eol_agency (110656) comes after them. The literals still increase down the
		/// list.
		/// </summary>
		public String fenladex_eol_agencies { get { return Accessors.EmbeddedStringReader.ReadString(110106); } }
		public String fenladex_eol_agencies_account { get { return Accessors.EmbeddedStringReader.ReadString(110155); } }
		public String fenladex_eol_agencies_association_date { get { return Accessors.EmbeddedStringReader.ReadString(110220); } }
		public String fenladex_eol_agencies_declaration_period { get { return Accessors.EmbeddedStringReader.ReadString(110303); } }
		public String fenladex_eol_agencies_reference { get { return Accessors.EmbeddedStringReader.ReadString(110390); } }
		public String fenladex_eol_agencies_sub_type { get { return Accessors.EmbeddedStringReader.ReadString(110459); } }
		public String fenladex_eol_agencies_tax_sector { get { return Accessors.EmbeddedStringReader.ReadString(110526); } }
		public String fenladex_eol_agencies_type { get { return Accessors.EmbeddedStringReader.ReadString(110597); } }
		public String fenladex_eol_agency { get { return Accessors.EmbeddedStringReader.ReadString(110656); } }
		/// <summary>
		/// The allocation rule keys include account and account_bank_account. These are separate
		/// getters with their own literals 110825 and 110904; the longer name does not build on the
		/// shorter one.
		/// </summary>
		public String fenladex_eol_allocationrule { get { return Accessors.EmbeddedStringReader.ReadString(110701); } }
		public String fenladex_eol_allocationrules { get { return Accessors.EmbeddedStringReader.ReadString(110762); } }
		public String fenladex_eol_allocationrules_account { get { return Accessors.EmbeddedStringReader.ReadString(110825); } }
		public String fenladex_eol_allocationrules_account_bank_account { get { return Accessors.EmbeddedStringReader.ReadString(110904); } }
		public String fenladex_eol_allocationrules_costcenter { get { return Accessors.EmbeddedStringReader.ReadString(111009); } }
		public String fenladex_eol_allocationrules_costunit { get { return Accessors.EmbeddedStringReader.ReadString(111094); } }
		public String fenladex_eol_allocationrules_glaccount { get { return Accessors.EmbeddedStringReader.ReadString(111175); } }
		public String fenladex_eol_allocationrules_vat { get { return Accessors.EmbeddedStringReader.ReadString(111258); } }
		public String fenladex_eol_allocationrules_word_count { get { return Accessors.EmbeddedStringReader.ReadString(111329); } }
		public String fenladex_eol_allocationrules_words { get { return Accessors.EmbeddedStringReader.ReadString(111414); } }
		/// <summary>
		/// The aps and ars keys mirror each other, each with an account key and an
		/// outstanding_items key. Each of the four reads its own literal, so changing one pair
		/// leaves the other untouched.
		/// </summary>
		public String fenladex_eol_aps_account { get { return Accessors.EmbeddedStringReader.ReadString(111489); } }
		public String fenladex_eol_aps_outstanding_items { get { return Accessors.EmbeddedStringReader.ReadString(111544); } }
		public String fenladex_eol_ars_account { get { return Accessors.EmbeddedStringReader.ReadString(111619); } }
		public String fenladex_eol_ars_outstanding_items { get { return Accessors.EmbeddedStringReader.ReadString(111674); } }
		/// <summary>
		/// The assembly order keys are grouped here, with the singular key first and then the
		/// plural and its field keys, in the same shape as the groups above.
		/// </summary>
		public String fenladex_eol_assemblyorder { get { return Accessors.EmbeddedStringReader.ReadString(111749); } }
		public String fenladex_eol_assemblyorders { get { return Accessors.EmbeddedStringReader.ReadString(111808); } }
		public String fenladex_eol_assemblyorders_assembly_date { get { return Accessors.EmbeddedStringReader.ReadString(111869); } }
		public String fenladex_eol_assemblyorders_description { get { return Accessors.EmbeddedStringReader.ReadString(111958); } }
		public String fenladex_eol_assemblyorders_item { get { return Accessors.EmbeddedStringReader.ReadString(112043); } }
		public String fenladex_eol_assemblyorders_notes { get { return Accessors.EmbeddedStringReader.ReadString(112114); } }
		public String fenladex_eol_assemblyorders_order_date { get { return Accessors.EmbeddedStringReader.ReadString(112187); } }
		public String fenladex_eol_assemblyorders_ordernumber { get { return Accessors.EmbeddedStringReader.ReadString(112270); } }
		public String fenladex_eol_assemblyorders_planned_quantity { get { return Accessors.EmbeddedStringReader.ReadString(112355); } }
		public String fenladex_eol_assemblyorders_status { get { return Accessors.EmbeddedStringReader.ReadString(112450); } }
		public String fenladex_eol_assemblyorders_storage_location { get { return Accessors.EmbeddedStringReader.ReadString(112525); } }
		public String fenladex_eol_assemblyorders_warehouse { get { return Accessors.EmbeddedStringReader.ReadString(112620); } }
		/// <summary>
		/// The asset keys mix spellings: asset_group and asset_groups use an underscore, while the
		/// assetgroups_code and assetgroups_description field keys do not. The assets_... keys use
		/// the plural stem. Each name must be used exactly as declared.
		/// </summary>
		public String fenladex_eol_asset { get { return Accessors.EmbeddedStringReader.ReadString(112701); } }
		public String fenladex_eol_asset_group { get { return Accessors.EmbeddedStringReader.ReadString(112744); } }
		public String fenladex_eol_asset_groups { get { return Accessors.EmbeddedStringReader.ReadString(112799); } }
		public String fenladex_eol_assetgroups_code { get { return Accessors.EmbeddedStringReader.ReadString(112856); } }
		public String fenladex_eol_assetgroups_description { get { return Accessors.EmbeddedStringReader.ReadString(112921); } }
		public String fenladex_eol_assets { get { return Accessors.EmbeddedStringReader.ReadString(113000); } }
		public String fenladex_eol_assets_asset_group { get { return Accessors.EmbeddedStringReader.ReadString(113045); } }
		public String fenladex_eol_assets_code { get { return Accessors.EmbeddedStringReader.ReadString(113114); } }
		public String fenladex_eol_assets_status { get { return Accessors.EmbeddedStringReader.ReadString(113169); } }
		/// <summary>
		/// available_administration and available_administrations are a singular/plural pair with
		/// the literals 113228 and 113309. As with every key here, each get runs its own ReadString
		/// call.
		/// </summary>
		public String fenladex_eol_available_administration { get { return Accessors.EmbeddedStringReader.ReadString(113228); } }
		public String fenladex_eol_available_administrations { get { return Accessors.EmbeddedStringReader.ReadString(113309); } }
		/// <summary>
		/// The balances group closes the list. fenladex_eol_balances_postal_code, with 113841,
		/// holds the highest literal in this class, so any key appended after it keeps the rising
		/// order only if its literal is larger.
		/// </summary>
		public String fenladex_eol_balance { get { return Accessors.EmbeddedStringReader.ReadString(113392); } }
		public String fenladex_eol_balances { get { return Accessors.EmbeddedStringReader.ReadString(113439); } }
		public String fenladex_eol_balances_address { get { return Accessors.EmbeddedStringReader.ReadString(113488); } }
		public String fenladex_eol_balances_chamber_of_commerce { get { return Accessors.EmbeddedStringReader.ReadString(113553); } }
		public String fenladex_eol_balances_city { get { return Accessors.EmbeddedStringReader.ReadString(113642); } }
		public String fenladex_eol_balances_company_name { get { return Accessors.EmbeddedStringReader.ReadString(113701); } }
		public String fenladex_eol_balances_country { get { return Accessors.EmbeddedStringReader.ReadString(113776); } }
		public String fenladex_eol_balances_postal_code { get { return Accessors.EmbeddedStringReader.ReadString(113841); } }
	}
}
