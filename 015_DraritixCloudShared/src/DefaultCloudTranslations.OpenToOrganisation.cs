/*
 * Supplies display text by key through static methods on a partial class derived from
 * DefaultTranslations. Each method passes the caller's GlobalState and ExecutionOptions unchanged
 * to GetTranslationOfKey, together with a fixed key string, and returns the string that call gives
 * back. The methods hold no state and do not depend on each other, so they can be called in any
 * order and as often as needed. Each key is spelled exactly like its method's name, except for the
 * organisation city and country labels. Many fields come as a pair: a label method and a companion
 * whose key ends in "_tip".
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : DefaultTranslations
{
    /// <summary>
    /// The key is a string literal that matches the method name, so renaming the method with a
    /// refactoring tool leaves the literal alone and the lookup keeps reading the old key. Keep the
    /// two in step by hand.
    /// </summary>
    public static string fenladex_cloud_open_besluitvorming(GlobalState owner, ExecutionOptions executionOptions)
    {
        // A typo in this literal still compiles and simply looks up a different entry. Nothing
        // here checks that the key exists before the call.
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_besluitvorming");
    }

    public static string fenladex_cloud_open_data_head(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_data_head");
    }

    /// <summary>
    /// The "_dot" ending is part of the key itself. "fenladex_cloud_open_data_solely_dot" and a key
    /// without that ending are two separate lookups, so dropping the suffix from the literal would
    /// read another entry.
    /// </summary>
    public static string fenladex_cloud_open_data_solely_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_data_solely_dot");
    }

    /// <summary>
    /// Like its neighbours, this passes owner and executionOptions along untouched and adds nothing
    /// of its own. The only thing that sets these methods apart is the key literal.
    /// </summary>
    public static string fenladex_cloud_open_database(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_database");
    }

    public static string fenladex_cloud_open_details(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_details");
    }

    public static string fenladex_cloud_open_exchange_rates(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_exchange_rates");
    }

    /// <summary>
    /// The fail count label and the "_tip" method after it read two separate keys, so the label
    /// text and its tip text can change independently.
    /// </summary>
    public static string fenladex_cloud_open_fail_count(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_fail_count");
    }

    /// <summary>
    /// This pairs with fenladex_cloud_open_fail_count in the same way that
    /// fenladex_cloud_open_success_count_tip pairs with its label further down.
    /// </summary>
    public static string fenladex_cloud_open_fail_count_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_fail_count_tip");
    }

    /// <summary>
    /// A screen that shows this label and the tip below makes two GetTranslationOfKey calls with
    /// the same owner and options. Neither method stores the result itself, so each call repeats
    /// the lookup.
    /// </summary>
    public static string fenladex_cloud_open_in_sql_editor(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_in_sql_editor");
    }

    public static string fenladex_cloud_open_in_sql_editor_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_in_sql_editor_tip");
    }

    /// <summary>
    /// Another key with a "_dot" ending that is kept in the literal exactly as written. Here it is
    /// "fenladex_cloud_open_ip_address_dot".
    /// </summary>
    public static string fenladex_cloud_open_ip_address_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_ip_address_dot");
    }

    /// <summary>
    /// The "_h2" ending belongs to the key name only. The method adds no markup and returns the
    /// looked-up string as it is.
    /// </summary>
    public static string fenladex_cloud_open_proxy_head_h2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_proxy_head_h2");
    }

    public static string fenladex_cloud_open_question(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_question");
    }

    /// <summary>
    /// The success count label is a separate entry from the fail count label above, even though the
    /// two methods have the same shape.
    /// </summary>
    public static string fenladex_cloud_open_success_count(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_success_count");
    }

    public static string fenladex_cloud_open_success_count_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_success_count_tip");
    }

    public static string fenladex_cloud_open_user(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_user");
    }

    /// <summary>
    /// The digits belong to the key with no separator: the literal is "fenladex_cloud_openapi30". A
    /// translation entry stored as "fenladex_cloud_openapi_30" would not be the one read here.
    /// </summary>
    public static string fenladex_cloud_openapi30(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_openapi30");
    }

    /// <summary>
    /// The "_nl" ending is part of the key name. The method passes no language of its own; it
    /// forwards only owner, executionOptions and the literal key.
    /// </summary>
    public static string fenladex_cloud_openspending_nl(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_openspending_nl");
    }

    public static string fenladex_cloud_oracle(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_oracle");
    }

    /// <summary>
    /// The key keeps both the "orange" word and the "_dot" ending as written. Removing either one
    /// from the literal would point the lookup at a different entry.
    /// </summary>
    public static string fenladex_cloud_orange_add_ip_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_orange_add_ip_dot");
    }

    /// <summary>
    /// Same forwarding pattern: the caller's two arguments go through unchanged and the result is
    /// returned without change.
    /// </summary>
    public static string fenladex_cloud_order_in_group(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_order_in_group");
    }

    /// <summary>
    /// The "fenladex_cloud_org_" keys and the "fenladex_cloud_organisation_" keys below are separate
    /// entries, even where the field matches, such as address line 1, BIC code, IBAN number and
    /// VAT. Changing the text of one family does not change the other.
    /// </summary>
    public static string fenladex_cloud_org_address_line_1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This looks up "fenladex_cloud_org_address_line_1". Its counterpart,
        // fenladex_cloud_organisation_address_line_1, reads
        // "fenladex_cloud_organisation_address_line_1".
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_address_line_1");
    }

    public static string fenladex_cloud_org_address_line_2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_address_line_2");
    }

    public static string fenladex_cloud_org_address_line_3(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_address_line_3");
    }

    public static string fenladex_cloud_org_bic_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_bic_code");
    }

    public static string fenladex_cloud_org_city(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_city");
    }

    /// <summary>
    /// The key literal is exactly "fenladex_cloud_org_coc"; the method adds no prefix or suffix at
    /// runtime.
    /// </summary>
    public static string fenladex_cloud_org_coc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_coc");
    }

    public static string fenladex_cloud_org_country(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_country");
    }

    /// <summary>
    /// Although this key ends in "organisation", it starts with "fenladex_cloud_org_", so it
    /// belongs to the short-prefix family. Edits to the "fenladex_cloud_organisation_" keys leave
    /// it unchanged.
    /// </summary>
    public static string fenladex_cloud_org_created_new_organisation(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_created_new_organisation");
    }

    public static string fenladex_cloud_org_email_address(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_email_address");
    }

    public static string fenladex_cloud_org_iban_number(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_iban_number");
    }

    /// <summary>
    /// The invoice email address and the plain email address above are looked up under different
    /// keys, so their texts can differ.
    /// </summary>
    public static string fenladex_cloud_org_invoice_email_address(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_invoice_email_address");
    }

    public static string fenladex_cloud_org_language_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_language_code");
    }

    public static string fenladex_cloud_org_legal_form(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_legal_form");
    }

    /// <summary>
    /// The four license coordinator keys (email, mobile, name, phone) are each separate entries.
    /// The organisation family below has just one label key and one tip key for the coordinator,
    /// and those two are read independently of these four.
    /// </summary>
    public static string fenladex_cloud_org_license_coordinator_email(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_license_coordinator_email");
    }

    public static string fenladex_cloud_org_license_coordinator_mobile(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_license_coordinator_mobile");
    }

    public static string fenladex_cloud_org_license_coordinator_name(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_license_coordinator_name");
    }

    public static string fenladex_cloud_org_license_coordinator_phone(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_license_coordinator_phone");
    }

    public static string fenladex_cloud_org_postal_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_postal_code");
    }

    /// <summary>
    /// The short-prefix VAT number key is separate from the organisation revenues keys further
    /// down, including the one whose name ends in "excl_vat".
    /// </summary>
    public static string fenladex_cloud_org_vat_number(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_vat_number");
    }

    public static string fenladex_cloud_org_website(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_website");
    }

    public static string fenladex_cloud_org_work_phone(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_org_work_phone");
    }

    /// <summary>
    /// The bare key "fenladex_cloud_organisation" is its own entry. It only shares a prefix with
    /// the "fenladex_cloud_organisation_" keys that follow.
    /// </summary>
    public static string fenladex_cloud_organisation(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation");
    }

    /// <summary>
    /// From here on, many organisation fields come as a label method plus a "_tip" method. Each of
    /// the two reads its own key, so changing the label text does not change the tip.
    /// </summary>
    public static string fenladex_cloud_organisation_address_line_1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_address_line_1");
    }
    
    public static string fenladex_cloud_organisation_address_line_1_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_address_line_1_tip");
    }

    public static string fenladex_cloud_organisation_address_line_2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_address_line_2");
    }
    
    public static string fenladex_cloud_organisation_address_line_2_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_address_line_2_tip");
    }

    public static string fenladex_cloud_organisation_address_line_3(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_address_line_3");
    }
    
    public static string fenladex_cloud_organisation_address_line_3_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_address_line_3_tip");
    }

    /// <summary>
    /// The amount balance label is read by key only. The method formats no amount and takes no
    /// number argument.
    /// </summary>
    public static string fenladex_cloud_organisation_amount_balance(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_amount_balance");
    }

    /// <summary>
    /// The organisation BIC label reads "fenladex_cloud_organisation_bic_code", not the
    /// short-prefix "fenladex_cloud_org_bic_code" entry.
    /// </summary>
    public static string fenladex_cloud_organisation_bic_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_bic_code");
    }
    
    public static string fenladex_cloud_organisation_bic_code_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_bic_code_tip");
    }
    
    /// <summary>
    /// The overdue-invoices tip is one of four separate blocked-related tip keys, together with
    /// pending review, reason and the general blocked tip. Their texts can all differ.
    /// </summary>
    public static string fenladex_cloud_organisation_blocked_invoices_overdue_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_blocked_invoices_overdue_tip");
    }
    
    public static string fenladex_cloud_organisation_blocked_pending_review_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_blocked_pending_review_tip");
    }
    
    public static string fenladex_cloud_organisation_blocked_reason_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_blocked_reason_tip");
    }
    
    /// <summary>
    /// The general blocked tip has its own key, separate from the three more specific blocked tips
    /// above.
    /// </summary>
    public static string fenladex_cloud_organisation_blocked_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_blocked_tip");
    }

    /// <summary>
    /// "bubs_lvr" stays in the key exactly as in the method name. The label and the tip below
    /// differ only by the "_tip" ending.
    /// </summary>
    public static string fenladex_cloud_organisation_bubs_lvr_id(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_bubs_lvr_id");
    }
    
    public static string fenladex_cloud_organisation_bubs_lvr_id_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_bubs_lvr_id_tip");
    }

    /// <summary>
    /// The chamber of commerce number label and its tip below read two separate
    /// organisation-prefixed keys.
    /// </summary>
    public static string fenladex_cloud_organisation_chamber_of_commerce_number(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_chamber_of_commerce_number");
    }
    
    public static string fenladex_cloud_organisation_chamber_of_commerce_number_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_chamber_of_commerce_number_tip");
    }
    
    /// <summary>
    /// Unlike its neighbours, this method does not look up a key named after itself. It returns the
    /// shared "fenladex_cloud_city" text, so editing an "fenladex_cloud_organisation_city" entry in the
    /// translation data has no effect on this label, while editing "fenladex_cloud_city" changes every
    /// screen that uses that shared key.
    /// </summary>
    public static string fenladex_cloud_organisation_city(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_city");
    }

    /// <summary>
    /// Unlike the city label above, this tip reads its own organisation key. Calling
    /// fenladex_cloud_organisation_city looks up "fenladex_cloud_city", while this method looks up
    /// "fenladex_cloud_organisation_city_tip".
    /// </summary>
    public static string fenladex_cloud_organisation_city_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_city_tip");
    }

    /// <summary>
    /// Like the city label above, this reads the shared "fenladex_cloud_country" key, not one named
    /// after the method. Changing the shared text changes it here too. The tooltip below still uses
    /// its own organisation-specific key, so label and tooltip can be translated independently.
    /// </summary>
    public static string fenladex_cloud_organisation_country(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_country");
    }

    /// <summary>
    /// This tip reads "fenladex_cloud_organisation_country_tip" even though its label reads the
    /// shared "fenladex_cloud_country" key.
    /// </summary>
    public static string fenladex_cloud_organisation_country_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_country_tip");
    }

    /// <summary>
    /// The customer number label and tip are a normal pair: each key equals its method name.
    /// </summary>
    public static string fenladex_cloud_organisation_customer_number(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_customer_number");
    }
    
    public static string fenladex_cloud_organisation_customer_number_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_customer_number_tip");
    }
    
    /// <summary>
    /// The "utc" inside this key and the other date tip keys is part of the name only. The methods
    /// do no date or time-zone handling and return just the looked-up text.
    /// </summary>
    public static string fenladex_cloud_organisation_date_approval_required_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_date_approval_required_utc_tip");
    }
    
    public static string fenladex_cloud_organisation_date_created_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_date_created_tip");
    }
    
    public static string fenladex_cloud_organisation_date_end_payment_holiday_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_date_end_payment_holiday_utc_tip");
    }
    
    public static string fenladex_cloud_organisation_date_last_change_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_date_last_change_utc_tip");
    }
    
    public static string fenladex_cloud_organisation_date_last_review_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_date_last_review_utc_tip");
    }
    
    /// <summary>
    /// The login end and login start tips read two separate keys, so the text for each end of the
    /// range can be changed on its own.
    /// </summary>
    public static string fenladex_cloud_organisation_date_login_end_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_date_login_end_utc_tip");
    }
    
    public static string fenladex_cloud_organisation_date_login_start_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_date_login_start_utc_tip");
    }
    
    /// <summary>
    /// The transaction max and min labels are separate keys. Neither method receives or formats a
    /// date; each returns only text.
    /// </summary>
    public static string fenladex_cloud_organisation_date_transaction_max(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_date_transaction_max");
    }
    
    public static string fenladex_cloud_organisation_date_transaction_min(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_date_transaction_min");
    }
    
    /// <summary>
    /// The organisation email label reads "fenladex_cloud_organisation_email_address", not the
    /// short-prefix "fenladex_cloud_org_email_address" entry.
    /// </summary>
    public static string fenladex_cloud_organisation_email_address(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_email_address");
    }

    public static string fenladex_cloud_organisation_email_address_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_email_address_tip");
    }

    /// <summary>
    /// The "0" is fixed inside the literal "fenladex_cloud_organisation_email_invoice_0_tip". The
    /// method takes no number argument, so no index is chosen at runtime.
    /// </summary>
    public static string fenladex_cloud_organisation_email_invoice_0_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_email_invoice_0_tip");
    }

    /// <summary>
    /// The not-used invoice email tip is a separate entry from the "_0_" tip above.
    /// </summary>
    public static string fenladex_cloud_organisation_email_invoice_not_used_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_email_invoice_not_used_tip");
    }

    /// <summary>
    /// "par1" stays in the key as written. The method takes no value to insert and substitutes
    /// nothing, so any placeholder in the returned text is left for the caller to fill.
    /// </summary>
    public static string fenladex_cloud_organisation_for_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_for_par1");
    }

    /// <summary>
    /// The has-remarks tip and the review-remarks tip further down read different keys.
    /// </summary>
    public static string fenladex_cloud_organisation_has_remarks_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_has_remarks_tip");
    }

    /// <summary>
    /// The organisation IBAN label and tip are separate from the short-prefix IBAN entry mentioned
    /// in the summary above.
    /// </summary>
    public static string fenladex_cloud_organisation_iban_number(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_iban_number");
    }
    
    public static string fenladex_cloud_organisation_iban_number_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_iban_number_tip");
    }

    public static string fenladex_cloud_organisation_invoice_email_address(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_invoice_email_address");
    }
    
    public static string fenladex_cloud_organisation_invoice_email_address_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_invoice_email_address_tip");
    }
    
    /// <summary>
    /// The language label and the language code label are separate keys. The tip below belongs to
    /// the language label and is looked up independently of both.
    /// </summary>
    public static string fenladex_cloud_organisation_language(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_language");
    }

    public static string fenladex_cloud_organisation_language_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_language_code");
    }

    public static string fenladex_cloud_organisation_language_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_language_tip");
    }

    /// <summary>
    /// The legal form label and tip read their own organisation keys, apart from
    /// "fenladex_cloud_org_legal_form".
    /// </summary>
    public static string fenladex_cloud_organisation_legal_form(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_legal_form");
    }
    
    public static string fenladex_cloud_organisation_legal_form_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_legal_form_tip");
    }

    /// <summary>
    /// Only this single coordinator label and the tip below use the organisation prefix. The four
    /// detailed coordinator keys use the short "org_" prefix.
    /// </summary>
    public static string fenladex_cloud_organisation_license_coordinator(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_license_coordinator");
    }

    public static string fenladex_cloud_organisation_license_coordinator_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_license_coordinator_tip");
    }

    /// <summary>
    /// The main industry code label is read by key alone, with no code value passed in.
    /// </summary>
    public static string fenladex_cloud_organisation_main_industry_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_main_industry_code");
    }
    
    /// <summary>
    /// The organisation name label and its tip are a normal pair whose keys match their method
    /// names.
    /// </summary>
    public static string fenladex_cloud_organisation_name(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_name");
    }

    public static string fenladex_cloud_organisation_name_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_name_tip");
    }
    
    /// <summary>
    /// Like fenladex_cloud_organisation_for_par1, this returns the stored text as it is and inserts
    /// no value.
    /// </summary>
    public static string fenladex_cloud_organisation_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_par1");
    }

    /// <summary>
    /// The postal code label reads "fenladex_cloud_organisation_postal_code"; the short-prefix
    /// "fenladex_cloud_org_postal_code" is a different entry.
    /// </summary>
    public static string fenladex_cloud_organisation_postal_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_postal_code");
    }
    
    public static string fenladex_cloud_organisation_postal_code_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_postal_code_tip");
    }
    
    /// <summary>
    /// The requires-update tip is looked up like the others, with the caller's owner and options
    /// passed through unchanged.
    /// </summary>
    public static string fenladex_cloud_organisation_requires_update_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_requires_update_tip");
    }
    
    /// <summary>
    /// Revenues and revenues excluding VAT are two keys. The methods do no calculation and return
    /// only text.
    /// </summary>
    public static string fenladex_cloud_organisation_revenues(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_revenues");
    }

    public static string fenladex_cloud_organisation_revenues_excl_vat(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_revenues_excl_vat");
    }

    public static string fenladex_cloud_organisation_review_remarks_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_review_remarks_tip");
    }

    /// <summary>
    /// The service account label and tip end the file as a normal pair: each key equals its method
    /// name, and each result is returned without change.
    /// </summary>
    public static string fenladex_cloud_organisation_service_account(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_service_account");
    }
    
    public static string fenladex_cloud_organisation_service_account_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_organisation_service_account_tip");
    }
}
