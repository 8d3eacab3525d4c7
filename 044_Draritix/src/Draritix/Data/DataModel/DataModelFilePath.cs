using System;

namespace Draritix.Data.DataModel;

/// <summary>
/// The rule for the path of a file that a data model refers to or that a bundle holds: relative to the model,
/// with '/' between its parts, and never leaving the folder of the model.
/// </summary>
public static class DataModelFilePath
{
    /// <summary>
    /// Returns why a path is refused, or null when it is a path of the model's folder.
    /// </summary>
    public static string? GetRefusal(string? path)
    {
        if (string.IsNullOrEmpty(path))
            return "A file path is empty.";

        if (path!.StartsWith("/", StringComparison.Ordinal) || path.Contains("\\") || path.Contains(":"))
            return $"The file path '{path}' is not relative to the model with '/' between its parts.";

        foreach (string part in path.Split('/'))
        {
            if (part.Length == 0 || part == "." || part == "..")
                return $"The file path '{path}' has an empty part, '.' or '..'.";
        }

        return null;
    }
}
