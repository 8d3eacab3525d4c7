namespace Draritix.Basics;

/// <summary>
/// The applications known to the licensing and the host detection: the products, their add-ins
/// and the host programs they run in. The first, the general application, is the default.
/// </summary>
public enum KnownApplication
{
    Draritix,
    AlterDataOnPremises,
    Business,
    ClassicApi,
    CloudRestApi,
    Composition,
    CoreLibrary,
    CoreServices,
    DataLoader,
    DataReplicator,
    DraritixBridgeStudioForDevelopers,
    DraritixBridgeStudioForPowerBi,
    Excel,
    Ide,
    LibreOfficeCalc,
    MicrosoftExcel,
    MicrosoftOffice,
    MicrosoftOutlook,
    MicrosoftWord,
    Outlook,
    PowerPoint,
    ProductDrive,
    ProductRuntime,
    ProductSwaf,
    QueryTool,
    SqlAgent,
    Studio,
    Vision,
    VisionDesigner,
    Word
}
