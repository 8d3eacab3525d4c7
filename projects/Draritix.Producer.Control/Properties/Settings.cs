// The add-in's user settings (in no file of 057 or 058), written from their callers: the gap between blocks that are
// moved apart and whether the repeats count toward that gap (the block layout), the last compatibility check and the
// debug mode (Utility). Stored as the settings of a Windows Forms program are.
namespace Draritix.Producer.Control.Properties
{
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public long distance_between_blocks
        {
            get { return ((long)(this["distance_between_blocks"])); }
            set { this["distance_between_blocks"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool dialog_to_repeats
        {
            get { return ((bool)(this["dialog_to_repeats"])); }
            set { this["dialog_to_repeats"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2000-01-01")]
        public global::System.DateTime LastRunCompatibilityCheck
        {
            get { return ((global::System.DateTime)(this["LastRunCompatibilityCheck"])); }
            set { this["LastRunCompatibilityCheck"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoDebugMode
        {
            get { return ((bool)(this["AutoDebugMode"])); }
            set { this["AutoDebugMode"] = value; }
        }
    }
}
