namespace Draritix.Data {
    
    
    /// <summary>
    /// Translations for localized text
    /// </summary>
    public class DefaultTranslations : TranslationsBase {
        
        #region Translation functions
        /// <summary>
        /// Get a specified translation if and only if the current key translation equals the key or is empty.
        /// </summary>
        /// <param name="key">Key who's translation will be returned.</param>
        /// <param name="defaultTranslation">Translation to return if the current key translation equals the key or is empty</param>
        /// <returns>The specified translation</returns>
        public static string GetTranslationOfKey(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string key, string defaultTranslation) {
            string translation = GetTranslationOfKey(owner, executionOptions, key);
            if ((string.IsNullOrEmpty(translation) || translation == key)) {
                return defaultTranslation;
            }
            return translation;
        }
        #endregion Translation functions
        
        #region Properties
        public static System.String fenladex_action(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_action");
        }
        
        public static System.String fenladex_audit(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_audit");
        }
        
        public static System.String fenladex_cloud_reauthenticate_data_container_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_reauthenticate_data_container_dot");
        }
        
        public static System.String fenladex_contact_your_supplier_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_contact_your_supplier_dot");
        }
        
        public static System.String fenladex_country_belgium(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_country_belgium");
        }
        
        public static System.String fenladex_country_france(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_country_france");
        }
        
        public static System.String fenladex_country_germany(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_country_germany");
        }
        
        public static System.String fenladex_country_norway(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_country_norway");
        }
        
        public static System.String fenladex_country_spain(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_country_spain");
        }
        
        public static System.String fenladex_country_the_netherlands(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_country_the_netherlands");
        }
        
        public static System.String fenladex_country_united_kingdom(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_country_united_kingdom");
        }
        
        public static System.String fenladex_country_united_states(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_country_united_states");
        }
        
        public static System.String fenladex_cryptographic_error_occurred_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cryptographic_error_occurred_dot");
        }
        
        public static System.String fenladex_debug(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_debug");
        }
        
        public static System.String fenladex_dutch(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_dutch");
        }
        
        public static System.String fenladex_english(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_english");
        }
        
        public static System.String fenladex_error(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_error");
        }
        
        public static System.String fenladex_failure(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_failure");
        }
        
        public static System.String fenladex_full_copyright(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_full_copyright");
        }
        
        public static System.String fenladex_info(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_info");
        }
        
        public static System.String fenladex_internal_error_occurred_dot_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_internal_error_occurred_dot_par1");
        }
        
        public static System.String fenladex_license_invalid_provided(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_license_invalid_provided");
        }
        
        public static System.String fenladex_logging(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_logging");
        }
        
        public static System.String fenladex_oauth_error_occurred_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_oauth_error_occurred_dot");
        }
        
        public static System.String fenladex_oauth_error_occurred_hint_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_oauth_error_occurred_hint_dot");
        }
        
        public static System.String fenladex_privacy_policy(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_privacy_policy");
        }
        
        public static System.String fenladex_sql_error_occurred_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_sql_error_occurred_dot");
        }
        
        public static System.String fenladex_summary(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_summary");
        }
        
        public static System.String fenladex_system_error_occurred_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_system_error_occurred_dot");
        }
        
        public static System.String fenladex_unknown(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_unknown");
        }
        
        public static System.String fenladex_warning(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_warning");
        }
        #endregion Properties
    }
}
