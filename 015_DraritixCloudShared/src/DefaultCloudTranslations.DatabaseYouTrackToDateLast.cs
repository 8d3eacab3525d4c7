// ReSharper disable All
namespace Draritix.Cloud.Shared
{
    using Draritix.Basics;
    using Draritix.Data;

    /// <summary>
    /// Provides default cloud translations.
    /// </summary>
    public partial class DefaultCloudTranslations : DefaultTranslations
    {
    
        /// <summary>
        /// Looks up display texts for a series of keys. Each static method passes its GlobalState
        /// and ExecutionOptions arguments, unchanged, to the inherited GetTranslationOfKey along
        /// with a string literal that spells out the method's own name, and returns that call's
        /// result as it is. The class holds no fields and keeps no state between calls, so the
        /// methods can be called in any order and in any number. The keys form families: a base
        /// label, often a _utc variant, and sometimes a _tip variant. Each member of a family is
        /// looked up by its own literal, so editing one entry affects only the callers of that
        /// method.
        /// </summary>
        public static string fenladex_cloud_database_youtrack_service_url(GlobalState owner, ExecutionOptions executionOptions)
        {
            // GetTranslationOfKey receives this literal, not the method name. Renaming the method
            // alone keeps the same lookup, while changing a single character of the literal makes
            // every caller read a different entry, and the compiler won't notice.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_youtrack_service_url");
        }

        /// <summary>
        /// This tip key is a complete literal of its own, not the label key with text added at run
        /// time. A tip entry can therefore be present or absent regardless of whether the label
        /// entry above exists.
        /// </summary>
        public static string fenladex_cloud_database_youtrack_service_url_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Neither argument is checked here. Whatever owner and executionOptions hold, null
            // included, reaches GetTranslationOfKey as given, so that call alone decides what
            // happens on bad input.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_youtrack_service_url_tip");
        }

        public static string fenladex_cloud_database_youtrack_token(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The method only forwards a key string and returns what comes back. It reads and
            // writes nothing in this class, so calling it has no effect on later lookups made
            // through these methods.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_youtrack_token");
        }

