/*
 * Gives each of a fixed set of text keys its own static accessor, so callers fetch a text by
 * calling a method named after the key instead of passing the key string themselves. Every method
 * has the same one-line body: it hands the caller's GlobalState and ExecutionOptions, unchanged
 * and in that order, to GetTranslationOfKey along with a string literal equal to the method's own
 * name, and returns that result untouched. The methods keep no state of their own and do not call
 * each other, so they can be called in any order and any number of times. Any difference between
 * two calls for the same key can come only from the two arguments passed in or from
 * GetTranslationOfKey itself.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : DefaultTranslations
{
  /// <summary>
  /// The literal passed on matches this method's name character for character, and every accessor
  /// below follows the same rule. That match is what lets a maintainer find the key from the method
  /// name. Renaming the method without the literal, or the reverse, still compiles but breaks the
  /// link a reader relies on. A typo in the literal silently requests a different key.
  /// </summary>
  public static string fenladex_cloud_user_logoncode_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Nothing here trims, formats, caches or checks the returned string. Whatever
    // GetTranslationOfKey gives back for this key, including its handling of a key with no entry,
    // reaches the caller as is.
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_logoncode_par1");
  }

  /// <summary>
  /// This key has only a _tip form in this class; there is no accessor here for the same key
  /// without the suffix. A caller needing a plain label must use another key.
  /// </summary>
  public static string fenladex_cloud_user_maintained_by_draritix_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_maintained_by_draritix_tip");
  }

  /// <summary>
  /// A key ending in _par3 is fetched exactly like every other key. This method does not substitute
  /// any values into the returned text. Any filling in is left to the caller.
  /// </summary>
  public static string fenladex_cloud_user_messages_tooltip_par3(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_messages_tooltip_par3");
  }

  /// <summary>
  /// This key and the _tip key below are looked up independently. A caller that shows both makes
  /// two calls, and editing the stored text of one leaves the other unchanged.
  /// </summary>
  public static string fenladex_cloud_user_mobile_phone_number(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_mobile_phone_number");
  }

  /// <summary>
  /// Only the suffix "_tip" separates this literal from the one above. Because the suffix sits
  /// inside the string, the _tip key is never built at run time by appending to the shorter key.
  /// </summary>
  public static string fenladex_cloud_user_mobile_phone_number_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_mobile_phone_number_tip");
  }

  /// <summary>
  /// fenladex_cloud_user_name, fenladex_cloud_user_par1 and fenladex_cloud_users_par1 are all
  /// separate keys. Calling the wrong one still compiles and simply returns that other key's text,
  /// so a mix-up shows only in the output.
  /// </summary>
  public static string fenladex_cloud_user_name(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_name");
  }

  public static string fenladex_cloud_user_name_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_name_tip");
  }

  /// <summary>
  /// The key is a fixed literal, so the same key is requested however the caller's state looks. Any
  /// choice about when to show this text belongs to the caller.
  /// </summary>
  public static string fenladex_cloud_user_never_logged_on(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_never_logged_on");
  }

  public static string fenladex_cloud_user_new_user_subject_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_new_user_subject_par1");
  }

  /// <summary>
  /// The normal_messages key here and the warning_messages key further down are separate tooltip
  /// keys with parallel names. Changing one method does nothing to the other.
  /// </summary>
  public static string fenladex_cloud_user_normal_messages_tooltip_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_normal_messages_tooltip_par1");
  }

  /// <summary>
  /// The organisation key and its _tip follow the same pairing as the phone number keys. Each pair
  /// is two literals and two lookups, with no shared code between them beyond GetTranslationOfKey.
  /// </summary>
  public static string fenladex_cloud_user_organisation(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_organisation");
  }

  public static string fenladex_cloud_user_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_organisation_tip");
  }

  /// <summary>
  /// This key differs from fenladex_cloud_users_par1 by a single "s". Both methods exist side by
  /// side, and a caller that picks the wrong one gets no error.
  /// </summary>
  public static string fenladex_cloud_user_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_par1");
  }

  /// <summary>
  /// fenladex_cloud_user_phone_number and fenladex_cloud_user_mobile_phone_number are distinct
  /// literals. The shorter one is not a prefix lookup of the longer: each call asks for its own key
  /// only.
  /// </summary>
  public static string fenladex_cloud_user_phone_number(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_phone_number");
  }

  public static string fenladex_cloud_user_phone_number_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_phone_number_tip");
  }

  /// <summary>
  /// The key is requested as a fixed literal like the rest. This method takes no part in deciding
  /// whether an update is needed.
  /// </summary>
  public static string fenladex_cloud_user_requires_update_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_requires_update_tip");
  }

  /// <summary>
  /// This is the last of the user_ keys in this file. From here the keys switch to the username,
  /// users and using families, each again a literal equal to its method name.
  /// </summary>
  public static string fenladex_cloud_user_warning_messages_tooltip_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_user_warning_messages_tooltip_par1");
  }

  /// <summary>
  /// fenladex_cloud_username and fenladex_cloud_user_name are separate keys with separate methods.
  /// Merging them would change which stored text the callers of one of them receive.
  /// </summary>
  public static string fenladex_cloud_username(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_username");
  }

  /// <summary>
  /// The username_tip key is independent of user_name_tip. Because the existing remark about
  /// separate keys applies to both forms, the _tip pair stays separate for the same reason.
  /// </summary>
  public static string fenladex_cloud_username_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_username_tip");
  }

  /// <summary>
  /// fenladex_cloud_users, fenladex_cloud_users_on_ip and fenladex_cloud_users_par1 share a prefix
  /// but are fetched whole. No method here derives one from another, so removing the shorter key's
  /// entry does not affect the longer ones.
  /// </summary>
  public static string fenladex_cloud_users(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_users");
  }

  public static string fenladex_cloud_users_on_ip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_users_on_ip");
  }

  public static string fenladex_cloud_users_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_users_par1");
  }

  /// <summary>
  /// The using_ methods from here to fenladex_cloud_using_username_and_password each return one
  /// fixed key. None of them chooses between the alternatives they name; a caller selects the
  /// method and therefore the key.
  /// </summary>
  public static string fenladex_cloud_using_api_key(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_using_api_key");
  }

  /// <summary>
  /// Three oauth variants follow, each with a _tip key: cloud_oauth, existing_oauth and own_oauth.
  /// That makes six separate lookups. preauthenticated_oauth follows the same pattern with two
  /// more.
  /// </summary>
  public static string fenladex_cloud_using_cloud_oauth(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_using_cloud_oauth");
  }

  public static string fenladex_cloud_using_cloud_oauth_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_using_cloud_oauth_tip");
  }

  public static string fenladex_cloud_using_existing_oauth(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_using_existing_oauth");
  }

  public static string fenladex_cloud_using_existing_oauth_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_using_existing_oauth_tip");
  }

  public static string fenladex_cloud_using_own_oauth(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_using_own_oauth");
  }

  public static string fenladex_cloud_using_own_oauth_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_using_own_oauth_tip");
  }

  /// <summary>
  /// Like every accessor here, this one can be called with any GlobalState and ExecutionOptions the
  /// caller holds. The key stays the same, and only GetTranslationOfKey can make the result depend
  /// on those arguments.
  /// </summary>
  public static string fenladex_cloud_using_preauthenticated_oauth(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_using_preauthenticated_oauth");
  }

  public static string fenladex_cloud_using_preauthenticated_oauth_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_using_preauthenticated_oauth_tip");
  }

  public static string fenladex_cloud_using_username_and_password(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_using_username_and_password");
  }

  /// <summary>
  /// fenladex_cloud_usp_adf1, adf1_free, adf1_free_par1 and adf1_par1 are four separate keys with
  /// four methods. For example, calling fenladex_cloud_usp_adf1_free sends exactly
  /// "fenladex_cloud_usp_adf1_free" and never falls back to "fenladex_cloud_usp_adf1" here.
  /// </summary>
  public static string fenladex_cloud_usp_adf1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_adf1");
  }

  public static string fenladex_cloud_usp_adf1_free(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_adf1_free");
  }

  public static string fenladex_cloud_usp_adf1_free_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_adf1_free_par1");
  }

  public static string fenladex_cloud_usp_adf1_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_adf1_par1");
  }

  /// <summary>
  /// The number inside a usp_ key is part of the literal, not a parameter. Asking for a different
  /// number means calling a different method.
  /// </summary>
  public static string fenladex_cloud_usp_adf2_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_adf2_par2");
  }

  public static string fenladex_cloud_usp_adf3(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_adf3");
  }

  public static string fenladex_cloud_usp_adf4(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_adf4");
  }

  public static string fenladex_cloud_usp_adf6(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_adf6");
  }

  public static string fenladex_cloud_usp_adf7_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_adf7_par1");
  }

  /// <summary>
  /// adf8, adf8_free1 and adf8_free2 are three keys. free1 and free2 are not combined here, so a
  /// caller showing both calls both methods.
  /// </summary>
  public static string fenladex_cloud_usp_adf8(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_adf8");
  }

  public static string fenladex_cloud_usp_adf8_free1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_adf8_free1");
  }

  public static string fenladex_cloud_usp_adf8_free2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_adf8_free2");
  }

  public static string fenladex_cloud_usp_adf9(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_adf9");
  }

  /// <summary>
  /// The brd keys use the same naming pieces as the adf keys. They are still independent literals,
  /// so adding or renaming a brd key requires its own method.
  /// </summary>
  public static string fenladex_cloud_usp_brd1_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_brd1_par1");
  }

  /// <summary>
  /// "fenladex_cloud_usp_brd10" is its own key, not brd1 with a digit added. Its position next to
  /// brd1_par1 rather than after brd9 has no effect, because callers bind to static methods by
  /// name.
  /// </summary>
  public static string fenladex_cloud_usp_brd10(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_brd10");
  }

  public static string fenladex_cloud_usp_brd2_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_brd2_par1");
  }

  public static string fenladex_cloud_usp_brd3(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_brd3");
  }

  /// <summary>
  /// The brd5 keys come in free_par1, free_par2, par1 and par2 forms. That is four literals fetched
  /// the same way, with no run-time choice between the free and non-free forms.
  /// </summary>
  public static string fenladex_cloud_usp_brd5_free_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_brd5_free_par1");
  }

  public static string fenladex_cloud_usp_brd5_free_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_brd5_free_par2");
  }

  public static string fenladex_cloud_usp_brd5_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_brd5_par1");
  }

  public static string fenladex_cloud_usp_brd5_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_brd5_par2");
  }

  public static string fenladex_cloud_usp_brd7_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_brd7_par1");
  }

  public static string fenladex_cloud_usp_brd8(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_brd8");
  }

  /// <summary>
  /// brd8_free1 and brd8_free2 differ only in their last digit. Each method passes its own literal,
  /// so swapping the two strings would swap the texts callers receive.
  /// </summary>
  public static string fenladex_cloud_usp_brd8_free1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_brd8_free1");
  }

  public static string fenladex_cloud_usp_brd8_free2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_brd8_free2");
  }

  public static string fenladex_cloud_usp_brd9(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_brd9");
  }

  /// <summary>
  /// The bsr group has the same set of suffixes as the dlr group below it. Because each method is
  /// written out separately, a change to one group's set is not reflected in the other.
  /// </summary>
  public static string fenladex_cloud_usp_bsr1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_bsr1");
  }

  public static string fenladex_cloud_usp_bsr1_free(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_bsr1_free");
  }

  public static string fenladex_cloud_usp_bsr1_free_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_bsr1_free_par2");
  }

  public static string fenladex_cloud_usp_bsr1_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_bsr1_par2");
  }

  public static string fenladex_cloud_usp_bsr2_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_bsr2_par2");
  }

  public static string fenladex_cloud_usp_bsr3_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_bsr3_par1");
  }

  public static string fenladex_cloud_usp_bsr4(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_bsr4");
  }

  public static string fenladex_cloud_usp_bsr6(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_bsr6");
  }

  /// <summary>
  /// A _par1 key in the bsr group is fetched exactly like its siblings. This method does not
  /// substitute any values into the text it returns.
  /// </summary>
  public static string fenladex_cloud_usp_bsr7_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_bsr7_par1");
  }

  public static string fenladex_cloud_usp_bsr8(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_bsr8");
  }

  public static string fenladex_cloud_usp_bsr8_free1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_bsr8_free1");
  }

  public static string fenladex_cloud_usp_bsr8_free2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_bsr8_free2");
  }

  public static string fenladex_cloud_usp_bsr9(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_bsr9");
  }

  /// <summary>
  /// fenladex_cloud_usp_dhb1 and fenladex_cloud_usp_dhb10 are separate keys even though one literal
  /// starts with the other. The lookup is for the whole string, not a prefix.
  /// </summary>
  public static string fenladex_cloud_usp_dhb1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dhb1");
  }

  public static string fenladex_cloud_usp_dhb10(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dhb10");
  }

  public static string fenladex_cloud_usp_dhb2_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dhb2_par2");
  }

  public static string fenladex_cloud_usp_dhb3(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dhb3");
  }

  public static string fenladex_cloud_usp_dhb5(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dhb5");
  }

  /// <summary>
  /// dhb5, dhb5_free, dhb5_free_par2 and dhb5_par2 are four distinct keys, matching the four-key
  /// pattern used for adf1, bsr1 and dlr1.
  /// </summary>
  public static string fenladex_cloud_usp_dhb5_free(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dhb5_free");
  }

  public static string fenladex_cloud_usp_dhb5_free_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dhb5_free_par2");
  }

  public static string fenladex_cloud_usp_dhb5_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dhb5_par2");
  }

  public static string fenladex_cloud_usp_dhb7_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dhb7_par1");
  }

  public static string fenladex_cloud_usp_dhb8(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dhb8");
  }

  public static string fenladex_cloud_usp_dhb8_free1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dhb8_free1");
  }

  public static string fenladex_cloud_usp_dhb8_free2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dhb8_free2");
  }

  public static string fenladex_cloud_usp_dhb9(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dhb9");
  }

  /// <summary>
  /// The dlr group repeats the bsr group's suffixes one for one: 1, 1_free, 1_free_par2, 1_par2,
  /// 2_par2, 3, 4, 6, 7_par1, 8, 8_free1, 8_free2 and 9. Only the three-letter part of each literal
  /// differs.
  /// </summary>
  public static string fenladex_cloud_usp_dlr1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dlr1");
  }

  public static string fenladex_cloud_usp_dlr1_free(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dlr1_free");
  }

  public static string fenladex_cloud_usp_dlr1_free_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dlr1_free_par2");
  }

  public static string fenladex_cloud_usp_dlr1_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dlr1_par2");
  }

  public static string fenladex_cloud_usp_dlr2_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dlr2_par2");
  }

  public static string fenladex_cloud_usp_dlr3(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dlr3");
  }

  public static string fenladex_cloud_usp_dlr4(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dlr4");
  }

  public static string fenladex_cloud_usp_dlr6(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dlr6");
  }

  public static string fenladex_cloud_usp_dlr7_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dlr7_par1");
  }

  public static string fenladex_cloud_usp_dlr8(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dlr8");
  }

  public static string fenladex_cloud_usp_dlr8_free1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dlr8_free1");
  }

  public static string fenladex_cloud_usp_dlr8_free2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dlr8_free2");
  }

  public static string fenladex_cloud_usp_dlr9(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_dlr9");
  }

  /// <summary>
  /// The drive keys use a different naming pattern from the three-letter usp_ groups. They are
  /// still fetched through the same single call, with the key equal to the method name.
  /// </summary>
  public static string fenladex_cloud_usp_drive1_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_drive1_par1");
  }

  public static string fenladex_cloud_usp_drive2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_drive2");
  }

  public static string fenladex_cloud_usp_drive3(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_drive3");
  }

  public static string fenladex_cloud_usp_drive4(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_drive4");
  }

  /// <summary>
  /// fenladex_cloud_usp_drive4 and fenladex_cloud_usp_drive4_par1 are two keys. Calling one never
  /// returns the other's text.
  /// </summary>
  public static string fenladex_cloud_usp_drive4_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_drive4_par1");
  }

  public static string fenladex_cloud_usp_drive5_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_drive5_par1");
  }

  /// <summary>
  /// The read and write forms of drive6 differ only by the word in the middle of the literal. A
  /// caller chooses which text it gets by choosing the method.
  /// </summary>
  public static string fenladex_cloud_usp_drive6_read_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_drive6_read_par1");
  }

  public static string fenladex_cloud_usp_drive6_write_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_drive6_write_par1");
  }

  public static string fenladex_cloud_usp_drive7(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The last accessor in the file follows the same rule as all the others: its literal equals
    // its name, and both arguments are passed through unchanged.
    return GetTranslationOfKey(owner, executionOptions,"fenladex_cloud_usp_drive7");
  }
}
