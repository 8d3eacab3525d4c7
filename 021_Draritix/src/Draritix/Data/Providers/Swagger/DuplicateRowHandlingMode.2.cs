namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// How to handle rows with the same key.
/// </summary>
public enum DuplicateRowHandlingMode
{
    /// <summary>
    /// Keep everything.
    /// </summary>
    Keep,

    /// <summary>
    /// Keep the first in the original order, and skip other others.
    /// </summary>
    Skip,

    /// <summary>
    /// Throw an exception
    /// </summary>
    Error
}
