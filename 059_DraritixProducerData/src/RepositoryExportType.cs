namespace Draritix.Producer.Data;

/// <summary>
/// Label to export a specific kind of data in the repository.
/// </summary>
public enum RepositoryExportType
{
    /// <summary>
    /// Metadata.
    /// </summary>
    Metadata,

    /// <summary>
    /// Seed data only.
    /// </summary>
    Seed,

    /// <summary>
    /// Translations only.
    /// </summary>
    Translations,

    /// <summary>
    /// Everything.
    /// </summary>
    All,

    /// <summary>
    /// The specification of the repository.
    /// </summary>
    Specification,

    /// <summary>
    /// The data of the repository, as loader files.
    /// </summary>
    Data
}
