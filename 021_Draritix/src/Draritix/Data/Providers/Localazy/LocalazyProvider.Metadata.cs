/*
 * Registers the Localazy provider's tables and table functions, which map Localazy REST endpoints
 * onto relational rows, together with their columns. RegisterDataContainerMetadata first lets the
 * base class register its own metadata. It then calls AddODataEntity once per entity against the
 * main catalog, and each call is followed by AddField calls that attach columns to the entity it
 * returned. Several entities share one endpoint and differ only in the row path they select;
 * ancestor paths copy a parent's key into child rows so those rows can be joined back. Table
 * functions take their route values from parameter lists whose names match the placeholders in
 * their URLs, and AddForeignKeys runs last, once every entity is in place.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization;

using Draritix.Data;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Localazy;

/// <summary>
/// Database of the Draritix Data Layer provider for Localazy.
/// </summary>
public partial class LocalazyProvider
    : JsonProviderFromHttpBase
{
    /// <summary>
    /// Registeres the data container metadata.
    /// </summary>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
        // Runs the inherited registration before anything else, so whatever the base class adds to
        // dataContainerMetadata is already present when the Localazy entities below are appended
        // to the same object.
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        // The main catalog is read once and passed to every AddODataEntity call below, so all
        // Localazy entities land in one catalog, and changing this value moves all of them
        // together.
        var catalog = MainCatalog;

        // Projects is a plain table over the project list endpoint, keyed on the id column. The
        // organization=true and languages=true options ask the API to embed each project's
        // organization and languages. ProjectLanguages below uses the same URL and reads the
        // embedded languages array, so removing languages=true would leave that entity nothing to
        // select. Unlike every other entity in this method, Projects also passes "/projects" in
        // three later argument positions and true as the second of its four trailing flags, where
        // the others pass null and false.
        var eProjects
            = AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                Projects,
                "table",
                "{res:fenladex_localazy_projects}",
                "/projects?organization=true&languages=true",
                null,
                null,
                false,
                "id",
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                null,
                "/projects",
                "/projects",
                "/projects",
                true,
                true,
                false,
                false,
                "Projects.");

        // This column is the key of Projects, so its name must stay equal to the key argument "id"
        // given to AddODataEntity above. The project_id column of ProjectLanguages copies this
        // value from the enclosing project element.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "id",         "string", false, null, null, null, null, null, null, null, null, true, null, "ID.");

        // No source path is passed, so the column takes the property of the same name, orgId, from
        // each project element. Like the other identifiers in this method, it is declared as a
        // string.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "orgId",     "string", false, null, null, null, null, null, null, null, null, true, null, "dentifier of the organization the project belongs to.");
        // Like the other columns without a path, name reads the identically named property of the
        // project element. ProjectLanguages exposes it again as project_name through an ancestor
        // path.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "name",   "string", false, null, null, null, null, null, null, null, null, true, null, "Project name.");
        // The description is built from two literals joined with +, which in C# yields a single
        // constant string. ProjectLanguages copies this value into its project_slug column.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "slug",   "string", false, null, null, null, null, null, null, null, null, true, null, "Project slug. Can be used instead of id in requests " +
                                                                                                        "where projectId is required.");
        // image is the first column here to pass true after its type. That flag is set on columns
        // whose descriptions allow the value to be absent or empty, such as image, description and
        // path, while id and name pass false.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "image",       "string", true , null, null, null, null, null, null, null, null, true, null, "Full URL to the project image or empty string if there is " +
                                                                                                                "no image available.");

        // url passes false after its type, which groups it with id and name rather than with
        // image.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "url",        "string", false, null, null, null, null, null, null, null, null, true, null, "Full URL to the project on Localazy.");

        // description takes true after its type, like image, and its text argument is written on
        // the next line. The column reads the property of the same name because no source path is
        // given.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "description",   "string", true, null, null, null, null, null, null, null, null, true, null,
            "Project description.");
        // type is stored as a plain string. The values it can take appear only in the description
        // text, and nothing here limits the column to them.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "type",          "string", false, null, null, null, null, null, null, null, null, true, null,
            "Project type; one of public, private and restricted.");
        // As with type, the value set of tone exists only in the description, and no constraint is
        // declared for the column.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "tone",          "string", false, null, null, null, null, null, null, null, null, true, null,
            "Project tone; one of not_specified, formal and informal.");
        // role is a string with false after its type. The values listed in its text are
        // documentation only, because nothing in this method enforces them.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "role",          "string", false, null, null, null, null, null, null, null, null, true, null,
            "Role of the current user accessing API (based on the token); one of none, translator, trusted_translator, reviewer, manager, owner and developer.");

        // sourceLanguage is an int32 column with true after its type, the only numeric project
        // column marked that way. The id column of ProjectLanguages is declared as a string, so
        // comparing the two needs a conversion.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "sourceLanguage",           "int32", true , null, null, null, null, null, null, null, null, true, null,
            "he identifier of the source language of the project.");

        // Columns prefixed organization_ flatten the nested organization object that
        // organization=true embeds. The source path argument holds a dotted path, so
        // organization_availableKeys reads organization.availableKeys from the same project
        // element. These calls pass no description and end at the null after true.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "organization_availableKeys"   , "int32"  , false, null, null, null, "organization.availableKeys"  , null, null, null, null, true, null);
        // This column pairs with availableKeys above. Both are int32, so a query can subtract them
        // directly; for example, 1000 available and 250 used gives 750.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "organization_usedKeys"        , "int32"  , false, null, null, null, "organization.usedKeys"       , null, null, null, null, true, null);

        // The organization feature switches are read as booleans, each from the organization path
        // that matches its column suffix. The underscore in the column name stands for the dot in
        // the path.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "organization_figma"              , "boolean", false, null, null, null, "organization.figma"              , null, null, null, null, true, null);
        // Column names and paths must be edited together, because the suffix after organization_
        // is repeated exactly as the source path, as with screenshotsForFigma.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "organization_screenshotsForFigma", "boolean", false, null, null, null, "organization.screenshotsForFigma", null, null, null, null, true, null);
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "organization_connectedApps"     , "boolean", false, null, null, null, "organization.connectedApps"     , null, null, null, null, true, null);
        // This is another flattened organization flag; like its neighbours, it has no description
        // argument.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "organization_releaseTags"      , "boolean", false, null, null, null, "organization.releaseTags"      , null, null, null, null, true, null);
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "organization_formatConversions" , "boolean", false, null, null, null, "organization.formatConversions" , null, null, null, null, true, null);
        // These flags are independent booleans. None is derived from another here, so each
        // reflects only its own property of the organization object.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "organization_screenshots"        , "boolean", false, null, null, null, "organization.screenshots"        , null, null, null, null, true, null);
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "organization_additionalMt"      , "boolean", false, null, null, null, "organization.additionalMt"      , null, null, null, null, true, null);
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "organization_mtPretranslate"   , "boolean", false, null, null, null, "organization.mtPretranslate"   , null, null, null, null, true, null);
        // This is the last flattened organization column. Every column in this group passes false
        // after its type.
        AddField(owner, executionOptions, sqlExecutionStep, eProjects, "organization_webhooks"          , "boolean", false, null, null, null, "organization.webhooks"          , null, null, null, null, true, null);


        #region Languages

        // ProjectLanguages reuses the Projects URL, so it sends the same request, but it selects
        // languages[*] as its row path, so each element of a project's languages array becomes one
        // row. A project with three languages gives three rows. It passes null where Projects
        // passes "id", so no key column is named for it.
        var eProjectLanguages
            = AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectLanguages,
                "table",
                "{res:fenladex_localazy_project_languages}",
                "/projects?organization=true&languages=true",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "languages[*]",
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project languages.");

        // ::ancestor.id reads id from the enclosing project element rather than from the language,
        // so each language row carries the identifier of its project. For project p1 with
        // languages l1 and l2, both rows get project_id p1. Without this column, a language row
        // could not be tied back to its project.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "project_id",                              "string" , false, null, null, null, "::ancestor.id"                           , null, null, null, null, true, null, "Project ID.");

        // project_name and project_slug copy further project properties down in the same way, so
        // queries on languages can filter by project name or slug without joining Projects.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "project_name",                            "string" , false, null, null, null, "::ancestor.name"                         , null, null, null, null, true, null, "Project name.");
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "project_slug",                            "string" , false, null, null, null, "::ancestor.slug"                         , null, null, null, null, true, null, "Project slug. Can be used instead of id in requests where projectId is required.");

        // From here on, the columns have no source path and read the language element itself. This
        // id is the language's own id, separate from project_id above.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "id",                     "string" , false, null, null, null, null, null                                      , null, null, null, true, null, "ID.");
        // code is the locale code. ProjectFileKeysByProjectFileAndLanguage takes a lang parameter
        // whose description names this column as its source, so this value is what a query passes
        // there.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "code",                   "string" , false, null, null, null, null, null                                      , null, null, null, true, null, "Locale code.");
        // name and tag are read directly from the language element, as string columns that pass
        // false after their type.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "name",                   "string" , false, null, null, null, null, null                                      , null, null, null, true, null, "English name of the language / locale.");
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "tag",                    "string" , false, null, null, null, null, null                                      , null, null, null, true, null, "Tag.");

        // The two status flags of a language are booleans read directly from the language element.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "enabled",                "boolean", false, null, null, null, null, null                                      , null, null, null, true, null, "Wheter the language is enabled or disabled.");
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "published",              "boolean", false, null, null, null, null, null                                      , null, null, null, true, null, "Wheter the language is published.");

        // The key counters are int32 columns read from the language element. Each count comes
        // separately from the API, and none is computed from another in this method.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "active",                 "int32" , false, null, null, null, null, null                                      , null, null, null, true, null, "Number of active keys.");
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "review",                 "int32" , false, null, null, null, null, null                                      , null, null, null, true, null, "Number of keys waiting for review.");
        // current and translated are separate counters. For example, a language with 40 translated
        // keys of which 30 are approved would show translated 40 and current 30.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "current",                "int32" , false, null, null, null, null, null                                      , null, null, null, true, null, "Number of keys with approved version/translation.");
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "translated",             "int32" , false, null, null, null, null, null                                      , null, null, null, true, null, "Number of keys that are already translated (but may not be approved yet).");
        // sourceChanged and needImprovement complete the six counters, and each of the six passes
        // false after its type.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "sourceChanged",           "int32" , false, null, null, null, null, null                                      , null, null, null, true, null, "Number of keys in the 'source changed' state.");
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLanguages, "needImprovement",        "int32" , false, null, null, null, null, null                                      , null, null, null, true, null, "Number of keys in the 'need review' state.");
        #endregion
        #region ProjectWebHooks
        // This parameter list serves the webhook table function. Its single entry is named id to
        // match the {id} placeholder in the URL passed below. The list is created with capacity 1
        // and a collection initializer, and each table function below builds its own list rather
        // than sharing this one.
        TableFunctionParameterList tfdContextParams =
            new TableFunctionParameterList(1)
            {
                new (owner, executionOptions, "id", "string", "varchar2", true, null, "Project ID.", null, null, null, false)
            };

        // ProjectWebhooksByProjectId is a table function, not a table, because it needs the
        // project id before it can build /projects/{id}/webhooks, so a query must supply that
        // argument. Rows come from items[*], one per webhook in the items array of the response.
        var eProjectWebHooks =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectWebhooksByProjectId,
                "tablefunction",
                "{res:fenladex_localazy_project_webhooks_by_project_id}",
                "/projects/{id}/webhooks",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "items[*]",
                tfdContextParams,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project web hooks.");

        // enabled is a boolean read directly from each element of items.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectWebHooks, "enabled",       "boolean", false, null, null, null, null, null                                      , null, null, null, true, null, "Wheter the webhook is enabled or disabled.");
        // customId is the value that webhook event rows expose as parent_customId. It is the only
        // column those rows have for telling webhooks apart.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectWebHooks, "customId",      "string" , false, null, null, null, null, null                                      , null, null, null, true, null, "Custom ID that is passed when the webhook is invoked. Empty by default.");
        AddField(owner, executionOptions, sqlExecutionStep, eProjectWebHooks, "description",   "string" , false, null, null, null, null, null                                      , null, null, null, true, null, "Description of the webhook. Empty by default.");
        // url reads the webhook's target address; like the other webhook columns, it has no source
        // path.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectWebHooks, "url",           "string" , false, null, null, null, null, null                                      , null, null, null, true, null, "URL which is invoked on the webhook event.");
        // events is an array in the response but is declared as one string column with
        // DataFormat.ArrayAsCommaSeparatedString in the format argument, so a webhook listening to
        // two events yields one value that holds both, separated by a comma.
        // ProjectWebhookEventsByProjectId below exposes the same array as one row per event.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectWebHooks, "events",        "string" , false, null, null, null, null, DataFormat.ArrayAsCommaSeparatedString                            , null, null, null, true, null, "The list of event types for which this webhook is invoked.");

        // This is a second, separate parameter list for the webhook events function, with the same
        // single id entry as the one above.
        TableFunctionParameterList tfdContextParams2 =
            new TableFunctionParameterList(1)
            {
                new (owner, executionOptions, "id", "string", "varchar2", true, null, "Project ID.", null, null, null, false)
            };

        // Webhook events reuse the webhook URL but descend two levels with items[*].events[*], so
        // each event inside each webhook becomes a row. One webhook with three events gives three
        // rows, and two webhooks with two events each give four.
        var eProjectWebHookEvents =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectWebhookEventsByProjectId,
                "tablefunction",
                "{res:fenladex_localazy_project_webhook_events_by_project_id}",
                "/projects/{id}/webhooks",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "items[*].events[*]",
                tfdContextParams2,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project web hook events.");

        // parent_customId reads customId from the enclosing webhook element. Webhooks are exposed
        // with customId but with no id column, so this value is what links an event row back to
        // its webhook.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectWebHookEvents, "parent_customId"  , "string"  , false, null, null, null  , "::ancestor.customId", null, null, null, null, true, null, "Custom ID that is passed when the webhook is invoked. Empty by default.");
        // ::self takes the array element itself as the column value, because event elements are
        // read whole rather than through a property name.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectWebHookEvents, "event"            , "string"  , false, null, null, null  , "::self"           , null, null, null, null, true, null, "Event.");
        #endregion
        #region ProjectWebHookSecret
        // This parameter list serves the webhook secret function; again, it has a single id entry
        // matching {id}.
        TableFunctionParameterList tfdContextParams3 =
            new TableFunctionParameterList(1)
            {
                new (owner, executionOptions, "id", "string", "varchar2", true, null, "Project ID.", null, null, null, false)
            };

        // The secret endpoint is read with no row path, unlike the webhook list, which selects
        // items[*]. The secret column is therefore read from the response as a whole rather than
        // from an array inside it.
        var eProjectWebHookSecret =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectWebhookSecretsByProjectId,
                "tablefunction",
                "{res:fenladex_localazy_project_webhook_secrets_by_project_id}",
                "/projects/{id}/webhooks/secret",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                tfdContextParams3,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project web hook secret.");

        // secret is the only column of this entity and reads the property of the same name from
        // the response.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectWebHookSecret, "secret", "string", false, null, null, null, null, null                                      , null, null, null, true, null, "Webhook secret.");
        #endregion
        #region ImportFormats
        // ImportFormats is a table without parameters over /import/formats, keyed on type. The
        // four child entities below reuse this URL, and each copies type down as parent_type
        // through an ancestor path.
        var eImportFormats
            = AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ImportFormats,
                "table",
                "{res:fenladex_localazy_import_formats}",
                "/import/formats",
                null,
                null,
                false,
                "type",
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Import formats.");

        // type must keep the name given as the key argument above. The ancestor paths in the child
        // entities read it by this name, so renaming it means updating ::ancestor.type there as
        // well.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormats, "type"                                    , "string" , false, null, null, null, null, null                                      , null, null, null, true, null, "Type of the file that can be used in content.type.");
        // name is the display name of the format, read without a source path.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormats, "name"                                    , "string" , false, null, null, null, null, null                                      , null, null, null, true, null, "Name of the type.");

        // The support flags are booleans on each format row. The lists of plural, array and key
        // transformer variants are exposed separately as the child entities below.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormats, "supportStrings"                        , "boolean", false, null, null, null, null, null                                      , null, null, null, true, null, "Indicates whether the type supports plain strings.");
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormats, "supportPlurals"                        , "boolean", false, null, null, null, null, null                                      , null, null, null, true, null, "Indicates whether the type supports plurals.");
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormats, "supportArrays"                         , "boolean", false, null, null, null, null, null                                      , null, null, null, true, null, "Indicates whether the type supports string arrays.");
        // supportStructuredKeys completes the four flags, and each of them passes false after its
        // type.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormats, "supportStructuredKeys"                 , "boolean", false, null, null, null, null, null                                      , null, null, null, true, null, "Indicates whether the type supports structured/nested keys.");
        #endregion
        #region ImportFormatPlurals
        // Key after parent type required for FK join.
        var eImportFormatPlurals =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ImportFormatPlurals,
                "table",
                "{res:fenladex_localazy_import_format_plurals}",
                "/import/formats",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "plurals[*]",
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Import format plurals.");

        // parent_type copies type from the enclosing format, so a format A with plural variants P1
        // and P2 yields the rows (A, P1) and (A, P2). The plural's own type alone does not say
        // which format it belongs to, so both columns are needed to identify a row.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatPlurals, "parent_type" , "string" , false, null, null, null, "::ancestor.type" , null, null, null, null, true, null, "Type of the file that can be used in content.type.");
        // The plural variant's own type, name and isDefault are read from the plurals element, and
        // none of them carries a description.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatPlurals, "type"        , "string" , false, null, null, null, null, null          , null, null, null, true, null);
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatPlurals, "name"        , "string" , false, null, null, null, null, null          , null, null, null, true, null);
        // isDefault is a boolean on each plural element, and nothing here checks how many variants
        // of a format have it set.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatPlurals, "isDefault"   , "boolean", false, null, null, null, null, null          , null, null, null, true, null);

        #endregion
        #region ImportFormatPluralRequiredParameters
        // Key after parent type required for FK join.
        var eImportFormatPluralRequiredParameters =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ImportFormatPluralRequiredParameters,
                "table",
                "{res:fenladex_localazy_import_format_plural_required_parameters}",
                "/import/formats",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "plurals[*].requiredParams[*]",
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Import format plural required parameters.");

        // ::ancestor.::ancestor.type makes two ancestor hops: it skips the plural element and
        // reads type from the format. The next column's ::ancestor.type reads the plural's type.
        // For format A, plural P and parameter R, the row is (A, P, R), which lets it join to
        // ImportFormatPlurals on both parent columns.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatPluralRequiredParameters , "parent_parent_type", "string" , false, null, null, null, "::ancestor.::ancestor.type" , null, null, null, null, true, null, "Type of the file that can be used in content.type.");
        // In this entity, parent_type holds the plural variant's type, not the format's, whereas
        // the same column name means the format's type in the other child entities.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatPluralRequiredParameters , "parent_type"       , "string" , false, null, null, null, "::ancestor.type"             , null, null, null, null, true, null);

        // These columns belong to the required parameter itself and are read from the
        // requiredParams element.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatPluralRequiredParameters , "type"       , "string" , false, null, null, null, null, null                         , null, null, null, true, null);
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatPluralRequiredParameters , "name"       , "string" , false, null, null, null, null, null                         , null, null, null, true, null);
        // Unlike the plural rows, which have no description column, these rows carry a description
        // alongside type and name.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatPluralRequiredParameters , "description", "string" , false, null, null, null, null, null                         , null, null, null, true, null);

        #endregion
        #region ImportFormatArrays
        // Key after parent type required for FK join.
        var eImportFormatArrays =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ImportFormatArrays,
                "table",
                "{res:fenladex_localazy_import_format_arrays}",
                "/import/formats",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "arrays[*]",
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Import format arrays.");

        // Arrays follow the same pattern as plurals: rows come from arrays[*], and parent_type is
        // copied from the format element.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatArrays, "parent_type" , "string" , false, null, null, null, "::ancestor.type" , null, null, null, null, true, null, "Type of the file that can be used in content.type.");
        // type and name are read from the arrays element and carry no description.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatArrays, "type", "string" , false, null, null, null, null, null, null, null, null, true, null);
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatArrays, "name", "string" , false, null, null, null, null, null, null, null, null, true, null);
        // isDefault is read for each array variant, as it is for plurals, and nothing here limits
        // how many variants have it set.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatArrays, "isDefault"                                        , "boolean", false, null, null, null, null, null, null, null, null, true, null);
        #endregion
        #region ImportFormatTransformers
        // Key after parent type required for FK join.
        var eImportFormatTransformers =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ImportFormatTransformers,
                "table",
                "{res:fenladex_localazy_import_format_transformers}",
                "/import/formats",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "keyTransformers[*]",
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Import format key transformers.");

        // Key transformer rows come from keyTransformers[*] and link to their format through the
        // copied parent_type.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatTransformers, "parent_type" , "string" , false, null, null, null, "::ancestor.type" , null, null, null, null, true, null, "Type of the file that can be used in content.type.");
        // type, name and isDefault mirror the columns of the plural and array variants, so the
        // three child entities share one column layout under different row paths.
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatTransformers, "type", "string" , false, null, null, null, null, null, null, null, null, true, null);
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatTransformers, "name", "string" , false, null, null, null, null, null, null, null, null, true, null);
        AddField(owner, executionOptions, sqlExecutionStep, eImportFormatTransformers, "isDefault"                                        , "boolean", false, null, null, null, null, null, null, null, null, true, null);
        #endregion
        #region ProjectFiles

        // This parameter list serves the project files function, with one id entry matching {id}.
        TableFunctionParameterList tfdContextParams4 =
            new TableFunctionParameterList(1)
            {
                new (owner, executionOptions, "id", "string", "varchar2", true, null, "Project ID.", null, null, null, false)
            };

        // ProjectFilesByProjectId reads /projects/{id}/files with no row path, so the response
        // itself supplies the file rows. ProjectFileFlavoursByProjectId below shares this URL and
        // reaches into the same file elements.
        var eProjectFiles =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectFilesByProjectId,
                "tablefunction",
                "{res:fenladex_localazy_project_files_by_project_id}",
                "/projects/{id}/files",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                tfdContextParams4,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project files.");

        // The file id is the value that ProjectFileKeys and ProjectFileDownloads need as their
        // fileId argument, and ProjectFileFlavours copies it down as file_id.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFiles, "id"               , "string", false, null, null, null, null, null  , null, null, null, true, null, "Unique identifier of the file.");
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFiles, "name"             , "string", false, null, null, null, null, null  , null, null, null, true, null, "Name of the file.");
        // path passes true after its type, as do module and buildType, which matches their
        // descriptions saying the values appear only when provided. name and type pass false.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFiles, "path"             , "string", true , null, null, null, null, null  , null, null, null, true, null, "Stored path to the file. Optional and only available if provided.");
        // type is free text here. The special value complex mentioned in the description gets no
        // different treatment anywhere in this method.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFiles, "type"             , "string", false, null, null, null, null, null  , null, null, null, true, null, "Type of the file; please refer to file formats. Value complex is used for " +
                                                                                              "complex files described above.");
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFiles, "module"           , "string", true , null, null, null, null, null  , null, null, null, true, null, "The module the file belongs to. Optional and only available if provided.");
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFiles, "buildType"        , "string", true , null, null, null, null, null  , null, null, null, true, null, "A build type the file is associated with. Optional and only available if provided.");
        #endregion
        #region ProjectFileFlavours

        // This parameter list serves the file flavours function. It is built separately, with the
        // same single id entry.
        TableFunctionParameterList tfdContextParams5 =
            new TableFunctionParameterList(1)
            {
                new (owner, executionOptions, "id", "string", "varchar2", true, null, "Project ID.", null, null, null, false)
            };

        // This entity uses the same files URL as ProjectFilesByProjectId, but its rows come from
        // productFlavors[*] inside each file. A file listing two flavours produces two rows, and a
        // file without any flavours contributes none.
        var eProjectFileFlavours =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectFileFlavoursByProjectId,
                "tablefunction",
                "{res:fenladex_localazy_project_file_flavours_by_project_id}",
                "/projects/{id}/files",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "productFlavors[*]",
                tfdContextParams5,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project file flavours.");

        // file_id pulls id from the enclosing file element, which links each flavour row to its
        // file.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFileFlavours, "file_id"        , "string", false, null, null, null, "::ancestor.id", null, null, null, null, true, null, "Unique identifier of the file.");
        // ::self stores the flavour element itself as product_flavor, since the element is read
        // whole rather than through a property name.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFileFlavours, "product_flavor" , "string", false, null, null, null, "::self", null, null, null, null, true, null, "Product flavor.");
        #endregion
        #region ProjectFileKeys

        // Three parameters fill the three placeholders of the keys URL: id fills {id}, fileId
        // fills {fileId} and lang fills {lang}. The names must match the placeholders exactly.
        // Capacity 3 matches the three initializer entries.
        TableFunctionParameterList tfdContextParams6 =
            new TableFunctionParameterList(3)
            {
                new (owner, executionOptions, "id"    , "string", "varchar2", true, null, "Project ID.", null, null, null, false),
                new (owner, executionOptions, "fileId", "string", "varchar2", true, null, "File ID.", null, null, null, false),
                new (owner, executionOptions, "lang"  , "string", "varchar2", true, null, "Locale code from ProjectLanguages.", null, null, null, false)
            };

        // Keys are listed per project, file and language, so all three arguments are needed to
        // build the route. The query string asks for extra information, a limit of 1000 and
        // deprecated keys as well. The URL is assembled from adjacent literals joined with +,
        // which gives one constant. Rows come from keys[*].
        var eProjectFileKeys =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectFileKeysByProjectFileAndLanguage,
                "tablefunction",
                "{res:fenladex_localazy_project_file_keys_by_project_file_and_language}",
                "/projects/{id}/files/{fileId}/keys/{lang}"+
                    "?extra_info=true" +
                    "&limit=1000" +
                    "&deprecated=true", // See also https://localazy.com/docs/api/v2-tag-keys/get-keys#query-parameters-3
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "keys[*]",
                tfdContextParams6,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project file keys.");

        // id is the Localazy key id. ProjectLinks describes its keyId and linkedKeyId columns as
        // key ids as well.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFileKeys, "id"                  , "string"                , false, null, null, null           , null, null , null, null, null, true, null, "Unique Id of the key in Localazy.");
        // keys reads the key property through its source path and flattens the array with
        // ArrayAsCommaSeparatedString. A nested key with the levels a, b and c becomes one string
        // joining the three with commas, while a simple key with one level yields just that level.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFileKeys, "keys"                , "string"                , false, null, null, null           , "key", DataFormat.ArrayAsCommaSeparatedString , null, null, null, true, null, "Aray of key components. For nested keys it contains the separate levels. " +
                                                                                                        "For simple string keys it contains just one item.");
        // value is the translation column; it passes true after its type and is declared as a
        // string.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFileKeys, "value"               , "string"                , true , null, null, null           , null, null , null, null, null, true, null, "Value represents the translation. It can be either string, array or object for plurals.");
        // vid is int64, the only 64-bit column in this method, so version ids beyond the int32
        // range fit without overflow.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFileKeys, "vid"                 , "int64"                 , false, null, null, null           , null, null , null, null, null, true, null, "Unique identifier of the current version of the translation. " +
                                                                                                        "It can be used to determine whether the translation has changed from the last time. " +
                                                                                                        "Useful for two-way synchronization.");
        // hidden is a boolean read directly from each key element.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFileKeys, "hidden"             , "boolean"               , false, null, null, null           , null, null , null, null, null, true, null, "Whether the string is hidden from translation interface.");
        // deprecated is declared as int32, not boolean. Because the URL requests deprecated=true,
        // deprecated keys are asked for as well, and this column is how a query tells them apart.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFileKeys, "deprecated"         , "int32"                 , false, null, null, null           , null, null , null, null, null, true, null, "Whether the string is deprecated.");
        // This limit column is the per-key length limit. It is separate from limit=1000 in the
        // request URL, which bounds how many keys are requested.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFileKeys, "limit"              , "int32"                 , false, null, null, null           , null, null , null, null, null, true, null, "Translation length limit for this key.");
        // comment passes true after its type, as value does.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFileKeys, "comment"            , "string"                , true , null, null, null           , null, null , null, null, null, true, null, "Translation note for context.");
        #endregion
        #region ProjectFileDownloads

        // The download parameters mirror those of the keys function: id, fileId and lang fill the
        // three placeholders of the download route.
        TableFunctionParameterList tfdContextParams7 =
            new TableFunctionParameterList(3)
            {
                new (owner, executionOptions, "id"    , "string", "varchar2", true, null, "Project ID.", null, null, null, false),
                new (owner, executionOptions, "fileId", "string", "varchar2", true, null, "File ID.", null, null, null, false),
                new (owner, executionOptions, "lang"  , "string", "varchar2", true, null, "Language.", null, null, null, false)
            };

        // The download route has no row path and a single column read through ::self, so the
        // response is exposed whole as contents rather than split into rows of keys.
        var eProjectFileDownloads =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectFileDownloadsByProjectFileAndLanguage,
                "tablefunction",
                "{res:fenladex_localazy_project_file_downloads_by_project_file_and_language}",
                "/projects/{id}/files/{fileId}/download/{lang}",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                tfdContextParams7,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project file downloads.");

        // contents is marked true after its type and reads the response itself through ::self. A
        // query must supply id, fileId and lang, values that ProjectFilesByProjectId.id and
        // ProjectLanguages.code, together with the project id, can provide.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectFileDownloads, "contents", "string", true, null, null, null, "::self", null, null, null, null, true, null, "Raw file contents.");
        #endregion
        #region ProjectLinks

        // This parameter list serves the links function, with one id entry matching {id}.
        TableFunctionParameterList tfdContextParams8 =
            new TableFunctionParameterList(1)
            {
                new (owner, executionOptions, "id", "string", "varchar2", true, null, "Project ID.", null, null, null, false)
            };

        // Links are read from links[*] of /projects/{id}/links, with limit=1000 in the query, so
        // one request asks for up to 1000 links.
        var eProjectLinks =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectLinksByProjectId,
                "tablefunction",
                "{res:fenladex_localazy_project_links_by_project_id}",
                "/projects/{id}/links?limit=1000",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "links[*]",
                tfdContextParams8,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project links.");

        // keyId is the source key of a link and is described as a Localazy key id, like
        // ProjectFileKeys.id.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLinks, "keyId"                  , "string", false, null, null, null, null, null  , null, null, null, true, null, "ID of the key in Localazy.");
        // linkedProjectId names the project that the target key belongs to. Like the other link
        // columns, it is read without a source path.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLinks, "linkedProjectId"        , "string", false, null, null, null, null, null  , null, null, null, true, null, "ID of the project in Localazy the target key comes from. " +
                                                                                                                                        "The cross-project linking is not available yet.");
        // linkedKeyId completes the link, so keyId and linkedKeyId together describe one link per
        // row.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectLinks, "linkedKeyId"            , "string", false, null, null, null, null, null  , null, null, null, true, null, "ID of the target key it is linked to.");
        #endregion
        #region ProjectGlossaryTerms

        // This parameter list serves the glossary terms function, with one id entry matching {id}.
        TableFunctionParameterList tfdContextParams9 =
            new TableFunctionParameterList(1)
            {
                new (owner, executionOptions, "id", "string", "varchar2", true, null, "Project ID.", null, null, null, false)
            };

        // Glossary terms come from glossaries[*] of /projects/{id}/glossary, and the translations
        // entity below reads the same URL one level deeper.
        var eProjectGlossaryTerms =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectGlossaryTermsByProjectId,
                "tablefunction",
                "{res:fenladex_localazy_project_glossary_terms_by_project_id}",
                "/projects/{id}/glossary",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "glossaries[*]",
                tfdContextParams9,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project glossary terms.");

        // The term id is the value copied into term_id on each translation row.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectGlossaryTerms, "id"              , "string" , false, null, null, null, null, null, null, null, null, true, null, "ID of the glossary term.");
        AddField(owner, executionOptions, sqlExecutionStep, eProjectGlossaryTerms, "description"     , "string" , true, null, null, null, null, null, null, null, null, true, null, "Description of the glossary term.");
        // translateTerm, caseSensitive and exactMatch are booleans read from the glossary element,
        // and exactMatch is the only one of them without a description.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectGlossaryTerms, "translateTerm"   , "boolean", false, null, null, null, null, null, null, null, null, true, null, "Whether the term should be translated or left as is.");
        AddField(owner, executionOptions, sqlExecutionStep, eProjectGlossaryTerms , "caseSensitive", "boolean", false, null, null, null, null, null, null, null, null, true, null, "Wheter the term is case sensitive or not.");
        AddField(owner, executionOptions, sqlExecutionStep, eProjectGlossaryTerms , "exactMatch"    , "boolean", false, null, null, null, null, null, null, null, null, true, null);
        #endregion
        #region ProjectGlossaryTermTranslations

        // This is a separate parameter list for the glossary translations function.
        TableFunctionParameterList tfdContextParams10 =
            new TableFunctionParameterList(1)
            {
                new (owner, executionOptions, "id", "string", "varchar2", true, null, "Project ID.", null, null, null, false)
            };

        // glossaries[*].term[*] yields one row for each entry in the term array of each glossary
        // element, so a glossary term with values in three languages gives three rows.
        var eProjectGlossaryTermTranslations =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectGlossaryTermTranslationsByProjectId,
                "tablefunction",
                "{res:fenladex_localazy_project_glossary_term_translations_by_project_id}",
                "/projects/{id}/glossary",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "glossaries[*].term[*]",
                tfdContextParams10,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project glossary term translations.");

        // term_id reads id from the enclosing glossary element, because lang and term alone do not
        // say which glossary entry they belong to.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectGlossaryTermTranslations, "term_id", "string", false, null, null, null, "::ancestor.id", null, null, null, null, true, null, "ID of the glossary term.");
        // lang and term come directly from the translation entry and pass false after their type.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectGlossaryTermTranslations, "lang"   , "string", false, null, null, null, null, null            , null, null, null, true, null, "Language code in which the term is used. Use source language if not translatable.");
        AddField(owner, executionOptions, sqlExecutionStep, eProjectGlossaryTermTranslations, "term"   , "string", false, null, null, null, null, null            , null, null, null, true, null, "The value of the glossary term.");
        #endregion
        #region ProjectScreenshots

        // This parameter list serves the screenshots function, with one id entry matching {id}.
        TableFunctionParameterList tfdContextParams11 =
            new TableFunctionParameterList(1)
            {
                new (owner, executionOptions, "id", "string", "varchar2", true, null, "Project ID.", null, null, null, false)
            };

        // Screenshots are read from /projects/{id}/screenshots with no row path. The tags and
        // phrases entities below reuse this URL and reach into the arrays of each screenshot.
        var eProjectScreenshots =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectScreenshotsByProjectId,
                "tablefunction",
                "{res:fenladex_localazy_project_screenshots_by_project_id}",
                "/projects/{id}/screenshots",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                tfdContextParams11,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project screenshots.");
        // These screenshot columns pass their text in the slot right after the boolean and end
        // after the final null, one argument shorter than calls such as the project id column.
        // This id is what the tags and phrases rows copy as screenshot_id.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectScreenshots, "id"          , "string", false, "Localazy identifier of a screenshot.", null, null, null, null, null, null, null, true, null);
        AddField(owner, executionOptions, sqlExecutionStep, eProjectScreenshots, "url"         , "string", false, "The URL the screenshot is publicly available at.", null, null, null, null, null, null, null, true, null);
        // comment passes true after its type, like ocrData below, while id and url pass false.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectScreenshots, "comment"     , "string", true , "Custom screenshot description.", null, null, null, null, null, null, null, true, null);
        // ocrData passes true after its type, and its text says it is returned only for some
        // organizations, so rows can lack it.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectScreenshots, "ocrData"     , "string", true , "Data from the OCR reader. Only returned if the project " +
                                                                                        "belongs to an organization having the Autopilot or higher tier active.", null, null, null, null, null, null, null, true, null);
        // metadata_name flattens metadata.name through the source path argument, following the
        // same underscore-for-dot pattern as the organization columns of Projects.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectScreenshots, "metadata_name", "string", true , null, null, null, "metadata.name", null, null, null, null, true, null);
        #endregion
        #region ProjectScreenshotTags

        // This parameter list serves the screenshot tags function, with one id entry matching
        // {id}.
        TableFunctionParameterList tfdContextParams12 =
            new TableFunctionParameterList(1)
            {
                new (owner, executionOptions, "id", "string", "varchar2", true, null, "Project ID.", null, null, null, false)
            };

        // tags[*] turns each screenshot's tag list into rows, one per tag per screenshot, so a
        // screenshot without tags contributes none.
        var eProjectScreenshotTags =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectScreenshotTagsByProjectId,
                "tablefunction",
                "{res:fenladex_localazy_project_screenshot_tags_by_project_id}",
                "/projects/{id}/screenshots",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "tags[*]",
                tfdContextParams12,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project screenshot tags.");

        // screenshot_id copies the screenshot id from the enclosing element, so tag rows can be
        // joined back to ProjectScreenshotsByProjectId.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectScreenshotTags, "screenshot_id", "string", false, null, null, null, "::ancestor.id", null, null, null, null, true, null, "Localazy identifier of a screenshot.");
        // ::self takes each tag element itself as the value.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectScreenshotTags, "tag"          , "string", false, null, null, null, "::self"           , null, null, null, null, true, null, "Tag.");
        #endregion
        #region ProjectScreenshotPhrases

        // This parameter list serves the screenshot phrases function, with one id entry matching
        // {id}.
        TableFunctionParameterList tfdContextParams13 =
            new TableFunctionParameterList(1)
            {
                new (owner, executionOptions, "id", "string", "varchar2", true, null, "Project ID.", null, null, null, false)
            };

        // phrases[*] is handled like tags[*], on the same URL, giving one row per phrase of each
        // screenshot.
        var eProjectScreenshotPhrases =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectScreenshotPhrasesByProjectId,
                "tablefunction",
                "{res:fenladex_localazy_project_screenshot_phrases_by_project_id}",
                "/projects/{id}/screenshots",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "phrases[*]",
                tfdContextParams13,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project screenshot phrases.");

        // screenshot_id links each phrase row to its screenshot through the ancestor id.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectScreenshotPhrases, "screenshot_id", "string", false, null, null, null, "::ancestor.id", null, null, null, null, true, null, "Localazy identifier of a screenshot.");
        // The column is named phase, as written here, and queries refer to it by that name. It
        // reads each phrase element whole through ::self.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectScreenshotPhrases, "phase"        , "string", false, null, null, null, "::self"           , null, null, null, null, true, null, "Phrase.");
        #endregion
        #region ProjectScreenshotsAvailableTags

        // This parameter list serves the available tags function, with one id entry matching {id}.
        TableFunctionParameterList tfdContextParams14 =
            new TableFunctionParameterList(1)
            {
                new (owner, executionOptions, "id", "string", "varchar2", true, null, "Project ID.", null, null, null, false)
            };

        // Available tags come from the separate /screenshots/tags route with no row path. Unlike
        // ProjectScreenshotTags, they belong to the project as a whole rather than to one
        // screenshot.
        var eProjectScreenshotAvailableTags =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectScreenshotAvailableTagsByProjectId,
                "tablefunction",
                "{res:fenladex_localazy_project_screenshot_available_tags_by_project_id}",
                "/projects/{id}/screenshots/tags",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                tfdContextParams14,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project screenshot available tags.");
        // tag reads each element whole through ::self, and the entity has no other column.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectScreenshotAvailableTags, "tag", "string", false, null, null, null, "::self", null, null, null, null, true, null, "Tag.");
        #endregion

        #region ProjectCDN

        // This parameter list serves the CDN function, with one id entry matching {id}.
        TableFunctionParameterList tfdContextParams15 =
            new TableFunctionParameterList(1)
            {
                new (owner, executionOptions, "id", "string", "varchar2", true, null, "Project ID.", null, null, null, false)
            };

        // https://localazy.com/docs/api/v1-projects/get#get-cdn-files
        var eProjectCdn =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectCdnByProjectId,
                "tablefunction",
                "{res:fenladex_localazy_project_cdn_by_project_id}",
                "/projects/{id}/cdn",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                tfdContextParams15,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project CDN files.");

        // enabled is the only column of the CDN entity and is read from the response object
        // itself, because no row path is set. It passes its text in the slot after the boolean, as
        // the screenshot columns do.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectCdn, "enabled"        , "boolean", false, "Whether CDN is enabled.", null, null, null, null                     , null, null, null, true, null);

        #endregion

        #region ProjectCDNFiles

        // This is a separate parameter list for the CDN files function, with the same single id
        // entry.
        TableFunctionParameterList tfdContextParams16 =
            new TableFunctionParameterList(1)
            {
                new (owner, executionOptions, "id", "string", "varchar2", true, null, "Project ID.", null, null, null, false)
            };

        // https://localazy.com/docs/api/v1-projects/get#get-cdn-files
        var eProjectCdnFiles =
            AddODataEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                catalog,
                "Localazy",
                ProjectCdnFilesByProjectId,
                "tablefunction",
                "{res:fenladex_localazy_project_cdn_files_by_project_id}",
                "/projects/{id}/cdn",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "metadataUrls[*]",
                tfdContextParams16,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                "Project CDN files.");

        // CDN files share the /projects/{id}/cdn URL with the entity above but take their rows
        // from metadataUrls[*]. tagId and tagName identify the release tag that each URL belongs
        // to.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectCdnFiles, "tagId"                   , "string", false, "Internal ID of the given release tag", null, null, null, null, null, null, null, true, null);
        AddField(owner, executionOptions, sqlExecutionStep, eProjectCdnFiles, "tagName"                 , "string", false, "The name of the release tag."   , null, null, null, null, null, null, null, true, null);
        // metadataUrl passes true after its type, unlike the two tag columns.
        AddField(owner, executionOptions, sqlExecutionStep, eProjectCdnFiles, "metadataUrl"             , "string", true , "URL of the metadata file."     , null, null, null, null, null, null, null, true, null);
        #endregion

        // Runs once, after every entity and field above has been added to dataContainerMetadata,
        // so whatever it registers can refer to any of them. Calling it earlier would run it
        // before the later entities exist.
        AddForeignKeys(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
    }
}
