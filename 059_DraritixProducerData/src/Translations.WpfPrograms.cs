namespace Draritix.Producer.Data
{
    /// <summary>
    /// Typed translations that the Data Loader and the WPF windows of 062 that it opens read and that no other fragment of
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

        public string fenladex_more_3dots
        {
            get { return GetTranslation("fenladex_more_3dots"); }
        }

        public string fenladex_provider_does_not_support_zero_partitions_par1
        {
            get { return GetTranslation("fenladex_provider_does_not_support_zero_partitions_par1"); }
        }
    }
}
