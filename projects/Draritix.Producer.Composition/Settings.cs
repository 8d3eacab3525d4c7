// The Composition engine's application settings (Properties.Settings), which the license cache and the configuration form
// read and save and no file holds, written from their callers in the plainest working form.
using System.Configuration;

namespace Draritix.Producer.Composition.Properties
{
  internal sealed class Settings : ApplicationSettingsBase
  {
    private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

    public static Settings Default
    {
      get { return defaultInstance; }
    }

    /// <summary>
    /// The number of license reads before the license is checked again.
    /// </summary>
    [UserScopedSetting]
    [DefaultSettingValue("10")]
    public int MinimalWaitForLicenseCheck
    {
      get { return (int)this["MinimalWaitForLicenseCheck"]; }
      set { this["MinimalWaitForLicenseCheck"] = value; }
    }

    /// <summary>
    /// Whether the add-in runs as a Windows client, which skips loading the user's language, translations and privileges.
    /// </summary>
    [UserScopedSetting]
    [DefaultSettingValue("False")]
    public bool WindowsClient
    {
      get { return (bool)this["WindowsClient"]; }
      set { this["WindowsClient"] = value; }
    }

    /// <summary>
    /// Whether the configuration form has been completed once.
    /// </summary>
    [UserScopedSetting]
    [DefaultSettingValue("False")]
    public bool SettingsDefined
    {
      get { return (bool)this["SettingsDefined"]; }
      set { this["SettingsDefined"] = value; }
    }
  }
}
