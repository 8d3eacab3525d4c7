namespace Draritix.Producer.Data
{
    /// <summary>
    /// Typed translations that the web front end (061) reads and that no other fragment of this class holds. As in the
    /// plain fragments, the key passed to GetTranslation is the property name.
    /// </summary>
    public partial class Translations : Draritix.Data.TranslationsBase
    {
        public string fenladex_not_authorized_use_par1
        {
            get { return GetTranslation("fenladex_not_authorized_use_par1"); }
        }

        public string fenladex_lic243_user_message
        {
            get { return GetTranslation("fenladex_lic243_user_message"); }
        }

        public string fenladex_lic243_hint
        {
            get { return GetTranslation("fenladex_lic243_hint"); }
        }

        public string fenladex_could_not_log_on_web_server_no_session_id_provided
        {
            get { return GetTranslation("fenladex_could_not_log_on_web_server_no_session_id_provided"); }
        }

        public string fenladex_could_not_log_on_web_server_validation_log_results_failed
        {
            get { return GetTranslation("fenladex_could_not_log_on_web_server_validation_log_results_failed"); }
        }
    }
}
