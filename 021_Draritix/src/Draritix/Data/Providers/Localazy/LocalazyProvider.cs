/*
 * Declares one part of the partial LocalazyProvider class, a provider built on an HTTP JSON base.
 * It defines the fixed catalog, schema and table names as constants, plus two fields for
 * predefined query definitions and domains. Each table constant's value is its identifier without
 * the TableName suffix, so ProjectsTableName is "Projects".
 */
using global::System.Collections.Generic;
using global::Draritix.Data.Providers.OData;
namespace Draritix.Data.Providers.Localazy;
public partial class LocalazyProvider : JsonProviderFromHttpBase
{
/// <summary>
/// Views and the data dictionary share the catalog name "Localazy" and differ only by schema,
/// "Views" against "DataDictionary".
/// </summary>
private const string ViewsCatalogName = "Localazy";
private const string ViewsSchemaName = "Views";
/// <summary>
/// Declared without an initializer, so it holds its type's default value until it is assigned.
/// </summary>
private PredefinedQueryDefinitions predefinedQueryDefinitions;
private const string DataDictionaryCatalogName = "Localazy";
private const string DataDictionarySchemaName = "DataDictionary";
/// <summary>
/// Like predefinedQueryDefinitions, this field has no initializer here.
/// </summary>
private PredefinedDomains predefinedDomains;
private const string ProjectsTableName = "Projects";
private const string ProjectLanguagesTableName = "ProjectLanguages";
/// <summary>
/// The ByProjectId and ByProjectFileAndLanguage qualifiers are part of the table name strings
/// themselves, e.g. "ProjectWebhooksByProjectId".
/// </summary>
private const string ProjectWebhooksByProjectIdTableName = "ProjectWebhooksByProjectId";
private const string ProjectWebhookEventsByProjectIdTableName = "ProjectWebhookEventsByProjectId";
private const string ProjectWebhookSecretsByProjectIdTableName = "ProjectWebhookSecretsByProjectId";
private const string ProjectFilesByProjectIdTableName = "ProjectFilesByProjectId";
private const string ProjectFileFlavoursByProjectIdTableName = "ProjectFileFlavoursByProjectId";
private const string ProjectFileKeysByProjectFileAndLanguageTableName = "ProjectFileKeysByProjectFileAndLanguage";
private const string ProjectFileDownloadsByProjectFileAndLanguageTableName = "ProjectFileDownloadsByProjectFileAndLanguage";
private const string ProjectLinksByProjectIdTableName = "ProjectLinksByProjectId";
private const string ProjectGlossaryTermsByProjectIdTableName = "ProjectGlossaryTermsByProjectId";
private const string ProjectGlossaryTermTranslationsByProjectIdTableName = "ProjectGlossaryTermTranslationsByProjectId";
private const string ProjectScreenshotsByProjectIdTableName = "ProjectScreenshotsByProjectId";
private const string ProjectScreenshotPhrasesByProjectIdTableName = "ProjectScreenshotPhrasesByProjectId";
private const string ProjectScreenshotTagsByProjectIdTableName = "ProjectScreenshotTagsByProjectId";
private const string ProjectScreenshotAvailableTagsByProjectIdTableName = "ProjectScreenshotAvailableTagsByProjectId";
private const string ProjectCdnFilesByProjectIdTableName = "ProjectCdnFilesByProjectId";
private const string ProjectCdnByProjectIdTableName = "ProjectCdnByProjectId";
/// <summary>
/// The import format table names carry neither the Project prefix nor a By qualifier.
/// </summary>
private const string ImportFormatsTableName = "ImportFormats";
private const string ImportFormatPluralsTableName = "ImportFormatPlurals";
private const string ImportFormatPluralRequiredParametersTableName = "ImportFormatPluralRequiredParameters";
private const string ImportFormatArraysTableName = "ImportFormatArrays";
private const string ImportFormatTransformersTableName = "ImportFormatTransformers";
}
