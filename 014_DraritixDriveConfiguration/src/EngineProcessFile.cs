using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

using Draritix.Basics;
using Draritix.Drive.Repository;

namespace Draritix.Drive.Configuration;

/// <summary>The process an app left behind.</summary>
public static class EngineProcessFile
{
  /// <summary>The variable the engine hands to the data provider.</summary>
  public const string AppProcessIdVariable = "DRARITIX_DRIVE_APP_PROCESS_ID";

  /// <summary>
  /// How far the start of a process may differ from the start written down and still count as the same process.
  /// </summary>
  private static readonly TimeSpan StartTolerance = TimeSpan.FromSeconds(1);

  /// <summary>The path of the file, below the local Draritix.Drive folder.</summary>
  public static string DefaultPath =>
    Path.Combine(
      Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
      "Draritix.Drive",
      "engine.process");

  /// <summary>
  /// The contents of the file: engine process id, start as file time (UTC), app process id (0 for a scheduled run).
  /// </summary>
  /// <param name="EngineProcessId">The process of the engine.</param>
  /// <param name="StartedUtc">The start of that process, in UTC.</param>
  /// <param name="AppProcessId">The process that started the engine, or 0 for a scheduled engine.</param>
  public readonly record struct Entry(int EngineProcessId, DateTime StartedUtc, int AppProcessId);

  /// <summary>The contents of a file as written, null if the contents is not one written.</summary>
  public static Entry? Parse(string text)
  {
    // A null separator array splits on any white space, so the three fields may stand on one line
    // or on several.
    string[] parts = (text ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
    int engine, app;
    long ticks;

    // NumberStyles.None rejects signs, spaces and separators; an app id of 0 passes, as a
    // scheduled engine writes it.
    if (parts.Length != 3 ||
      !int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out engine) ||
      !long.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out ticks) ||
      !int.TryParse(parts[2], NumberStyles.None, CultureInfo.InvariantCulture, out app) ||
      engine <= 0 || ticks <= 0)
    {
      return null;
    }

    try
    {
      // FromFileTimeUtc throws for ticks beyond the last DateTime, and such a file counts as
      // unreadable.
      return new Entry(engine, DateTime.FromFileTimeUtc(ticks), app);
    }
    catch (ArgumentOutOfRangeException)
    {
      return null;
    }
  }

  /// <summary>
  /// Whether the entry describes an engine that was left behind by a process that is gone.
  /// </summary>
  /// <remarks>
  /// startOf<br />
  ///   Start of a process, null if it has ended.<br />
  /// currentProcessId<br />
  ///   The process of the caller; seen as its own, nothing is decided about it.
  /// </remarks>
  public static bool IsLeftBehind(Entry entry, Func<int, DateTime?> startOf, int currentProcessId)
  {
    // Our own process wrote this entry, so the engine is not left behind by a gone app.
    if (entry.AppProcessId == currentProcessId)
    {
      return false;
    }

    if (startOf(entry.EngineProcessId) is not { } engineStart ||
      (engineStart - entry.StartedUtc).Duration() > StartTolerance)
    {
      // No such process, or a process that is not the one the entry was written for (reuse of process ids happens).
      return false;
    }

    // An app process id still in use but started after the engine is a reuse of the id, so the app
    // that started the engine is gone.
    return
      entry.AppProcessId > 0 &&
      (startOf(entry.AppProcessId) is not { } appStart ||
      appStart > entry.StartedUtc + StartTolerance);
  }

  /// <summary>
  /// Ends the engine that an app left behind, if the file is there and tells so: started by an app process, which
  /// is gone now, and that process is still the one that was written, thus that one and no other.
  /// </summary>
  public static bool EndLeftBehind(string path, string enginePath)
  {
    Entry? entry;

    try
    {
      // A missing file means no engine was written down; that is not an error.
      entry = File.Exists(path) ? Parse(File.ReadAllText(path)) : null;
    }
    catch (Exception exc) when (exc is IOException or UnauthorizedAccessException)
    {
      DriveTrace.Handled("itgendrv159", exc, "The file of the engine could not be read; no engine left behind is looked for.");
      return false;
    }

    // The lambda gives the start in UTC, since the entry is in UTC; an ended or inaccessible
    // process yields null.
    if (entry is not { } left ||
      !IsLeftBehind(left,
        p =>
        {
          try
          {
            using Process process = Process.GetProcessById(p);
            return process.StartTime.ToUniversalTime();
          }
          catch (Exception exc) when (exc is ArgumentException or InvalidOperationException or System.ComponentModel.Win32Exception)
          {
            return null;
          }
        },
        Environment.ProcessId))
    {
      // No entry, or no engine left behind.
      return false;
    }

    try
    {
      using Process engine = Process.GetProcessById(left.EngineProcessId);

      // The start time check can still match by chance, so the program name of the process must
      // match too.
      if (!string.Equals(engine.ProcessName, Path.GetFileNameWithoutExtension(enginePath), StringComparison.OrdinalIgnoreCase))
      {
        // The process id was reused by another program.
        return false;
      }

      DriveTrace.Write(
        "itgendrv158",
        LoggingLevel.Info,
        $"End the engine process {left.EngineProcessId}, started {left.StartedUtc:yyyy-MM-dd HH:mm:ss} (UTC) by app process {left.AppProcessId}, which has ended; the engine was left behind and keeps the sync root.",
        left.EngineProcessId);

      engine.Kill();
      // Waits so that the next engine finds the sync root released; after 10 seconds it goes on
      // regardless.
      engine.WaitForExit(TimeSpan.FromSeconds(10));
      return true;
    }
    catch (Exception exc) when (exc is ArgumentException or InvalidOperationException or System.ComponentModel.Win32Exception)
    {
      // Already gone, or no privilege to end it: the next engine reports what is left.
      DriveTrace.Handled("itgendrv159", exc, $"The engine process {left.EngineProcessId} left behind could not be ended; the next engine reports it.");
      return false;
    }
  }
}
