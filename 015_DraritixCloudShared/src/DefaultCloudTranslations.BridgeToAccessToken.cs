/*
 * Provides localized Cloud texts through static accessors, one accessor per translation key. Each
 * method hands its GlobalState owner and ExecutionOptions unchanged to
 * TranslationsBase.GetTranslationOfKey, together with a string literal that spells the method's
 * own name, and returns that call's result as it is. No method keeps state, caches, formats or
 * checks the text. The chosen translation therefore depends only on those two arguments and the
 * key literal. Because each accessor stands alone, callers can use them in any order and need no
 * setup call first.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared
{
    /// <summary>
    /// Contains localizable translations for the Cloud itself.
    /// </summary>
    public partial class DefaultCloudTranslations: DefaultTranslations
    {
        /// <summary>
        /// The lookup uses the string literal inside the body, not the method name. Renaming the
        /// method changes nothing at runtime. Editing the literal points the method at a different
        /// translation entry. The par2 suffix is plain key text: the method substitutes nothing, so
        /// if the translated text holds placeholders, the caller gets them back unfilled.
        /// </summary>
        public static string fenladex_bridge_boe048_user_message_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Both parameters go straight through, so whatever GetTranslationOfKey does with a
            // null owner or options also happens here. No guard is added at this level.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe048_user_message_par2");
        }


        /// <summary>
        /// This hint carries a par1 suffix, while the boe058 message below has none. They are two
        /// unrelated keys, and each needs its own entry in the translation data.
        /// </summary>
        public static string fenladex_bridge_boe058_hint_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe058_hint_par1");
        }


        /// <summary>
        /// Pairs with the boe058 hint above by sharing the code segment only. Neither accessor
        /// calls the other, and neither falls back to the other when a text is absent.
        /// </summary>
        public static string fenladex_bridge_boe058_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe058_msg");
        }


        /// <summary>
        /// The boe071 hint key has no suffix, but the boe071 user message below ends in par1. A
        /// caller that needs both must call both methods.
        /// </summary>
        public static string fenladex_bridge_boe071_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe071_hint");
        }


        /// <summary>
        /// The key differs from the hint above only in its trailing segments. Copying this method
        /// for a new code means changing the method name and the literal together. Otherwise the
        /// copy would quietly return the boe071 text.
        /// </summary>
        public static string fenladex_bridge_boe071_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe071_user_message_par1");
        }


        /// <summary>
        /// Starts the boe073 group of three keys: a hint, a plain user message and a par1 user
        /// message.
        /// </summary>
        public static string fenladex_bridge_boe073_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe073_hint");
        }


        /// <summary>
        /// The plain user message and the par1 variant that follows are separate keys. Changing the
        /// translation of one leaves the other as it was.
        /// </summary>
        public static string fenladex_bridge_boe073_user_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe073_user_message");
        }


        /// <summary>
        /// Same code as the accessor above, plus the par1 suffix. Callers pick this variant
        /// explicitly, because nothing here chooses between the two.
        /// </summary>
        public static string fenladex_bridge_boe073_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe073_user_message_par1");
        }


        /// <summary>
        /// The boe076 group mirrors boe073: one hint, one plain user message and one par1 user
        /// message, each resolved on its own.
        /// </summary>
        public static string fenladex_bridge_boe076_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe076_hint");
        }


        /// <summary>
        /// Returns only the text stored under this exact key. Any combining with the boe076 hint is
        /// left to the caller.
        /// </summary>
        public static string fenladex_bridge_boe076_user_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe076_user_message");
        }


        /// <summary>
        /// The par1 variant for boe076. It is looked up independently of the plain message above.
        /// </summary>
        public static string fenladex_bridge_boe076_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe076_user_message_par1");
        }


        /// <summary>
        /// The boe090 group has a hint and a user message, with no par variant.
        /// </summary>
        public static string fenladex_bridge_boe090_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe090_hint");
        }


        /// <summary>
        /// Looked up under its own key. The boe090 hint is not appended or consulted.
        /// </summary>
        public static string fenladex_bridge_boe090_user_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe090_user_message");
        }


        /// <summary>
        /// The alt_par3 key and the par3 key below are distinct entries for boe149. This method
        /// never falls back to the non-alt text.
        /// </summary>
        public static string fenladex_bridge_boe149_user_message_alt_par3(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe149_user_message_alt_par3");
        }


        /// <summary>
        /// The non-alt counterpart of the accessor above. Which of the two is shown is decided
        /// outside this class.
        /// </summary>
        public static string fenladex_bridge_boe149_user_message_par3(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe149_user_message_par3");
        }


        /// <summary>
        /// Only the par3 form of the boe153 user message has an accessor in this declaration.
        /// </summary>
        public static string fenladex_bridge_boe153_user_message_par3(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe153_user_message_par3");
        }


        /// <summary>
        /// phase_message is its own key segment, next to the user message keys of the same code. It
        /// is not built from them.
        /// </summary>
        public static string fenladex_bridge_boe155_phase_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe155_phase_message");
        }


        /// <summary>
        /// The boe155 plain user message. The par1 form follows as a separate key.
        /// </summary>
        public static string fenladex_bridge_boe155_user_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe155_user_message");
        }


        /// <summary>
        /// The par1 variant for boe155. Changing its literal would leave the plain boe155 message
        /// unaffected.
        /// </summary>
        public static string fenladex_bridge_boe155_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe155_user_message_par1");
        }


        /// <summary>
        /// The boe201 and boe202 keys differ only in the code number. A typo in either number would
        /// send the lookup to the other code's text or to an unmatched key.
        /// </summary>
        public static string fenladex_bridge_boe201_user_message_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe201_user_message_par2");
        }


        /// <summary>
        /// Same shape as boe201 par2. The duplication is per key, with no shared helper beyond
        /// GetTranslationOfKey itself.
        /// </summary>
        public static string fenladex_bridge_boe202_user_message_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe202_user_message_par2");
        }


        /// <summary>
        /// The boe224 hint key has no suffix, while its user message below carries par1.
        /// </summary>
        public static string fenladex_bridge_boe224_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe224_hint");
        }


        /// <summary>
        /// The par1 user message for boe224, resolved independently of the hint above.
        /// </summary>
        public static string fenladex_bridge_boe224_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe224_user_message_par1");
        }


        /// <summary>
        /// Begins three hint and msg pairs for boe669, boe687 and boe688. In each pair the two keys
        /// share the code and differ only in the last segment.
        /// </summary>
        public static string fenladex_bridge_boe669_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe669_hint");
        }


        /// <summary>
        /// The msg counterpart of the boe669 hint. Both must exist in the translation data if a
        /// caller uses both.
        /// </summary>
        public static string fenladex_bridge_boe669_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe669_msg");
        }


        /// <summary>
        /// The boe687 hint. The pattern matches boe669, with a different code segment in the
        /// literal.
        /// </summary>
        public static string fenladex_bridge_boe687_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe687_hint");
        }


        /// <summary>
        /// The boe687 msg, a separate key from its hint.
        /// </summary>
        public static string fenladex_bridge_boe687_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe687_msg");
        }


        /// <summary>
        /// The boe688 hint. Code numbers that sit next to each other do not share translations
        /// here.
        /// </summary>
        public static string fenladex_bridge_boe688_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe688_hint");
        }


        /// <summary>
        /// The boe688 msg, the last of the boe hint and msg pairs.
        /// </summary>
        public static string fenladex_bridge_boe688_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe688_msg");
        }


        /// <summary>
        /// The chr group switches to a different code prefix but keeps the same hint and msg
        /// pairing and the same lookup call.
        /// </summary>
        public static string fenladex_bridge_chr006_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr006_hint");
        }


        /// <summary>
        /// The chr006 msg. Like every accessor here, it reads no argument beyond passing it on.
        /// </summary>
        public static string fenladex_bridge_chr006_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr006_msg");
        }


        /// <summary>
        /// The chr007 hint, looked up under its own literal.
        /// </summary>
        public static string fenladex_bridge_chr007_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr007_hint");
        }


        /// <summary>
        /// The chr007 msg, the counterpart of the hint above.
        /// </summary>
        public static string fenladex_bridge_chr007_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr007_msg");
        }


        /// <summary>
        /// The chr010 hint.
        /// </summary>
        public static string fenladex_bridge_chr010_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr010_hint");
        }


        /// <summary>
        /// The chr010 msg.
        /// </summary>
        public static string fenladex_bridge_chr010_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr010_msg");
        }


        /// <summary>
        /// The chr016 hint. The chr016 and chr017 pairs follow the same pattern.
        /// </summary>
        public static string fenladex_bridge_chr016_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr016_hint");
        }


        /// <summary>
        /// The chr016 msg.
        /// </summary>
        public static string fenladex_bridge_chr016_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr016_msg");
        }


        /// <summary>
        /// The chr017 hint.
        /// </summary>
        public static string fenladex_bridge_chr017_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr017_hint");
        }


        /// <summary>
        /// The chr017 msg.
        /// </summary>
        public static string fenladex_bridge_chr017_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr017_msg");
        }


        /// <summary>
        /// chr018 splits into four numbered hints and two numbered msgs. Each number is a separate
        /// key, and there is no loop or index parameter. Adding a fifth hint therefore means adding
        /// a new method and a new translation entry, for example hint5.
        /// </summary>
        public static string fenladex_bridge_chr018_hint1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr018_hint1");
        }


        /// <summary>
        /// The second of the four numbered chr018 hints. Its number is fixed in the literal.
        /// </summary>
        public static string fenladex_bridge_chr018_hint2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr018_hint2");
        }


        /// <summary>
        /// The third numbered chr018 hint.
        /// </summary>
        public static string fenladex_bridge_chr018_hint3(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr018_hint3");
        }


        /// <summary>
        /// The fourth and last numbered chr018 hint in this declaration.
        /// </summary>
        public static string fenladex_bridge_chr018_hint4(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr018_hint4");
        }


        /// <summary>
        /// The first of two numbered chr018 msgs. The numbering runs separately from the hint
        /// numbers above.
        /// </summary>
        public static string fenladex_bridge_chr018_msg1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr018_msg1");
        }


        /// <summary>
        /// The second numbered chr018 msg.
        /// </summary>
        public static string fenladex_bridge_chr018_msg2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_chr018_msg2");
        }


        /// <summary>
        /// Returns translated text under this key. No SQL is generated or run here, and any
        /// statement text the translation expects has to be supplied by the caller.
        /// </summary>
        public static string fenladex_bridge_generated_sql_statement_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_generated_sql_statement_par1");
        }


        /// <summary>
        /// The alt variant of the iee011 phase message. It is a distinct key, chosen explicitly by
        /// the caller, not a fallback.
        /// </summary>
        public static string fenladex_bridge_iee011_alt_phase_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_iee011_alt_phase_message");
        }


        /// <summary>
        /// The non-alt iee011 phase message, looked up separately from the alt form above.
        /// </summary>
        public static string fenladex_bridge_iee011_phase_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_iee011_phase_message");
        }


        /// <summary>
        /// The itgenboe594 segment is used verbatim in the key. The method adds no error handling
        /// of its own.
        /// </summary>
        public static string fenladex_bridge_itgenboe594_internal_error_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_itgenboe594_internal_error_par1");
        }


        /// <summary>
        /// The lic group uses par2, par3 and hint par1 suffixes. Each suffix is plain key text and
        /// is not interpreted here.
        /// </summary>
        public static string fenladex_bridge_lic566_user_message_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_lic566_user_message_par2");
        }


        /// <summary>
        /// The lic723 par2 message, parallel to lic566 par2 but under a different code segment.
        /// </summary>
        public static string fenladex_bridge_lic723_user_message_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_lic723_user_message_par2");
        }


        /// <summary>
        /// lic727, lic728 and lic840 each pair a hint par1 key with a user message par3 key. The
        /// two suffix numbers differ within each pair.
        /// </summary>
        public static string fenladex_bridge_lic727_hint_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_lic727_hint_par1");
        }


        /// <summary>
        /// The par3 user message for lic727, separate from its par1 hint.
        /// </summary>
        public static string fenladex_bridge_lic727_user_message_par3(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_lic727_user_message_par3");
        }


        /// <summary>
        /// The lic728 hint par1, in the same shape as the lic727 hint above.
        /// </summary>
        public static string fenladex_bridge_lic728_hint_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_lic728_hint_par1");
        }


        /// <summary>
        /// The lic728 user message par3.
        /// </summary>
        public static string fenladex_bridge_lic728_user_message_par3(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_lic728_user_message_par3");
        }


        /// <summary>
        /// The lic840 hint par1.
        /// </summary>
        public static string fenladex_bridge_lic840_hint_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_lic840_hint_par1");
        }


        /// <summary>
        /// The lic840 user message par3, the last of the three lic hint and message pairs.
        /// </summary>
        public static string fenladex_bridge_lic840_user_message_par3(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_lic840_user_message_par3");
        }


        /// <summary>
        /// The lic862 par2 message. It stands alone, with no hint accessor in this declaration.
        /// </summary>
        public static string fenladex_bridge_lic862_user_message_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_lic862_user_message_par2");
        }


        /// <summary>
        /// Only fetches text. No server state is checked and no authentication is attempted here,
        /// so when to show this message is decided by the caller.
        /// </summary>
        public static string fenladex_bridge_not_able_to_authenticate_server_down(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_not_able_to_authenticate_server_down");
        }


        /// <summary>
        /// The sme014 and sme015 groups follow the same hint and msg pairing as the chr codes.
        /// </summary>
        public static string fenladex_bridge_sme014_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_sme014_hint");
        }


        /// <summary>
        /// The sme014 msg.
        /// </summary>
        public static string fenladex_bridge_sme014_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_sme014_msg");
        }


        /// <summary>
        /// The sme015 hint.
        /// </summary>
        public static string fenladex_bridge_sme015_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_sme015_hint");
        }


        /// <summary>
        /// The sme015 msg.
        /// </summary>
        public static string fenladex_bridge_sme015_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_sme015_msg");
        }


        /// <summary>
        /// An ordinary accessor like the others. No accessor in this class calls it automatically
        /// when a different key is unmatched.
        /// </summary>
        public static string fenladex_bridge_unknown(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_unknown");
        }


        /// <summary>
        /// This method reads no configured setting. It only asks for the text stored under this
        /// key, so it returns a label and never a credential value.
        /// </summary>
        public static string fenladex_chargebee_api_key(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_chargebee_api_key");
        }


        /// <summary>
        /// The tip text that pairs with the label above. It is a separate key with a tip suffix,
        /// and callers must request both.
        /// </summary>
        public static string fenladex_chargebee_api_key_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_chargebee_api_key_tip");
        }


        /// <summary>
        /// Again only label text. No site setting is read or validated in this method.
        /// </summary>
        public static string fenladex_chargebee_site_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_chargebee_site_name");
        }


        /// <summary>
        /// The tip for the site name label, looked up on its own.
        /// </summary>
        public static string fenladex_chargebee_site_name_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_chargebee_site_name_tip");
        }


        /// <summary>
        /// The digit in the key is literal text and not a count. Nothing here pluralizes or
        /// substitutes a number, so a different count needs a different key.
        /// </summary>
        public static string fenladex_cloud_1_agreement_used(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_1_agreement_used");
        }


        /// <summary>
        /// Another fixed-digit key. The device text for other quantities is not derived from it.
        /// </summary>
        public static string fenladex_cloud_1_device(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_1_device");
        }


        /// <summary>
        /// The partition label with the same literal digit segment.
        /// </summary>
        public static string fenladex_cloud_1_partition(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_1_partition");
        }


        /// <summary>
        /// The user label with the same literal digit segment.
        /// </summary>
        public static string fenladex_cloud_1_user(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_1_user");
        }


        /// <summary>
        /// The year-like number is part of the key string, not a value computed or compared by this
        /// method.
        /// </summary>
        public static string fenladex_cloud_2012_naics(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_2012_naics");
        }


        /// <summary>
        /// Same as above: the number is fixed key text.
        /// </summary>
        public static string fenladex_cloud_2022_newer(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_2022_newer");
        }


        /// <summary>
        /// 2to10iupg and 2to10iupg2 below are separate keys. The trailing 2 in the second name
        /// changes which entry is fetched.
        /// </summary>
        public static string fenladex_cloud_2to10iupg_dot_par3(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_2to10iupg_dot_par3");
        }


        /// <summary>
        /// The second variant, with the same par3 suffix. Callers choose between the two.
        /// </summary>
        public static string fenladex_cloud_2to10iupg2_dot_par3(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_2to10iupg2_dot_par3");
        }


        /// <summary>
        /// The digits and dot segment are all part of the literal key.
        /// </summary>
        public static string fenladex_cloud_2usrlmt_dot_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_2usrlmt_dot_par1");
        }


        /// <summary>
        /// The minute range in the name is fixed text. No duration is measured or formatted here.
        /// </summary>
        public static string fenladex_cloud_4_12_minutes(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_4_12_minutes");
        }


        /// <summary>
        /// The number in the key is literal. No HTTP status is inspected in this method.
        /// </summary>
        public static string fenladex_cloud_404_no_product_page_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_404_no_product_page_par2");
        }


        /// <summary>
        /// Returns only the abort text. Calling it does not cancel or affect any request.
        /// </summary>
        public static string fenladex_cloud_abort_request(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_abort_request");
        }


        /// <summary>
        /// The acc group starts with hint and user message pairs for acc001 and acc096.
        /// </summary>
        public static string fenladex_cloud_acc001_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc001_hint");
        }


        /// <summary>
        /// The acc001 user message, separate from its hint.
        /// </summary>
        public static string fenladex_cloud_acc001_user_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc001_user_message");
        }


        /// <summary>
        /// The acc096 hint.
        /// </summary>
        public static string fenladex_cloud_acc096_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc096_hint");
        }


        /// <summary>
        /// The acc096 user message.
        /// </summary>
        public static string fenladex_cloud_acc096_user_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc096_user_message");
        }


        /// <summary>
        /// acc130 and acc131 both use par1, and acc132 uses par2. Each is its own key, with no
        /// shared text between them.
        /// </summary>
        public static string fenladex_cloud_acc130_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc130_user_message_par1");
        }


        /// <summary>
        /// The acc131 par1 message, resolved independently of acc130.
        /// </summary>
        public static string fenladex_cloud_acc131_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc131_user_message_par1");
        }


        /// <summary>
        /// The acc132 message carries par2 instead of par1.
        /// </summary>
        public static string fenladex_cloud_acc132_user_message_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc132_user_message_par2");
        }


        /// <summary>
        /// acc134 through acc141 each have only a msg accessor in this declaration, with no hint.
        /// </summary>
        public static string fenladex_cloud_acc134_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc134_msg");
        }


        /// <summary>
        /// The acc135 msg.
        /// </summary>
        public static string fenladex_cloud_acc135_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc135_msg");
        }


        /// <summary>
        /// The acc136 msg.
        /// </summary>
        public static string fenladex_cloud_acc136_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc136_msg");
        }


        /// <summary>
        /// The acc137 msg.
        /// </summary>
        public static string fenladex_cloud_acc137_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc137_msg");
        }


        /// <summary>
        /// The acc138 msg.
        /// </summary>
        public static string fenladex_cloud_acc138_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc138_msg");
        }


        /// <summary>
        /// The acc139 msg.
        /// </summary>
        public static string fenladex_cloud_acc139_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc139_msg");
        }


        /// <summary>
        /// The acc141 msg.
        /// </summary>
        public static string fenladex_cloud_acc141_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc141_msg");
        }


        /// <summary>
        /// acc150 and acc151 return to the hint and user message pairing.
        /// </summary>
        public static string fenladex_cloud_acc150_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc150_hint");
        }


        /// <summary>
        /// The acc150 user message.
        /// </summary>
        public static string fenladex_cloud_acc150_user_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc150_user_message");
        }


        /// <summary>
        /// The acc151 hint.
        /// </summary>
        public static string fenladex_cloud_acc151_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc151_hint");
        }


        /// <summary>
        /// The acc151 user message.
        /// </summary>
        public static string fenladex_cloud_acc151_user_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acc151_user_message");
        }


        /// <summary>
        /// Returns label text only. No acceptance state is recorded.
        /// </summary>
        public static string fenladex_cloud_acceptance(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_acceptance");
        }


        /// <summary>
        /// Text lookup only. No location is checked or stored.
        /// </summary>
        public static string fenladex_cloud_accepted_location(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_accepted_location");
        }


        /// <summary>
        /// The text and title below are two keys. A dialog needs both calls, since neither method
        /// returns the other's text.
        /// </summary>
        public static string fenladex_cloud_access_denied_text(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_access_denied_text");
        }


        /// <summary>
        /// The title counterpart of the access denied text above.
        /// </summary>
        public static string fenladex_cloud_access_denied_title(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_access_denied_title");
        }


        /// <summary>
        /// Returns the translated label for an access token, never a token itself. The method reads
        /// no credentials.
        /// </summary>
        public static string fenladex_cloud_access_token(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_access_token");
        }


        /// <summary>
        /// The tip that goes with the access token label, under a separate key.
        /// </summary>
        public static string fenladex_cloud_access_token_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_access_token_tip");
        }


        /// <summary>
        /// The base unavailable message. The var1 and var2 hints that follow are separate keys and
        /// are not appended here.
        /// </summary>
        public static string fenladex_cloud_access_token_unavailable(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_access_token_unavailable");
        }


        /// <summary>
        /// var1 and var2 are alternative hint keys, both with the par2 suffix. The caller picks
        /// one, because neither method chooses between them.
        /// </summary>
        public static string fenladex_cloud_access_token_unavailable_hint_var1_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_access_token_unavailable_hint_var1_par2");
        }


        /// <summary>
        /// The var2 alternative. Like every accessor in this class, it passes owner and
        /// executionOptions through untouched and returns the lookup result directly.
        /// </summary>
        public static string fenladex_cloud_access_token_unavailable_hint_var2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_access_token_unavailable_hint_var2_par2");
        }
    }
}
