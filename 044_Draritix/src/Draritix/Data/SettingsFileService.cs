/*
 * Reads, lists, merges and rewrites the JSON settings files that define database groups and
 * databases, found in a databases folder and an optional separate XML folder. Listing keeps only
 * JSON files and gives each a kind and a priority: 1 for discovery, 100 for other files and 101
 * for the current user's file. From these, MarkMergeWinners decides for each database which file
 * prevails. Every edit takes the same path: the caller loads a SettingsFileSnapshot with LoadFile
 * and passes it to a public save method. SaveSnapshot then checks under a file lock that the file
 * is unchanged, runs the edit as a delegate, refuses newly introduced duplicates, copies the old
 * file to the backup folder and writes the model. The returned outcome carries a freshly loaded
 * snapshot, which further edits must use, because the old one keeps the time and length from
 * before the write.
 */
using Draritix.Basics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// Manages the reading and writing of settings files containing a
/// definition of the databases known to a Draritix session.
/// </summary>
public sealed class SettingsFileService
{
    private readonly IProviderManager providerManager;
    /// <summary>
    /// Root for the user settings file and for files created, renamed or imported, and the first
    /// folder searched; never null or empty, because the constructor refuses that.
    /// </summary>
    private readonly string databasesFolderPath;
    /// <summary>
    /// Second folder searched for settings files; it equals the databases folder when none was
    /// given.
    /// </summary>
    private readonly string xmlFolderPath;
    /// <summary>
    /// Destination of the copies ArchiveFile makes before each rewrite; the constructor takes it as
    /// given and ArchiveFile creates the folder when needed.
    /// </summary>
    private readonly string backupFolderPath;

    /// <summary>
    /// Paths already reported by WillCommentBeLost, compared ignoring case. Being static, the set
    /// is shared by every instance and lasts as long as the process, so each path is reported at
    /// most once per process.
    /// </summary>
    private static readonly HashSet<string> reportedLostCommentFileNamePaths = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Synchronizes the recording of the files for which a lost comment has been reported.
    /// A lost comment for the same file is only reported once.
    /// </summary>
    private static readonly object reportedLostCommentLock = new();

