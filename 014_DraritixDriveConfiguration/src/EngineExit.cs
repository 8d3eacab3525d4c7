using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Draritix.Drive.Configuration;

/// <summary>How the engine ended: requested, or a failure with the last lines it wrote.</summary>
public sealed record EngineExit(
  bool StopRequested,
  int? ExitCode,
  TimeSpan Ran,
  IReadOnlyList<string> ErrorLines)
{
  /// <summary>The exit code as a hexadecimal number, for lookup in a catalogue of codes; null without one.</summary>
  public string ExitCodeText => ExitCode is { } code ? $"0x{code:X8}" : null;

  /// <summary>What the exit code says, when it is a Windows error code the system knows; otherwise null.</summary>
  public string ExitCodeMeaning
  {
    get
    {
      // No code, or a plain value that is not an error code.
      if (ExitCode is not { } code || code >= 0)
      {
        return null;
      }

      // A negative value is an HRESULT, such as those of .NET.
      string message = Marshal.GetExceptionForHR(code, new IntPtr(-1))?.Message;

      // The IntPtr of -1 keeps the thread's error info from being used, so the message comes from
      // the code alone.
      if (string.IsNullOrEmpty(message))
      {
        return null;
      }

      // The .NET messages carry the code behind them; only what it says.
      string text = $"0x{code:X8}";
      // For example a message ending in "(0x80070005)" is cut before the parenthesis, giving just
      // the text.
      int index = message.IndexOf("(" + text, StringComparison.OrdinalIgnoreCase);
      string meaning = (index < 0 ? message : message[..index]).Trim().TrimEnd('.');

      // A message that is only the code says nothing beyond ExitCodeText, so it yields null.
      return meaning.Length == 0 || meaning.Contains(text, StringComparison.OrdinalIgnoreCase) ? null : meaning;
    }
  }
}
