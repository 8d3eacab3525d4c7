using System.Diagnostics;
using System.Globalization;

using Draritix.Drive.Repository;

namespace Draritix.Drive.Configuration;

/// <summary>
/// Writes down the engine this app started, in <see cref="EngineProcessFile.DefaultPath"/>, so that a later run of the
/// app can end it when this app is gone and left it behind.
/// </summary>
public static class EngineProcess
{
  /// <summary>Writes down the engine process, its start and the process of this app.</summary>
  public static void Register(Process engine)
  {
    try
    {
      Directory.CreateDirectory(Path.GetDirectoryName(EngineProcessFile.DefaultPath) ?? ".");
      File.WriteAllText(
        EngineProcessFile.DefaultPath,
        string.Create(CultureInfo.InvariantCulture, $"{engine.Id} {engine.StartTime.ToUniversalTime().ToFileTimeUtc()} {Environment.ProcessId}"));
    }
    catch (Exception exc) when (exc is IOException or UnauthorizedAccessException or InvalidOperationException)
    {
      DriveTrace.Handled("itgendrv159", exc, "The engine is not written down; a later run does not end it when it is left behind.");
    }
  }
}