    /// <summary>
    /// The prefix of the names of the user settings files, which are named
    /// <c>settings-user-&lt;logon code&gt;.json</c> and come first.
    /// </summary>
    public const string UserSettingsFileNamePrefix = "settings-user-";

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">Owning Draritix Data Environement.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Provider manager for auto-discovery of other providers databases.</param>
    /// <param name="databasesFolder">Where the settings files are kept.</param>
    /// <param name="xmlFolder">Where stored preferences for developers are kept.</param>
    /// <param name="backupFolder">Where superseded settings files are copied before being overwritten.</param>
    public SettingsFileService(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        string databasesFolder,
        string xmlFolder,
        string backupFolder)
    {
        // Only the databases folder is required; the XML folder falls back to it below and the
        // backup folder is taken as given.
        if (string.IsNullOrEmpty(databasesFolder))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensfs005",
                "Please state the databases folder.");
        }

        providerManager =
            manager;

        databasesFolderPath =
            databasesFolder;

        // With no XML folder, both search folders are the same, so the folder searches receive the
        // databases folder twice.
        xmlFolderPath =
            string.IsNullOrEmpty(xmlFolder) ? databasesFolder : xmlFolder;

        backupFolderPath =
            backupFolder;
    }

    /// <summary>
    /// Databases folder.
    /// </summary>
    public string DatabasesFolder
    {
        get
        {
            return
                databasesFolderPath;
        }
    }

    /// <summary>
    /// Folder where superseded settings files are copied to.
    /// </summary>
    public string BackupFolder
    {
        get
        {
            return
                backupFolderPath;
        }
    }

    /// <summary>
    /// Full path of the user settings file of the current user.
    /// </summary>
    public string GetUserSettingsFileNamePath(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // The file name comes from the logon code, with the domain when it is available, so users
        // sharing one databases folder get separate files.
        return
            Path.Combine(
                databasesFolderPath,
                GetUserSettingsFileName(
                    DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions)));
    }

    /// <summary>
    /// File name of the user settings file with the provided logon code. Characters unsafe for file
    /// names are replaced, so also a logon code with a domain prefix or from mail can be used.
    /// </summary>
    public static string GetUserSettingsFileName(string? logonCode)
    {
        // A null code is treated as empty and so ends as 'unknown' below.
        logonCode ??=
            string.Empty;

        var safeCodeBuilder =
            new StringBuilder(logonCode.Length);

        // Tracks whether the last character appended was a '-', so a run of unsafe characters, or
        // a '-' followed by unsafe ones, collapses into a single '-'.
        var previousWasSeparator =
            false;

        // Lower-casing first lets the ASCII check below accept upper-case letters; letters outside
        // a to z, such as accented ones, still count as unsafe.
        var rawCode =
            logonCode.ToLowerInvariant();

        for (var index = 0;
             index < rawCode.Length;
             index++)
        {
            var current =
                rawCode[index];

            // Only ASCII letters, digits, '.' and '-' are kept as they stand.
            if ((current >= 'a' && current <= 'z') ||
                (current >= '0' && current <= '9') ||
                current == '.' ||
                current == '-')
            {
                safeCodeBuilder.Append(current);

                // A kept '.' clears the flag and a kept '-' sets it, so 'a-\b' gives 'a-b' rather
                // than 'a--b'.
                previousWasSeparator =
                    current == '-';
            }
            else if (!previousWasSeparator)
            {
                // Any other character becomes one '-', unless a '-' was just written; 'domain\john
                // smith' becomes 'domain-john-smith'.
                safeCodeBuilder.Append('-');

                previousWasSeparator =
                    true;
            }
        }

        var safeCode =
            safeCodeBuilder.ToString().Trim('-');

        // An empty code, or one with no safe character at all, gives 'unknown', so the name is
        // never just the prefix followed by the extension.
        if (string.IsNullOrEmpty(safeCode))
        {
            safeCode =
                "unknown";
        }

        // Example: 'DOMAIN\John Smith' ends as 'settings-user-domain-john-smith.json'.
        return
            UserSettingsFileNamePrefix + safeCode + ".json";
    }

    /// <summary>
    /// Indicates if the provided file is the user settings file of the current user.
    /// </summary>
    public bool IsUserSettingsFile(
        GlobalState owner,
        ExecutionOptions executionOptions,
        [NotNullWhen(true)] string? fileNamePath)
    {
        // Only file names are compared, ignoring case, so a file in any folder that carries the
        // current user's file name counts. Null or empty gives false, which is what
        // NotNullWhen(true) promises.
        return
            !string.IsNullOrEmpty(fileNamePath) &&
            string.Equals(
                Path.GetFileName(fileNamePath),
                Path.GetFileName(GetUserSettingsFileNamePath(owner, executionOptions)),
                StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Lists all JSON settings files in the precedence order in which they are loaded:
    ///
    /// <list type="number">
    ///   <item><description>the user settings file of the current user, which always wins</description></item>
    ///   <item><description>the other settings files in the databases folder and the XML folder,
    ///     alphabetically ordered</description></item>
    ///   <item><description>the databases known by the operating system or by other products, which
    ///     are lowest and cannot be changed</description></item>
    /// </list>
    ///
    /// When <paramref name="withContents"/> is false, the files are only listed by their
    /// meta-data and not read, which saves time when just identifying where a change can be made.
    /// </summary>
    public List<SettingsFileInfo> ListFiles(
        GlobalState owner,
        ExecutionOptions executionOptions,
        bool withContents = true)
    {
        // Computed once and passed to GetSettingsFileInfo, so every file is classed against the
        // same user and discovery paths.
        var userSettingsFileNamePath =
            GetUserSettingsFileNamePath(owner, executionOptions);

        var discoverySettingsFileNamePath =
            SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions);

        var result =
            new List<SettingsFileInfo>(capacity: 8);

        // All patterns, so the legacy XML files are also found.
        //
        var fileNamePaths =
            SerializableDefinedDatabases.SearchSettingsFilesInFolder(
                owner, executionOptions, databasesFolderPath, xmlFolderPath);

        // Own XML preferences are not settings files.
        //
        var fileNamesOfInterest =
            fileNamePaths.Where(SerializableDefinedDatabases.IsJsonFile).ToArray();

        // Each JSON file gets one entry, and its contents are parsed only when withContents is
        // true. An unreadable file still gets an entry, carrying a message code instead of counts.
        foreach (var fileNamePath in fileNamesOfInterest)
        {
            result.Add(
                GetSettingsFileInfo(
                    owner,
                    executionOptions,
                    fileNamePath,
                    userSettingsFileNamePath,
                    discoverySettingsFileNamePath,
                    withContents));
        }

        // The current user might not have a settings file yet; show that the file would be created.
        //
        if (!result.Any(
                c => string.Equals(
                    c.FileNamePath,
                    userSettingsFileNamePath,
                    StringComparison.OrdinalIgnoreCase)))
        {
            // The placeholder has Exists false and is marked writable, so callers can offer it as
            // the place for a first change; LoadFile turns the missing path into an empty snapshot
            // that can be saved.
            var defaultFile =
                new SettingsFileInfo(userSettingsFileNamePath, SettingsFileKind.User)
                {
                    Exists =
                        false,
                    IsWritable =
                        true,
                    WritableCause =
                        SettingsFileWritableCause.Writable
                };

            result.Add(
                defaultFile);
        }

        // Sorted by kind order first and then by path ignoring case, so the user file leads and
        // files of the same kind appear alphabetically.
        return
            result
                .OrderBy(c => GetSettingsFileKindOrder(c.Kind))
                .ThenBy(c => c.FileNamePath, StringComparer.OrdinalIgnoreCase)
                .ToList();
    }

    /// <summary>
    /// Gives each kind its position in ListFiles: User 0, FromElsewhere 1, Discovery 2,
    /// SupersededXml 3, NotRead 4, and any other kind, such as NotReadable, 5.
    /// </summary>
    private static int GetSettingsFileKindOrder(SettingsFileKind kind)
    {
        switch (kind)
        {
            case SettingsFileKind.User:
                return
                    0;

            case SettingsFileKind.FromElsewhere:
                return
                    1;

            case SettingsFileKind.Discovery:
                return
                    2;

            case SettingsFileKind.SupersededXml:
                return
                    3;

            case SettingsFileKind.NotRead:
                return
                    4;

            default:
                return
                    5;
        }
    }

    /// <summary>
    /// Classes one listed file and fills in its meta-data. A file is Discovery when its path equals
    /// the current discovery path or its name passes IsDiscoveryFile. Otherwise it is User when its
    /// path equals the user path, ignoring case, and FromElsewhere in every other case.
    /// </summary>
    private SettingsFileInfo GetSettingsFileInfo(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string fileNamePath,
        string userSettingsFileNamePath,
        string discoverySettingsFileNamePath,
        bool withContents)
    {
        var isDiscovery =
            string.Equals(
                fileNamePath,
                discoverySettingsFileNamePath,
                StringComparison.OrdinalIgnoreCase) ||
            SerializableDefinedDatabases.IsDiscoveryFile(Path.GetFileName(fileNamePath));

        var kind =
            isDiscovery
                ? SettingsFileKind.Discovery
                : string.Equals(
                        fileNamePath,
                        userSettingsFileNamePath,
                        StringComparison.OrdinalIgnoreCase)
                    ? SettingsFileKind.User
                    : SettingsFileKind.FromElsewhere;

        // The priority matches ListDatabases, with 1 for discovery, 101 for the user file and 100
        // for the rest, so the user file outranks every other file.
        var result =
            new SettingsFileInfo(fileNamePath, kind)
            {
                Exists =
                    true,
                Priority =
                    isDiscovery
                        ? 1
                        : kind == SettingsFileKind.User
                            ? 101
                            : 100
            };

        // Discovery is a merge of the operating system analyses and cannot be written to.
        //
        if (isDiscovery)
        {
            result.IsWritable =
                false;

            result.WritableCause =
                SettingsFileWritableCause.Discovery;
        }
        else
        {
            // For files other than discovery, writability is probed on disk, and the cause
            // explains any refusal.
            result.IsWritable =
                GetWritableCause(
                    owner,
                    executionOptions,
                    fileNamePath,
                    out var writableCause);

            result.WritableCause =
                writableCause;
        }

        // Filled after the writability check; a failure in here is stored on the entry rather than
        // thrown.
        FillSettingsFileInfo(owner, executionOptions, result, withContents);

        return
            result;
    }

    /// <summary>
    /// Reads the size and last write time and, when asked, parses the file to count groups and
    /// databases and to fetch the migration. Any exception, including a parse failure, is caught
    /// and traced. Its message code and text are stored on the entry, so one broken file never
    /// stops ListFiles.
    /// </summary>
    private void FillSettingsFileInfo(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SettingsFileInfo info,
        bool withContents)
    {
        try
        {
            var fileInfo =
                new FileInfo(info.FileNamePath);

            // The file may have vanished between the search and now; the entry then reports it
            // missing and carries no size or time.
            if (!fileInfo.Exists)
            {
                info.Exists =
                    false;

                return;
            }

            info.LastWriteTimeUtc =
                fileInfo.LastWriteTimeUtc;

            info.Length =
                fileInfo.Length;

            // Meta-data only: the counts and the migration stay unset.
            if (!withContents)
            {
                return;
            }

            // A null read is treated as empty text, which the deserializer then handles.
            var contents =
                FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, info.FileNamePath) ??
                string.Empty;

            // JSON or XML is chosen from the file name; ListFiles passes only JSON files here.
            var deserialized =
                SerializableDefinedDatabases.IsJsonFile(info.FileNamePath)
                    ? contents.FromJson<SerializableDefinedDatabases>(owner, executionOptions)
                    : contents.FromXml<SerializableDefinedDatabases>(owner, executionOptions);

            // A null model leaves the counts unset and records no message, whereas
            // DeserializeContents throws in this case.
            if (deserialized is null)
            {
                return;
            }

            info.GroupCount =
                deserialized.DatabaseGroups.Count;

            info.DatabaseCount =
                deserialized.DatabaseGroups.Sum(c => c.Databases.Count);

            info.Migration =
                deserialized.Migration;
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"The settings file '{info.FileNamePath}' cannot be read: {e.Message}",
                messageId: "itgensfs035",
                loggingLevel: LoggingLevel.Warning,
                noExecutionOptionsHandlerId: e.GetNoExecutionOptionsHandlerId());

            info.MessageCode =
                ValidationException.GetMessageCodeDefaulted(e, "itgensfs018");

            info.MessageText =
                e.Message;
        }
    }

    /// <summary>
    /// Determines if changes can be written to the file and, if not, why.
    /// </summary>
    private bool GetWritableCause(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string fileNamePath,
        out SettingsFileWritableCause cause)
    {
        // Starts as Writable, so every path that returns true leaves this cause.
        cause =
            SettingsFileWritableCause.Writable;

        // A path served over HTTP or HTTPS is refused before any file system call.
        if (fileNamePath.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
            fileNamePath.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            cause =
                SettingsFileWritableCause.ServedOverHttp;

            return
                false;
        }

        try
        {
            if (!File.Exists(fileNamePath))
            {
                // A missing file can be created.
                //
                return
                    true;
            }

            // The read-only attribute is checked before the probe and gives a more precise cause
            // than a failed open.
            if ((File.GetAttributes(fileNamePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                cause =
                    SettingsFileWritableCause.ReadOnlyAttribute;

                return
                    false;
            }

            // Probe not only on the read-only attribute, but on real access, since NTFS ACLs might forbid it.
            //
            using (new FileStream(fileNamePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
            }

            // Opening the file for read and write and closing it at once proves access without
            // changing the file; FileShare.ReadWrite lets the probe succeed while others hold it
            // open for reading or writing.
            return
                true;
        }
        catch (Exception e) when (e is UnauthorizedAccessException or IOException)
        {
            // Access refusals and I/O errors, such as another process holding the file
            // exclusively, both end as AccessDenied and are traced as a warning instead of being
            // thrown.
            cause =
                SettingsFileWritableCause.AccessDenied;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"The settings file '{fileNamePath}' cannot be written: {e.Message}",
                messageId: "itgensfs016",
                loggingLevel: LoggingLevel.Warning,
                noExecutionOptionsHandlerId: e.GetNoExecutionOptionsHandlerId());

            return
                false;
        }
    }

    /// <summary>
    /// Returns the database definitions of all JSON settings files, each with its origin attached.
    ///
    /// For each database name, the definition from the file with the highest priority prevails.
    /// </summary>
    public List<DefinedDatabaseLocation> ListDatabases(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // The discovery path and name are computed once, for use by every file in the loop.
        var discoverySettingsFileNamePath =
            SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions);

        var discoverySettingsFileName =
            Path.GetFileName(discoverySettingsFileNamePath);

        var userSettingsFileNamePath =
            GetUserSettingsFileNamePath(owner, executionOptions);

        // All patterns, so the legacy XML files are also found.
        //
        var fileNamePaths =
            SerializableDefinedDatabases.SearchSettingsFilesInFolder(
                owner, executionOptions, databasesFolderPath, xmlFolderPath);

        var result =
            new List<DefinedDatabaseLocation>(capacity: 16);

        // Non-JSON files are skipped, as in ListFiles.
        foreach (var fileNamePath in fileNamePaths)
        {
            if (!SerializableDefinedDatabases.IsJsonFile(fileNamePath))
            {
                continue;
            }

            // Discovery files are detected as in GetSettingsFileInfo; the check below then drops
            // discovery files whose name is not the current one.
            var isDiscovery =
                string.Equals(fileNamePath, discoverySettingsFileNamePath, StringComparison.OrdinalIgnoreCase) ||
                SerializableDefinedDatabases.IsDiscoveryFile(Path.GetFileName(fileNamePath));

            // Of the discovery files, only the current one is used.
            //
            if (isDiscovery && !string.Equals(
                    Path.GetFileName(fileNamePath),
                    discoverySettingsFileName,
                    StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            SettingsFileSnapshot snapshot;

            try
            {
                // LoadFile also stamps each database with the path of the file it came from.
                snapshot =
                    LoadFile(owner, executionOptions, fileNamePath);
            }
            catch (Exception e)
            {
                // One broken file must not make all databases unavailable.
                //
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The settings file '{fileNamePath}' is skipped while listing the databases: {e.Message}",
                    messageId: "itgensfs036",
                    loggingLevel: LoggingLevel.Warning,
                    noExecutionOptionsHandlerId: e.GetNoExecutionOptionsHandlerId());

                continue;
            }

            foreach (var group in snapshot.Model.DatabaseGroups)
            {
                foreach (var database in group.Databases)
                {
                    // One location per database, with the same priorities as GetSettingsFileInfo:
                    // 1 for the current discovery file, 101 for the user file and 100 for every
                    // other file.
                    result.Add(
                        new DefinedDatabaseLocation(
                            database,
                            group,
                            fileNamePath,
                            isDiscovery
                                ? 1
                                : string.Equals(fileNamePath, userSettingsFileNamePath, StringComparison.OrdinalIgnoreCase)
                                    ? 101
                                    : 100,
                            isDiscovery));
                }
            }
        }

        // Winners are decided only once all files are in, because whether a database wins depends
        // on files read later.
        MarkMergeWinners(owner, executionOptions, result);

        return
            result;
    }

    /// <summary>
    /// Sets per database whether its source prevails in the merge and, if not, which source
    /// shadows it.
    /// </summary>
    private static void MarkMergeWinners(
        GlobalState owner,
        ExecutionOptions executionOptions,
        List<DefinedDatabaseLocation> locations)
    {
        // Ascending priority, then files other than discovery before discovery, then path, gives a
        // fixed visiting order in which later entries may replace earlier winners.
        var ordered =
            locations
                .OrderBy(c => c.Priority)
                .ThenBy(c => c.IsDiscovery)
                .ThenBy(c => c.FileNamePath, StringComparer.Ordinal)
                .ToList();

        // Keyed on the full name ignoring case, so full names that differ only in case compete for
        // the same slot.
        var winnersByFullName =
            new Dictionary<string, DefinedDatabaseLocation>(StringComparer.OrdinalIgnoreCase);

        // Visiting from the lowest to the highest priority, later wins.
        //
        foreach (var location in ordered)
        {
            // Invalid definitions and unnamed databases take no part in the merge and their
            // WinsMerge and ShadowedBy are left untouched.
            if (!location.Database.IsValidIncludingChildren || string.IsNullOrEmpty(location.Database.Name))
            {
                continue;
            }

            var fullName =
                location.FullName;

            // The first valid entry for a name wins for the time being.
            if (!winnersByFullName.TryGetValue(fullName, out var previousWinner))
            {
                winnersByFullName[fullName] =
                    location;

                location.WinsMerge =
                    true;

                continue;
            }

            // The higher priority source wins; within the same priority also a later, different
            // definition wins over the definition that lasted so far.
            //
            var isObjectionableChange =
                location.Priority > previousWinner.Priority ||
                (location.Priority == previousWinner.Priority &&
                 !string.Equals(
                     location.Database.GetFingerprint(owner, executionOptions),
                     previousWinner.Database.GetFingerprint(owner, executionOptions),
                     StringComparison.Ordinal));

            // Example: a database defined in discovery (1), in a shared file (100) and in the user
            // file (101) is visited in that order. The shared file shadows discovery, then the
            // user file shadows the shared file, so only the user entry keeps WinsMerge true.
            if (isObjectionableChange)
            {
                previousWinner.WinsMerge =
                    false;

                previousWinner.ShadowedBy =
                    location.FileNamePath;

                winnersByFullName[fullName] =
                    location;

                location.WinsMerge =
                    true;

                continue;
            }

            // Reaching here means equal priority and the same fingerprint. With shared files
            // a.json and b.json, both at 100, b.json wins only if its definition differs; if the
            // two are identical, a.json stays the winner and b.json points at it.
            location.WinsMerge =
                false;

            location.ShadowedBy =
                previousWinner.FileNamePath;
        }
    }

    /// <summary>
    /// Loads a settings file, possibly with text comments and trailing commas (JSONC).
    /// A non-existing file becomes an empty snapshot, so a new user settings file can be created.
    /// </summary>
    public SettingsFileSnapshot LoadFile(GlobalState owner, ExecutionOptions executionOptions, string fileNamePath)
    {
        // An empty path is a programming error, reported as a system exception rather than as a
        // validation message.
        if (string.IsNullOrEmpty(fileNamePath))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensfs027", "Please state the settings file to load.");
        }

        var fileInfo =
            new FileInfo(fileNamePath);

        // Missing file: empty model, no text, no timestamp and length -1; SaveSnapshot compares
        // these against the file before writing and skips the archive copy.
        if (!fileInfo.Exists)
        {
            return
                new SettingsFileSnapshot(fileNamePath, CreateEmptyDatabases(), null, null, -1);
        }

        // The time and length are taken before reading, so a write that lands during the read
        // makes them differ from the file at save time, and that save is refused instead of
        // overwriting it.
        var beforeLastWriteTimeUtc =
            fileInfo.LastWriteTimeUtc;

        var beforeLength =
            fileInfo.Length;

        var contents =
            FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, fileNamePath) ??
            string.Empty;

        // Parse errors and a null model propagate as exceptions; the callers that scan many files
        // catch them per file.
        var model =
            DeserializeContents(owner, executionOptions, fileNamePath, contents);

        // The raw text is kept so that SaveSnapshot can rebuild the model after a failed edit and
        // can detect comments that a rewrite drops.
        return
            new SettingsFileSnapshot(fileNamePath, model, contents, beforeLastWriteTimeUtc, beforeLength);
    }

    /// <summary>
    /// A blank model with version string 5, used for missing files, for restoring the model of a
    /// new file after a failed edit, and by CreateFile.
    /// </summary>
    private static SerializableDefinedDatabases CreateEmptyDatabases()
    {
        var result =
            new SerializableDefinedDatabases();

        result.VersionString =
            5.ToString(CultureInfo.InvariantCulture);

        return
            result;
    }

    private static SerializableDefinedDatabases DeserializeContents(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string fileNamePath,
        string contents)
    {
        // The format follows the file name, so a legacy XML file is still parsed.
        var deserialized =
            SerializableDefinedDatabases.IsJsonFile(fileNamePath)
                ? contents.FromJson<SerializableDefinedDatabases>(owner, executionOptions)
                : contents.FromXml<SerializableDefinedDatabases>(owner, executionOptions);

        // Unlike FillSettingsFileInfo, a null model here is an error, raised as a translated
        // validation exception that names the file.
        if (deserialized is null)
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgensfs028",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_dde_sfs005_msg"),
                        fileNamePath),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_sfs005_hint"));
        }

        // Remember the source, so the merged view and the session cache know which changes must end up
        // where.
        //
        foreach (var group in deserialized.DatabaseGroups)
        {
            foreach (var database in group.Databases)
            {
                database.SourceFileNamePath =
                    fileNamePath;
            }
        }

        return
            deserialized;
    }

    /// <summary>
    /// Runs one edit against a snapshot in a fixed order: refuse discovery files, lock the file,
    /// check that it is unchanged, record existing duplicates, run the edit, refuse new duplicates,
    /// archive the old file, check for comment loss, sort, stamp and write. Any failure after the
    /// edit has started restores the model from the snapshot's text. The result is an outcome
    /// holding a freshly loaded snapshot.
    /// </summary>
    private SaveOutcome SaveSnapshot(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SettingsFileSnapshot snapshot,
        Action<SerializableDefinedDatabases> action,
        string? additionalComment)
    {
        var fileNamePath =
            snapshot.FileNamePath;

        // Checked before locking, so a discovery file is never locked or archived.
        ValidateEditableFile(owner, executionOptions, fileNamePath);

        // No other process might read or write the settings file while saving.
        //
        using var fileLock =
            FileLock.Acquire(owner, executionOptions, fileNamePath, 10000);

        // Read while the lock is held, so no other writer that uses the lock can change the file
        // between this check and the write.
        var currentFileInfo =
            new FileInfo(fileNamePath);

        // Optimistic check: existence must match the snapshot and, for an existing file, so must
        // both the last write time and the length. If another session saved the file after this
        // snapshot was taken, the newer write time leads to a refusal that asks for the session
        // cache to be cleared.
        if (currentFileInfo.Exists != snapshot.Existed ||
            (currentFileInfo.Exists &&
             (currentFileInfo.LastWriteTimeUtc != snapshot.LastWriteTimeUtc ||
              currentFileInfo.Length != snapshot.Length)))
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgensfs010",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_dde_sfs010_msg"),
                        fileNamePath),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_sfs010_hint"),
                    iClearSessionCachePlease: true);
        }

        // Determine which fields were duplicated before the action, so a duplicate introduced by the
        // action itself is reported and not mistaken for something that was already broken.
        //
        var duplicatesBefore =
            GetDuplicates(owner, executionOptions, snapshot.Model, fileNamePath);

        // Stays null when the file did not exist, which the trace below reports as nothing copied.
        string? archivedAs = null;

        bool hasCommentThatWouldBeLost;

        try
        {
            // The edit changes snapshot.Model in place; on any later failure in this block, the
            // catch rebuilds the model.
            action(snapshot.Model);

            // Throws for a duplicate that this edit introduced, before anything is archived or
            // written.
            WarnAboutDuplicates(owner, executionOptions, snapshot.Model, fileNamePath, duplicatesBefore);

            // Uses the existence seen under the lock; a new file has nothing to copy.
            if (currentFileInfo.Exists)
            {
                archivedAs =
                    ArchiveFile(owner, executionOptions, fileNamePath);
            }

            // Checked on the original text in the snapshot, which is what the rewrite replaces.
            hasCommentThatWouldBeLost =
                WillCommentBeLost(snapshot);

            // Sorting and the version audit run on every save, so even a one-field edit may
            // reorder and restamp the written file.
            snapshot.Model.Sort(owner, executionOptions);

            snapshot.Model.UpdateVersionAudit(owner, executionOptions);

            // Only the identifier methods pass an additional comment; the other saves pass null.
            snapshot.Model.Save(owner, executionOptions, fileNamePath, additionalComment);
        }
        catch
        {
            // Restore the contents in memory, so a retry does not stack the action on itself.
            //
            snapshot.Model =
                snapshot.Text is null
                    ? CreateEmptyDatabases()
                    : DeserializeContents(owner, executionOptions, fileNamePath, snapshot.Text);

            // The original exception is rethrown unchanged after the restore; a snapshot of a
            // missing file, which has no text, returns to an empty model.
            throw;
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Wrote the settings file '{fileNamePath}' after copying it to '{archivedAs ?? "nothing, since it did not exist yet"}'.",
            messageId: "itgensfs019",
            loggingLevel: LoggingLevel.Info);

        // The reloaded snapshot carries the new time and length. Callers must use it for any
        // further edit, because the snapshot they passed in would now fail the check above.
        return
            new SaveOutcome(
                LoadFile(owner, executionOptions, fileNamePath),
                archivedAs,
                hasCommentThatWouldBeLost);
    }

    /// <summary>
    /// Gives the group names, database names and database identifiers that are written more than once
    /// in the file. The database names are checked per group, group names per file and identifiers
    /// per file.
    ///
    /// A duplicate that already existed in the file is not something the action introduced, so it is
    /// only reported, so a save that does not touch the fields themselves never fails.
    /// </summary>
    private static List<DuplicateField> GetDuplicates(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SerializableDefinedDatabases fileToSave,
        string fileNamePath)
    {
        var result =
            new List<DuplicateField>();

        // Group names are compared ignoring case, with null as empty. The key is upper-cased, so
        // 'Prod' and 'PROD' both give 'group|PROD' and match before and after the edit whatever
        // their spelling.
        foreach (var group in
                 fileToSave.DatabaseGroups
                     .GroupBy(c => c.Name ?? string.Empty, StringComparer.OrdinalIgnoreCase)
                     .Where(c => c.Count() > 1))
        {
            result.Add(
                new DuplicateField(
                    $"group|{group.Key.ToUpperInvariant()}",
                    "itgensfs024",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_dde_sfs024_msg_par2"),
                        fileNamePath,
                        group.Key),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_sfs024_hint"),
                    group.Key));
        }

        // Maps each explicit identifier to the first group\name that used it, across the whole
        // file.
        var identifiers =
            new Dictionary<Guid, string>();

        foreach (var group in fileToSave.DatabaseGroups)
        {
            // Database names are compared only within one group, so the same name in two groups is
            // allowed.
            foreach (var duplicate in
                     group.Databases
                         .GroupBy(c => c.Name ?? string.Empty, StringComparer.OrdinalIgnoreCase)
                         .Where(c => c.Count() > 1))
            {
                // The key upper-cases group\name, e.g. 'database|PROD\SALES'.
                var naturalKey =
                    group.Name + "\\" + duplicate.Key;

                result.Add(
                    new DuplicateField(
                        $"database|{naturalKey.ToUpperInvariant()}",
                        "itgensfs022",
                        StringifyFormat.FormatSafe(
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_dde_sfs022_msg_par3"),
                            fileNamePath,
                            group.Name,
                            duplicate.Key),
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_dde_sfs022_hint"),
                        naturalKey));
            }

            // Only explicit identifiers are compared; implicit ones play no part here.
            foreach (var database in
                     group.Databases.Where(c => c.IdExplicit))
            {
                var naturalKey =
                    group.Name + "\\" + database.Name;

                // An identifier repeated under the same group\name, ignoring case, is not reported
                // here, because the name check above already covers that pair.
                if (identifiers.TryGetValue(database.Id, out var previousNaturalKey))
                {
                    if (!string.Equals(previousNaturalKey, naturalKey, StringComparison.OrdinalIgnoreCase))
                    {
                        result.Add(
                            new DuplicateField(
                                $"id|{database.Id:D}",
                                "itgensfs023",
                                StringifyFormat.FormatSafe(
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_dde_sfs023_msg_par4"),
                                    fileNamePath,
                                    previousNaturalKey,
                                    naturalKey,
                                    database.Id),
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_dde_sfs023_hint"),
                                naturalKey));
                    }
                }
                else
                {
                    // The first use of an identifier records where it was seen.
                    identifiers.Add(database.Id, naturalKey);
                }
            }
        }

        return
            result;
    }

    /// <summary>
    /// Refuses a collision of the group name, database name or database identifier that the action
    /// introduced in the file. Collisions that already existed are only logged.
    /// </summary>
    private static void WarnAboutDuplicates(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SerializableDefinedDatabases fileToSave,
        string fileNamePath,
        List<DuplicateField> knownBefore)
    {
        // Keys are compared exactly; GetDuplicates already upper-cases names, so differences only
        // in case still match.
        var knownBeforeFieldKeys =
            knownBefore.Select(c => c.FieldKey).ToHashSet(StringComparer.Ordinal);

        // Only the first new duplicate is reported; any others surface on a later attempt.
        var introduced =
            GetDuplicates(owner, executionOptions, fileToSave, fileNamePath)
                .FirstOrDefault(c => !knownBeforeFieldKeys.Contains(c.FieldKey));

        // Thrown inside the try in SaveSnapshot, so the model is restored and nothing has been
        // archived or written yet.
        if (introduced != null)
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    introduced.MessageCode,
                    introduced.MessageText,
                    introduced.MessageHint,
                    naturalKey:
                    introduced.NaturalKey,
                    iClearSessionCachePlease:
                    true);
        }

        // Duplicates that were present before the edit are traced at debug level and written as
        // they stand.
        if (knownBefore.Count > 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"The settings file '{fileNamePath}' already holds {knownBefore.Count:N0} duplicate group names, database names or identifiers, which are written as they stand since this change adds none: {string.Join("; ", knownBefore.Select(c => c.FieldKey))}.",
                messageId: "itgensfs025",
                loggingLevel: LoggingLevel.Debug);
        }
    }

    /// <summary>
    /// Copies the current file into the backup folder as '&lt;name&gt;-before-&lt;UTC stamp to the
    /// second&gt;Z&lt;extension&gt;' and returns the path of the copy. I/O and access errors raised
    /// here become a translated validation exception; SaveSnapshot then restores the model before
    /// anything is written.
    /// </summary>
    private string ArchiveFile(GlobalState owner, ExecutionOptions executionOptions, string fileNamePath)
    {
        // The stamp uses UTC and invariant formatting, so names sort by time and do not depend on
        // locale or time zone.
        var fileNameToCopyToOnly =
            FormattableString.Invariant($"{Path.GetFileNameWithoutExtension(fileNamePath)}-before-{DateTime.UtcNow:yyyyMMdd'T'HHmmss}Z");
        
        var archiveFileNamePath = 
            Path.Combine(backupFolderPath, fileNameToCopyToOnly + Path.GetExtension(fileNamePath));

        try
        {
            FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, backupFolderPath);

            // Even with a per second stamp, never overwrite again a replaced file.
            //
            var suffix =
                2;

            // A second save within the same second gets '-2', then '-3' and so on after the stamp,
            // e.g. 'settings-team-before-<stamp>Z-2.json'.
            while (System.IO.File.Exists(archiveFileNamePath))
            {
                archiveFileNamePath =
                    Path.Combine(backupFolderPath, FormattableString.Invariant($"{fileNameToCopyToOnly}-{suffix}{Path.GetExtension(fileNamePath)}"));

                suffix++;
            }

            Exception? copyException =
                null;

            try
            {
                // Because overwrite is false, a copy made by someone else between the check and
                // here makes this throw instead of replacing it.
                System.IO.File.Copy(fileNamePath, archiveFileNamePath, overwrite: false);
            }
            catch (Exception e)
            {
                copyException =
                    e;

                throw;
            }
            finally
            {
                // Register the copy, also when it failed.
                //
                ManagedFilesUtility.RegisterFileCopy(
                    owner,
                    executionOptions,
                    ManagedFileTypes.Other,
                    "itgensfs038",
                    sourceFileNamePath: fileNamePath,
                    targetFileNamePath: archiveFileNamePath,
                    fileException: copyException);
            }
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgensfs011",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_dde_sfs011_msg"),
                        fileNamePath,
                        backupFolderPath),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_sfs011_hint"),
                    innerException: e);
        }

        return
            archiveFileNamePath;
    }

    /// <summary>
    /// Indicates if rewriting the file loses a comment or a trailing comma. For each settings file
    /// this is only reported the first time.
    /// </summary>
    private bool WillCommentBeLost(SettingsFileSnapshot snapshot)
    {
        // A new file has no text, and text without comments or trailing commas loses nothing when
        // rewritten.
        if (string.IsNullOrEmpty(snapshot.Text) || !HasCommentOrTrailingComma(snapshot.Text))
        {
            return
                false;
        }

        // The lock is needed because the set is static and shared by every instance. Add returns
        // true only the first time a path is added, ignoring case, which makes the report a
        // one-off per process.
        lock (reportedLostCommentLock)
        {
            return
                reportedLostCommentFileNamePaths.Add(snapshot.FileNamePath);
        }
    }

    /// <summary>
    /// Works on the raw text without a parser. A trailing comma is a ',' whose next character other
    /// than whitespace is '}' or ']'. For example, '[1, 2,\n]' and '{"a": 1, }' give true, while
    /// '[1, 2]' gives false.
    /// </summary>
    private static bool HasCommentOrTrailingComma(string contents)
    {
        if (contents.Contains("//") || contents.Contains("/*"))
        {
            // Good enough: strings with these sequences are rare in the tree, misjudging one is only a logging hint.
            //
            return
                true;
        }

        // As with the check above, string values are not told apart, so a comma followed by a
        // closing bracket inside a string also counts.
        for (var index = 0; index < contents.Length; index++)
        {
            if (contents[index] != ',')
            {
                continue;
            }

            for (var next = index + 1; next < contents.Length; next++)
            {
                var ch = contents[next];
                
                if (ch is '}' or ']')
                {
                    return
                        true;
                }

                // Any other character ends the look-ahead for this comma, and the outer loop moves
                // on to the next comma.
                if (!char.IsWhiteSpace(ch))
                {
                    break;
                }
            }
        }

        return
            false;
    }

    /// <summary>
    /// The Discovery file is rebuilt at each analysis, so it is never the source file of a change.
    /// </summary>
    private void ValidateEditableFile(GlobalState owner, ExecutionOptions executionOptions, string fileNamePath)
    {
        // Only the name is checked, so a file with a discovery name is refused in any folder.
        if (SerializableDefinedDatabases.IsDiscoveryFile(Path.GetFileName(fileNamePath)))
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgensfs012",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_dde_sfs012_msg"),
                        fileNamePath),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_sfs012_hint"));
        }
    }

    /// <summary>
    /// Writes the identifiers of the database and of the group it is in explicitly to the file
    /// when they are not explicit yet, for a database taken over from a file without identifiers.
    ///
    /// Returns null when both identifiers are already explicit.
    /// </summary>
    public SaveOutcome? EnsureExplicitIds(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SettingsFileSnapshot snapshot,
        SerializableDatabase database)
    {
        // The database must be an object held by snapshot.Model, because the edit writes into it
        // and the snapshot's model is what gets saved. If no group holds it, only the database
        // identifier is considered.
        var group =
            snapshot.Model.DatabaseGroups.FirstOrDefault(c => c.Databases.Contains(database));

        var databaseNeedsId =
            !database.IdExplicit;

        var groupNeedsId =
            group is not null &&
            !group.IdExplicit;

        // Nothing to make explicit: no file access, no archive copy and a null outcome.
        if (!databaseNeedsId && !groupNeedsId)
        {
            return
                null;
        }

        return
            SaveSnapshot(
                owner,
                executionOptions,
                snapshot,
                action:
                _ =>
                {
                    // The edit ignores its model parameter and works on the group and database
                    // found above, using the flags computed before the save started.
                    if (groupNeedsId)
                    {
                        group!.Id = group.Id;
                    }

                    if (databaseNeedsId)
                    {
                        database.Id = database.Id;
                    }
                },
                additionalComment:
                "  " + ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_dde_id_written_comment"));
    }

    /// <summary>
    /// Gives the database its own, fresh, identifier, when it was created or copied from an existing
    /// one and does not yet have one of its own.
    /// </summary>
    public SaveOutcome AssignOwnIdentifier(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SettingsFileSnapshot snapshot,
        SerializableDatabase database)
    {
        // Always saves, even when the database already had its own identifier, and each call
        // writes a new random identifier. As in EnsureExplicitIds, the database must be an object
        // in snapshot.Model for the change to reach the file.
        return
            SaveSnapshot(
                owner,
                executionOptions,
                snapshot,
                action:
                _ =>
                {
                    database.Id =
                        Guid.NewGuid();
                },
                additionalComment:
                "  " + ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_dde_id_own_comment"));
    }

    /// <summary>
    /// Replaces the database, with the same identifier where possible, per group.
    ///
    /// When a <paramref name="intendedChanges"/> is stated, the caller declares the definition
    /// changes that are the very purpose of the save, for instance when the status or the
    /// description is edited. Any further definition change makes the save fail, since the change
    /// would be made in a place that most readers of the file do not expect it in.
    ///
    /// The comparison is against <paramref name="reference"/> when stated, the database the change
    /// is based on, so the master block, the nested databases and the technology databases are all
    /// considered, even if the copy that is saved has none of them. Leaking the whole database
    /// through the refusal message is unwanted either way, since the file is per person and might
    /// hold passwords or bearer tokens of another supplier, so only the changed paths are given.
    /// </summary>
    public SaveOutcome SaveDatabase(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SettingsFileSnapshot snapshot,
        string groupName,
        SerializableDatabase database,
        IReadOnlyCollection<DefinitionChange>? intendedChanges = null,
        SerializableDatabase? reference = null)
    {
        // The group name is required because the database is filed under it; the edit creates the
        // group when the file lacks it.
        if (string.IsNullOrEmpty(groupName))
        {
            throw
                new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensfs015",
                    "Please state the group of the database to save.");
        }

        // The check runs before SaveSnapshot, so a refusal neither locks, archives nor writes the
        // file. Without intendedChanges, no check is made.
        if (intendedChanges is not null)
        {
            var existingGroup =
                snapshot.Model.DatabaseGroups.FirstOrDefault(c => string.Equals(c.Name, groupName, StringComparison.OrdinalIgnoreCase));

            // A stated reference takes precedence; otherwise the previous database is looked up in
            // the snapshot's group by the same rules the edit uses. A new database, with no match,
            // is not checked.
            var existing =
                reference ?? (existingGroup is null ? null : GetPreviousDatabase(existingGroup, database));

            if (existing is not null)
            {
                // The key is group\name, e.g. 'Prod\Sales', and serves both the trace and the
                // natural key of the refusal.
                CheckForUnexplainedChanges(
                    owner,
                    executionOptions,
                    groupName + "\\" + database.Name,
                    existing,
                    database,
                    intendedChanges);
            }
        }

        return
            SaveSnapshot(
                owner,
                executionOptions,
                snapshot,
                action:
                    settings =>
                    {
                        // Creates the group when the file does not have it yet.
                        var group =
                            GetOrCreateGroup(owner, executionOptions, settings, groupName);

                        var existingDatabase =
                            GetPreviousDatabase(group, database);

                        // The saved object is stamped with the file it now lives in, as
                        // DeserializeContents does on load.
                        database.SourceFileNamePath =
                            snapshot.FileNamePath;

                        if (existingDatabase is null)
                        {
                            // Stops a connection added by the user being refreshed or removed by an analysis.
                            //
                            database.Manual =
                                true;

                            // A new database goes to the end of the group's list; the sort in
                            // SaveSnapshot may move it.
                            group.Databases.Add(database);
                        }
                        else
                        {
                            // Replacing at the same index keeps the database's place in the list.
                            var index =
                                group.Databases.IndexOf(existingDatabase);

                            group.Databases[index] =
                                database;
                        }
                    },
                additionalComment:
                null);
    }

    /// <summary>
    /// Finds the database that the given one replaces, in three steps: explicit identifier and same
    /// name, then an explicit identifier that occurs once, then name alone, names ignoring case.
    /// Example: the group holds Sales with explicit id X, and a renamed 'Sales EU' with id X
    /// matches at step two, replacing Sales. If two entries share X, step two gives nothing and
    /// only a name match remains.
    /// </summary>
    private static SerializableDatabase? GetPreviousDatabase(
        SerializableDatabaseGroup group,
        SerializableDatabase database)
    {
        var previousDatabase =
            database;

        // First on the explicit identifier together with the name, then on the explicit identifier
        // when it exists only once.
        //
        var sameIdentity =
            group.Databases.Where(
                    c => c.IdExplicit &&
                         c.Id == previousDatabase.Id)
                .ToList();

        var result =
            sameIdentity.FirstOrDefault(c => string.Equals(c.Name, previousDatabase.Name, StringComparison.OrdinalIgnoreCase));

        if (result is not null)
        {
            return
                result;
        }

        // An identifier shared by several entries is ambiguous, so it gives no match here.
        result =
            sameIdentity.Count == 1
                ? sameIdentity[0]
                : null;

        // Finally on the name.
        //
        result ??=
            group.Databases.FirstOrDefault(
                c => string.Equals(c.Name, previousDatabase.Name, StringComparison.OrdinalIgnoreCase));

        return
            result;
    }

    /// <summary>
    /// Refuses a database save that would also store a definition change nobody asked for, reporting
    /// only the changed paths.
    /// </summary>
    private static void CheckForUnexplainedChanges(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string naturalKey,
        SerializableDatabase existing,
        SerializableDatabase replacement,
        IEnumerable<DefinitionChange> intendedChanges)
    {
        // Compare lists the differences between the stored and the new definition, and
        // GetUnexplained drops the ones the caller declared. With an empty intendedChanges, as
        // MoveDatabase passes, every difference is refused.
        var unexplainedChanges =
            DefinitionChanges.GetUnexplained(
                DefinitionChanges.Compare(owner, executionOptions, existing, replacement),
                intendedChanges);

        if (unexplainedChanges.Count == 0)
        {
            return;
        }

        // Only the changed paths go to the trace and the message; the definitions themselves are
        // not written out.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Refused to save the database '{naturalKey}', since the save would also change what was not edited: {string.Join("; ", unexplainedChanges)}.",
            messageId: "itgensfs037",
            loggingLevel: LoggingLevel.Debug);

        throw
            new ValidationException(
                owner,
                executionOptions,
                "itgensfs021",
                StringifyFormat.FormatSafe(
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_sfs021_msg_par2"),
                    naturalKey,
                    string.Join("; ", unexplainedChanges)),
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_dde_sfs021_hint"),
                naturalKey: naturalKey);
    }

    /// <summary>
    /// Removes a database from a group through SaveSnapshot, matching by explicit identifier first
    /// and then by name, ignoring case. When the group or the database is not found, the edit
    /// changes nothing, but the file is still archived and rewritten.
    /// </summary>
    public SaveOutcome RemoveDatabase(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SettingsFileSnapshot snapshot,
        string groupName,
        SerializableDatabase database,
        bool removeEmptyGroup)
    {
        return
            SaveSnapshot(
                owner,
                executionOptions,
                snapshot,
                action:
                    settings =>
                    {
                        var group =
                            settings.DatabaseGroups.FirstOrDefault(
                                c => string.Equals(c.Name, groupName, StringComparison.OrdinalIgnoreCase));

                        if (group is null)
                        {
                            return;
                        }

                        var existingDatabase =
                            group.Databases.FirstOrDefault(
                                    c => c.IdExplicit && c.Id == database.Id) ??
                            group.Databases.FirstOrDefault(
                                c => string.Equals(c.Name, database.Name, StringComparison.OrdinalIgnoreCase));

                        if (existingDatabase is not null)
                        {
                            group.Databases.Remove(existingDatabase);
                        }

                        // An empty group is dropped only when asked, whether this removal emptied
                        // it or it was already empty.
                        if (removeEmptyGroup && group.Databases.Count == 0)
                        {
                            settings.DatabaseGroups.Remove(group);
                        }
                    },
                additionalComment:
                null);
    }

    /// <summary>
    /// Replaces the group, keeping its databases. The previous name identifies the group when the
    /// name itself is edited, since the identifier is not yet visible in the user interface.
    /// </summary>
    public SaveOutcome SaveGroup(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SettingsFileSnapshot snapshot,
        SerializableDatabaseGroup group,
        string? previousName = null)
    {
        return
            SaveSnapshot(
                owner,
                executionOptions,
                snapshot,
                action:
                settings =>
                {
                    // An explicit identifier is matched first, then the previous name, or the
                    // current name when none is given, ignoring case. Renaming 'Test' to 'QA' with
                    // previousName 'Test' finds and renames the old group instead of adding a
                    // second one.
                    var existingGroup =
                        settings.DatabaseGroups.FirstOrDefault(
                            c => c.IdExplicit && c.Id == group.Id) ??
                        settings.DatabaseGroups.FirstOrDefault(
                            c => string.Equals(c.Name, previousName ?? group.Name, StringComparison.OrdinalIgnoreCase));

                    if (existingGroup is null)
                    {
                        // No match: the passed object itself is added, with its databases.
                        settings.DatabaseGroups.Add(group);
                    }
                    else
                    {
                        // Only these descriptive fields are copied; the existing group keeps its
                        // databases and identifier.
                        existingGroup.Name =
                            group.Name;

                        existingGroup.ShortDescription =
                            group.ShortDescription;

                        existingGroup.Description =
                            group.Description;

                        existingGroup.Comment =
                            group.Comment;

                        existingGroup.SortingOrder =
                            group.SortingOrder;

                        existingGroup.IconResourceName16 =
                            group.IconResourceName16;

                        existingGroup.IconResourceName32 =
                            group.IconResourceName32;
                    }
                },
                additionalComment:
                null);
    }

    /// <summary>
    /// Saves the sorting orders of groups, when at least one of them differs from the file.
    /// </summary>
    public SaveOutcome? SaveGroupSortingOrders(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SettingsFileSnapshot snapshot,
        IReadOnlyDictionary<string, int> orderByGroupName)
    {
        // Null or empty input, or orders that already match, return null without touching the
        // file, so a no-op leaves no backup copy.
        if (orderByGroupName is null || orderByGroupName.Count == 0)
        {
            return
                null;
        }

        // Lookups use the dictionary's own comparer, so whether 'prod' finds 'Prod' depends on how
        // the caller built it; unnamed groups are skipped.
        var hasChanges =
            snapshot.Model.DatabaseGroups.Any(
                c => !string.IsNullOrEmpty(c.Name) &&
                     orderByGroupName.TryGetValue(c.Name, out var orderOfInterest) &&
                     c.SortingOrder != orderOfInterest);

        if (!hasChanges)
        {
            return
                null;
        }

        return
            SaveSnapshot(
                owner,
                executionOptions,
                snapshot,
                action:
                settings =>
                {
                    // Every named group found in the dictionary gets its order, including groups
                    // whose order already matched.
                    foreach (var group in settings.DatabaseGroups)
                    {
                        if (!string.IsNullOrEmpty(group.Name) &&
                            orderByGroupName.TryGetValue(group.Name, out var orderOfInterest))
                        {
                            group.SortingOrder =
                                orderOfInterest;
                        }
                    }
                },
                additionalComment:
                null);
    }

    /// <summary>
    /// Saves the sorting orders of databases, when at least one of them differs from the file.
    /// </summary>
    public SaveOutcome? SaveDatabaseSortingOrders(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SettingsFileSnapshot snapshot,
        IReadOnlyDictionary<string, int> orderByFullName)
    {
        if (orderByFullName is null || orderByFullName.Count == 0)
        {
            return
                null;
        }

        // Keys are full names as built by GetDatabaseFullName, e.g. 'Prod\Sales'; the write below
        // uses the same keys.
        var hasChanges =
            snapshot.Model.DatabaseGroups.SelectMany(g => g.Databases.Select(d => (Group: g, Database: d)))
                .Any(c => orderByFullName.TryGetValue(GetDatabaseFullName(c.Group, c.Database), out var orderOfInterest) &&
                          c.Database.SortingOrder != orderOfInterest);

        if (!hasChanges)
        {
            return
                null;
        }

        return
            SaveSnapshot(
                owner,
                executionOptions,
                snapshot,
                action:
                settings =>
                {
                    foreach (var group in settings.DatabaseGroups)
                    {
                        foreach (var database in group.Databases)
                        {
                            if (orderByFullName.TryGetValue(GetDatabaseFullName(group, database), out var orderOfInterest))
                            {
                                database.SortingOrder =
                                    orderOfInterest;
                            }
                        }
                    }
                },
                additionalComment:
                null);
    }

    /// <summary>
    /// Joins the group and database names with a backslash, treating null as empty, so an unnamed
    /// database in Prod has the key 'Prod\'.
    /// </summary>
    private static string GetDatabaseFullName(SerializableDatabaseGroup group, SerializableDatabase database)
    {
        return
            (group.Name ?? string.Empty) + "\\" + (database.Name ?? string.Empty);
    }

    /// <summary>
    /// Saves the default database of the file.
    /// </summary>
    public SaveOutcome SaveFileMembers(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SettingsFileSnapshot snapshot,
        string? defaultDatabaseFullName)
    {
        return
            SaveSnapshot(
                owner,
                executionOptions,
                snapshot,
                action:
                    settings =>
                    {
                        // Always saves, even when the default is unchanged.
                        settings.Default =
                            defaultDatabaseFullName;
                    },
                additionalComment:
                null);
    }

    /// <summary>
    /// Moves a database to another file, keeping its identifier. Implemented as a save into the target
    /// and a remove from the source, since only JSON files are edited.
    /// </summary>
    public MoveDatabaseOutcome MoveDatabase(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SettingsFileSnapshot fromSnapshot,
        string groupName,
        SerializableDatabase database,
        SettingsFileSnapshot toSnapshot)
    {
        // Moving within one file is refused; the paths are compared ignoring case.
        if (string.Equals(fromSnapshot.FileNamePath, toSnapshot.FileNamePath, StringComparison.OrdinalIgnoreCase))
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgensfs014",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_dde_sfs014_msg"),
                        database.Name,
                        toSnapshot.FileNamePath),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_sfs014_hint"));
        }

        // The clone goes to the target, while the original is used to find and remove the source
        // entry.
        var copyOfDatabase =
            database.Clone(owner, executionOptions);

        // The identifier is set on the clone, so the target receives the same identifier as the
        // source.
        copyOfDatabase.Id =
            database.Id;

        // An empty intendedChanges with the original as reference refuses the move if the clone
        // differs from the original in any definition path. The target is written first, so a
        // failure during removal leaves the database in both files rather than in neither.
        var saved =
            SaveDatabase(owner, executionOptions, toSnapshot, groupName, copyOfDatabase, intendedChanges: Array.Empty<DefinitionChange>(), reference: database);

        // removeEmptyGroup is false, so the source keeps the group even if it is now empty.
        var removed =
            RemoveDatabase(owner, executionOptions, fromSnapshot, groupName, database, removeEmptyGroup: false);

        return
            new MoveDatabaseOutcome(saved, removed);
    }

    /// <summary>
    /// Creates a copy of the database with a new identifier and with a distinct name per group.
    /// </summary>
    public SerializableDatabase DuplicateDatabase(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SerializableDatabase database,
        IEnumerable<string>? existingNames)
    {
        // Only builds the copy; nothing is saved until the caller passes it to SaveDatabase.
        var result =
            database.Clone(owner, executionOptions);

        // Taken names are compared ignoring case; a null list means no names are taken.
        var names =
            new HashSet<string>(existingNames ?? Array.Empty<string>(), StringComparer.OrdinalIgnoreCase);

        var copySuffix =
            " " + ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_dde_copy_suffix");

        var candidate =
            database.Name + copySuffix;

        var suffix =
            2;

        // With translated suffix S, 'Sales S' is tried first, then 'Sales S 2', 'Sales S 3' and so
        // on until a name is free.
        while (names.Contains(candidate))
        {
            candidate =
                FormattableString.Invariant($"{database.Name}{copySuffix} {suffix}");

            suffix++;
        }

        result.Name =
            candidate;

        // A fresh identifier stops the copy from matching the original by identifier in
        // GetPreviousDatabase.
        result.Id =
            Guid.NewGuid();

        // Stops a connection copied by the user being refreshed or removed by an analysis.
        //
        result.Manual =
            true;

        return
            result;
    }

    /// <summary>
    /// Creates a new, empty, settings file.
    /// </summary>
    public SettingsFileSnapshot CreateFile(GlobalState owner, ExecutionOptions executionOptions, string fileName)
    {
        // The name must follow the settings naming rules, and the file always lands in the
        // databases folder.
        var fileNamePath =
            ValidateFileName(owner, executionOptions, fileName);

        // An existing file is never overwritten.
        if (System.IO.File.Exists(fileNamePath))
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgensfs030",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_dde_sfs007_msg"),
                        fileNamePath),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_sfs007_hint"));
        }

        // The empty model is written directly, not through SaveSnapshot, so there is no lock and
        // no archive copy; the snapshot loaded from the new file is ready for edits.
        var model =
            CreateEmptyDatabases();

        model.UpdateVersionAudit(owner, executionOptions);

        model.Save(owner, executionOptions, fileNamePath);

        return
            LoadFile(owner, executionOptions, fileNamePath);
    }

    /// <summary>
    /// Renames a settings file, keeping its contents.
    /// </summary>
    public SettingsFileSnapshot RenameFile(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string fileNamePath,
        string newFileName)
    {
        // Discovery files cannot be renamed. The source may be in either search folder, while the
        // target is always in the databases folder.
        ValidateEditableFile(owner, executionOptions, fileNamePath);

        var targetFileNamePath =
            ValidateFileName(owner, executionOptions, newFileName);

        // Refuses an existing target, so the move never replaces another settings file.
        if (System.IO.File.Exists(targetFileNamePath))
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgensfs008",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_dde_sfs008_msg"),
                        targetFileNamePath,
                        fileNamePath),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_sfs008_hint"));
        }

        Exception? moveException =
            null;

        try
        {
            System.IO.File.Move(fileNamePath, targetFileNamePath);
        }
        catch (Exception e)
        {
            moveException =
                e;

            throw;
        }
        finally
        {
            // Keep the registered metadata in step with the file system.
            //
            ManagedFilesUtility.RegisterFileMove(
                owner,
                executionOptions,
                ManagedFileTypes.Other,
                "itgensfs039",
                sourceFileNamePath: fileNamePath,
                targetFileNamePath: targetFileNamePath,
                fileException: moveException);
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Renamed the settings file '{fileNamePath}' to '{targetFileNamePath}'.",
            messageId: "itgensfs033",
            loggingLevel: LoggingLevel.Info);

        // An earlier snapshot of the old path now fails the check in SaveSnapshot, because that
        // file no longer exists.
        return
            LoadFile(owner, executionOptions, targetFileNamePath);
    }

    /// <summary>
    /// Imports a settings file from anywhere on the file system into the databases folder.
    /// </summary>
    public SettingsFileSnapshot ImportFile(GlobalState owner, ExecutionOptions executionOptions, string sourceFileNamePath)
    {
        var sourceFileName =
            Path.GetFileName(sourceFileNamePath);

        // The discovery file and any file named like the current user's settings file are refused;
        // the user check compares names only, so such a file is refused from any folder.
        if (SerializableDefinedDatabases.IsDiscoveryFile(sourceFileName) ||
            IsUserSettingsFile(owner, executionOptions, sourceFileNamePath))
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgensfs006",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_dde_sfs006_msg"),
                        sourceFileName),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_sfs006_hint"));
        }

        // Parse it first, so a copy that is not a settings file never fools the list.
        //
        LoadFile(owner, executionOptions, sourceFileNamePath);

        // The original file name is kept and, unlike in CreateFile and RenameFile, is not checked
        // by ValidateFileName.
        var targetFileNamePath =
            Path.Combine(databasesFolderPath, sourceFileName);

        if (System.IO.File.Exists(targetFileNamePath))
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgensfs031",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_dde_sfs007_msg"),
                        targetFileNamePath),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_sfs007_hint"));
        }

        // The folder is created when needed before the copy.
        FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, databasesFolderPath);

        Exception? copyException =
            null;

        try
        {
            // The copy does not overwrite, so a target created after the check above makes it
            // throw.
            System.IO.File.Copy(sourceFileNamePath, targetFileNamePath);
        }
        catch (Exception e)
        {
            copyException =
                e;

            throw;
        }
        finally
        {
            ManagedFilesUtility.RegisterFileCopy(
                owner,
                executionOptions,
                ManagedFileTypes.Other,
                "itgensfs040",
                sourceFileNamePath: sourceFileNamePath,
                targetFileNamePath: targetFileNamePath,
                fileException: copyException);
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Imported the settings file '{sourceFileNamePath}' as '{targetFileNamePath}'.",
            messageId: "itgensfs029",
            loggingLevel: LoggingLevel.Info);

        return
            LoadFile(owner, executionOptions, targetFileNamePath);
    }

    /// <summary>
    /// Deletes a settings file. A file that still holds databases is refused, so only an
    /// empty file is deleted.
    /// </summary>
    public void DeleteEmptyFile(GlobalState owner, ExecutionOptions executionOptions, string fileNamePath)
    {
        // Discovery files cannot be deleted.
        ValidateEditableFile(owner, executionOptions, fileNamePath);

        // Parse errors propagate, so a broken file is not deleted here. A missing file loads as
        // empty and passes, and groups without databases do not block the delete.
        var databaseCount =
            LoadFile(owner, executionOptions, fileNamePath).Model.DatabaseGroups.Sum(c => c.Databases.Count);

        if (databaseCount > 0)
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgensfs009",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_dde_sfs009_msg"),
                        fileNamePath,
                        databaseCount),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_sfs009_hint"));
        }

        Exception? deleteException =
            null;

        try
        {
            System.IO.File.Delete(fileNamePath);
        }
        catch (Exception e)
        {
            deleteException =
                e;

            throw;
        }
        finally
        {
            // Registered in the finally block, so the outcome, including a failure, is recorded.
            ManagedFilesUtility.RegisterFileAction(
                owner,
                executionOptions,
                ManagedFileStoreAction.Delete,
                ManagedFileTypes.Other,
                "itgensfs041",
                fileNamePath: fileNamePath,
                fileException: deleteException);
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Deleted the empty settings file '{fileNamePath}'.",
            messageId: "itgensfs034",
            loggingLevel: LoggingLevel.Info);
    }

    /// <summary>
    /// Turns a user-given name into a path in the databases folder. It refuses a name with a folder
    /// part (which differs from its GetFileName), an invalid name, one not starting with 'settings'
    /// ignoring case, a name that is not JSON, and a discovery name. 'settings-team.json' passes;
    /// 'sub/settings-team.json' and 'team.json' are refused.
    /// </summary>
    private string ValidateFileName(GlobalState owner, ExecutionOptions executionOptions, string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensfs007", "Please state the name of the settings file.");
        }

        var fileNameOnly =
            Path.GetFileName(fileName);

        if (!string.Equals(fileNameOnly, fileName, StringComparison.Ordinal) ||
            !FileBasicUtility.CanBeValidFileName(owner, executionOptions, fileNameOnly) ||
            !fileNameOnly.StartsWith("settings", StringComparison.OrdinalIgnoreCase) ||
            !SerializableDefinedDatabases.IsJsonFile(fileNameOnly) ||
            SerializableDefinedDatabases.IsDiscoveryFile(fileNameOnly))
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgensfs032",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_dde_sfs007b_msg"),
                        fileName),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_dde_sfs007b_hint"));
        }

        return
            Path.Combine(databasesFolderPath, fileNameOnly);
    }

    /// <summary>
    /// Gives all files holding the group, for a save that is applied everywhere the name is known.
    /// </summary>
    public GroupAcrossFiles GetGroupAcrossFiles(GlobalState owner, ExecutionOptions executionOptions, string groupName)
    {
        var result =
            new GroupAcrossFiles(groupName);

        // Start time for the duration traced at the end.
        var timer =
            DateTime.UtcNow;

        var filesRead =
            0;

        // Listing without contents avoids parsing each file twice, since the candidates are loaded
        // below anyway.
        foreach (var info in ListFiles(owner, executionOptions, withContents: false))
        {
            // Counts every listed entry, including those skipped below, so the traced number is
            // files listed rather than files parsed.
            filesRead++;

            // Missing files, such as the placeholder user file, and discovery or unread files are
            // never candidates.
            if (!info.Exists ||
                info.Kind == SettingsFileKind.Discovery ||
                info.Kind == SettingsFileKind.NotRead ||
                info.Kind == SettingsFileKind.NotReadable)
            {
                continue;
            }

            SettingsFileSnapshot snapshot;

            try
            {
                // A broken file is skipped with a warning, so the other files can still be
                // searched.
                snapshot =
                    LoadFile(owner, executionOptions, info.FileNamePath);
            }
            catch (Exception e)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The settings file '{info.FileNamePath}' is skipped while looking for the group '{groupName}': {e.Message}",
                    messageId: "itgensfs017",
                    loggingLevel: LoggingLevel.Warning,
                    noExecutionOptionsHandlerId: e.GetNoExecutionOptionsHandlerId());

                continue;
            }

            if (!snapshot.Model.DatabaseGroups.Any(c => string.Equals(c.Name, groupName, StringComparison.OrdinalIgnoreCase)))
            {
                continue;
            }

            // Writability comes from the listing, probed before the load, and sorts the file into
            // one of the two lists.
            if (info.IsWritable)
            {
                result.WritableFileNamePaths.Add(info.FileNamePath);
            }
            else
            {
                result.ReadOnlyFileNamePaths.Add(info.FileNamePath);
            }
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Looked for the group '{groupName}' in {filesRead} settings file(s) in {(DateTime.UtcNow - timer).TotalMilliseconds:N0} ms.",
            messageId: "itgensfs020",
            loggingLevel: LoggingLevel.Warning,
            quantity: filesRead);

        return
            result;
    }

    /// <summary>
    /// Saves the group into all writable files that hold it, returning one outcome per file.
    /// </summary>
    public List<SaveOutcome> RenameGroupAcrossFiles(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SerializableDatabaseGroup group,
        string? previousName = null)
    {
        // The group is looked up by its previous name when one is given, otherwise by its current
        // name, and otherwise by the empty name.
        var groupAcrossFiles =
            GetGroupAcrossFiles(owner, executionOptions, previousName ?? group.Name ?? string.Empty);

        var result =
            new List<SaveOutcome>(groupAcrossFiles.WritableFileNamePaths.Count);

        // Read-only files are left out. Each file is loaded fresh and saved on its own, so an
        // exception in one stops the loop; files saved before it stay saved and their outcomes are
        // not returned.
        foreach (var fileNamePath in groupAcrossFiles.WritableFileNamePaths)
        {
            var snapshot =
                LoadFile(owner, executionOptions, fileNamePath);

            result.Add(SaveGroup(owner, executionOptions, snapshot, group, previousName));
        }

        return
            result;
    }

    /// <summary>
    /// Returns the group with the given name, ignoring case, or appends a new group with that name
    /// to the model.
    /// </summary>
    private static SerializableDatabaseGroup GetOrCreateGroup(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SerializableDefinedDatabases serializableDefinedDatabases,
        string groupName)
    {
        var group =
            serializableDefinedDatabases.DatabaseGroups.FirstOrDefault(c => string.Equals(c.Name, groupName, StringComparison.OrdinalIgnoreCase));

        if (group != null)
        {
            return
                group;
        }

        group =
            new SerializableDatabaseGroup { Name = groupName };

        group.Id =
            group.Id;

        serializableDefinedDatabases.DatabaseGroups.Add(group);

        return
            group;
    }

    /// <summary>
    /// A group name, database name or database identifier that is written more than once in a file.
    /// </summary>
    private sealed class DuplicateField
    {
        public DuplicateField(
            string fieldKey,
            string messageCode,
            string messageText,
            string messageHint,
            string naturalKey)
        {
            FieldKey =
                fieldKey;

            MessageCode =
                messageCode;

            MessageText =
                messageText;

            MessageHint =
                messageHint;

            NaturalKey =
                naturalKey;
        }

        /// <summary>
        /// The kind and the value of the field, used to report only the new ones after a change.
        /// </summary>
        public string FieldKey { get; }

        /// <summary>
        /// The message code, translated text and hint, used when this duplicate is the one an edit
        /// introduced.
        /// </summary>
        public string MessageCode { get; }
        public string MessageText { get; }
        public string MessageHint { get; }

        /// <summary>
        /// The group and the database name.
        /// </summary>
        public string NaturalKey { get; }
    }
}
