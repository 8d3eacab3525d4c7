/*
 * Holds message codes as string constants for the trace lines and audit events of the global user
 * settings. Each of the thirteen constants has its own code, numbered in sequence from 001 to 013.
 */
namespace Draritix.Producer
{
  /// <summary>
  /// Message codes of the trace lines and audit events of the global user settings.
  /// </summary>
  public static class TelemetryConstants
  {
    /// <summary>
    /// A new code should take the next free number, 014, so that no two constants share a value.
    /// </summary>
    public const string ProducerBaseConfigurationRegisteredEmailIsNotValid = "itgengus001";
    public const string ProducerBaseConfigurationLoadGlobalUserSettingsFailed = "itgengus002";
    public const string ProducerBaseDataHubLogSettingsCopiedAfterCorruption = "itgengus003";
    public const string ProducerBaseDataHubLogSettingsCorruptedWhenLoading = "itgengus004";
    public const string ProducerBaseDataHubSettingsChangedByUser = "itgengus005";
    public const string ProducerBaseDataHubStringSettingChanged = "itgengus006";
    public const string ProducerBaseDataHubSettingsChanged = "itgengus007";
    public const string ProducerBaseDataHubLogSettingMadeByUser = "itgengus008";
    public const string ProducerBaseConfigurationLoadGlobalUserSettingsLoadedFile = "itgengus009";
    public const string ProducerBaseConfigurationLoadGlobalUserSettingsNoSuchFile = "itgengus010";
    public const string ProducerBasePersonFirstNameIs = "itgengus011";
    public const string ProducerBasePersonLastNameIs = "itgengus012";
    public const string ProducerBasePersonWorkPhoneNumberIs = "itgengus013";
  }
}
