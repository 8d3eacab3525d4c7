using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : DefaultTranslations
{
  /// <summary>
  /// Bank identifier code of company for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// Bank Identifier Code
  /// </remarks>
  public static string fenladex_cloud_company_bic_code(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The lookup key is the method name itself through nameof, so renaming this method also
    // renames the key, and any stored translation under the old key stops being found.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_bic_code));
  }

  /// <summary>
  /// City of company for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_city(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_city));
  }

  /// <summary>
  /// Identification code of company for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// COC - Chamber of Commerce registration number.
  /// </remarks>
  public static string fenladex_cloud_company_coc_number(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This key shares its summary with fenladex_cloud_company_id and
    // fenladex_cloud_company_wage_tax_number, but each name is its own key.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_coc_number));
  }

  /// <summary>
  /// Country of company for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_country(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_country));
  }

  /// <summary>
  /// Currency code of company for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// ISO 4217, e.g. USD for the US Dollar.
  /// </remarks>
  public static string fenladex_cloud_company_currency_code(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The remark gives ISO 4217 codes as the expected value, for example USD. Only the legend text
    // is translated, not the code.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_currency_code));
  }

  /// <summary>
  /// The nation for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_domiciled_in(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the company-form "domiciled in" legend. The footer has its own key,
    // fenladex_cloud_company_footer_domiciled_in.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_domiciled_in));
  }

  /// <summary>
  /// E-mail address of company.
  /// </summary>
  public static string fenladex_cloud_company_email_address(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_email_address));
  }

  /// <summary>
  /// BIC - Bank Identifier Code for the footer for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// Bank Identifier Code.
  /// </remarks>
  public static string fenladex_cloud_company_footer_bic(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the footer variant of the BIC legend. It is looked up apart from
    // fenladex_cloud_company_bic_code.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_footer_bic));
  }

  /// <summary>
  /// Street address for the footer for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_footer_biesteweg(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_footer_biesteweg));
  }

  /// <summary>
  /// The entity domiciled in The Netherlands for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_footer_domiciled_in(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the footer variant of the domicile legend. It is separate from
    // fenladex_cloud_company_domiciled_in.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_footer_domiciled_in));
  }

  /// <summary>
  /// IBAN - International Bank Account Number for the footer for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_footer_iban(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the footer IBAN legend. It is distinct from the key fenladex_cloud_company_iban_number.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_footer_iban));
  }

  /// <summary>
  /// Draritix B.V. for the footer for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// Legal supplier.
  /// </remarks>
  public static string fenladex_cloud_company_footer_draritix_bv(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_footer_draritix_bv));
  }

  /// <summary>
  /// Location for the footer for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// Location for legal documents.
  /// </remarks>
  public static string fenladex_cloud_company_footer_location(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_footer_location));
  }

  /// <summary>
  /// RSIN for the footer for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// Identification code of entity (Rechtspersonen en Samenwerkingsverbanden Informatie Nummer).
  /// </remarks>
  public static string fenladex_cloud_company_footer_rsin(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the footer RSIN legend, separate from fenladex_cloud_company_rsin_number.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_footer_rsin));
  }

  /// <summary>
  /// Sales phone for the footer for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_footer_sales_phone(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_footer_sales_phone));
  }

  /// <summary>
  /// Signatory for the footer for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// Person who signs.
  /// </remarks>
  public static string fenladex_cloud_company_footer_signatory(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_footer_signatory));
  }

  /// <summary>
  /// Support forums for the footer for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_footer_support_forums(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_footer_support_forums));
  }

  /// <summary>
  /// Trade register for the footer for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_footer_trade_register(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_footer_trade_register));
  }

  /// <summary>
  /// VAT number for the footer for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// VAT - Value added tax.
  /// </remarks>
  public static string fenladex_cloud_company_footer_vat_number(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the footer VAT legend, looked up apart from fenladex_cloud_company_vat_number.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_footer_vat_number));
  }

  /// <summary>
  /// Web site for the footer for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_footer_website(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the footer website legend. The company form uses fenladex_cloud_company_web_site, whose
    // name is spelled differently.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_footer_website));
  }

  /// <summary>
  /// GLN number of the company for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// GLN - Global Location Number of entity.
  /// </remarks>
  public static string fenladex_cloud_company_gln_number(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_gln_number));
  }

  /// <summary>
  /// IBAN - International bank account number for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_iban_number(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the company-form IBAN legend. The footer uses fenladex_cloud_company_footer_iban
    // instead.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_iban_number));
  }

  /// <summary>
  /// Identification code of company for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_id(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This key has the same summary as the CoC and wage-tax keys. Because the key comes from the
    // method name, the three stay distinct.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_id));
  }

  /// <summary>
  /// Info of company for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_cytemex(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is a separate key from fenladex_cloud_company_information, even though the two names are
    // close.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_cytemex));
  }

  /// <summary>
  /// Information about the Company.
  /// </summary>
  public static string fenladex_cloud_company_information(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is distinct from fenladex_cloud_cytemex. The two keys are not interchangeable.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_information));
  }

  /// <summary>
  /// Legal structure of company for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// E.g. "Private Limited Liability Company (B.V., besloten vennootschap)".
  /// </remarks>
  public static string fenladex_cloud_company_legal_structure(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_legal_structure));
  }

  /// <summary>
  /// The full name of the company.
  /// </summary>
  public static string fenladex_cloud_company_name(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the company name legend. Its tip text sits under fenladex_cloud_company_name_tip.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_name));
  }

  /// <summary>
  /// Tip name of company for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_name_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the tip companion of fenladex_cloud_company_name, looked up under its own key.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_name_tip));
  }

  /// <summary>
  /// Paypal ID of company for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_paypal_identifier(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_paypal_identifier));
  }

  /// <summary>
  /// Phone of company for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_phone(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_phone));
  }

  /// <summary>
  /// Postal code of company for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_postal_code(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_postal_code));
  }

  /// <summary>
  /// RSIN code of company for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// RSIN - Rechtspersonen en Samenwerkingsverbanden Informatie Nummer.
  /// </remarks>
  public static string fenladex_cloud_company_rsin_number(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the company-form RSIN legend. It shares its meaning with the footer key but not its
    // stored text.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_rsin_number));
  }

  /// <summary>
  /// SIRET identification code of the company for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// SIRET - Registered in France.
  /// </remarks>
  public static string fenladex_cloud_company_siret_number(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_siret_number));
  }

  /// <summary>
  /// State of company for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// Within the USA.
  /// </remarks>
  public static string fenladex_cloud_company_state(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_state));
  }

  /// <summary>
  /// Twitter account of company for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_twitter_account(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_twitter_account));
  }

  /// <summary>
  /// VAT number of company for the field legend within Basis.
  /// </summary>
  /// <remarks>
  /// VAT number of company for the field legend within Basis.
  /// </remarks>
  public static string fenladex_cloud_company_vat_number(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the company-form VAT legend. The footer variant is a different key.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_vat_number));
  }

  /// <summary>
  /// Identification code of company for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_wage_tax_number(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The summary repeats the one for the company identification code, yet this key is looked up
    // under its own name.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_wage_tax_number));
  }

  /// <summary>
  /// Web site of company for the field legend within Basis.
  /// </summary>
  public static string fenladex_cloud_company_web_site(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The key is spelled web_site, unlike footer_website. Both spellings are kept because each is
    // a stored key.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_company_web_site));
  }

  /// <summary>
  /// Compare for the field region within Application Model report BW_EXPERTMATRIX_APPMODEL.
  /// </summary>
  /// <remarks>
  /// Test of the same data between 2 systems/databases.
  /// <p>
  /// An often-used configuration issue during a project is the difference in functionality at a certain time between two systems/databases.
  /// </p>
  /// </remarks>
  public static string fenladex_cloud_compare(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the legend for the compare region of the report. The comparison itself is not done
    // here.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_compare));
  }

  /// <summary>
  /// Message for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_complete_organisation_details_message(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_complete_organisation_details_message));
  }

  /// <summary>
  /// Complete for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_complete_preauthentication(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This shares the "Complete" summary with the profile and setup keys. Each is looked up by its
    // own name.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_complete_preauthentication));
  }

  /// <summary>
  /// Complete for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_complete_profile(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This key is separate from the other "Complete" legends despite the same summary.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_complete_profile));
  }

  /// <summary>
  /// Complete for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_complete_setup(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This key is separate from the other "Complete" legends despite the same summary.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_complete_setup));
  }

  /// <summary>
  /// Completed for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_completed(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The key is fenladex_cloud_completed, which differs from the fenladex_cloud_complete_* keys.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_completed));
  }

  /// <summary>
  /// Comp. count for the field region within Application Model report COMPONENT.
  /// </summary>
  public static string fenladex_cloud_compliance_check_count(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This legend belongs to the COMPONENT report, as do the fail and success counts.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_compliance_check_count));
  }

  /// <summary>
  /// CheckMessage for the field region within Application Model report COMPONENT.
  /// </summary>
  public static string fenladex_cloud_compliance_check_message(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_compliance_check_message));
  }

  /// <summary>
  /// Desired vs Ok Comp count for the field region within Application Model report COMPONENT.
  /// </summary>
  public static string fenladex_cloud_compliance_fail_count(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This key is looked up apart from the check and success counts.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_compliance_fail_count));
  }

  /// <summary>
  /// Compliance success count for the field region within Application Model report COMPONENT.
  /// </summary>
  /// <remarks>
  /// Number of times a compliance-check has passed.
  /// </remarks>
  public static string fenladex_cloud_compliance_success_count(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The remark counts passed compliance checks. The key only supplies the column legend.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_compliance_success_count));
  }

  /// <summary>
  /// Component for the field region within Application Model report BW_M_PROD_COMPOSITION_CHANGE.
  /// </summary>
  public static string fenladex_cloud_component_code(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_component_code));
  }

  /// <summary>
  /// Description of Component for the field region within Application Model report CREF.
  /// </summary>
  public static string fenladex_cloud_component_description(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_component_description));
  }

  /// <summary>
  /// Group Component for the field region within Application Model report COMP_COMP_GROUP.
  /// </summary>
  public static string fenladex_cloud_component_group_code(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_component_group_code));
  }

  /// <summary>
  /// Comp group description for the field region within Application Model report COMP_COMP_GROUP.
  /// </summary>
  public static string fenladex_cloud_component_group_description(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_component_group_description));
  }

  /// <summary>
  /// Sorting Comp group for the field region within Application Model report COMP_COMP_GROUP.
  /// </summary>
  public static string fenladex_cloud_component_group_sorting_order(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_component_group_sorting_order));
  }

  /// <summary>
  /// Comp for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_component_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Although this key ends in _par1, its summary "Comp" shows no placeholder. The key stays as
    // written because nameof ties it to the method name.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_component_par1));
  }

  /// <summary>
  /// Comps for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_components(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_components));
  }

  /// <summary>
  /// Compose reports for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_compose_reports(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_compose_reports));
  }

  /// <summary>
  /// In this way «par1» new reports «par2» can be composed so you can execute them frequently.
  /// </summary>
  public static string fenladex_cloud_compose_reports_text_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The text holds two positions, «par1» and «par2», and the words for «par2» come from
    // fenladex_cloud_compose_reports_text_par2. The caller fills both positions, so the two keys have
    // to be changed together.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_compose_reports_text_par1));
  }

  /// <summary>
  /// on the things that matter.
  /// </summary>
  public static string fenladex_cloud_compose_reports_text_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This key holds only the tail words that go into the «par2» position of
    // fenladex_cloud_compose_reports_text_par1. Its text is a fragment and is not meant to be shown
    // on its own.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_compose_reports_text_par2));
  }

  /// <summary>
  /// Conceptual invoice lines for the field region within Application Model report PO_RELEASE.
  /// </summary>
  public static string fenladex_cloud_concept_invoice_lines(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_concept_invoice_lines));
  }

  /// <summary>
  /// Confidence LC for the field region within Application Model report COMPONENT.
  /// </summary>
  public static string fenladex_cloud_confidence_lc(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is one of two keys sharing the "Confidence LC" summary. It is the one without the _par1
    // suffix.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confidence_lc));
  }

  /// <summary>
  /// Confidence LC for the field region within Application Model report COMPONENT.
  /// </summary>
  public static string fenladex_cloud_confidence_lc_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This has the same summary as fenladex_cloud_confidence_lc but is a separate key, so the two can
    // hold different texts.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confidence_lc_par1));
  }

  /// <summary>
  /// Configuration for the field legend within Draritix Cloud.
  /// </summary>
  public static string fenladex_cloud_configuration(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_configuration));
  }

  /// <summary>
  /// Configure database for the field legend within Draritix Cloud.
  /// </summary>
  public static string fenladex_cloud_configure_database(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_configure_database));
  }

  /// <summary>
  /// Configure databases for the field legend within Draritix Cloud.
  /// </summary>
  public static string fenladex_cloud_configure_databases(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_configure_databases));
  }

  /// <summary>
  /// Configure OAuth for the field legend within Draritix Cloud.
  /// </summary>
  public static string fenladex_cloud_configure_oauth(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_configure_oauth));
  }

  /// <summary>
  /// Configure Power BI. for the field legend within Draritix Cloud.
  /// </summary>
  public static string fenladex_cloud_configure_power_bi_dot(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The _dot suffix is part of the key, and the summary text ends in a full stop.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_configure_power_bi_dot));
  }

  /// <summary>
  /// Confirm for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm));
  }

  /// <summary>
  /// Confirm account for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_account(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_account));
  }

  /// <summary>
  /// Confirmation code for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_confirmation_code(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This key and its _tip companion share one summary but are looked up apart from each other.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_confirmation_code));
  }

  /// <summary>
  /// Confirmation code for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_confirmation_code_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the tip companion of fenladex_cloud_confirm_confirmation_code.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_confirmation_code_tip));
  }

  /// <summary>
  /// About to delete the application ... for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_delete_application(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This confirmation text is looked up in the same way as the other delete prompts, by its own
    // key.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_delete_application));
  }

  /// <summary>
  /// About to delete the container ... for the field legend within Draritix Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_delete_data_container(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the data container variant of the delete prompts.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_delete_data_container));
  }

  /// <summary>
  /// About to delete the database ... for the field legend within Draritix Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_delete_database(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the database variant of the delete prompts. It is separate from the database
    // identity prompt.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_delete_database));
  }

  /// <summary>
  /// About to delete the database identity ... for the field legend within Draritix Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_delete_database_identity(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the database identity variant. It is distinct from
    // fenladex_cloud_confirm_delete_database.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_delete_database_identity));
  }

  /// <summary>
  /// Confirm delete delegation for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_delete_delegation(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_delete_delegation));
  }

  /// <summary>
  /// Confirm delete organisation for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_delete_organisation(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_delete_organisation));
  }

  /// <summary>
  /// Confirm delete user for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_delete_user(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_delete_user));
  }

  /// <summary>
  /// About to disconnect the application ... for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_disconnect_app(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the application disconnect prompt, apart from the database one.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_disconnect_app));
  }

  /// <summary>
  /// About to disconnect the database ... for the field legend within Draritix Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_disconnect_database(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the database disconnect prompt.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_disconnect_database));
  }

  /// <summary>
  /// New password for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_new_password(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This shares its summary with the _tip variant and with the reset-password new-password keys.
    // Each one is a separate key.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_new_password));
  }

  /// <summary>
  /// New password for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_new_password_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the tip companion of fenladex_cloud_confirm_new_password.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_new_password_tip));
  }

  /// <summary>
  /// Confirm password for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_password(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_password));
  }

  /// <summary>
  /// Confirm password reset for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_password_reset(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_password_reset));
  }

  /// <summary>
  /// Resend confirmation code for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_resend_confirmation_code(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the general resend text, apart from the reset-password variant.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_resend_confirmation_code));
  }

  /// <summary>
  /// Confirm new password for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_reset_password_confirm_new_password(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Within the reset-password flow, each field and its tip have their own key.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_reset_password_confirm_new_password));
  }

  /// <summary>
  /// Confirm new password for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_reset_password_confirm_new_password_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the tip companion of fenladex_cloud_confirm_reset_password_confirm_new_password.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_reset_password_confirm_new_password_tip));
  }

  /// <summary>
  /// Confirmation code for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_reset_password_confirmation_code(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the confirmation-code field of the reset-password flow. It is separate from
    // fenladex_cloud_confirmation_code.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_reset_password_confirmation_code));
  }

  /// <summary>
  /// Confirmation code for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_reset_password_confirmation_code_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the tip companion of fenladex_cloud_confirm_reset_password_confirmation_code.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_reset_password_confirmation_code_tip));
  }

  /// <summary>
  /// New password for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_reset_password_new_password(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the new-password field of the reset-password flow.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_reset_password_new_password));
  }

  /// <summary>
  /// New password for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_reset_password_new_password_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the tip companion of fenladex_cloud_confirm_reset_password_new_password.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_reset_password_new_password_tip));
  }

  /// <summary>
  /// Resend confirmation code for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_reset_password_resend_confirmation_code(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the reset-password variant of the resend text. It is distinct from
    // fenladex_cloud_confirm_resend_confirmation_code.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_reset_password_resend_confirmation_code));
  }

  /// <summary>
  /// Confirm you want to disable Multi-Factor Authentication (MFA) for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirm_you_want_to_disable_mfa(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the general MFA prompt. The variant naming a user is
    // fenladex_cloud_confirm_you_want_to_disable_mfa_for_user_par1.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_you_want_to_disable_mfa));
  }

  /// <summary>
  /// Confirm you want to disable Multi-Factor Authentication (MFA) for user «par1».
  /// </summary>
  public static string fenladex_cloud_confirm_you_want_to_disable_mfa_for_user_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The «par1» position names the user. Callers fill it after lookup, so the translated text has
    // to keep the «par1» marker.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirm_you_want_to_disable_mfa_for_user_par1));
  }

  /// <summary>
  /// Confirmation code for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirmation_code(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the general confirmation-code legend, outside the reset-password flow.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirmation_code));
  }

  /// <summary>
  /// Confirmation code tip for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_confirmation_code_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This is the tip companion of fenladex_cloud_confirmation_code.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_confirmation_code_tip));
  }

  /// <summary>
  /// connect for the field region within Cloud Application Tree ROLE.
  /// </summary>
  public static string fenladex_cloud_connect_audit_events(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This key is used as a legend in the ROLE application tree region. Its name mentions audit
    // events while its summary is "connect".
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_connect_audit_events));
  }

  /// <summary>
  /// Connect profile for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_connect_profile(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_connect_profile));
  }

  /// <summary>
  /// Connect user for the field legend within Cloud.
  /// </summary>
  public static string fenladex_cloud_connect_user(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_connect_user));
  }

  /// <summary>
  /// connect with the field region within Cloud Application Tree ROLE.
  /// </summary>
  public static string fenladex_cloud_connect_with_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This key carries a _par2 suffix while its summary shows no placeholder. The suffix is kept
    // as it stands because it forms part of the key.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_connect_with_par2));
  }

  /// <summary>
  /// Connection to delegated organisation expiring soon «par2» for the field legend within Draritix Cloud.
  /// </summary>
  /// <remarks>
  /// 'par2' position to be used.
  /// </remarks>
  public static string fenladex_cloud_connected_to_delegated_organisation_expiring_soon_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Only «par2» is named here, with no «par1», so whatever fills the text has to target the
    // second position. Renaming the suffix changes the key because nameof follows the method name.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_connected_to_delegated_organisation_expiring_soon_par2));
  }

  /// <summary>
  /// Connected to delegated organisation «par1» for the field legend within Draritix Cloud.
  /// </summary>
  /// <remarks>
  /// 'par1' position to be used.
  /// </remarks>
  public static string fenladex_cloud_connected_to_delegated_organisation_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The «par1» position holds the delegated organisation. The _par1 suffix is part of the key as
    // well as a note about the placeholder.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_connected_to_delegated_organisation_par1));
  }

  /// <summary>
  /// Connection string for the field legend within Draritix Cloud.
  /// </summary>
  public static string fenladex_cloud_connection_string(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The legend text and its _tip companion are looked up independently, so either one can be
    // translated without the other.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_connection_string));
  }

  /// <summary>
  /// Connection string for the field legend within Draritix Cloud.
  /// </summary>
  /// <remarks>
  /// 'tip' position to be used.
  /// </remarks>
  public static string fenladex_cloud_connection_string_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The remark about the 'tip' position refers to the tip variant of the connection-string
    // legend. It is a separate key from fenladex_cloud_connection_string.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_connection_string_tip));
  }

  /// <summary>
  /// Connector for the field legend within Draritix Cloud.
  /// </summary>
  public static string fenladex_cloud_connector(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_connector));
  }

  /// <summary>
  /// Connector for «par1» for the field legend within Draritix Cloud.
  /// </summary>
  /// <remarks>
  /// 'par1' position to be used.
  /// </remarks>
  public static string fenladex_cloud_connector_almost_here_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The _par1 suffix marks a text with one «par1» position. Dropping the suffix from the method
    // name changes the key and loses the stored translations.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_connector_almost_here_par1));
  }

  /// <summary>
  /// First body text for a connector that is no longer available.
  /// </summary>
  public static string fenladex_cloud_connector_dead_body1(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The body1 suffix is part of the key. Further body texts would need keys of their own.
    return GetTranslationOfKey(owner, executionOptions, nameof(fenladex_cloud_connector_dead_body1));
  }
}
