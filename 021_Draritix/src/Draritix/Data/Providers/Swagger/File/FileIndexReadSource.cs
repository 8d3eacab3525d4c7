namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Where a read of the file index got its records from (FileIndexReadReport.Source). NotInvestigated, the default,
/// means the index was not read.
/// </summary>
public enum FileIndexReadSource
{
    NotInvestigated,
    None,
    Memory,
    Manifest,
    Rendering,
    RenderingExtended,
    RenderingBuilt
}
