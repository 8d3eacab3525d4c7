/*
 * Builds plain-text diagnostic reports about a file path and cleans up file names for portable
 * use. GetFileInfo reports existence, size and age. GetFileAccessInformation walks the Windows
 * access rules of a path and reports, and returns through out flags, what the current user may
 * list, read or write. GetFileLockingInformation formats the processes returned by WhoIsLocking.
 * GetNormalizedFileName maps each character, passes the result through GetFashionableFileName,
 * shortens it and hands it to EnsurePortableFileNameSegments. Most methods attach context to a
 * failing exception with DecorateException and Exception.Data before rethrowing it, or swallow it
 * when the caller passes ignoreErrors.
 */
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

using Draritix.Basics;

namespace Draritix.Basics;

/// <summary>
/// Utility extensions for files.
/// </summary>
public static partial class FileBasicUtility
{
    /// <summary>
    /// Gets the meta. Does not throw an error as it is diagnostic.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The current execution options.</param>
    /// <param name="path">The path.</param>
    /// <returns>Information about the file.</returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("path")]
    public static string? GetFileInfo(GlobalState owner, ExecutionOptions executionOptions, string? path)
    {
        // Anything that escapes the inner handling, for example from the FileInfo calls, is
        // decorated with the path and rethrown by the catch at the end.
        try
        {
            // A null or empty path produces no report at all, so the caller gets null instead of a
            // string.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            // The builder collects one sentence per finding, and its text is the whole result.
            StringBuilder sb = new(128);

            sb.AppendFormatSeparated("File info for '{0}'.", Environment.NewLine, path);

            // Set only by the invalid-character hit and by ArgumentException. Other failures are
            // written into the report but still allow the existence check below.
            bool errorWhileDetermining = false;

            // Sibling directories are scanned only to detect characters in invalidPathChars. A hit sets
            // errorWhileDetermining, which skips the existence and age report.
            try
            {
                // For a path such as "C:\a\b.txt" this yields "C:\a". For a bare name such as
                // "b.txt" it yields an empty string, and the scan is skipped.
                string? dir = Path.GetDirectoryName(path);

                if (!string.IsNullOrEmpty(dir))
                {
                    // These are the subdirectories of the containing folder as full paths, not the
                    // file itself. A missing or unreadable folder makes this call throw into the
                    // catches below.
                    string[] dirs = Directory.GetDirectories(dir);
                    foreach (string dirName in dirs)
                    {
                        // Any character from invalidPathChars in any sibling name counts. The
                        // first hit is enough, so the loop stops there.
                        if (dirName.IndexOfAny(invalidPathChars) >= 0)
                        {
                            errorWhileDetermining = true;

                            sb.AppendSeparated("Path contains invalid characters.", Environment.NewLine);
                            break;
                        }
                    }
                }
            }
            catch (DirectoryNotFoundException dnee)
            {
                // A missing directory is reported as text only. errorWhileDetermining stays false,
                // so File.Exists still runs and will then report the file as absent.
                sb.AppendSeparated("A part of the path does not exist: " + dnee.Message, Environment.NewLine);
                // Do not raise an error.
            }
            catch (ArgumentException ae)
            {
                // Unlike the other catches, this one also writes a warning trace with the full
                // exception before marking the path as invalid.
                DraritixTrace.WriteLine(owner, executionOptions, $"Determination of the file information failed on an invalid path with: {ae}. Report the path as invalid.", "itgenfby139", LoggingLevel.Warning, null, null, null, null, LoggingTags.ExceptionHandlingTags);

                sb.AppendSeparated("The path is invalid.", Environment.NewLine);
                errorWhileDetermining = true;
            }
            catch (Exception e)
            {
                // Other failures, such as denied access to the folder, are noted with their
                // message and do not stop the existence and age report.
                sb.AppendFormatSeparated("Unexpected error: {0}.", Environment.NewLine, e.Message);
            }

            if (!errorWhileDetermining)
            {
                // File.Exists returns false rather than throwing when the path is missing,
                // malformed or not accessible, which is why the message covers both cases.
                if (!File.Exists(path))
                {
                    sb.AppendLine("File doesn't exist or is inaccessible.");
                }
                else
                {
                    sb.AppendLine("File exists.");

                    FileInfo fileInfo = new(path);

                    // N0 adds group separators and no decimals, so 1234567 prints as "1,234,567"
                    // under an English culture.
                    sb.AppendFormatSeparated("Size is {0:N0} bytes.", Environment.NewLine, fileInfo.Length);

                    // Both sides are in UTC, so local time-zone and daylight-saving shifts do not
                    // distort the age.
                    TimeSpan createdSince = DateTime.UtcNow - fileInfo.CreationTimeUtc;

                    // The first unit that reaches 1 wins. For 200 minutes, TotalDays is about
                    // 0.139 and TotalHours about 3.33, so the report says "3 hours ago".
                    if (createdSince.TotalDays >= 1)
                    {
                        sb.AppendFormatSeparated("File created {0:N0} days ago.", Environment.NewLine, createdSince.TotalDays);
                    }
                    else if (createdSince.TotalHours >= 1)
                    {
                        sb.AppendFormatSeparated("File created {0:N0} hours ago.", Environment.NewLine, createdSince.TotalHours);
                    }
                    else if (createdSince.TotalMinutes >= 1)
                    {
                        sb.AppendFormatSeparated("File created {0:N0} minutes ago.", Environment.NewLine, createdSince.TotalMinutes);
                    }
                    else
                    {
                        // Ages under a minute keep three decimals. A negative span, when the
                        // creation time is ahead of the clock, fails every test above and also
                        // lands here.
                        sb.AppendFormatSeparated("File created {0:N3} seconds ago.", Environment.NewLine, createdSince.TotalSeconds);
                    }

                    // The same unit ladder as for the creation time, applied to the last write
                    // time.
                    TimeSpan changedSince = DateTime.UtcNow - fileInfo.LastWriteTimeUtc;

                    if (changedSince.TotalDays >= 1)
                    {
                        sb.AppendFormatSeparated("File last changed {0:N0} days ago.", Environment.NewLine, changedSince.TotalDays);
                    }
                    else if (changedSince.TotalHours >= 1)
                    {
                        sb.AppendFormatSeparated("File last changed {0:N0} hours ago.", Environment.NewLine, changedSince.TotalHours);
                    }
                    else if (changedSince.TotalMinutes >= 1)
                    {
                        sb.AppendFormatSeparated("File last changed {0:N0} minutes ago.", Environment.NewLine, changedSince.TotalMinutes);
                    }
                    else
                    {
                        sb.AppendFormatSeparated("File last changed {0:N3} seconds ago.", Environment.NewLine, changedSince.TotalSeconds);
                    }
                }
            }

            return sb.ToString();
        }
        catch (Exception e)
        {
            // The exception is enriched with the path as natural key and as Data entry. The bare
            // throw then keeps the original stack trace.
            DecorateException(owner, executionOptions, e);

            ValidationException.SetNaturalKey(owner, executionOptions, e, path);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileinfo-path", path);

            throw;
        }
    }

