// The typed translations that 062's WPF windows and view models, and its Windows Forms screens that nothing else creates,
// read and that no fragment of 059's Translations holds, are read by their name as 059's fragments read theirs (Translations.WindowsForms.cs): extension properties, so that they
// stand beside 059's class without changing it.
namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The translations of those screens, by their key.
/// </summary>
public static class WpfTranslations
{
    extension(Draritix.Producer.Data.Translations translations)
    {
        public string fenladex_acquire_agreement => translations.GetTranslation("fenladex_acquire_agreement");

        public string fenladex_agree_conditions => translations.GetTranslation("fenladex_agree_conditions");

        public string fenladex_agreed_agreement_on_datetime_par2 => translations.GetTranslation("fenladex_agreed_agreement_on_datetime_par2");

        public string fenladex_agreement_declined_app_par1 => translations.GetTranslation("fenladex_agreement_declined_app_par1");

        public string fenladex_agreement_declined_vsto_par1 => translations.GetTranslation("fenladex_agreement_declined_vsto_par1");

        public string fenladex_agreement_details_copied_clipboard => translations.GetTranslation("fenladex_agreement_details_copied_clipboard");

        public string fenladex_agreement_disconnected => translations.GetTranslation("fenladex_agreement_disconnected");

        public string fenladex_agreement_invalid_provided => translations.GetTranslation("fenladex_agreement_invalid_provided");

        public string fenladex_agreement_key_clipboard_empty => translations.GetTranslation("fenladex_agreement_key_clipboard_empty");

        public string fenladex_agreement_key_clipboard_empty_hint => translations.GetTranslation("fenladex_agreement_key_clipboard_empty_hint");

        public string fenladex_agreement_key_has_been_replaced => translations.GetTranslation("fenladex_agreement_key_has_been_replaced");

        public string fenladex_agreement_key_validated_success => translations.GetTranslation("fenladex_agreement_key_validated_success");

        public string fenladex_agreement_only_agree_in_preferred_language_par1 => translations.GetTranslation("fenladex_agreement_only_agree_in_preferred_language_par1");

        public string fenladex_agreement_text_copied => translations.GetTranslation("fenladex_agreement_text_copied");

        public string fenladex_clr_platform_version => translations.GetTranslation("fenladex_clr_platform_version");

        public string fenladex_configure => translations.GetTranslation("fenladex_configure");

        public string fenladex_connection_activity_call_filtered_out => translations.GetTranslation("fenladex_connection_activity_call_filtered_out");

        public string fenladex_connection_activity_copy_cell => translations.GetTranslation("fenladex_connection_activity_copy_cell");

        public string fenladex_connection_activity_details => translations.GetTranslation("fenladex_connection_activity_details");

        public string fenladex_connection_activity_exclude_cached => translations.GetTranslation("fenladex_connection_activity_exclude_cached");

        public string fenladex_connection_activity_export => translations.GetTranslation("fenladex_connection_activity_export");

        public string fenladex_connection_activity_fetching_ahead_supertip => translations.GetTranslation("fenladex_connection_activity_fetching_ahead_supertip");

        public string fenladex_connection_activity_goto_progress => translations.GetTranslation("fenladex_connection_activity_goto_progress");

        public string fenladex_connection_activity_goto_usql => translations.GetTranslation("fenladex_connection_activity_goto_usql");

        public string fenladex_connection_activity_group => translations.GetTranslation("fenladex_connection_activity_group");

        public string fenladex_connection_activity_group_supertip => translations.GetTranslation("fenladex_connection_activity_group_supertip");

        public string fenladex_connection_activity_keep_refreshing => translations.GetTranslation("fenladex_connection_activity_keep_refreshing");

        public string fenladex_connection_activity_only_with_error => translations.GetTranslation("fenladex_connection_activity_only_with_error");

        public string fenladex_connection_activity_period => translations.GetTranslation("fenladex_connection_activity_period");

        public string fenladex_connection_activity_period_supertip => translations.GetTranslation("fenladex_connection_activity_period_supertip");

