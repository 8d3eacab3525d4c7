namespace Draritix.Producer.Data
{
    /// <inheritdoc/>
    public partial class TranslationKeys : Draritix.Data.ITranslationKeys
    {
        /// <inheritdoc/>
        public string fenladex_eol_employments_reason_end { get { return "fenladex_eol_employments_reason_end"; } }
        /// <inheritdoc/>
        public string fenladex_eol_employments_start_date { get { return "fenladex_eol_employments_start_date"; } }
        /// <inheritdoc/>
        public string fenladex_eol_employments_start_date_organization { get { return "fenladex_eol_employments_start_date_organization"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplate { get { return "fenladex_eol_entrytemplate"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatelink { get { return "fenladex_eol_entrytemplatelink"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatelinks { get { return "fenladex_eol_entrytemplatelinks"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatelinks_account { get { return "fenladex_eol_entrytemplatelinks_account"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatelinks_entity_type { get { return "fenladex_eol_entrytemplatelinks_entity_type"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatelinks_entry_template { get { return "fenladex_eol_entrytemplatelinks_entry_template"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatelinks_main { get { return "fenladex_eol_entrytemplatelinks_main"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplates { get { return "fenladex_eol_entrytemplates"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplates_blocked { get { return "fenladex_eol_entrytemplates_blocked"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplates_code { get { return "fenladex_eol_entrytemplates_code"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplates_currency { get { return "fenladex_eol_entrytemplates_currency"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplates_description { get { return "fenladex_eol_entrytemplates_description"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplates_entry_template_line { get { return "fenladex_eol_entrytemplates_entry_template_line"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplates_journal { get { return "fenladex_eol_entrytemplates_journal"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplates_journal_type { get { return "fenladex_eol_entrytemplates_journal_type"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplates_note { get { return "fenladex_eol_entrytemplates_note"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplates_payment_condition { get { return "fenladex_eol_entrytemplates_payment_condition"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplates_reversal { get { return "fenladex_eol_entrytemplates_reversal"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransaction { get { return "fenladex_eol_entrytemplatetransaction"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions { get { return "fenladex_eol_entrytemplatetransactions"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions_account { get { return "fenladex_eol_entrytemplatetransactions_account"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions_amount { get { return "fenladex_eol_entrytemplatetransactions_amount"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions_currency { get { return "fenladex_eol_entrytemplatetransactions_currency"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions_description { get { return "fenladex_eol_entrytemplatetransactions_description"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions_document { get { return "fenladex_eol_entrytemplatetransactions_document"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions_entry { get { return "fenladex_eol_entrytemplatetransactions_entry"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions_entry_date { get { return "fenladex_eol_entrytemplatetransactions_entry_date"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions_entry_template { get { return "fenladex_eol_entrytemplatetransactions_entry_template"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions_fin_year { get { return "fenladex_eol_entrytemplatetransactions_fin_year"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions_journal { get { return "fenladex_eol_entrytemplatetransactions_journal"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions_order_number { get { return "fenladex_eol_entrytemplatetransactions_order_number"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions_payment_reference { get { return "fenladex_eol_entrytemplatetransactions_payment_reference"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions_status { get { return "fenladex_eol_entrytemplatetransactions_status"; } }
        /// <inheritdoc/>
        public string fenladex_eol_entrytemplatetransactions_your_ref { get { return "fenladex_eol_entrytemplatetransactions_your_ref"; } }
        /// <inheritdoc/>
        public string fenladex_eol_exchangerates { get { return "fenladex_eol_exchangerates"; } }
        /// <inheritdoc/>
        public string fenladex_eol_exchangerates_administration_currency { get { return "fenladex_eol_exchangerates_administration_currency"; } }
        /// <inheritdoc/>
        public string fenladex_eol_exchangerates_date { get { return "fenladex_eol_exchangerates_date"; } }
        /// <inheritdoc/>
        public string fenladex_eol_exchangerates_foreign_currency { get { return "fenladex_eol_exchangerates_foreign_currency"; } }
        /// <inheritdoc/>
        public string fenladex_eol_exchangerates_rate { get { return "fenladex_eol_exchangerates_rate"; } }
        /// <inheritdoc/>
        public string fenladex_eol_financial_period { get { return "fenladex_eol_financial_period"; } }
        /// <inheritdoc/>
        public string fenladex_eol_financial_periods { get { return "fenladex_eol_financial_periods"; } }
        /// <inheritdoc/>
        public string fenladex_eol_finishedassemblies { get { return "fenladex_eol_finishedassemblies"; } }
        /// <inheritdoc/>
        public string fenladex_eol_finishedassemblies_assembly_date { get { return "fenladex_eol_finishedassemblies_assembly_date"; } }
        /// <inheritdoc/>
        public string fenladex_eol_finishedassemblies_assemblynumber { get { return "fenladex_eol_finishedassemblies_assemblynumber"; } }
        /// <inheritdoc/>
        public string fenladex_eol_finishedassemblies_ordernumber { get { return "fenladex_eol_finishedassemblies_ordernumber"; } }
        /// <inheritdoc/>
        public string fenladex_eol_finishedassemblies_quantity { get { return "fenladex_eol_finishedassemblies_quantity"; } }
        /// <inheritdoc/>
        public string fenladex_eol_finishedassembly { get { return "fenladex_eol_finishedassembly"; } }
        /// <inheritdoc/>
        public string fenladex_eol_general_ledger_account { get { return "fenladex_eol_general_ledger_account"; } }
        /// <inheritdoc/>
        public string fenladex_eol_general_ledger_account_classification { get { return "fenladex_eol_general_ledger_account_classification"; } }
        /// <inheritdoc/>
        public string fenladex_eol_general_ledger_account_classifications { get { return "fenladex_eol_general_ledger_account_classifications"; } }
        /// <inheritdoc/>
        public string fenladex_eol_general_ledger_accounts { get { return "fenladex_eol_general_ledger_accounts"; } }
        /// <inheritdoc/>
        public string fenladex_eol_general_ledger_classification { get { return "fenladex_eol_general_ledger_classification"; } }
        /// <inheritdoc/>
        public string fenladex_eol_general_ledger_classifications { get { return "fenladex_eol_general_ledger_classifications"; } }
        /// <inheritdoc/>
        public string fenladex_eol_general_ledger_transaction { get { return "fenladex_eol_general_ledger_transaction"; } }
        /// <inheritdoc/>
        public string fenladex_eol_general_ledger_transactions { get { return "fenladex_eol_general_ledger_transactions"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccount { get { return "fenladex_eol_glaccount"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccount_categories { get { return "fenladex_eol_glaccount_categories"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccount_categories_code { get { return "fenladex_eol_glaccount_categories_code"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccountcategories_code { get { return "fenladex_eol_glaccountcategories_code"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccount_categories_description { get { return "fenladex_eol_glaccount_categories_description"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccountcategories_description { get { return "fenladex_eol_glaccountcategories_description"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccountcategories_glaccount_category_name { get { return "fenladex_eol_glaccountcategories_glaccount_category_name"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccount_categories_number { get { return "fenladex_eol_glaccount_categories_number"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccountcategories_number { get { return "fenladex_eol_glaccountcategories_number"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccount_category { get { return "fenladex_eol_glaccount_category"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccountclassifications_code { get { return "fenladex_eol_glaccountclassifications_code"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccountclassifications_description { get { return "fenladex_eol_glaccountclassifications_description"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccountclassifications_glaccount_category { get { return "fenladex_eol_glaccountclassifications_glaccount_category"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccountclassifications_glclassification { get { return "fenladex_eol_glaccountclassifications_glclassification"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccountclassifications_main { get { return "fenladex_eol_glaccountclassifications_main"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts { get { return "fenladex_eol_glaccounts"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_balance_side { get { return "fenladex_eol_glaccounts_balance_side"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_balance_type { get { return "fenladex_eol_glaccounts_balance_type"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_belco_tax_type { get { return "fenladex_eol_glaccounts_belco_tax_type"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_blocked { get { return "fenladex_eol_glaccounts_blocked"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_code { get { return "fenladex_eol_glaccounts_code"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_compress { get { return "fenladex_eol_glaccounts_compress"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_costcenter { get { return "fenladex_eol_glaccounts_costcenter"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_costcenter_links { get { return "fenladex_eol_glaccounts_costcenter_links"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_costunit { get { return "fenladex_eol_glaccounts_costunit"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_costunit_links { get { return "fenladex_eol_glaccounts_costunit_links"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_datev_automatic_vat { get { return "fenladex_eol_glaccounts_datev_automatic_vat"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_description { get { return "fenladex_eol_glaccounts_description"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_expense_non_deductible_percentage { get { return "fenladex_eol_glaccounts_expense_non_deductible_percentage"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_glaccount_category { get { return "fenladex_eol_glaccounts_glaccount_category"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_glclassification_links { get { return "fenladex_eol_glaccounts_glclassification_links"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_is_variable_vatnon_deductible_percentage { get { return "fenladex_eol_glaccounts_is_variable_vatnon_deductible_percentage"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_matching { get { return "fenladex_eol_glaccounts_matching"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_private_glaccount { get { return "fenladex_eol_glaccounts_private_glaccount"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_private_percentage { get { return "fenladex_eol_glaccounts_private_percentage"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_reporting_code { get { return "fenladex_eol_glaccounts_reporting_code"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_revalue_currency { get { return "fenladex_eol_glaccounts_revalue_currency"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_search_code { get { return "fenladex_eol_glaccounts_search_code"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_type { get { return "fenladex_eol_glaccounts_type"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_use_costcenter { get { return "fenladex_eol_glaccounts_use_costcenter"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_use_costunit { get { return "fenladex_eol_glaccounts_use_costunit"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_vat { get { return "fenladex_eol_glaccounts_vat"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_vatglaccount_type { get { return "fenladex_eol_glaccounts_vatglaccount_type"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_vatnon_deductible_glaccount { get { return "fenladex_eol_glaccounts_vatnon_deductible_glaccount"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_vatnon_deductible_percentage { get { return "fenladex_eol_glaccounts_vatnon_deductible_percentage"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_vat_system { get { return "fenladex_eol_glaccounts_vat_system"; } }
        /// <inheritdoc/>
        public string fenladex_eol_glaccounts_xbrl { get { return "fenladex_eol_glaccounts_xbrl"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_account { get { return "fenladex_eol_gltransactions_account"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_closing_balance { get { return "fenladex_eol_gltransactions_closing_balance"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_date { get { return "fenladex_eol_gltransactions_date"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_description { get { return "fenladex_eol_gltransactions_description"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_document { get { return "fenladex_eol_gltransactions_document"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_entry { get { return "fenladex_eol_gltransactions_entry"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_external_links { get { return "fenladex_eol_gltransactions_external_links"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_fin_period { get { return "fenladex_eol_gltransactions_fin_period"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_fin_year { get { return "fenladex_eol_gltransactions_fin_year"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_gltransaction_line { get { return "fenladex_eol_gltransactions_gltransaction_line"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_journal { get { return "fenladex_eol_gltransactions_journal"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_opening_balance { get { return "fenladex_eol_gltransactions_opening_balance"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_payment_condition { get { return "fenladex_eol_gltransactions_payment_condition"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_payment_terms { get { return "fenladex_eol_gltransactions_payment_terms"; } }
        /// <inheritdoc/>
        public string fenladex_eol_gltransactions_transaction_type { get { return "fenladex_eol_gltransactions_transaction_type"; } }
        /// <inheritdoc/>
        public string fenladex_eol_hrmsubscription { get { return "fenladex_eol_hrmsubscription"; } }
        /// <inheritdoc/>
        public string fenladex_eol_hrmsubscriptions { get { return "fenladex_eol_hrmsubscriptions"; } }
        /// <inheritdoc/>
        public string fenladex_eol_hrmsubscriptions_company_data { get { return "fenladex_eol_hrmsubscriptions_company_data"; } }
        /// <inheritdoc/>
        public string fenladex_eol_hrmsubscriptions_contract_data { get { return "fenladex_eol_hrmsubscriptions_contract_data"; } }
        /// <inheritdoc/>
        public string fenladex_eol_hrmsubscriptions_general_data { get { return "fenladex_eol_hrmsubscriptions_general_data"; } }
        /// <inheritdoc/>
        public string fenladex_eol_hrmsubscriptions_login_data { get { return "fenladex_eol_hrmsubscriptions_login_data"; } }
        /// <inheritdoc/>
        public string fenladex_eol_hrmsubscriptions_personal_data { get { return "fenladex_eol_hrmsubscriptions_personal_data"; } }
        /// <inheritdoc/>
        public string fenladex_eol_indicator { get { return "fenladex_eol_indicator"; } }
        /// <inheritdoc/>
        public string fenladex_eol_indicators { get { return "fenladex_eol_indicators"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices { get { return "fenladex_eol_invoices"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_contact { get { return "fenladex_eol_invoices_contact"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_ddmandate { get { return "fenladex_eol_invoices_ddmandate"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_deliver_to { get { return "fenladex_eol_invoices_deliver_to"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_delivery_address { get { return "fenladex_eol_invoices_delivery_address"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_description { get { return "fenladex_eol_invoices_description"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_document { get { return "fenladex_eol_invoices_document"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_due_date { get { return "fenladex_eol_invoices_due_date"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_entry_discount { get { return "fenladex_eol_invoices_entry_discount"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_foreign_amount { get { return "fenladex_eol_invoices_foreign_amount"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_invoice_date { get { return "fenladex_eol_invoices_invoice_date"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_invoice_line { get { return "fenladex_eol_invoices_invoice_line"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_invoicenumber { get { return "fenladex_eol_invoices_invoicenumber"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_invoice_to { get { return "fenladex_eol_invoices_invoice_to"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_journal { get { return "fenladex_eol_invoices_journal"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_notes { get { return "fenladex_eol_invoices_notes"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_order_date { get { return "fenladex_eol_invoices_order_date"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_ordered_by { get { return "fenladex_eol_invoices_ordered_by"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_ordernumber { get { return "fenladex_eol_invoices_ordernumber"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_payment_condition { get { return "fenladex_eol_invoices_payment_condition"; } }
        /// <inheritdoc/>
        public string fenladex_eol_invoices_sales_person { get { return "fenladex_eol_invoices_sales_person"; } }
   }
}
