/*
 * Gathers facts about the machine and its signed-in user. WMI manufacturer and model strings feed
 * a set of lazily computed virtual-machine checks, and native calls give uptime, physical memory,
 * account SIDs and the user's preferred UI languages, from which a translation language is chosen.
 * User identities are read from per-user registry locations, normalised by stripping
 * plus-addressing, checked for address format, and then filtered through validation results held
 * in time-limited caches. Network membership is judged from a machine-name prefix, an internal
 * IPv4-mapped address range and an external address list, packed into a four-character string.
 * Many results are computed once behind double-checked locks and then reused.
 */
namespace Draritix.Deploy.Runtime
{
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Management;
    using System.Net;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Cryptography;
    using System.Security.Principal;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;

    using Microsoft.Win32;

    using Environment = System.Environment;
    using Timer = System.Timers.Timer;

    public static partial class SystemUtility
    {
        // RtlGetVersion and ConvertSidToStringSid: declared in SystemUtility.cs (repeats here).

        public static ManagementObjectCollection GetWmiRows(string sqlStatement, bool returnNullOnAccessDenied)
        {
            // Builds a WQL query from the given statement and returns the searcher's collection;
            // the caller owns that collection and must dispose it, as CheckWmi does with its using
            // block. Access denied can arrive in two forms, a managed UnauthorizedAccessException
            // or a COMException carrying the HRESULT. When returnNullOnAccessDenied is set, both
            // forms give null. Without the flag, both are rethrown with `throw;`, which keeps the
            // original stack. Every other exception type propagates unchanged.
            try
            {
                ObjectQuery oq = new WqlObjectQuery(sqlStatement);
                ManagementObjectSearcher ManagementObjectSearcher = new ManagementObjectSearcher(oq);
                return ManagementObjectSearcher.Get();
            }
            catch (UnauthorizedAccessException )
            {
                if (returnNullOnAccessDenied) return null;

                throw;
            }
            catch (COMException e)
            {
                // ErrorCode is a signed int, so the unsigned HRESULT literal needs an unchecked
                // cast before it can be compared. 0x80070005 is the HRESULT that wraps the Win32
                // access-denied code. Both conditions must hold to return null: access denied
                // without the flag, or any other COM error, falls through to the rethrow.
                if (e.ErrorCode == unchecked((int)0x80070005)
                                                      && returnNullOnAccessDenied) return null;
                throw;
            }
        }

