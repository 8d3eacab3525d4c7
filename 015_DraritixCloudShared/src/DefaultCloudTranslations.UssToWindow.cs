/*
 * Static accessors on a partial class derived from DefaultTranslations each return the localized
 * text for one fixed key. Every method is an expression-bodied one-liner that hands its
 * GlobalState owner and ExecutionOptions, unchanged and in the same order, to the inherited
 * GetTranslationOfKey together with a string literal, and returns that call's result as it is. The
 * file declares no fields and keeps no state, so the methods can be called in any order and
 * independently of one another. The keys run from fenladex_cloud_uss_login_count_tip to
 * fenladex_cloud_window_title and are listed in ordinal order of the key string.
 */
using Draritix.Basics;
using Draritix.Data;


namespace Draritix.Cloud.Shared
{
    public partial class DefaultCloudTranslations : DefaultTranslations
    {
        /// <summary>
        /// The string literal, not the method name, is what reaches GetTranslationOfKey, so
        /// renaming this method leaves the lookup untouched, while editing the literal changes
        /// which text is returned even though everything still compiles. Here and in every other
        /// method of this file the literal is spelled exactly like the method name.
        /// </summary>
        public static string fenladex_cloud_uss_login_count_tip(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uss_login_count_tip");
        public static string fenladex_cloud_uss_server_name(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uss_server_name");
        /// <summary>
        /// This differs from the key above only by the trailing _tip, yet it is a whole separate
        /// key. Nothing here derives one key from another or falls back between them.
        /// </summary>
        public static string fenladex_cloud_uss_server_name_tip(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uss_server_name_tip");
        /// <summary>
        /// The uuy methods are ordered by the digits after uuy, so 002 comes before 003 and 078
        /// before 105. A new key in this range belongs at the place its exact key string sorts to.
        /// </summary>
        public static string fenladex_cloud_uuy002_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy002_user_message");
        /// <summary>
        /// The _par1 suffix is part of the key string and nothing more. This method does not take
        /// or substitute any extra argument beyond owner and executionOptions.
        /// </summary>
        public static string fenladex_cloud_uuy003_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy003_user_message_par1");
        public static string fenladex_cloud_uuy004_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy004_user_message");
        public static string fenladex_cloud_uuy007_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy007_user_message");
        /// <summary>
        /// The _hint and _user_message entries for the same code are separate lookups. A caller
        /// that needs both texts makes two calls, and each one passes owner and executionOptions on
        /// its own.
        /// </summary>
        public static string fenladex_cloud_uuy008_hint(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy008_hint");
        public static string fenladex_cloud_uuy008_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy008_user_message");
        public static string fenladex_cloud_uuy009_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy009_user_message");
        public static string fenladex_cloud_uuy010_hint(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy010_hint");
        public static string fenladex_cloud_uuy010_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy010_user_message");
        /// <summary>
        /// The numeric part of each uuy key is kept zero-padded to three digits (028, not 28).
        /// Dropping the padding would produce a different string, so the key must match the stored
        /// one character for character.
        /// </summary>
        public static string fenladex_cloud_uuy028_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy028_user_message_par1");
        public static string fenladex_cloud_uuy030_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy030_user_message");
        public static string fenladex_cloud_uuy032_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy032_user_message");
        public static string fenladex_cloud_uuy033_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy033_user_message");
        public static string fenladex_cloud_uuy035_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy035_user_message");
        public static string fenladex_cloud_uuy036_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy036_user_message");
        public static string fenladex_cloud_uuy037_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy037_user_message_par1");
        public static string fenladex_cloud_uuy045_hint(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy045_hint");
        public static string fenladex_cloud_uuy045_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy045_user_message_par1");
        /// <summary>
        /// This key ends in _par2 rather than _par1. Like every suffix in this file, that only
        /// changes the text of the key string that is looked up.
        /// </summary>
        public static string fenladex_cloud_uuy048_user_message_par2(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy048_user_message_par2");
        public static string fenladex_cloud_uuy049_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy049_user_message");
        public static string fenladex_cloud_uuy050_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy050_user_message");
        public static string fenladex_cloud_uuy051_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy051_user_message");
        public static string fenladex_cloud_uuy066_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy066_user_message_par1");
        public static string fenladex_cloud_uuy077_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy077_user_message");
        public static string fenladex_cloud_uuy078_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy078_user_message");
        /// <summary>
        /// The letters a to d after 078 create four keys next to uuy078_user_message. In ordinal
        /// order '_' sorts before 'a', which is why uuy078_user_message comes before uuy078a.
        /// </summary>
        public static string fenladex_cloud_uuy078a_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy078a_user_message_par1");
        public static string fenladex_cloud_uuy078b_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy078b_user_message_par1");
        public static string fenladex_cloud_uuy078c_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy078c_user_message_par1");
        public static string fenladex_cloud_uuy078d_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy078d_user_message_par1");
        /// <summary>
        /// Message and subject for code 105 are two keys, both ending in _par1, and each one is
        /// fetched by its own method.
        /// </summary>
        public static string fenladex_cloud_uuy105_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy105_message_par1");
        public static string fenladex_cloud_uuy105_subject_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy105_subject_par1");
        /// <summary>
        /// For code 204 the second key ends in _msg_par1 rather than _user_message. The exact
        /// wording of each suffix has to be kept when a method is copied for a new code.
        /// </summary>
        public static string fenladex_cloud_uuy204_hint(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy204_hint");
        public static string fenladex_cloud_uuy204_msg_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy204_msg_par1");
        public static string fenladex_cloud_uuy575_msg_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy575_msg_par1");
        /// <summary>
        /// Like the 078 group, the 700 group uses the letter suffixes a to d. Each letter makes an
        /// independent key that is looked up separately.
        /// </summary>
        public static string fenladex_cloud_uuy700a_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy700a_user_message_par1");
        public static string fenladex_cloud_uuy700b_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy700b_user_message_par1");
        public static string fenladex_cloud_uuy700c_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy700c_user_message_par1");
        public static string fenladex_cloud_uuy700d_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy700d_user_message_par1");
        public static string fenladex_cloud_uuy728_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy728_user_message_par1");
        public static string fenladex_cloud_uuy729_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy729_user_message_par1");
        public static string fenladex_cloud_uuy730_user_message_par2(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy730_user_message_par2");
        /// <summary>
        /// The run from 732 to 738 uses the short _msg suffix with no _par part. These are seven
        /// keys that differ only in their number.
        /// </summary>
        public static string fenladex_cloud_uuy732_msg(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy732_msg");
        public static string fenladex_cloud_uuy733_msg(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy733_msg");
        public static string fenladex_cloud_uuy734_msg(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy734_msg");
        public static string fenladex_cloud_uuy735_msg(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy735_msg");
        public static string fenladex_cloud_uuy736_msg(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy736_msg");
        public static string fenladex_cloud_uuy737_msg(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy737_msg");
        public static string fenladex_cloud_uuy738_msg(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy738_msg");
        /// <summary>
        /// Codes 754 and 755 go back to the _user_message_par1 form. The suffix style changes from
        /// one code to the next, so it cannot be inferred from the neighbouring entries.
        /// </summary>
        public static string fenladex_cloud_uuy754_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy754_user_message_par1");
        public static string fenladex_cloud_uuy755_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy755_user_message_par1");
        /// <summary>
        /// These are the last keys with the uuy prefix. The following fenladex_cloud_v keys come
        /// after them because 'v' sorts after 'u'.
        /// </summary>
        public static string fenladex_cloud_uuy780_hint(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy780_hint");
        public static string fenladex_cloud_uuy780_user_message(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uuy780_user_message");
        public static string fenladex_cloud_validate_mfa(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_validate_mfa");
        /// <summary>
        /// fenladex_cloud_value sorts after fenladex_cloud_validate_mfa because they first differ
        /// at "vali" against "valu", and 'i' comes before 'u'.
        /// </summary>
        public static string fenladex_cloud_value(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_value");
        /// <summary>
        /// The three VAT accessors share a prefix, but each key is matched as a whole string.
        /// Calling fenladex_cloud_vat returns the text for that short key alone, not for its longer
        /// relatives.
        /// </summary>
        public static string fenladex_cloud_vat(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_vat");
        public static string fenladex_cloud_vat_amount(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_vat_amount");
        public static string fenladex_cloud_vat_number(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_vat_number");
        public static string fenladex_cloud_verb(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_verb");
        public static string fenladex_cloud_version(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_version");
        /// <summary>
        /// Description and title for the video account are kept as separate keys and sort by their
        /// last segment.
        /// </summary>
        public static string fenladex_cloud_video_account_description(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_video_account_description");
        public static string fenladex_cloud_video_account_title(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_video_account_title");
        /// <summary>
        /// The two video platform keys carry _par1, while the video account keys above do not. The
        /// suffix has to be copied exactly as shown.
        /// </summary>
        public static string fenladex_cloud_video_platform_description_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_video_platform_description_par1");
        public static string fenladex_cloud_video_platform_title_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_video_platform_title_par1");
        public static string fenladex_cloud_video_seo_description(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_video_seo_description");
        /// <summary>
        /// fenladex_cloud_videos comes after fenladex_cloud_video_seo_description because in
        /// ordinal comparison '_' sorts before 's'.
        /// </summary>
        public static string fenladex_cloud_videos(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_videos");
        public static string fenladex_cloud_videos_json_load_failure_dot(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_videos_json_load_failure_dot");
        public static string fenladex_cloud_vies(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_vies");
        public static string fenladex_cloud_virus_total(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_virus_total");
        public static string fenladex_cloud_visit_forum_tips(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_visit_forum_tips");
        public static string fenladex_cloud_visma(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_visma");
        public static string fenladex_cloud_visma_description(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_visma_description");
        /// <summary>
        /// Both e_accounting keys keep the underscore between e and accounting. That is what
        /// separates them from fenladex_cloud_visma_eaccounting, which is described in its own
        /// summary below.
        /// </summary>
        public static string fenladex_cloud_visma_e_accounting_basic(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_visma_e_accounting_basic");
        public static string fenladex_cloud_visma_e_accounting_free(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_visma_e_accounting_free");
        /// <summary>
        /// fenladex_cloud_visma_eaccounting and fenladex_cloud_visma_e_accounting_basic/_free differ by
        /// an underscore. They are distinct keys, so keep the exact spelling when copying one to
        /// make another.
        /// </summary>
        public static string fenladex_cloud_visma_eaccounting(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_visma_eaccounting");
        /// <summary>
        /// After the eaccounting entry the remaining Visma keys follow in ordinal order: net, then
        /// severa.
        /// </summary>
        public static string fenladex_cloud_visma_net(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_visma_net");
        public static string fenladex_cloud_visma_severa(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_visma_severa");
        /// <summary>
        /// The connector and connector title keys extend this key with extra segments, but each is
        /// fetched on its own.
        /// </summary>
        public static string fenladex_cloud_visualstudio(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_visualstudio");
        public static string fenladex_cloud_visualstudio_connector(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_visualstudio_connector");
        public static string fenladex_cloud_visualstudio_connector_title(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_visualstudio_connector_title");
        /// <summary>
        /// The vr017 key sorts after visualstudio because they first differ at "vi" against "vr",
        /// and 'i' comes before 'r'.
        /// </summary>
        public static string fenladex_cloud_vr017_user_message_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_vr017_user_message_par1");
        /// <summary>
        /// The two vs heading keys differ only by h1 and h2, and both carry _par1.
        /// </summary>
        public static string fenladex_cloud_vs_h1_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_vs_h1_par1");
        public static string fenladex_cloud_vs_h2_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_vs_h2_par1");
        /// <summary>
        /// p1a, p1b and p1c are three distinct keys. The trailing letter is part of the key string
        /// and not a separate argument.
        /// </summary>
        public static string fenladex_cloud_vs_p1a(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_vs_p1a");
        public static string fenladex_cloud_vs_p1b(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_vs_p1b");
        public static string fenladex_cloud_vs_p1c(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_vs_p1c");
        public static string fenladex_cloud_vs_pd3_par2(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_vs_pd3_par2");
        /// <summary>
        /// vsctr_par1 sorts after vs_pd3_par2 because in ordinal comparison '_' sorts before 'c'.
        /// </summary>
        public static string fenladex_cloud_vsctr_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_vsctr_par1");
        /// <summary>
        /// This login-count pair uses the vt segment, while the pair at the top of the file uses
        /// uss. The two pairs are different keys and may resolve to different texts.
        /// </summary>
        public static string fenladex_cloud_vt_login_count(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_vt_login_count");
        public static string fenladex_cloud_vt_login_count_tip(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_vt_login_count_tip");
        /// <summary>
        /// Keys with and without a free segment are separate, so wai_pd3_free_par1 and wai_pd3_par2
        /// are two lookups whose suffixes also differ.
        /// </summary>
        public static string fenladex_cloud_wai_pd3_free_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_wai_pd3_free_par1");
        public static string fenladex_cloud_wai_pd3_par2(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_wai_pd3_par2");
        /// <summary>
        /// The three waictr keys differ by the free and regular_free segments. Each one is looked
        /// up independently, with no fallback from a specific key to a more general one in this
        /// code.
        /// </summary>
        public static string fenladex_cloud_waictr_free_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_waictr_free_par1");
        public static string fenladex_cloud_waictr_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_waictr_par1");
        public static string fenladex_cloud_waictr_regular_free_par1(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_waictr_regular_free_par1");
        public static string fenladex_cloud_warning_exclamation(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_warning_exclamation");
        /// <summary>
        /// fenladex_cloud_web, web_apps, web_apps_text and webapp_dev are four separate keys. They
        /// are ordered with '_' sorting before letters, so web_apps comes before webapp_dev.
        /// </summary>
        public static string fenladex_cloud_web(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_web");
        public static string fenladex_cloud_web_apps(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_web_apps");
        public static string fenladex_cloud_web_apps_text(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_web_apps_text");
        public static string fenladex_cloud_webapp_dev(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_webapp_dev");
        public static string fenladex_cloud_webflow(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_webflow");
        public static string fenladex_cloud_website_url(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_website_url");
        /// <summary>
        /// wiki and wikipedia are distinct keys even though one is a prefix of the other, and the
        /// shorter one sorts first.
        /// </summary>
        public static string fenladex_cloud_wiki(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_wiki");
        public static string fenladex_cloud_wikipedia(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_wikipedia");
        /// <summary>
        /// This is the last key in the file's range. Any key that sorts after
        /// fenladex_cloud_window_title belongs beyond this entry.
        /// </summary>
        public static string fenladex_cloud_window_title(GlobalState owner, ExecutionOptions executionOptions) => GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_window_title");
    }
}
