/*
 * Exposes a run of fixed text keys as public static accessors on the partial
 * DefaultCloudTranslations class, one method per key. A caller supplies a GlobalState and an
 * ExecutionOptions, and the accessor adds its own string literal and hands all three to
 * GetTranslationOfKey, returning that result untouched. No fields are declared here, so the
 * accessors share no state of their own and need no particular call order. Because the class is
 * partial, these methods merge with every other declaration of DefaultCloudTranslations, and a
 * second method with the same name and parameters anywhere in the class would fail to compile.
 */
using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Data;

namespace Draritix.Cloud.Shared 
{
    public partial class DefaultCloudTranslations : DefaultTranslations
    {
        /// <summary>
        /// Each accessor in this class has the same shape. It passes the caller's GlobalState and
        /// ExecutionOptions, unchanged, to GetTranslationOfKey, together with a fixed key string.
        /// The text that comes back therefore depends on those two arguments as well as on the key.
        /// The key is a string literal, not derived from the method name. Renaming a method leaves
        /// the lookup alone, while editing the literal changes which stored text is fetched.
        /// Callers reach texts only through these static methods, so a key is held in exactly one
        /// place in this file.
        /// </summary>
        public static System.String fenladex_cloud_new_delegation_tip(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The literal must match a key known to the translation store character for character.
            // A typo still compiles and only shows up at run time, in whatever way
            // GetTranslationOfKey handles an unknown key.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_delegation_tip");
        }
        /// <summary>
        /// Like every accessor in this file, this one caches nothing and does not check owner or
        /// executionOptions for null. Each call repeats the lookup, and any handling of null
        /// arguments happens inside GetTranslationOfKey.
        /// </summary>
        public static System.String fenladex_cloud_new_module(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // GetTranslationOfKey is called without a type prefix from a static method, so it must
            // resolve to a static member accessible within DefaultCloudTranslations. An instance
            // method of that name could not be called here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_module");
        }
        /// <summary>
        /// This singular key and fenladex_cloud_new_organisations below are stored and fetched as
        /// two unrelated entries. Nothing here derives one from the other, so the caller decides
        /// which accessor fits.
        /// </summary>
        public static System.String fenladex_cloud_new_organisation(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_organisation");
        }
        /// <summary>
        /// This accessor has no fallback from the tip key to fenladex_cloud_new_organisation.
        /// Whatever happens when the tip entry is absent is decided inside GetTranslationOfKey, not
        /// here.
        /// </summary>
        public static System.String fenladex_cloud_new_organisation_tip(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_organisation_tip");
        }
        /// <summary>
        /// The accessor takes no count, so the plural text it returns cannot include a number
        /// supplied through this call.
        /// </summary>
        public static System.String fenladex_cloud_new_organisations(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_organisations");
        }
        /// <summary>
        /// Paired with fenladex_cloud_old_password further down. The two labels use different
        /// literals, so editing the stored text of one does not change the other.
        /// </summary>
        public static System.String fenladex_cloud_new_password(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_password");
        }
        /// <summary>
        /// The tip for the new password is a separate entry from the label fetched just above. A
        /// screen that shows both makes two independent lookups.
        /// </summary>
        public static System.String fenladex_cloud_new_password_tip(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_password_tip");
        }
        /// <summary>
        /// The method returns stored text and nothing else. No identity or other object is created,
        /// whatever the key's wording suggests.
        /// </summary>
        public static System.String fenladex_cloud_new_pool_identity(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_pool_identity");
        }
        /// <summary>
        /// This short key is not a prefix match for longer keys such as
        /// fenladex_cloud_new_user_tip. Each of those longer keys resolves through its own accessor
        /// and entry.
        /// </summary>
        public static System.String fenladex_cloud_new_tip(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_tip");
        }
        /// <summary>
        /// This key and the following ones that share its prefix name texts for the new-user
        /// e-mail. A key that ends in par1 is kept distinct from the key without the suffix and is
        /// looked up separately, so the two are not interchangeable.
        /// </summary>
        public static System.String fenladex_cloud_new_user_email_6d_code(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The complete literal is passed, suffixes included. No segment of the key is split
            // off or interpreted in this method, so any meaning of the pieces lies outside it.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_6d_code");
        }
        public static System.String fenladex_cloud_new_user_email_6d_code_par1(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Adding another numbered variant, for example one ending in par2, means writing one
            // more accessor with that full literal. Nothing here builds suffixes from a counter.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_6d_code_par1");
        }
        public static System.String fenladex_cloud_new_user_email_a_sample_of_what_draritix_par1(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The whole long literal is the key. If the stored key's spelling is changed, this
            // lookup stops matching until the literal here is edited to the same characters.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_a_sample_of_what_draritix_par1");
        }
        public static System.String fenladex_cloud_new_user_email_authenticator(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Returns text only. Nothing in this accessor reads or changes any authenticator
            // setting, so calling it has no effect beyond the lookup.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_authenticator");
        }
        public static System.String fenladex_cloud_new_user_email_click_sign_up(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // This key is distinct from fenladex_cloud_new_user_email_sign_up further down. The
            // click_ segment inside the literal makes it a separate entry, not a variant of that
            // one.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_click_sign_up");
        }
        public static System.String fenladex_cloud_new_user_email_confirm(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The lookup uses the owner and executionOptions it receives, so two callers holding
            // different values may get different texts for this same key.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_confirm");
        }
        public static System.String fenladex_cloud_new_user_email_connecting_your_first_database_par1(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The par1 ending is kept verbatim in the literal. The accessor does no substitution
            // of its own, so the returned string is exactly what GetTranslationOfKey yields.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_connecting_your_first_database_par1");
        }
        /// <summary>
        /// This key is distinct from fenladex_cloud_new_user_email_6d_code above, which differs only
        /// in spelling. Both are looked up as separate entries, so both must exist in the store.
        /// </summary>
        public static System.String fenladex_cloud_new_user_email_enter_6dcode(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The literal joins 6 and dcode with no underscore, unlike the 6d_code keys. The
            // string must keep exactly this spelling to reach its entry.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_enter_6dcode");
        }
        public static System.String fenladex_cloud_new_user_email_go_to_par1(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Another par1 key in the e-mail group. Like the others, it is fetched as one opaque
            // string with no argument beyond owner and executionOptions.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_go_to_par1");
        }
        public static System.String fenladex_cloud_new_user_email_log_on(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Text for this key is returned as is. Nothing here starts or checks a sign-in.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_log_on");
        }
        public static System.String fenladex_cloud_new_user_email_new_user_reg(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // This key and fenladex_cloud_new_user_email_new_user_reg2 just below are separate
            // entries. Changing the text of one leaves the other unchanged.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_new_user_reg");
        }
        public static System.String fenladex_cloud_new_user_email_new_user_reg2(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The trailing 2 is just another character of the literal. No code here treats it as a
            // number or steps through numbered keys.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_new_user_reg2");
        }
        public static System.String fenladex_cloud_new_user_email_our_knowledge_base_located_at_par1(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The key ends in par1 like its neighbours. It is looked up once per call with no
            // argument for the text to embed.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_our_knowledge_base_located_at_par1");
        }
        public static System.String fenladex_cloud_new_user_email_pwd(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The pwd abbreviation is taken exactly as written. It is a different key from
            // fenladex_cloud_new_password, even if the stored texts read alike.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_pwd");
        }
        public static System.String fenladex_cloud_new_user_email_scanqr(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Returns text only. No code or image is produced here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_scanqr");
        }
        public static System.String fenladex_cloud_new_user_email_sign_up(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // This plain sign_up key is separate from the click_sign_up key above. A caller that
            // wants both texts calls both accessors.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_sign_up");
        }
        public static System.String fenladex_cloud_new_user_email_to_activate_your_user(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The long literal must match the stored key in full. One changed word gives a
            // different key.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_email_to_activate_your_user");
        }
        public static System.String fenladex_cloud_new_user_enter_email_par1(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // This key begins new_user_enter_email rather than new_user_email. Any grouping of
            // keys by the new_user_email prefix would leave this one out.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_enter_email_par1");
        }
        public static System.String fenladex_cloud_new_user_tip(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // This tip key is unrelated to fenladex_cloud_new_tip above, even though both end the
            // same way.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_user_tip");
        }
        public static System.String fenladex_cloud_new_users(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The plural key is its own entry and is not produced by adding an s to any singular
            // key at run time.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_users");
        }
        public static System.String fenladex_cloud_new_users_per_day(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Takes no date or count. The per-day wording comes from the stored text, and no
            // figure shown beside it passes through this call.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_users_per_day");
        }
        /// <summary>
        /// fenladex_cloud_next, fenladex_cloud_next_step and fenladex_cloud_nextcloud share a prefix but are
        /// unrelated keys. The lookup matches the whole string, so no prefix fallback applies
        /// between them.
        /// </summary>
        public static System.String fenladex_cloud_next(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // This short key is fetched as is. The longer keys that begin with it resolve
            // separately.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_next");
        }
        public static System.String fenladex_cloud_next_step(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // This key is a separate entry with its own literal, so its text can be edited without
            // affecting fenladex_cloud_next.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_next_step");
        }
        public static System.String fenladex_cloud_nextcloud(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_nextcloud");
        }
        public static System.String fenladex_cloud_nmbrs_nl(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_nmbrs_nl");
        }
        public static System.String fenladex_cloud_no(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The short literal is easy to confuse with fenladex_cloud_none and
            // fenladex_cloud_nodes further down. Each one resolves through its own key.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_no");
        }
        /// <summary>
        /// This entry and the no_access_token message below are separate keys, so each must be
        /// translated on its own.
        /// </summary>
        public static System.String fenladex_cloud_no_access_token_hint_par2(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Numbering for this hint starts at par2. No key ending in hint_par1 is fetched in
            // this file, and this accessor does not look one up.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_no_access_token_hint_par2");
        }
        public static System.String fenladex_cloud_no_access_token_message(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The message text is returned as is. The accessor does not check whether an access
            // token exists.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_no_access_token_message");
        }
        public static System.String fenladex_cloud_no_actions_available(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Returns text only. It does not inspect which actions exist.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_no_actions_available");
        }
        public static System.String fenladex_cloud_no_gw_needed_dot(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The _dot ending is part of the literal like any other characters. This method adds
            // or removes no punctuation.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_no_gw_needed_dot");
        }
        public static System.String fenladex_cloud_no_localsw_dot(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Another _dot key, passed verbatim. Dropping the ending from the literal would point
            // it at a different, unrelated key.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_no_localsw_dot");
        }
        public static System.String fenladex_cloud_no_location_not_available(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Returns the stored text without checking any location.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_no_location_not_available");
        }
        public static System.String fenladex_cloud_no_obli_dot(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Like the other _dot keys, this literal is used exactly as written, abbreviation
            // included.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_no_obli_dot");
        }
        public static System.String fenladex_cloud_no_pbi_gateway_dot(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The abbreviated middle of this literal is used as written. Nothing here expands it.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_no_pbi_gateway_dot");
        }
        public static System.String fenladex_cloud_no_setup_fees_dot(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Again the _dot suffix stays in the key. The returned string carries whatever
            // characters the store holds.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_no_setup_fees_dot");
        }
        public static System.String fenladex_cloud_no_sql_query_supplied(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Although the text is about a query that was not supplied, this accessor never looks
            // at any query. It returns the text whether or not one was given.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_no_sql_query_supplied");
        }
        public static System.String fenladex_cloud_no_sql_query_supplied_hint(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The hint is a separate entry from the message fetched just above. A caller showing
            // both makes two lookups.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_no_sql_query_supplied_hint");
        }
        public static System.String fenladex_cloud_no_subscription_ever_message_par1(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The accessor receives no subscription data. The text comes back unchanged, and
            // deciding when it applies is left to the caller.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_no_subscription_ever_message_par1");
        }
        public static System.String fenladex_cloud_no_user_limit_dot(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Same _dot pattern. The literal, suffix included, is the whole key.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_no_user_limit_dot");
        }
        public static System.String fenladex_cloud_node(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_node");
        }
        public static System.String fenladex_cloud_node_dashboard_par1(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The singular node with par1 differs from fenladex_cloud_nodes_dashboard below, which
            // is plural with no par1. The two literals differ in two places and must not be
            // swapped.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_node_dashboard_par1");
        }
        public static System.String fenladex_cloud_node_engine_version(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Returns a label, not a version number. No engine is queried here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_node_engine_version");
        }
        public static System.String fenladex_cloud_node_par1(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // This key extends fenladex_cloud_node with par1 but is fetched independently. The
            // accessor does not combine it with the plain node text.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_node_par1");
        }
        public static System.String fenladex_cloud_nodes(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Plural of the node key and a separate entry. No pluralisation happens at run time.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_nodes");
        }
        public static System.String fenladex_cloud_nodes_dashboard(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // See the node_dashboard_par1 accessor above for the singular form of this key.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_nodes_dashboard");
        }
        public static System.String fenladex_cloud_none(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Returns the text stored for none. It does not stand for an absent value, because the
            // result is whatever GetTranslationOfKey returns.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_none");
        }
        /// <summary>
        /// The abbreviated key is used exactly as written. It and its par1 variant below are two
        /// independent entries.
        /// </summary>
        public static System.String fenladex_cloud_nopbqulmt_dot(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_nopbqulmt_dot");
        }
        public static System.String fenladex_cloud_nopbqulmt_dot_par1(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The par1 variant of the abbreviated key is kept alongside the plain one. Both
            // literals must stay exactly as spelled.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_nopbqulmt_dot_par1");
        }
        public static System.String fenladex_cloud_not_compressed(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Returns text only. Nothing is compressed or checked for compression here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_not_compressed");
        }
        public static System.String fenladex_cloud_not_now_later(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The key joins two phrases in one literal, and it is fetched as a single entry, not
            // as two texts put together.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_not_now_later");
        }
        public static System.String fenladex_cloud_notes(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_notes");
        }
        public static System.String fenladex_cloud_nouse_noinvoice_dot(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Another _dot key with compact segments. The literal is passed verbatim.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_nouse_noinvoice_dot");
        }
        public static System.String fenladex_cloud_now_free_trial_days_par1(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Takes no number of days. Any day count shown with this text is not supplied through
            // this call.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_now_free_trial_days_par1");
        }
        public static System.String fenladex_cloud_number(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // This short label differs from the number_of_ keys that follow. Those are separate
            // entries, not extensions of it.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_number");
        }
        /// <summary>
        /// The api_calls and api_rows keys below come in separate actual and from_cache pairs. Each
        /// label is fetched independently, so adding a new counter means adding a new accessor with
        /// its own key.
        /// </summary>
        public static System.String fenladex_cloud_number_of_api_calls(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_number_of_api_calls");
        }
        public static System.String fenladex_cloud_number_of_api_calls_actual(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The actual and from_cache accessors differ only by suffix. Swapping their literals
            // would put the wrong label on each count, with no compile or run-time error, since
            // both keys are valid.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_number_of_api_calls_actual");
        }
        public static System.String fenladex_cloud_number_of_api_calls_from_cache(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Pairs with the actual key just above. Each label is fetched separately.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_number_of_api_calls_from_cache");
        }
        public static System.String fenladex_cloud_number_of_api_rows_actual(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The rows keys mirror the calls keys above. There is no plain number_of_api_rows
            // accessor in this file to match number_of_api_calls.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_number_of_api_rows_actual");
        }
        public static System.String fenladex_cloud_number_of_api_rows_from_cache(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The from_cache label for rows. It is kept apart from the calls version by its
            // literal alone.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_number_of_api_rows_from_cache");
        }
        public static System.String fenladex_cloud_number_of_errors(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_number_of_errors");
        }
        public static System.String fenladex_cloud_number_of_rows(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // This general rows label is separate from the sql_engine_in variant below.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_number_of_rows");
        }
        public static System.String fenladex_cloud_number_of_rows_sql_engine_in(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The literal ends with _in, and no word is appended to it at run time. The key is
            // looked up exactly as written.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_number_of_rows_sql_engine_in");
        }
        public static System.String fenladex_cloud_number_of_selected_partitions(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_number_of_selected_partitions");
        }
        public static System.String fenladex_cloud_number_of_units(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_number_of_units");
        }
        public static System.String fenladex_cloud_oauth_app(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_oauth_app");
        }
        public static System.String fenladex_cloud_oauth_setup_redirect_uri_tip(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Returns tip text only. No redirect address is computed or validated here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_oauth_setup_redirect_uri_tip");
        }
        public static System.String fenladex_cloud_object_entity(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_object_entity");
        }
        public static System.String fenladex_cloud_object_entity_pattern(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // This key and fenladex_cloud_object_entity are separate entries, and nothing here
            // applies the pattern to an entity.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_object_entity_pattern");
        }
        public static System.String fenladex_cloud_object_key(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_object_key");
        }
        public static System.String fenladex_cloud_object_label_template(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Despite the word template in the key, this accessor fills nothing in. It returns the
            // stored text and leaves any substitution to the caller.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_object_label_template");
        }
        public static System.String fenladex_cloud_object_url(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Like the plan URL keys further down, the value is fetched through the same
            // translation lookup as any label.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_object_url");
        }
        public static System.String fenladex_cloud_odata_proxy(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_odata_proxy");
        }
        public static System.String fenladex_cloud_odata4(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_odata4");
        }
        public static System.String fenladex_cloud_odoo(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_odoo");
        }
        /// <summary>
        /// The oem keys with suffixes are separate entries from fenladex_cloud_oem. No suffix is
        /// appended at run time, and each accessor names its full key.
        /// </summary>
        public static System.String fenladex_cloud_oem(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_oem");
        }
        public static System.String fenladex_cloud_oem_growth(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The _ia and _na endings also appear on off_acc_ia and off_ent_ia below. Sharing an
            // ending does not link those keys, and each is separate.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_oem_growth");
        }
        public static System.String fenladex_cloud_oem_ia(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_oem_ia");
        }
        public static System.String fenladex_cloud_oem_na(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_oem_na");
        }
        public static System.String fenladex_cloud_of(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_of");
        }
        public static System.String fenladex_cloud_of_lc(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The _lc suffix makes this a different key from fenladex_cloud_of. No case change is
            // applied to the text in code.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_of_lc");
        }
        public static System.String fenladex_cloud_off_acc_ia(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_off_acc_ia");
        }
        public static System.String fenladex_cloud_off_ent_ia(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_off_ent_ia");
        }
        /// <summary>
        /// These keys are ordinary translation entries even though the stored value may be an
        /// address. The value can therefore differ per language or execution settings, like any
        /// other text here.
        /// </summary>
        public static System.String fenladex_cloud_offa_plan_url(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // The two plan keys differ by one letter, offa versus offe. A slip between them still
            // compiles and runs but returns the other entry.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_offa_plan_url");
        }
        public static System.String fenladex_cloud_offe_plan_url(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_offe_plan_url");
        }
        public static System.String fenladex_cloud_offer_introduction_count(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Takes no count argument, so the returned text cannot carry a number supplied by this
            // call.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_offer_introduction_count");
        }
        public static System.String fenladex_cloud_office_for_accountants(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_office_for_accountants");
        }
        public static System.String fenladex_cloud_office_for_entrepreneurs(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_office_for_entrepreneurs");
        }
        public static System.String fenladex_cloud_office_hours(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Returns text only. No time or time zone is computed here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_office_hours");
        }
        public static System.String fenladex_cloud_og_image_alt(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_og_image_alt");
        }
        public static System.String fenladex_cloud_ok(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // This short key is fetched the same way as the longer ones and has no special
            // handling.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ok");
        }
        public static System.String fenladex_cloud_old_password(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_old_password");
        }
        public static System.String fenladex_cloud_old_password_tip(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Pairs with the old_password label above, just as new_password_tip pairs with
            // new_password. These are four separate entries.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_old_password_tip");
        }
        /// <summary>
        /// fenladex_cloud_on_lc and fenladex_cloud_of_lc above are separate keys from fenladex_cloud_of. The
        /// lookup treats them as independent strings.
        /// </summary>
        public static System.String fenladex_cloud_on_lc(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_on_lc");
        }
        public static System.String fenladex_cloud_on_premise(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_on_premise");
        }
        public static System.String fenladex_cloud_one_overdue_invoice(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // This key and one_unpaid_invoice below differ only in overdue versus unpaid. Neither
            // accessor looks at invoice data, so choosing between them is up to the caller.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_one_overdue_invoice");
        }
        public static System.String fenladex_cloud_one_unpaid_invoice(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // Fixed to the single-invoice wording. A different number of invoices calls for some
            // other text, which this accessor does not provide.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_one_unpaid_invoice");
        }
        public static System.String fenladex_cloud_online_assistance(GlobalState owner, ExecutionOptions executionOptions) 
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_online_assistance");
        }
        public static System.String fenladex_cloud_open_arch(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // A new accessor for a further key follows this same two-line shape. Its method name
            // must differ from every other member of the class, because partial declarations merge
            // into one type.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_open_arch");
        }
    }
}
