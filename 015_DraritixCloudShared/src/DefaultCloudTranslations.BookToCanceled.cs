/*
 * Supplies display texts for the cloud module by fixed key. Every accessor here is a static method
 * that passes its owner and executionOptions unchanged, together with one string literal, to
 * TranslationsBase.GetTranslationOfKey, and returns that call's string as is. No field, cache or
 * shared state is kept, so the accessors may be called in any order and each call does its own
 * lookup. Which language is chosen, and what comes back for a key that has no stored text, are
 * decided inside GetTranslationOfKey. The class is partial, so these methods join the accessors
 * declared in its other parts, and a method name used twice across the parts would not compile.
 */
using Draritix.Basics;
using Draritix.Data;

#pragma warning disable CS1591
namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations: DefaultTranslations
{
    /// <summary>
    /// Each accessor here returns the text for one fixed key, in the language of the session
    /// described by owner and executionOptions. The lookup itself is done by
    /// TranslationsBase.GetTranslationOfKey. The method name is what callers bind to, and the
    /// string literal is what the translation store is searched by. Renaming a method does not move
    /// its text, and editing a literal points the accessor at a different entry. Keep the two in
    /// step when adding keys.
    /// </summary>
    public static string fenladex_cloud_book_guided_tour_teaser_title(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The title reads the same key as fenladex_cloud_book_guided_tour_teaser1, so both accessors
        // always return identical text. Changing the stored text for this key changes both places.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_book_guided_tour_teaser");
    }


    /// <summary>
    /// This shares its key with fenladex_cloud_book_guided_tour_teaser_title, not a key ending in 1.
    /// The numbered series only gets keys of its own from teaser2 onward.
    /// </summary>
    public static string fenladex_cloud_book_guided_tour_teaser1(GlobalState owner, ExecutionOptions executionOptions)
    {
        // To give teaser1 a text of its own, add a stored entry under a new key and change only
        // this literal. The title accessor then keeps reading the shared key.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_book_guided_tour_teaser");
    }


    /// <summary>
    /// From teaser2 on, the digit in the method name and the digit in the literal match. A teaser4
    /// would need both spelled the same way.
    /// </summary>
    public static string fenladex_cloud_book_guided_tour_teaser2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Together with teaser1 and teaser3, this forms an ordered sequence of texts. Each one
        // reads its own key, so reordering the accessors does not reorder the texts.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_book_guided_tour_teaser2");
    }


    /// <summary>
    /// teaser3 is the last numbered teaser here. Nothing counts the series, so a caller that shows
    /// them all names each accessor itself.
    /// </summary>
    public static string fenladex_cloud_book_guided_tour_teaser3(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The literal ends in 3, matching the method name. A typo here would quietly point at
        // another entry instead of failing to compile.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_book_guided_tour_teaser3");
    }


    /// <summary>
    /// The digit belongs to the key and is not a counter. It must appear in the literal exactly as
    /// the stored entry spells it.
    /// </summary>
    public static string fenladex_cloud_bouw7(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bouw7");
    }


    public static string fenladex_cloud_bouw7_api_key(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This is paired with fenladex_cloud_bouw7_api_key_tip below. The label and tip are separate
        // keys, so each can be translated on its own.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bouw7_api_key");
    }


    /// <summary>
    /// There is no fallback to the label text here. If the _tip key has no stored text, the result
    /// is whatever GetTranslationOfKey gives for that key.
    /// </summary>
    public static string fenladex_cloud_bouw7_api_key_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bouw7_api_key_tip");
    }


    /// <summary>
    /// This is a plain label key with no _tip partner among these accessors.
    /// </summary>
    public static string fenladex_cloud_branch(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_branch");
    }


    /// <summary>
    /// The brd_ accessors mix keys with and without the _par1 ending. brd_h1 has none, while
    /// brd_h2_par1 has it, so each literal has to be copied in full.
    /// </summary>
    public static string fenladex_cloud_brd_h1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_brd_h1");
    }


    /// <summary>
    /// The _par1 ending is part of the literal. fenladex_cloud_brd_h2 and
    /// fenladex_cloud_brd_h2_par1 would be two different keys, and the returned text comes back
    /// with nothing filled in.
    /// </summary>
    public static string fenladex_cloud_brd_h2_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_brd_h2_par1");
    }


    /// <summary>
    /// In the brd_ group, p1a, p1c and p1d end in _par1 and p1b does not. Keep the endings as they
    /// are when adding p1e or renaming.
    /// </summary>
    public static string fenladex_cloud_brd_p1a_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_brd_p1a_par1");
    }


    /// <summary>
    /// This is the only p1 entry of the brd_ group without _par1. Its literal stops right after
    /// p1b.
    /// </summary>
    public static string fenladex_cloud_brd_p1b(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_brd_p1b");
    }


    /// <summary>
    /// The letter after p1 picks the entry. p1c and p1d differ by one character, so a slip in the
    /// literal reads the neighbouring text.
    /// </summary>
    public static string fenladex_cloud_brd_p1c_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_brd_p1c_par1");
    }


    public static string fenladex_cloud_brd_p1d_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_brd_p1d_par1");
    }


    /// <summary>
    /// The ending here is _free_par1, while the next accessor ends in _par2 with no free. Both are
    /// kept exactly, since neither key can be derived from the other.
    /// </summary>
    public static string fenladex_cloud_brd_pd3_free_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_brd_pd3_free_par1");
    }


    /// <summary>
    /// This is the only par2 ending among the brd_ keys. The accessor does no substitution, so any
    /// values are added by whoever uses the returned text.
    /// </summary>
    public static string fenladex_cloud_brd_pd3_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_brd_pd3_par2");
    }


    /// <summary>
    /// brdctr_ is a prefix of its own and not the brd_ group. fenladex_cloud_brdctr_free_par1 and
    /// fenladex_cloud_brd_pd3_free_par1 are unrelated entries.
    /// </summary>
    public static string fenladex_cloud_brdctr_free_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_brdctr_free_par1");
    }


    /// <summary>
    /// This is the brdctr_ key with no free or regular part. Three brdctr_ variants exist, and each
    /// reads only its own literal.
    /// </summary>
    public static string fenladex_cloud_brdctr_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_brdctr_par1");
    }


    /// <summary>
    /// regular_free sits between the prefix and _par1. Dropping the word regular would read the
    /// brdctr_free_par1 text instead.
    /// </summary>
    public static string fenladex_cloud_brdctr_regular_free_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_brdctr_regular_free_par1");
    }


    /// <summary>
    /// This is a single label key. The literal is the whole lookup key, with nothing appended at
    /// run time.
    /// </summary>
    public static string fenladex_cloud_brevo(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_brevo");
    }


    /// <summary>
    /// Many entries come as a label plus a matching _tip accessor. In these pairs the tip key is
    /// the label key with _tip appended.
    /// </summary>
    public static string fenladex_cloud_bridge_client_ip_address_list(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_client_ip_address_list");
    }


    /// <summary>
    /// The tip key is the label literal fenladex_cloud_bridge_client_ip_address_list with _tip
    /// added. Renaming one without the other breaks the pairing.
    /// </summary>
    public static string fenladex_cloud_bridge_client_ip_address_list_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_client_ip_address_list_tip");
    }


    /// <summary>
    /// This is a standalone bridge_ label with no _tip partner here.
    /// </summary>
    public static string fenladex_cloud_bridge_for_developers(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_for_developers");
    }


    /// <summary>
    /// The count itself is not read or formatted here. This returns only the caption that sits next
    /// to it.
    /// </summary>
    public static string fenladex_cloud_bridge_login_count(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_login_count");
    }


    /// <summary>
    /// This tip pairs with bridge_login_count above by the _tip rule. Both are looked up separately
    /// on each call.
    /// </summary>
    public static string fenladex_cloud_bridge_login_count_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_login_count_tip");
    }


    /// <summary>
    /// Only the message text is returned here. No address is read, compared or checked in this
    /// method.
    /// </summary>
    public static string fenladex_cloud_bridge_no_access_from_your_ip_address(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_no_access_from_your_ip_address");
    }


    /// <summary>
    /// bridge_online is also the start of several longer keys below. This accessor passes only the
    /// short literal, so it reads its own entry and none of theirs.
    /// </summary>
    public static string fenladex_cloud_bridge_online(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_online");
    }


    /// <summary>
    /// The online, cached and fresh variants each read a distinct key. Callers pick one by name,
    /// and nothing here chooses between them.
    /// </summary>
    public static string fenladex_cloud_bridge_online_cached(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_online_cached");
    }


    /// <summary>
    /// The change, reset and set password texts are three separate keys. Calling the wrong accessor
    /// compiles fine and simply shows the other text.
    /// </summary>
    public static string fenladex_cloud_bridge_online_change_password(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_online_change_password");
    }


    /// <summary>
    /// bridge_online_configuration has no _tip partner among these accessors.
    /// </summary>
    public static string fenladex_cloud_bridge_online_configuration(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_online_configuration");
    }


    public static string fenladex_cloud_bridge_online_fresh(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_online_fresh");
    }


    /// <summary>
    /// The pure and unpure URL labels are separate keys. Each has its own accessor for the matching
    /// tip.
    /// </summary>
    public static string fenladex_cloud_bridge_online_pure_url(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_online_pure_url");
    }


    /// <summary>
    /// This tip belongs to the pure URL label. It is kept apart from the unpure and plain URL tips
    /// further down.
    /// </summary>
    public static string fenladex_cloud_bridge_online_pure_url_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_online_pure_url_tip");
    }


    /// <summary>
    /// Reset here is a different key from change_password above and set_password below. Each of the
    /// three reads its own literal.
    /// </summary>
    public static string fenladex_cloud_bridge_online_reset_password(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_online_reset_password");
    }


    /// <summary>
    /// set_password under bridge_online is a different key from bridge_password_set further down.
    /// The word order differs, and so does the entry read.
    /// </summary>
    public static string fenladex_cloud_bridge_online_set_password(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_online_set_password");
    }


    /// <summary>
    /// unpure_url and pure_url differ only by the leading un. A slip in the literal swaps the two
    /// texts without any error.
    /// </summary>
    public static string fenladex_cloud_bridge_online_unpure_url(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_online_unpure_url");
    }


    public static string fenladex_cloud_bridge_online_unpure_url_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_online_unpure_url_tip");
    }


    /// <summary>
    /// The plain online_url has its own label and tip, separate from the pure and unpure variants.
    /// That gives three URL label and tip pairs in all.
    /// </summary>
    public static string fenladex_cloud_bridge_online_url(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_online_url");
    }


    public static string fenladex_cloud_bridge_online_url_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_online_url_tip");
    }


    /// <summary>
    /// bridge_password is the field caption. bridge_password_set below is a separate key for a
    /// separate text.
    /// </summary>
    public static string fenladex_cloud_bridge_password(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_password");
    }


    /// <summary>
    /// This is distinct from bridge_online_set_password. Despite the shared words, the two literals
    /// do not match.
    /// </summary>
    public static string fenladex_cloud_bridge_password_set(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_password_set");
    }


    /// <summary>
    /// This is only the label for the response cache max age setting. The number itself is not read
    /// or checked here.
    /// </summary>
    public static string fenladex_cloud_bridge_response_cache_max_age_sec(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_response_cache_max_age_sec");
    }


    /// <summary>
    /// This tip pairs with the max age label above. Like the label, it reads text only and touches
    /// no cache setting.
    /// </summary>
    public static string fenladex_cloud_bridge_response_cache_max_age_sec_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_response_cache_max_age_sec_tip");
    }

    /// <summary>
    /// The url_segment label and its _tip form another pair that follows the append-_tip rule.
    /// </summary>
    public static string fenladex_cloud_bridge_url_segment(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_url_segment");
    }


    public static string fenladex_cloud_bridge_url_segment_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_url_segment_tip");
    }


    /// <summary>
    /// This is a single caption with no _tip partner.
    /// </summary>
    public static string fenladex_cloud_bridge_user_name(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bridge_user_name");
    }


    /// <summary>
    /// Unlike brd_h1, the bs_ heading key ends in _par1. The groups do not share one ending
    /// pattern.
    /// </summary>
    public static string fenladex_cloud_bs_h1_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bs_h1_par1");
    }


    public static string fenladex_cloud_bs_h2_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bs_h2_par1");
    }


    /// <summary>
    /// In the bs_ group, only p1a and p1e end in _par1, while p1b, p1c and p1d do not. The brd_
    /// group puts the ending on other letters, so copy each literal rather than deriving it from
    /// the other group.
    /// </summary>
    public static string fenladex_cloud_bs_p1a_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bs_p1a_par1");
    }


    /// <summary>
    /// The bs_p1b, bs_p1c and bs_p1d literals stop after the letter, each reading its own entry.
    /// </summary>
    public static string fenladex_cloud_bs_p1b(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bs_p1b");
    }


    public static string fenladex_cloud_bs_p1c(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bs_p1c");
    }


    public static string fenladex_cloud_bs_p1d(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bs_p1d");
    }


    /// <summary>
    /// This is the last p1 entry of the bs_ group, and it carries the _par1 ending again.
    /// </summary>
    public static string fenladex_cloud_bs_p1e_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bs_p1e_par1");
    }


    /// <summary>
    /// bsr_ is a prefix of its own. The pd3 endings here mirror the brd_ ones, but the keys are
    /// distinct entries.
    /// </summary>
    public static string fenladex_cloud_bsr_pd3_free_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bsr_pd3_free_par1");
    }


    /// <summary>
    /// This ends in _par2 like brd_pd3_par2, yet reads a separate key.
    /// </summary>
    public static string fenladex_cloud_bsr_pd3_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bsr_pd3_par2");
    }


    /// <summary>
    /// bsradf_par1 does not split into bsr_ plus a suffix. The whole text up to _par1 is one
    /// literal.
    /// </summary>
    public static string fenladex_cloud_bsradf_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bsradf_par1");
    }


    /// <summary>
    /// bsrctr_ has the same three variants as brdctr_, namely free, plain and regular_free, each
    /// under its own key.
    /// </summary>
    public static string fenladex_cloud_bsrctr_free_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bsrctr_free_par1");
    }


    public static string fenladex_cloud_bsrctr_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bsrctr_par1");
    }


    public static string fenladex_cloud_bsrctr_regular_free_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bsrctr_regular_free_par1");
    }


    /// <summary>
    /// The name is used as it stands, and the literal must match the stored key character for
    /// character.
    /// </summary>
    public static string fenladex_cloud_bubs_lvr_id(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bubs_lvr_id");
    }


    /// <summary>
    /// The _dot ending is part of the key. Removing it from the literal would look up a different
    /// entry.
    /// </summary>
    public static string fenladex_cloud_build_dashboard_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_build_dashboard_dot");
    }


    /// <summary>
    /// This is the report counterpart of build_dashboard_dot, with its own key.
    /// </summary>
    public static string fenladex_cloud_build_report_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_build_report_dot");
    }


    /// <summary>
    /// This is the bare bundled_with key. The variants below do not use it as a base.
    /// </summary>
    public static string fenladex_cloud_bundled_with(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bundled_with");
    }


    /// <summary>
    /// Each bundled_with_ variant is a complete key of its own. The text is not built by joining
    /// fenladex_cloud_bundled_with with a product name.
    /// </summary>
    public static string fenladex_cloud_bundled_with_draritix_office_for_accountants(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bundled_with_draritix_office_for_accountants");
    }


    public static string fenladex_cloud_bundled_with_draritix_office_for_entrepreneurs(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bundled_with_draritix_office_for_entrepreneurs");
    }


    public static string fenladex_cloud_bundled_with_draritix_premium_finance(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bundled_with_draritix_premium_finance");
    }


    /// <summary>
    /// business_data_ftp_server and business_ftp_server differ only by data_. They are separate
    /// keys, easily swapped by mistake.
    /// </summary>
    public static string fenladex_cloud_business_data_ftp_server(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_business_data_ftp_server");
    }

    /// <summary>
    /// The _title key is separate from fenladex_cloud_business_data_ftp_server. The heading and the
    /// label can differ per language.
    /// </summary>
    public static string fenladex_cloud_business_data_ftp_server_title(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_business_data_ftp_server_title");
    }
    /// <summary>
    /// This key has no data_ part and is read independently of the two business_data_ftp_server
    /// keys.
    /// </summary>
    public static string fenladex_cloud_business_ftp_server(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_business_ftp_server");
    }


    /// <summary>
    /// The _lc ending belongs to the key and must stay in the literal.
    /// </summary>
    public static string fenladex_cloud_business_location_lc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_business_location_lc");
    }


    /// <summary>
    /// The code and description captions are separate keys. Neither one reads or formats a value.
    /// </summary>
    public static string fenladex_cloud_business_type_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_business_type_code");
    }


    public static string fenladex_cloud_business_type_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_business_type_description");
    }


    /// <summary>
    /// This is a caption only. No byte count is read, scaled or formatted here, and the same holds
    /// for bytes_sent below.
    /// </summary>
    public static string fenladex_cloud_bytes_received(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bytes_received");
    }


    public static string fenladex_cloud_bytes_sent(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_bytes_sent");
    }


    /// <summary>
    /// This is a label key. Nothing in this method reads or changes any cache.
    /// </summary>
    public static string fenladex_cloud_cache_only(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cache_only");
    }


    /// <summary>
    /// The code in the key name is part of the literal, so this accessor is tied to exactly this
    /// one message entry.
    /// </summary>
    public static string fenladex_cloud_cai051_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cai051_user_message");
    }


    /// <summary>
    /// cai055 differs from cai051 by one digit. Each code in the name maps to exactly one stored
    /// message.
    /// </summary>
    public static string fenladex_cloud_cai055_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cai055_user_message");
    }


    /// <summary>
    /// This is paired with fenladex_cloud_cai164_msg. The hint and the message are looked up
    /// independently, and each may be shown without the other.
    /// </summary>
    public static string fenladex_cloud_cai164_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cai164_hint");
    }


    /// <summary>
    /// The message half of the cai164 pair, looked up by its own literal.
    /// </summary>
    public static string fenladex_cloud_cai164_msg(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cai164_msg");
    }


    /// <summary>
    /// This is a single label key. The literal matches the method name exactly.
    /// </summary>
    public static string fenladex_cloud_calendly(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_calendly");
    }


    /// <summary>
    /// The caller_ accessors supply only the captions for caller session details. The values shown
    /// next to them come from elsewhere and are not formatted here.
    /// </summary>
    public static string fenladex_cloud_caller_action(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_action");
    }


    /// <summary>
    /// Each caller_ caption has its own key, so reordering or removing one leaves the others
    /// untouched.
    /// </summary>
    public static string fenladex_cloud_caller_application_user(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_application_user");
    }


    /// <summary>
    /// The name is kept exactly as written in both the method and the literal.
    /// </summary>
    public static string fenladex_cloud_caller_audsid(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_audsid");
    }


    public static string fenladex_cloud_caller_client_charset(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_client_charset");
    }


    public static string fenladex_cloud_caller_client_driver(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_client_driver");
    }


    public static string fenladex_cloud_caller_client_identifier(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_client_identifier");
    }


    public static string fenladex_cloud_caller_client_info(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_client_info");
    }


    /// <summary>
    /// client_version is one of several caller_client_ captions. charset, driver, identifier, info
    /// and version each read a separate key.
    /// </summary>
    public static string fenladex_cloud_caller_client_version(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_client_version");
    }


    public static string fenladex_cloud_caller_context(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_context");
    }


    public static string fenladex_cloud_caller_database(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_database");
    }


    public static string fenladex_cloud_caller_event(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_event");
    }


    public static string fenladex_cloud_caller_language(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_language");
    }


    /// <summary>
    /// Only the caption is returned here. No time is read or formatted in this method.
    /// </summary>
    public static string fenladex_cloud_caller_logon_time(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_logon_time");
    }


    public static string fenladex_cloud_caller_machine(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_machine");
    }


    public static string fenladex_cloud_caller_module(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_module");
    }


    public static string fenladex_cloud_caller_os_user(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_os_user");
    }


    /// <summary>
    /// This reads the caption key only, and no port value passes through here.
    /// </summary>
    public static string fenladex_cloud_caller_port(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_port");
    }


    public static string fenladex_cloud_caller_process(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_process");
    }


    public static string fenladex_cloud_caller_program(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_program");
    }


    /// <summary>
    /// caller_sid and caller_audsid are separate keys with separate texts.
    /// </summary>
    public static string fenladex_cloud_caller_sid(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_sid");
    }


    public static string fenladex_cloud_caller_stack(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_stack");
    }


    /// <summary>
    /// This is the last caller_ caption. Its literal ends in _user and is distinct from
    /// caller_application_user and caller_os_user.
    /// </summary>
    public static string fenladex_cloud_caller_user(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_caller_user");
    }


    /// <summary>
    /// This is the general cancel label. The more specific cancel texts below have their own keys
    /// and do not fall back to this one in this class.
    /// </summary>
    public static string fenladex_cloud_cancel(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cancel");
    }


    /// <summary>
    /// Its stem is fenladex_cloud_cancel_change_password, not fenladex_cloud_cancel, so it is not
    /// the tip of the general cancel label.
    /// </summary>
    public static string fenladex_cloud_cancel_change_password_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cancel_change_password_tip");
    }


    /// <summary>
    /// This returns the label text only. No running statement is stopped or touched by calling it.
    /// </summary>
    public static string fenladex_cloud_cancel_sql_execution(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cancel_sql_execution");
    }


    /// <summary>
    /// This text is in the past tense, for after an OData download has been stopped. It is distinct
    /// from the cancel action labels above it.
    /// </summary>
    public static string fenladex_cloud_canceled_odata_download(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The literal starts with canceled, not cancel_, so it reads its own entry and is not one
        // of the cancel_ keys.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_canceled_odata_download");
    }
}
#pragma warning restore CS1591
