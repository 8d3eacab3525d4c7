namespace Draritix.Data.Providers.Stripo;

/// <summary>
/// The tag of each table of the provider (the object definition's Tag, the query's Session and the write's Operation),
/// under the names its readers and writes give it. No file registers the tables: nothing is tagged with them yet.
/// </summary>
internal enum TableKind
{
    Templates,
    TemplateContents,
    TemplateSummaries,
    TemplateHistory,
    TemplateVersion,
    TemplateVariable,
    TemplateOutcomes,
    TemplateFolders,
    Emails,
    EmailContents,
    EmailOutcomes,
    EmailFolders,
    Modules,
    ModuleContents,
    ModuleSummaries,
    ModuleTag,
    ModuleCategory,
    SrtTransformers,
    Listing,
    OrganizationLimits,
    ConnectionValidation,
    Operation,
    Operations,
    OperationOutcomes,
    MjmlCompilation,
}
