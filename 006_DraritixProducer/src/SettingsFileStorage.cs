using System;
using System.Collections.Concurrent;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// Reads and writes the product settings files: an XML file and a '.json' file beside it. The JSON text last read or written per file
/// is remembered, so that a write can merge with the '.json' file already present.
/// </summary>
public static class SettingsFileStorage
{
    /// <summary>
    /// Keyed by the '.json' path and compared without regard to case, so paths differing only in
    /// letter case share one entry. Holds the settings as serialized by the program; together with
    /// the next dictionary it is the common base that 'SettingsJsonMerge' compares against.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> S_lastReadOrWrittenJson = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Holds the exact file text last read or written, beside the program's own serialization in
    /// the dictionary above, so both forms reach the merge.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> S_lastReadOrWrittenText = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Settings from the two-file layout: the '.json' file is read when it is present and can be read; otherwise the result of 'FromXml'
    /// on the XML file is returned, or null when the XML file is missing too.
    /// </summary>
    public static T Read<T>(GlobalState owner, ExecutionOptions executionOptions, string fileNamePath)
        where T : class, ISerializableQueryable, new()
    {
        var settingsJsonFileNamePath = FileBasicUtility.GetSettingsJsonFileNamePath(fileNamePath);

        if (FileBasicUtility.CheckFileExists(owner, executionOptions, settingsJsonFileNamePath))
        {
            try
            {
                var jsonText = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, settingsJsonFileNamePath);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Load settings from '{settingsJsonFileNamePath}' ({jsonText?.Length ?? 0:N0} characters).",
                    "itgensfe001",
                    LoggingLevel.Info,
                    null,
                    null,
                    null,
                    jsonText?.Length ?? 0);

                // A null result from 'FromJson' leaves both remembered states untouched and falls
                // through to the XML file, the same as an exception does.
                var settings = jsonText.FromJson<T>(owner, executionOptions);

                if (settings != null)
                {
                    // The settings are serialized again instead of keeping the file text, so this
                    // entry matches what 'Write' stores for its own part and the next merge
                    // compares like with like.
                    S_lastReadOrWrittenJson[settingsJsonFileNamePath] = Draritix.Data.ExtensionMethods.ToJson(settings, owner, executionOptions) ?? string.Empty;
                    S_lastReadOrWrittenText[settingsJsonFileNamePath] = jsonText ?? string.Empty;
                    return settings;
                }
            }
            catch (Exception ex)
            {
                /* 27.1: a damaged '.json' file does not stop the settings from being read: the XML file is used instead. */
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Settings file '{settingsJsonFileNamePath}' could not be read and is skipped in favour of '{fileNamePath}'. {ex}",
                    "itgensfe002",
                    LoggingLevel.Warning,
                    handlerId: ex.GetNoExecutionOptionsHandlerId());
            }
        }

        // The XML file is checked only once the '.json' file is missing, unreadable or yields
        // null; when neither file exists the result is null rather than a new instance.
        if (!FileBasicUtility.CheckFileExists(owner, executionOptions, fileNamePath))
        {
            return null;
        }

        var text = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, fileNamePath);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Load settings from '{fileNamePath}' ({text?.Length ?? 0:N0} characters).",
            "itgensfe003",
            LoggingLevel.Info,
            null,
            null,
            null,
            text?.Length ?? 0);

        // Settings read from XML leave no remembered state, so the next write merges with only the
        // '.json' file's present content.
        return text.FromXml<T>(owner, executionOptions);
    }

    /// <summary>
    /// Settings into the two-file layout: the XML file, and a '.json' file merged with the '.json' file already present.
    /// </summary>
    public static void Write<T>(GlobalState owner, ExecutionOptions executionOptions, string fileNamePath, T settings, string? comment = null)
        where T : class, ISerializableQueryable
    {
        // 27.1: The file lock must be held across the whole merge and the writes of both the '.json' file and the XML file.
        using var fileLock = FileLock.Acquire(owner, executionOptions, fileNamePath, 10000);

        // The XML file is written first and outside the try block: a failure here ends the write
        // with an exception, whereas a failure in the '.json' part below is only reported.
        FileBasicUtility.WriteAllTextToFileAtomic(
            owner,
            executionOptions,
            fileNamePath,
            settings.ToXml(owner, executionOptions, true, comment: comment),
            encoding: new System.Text.UTF8Encoding(true));

        // 27.1: The '.json' variant of the settings sits alongside the XML file, so the settings are readable and hand editable
        //       too; 'SettingsJsonMerge' combines them with the file already present.
        var settingsJsonFileNamePath = FileBasicUtility.GetSettingsJsonFileNamePath(fileNamePath);

        try
        {
            // Both entries are absent when this file was neither read from '.json' nor written
            // before in this process; the out values are then null and the merge works from the
            // own part and the file part only.
            S_lastReadOrWrittenJson.TryGetValue(settingsJsonFileNamePath, out var lastWrittenPart);
            S_lastReadOrWrittenText.TryGetValue(settingsJsonFileNamePath, out var lastWrittenText);

            // 27.1: the file's present content takes part in the merge, not only the state as last read or written by the program.
            var filePart = FileBasicUtility.CheckFileExists(owner, executionOptions, settingsJsonFileNamePath)
                ? FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, settingsJsonFileNamePath)
                : null;
            // The same serialization as in 'Read', so the remembered part can be compared with the
            // next write's own part.
            var ownPart = Draritix.Data.ExtensionMethods.ToJson(settings, owner, executionOptions) ?? string.Empty;

            var mergedJson = SettingsJsonMerge.Merge(owner, executionOptions, ownPart, lastWrittenPart, lastWrittenText, filePart);

            var formattedJson = BasicJsonUtility.FormatJson(owner, executionOptions, mergedJson);

            FileBasicUtility.WriteAllTextToFileAtomic(owner, executionOptions, settingsJsonFileNamePath, formattedJson, encoding: new System.Text.UTF8Encoding(true));

            // Updated only after the atomic write succeeded; if any step fails, the previous base
            // stays for the next attempt.
            S_lastReadOrWrittenJson[settingsJsonFileNamePath] = ownPart;
            // The formatted text is stored rather than the merged text, because that is what the
            // file now holds.
            S_lastReadOrWrittenText[settingsJsonFileNamePath] = formattedJson;
        }
        catch (Exception ex)
        {
            /* 27.1: The '.json' variant is a second file alongside the XML file, so a fault in it must not keep the settings from
                     being saved: the settings are in the XML file just written; the fault is reported and the write goes on. */
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Settings file '{settingsJsonFileNamePath}' could not be written and is skipped. {ex}",
                "itgensfe004",
                LoggingLevel.Warning,
                handlerId: ex.GetNoExecutionOptionsHandlerId());

            // An older '.json' file would be preferred by 'Read' over the XML file just written, so it is removed
            // together with its remembered state; the next read then uses the XML file. A failed delete is ignored.
            FileBasicUtility.EnsureFileDeleted(owner, executionOptions, settingsJsonFileNamePath, ignoreError: true, registerAsManagedFile: false);

            S_lastReadOrWrittenJson.TryRemove(settingsJsonFileNamePath, out _);
            S_lastReadOrWrittenText.TryRemove(settingsJsonFileNamePath, out _);
        }
    }
}
