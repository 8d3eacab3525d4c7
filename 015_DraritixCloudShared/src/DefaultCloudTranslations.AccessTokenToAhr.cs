/*
 * Exposes translation strings as static methods of the partial class DefaultCloudTranslations, one
 * method per key. Each method takes the caller's GlobalState and optional ExecutionOptions. It
 * forwards both unchanged to TranslationsBase.GetTranslationOfKey together with a fixed key
 * literal, and returns whatever string that lookup produces. Nothing is cached or stored here, and
 * no call order matters, because every call performs its own independent lookup. Nullable
 * reference checking is on, so owner is declared non-null while executionOptions may be null.
 */
#nullable enable

#pragma warning disable 1591

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Contains the default translations for enums and exceptions.
/// </summary>
public partial class DefaultCloudTranslations
    : DefaultTranslations
{
    /// <summary>
    /// Every method below follows this template: static, expression-bodied, with no branching or
    /// formatting of its own. The key literal is the only thing that varies, and in most methods it
    /// equals the method name. So fenladex_cloud_access_token_unavailable_par1(owner, opts) becomes
    /// GetTranslationOfKey(owner, opts, "fenladex_cloud_access_token_unavailable_par1"). The key is
    /// a plain string that the compiler cannot check, so a mistyped key only shows up at run time
    /// in whatever GetTranslationOfKey returns for it.
    /// </summary>
    public static string fenladex_cloud_access_token_unavailable_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_access_token_unavailable_par1");

    /// <summary>
    /// owner is not null-checked in any of these wrappers. Under #nullable enable the compiler only
    /// warns when a caller passes a possibly null value, so any real null handling is left to
    /// GetTranslationOfKey.
    /// </summary>
    public static string fenladex_cloud_account_exp_previous_password_reset(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_account_exp_previous_password_reset");

    /// <summary>
    /// The signature allows null for executionOptions, and it is forwarded as null. None of these
    /// wrappers substitutes default options, so a caller wanting specific lookup options must pass
    /// them on every call.
    /// </summary>
    public static string fenladex_cloud_account_is_disabled(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_account_is_disabled");

    /// <summary>
    /// The class derives from DefaultTranslations, but these static methods use no inherited
    /// instance state and call TranslationsBase directly. Warning 1591 is disabled at the top, so
    /// these public methods compile without XML documentation comments.
    /// </summary>
    public static string fenladex_cloud_account_name(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_account_name");

    /// <summary>
    /// The digits inside names such as ach018 and ach062 are just part of the key text and are
    /// passed through literally. There is no numeric parameter, so each numbered variant needs its
    /// own method and its own literal.
    /// </summary>
    public static string fenladex_cloud_ach018_msg_var1_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ach018_msg_var1_par1");

    public static string fenladex_cloud_ach018_msg_var2_par2(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ach018_msg_var2_par2");

    public static string fenladex_cloud_ach062_msg_var1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ach062_msg_var1");

    public static string fenladex_cloud_ach062_msg_var2_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ach062_msg_var2_par1");

	public static string fenladex_cloud_action(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_action");

	public static string fenladex_cloud_action_pattern(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_action_pattern");

    /// <summary>
    /// The key literal must stay character-for-character as written. Renaming the method leaves
    /// lookups unchanged, while editing the string changes which entry is fetched for every caller
    /// of this method.
    /// </summary>
    public static string fenladex_cloud_action_succesful_no_results(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_action_succesful_no_results");

    public static string fenladex_cloud_activated_roles(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_activated_roles");

	public static string fenladex_cloud_active(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_active");

	public static string fenladex_cloud_active_campaign(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_active_campaign");

	public static string fenladex_cloud_active_requests(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_active_requests");

	public static string fenladex_cloud_add(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_add");

	public static string fenladex_cloud_add_and_save(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_add_and_save");

	public static string fenladex_cloud_add_database(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_add_database");

	public static string fenladex_cloud_add_database_tip(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_add_database_tip");

	public static string fenladex_cloud_add_db_alt(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_add_db_alt");

	public static string fenladex_cloud_add_first_database_description(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_add_first_database_description");

	/// <summary>
	/// Here the key differs from the method name: the literal contains current_ip_address where the
	/// name has only ip_address. A search for the method name will not find the key text, so the
	/// two have to be kept in step by hand.
	/// </summary>
	public static string fenladex_cloud_add_ip_address_to_database_definition(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_add_current_ip_address_to_database_definition");

    /// <summary>
    /// Methods are arranged in ordinal order of their names, which keeps the place of a new entry
    /// predictable. For example, add_ip_address_to_database_definition precedes address_line_1
    /// because after the shared "add" the character '_' sorts before 'r'.
    /// </summary>
    public static string fenladex_cloud_address_line_1(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_address_line_1");

    public static string fenladex_cloud_address_line_2(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_address_line_2");

    /// <summary>
    /// The method name and the key diverge after the common fenladex_cloud_ prefix. Calling
    /// fenladex_cloud_adf(owner, null) yields GetTranslationOfKey(owner, null,
    /// "fenladex_cloud_azure_data_factory"). Sorting or searching by key text therefore puts this
    /// entry in a different place than sorting by method name does.
    /// </summary>
    public static string fenladex_cloud_adf(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_azure_data_factory");

    /// <summary>
    /// config1 to config5 are five separate keys, not an indexed series. There is no loop or index
    /// argument, so another config entry means another method with its own literal.
    /// </summary>
    public static string fenladex_cloud_adf_config1_dot_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_config1_dot_par1");

    public static string fenladex_cloud_adf_config2_dot(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_config2_dot");

    public static string fenladex_cloud_adf_config3_dot(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_config3_dot");

    public static string fenladex_cloud_adf_config4_dot_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_config4_dot_par1");

    public static string fenladex_cloud_adf_config5_dot_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_config5_dot_par1");

    public static string fenladex_cloud_adf_pd1_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_pd1_par1");

    public static string fenladex_cloud_adf_pd2_par2(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_pd2_par2");

    /// <summary>
    /// Three distinct keys share the pd3 stem: free1_par1, free2_par1 and par2. None falls back to
    /// another, and each call fetches only its own key, so the caller decides which variant to
    /// show.
    /// </summary>
    public static string fenladex_cloud_adf_pd3_free1_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_pd3_free1_par1");

    public static string fenladex_cloud_adf_pd3_free2_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_pd3_free2_par1");

    public static string fenladex_cloud_adf_pd3_par2(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_pd3_par2");

    /// <summary>
    /// The five picture alt entries are likewise independent keys. Showing all five means five
    /// separate lookups, one per method.
    /// </summary>
    public static string fenladex_cloud_adf_picture1_alt_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_picture1_alt_par1");

    public static string fenladex_cloud_adf_picture2_alt_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_picture2_alt_par1");

    public static string fenladex_cloud_adf_picture3_alt_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_picture3_alt_par1");

    public static string fenladex_cloud_adf_picture4_alt_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_picture4_alt_par1");

    public static string fenladex_cloud_adf_picture5_alt_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adf_picture5_alt_par1");

    /// <summary>
    /// adfctr has three variants: free_par1, par1 and regular_free_par1. Callers choose among them
    /// by calling the specific method, since no selector argument exists.
    /// </summary>
    public static string fenladex_cloud_adfctr_free_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adfctr_free_par1");

    public static string fenladex_cloud_adfctr_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adfctr_par1");

    public static string fenladex_cloud_adfctr_regular_free_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adfctr_regular_free_par1");

    public static string fenladex_cloud_adv_interface(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adv_interface");

    /// <summary>
    /// From here the adv-prefixed entries often come as a free_par1 key plus a par1 key, but the
    /// pairing is not guaranteed. advbrd, advdrive, advdrr, advpa, advps, advqlik, advqtl, advrt,
    /// advsum, advtab and advvs have only par1, so callers cannot assume a free variant exists.
    /// </summary>
    public static string fenladex_cloud_advadf_free_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advadf_free_par1");

    public static string fenladex_cloud_advadf_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advadf_par1");

    /// <summary>
    /// advanced_identity_claims sits among the adv abbreviations only because of ordinal name
    /// order. Its key follows the same name-equals-key rule as its neighbours.
    /// </summary>
    public static string fenladex_cloud_advanced_identity_claims(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advanced_identity_claims");

    public static string fenladex_cloud_advbrd_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advbrd_par1");

    public static string fenladex_cloud_advdhb_free_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advdhb_free_par1");

    public static string fenladex_cloud_advdhb_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advdhb_par1");

    public static string fenladex_cloud_advdlr_free_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advdlr_free_par1");

    public static string fenladex_cloud_advdlr_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advdlr_par1");

    public static string fenladex_cloud_advdrive_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advdrive_par1");

    public static string fenladex_cloud_advdrr_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advdrr_par1");

    public static string fenladex_cloud_adveai_free_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adveai_free_par1");

    public static string fenladex_cloud_adveai_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_adveai_par1");

    public static string fenladex_cloud_advertorial(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advertorial");

    /// <summary>
    /// The advertorial_iceol_1 entries are five independent keys: actionlink, actionrequest,
    /// description, imageurl and title. A caller assembling one item makes one call per field.
    /// </summary>
    public static string fenladex_cloud_advertorial_iceol_1_actionlink(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advertorial_iceol_1_actionlink");

    public static string fenladex_cloud_advertorial_iceol_1_actionrequest(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advertorial_iceol_1_actionrequest");

    public static string fenladex_cloud_advertorial_iceol_1_description(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advertorial_iceol_1_description");

    /// <summary>
    /// No URI parsing or validation happens here. Whatever text the lookup yields for this key is
    /// returned as a plain string.
    /// </summary>
    public static string fenladex_cloud_advertorial_iceol_1_imageurl(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advertorial_iceol_1_imageurl");

    public static string fenladex_cloud_advertorial_iceol_1_title(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advertorial_iceol_1_title");

    public static string fenladex_cloud_advpa_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advpa_par1");

    public static string fenladex_cloud_advpb_free_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advpb_free_par1");

    public static string fenladex_cloud_advpb_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advpb_par1");

    public static string fenladex_cloud_advpq_free_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advpq_free_par1");

    public static string fenladex_cloud_advpq_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advpq_par1");

    public static string fenladex_cloud_advps_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advps_par1");

    public static string fenladex_cloud_advqlik_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advqlik_par1");

    public static string fenladex_cloud_advqtl_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advqtl_par1");

    public static string fenladex_cloud_advrt_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advrt_par1");

    public static string fenladex_cloud_advsum_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advsum_par1");

    public static string fenladex_cloud_advtab_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advtab_par1");

    public static string fenladex_cloud_advvs_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advvs_par1");

    public static string fenladex_cloud_advwai_free_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advwai_free_par1");

    public static string fenladex_cloud_advwai_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_advwai_par1");

    public static string fenladex_cloud_afas_online(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_afas_online");

    public static string fenladex_cloud_aggregation_count(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_aggregation_count");

	/// <summary>
	/// agreement, agreement_code, agreement_par1, agreements and agreements_used_par1 are separate
	/// keys. The singular and plural forms are not derived from one another, so each must be
	/// requested explicitly.
	/// </summary>
	public static string fenladex_cloud_agreement(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_agreement");

	public static string fenladex_cloud_agreement_code(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_agreement_code");

	public static string fenladex_cloud_agreement_par1(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_agreement_par1");

	public static string fenladex_cloud_agreements(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_agreements");

	public static string fenladex_cloud_agreements_used_par1(GlobalState owner, ExecutionOptions? executionOptions)
		=> TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_agreements_used_par1");

    /// <summary>
    /// The ahr entries run in name order from 101 to 249, with gaps between the numbers. Each
    /// number maps to its own user_message key, except that 129 and 130 use a _par1 form of the key
    /// instead of a plain one.
    /// </summary>
    public static string fenladex_cloud_ahr101_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr101_user_message");

    public static string fenladex_cloud_ahr127_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr127_user_message");

    public static string fenladex_cloud_ahr129_user_message_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr129_user_message_par1");

    public static string fenladex_cloud_ahr130_user_message_par1(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr130_user_message_par1");

    public static string fenladex_cloud_ahr135_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr135_user_message");

    public static string fenladex_cloud_ahr201_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr201_user_message");

    public static string fenladex_cloud_ahr202_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr202_user_message");

    public static string fenladex_cloud_ahr203_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr203_user_message");

    public static string fenladex_cloud_ahr204_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr204_user_message");

    public static string fenladex_cloud_ahr205_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr205_user_message");

    public static string fenladex_cloud_ahr206_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr206_user_message");

    public static string fenladex_cloud_ahr207_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr207_user_message");

    public static string fenladex_cloud_ahr210_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr210_user_message");

    public static string fenladex_cloud_ahr211_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr211_user_message");

    public static string fenladex_cloud_ahr212_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr212_user_message");

    public static string fenladex_cloud_ahr213_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr213_user_message");

    public static string fenladex_cloud_ahr214_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr214_user_message");

    public static string fenladex_cloud_ahr217_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr217_user_message");

    public static string fenladex_cloud_ahr245_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr245_user_message");

    /// <summary>
    /// For 246 and 249 a separate hint key sits next to the user_message key. The two are fetched
    /// by separate calls, and hint comes first only because it sorts before user_message by name.
    /// </summary>
    public static string fenladex_cloud_ahr246_hint(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr246_hint");

    public static string fenladex_cloud_ahr246_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr246_user_message");

    public static string fenladex_cloud_ahr249_hint(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr249_hint");

    /// <summary>
    /// This is the last wrapper in the list. Declaring a method whose name and parameters already
    /// exist anywhere in DefaultCloudTranslations is a compile error, so check the class for an
    /// existing wrapper before adding one for a new key.
    /// </summary>
    public static string fenladex_cloud_ahr249_user_message(GlobalState owner, ExecutionOptions? executionOptions)
        => TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr249_user_message");
}
