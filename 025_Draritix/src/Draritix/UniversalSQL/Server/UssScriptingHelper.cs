/*
 * Supplies the configured scripting folder as the initial working directory and rejects any path
 * that does not lie inside that folder. The check works by expressing the path relative to the
 * folder and looking at whether that relative path climbs out of it.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.UniversalSQL.Server;

public sealed class UssScriptingHelper
:
    ScriptingHelperBase
{
    private string? _scriptingFolderPath;

    public UssScriptingHelper(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? scriptingFolderPath
    )
    {
        _scriptingFolderPath =
            scriptingFolderPath;
    }

    protected override string? InitialWorkingDirectory(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        return
            _scriptingFolderPath;
    }

    protected override void ValidatePath(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string path
    )
    {
        var initialWorkingDirectory =
            _scriptingFolderPath;

        // With no scripting folder configured there is nothing to confine paths to, so every path
        // is rejected.
        if (string.IsNullOrEmpty(initialWorkingDirectory))
        {
            throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgenush002",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_ush002_msg"
                )!
            );
        }

        string relativePath =
            GetRelativePath(
                initialWorkingDirectory,
                path
            );

        // For the folder C:\scripts, the path C:\scripts\a\b.sql gives "a/b.sql" and passes, while
        // C:\other\x.sql gives "../other/x.sql" and is rejected.
        if (relativePath.StartsWith(".."))
        {
            // Not within the initial working directory; not publicly accessible.

            throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgenush001",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_web_core_asr001_user_message"
                )!
            );
        }
    }

    private string GetRelativePath(
        string initialDirectory,
        string directory
    )
    {
        // The trailing separator makes the Uri treat the folder as a directory; without it,
        // MakeRelativeUri would work from the folder's parent and report paths in a sibling folder
        // as inside.
        var iwdUri = new Uri(
            System.IO.Path.EndsInDirectorySeparator(initialDirectory)
                ? initialDirectory
                : initialDirectory + System.IO.Path.DirectorySeparatorChar
        );

        var relativeUri =
            iwdUri.MakeRelativeUri(
                new Uri(
                    directory
                )
            );

        // When the two paths share no root, such as different drives, MakeRelativeUri returns an
        // absolute Uri, which is mapped to ".." so the caller treats the path as outside.
        if (relativeUri.IsAbsoluteUri)
        {
            // Different root, so outside the initial working directory.
            return "..";
        }

        return
            relativeUri.OriginalString;
    }
}
