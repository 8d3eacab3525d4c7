using System.Runtime.InteropServices;
using System.Text;

namespace ExplorerSyncStatus;

/// <summary>
/// The package identity of the app on Windows, which the status panel of Explorer needs. The signed package the
/// identity is registered from is not part of the sources, so nothing is registered here: the identity is read where
/// Windows gives the process one, and none elsewhere.
/// </summary>
internal static class PackageIdentity
{
    /// <summary>The error of a buffer too small, with the needed length.</summary>
    private const int ErrorInsufficientBuffer = 122;

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern int GetCurrentPackageFamilyName(ref int length, StringBuilder? name);

    /// <summary>The package family name of the process, null without one.</summary>
    public static string? GetPackageFamilyName() => ReadPackageFamilyName();

    /// <summary>The package family name of the process, null without one.</summary>
    public static string? ReadPackageFamilyName()
    {
        if (!OperatingSystem.IsWindows())
        {
            return null;
        }

        int length = 0;

        if (GetCurrentPackageFamilyName(ref length, null) != ErrorInsufficientBuffer)
        {
            return null;
        }

        var name = new StringBuilder(length);

        return GetCurrentPackageFamilyName(ref length, name) == 0 ? name.ToString() : null;
    }

    /// <summary>
    /// Registers the package of the engine; there is none to register, so nothing is reported and the app does not
    /// start again.
    /// </summary>
    public static IReadOnlyList<string> RegisterPackage(string enginePath, string[] restartArguments, out bool restarting)
    {
        restarting = false;

        return [];
    }
}
