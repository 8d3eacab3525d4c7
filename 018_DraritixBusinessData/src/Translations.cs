/*
 * Exposes the business module's user-facing text as named members on top of an inherited
 * translation class. The first block of getters hands a fixed key string, together with one shared
 * owner handle and one shared options value, to the inherited GetTranslationOfKey, so each read
 * asks the base class for that key's text at that moment. A parallel block of string constants
 * carries the same keys wrapped as "{res:key}" placeholders. Because they are compile-time
 * constants, they can go where a plain property cannot, such as attribute arguments. A short tail
 * of getters does no lookup and returns fixed literals or null, and the class keeps no state of
 * its own beyond its two static fields.
 */
using Draritix.Basics;

namespace Draritix.Business.Data {
    /// <summary>
    /// Every getter that is not a literal relies on the inherited GetTranslationOfKey, so the base
    /// class decides how a key turns into text and what comes back for a key it does not hold.
    /// Public members of the base class stay reachable through an instance of this class, so one
    /// object serves both its own keys and the inherited ones.
    /// </summary>
    public class Translations : Draritix.Producer.Data.Translations {
        /// <summary>
        /// In C# a constant of a reference type other than string can only be null, so this field
        /// is null and cannot hold anything else while it stays a const. Every lookup getter below
        /// passes this same value as its second argument, so none of them supplies per-call
        /// options. Giving the lookups real options would mean turning this into a static readonly
        /// field or a parameter, and changing each getter to match.
        /// </summary>
        private const ExecutionOptions executionOptions = null;
        
        /// <summary>
        /// Built once, when the type is first initialized, then shared by all instances and all
        /// lookup getters, which pass it as their first argument. The two nameof expressions feed
        /// ForAuto the strings "Translations" and "owner". Because nameof follows renames, renaming
        /// the class or this field silently changes the values handed to ForAuto.
        /// </summary>
        private static readonly GlobalState owner = GlobalState.ForAuto(
            nameof(Translations),
            nameof(owner) );
        
