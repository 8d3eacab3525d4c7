#pragma warning disable 1591 // Ignore missing XML comment warning; DOC004 Members must be documented, DOC101 There is no documentation for the parameter, DOC100 Documentation begin tag is empty for parameter, DOC102 Description for a parameter must not be empty.

namespace Draritix.Cloud.Shared
{
    using System.Runtime.CompilerServices;
    using System.ComponentModel;
    
    public partial class DefaultCloudTranslations : Draritix.Data.DefaultTranslations
    {
        public static string? fenladex_cloud_canceled_odata_download_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_canceled_odata_download_hint");
        }
        
        public static string? fenladex_cloud_cap004_msg_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cap004_msg_par2");
        }
        
        public static string? fenladex_cloud_category(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_category");
        }
        
        public static string? fenladex_cloud_category_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_category_description");
        }
        
        public static string? fenladex_cloud_cbs_nl(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cbs_nl");
        }
        
        public static string? fenladex_cloud_cellular_lc(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cellular_lc");
        }
        
        public static string? fenladex_cloud_chamber_of_commerce(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chamber_of_commerce");
        }
        
        public static string? fenladex_cloud_chamber_of_commerce_number(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chamber_of_commerce_number");
        }
        
        public static string? fenladex_cloud_change_bridge_password(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_change_bridge_password");
        }
        
        public static string? fenladex_cloud_change_password(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_change_password");
        }
        
        public static string? fenladex_cloud_change_password_confirm_new_password(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_change_password_confirm_new_password");
        }
        
        public static string? fenladex_cloud_change_password_confirm_new_password_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_change_password_confirm_new_password_tip");
        }
        
        public static string? fenladex_cloud_change_password_new_password(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_change_password_new_password");
        }
        
        public static string? fenladex_cloud_change_password_new_password_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_change_password_new_password_tip");
        }
        
        public static string? fenladex_cloud_change_password_old_password(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_change_password_old_password");
        }
        
        public static string? fenladex_cloud_change_password_old_password_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_change_password_old_password_tip");
        }
        
        public static string? fenladex_cloud_changed_delegation_message_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_changed_delegation_message_par1");
        }
        
        public static string? fenladex_cloud_chargebee(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chargebee");
        }
        
        public static string? fenladex_cloud_child_privacy(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_child_privacy");
        }
        
        public static string? fenladex_cloud_child_privacy1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_child_privacy1");
        }
        
        public static string? fenladex_cloud_child_privacy2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_child_privacy2");
        }
        
        public static string? fenladex_cloud_choose_a_country(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_choose_a_country");
        }
        
        public static string? fenladex_cloud_choose_a_database(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_choose_a_database");
        }
        
        public static string? fenladex_cloud_choose_a_module(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_choose_a_module");
        }
        
        public static string? fenladex_cloud_choose_a_platform(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_choose_a_platform");
        }
        
        public static string? fenladex_cloud_chr132_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr132_user_message");
        }
        
        public static string? fenladex_cloud_chr133_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr133_user_message");
        }
        
        public static string? fenladex_cloud_chr134_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr134_user_message");
        }
        
        public static string? fenladex_cloud_chr135_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr135_user_message");
        }
        
        public static string? fenladex_cloud_chr136_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr136_user_message");
        }
        
        public static string? fenladex_cloud_chr137_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr137_user_message");
        }
        
        public static string? fenladex_cloud_chr138_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr138_user_message");
        }
        
        public static string? fenladex_cloud_chr139_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr139_user_message");
        }
        
        public static string? fenladex_cloud_chr140_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr140_user_message");
        }
        
        public static string? fenladex_cloud_chr141_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr141_user_message");
        }
        
        public static string? fenladex_cloud_chr142_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr142_user_message");
        }
        
        public static string? fenladex_cloud_chr143_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr143_user_message");
        }
        
        public static string? fenladex_cloud_chr144_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr144_user_message");
        }
        
        public static string? fenladex_cloud_chr145_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr145_user_message");
        }
        
        public static string? fenladex_cloud_chr146_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr146_user_message");
        }
        
        public static string? fenladex_cloud_chr147_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr147_user_message");
        }
        
        public static string? fenladex_cloud_chr148_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr148_user_message");
        }
        
        public static string? fenladex_cloud_chr149_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr149_user_message");
        }
        
        public static string? fenladex_cloud_chr150_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr150_user_message");
        }
        
        public static string? fenladex_cloud_chr151_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr151_user_message");
        }
        
        public static string? fenladex_cloud_chr152_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr152_user_message");
        }
        
        public static string? fenladex_cloud_chr155_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr155_user_message");
        }
        
        public static string? fenladex_cloud_chr156_user_message_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr156_user_message_par1");
        }
        
        public static string? fenladex_cloud_chr253_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr253_user_message");
        }
        
        public static string? fenladex_cloud_chr254_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr254_user_message");
        }
        
        public static string? fenladex_cloud_chr255_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr255_user_message");
        }
        
        public static string? fenladex_cloud_chr256_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_chr256_user_message");
        }
        
        public static string? fenladex_cloud_city(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_city");
        }
        
        public static string? fenladex_cloud_class_name(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_class_name");
        }
        
        public static string? fenladex_cloud_claude(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude");
        }
        
        public static string? fenladex_cloud_claude_config1_dot_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_config1_dot_par1");
        }
        
        public static string? fenladex_cloud_claude_config2_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_config2_dot");
        }
        
        public static string? fenladex_cloud_claude_config3_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_config3_dot");
        }
        
        public static string? fenladex_cloud_claude_config4_dot_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_config4_dot_par1");
        }
        
        public static string? fenladex_cloud_claude_connector(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_connector");
        }
        
        public static string? fenladex_cloud_claude_connector_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_connector_title");
        }
        
        public static string? fenladex_cloud_claude_h1_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_h1_par1");
        }
        
        public static string? fenladex_cloud_claude_h2_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_h2_par1");
        }
        
        public static string? fenladex_cloud_claude_limits_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_limits_par1");
        }
        
        public static string? fenladex_cloud_claude_limits_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_limits_par2");
        }
        
        public static string? fenladex_cloud_claude_limits_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_limits_title");
        }
        
        public static string? fenladex_cloud_claude_p1a_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_p1a_par1");
        }
        
        public static string? fenladex_cloud_claude_p1b_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_p1b_par1");
        }
        
        public static string? fenladex_cloud_claude_p1c(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_p1c");
        }
        
        public static string? fenladex_cloud_claude_p1f(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_p1f");
        }
        
        public static string? fenladex_cloud_claude_pd3_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claude_pd3_par2");
        }
        
        public static string? fenladex_cloud_claudectr_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_claudectr_par1");
        }
        
        public static string? fenladex_cloud_cld160_msg_par4(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld160_msg_par4");
        }
        
        public static string? fenladex_cloud_cld272_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld272_hint");
        }
        
        public static string? fenladex_cloud_cld272_msg(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld272_msg");
        }
        
        public static string? fenladex_cloud_clear(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_clear");
        }
        
        public static string? fenladex_cloud_clear_all_filters(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_clear_all_filters");
        }
        
        public static string? fenladex_cloud_clear_recovery_credentials_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_clear_recovery_credentials_tip");
        }
        
        public static string? fenladex_cloud_click_the_add_database_button_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_click_the_add_database_button_par1");
        }
        
        public static string? fenladex_cloud_client_closed_request(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_client_closed_request");
        }
        
        public static string? fenladex_cloud_client_id(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_client_id");
        }
        
        public static string? fenladex_cloud_client_id_pattern(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_client_id_pattern");
        }
        
        public static string? fenladex_cloud_client_id_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_client_id_tip");
        }
        
        public static string? fenladex_cloud_client_secret(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_client_secret");
        }
        
        public static string? fenladex_cloud_client_secret_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_client_secret_tip");
        }
        
        public static string? fenladex_cloud_close_application(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_close_application");
        }
        
        public static string? fenladex_cloud_cloud_aria_security_email(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cloud_aria_security_email");
        }
        
        public static string? fenladex_cloud_cloud_aria_security_phone(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cloud_aria_security_phone");
        }
        
        public static string? fenladex_cloud_cloud_aria_support_email(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cloud_aria_support_email");
        }
        
        public static string? fenladex_cloud_cloud_aria_support_forums(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cloud_aria_support_forums");
        }
        
        public static string? fenladex_cloud_cloud_aria_support_phone(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cloud_aria_support_phone");
        }
        
        public static string? fenladex_cloud_cloud_login_count(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cloud_login_count");
        }
        
        public static string? fenladex_cloud_cloud_login_count_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cloud_login_count_tip");
        }
        
        public static string? fenladex_cloud_cloud_monitoring(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cloud_monitoring");
        }
        
        public static string? fenladex_cloud_clp006_msg_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_clp006_msg_par2");
        }
        
        public static string? fenladex_cloud_cmr008_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cmr008_hint");
        }
        
        public static string? fenladex_cloud_cmr008_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cmr008_message");
        }
        
        public static string? fenladex_cloud_coc_establishment(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_coc_establishment");
        }
        
        public static string? fenladex_cloud_code(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_code");
        }
        
        public static string? fenladex_cloud_comfrms_button_alt_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_comfrms_button_alt_par1");
        }
        
        public static string? fenladex_cloud_comments(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_comments");
        }
        
        public static string? fenladex_cloud_comments_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_comments_tip");
        }
        
        public static string? fenladex_cloud_commercial_value_amount(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_commercial_value_amount");
        }
        
        public static string? fenladex_cloud_community(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_community");
        }
        
        public static string? fenladex_cloud_company(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_company");
        }
        
        public static string? fenladex_cloud_company_address_line_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_company_address_line_1");
        }
        
        public static string? fenladex_cloud_company_address_line_2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_company_address_line_2");
        }
        
        public static string? fenladex_cloud_company_address_line_3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_company_address_line_3");
        }
    }
}

#pragma warning restore 1591
