using System;
using System.Collections.Generic;

namespace Draritix.Data.DataModel;

/// <summary>
/// The files of a data model bundle, by path relative to the model.
/// </summary>
public sealed class BundleDataModelFiles : IDataModelFiles
{
    private readonly IReadOnlyDictionary<string, string> files;

    /// <summary>
    /// Constructs the files of a bundle.
    /// </summary>
    /// <param name="files">Texts by path relative to the model.</param>
    public BundleDataModelFiles(IReadOnlyDictionary<string, string> files)
    {
        this.files = files ?? new Dictionary<string, string>(StringComparer.Ordinal);
    }

    /// <summary>
    /// The paths of the files, relative to the model.
    /// </summary>
    public IEnumerable<string> Paths => files.Keys;

    /// <inheritdoc/>
    public bool TryRead(string path, out string content, out string? error)
    {
        if (path != null && files.TryGetValue(path, out content))
        {
            error = null;

            return true;
        }

        content = null;
        error = $"The bundle holds no file '{path}'.";

        return false;
    }
}
