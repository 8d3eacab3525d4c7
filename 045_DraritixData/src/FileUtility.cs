/*
 * Gathers file and folder helpers around one core task: keeping a target file in step with a JSON
 * signature file that sits beside it. ReplaceFileWhenNecessary hashes the desired bytes with MD5
 * and compares the result with the checksum stored in the signature. It calls ReplaceFileForced
 * when the target or signature is missing, the checksums differ, the signature format is outdated
 * or the signature is too old. Otherwise it only adjusts the creation and last write times. Other
 * helpers find the configuration, program files, log and temp folders, read a default license key,
 * delete or move files by wildcard, empty directories, build file names and guess MIME types.
 * Shared state is one MD5 hasher used under a lock and one lazily cached folder path guarded by
 * Padlock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Draritix.Basics;
using Newtonsoft.Json;
using FileAttributes = System.IO.FileAttributes;


namespace Draritix.Data;

/// <summary>
/// Utility class for files.
/// </summary>
public static class FileUtility
{
  #region styling
  /// <summary>
  /// For styling: No more parameters expected.
  /// </summary>
  private const int
    ParameterExpectedNone = 0;
  #endregion styling

  #region Functions
  /// <summary>
  /// The same MD5 instance serves every caller. A HashAlgorithm keeps internal state while
  /// ComputeHash runs, so DetermineChecksum takes a lock on this object to keep two threads from
  /// hashing through it at the same time.
  /// </summary>
  private static readonly System.Security.Cryptography.MD5 Md5 = System.Security.Cryptography.MD5.Create();

  /// <summary>
  /// Calculates the MD5 checksum of a file as hexadecimal text.
  /// </summary>
  public static String DetermineChecksum(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, String file)
  {
    DraritixTrace.WriteLine(
      owner, executionOptions,
      StringifyFormat.FormatSafe("Determine checksum of file '{0}'.", file),
      "itgenfuy031",
      LoggingLevel.Debug
    );

    // Both values start as null so the finally block can report an attempt that failed early. If
    // File.OpenRead throws, accessedLength stays null and exception holds the error.
    Exception? exception = null;
    Int64? accessedLength = null;

    try
    {
      using (FileStream stream = File.OpenRead(file))
      {
        Byte[] hash;

        // The lock is held only around ComputeHash. The stream is opened before the lock is taken,
        // so a missing file fails without ever waiting on other hashing callers.
        lock (Md5)
        {
          hash = Md5.ComputeHash(stream);
        }

        // ComputeHash reads the stream to its end, so Position then equals the number of bytes
        // hashed. For example, a 1,024 byte file gives 1,024. That count is recorded with the file
        // action in the finally block.
        accessedLength = stream.Position;

        // The 16-byte MD5 result is turned into text by ByteArrayToHex. The return happens inside
        // the using block, so the stream is closed before control reaches the finally
        // registration.
        return Encryption.ByteArrayToHex(owner, executionOptions, hash);
      }
    }
    catch (Exception e)
    {
      exception = e;
      // A bare throw rethrows the original exception with its stack trace intact. The only purpose
      // of the catch is to hand the exception to the finally block.
      throw;
    }
    finally
    {
      // Runs on success and on failure, so every checksum attempt is registered as a Read of type
      // Other. The registration carries the number of bytes read, or null, and the exception, if
      // any.
      ManagedFilesUtility.RegisterFileAction(owner, executionOptions, ManagedFileStoreAction.Read, ManagedFileTypes.Other, "itgenfuy096", file, accessedLength, null, false, exception, null);
    }
  }

  /// <summary>
  /// Returns the full path of the local file to store user message history.
  /// </summary>
  public static String GetUserMessagesDisplayHistoryFile(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    // The history file always sits directly in the configuration folder under the fixed name
    // below. Nothing here creates the folder or checks that it exists.
    return Path.Combine(Basics.Helpers.Environment.GetConfigurationFolder(owner, executionOptions), UserMessagesDisplayHistoryFile)!;
  }

  private const String UserMessagesDisplayHistoryFile = "user-message-display-history.json";

  /// <summary>
  /// Returns the default key to use.
  /// </summary>
  public static (
    String? licenseKey,
    String? file,
    String? defaultFile
  ) GetDefaultLicenseKey(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    // These three locals become the returned tuple. File and DefaultFileName stay null when a
    // forced key is found, because the file lookup is then skipped.
    String? LicenseKey      = null,
             File            = null,
             DefaultFileName = null;

    // A forced license key takes precedence. When it is non-empty, the whole file branch is
    // skipped and the trace below reports an empty file path.
    LicenseKey = LicenseUtility.GetForcedLicenseKey(owner, executionOptions);

    LicenseUtility.IsCryptoLicensingType(owner, executionOptions);
    LicenseUtility.IsDraritixLicenseServiceType(owner, executionOptions);

    // A file is consulted only when no forced key exists.
    if (String.IsNullOrEmpty(LicenseKey))
    {
      (
        String? pLicenseKeyFileName,
        String? pDefaultLicenseKeyFileName
      ) = LicenseUtility.GetDefaultLicenseFileNamePath(owner, executionOptions);

      // GetDefaultLicenseFileNamePath gives two paths: the file to read now and a default file
      // name. Only the first one is read from here; the second one is passed back to the caller.
      File            = pLicenseKeyFileName;
      DefaultFileName = pDefaultLicenseKeyFileName;

      // Without a defined file path, no key can be loaded. The default file name is still returned
      // so callers can report or create it.
      if (String.IsNullOrEmpty(File))
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,
          "The default license key file is not defined.",
          "itgenfuy032",
          LoggingLevel.Debug
        );

        return (null, null, DefaultFileName);
      }

      // A defined but missing file gives the same result as an undefined one: no key and no file,
      // but the default file name.
      if (!FileBasicUtility.CheckFileExists(owner, executionOptions, File))
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,
          "The default license key is not available in '" + File + "'.",
          "itgenfuy033",
          LoggingLevel.Debug
        );

        return (null, null, DefaultFileName);
      }

      DraritixTrace.WriteLine(
        owner, executionOptions,
        "Load license key from '" + File + "'.",
        "itgenfuy094",
        LoggingLevel.Debug
      );

      // FileShare.Read lets other readers open the license file while it is being read here, but
      // it blocks writers until the read is done.
      String TextLicense = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, File, FileShare.Read, null);

      // The raw file text is not used as the key directly. ExtractLicenseKeyFromText derives the
      // key from it.
      LicenseKey = LicenseUtility.ExtractLicenseKeyFromText(owner, executionOptions, TextLicense);
    }

    // The key's length is logged, both in the message and as a numeric parameter, rather than the
    // key text itself.
    DraritixTrace.WriteLine(
      owner, executionOptions,
      $"Retrieved license key of {LicenseKey.Length:N0} characters from '{File}'.",
      "itgenfuy095",
      LoggingLevel.Debug,
      null, null, null, LicenseKey.Length
    );

    return (
      LicenseKey,
      File,
      DefaultFileName
    );
  }

  /// <summary>
  /// Returns the path to the static configuration files of the executing assembly.
  /// </summary>
  public static String GetExecutingAssemblyConfigurationFilesFolder(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    // Double-checked locking. The outer test avoids taking the lock once the folder is cached. The
    // inner test ensures that only the first thread holding Padlock computes and logs the folder.
    if (ExecutingAssemblyConfigurationFilesFolder == null)
      lock (Padlock)
      {
        if (ExecutingAssemblyConfigurationFilesFolder == null)
        {
          // The folder is the directory part of the executing assembly's location. The field is
          // assigned before the empty check below, so the check looks at the stored value.
          ExecutingAssemblyConfigurationFilesFolder = Path.GetDirectoryName(AssemblyInfo.GetExecutingAssemblyLocation(owner, executionOptions))!;

          DraritixTrace.WriteLine(
            owner, executionOptions,
            "Folder for configuration files of executing assembly is in folder '" + ExecutingAssemblyConfigurationFilesFolder + "'.",
            "itgenfuy034",
            LoggingLevel.Debug
          );

          // No usable folder could be derived, for example when the location has no directory
          // part. The call fails instead of returning an empty path.
          if (ExecutingAssemblyConfigurationFilesFolder is null or "")
          {
            throw new DraritixSystemException(
              owner, executionOptions,
              "itgenfuy007",
              "Can not determine folder for configuration files of executing assembly."
            );
          }
        }
      }

    // Later calls return the cached value without tracing again.
    return ExecutingAssemblyConfigurationFilesFolder;
  }

  /// <summary>
  /// Determines whether the path is rooted, i.e. it contains the full path.
  /// </summary>
  public static Boolean IsPathRooted(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, String? path)
  {
    // Only ArgumentException is translated. Any other exception from Path.IsPathRooted passes
    // through unchanged.
    try
    {
      return Path.IsPathRooted(path);
    }
    catch (ArgumentException)
    {
      // The rethrown exception carries the path text in its message. The original
      // ArgumentException is not attached as an inner exception.
      throw new DraritixSystemException(
        owner, executionOptions,
        "itgenfuy020",
        "The path '" + path + "' can not be evaluated whether it is rooted or not."
      );
    }
  }

  /// <summary>
  /// Returns the 32-bit program files directory.
  /// </summary>
  public static String GetProgramFilesx86(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    String? ProgramFilesx86;

#pragma warning disable CA1416 // Platform compatibility warning.
    // A pointer size of 8 means a 64-bit process. PROCESSOR_ARCHITEW6432 is set for a 32-bit
    // process running on 64-bit Windows. In both cases the 32-bit program folder is named by
    // ProgramFiles(x86). On 32-bit Windows, ProgramFiles is already the 32-bit folder.
    if (8 == IntPtr.Size
        || (!String.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
      ProgramFilesx86 = System.Environment.GetEnvironmentVariable("ProgramFiles(x86)");
    else
      ProgramFilesx86 = System.Environment.GetEnvironmentVariable("ProgramFiles");

    // When the chosen environment variable is not set, there is no fallback. The method throws
    // rather than return an empty path, so GetProgramFilesDraritixSoftwareFolder fails as well.
    if (ProgramFilesx86 is null or "")
    {
      throw new DraritixSystemException(
        owner, executionOptions,
        "itgenfuy080",
        "Could not determine program files directory."
      );
    }

    return ProgramFilesx86!;
  }

  /// <summary>
  /// Returns something like Program Files.
  ///
  /// https://learn.microsoft.com/en-us/dotnet/api/system.environment.specialfolder
  /// </summary>
  public static String? ProgramFilesDefault
  {
    get
    {
      // On 64-bit Windows, ProgramW6432 names the 64-bit program folder even inside a 32-bit
      // process. It is therefore preferred over the special folder, which such a process would
      // resolve to the 32-bit location.
      String? path = System.Environment.GetEnvironmentVariable("ProgramW6432");

      if (!String.IsNullOrEmpty(path))
      {
        return path;
      }

      // Fallback when ProgramW6432 is not set. Whatever Environment.GetFolderPath reports for
      // ProgramFiles on the current platform is returned unchanged.
      return System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
    }
  }

  /// <summary>
  /// Returns the company element of the top-level assembly, for example: "Draritix".
  /// </summary>
  // Alternatives: Assembly.GetEntryAssembly().GetName().Name, Environment.GetCommandLineArgs().First()
  public static String GetTopLevelAssemblyCompanyFileNameNoDots(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    // Both a missing assembly info object and an empty company name raise distinct errors, so the
    // result is never empty text taken from the assembly.
    AssemblyInfo CallingAssemblyInfo = AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions);
    if (CallingAssemblyInfo == null)
    {
      throw new DraritixSystemException(
        owner, executionOptions,
        "itgenfuy081",
        "Could not determine top assembly info."
      );
    }

    if (CallingAssemblyInfo.Company is null or "")
    {
      throw new DraritixSystemException(
        owner, executionOptions,
        "itgenfuy082",
        "Could not determine top assembly company name."
      );
    }

    // The company text goes through GetNormalizedFileName, with 100 and "_" among the options
    // passed, so it can be used as a single folder name segment.
    return FileBasicUtility.GetNormalizedFileName(owner, executionOptions, CallingAssemblyInfo.Company!, 100, false, "_", false, "", true);
  }

  /// <summary>
  /// Returns the folder of the top-level assembly's company within the program files folder.
  /// </summary>
  public static String GetProgramFilesDraritixSoftwareFolder(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    // Errors from either helper propagate. For example, a missing ProgramFiles(x86) variable makes
    // this throw before the company name is looked up.
    return Path.Combine(GetProgramFilesx86(owner, executionOptions), GetTopLevelAssemblyCompanyFileNameNoDots(owner, executionOptions))!;
  }

  /// <summary>
  /// Returns the log folder to use, which is the folder "Logs" within the company folder in program files.
  /// </summary>
  public static String GetProgramFilesDraritixSoftwareLogFolder(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    // "Logs" is appended without creating the folder; callers needing it on disk must ensure it
    // exists.
    return Path.Combine(GetProgramFilesDraritixSoftwareFolder(owner, executionOptions), "Logs")!;
  }

  /// <summary>
  /// Create a folder in the system wide temporary directory using a permission model that suites the operating system.
  /// </summary>
  public static String CreateTempFolder(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, String folderName)
  {
    String TempFolder;

    // An effective user id is required for the per-user variant. Without one, the code falls back
    // to the shared name, just as it does on Windows.
    UInt32? OwnUserId = UnixAccountUtility.GetEffectiveUserId();
    // On Windows, or when no user id is known, the folder is just folderName under the temp path,
    // with no suffix and no permission handling.
    if (OsPlatformUtility.IsWindows() || !OwnUserId.HasValue)
    {
      TempFolder = Path.Combine(Path.GetTempPath(), folderName)!;
    }
    else
    {
      // Each Unix user gets their own folder. For example, folderName "work" for user id 1000
      // becomes "work-1000" under Path.GetTempPath, so users never share one folder.
      TempFolder = Path.Combine(Path.GetTempPath(), folderName + "-" + OwnUserId.Value.ToString(CultureInfo.InvariantCulture))!;

      if (!Directory.Exists(TempFolder)) // Instant return when already exists.
      {
        // The owner-only mode (read, write, execute for the user) is given when the folder is
        // created here. An existing folder gets the same mode below.
        Directory.CreateDirectory(
          TempFolder,
          UnixFileMode.UserExecute | UnixFileMode.UserWrite | UnixFileMode.UserRead);
      }

      // The folder must be a real directory and not a symbolic link.
      if (new DirectoryInfo(TempFolder).Attributes.HasFlag(FileAttributes.ReparsePoint))
      {
        // A symbolic link could point the folder anywhere, so the method refuses to use it and
        // throws IOException instead of continuing.
        throw new IOException(StringifyFormat.FormatSafe("Temporary folder '{0}' is a symbolic link.", TempFolder));
      }

      // Setting the mode fails for a folder owned by another user, so such a folder is never used.
      File.SetUnixFileMode(
        TempFolder,
        UnixFileMode.UserExecute | UnixFileMode.UserWrite | UnixFileMode.UserRead);
    }

    // On Windows this call is what creates the folder. On Unix the folder already exists at this
    // point.
    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, TempFolder);

    return TempFolder;
  }

  /// <summary>
  /// Checks whether all files in the sequence exist.
  /// </summary>
  public static Boolean CheckAllFilesExist(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions,
    IEnumerable<String> fileNames, Boolean ignoreCase)
  {
    // A null sequence counts as "all exist" and returns true without tracing. An empty sequence
    // also returns true, reporting 0 files checked.
    if (fileNames == null)
    {
      return true;
    }

    Int64 ChecksPerformed = 0;

    // The loop stops at the first missing file, so later names are never checked. ignoreCase is
    // passed straight to CheckFileExists for each name.
    foreach (String FileName in fileNames)
    {
      if (!FileBasicUtility.CheckFileExists(owner, executionOptions, FileName, ignoreCase))
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,
          $"Existence check of file '{FileName}' returns false, so not all files to be checked exist.",
          "itgenfuy052",
          LoggingLevel.Debug
        );

        return false;
      }

      ChecksPerformed++;
    }

    // Reached only when every name passed, so ChecksPerformed equals the number of names in the
    // sequence.
    DraritixTrace.WriteLine(
      owner, executionOptions,
      $"All {ChecksPerformed} files checked for existence exist.",
      "itgenfuy053",
      LoggingLevel.Debug
    );

    return true;
  }

  /// <summary>
  /// Checks if the file to replace already exists with the desired contents. When the file exists but the contents differ or the file is not found it will be safely created.
  /// </summary>
  public static Boolean ReplaceFileWhenNecessary(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions,
    String targetFilePath, String? signatureFilePath, String contents, Boolean temporaryFile,
    DateTime? requestedCreationDateTimeUtc = null, DateTime? requestedLastModifiedDateTimeUtc = null,
    Double? maxAllowedTimestampDifferenceMs = null, Boolean ignoreMilliSeconds = true)
  {
    // The text is encoded as UTF-8 without a byte order mark. The same string therefore always
    // yields the same bytes and the same MD5, which keeps repeated calls from rewriting a file
    // that only differs by a BOM.
    return ReplaceFileWhenNecessary(owner, executionOptions, targetFilePath, signatureFilePath, EncodingUtility.Utf8NoBom.GetBytes(contents), temporaryFile,
      requestedCreationDateTimeUtc, requestedLastModifiedDateTimeUtc, maxAllowedTimestampDifferenceMs, ignoreMilliSeconds);
  }

  /// <summary>
  /// Checks if the file to replace already exists with the desired contents. When the file exists but the contents differ or the file is not found it will be safely created.
  /// </summary>
  public static Boolean ReplaceFileWhenNecessary(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions,
    String targetFilePath, String? signatureFilePath, Byte[] contents, Boolean temporaryFile,
    DateTime? requestedCreationDateTimeUtc = null, DateTime? requestedLastModifiedDateTimeUtc = null,
    Double? maxAllowedTimestampDifferenceMs = null, Boolean ignoreMilliSeconds = true)
  {
    // These are declared outside the try so the catch block can attach whatever values were
    // reached to the exception. Values never set remain null or default(DateTime).
    String? SollMd5 = null;
    String? IstMd5  = null;
    DateTime SollCreatedUtc         = default,
             IstCreatedSignatureUtc = default,
             IstCreatedTargetUtc    = default;
    DateTime SollLastModifiedUtc          = default,
             IstLastModifiedSignatureUtc  = default,
             IstLastModifiedTargetUtc     = default;

    try
    {
      DraritixTrace.WriteLine(
        owner, executionOptions,
        $"Replace file '{targetFilePath}' when deemed necessary (BLOB {contents.Length:N0} bytes, temporary file: {temporaryFile}, max allowed timestamp difference: {maxAllowedTimestampDifferenceMs:N0} ms, ignore ms: {ignoreMilliSeconds}, requested creation date/time: {requestedCreationDateTimeUtc}, requested last modified date/time: {requestedLastModifiedDateTimeUtc}, signature file '{signatureFilePath}').",
        "itgenfuy054",
        LoggingLevel.Debug,
        parameter1: contents.Length,
        parameter2: maxAllowedTimestampDifferenceMs);

      String? TargetDirectoryName = Path.GetDirectoryName(targetFilePath);

      // The target's folder is created first, so both the existence check and a forced write below
      // find a directory in place.
      FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, TargetDirectoryName);

      // With no signature path given, the signature sits beside the target with "-jsig" appended.
      // For example, "app.config" gets "app.config-jsig".
      if (signatureFilePath == null)
      {
        signatureFilePath = StringifyFormat.FormatSafe("{0}-jsig", targetFilePath);
      }

      String? SignatureDirectoryName = Path.GetDirectoryName(signatureFilePath);

      // The signature folder is ensured separately only when it differs from the target folder,
      // which avoids a redundant call for the default "-jsig" case.
      if (TargetDirectoryName != SignatureDirectoryName)
      {
        FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, SignatureDirectoryName);
      }

      // A missing target always means a write. The return value true tells the caller the file was
      // (re)written.
      if (!FileBasicUtility.CheckFileExists(owner, executionOptions, targetFilePath))
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,
          "At least the target file does not exist. Force file replacement.",
          "itgenfuy055",
          LoggingLevel.Debug
        );

        // The forced write gets 10 retries, with sleeps of about 250 ms varying by up to 100 ms.
        // The same values are used at every forced replacement in this method.
        ReplaceFileForced(owner, executionOptions, targetFilePath, signatureFilePath, contents, temporaryFile, 10, 250, 100, requestedCreationDateTimeUtc, requestedLastModifiedDateTimeUtc);

        return true;
      }

      // A target without a signature cannot be verified, so it is rewritten along with a fresh
      // signature.
      if (!FileBasicUtility.CheckFileExists(owner, executionOptions, signatureFilePath))
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,
          "At least the signature file does not exist. Force file replacement.",
          "itgenfuy084",
          LoggingLevel.Debug
        );

        ReplaceFileForced(owner, executionOptions, targetFilePath, signatureFilePath, contents, temporaryFile, 10, 250, 100, requestedCreationDateTimeUtc, requestedLastModifiedDateTimeUtc);

        return true;
      }

      String? TextSignature = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, signatureFilePath, FileShare.Read, null);

      FileSignature? JsonSignatureOld;
      try
      {
        // An empty or null text skips parsing and goes to the else branch, which leaves the stored
        // checksum empty. The comparison at the checksum test then forces a rewrite.
        if (!String.IsNullOrEmpty(TextSignature))
        {
          // A text of exactly 32 characters is taken as a bare checksum in the plain format,
          // without JSON parsing. JsonSignatureOld stays null, so the format version check further
          // down does not apply to it.
          if (TextSignature.Length == 32)
          {
            JsonSignatureOld = null;
            IstMd5           = TextSignature;

            DraritixTrace.WriteLine(
              owner, executionOptions,
              "Non-JSON file signature found.",
              "itgenfuy079",
              LoggingLevel.Debug
            );
          }
          else
          {
            // This inner catch only attaches up to 4096 characters of the signature text to the
            // exception. It then rethrows to the outer catch, which logs the error and lets the
            // method carry on.
            try
            {
              JsonSignatureOld = JsonConvert.DeserializeObject<FileSignature>(TextSignature, BasicJsonUtility.DefaultJsonSerializerSettings);
            }
            catch (Exception e)
            {
              e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-file-signature-json", TextSignature?.CutOutWithEllipsis(4096));
              throw;
            }

            // Deserializing can yield null without throwing, for example for the JSON text null.
            // The stored checksum is then treated as absent, which forces a rewrite.
            if (JsonSignatureOld == null)
            {
              IstMd5 = null;

              DraritixTrace.WriteLine(
                owner, executionOptions,
                "No file signature found.",
                "itgenfuy073",
                LoggingLevel.Warning
              );
            }
            else
            {
              // The checksum recorded by ReplaceFileForced is what the desired contents are
              // compared against. The target file itself is never read or hashed here.
              IstMd5 = JsonSignatureOld.Md5Checksum;

              DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Found file signature: {JsonSignatureOld}",
                "itgenfuy074",
                LoggingLevel.Debug
              );
            }
          }
        }
        else
        {
          // An empty signature file leaves the stored checksum empty, which String.IsNullOrEmpty
          // in the comparison below treats like a missing one.
          JsonSignatureOld = null;
          IstMd5           = TextSignature;

          DraritixTrace.WriteLine(
            owner, executionOptions,
            "Empty JSON file signature found.",
            "itgenfuy093",
            LoggingLevel.Warning
          );
        }
      }
      catch (Exception e)
      {
        // An unreadable signature is not an error for the caller. The method goes on with IstMd5
        // unset, which makes the comparison below force a rewrite.
        JsonSignatureOld = null;
        DraritixTrace.WriteLine(
          owner, executionOptions,
          $"File signature was invalid: {e}",
          "itgenfuy078",
          LoggingLevel.Warning
        );
      }

      // The checksum of the desired bytes is computed only after the signature has been read. The
      // target's current contents are never hashed.
      SollMd5 = Encryption.DetermineChecksum(owner, executionOptions, contents);

      // Either checksum being empty, or the two texts differing, forces a rewrite. The comparison
      // is ordinal and case sensitive, so a stored checksum in other letter case also counts as a
      // difference.
      if (String.IsNullOrEmpty(SollMd5) || String.IsNullOrEmpty(IstMd5) || SollMd5 != IstMd5)
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,
          $"MD5 checksums differ: ist {IstMd5} versus soll {SollMd5}. Force file replacement.",
          "itgenfuy056",
          LoggingLevel.Debug
        );

        ReplaceFileForced(owner, executionOptions, targetFilePath, signatureFilePath, contents, temporaryFile, 10, 250, 100, requestedCreationDateTimeUtc, requestedLastModifiedDateTimeUtc);

        return true;
      }

      // The contents match, but a signature in an outdated format is still rewritten so it gets
      // the current format. A plain 32-character signature leaves JsonSignatureOld null, so this
      // test is false for it.
      if (JsonSignatureOld?.IsFormatVersionDepreciated == true)
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,
          $"File signature format must be increased from {JsonSignatureOld.FormatVersion} to 1.",
          "itgenfuy077",
          LoggingLevel.Debug
        );

        ReplaceFileForced(owner, executionOptions, targetFilePath, signatureFilePath, contents, temporaryFile, 10, 250, 100, requestedCreationDateTimeUtc, requestedLastModifiedDateTimeUtc);

        return true;
      }

      // The tolerance defaults to 5000 ms, and negative values are clamped to 0. For example, null
      // gives 5000, -20 gives 0 and 1500 stays 1500. It is used for both the skew test and the
      // timestamp comparisons.
      Double maxAllowedTimestampDifferenceMsEffective = Math.Max(maxAllowedTimestampDifferenceMs ?? 5000d, 0d);

      // The files are looked at again through FileInfo because they may have changed or vanished
      // since the existence checks above. A missing file at this point again forces a rewrite.
      FileInfo fiSignature = new FileInfo(signatureFilePath);
      FileInfo fiTarget    = new FileInfo(targetFilePath);

      if (fiSignature == null || fiTarget == null || !fiSignature.Exists || !fiTarget.Exists)
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,
          "Signature file or target file did not exist.",
          "itgenfuy075",
          LoggingLevel.Warning
        );

        ReplaceFileForced(owner, executionOptions, targetFilePath, signatureFilePath, contents, temporaryFile, 10, 250, 100, requestedCreationDateTimeUtc, requestedLastModifiedDateTimeUtc);

        return true;
      }

      // ReplaceFileForced writes the target before the signature, so a matching pair normally has
      // a skew of zero or less. With the 5000 ms default, a target written 6000 ms after its
      // signature fails the test and is rewritten.
      TimeSpan SignatureTargetSkew = fiTarget.LastWriteTimeUtc - fiSignature.LastWriteTimeUtc;
      if (SignatureTargetSkew.TotalMilliseconds >= maxAllowedTimestampDifferenceMsEffective)
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,
          "Signature file older than target file.",
          "itgenfuy076",
          LoggingLevel.Debug
        );

        ReplaceFileForced(owner, executionOptions, targetFilePath, signatureFilePath, contents, temporaryFile, 10, 250, 100, requestedCreationDateTimeUtc, requestedLastModifiedDateTimeUtc);

        return true;
      }

      // Some storage systems store timestamps at one second precision.
      TimeSpan maxDifferenceTimestamp = ignoreMilliSeconds ? TimeSpan.FromSeconds(1) : TimeSpan.Zero;

      DraritixTrace.WriteLine(
        owner, executionOptions,
        "Contents of the file match the desired contents according to the signature. No action necessary other than ensuring that creation/modified times match.",
        "itgenfuy057",
        LoggingLevel.Debug
      );

      // Creation times are touched only when the caller asks for a specific one. Otherwise the
      // existing creation times are left as they are.
      if (requestedCreationDateTimeUtc.HasValue)
      {
        SollCreatedUtc         = requestedCreationDateTimeUtc.Value;
        IstCreatedSignatureUtc = fiSignature.CreationTimeUtc;
        IstCreatedTargetUtc    = fiTarget.CreationTimeUtc;

        SollCreatedUtc         = SollCreatedUtc.Truncate(maxDifferenceTimestamp);
        IstCreatedSignatureUtc = IstCreatedSignatureUtc.Truncate(maxDifferenceTimestamp);
        IstCreatedTargetUtc    = IstCreatedTargetUtc.Truncate(maxDifferenceTimestamp);

        // Exact equality after truncation needs no action. A difference inside the tolerance is
        // accepted. For example, with 5000 ms, a difference of -3000 ms is kept, while 7000 ms
        // leads to SetCreationTimeUtc.
        if (IstCreatedSignatureUtc != SollCreatedUtc)
        {
          Double SignatureCreatedDiffMs = (IstCreatedSignatureUtc - SollCreatedUtc).TotalMilliseconds;
          if (Math.Abs(SignatureCreatedDiffMs) >= maxAllowedTimestampDifferenceMsEffective)
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Change creation time on signature file from {IstCreatedSignatureUtc} to {SollCreatedUtc} (UTC).",
              "itgenfuy058",
              LoggingLevel.Debug
            );

            FileBasicUtility.SetCreationTimeUtc(owner, executionOptions, signatureFilePath, SollCreatedUtc);
          }
          else
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Creation time on signature file matches {SollCreatedUtc} (UTC) with allowed difference of {SignatureCreatedDiffMs:N0} ms.",
              "itgenfuy085",
              LoggingLevel.Debug,
              null, null, SignatureCreatedDiffMs
            );
          }
        }
        else
        {
          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Creation time on signature file matches {SollCreatedUtc} (UTC).",
            "itgenfuy092",
            LoggingLevel.Debug
          );
        }

        // Same rule as for the signature file, applied to the target independently, so one file
        // may be adjusted while the other is left alone.
        if (IstCreatedTargetUtc != SollCreatedUtc)
        {
          Double TargetCreatedDiffMs = (IstCreatedTargetUtc - SollCreatedUtc).TotalMilliseconds;
          if (Math.Abs(TargetCreatedDiffMs) >= maxAllowedTimestampDifferenceMsEffective)
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Change creation time on target file from {IstCreatedTargetUtc} to {SollCreatedUtc} (UTC).",
              "itgenfuy059",
              LoggingLevel.Debug
            );

            FileBasicUtility.SetCreationTimeUtc(owner, executionOptions, targetFilePath, SollCreatedUtc);
          }
          else
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Creation time on target file matches {SollCreatedUtc} (UTC) with allowed difference of {TargetCreatedDiffMs:N0} ms.",
              "itgenfuy086",
              LoggingLevel.Debug,
              null, null, TargetCreatedDiffMs
            );
          }
        }
        else
        {
          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Creation time on target file matches {SollCreatedUtc} (UTC).",
            "itgenfuy091",
            LoggingLevel.Debug
          );
        }
      }

      // Last write times follow the same pattern. They are read from the FileInfo snapshots taken
      // before any creation time was changed.
      if (requestedLastModifiedDateTimeUtc.HasValue)
      {
        SollLastModifiedUtc         = requestedLastModifiedDateTimeUtc.Value;
        IstLastModifiedSignatureUtc = fiSignature.LastWriteTimeUtc;
        IstLastModifiedTargetUtc    = fiTarget.LastWriteTimeUtc;

        SollLastModifiedUtc         = SollLastModifiedUtc.Truncate(maxDifferenceTimestamp);
        IstLastModifiedSignatureUtc = IstLastModifiedSignatureUtc.Truncate(maxDifferenceTimestamp);
        IstLastModifiedTargetUtc    = IstLastModifiedTargetUtc.Truncate(maxDifferenceTimestamp);

        // Setting the signature's last write time here is not checked again against the target
        // skew rule above. The next call will apply that rule to the new times.
        if (IstLastModifiedSignatureUtc != SollLastModifiedUtc)
        {
          Double SignatureLastModifiedDiffMs = (IstLastModifiedSignatureUtc - SollLastModifiedUtc).TotalMilliseconds;
          if (Math.Abs(SignatureLastModifiedDiffMs) >= maxAllowedTimestampDifferenceMsEffective)
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Change last modified time on signature file from {IstLastModifiedSignatureUtc} to {SollLastModifiedUtc} (UTC).",
              "itgenfuy060",
              LoggingLevel.Debug
            );

            FileBasicUtility.SetLastWriteTimeUtc(owner, executionOptions, signatureFilePath, SollLastModifiedUtc);
          }
          else
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Last modified time on signature file matches {SollLastModifiedUtc} (UTC) with allowed difference of {SignatureLastModifiedDiffMs:N0} ms.",
              "itgenfuy087",
              LoggingLevel.Debug,
              null, null, SignatureLastModifiedDiffMs
            );
          }
        }
        else
        {
          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Last modified time on signature file matches {SollLastModifiedUtc} (UTC).",
            "itgenfuy089",
            LoggingLevel.Debug
          );
        }

        if (IstLastModifiedTargetUtc != SollLastModifiedUtc)
        {
          Double TargetLastModifiedDiffMs = (IstLastModifiedTargetUtc - SollLastModifiedUtc).TotalMilliseconds;
          if (Math.Abs(TargetLastModifiedDiffMs) >= maxAllowedTimestampDifferenceMsEffective)
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Change last modified time on target file from {IstLastModifiedTargetUtc} to {SollLastModifiedUtc} (UTC).",
              "itgenfuy061",
              LoggingLevel.Debug
            );

            FileBasicUtility.SetLastWriteTimeUtc(owner, executionOptions, targetFilePath, SollLastModifiedUtc);
          }
          else
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Last modified time on target file matches {SollLastModifiedUtc} (UTC) with allowed difference of {TargetLastModifiedDiffMs:N0} ms.",
              "itgenfuy088",
              LoggingLevel.Debug,
              null, null, TargetLastModifiedDiffMs
            );
          }
        }
        else
        {
          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Last modified time on target file matches {SollLastModifiedUtc} (UTC).",
            "itgenfuy090",
            LoggingLevel.Debug
          );
        }
      }

      // False means the contents were not rewritten. Creation and last write times may still have
      // been changed above.
      return false;
    }
    catch (Exception e)
    {
      // On any failure, the file states, both checksums and all timestamps reached so far are
      // attached to the exception before rethrowing. Unreached timestamps appear as
      // default(DateTime). Times use the yyyyMMddHHmmssfff pattern, except the two actual creation
      // times, which are stored as DateTime values.
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-datautility-replace-file-target-info",
        FileBasicUtility.GetFileInfo(owner, executionOptions, targetFilePath),
        false);
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-datautility-replace-file-signature-info",
        FileBasicUtility.GetFileInfo(owner, executionOptions, signatureFilePath),
        false);
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-datautility-replace-file-requested-creation-utc",
        requestedCreationDateTimeUtc?.ToString("yyyyMMddHHmmssfff"));
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-datautility-replace-file-requested-last-modified-utc",
        requestedLastModifiedDateTimeUtc?.ToString("yyyyMMddHHmmssfff"));
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-datautility-replace-file-soll-md5",
        SollMd5);
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-datautility-replace-file-ist-md5",
        IstMd5);
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-datautility-replace-file-soll-created",
        SollCreatedUtc.ToString("yyyyMMddHHmmssfff"));
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-datautility-replace-file-ist-created-signature",
        IstCreatedSignatureUtc);
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-datautility-replace-file-ist-created-target",
        IstCreatedTargetUtc);
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-datautility-replace-file-soll-last-modified",
        SollLastModifiedUtc.ToString("yyyyMMddHHmmssfff"));
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-datautility-replace-file-ist-last-modified-signature",
        IstLastModifiedSignatureUtc.ToString("yyyyMMddHHmmssfff"));
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-datautility-replace-file-ist-last-modified-target",
        IstLastModifiedTargetUtc.ToString("yyyyMMddHHmmssfff"));
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-datautility-replace-file-max-timestamp-diff-ms",
        maxAllowedTimestampDifferenceMs);
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-datautility-replace-file-ignore-ms",
        ignoreMilliSeconds);

      // A bare throw keeps the original exception type and stack trace, now with the extra data
      // attached.
      throw;
    }
  }

  /// <summary>
  /// Replaces a file with the desired contents including accompanying signature.
  /// </summary>
  public static void ReplaceFileForced(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions,
    String targetFilePath, String signatureFilePath, Byte[] contents, Boolean temporaryFile,
    Int32 numberOfRetries = 10, Int32 averageSleepMsBetweenTries = 250, Int32 maxDeviationSleepMsBetweenTries = 100,
    DateTime? requestedCreationDateTimeUtc = null, DateTime? requestedLastModifiedDateTimeUtc = null)
  {
    try
    {
      DraritixTrace.WriteLine(
        owner, executionOptions,
        StringifyFormat.FormatSafe("Replace file '{0}' by desired content.", targetFilePath),
        "itgenfuy062",
        LoggingLevel.Debug);

      // The checksum is taken from the bytes about to be written, not from the file afterwards.
      // The signature therefore records the intended contents.
      String MessageDigestMd5 = Encryption.DetermineChecksum(owner, executionOptions, contents);

      // A null array yields a length of 0 for the signature rather than throwing here.
      Int32 ContentsLength = contents?.Length ?? 0;

      // The target is written before the signature. If the signature write then fails, the old
      // signature no longer matches, and the next ReplaceFileWhenNecessary call rewrites both.
      // This order also keeps the signature at least as new as the target, which the skew test
      // expects.
      FileBasicUtility.WriteAllBytesToFile(owner, executionOptions,
        targetFilePath, contents!, temporaryFile,
        false, numberOfRetries, averageSleepMsBetweenTries, maxDeviationSleepMsBetweenTries,
        requestedCreationDateTimeUtc, requestedLastModifiedDateTimeUtc);

      // The signature JSON holds the checksum, the target path, the byte length and the requested
      // times. ReplaceFileWhenNecessary reads the checksum and format version back from it.
      String ContentsSignature =
        JsonConvert.SerializeObject(new FileSignature(MessageDigestMd5, targetFilePath, ContentsLength, requestedCreationDateTimeUtc, requestedLastModifiedDateTimeUtc)
        );

      // The signature gets the same retry settings and the same requested times as the target, so
      // both files end up with matching timestamps when times are requested.
      FileBasicUtility.WriteAllTextToFile(owner, executionOptions,
        signatureFilePath, ContentsSignature, temporaryFile,
        null, false, numberOfRetries, averageSleepMsBetweenTries, maxDeviationSleepMsBetweenTries,
        requestedCreationDateTimeUtc, requestedLastModifiedDateTimeUtc);
    }
    catch (IOException ex)
    {
      // Only IOException is enriched with both paths, file states, the retry settings and the
      // requested times. Other exception types pass through without this data.
      ex.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-fileutil-replace-file-path",
        targetFilePath);
      ex.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-fileutil-replace-file-signature-path",
        signatureFilePath);
      ex.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-fileutil-replace-file-path-info",
        FileBasicUtility.GetFileInfo(owner, executionOptions, targetFilePath));
      ex.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-fileutil-replace-file-signature-path-info",
        FileBasicUtility.GetFileInfo(owner, executionOptions, signatureFilePath));
      ex.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-fileutil-replace-file-number-retries",
        numberOfRetries);
      ex.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-fileutil-replace-file-average-sleep-ms",
        averageSleepMsBetweenTries);
      ex.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-fileutil-replace-file-max-deviation-sleep-ms",
        maxDeviationSleepMsBetweenTries);
      ex.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-fileutil-replace-file-contents-length",
        contents?.Length);
      ex.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-fileutil-replace-file-requested-created",
        requestedCreationDateTimeUtc?.ToString("yyyyMMddHHmmssfff"));
      ex.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-fileutil-replace-file-requested-last-modified",
        requestedLastModifiedDateTimeUtc?.ToString("yyyyMMddHHmmssfff"));

      throw;
    }
  }

  /// <summary>
  /// Ensures a set of files are deleted.
  ///
  /// When a file can not be deleted an exception will be thrown.
  /// </summary>
  /// <param name="owner">Owning object holding state.</param>
  /// <param name="executionOptions">Options for sql execution.</param>
  /// <param name="filePaths">Set of files and directories to remove.</param>
  /// <param name="maxNumberToDelete">Maximum number of files to delete defensively.</param>
  /// <param name="naturalKey">Modelling key value for user error message, for example the column or context.</param>
  /// <returns>Number of files were deleted or not found.</returns>
  public static Int32 EnsureFilesDeleted(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, 
    String[] filePaths, String naturalKey, Int32? maxNumberToDelete = 20)
  {
    // Each path handled raises the count, whether the file was deleted or was already absent. A
    // null array returns 0.
    Int32 DeletedFilesCount = 0;

    if (filePaths != null)
    {
      foreach (String FilePath in filePaths)
      {
        // Cancellation is checked before each deletion, so a cancelled run stops between files and
        // has deleted only the earlier ones.
        executionOptions.CancellationToken.ThrowIfCancellationRequested();

        FileBasicUtility.EnsureFileDeleted(owner, executionOptions, FilePath);

        DeletedFilesCount++;

        // The limit is checked after each deletion, so with the default of 20, the exception comes
        // right after the 21st path has been handled. A null maxNumberToDelete means no limit.
        if (maxNumberToDelete.HasValue
            && DeletedFilesCount > maxNumberToDelete.Value)
        {
          throw new ValidationException(
            owner, executionOptions,
            "itgenfuy002",
            StringifyFormat.FormatSafe(
              TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy002_user_message_par1"),
              maxNumberToDelete),
            null,
            null,
            naturalKey);
        }
      }
    }

    return DeletedFilesCount;
  }

  /// <summary>
  /// Ensures a set of files are deleted using a file specification, for example c:\temp\*.plugin.
  ///
  /// When a file can not be deleted an exception will be thrown.
  /// </summary>
  /// <param name="owner">Owning object holding state.</param>
  /// <param name="executionOptions">Options for sql execution.</param>
  /// <param name="fileSpecification">Example c:\temp\*.plugin.</param>
  /// <param name="maxNumberToDelete">Maximum number of files to delete defensively.</param>
  /// <returns>Number of files were deleted or not found.</returns>
  public static Int32 EnsureFilesDeleted(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, 
    String fileSpecification, Int32? maxNumberToDelete = 20)
  {
    // An empty specification is rejected before any path parsing, so no directory is ever listed
    // for it.
    if (String.IsNullOrEmpty(fileSpecification))
    {
      throw new ValidationException(
        owner, executionOptions,
        "itgenfuy010",
        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy010_user_message")
      );
    }

    // The directory part decides where to look. For example, "c:\temp\*.plugin" gives "c:\temp"
    // and the filter "*.plugin", while "*.plugin" alone has no directory part and uses the current
    // directory.
    String? directoryPart = Path.GetDirectoryName(fileSpecification);
    String directoryEffective;

    if (String.IsNullOrEmpty(directoryPart))
    {
      directoryEffective =
        System.Environment.CurrentDirectory
        ;
    }
    else
    {
      // Convert relative directory in full directory.
      directoryEffective = new DirectoryInfo(directoryPart).FullName;
    }

    // Guards against an empty result from the current directory or from FullName before anything
    // is listed.
    if (String.IsNullOrEmpty(directoryEffective))
    {
      throw new ValidationException(
        owner, executionOptions,
        "itgenfuy011",
        StringifyFormat.FormatSafe(
          TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy011_user_message_par1"),
          fileSpecification),
        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy011_hint")
      );
    }

    // A specification that ends with a directory separator has no file name part. It is rejected
    // so that a bare folder path cannot be taken as a filter.
    String? fileFilter = Path.GetFileName(fileSpecification);

    if (String.IsNullOrEmpty(fileFilter))
    {
      throw new ValidationException(
        owner, executionOptions,
        "itgenfuy012",
        StringifyFormat.FormatSafe(
          TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy012_user_message_par1"),
          fileSpecification),
        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy012_hint")
        );
    }

    // The matching files are listed once, up front, into an array. The array overload then deletes
    // them, applies the count limit and uses "File pattern" as the key in its error.
    String[] filePaths =
      FileBasicUtility.GetDirectoryFiles(owner, executionOptions,
        directoryEffective, fileFilter)
      .ToArray();

    return EnsureFilesDeleted(owner, executionOptions, filePaths, "File pattern", maxNumberToDelete);
  }

  /// <summary>
  /// Moves one or more files matching a wildcard file name.
  /// Throws a generic ValidationException using the translation system when the source or target directory is not found;
  /// when the source file spec can not be split in source directory and file name; when multiple source files are to be moved to a single target file;
  /// when a single file can not be moved to its target location.
  /// </summary>
  public static void MoveFiles(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions,
    String sourceFileSpecification, String targetFileSpecification)
  {
    if (String.IsNullOrEmpty(sourceFileSpecification))
    {
      throw new ValidationException(
        owner, executionOptions,
        "itgenfuy013",
        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy013_user_message")
      );
    }

    // The source directory is resolved the same way as in EnsureFilesDeleted: the current
    // directory when none is given, otherwise the full path of the given part.
    String? directoryPart = Path.GetDirectoryName(sourceFileSpecification);
    String sourceDirectory;

    if (String.IsNullOrEmpty(directoryPart))
    {
      sourceDirectory =
        System.Environment.CurrentDirectory
        ;
    }
    else
    {
      // Convert relative directory in full directory.
      sourceDirectory = new DirectoryInfo(directoryPart).FullName;
    }

    if (String.IsNullOrEmpty(sourceDirectory))
    {
      throw new ValidationException(
        owner, executionOptions,
        "itgenfuy014",
        StringifyFormat.FormatSafe(
          TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy014_user_message_par1"),
          sourceFileSpecification),
        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy014_hint")
      );
    }

    // The file name part of the source is the wildcard filter used when listing files.
    String? sourceFileFilter = Path.GetFileName(sourceFileSpecification);

    if (String.IsNullOrEmpty(sourceFileFilter))
    {
      throw new ValidationException(
        owner, executionOptions,
        "itgenfuy015",
        StringifyFormat.FormatSafe(
          TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy015_user_message_par1"),
          sourceFileSpecification),
        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy015_hint")
        );
    }

    if (String.IsNullOrEmpty(targetFileSpecification))
    {
      throw new ValidationException(
        owner, executionOptions,
        "itgenfuy016",
        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy016_user_message")
      );
    }

    // directoryPart is reused for the target. The resolved target directory is the folder that
    // must exist, whether the target names a file or a folder.
    directoryPart = Path.GetDirectoryName(targetFileSpecification);
    String targetDirectory;

    if (String.IsNullOrEmpty(directoryPart))
    {
      targetDirectory =
        System.Environment.CurrentDirectory
        ;
    }
    else
    {
      // Convert relative directory in full directory.
      targetDirectory = new DirectoryInfo(directoryPart).FullName;
    }

    if (String.IsNullOrEmpty(sourceDirectory))
    {
      throw new ValidationException(
        owner, executionOptions,
        "itgenfuy027",
        StringifyFormat.FormatSafe(
          TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy027_user_message_par1"),
          sourceFileSpecification),
        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy027_hint")
      );
    }

    // Both directories must exist before anything moves. A missing folder fails the whole call
    // without moving any file.
    if (!System.IO.Directory.Exists(sourceDirectory))
    {
      throw new ValidationException(
        owner, executionOptions,
        "itgenfuy021",
        StringifyFormat.FormatSafe(
          TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy021_user_message_par2"),
          sourceFileSpecification,
          sourceDirectory)
      );
    }

    if (!System.IO.Directory.Exists(targetDirectory))
    {
      throw new ValidationException(
        owner, executionOptions,
        "itgenfuy022",
        StringifyFormat.FormatSafe(
          TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy022_user_message_par2"),
          sourceFileSpecification,
          targetDirectory)
      );
    }

    // When the target specification itself names an existing folder, each file keeps its name
    // inside it. Otherwise the target is taken as the full path of one file.
    Boolean targetIsDirectory = System.IO.Directory.Exists(targetFileSpecification);

    String[] sourceFilePaths =
      FileBasicUtility.GetDirectoryFiles(owner, executionOptions,
        sourceDirectory, sourceFileFilter)
      .ToArray();

    // Several matches cannot all move to one file path, so the call fails before any file is
    // moved. When nothing matches, the loop below does nothing and no error is raised.
    if ((sourceFilePaths.Length > 1)
        && !targetIsDirectory
       )
    {
      throw new ValidationException(
        owner, executionOptions,
        "itgenfuy017",
        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy017_user_message"),
        StringifyFormat.FormatSafe(
          TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy017_hint_par1"),
          targetFileSpecification)
      );
    }

    foreach (String sourceFilePath in sourceFilePaths)
    {
      // Cancellation is checked before each move, so files already moved stay moved when a cancel
      // arrives.
      executionOptions.CancellationToken.ThrowIfCancellationRequested();

      String sourceFileName = Path.GetFileName(sourceFilePath)!;

      String targetFilePath;

      if (targetIsDirectory)
      {
        targetFilePath = Path.Combine(targetFileSpecification, sourceFileName);
      }
      else
      {
        targetFilePath = targetFileSpecification;
      }

      DraritixTrace.WriteLine(
        owner, executionOptions,
        $"Move file '{sourceFilePath}' to '{targetFilePath}'.",
        "itgenfuy063",
        LoggingLevel.Debug
      );

      Exception? exceptionHappened = null;

      try
      {
        // File.Move without the overwrite option throws when the target file already exists. That
        // failure is then reported through the catch below as a ValidationException for the source
        // path.
        File.Move(sourceFilePath, targetFilePath);
        // continue runs inside the try, so the finally block still registers the successful move,
        // with exceptionHappened still null.
        continue;
      }
      catch (Exception e)
      {
        exceptionHappened = e;

        e.Data.AddOrKeepUntyped(
          owner, executionOptions,
          "draritix-fileutil-move-file-path-source",
          sourceFilePath);
        e.Data.AddOrKeepUntyped(
          owner, executionOptions,
          "draritix-fileutil-move-file-path-source-info",
          FileBasicUtility.GetFileInfo(owner, executionOptions, sourceFilePath));
        e.Data.AddOrKeepUntyped(
          owner, executionOptions,
          "draritix-fileutil-move-file-path-target",
          targetFilePath);

        // The low-level error is wrapped as the inner exception of a user-facing
        // ValidationException. The path data added above sits on that inner exception.
        throw new ValidationException(
          owner, executionOptions,
          "itgenfuy018",
          StringifyFormat.FormatSafe(
            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_fuy018_user_message_par1"),
            sourceFilePath
          ),
          null,
          null,
          null,
          e);
      }
      finally
      {
        // Every move attempt is registered, successful or not. The loop stops at the first failure
        // because of the throw above.
        ManagedFilesUtility.RegisterFileMove(owner, executionOptions, ManagedFileTypes.Other, "itgenfuy097", sourceFilePath, targetFilePath, exceptionHappened);
      }
    }
  }

  /// <summary>
  /// Empty a directory.
  /// </summary>
  public static void Empty(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions,
    DirectoryInfo directory, Boolean ignoreError = false,
    Int32 numberOfRetries = 3, Int32 averageSleepMsBetweenTries = 250, Int32 maxDeviationSleepMsBetweenTries = 100)
  {
    try
    {
      DraritixTrace.WriteLine(
        owner, executionOptions,
        StringifyFormat.FormatSafe("Empty the directory '{0}'.", directory.Name),
        "itgenfuy064",
        LoggingLevel.Debug);

      using KeyedLock.Releaser @lock = KeyedLock.Enter("directory$empty$" + directory.FullName);

      // http://www.codeproject.com/Articles/18297/Recursively-delete-entire-directory-tree

      FileInfo[] files = directory.GetFiles("*", SearchOption.AllDirectories);
      // The file list is taken while holding the keyed lock named "directory$empty$" plus the full
      // path. Two calls for the same directory therefore run one after the other, while calls for
      // different directories do not block each other. The lock is released when the method ends.
      if (files.Length > 0)
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,
          StringifyFormat.FormatSafe("Remove {0:N0} files in the directory.", files.Length),
          "itgenfuy065",
          LoggingLevel.Debug,
          null, null, null, files.Length);

        foreach (FileInfo file in files)
        {
          // Every file in the tree is removed first, each with the given retries and sleeps. When
          // ignoreError is set, some files may survive, and then their subdirectories stay in
          // place below.
          FileBasicUtility.EnsureFileDeleted(owner, executionOptions,
            file.FullName, ignoreError, numberOfRetries,
            averageSleepMsBetweenTries, maxDeviationSleepMsBetweenTries, "empty directory " + directory.FullName);
        }
      }

      // Only direct subdirectories are listed. The directory itself is never deleted, only
      // emptied.
      DirectoryInfo[] subdirectories = directory.GetDirectories();
      if (subdirectories.Length > 0)
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,
          StringifyFormat.FormatSafe("Remove {0:N0} subdirectories in the directory when they are empty.", subdirectories.Length),
          "itgenfuy066",
          LoggingLevel.Debug,
          null, null, null, subdirectories.Length);

        foreach (DirectoryInfo directoryInfo in subdirectories)
        {
          // A subdirectory is deleted, with its empty nested folders, only when no file is left
          // anywhere below it. Any remaining file keeps the whole subdirectory in place.
          try
          {
            // Remove directory when empty to prevent recursive delete.
            if (directoryInfo.GetFiles("*", SearchOption.AllDirectories).Length == 0)
            {
              // throws when a directory is in use.
              directoryInfo.Delete(true);
            }
          }
          catch (Exception e)
          {
            // The inner catch records which subdirectory failed. The outer catch then adds the
            // directory being emptied, so both paths end up on the exception.
            e.Data.AddOrKeepUntyped(
              owner, executionOptions,
              "draritix-utility-empty-subdirectory",
              directoryInfo.FullName);

            throw;
          }
        }
      }
    }
    catch (Exception e)
    {
      e.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-utility-empty-directory",
        directory.FullName);

      throw;
    }
  }

  /// <summary>
  /// Retrieve a non existing file name.
  /// </summary>
  public static String GetNonExistingFileName(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions,
    String? proposedFileNameWithPath, Boolean forceRequestedFileName = false)
  {
    // A null or empty proposal lets FileBasicUtility choose the folder, the extension and the name
    // by itself.
    if (String.IsNullOrEmpty(proposedFileNameWithPath))
    {
      return FileBasicUtility.GetNonExistingFileName(owner, executionOptions, null, null, null, forceRequestedFileName);
    }

    // The proposal is split into its parts. For example, "C:\out\report.pdf" becomes the folder
    // "C:\out", the extension ".pdf" and the name "report", which FileBasicUtility then recombines
    // while searching for an unused name.
    String? directoryPart = Path.GetDirectoryName(proposedFileNameWithPath);
    String? extension     = Path.GetExtension(proposedFileNameWithPath);

    // Remove extension from main file name, it will be added later.
    String? fileNameSpecified = Path.GetFileNameWithoutExtension(proposedFileNameWithPath);

    return FileBasicUtility.GetNonExistingFileName(owner, executionOptions, directoryPart, extension, fileNameSpecified, forceRequestedFileName);
  }

  /// <summary>
  /// Add a suffix before a file's extension.
  /// </summary>
  public static String? GetFileNameWithSuffixBeforeExtension(String fileName, String suffix)
  {
    // The suffix goes between the name and the extension. For example, "logs/app.txt" with "-1"
    // becomes "logs/app-1.txt", and "readme" with no extension becomes "readme-1".
    String? DirectoryPart = Path.GetDirectoryName(fileName);

    // Remove extension from main file name, it will be added later.
    String? FileWithSuffix = Path.GetFileNameWithoutExtension(fileName);

    String? Extension = Path.GetExtension(fileName);

    // Without a folder part, the bare name is returned, so no separator is added in front of it.
    if (String.IsNullOrEmpty(DirectoryPart))
    {
      return FileWithSuffix + suffix + Extension;
    }

    return Path.Combine(DirectoryPart, FileWithSuffix + suffix + Extension);
  }

  /// <summary>
  /// Constructs a full file name where the file name has the default extension.
  /// </summary>
  public static String GetFileNameWithDefaultExtensionInPath(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, String fileName, String extension, String? searchPath)
  {
    // Only the search path is validated. The directory part of fileName is dropped and replaced by
    // searchPath.
    if (String.IsNullOrEmpty(searchPath))
    {
      throw new DraritixSystemException(
        owner, executionOptions,
        "itgenfuy009",
        "The search path is not defined."
      );
    }

    // The default extension is used only when fileName has none, and it is appended exactly as
    // given. For example, "data" with ".xml" in "/cfg" gives "/cfg/data.xml", while "data.json"
    // keeps ".json".
    String fileWithoutExtension =
      Path.GetFileNameWithoutExtension(fileName);

    String fileExtension =
      Path.GetExtension(fileName);

    // Partially duplicated code of GetNonExistingFileName.
    String result = Path.Combine(searchPath, fileWithoutExtension + (String.IsNullOrEmpty(fileExtension) ? extension : fileExtension));

    return result;
  }

  /// <summary>
  /// Returns the name of a non existing temporary file.
  ///
  /// Beware: it only de facto makes a file unique.
  ///
  /// This version can put the files in a specific directory.
  /// </summary>
  public static String GetTempFileName(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions,
    String directory, String? extension = null, String? proposal = null, Boolean forceRequestedFileName = false, Boolean register = false)
  {
    // Only a name is determined here. No file is created, so another process may take the same
    // name before the caller creates it.
    String temporaryFileName = FileBasicUtility.GetNonExistingFileName(owner, executionOptions, directory, extension, proposal, forceRequestedFileName);

    // With register set, the name is handed to FileBasicUtility.RegisterTemporaryFile; otherwise
    // the caller alone keeps track of it.
    if (register)
    {
      FileBasicUtility.RegisterTemporaryFile(owner, executionOptions,
        temporaryFileName);
    }

    return temporaryFileName;
  }

  /// <summary>
  /// Determines a file can be opened for overwriting.
  /// </summary>
  public static Boolean CanFileBeOverWritten(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions,
    String file)
  {
    try
    {
      Boolean cleanupOnReadOnly = false;

      // A file that does not exist can always be created, so true is returned without any
      // attributes being checked.
      if (!FileBasicUtility.CheckFileExists(owner, executionOptions, file, cleanupOnReadOnly))
      {
        return true;
      }

      // A read-only attribute means false immediately. Otherwise the file is opened with
      // FileShare.None, which fails with IOException when another handle is open. The outer catch
      // turns that failure into false.
      if ((File.GetAttributes(file) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
      {
        using FileStream Stream = new FileStream(file, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None);

        // Now try to read.
        try
        {
          // Reading one byte proves the exclusive open worked. An empty file returns -1 from
          // ReadByte and still counts as true.
          Stream.ReadByte();
          return true;
        }
        catch (IOException)
        {
          return false;
        }
        finally
        {
          Stream.Close();
          Stream.Dispose();
        }
      }

      return false;
    }
    catch (IOException)
    {
      // Only IOException becomes false. Other errors, such as missing access rights, propagate to
      // the caller.
      return false;
    }
  }

  /// <summary>
  /// Returns audit information for XML files.
  /// </summary>
  public static String GetAuditInformationForXmlFiles(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    // Produces the user logon code, the full machine name and the current UTC time, separated by
    // spaces and followed by "(UTC)". The time is formatted by FormatSafe.
    return
      StringifyFormat.FormatSafe(
        "{0} {1} {2} (UTC)",
        DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions),
        DeviceInfoUtility.GetMachineNameFullWhenAccessible(owner, executionOptions),
        DateTime.UtcNow);
  }

  /// <summary>
  /// Returns the file comment to use in generated XML files.
  /// </summary>
  public static String FormatXmlFileComment(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, String fileName, String usageInstructions)
  {
    return
      System.Environment.NewLine +
      System.Environment.NewLine +
      fileName +
      System.Environment.NewLine +
      System.Environment.NewLine +
      GetAuditInformationForXmlFiles(owner, executionOptions) +
      System.Environment.NewLine +
      System.Environment.NewLine +
      AssemblyInfo.GetTopLevelCopyrightComplete(owner, executionOptions) +
      System.Environment.NewLine +
      System.Environment.NewLine +
      AssemblyInfo.GetTopLevelFileVersion(owner, executionOptions) +
      System.Environment.NewLine +
      System.Environment.NewLine +
      AssemblyInfo.GetTopLevelLicenseCode(owner, executionOptions) + " - " +
      AssemblyInfo.GetTopLevelLicenseeName(owner, executionOptions) +
      System.Environment.NewLine +
      System.Environment.NewLine +
      usageInstructions +
      System.Environment.NewLine +
      System.Environment.NewLine;
  }

  /// <summary>
  /// Ensures the central settings directory is created and registered as system directory.
  /// </summary>
  public static void EnsureCentralSettingsDirectoryConfigured(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    String CentralSettingsDirectory = Basics.Helpers.Environment.GetConfigurationFolder(owner, executionOptions)!;

    // The folder is created first because File.GetAttributes fails on a path that does not exist.
    FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, CentralSettingsDirectory);

    if ((File.GetAttributes(CentralSettingsDirectory) & FileAttributes.System) == 0)
    {
      // SetAttributes replaces the whole attribute set with System alone, so flags such as Hidden
      // on the folder are cleared. It runs only when System is not yet set.
      File.SetAttributes(CentralSettingsDirectory, FileAttributes.System);
    }
  }

  /// <summary>
  /// Determines the MIME type based upon the initial first 4096 bytes of the file.
  /// </summary>
  /// <remarks>
  /// Based on: http://www.codeproject.com/Tips/309363/Finding-MIME-Type-from-first-256-bytes-of-a-file
  /// </remarks>
  public static String? GetMimeTypeFromStart(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Byte[] contents)
  {
    try
    {
      // The detection uses a Windows library, so on any other platform the result is null and the
      // caller falls back to something else.
      if (OsPlatformUtility.IsWindows())
      {
        // At most 4096 bytes are passed on. For example, 10,000 input bytes are cut to their first
        // 4096, while a 300 byte array is used as it is, without copying.
        Byte[] kilo4 = contents.Length <= 4096 ? contents : new Byte[4096];
        if (contents.Length > 4096)
        {
          Array.Copy(contents, kilo4, 4096);
        }

        IntPtr result;

        // A return value of 0 means success, and result then points to a Unicode string holding
        // the MIME type. Any other value yields null.
        if (FindMimeFromData(IntPtr.Zero, null, kilo4, kilo4.Length, null, 0, out result, 0) == 0)
        {
          return Marshal.PtrToStringUni(result);
        }

        return null;
      }

      // Failures are logged as warnings and turned into null, so a failed guess never stops the
      // caller.
      return null;
    }
    catch (Exception ex)
    {
      // Log into the void: should not harm function and just postpone the immediate MimeType detection.
      DraritixTrace.WriteLine(
        owner, executionOptions,
        StringifyFormat.FormatSafe("Determining MIME type on basis of first 256 bytes failed with {0}.", ex.ToString()),
        "itgenfuy069",
        LoggingLevel.Warning
      );

      return null;
    }
  }

  /// <summary>
  /// The declaration mirrors the native signature. SizeParamIndex 3 ties the buffer's marshalled
  /// length to cbSize, and GetMimeTypeFromStart passes no URL, no proposed type and flags of 0.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("urlmon.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  private static extern UInt32 FindMimeFromData(IntPtr pBc,
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] String? pwzUrl,
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, ArraySubType =
      System.Runtime.InteropServices.UnmanagedType.I1, SizeParamIndex = 3)]
    Byte[] pBuffer,
    Int32          cbSize,
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] String? pwzMimeProposed,
    Int32      dwMimeFlags,
    out IntPtr ppwzMimeOut,
    Int32      dwReserved);

  /// <summary>
  /// Determines the MIME type of a file based upon the extension, when not decisive the first 256 bytes.
  /// </summary>
  public static String? DetermineMimeType(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions,
    String filePath)
  {
    DraritixTrace.WriteLine(
      owner, executionOptions,
      StringifyFormat.FormatSafe("Determine MIME type of '{0}'.", filePath),
      "itgenfuy070",
      LoggingLevel.Debug
    );

    // The extension is tried first. The file contents are read only when the extension gives no
    // answer.
    String? MimeProposed = FileUtility.GetMimeTypeFromFileNameExtension(owner, executionOptions, filePath);

    DraritixTrace.WriteLine(
      owner, executionOptions,
      StringifyFormat.FormatSafe("MIME type on basis of extension is '{0}'.", MimeProposed),
      "itgenfuy071",
      LoggingLevel.Debug
    );

    if (MimeProposed == null)
    {
      // http://stackoverflow.com/questions/10959705/easier-way-to-read-a-specific-number-of-bytes-from-a-file-c-sharp
      Byte[] kilo4 = new Byte[256];
      // A fixed 256-byte buffer is filled from the start of the file. For a shorter file, for
      // example 100 bytes, the rest of the buffer stays zero and is passed on as well.
      using (FileStream stream = File.OpenRead(filePath))
      {
        if (stream.Length >= 256)
        {
          stream.Read(kilo4, 0, 256);
        }
        else
        {
          stream.Read(kilo4, 0, (Int32)stream.Length);
        }
      }

      MimeProposed = GetMimeTypeFromStart(owner, executionOptions, kilo4);

      DraritixTrace.WriteLine(
        owner, executionOptions,
        StringifyFormat.FormatSafe("Changed MIME type to '{0}' based upon contents of file.", MimeProposed),
        "itgenfuy072",
        LoggingLevel.Debug
      );
    }

    // When both the extension and the contents give no answer, "application/octet-stream" is
    // returned, so this overload never returns null.
    return MimeProposed ?? "application/octet-stream";
  }

  /// <summary>
  /// Determines the MIME type based upon the file extension.
  /// </summary>
  public static String? GetMimeTypeFromFileNameExtension(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions,
    String fileName)
  {
    String extension = Path.GetExtension(fileName);
    if (!String.IsNullOrEmpty(extension))
    {
      // The leading dot is removed, so ".pdf" becomes "pdf". A name without an extension passes an
      // empty string to MimeType.
      extension = extension.TrimStart('.');
    }

    return MimeType.GetMimeTypeOfExtension(owner, executionOptions, extension);
  }

  /// <summary>
  /// Determines the MIME type of a stream based upon first 256 bytes.
  /// </summary>
  /// <param name="owner">Owning object for system state and preferences.</param>
  /// <param name="executionOptions">Options for code execution.</param>
  /// <param name="input">Data stream to inspect.</param>
  /// <returns>The MIME type, for example "image/jpeg".</returns>
  public static String? DetermineMimeType(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions,
    Stream input)
  {
    // http://stackoverflow.com/questions/10959705/easier-way-to-read-a-specific-number-of-bytes-from-a-file-c-sharp
    Byte[] kilo4 = new Byte[256];

    // Reads from the stream's current position and leaves it advanced. Checking Length requires a
    // stream that supports it.
    if (input.Length >= 256)
    {
      input.Read(kilo4, 0, 256);
    }
    else
    {
      input.Read(kilo4, 0, (Int32)input.Length);
    }

    // Unlike the file path overload, there is no "application/octet-stream" fallback here, so null
    // is returned when nothing is detected.
    return GetMimeTypeFromStart(owner, executionOptions, kilo4);
  }

  /// <summary>
  /// Reads the length and modification date/time of a directory and prepares their text representation. In case of exception captures the exception string instead.
  /// </summary>
  /// <param name="owner">Backreference to the owner.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <param name="path">Directory for which the single directory's length and modification date/time is to be shown.</param>
  public static String GetDirectoryInfo(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions,
    String path)
  {
    // Passes straight through to FileBasicUtility with no handling of its own.
    return FileBasicUtility.GetDirectoryInfo(owner, executionOptions, path);
  }

  /// <summary>
  /// Parse a Windows connection string.
  /// </summary>
  /// <param name="owner">Owning object that holds the state and preferences.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <param name="connectionString">Windows connection string to parse.</param>
  /// <returns>The retrieved elements from the connection string.</returns>
  public static Dictionary<String, String> GetWindowsConnectionStringElements(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions,
    String connectionString)
  {
    // Passes straight through to FileBasicUtility; any parsing rules are those of
    // FileBasicUtility.
    return FileBasicUtility.GetWindowsConnectionStringElements(owner, executionOptions, connectionString);
  }

  /// <summary>
  /// Split a list of directories.
  /// </summary>
  /// <param name="csvListDirectoryNames">Comma separated values containing relative or absolute directories.</param>
  /// <returns>Each individual element with surrounding whitespace characters removed.</returns>
  public static String[]? SplitDirectoryList(String? csvListDirectoryNames)
  {
    // Null or empty input gives null rather than an empty array, so callers must check for null.
    if (String.IsNullOrEmpty(csvListDirectoryNames))
    {
      return null;
    }

    // Elements are split on commas and trimmed, but empty ones are kept. For example, " a, b ,,c"
    // gives "a", "b", "" and "c".
    return csvListDirectoryNames.Split(',').Select(b => b.Trim()).ToArray();
  }

#endregion

  #region Fields
  /// <summary>
  /// Cache for GetExecutingAssemblyConfigurationFilesFolder. It stays null until the first call,
  /// and is read outside the lock and written inside it.
  /// </summary>
  private static String?
    ExecutingAssemblyConfigurationFilesFolder;

  /// <summary>
  /// Guards only the first computation of the cached configuration folder. The MD5 hasher is locked
  /// on separately.
  /// </summary>
  private static readonly Object Padlock = new Object();
  #endregion
}
