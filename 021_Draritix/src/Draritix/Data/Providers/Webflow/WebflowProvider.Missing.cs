using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Webflow;

/// <summary>
/// What the registration and the fetch call and no file declares, written from their callers: the start of the table
/// registration (ConfigureAndCreateGlobalTypesLocked and RegisterCollections were called by nothing), the registration of
/// one table and one column, the standard columns of a collection's items, and the reading of the rows of a table
/// (FetchDataOnePartition hands the rows of ReadObjects to ReadItems).
/// </summary>
public partial class WebflowProvider
{
    /// <summary>
    /// Registers the fixed tables and the tables of the CMS collections of the sites after those of the base. The tables of
    /// the sites, pages, collections, assets, forms and settings (Sites.Sites, Pages.Pages, Cms.Collections ...), which the
    /// readers, foreign keys and glossary name, are registered in no file.
    /// </summary>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        ConfigureAndCreateGlobalTypesLocked(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);

        RegisterCollections(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
    }

    /// <inheritdoc/>
    public override ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions) => Glossary;

    /// <summary>
    /// Registers a table of the catalog Webflow whose rows are read site by site from the path; tagged with its kind or
    /// the collection read.
    /// </summary>
    private ODataObjectDefinition AddOdataEntityLocked(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string schemaName, string tableName, object tag, string path, string identifierPropertyName, string[] keyColumns, bool canInsert, bool canUpdate, bool canDelete, string description = null, string labelPlural = null)
    {
        string serviceUrl = BuildApiUrl(path);

        ODataObjectDefinition objectDefinition = AddODataEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            CategoryWebflow,
            schemaName,
            tableName,
            "table",
            labelPlural ?? tableName,
            serviceUrl,
            null,
            null,
            false,
            identifierPropertyName,
            ODataFieldSelectionMethod.NotRequired,
            null,
            null,
            null,
            null,
            null,
            serviceUrlForInsert: canInsert ? serviceUrl : null,
            serviceUrlForUpdate: canUpdate ? serviceUrl : null,
            serviceUrlForDelete: canDelete ? serviceUrl : null,
            canInsert: canInsert,
            canUpdate: canUpdate,
            canDelete: canDelete,
            description: description,
            tag: tag);

        if (keyColumns != null)
        {
            objectDefinition.CompositePrimaryKeyFields = keyColumns;
        }

        return objectDefinition;
    }

    /// <summary>
    /// Adds a column to a table; the column named after a collection field gets the Webflow type of the field as its
    /// database type.
    /// </summary>
    private void AddOdataEntityPropertyLocked(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string name, string edmDataType, bool nullable, string description, string databaseType = null)
    {
        JsonDatabaseColumnDefinition column = AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, name, edmDataType, nullable, documentation: description);

        if (databaseType != null)
        {
            column.SetDatabaseDataType(owner, executionOptions, databaseType);
        }
    }

    /// <summary>
    /// The columns every item of a collection has (StandardColumnNames), before the columns of its fields.
    /// </summary>
    private void AddItemFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition itemsDefinition, bool live)
    {
        AddOdataEntityPropertyLocked(owner, executionOptions, sqlExecutionStep, itemsDefinition, "site_id", "string", false, "The site.");
        AddOdataEntityPropertyLocked(owner, executionOptions, sqlExecutionStep, itemsDefinition, "collection_id", "string", false, "The collection.");
        AddOdataEntityPropertyLocked(owner, executionOptions, sqlExecutionStep, itemsDefinition, "id", "string", false, "The id of the item, the same in every locale.");
        AddOdataEntityPropertyLocked(owner, executionOptions, sqlExecutionStep, itemsDefinition, "cms_locale_id", "string", true, "The locale of this version of the item.");
        AddOdataEntityPropertyLocked(owner, executionOptions, sqlExecutionStep, itemsDefinition, "last_published", "datetime", true, "When the item was last published, UTC.");
        AddOdataEntityPropertyLocked(owner, executionOptions, sqlExecutionStep, itemsDefinition, "last_updated", "datetime", true, "When the item was last changed, UTC.");
        AddOdataEntityPropertyLocked(owner, executionOptions, sqlExecutionStep, itemsDefinition, "created_on", "datetime", true, "When the item was created, UTC.");
        AddOdataEntityPropertyLocked(owner, executionOptions, sqlExecutionStep, itemsDefinition, "is_archived", "boolean", true, "Whether the item is archived.");
        AddOdataEntityPropertyLocked(owner, executionOptions, sqlExecutionStep, itemsDefinition, "is_draft", "boolean", true, live ? "Whether the item has staged changes that are not yet published." : "Whether the item is a draft, left out of the next publication.");
    }

    /// <summary>
    /// The rows of a table for one site, a page at a time; a site without the feature of the table or without access to
    /// it (HasFeatureOrAccessError), such as a site without e-commerce, gives none.
    /// </summary>
    private IEnumerable<NamedArray> FetchRows(SiteContext context, List<JsonWalkInfo> allFieldTypes, JsonDatabaseColumnDefinitionCollection fields, string serviceUrl, string partitionCode, HashSet<string> selectFields, NamedArrayPool namedArrayPool)
    {
        JsonArray items = new JsonArray();
        using IEnumerator<JsonObject> rows = ReadObjects(context).GetEnumerator();

        while (true)
        {
            try
            {
                if (!rows.MoveNext())
                {
                    break;
                }
            }
            catch (Exception exception) when (HasFeatureOrAccessError(exception))
            {
                break;
            }

            JsonObject row = rows.Current;
            items.Add(row.Parent == null ? row : row.DeepClone());

            if (items.Count == PageSize)
            {
                foreach (NamedArray namedArray in ReadItems(context, items, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool))
                {
                    yield return namedArray;
                }

                items = new JsonArray();
            }
        }

        foreach (NamedArray namedArray in ReadItems(context, items, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool))
        {
            yield return namedArray;
        }
    }
}
