using System;
using System.IO;

using Draritix.Basics;

namespace Draritix.Data.DataModel;

/// <summary>
/// The files of a data model in a folder, by path relative to the folder.
/// </summary>
public sealed class FolderDataModelFiles : IDataModelFiles
{
    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly string folder;

    public FolderDataModelFiles(GlobalState owner, ExecutionOptions executionOptions, string folder)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
        this.folder = folder;
    }

    /// <inheritdoc/>
    public bool TryRead(string path, out string content, out string? error)
    {
        content = null!;
        error = DataModelFilePath.GetRefusal(path);

        if (error != null)
            return false;

        string fullPath = Path.Combine(folder, path.Replace('/', Path.DirectorySeparatorChar));

        if (!File.Exists(fullPath))
        {
            error = $"The folder '{folder}' holds no file '{path}'.";

            return false;
        }

        content = File.ReadAllText(fullPath);

        return true;
    }
}