        /// <summary>
        /// Reads manufacturer and model through WMI once.
        /// </summary>
        private static void CheckWmi()
        {
            // Double-checked locking. The outer test skips the lock once the query has run. The
            // inner test stops a thread that was waiting on the lock from running the WMI query a
            // second time after another thread has finished it.
            if (!od)
            {
                lock (oe)
                {
                    if (!od)
                    {
                        try
                        {
                            // Passing true means access denied yields null instead of an
                            // exception. In that case Manufacturer and Model keep whatever values
                            // they already had, and the completion flag below is still set, so the
                            // query is not attempted again.
                            using (ManagementObjectCollection computerSystems = SystemUtility.GetWmiRows("select * from Win32_ComputerSystem", true))
                            {
                                if (computerSystems != null)
                                {
                                    // Win32_ComputerSystem normally returns a single row. If it
                                    // returns several, each row overwrites the previous values, so
                                    // the last row wins. Model uses a null-conditional call, so a
                                    // missing model leaves Model null.
                                    foreach (ManagementObject manObj in computerSystems)
                                    {
                                        Manufacturer = manObj["Manufacturer"].ToString();
                                        Model = manObj["Model"]?.ToString();
                                    }
                                }
                            }
                        }
                        catch (ManagementException ex)
                        {
                            // The exception text is kept behind an "Unknown: " prefix. The vendor
                            // substring checks below then run against this text rather than
                            // against a real manufacturer name.
                            Manufacturer = "Unknown: " + ex.Message;
                            Model = "Unknown";
                        }
                        catch (Win32Exception ex)
                        {
                            Manufacturer = "Unknown: " + ex.Message;
                            Model = "Unknown";
                        }

                        // This line is reached after success and after the two handled exception
                        // types, so a failing query is not retried. Any other exception type
                        // leaves before this line, and the query then runs again on the next call.
                        od = true;
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the computer is a remote desktop and user is connected remotely.
        /// </summary>
        internal static bool IsRemoteDesktop
        {
            get
            {
                // Before anything is stored, HasValue is false, so the nullable value itself marks
                // whether the check has run. The same outer/inner double test as in CheckWmi keeps
                // the work to a single pass.
                if (!of.HasValue)
                {
                    lock (og)
                    {
                        if (!of.HasValue)
                        {
                            // Storing false before the test means a value exists even when the
                            // environment variable is absent, so later reads skip the lock.
                            of = false;

                            // The SessionName variable of the current process is read. A missing
                            // variable becomes an empty string and so yields false. Example:
                            // "RDP-Tcp#3" upper-cases to a value starting with "RDP", which gives
                            // true.
                            string sessionName = Environment.GetEnvironmentVariable("SessionName") ?? string.Empty;

                            if (sessionName.ToUpper().StartsWith("ICA") || sessionName.ToUpper().StartsWith("RDP"))
                            {
                                of = true;
                            }
                        }
                    }
                }

                return of ?? false;
            }
        }

        internal static bool IsVirtualMachineVMWareDevice
        {
            get
            {
                // The test runs on Manufacturer once and the result is cached. A later change to
                // Manufacturer is not seen by this property. A null Manufacturer produces null
                // through the ?. chain, and ?? turns that into false.
                if (!oi)
                {
                    lock (ok)
                    {
                        if (!oi)
                        {
                            oh = Manufacturer?.ToLower()?.Contains("vmware") ?? false;
                            oi = true;
                        }
                    }
                }

                return oh;
            }
        }

        internal static bool IsVirtualMachineVirtualBoxDevice
        {
            get
            {
                if (!oo)
                {
                    lock (op)
                    {
                        if (!oo)
                        {
                            // This is exact, case-sensitive string equality, so a model reported
                            // in a different case or with extra text gives false. A null Model
                            // also gives false.
                            ol = (Model == "VirtualBox");
                            oo = true;
                        }
                    }
                }

                return ol;
            }
        }

        private static bool IsVirtualMachineWindowDevice
        {
            get
            {
                if (!ot)
                {
                    lock (ou)
                    {
                        if (!ot)
                        {
                            // Both parts must hold. The manufacturer must equal a fixed lower-case
                            // name exactly after ToLower. The model must contain "VIRTUAL" after
                            // an invariant upper-case, so "Virtual Machine" matches. The `== true`
                            // comparison turns a null model into false.
                            oq = Manufacturer?.ToLower() == "microsoft corporation" && Model?.ToUpperInvariant()?.Contains("VIRTUAL") == true;
                            ot = true;
                        }
                    }
                }

                return oq;
            }
        }

        /// <summary>
        /// Retrieves the executable path of a process through WMI.
        /// </summary>
        /// <param name="processId">The ID of the process.</param>
        /// <returns>The executable path or null when the process is not found.</returns>
        public static string GetMainModuleFilepathThroughWmi(int processId)
        {
            // The process id is an int, so the WHERE clause only ever receives its decimal digits
            // and an optional minus sign. Only the ProcessId and ExecutablePath properties are
            // fetched.
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT ProcessId, ExecutablePath FROM Win32_Process WHERE ProcessId = " + processId.ToString()))
            {
                using (ManagementObjectCollection processes = searcher.Get())
                {
                    // With no matching process, FirstOrDefault returns null. A using block over a
                    // null reference skips Dispose, and the method then returns null. A null
                    // ExecutablePath also comes back as null through the cast.
                    using (ManagementObject process = processes.Cast<ManagementObject>().FirstOrDefault())
                    {
                        if (process != null)
                        {
                            return (string)process["ExecutablePath"];
                        }

                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// The file path of the main module of the current process.
        /// </summary>
        internal static string MainModuleFilepath
        {
            get
            {
                // The Process object is disposed once the main module's file name has been read.
                // Each read of this property queries the current process again rather than caching
                // the path.
                using (Process process = Process.GetCurrentProcess())
                {
                    if (process != null)
                    {
                        return process.MainModule.FileName;
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Determines whether the machine is a virtual machine.
        /// </summary>
        internal static bool IsVirtualMachine
        {
            get
            {
                // The four checks are combined with a short-circuiting ||, evaluated in order:
                // Windows-hosted, then the three vendor checks. Once one check is true, the later
                // ones are never evaluated, so their own cached results stay uncomputed. The
                // combined result is cached after the first read, whichever check decided it.
                if (!ow.HasValue)
                {
                    lock (ov)
                    {
                        if (!ow.HasValue)
                        {
                            ow = false;

                            if (IsVirtualMachineWindowDevice
                                || IsVirtualMachineVMWareDevice
                                || IsVirtualMachineVirtualBoxDevice
                                || IsVirtualMachineParallelsDevice)
                            {
                                ow = true;
                            }
                        }
                    }
                }

                return ow ?? false;
            }
        }

        /// <summary>
        /// Determines whether the machine is a Parallels virtual machine.
        /// </summary>
        private static bool IsVirtualMachineParallelsDevice
        {
            get
            {
                if (!oy)
                {
                    lock (oz)
                    {
                        if (!oy)
                        {
                            // Both the manufacturer and the model must contain the vendor word,
                            // ignoring case. When Manufacturer or Model is null, the ?. chain
                            // yields a null int?, and a lifted comparison `null >= 0` is false, so
                            // that side fails.
                            ox = Manufacturer?.ToLower().IndexOf("parallels", StringComparison.OrdinalIgnoreCase) >= 0 &&
                                 Model?.IndexOf("parallels", StringComparison.OrdinalIgnoreCase) >= 0;
                            oy = true;
                        }
                    }
                }

                return ox;
            }
        }

        /// <summary>
        /// GetTickCount64 gives milliseconds since boot, and the value is converted on every read.
        /// Example: 90061000 ms gives a TimeSpan of 1 day, 1 hour, 1 minute and 1 second.
        /// </summary>
        public static TimeSpan UpTime => TimeSpan.FromMilliseconds(NativeMethods.GetTickCount64());

        public static ulong? PhysicalMemoryInBytes
        {
            get
            {
                // A successful result is cached. A failure, whether a false return or an
                // exception, stores null, so the outer null test passes again on the next read and
                // the native call is retried.
                if (pb == null)
                {
                    lock (G)
                    {
                        if (pb == null)
                        {
                            try
                            {
                                // ullTotalPhys is the total physical memory in bytes. For example,
                                // a machine with 16 GiB reports 17179869184.
                                NativeMethods.MemoryStatusEx ms = new NativeMethods.MemoryStatusEx();
                                if (NativeMethods.GlobalMemoryStatusEx(ms))
                                {
                                    pb = ms.ullTotalPhys;
                                }
                                else
                                {
                                    pb = null;
                                }
                            }
                            catch (Exception)
                            {
                                pb = null;
                            }
                        }                       
                    }
                }

                return pb;

            }
        }

        /// <summary>
        /// Resolves an account name to its string SID using the two-call pattern: first ask for the
        /// buffer sizes, then call again with buffers of that size. A null system name makes the
        /// lookup run on the local machine. Every failure is raised as a plain Exception that
        /// carries only the Win32 message text. Callers such as GetOfficeUserInformation catch it
        /// and log it.
        /// </summary>
        public static string GetSid(string name)
        {
            IntPtr SID = IntPtr.Zero;
            int cbSid = 0;
            var referencedDomainName = new StringBuilder();
            int cbReferencedDomainName = 0;
            int use;
            StringBuilder sb = new StringBuilder();
            int errorCode = 0;
            string sidString = "";

            // This first call passes a zero SID buffer and zero lengths. It is expected to fail
            // while writing the required byte count into cbSid and the character count into
            // cbReferencedDomainName.
            LookupAccountName(null, name, SID, ref cbSid, referencedDomainName, ref cbReferencedDomainName, out use);
            errorCode = Marshal.GetLastWin32Error();
            // 122 is ERROR_INSUFFICIENT_BUFFER, the expected result of the sizing call. Any other
            // code, such as an unknown account name, is thrown at once, before any unmanaged
            // memory has been allocated.
            if (errorCode != 122)
            {
                throw new Exception(new Win32Exception(errorCode).Message);
            }

            // Both buffers are sized from the counts returned by the first call. Without this, the
            // second call would fail in the same way as the first.
            referencedDomainName = new StringBuilder(cbReferencedDomainName);
            // The SID buffer is unmanaged memory. Each exit path below frees it: both failure
            // branches and the success path call FreeHGlobal before throwing or returning.
            SID = Marshal.AllocHGlobal(cbSid);

            if (!LookupAccountName(null, name, SID, ref cbSid, referencedDomainName, ref cbReferencedDomainName, out use))
            {
                errorCode = Marshal.GetLastWin32Error();
                Marshal.FreeHGlobal(SID);
                throw new Exception(new Win32Exception(errorCode).Message);
            }

            // On success, sidString holds the textual form of the SID, for example "S-1-5-21-"
            // followed by the domain and account parts.
            if (!ConvertSidToStringSid(SID, ref sidString))
            {
                errorCode = Marshal.GetLastWin32Error();
                Marshal.FreeHGlobal(SID);
                throw new Exception(new Win32Exception(errorCode).Message);
            }

            Marshal.FreeHGlobal(SID);
            return sidString;
        }

        /// <summary>
        /// Detects using native Windows API the current UI languages ordered by preference, with most preferred
        /// UI language first.
        /// </summary>
        /// <param name="sessionState">The session state to include in log lines.</param>
        /// <returns>A list with preferred language codes or null in case of error.</returns>
        private static List<string> GetUserPreferredUILanguages(SessionState sessionState)
        {
            uint uLangCount;

            uint bLen = 0;

            // The first call passes a null buffer to learn the length. A false return is logged
            // with the last Win32 error and null is returned, which makes GetDefaultLanguageCode
            // fall back to the culture settings.
            if (!Kernel.GetUserPreferredUILanguages(Kernel.MUI_LANGUAGE_NAME, out uLangCount, null, ref bLen))
            {
                LogUtility.LogLine(sessionState,
                    $"GetUserPreferredUILanguages returns error #{Marshal.GetLastWin32Error()}",
                    "itgenmsj288");
                return null;
            }

            // bLen is a count of characters, not bytes, which is why the buffer is a char array of
            // exactly that length.
            char[] uLangsList = new char[bLen];

            if (Kernel.GetUserPreferredUILanguages(Kernel.MUI_LANGUAGE_NAME, out uLangCount, uLangsList, ref bLen))
            {
                // The buffer holds a multi-string: each name ends in '\0', and one more '\0'
                // closes the list. Example: "en-US\0nl-NL\0\0" gives bLen 13. Cutting 2 leaves
                // "en-US\0nl-NL" (11 chars), which splits into "en-US" and "nl-NL". Without the
                // cut, Split would yield trailing empty entries.
                List<string> result = new List<string>((int)uLangCount);

                // Subtract 2 since the last item is double zero.
                string[] preferredUILanguages = new string(uLangsList, 0, (int)bLen - 2).Split('\0');

                LogUtility.LogLine(sessionState,
                    $"Found {preferredUILanguages.Length:N0} user preferred UI languages.", 
                    "itgenmsj286");

                // The index is counted from 1, so the first entry is logged as the most preferred
                // language and later entries carry their rank.
                int index = 0;

                // Only names of exactly five characters with '-' at position 2 are kept, cut down
                // to their first two letters. "nl-NL" becomes "nl". Longer forms such as
                // "zh-Hant-TW" or "fil-PH" are skipped. "en-US" and "en-GB" both add "en", so
                // duplicates can occur, and the list can be empty even when languages were found.
                foreach (string preferredUILanguage in preferredUILanguages)
                {
                    index++;

                    if (index == 1)
                    {
                        LogUtility.LogLine(sessionState,
                            $"Found most user preferred OS UI language '{preferredUILanguage}'.",
                            "itgenmsj290");
                    }
                    else
                    {                        
                        LogUtility.LogLine(sessionState,
                            $"Found #{index} user preferred OS UI language '{preferredUILanguage}'.",
                            "itgenmsj285");
                    }

                    // ISO-3166-1 = XX-YY format.
                    if (preferredUILanguage.Length == 5 &&
                        preferredUILanguage[2] == '-')
                    {
                        // Take language code xx from xx-YY.
                        result.Add(preferredUILanguage.Substring(0, 2));
                    }
                }

                // The list can hold fewer entries than uLangCount, because every name not in the
                // five-character form was dropped.
                return result;
            }

            LogUtility.LogLine(sessionState,
                $"GetUserPreferredUILanguages returns error #{Marshal.GetLastWin32Error()}",
                "itgenmsj287");

            return null;
        }

        /// <summary>
        /// Determines the default language code to use for translations.
        /// </summary>
        /// <returns>The two-letter language code.</returns>
        public static string GetDefaultLanguageCode([CanBeNull]SessionState sessionState)
        {
            // The computation runs until a non-empty code has been stored. The order is: the first
            // user-preferred UI language, then CurrentUICulture when that list is null, empty or
            // threw, then "en" when still empty. Finally the code must appear in the known display
            // languages. Example: preferred "fr-FR" gives "fr"; with display languages "en" and
            // "nl", "fr" is absent and the result becomes "en".
            if (string.IsNullOrEmpty(pc))
            {
                lock (g)
                {
                    if (string.IsNullOrEmpty(pc))
                    {
                        string languageCode = null;

                        bool useCultureFallback;

                        List<string> preferredUILanguages;

                        try
                        {
                            preferredUILanguages = GetUserPreferredUILanguages(sessionState);

                            if (preferredUILanguages != null && preferredUILanguages.Any())
                            {
                                languageCode = preferredUILanguages.First();
                                useCultureFallback = false;
                            }
                            else
                            {
                                useCultureFallback = true;
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception from the native lookup is treated the same as an empty
                            // list, so language detection cannot fail this method.
                            useCultureFallback = true;
                        }

                        if (useCultureFallback)
                        {
                            // Only this value feeds languageCode. The five log lines that follow
                            // are diagnostics only. The invariant culture reports "iv", which is
                            // then replaced by "en" below whenever the display list is non-empty
                            // and lacks "iv".
                            languageCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                            LogUtility.LogLine(sessionState,
                                               "Current UI culture language is '" + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName + "'.",
                                               "itgenmsj277");
                            LogUtility.LogLine(sessionState,
                                               "Current thread current culture language is '" + Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName + "'.",
                                               "itgenmsj284");
                            LogUtility.LogLine(sessionState,
                                               "Current culture language is '" + CultureInfo.CurrentCulture.TwoLetterISOLanguageName + "'.",
                                               "itgenmsj275");
                            LogUtility.LogLine(sessionState,
                                               "Current thread current UI culture language is '" + Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName + "'.",
                                               "itgenmsj280");
                            LogUtility.LogLine(sessionState,
                                               "Installed UI culture language is '" + CultureInfo.InstalledUICulture.TwoLetterISOLanguageName + "'.",
                                               "itgenmsj279");
                        }

                        if (string.IsNullOrEmpty(languageCode))
                        {
                            languageCode = "en"; // English
                        }

                        string[] displayLanguages = KnownLanguages.DisplayLanguages;

                        // When the display-language list is null or empty, no restriction applies
                        // and any detected code is accepted as it stands.
                        if (displayLanguages != null && displayLanguages.Any() && !displayLanguages.Contains(languageCode))
                        {
                            LogUtility.LogLine(sessionState,
                                               "Fallback from language '" + languageCode + "' to English since there are no translations available.",
                                               "itgenmsj276");
                            languageCode = "en"; // Fallback
                        }

                        pc = languageCode;

                        LogUtility.LogLine(sessionState,
                                           "Set default language to '" + pc + "'.",
                                           "itgenmsi324");
                    }
                }
            }

            // The ?? "en" keeps the return non-null even if the stored code is null when this line
            // is reached.
            return pc ?? "en";
        }

        /// <summary>
        /// Retrieves information from the registry about ther user in the context of Microsoft Office.
        /// </summary>
        /// <param name="sessionState">The session state to include in log lines.</param>
        /// <returns>The Office-related user information.</returns>
        public static OfficeUserInformation GetOfficeUserInformation(SessionState sessionState)
        {
            // Both local flags start true and are never changed, so both lookups always run. The
            // first phase takes the SID of the USERNAME account and scans identity subkeys under
            // that user's HKEY_USERS hive for each version listed. The second phase scans the
            // current user's IdentityCRL subkeys. The finished result is cached, but a SID lookup
            // failure returns null without storing anything, so a later call tries again.
            bool tryOfficeIdentities = true;
            bool tryIdentityCrLs = true;

            if (pe == null)
            {
                lock (H)
                {
                    if (pe == null)
                    {
                        OfficeUserInformation result = new OfficeUserInformation();

                        string[] officeVersions = pf;

                        if (tryOfficeIdentities)
                        {
                            // Since this method is executed within the context of SYSTEM user, use an indirect method to retrieve this user.                         
                            string userName = Environment.GetEnvironmentVariable("USERNAME"); // System if elevated as service.
                            string sid;

                            try
                            {
                                // The name comes from the process environment. When the process
                                // runs elevated as a service, this is the service account name, as
                                // the existing note says.
                                sid = SystemUtility.GetSid(userName);
                            }
                            catch (Exception ex)
                            {
                                LogUtility.LogLine(sessionState,
                                                   $"Ignored {ex.ToString()}",
                                                   "itgenmsi198");
                                // Returning here exits the lock without caching anything, so the
                                // next call repeats the SID lookup.
                                return null;
                            }

                            LogUtility.LogLine(sessionState,
                                               $"Original user has SID '{sid}'.",
                                               "itgenmsi199");

                            foreach (string officeVersion in officeVersions)
                            {
                                // The path starts with the SID because Registry.Users is the
                                // HKEY_USERS root. The key is found only when that user's hive is
                                // loaded. A missing key or a key without subkeys skips this
                                // version.
                                string identitiesPath = sid + "\\Software\\Microsoft\\Office\\" + officeVersion + "\\Common\\Identity\\Identities";

                                using (RegistryKey identitiesKey = Registry.Users.OpenSubKey(identitiesPath))
                                {
                                    if (identitiesKey != null && identitiesKey.SubKeyCount > 0)
                                    {
                                        // The best priority is reset for each version. Any usable
                                        // identity in a later version therefore replaces the
                                        // result, even if it ranks lower. Example: version A has
                                        // an _ADAL identity (128) and version B, processed later,
                                        // has only _SSPI (32). Since 32 > 0, B's identity wins.
                                        int priorityHighestFound = 0;

                                        foreach (string identityName in identitiesKey.GetSubKeyNames())
                                        {
                                            // The suffix tests are case-sensitive. Only subkeys
                                            // ending in one of these three suffixes are
                                            // considered. Priority is the sum of the matching
                                            // weights, so "x_ADAL" scores 128, "x_LiveId" 64 and
                                            // "x_SSPI" 32.
                                            bool isAdal = identityName.EndsWith("_ADAL");
                                            bool isLiveId = identityName.EndsWith("_LiveId");
                                            bool isSspi = identityName.EndsWith("_SSPI");

                                            if (isAdal ||
                                                isLiveId ||
                                                isSspi)
                                            {
                                                string identityPath = identitiesPath + "\\" + identityName;

                                                using (RegistryKey identityKey = Registry.Users.OpenSubKey(identityPath))
                                                {
                                                    if (identityKey != null)
                                                    {
                                                        object updateWithHighestPriority = null;

                                                        object friendlyNameValue = null;

                                                        object firstNameValue = null;

                                                        object lastNameValue = null;

                                                        object emailAddressValue = null;

                                                        object phoneNumberValue = null;

                                                        // A read failure is logged and the remaining values
                                                        // stay null. The sign-in and email test below then
                                                        // skips this identity.
                                                        try
                                                        {
                                                            updateWithHighestPriority = identityKey.GetValue("SigninName");
                                                            friendlyNameValue         = identityKey.GetValue("FriendlyName");
                                                            firstNameValue            = identityKey.GetValue("FirstName");
                                                            lastNameValue             = identityKey.GetValue("LastName");
                                                            emailAddressValue         = identityKey.GetValue("EmailAddress");
                                                            phoneNumberValue          = identityKey.GetValue("PhoneNumber");
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            LogUtility.LogLine(sessionState,
                                                                               "Unable to handle Live365 information: " + ex.ToString(),
                                                                               "itgenmsi167");
                                                        }

                                                        string signinName = updateWithHighestPriority as string;

                                                        string emailAddress = emailAddressValue as string;

                                                        // Both values must be non-empty strings. A value
                                                        // stored as a non-string registry type becomes null
                                                        // through the `as` cast, so that identity is
                                                        // ignored.
                                                        if (!String.IsNullOrEmpty(signinName) &&
                                                            !String.IsNullOrEmpty(emailAddress))
                                                        {
                                                            int priority = (isAdal ? 128 : 0)
                                                                           + (isLiveId ? 64 : 0)
                                                                           + (isSspi ? 32 : 0);

                                                            // The comparison is strictly greater-than. Among
                                                            // identities with equal priority in one version, the
                                                            // first one enumerated is kept.
                                                            if (priority > priorityHighestFound)
                                                            {
                                                                LogUtility.LogLineIf(sessionState, DebugLogLevel,
                                                                    $"Switch from '{result.EmailAddress}' with preference {priorityHighestFound:N0} to '{emailAddress}' with preference {priority:N0}.",
                                                                    "itgenmsi313");

                                                                result.SigninNamePossiblyAnonymized = signinName;

                                                                // The email address is normalised and
                                                                // format-checked. An invalid address becomes null
                                                                // here, and the log-on code chain below then falls
                                                                // through to the friendly name or later options.
                                                                result.EmailAddress = SystemUtility.DeduceEmailAddress(sessionState, emailAddress);
                                                                result.FriendlyName = friendlyNameValue as string;
                                                                result.FirstName = firstNameValue as string;
                                                                result.LastName = lastNameValue as string;
                                                                result.PhoneNumber = phoneNumberValue as string;

                                                                string logOnCode;

                                                                // Example: a 43-character sign-in name or one
                                                                // starting with "u:" counts as anonymized, so the
                                                                // chain below prefers the email address over it.
                                                                int length =
                                                                    result.SigninNamePossiblyAnonymized?.Length ?? 0;

                                                                // Anonymized sign-in names have a length of 75, 43 or 16 or start with 'u:'.
                                                                if (result.SigninNamePossiblyAnonymized            != null &&
                                                                    !string.IsNullOrEmpty(result.SigninNamePossiblyAnonymized) &&
                                                                    length                                         != 75 &&
                                                                    length                                         != 43 &&
                                                                    length                                         != 16 &&
                                                                    !result.SigninNamePossiblyAnonymized.StartsWith("u:"))
                                                                {
                                                                    logOnCode =
                                                                        result.SigninNamePossiblyAnonymized;
                                                                }
                                                                else if (result.EmailAddress  != null &&
                                                                         !string.IsNullOrEmpty(result.EmailAddress))
                                                                {
                                                                    logOnCode = result.EmailAddress;
                                                                }
                                                                else if (result.FriendlyName  != null &&
                                                                         !string.IsNullOrEmpty(result.FriendlyName))
                                                                {
                                                                    logOnCode = result.FriendlyName;
                                                                }
                                                                else if (
                                                                    !string.IsNullOrEmpty(result.FirstName) &&
                                                                    !string.IsNullOrEmpty(result.LastName))
                                                                {
                                                                    logOnCode =
                                                                        result.FirstName + " " + result.LastName;
                                                                }
                                                                else
                                                                {
                                                                    logOnCode =
                                                                        result.SigninNamePossiblyAnonymized;
                                                                }

                                                                if (!String.IsNullOrEmpty(logOnCode))
                                                                {
                                                                    LogUtility.LogLineIf(sessionState, DebugLogLevel,
                                                                        $"Switch log on code from '{result.LogOnCode}' with preference {priorityHighestFound:N0} to '{logOnCode}' with preference {priority:N0}.",
                                                                        "itgenmsi314");

                                                                    result.LogOnCode = logOnCode;
                                                                }

                                                                // The new best priority is recorded only after the
                                                                // identity has been applied, so the next identity is
                                                                // compared against it.
                                                                priorityHighestFound = priority;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // This phase reads Registry.CurrentUser, which is the hive of the account
                        // running the process, not the SID-based hive used above. Each subkey
                        // whose name contains '@' overwrites OneDriveLogOnCode, so the last one
                        // enumerated wins.
                        if (tryIdentityCrLs)
                        {
                            string identityCrlPath = "Software\\Microsoft\\IdentityCRL\\UserExtendedProperties";

                            using (RegistryKey identityCrlKey = Registry.CurrentUser.OpenSubKey(identityCrlPath))
                            {
                                if (identityCrlKey != null && identityCrlKey.SubKeyCount > 0)
                                {
                                    foreach (string accountName in identityCrlKey.GetSubKeyNames())
                                    {
                                        if (accountName.Contains("@"))
                                        {
                                            using (RegistryKey registryValue = Registry.CurrentUser.OpenSubKey(identityCrlPath + "\\" + accountName))
                                            {
                                                if (registryValue != null)
                                                {
                                                    try
                                                    {
                                                        // The returned value is discarded. Only an exception
                                                        // while reading it stops the assignment below, and
                                                        // that exception is swallowed.
                                                        registryValue.GetValue("cid");

                                                        result.OneDriveLogOnCode = accountName;
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        // ignored. 
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Storing the result happens only on this path. Both phases must finish
                        // first, so a concurrent caller waiting on the lock sees either nothing or
                        // the complete object.
                        pe = result;
                    }
                }
            }

            return pe;
        }

        /// <summary>
        /// Gets the email addresses for the user.
        /// </summary>
        /// <returns>The discovered email addresses that pass the validations.</returns>
        public static List<DiscoveredEmailAddress> GetUserDiscoveredEmailAddresses(
            [CanBeNull] SessionState sessionState,
            StaticValues staticValues,
            bool allowNonBusiness,
            bool allowNonServiceArea,
            bool allowTemporary,
            bool allowAnonymous
        )
        {
            // Discovery runs once and the found list is cached. Filtering by the allow flags runs
            // on every call against that cached list. Sources are a fixed set of current-user
            // registry values, plus IdentityCRL subkey names that contain '@'. Each address is
            // normalised and format-checked before it is added.
            if (pg == null)
            {
                lock (h)
                {
                    if (pg == null)
                    {
                        pg = new List<DiscoveredEmailAddress>();

                        // Each entry maps a source label, stored in the result, to a "key
                        // path\value name" string that is split apart below.
                        Dictionary<string, string> regKeyToVpnType = new Dictionary<string, string>();

                        regKeyToVpnType.Add("Teams",
                            "Software\\Microsoft\\Office\\Teams\\HomeUserUpn");

                        regKeyToVpnType.Add("OneDrive",
                            "Software\\Microsoft\\OneDrive\\Accounts\\Business1\\UserEmail");

                        regKeyToVpnType.Add("Apple",
                            "Software\\Apple Inc.\\Internet Services\\SignedIn");

                        regKeyToVpnType.Add("Windows",
                            "Software\\Microsoft\\Windows NT\\CurrentVersion\\Winlogon\\DefaultUserName");

                        regKeyToVpnType.Add("WebEx",
                            "Software\\WebEx\\ProdTools\\GuestEmail");

                        regKeyToVpnType.Add("TeamViewer",
                            "Software\\TeamViewer\\BuddyLoginName");

                        foreach (KeyValuePair<string, string> registryLocation in regKeyToVpnType)
                        {
                            string registryPath = registryLocation.Value;

                            // The value name is the part after the last backslash. Example:
                            // "...\Winlogon\DefaultUserName" gives key path "...\Winlogon" and
                            // value name "DefaultUserName".
                            int separatorIndex = registryPath.LastIndexOf('\\');
                            string keyPath = registryPath.Substring(0, separatorIndex);
                            string valueName = registryPath.Substring(separatorIndex + 1);

                            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(keyPath))
                            {
                                if (registryKey != null)
                                {
                                    try
                                    {
                                        // The pattern match skips values of non-string registry
                                        // types, such as DWORD or multi-string values.
                                        if (registryKey.GetValue(valueName) is string registryValue)
                                        {
                                            if (registryValue != null && !string.IsNullOrEmpty(registryValue))
                                            {
                                                string accountId = SystemUtility.DeduceEmailAddress(sessionState, registryValue);

                                                if (accountId != null && !string.IsNullOrEmpty(accountId))
                                                {
                                                    pg.Add(new DiscoveredEmailAddress(registryLocation.Key, accountId));
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // ignored. 
                                    }
                                }
                            }
                        }

                        {
                            // IdentityCRL subkey names containing '@' are added under a fixed
                            // source label. Nothing removes duplicates, so an address found both
                            // here and above appears twice in the list.
                            string identityCrlPath = "Software\\Microsoft\\IdentityCRL\\UserExtendedProperties";

                            using (RegistryKey identityCrlKey = Registry.CurrentUser.OpenSubKey(identityCrlPath))
                            {
                                if (identityCrlKey != null && identityCrlKey.SubKeyCount > 0)
                                {
                                    foreach (string accountName in identityCrlKey.GetSubKeyNames())
                                    {
                                        if (accountName.Contains("@"))
                                        {
                                            using (RegistryKey registryValue = Registry.CurrentUser.OpenSubKey(identityCrlPath + "\\" + accountName))
                                            {
                                                if (registryValue != null)
                                                {
                                                    try
                                                    {
                                                        if (!string.IsNullOrEmpty(accountName))
                                                        {
                                                            string accountId = SystemUtility.DeduceEmailAddress(sessionState, accountName);

                                                            if (accountId != null && !string.IsNullOrEmpty(accountId))
                                                            {
                                                                pg.Add(new DiscoveredEmailAddress("OneDrive", accountId));
                                                            }
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        // ignored. 
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Quick route in case no validations need to be performed.
            if (allowNonBusiness)
            {
                // With non-business addresses allowed, no check is applied and the shared cached
                // list itself is returned. A caller that changes it changes what later calls see.
                return pg;
            }

            // Only the RFC conformance check is switched on. The MX and A record lookups and the
            // company-address allowance are fixed off for every call.
            List<DiscoveredEmailAddress> result = new List<DiscoveredEmailAddress>(pg.Count);

            const bool verifyRfcConformance = true;
            const bool verifyMxRecord = false;
            const bool verifyARecord = false;
            const bool allowDraritix = false;

            foreach (DiscoveredEmailAddress discoveredEmailAddress in pg)
            {
                // Cache key of the per-call validity map; verifyARecord is not part of it, so
                // calls that differ only in that share an entry.
                string key = $"{discoveredEmailAddress.EmailAddress}-{verifyRfcConformance}-{verifyMxRecord}-{allowNonBusiness}-{allowNonServiceArea}-{allowTemporary}-{allowAnonymous}";

                if (!ph.TryGetValue(key, out var valid))
                {
                    // The external IPv6 address from staticValues is passed as the requester
                    // address for each check.
                    valid = SystemUtility.IsBusinessEmailAddressCached(sessionState, staticValues, discoveredEmailAddress.EmailAddress, verifyRfcConformance, verifyMxRecord, verifyARecord, allowNonBusiness, allowNonServiceArea, allowTemporary, allowAnonymous, allowDraritix, staticValues.IpAddressV6).IsValid;

                    ph[key] = valid;
                }

                if (valid)
                {
                    result.Add(discoveredEmailAddress);
                }
            }

            if (!result.Any())
            {
                LogUtility.LogLineIf(sessionState, DebugLogLevel,
                    $"No email addresses were discovered.",
                    "itgenmsj268");
            }
            else
            {
                // The log shows the full discovered list beside the filtered one, so it is visible
                // which addresses the checks removed.
                LogUtility.LogLineIf(sessionState, DebugLogLevel,
                    $"Mapped email address from '{string.Join(", ", pg.Select(i => i.EmailAddress))}' to '{string.Join(", ", result.Select(i => i.EmailAddress))}'.",
                    "itgenmsi306");
            }

            return result;
        }

        /// <summary>
        /// Take adres from email address to deduce real email address when user uses plus addressing.
        /// </summary>
        /// <param name="sessionState">The session state to include in log lines.</param>
        /// <param name="emailAddress">The email address to deduce from.</param>
        /// <returns>The deduced email address or null when the format is invalid.</returns>
        private static string DeduceEmailAddress([CanBeNull] SessionState sessionState, string emailAddress)
        {
            // Null is passed straight back.
            if (emailAddress == null)
            {
                return emailAddress;
            }

            // Lower-casing and trimming come first, so the cache keys and comparisons elsewhere
            // see one spelling of each address.
            string result = emailAddress.ToLower().Trim();

            if (result.Contains("+"))
            {
                result = Regex.Replace(result, "\\+.*@", "@");
            }

            // An address that fails the format rules becomes null, which the callers treat as
            // "nothing found".
            if (!IsValidEmailAddressFormat(sessionState, result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Validates if the email address has a valid format. Does NOT verify the real existence of the address.
        /// </summary>
        /// <param name="emailAddress">The email address to validate.</param>
        /// <returns>true if it has a valid format; otherwise, false.</returns>
        public static bool IsValidEmailAddressFormat(
            [CanBeNull] SessionState sessionState,
            string emailAddress)
        {
            // Checks run in this order: non-empty, at least 5 characters, contains '@', contains
            // '.', then the full pattern. Each failure is logged and returns false. Example:
            // "a@b." has 4 characters and fails the length rule. "first.last@example" passes the
            // dot test but fails the pattern, because the domain has no dot.
            try
            {
                if (emailAddress != null && !string.IsNullOrEmpty(emailAddress))
                {
                    if (emailAddress.Length < 5)
                    {
                        LogUtility.LogLineIf(sessionState, DebugLogLevel,
                            $"Email address '{emailAddress}' too short.",
                            "itgenmsi174");

                        return false;
                    }

                    if (!emailAddress.Contains("@"))
                    {
                        LogUtility.LogLineIf(sessionState, DebugLogLevel,
                            $"Email address '{emailAddress}' does not contain an at-sign.",
                            "itgenmsi175");

                        return false;
                    }

                    if (!emailAddress.Contains("."))
                    {
                        LogUtility.LogLineIf(sessionState, DebugLogLevel,
                            $"Email address '{emailAddress}' does not contain a dot as domain level separator.",
                            "itgenmsi176");
                        return false;
                    }

                    Match m = Regex.Match(emailAddress,
                                          "^[a-zA-Z0-9!#$%&'*+/=?^_`{|}~.-]+@[a-zA-Z0-9-]+\\.[a-zA-Z0-9.-]+$",
                                          RegexOptions.IgnoreCase);

                    if (!m.Success)
                    {
                        LogUtility.LogLineIf(sessionState, DebugLogLevel,
                               $"Email address '{emailAddress}' does not match pattern 'name@host.tld'.",
                                "itgenmsi179");
                        return false;
                    }

                    return true;
                }
                else
                {
                    LogUtility.LogLineIf(sessionState, DebugLogLevel,
                        $"Email address '{emailAddress}' empty.",
                        "itgenmsi180");                    

                    return false;
                }
            }
            catch (Exception e)
            {
                // Any exception gets the address attached to its Data under a fixed key before it
                // is rethrown, so a logged exception shows the input that triggered it.
                e.Data.Add("draritix-email-validate-email-address", emailAddress);
                throw;
            }
        }

        /// <summary>
        /// Is IP address an external Draritix LAN?
        /// Protects against spoofing by limiting the IP to Draritix office locations.
        /// </summary>
        /// <returns><c>true</c> if the IP address is a known external office address; otherwise, <c>false</c>.</returns>
        public static bool IsDraritixLanExternalIpAddress([CanBeNull] IPAddress ipAddressUser)
        {
            // A null address is never in the list and returns false immediately.
            if (ipAddressUser == null)
            {
                return false;
            }

            // Membership is tested directly against the stored address list, with no range or
            // subnet arithmetic.
            if (pk.Contains(ipAddressUser))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the user is coming from an Draritix LAN.
        /// </summary>
        /// <returns><c>true</c> if the user is coming from an Draritix network; otherwise, <c>false</c>.</returns>
        public static bool IsUserFromDraritixLan(
            [CanBeNull] SessionState sessionState,
            StaticValues staticValues,
            [CanBeNull] IPAddress ipAddressV6User
        )
        {
            string machineName = SystemUtility.MachineNameFull;

            IPAddress ipAddressDevice;

            if (ipAddressV6User == null)
            {
                // Without a supplied address, the device's internal address comes from
                // GetIpAddressDeviceInternal, and the external address below comes from
                // staticValues.
                ipAddressDevice = SystemUtility.GetIpAddressDeviceInternal(sessionState);
            }
            else
            {
                ipAddressDevice = ipAddressV6User;
            }

            bool result = true;

            // The result starts as true, so the &= makes it equal to the machine-name prefix test
            // alone. A null machine name gives false.
            result &= (machineName != null
                       && (machineName.StartsWith("WS1", StringComparison.OrdinalIgnoreCase)
                           || machineName.StartsWith("WS2", StringComparison.OrdinalIgnoreCase) 
                           || machineName.StartsWith("WS3", StringComparison.OrdinalIgnoreCase))
                );


            LogUtility.LogLine(sessionState, $"IP address device internal of '{machineName}': {ipAddressDevice}.",
                "itgenmsi182");
            

            // Office LAN address range.
            if (result)
            {
                if (ipAddressDevice == null)
                {
                    result = false;
                }
                else
                {
                    // Only IPv4-mapped IPv6 addresses are examined. A plain IPv4 address reports
                    // IsIPv4MappedToIPv6 as false, so it fails this internal test.
                    if (ipAddressDevice.IsIPv4MappedToIPv6)
                    {
                        byte[] ipAddressDeviceBytes = ipAddressDevice.MapToIPv4().GetAddressBytes();

                        // MapToIPv4 yields four bytes for a mapped address, so this length test
                        // passes whenever the branch above was taken.
                        if (ipAddressDeviceBytes.Length >= 4)
                        {
                            if (ipAddressDeviceBytes[0] == 192
                                && ipAddressDeviceBytes[1] == 192
                                && ipAddressDeviceBytes[2] >= 0xAA
                                && ipAddressDeviceBytes[2] <= 0xB3)
                                // 170 = xAA, 179 = xB3
                            {
                                result = true;
                            }
                            else
                            {
                                result = false;
                            }
                        }
                        else
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
            }

            IPAddress ipAddressUser;

            if (ipAddressV6User == null)
            {
                // With no supplied address, the external test uses the process-wide IPv6 address
                // held in staticValues.
                ipAddressUser = staticValues.IpAddressV6;
            }
            else
            {
                ipAddressUser = ipAddressV6User;
            }


            LogUtility.LogLine(sessionState, $"IP address user external of '{machineName}': {ipAddressUser}.",
                "itgenmsi183");

            bool resultExternal = IsDraritixLanExternalIpAddress(ipAddressUser);

            // Either test is enough. An address on the external list counts even when the machine
            // name or the internal range fails.
            return result || resultExternal;
        }

        public static string IsWithinDraritixNetworkArray([CanBeNull] SessionState sessionState, StaticValues staticValues)
        {
            // The LAN test is called with a null address, so it uses the device's internal address
            // and the external address from staticValues.
            string isWithinDraritixNetwork = SystemUtility.IsUserFromDraritixLan(sessionState, staticValues, null)
                                                  ? "1"
                                                  : "0";
            string ipWithinVpnExternalServers = "0";

            if (ipWithinVpnExternalServers == "0")
            {
                ipWithinVpnExternalServers = IPAddress.TryParse(staticValues.GeolocatorGeolocationsResult.query,
                                                                out _)
                                                 ? "1"
                                                 : "0";
            }

            // Builds a four-character string "LLEE" where L is the LAN result and E the
            // external-server result; IsWithinDraritixNetwork indexes into it with 0..3, so the
            // order and length must stay as they are.
            string result =
                $"{isWithinDraritixNetwork}{isWithinDraritixNetwork}{ipWithinVpnExternalServers}{ipWithinVpnExternalServers}";

            return result;
        }

        public static bool IsWithinDraritixNetwork([CanBeNull] SessionState sessionState,
                                                    StaticValues staticValues,
                                                    bool includeLan = true,
                                                    bool includeInternetServers = true)
        {
            string ipWithin = IsWithinDraritixNetworkArray(sessionState, staticValues);
            // The flags map to indexes: (false,false) gives 0, (false,true) gives 1, (true,false)
            // gives 2, (true,true) gives 3. Indexes 0 and 1 read the LAN digit and indexes 2 and 3
            // read the external digit. So includeLan true with includeInternetServers false reads
            // position 2.
            int index = (Convert.ToInt32(includeLan) * 2) + (Convert.ToInt32(includeInternetServers));

            // Only the character '0' means outside. Any other character counts as inside.
            if (ipWithin[index] == '0')
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Evaluates whether the machine is a Draritix development machine, but without looking at the license with
        /// MachineLimitedTime since that checks uses a lot of time (1s).
        /// </summary>
        /// <returns><c>true</c> if within development network; otherwise, <c>false</c>.</returns>
        public static bool RunsOnDraritixDevelopmentWorkstationExcludingLicenseCheck([CanBeNull] SessionState sessionState, StaticValues staticValues)
        {
            // Double-checked around a Wait/Release pair instead of a lock statement. The finally
            // block releases the wait even when the name lookup or network check throws. In that
            // case the completion flag is not set, and the next call repeats the check.
            if (!pp)
            {
                pq.Wait();

                try
                {
                    if (!pp)
                    {
                        string machineName = SystemUtility.MachineName;

                        LogUtility.LogLine(sessionState, $"Determine properties of machine {machineName}.",
                            "itgenmsi811");

                        // The machine name must appear in the stored list of development machine
                        // names. A null name gives false without consulting the list.
                        po = machineName != null && pn.Contains(machineName);

                        // A listed name is cleared again when the network check, called with
                        // includeLan true and includeInternetServers false, reports outside. The
                        // check runs only when the name matched, because && short-circuits.
                        if (po
                            && !IsWithinDraritixNetwork(sessionState, staticValues, true, false))
                        {
                            po = false;
                        }

                        pp = true;
                    }
                }
                finally
                {
                    pq.Release();
                }
            }

            return po;
        }

        /// <summary>
        /// Determines if the email address is valid as a business email address. Intermediately use cache for performance.
        /// </summary>
        /// <param name="emailAddress">The email address to verify.</param>
        /// <param name="verifyRfcConformance">Whether a verification of RFC conformance should be executed. Does not resolve email address.</param>
        /// <param name="verifyMxRecord">Whether a MX DNS record verification should be executed. Does not resolve email address.</param>
        /// <param name="verifyARecord">Whether a A DNS record verification should be executed. Does not resolve email address.</param>
        /// <param name="allowNonBusiness">Whether a non-business email address (@gmail etc.) is allowed.</param>
        /// <param name="allowNonServiceArea">Whether a non-sponsor email address (destination unreachable for Draritix) is allowed.</param>
        /// <param name="allowTemporary">Whether a temporary email address (e.g. from @mailinator.com) is allowed.</param>
        /// <param name="allowAnonymous">Whether an anonymous email address is allowed.</param>
        /// <param name="externalIpAddressRequester">The external IP address the email is to be requested from.</param>
        /// <returns>The validation outcome with details.</returns>
        public static EmailValidationOutcome IsBusinessEmailAddressCached([CanBeNull] SessionState sessionState, [NotNull] StaticValues staticValues,
            string emailAddress,
            bool verifyRfcConformance,
            bool verifyMxRecord,
            bool verifyARecord,
            bool allowNonBusiness,
            bool allowNonServiceArea,
            bool allowTemporary,
            bool allowAnonymous,
            bool allowDraritix,
            [CanBeNull] IPAddress externalIpAddressRequester
            )
        {
            // The request object is built from all arguments, and its CacheKey selects the stored
            // outcome. Age is measured from the CreatedUtc of the stored request, not of this one.
            EmailValidationRequest emailValidationRequest = new EmailValidationRequest(emailAddress,
            verifyRfcConformance,
            verifyMxRecord,
                verifyARecord,
                allowNonBusiness,
                allowNonServiceArea,
            allowTemporary,
            allowAnonymous,
                    allowDraritix,
            externalIpAddressRequester);

            if (pw.TryGetValue(emailValidationRequest.CacheKey, out var emailValidationOutcome))
            {
                double secondsElapsed = (DateTime.UtcNow -
                                         emailValidationOutcome.EmailValidationRequest
                                             .CreatedUtc).TotalSeconds;

                // Valid outcomes are reused for up to 1 hour and invalid ones for up to 30
                // seconds. Example: a valid entry 40 minutes old is returned; an invalid entry 40
                // seconds old falls through, is removed and is computed again.
                if (emailValidationOutcome.IsValid
                    && secondsElapsed < TimeSpan.FromHours(1).TotalSeconds)
                {
                    return emailValidationOutcome;
                }

                if (!emailValidationOutcome.IsValid
                    && secondsElapsed < TimeSpan.FromSeconds(30).TotalSeconds)
                {
                    return emailValidationOutcome;
                }

                // An expired entry is removed before recomputation, so the TryAdd below can store
                // the fresh outcome under the same key.
                pw.TryRemove(emailValidationRequest.CacheKey,
                    out _);

                // The sweep runs only when the expired entry is older than 15 minutes. It then
                // removes every entry aged 15 minutes or more, including valid ones aged between
                // 15 and 60 minutes, which are recomputed on their next use.
                if (secondsElapsed > TimeSpan.FromMinutes(15).TotalSeconds)
                {
                    int massDeleteCount = 0;

                    foreach (KeyValuePair<string, EmailValidationOutcome>
                        keyValuePair in pw)
                    {
                        secondsElapsed = (DateTime.UtcNow -
                                          keyValuePair.Value
                                              .EmailValidationRequest
                                              .CreatedUtc)
                            .TotalSeconds;

                        if (secondsElapsed >=
                            TimeSpan.FromMinutes(15).TotalSeconds)
                        {
                            pw.TryRemove(
                                keyValuePair.Key, out _);

                            massDeleteCount++;
                        }
                    }

                    LogUtility.LogLineIf(sessionState, DebugLogLevel, $"Mass purged approximately {massDeleteCount:N0} email cache validation entries.", "itgenmsj263");
                }
            }
            
            // Without a usable cached outcome, the full validation runs. Its own IsCacheable
            // decides whether the result may be stored.
            emailValidationOutcome = IsBusinessEmailAddressUncached(
                sessionState, staticValues,
                emailValidationRequest);
            
            if (emailValidationOutcome.IsCacheable)
            {
                // TryAdd leaves an entry that another caller stored in the meantime untouched.
                // This call still returns its own freshly computed outcome.
                pw.TryAdd(emailValidationRequest.CacheKey,
                                             emailValidationOutcome);
            }
            else
            {
                LogUtility.LogLineIf(sessionState, DebugLogLevel,
                    "Email validation can not be cached.",
                                     "itgenmsj264");
            }

            return emailValidationOutcome;
        }
    }
}
