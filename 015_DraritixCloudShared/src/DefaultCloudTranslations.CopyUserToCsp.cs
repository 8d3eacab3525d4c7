/*
 * Gives callers named access to a run of translated texts. Each public static method passes its
 * GlobalState and ExecutionOptions arguments, unchanged, to GetTranslationOfKey together with one
 * fixed key string, and returns what that call yields. Every method but one passes a key equal to
 * its own name. No method here keeps state, caches, formats or checks the returned text, and none
 * calls another, so they can be called in any order.
 */
namespace Draritix.Cloud.Shared
{
    using Draritix.Basics;
    using Draritix.Data;

    public partial class DefaultCloudTranslations : DefaultTranslations
    {
        /// <summary>
        /// Every accessor below has this shape. A change to how texts are fetched belongs in
        /// GetTranslationOfKey, while editing one method here changes only the text its own callers
        /// receive.
        /// </summary>
        public static string fenladex_cloud_copy_user_first_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The key is a plain literal, not nameof(...), so the compiler never checks that it
            // matches the method name; a mistyped literal compiles without error.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_first_name");
        }

        /// <summary>
        /// full_name and full_name_tip each read their own key; this method returns only the text
        /// under the base key and adds no tip text to it.
        /// </summary>
        public static string fenladex_cloud_copy_user_full_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_full_name");
        }

        /// <summary>
        /// A _tip key is a separate lookup, so showing a field label and its tip takes two calls,
        /// one to the base method above and one to this one.
        /// </summary>
        public static string fenladex_cloud_copy_user_full_name_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_full_name_tip");
        }

        public static string fenladex_cloud_copy_user_gender(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_gender");
        }

        public static string fenladex_cloud_copy_user_id(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_id");
        }

        public static string fenladex_cloud_copy_user_language(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The language and language_code methods each hold their complete key. language_code
            // is not formed at run time by appending to the language key, so either literal can
            // change without touching the other.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_language");
        }

        public static string fenladex_cloud_copy_user_language_code(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Only the key literal differs from the language accessor above; the wrapped parameter
            // list is layout only and has no effect on the call.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_language_code");
        }

        public static string fenladex_cloud_copy_user_last_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_last_name");
        }

        public static string fenladex_cloud_copy_user_linked_in(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The key keeps an underscore between "linked" and "in", as the method name does; a
            // translation entry written without it is a different string from the one passed here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_linked_in");
        }

        public static string fenladex_cloud_copy_user_log_on_code(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_log_on_code");
        }

        public static string fenladex_cloud_copy_user_log_on_code_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Like the other _tip accessors, this one returns only the tip text for log_on_code;
            // the base label comes from the method above.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_log_on_code_tip");
        }

        public static string fenladex_cloud_copy_user_middle_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_middle_name");
        }

        public static string fenladex_cloud_copy_user_mobile_number(GlobalState owner, ExecutionOptions executionOptions)
        {
            // mobile_number and phone_number, further down, are separate keys, so each field has
            // its own translated text and neither method returns the other's.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_mobile_number");
        }

        public static string fenladex_cloud_copy_user_nationality(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_nationality");
        }

        public static string fenladex_cloud_copy_user_phone_number(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_phone_number");
        }

        public static string fenladex_cloud_copy_user_skype(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_skype");
        }

        public static string fenladex_cloud_copy_user_skype_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_skype_tip");
        }

        public static string fenladex_cloud_copy_user_title(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_title");
        }

        public static string fenladex_cloud_copy_user_twitter(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_twitter");
        }

        public static string fenladex_cloud_copy_user_website(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_website");
        }

        public static string fenladex_cloud_copyright(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copyright");
        }

        public static string fenladex_cloud_corp_inv_bank_bic(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The corp_inv keys run from here through vat_number, and the corp_invsw keys follow.
            // Like the rest of the class, these methods return stored text only and do not check
            // or format any value that text names.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_inv_bank_bic");
        }

        public static string fenladex_cloud_corp_inv_bank_iban(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_inv_bank_iban");
        }

        public static string fenladex_cloud_corp_inv_coc_number(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_inv_coc_number");
        }

        public static string fenladex_cloud_corp_inv_coc_url(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Nothing here builds or checks a link; coc_url returns the text for its key just as
            // GetTranslationOfKey gives it.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_inv_coc_url");
        }

        public static string fenladex_cloud_corp_inv_domain_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_inv_domain_name");
        }

        public static string fenladex_cloud_corp_inv_domicily_city(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_inv_domicily_city");
        }

        public static string fenladex_cloud_corp_inv_https(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The https key is fetched like any other text key; no scheme is added to or stripped
            // from the result here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_inv_https");
        }

        public static string fenladex_cloud_corp_inv_naics(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_inv_naics");
        }

        public static string fenladex_cloud_corp_inv_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_inv_name");
        }

        /// <summary>
        /// "_alone" and "_lef" each mark a separate key next to fenladex_cloud_corp_inv_name. Each
        /// variant needs its own entry in the translation data.
        /// </summary>
        public static string fenladex_cloud_corp_inv_name_alone(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_inv_name_alone");
        }

        public static string fenladex_cloud_corp_inv_name_lef(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_inv_name_lef");
        }

        public static string fenladex_cloud_corp_inv_rsin_number(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_inv_rsin_number");
        }

        public static string fenladex_cloud_corp_inv_signatory_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_inv_signatory_name");
        }

        public static string fenladex_cloud_corp_inv_vat_number(GlobalState owner, ExecutionOptions executionOptions)
        {
            // vat_number closes the corp_inv group. The corp_invsw keys that follow use a longer
            // prefix, so a text search for "corp_inv_" will not list them.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_inv_vat_number");
        }

        public static string fenladex_cloud_corp_invsw_address_all(GlobalState owner, ExecutionOptions executionOptions)
        {
            // address_all is a key of its own. This method does not join the address1, city,
            // postcode, state or country_name texts; each of those has its own accessor in the
            // corp_invsw group.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_invsw_address_all");
        }

        public static string fenladex_cloud_corp_invsw_address1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_invsw_address1");
        }

        public static string fenladex_cloud_corp_invsw_city(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_invsw_city");
        }

        public static string fenladex_cloud_corp_invsw_country_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_invsw_country_name");
        }

        /// <summary>
        /// This key adds "_shorter" to fenladex_cloud_corp_invsw_country_name. The two are looked up
        /// independently, and neither one falls back to the other.
        /// </summary>
        public static string fenladex_cloud_corp_invsw_country_name_shorter(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // The literal is wrapped over several lines only for length. It is still one string
            // with no concatenation, and it equals the method name.
            return GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_cloud_corp_invsw_country_name_shorter"
            );
        }

        public static string fenladex_cloud_corp_invsw_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_invsw_name");
        }

        public static string fenladex_cloud_corp_invsw_postcode(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_invsw_postcode");
        }

        public static string fenladex_cloud_corp_invsw_state(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_invsw_state");
        }

        public static string fenladex_cloud_corp_muchamiel_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_corp_muchamiel_name");
        }

        public static string fenladex_cloud_could_not_authenticate_unknown_reason_message(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // The could_not_ methods return message text only and take no error argument, so
            // choosing which message fits a failure is up to the caller.
            return GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_cloud_could_not_authenticate_unknown_reason_message"
            );
        }

        public static string fenladex_cloud_could_not_change_password_unknown_reason_message(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_cloud_could_not_change_password_unknown_reason_message"
            );
        }

        public static string fenladex_cloud_could_not_reset_your_password_confirmation_code_invalid_message(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Each password-reset failure reads its own key. The confirmation-code, timeout,
            // unknown-reason and user-not-found texts are four separate entries, and the caller
            // picks one.
            return GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_cloud_could_not_reset_your_password_confirmation_code_invalid_message"
            );
        }

        public static string fenladex_cloud_could_not_reset_your_password_timeout(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // This key ends in "timeout" with no _message suffix, unlike the other
            // could_not_reset_your_password keys. The literal has to stay exactly as written for
            // the method to reach its entry.
            return GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_cloud_could_not_reset_your_password_timeout"
            );
        }

        public static string fenladex_cloud_could_not_reset_your_password_unknown_reason_message(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_cloud_could_not_reset_your_password_unknown_reason_message"
            );
        }

        public static string fenladex_cloud_could_not_reset_your_password_user_not_found_message(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_cloud_could_not_reset_your_password_user_not_found_message"
            );
        }

        public static string fenladex_cloud_count(GlobalState owner, ExecutionOptions executionOptions)
        {
            // count and country share a prefix, but each is passed as a complete string; this
            // literal is exactly "fenladex_cloud_count" and carries no country text.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_count");
        }

        public static string fenladex_cloud_country(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_country");
        }

        public static string fenladex_cloud_country_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            // country_tip pairs with country above in the same base-and-tip way as the copy_user
            // fields, each half read by its own call.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_country_tip");
        }

        public static string fenladex_cloud_course(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_course");
        }

        public static string fenladex_cloud_crd_login_count(GlobalState owner, ExecutionOptions executionOptions)
        {
            // crd_login_count and its _tip below are separate keys, and neither method reads the
            // other's entry.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_crd_login_count");
        }

        public static string fenladex_cloud_crd_login_count_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_crd_login_count_tip");
        }

        public static string fenladex_cloud_crd_server_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_crd_server_name");
        }

        /// <summary>
        /// The key passed here is "fenladex_cloud_crd_host_name_tip", not the method's own name. Every
        /// other method in this part of the class uses a key equal to its own name, so a search by
        /// method name will not find this entry in the translation data. Renaming the method leaves
        /// the key unchanged, and changing the key string changes which text callers of this method
        /// receive.
        /// </summary>
        public static string fenladex_cloud_crd_server_name_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_crd_host_name_tip");
        }

        public static string fenladex_cloud_create_first_database_dot(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The _dot ending is part of the key name only. Any punctuation in the returned text
            // comes from the translation data, since this method appends nothing.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_create_first_database_dot");
        }

        public static string fenladex_cloud_credentials(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_credentials");
        }

        public static string fenladex_cloud_crisp(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_crisp");
        }

        public static string fenladex_cloud_csc_13_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // In the csc, csd and csp groups, the number and any par segment belong to the key
            // itself. For example, csc_13_par1 and csd_13 share the number 13 but are different
            // strings and different entries.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csc_13_par1");
        }

        public static string fenladex_cloud_csc_15_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csc_15_par2");
        }

        public static string fenladex_cloud_csc_29_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csc_29_par2");
        }

        public static string fenladex_cloud_csc_30_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csc_30_par2");
        }

        public static string fenladex_cloud_csd_11_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_11_par2");
        }

        public static string fenladex_cloud_csd_13(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Unlike most of its csd neighbours, this key has no further segment, so both the name
            // and the literal end at the number.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_13");
        }

        public static string fenladex_cloud_csd_14_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_14_par1");
        }

        public static string fenladex_cloud_csd_15_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_15_par1");
        }

        public static string fenladex_cloud_csd_16_par3(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_16_par3");
        }

        public static string fenladex_cloud_csd_config_h2_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The config keys below mix segments such as h2, p1, s1 and par1. Each combination is
            // one fixed literal, not assembled from parts at run time.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_config_h2_par1");
        }

        public static string fenladex_cloud_csd_config_p1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_config_p1");
        }

        public static string fenladex_cloud_csd_config_s1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_config_s1");
        }

        public static string fenladex_cloud_csd_config_s2_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_config_s2_par1");
        }

        public static string fenladex_cloud_csd_config_s3_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_config_s3_par1");
        }

        public static string fenladex_cloud_csd_install_h2(GlobalState owner, ExecutionOptions executionOptions)
        {
            // install_h2, install_p1 and install_s1 through install_s3 are separate keys. No
            // method here builds a step key from a number, so each one needs its own method.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_install_h2");
        }

        public static string fenladex_cloud_csd_install_p1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_install_p1");
        }

        public static string fenladex_cloud_csd_install_s1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_install_s1");
        }

        /// <summary>
        /// The "_link" segment makes this a separate key from fenladex_cloud_csd_install_s1. The two
        /// methods are independent, and neither one falls back to the other.
        /// </summary>
        public static string fenladex_cloud_csd_install_s1_link_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_install_s1_link_par1");
        }

        public static string fenladex_cloud_csd_install_s2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_install_s2");
        }

        public static string fenladex_cloud_csd_install_s3(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_install_s3");
        }

        public static string fenladex_cloud_csd_limits_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // limits_par1, limits_par2 and limits_title are three entries, and nothing here joins
            // them, so a caller that shows all three calls each method.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_limits_par1");
        }

        public static string fenladex_cloud_csd_limits_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_limits_par2");
        }

        public static string fenladex_cloud_csd_limits_title(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_limits_title");
        }

        public static string fenladex_cloud_csd_open_h2_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // open_h2_par1 and open_p1_par1 carry a par segment while open_s1 and open_s2 do not;
            // each method name follows its literal exactly.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_open_h2_par1");
        }

        public static string fenladex_cloud_csd_open_p1_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // open_p1_par1 and open_h2_par1 share the par1 ending but differ in their middle
            // segment, so each reaches its own entry.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_open_p1_par1");
        }

        public static string fenladex_cloud_csd_open_s1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_open_s1");
        }

        public static string fenladex_cloud_csd_open_s2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_open_s2");
        }

        public static string fenladex_cloud_csd_open_s3_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_open_s3_par1");
        }

        public static string fenladex_cloud_csd_open_s4_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_open_s4_par1");
        }

        /// <summary>
        /// This key differs from fenladex_cloud_csd_open_s4_par1 only by "_read". Each is looked up on
        /// its own.
        /// </summary>
        public static string fenladex_cloud_csd_open_s4_read_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csd_open_s4_read_par1");
        }

        public static string fenladex_cloud_csp_1_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The csp methods are listed in text order, not by number: csp_1_par2 comes first,
            // then csp_10_par1 through csp_19, and csp_2_par2 closes the class. Position has no
            // effect on the lookup.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_1_par2");
        }

        public static string fenladex_cloud_csp_10_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // csp_10_par1 ends in par1 while csp_1_par2 above ends in par2. The suffix is fixed
            // per key, and no method substitutes one for another.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_10_par1");
        }

        public static string fenladex_cloud_csp_11_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_11_par2");
        }

        public static string fenladex_cloud_csp_12_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_12_par1");
        }

        public static string fenladex_cloud_csp_13_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_13_par1");
        }

        public static string fenladex_cloud_csp_14_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_14_par2");
        }

        public static string fenladex_cloud_csp_15_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_15_par2");
        }

        /// <summary>
        /// "15adf" and "15tab" are distinct keys next to fenladex_cloud_csp_15_par2. They do not share
        /// a lookup, even though their names are close.
        /// </summary>
        public static string fenladex_cloud_csp_15adf_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_15adf_par2");
        }

        public static string fenladex_cloud_csp_15tab_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Like 15adf above, the 15tab literal puts letters right after the number with no
            // underscore, and it is read only through this method.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_15tab_par2");
        }

        public static string fenladex_cloud_csp_16_par3(GlobalState owner, ExecutionOptions executionOptions)
        {
            // csp_16_par3 and csp_16_par4 differ only in their last digit. Swapping the two
            // literals would still compile and would give each set of callers the other's text.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_16_par3");
        }

        public static string fenladex_cloud_csp_16_par4(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_16_par4");
        }

        public static string fenladex_cloud_csp_17(GlobalState owner, ExecutionOptions executionOptions)
        {
            // csp_17, csp_18 and csp_19 have no par segment, so each literal ends at its number.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_17");
        }

        public static string fenladex_cloud_csp_18(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_18");
        }

        public static string fenladex_cloud_csp_19(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_19");
        }

        public static string fenladex_cloud_csp_2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This accessor sits last because "csp_2" follows "csp_19" in the listing order. The
            // lookup uses only this literal, so moving the method changes nothing for its callers.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_2_par2");
        }
    }
}
