namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// How to handle duplicate rows which might occur when merging streams server-side; useful when connected to a MS SQL Server database.
/// </summary>
public enum DuplicateRowHandlingMode
{
    /// <summary>
    /// Keep has value 0, so a default or uninitialized mode keeps duplicates.
    /// </summary>
    Keep,

    Skip,

    Error
}
