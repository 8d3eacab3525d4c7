namespace Draritix.Producer.Data
{
    /// <summary>
    /// Typed translations that the Data Loader, the Studio and the WPF windows of 062 that they open read and that no other fragment of
    /// this class holds. As in the plain fragments, the key passed to GetTranslation is the property name.
    /// </summary>
    public partial class Translations
    {
        public string fenladex_dlr001_user_message_par1
        {
            get { return GetTranslation("fenladex_dlr001_user_message_par1"); }
        }

        public string fenladex_connection_activity_idle
        {
            get { return GetTranslation("fenladex_connection_activity_idle"); }
        }

        public string fenladex_connection_activity_par3
        {
            get { return GetTranslation("fenladex_connection_activity_par3"); }
        }

        public string fenladex_application_requires_rdbms_platform_oracle_rdbms
        {
            get { return GetTranslation("fenladex_application_requires_rdbms_platform_oracle_rdbms"); }
        }

        public string fenladex_cannot_find_user_with_name
        {
            get { return GetTranslation("fenladex_cannot_find_user_with_name"); }
        }

        public string fenladex_cannot_find_user_preferences_with_name
        {
            get { return GetTranslation("fenladex_cannot_find_user_preferences_with_name"); }
        }

        public string fenladex_cannot_find_language_for_user_with_name
        {
            get { return GetTranslation("fenladex_cannot_find_language_for_user_with_name"); }
        }

        public string fenladex_you_have_no_access_privileges
        {
            get { return GetTranslation("fenladex_you_have_no_access_privileges"); }
        }
    }
}
