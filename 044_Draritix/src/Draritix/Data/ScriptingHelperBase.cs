/*
 * Keeps a per-instance stack of working directories for scripts and resolves script paths against
 * it, while subclasses supply the starting directory and the path check. A pushed path gets a
 * trailing separator and is validated before it goes onto the stack. The current directory is the
 * top of the stack, or the subclass's initial directory when the stack is empty. Resolving a
 * script keeps a rooted path as it is, combines a relative path with the current directory, and
 * validates the result.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Draritix.Basics;

namespace Draritix.Data;

public abstract class ScriptingHelperBase : IScriptingHelper, ISignedHelper
{
    protected abstract string InitialWorkingDirectory(GlobalState owner, ExecutionOptions executionOptions);

    protected abstract void ValidatePath(GlobalState owner, ExecutionOptions executionOptions, string path);

    private readonly Stack<string> _directories = new();

    private void PushWorkingDirectory(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        var slash = Path.DirectorySeparatorChar.ToString();

        // Ensures each stored path ends in a separator, for example "scripts" becomes "scripts/"
        // on Unix or "scripts\" on Windows.
        if (!path.EndsWith(slash))
        {
            path += slash;
        }

        // The check sees the path with the separator already added, and if it throws, nothing is
        // pushed.
        ValidatePath(owner, executionOptions, path);

        _directories.Push(path);
    }

    int IScriptingHelper.DirectoriesPushed => _directories.Count;

    string IScriptingHelper.TopLevelDirectory => _directories.PeekOrDefault();

    private string CurrentWorkingDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        // InitialWorkingDirectory runs on every call, even when the stack has a top, because it is
        // evaluated as an argument first.
        string result = _directories.PeekOrDefault()
                                    .IfNullOrEmpty(InitialWorkingDirectory(owner, executionOptions));

        if (result == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenswd002", "Missing current working directory.");
        }

        return result;
    }

    void IScriptingHelper.PushWorkingDirectory(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        if (path == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenswd001", "Missing working directory path.");
        }
        PushWorkingDirectory(owner, executionOptions, path);
    }

    string IScriptingHelper.PopWorkingDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        // No null check or Draritix exception is raised here, so popping an empty stack throws the
        // InvalidOperationException from Stack.Pop.
        return _directories.Pop();
    }

    string IScriptingHelper.CurrentWorkingDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        return CurrentWorkingDirectory(owner, executionOptions);
    }

    string IScriptingHelper.GetFullPathForScript(GlobalState owner, ExecutionOptions executionOptions, string relativePath)
    {
        if (relativePath == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenswd003", "Missing relative script path.");
        }

        string result;

        // A rooted path skips the working directory entirely but is still validated below.
        if (FileUtility.IsPathRooted(owner, executionOptions, relativePath))
        {
            result = relativePath;
        }
        else
        {
            result = Path.Combine(CurrentWorkingDirectory(owner, executionOptions), relativePath);
        }

        ValidatePath(owner, executionOptions, result);

        return result;
    }
}
