/*
 * Checks and rewrites file and path names so they avoid reserved device names, trailing dots or
 * spaces, invalid characters and over-long segments. It also builds trace and log file names by
 * filling a mask with process, licence, version, machine and time data.
 * GetFileNameWithProcessInformation fills static fields (the executable name, the application name
 * used in file names and a text naming where that name came from), and
 * GetFileNameWithProcessInformationSource reads those fields.
 * GetFileNameMaskWithProcessInformation turns the same mask into a regular expression that matches
 * the names the builder produces, including the shortened checksum form of the draretro. The
 * remaining helpers split connection strings, describe version resources, handle bitmap alpha and
 * throw DraritixSystemException when a full path or a byte length exceeds a limit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;
using System.Text.RegularExpressions;

namespace Draritix.Basics;

public static partial class FileBasicUtility
{
    /// <summary>
    /// Decides whether the segment of fileName starting at offset with the given length names a
    /// Windows device. Only the part before the first '.' counts, trailing spaces are dropped, and
    /// case is ignored. For example "nul.txt" at offset 0 with length 7 has its dot at 3, which
    /// leaves "nul" and matches NUL. "COM1 .log" gives the name part "COM1 ", which trims to four
    /// characters ending in the digit 1, so it matches too.
    /// </summary>
    private static bool IsReservedDeviceFileName(
        string fileName,
        int    offset,
        int    length
    )
    {
        // This IndexOf overload searches only inside the segment (start offset, count length) and
        // returns an absolute index. A dot in a later segment is therefore never seen, and offset
        // must be subtracted below.
        var extensionOffset = fileName.IndexOf(
            '.',
            offset,
            length
        );

        // Without a dot the whole segment is the name part.
        var nameLength = (extensionOffset < 0
            ? offset + length
            : extensionOffset) - offset;

        // Backs off over trailing spaces. The nameLength > 0 guard stops at the segment start, so
        // a segment like "  .txt" ends with nameLength 0 and matches nothing.
        for (; nameLength > 0 && fileName[offset + nameLength - 1] == ' '; nameLength--)
        {
        }

        // Names are matched by exact length, so "CONSOLE" or "NULL" never match even though they
        // start with a reserved name.
        if (nameLength == 3)
        {
            return MatchesAt(fileName, offset, "CON") ||
                   MatchesAt(fileName, offset, "PRN") ||
                   MatchesAt(fileName, offset, "AUX") ||
                   MatchesAt(fileName, offset, "NUL");
        }

        if (nameLength == 4)
        {
            // Reading position 3 is within the segment because nameLength is 4 here.
            var digit = fileName[offset + 3];

            if (MatchesAt(fileName, offset, "COM") ||
                MatchesAt(fileName, offset, "LPT"))
            {
                // Besides ASCII 0 to 9, the superscript digits one, two and three are also
                // accepted after COM or LPT.
                return (digit >= '0' && digit <= '9') ||
                       digit == '\u00b9' ||
                       digit == '\u00b2' ||
                       digit == '\u00b3';
            }

            // A four-character name that does not start with COM or LPT is never reserved.
            return false;
        }

        if (nameLength == 6)
        {
            return MatchesAt(fileName, offset, "CONIN$");
        }

        return nameLength == 7 && MatchesAt(fileName, offset, "CONOUT$");
    }

    /// <summary>
    /// Compares name against the same number of characters of fileName starting at offset, using
    /// ordinal comparison that ignores case. Callers first check that nameLength equals
    /// name.Length, so the compared range stays inside the segment.
    /// </summary>
    private static bool MatchesAt(
        string fileName,
        int    offset,
        string name
    )
    {
        return string.Compare(
                   fileName,
                   offset,
                   name,
                   0,
                   name.Length,
                   StringComparison.OrdinalIgnoreCase
               ) ==
               0;
    }

    /// <summary>
    /// Rewrites only the segments that are not portable and returns the input instance unchanged
    /// when none needs a change. With allowPathSeparator, '/' and '\\' split the name into segments
    /// and are copied through; without it the whole string is a single segment. For example
    /// "logs/nul.txt" with separators allowed leaves "logs" alone without any builder. Then
    /// "nul.txt" is found reserved, so the builder starts with "logs/" and the rewritten segment is
    /// appended.
    /// </summary>
    public static string EnsurePortableFileNameSegments(
        string  fileName,
        bool    allowPathSeparator, string? replacementForReservedFileNames
    )
    {
        // [Ticket 000000020163] File and directory names with some combinations are reserved for future use.
        // The file or directory name specified (e.g. NUL, PRN) is reserved for use by the system.
        // See: https://learn.microsoft.com/en-us/windows/win32/fileio/naming-a-file#naming-conventions
        // See: https://learn.microsoft.com/en-us/previous-versions/windows/desktop/legacy/aa365247(v=vs.85)

        if (string.IsNullOrEmpty(fileName))
        {
            // Null and empty input are returned as they are, so neither reaches the loop.
            return fileName;
        }

        // The builder stays null until the first segment needs a change, so names that are already
        // fine cause no allocation.
        var builder        = (StringBuilder?)null;
        var segmentOffset  = 0;

        // The loop runs one step past the end (i == fileName.Length) so the last segment, which
        // has no separator after it, goes through the same branch as the others.
        for (var i = 0; i <= fileName.Length; i++)
        {
            var isPathSeparator = i < fileName.Length && allowPathSeparator && (fileName[i] == '/' || fileName[i] == '\\');

            // A segment ends at an allowed separator or at the end of the string.
            if (i >= fileName.Length || isPathSeparator)
            {
                var segmentLength = i - segmentOffset;
                // A segment is changed when it is non-empty and ends in '.' or ' ' or is a
                // reserved device name. Short-circuit evaluation means fileName[i - 1] is read
                // only when the segment has at least one character, so it is always the segment's
                // last character. When separators are allowed, segments made only of dots, such as
                // "." and "..", are kept, so relative paths survive.
                var changeNameSegment =
                    segmentLength > 0 &&
                    (
                        fileName[i - 1] == '.' ||
                        fileName[i - 1] == ' ' ||
                        IsReservedDeviceFileName(
                            fileName,
                            segmentOffset,
                            segmentLength
                        )
                    ) &&
                    (
                        !allowPathSeparator || !IsCurrentOrParentDirectorySegment(
                            fileName,
                            segmentOffset,
                            segmentLength
                        )
                    );

                if (changeNameSegment)
                {
                    if (builder == null)
                    {
                        // On the first change, everything before the current segment is copied
                        // once, including earlier unchanged segments and their separators. Later
                        // steps then only need to append.
                        builder = new StringBuilder(fileName.Length).Append(
                            fileName,
                            0,
                            segmentOffset
                        );
                    }

                    builder.Append(
                        EnsurePortableFileNameSegment(
                            fileName.Substring(
                                segmentOffset,
                                segmentLength
                            ), replacementForReservedFileNames)
                    );
                }
                else
                {
                    // Unchanged segments are copied only once a builder exists; before that the
                    // original string is still the answer.
                    builder?.Append(
                        fileName,
                        segmentOffset,
                        segmentLength
                    );
                }

                if (isPathSeparator)
                {
                    builder?.Append(fileName[i]);
                }

                // Moves past the separator or end position so the next segment starts after it.
                segmentOffset = i + 1;
            }
        }

        // builder is null exactly when no segment changed.
        return builder?.ToString() ?? fileName;
    }

    /// <summary>
    /// Returns true when every character in the range is '.', so ".", ".." and also "..." all
    /// count. An empty range would give true too, but the caller tests segmentLength &gt; 0 first.
    /// </summary>
    private static bool IsCurrentOrParentDirectorySegment(
        string fileName,
        int    offset,
        int    length
    )
    {
        for (var i = offset; i < offset + length; i++)
        {
            if (fileName[i] != '.')
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Rewrites one segment. Characters from fileNameSegmentTrailingChars are first trimmed from
    /// the end. If IsReservedDeviceFileName then accepts the result, the last character of its name
    /// part (before the first '.', minus trailing spaces) is swapped for
    /// replacementForReservedFileNames. A null replacement concatenates as empty, so "nul.txt"
    /// becomes "nu.txt", and with replacement "x" it becomes "nux.txt". If the swapped result is
    /// empty or still accepted as reserved, '_' is used instead, giving "nu_.txt".
    /// </summary>
    private static string EnsurePortableFileNameSegment(
        string  fileNameSegment,
        string? replacementForReservedFileNames
    )
    {
        // The trim alone can change a segment whose end consisted of characters from
        // fileNameSegmentTrailingChars, without entering the reserved branch.
        var candidate = fileNameSegment.TrimEnd(
            fileNameSegmentTrailingChars
        );

        if (IsReservedDeviceFileName(
                candidate
            ))
        {
            // The name part ends at the first '.', as in the three-argument overload, and trailing
            // spaces before it are backed over.
            var extensionOffset = candidate.IndexOf(
                '.'
            );

            var nameLength = extensionOffset < 0
                ? candidate.Length
                : extensionOffset;

            for (; candidate[nameLength - 1] == ' '; nameLength--)
            {
            }

            // Credits: https://stackoverflow.com/a/65979610
            string RemoveInvalidCharsAtEnd(
                string fileName
            )
            {
                return fileName.TrimEnd(
                    fileNameSegmentTrailingChars
                );
            }

            // Keeps the name part without its last character, inserts the replacement and keeps
            // the rest, extension included. The result is trimmed again because the new text can
            // end in one of the trailing characters.
            var nameWithReplacement = RemoveInvalidCharsAtEnd(
                candidate.Substring(
                    0,
                    nameLength - 1
                ) + replacementForReservedFileNames + candidate.Substring(
                    nameLength
                )
            );

            // The '_' fallback replaces the same dropped character and is not checked again.
            candidate = IsReservedDeviceFileName(
                            nameWithReplacement
                        ) ||
                        nameWithReplacement.Length == 0
                ? candidate.Substring(
                      0,
                      nameLength - 1
                  ) + "_" + candidate.Substring(
                      nameLength
                  )
                : nameWithReplacement;
        }

        return candidate;
    }

    /// <summary>
    /// Only checks that pathName is not empty and contains none of the characters in invalidPathChars. It does
    /// not check segment length or reserved names.
    /// </summary>
    public static bool CanBeValidPathName(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           pathName
    )
    {
        // [Ticket 000000020035] Ensure compatibility file and path names with modern file systems.
        // See: https://superuser.com/a/422696

        if (string.IsNullOrEmpty(pathName))
        {
            return false;
        }

        // IndexOfAny gives -1 only when none of invalidPathChars occurs, and only then is the path
        // accepted.
        return pathName.IndexOfAny(
                   invalidPathChars
               ) < 0;
    }

    /// <summary>
    /// Runs its checks in this order: empty, any character from invalidFileNameChars, a last
    /// character of '.' or ' ', a reserved device name, and finally the surrogate and length checks
    /// of CanBePortableFileNameSegment. For example "report." fails on its last character and "aux"
    /// fails on the reserved check. No step trims or rewrites the name; each one only rejects.
    /// </summary>
    public static bool CanBeValidFileName(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           fileName
    )
    {
        // [Ticket 000000020035] Ensure compatibility file and path names with modern file systems.
        // See: https://superuser.com/a/422696

        if (string.IsNullOrEmpty(fileName))
        {
            return false;
        }

        if (fileName.IndexOfAny(
                invalidFileNameChars
            ) >= 0)
        {
            return false;
        }

        // [Ticket 000000020035] File and directory names with some combinations are reserved for future use.

        var lastCharacter = fileName[fileName.Length - 1];

        if (lastCharacter == '.' ||
            lastCharacter == ' '
           )
        {
            return false;
        }

        if (IsReservedDeviceFileName(
                fileName
            ))
        {
            return false;
        }

        return CanBePortableFileNameSegment(
            fileName
        );
    }

    /// <summary>
    /// Walks the UTF-16 text once. A high surrogate must be followed by a low surrogate, and the
    /// pair is skipped with i++. A lone low surrogate, or a high one at the end, fails at once. Any
    /// character above 0x7f or any surrogate pair clears isAscii, which decides how the length is
    /// measured afterwards.
    /// </summary>
    private static bool CanBePortableFileNameSegment(string fileName)
    {
        var isAscii = true;

        for (var i = 0; i < fileName.Length; i++)
        {
            var character = fileName[i];

            if (char.IsHighSurrogate(character))
            {
                if (i + 1 >= fileName.Length ||
                    !char.IsLowSurrogate(
                        fileName[i + 1]
                    ))
                {
                    return false;
                }

                isAscii = false;
                i++;
            }
            else if (char.IsLowSurrogate(
                         character
                     ))
            {
                return false;
            }
            else if (character > 0x7f)
            {
                isAscii = false;
            }
        }

        // For pure ASCII each character is one UTF-8 byte, so the character count already is the
        // byte count and no encoding pass is needed.
        if (isAscii)
        {
            return fileName.Length <= PORTABLE_FILE_NAME_MAX_LENGTH_UTF8_BYTES;
        }

        // Otherwise the UTF-8 byte count must fit. For example "é" is one character but two bytes.
        if (Encoding.UTF8.GetByteCount(
                fileName
            ) > PORTABLE_FILE_NAME_MAX_LENGTH_UTF8_BYTES)
        {
            return false;
        }

        // The canonically decomposed form must also fit, measured in UTF-16 characters. "é"
        // decomposes to "e" plus a combining accent, so a name can pass the byte check and still
        // be too long once decomposed.
        return fileName.Normalize(
                   NormalizationForm.FormD
               ).Length <= PORTABLE_FILE_NAME_MAX_LENGTH_UTF8_BYTES;
    }

    /// <summary>
    /// Validates the file-name part first and then the resolved full path. Path.GetFileName
    /// extracts the last component, which must pass CanBeValidFileName. Path.GetFullPath then
    /// resolves the path against the current directory, and that text must pass CanBeValidPathName.
    /// A path ending in a separator has an empty file-name part and is therefore rejected.
    /// </summary>
    public static bool CanBeValidFileNamePath(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           fileNamePath
    )
    {
        if (string.IsNullOrEmpty(fileNamePath))
        {
            return false;
        }

        string? fileName;

        try
        {
            fileName = Path.GetFileName(
                fileNamePath
            );
        }
        catch (ArgumentException caughtException)
        {
            // The ArgumentException is handed to DraritixTrace.CompleteExecutionOptionData
            // together with the handler id taken from it, and the method returns false instead of
            // rethrowing.
            DraritixTrace.CompleteExecutionOptionData(
                owner,
                executionOptions,
                caughtException.GetNoExecutionOptionsHandlerId(),
                false
            );

            return false;
        }

        if (!CanBeValidFileName(
                owner,
                executionOptions,
                fileName
            ))
        {
            return false;
        }

        string fullPathName;

        try
        {
            fullPathName = Path.GetFullPath(
                fileNamePath
            );
        }
        catch (ArgumentException caughtException)
        {
            // Same handling as for the file-name part, here for a path that GetFullPath cannot
            // resolve.
            DraritixTrace.CompleteExecutionOptionData(
                owner,
                executionOptions,
                caughtException.GetNoExecutionOptionsHandlerId(),
                false
            );

            return false;
        }

        if (!CanBeValidPathName(
                owner,
                executionOptions,
                fullPathName
            ))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Reads the process start time once, using double-checked locking. The outer test avoids
    /// taking processStartTimeLock once the value is set. The inner test stops a thread that waited
    /// on the lock from assigning the value a second time. Later calls return the stored value.
    /// </summary>
    private static DateTime ProcessStartTime
    {
        get
        {
            if (!processStartTimeUtc.HasValue)
            {
                lock (processStartTimeLock)
                {
                    if (!processStartTimeUtc.HasValue)
                    {
                        processStartTimeUtc = BaseSystemHelper.ProcessStartupTimeUtc;
                    }
                }
            }

            return processStartTimeUtc.Value;
        }
    }

    /// <summary>
    /// Determines the part of a name that can be used to determine the originator of the text,
    /// normally executable file name.
    /// Is used for traces etc.
    /// </summary>
    public static string GetFileNameWithProcessInformationSource(
        GlobalState      owner,
        ExecutionOptions executionOptions
    )
    {
        // The same environment variable overrides the process base name in
        // GetFileNameWithProcessInformation. When it is set, the text names the variable and still
        // reports the source it replaces.
        var alternateName = Environment.GetEnvironmentVariable(
            "DRARITIX_TRACE_APPLICATION_NAME"
        );

        if (!string.IsNullOrWhiteSpace(alternateName))
        {
            return $"environment variable DRARITIX_TRACE_APPLICATION_NAME '{alternateName.Trim()}' instead of {applicationNameSource}";
        }

        // applicationNameSource is set by GetFileNameWithProcessInformation, so before the first call to that method
        // this can return its initial value.
        return applicationNameSource;
    }

    /// <summary>
    /// Returns a file name directed by a file name mask.
    /// </summary>
    public static string GetFileNameWithProcessInformation(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string?          poolIdentityIdOverride,
        string           fileNameMask,
        string?          nodeName,
        long?            partNumber,
        bool             closedForWriting
    )
    {
        (string? applicationVersion, string? licenseContractCode, string? startDateText, string? startTimeText, string? nowDateUtc, string? nowTimeUtc, string? currentProcessId, string? closeStatus, string? partNumber)
            returnData;

        // Fills the mask through DetermineFileName and then shortens the result if it is too long.
        // The executable name is looked up only while executableFileName is still empty. The three
        // static fields set here are shared with GetFileNameWithProcessInformationSource and with
        // later calls. The application name taken from the executable is overwritten below
        // whenever top-level assembly information exists.
        if (string.IsNullOrEmpty(
                executableFileName
            ))
        {
            executableFileName = BaseSystemHelper.GetExecutableFileName(
                owner,
                executionOptions
            );

            applicationNameForFileNames = Path.GetFileNameWithoutExtension(
                executableFileName
            );

            applicationNameSource = $"executable file name '{executableFileName}'";
        }

        var licenseInfo = LicenseUtility.GetLicenseInfo(
            owner,
            executionOptions
        );

        // When assembly information is not initialized, or there is no top-level assembly, the
        // version field is "0.0.0".
        if (AssemblyInfo.IsInitialized)
        {
            var assemblyInformation = AssemblyInfo.GetTopLevelAssemblyInformation(
                owner,
                executionOptions,
                false
            );

            if (assemblyInformation != null)
            {
                returnData.applicationVersion = assemblyInformation?.VersionThreeDigits;
            }
            else
            {
                returnData.applicationVersion = "0.0.0";
            }
        }
        else
        {
            returnData.applicationVersion = "0.0.0";
        }

        if (AssemblyInfo.IsInitialized)
        {
            var assemblyInformation = AssemblyInfo.GetTopLevelAssemblyInformation(
                owner,
                executionOptions,
                false
            );

            if (assemblyInformation != null)
            {
                // The builder text becomes the new applicationNameSource. For example, with
                // neither build tag nor build date set it reads "top level assembly product
                // 'Tool', unknown build of  unknown date". If Product, DescriptionShort and
                // Description are all empty, every label is appended and the name stays empty.
                var buildDescriptionBuilder = new StringBuilder(
                    128
                );

                // applicationNameForFileNames is cleared so that the fallback chain below always runs: product first, then
                // the short description, then the description. The builder records which of these
                // was used.
                applicationNameForFileNames = null;

                applicationNameSource = "init";
                buildDescriptionBuilder.Append(
                    "top level assembly "
                );

                if (string.IsNullOrEmpty(
                        applicationNameForFileNames
                    ))
                {
                    applicationNameForFileNames = assemblyInformation.Product;
                    buildDescriptionBuilder.Append(
                        "product "
                    );
                }

                if (string.IsNullOrEmpty(
                        applicationNameForFileNames
                    ))
                {
                    applicationNameForFileNames = assemblyInformation.DescriptionShort;
                    buildDescriptionBuilder.Append(
                        "description short "
                    );
                }

                if (string.IsNullOrEmpty(
                        applicationNameForFileNames
                    ))
                {
                    applicationNameForFileNames = assemblyInformation.Description;
                    buildDescriptionBuilder.Append(
                        "description "
                    );
                }

                buildDescriptionBuilder.Append(
                    "'"
                );

                buildDescriptionBuilder.Append(
                    applicationNameForFileNames
                );

                buildDescriptionBuilder.Append(
                    "'"
                );

                if (!string.IsNullOrEmpty(
                        assemblyInformation.BuildTag
                    ))
                {
                    buildDescriptionBuilder.Append(
                        ", "
                    );

                    buildDescriptionBuilder.Append(
                        assemblyInformation.BuildTag
                    );
                }
                else
                {
                    buildDescriptionBuilder.Append(
                        ", unknown build"
                    );
                }

                buildDescriptionBuilder.Append(
                    " of "
                );

                if (assemblyInformation.BuildDateUtc.HasValue)
                {
                    buildDescriptionBuilder.Append(
                        (object)assemblyInformation.BuildDateUtc
                    );

                    buildDescriptionBuilder.Append(
                        " (UTC)"
                    );
                }
                else
                {
                    buildDescriptionBuilder.Append(
                        " unknown date"
                    );
                }

                applicationNameSource = buildDescriptionBuilder.ToString();
            }
        }

        // licenseInfo can be null, which leaves the contract code null.
        returnData.licenseContractCode = licenseInfo?.LicenseContractCode;

        // Made as small as possible, partly due to limitations in version 7.x of OpenSSH.

        var processStartTime = ProcessStartTime;
        // Dates use yyyyMMdd and times HHmmss, that is eight and six digits, which is what the
        // date and time patterns in GetFileNameMaskWithProcessInformation expect.
        returnData.startDateText = processStartTime.ToString("yyyyMMdd");
        returnData.startTimeText = processStartTime.ToString("HHmmss");

        var nowUtc = DateTime.UtcNow;
        returnData.nowDateUtc = nowUtc.ToString("yyyyMMdd");
        returnData.nowTimeUtc = nowUtc.ToString("HHmmss");

        // The longer prefixes are removed first, so "Draritix.Producer.Mail" becomes "mail" and
        // not "producer.mail".
        var applicationName = applicationNameForFileNames?.ToLower()
                                  .Replace(
                                      "draritix.producer.",
                                      ""
                                  )
                                  .Replace(
                                      "draritix.",
                                      ""
                                  )
                                  .Replace(
                                      "draritix ",
                                      ""
                                  )
                                  .Replace(
                                      "draritix",
                                      ""
                                  );

        // The stripped, lower-cased name goes through GetNormalizedFileName with the same
        // arguments used below for the override and licence names.
        applicationName = GetNormalizedFileName(
            owner,
            executionOptions,
            applicationName,
            100,
            false,
            "_",
            false,
            "",
            false,
            ""
        );

        var alternateName = Environment.GetEnvironmentVariable(
            "DRARITIX_TRACE_APPLICATION_NAME"
        );

        // A non-blank DRARITIX_TRACE_APPLICATION_NAME replaces the derived name. It is trimmed and
        // lower-cased with the invariant culture, while the derived name above uses ToLower with
        // the current culture.
        var processBaseName = string.IsNullOrWhiteSpace(alternateName)
            ? applicationName
            : GetNormalizedFileName(
                owner,
                executionOptions,
                alternateName.Trim()
                             .ToLowerInvariant(),
                100,
                false,
                "_",
                false,
                "",
                false,
                ""
            );

        returnData.currentProcessId = $"{BaseSystemHelper.GetCurrentProcessId(owner, executionOptions)}";
        // These two texts are exactly the alternatives the mask pattern accepts for the
        // close-status field.
        returnData.closeStatus = closedForWriting
            ? "-c"
            : "-writing";

        // The machine name is used in full in every attempt except the last retry.
        var machineName = DeviceInfoUtility.MachineNameFullLower;

        // An empty override counts as absent, and the pool identity from executionOptions is used
        // instead.
        var poolIdentityId = !string.IsNullOrEmpty(poolIdentityIdOverride)
            ? poolIdentityIdOverride
            : executionOptions.PoolIdentityId;

        // Licence names and the draretro are only computed when the mask uses their field. Otherwise
        // they stay null.
        var licenseeName = fileNameMask.Contains(FIELD_LICENSEE_NAME_MASK)
            ? GetNormalizedFileName(
                owner,
                executionOptions,
                Path.GetFileNameWithoutExtension(
                    licenseInfo?.Licensee.Name
                ),
                100,
                false,
                "_",
                false,
                "",
                false,
                ""
            )
            : null;

        var licensorName = fileNameMask.Contains(FIELD_LICENSOR_NAME_MASK)
            ? GetNormalizedFileName(
                owner,
                executionOptions,
                Path.GetFileNameWithoutExtension(
                    licenseInfo?.Licensor.Name
                ),
                100,
                false,
                "_",
                false,
                "",
                false,
                ""
            )
            : null;

        var draretroValue = fileNameMask.Contains(FIELD_DRARETRO_MASK)
            ? DetermineDraretroValue(
                owner,
                executionOptions
            )
            : null;

        returnData.partNumber = null;

        if (partNumber.HasValue)
        {
            // Part numbers up to 9999 are zero-padded to four digits, and larger ones are written
            // in full. For example 7 gives "0007" and 12345 gives "12345"; both match the [0-9]+
            // part pattern.
            returnData.partNumber = partNumber > 9999
                ? partNumber.Value.ToString()
                : partNumber.Value.ToString("D4");
        }

        // The first attempt uses every value in full. Node name, dates, times, process id,
        // contract code, version, part and close status are never shortened in any attempt.
        var result = DetermineFileName(
            fileNameMask,
            nodeName,
            returnData.startDateText,
            returnData.startTimeText,
            returnData.nowDateUtc,
            returnData.nowTimeUtc,
            returnData.currentProcessId,
            returnData.licenseContractCode,
            returnData.applicationVersion,
            returnData.partNumber,
            returnData.closeStatus,
            processBaseName,
            owner.SessionId,
            poolIdentityId,
            licenseeName,
            licensorName,
            draretroValue,
            machineName
        );

        // The file system can be accessed from multiple computers.
        // In case of a zip-bomb attack the data to transfer is known, but attacker surprises with overly long paths.
        // The below reduction of the size of the file name makes it predictable for the decompressor side.
        // Cannot be anything larger than 260 characters minus the path for various reasons, including application overhead.
        // This is most relevant for Windows, but applied to all systems.

        var processBaseNameReduced = processBaseName?.CutOutWithEllipsis(12, "_");
        // Process base name and session id are passed to CutOutWithEllipsis with 12, and the pool
        // identity and licence names with 6. Null values stay null.
        var sessionIdReduced       = owner.SessionId?.CutOutWithEllipsis(12, "_");
        var poolIdentityIdReduced  = poolIdentityId?.CutOutWithEllipsis(6, "_");
        var licenseeNameReduced    = licenseeName?.CutOutWithEllipsis(6, "_");
        var licensorNameReduced    = licensorName?.CutOutWithEllipsis(6, "_");
        // All reduced values are prepared up front, but only the retries use them.
        // draretroValueReduced starts as the full draretro, so the first retry leaves that field
        // unchanged.
        var draretroValueReduced       = draretroValue;

        // The name is shortened in up to three steps, each only if the result is still 250
        // characters or more. First the free-text fields are cut down, then the draretro is replaced
        // by its checksum, and last the machine name is cut to 5 characters.
        if (result.Length >= 250)
        {
            result = DetermineFileName(
                fileNameMask,
                nodeName,
                returnData.startDateText,
                returnData.startTimeText,
                returnData.nowDateUtc,
                returnData.nowTimeUtc,
                returnData.currentProcessId,
                returnData.licenseContractCode,
                returnData.applicationVersion,
                returnData.partNumber,
                returnData.closeStatus,
                processBaseNameReduced,
                sessionIdReduced,
                poolIdentityIdReduced,
                licenseeNameReduced,
                licensorNameReduced,
                draretroValueReduced,
                machineName
            );
        }

        // draretroValue is null when the mask has no draretro field, and then this step is skipped.
        if (result.Length >= 250 && draretroValue != null)
        {
            // The reduced draretro becomes the 8-character lower-case checksum, the same text
            // GetFileNameMaskWithProcessInformation accepts as the alternative for this field.
            draretroValueReduced = GetDraretroChecksumText(
                owner,
                executionOptions,
                draretroValue
            );

            result = DetermineFileName(
                fileNameMask,
                nodeName,
                returnData.startDateText,
                returnData.startTimeText,
                returnData.nowDateUtc,
                returnData.nowTimeUtc,
                returnData.currentProcessId,
                returnData.licenseContractCode,
                returnData.applicationVersion,
                returnData.partNumber,
                returnData.closeStatus,
                processBaseNameReduced,
                sessionIdReduced,
                poolIdentityIdReduced,
                licenseeNameReduced,
                licensorNameReduced,
                draretroValueReduced,
                machineName
            );
        }

        // The last retry keeps the checksum draretro when the second step ran. Whatever length
        // results is returned, even if it is still 250 or more.
        if (result.Length >= 250)
        {
            result = DetermineFileName(
                fileNameMask,
                nodeName,
                returnData.startDateText,
                returnData.startTimeText,
                returnData.nowDateUtc,
                returnData.nowTimeUtc,
                returnData.currentProcessId,
                returnData.licenseContractCode,
                returnData.applicationVersion,
                returnData.partNumber,
                returnData.closeStatus,
                processBaseNameReduced,
                sessionIdReduced,
                poolIdentityIdReduced,
                licenseeNameReduced,
                licensorNameReduced,
                draretroValueReduced,
                machineName.CutOutWithEllipsis(
                    5,
                    "_"
                )
            );
        }

        return result;
    }

    private static string DetermineDraretroValue(
        GlobalState      owner,
        ExecutionOptions executionOptions
    )
    {
        // "START" is used when no draretro is available, so the field is never empty.
        return DraretroUtility.GetDraretro(
                   owner,
                   executionOptions
               ) ??
               "START";
    }

    /// <summary>
    /// Takes the first 8 characters of the checksum from Encryption.DetermineChecksum and
    /// lower-cases them. GetFileNameWithProcessInformation and the mask pattern both use this
    /// method, so the shortened names and the pattern agree.
    /// </summary>
    private static string GetDraretroChecksumText(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string      draretro
    )
    {
        return Encryption.DetermineChecksum(
                         owner,
                         executionOptions,
                         draretro
                     )
                     .Substring(
                         0,
                         8
                     )
                     .ToLowerInvariant();
    }

    /// <summary>
    /// Keeps everything up to and including the last character in directorySeparators. After that, runs of '-' are
    /// collapsed to one. For example, "x/a--b---c" becomes "x/a-b-c".
    /// </summary>
    private static string CutOutNodeName(
        string nodeNameToCut
    )
    {
        // LastIndexOfAny gives -1 when there is no separator. The kept prefix is then empty and
        // collapsing starts at index 0.
        var currentSeparatorOffset = nodeNameToCut.LastIndexOfAny(directorySeparators);

        var result = new StringBuilder(
            nodeNameToCut.Length
        );

        var cutOutFirstPartStartOffset = currentSeparatorOffset + 1;

        result.Append(
            nodeNameToCut,
            0,
            cutOutFirstPartStartOffset
        );

        for (var i = cutOutFirstPartStartOffset; i < nodeNameToCut.Length; i++)
        {
            // The i > start test always keeps the first character after the prefix, and keeps i -
            // 1 inside the string when the prefix is empty.
            if (nodeNameToCut[i] == '-' &&
                i                > cutOutFirstPartStartOffset &&
                nodeNameToCut[i - 1] == '-'
               )
            {
                continue;
            }

            result.Append(
                nodeNameToCut[i]
            );
        }

        return result.ToString();
    }

    /// <summary>
    /// Builds a regular expression that matches file names produced from the same mask. The whole
    /// mask is escaped with Regex.Escape, then each field token, in its escaped form, is replaced
    /// by a pattern for the values that field can take. Tokens are looked up in escaped form
    /// because escaping may have changed characters inside them. The resulting pattern has no ^ or
    /// $ anchors.
    /// </summary>
    public static string GetFileNameMaskWithProcessInformation(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           fileNameMask
    )
    {
        // Dates become eight digit classes and times six, matching yyyyMMdd and HHmmss. The
        // process id may be empty or digits, and the contract code empty or 'L' followed by
        // digits. The part is one or more digits, so both "0007" and "12345" match. Close status
        // is only "-c" or "-writing". The free-text fields accept anything with ".*".
        var result = Regex.Escape(
                              fileNameMask
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_CLOCK_DATE_MASK
                              ),
                              "[0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9]"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_CLOCK_TIME_MASK
                              ),
                              "[0-9][0-9][0-9][0-9][0-9][0-9]"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_PROCESS_START_DATE_MASK
                              ),
                              "[0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9]"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_PROCESS_START_TIME_MASK
                              ),
                              "[0-9][0-9][0-9][0-9][0-9][0-9]"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_CURRENT_PROCESS_ID_MASK
                              ),
                              "(|[0-9]+)"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_MACHINE_NAME_MASK
                              ),
                              ".*"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_NODE_NAME_MASK
                              ),
                              ".*"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_APPLICATION_VERSION_MASK
                              ),
                              ".*"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_LICENSE_CONTRACT_CODE_MASK
                              ),
                              "(|L[0-9]+)"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_PART_MASK
                              ),
                              "[0-9]+"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_CLOSE_STATUS
                              ),
                              "(-c|-writing)"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_APPLICATION_NAME_MASK
                              ),
                              ".*"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_LICENSEE_NAME_MASK
                              ),
                              ".*"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_LICENSOR_NAME_MASK
                              ),
                              ".*"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_SESSION_ID_MASK
                              ),
                              ".*"
                          )
                          .Replace(
                              Regex.Escape(
                                  FIELD_POOL_IDENTITY_ID_MASK
                              ),
                              ".*"
                          );

        // The draretro field matches either the full escaped draretro or its 8-character checksum, because
        // long names use the checksum instead.
        if (fileNameMask.Contains(
                FIELD_DRARETRO_MASK
            ))
        {
            // The draretro is determined at this call, so only names written with the current
            // draretro, or its checksum, match. The draretro is escaped because it goes into the
            // pattern literally; the checksum is inserted as it is.
            var draretro         = DetermineDraretroValue(owner, executionOptions);
            var draretroChecksum = GetDraretroChecksumText(owner, executionOptions, draretro);

            result = result.Replace(
                Regex.Escape(
                    FIELD_DRARETRO_MASK
                ),
                $"({System.Text.RegularExpressions.Regex.Escape(draretro)}|{draretroChecksum})"
            );
        }

        return result;
    }

    /// <summary>
    /// Splits the string on connectionStringSeparators and skips empty parts. Each part is split at its first '=', so
    /// "a=b=c" gives key "a" and value "b=c". A part without '=' gets a null value. Duplicate keys
    /// are handled by AddSafe. Null or empty input gives an empty dictionary.
    /// </summary>
    public static Dictionary<string, string> GetWindowsConnectionStringElements(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           connectionString
    )
    {
        Dictionary<string, string> result;

        if (!string.IsNullOrEmpty(
                connectionString
            ))
        {
            // RemoveEmptyEntries drops empty parts, so doubled or trailing separators add no key.
            var split = connectionString.Split(
                connectionStringSeparators,
                StringSplitOptions.RemoveEmptyEntries
            );

            // The capacity equals the number of parts, which is an upper bound on the number of
            // keys.
            result = new Dictionary<string, string>(
                split.Length
            );

            foreach (var splitElement in split)
            {
                var eqpos = splitElement.IndexOf(
                    '='
                );

                string key;
                string? value;

                if (eqpos != -1)
                {
                    // Both sides are trimmed with TrimAllWhitespaces, so " Server = db " gives the
                    // key "Server" and the value "db".
                    key = splitElement.Substring(
                                                0,
                                                eqpos
                                            )
                                      .TrimAllWhitespaces();

                    value = splitElement.Substring(
                                            eqpos + 1
                                        )
                                        .TrimAllWhitespaces();
                }
                else
                {
                    key = splitElement.TrimAllWhitespaces();
                    value = null;
                }

                result.AddSafe(
                    owner,
                    executionOptions,
                    key,
                    value
                );
            }
        }
        else
        {
            result = new Dictionary<string, string>(
            );
        }

        return result;
    }

    public static string GetFileVersionDescription(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           fileName
    )
    {
        var fileVersionInfo = FileVersionInfo.GetVersionInfo(
            fileName
        );

        var productVersion  = fileVersionInfo.ProductVersion;
        var productName     = fileVersionInfo.ProductName;
        var legalCopyright  = fileVersionInfo.LegalCopyright;
        var companyName     = fileVersionInfo.CompanyName;

        var detailedDescription = new StringBuilder(
            64
        );

        if (!string.IsNullOrEmpty(
                productVersion
            ))
        {
            detailedDescription.AppendSeparated(
                "Version: ",
                ", "
            );

            detailedDescription.Append(
                productVersion
            );
        }

        if (!string.IsNullOrEmpty(
                productName
            ))
        {
            detailedDescription.AppendSeparated(
                "Name: ",
                ", "
            );

            detailedDescription.Append(
                productName
            );
        }

        if (!string.IsNullOrEmpty(
                legalCopyright
            ))
        {
            detailedDescription.AppendSeparated(
                "Copyright: ",
                ", "
            );

            detailedDescription.Append(
                legalCopyright
            );
        }

        if (!string.IsNullOrEmpty(
                companyName
            ))
        {
            detailedDescription.AppendSeparated(
                "Company: ",
                ", "
            );

            detailedDescription.Append(
                companyName
            );
        }

        return detailedDescription.ToString();
    }

    /// <summary>
    /// Get the associated thumbnail for a file.
    /// </summary>
    /// <param name="fileName">The Full path of the file you want the thumbnail for</param>
    /// <param name="size">The size of the thumbnail, either 16x16 or 32x32</param>
    [SupportedOSPlatform("windows")]
    public static object? GetThumbnail(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           fileName,
        ThumbnailSize    size
    )
    {
        return null;
    }

    /// <summary>
    /// Converts a bitmap handle into a Bitmap. Formats with fewer than 32 bits per pixel are
    /// returned as loaded, which also limits DetectTransparent, which reads four bytes per pixel,
    /// to 32-bit formats. When DetectTransparent returns true, a 32-bit ARGB copy is returned
    /// instead of the loaded bitmap.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static Bitmap? BitmapFromIcon(IntPtr iconHandle)
    {
        // Transform it to a bitmap

        var bitmap = System.Drawing.Image.FromHbitmap(
            iconHandle
        );

        if (System.Drawing.Image.GetPixelFormatSize(
                bitmap.PixelFormat
            ) < 32)
        {
            return bitmap;
        }

        if (DetectTransparent(
                bitmap,
                out var bitmapData
            ))
        {
            return ConvertImageToArgb(
                bitmap
            );
        }

        return bitmap;
    }

    /// <summary>
    /// Clone with Format32bppArgb returns a new Bitmap that covers the whole image converted to
    /// that format. The original is left as it is.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static Bitmap ConvertImageToArgb(Bitmap original)
    {
        return original.Clone(
            new Rectangle(
                0,
                0,
                original.Width,
                original.Height
            ),
            PixelFormat.Format32bppArgb
        );
    }

    /// <summary>
    /// Locks the pixels read-only in their own format and reads each pixel as a 32-bit value at
    /// Stride * row + 4 * col, so it relies on four bytes per pixel, which BitmapFromIcon ensures.
    /// Color.FromArgb(int) takes alpha from the top byte. The method returns at the first pixel
    /// whose alpha passes the test. The finally block unlocks the bits even on that early return,
    /// so the BitmapData passed out no longer refers to locked memory.
    /// </summary>
    [SupportedOSPlatform("windows")]
    private static bool DetectTransparent(Bitmap bitmap, out BitmapData bitmapData)
    {
        var rebuilt = new Rectangle(
            0,
            0,
            bitmap.Width,
            bitmap.Height
        );

        bitmapData = bitmap.LockBits(
            rebuilt,
            ImageLockMode.ReadOnly,
            bitmap.PixelFormat
        );

        try
        {
            for (var row = 0; row <= bitmapData.Height - 1; row++)
            {
                for (var col = 0; col <= bitmapData.Width - 1; col++)
                {
                    var pixelColor = Color.FromArgb(
                        Marshal.ReadInt32(
                            bitmapData.Scan0,
                            bitmapData.Stride * row + 4 * col
                        )
                    );

                    if (pixelColor.A > 0 &
                        pixelColor.A < PORTABLE_FILE_NAME_MAX_LENGTH_UTF8_BYTES)
                    {
                        return true;
                    }
                }
            }
        }
        finally
        {
            bitmap.UnlockBits(
                bitmapData
            );
        }

        return false;
    }

    public static string GetDisplayName(
        GlobalState                owner,
        ExecutionOptions           executionOptions,
        Environment.SpecialFolder specialFolder
    )
    {
        throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenfby064",
            "Not available."
        );
    }

    /// <summary>
    /// Returns the path as given, without any lookup.
    /// </summary>
    public static string GetDisplayName(string path)
    {
        return path;
    }

    /// <summary>
    /// Throws DraritixSystemException with messageCodeTooLong when the resolved full path is too
    /// long, and with messageCodeDirectoryToCreate when a long missing folder would have to be
    /// created. fileName goes through FileUriToLocalPath before Path.GetFullPath. A
    /// PathTooLongException from that step is wrapped with the same too-long message code.
    /// </summary>
    private static void EnsureCanBeFileName(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           fileName,
        string           messageCodeTooLong,
        string?          messageCodeDirectoryToCreate
    )
    {
        var maximumFileNamePathLength = BaseSystemHelper.GetMaximumFileNamePathLength(
            owner,
            executionOptions
        );

        string fileNameFull;
        // On platforms other than Windows the limit is measured in UTF-8 bytes; on Windows it is
        // measured in UTF-16 characters.
        var    isOther = !OsPlatformUtility.IsWindows(owner, executionOptions);

        try
        {
            fileNameFull = Path.GetFullPath(
                FileUriToLocalPath(
                    owner,
                    executionOptions,
                    fileName
                )
            );
        }
        catch (PathTooLongException caughtException)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                messageCodeTooLong,
                $"The name and path of the file exceed the platform-specific maximum of {maximumFileNamePathLength - 1:N0} characters.",
                kindRequest: "Please choose a shorter file name and path.",
                naturalKey: fileName,
                innerException: caughtException
            );
        }

        var lengthChecked = isOther
            ? Encoding.UTF8.GetByteCount(fileNameFull)
            : fileNameFull.Length;

        // The length must stay strictly below the maximum, which is why the messages report
        // maximum - 1. With a maximum of 260, 259 characters pass and 260 fail.
        if (lengthChecked >= maximumFileNamePathLength)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                messageCodeTooLong,
                $"The name and path of the file exceed the platform-specific maximum of {maximumFileNamePathLength - 1:N0} {(isOther ? "bytes in UTF-8" : "characters")}.",
                kindRequest: "Please choose a shorter file name and path.",
                naturalKey: fileName
            );
        }

        // The folder check runs only when the caller supplies a message code for it and the
        // maximum is 260. An existing folder passes whatever its length. Only a missing folder of
        // 248 or more characters throws, which matches the 247 stated in the message.
        if (messageCodeDirectoryToCreate != null && maximumFileNamePathLength == 260)
        {
            var directoryName = Path.GetDirectoryName(
                fileNameFull
            );

            if (directoryName?.Length >= 248 &&
                !Directory.Exists(
                    directoryName
                ))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    messageCodeDirectoryToCreate,
                    "The folder of the file exceeds the platform-specific maximum of 247 characters for a new folder.",
                    kindRequest: "Please choose a shorter folder name and path.",
                    naturalKey: directoryName
                );
            }
        }
    }

    /// <summary>
    /// Throws with messageCode when byteLength exceeds MaximumByteArrayLength; a length equal to it
    /// passes. fileName appears both in the message and as the last argument.
    /// </summary>
    private static void EnsureMaximumByteArrayLength(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           fileName,
        long             byteLength,
        string           messageCode
    )
    {
        // CLR arrays are limited to slightly less than 2 GB.
        // See: https://learn.microsoft.com/en-us/dotnet/standard/design-guidelines/array
        // See: https://stackoverflow.com/a/20440666
        if (byteLength > MaximumByteArrayLength)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                messageCode,
                $"File '{fileName}' has {byteLength:N0} bytes, which exceeds the {MaximumByteArrayLength:N0} bytes that fit in one byte array. Process the file in parts or with a streaming operation instead of reading it as a whole.",
                null,
                null,
                null,
                null,
                false,
                null,
                false,
                null,
                null,
                null,
                fileName
            );
        }
    }
}
