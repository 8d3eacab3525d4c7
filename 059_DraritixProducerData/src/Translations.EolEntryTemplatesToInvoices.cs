/*
 * Exposes part of the partial Translations class as a long run of read-only string properties,
 * grouped by name prefix for entry templates, exchange rates, financial periods, finished
 * assemblies, general ledger accounts, classifications and transactions, HRM subscriptions,
 * indicators and invoices. Every property here follows the same path: it passes its own integer
 * literal to EmbeddedStringReader.ReadString, hands the returned string to GetTranslation, and
 * returns that result. No field or cache is declared in this part, so any state lives in
 * EmbeddedStringReader or in GetTranslation, which comes from TranslationsBase or another part of
 * this class. The properties do not depend on one another, so callers may read them in any order.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	public partial class Translations : TranslationsBase
	{
		/// <summary>
		/// Each getter is expression-bodied, so the read and the lookup run again on every access
		/// rather than once when the object is built; a caller reading a label inside a loop
		/// repeats both calls each time. For example, reading fenladex_eol_entrytemplates calls
		/// ReadString(125954) and returns GetTranslation of the string that comes back.
		/// </summary>
		public string fenladex_eol_entrytemplates => GetTranslation(EmbeddedStringReader.ReadString(125954));
		public string fenladex_eol_entrytemplates_blocked => GetTranslation(EmbeddedStringReader.ReadString(126015));
		public string fenladex_eol_entrytemplates_code => GetTranslation(EmbeddedStringReader.ReadString(126092));
		public string fenladex_eol_entrytemplates_currency => GetTranslation(EmbeddedStringReader.ReadString(126163));
		public string fenladex_eol_entrytemplates_description => GetTranslation(EmbeddedStringReader.ReadString(126242));
		/// <summary>
		/// The entry_template_line label belongs to the entrytemplates prefix, while the
		/// transaction labels below use a separate prefix with its own arguments, so the two groups
		/// are read independently.
		/// </summary>
		public string fenladex_eol_entrytemplates_entry_template_line => GetTranslation(EmbeddedStringReader.ReadString(126327));
		public string fenladex_eol_entrytemplates_journal => GetTranslation(EmbeddedStringReader.ReadString(126428));
		public string fenladex_eol_entrytemplates_journal_type => GetTranslation(EmbeddedStringReader.ReadString(126505));
		public string fenladex_eol_entrytemplates_note => GetTranslation(EmbeddedStringReader.ReadString(126592));
		public string fenladex_eol_entrytemplates_payment_condition => GetTranslation(EmbeddedStringReader.ReadString(126663));
		public string fenladex_eol_entrytemplates_reversal => GetTranslation(EmbeddedStringReader.ReadString(126760));
		/// <summary>
		/// The singular entrytemplatetransaction and plural entrytemplatetransactions are two
		/// separate properties passing 126839 and 126920. Nothing in this code chooses between them
		/// by count, so a caller must pick the form it needs.
		/// </summary>
		public string fenladex_eol_entrytemplatetransaction => GetTranslation(EmbeddedStringReader.ReadString(126839));
		public string fenladex_eol_entrytemplatetransactions => GetTranslation(EmbeddedStringReader.ReadString(126920));
		/// <summary>
		/// The entrytemplatetransactions labels from _account through _your_ref pass arguments that
		/// rise down the list from 127003 to 128346, and no two of them pass the same argument. Two
		/// properties given one argument would hand GetTranslation the same input and return the
		/// same result.
		/// </summary>
		public string fenladex_eol_entrytemplatetransactions_account => GetTranslation(EmbeddedStringReader.ReadString(127003));
		public string fenladex_eol_entrytemplatetransactions_amount => GetTranslation(EmbeddedStringReader.ReadString(127102));
		public string fenladex_eol_entrytemplatetransactions_currency => GetTranslation(EmbeddedStringReader.ReadString(127199));
		public string fenladex_eol_entrytemplatetransactions_description => GetTranslation(EmbeddedStringReader.ReadString(127300));
		public string fenladex_eol_entrytemplatetransactions_document => GetTranslation(EmbeddedStringReader.ReadString(127407));
		public string fenladex_eol_entrytemplatetransactions_entry => GetTranslation(EmbeddedStringReader.ReadString(127508));
		/// <summary>
		/// entry_date and entry_template both extend the _entry name, yet each passes its own
		/// argument (127603 and 127708), so changing one leaves the others unaffected.
		/// </summary>
		public string fenladex_eol_entrytemplatetransactions_entry_date => GetTranslation(EmbeddedStringReader.ReadString(127603));
		public string fenladex_eol_entrytemplatetransactions_entry_template => GetTranslation(EmbeddedStringReader.ReadString(127708));
		public string fenladex_eol_entrytemplatetransactions_fin_year => GetTranslation(EmbeddedStringReader.ReadString(127821));
		public string fenladex_eol_entrytemplatetransactions_journal => GetTranslation(EmbeddedStringReader.ReadString(127922));
		public string fenladex_eol_entrytemplatetransactions_order_number => GetTranslation(EmbeddedStringReader.ReadString(128021));
		public string fenladex_eol_entrytemplatetransactions_payment_reference => GetTranslation(EmbeddedStringReader.ReadString(128130));
		public string fenladex_eol_entrytemplatetransactions_status => GetTranslation(EmbeddedStringReader.ReadString(128249));
		public string fenladex_eol_entrytemplatetransactions_your_ref => GetTranslation(EmbeddedStringReader.ReadString(128346));
		/// <summary>
		/// The exchange rate group starts here. As with every property in this part there is no
		/// setter, so the text a caller sees can change only through what ReadString or
		/// GetTranslation returns, never by assignment.
		/// </summary>
		public string fenladex_eol_exchangerates => GetTranslation(EmbeddedStringReader.ReadString(128447));
		public string fenladex_eol_exchangerates_administration_currency => GetTranslation(EmbeddedStringReader.ReadString(128506));
		public string fenladex_eol_exchangerates_date => GetTranslation(EmbeddedStringReader.ReadString(128613));
		public string fenladex_eol_exchangerates_foreign_currency => GetTranslation(EmbeddedStringReader.ReadString(128682));
		public string fenladex_eol_exchangerates_rate => GetTranslation(EmbeddedStringReader.ReadString(128775));
		/// <summary>
		/// financial_period and financial_periods are a singular and plural pair read through
		/// 128844 and 128909; as with the other pairs, selecting the form is left to the caller.
		/// </summary>
		public string fenladex_eol_financial_period => GetTranslation(EmbeddedStringReader.ReadString(128844));
		public string fenladex_eol_financial_periods => GetTranslation(EmbeddedStringReader.ReadString(128909));
		/// <summary>
		/// The finished assembly group lists its plural name first and its singular,
		/// fenladex_eol_finishedassembly, after the field labels. The members are still independent
		/// properties, so their order in this file has no effect on what they return.
		/// </summary>
		public string fenladex_eol_finishedassemblies => GetTranslation(EmbeddedStringReader.ReadString(128976));
		public string fenladex_eol_finishedassemblies_assembly_date => GetTranslation(EmbeddedStringReader.ReadString(129045));
		public string fenladex_eol_finishedassemblies_assemblynumber => GetTranslation(EmbeddedStringReader.ReadString(129142));
		public string fenladex_eol_finishedassemblies_ordernumber => GetTranslation(EmbeddedStringReader.ReadString(129241));
		public string fenladex_eol_finishedassemblies_quantity => GetTranslation(EmbeddedStringReader.ReadString(129334));
		public string fenladex_eol_finishedassembly => GetTranslation(EmbeddedStringReader.ReadString(129421));
		/// <summary>
		/// The general_ledger_* names and the shorter glaccount* and gltransactions* names further
		/// down are distinct properties with distinct arguments. A caller bound to one spelling
		/// gets its text only through that property's argument.
		/// </summary>
		public string fenladex_eol_general_ledger_account => GetTranslation(EmbeddedStringReader.ReadString(129486));
		public string fenladex_eol_general_ledger_account_classification => GetTranslation(EmbeddedStringReader.ReadString(129563));
		public string fenladex_eol_general_ledger_account_classifications => GetTranslation(EmbeddedStringReader.ReadString(129670));
		public string fenladex_eol_general_ledger_accounts => GetTranslation(EmbeddedStringReader.ReadString(129779));
		public string fenladex_eol_general_ledger_classification => GetTranslation(EmbeddedStringReader.ReadString(129858));
		public string fenladex_eol_general_ledger_classifications => GetTranslation(EmbeddedStringReader.ReadString(129949));
		public string fenladex_eol_general_ledger_transaction => GetTranslation(EmbeddedStringReader.ReadString(130042));
		public string fenladex_eol_general_ledger_transactions => GetTranslation(EmbeddedStringReader.ReadString(130127));
		/// <summary>
		/// The glaccount_categories and glaccountcategories prefixes both appear from here on.
		/// Properties whose names differ only by that underscore still pass different arguments;
		/// for example, _code passes 130338 under one spelling and 130421 under the other.
		/// </summary>
		public string fenladex_eol_glaccount => GetTranslation(EmbeddedStringReader.ReadString(130214));
		public string fenladex_eol_glaccount_categories => GetTranslation(EmbeddedStringReader.ReadString(130265));
		public string fenladex_eol_glaccount_categories_code => GetTranslation(EmbeddedStringReader.ReadString(130338));
		/// <summary>
		/// Renaming or removing one of these near-identical properties affects only callers of that
		/// exact spelling, because the compiler binds each call to one name and its own ReadString
		/// argument.
		/// </summary>
		public string fenladex_eol_glaccountcategories_code => GetTranslation(EmbeddedStringReader.ReadString(130421));
		public string fenladex_eol_glaccount_categories_description => GetTranslation(EmbeddedStringReader.ReadString(130502));
		public string fenladex_eol_glaccountcategories_description => GetTranslation(EmbeddedStringReader.ReadString(130599));
		/// <summary>
		/// glaccount_category_name exists only under the glaccountcategories prefix, with no
		/// matching member under glaccount_categories in this part.
		/// </summary>
		public string fenladex_eol_glaccountcategories_glaccount_category_name => GetTranslation(EmbeddedStringReader.ReadString(130694));
		public string fenladex_eol_glaccount_categories_number => GetTranslation(EmbeddedStringReader.ReadString(130813));
		public string fenladex_eol_glaccountcategories_number => GetTranslation(EmbeddedStringReader.ReadString(130900));
		public string fenladex_eol_glaccount_category => GetTranslation(EmbeddedStringReader.ReadString(130985));
		/// <summary>
		/// The glaccountclassifications labels pass arguments from 131054 to 131484. Their
		/// glaccount_category member (131250) is a different property from the standalone
		/// glaccount_category above (130985) and from the one in the glaccounts group below.
		/// </summary>
		public string fenladex_eol_glaccountclassifications_code => GetTranslation(EmbeddedStringReader.ReadString(131054));
		public string fenladex_eol_glaccountclassifications_description => GetTranslation(EmbeddedStringReader.ReadString(131145));
		public string fenladex_eol_glaccountclassifications_glaccount_category => GetTranslation(EmbeddedStringReader.ReadString(131250));
		public string fenladex_eol_glaccountclassifications_glclassification => GetTranslation(EmbeddedStringReader.ReadString(131369));
		public string fenladex_eol_glaccountclassifications_main => GetTranslation(EmbeddedStringReader.ReadString(131484));
		/// <summary>
		/// fenladex_eol_glaccounts opens the largest group in this part, running through
		/// fenladex_eol_glaccounts_xbrl. Each member is read separately, so showing many of these
		/// labels at once costs one ReadString and one GetTranslation call per property.
		/// </summary>
		public string fenladex_eol_glaccounts => GetTranslation(EmbeddedStringReader.ReadString(131575));
		public string fenladex_eol_glaccounts_balance_side => GetTranslation(EmbeddedStringReader.ReadString(131628));
		public string fenladex_eol_glaccounts_balance_type => GetTranslation(EmbeddedStringReader.ReadString(131707));
		public string fenladex_eol_glaccounts_belco_tax_type => GetTranslation(EmbeddedStringReader.ReadString(131786));
		public string fenladex_eol_glaccounts_blocked => GetTranslation(EmbeddedStringReader.ReadString(131869));
		public string fenladex_eol_glaccounts_code => GetTranslation(EmbeddedStringReader.ReadString(131938));
		public string fenladex_eol_glaccounts_compress => GetTranslation(EmbeddedStringReader.ReadString(132001));
		public string fenladex_eol_glaccounts_costcenter => GetTranslation(EmbeddedStringReader.ReadString(132072));
		public string fenladex_eol_glaccounts_costcenter_links => GetTranslation(EmbeddedStringReader.ReadString(132147));
		public string fenladex_eol_glaccounts_costunit => GetTranslation(EmbeddedStringReader.ReadString(132234));
		public string fenladex_eol_glaccounts_costunit_links => GetTranslation(EmbeddedStringReader.ReadString(132305));
		public string fenladex_eol_glaccounts_datev_automatic_vat => GetTranslation(EmbeddedStringReader.ReadString(132388));
		public string fenladex_eol_glaccounts_description => GetTranslation(EmbeddedStringReader.ReadString(132481));
		public string fenladex_eol_glaccounts_expense_non_deductible_percentage => GetTranslation(EmbeddedStringReader.ReadString(132558));
		/// <summary>
		/// fenladex_eol_glaccounts_glaccount_category passes 132679, so it is read separately from
		/// the standalone and classification variants that carry similar names.
		/// </summary>
		public string fenladex_eol_glaccounts_glaccount_category => GetTranslation(EmbeddedStringReader.ReadString(132679));
		public string fenladex_eol_glaccounts_glclassification_links => GetTranslation(EmbeddedStringReader.ReadString(132770));
		/// <summary>
		/// The long is_variable_vatnon_deductible_percentage name is still an ordinary property;
		/// its length affects only the name callers must spell, and the getter works like every
		/// other one here.
		/// </summary>
		public string fenladex_eol_glaccounts_is_variable_vatnon_deductible_percentage => GetTranslation(EmbeddedStringReader.ReadString(132869));
		public string fenladex_eol_glaccounts_matching => GetTranslation(EmbeddedStringReader.ReadString(133005));
		public string fenladex_eol_glaccounts_private_glaccount => GetTranslation(EmbeddedStringReader.ReadString(133076));
		public string fenladex_eol_glaccounts_private_percentage => GetTranslation(EmbeddedStringReader.ReadString(133165));
		public string fenladex_eol_glaccounts_reporting_code => GetTranslation(EmbeddedStringReader.ReadString(133256));
		public string fenladex_eol_glaccounts_revalue_currency => GetTranslation(EmbeddedStringReader.ReadString(133339));
		public string fenladex_eol_glaccounts_search_code => GetTranslation(EmbeddedStringReader.ReadString(133426));
		public string fenladex_eol_glaccounts_type => GetTranslation(EmbeddedStringReader.ReadString(133503));
		public string fenladex_eol_glaccounts_use_costcenter => GetTranslation(EmbeddedStringReader.ReadString(133566));
		public string fenladex_eol_glaccounts_use_costunit => GetTranslation(EmbeddedStringReader.ReadString(133649));
		public string fenladex_eol_glaccounts_vat => GetTranslation(EmbeddedStringReader.ReadString(133728));
		public string fenladex_eol_glaccounts_vatglaccount_type => GetTranslation(EmbeddedStringReader.ReadString(133789));
		/// <summary>
		/// vatnon_deductible_glaccount and vatnon_deductible_percentage share a prefix but pass
		/// 133878 and 133987, so each has its own text.
		/// </summary>
		public string fenladex_eol_glaccounts_vatnon_deductible_glaccount => GetTranslation(EmbeddedStringReader.ReadString(133878));
		public string fenladex_eol_glaccounts_vatnon_deductible_percentage => GetTranslation(EmbeddedStringReader.ReadString(133987));
		public string fenladex_eol_glaccounts_vat_system => GetTranslation(EmbeddedStringReader.ReadString(134098));
		public string fenladex_eol_glaccounts_xbrl => GetTranslation(EmbeddedStringReader.ReadString(134173));
		/// <summary>
		/// Worked trace: reading fenladex_eol_gltransactions_opening_balance calls
		/// ReadString(135143), passes that string to GetTranslation and returns the result, while
		/// closing_balance does the same with 134313.
		/// </summary>
		public string fenladex_eol_gltransactions_account => GetTranslation(EmbeddedStringReader.ReadString(134236));
		public string fenladex_eol_gltransactions_closing_balance => GetTranslation(EmbeddedStringReader.ReadString(134313));
		public string fenladex_eol_gltransactions_date => GetTranslation(EmbeddedStringReader.ReadString(134406));
		public string fenladex_eol_gltransactions_description => GetTranslation(EmbeddedStringReader.ReadString(134477));
		public string fenladex_eol_gltransactions_document => GetTranslation(EmbeddedStringReader.ReadString(134562));
		public string fenladex_eol_gltransactions_entry => GetTranslation(EmbeddedStringReader.ReadString(134641));
		public string fenladex_eol_gltransactions_external_links => GetTranslation(EmbeddedStringReader.ReadString(134714));
		public string fenladex_eol_gltransactions_fin_period => GetTranslation(EmbeddedStringReader.ReadString(134805));
		public string fenladex_eol_gltransactions_fin_year => GetTranslation(EmbeddedStringReader.ReadString(134888));
		public string fenladex_eol_gltransactions_gltransaction_line => GetTranslation(EmbeddedStringReader.ReadString(134967));
		public string fenladex_eol_gltransactions_journal => GetTranslation(EmbeddedStringReader.ReadString(135066));
		public string fenladex_eol_gltransactions_opening_balance => GetTranslation(EmbeddedStringReader.ReadString(135143));
		/// <summary>
		/// payment_condition and payment_terms in this group are separate properties (135236 and
		/// 135333), and both are also separate from the payment_condition members of the
		/// entrytemplates and invoices groups.
		/// </summary>
		public string fenladex_eol_gltransactions_payment_condition => GetTranslation(EmbeddedStringReader.ReadString(135236));
		public string fenladex_eol_gltransactions_payment_terms => GetTranslation(EmbeddedStringReader.ReadString(135333));
		public string fenladex_eol_gltransactions_transaction_type => GetTranslation(EmbeddedStringReader.ReadString(135422));
		/// <summary>
		/// The HRM subscription group pairs a singular and a plural name with five section labels,
		/// from company_data to personal_data, each read through its own argument.
		/// </summary>
		public string fenladex_eol_hrmsubscription => GetTranslation(EmbeddedStringReader.ReadString(135517));
		public string fenladex_eol_hrmsubscriptions => GetTranslation(EmbeddedStringReader.ReadString(135580));
		public string fenladex_eol_hrmsubscriptions_company_data => GetTranslation(EmbeddedStringReader.ReadString(135645));
		public string fenladex_eol_hrmsubscriptions_contract_data => GetTranslation(EmbeddedStringReader.ReadString(135736));
		public string fenladex_eol_hrmsubscriptions_general_data => GetTranslation(EmbeddedStringReader.ReadString(135829));
		public string fenladex_eol_hrmsubscriptions_login_data => GetTranslation(EmbeddedStringReader.ReadString(135920));
		public string fenladex_eol_hrmsubscriptions_personal_data => GetTranslation(EmbeddedStringReader.ReadString(136007));
		/// <summary>
		/// indicator and indicators form another singular and plural pair, passing 136100 and
		/// 136151.
		/// </summary>
		public string fenladex_eol_indicator => GetTranslation(EmbeddedStringReader.ReadString(136100));
		public string fenladex_eol_indicators => GetTranslation(EmbeddedStringReader.ReadString(136151));
		/// <summary>
		/// The invoice group runs to the end of this part, with arguments from 136204 up to 137545.
		/// Its field labels sit beside the bare fenladex_eol_invoices name but do not depend on it.
		/// </summary>
		public string fenladex_eol_invoices => GetTranslation(EmbeddedStringReader.ReadString(136204));
		public string fenladex_eol_invoices_contact => GetTranslation(EmbeddedStringReader.ReadString(136253));
		public string fenladex_eol_invoices_ddmandate => GetTranslation(EmbeddedStringReader.ReadString(136318));
		public string fenladex_eol_invoices_deliver_to => GetTranslation(EmbeddedStringReader.ReadString(136387));
		public string fenladex_eol_invoices_delivery_address => GetTranslation(EmbeddedStringReader.ReadString(136458));
		public string fenladex_eol_invoices_description => GetTranslation(EmbeddedStringReader.ReadString(136541));
		public string fenladex_eol_invoices_document => GetTranslation(EmbeddedStringReader.ReadString(136614));
		public string fenladex_eol_invoices_due_date => GetTranslation(EmbeddedStringReader.ReadString(136681));
		public string fenladex_eol_invoices_entry_discount => GetTranslation(EmbeddedStringReader.ReadString(136748));
		public string fenladex_eol_invoices_foreign_amount => GetTranslation(EmbeddedStringReader.ReadString(136827));
		public string fenladex_eol_invoices_invoice_date => GetTranslation(EmbeddedStringReader.ReadString(136906));
		public string fenladex_eol_invoices_invoice_line => GetTranslation(EmbeddedStringReader.ReadString(136981));
		/// <summary>
		/// invoicenumber and ordernumber are written without an inner underscore while invoice_date
		/// and order_date keep one, so callers must use each name exactly as declared.
		/// </summary>
		public string fenladex_eol_invoices_invoicenumber => GetTranslation(EmbeddedStringReader.ReadString(137056));
		public string fenladex_eol_invoices_invoice_to => GetTranslation(EmbeddedStringReader.ReadString(137133));
		public string fenladex_eol_invoices_journal => GetTranslation(EmbeddedStringReader.ReadString(137204));
		public string fenladex_eol_invoices_notes => GetTranslation(EmbeddedStringReader.ReadString(137269));
		public string fenladex_eol_invoices_order_date => GetTranslation(EmbeddedStringReader.ReadString(137330));
		public string fenladex_eol_invoices_ordered_by => GetTranslation(EmbeddedStringReader.ReadString(137401));
		public string fenladex_eol_invoices_ordernumber => GetTranslation(EmbeddedStringReader.ReadString(137472));
		/// <summary>
		/// This is the last property of this part. A property added after it needs an argument no
		/// other property passes; reusing an existing argument would give GetTranslation the same
		/// input as that property.
		/// </summary>
		public string fenladex_eol_invoices_payment_condition => GetTranslation(EmbeddedStringReader.ReadString(137545));
	}
}
