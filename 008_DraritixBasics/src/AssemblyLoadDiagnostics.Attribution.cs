using System.Reflection;

namespace Draritix.Basics;

public static partial class AssemblyLoadDiagnostics
{
    /// <summary>
    /// An assembly that could not be loaded, with the exception that told so.
    /// </summary>
    private sealed class Attribution
    {
        public Attribution(AssemblyName assembly, Exception exception)
        {
            Assembly  = assembly;
            Exception = exception;
        }

        public AssemblyName Assembly { get; }

        public Exception Exception { get; }
    }

    /// <summary>
    /// The type of a library of a dependency file in words, such as "package" or "project".
    /// </summary>
    private static string DisplayLibraryType(string libraryType)
    {
        if (string.IsNullOrEmpty(libraryType))
        {
            return "a library of unknown type";
        }

        return string.Equals(libraryType, "runtimepack", StringComparison.OrdinalIgnoreCase)
            ? "runtime pack"
            : libraryType.ToLowerInvariant();
    }
}
