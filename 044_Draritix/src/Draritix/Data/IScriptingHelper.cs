using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Resolves the paths of scripts against a stack of working directories, such as the folders of the
/// scripts that include other scripts.
/// </summary>
public interface IScriptingHelper
{
    /// <summary>
    /// Number of working directories pushed.
    /// </summary>
    int DirectoriesPushed { get; }

    /// <summary>
    /// The working directory pushed last; null when none is pushed.
    /// </summary>
    string TopLevelDirectory { get; }

    /// <summary>
    /// Makes the path the working directory, until it is popped.
    /// </summary>
    void PushWorkingDirectory(GlobalState owner, ExecutionOptions executionOptions, string path);

    /// <summary>
    /// Returns to the working directory before the last push.
    /// </summary>
    /// <returns>The working directory popped.</returns>
    string PopWorkingDirectory(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// The working directory scripts are resolved against.
    /// </summary>
    string CurrentWorkingDirectory(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Full path of a script, resolved against the working directory when relative.
    /// </summary>
    string GetFullPathForScript(GlobalState owner, ExecutionOptions executionOptions, string relativePath);
}
