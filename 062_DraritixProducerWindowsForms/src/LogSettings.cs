using System;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The logging settings that the diagnostics form (DiagnosticsForm) shows and saves: the log file's location and
  /// whether detailed logging is on. Their store is in no file: the settings are declared absent, so reading them
  /// reports that they are not part of the source.
  /// </summary>
  public class LogSettings
  {
    public static LogSettings Create()
    {
      throw new NotSupportedException("The logging settings are not part of the source.");
    }

    public bool VerboseLogging { get; set; }

    public string LogFileLocation { get; set; }

    public LogVerbosityLevels LogVerbosityLevel { get; set; }

    public void Save()
    {
      throw new NotSupportedException("The logging settings are not part of the source.");
    }
  }

  /// <summary>
  /// The levels of logging that the diagnostics form sets: detailed or informational.
  /// </summary>
  public enum LogVerbosityLevels
  {
    INFO,
    VERBOSE
  }
}
