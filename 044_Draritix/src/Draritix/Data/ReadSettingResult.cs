using System;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Result of reading a setting.
/// </summary>
public class ReadSettingResult
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ReadSettingResult"/> class.
    /// </summary>
    public ReadSettingResult(GlobalState owner, ExecutionOptions executionOptions, bool? isSuccess, string settingsFileNamePath, string settingsXml, string messageCode, Exception ex)
    {
        // The time is taken in UTC when the result is built, not when the file was read.
        Created             = DateTime.UtcNow;
        // Null means skipped; callers count a skip as a success.
        IsSuccess           = isSuccess;
        SettingsFileNamePath = settingsFileNamePath;
        SettingsXml         = settingsXml;
        MessageCode         = messageCode;
        Exception           = ex;
    }
    
    /// <summary>
    /// Created at.
    /// </summary>
    public DateTime Created { get; private set; }

    /// <summary>
    /// Exception raised when reading the setting, or <c>null</c> otherwise.
    /// </summary>
    public Exception Exception { get; set; }

    /// <summary>
    /// The XML of the setting.
    /// </summary>
    public string? SettingsXml { get; set; }

    /// <summary>
    /// A message code providing more detailed information.
    /// </summary>
    public string MessageCode { get; set; }

    /// <summary>
    /// The file name path of the file containing the settings.
    /// </summary>
    public string SettingsFileNamePath { get; set; }

    /// <summary>
    /// The sucess state:
    /// * true = the setting has been read successfully
    /// * null = the setting is skipped
    /// * false = the setting could not be read.
    /// </summary>
    public bool? IsSuccess { get; set; }
}
