/*
 * Adds more read-only texts to the partial Translations class, but here each getter passes a fixed
 * string literal straight to GetTranslation instead of reading a key through
 * EmbeddedStringReader.ReadString. Both fragments compile into one class, so every property name
 * must be unique across them. C# also requires the fully qualified base class named here to be the
 * same one the IndexToLayout fragment names through its using directive. No field or state is
 * declared, and each get makes a fresh GetTranslation call.
 */
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Typed translations that the Office add-in library (013), the Business explorer (035) and the Outlook add-in (002)
    /// read and that no other fragment of this class holds.
    /// As in the plain fragments, the key passed to GetTranslation is the property name.
    /// </summary>
    public partial class Translations : Draritix.Data.TranslationsBase
    {
        /// <summary>
        /// Each key is written twice, once as the property name and once in the literal. Renaming
        /// only the property keeps the old key, and the compiler never compares the two.
        /// </summary>
        public string fenladex_arn044_documentation
        {
            get { return GetTranslation("fenladex_arn044_documentation"); }
        }

        public string fenladex_arn044_user_message
        {
            get { return GetTranslation("fenladex_arn044_user_message"); }
        }

        public string fenladex_choose_partition_selected_all_par2
        {
            get { return GetTranslation("fenladex_choose_partition_selected_all_par2"); }
        }

        public string fenladex_choose_partition_selected_none_par2
        {
            get { return GetTranslation("fenladex_choose_partition_selected_none_par2"); }
        }

        public string fenladex_choose_partition_selected_par3
        {
            get { return GetTranslation("fenladex_choose_partition_selected_par3"); }
        }

        public string fenladex_close_restart_office_product_dot
        {
            get { return GetTranslation("fenladex_close_restart_office_product_dot"); }
        }

        /// <summary>
        /// Long keys like this one and the next are easy to mistype. A typo in the literal builds
        /// without complaint and only shows at the moment the lookup is made.
        /// </summary>
        public string fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure
        {
            get { return GetTranslation("fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure"); }
        }

        public string fenladex_could_not_change_availability_split_button_major_internal_microsoft_office_failure
        {
            get { return GetTranslation("fenladex_could_not_change_availability_split_button_major_internal_microsoft_office_failure"); }
        }

        public string fenladex_could_not_determine_microsoft_office_version
        {
            get { return GetTranslation("fenladex_could_not_determine_microsoft_office_version"); }
        }

        /// <summary>
        /// The three image texts differ only by button, split_button and toggle_button within their
        /// keys, so each can be worded on its own.
        /// </summary>
        public string fenladex_could_not_set_image_button_in_ribbon_windows_internal_failure
        {
            get { return GetTranslation("fenladex_could_not_set_image_button_in_ribbon_windows_internal_failure"); }
        }

        public string fenladex_could_not_set_image_split_button_in_ribbon_windows_internal_failure
        {
            get { return GetTranslation("fenladex_could_not_set_image_split_button_in_ribbon_windows_internal_failure"); }
        }

        public string fenladex_could_not_set_image_toggle_button_in_ribbon_windows_internal_failure
        {
            get { return GetTranslation("fenladex_could_not_set_image_toggle_button_in_ribbon_windows_internal_failure"); }
        }

        public string fenladex_make_sure_you_are_running_office_2010_or_newer
        {
            get { return GetTranslation("fenladex_make_sure_you_are_running_office_2010_or_newer"); }
        }

        public string fenladex_more_3dots
        {
            get { return GetTranslation("fenladex_more_3dots"); }
        }

        public string fenladex_office_version_not_supported_par2
        {
            get { return GetTranslation("fenladex_office_version_not_supported_par2"); }
        }

        public string fenladex_owner_partition
        {
            get { return GetTranslation("fenladex_owner_partition"); }
        }

        public string fenladex_please_try_again
        {
            get { return GetTranslation("fenladex_please_try_again"); }
        }

        public string fenladex_provider_does_not_support_zero_partitions_par1
        {
            get { return GetTranslation("fenladex_provider_does_not_support_zero_partitions_par1"); }
        }

        /// <summary>
        /// fenladex_ube160_hint and fenladex_ube160_user_message are two separate keys, and neither
        /// feeds into the other here.
        /// </summary>
        public string fenladex_ube160_hint
        {
            get { return GetTranslation("fenladex_ube160_hint"); }
        }

        public string fenladex_ube160_user_message
        {
            get { return GetTranslation("fenladex_ube160_user_message"); }
        }

        public string fenladex_user_not_found_par1
        {
            get { return GetTranslation("fenladex_user_not_found_par1"); }
        }

        public string fenladex_cannot_display_document_empty_dot
        {
            get { return GetTranslation("fenladex_cannot_display_document_empty_dot"); }
        }

        public string fenladex_check_compatibility
        {
            get { return GetTranslation("fenladex_check_compatibility"); }
        }

        public string fenladex_could_not_read_back_username
        {
            get { return GetTranslation("fenladex_could_not_read_back_username"); }
        }

        public string fenladex_determine_audit_use_dot
        {
            get { return GetTranslation("fenladex_determine_audit_use_dot"); }
        }

        public string fenladex_load_addins_dot
        {
            get { return GetTranslation("fenladex_load_addins_dot"); }
        }

        public string fenladex_quick_actions
        {
            get { return GetTranslation("fenladex_quick_actions"); }
        }

        public string fenladex_refresh_system_info_dot
        {
            get { return GetTranslation("fenladex_refresh_system_info_dot"); }
        }

        public string fenladex_composition_connect_connected_supertip_par1
        {
            get { return GetTranslation("fenladex_composition_connect_connected_supertip_par1"); }
        }

        /// <summary>
        /// fenladex_disconnect and fenladex_generic_disconnect_supertip read different keys, so the
        /// short text and the supertip text can change independently.
        /// </summary>
        public string fenladex_disconnect
        {
            get { return GetTranslation("fenladex_disconnect"); }
        }

        public string fenladex_generic_configuration_supertip
        {
            get { return GetTranslation("fenladex_generic_configuration_supertip"); }
        }

        public string fenladex_generic_connect_supertip
        {
            get { return GetTranslation("fenladex_generic_connect_supertip"); }
        }

        public string fenladex_generic_disconnect_supertip
        {
            get { return GetTranslation("fenladex_generic_disconnect_supertip"); }
        }

        /// <summary>
        /// The last property follows the same literal key pattern. A property added below it must
        /// also repeat its own name in the GetTranslation literal.
        /// </summary>
        public string fenladex_partitions_supertip
        {
            get { return GetTranslation("fenladex_partitions_supertip"); }
        }
    }
}
