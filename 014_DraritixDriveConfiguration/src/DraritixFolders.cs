using System;
using System.IO;
using System.Linq;

using Draritix.Drive.Repository;

namespace Draritix.Drive.Configuration;

/// <summary>
/// The folders of the products of Draritix on a machine.
/// </summary>
public static class DraritixFolders
{
  /// <summary>The name of this product.</summary>
  public const string ProductName = "Draritix Drive";

  /// <summary>
  /// The configuration folder shared with the other products of Draritix.
  /// </summary>
  public static string Configuration =>
    GetVariable("DRARITIX_CONFIGURATION_FOLDER") ??
    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Draritix");

  /// <summary>The database folder shared with the other products of Draritix.</summary>
  public static string Databases =>
    GetVariable("DRARITIX_CONFIGURATION_DATABASES_FOLDER") ??
    Path.Combine(Configuration, "Databases");

  /// <summary>The branch of this product.</summary>
  public static string Product =>
    Path.Combine(Configuration, "Prd", ProductName);

  /// <summary>The folder the settings had in earlier versions.</summary>
  public static string FormerSettings =>
    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Draritix.Drive");

  /// <summary>
  /// Moves settings of the folder of its earlier versions into the new folder, where no settings of its own are yet.
  /// </summary>
  public static void MoveFormerSettings(string fromFolder, string toFolder)
  {
    // Settings already in the new folder win, and then nothing is moved at all.
    if (!Directory.Exists(fromFolder) || File.Exists(Path.Combine(toFolder, "settings.json")))
    {
      return;
    }

    Directory.CreateDirectory(toFolder);

    // The main settings.json moves last, so it shows up in the new folder only once the others are
    // there.
    foreach (string path in Directory.EnumerateFiles(fromFolder, "settings*.json")
      .OrderBy(p => Path.GetFileName(p) == "settings.json" ? 1 : 0))
    {
      try
      {
        // With overwrite false, a file of the same name in the new folder stays and the old one
        // raises an IOException.
        File.Move(path, Path.Combine(toFolder, Path.GetFileName(path)), overwrite: false);
      }
      catch (IOException exc)
      {
        // A settings file that did not move stays where it was.
        DriveTrace.Handled("itgendrv057", exc, "A settings file could not be moved to the new folder; continue with the next file.");
      }
    }
  }

  private static string GetVariable(string name)
  {
    // Expanding allows values such as %USERPROFILE%\Draritix.
    string value = Environment.GetEnvironmentVariable(name);

    // An empty variable counts as none.
    return string.IsNullOrEmpty(value) ? null : Environment.ExpandEnvironmentVariables(value);
  }
}
