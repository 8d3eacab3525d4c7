/*
 * Checks whether the 64-bit machine registry's sync root entry for the current user's personal
 * drive already records this package's application ID, and if not, relaunches the given binary
 * elevated so it can link them. It returns null when not on Windows or when the package identity,
 * user SID or registry entry is missing. It returns true when the entry already matches, or when
 * the elevated run exits with code 0 within one minute, and false otherwise.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using Draritix.Basics;
using Draritix.Drive.Repository;
using Microsoft.Win32;

namespace ExplorerSyncStatus;

internal static class ExplorerStatusRegistrar
{
    private const string SyncRootManagerKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\SyncRootManager";
    /// <summary>
    /// Win32 error code for a declined UAC prompt; it is caught below so a refusal is logged and
    /// returns false instead of throwing.
    /// </summary>
    private const int ERROR_CANCELLED = 1223;

    public static bool? RegisterExplorerStatus(string binaryLocation, bool isUacElevationPermitted)
    {
        if (!OperatingSystem.IsWindows())
            return null;

        var aumId = PackageIdentity.GetPackageFamilyName();
        var sid = WindowsIdentity.GetCurrent().User?.Value;

        if (aumId == null || sid == null || !OperatingSystem.IsWindows())
            return null;

        // The registry holds the family name with "!Engine" appended, so family "X" must match
        // "X!Engine" exactly under ordinal comparison.
        var installationAumId = aumId + "!Engine";

        using var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
        using var syncRootKey = baseKey.OpenSubKey(SyncRootManagerKey + @"\Invantive.Drive!" + sid + "!Personal");

        if (syncRootKey == null)
            return null;

        if (string.Equals(syncRootKey.GetValue("AUMID") as string, installationAumId, StringComparison.Ordinal))
            return true;

        if (!isUacElevationPermitted || !File.Exists(binaryLocation))
            return false;

        var startInfo = new ProcessStartInfo(binaryLocation)
        {
            UseShellExecute = true,
            Verb = "runas",
            WindowStyle = ProcessWindowStyle.Hidden
        };

        startInfo.ArgumentList.Add("--link-explorer-status");
        startInfo.ArgumentList.Add(sid);
        startInfo.ArgumentList.Add(aumId);

        try
        {
            using var elevatedProcess = Process.Start(startInfo);

            // A process still running after one minute, or exiting with a nonzero code, counts as
            // failure.
            return elevatedProcess != null &&
                   elevatedProcess.WaitForExit(TimeSpan.FromMinutes(1)) &&
                   elevatedProcess.ExitCode == 0;
        }
        catch (Win32Exception e) when (e.NativeErrorCode == ERROR_CANCELLED)
        {
            DriveTrace.Write(
                "itgendrv074",
                LoggingLevel.Info,
                "The user cancelled the elevation to register the status in Explorer.");

            return false;
        }
    }
}