        /// <summary>
        /// Each getter in this block follows one pattern: it passes owner, the null options and a
        /// key literal that repeats the property name, then returns whatever the base lookup gives.
        /// The key is a hard-coded string rather than nameof, so renaming a property leaves its key
        /// untouched, and editing the literal alone makes the property fetch a different entry. For
        /// example, reading bus_article calls GetTranslationOfKey(owner, null, "bus_article").
        /// Nothing is cached here, so each read repeats the lookup.
        /// </summary>
        public string bus_anti_date_not_possible_before_later_history { get => GetTranslationOfKey( owner, executionOptions, "bus_anti_date_not_possible_before_later_history" ); }
        /// <summary>
        /// Singular and plural forms such as bus_article and bus_articles are separate keys with
        /// separate getters. The plural text is its own entry rather than something derived from
        /// the singular, so both entries have to exist under their full names.
        /// </summary>
        public string bus_article { get => GetTranslationOfKey( owner, executionOptions, "bus_article" ); }
        public string bus_articles { get => GetTranslationOfKey( owner, executionOptions, "bus_articles" ); }
        public string bus_balance_side { get => GetTranslationOfKey( owner, executionOptions, "bus_balance_side" ); }
        public string bus_balance_type { get => GetTranslationOfKey( owner, executionOptions, "bus_balance_type" ); }
        public string bus_blocked { get => GetTranslationOfKey( owner, executionOptions, "bus_blocked" ); }
        public string bus_cannot_find_user_with_name { get => GetTranslationOfKey( owner, executionOptions, "bus_cannot_find_user_with_name" ); }
        public string bus_code { get => GetTranslationOfKey( owner, executionOptions, "bus_code" ); }
        public string bus_codes { get => GetTranslationOfKey( owner, executionOptions, "bus_codes" ); }
        public string bus_compress { get => GetTranslationOfKey( owner, executionOptions, "bus_compress" ); }
        public string bus_content { get => GetTranslationOfKey( owner, executionOptions, "bus_content" ); }
        public string bus_contents { get => GetTranslationOfKey( owner, executionOptions, "bus_contents" ); }
        public string bus_cost_centre { get => GetTranslationOfKey( owner, executionOptions, "bus_cost_centre" ); }
        public string bus_cost_centres { get => GetTranslationOfKey( owner, executionOptions, "bus_cost_centres" ); }
        public string bus_cost_unit { get => GetTranslationOfKey( owner, executionOptions, "bus_cost_unit" ); }
        public string bus_cost_units { get => GetTranslationOfKey( owner, executionOptions, "bus_cost_units" ); }
        public string bus_created_at { get => GetTranslationOfKey( owner, executionOptions, "bus_created_at" ); }
        public string bus_currencies { get => GetTranslationOfKey( owner, executionOptions, "bus_currencies" ); }
        public string bus_currency { get => GetTranslationOfKey( owner, executionOptions, "bus_currency" ); }
        public string bus_dash { get => GetTranslationOfKey( owner, executionOptions, "bus_dash" ); }
        public string bus_dashboard { get => GetTranslationOfKey( owner, executionOptions, "bus_dashboard" ); }
        public string bus_date { get => GetTranslationOfKey( owner, executionOptions, "bus_date" ); }
        /// <summary>
        /// bus_date_from and bus_date_till are independent keys like the rest. Nothing here ties
        /// them together or orders them, despite their paired names.
        /// </summary>
        public string bus_date_from { get => GetTranslationOfKey( owner, executionOptions, "bus_date_from" ); }
        public string bus_date_of_birth { get => GetTranslationOfKey( owner, executionOptions, "bus_date_of_birth" ); }
        public string bus_dates { get => GetTranslationOfKey( owner, executionOptions, "bus_dates" ); }
        public string bus_date_till { get => GetTranslationOfKey( owner, executionOptions, "bus_date_till" ); }
        public string bus_default_cost_centre { get => GetTranslationOfKey( owner, executionOptions, "bus_default_cost_centre" ); }
        public string bus_default_cost_unit { get => GetTranslationOfKey( owner, executionOptions, "bus_default_cost_unit" ); }
        /// <summary>
        /// The demo getters from here through the _us entry differ only in their final suffix, and
        /// each passes its own full key. Adding another variant therefore means adding both a
        /// getter here and a matching Resource constant in the block below, each spelling out the
        /// complete key. The _par1 entry sits among them and follows the same pattern.
        /// </summary>
        public string bus_demo_draritix_business_for_exact_online_be { get => GetTranslationOfKey( owner, executionOptions, "bus_demo_draritix_business_for_exact_online_be" ); }
        public string bus_demo_draritix_business_for_exact_online_de { get => GetTranslationOfKey( owner, executionOptions, "bus_demo_draritix_business_for_exact_online_de" ); }
        public string bus_demo_draritix_business_for_exact_online_es { get => GetTranslationOfKey( owner, executionOptions, "bus_demo_draritix_business_for_exact_online_es" ); }
        public string bus_demo_draritix_business_for_exact_online_fr { get => GetTranslationOfKey( owner, executionOptions, "bus_demo_draritix_business_for_exact_online_fr" ); }
        public string bus_demo_draritix_business_for_exact_online_nl { get => GetTranslationOfKey( owner, executionOptions, "bus_demo_draritix_business_for_exact_online_nl" ); }
        public string bus_demo_draritix_business_for_exact_online_par1 { get => GetTranslationOfKey( owner, executionOptions, "bus_demo_draritix_business_for_exact_online_par1" ); }
        public string bus_demo_draritix_business_for_exact_online_uk { get => GetTranslationOfKey( owner, executionOptions, "bus_demo_draritix_business_for_exact_online_uk" ); }
        public string bus_demo_draritix_business_for_exact_online_us { get => GetTranslationOfKey( owner, executionOptions, "bus_demo_draritix_business_for_exact_online_us" ); }
        public string bus_description { get => GetTranslationOfKey( owner, executionOptions, "bus_description" ); }
        public string bus_descriptions { get => GetTranslationOfKey( owner, executionOptions, "bus_descriptions" ); }
        public string bus_document { get => GetTranslationOfKey( owner, executionOptions, "bus_document" ); }
        public string bus_documents { get => GetTranslationOfKey( owner, executionOptions, "bus_documents" ); }
        public string bus_edit { get => GetTranslationOfKey( owner, executionOptions, "bus_edit" ); }
        public string bus_export_xaf { get => GetTranslationOfKey( owner, executionOptions, "bus_export_xaf" ); }
        public string bus_first_name { get => GetTranslationOfKey( owner, executionOptions, "bus_first_name" ); }
        public string bus_first_names { get => GetTranslationOfKey( owner, executionOptions, "bus_first_names" ); }
        /// <summary>
        /// The general ledger getters share the bus_general_ledger_ prefix, but each is looked up
        /// by its complete literal. In this class the prefix only names things and groups nothing.
        /// </summary>
        public string bus_general_ledger { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger" ); }
        public string bus_general_ledger_account { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger_account" ); }
        public string bus_general_ledger_accounts { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger_accounts" ); }
        public string bus_general_ledger_amount { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger_amount" ); }
        public string bus_general_ledger_currency { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger_currency" ); }
        public string bus_general_ledger_journal { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger_journal" ); }
        public string bus_general_ledger_journals { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger_journals" ); }
        public string bus_general_ledger_period { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger_period" ); }
        public string bus_general_ledger_periods { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger_periods" ); }
        public string bus_general_ledger_transaction { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger_transaction" ); }
        public string bus_general_ledger_transaction_line { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger_transaction_line" ); }
        public string bus_general_ledger_transaction_lines { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger_transaction_lines" ); }
        public string bus_general_ledger_transactions { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger_transactions" ); }
        public string bus_general_ledger_year { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger_year" ); }
        public string bus_general_ledger_years { get => GetTranslationOfKey( owner, executionOptions, "bus_general_ledger_years" ); }
        public string bus_human_resource_management { get => GetTranslationOfKey( owner, executionOptions, "bus_human_resource_management" ); }
        public string bus_id { get => GetTranslationOfKey( owner, executionOptions, "bus_id" ); }
        public string bus_identifier { get => GetTranslationOfKey( owner, executionOptions, "bus_identifier" ); }
        public string bus_ids { get => GetTranslationOfKey( owner, executionOptions, "bus_ids" ); }
        /// <summary>
        /// These four getters form one group that shares a prefix and differs by the suffixes
        /// connection_sample, help_url and installation_help. The literal-backed members at the end
        /// of the class reuse those suffixes under two other prefixes, but return fixed values
        /// instead of calling the lookup.
        /// </summary>
        public string bus_draritix_business_for_exact_online { get => GetTranslationOfKey( owner, executionOptions, "bus_draritix_business_for_exact_online" ); }
        public string bus_draritix_business_for_exact_online_connection_sample { get => GetTranslationOfKey( owner, executionOptions, "bus_draritix_business_for_exact_online_connection_sample" ); }
        public string bus_draritix_business_for_exact_online_help_url { get => GetTranslationOfKey( owner, executionOptions, "bus_draritix_business_for_exact_online_help_url" ); }
        public string bus_draritix_business_for_exact_online_installation_help { get => GetTranslationOfKey( owner, executionOptions, "bus_draritix_business_for_exact_online_installation_help" ); }
        public string bus_inventory { get => GetTranslationOfKey( owner, executionOptions, "bus_inventory" ); }
        public string bus_last_name { get => GetTranslationOfKey( owner, executionOptions, "bus_last_name" ); }
        public string bus_last_names { get => GetTranslationOfKey( owner, executionOptions, "bus_last_names" ); }
        public string bus_line_number { get => GetTranslationOfKey( owner, executionOptions, "bus_line_number" ); }
        public string bus_manufacturing { get => GetTranslationOfKey( owner, executionOptions, "bus_manufacturing" ); }
        public string bus_marketing { get => GetTranslationOfKey( owner, executionOptions, "bus_marketing" ); }
        public string bus_name { get => GetTranslationOfKey( owner, executionOptions, "bus_name" ); }
        public string bus_names { get => GetTranslationOfKey( owner, executionOptions, "bus_names" ); }
        /// <summary>
        /// The two non-negative-value keys only supply text. No member of this class inspects or
        /// validates any value.
        /// </summary>
        public string bus_non_negative_value_optional { get => GetTranslationOfKey( owner, executionOptions, "bus_non_negative_value_optional" ); }
        public string bus_non_negative_value_required_user_message { get => GetTranslationOfKey( owner, executionOptions, "bus_non_negative_value_required_user_message" ); }
        public string bus_number { get => GetTranslationOfKey( owner, executionOptions, "bus_number" ); }
        public string bus_ola_explorer_form { get => GetTranslationOfKey( owner, executionOptions, "bus_ola_explorer_form" ); }
        public string bus_open { get => GetTranslationOfKey( owner, executionOptions, "bus_open" ); }
        public string bus_open_vcard { get => GetTranslationOfKey( owner, executionOptions, "bus_open_vcard" ); }
        public string bus_organisation { get => GetTranslationOfKey( owner, executionOptions, "bus_organisation" ); }
        public string bus_organisations { get => GetTranslationOfKey( owner, executionOptions, "bus_organisations" ); }
        /// <summary>
        /// Both spellings, organisation and organization, exist as separate keys with their own
        /// singular and plural getters. Each spelling resolves on its own and can carry different
        /// text.
        /// </summary>
        public string bus_organization { get => GetTranslationOfKey( owner, executionOptions, "bus_organization" ); }
        public string bus_organizations { get => GetTranslationOfKey( owner, executionOptions, "bus_organizations" ); }
        public string bus_original_amount { get => GetTranslationOfKey( owner, executionOptions, "bus_original_amount" ); }
        public string bus_original_currency { get => GetTranslationOfKey( owner, executionOptions, "bus_original_currency" ); }
        public string bus_original_filename { get => GetTranslationOfKey( owner, executionOptions, "bus_original_filename" ); }
        public string bus_original_filenames { get => GetTranslationOfKey( owner, executionOptions, "bus_original_filenames" ); }
        public string bus_parameter { get => GetTranslationOfKey( owner, executionOptions, "bus_parameter" ); }
        public string bus_partition { get => GetTranslationOfKey( owner, executionOptions, "bus_partition" ); }
        public string bus_partitions { get => GetTranslationOfKey( owner, executionOptions, "bus_partitions" ); }
        public string bus_person { get => GetTranslationOfKey( owner, executionOptions, "bus_person" ); }
        public string bus_persons { get => GetTranslationOfKey( owner, executionOptions, "bus_persons" ); }
        public string bus_project { get => GetTranslationOfKey( owner, executionOptions, "bus_project" ); }
        public string bus_projects { get => GetTranslationOfKey( owner, executionOptions, "bus_projects" ); }
        public string bus_reporting_group { get => GetTranslationOfKey( owner, executionOptions, "bus_reporting_group" ); }
        public string bus_reporting_groups { get => GetTranslationOfKey( owner, executionOptions, "bus_reporting_groups" ); }
        public string bus_role { get => GetTranslationOfKey( owner, executionOptions, "bus_role" ); }
        public string bus_sales { get => GetTranslationOfKey( owner, executionOptions, "bus_sales" ); }
        public string bus_short_name { get => GetTranslationOfKey( owner, executionOptions, "bus_short_name" ); }
        public string bus_short_names { get => GetTranslationOfKey( owner, executionOptions, "bus_short_names" ); }
        public string bus_site { get => GetTranslationOfKey( owner, executionOptions, "bus_site" ); }
        public string bus_sites { get => GetTranslationOfKey( owner, executionOptions, "bus_sites" ); }
        public string bus_type_code { get => GetTranslationOfKey( owner, executionOptions, "bus_type_code" ); }
        /// <summary>
        /// Like bus_cannot_find_user_with_name and the first getter in the block, this key supplies
        /// a message text. The getter only returns that text and blocks nothing itself.
        /// </summary>
        public string bus_update_is_not_allowed { get => GetTranslationOfKey( owner, executionOptions, "bus_update_is_not_allowed" ); }
        public string bus_use_cost_centre { get => GetTranslationOfKey( owner, executionOptions, "bus_use_cost_centre" ); }
        public string bus_use_cost_unit { get => GetTranslationOfKey( owner, executionOptions, "bus_use_cost_unit" ); }
        public string bus_vat_code { get => GetTranslationOfKey( owner, executionOptions, "bus_vat_code" ); }
        public string bus_vat_codes { get => GetTranslationOfKey( owner, executionOptions, "bus_vat_codes" ); }
        public string bus_warehouse { get => GetTranslationOfKey( owner, executionOptions, "bus_warehouse" ); }
        public string bus_warehouses { get => GetTranslationOfKey( owner, executionOptions, "bus_warehouses" ); }
        public string bus_xaf_audit_file { get => GetTranslationOfKey( owner, executionOptions, "bus_xaf_audit_file" ); }
        
        /// <summary>
        /// The Resource constants repeat the getter keys, each wrapped as "{res:" + key + "}"; for
        /// example, bus_articleResource is exactly "{res:bus_article}". Reading one performs no
        /// lookup and yields the placeholder unchanged. Because they are const, C# copies their
        /// values into calling code at compile time, so they can serve as attribute arguments or
        /// switch labels. An edited value reaches other assemblies only after those assemblies are
        /// recompiled.
        /// </summary>
        public const string bus_anti_date_not_possible_before_later_historyResource = "{res:bus_anti_date_not_possible_before_later_history}";
        public const string bus_articleResource = "{res:bus_article}";
        public const string bus_articlesResource = "{res:bus_articles}";
        public const string bus_balance_sideResource = "{res:bus_balance_side}";
        public const string bus_balance_typeResource = "{res:bus_balance_type}";
        public const string bus_blockedResource = "{res:bus_blocked}";
        public const string bus_cannot_find_user_with_nameResource = "{res:bus_cannot_find_user_with_name}";
        public const string bus_codeResource = "{res:bus_code}";
        public const string bus_codesResource = "{res:bus_codes}";
        public const string bus_compressResource = "{res:bus_compress}";
        public const string bus_contentResource = "{res:bus_content}";
        public const string bus_contentsResource = "{res:bus_contents}";
        public const string bus_cost_centreResource = "{res:bus_cost_centre}";
        public const string bus_cost_centresResource = "{res:bus_cost_centres}";
        public const string bus_cost_unitResource = "{res:bus_cost_unit}";
        public const string bus_cost_unitsResource = "{res:bus_cost_units}";
        public const string bus_created_atResource = "{res:bus_created_at}";
        public const string bus_currenciesResource = "{res:bus_currencies}";
        public const string bus_currencyResource = "{res:bus_currency}";
        public const string bus_dashResource = "{res:bus_dash}";
        public const string bus_dashboardResource = "{res:bus_dashboard}";
        public const string bus_dateResource = "{res:bus_date}";
        public const string bus_date_fromResource = "{res:bus_date_from}";
        public const string bus_date_of_birthResource = "{res:bus_date_of_birth}";
        public const string bus_datesResource = "{res:bus_dates}";
        public const string bus_date_tillResource = "{res:bus_date_till}";
        public const string bus_default_cost_centreResource = "{res:bus_default_cost_centre}";
        public const string bus_default_cost_unitResource = "{res:bus_default_cost_unit}";
        /// <summary>
        /// These demo constants mirror the demo getters one to one. In each, the key inside the
        /// braces is the constant's name without the Resource suffix.
        /// </summary>
        public const string bus_demo_draritix_business_for_exact_online_beResource = "{res:bus_demo_draritix_business_for_exact_online_be}";
        public const string bus_demo_draritix_business_for_exact_online_deResource = "{res:bus_demo_draritix_business_for_exact_online_de}";
        public const string bus_demo_draritix_business_for_exact_online_esResource = "{res:bus_demo_draritix_business_for_exact_online_es}";
        public const string bus_demo_draritix_business_for_exact_online_frResource = "{res:bus_demo_draritix_business_for_exact_online_fr}";
        public const string bus_demo_draritix_business_for_exact_online_nlResource = "{res:bus_demo_draritix_business_for_exact_online_nl}";
        public const string bus_demo_draritix_business_for_exact_online_par1Resource = "{res:bus_demo_draritix_business_for_exact_online_par1}";
        public const string bus_demo_draritix_business_for_exact_online_ukResource = "{res:bus_demo_draritix_business_for_exact_online_uk}";
        public const string bus_demo_draritix_business_for_exact_online_usResource = "{res:bus_demo_draritix_business_for_exact_online_us}";
        public const string bus_descriptionResource = "{res:bus_description}";
        public const string bus_descriptionsResource = "{res:bus_descriptions}";
        public const string bus_documentResource = "{res:bus_document}";
        public const string bus_documentsResource = "{res:bus_documents}";
        public const string bus_editResource = "{res:bus_edit}";
        public const string bus_export_xafResource = "{res:bus_export_xaf}";
        public const string bus_first_nameResource = "{res:bus_first_name}";
        public const string bus_first_namesResource = "{res:bus_first_names}";
        public const string bus_general_ledgerResource = "{res:bus_general_ledger}";
        public const string bus_general_ledger_accountResource = "{res:bus_general_ledger_account}";
        public const string bus_general_ledger_accountsResource = "{res:bus_general_ledger_accounts}";
        public const string bus_general_ledger_amountResource = "{res:bus_general_ledger_amount}";
        public const string bus_general_ledger_currencyResource = "{res:bus_general_ledger_currency}";
        public const string bus_general_ledger_journalResource = "{res:bus_general_ledger_journal}";
        public const string bus_general_ledger_journalsResource = "{res:bus_general_ledger_journals}";
        public const string bus_general_ledger_periodResource = "{res:bus_general_ledger_period}";
        public const string bus_general_ledger_periodsResource = "{res:bus_general_ledger_periods}";
        public const string bus_general_ledger_transactionResource = "{res:bus_general_ledger_transaction}";
        public const string bus_general_ledger_transaction_lineResource = "{res:bus_general_ledger_transaction_line}";
        public const string bus_general_ledger_transaction_linesResource = "{res:bus_general_ledger_transaction_lines}";
        public const string bus_general_ledger_transactionsResource = "{res:bus_general_ledger_transactions}";
        public const string bus_general_ledger_yearResource = "{res:bus_general_ledger_year}";
        public const string bus_general_ledger_yearsResource = "{res:bus_general_ledger_years}";
        public const string bus_human_resource_managementResource = "{res:bus_human_resource_management}";
        public const string bus_idResource = "{res:bus_id}";
        public const string bus_identifierResource = "{res:bus_identifier}";
        public const string bus_idsResource = "{res:bus_ids}";
        /// <summary>
        /// Placeholders for the four-member group in the getter block that shares this prefix, with
        /// the same suffixes and the same keys.
        /// </summary>
        public const string bus_draritix_business_for_exact_onlineResource = "{res:bus_draritix_business_for_exact_online}";
        public const string bus_draritix_business_for_exact_online_connection_sampleResource = "{res:bus_draritix_business_for_exact_online_connection_sample}";
        public const string bus_draritix_business_for_exact_online_help_urlResource = "{res:bus_draritix_business_for_exact_online_help_url}";
        public const string bus_draritix_business_for_exact_online_installation_helpResource = "{res:bus_draritix_business_for_exact_online_installation_help}";
        public const string bus_inventoryResource = "{res:bus_inventory}";
        public const string bus_last_nameResource = "{res:bus_last_name}";
        public const string bus_last_namesResource = "{res:bus_last_names}";
        public const string bus_line_numberResource = "{res:bus_line_number}";
        public const string bus_manufacturingResource = "{res:bus_manufacturing}";
        public const string bus_marketingResource = "{res:bus_marketing}";
        public const string bus_nameResource = "{res:bus_name}";
        public const string bus_namesResource = "{res:bus_names}";
        /// <summary>
        /// Pairs with the getter of the same key; the constant holds only the wrapped key, never
        /// the translated message.
        /// </summary>
        public const string bus_non_negative_value_optionalResource = "{res:bus_non_negative_value_optional}";
        public const string bus_non_negative_value_required_user_messageResource = "{res:bus_non_negative_value_required_user_message}";
        public const string bus_numberResource = "{res:bus_number}";
        public const string bus_ola_explorer_formResource = "{res:bus_ola_explorer_form}";
        public const string bus_openResource = "{res:bus_open}";
        public const string bus_open_vcardResource = "{res:bus_open_vcard}";
        public const string bus_organisationResource = "{res:bus_organisation}";
        public const string bus_organisationsResource = "{res:bus_organisations}";
        public const string bus_organizationResource = "{res:bus_organization}";
        public const string bus_organizationsResource = "{res:bus_organizations}";
        public const string bus_original_amountResource = "{res:bus_original_amount}";
        public const string bus_original_currencyResource = "{res:bus_original_currency}";
        public const string bus_original_filenameResource = "{res:bus_original_filename}";
        public const string bus_original_filenamesResource = "{res:bus_original_filenames}";
        public const string bus_parameterResource = "{res:bus_parameter}";
        public const string bus_partitionResource = "{res:bus_partition}";
        public const string bus_partitionsResource = "{res:bus_partitions}";
        public const string bus_personResource = "{res:bus_person}";
        public const string bus_personsResource = "{res:bus_persons}";
        public const string bus_projectResource = "{res:bus_project}";
        public const string bus_projectsResource = "{res:bus_projects}";
        public const string bus_reporting_groupResource = "{res:bus_reporting_group}";
        public const string bus_reporting_groupsResource = "{res:bus_reporting_groups}";
        public const string bus_roleResource = "{res:bus_role}";
        public const string bus_salesResource = "{res:bus_sales}";
        public const string bus_short_nameResource = "{res:bus_short_name}";
        public const string bus_short_namesResource = "{res:bus_short_names}";
        public const string bus_siteResource = "{res:bus_site}";
        public const string bus_sitesResource = "{res:bus_sites}";
        public const string bus_type_codeResource = "{res:bus_type_code}";
        public const string bus_update_is_not_allowedResource = "{res:bus_update_is_not_allowed}";
        public const string bus_use_cost_centreResource = "{res:bus_use_cost_centre}";
        public const string bus_use_cost_unitResource = "{res:bus_use_cost_unit}";
        public const string bus_vat_codeResource = "{res:bus_vat_code}";
        public const string bus_vat_codesResource = "{res:bus_vat_codes}";
        public const string bus_warehouseResource = "{res:bus_warehouse}";
        public const string bus_warehousesResource = "{res:bus_warehouses}";
        /// <summary>
        /// Last const placeholder. A key added to the getter block gets its placeholder here under
        /// the same Resource-suffix naming, or it has no compile-time form at all.
        /// </summary>
        public const string bus_xaf_audit_fileResource = "{res:bus_xaf_audit_file}";
        /// <summary>
        /// Returns the literal "Text" on each read without consulting GetTranslationOfKey, so its
        /// value stays the same whatever text the base lookup would give for other keys.
        /// </summary>
        public string bus_sample_how_to_add_it { get => "Text"; }
        /// <summary>
        /// Returns a fixed display string instead of translating a key. Its installation help and
        /// connection sample siblings below return the same literal, so this group shows identical
        /// text in all three roles.
        /// </summary>
        public string bus_draritix_business_for_dummy { get => "Draritix Business Dummy"; }
        /// <summary>
        /// Returns null on each read, unlike the looked-up help_url getter in the lookup block. A
        /// caller using it as text must allow for null: string concatenation treats null as empty,
        /// while calling a method on the result throws NullReferenceException.
        /// </summary>
        public string bus_draritix_business_for_dummy_help_url { get => null; }
        /// <summary>
        /// This is an instance property, not a const like the Resource members above it. That means
        /// it cannot be used where a compile-time constant is required, such as an attribute
        /// argument. The key it embeds is bus_draritix_business_for_dummy, without the demo_ part
        /// that the property name carries. Anything that resolves this placeholder therefore looks
        /// up that exact key.
        /// </summary>
        public string bus_demo_draritix_business_for_dummyResource { get => "{res:bus_draritix_business_for_dummy}"; }
        /// <summary>
        /// Installation help for this group is the same literal as the display name above, not text
        /// of its own. Editing one literal does not change the other, because each getter holds its
        /// own copy.
        /// </summary>
        public string bus_draritix_business_for_dummy_installation_help { get => "Draritix Business Dummy"; }
        /// <summary>
        /// Connection sample for this group, again the same literal as the display name and
        /// independent of it when edited.
        /// </summary>
        public string bus_draritix_business_for_dummy_connection_sample { get => "Draritix Business Dummy"; }
        /// <summary>
        /// Starts a second literal-backed group with the same roles as the group above: display
        /// name, help url, placeholder, installation help and connection sample. None of its
        /// members reaches GetTranslationOfKey.
        /// </summary>
        public string bus_draritix_business_for_xaf32 { get => "Draritix Business for XAF 3.2"; }
        /// <summary>
        /// Also returns null on each read, so it needs the same null handling by callers as the
        /// help url of the group above.
        /// </summary>
        public string bus_draritix_business_for_xaf32_help_url { get => null; }
        /// <summary>
        /// Like the dummy placeholder above, this is an instance property rather than a const. It
        /// embeds the key bus_draritix_business_for_xaf32, without demo_. Resolving the placeholder
        /// uses that key as written, not one derived from the property name.
        /// </summary>
        public string bus_demo_draritix_business_for_xaf32Resource { get => "{res:bus_draritix_business_for_xaf32}"; }
        /// <summary>
        /// Same literal as this group's display name, held separately, so editing one leaves the
        /// other unchanged.
        /// </summary>
        public string bus_draritix_business_for_xaf32_installation_help { get => "Draritix Business for XAF 3.2"; }
        /// <summary>
        /// Last member of the class, returning the display name literal once more for the
        /// connection sample role.
        /// </summary>
        public string bus_draritix_business_for_xaf32_connection_sample { get => "Draritix Business for XAF 3.2"; }
    }
}
