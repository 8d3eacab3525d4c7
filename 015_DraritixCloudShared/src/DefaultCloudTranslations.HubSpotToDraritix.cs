/*
 * Serves translatable interface texts through static string accessors on a partial class that
 * derives from DefaultTranslations. Each accessor takes the caller's GlobalState and
 * ExecutionOptions and passes them, with a fixed key literal identical to the method's own name,
 * to TranslationsBase.GetTranslationOfKey. It returns that call's result unchanged. The accessors
 * keep no state and never call one another, so they can be used in any order. No caching, fallback
 * or formatting is added here, so all lookup behaviour comes from GetTranslationOfKey.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared
{
    public partial class DefaultCloudTranslations : DefaultTranslations
    {
        /// <summary>
        /// The method name and its key literal match character for character, and every accessor
        /// below keeps that rule. Renaming only the method leaves the lookup key as it was. Editing
        /// only the literal makes the name point at text it no longer returns.
        /// </summary>
        public static string fenladex_cloud_hub_spot_using_public_app_oauth_tip(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Arguments go to GetTranslationOfKey in the order owner, executionOptions, key, the
            // same order used throughout this file. Nothing is checked first, so a null owner or
            // options object reaches the lookup exactly as the caller supplied it.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_hub_spot_using_public_app_oauth_tip");

        }

        /// <summary>
        /// A caller can get compile-time checking of the key here, because a misspelled method name
        /// fails to build. A misspelled literal inside the method still compiles and simply asks
        /// for a different key.
        /// </summary>
        public static string fenladex_cloud_i_am_interested(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The result is returned without trimming, formatting or a null check. Callers
            // therefore see exactly what GetTranslationOfKey produces for this key.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_i_am_interested");

        }

        /// <summary>
        /// Two keys share the i_may_accept_on_behalf stem, one with _required_dot and one with
        /// plain _dot. Neither accessor looks at the other, so choosing which text applies is left
        /// to the caller.
        /// </summary>
        public static string fenladex_cloud_i_may_accept_on_behalf_dot(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_i_may_accept_on_behalf_dot");

        }

        public static string fenladex_cloud_i_may_accept_on_behalf_required_dot(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The _required_ part belongs to the literal itself and is not added at run time, so
            // this key must be spelled out in full here.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_i_may_accept_on_behalf_required_dot");

        }

        public static string fenladex_cloud_iban_number(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // As with every accessor in this file, the literal is passed whole rather than
            // assembled from a shared prefix plus a suffix. Searching the code for the full key
            // text therefore finds this method.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_iban_number");

        }

        public static string fenladex_cloud_ibm_db2_udb(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ibm_db2_udb");

        }

        /// <summary>
        /// Whatever is stored under this key comes back as an ordinary string. Nothing here parses
        /// or validates it as an address.
        /// </summary>
        public static string fenladex_cloud_icon_url(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_icon_url");

        }

        public static string fenladex_cloud_identity_id(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Only the base text is fetched here. The matching _tip text has its own accessor just
            // below.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_identity_id");

        }

        public static string fenladex_cloud_identity_id_tip(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Tip keys are tied to their base keys by name alone. A caller that shows both the
            // label and its tip makes two separate lookups with the same owner and options.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_identity_id_tip");

        }

        /// <summary>
        /// fenladex_cloud_draretro and fenladex_cloud_draretro_count are separate keys with separate
        /// translations, even though one name extends the other.
        /// </summary>
        public static string fenladex_cloud_draretro(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Because each key has its own accessor, removing either of these two methods removes
            // access to exactly one translation and leaves the other working.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draretro");

        }

        public static string fenladex_cloud_draretro_count(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draretro_count");

        }

        public static string fenladex_cloud_import(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_import");

        }

        public static string fenladex_cloud_in_use(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_in_use");

        }

        public static string fenladex_cloud_incidents_par1(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The accessor takes no values besides owner and options and passes none on with the
            // key. Anything a caller adds to this text happens after it is returned.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incidents_par1");

        }

        public static string fenladex_cloud_incl_connectors_for_par1(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The par1 and par2 keys of this stem are fetched by separate calls. Any use of the
            // two together is arranged by the caller, not here.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incl_connectors_for_par1");

        }

        public static string fenladex_cloud_incl_connectors_for_par2(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This key differs from the one above only in its final digit. Changing that digit in
            // the literal would return the sibling's text under this method's name.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incl_connectors_for_par2");

        }

        public static string fenladex_cloud_incl_drdh_dot(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The incl_..._dot accessors that follow share a naming pattern but not a lookup. Each
            // passes its own complete literal, and no loop or table maps a short code to a key.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incl_drdh_dot");

        }

        public static string fenladex_cloud_incl_excel_word_dot(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incl_excel_word_dot");

        }

        public static string fenladex_cloud_incl_gmr_dot(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incl_gmr_dot");

        }

        /// <summary>
        /// fenladex_cloud_incl_pbipq_dot_par1 and fenladex_cloud_incl_pbipq2_dot_par1 differ only by the
        /// digit. Each one resolves its own key, so they cannot be merged into one accessor without
        /// changing what callers get back.
        /// </summary>
        public static string fenladex_cloud_incl_pbipq_dot_par1(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // There is no digit after pbipq in this literal. Adding one would resolve the text
            // belonging to one of the pbipq2 accessors below.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incl_pbipq_dot_par1");

        }

        public static string fenladex_cloud_incl_pbipq2_dot_par1(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The pbipq2 stem has par1 and par2 entries, while the pbipq stem above has only par1.
            // The two stems do not line up one to one.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incl_pbipq2_dot_par1");

        }

        public static string fenladex_cloud_incl_pbipq2_dot_par2(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Its par1 partner is the accessor just above. The two are independent lookups, and
            // neither relies on the other having been called.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incl_pbipq2_dot_par2");

        }

        public static string fenladex_cloud_incl_qtl_dot(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incl_qtl_dot");

        }

        public static string fenladex_cloud_incl_sql_dot(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The _dot ending is part of the key and is kept in the literal exactly as in the
            // method name.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incl_sql_dot");

        }

        public static string fenladex_cloud_include_all_platforms(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_include_all_platforms");

        }

        public static string fenladex_cloud_include_eol_premium(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_include_eol_premium");

        }

        public static string fenladex_cloud_include_in_forums_question1(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The numbered question keys are separate literals. No index-based lookup exists, so a
            // further question would need its own accessor and its own stored translation.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_include_in_forums_question1");

        }

        public static string fenladex_cloud_include_in_forums_question2(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Swapping the digits between these accessors would reorder which text each one
            // returns, with no compile error to flag it.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_include_in_forums_question2");

        }

        public static string fenladex_cloud_include_in_forums_question3(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This is the last of the numbered question accessors shown. A caller listing them all
            // must call each one by name.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_include_in_forums_question3");

        }

        public static string fenladex_cloud_include_non_partitioned_tables(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The non_partitioned and partitioned keys differ only by the non_ prefix. Each
            // accessor passes its whole literal, so the shorter name is never matched by mistake.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_include_non_partitioned_tables");

        }

        public static string fenladex_cloud_include_non_partitioned_tables_tip(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This is the tip paired by name with the non_partitioned key above. It is fetched on
            // its own and does not include the base text.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_include_non_partitioned_tables_tip");

        }

        public static string fenladex_cloud_include_partitioned_tables(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The partitioned key is the shorter name of the pair. Keep its literal without the
            // non_ prefix so it does not resolve its neighbour's text.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_include_partitioned_tables");

        }

        public static string fenladex_cloud_include_partitioned_tables_tip(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This tip belongs to the partitioned key. Like the other _tip accessors, it is a
            // separate call.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_include_partitioned_tables_tip");

        }

        public static string fenladex_cloud_include_premium_drivers(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_include_premium_drivers");

        }

        /// <summary>
        /// fenladex_cloud_incoming_message_par1, fenladex_cloud_incoming_message_statistic_par1,
        /// fenladex_cloud_incoming_message_statistics and fenladex_cloud_incoming_messages are four
        /// distinct keys. The singular and plural forms do not fall back to one another here.
        /// </summary>
        public static string fenladex_cloud_incoming_message_par1(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // There is no count argument here. Choosing between this key and the plural key for a
            // given number of items is left to the caller.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incoming_message_par1");

        }

        public static string fenladex_cloud_incoming_message_statistic_par1(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The statistic key keeps its _par1 ending in the literal. The statistics key below
            // has no such ending, so the two cannot be derived from each other.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incoming_message_statistic_par1");

        }

        public static string fenladex_cloud_incoming_message_statistics(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incoming_message_statistics");

        }

        public static string fenladex_cloud_incoming_messages(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This is the plural form of the incoming-message keys. It is reached only through
            // this accessor, and the singular accessors do not reach it.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_incoming_messages");

        }

        public static string fenladex_cloud_information_for_use_in_microsoft_outlook(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_information_for_use_in_microsoft_outlook");

        }

        public static string fenladex_cloud_insert(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // A one-word key. Its literal must stay exact, because several longer keys in this
            // file begin with the same prefix and only the full string selects this one.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_insert");

        }

        public static string fenladex_cloud_insert_client_secret(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Only a label text is looked up here. No credential value passes through this
            // accessor or its arguments.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_insert_client_secret");

        }

        public static string fenladex_cloud_insight_by_combining_data(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This base key is separate from the _par1, _text1 and later variants that follow.
            // Fetching it does not fetch any of them.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_insight_by_combining_data");

        }

        public static string fenladex_cloud_insight_by_combining_data_par1(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_insight_by_combining_data_par1");

        }

        public static string fenladex_cloud_insight_by_combining_data_text1(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The text1, text2 and text3 keys are independent. A caller showing them in sequence
            // calls each accessor in the order it wants.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_insight_by_combining_data_text1");

        }

        /// <summary>
        /// fenladex_cloud_insight_by_combining_data_text2_par1 and the _par1b key that follows are
        /// separate entries. The trailing letter is part of the key and must be kept in the
        /// literal.
        /// </summary>
        public static string fenladex_cloud_insight_by_combining_data_text2_par1(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_insight_by_combining_data_text2_par1");

        }

        public static string fenladex_cloud_insight_by_combining_data_text2_par1b(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Removing the b from this literal would make this method return the same text as the
            // one above, leaving two accessors for one key and none for this one.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_insight_by_combining_data_text2_par1b");

        }

        public static string fenladex_cloud_insight_by_combining_data_text3(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The text3 key has no par suffix, unlike the text2 keys above. Copy each literal
            // exactly rather than following a pattern.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_insight_by_combining_data_text3");

        }

        public static string fenladex_cloud_inspectlet(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_inspectlet");

        }

        public static string fenladex_cloud_install_a_mfa_app(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The base key here is paired by name with the _text key below. The two are fetched
            // separately.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_install_a_mfa_app");

        }

        public static string fenladex_cloud_install_a_mfa_app_text(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_install_a_mfa_app_text");

        }

        public static string fenladex_cloud_intensity_of_use_colon(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The _colon ending is part of the key. The accessor returns the stored text as it is
            // and adds no punctuation of its own.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_intensity_of_use_colon");

        }

        public static string fenladex_cloud_interest_registered_smsg1_par1(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The interest_registered smsg keys carry different endings after their number: none,
            // _par1 or _par3. Each literal must therefore be copied exactly rather than built from
            // the number.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_interest_registered_smsg1_par1");

        }

        public static string fenladex_cloud_interest_registered_smsg2(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_interest_registered_smsg2");

        }

        public static string fenladex_cloud_interest_registered_smsg3_par1(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The smsg3 key ends in _par1, the same ending as smsg1 and smsg4. Only the number
            // tells these literals apart.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_interest_registered_smsg3_par1");

        }

        public static string fenladex_cloud_interest_registered_smsg4_par1(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_interest_registered_smsg4_par1");

        }

        public static string fenladex_cloud_interest_registered_smsg5_par3(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This key ends in _par3, not _par1. Using the more common ending would ask for a key
            // that no accessor here names.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_interest_registered_smsg5_par3");

        }

        public static string fenladex_cloud_interest_registered_smsg6(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_interest_registered_smsg6");

        }

        public static string fenladex_cloud_interest_registered_successfully(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The _successfully key is a separate entry from the numbered smsg keys above, and no
            // accessor here combines them.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_interest_registered_successfully");

        }

        public static string fenladex_cloud_interface(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_interface");

        }

        /// <summary>
        /// fenladex_cloud_interface_direct_dot_par2 and fenladex_cloud_interfacef_direct_dot_par2 are two
        /// different keys that differ by one letter. Both accessors exist, and each returns the
        /// text stored under its own spelling.
        /// </summary>
        public static string fenladex_cloud_interface_direct_dot_par2(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_interface_direct_dot_par2");

        }

        public static string fenladex_cloud_interfacef_direct_dot_par2(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The extra f appears in both the method name and the literal. Changing the spelling
            // in only one of them would make this accessor resolve the key above, or a key no
            // accessor here uses.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_interfacef_direct_dot_par2");

        }

        public static string fenladex_cloud_invalid_confirmation_code_message(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The text stored under this key is returned as is. The accessor does not check any
            // code itself; it only supplies the message text.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invalid_confirmation_code_message");

        }

        public static string fenladex_cloud_invalid_oauth_credentials_hint_par2(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The _hint keys pair with _message keys by name. Each accessor fetches one of them,
            // so showing both takes two lookups with the same owner and options.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invalid_oauth_credentials_hint_par2");

        }

        public static string fenladex_cloud_invalid_oauth_credentials_message(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invalid_oauth_credentials_message");

        }

        public static string fenladex_cloud_invalid_old_password_hint(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The old_password hint and message are separate from the plain password pair below.
            // Each of the four keys has its own accessor.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invalid_old_password_hint");

        }

        public static string fenladex_cloud_invalid_old_password_message(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invalid_old_password_message");

        }

        public static string fenladex_cloud_invalid_password_hint(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This hint sits next to its _message partner. Which of the two a caller shows, or
            // whether it shows both, is decided outside this file.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invalid_password_hint");

        }

        public static string fenladex_cloud_invalid_password_message(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invalid_password_message");

        }

        public static string fenladex_cloud_invalid_username_password_hint(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invalid_username_password_hint");

        }

        public static string fenladex_cloud_invalid_username_password_message(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This is the last hint/message pair in this group. Like the others, its message is a
            // standalone lookup that does not depend on the hint having been fetched.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invalid_username_password_message");

        }

        /// <summary>
        /// The fenladex_cloud_draritix keys, including product names, logo text and contact fields, go
        /// through the same translation lookup as ordinary texts, so they too resolve per user and
        /// language.
        /// </summary>
        public static string fenladex_cloud_draritix(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This is the shortest key in its group. Longer keys that begin with the same text are
            // not reached through it, and each has its own accessor below.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix");

        }

        /// <summary>
        /// Keys ending in _lc are separate entries from their counterparts without the suffix. For
        /// example, fenladex_cloud_draritix_cloud_lc is not derived from fenladex_cloud_draritix_cloud at
        /// run time.
        /// </summary>
        public static string fenladex_cloud_draritix_app_online_lc(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_app_online_lc");

        }

        public static string fenladex_cloud_draritix_authenticator(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Like every accessor in this group, it takes no product or plan parameter. The key
            // literal alone decides which text is requested.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_authenticator");

        }

        public static string fenladex_cloud_draritix_bridge_for_developers(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_bridge_for_developers");

        }

        public static string fenladex_cloud_draritix_bridge_online_lc(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This _lc key is independent of any non-suffixed key with a similar stem. The
            // accessor passes the literal with the suffix intact.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_bridge_online_lc");

        }

        public static string fenladex_cloud_draritix_business_server(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_business_server");

        }

        public static string fenladex_cloud_draritix_cloud(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Many longer keys below start with this exact literal. Lookup is by the whole string
            // passed, so this accessor never returns their texts.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_cloud");

        }

        public static string fenladex_cloud_draritix_cloud_has_registered_an_essential_security_event(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This long key is spelled out in full. Shortening the method name would be a rename
            // only, while the literal still needs to keep every word.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_cloud_has_registered_an_essential_security_event");

        }

        public static string fenladex_cloud_draritix_cloud_has_registered_successful_completion(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_cloud_has_registered_successful_completion");

        }

        public static string fenladex_cloud_draritix_cloud_lc(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This is the _lc counterpart of the key a few accessors above. Both must be kept if
            // callers use each form.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_cloud_lc");

        }

        public static string fenladex_cloud_draritix_cloud_user(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_cloud_user");

        }

        public static string fenladex_cloud_draritix_composition_for_word(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_composition_for_word");

        }

        public static string fenladex_cloud_draritix_control_for_excel(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_control_for_excel");

        }

        public static string fenladex_cloud_draritix_data_hub(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_data_hub");

        }

        public static string fenladex_cloud_draritix_data_loader(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_data_loader");

        }

        public static string fenladex_cloud_draritix_data_replicator(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_data_replicator");

        }

        public static string fenladex_cloud_draritix_drive(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_drive");

        }

        public static string fenladex_cloud_draritix_general_email_address(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Contact details are fetched as stored text rather than held as constants. Changing
            // them means editing the stored translation for this key, not this method.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_general_email_address");

        }

        public static string fenladex_cloud_draritix_general_phone_number(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Like the email key above, the phone number comes back as an unparsed string. Any
            // formatting or validation is up to the caller.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_general_phone_number");

        }

        public static string fenladex_cloud_draritix_links_companies_par1(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The _par1 ending is kept in the literal exactly as written. This accessor takes no
            // extra values to go with it.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_links_companies_par1");

        }

        public static string fenladex_cloud_draritix_logo(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The logo key and the _alt key below are separate lookups. An image with alternative
            // text needs both calls.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_logo");

        }

        public static string fenladex_cloud_draritix_logo_alt(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Its partner is the logo key above. This alt text is not derived from that value at
            // run time.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_logo_alt");

        }

        public static string fenladex_cloud_draritix_oem_plan(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_oem_plan");

        }

        public static string fenladex_cloud_draritix_oem_plan_description(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The description keys use different endings across plans: none here, _par3 for
            // entrepreneurs and _par2 for the premium finance plan. A helper that built
            // description keys from a plan name would not match these literals.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_oem_plan_description");

        }

        public static string fenladex_cloud_draritix_office_for_accountants(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_office_for_accountants");

        }

        public static string fenladex_cloud_draritix_office_for_accountants_description(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This description key has no suffix, matching the OEM plan description above but not
            // the two that follow.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_office_for_accountants_description");

        }

        public static string fenladex_cloud_draritix_office_for_entrepreneurs(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_office_for_entrepreneurs");

        }

        public static string fenladex_cloud_draritix_office_for_entrepreneurs_description_par3(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This description ends in _par3 while its plan key has no suffix. The plan name and
            // its description are two independent lookups.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_office_for_entrepreneurs_description_par3");

        }

        public static string fenladex_cloud_draritix_premium_finance_plan(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_premium_finance_plan");

        }

        public static string fenladex_cloud_draritix_premium_finance_plan_description_par2(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This description ends in _par2, unlike the _par3 ending used for entrepreneurs. Copy
            // each literal rather than assuming one shared suffix.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_premium_finance_plan_description_par2");

        }

        public static string fenladex_cloud_draritix_product_manuals(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // A plain name key with no suffix. It resolves only the text stored under this exact
            // string.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_product_manuals");

        }

        public static string fenladex_cloud_draritix_query_tool(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This accessor shares the file's single pattern: it forwards owner and options
            // unchanged and returns the lookup result.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_query_tool");

        }

        public static string fenladex_cloud_draritix_remote_assistance(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
        {
            // This is the final accessor in the class body here. A new key would be added as
            // another method of this same shape, with a literal that matches its name.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_remote_assistance");

        }
    }
}
