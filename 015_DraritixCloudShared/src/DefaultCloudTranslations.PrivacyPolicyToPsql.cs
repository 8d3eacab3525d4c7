/*
 * Looks up display text by string key. Each static method passes one fixed key, plus the caller's
 * GlobalState and ExecutionOptions unchanged, to the inherited GetTranslationOfKey and returns
 * what comes back. No method here stores state, caches, formats or checks anything itself, so each
 * call goes straight to the lookup and its result depends only on the key literal and on what the
 * lookup does with owner and executionOptions. Which text is returned is decided by the string
 * literal a method passes, not by the method's name. The class is partial and derives from
 * DefaultTranslations, and its members here run in ordinal order of the method name.
 */
using System.CodeDom.Compiler;
using System.Resources;
using Draritix.Data;
//
// GENERATED  CODE.
//
// Do NOT CHANGE THIS CODE.
// When modified, it might have (unmanaged) side effects.
//
namespace Draritix.Cloud.Shared;
public partial class DefaultCloudTranslations : DefaultTranslations
{
/// <summary>
/// GetTranslationOfKey is called unqualified from a static method, so it has to be a static member
/// reachable from this class or its DefaultTranslations base. The trailing ! only silences the
/// compiler's nullable warning and adds no runtime check. If the lookup returns null, the caller
/// receives that null even though the declared return type is a non-nullable string.
/// </summary>
public static string fenladex_cloud_pp_tr_cookies_data6a(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_tr_cookies_data6a")!;
/// <summary>
/// The a and b suffixes name two separate keys, data6a and data6b, and each one is fetched by its
/// own call. Nothing here joins them, so code that shows both texts calls both methods and puts the
/// results together itself.
/// </summary>
public static string fenladex_cloud_pp_tr_cookies_data6b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_tr_cookies_data6b")!;
/// <summary>
/// Ordinal order compares character codes from the left, so data7a follows data6b because '6' sorts
/// before '7'. A new key such as data6c would go between them, before data7a.
/// </summary>
public static string fenladex_cloud_pp_tr_cookies_data7a(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_tr_cookies_data7a")!;
public static string fenladex_cloud_pp_tr_cookies_data7b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_tr_cookies_data7b")!;
/// <summary>
/// transfer_data and transfer_data1 to transfer_data4 are five independent keys. The key without a
/// number is not a fallback for the numbered ones, because each method passes only its own literal
/// to the lookup.
/// </summary>
public static string fenladex_cloud_pp_transfer_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_transfer_data")!;
public static string fenladex_cloud_pp_transfer_data1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_transfer_data1")!;
public static string fenladex_cloud_pp_transfer_data2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_transfer_data2")!;
public static string fenladex_cloud_pp_transfer_data3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_transfer_data3")!;
public static string fenladex_cloud_pp_transfer_data4(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_transfer_data4")!;
/// <summary>
/// Renaming only the method leaves the lookup unchanged, because only the string literal reaches
/// GetTranslationOfKey. Changing which text a member reads means editing the literal, and
/// translations stored under the old literal are then no longer read by this member.
/// </summary>
public static string fenladex_cloud_pp_types_data_collected(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_types_data_collected")!;
/// <summary>
/// usage_data sorts before use_data because the two names first differ at the fourth character of
/// that word, where 'a' (97) comes before 'e' (101).
/// </summary>
public static string fenladex_cloud_pp_usage_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_usage_data")!;
public static string fenladex_cloud_pp_usage_data1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_usage_data1")!;
/// <summary>
/// A null owner or executionOptions is not checked here. It is passed straight to
/// GetTranslationOfKey, whose handling decides what the call does.
/// </summary>
public static string fenladex_cloud_pp_use_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_use_data")!;
public static string fenladex_cloud_pp_use_data1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_use_data1")!;
/// <summary>
/// use_data2a through use_data2h are eight separate keys, one per letter. Adding another one means
/// writing a new method with a new literal, since no method here takes a letter or index to build a
/// key.
/// </summary>
public static string fenladex_cloud_pp_use_data2a(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_use_data2a")!;
public static string fenladex_cloud_pp_use_data2b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_use_data2b")!;
public static string fenladex_cloud_pp_use_data2c(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_use_data2c")!;
public static string fenladex_cloud_pp_use_data2d(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_use_data2d")!;
public static string fenladex_cloud_pp_use_data2e(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_use_data2e")!;
public static string fenladex_cloud_pp_use_data2f(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_use_data2f")!;
public static string fenladex_cloud_pp_use_data2g(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_use_data2g")!;
public static string fenladex_cloud_pp_use_data2h(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_use_data2h")!;
/// <summary>
/// The method takes no values to put into the text. Whatever the stored translation contains is
/// returned exactly as the lookup hands it back, and no substitution happens here.
/// </summary>
public static string fenladex_cloud_pq_pd1_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pq_pd1_par1")!;
public static string fenladex_cloud_pq_pd2_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pq_pd2_par2")!;
/// <summary>
/// free1_par1 and free2_par1 differ only in the digit after free. Each is looked up under its own
/// full literal, so changing one translation leaves the other method's result as it was.
/// </summary>
public static string fenladex_cloud_pq_pd3_free1_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pq_pd3_free1_par1")!;
public static string fenladex_cloud_pq_pd3_free2_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pq_pd3_free2_par1")!;
public static string fenladex_cloud_pq_pd3_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pq_pd3_par2")!;
/// <summary>
/// pqctr_free_par1 sorts after pq_pd3_par2 because, right after pq, the underscore (code 95)
/// compares lower than the letter c (code 99). Keep this rule when inserting members so the ordinal
/// order holds.
/// </summary>
public static string fenladex_cloud_pqctr_free_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pqctr_free_par1")!;
public static string fenladex_cloud_pqctr_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pqctr_par1")!;
public static string fenladex_cloud_pqctr_regular_free_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pqctr_regular_free_par1")!;
/// <summary>
/// Both fenladex_cloud_pre_authenticate and fenladex_cloud_preauthenticate exist as distinct keys. They
/// differ only by an underscore, so each one can hold different text and neither falls back to the
/// other.
/// </summary>
public static string fenladex_cloud_pre_authenticate(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pre_authenticate")!;
/// <summary>
/// preauth_on_premise_results and preauth_support_results are each read only by their own method.
/// Changing the translation behind this key does not change what
/// fenladex_cloud_preauthenticate_eol_app_on_premise returns, because that method passes a
/// different literal.
/// </summary>
public static string fenladex_cloud_preauth_on_premise_results(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_preauth_on_premise_results")!;
public static string fenladex_cloud_preauth_support_results(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_preauth_support_results")!;
public static string fenladex_cloud_preauthenticate(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_preauthenticate")!;
/// <summary>
/// app_on_premise sorts before application because, after the shared app, the underscore (95) comes
/// before the letter l (108).
/// </summary>
public static string fenladex_cloud_preauthenticate_app_on_premise(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_preauthenticate_app_on_premise")!;
public static string fenladex_cloud_preauthenticate_application(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_preauthenticate_application")!;
/// <summary>
/// A text search for fenladex_cloud_preauthenticate_eol_app finds this method and also matches
/// inside the next method's name, but that next method reads a different key. To find every reader
/// of a key, search for the full quoted literal, not for the method name.
/// </summary>
public static string fenladex_cloud_preauthenticate_eol_app(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_preauthenticate_eol_app")!;
/// <summary>
/// This key literal does not match the method name, unlike every other member shown. The text
/// returned here is whatever is stored under
/// fenladex_cloud_exact_online_preauth_eol_on_premise_results, and a translation stored under
/// fenladex_cloud_preauthenticate_eol_app_on_premise is never read by this method.
/// </summary>
public static string fenladex_cloud_preauthenticate_eol_app_on_premise(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online_preauth_eol_on_premise_results")!;
/// <summary>
/// for_on_premise and for_on_premise_description are separate keys. The short text is not reused to
/// build the description, so each method returns only what is stored under its own literal.
/// </summary>
public static string fenladex_cloud_preauthenticate_for_on_premise(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_preauthenticate_for_on_premise")!;
public static string fenladex_cloud_preauthenticate_for_on_premise_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_preauthenticate_for_on_premise_description")!;
public static string fenladex_cloud_preauthenticate_for_support(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_preauthenticate_for_support")!;
public static string fenladex_cloud_preauthenticate_for_support_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_preauthenticate_for_support_description")!;
public static string fenladex_cloud_preauthenticate_support_app(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_preauthenticate_support_app")!;
/// <summary>
/// support_eol_app passes a literal equal to its own name, so the way the eol_app_on_premise method
/// above picks its key does not carry over to this support variant.
/// </summary>
public static string fenladex_cloud_preauthenticate_support_eol_app(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_preauthenticate_support_eol_app")!;
/// <summary>
/// preauthenticated_app_with_id_par1 follows every preauthenticate_ member. Both share the prefix
/// preauthenticate, and at the next character the underscore (95) sorts before the letter d (100).
/// </summary>
public static string fenladex_cloud_preauthenticated_app_with_id_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_preauthenticated_app_with_id_par1")!;
/// <summary>
/// An expression-bodied member like this runs the lookup again on every call, and nothing is kept
/// in the class between calls. If the lookup returns different text for the same owner and options,
/// the next call shows it.
/// </summary>
public static string fenladex_cloud_prefix(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prefix")!;
public static string fenladex_cloud_premium_finance(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_premium_finance")!;
public static string fenladex_cloud_previous_step(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_previous_step")!;
public static string fenladex_cloud_pricing(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pricing")!;
public static string fenladex_cloud_pricing_button_alt_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pricing_button_alt_par1")!;
public static string fenladex_cloud_pricing_explanation_text(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pricing_explanation_text")!;
/// <summary>
/// pricing_no_free_or_basic_text and pricing_text are independent keys. Nothing in this class
/// chooses between them, so the caller decides which of the two texts to ask for.
/// </summary>
public static string fenladex_cloud_pricing_no_free_or_basic_text(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pricing_no_free_or_basic_text")!;
public static string fenladex_cloud_pricing_text(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pricing_text")!;
public static string fenladex_cloud_privacy(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_privacy")!;
/// <summary>
/// privacy, privacy_policy and privacy_policy_seo_description are three whole keys, not one key
/// with sub-parts. In ordinal order a name that is a prefix of a longer one sorts first, which puts
/// privacy ahead of both.
/// </summary>
public static string fenladex_cloud_privacy_policy(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_privacy_policy")!;
public static string fenladex_cloud_privacy_policy_seo_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_privacy_policy_seo_description")!;
/// <summary>
/// private_home_lc comes after the privacy keys because the sixth letters differ, with 'c' (99)
/// before 't' (116).
/// </summary>
public static string fenladex_cloud_private_home_lc(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_private_home_lc")!;
public static string fenladex_cloud_process_id(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_process_id")!;
/// <summary>
/// processing_duration_ms and processing_duration_sec return separate texts, and no unit conversion
/// happens here. The caller picks the method that matches the unit of the number it shows.
/// </summary>
public static string fenladex_cloud_processing_duration_ms(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_processing_duration_ms")!;
public static string fenladex_cloud_processing_duration_sec(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_processing_duration_sec")!;
public static string fenladex_cloud_product_code(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_product_code")!;
/// <summary>
/// product_comparison_par1 precedes product_component_par1 because, after the shared product_comp,
/// 'a' sorts before 'o'. product_components then follows component_par1 because the underscore (95)
/// sorts before 's' (115).
/// </summary>
public static string fenladex_cloud_product_comparison_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_product_comparison_par1")!;
public static string fenladex_cloud_product_component_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_product_component_par1")!;
public static string fenladex_cloud_product_components(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_product_components")!;
public static string fenladex_cloud_product_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_product_description")!;
public static string fenladex_cloud_product_group(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_product_group")!;
public static string fenladex_cloud_product_information_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_product_information_par1")!;
public static string fenladex_cloud_product_logo(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_product_logo")!;
public static string fenladex_cloud_product_name(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_product_name")!;
public static string fenladex_cloud_product_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_product_par1")!;
public static string fenladex_cloud_product_version(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_product_version")!;
/// <summary>
/// production follows product_version because, after the shared product, the underscore (95) sorts
/// before the letter i (105). products then follows production because 'i' sorts before 's'.
/// </summary>
public static string fenladex_cloud_production(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_production")!;
public static string fenladex_cloud_products(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_products")!;
public static string fenladex_cloud_profile(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_profile")!;
public static string fenladex_cloud_profile_dropdown_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_profile_dropdown_tip")!;
public static string fenladex_cloud_profile_picture(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_profile_picture")!;
public static string fenladex_cloud_profile_picture_provided_by_identity_provider(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_profile_picture_provided_by_identity_provider")!;
public static string fenladex_cloud_profile_provider(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_profile_provider")!;
public static string fenladex_cloud_progress(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_progress")!;
public static string fenladex_cloud_prolongation_count(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prolongation_count")!;
public static string fenladex_cloud_properties(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_properties")!;
public static string fenladex_cloud_protocol(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_protocol")!;
public static string fenladex_cloud_protocol_form(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_protocol_form")!;
public static string fenladex_cloud_protocol_kind(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_protocol_kind")!;
/// <summary>
/// The _for_android and _for_galvodor variants are keys separate from the base proton_authenticator
/// key. Calling the base method never returns a variant's text, since each method here tries
/// exactly one literal and no fallback chain is built in this class.
/// </summary>
public static string fenladex_cloud_proton_authenticator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_proton_authenticator")!;
public static string fenladex_cloud_proton_authenticator_for_android(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_proton_authenticator_for_android")!;
public static string fenladex_cloud_proton_authenticator_for_galvodor(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_proton_authenticator_for_galvodor")!;
/// <summary>
/// proton_pass and its two _for_ variants follow the same one-method-per-key pattern. Each one
/// returns only the text stored under its own literal.
/// </summary>
public static string fenladex_cloud_proton_pass(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_proton_pass")!;
public static string fenladex_cloud_proton_pass_for_android(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_proton_pass_for_android")!;
public static string fenladex_cloud_proton_pass_for_galvodor(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_proton_pass_for_galvodor")!;
public static string fenladex_cloud_provider(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_provider")!;
public static string fenladex_cloud_provider_name(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_provider_name")!;
public static string fenladex_cloud_provider_name_aka(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_provider_name_aka")!;
/// <summary>
/// fmt1_par2 and fmt2_par2 are two keys read by two methods. Neither method takes arguments, so the
/// stored text is handed back as it is and no values are put into it here.
/// </summary>
public static string fenladex_cloud_provider_name_alias_fmt1_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_provider_name_alias_fmt1_par2")!;
public static string fenladex_cloud_provider_name_alias_fmt2_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_provider_name_alias_fmt2_par2")!;
/// <summary>
/// provider_name_pattern is returned as plain text like every other key here. Nothing in this class
/// applies it to or checks it against any input.
/// </summary>
public static string fenladex_cloud_provider_name_pattern(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_provider_name_pattern")!;
public static string fenladex_cloud_provider_object_id(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_provider_object_id")!;
public static string fenladex_cloud_provider_unknown_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_provider_unknown_par1")!;
/// <summary>
/// provides_dot follows provider_unknown_par1 because provider and provides differ only at their
/// last letter, where 'r' (114) sorts before 's' (115).
/// </summary>
public static string fenladex_cloud_provides_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_provides_dot")!;
/// <summary>
/// ps_h1_par1, ps_h2_par1 and ps_p1a to ps_p1c are five keys fetched one by one. Code that needs
/// all five texts makes five calls, and each call goes through the lookup separately.
/// </summary>
public static string fenladex_cloud_ps_h1_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ps_h1_par1")!;
public static string fenladex_cloud_ps_h2_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ps_h2_par1")!;
public static string fenladex_cloud_ps_p1a(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ps_p1a")!;
public static string fenladex_cloud_ps_p1b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ps_p1b")!;
public static string fenladex_cloud_ps_p1c(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ps_p1c")!;
/// <summary>
/// ps_pd3_par2 is a different key from pq_pd3_par2 above, although the two names differ by a single
/// letter. When copying a member, change both the method name and the literal, because only the
/// literal decides which text is read.
/// </summary>
public static string fenladex_cloud_ps_pd3_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ps_pd3_par2")!;
public static string fenladex_cloud_psctr_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_psctr_par1")!;
/// <summary>
/// psql_functions_procedures is the last key here. psql sorts after psctr because at the third
/// character 'q' (113) comes after 'c' (99).
/// </summary>
public static string fenladex_cloud_psql_functions_procedures(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_psql_functions_procedures")!;
}
