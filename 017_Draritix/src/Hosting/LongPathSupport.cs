/*
 * Reports whether long file paths work in this process and, if they are refused at first, tries to
 * turn them on. GetLongPathStatus computes a one-line report once under a lock and caches it, or
 * caches a failure message if the check throws. DetermineStatus probes long paths, sets the two
 * AppContext switches to false, and resets their cached fields in mscorlib by reflection. It then
 * probes again and adds the Windows-level setting, the process name and the target framework.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Hosting
{
    internal static class LongPathSupport
    {
        private const string UseLegacyPathHandlingSwitch = "Switch.System.IO.UseLegacyPathHandling";
        private const string BlockLongPathsSwitch = "Switch.System.IO.BlockLongPaths";

        private static readonly object statusLock = new object();
        /// <summary>
        /// Null until the first call; afterwards the cached text is returned, so later changes are
        /// not reflected.
        /// </summary>
        private static string           status;

        [DllImport("ntdll.dll", ExactSpelling = true)]
        private static extern byte RtlAreLongPathsEnabled();

        internal static string GetLongPathStatus()
        {
            lock (statusLock)
            {
                // Under the lock, the switch changes in DetermineStatus run at most once, even
                // with concurrent callers.
                if (status == null)
                {
                    try
                    {
                        status = DetermineStatus();
                    }
                    catch (Exception ex)
                    {
                        status = "Long paths: could not be "
                            + "established: " + ex.GetType().Name + ": " +
                            ex.Message;
                    }
                }

                return status;
            }
        }

        internal static bool IsLongPathAccepted()
        {
            // Two 150-character segments under the temp folder give a path above 300 characters,
            // beyond the classic 260-character MAX_PATH limit; only PathTooLongException counts as
            // refusal, and other exceptions reach GetLongPathStatus.
            string path = Path.Combine(Path.GetTempPath(),
                new string('p', 150),
                new string('q', 150));
            try
            {
                Path.GetFullPath(path);
                return true;
            }
            catch (PathTooLongException)
            {
                return false;
            }
        }

        private static string DetermineStatus()
        {
            bool acceptedAtStart = IsLongPathAccepted();

            string action = "none";
            if (!acceptedAtStart)
            {
                AppContext.SetSwitch("Switch.System.IO.UseLegacyPathHandling",
                    false);
                AppContext.SetSwitch("Switch.System.IO.BlockLongPaths",
                    false);

                // The framework keeps the switch values in these private static fields once read;
                // resetting them to 0 lets it read the new false values.
                Type            switchesType     =
                    typeof(object).Assembly.GetType("System.AppContextSwitches");
                FieldInfo flipped = switchesType
                                   ?.GetField("_useLegacyPathHandling",
                                        BindingFlags.Static |
                                        BindingFlags.NonPublic);
                FieldInfo perMember = switchesType
                                     ?.GetField("_blockLongPaths",
                                          BindingFlags.Static
                                          | BindingFlags.NonPublic);

                // When either field is absent, only the switches are set and the report says so.
                if (flipped == null || perMember == null)
                {
                    action = "switches set, but their cache in mscorlib was not found";
                }
                else
                {
                    flipped.SetValue(null, 0);
                    perMember.SetValue(null, 0);
                    action = "legacy path handling and blocking of long paths switched off";
                }
            }

            // The second probe runs only when the first one failed.
            bool acceptedNow = acceptedAtStart || IsLongPathAccepted();
            string host;
            using (Process process = Process.GetCurrentProcess())
            {
                host = process.ProcessName;
            }

            return "Long paths in .NET: " + (acceptedAtStart ? "accepted" : "refused")
                                          + " at start, action: " + action
                                          + ", now " +
                                          (acceptedNow ? "accepted" : "refused") +
                                          ". Without the \\\\?\\ prefix in Windows: " +
                                          GetWindowsLongPathStatus()
                                          + ". Host '" + host
                                          + "', target framework of the application domain '"
                                          + (AppDomain
                                                 .CurrentDomain
                                                 .SetupInformation
                                                 .TargetFrameworkName ??
                                             "unknown")
                                          + "'.";
        }

        private static string GetWindowsLongPathStatus()
        {
            try
            {
                // Reads the Windows setting on its own, independently of the .NET switches; any
                // nonzero byte counts as enabled.
                return RtlAreLongPathsEnabled() != 0
                           ? "accepted"
                           : "refused";
            }
            catch (EntryPointNotFoundException)
            {
                // Predates Windows 10 version 1607, where RtlAreLongPathsEnabled arrived.
                return "refused, Windows predates version 1607";
            }
        }
    }
}
