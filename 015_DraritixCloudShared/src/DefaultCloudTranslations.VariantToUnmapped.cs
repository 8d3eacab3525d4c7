/*
 * Exposes a set of localized text entries as static accessor methods on the shared cloud
 * translation class, one method per key. Each accessor forwards the caller's GlobalState and
 * ExecutionOptions unchanged to GetTranslationOfKey, together with a string literal spelled
 * exactly like the method's own name, and returns whatever that lookup yields. The accessors keep
 * no state and do not call one another, so they can be used in any order from any code that can
 * supply the two arguments. Because every key is a literal, the compiler checks the method names
 * callers use, but nothing checks that a literal matches an entry in the translation data.
 */
using System.CodeDom.Compiler;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : DefaultTranslations
{
    /// <summary>
    /// Every accessor passes a literal identical to its own method name. A search for either the
    /// method or the key therefore finds this pair. If only the literal is edited, the method keeps
    /// its old name but returns text for a different key, and no caller will get a compile error.
    /// </summary>
    public static System.String fenladex_cloud_to_variant23_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // owner and executionOptions are passed on in the order they arrive, with no null check
        // and no change. Which language is picked, and what happens when either argument is null,
        // is decided entirely inside GetTranslationOfKey.
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant23_par1");
    }
    /// <summary>
    /// The par1 and par2 suffixes name separate keys with separate lookups. Asking for par2 never
    /// reuses or combines the par1 text, so a caller that needs both makes two calls and joins the
    /// results itself.
    /// </summary>
    public static System.String fenladex_cloud_to_variant23_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant23_par2");
    }
    public static System.String fenladex_cloud_to_variant24_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant24_par1");
    }
    public static System.String fenladex_cloud_to_variant24_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant24_par2");
    }
    /// <summary>
    /// Key suffixes are plain text, so variant3 and variant23 are unrelated keys even though they
    /// share a digit. No number is parsed and no range is checked. Code that wants variant n has to
    /// call the accessor whose name carries that exact n.
    /// </summary>
    public static System.String fenladex_cloud_to_variant3_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant3_par1");
    }
    public static System.String fenladex_cloud_to_variant3_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant3_par2");
    }
    public static System.String fenladex_cloud_to_variant4_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant4_par1");
    }
    public static System.String fenladex_cloud_to_variant4_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_to_variant4_par2");
    }
    /// <summary>
    /// The label and its _tip companion two methods below are independent lookups. The tip is not
    /// derived from the label, so changing one translation leaves the other as it was.
    /// </summary>
    public static System.String fenladex_cloud_tog_server_name(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tog_server_name");
    }
    public static System.String fenladex_cloud_tog_server_name_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tog_server_name_tip");
    }
    /// <summary>
    /// Only the translated entry for this key is returned. No token value is read, produced or
    /// stored here; the method does nothing but the lookup.
    /// </summary>
    public static System.String fenladex_cloud_token(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_token");
    }
    public static System.String fenladex_cloud_too_frequent_password_reset(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_too_frequent_password_reset");
    }
    /// <summary>
    /// This hint and the _message accessor that follows are two calls with two keys. A screen that
    /// shows both must fetch each one, and either text can change without the other.
    /// </summary>
    public static System.String fenladex_cloud_too_many_authentication_attempts_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_too_many_authentication_attempts_hint");
    }
    public static System.String fenladex_cloud_too_many_authentication_attempts_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_too_many_authentication_attempts_message");
    }
    public static System.String fenladex_cloud_tooltip_partition_definition(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tooltip_partition_definition");
    }
    public static System.String fenladex_cloud_tor_exit_node(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tor_exit_node");
    }
    /// <summary>
    /// total and total_amount are separate entries fetched by separate calls. The shorter key is
    /// not a prefix match for the longer one, so each returns only its own text.
    /// </summary>
    public static System.String fenladex_cloud_total(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_total");
    }
    public static System.String fenladex_cloud_total_amount(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_total_amount");
    }
    /// <summary>
    /// No duration argument is accepted, so any millisecond figure shown beside this text is
    /// formatted by the caller. The _ms in the key changes nothing in how the lookup runs.
    /// </summary>
    public static System.String fenladex_cloud_total_duration_ms(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_total_duration_ms");
    }
    public static System.String fenladex_cloud_total_requests(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_total_requests");
    }
    /// <summary>
    /// As with the other par1 keys, no value is passed in. Putting a traffic figure into the
    /// returned text is left to the code that receives it.
    /// </summary>
    public static System.String fenladex_cloud_traffic_mb_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_traffic_mb_par1");
    }
    public static System.String fenladex_cloud_transaction_id(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_transaction_id");
    }
    public static System.String fenladex_cloud_transaction_number(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_transaction_number");
    }
    public static System.String fenladex_cloud_transaction_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_transaction_par1");
    }
    public static System.String fenladex_cloud_transactions(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_transactions");
    }
    /// <summary>
    /// Returns wording only. Whether transport encryption is actually in use is not read or decided
    /// in any of these accessors.
    /// </summary>
    public static System.String fenladex_cloud_transport_encryption(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_transport_encryption");
    }
    public static System.String fenladex_cloud_trust_certificates_not_in_chain(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_trust_certificates_not_in_chain");
    }
    public static System.String fenladex_cloud_trust_certificates_not_in_chain_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_trust_certificates_not_in_chain_tip");
    }
    /// <summary>
    /// trust_this_computer_ip_par1 and trust_this_computer_par1 are distinct keys. The _ip_tip
    /// entry that follows belongs with the _ip_ form, so it is a separate lookup from the shorter
    /// key's text.
    /// </summary>
    public static System.String fenladex_cloud_trust_this_computer_ip_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_trust_this_computer_ip_par1");
    }
    public static System.String fenladex_cloud_trust_this_computer_ip_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_trust_this_computer_ip_tip");
    }
    public static System.String fenladex_cloud_trust_this_computer_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_trust_this_computer_par1");
    }
    /// <summary>
    /// No minutes value is taken, so the count shown with this text comes from the caller, who also
    /// fills any parameter in the returned string.
    /// </summary>
    public static System.String fenladex_cloud_try_again_min_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_try_again_min_par1");
    }
    public static System.String fenladex_cloud_tweede_kamer_nl(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tweede_kamer_nl");
    }
    public static System.String fenladex_cloud_twinfield(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_twinfield");
    }
    /// <summary>
    /// Nothing here receives the items to be listed. The method returns the raw entry, and joining
    /// two items with it happens wherever the result is used.
    /// </summary>
    public static System.String fenladex_cloud_two_and_list_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_two_and_list_par2");
    }
    public static System.String fenladex_cloud_type(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_type");
    }
    public static System.String fenladex_cloud_type_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_type_description");
    }
    public static System.String fenladex_cloud_type_of_user_phone_type_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_type_of_user_phone_type_hint");
    }
    /// <summary>
    /// ui_1_png through ui_4_png are four separate keys read through the same text lookup as every
    /// other entry, so each returns a System.String. Nothing here loads, opens or checks a file.
    /// </summary>
    public static System.String fenladex_cloud_ui_1_png(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ui_1_png");
    }
    public static System.String fenladex_cloud_ui_2_png(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ui_2_png");
    }
    public static System.String fenladex_cloud_ui_3_png(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ui_3_png");
    }
    public static System.String fenladex_cloud_ui_4_png(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ui_4_png");
    }
    /// <summary>
    /// This label and its _tip companion are fetched separately. Reading the text does not read or
    /// change the user's language setting.
    /// </summary>
    public static System.String fenladex_cloud_ui_user_language(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ui_user_language");
    }
    public static System.String fenladex_cloud_ui_user_language_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ui_user_language_tip");
    }
    /// <summary>
    /// The unauthorized attribute hint and message are a pair of independent keys, like the other
    /// hint/message pairs in this class. Each must be requested on its own.
    /// </summary>
    public static System.String fenladex_cloud_unauthorized_attribute_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unauthorized_attribute_hint");
    }
    public static System.String fenladex_cloud_unauthorized_attribute_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unauthorized_attribute_message");
    }
    public static System.String fenladex_cloud_unclassified_reason(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unclassified_reason");
    }
    /// <summary>
    /// The undef_error group starts here: got_no_error, no_response, and one key for each HTTP
    /// status. No accessor maps a numeric status to a key, so code holding a 404 response must call
    /// the accessor whose key ends in http404.
    /// </summary>
    public static System.String fenladex_cloud_undef_error_got_no_error(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_undef_error_got_no_error");
    }
    public static System.String fenladex_cloud_undef_error_no_response(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_undef_error_no_response");
    }
    /// <summary>
    /// The statuses with their own accessor here are 403, 404, 405, 408, 500, 502, 503 and 504. Any
    /// other status has no matching method in this group, and the text for it comes from another
    /// key chosen by the caller, such as the unknown_error entries further down.
    /// </summary>
    public static System.String fenladex_cloud_undef_error_response_http403(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_undef_error_response_http403");
    }
    public static System.String fenladex_cloud_undef_error_response_http404(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_undef_error_response_http404");
    }
    public static System.String fenladex_cloud_undef_error_response_http405(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_undef_error_response_http405");
    }
    public static System.String fenladex_cloud_undef_error_response_http408(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_undef_error_response_http408");
    }
    /// <summary>
    /// The 5xx accessors share one shape with the 4xx ones above. Only the status digits in the
    /// literal differ, so a wrong digit in a literal silently returns another status's message.
    /// </summary>
    public static System.String fenladex_cloud_undef_error_response_http500(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_undef_error_response_http500");
    }
    public static System.String fenladex_cloud_undef_error_response_http502(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_undef_error_response_http502");
    }
    public static System.String fenladex_cloud_undef_error_response_http503(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_undef_error_response_http503");
    }
    public static System.String fenladex_cloud_undef_error_response_http504(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_undef_error_response_http504");
    }
    public static System.String fenladex_cloud_unique_id(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unique_id");
    }
    /// <summary>
    /// The four universalsql keys are all lookups of their own. The grammar, par1 and query_tool
    /// entries are not built from the base universalsql entry, so changing one leaves the others as
    /// they are.
    /// </summary>
    public static System.String fenladex_cloud_universalsql(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_universalsql");
    }
    public static System.String fenladex_cloud_universalsql_grammar(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_universalsql_grammar");
    }
    public static System.String fenladex_cloud_universalsql_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_universalsql_par1");
    }
    public static System.String fenladex_cloud_universalsql_query_tool(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_universalsql_query_tool");
    }
    /// <summary>
    /// unknown, unknown_driver_dot, unknown_error_dot and unknown_error_message are four unrelated
    /// keys. Each call returns just its own entry, with no fallback from one to another inside
    /// these methods.
    /// </summary>
    public static System.String fenladex_cloud_unknown(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unknown");
    }
    public static System.String fenladex_cloud_unknown_driver_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unknown_driver_dot");
    }
    public static System.String fenladex_cloud_unknown_error_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unknown_error_dot");
    }
    public static System.String fenladex_cloud_unknown_error_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unknown_error_message");
    }
    /// <summary>
    /// Returns only the wording for the key. No limit value is read or compared, so deciding when
    /// this text applies rests with the caller.
    /// </summary>
    public static System.String fenladex_cloud_unlimited(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unlimited");
    }
    /// <summary>
    /// The keys that start here share the unmapped_iuid prefix. Each accessor does one lookup under
    /// its own name and returns only the text entry, never a field value or a record.
    /// </summary>
    public static System.String fenladex_cloud_unmapped_iuid_billing_id(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_billing_id");
    }
    public static System.String fenladex_cloud_unmapped_iuid_bubs_gbr_id(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_bubs_gbr_id");
    }
    public static System.String fenladex_cloud_unmapped_iuid_bubs_lvr_id(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_bubs_lvr_id");
    }
    public static System.String fenladex_cloud_unmapped_iuid_data_container_id(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_data_container_id");
    }
    /// <summary>
    /// No date conversion or time zone handling happens here, despite utc in the key. Any timestamp
    /// displayed with this text is produced elsewhere.
    /// </summary>
    public static System.String fenladex_cloud_unmapped_iuid_date_occurred_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_date_occurred_utc");
    }
    public static System.String fenladex_cloud_unmapped_iuid_dcr_owner_city(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_dcr_owner_city");
    }
    public static System.String fenladex_cloud_unmapped_iuid_dcr_owner_coc_number(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_dcr_owner_coc_number");
    }
    public static System.String fenladex_cloud_unmapped_iuid_dcr_owner_country(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_dcr_owner_country");
    }
    /// <summary>
    /// Returns the translated entry only. No email address is read, checked or formatted by this
    /// accessor.
    /// </summary>
    public static System.String fenladex_cloud_unmapped_iuid_dcr_owner_email_address(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_dcr_owner_email_address");
    }
    public static System.String fenladex_cloud_unmapped_iuid_dcr_owner_name(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_dcr_owner_name");
    }
    public static System.String fenladex_cloud_unmapped_iuid_dcr_owner_vat_number(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_dcr_owner_vat_number");
    }
    /// <summary>
    /// Like its neighbours in the gui_ part of the prefix, this reads no network or machine data.
    /// It only looks up the entry for its key.
    /// </summary>
    public static System.String fenladex_cloud_unmapped_iuid_gui_ip_address_external(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_gui_ip_address_external");
    }
    public static System.String fenladex_cloud_unmapped_iuid_gui_machine(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_gui_machine");
    }
    public static System.String fenladex_cloud_unmapped_iuid_gui_module_name(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_gui_module_name");
    }
    public static System.String fenladex_cloud_unmapped_iuid_gui_module_version(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_gui_module_version");
    }
    public static System.String fenladex_cloud_unmapped_iuid_gui_os_user(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_gui_os_user");
    }
    /// <summary>
    /// ias_close_application and iid_close_application differ in a single key segment but are
    /// distinct entries. Calling the wrong one still compiles and simply yields the other text.
    /// </summary>
    public static System.String fenladex_cloud_unmapped_iuid_ias_close_application(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ias_close_application");
    }
    public static System.String fenladex_cloud_unmapped_iuid_iid_close_application(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_iid_close_application");
    }
    /// <summary>
    /// This key does not share the three-letter segment of its neighbours, but it goes through the
    /// same lookup with the same two arguments as every other accessor here.
    /// </summary>
    public static System.String fenladex_cloud_unmapped_iuid_draretro(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_draretro");
    }
    /// <summary>
    /// The ivn keys run from here to the end of that segment of the prefix. Each is fetched
    /// independently, so the set shown on screen depends only on which accessors the caller
    /// invokes.
    /// </summary>
    public static System.String fenladex_cloud_unmapped_iuid_ivn_accepted_flag(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ivn_accepted_flag");
    }
    public static System.String fenladex_cloud_unmapped_iuid_ivn_approximate_location(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ivn_approximate_location");
    }
    public static System.String fenladex_cloud_unmapped_iuid_ivn_autonomous_system_organization(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ivn_autonomous_system_organization");
    }
    public static System.String fenladex_cloud_unmapped_iuid_ivn_city_name(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ivn_city_name");
    }
    public static System.String fenladex_cloud_unmapped_iuid_ivn_continent_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ivn_continent_code");
    }
    public static System.String fenladex_cloud_unmapped_iuid_ivn_country_iso_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ivn_country_iso_code");
    }
    public static System.String fenladex_cloud_unmapped_iuid_ivn_domain(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ivn_domain");
    }
    /// <summary>
    /// These is_ entries return text, not booleans. Nothing here decides whether an address is
    /// anonymous, a VPN, a hosting provider, a public proxy or a Tor exit node; these accessors
    /// only supply the wording.
    /// </summary>
    public static System.String fenladex_cloud_unmapped_iuid_ivn_is_anonymous(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ivn_is_anonymous");
    }
    public static System.String fenladex_cloud_unmapped_iuid_ivn_is_anonymous_vpn(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ivn_is_anonymous_vpn");
    }
    public static System.String fenladex_cloud_unmapped_iuid_ivn_is_hosting_provider(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ivn_is_hosting_provider");
    }
    public static System.String fenladex_cloud_unmapped_iuid_ivn_is_public_proxy(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ivn_is_public_proxy");
    }
    public static System.String fenladex_cloud_unmapped_iuid_ivn_is_tor_exit_node(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ivn_is_tor_exit_node");
    }
    /// <summary>
    /// Returns the text entry only. No time zone lookup or conversion is done in this method.
    /// </summary>
    public static System.String fenladex_cloud_unmapped_iuid_ivn_location_time_zone(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ivn_location_time_zone");
    }
    public static System.String fenladex_cloud_unmapped_iuid_ivn_user_type(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_ivn_user_type");
    }
    /// <summary>
    /// A new key is added as another accessor of the same shape. The literal must match the
    /// intended translation key exactly, because it, not the method name, is what
    /// GetTranslationOfKey receives.
    /// </summary>
    public static System.String fenladex_cloud_unmapped_iuid_license_contract_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unmapped_iuid_license_contract_code");
    }
}