        public string fenladex_connection_activity_progress_gone => translations.GetTranslation("fenladex_connection_activity_progress_gone");

        public string fenladex_connection_activity_search => translations.GetTranslation("fenladex_connection_activity_search");

        public string fenladex_connection_activity_search_supertip => translations.GetTranslation("fenladex_connection_activity_search_supertip");

        public string fenladex_connection_activity_status_par5 => translations.GetTranslation("fenladex_connection_activity_status_par5");

        public string fenladex_connection_activity_title => translations.GetTranslation("fenladex_connection_activity_title");

        public string fenladex_connection_activity_various => translations.GetTranslation("fenladex_connection_activity_various");

        public string fenladex_edit_agreement => translations.GetTranslation("fenladex_edit_agreement");

        public string fenladex_enable_detailed_logging => translations.GetTranslation("fenladex_enable_detailed_logging");

        public string fenladex_enter_valid_phone_number => translations.GetTranslation("fenladex_enter_valid_phone_number");

        public string fenladex_error_occurred_attempting_save_personal_information_restart_and_try_again => translations.GetTranslation("fenladex_error_occurred_attempting_save_personal_information_restart_and_try_again");

        public string fenladex_event_log => translations.GetTranslation("fenladex_event_log");

        public string fenladex_lic183_hint => translations.GetTranslation("fenladex_lic183_hint");

        public string fenladex_lic183_user_message_par1 => translations.GetTranslation("fenladex_lic183_user_message_par1");

        public string fenladex_license_key_paste_from_clipboard => translations.GetTranslation("fenladex_license_key_paste_from_clipboard");

        public string fenladex_license_key_paste_from_clipboard_tooltip => translations.GetTranslation("fenladex_license_key_paste_from_clipboard_tooltip");

        public string fenladex_license_key_paste_from_clipboard_tooltip_par1 => translations.GetTranslation("fenladex_license_key_paste_from_clipboard_tooltip_par1");

        public string fenladex_license_lic819_user_message => translations.GetTranslation("fenladex_license_lic819_user_message");

        public string fenladex_lil019_confirmation_par1 => translations.GetTranslation("fenladex_lil019_confirmation_par1");

        public string fenladex_oam006_user_message => translations.GetTranslation("fenladex_oam006_user_message");

        public string fenladex_oam007_user_message_par1 => translations.GetTranslation("fenladex_oam007_user_message_par1");

        public string fenladex_oam012_hint_par1 => translations.GetTranslation("fenladex_oam012_hint_par1");

        public string fenladex_oam012_user_message_par1 => translations.GetTranslation("fenladex_oam012_user_message_par1");

        public string fenladex_oam029_hint_par1 => translations.GetTranslation("fenladex_oam029_hint_par1");

        public string fenladex_oam029_user_message_par1 => translations.GetTranslation("fenladex_oam029_user_message_par1");

        public string fenladex_personal_information_required => translations.GetTranslation("fenladex_personal_information_required");

        public string fenladex_pil001_user_message => translations.GetTranslation("fenladex_pil001_user_message");

        public string fenladex_please_enter_person_information => translations.GetTranslation("fenladex_please_enter_person_information");

        public string fenladex_querytool_set_hint => translations.GetTranslation("fenladex_querytool_set_hint");

        public string fenladex_save_file_to => translations.GetTranslation("fenladex_save_file_to");

        public string fenladex_unknown_error_text_oauth_logon_window => translations.GetTranslation("fenladex_unknown_error_text_oauth_logon_window");

        public string fenladex_use_free_license_tooltip => translations.GetTranslation("fenladex_use_free_license_tooltip");

        public string fenladex_use_public_data_license_tooltip => translations.GetTranslation("fenladex_use_public_data_license_tooltip");

        public string fenladex_use_trial_license_tooltip => translations.GetTranslation("fenladex_use_trial_license_tooltip");

        public string fenladex_user_messages_exit_product_par1 => translations.GetTranslation("fenladex_user_messages_exit_product_par1");
    }
}
