using System;

namespace Draritix.Drive.Configuration
{
  /// <summary>
  ///   The offered agreement or key cannot be continued with, or no license is available.
  /// </summary>
  /// <remarks>
  ///   The message is intended for display, without technical details such as a stack trace.
  /// </remarks>
  public sealed class DriveLicenseUnavailableException : Exception
  {
    /// <summary>
    ///   The exception with an explanation which can be shown to the user.
    /// </summary>
    /// <param name="message">
    ///   The explanation.
    /// </param>
    public DriveLicenseUnavailableException(string message)
      : base(message)
    {
    }
  }
}