    /// <summary>
    /// Gets the meta. Does not throw an error as it is diagnostic.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The current execution options.</param>
    /// <param name="path">The path.</param>
    /// <param name="ignoreErrors">If set to <c>true</c>, ignore any error determining file access.</param>
    /// <returns>Information about the file.</returns>
    public static string? GetFileAccessInformation(GlobalState owner, ExecutionOptions executionOptions, string? path, object? sidObject, bool ignoreErrors,
        out bool? canList
        , out bool? canRead
        , out bool? canWrite)
    {
        // Off Windows, as decided by OsPlatformUtility.IsWindows, the method skips all ACL work
        // and only returns a fixed note with all three flags null.
        if (OsPlatformUtility.IsWindows())
        {
            // Any object that is not a SecurityIdentifier, including null, leaves sid null and
            // triggers the lookup below.
            SecurityIdentifier?
            sid = sidObject as SecurityIdentifier;

            // phase records the last step reached. It appears in the warning trace or in
            // Exception.Data when something throws, to pinpoint where the analysis failed.
            string phase = "accessPhase1";

            try
            {
                StringBuilder sb = new(128);

                // Only the Access section, the discretionary list, is read. A missing path or
                // missing rights throws here before the out flags are set, and the outer catch
                // then either sets them or rethrows.
                FileSecurity? fileSecurity = new(path, AccessControlSections.Access);
                // Both explicit and inherited rules are returned, with identities as SIDs. That is
                // why names must be translated separately and matching is done on SIDs.
                AuthorizationRuleCollection accessList = fileSecurity.GetAccessRules(true, true, typeof(SecurityIdentifier));

                phase = "accessPhase2";
                // The flags only ever change from null to true afterwards. Null therefore means
                // that no matching Allow rule granted that right, and a Deny rule never sets
                // false.
                canList = null;
                canRead = null;
                canWrite = null;

                if (sid == null && Helpers.EnvironmentIsResolved)
                { // Passed as a parameter for scalability.
                    // The user's SID is looked up only when the caller supplied none and
                    // Helpers.Environment is resolved. If sid stays null, the direct-user branch
                    // below never matches.
                    sid = Helpers.Environment.GetSID(owner, executionOptions);
                }

                DraritixTrace.WriteLine(owner, executionOptions, $"Analyze file access information for '{path}'.", "itgenfby060");

                foreach (AuthorizationRule accessRuleCandidate in accessList)
                {
                    phase = "accessPhase3";

                    FileSystemAccessRule? fileSystemAccessRule = accessRuleCandidate as FileSystemAccessRule;

                    phase = "accessPhase4";

                    // value starts as the raw SID string, so the per-rule catch can still tag the
                    // exception if translation never happens.
                    string? value = fileSystemAccessRule?.IdentityReference?.Value;
                    try
                    {
                        if (fileSystemAccessRule != null)
                        {
                            bool sambaAccount = false;

                            // Such SIDs skip translation and get a readable label. For example,
                            // "S-1-22-1-1000" becomes "Samba-S-1-22-1-1000", and sambaAccount
                            // enables the last branch below.
                            if (fileSystemAccessRule.IdentityReference.Value.StartsWith("S-1-22-"))
                            { // Assume it is a Samba user, map on value.
                                phase = "accessPhase5";
                                value = "Samba-" + fileSystemAccessRule.IdentityReference.Value;
                                sambaAccount = true;
                            }
                            else
                            {
                                phase = "accessPhase6";
                                try
                                {
                                    // The translated account name is used only for messages and
                                    // traces. All matching below still compares the SID-based
                                    // IdentityReference.
                                    value = fileSystemAccessRule.IdentityReference.Translate(typeof(NTAccount)).Value;
                                }
                                catch (IdentityNotMappedException)
                                { // A big problem is that users via the network (such as Samba) have no account, need a catch-all here or quickly map SIDs S-1-22-*.
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Untranslatable account such as Samba.", "itgenfby051");
                                    value = fileSystemAccessRule.IdentityReference.Value;
                                }
                                catch (SystemException se)
                                { // Mono Unix raises 'System.SystemException: Invalid cast from 'System.String' to 'System.Int32'' on some accounts.
                                    DraritixTrace.WriteLine(owner, executionOptions, $"System Exception occurred on translation of account. Ignore. Full messages:", "itgenfby052", LoggingLevel.Warning);
                                    DraritixTrace.WriteLine(owner, executionOptions, se.GetAllMessages(owner, executionOptions), "itgenfby053", LoggingLevel.Warning);

                                    // As with an unmapped identity, the raw SID string is kept as
                                    // the display value, so the rule is still evaluated.
                                    value = fileSystemAccessRule.IdentityReference.Value;
                                }
                                catch (Exception)
                                {
                                    // Any other failure is marked with its own phase and goes to
                                    // the per-rule catch, which adds the account name before it
                                    // reaches the outer catch.
                                    phase = "accessPhase7";
                                    throw;
                                }
                            }

                            phase = "accessPhase8";
                            // The direct match compares the rule's SID with the user's SID. It
                            // wins over the group and Samba branches, so one rule is counted in at
                            // most one branch.
                            if (fileSystemAccessRule.IdentityReference == (IdentityReference?)sid)
                            {
                                phase = "accessPhase9";
                                if (fileSystemAccessRule.AccessControlType == AccessControlType.Allow)
                                {
                                    phase = "accessPhase10";
                                    // The mask test needs every bit of the right.
                                    // FileSystemRights.Read combines several read bits, so a rule
                                    // granting only ReadData sets canList, which shares that bit,
                                    // but not canRead.
                                    if ((fileSystemAccessRule.FileSystemRights & FileSystemRights.ListDirectory) == FileSystemRights.ListDirectory)
                                    {
                                        sb.AppendFormatSeparated("The user has permission to list the contents of the folder '{0}'."
                                          , Environment.NewLine
                                          , Path.GetDirectoryName(path));
                                        canList = true;
                                    }

                                    phase = "accessPhase11";
                                    if ((fileSystemAccessRule.FileSystemRights & FileSystemRights.Read) == FileSystemRights.Read)
                                    {
                                        sb.AppendSeparated("The user has read permission on the file.", Environment.NewLine);
                                        canRead = true;
                                    }

                                    phase = "accessPhase12";
                                    // FileSystemRights.Write is likewise a combination, so a rule
                                    // with only WriteData or AppendData leaves canWrite null.
                                    if ((fileSystemAccessRule.FileSystemRights & FileSystemRights.Write) == FileSystemRights.Write)
                                    {
                                        sb.AppendSeparated("The user has write permission on the file.", Environment.NewLine);
                                        canWrite = true;
                                    }
                                }
                                else
                                {
                                    // Deny and other rule types are only traced. They never clear
                                    // a flag that an earlier Allow rule has already set.
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Unhandled ACL type '{fileSystemAccessRule.AccessControlType}' for users.", "itgenfby054");
                                }
                            }
                            else if (GetUserWindowsIdentity(owner, executionOptions)?.Groups?.Contains(fileSystemAccessRule.IdentityReference) == true)
                            {
                                phase = "accessPhase13";
                                if (fileSystemAccessRule.AccessControlType == AccessControlType.Allow)
                                {
                                    phase = "accessPhase14";
                                    if ((fileSystemAccessRule.FileSystemRights & FileSystemRights.ListDirectory) == FileSystemRights.ListDirectory)
                                    {
                                        // Group messages name the group through value, so the
                                        // report shows which membership grants the right.
                                        sb.AppendFormatSeparated("The user has group permission to list the contents of the folder '{0}' through group '{1}'.", Environment.NewLine, Path.GetDirectoryName(path), value);
                                        canList = true;
                                    }

                                    phase = "accessPhase15";
                                    if ((fileSystemAccessRule.FileSystemRights & FileSystemRights.Read) == FileSystemRights.Read)
                                    {
                                        sb.AppendFormatSeparated("The user has group read permission on the file through group '{0}'.", Environment.NewLine, value);
                                        canRead = true;
                                    }

                                    phase = "accessPhase16";
                                    if ((fileSystemAccessRule.FileSystemRights & FileSystemRights.Write) == FileSystemRights.Write)
                                    {
                                        sb.AppendFormatSeparated("The user has group write permission on the file. Group '{0}'.", Environment.NewLine, value);
                                        canWrite = true;
                                    }

                                    phase = "accessPhase17";
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Unhandled ACL type '{fileSystemAccessRule.AccessControlType}' for groups.", "itgenfby055");
                                }
                            }
                            else if (sambaAccount)
                            {
                                // This branch is reached only when neither the user nor any group
                                // matched. Every S-1-22 Allow rule counts, without a tie to the
                                // current user, hence the hedged "might" wording.
                                phase = "accessPhase18";
                                if (fileSystemAccessRule.AccessControlType == AccessControlType.Allow)
                                {
                                    phase = "accessPhase19";
                                    if ((fileSystemAccessRule.FileSystemRights & FileSystemRights.ListDirectory) == FileSystemRights.ListDirectory)
                                    {
                                        sb.AppendFormatSeparated("The user might have Samba permission to list the contents of the folder '{0}' through SID '{1}'.", Environment.NewLine, Path.GetDirectoryName(path), value);
                                        canList = true;
                                    }

                                    phase = "accessPhase20";
                                    if ((fileSystemAccessRule.FileSystemRights & FileSystemRights.Read) == FileSystemRights.Read)
                                    {
                                        sb.AppendFormatSeparated("The user might have Samba read permission on the file through SID '{0}'.", Environment.NewLine, value);
                                        canRead = true;
                                    }

                                    phase = "accessPhase21";
                                    if ((fileSystemAccessRule.FileSystemRights & FileSystemRights.Write) == FileSystemRights.Write)
                                    {
                                        sb.AppendFormatSeparated("The user might have Samba write permission on the file through SID '{0}'.", Environment.NewLine, value);
                                        canWrite = true;
                                    }

                                    phase = "accessPhase22";
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Unhandled ACL type '{fileSystemAccessRule.AccessControlType}' for Samba.", "itgenfby056");
                                }
                            }

                            // Traced for every rule that is a FileSystemAccessRule. The flags
                            // shown are cumulative over all rules seen so far, not just this one.
                            DraritixTrace.WriteLine(owner, executionOptions, $"Mapped account name is '{value}', Samba: {sambaAccount}: can read {canRead}, can write {canWrite}, can list {canList}.", "itgenfby057");
                        }
                    }
                    catch (Exception e)
                    {
                        // The rule's account name is attached before rethrowing. The outer catch
                        // then applies ignoreErrors or adds the phase and path.
                        DecorateException(owner, executionOptions, e);

                        // Easier tracing with account name.
                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-system-get-file-access-account-name", value);
                        throw;
                    }
                }

                phase = "accessPhase23";
                // canRead and canWrite are true only when some matching Allow rule granted them.
                // canList only ever holds null or true, so the note depends on read and write
                // alone.
                if (canRead != true
                    && canList != false
                    && canWrite != true
                   )
                {
                    sb.AppendSeparated("We have no permissions on the file.", Environment.NewLine);
                }

                phase = "accessPhase24";
                return sb.ToString();
            }
            catch (Exception e)
            {
                // With ignoreErrors the failure becomes a warning trace plus a null result, with
                // all flags null. InvalidOperationException gets a shorter message that points to
                // missing privileges.
                if (ignoreErrors)
                {
                    if (e is InvalidOperationException)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Could not determine file access information on '{path}' in phase '{phase}' due to Invalid Operation. Probably you have too few access privileges.", "itgenfby046", LoggingLevel.Warning);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Could not determine file access information on '{path}' in phase '{phase}' due to: {e.ToString()}", "itgenfby047", LoggingLevel.Warning);
                    }

                    canWrite = null;
                    canRead = null;
                    canList = null;

                    return null;
                }

                // Without ignoreErrors, the phase and path are attached for tracing and the
                // exception is rethrown with its original stack.
                DecorateException(owner, executionOptions, e);

                // For easier tracing.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileaccessinfo-phase", phase);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-fileaccessinfo-path", path);

                ValidationException.SetNaturalKey(owner, executionOptions, e, path);

                throw;
            }
        }
        else
        {
            // Out parameters must be assigned on every return path, so the non-Windows branch sets
            // them explicitly.
            canList = null;
            canRead = null;
            canWrite = null;

            return "Not available on this platform.";
        }
    }

    /// <summary>
    /// Gets the processes which lock the file.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The current execution options.</param>
    /// <param name="path">The path.</param>
    /// <param name="ignoreErrors">If set to <c>true</c>, ignore any error determining the locking processes.</param>
    /// <returns>The processes locking the file.</returns>
    public static List<Process> WhoIsLocking(GlobalState owner, ExecutionOptions executionOptions, string? path, bool ignoreErrors)
    {
        // The method only writes a trace and returns a new empty list, so callers always get a
        // list, never null.
        try
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Who is locking information only applies to Windows.", "itgenfby058");

            return new List<Process>();
        }
        catch (Exception e)
        {
            // This is reached only if the trace call itself throws. The exception is tagged with
            // the path and rethrown unless ignoreErrors asks for an empty list instead.
            DecorateException(owner, executionOptions, e);

            ValidationException.SetNaturalKey(owner, executionOptions, e, path);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-filelockinfo-path", path);

            if (!ignoreErrors)
            {
                throw;
            }

            return new List<Process>();
        }
    }

    /// <summary>
    /// Maps a process id to a Process, or to null when no process with that id is running.
    /// </summary>
    private static Process? GetProcessSafe(GlobalState owner, ExecutionOptions executionOptions, int pid)
    {
        try
        {
            // Process.GetProcessById throws ArgumentException when no process with that id is
            // running, for example when it exited between being listed and this lookup.
            return Process.GetProcessById(pid);
        }
        catch (ArgumentException)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"The process with ID {pid:N0} does not exist or no longer exist.", "itgenfby059", LoggingLevel.Warning);

            return null;
        }
    }

    /// <summary>
    /// Gets the meta on the file which is locked by other processes.
    /// 
    /// Run as non-elevated process to successfully analyse processes which are not run elevated. Otherwise managed exceptions when opening the processes.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The current execution options.</param>
    /// <param name="path">The path.</param>
    /// <param name="ignoreErrors">If set to <c>true</c>, ignore any error determining file lock information.</param>
    /// <returns>Information about the file being locked.</returns>
    private static string? GetFileLockingInformation(GlobalState owner, ExecutionOptions executionOptions, string? path, bool ignoreErrors)
    {
        try
        {
            StringBuilder sb = new(128);

            // WhoIsLocking returns an empty list, so the loop below does not run and the report is
            // an empty string.
            List<Process> lockingProcesses = WhoIsLocking(owner, executionOptions, path, ignoreErrors);

            // Each property is read in its own try, because a process can exit or deny access
            // mid-way. One failing property then yields a placeholder instead of losing the whole
            // line.
            foreach (Process? lockingProcess in lockingProcesses)
            {
                if (lockingProcess != null)
                {
                    string processName;

                    try
                    {
                        processName = lockingProcess.ProcessName;
                    }
                    catch (Exception pnee)
                    {
                        processName = "Unknown, exception " + pnee.Message;
                    }

                    int pid;

                    try
                    {
                        pid = lockingProcess.Id;
                    }
                    catch (Exception e)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Determination of the identifier of the locking process failed with: {e}. Report the process identifier as zero.", "itgenfby140", LoggingLevel.Warning, null, null, null, null, LoggingTags.ExceptionHandlingTags);

                        // Zero marks an unknown id in the report.
                        pid = 0;
                    }

                    string machineName;

                    try
                    {
                        machineName = lockingProcess.MachineName;
                    }
                    catch (Exception mne)
                    {
                        machineName = "Unknown, exception " + mne.Message;
                    }

                    DateTime startTime;

                    try
                    {
                        startTime = lockingProcess.StartTime;
                    }
                    catch (Exception e)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Determination of the start time of the locking process failed with: {e}. Report the start time as the minimum date.", "itgenfby141", LoggingLevel.Warning, null, null, null, null, LoggingTags.ExceptionHandlingTags);

                        // DateTime.MinValue marks an unknown start time in the report.
                        startTime = DateTime.MinValue;
                    }

                    string windowTitle;

                    try
                    {
                        windowTitle = lockingProcess.MainWindowTitle;
                    }
                    catch (Exception mte)
                    {
                        windowTitle = "Unknown, exception " + mte.Message;
                    }

                    sb.AppendFormatSeparated("The file is locked by process {0} with ID {1} on machine '{2}'. The locking process started at {3}. The Window title is '{4}'."
                      , Environment.NewLine
                      , processName
                      , pid
                      , machineName
                      , startTime
                      , windowTitle
                      );
                }
            }

            return sb.ToString();
        }
        catch (Exception e)
        {
            DecorateException(owner, executionOptions, e);

            ValidationException.SetNaturalKey(owner, executionOptions, e, path);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-filelockinfo-path", path);

            // With ignoreErrors the decorated exception is discarded, and null tells the caller
            // that no report could be built.
            if (ignoreErrors)
            {
                return null;
            }

            throw;
        }
    }

    /// <summary>
    /// Translates / reformats a name into something more fashionable. So remove spaces at the beginning and and in a group replace with a single space.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The current execution options.</param>
    /// <param name="originalFileName">Name of the original file.</param>
    /// <returns>A fashionable file name.</returns>
    public static string GetFashionableFileName(GlobalState owner, ExecutionOptions executionOptions, string originalFileName)
    {
        // Null and empty input are returned unchanged.
        if (string.IsNullOrEmpty(originalFileName))
        {
            return originalFileName;
        }

        // Every "replace character" test below checks membership in this array, so its contents
        // decide what is stripped, collapsed and trimmed.
        char[] replaceChars = WhiteSpacesAndUnderscoreArray;

        bool singleCharacterIsReplaceChar = false;
        // A one-character name skips the rewrite. It is only trimmed at the end, so a lone replace
        // character becomes an empty string and any other character is kept.
        if (originalFileName.Length == 1)
        {
            singleCharacterIsReplaceChar = true;
        }
        else
        {
            StringBuilder newFileName = new(originalFileName.Length);

            // 1) New file name without leading spaces.
            int currentIndex = 0;
            bool anyFilename = true;
            // Advances past leading replace characters. If the whole name consists of them,
            // currentIndex reaches the length and the result stays empty.
            while (anyFilename)
            {
                char character = originalFileName[currentIndex];

                if (replaceChars.Contains(character))
                { // Fun with spaces: strip them.
                    currentIndex++;

                    if (currentIndex >= originalFileName.Length)
                    {
                        anyFilename = false;
                    }
                }
                else
                {
                    anyFilename = false;
                }
            }

            singleCharacterIsReplaceChar = false;
            if (currentIndex < originalFileName.Length)
            {
                char currentCharacter = originalFileName[currentIndex];
                newFileName.Append(currentCharacter);

                // previousWrittenCharacter tracks the last character in the output.
                // currentCharacter tracks the last character read from the input, even when it was
                // skipped.
                char previousWrittenCharacter = currentCharacter;
                currentIndex++;
                for (int loopIndex = currentIndex; loopIndex < originalFileName.Length; loopIndex++)
                {
                    char oldFilenameCharacter = originalFileName[loopIndex];

                    // Write character.
                    if (oldFilenameCharacter == '.'
                       &&
                       replaceChars.Contains(previousWrittenCharacter)
                       )
                    { // Fun with fashionable file names: no white space before dot.
                        // Drops the replace character just written before a dot. With space as a
                        // replace character, "  ab  c .txt" becomes "ab c.txt".
                        newFileName.Remove(newFileName.Length - 1, 1);
                    }

                    // A replace character that repeats the previous input character is skipped, so
                    // a run of the same character collapses to one. A mixed run of two different
                    // replace characters is kept.
                    if (oldFilenameCharacter != currentCharacter
                       ||
                       !replaceChars.Contains(oldFilenameCharacter)
                       )
                    {
                        newFileName.Append(oldFilenameCharacter);

                        previousWrittenCharacter = oldFilenameCharacter;
                    }

                    currentCharacter = oldFilenameCharacter;
                }
                // After the loop this flag means the output ends in a replace character. The trim
                // below then removes that trailing character.
                singleCharacterIsReplaceChar = replaceChars.Contains(previousWrittenCharacter);
            }

            string
              newFileNameText = newFileName.ToString();

            if (originalFileName != newFileNameText)
            {
                originalFileName = newFileNameText;
            }
        }

        if (singleCharacterIsReplaceChar)
        {
            // TrimEnd removes every trailing character that is in the replace set.
            originalFileName = originalFileName.TrimEnd(replaceChars);
        }

        return originalFileName;
    }

    /// <summary>
    /// Normalizes the name of the file by replacing all 'dangerous' characters by an underscore and length limiting.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The current execution options.</param>
    /// <param name="originalFileName">Original name of the file.</param>
    /// <param name="maxFilenameLength">Maximum length of the filename.</param>
    /// <param name="allowPathSeparator">If set to <c>true</c> allow a path separator.</param>
    /// <param name="replacementForInvalidFileNameChars">Replacement value for invalid characters.</param>
    /// <param name="allowDots"></param>
    /// <param name="replacementForDots"></param>
    /// <param name="allowSpaces"></param>
    /// <param name="replacementForSpaces"></param>
    /// <returns>Fashionable, portable file name.</returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("originalFileName")]
    public static string? GetNormalizedFileName(GlobalState owner, ExecutionOptions executionOptions, string? originalFileName, int maxFilenameLength = 100, bool allowPathSeparator = false, string replacementForInvalidFileNameChars = "_", bool allowDots = true, string replacementForDots = "", bool allowSpaces = true, string replacementForSpaces = "")
    {
        try
        {
            // Null and empty input are returned as they are, which keeps the NotNullIfNotNull
            // contract on the return value.
            if (string.IsNullOrEmpty(originalFileName))
            {
                return originalFileName;
            }

            StringBuilder sb = new(originalFileName.Length);

            for (int i = 0; i < originalFileName.Length; i++)
            {
                char x = originalFileName[i];
                // Control characters and anything outside the range up to 127 always become '_',
                // regardless of replacementForInvalidFileNameChars.
                if (x < 32 || x > 127)
                {
                    sb.Append('_');
                }
                else
                {
                    if (x == '/')
                    {
                        // Both slash and backslash survive only when path separators are allowed.
                        // Otherwise they get the invalid-character replacement.
                        if (allowPathSeparator)
                        {
                            sb.Append(x);
                        }
                        else
                        {
                            sb.Append(replacementForInvalidFileNameChars);
                        }
                    }
                    else if (x == '\\')
                    {
                        if (allowPathSeparator)
                        {
                            sb.Append(x);
                        }
                        else
                        {
                            sb.Append(replacementForInvalidFileNameChars);
                        }
                    }
                    else if (x == '.')
                    {
                        // With the default empty replacement, a disallowed dot is simply removed,
                        // so "a.b" becomes "ab".
                        if (allowDots)
                        {
                            sb.Append(x);
                        }
                        else
                        {
                            sb.Append(replacementForDots);
                        }
                    }
                    else if (x == ' ')
                    {
                        // With the default empty replacement, disallowed spaces are removed
                        // instead of replaced.
                        if (allowSpaces)
                        {
                            sb.Append(x);
                        }
                        else
                        {
                            sb.Append(replacementForSpaces);
                        }
                    }
                    else
                    {
                        // All remaining printable ASCII characters are checked against the
                        // fileNameCharsToReplace table.
                        if (fileNameCharsToReplace.Contains(x))
                        {
                            sb.Append(replacementForInvalidFileNameChars);
                        }
                        else
                        {
                            sb.Append(x);
                        }
                    }
                }
            }

            string fileName = sb.ToString();

            // Leading, repeated and trailing replace characters, and replace characters before
            // dots, are cleaned before the length check, so the check sees the final length.
            fileName = GetFashionableFileName(owner, executionOptions, fileName);

            if (fileName.Length > maxFilenameLength)
            {
                // The extension includes its dot, so for "report.docx" it is ".docx".
                string extension = Path.GetExtension(fileName);

                string withoutExtension = fileName.Substring(0, fileName.Length - extension.Length);

                if (extension.Length > maxFilenameLength - 20)
                { // Avoid creating a negative start index on a substring.
                    // The extension may keep at most maxFilenameLength minus 20 characters. With a
                    // limit of 30, a 15-character extension is cut to 10. With a limit of 20 or
                    // less, any extension is dropped entirely.
                    extension = extension.Substring(0, Math.Max(0, maxFilenameLength - 20));
                }

                // This is the room left for the base name. With a limit of 30 and ".docx", it is
                // 25, so a 35-character base name is cut to 25 and the result is 30 long.
                int maxLengthWithoutExtension = Math.Max(0, maxFilenameLength - extension.Length);

                if (allowPathSeparator)
                {
                    // When the cut would fall inside the path, that is, a backslash lies beyond
                    // the kept length, the method refuses with a translated ValidationException
                    // instead of truncating a directory name.
                    if (fileName.Substring(maxLengthWithoutExtension).Contains(@"\"))
                    {
                        // This exception is forced to surface, because the user asks for a translation he expects to know how to deal with.
                        // As this can be shown to an end-user, ignore the natural key as it might contain personal identifiable information.
                        throw new ValidationException(owner, executionOptions
                                              , "itgenfby003",
                                              TranslationsManual.GetTranslationOfKey(owner, executionOptions,
                                                  "fenladex_sql_did017_user_message"),
                                              StringifyFormat.FormatSafe(
                                                  TranslationsManual.GetTranslationOfKey(owner, executionOptions,
                                                      "fenladex_sql_did017_hint_par1"), maxFilenameLength));
                    }
                }

                if (maxLengthWithoutExtension < withoutExtension.Length)
                {
                    withoutExtension = withoutExtension.Substring(0, maxLengthWithoutExtension);
                }

                string fileNameWithExtension = withoutExtension + extension;

                // A result of exactly the maximum length is cut to maxFilenameLength, which leaves
                // it unchanged.
                if (fileNameWithExtension.Length < maxFilenameLength)
                {
                    fileName = fileNameWithExtension;
                }
                else
                {
                    fileName = fileNameWithExtension.Substring(0, maxFilenameLength);
                }
            }

            // The final text passes through EnsurePortableFileNameSegments with the same separator
            // setting and replacement.
            fileName
              = EnsurePortableFileNameSegments(fileName, allowPathSeparator, replacementForInvalidFileNameChars);

            // When nothing changed, the caller's own string instance is returned.
            if (originalFileName == fileName)
            {
                return originalFileName;
            }
            else
            {
                return fileName;
            }
        }
        catch (Exception e)
        {
            // Includes the ValidationException thrown above, which is tagged with the original
            // name before it is rethrown.
            DecorateException(owner, executionOptions, e);

            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datautility-normalize-filename-original",
                originalFileName);

            throw;
        }
    }

    /// <summary>
    ///     Invalid characters are supported when using the verbatim path prefix '\?\'. Otherwise the underlying code raises an error.
    /// </summary>
    private static char[] GetInvalidFileNameChars()
        {
            // Collects the characters 0 through 31, followed by nine reserved punctuation
            // characters, for 41 entries in total.
            List<char> result = new();

            // NUL to SPACE
            for (char i = (char)0; i < (char)32; i++)
            {
                result.Add(i);
            }

            // Add the other invalid characters.
            result.AddRange(new char[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' });

            return result.ToArray();
        }

        /// <summary>
        /// Returns a (): '<,>,:,",/,\,|,?,*' list of invalid fileName characters including NUL to character 31.
        /// </summary>
        /// <returns>Invalid characters for use in a filename.</returns>
        /// <since>2013</since>
        public static char[] GetPortableInvalidFileNameChars()
        {
            // A clone is returned, so callers can change their copy without altering the shared
            // invalidFileNameChars array.
            return (char[])invalidFileNameChars.Clone();
        }

        /// <summary>
        /// Determines whether the specified filename is reserved on Windows as device name.
        /// </summary>
        /// <param name="fileName">The filename to test.</param>
        /// <returns><c>true</c> when the specified filename is reserved on Windows as device name; otherwise, <c>false</c>.</returns>
        public static bool IsReservedDeviceFileName(string? fileName)
        {
            // Null or empty names are never treated as reserved.
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            // The whole string is checked through the overload that takes a start index and
            // length.
            return IsReservedDeviceFileName(fileName, 0, fileName.Length);
        }
}
