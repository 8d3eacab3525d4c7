using System;

using Microsoft.Win32;

namespace Draritix.Drive.Configuration;

/// <summary>Registers and removes the start of the program at sign-in of Windows.</summary>
public static class WindowsStartup
{
  /// <summary>The argument the autostart gives the program: the tray.</summary>
  public const string TrayArgument = "--tray";

  private const string RunKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
  private const string RunValueName = "Draritix Drive";

  /// <summary>
  /// AllFilesystemObjects makes the verb show for files and folders of any extension.
  /// </summary>
  private const string OpenOnlineKeyPath = @"Software\Classes\AllFilesystemObjects\shell\DraritixDrive.OpenOnline";

  /// <summary>The argument that makes the command from the file explorer open the file in the online environment.</summary>
  public const string OpenOnlineArgument = "--open-online";

  /// <summary>
  /// Registers the command under the menu of the file explorer for a file of the sync root, under any extension.
  /// </summary>
  /// <remarks>
  /// syncRootPath<br />
  ///   The sync root; the command shows for a file below it only.<br />
  /// label<br />
  ///   What the menu shows.
  /// </remarks>
  public static void RegisterOpenOnline(string executablePath, string syncRootPath, string label)
  {
    if (!OperatingSystem.IsWindows() || string.IsNullOrEmpty(executablePath))
    {
      return;
    }

    using RegistryKey shell = Registry.CurrentUser.CreateSubKey(OpenOnlineKeyPath, writable: true);

    shell.SetValue("MUIVerb", label, RegistryValueKind.String);
    shell.SetValue("Icon", "\"" + executablePath + "\",0", RegistryValueKind.String);
    // The condition matches paths that start with the root plus a backslash, so the root itself
    // and sibling folders with a longer name are left out.
    shell.SetValue("AppliesTo", "System.ItemPathDisplay:~<\"" + syncRootPath.TrimEnd('\\') + "\\\"", RegistryValueKind.String);

    using RegistryKey command = shell.CreateSubKey("command", writable: true);
    // The empty value name sets the default value, which Windows runs; %1 is the selected path,
    // quoted for spaces.
    command.SetValue(null, $"\"{executablePath}\" {OpenOnlineArgument} \"%1\"", RegistryValueKind.String);
  }

  /// <summary>Removes the command from the menu of the file explorer.</summary>
  public static void UnregisterOpenOnline()
  {
    if (OperatingSystem.IsWindows())
    {
      Registry.CurrentUser.DeleteSubKeyTree(OpenOnlineKeyPath, throwOnMissingSubKey: false);
    }
  }

  /// <summary>Applies the choice: the start with the given program, or none.</summary>
  public static void Apply(bool enabled, string executablePath)
  {
    if (!OperatingSystem.IsWindows())
    {
      return;
    }

    using RegistryKey key = Registry.CurrentUser.CreateSubKey(WindowsStartup.RunKeyPath, writable: true);

    if (enabled && !string.IsNullOrEmpty(executablePath))
    {
      // Quoting keeps a path with spaces as one argument.
      key.SetValue(RunValueName, $"\"{executablePath}\" {TrayArgument}", RegistryValueKind.String);
    }
    else if (key.GetValue(RunValueName) is not null)
    {
      // Only a value that is there is deleted, so a disabled start does not write the key
      // needlessly.
      key.DeleteValue(RunValueName, throwOnMissingValue: false);
    }
  }
}