        public static string fenladex_cloud_database_youtrack_token_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_youtrack_token_tip");
        }

        /// <summary>
        /// The 2 and the _par1 are just characters of the key. No number is substituted and no
        /// argument is formatted into the result here, so any placeholder in the returned text is
        /// left for the caller to fill.
        /// </summary>
        public static string fenladex_cloud_database2_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database2_par1");
        }

        public static string fenladex_cloud_databases(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The plural key is its own entry and is not derived from a singular form. Changing
            // its text does not touch fenladex_cloud_database2_par1 or the keys above it.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_databases");
        }

        public static string fenladex_cloud_datamodel_button_alt(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The string returned here is handed straight back. No trimming, casing or fallback
            // text is applied between GetTranslationOfKey and the caller.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_datamodel_button_alt");
        }

        /// <summary>
        /// This is paired with fenladex_cloud_datamodel_button_alt but looked up under its own key.
        /// Changing one translation does not change the other.
        /// </summary>
        public static string fenladex_cloud_datamodel_button_alt_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_datamodel_button_alt_par1");
        }

        public static string fenladex_cloud_date(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The bare fenladex_cloud_date key is the shortest of the date keys. The longer keys
            // below start with it, but none of them falls back to it in this class; each lookup
            // uses only its own literal.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date");
        }

        /// <summary>
        /// Keys ending in _utc are separate entries from the same key without the suffix, for
        /// example fenladex_cloud_date_created and fenladex_cloud_date_created_utc. Callers pick the
        /// variant, and this class does no time-zone work.
        /// </summary>
        public static string fenladex_cloud_date_activation_first_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // For activation, the words first and last come after the subject, whereas the login
            // keys below put them first, as in fenladex_cloud_date_first_login. Because the
            // pattern is not uniform, key names cannot safely be assembled from pieces, and the
            // full literal is the only reference.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_activation_first_utc");
        }

        public static string fenladex_cloud_date_activation_last_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The first and last activation keys differ only in one word. Swapping the two
            // literals would silently swap the texts callers display, and the code would still
            // compile.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_activation_last_utc");
        }

        public static string fenladex_cloud_date_approval_change(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Here the approval change has both a plain key and a _utc key. A caller showing a
            // local time picks this method, and a caller showing UTC picks the one below.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_approval_change");
        }

        public static string fenladex_cloud_date_approval_change_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_approval_change_utc");
        }

        public static string fenladex_cloud_date_approval_required(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The approval_required family has three keys: this plain label, a _utc label and a
            // tip for the _utc label. The class has no tip method for the plain label.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_approval_required");
        }

        public static string fenladex_cloud_date_approval_required_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_approval_required_utc");
        }

        public static string fenladex_cloud_date_approval_required_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The tip literal is the _utc key plus _tip. Dropping _utc from this literal would
            // look up a different entry, one that no method here asks for.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_approval_required_utc_tip");
        }

        public static string fenladex_cloud_date_compliance_first_fail_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The compliance keys form a two-by-two grid, first or last crossed with fail or
            // success, which gives four methods. All four exist only in the _utc form, and none
            // has a tip key here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_compliance_first_fail_utc");
        }

        public static string fenladex_cloud_date_compliance_first_success_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The word order is date, then first, then the compliance outcome, unlike the open
            // keys further down, where first and last come before open.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_compliance_first_success_utc");
        }

        public static string fenladex_cloud_date_compliance_last_fail_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_compliance_last_fail_utc");
        }

        public static string fenladex_cloud_date_compliance_last_success_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This is the last of the four compliance keys. Adding a new outcome would need two
            // more methods, one for first and one for last, each with its own literal.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_compliance_last_success_utc");
        }

        public static string fenladex_cloud_date_copy_last_updated_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The key for when a copy was last updated exists here only in the _utc form, paired
            // with the tip below. No plain-label method is declared for it.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_copy_last_updated_utc");
        }

        public static string fenladex_cloud_date_copy_last_updated_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_copy_last_updated_utc_tip");
        }

        public static string fenladex_cloud_date_created(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The created family shows the full pattern: the plain label here, the _utc label next
            // and the _utc tip after that, three separate lookups with three separate texts.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_created");
        }

        public static string fenladex_cloud_date_created_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_created_utc");
        }

        public static string fenladex_cloud_date_created_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            // A tip is looked up apart from its label, so a caller showing both makes two calls,
            // this one and fenladex_cloud_date_created_utc.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_created_utc_tip");
        }

        public static string fenladex_cloud_date_delegation_end_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Delegation has start and end keys only in the _utc form, each with its own tip. That
            // gives four methods, with no plain-label variant for either.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_delegation_end_utc");
        }

        public static string fenladex_cloud_date_delegation_end_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_delegation_end_utc_tip");
        }

        public static string fenladex_cloud_date_delegation_start_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_delegation_start_utc");
        }

        public static string fenladex_cloud_date_delegation_start_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This is the last of the four delegation lookups. Its literal differs from the end
            // tip only in the word start.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_delegation_start_utc_tip");
        }

        public static string fenladex_cloud_date_disabled(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The disabled date has a plain key and a _utc key but no tip. Asking for a tip text
            // for it would need a new method with its own literal.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_disabled");
        }

        public static string fenladex_cloud_date_disabled_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_disabled_utc");
        }

        public static string fenladex_cloud_date_end(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The _utc counterpart of this key, fenladex_cloud_date_end_utc, sits further down
            // after the end_production pair rather than next to this method. Look for it by key,
            // not by position.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_end");
        }

        public static string fenladex_cloud_date_end_payment_holiday(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The end_payment_holiday key starts with the fenladex_cloud_date_end prefix but is a
            // separate entry. Changing the text for date_end has no effect on it.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_end_payment_holiday");
        }

        public static string fenladex_cloud_date_end_payment_holiday_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_end_payment_holiday_utc");
        }

        public static string fenladex_cloud_date_end_production(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The end_production key and its _utc form are a pair with no tip. This is the second
            // key here that extends fenladex_cloud_date_end.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_end_production");
        }

        public static string fenladex_cloud_date_end_production_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_end_production_utc");
        }

        public static string fenladex_cloud_date_end_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This completes the three end families: end, end_payment_holiday and end_production.
            // Each has a plain and a _utc lookup, which makes six methods in all.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_end_utc");
        }

        public static string fenladex_cloud_date_expiration(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Expiration and expires are different literals. Callers choosing between this method
            // and the two below get different texts even if the words mean the same.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_expiration");
        }

        public static string fenladex_cloud_date_expires(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_expires");
        }

        public static string fenladex_cloud_date_expires_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Only the expires family has a _utc form. The expiration key above has none in this
            // class.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_expires_utc");
        }

        public static string fenladex_cloud_date_first_any_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The any_login tip has no matching label method here. This tip key stands alone, as
            // does its counterpart fenladex_cloud_date_last_any_login_utc_tip.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_any_login_utc_tip");
        }

        public static string fenladex_cloud_date_first_app_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The per-channel login keys follow a fixed shape: first, then a channel word, then
            // login_utc, each with a _tip. The channel word is taken as it stands and is part of
            // the literal.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_app_login_utc");
        }

        public static string fenladex_cloud_date_first_app_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_app_login_utc_tip");
        }

        public static string fenladex_cloud_date_first_bridge_login(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The bridge channel is the only login channel here that also has a plain key without
            // _utc. That gives it three methods for first and three for last.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_bridge_login");
        }

        public static string fenladex_cloud_date_first_bridge_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_bridge_login_utc");
        }

        public static string fenladex_cloud_date_first_bridge_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_bridge_login_utc_tip");
        }

        public static string fenladex_cloud_date_first_cloud_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_cloud_login_utc");
        }

        public static string fenladex_cloud_date_first_cloud_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_cloud_login_utc_tip");
        }

        public static string fenladex_cloud_date_first_crd_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The crd, gmr, mcp, uss and vt channel words are kept exactly as written. A different
            // spelling or casing in the literal would point to another entry.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_crd_login_utc");
        }

        public static string fenladex_cloud_date_first_crd_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_crd_login_utc_tip");
        }

        public static string fenladex_cloud_date_first_gmr_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_gmr_login_utc");
        }

        public static string fenladex_cloud_date_first_gmr_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_gmr_login_utc_tip");
        }

        public static string fenladex_cloud_date_first_join_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The first_join key has a _utc form only and no tip. Its partner for the last join is
            // fenladex_cloud_date_last_join_utc.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_join_utc");
        }

        public static string fenladex_cloud_date_first_login(GlobalState owner, ExecutionOptions executionOptions)
        {
            // These are the general first-login keys with no channel word: a plain label, a _utc
            // label and a _utc tip. They are separate from every per-channel key above.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_login");
        }

        public static string fenladex_cloud_date_first_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_login_utc");
        }

        public static string fenladex_cloud_date_first_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_login_utc_tip");
        }

        public static string fenladex_cloud_date_first_mcp_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_mcp_login_utc");
        }

        public static string fenladex_cloud_date_first_mcp_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_mcp_login_utc_tip");
        }

        public static string fenladex_cloud_date_first_open_fail(GlobalState owner, ExecutionOptions executionOptions)
        {
            // For the open outcomes, the tip is attached directly to the plain key, since no _utc
            // form exists. The tip literal is therefore the base key plus _tip.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_open_fail");
        }

        public static string fenladex_cloud_date_first_open_fail_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_open_fail_tip");
        }

        public static string fenladex_cloud_date_first_open_success(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The success key mirrors the fail key above, and each has one tip, giving four
            // methods for first open. The last open keys further down repeat the same four.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_open_success");
        }

        public static string fenladex_cloud_date_first_open_success_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_open_success_tip");
        }

        public static string fenladex_cloud_date_first_uss_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_uss_login_utc");
        }

        public static string fenladex_cloud_date_first_uss_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_uss_login_utc_tip");
        }

        public static string fenladex_cloud_date_first_vt_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_vt_login_utc");
        }

        public static string fenladex_cloud_date_first_vt_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_first_vt_login_utc_tip");
        }

        public static string fenladex_cloud_date_forwarded(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The forwarded date has a plain key and a _utc key, as does generated below. Neither
            // pair has a tip.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_forwarded");
        }

        public static string fenladex_cloud_date_forwarded_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_forwarded_utc");
        }

        public static string fenladex_cloud_date_generated(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_generated");
        }

        public static string fenladex_cloud_date_generated_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_generated_utc");
        }

        public static string fenladex_cloud_date_last_any_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This tip has no label method for the last any login, matching the first any login
            // tip earlier.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_any_login_utc_tip");
        }

        public static string fenladex_cloud_date_last_app_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_app_login_utc");
        }

        public static string fenladex_cloud_date_last_app_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_app_login_utc_tip");
        }

        public static string fenladex_cloud_date_last_bridge_login(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_bridge_login");
        }

        public static string fenladex_cloud_date_last_bridge_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The last bridge login keys mirror the first bridge login keys one for one. Any edit
            // to a first key's literal does not carry over to its last counterpart.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_bridge_login_utc");
        }

        public static string fenladex_cloud_date_last_bridge_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_bridge_login_utc_tip");
        }

        /// <summary>
        /// fenladex_cloud_date_last_change and fenladex_cloud_date_last_modified are different keys.
        /// Treating them as interchangeable would change the text shown.
        /// </summary>
        public static string fenladex_cloud_date_last_change(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_change");
        }

        public static string fenladex_cloud_date_last_change_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This is the _utc form of last_change. There is no tip for it, unlike
            // last_modified_utc below.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_change_utc");
        }

        public static string fenladex_cloud_date_last_cloud_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_cloud_login_utc");
        }

        public static string fenladex_cloud_date_last_cloud_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_cloud_login_utc_tip");
        }

        public static string fenladex_cloud_date_last_crd_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_crd_login_utc");
        }

        public static string fenladex_cloud_date_last_crd_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_crd_login_utc_tip");
        }

        public static string fenladex_cloud_date_last_gmr_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_gmr_login_utc");
        }

        public static string fenladex_cloud_date_last_gmr_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_gmr_login_utc_tip");
        }

        public static string fenladex_cloud_date_last_join_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The last_join key exists here only as _utc, with no tip, mirroring
            // fenladex_cloud_date_first_join_utc.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_join_utc");
        }

        public static string fenladex_cloud_date_last_login(GlobalState owner, ExecutionOptions executionOptions)
        {
            // These are the general last-login keys with no channel word, a plain, _utc and tip
            // trio matching the first-login trio.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_login");
        }

        public static string fenladex_cloud_date_last_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_login_utc");
        }

        public static string fenladex_cloud_date_last_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_login_utc_tip");
        }

        public static string fenladex_cloud_date_last_mcp_login_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_mcp_login_utc");
        }

        public static string fenladex_cloud_date_last_mcp_login_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_mcp_login_utc_tip");
        }

        public static string fenladex_cloud_date_last_modified(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Last_modified has three methods, including a tip for its _utc form, whereas
            // last_change has only two.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_modified");
        }

        public static string fenladex_cloud_date_last_modified_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_modified_utc");
        }

        public static string fenladex_cloud_date_last_modified_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_modified_utc_tip");
        }

        public static string fenladex_cloud_date_last_open_fail(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The last open keys use the same shape as the first open keys: no _utc form, and a
            // tip attached directly to the plain key.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_open_fail");
        }

        public static string fenladex_cloud_date_last_open_fail_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_open_fail_tip");
        }

        public static string fenladex_cloud_date_last_open_success(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_open_success");
        }

        public static string fenladex_cloud_date_last_open_success_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_open_success_tip");
        }

        public static string fenladex_cloud_date_last_password_reset(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The password reset date has a single plain key in this class, with no _utc or tip
            // variant.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_password_reset");
        }

        public static string fenladex_cloud_date_last_review(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The review family follows the created pattern: plain, _utc and _utc tip, three
            // lookups.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_review");
        }

        public static string fenladex_cloud_date_last_review_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_review_utc");
        }

        public static string fenladex_cloud_date_last_review_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_review_utc_tip");
        }

        public static string fenladex_cloud_date_last_row_returned(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The key for the last row returned is a single plain entry with no variants here.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_row_returned");
        }

        public static string fenladex_cloud_date_last_secret_confirmed(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Like its neighbours, this single plain key has no _utc or tip method. Its literal is
            // used exactly as written, with nothing derived from it.
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_date_last_secret_confirmed");
        }

    }
}
