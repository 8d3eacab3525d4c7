using Draritix.Basics;
using Draritix.Data;

using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;

using System;

namespace Draritix.Web.Core;

/// <summary>
/// Provides a helper for scripting during execution of Draritix commands.
/// </summary>
public sealed class AspNetCoreScriptingHelper
    : ScriptingHelperBase
{
    /// <summary>
    /// If know the root path of the content in the AsP.Net Core application.
    /// </summary>
    private string _contentRootPath;

    /// <summary>
    /// Constructs a <link>AspNetCoreScriptingHelper</link>.
    /// </summary>
    /// <param name="owner">Owner object of this call.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="contentRootPath">Root path of the AsP.Net Core application's content.</param>
    public AspNetCoreScriptingHelper(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string contentRootPath
        ) 
    {
        _contentRootPath = contentRootPath;
    }

    /// <summary>
    /// Initial working directory if the client hasn't already provided this.
    /// </summary>
    /// <param name="owner">Owner object of this call.</param>
    /// <param name="executionOptions">Execution options.</param>
    protected override string InitialWorkingDirectory(
        GlobalState owner,
        ExecutionOptions executionOptions
        )
    {
        // Scripts are confined to App_Data/Scripts under the content root; ValidatePath relies on
        // this same folder as its boundary.
        return
            System.IO.Path.Combine(
                _contentRootPath,
                "App_Data",
                "Scripts"
            );
    }

    /// <summary>
    /// Validates whether the path provided is valid according to the system.
    /// </summary>
    /// <param name="owner">Owner object of this call.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="path">Path to validate.</param>
    protected override void ValidatePath(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string path
        )
    {
        // A path is accepted only when it lies inside the initial working directory, for example
        // root/App_Data/Scripts/a/b.sql gives "a/b.sql", while root/App_Data/other.sql gives
        // "../other.sql" and is rejected.
        string wd = InitialWorkingDirectory(owner, executionOptions);

        string result = RelativePath(wd, path);

        if (result.StartsWith("..") || Uri.TryCreate(result, UriKind.Absolute, out _))
        {
            throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgenasr001",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_web_core_asr001_user_message"
                )
                );
        }
    }

    /// <summary>
    /// Determines the path of <paramref name="absolute"/> respective <paramref name="basis"/>.
    /// </summary>
    /// <param name="basis">Basis path.</param>
    /// <param name="absolute">Path to compute the relative path for.</param>
    /// <returns>Relative path.</returns>
    private string RelativePath(string basis, string absolute)
    {
        // Without the trailing separator the Uri treats the last folder as a file, and
        // MakeRelativeUri would resolve against its parent, letting sibling folders pass.
        if (!basis.EndsWith(System.IO.Path.DirectorySeparatorChar) && !basis.EndsWith(System.IO.Path.AltDirectorySeparatorChar))
        {
            basis += System.IO.Path.DirectorySeparatorChar;
        }

        Uri basisUri = new Uri(basis);
        // Both paths must be absolute; a relative path makes the Uri constructor throw instead of
        // reaching the ".." check.
        Uri absoluteUri = new Uri(absolute);

        // OriginalString keeps the URI-escaped form, so names with spaces come back as %20.
        return basisUri.MakeRelativeUri(absoluteUri).OriginalString;
    }
}
