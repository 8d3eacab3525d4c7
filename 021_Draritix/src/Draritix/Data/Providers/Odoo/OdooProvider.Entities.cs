/*
 * Registers Odoo-backed entities and their columns in a data container's metadata, and builds the
 * procedure package served through the postgres proxy. AddAttachmentContentEntity picks the id
 * field and one content field of ir.attachment. It creates the table through AddOdooEntity and
 * then hands each chosen field to AddFieldColumn, which turns an Odoo field type into one or two
 * columns. AddTranslationTableFunctions defines two table functions that share the fixed columns
 * lang, source and value. GetPsqlPackages builds the packages once under a lock, adding an
 * update_translations procedure with one value parameter per language in LanguageMap, and caches
 * the result in Packages.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.Odoo.JsonRpc.Response.SearchRead;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Odoo;

public partial class OdooProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
    /// <summary>
    /// Defines the attachment_content table on model ir.attachment from the given field metadata.
    /// The content column comes from the datas field when fields contains one, otherwise from raw
    /// when that is present, otherwise from a built-in read-only binary datas field. This way the
    /// table has a content column even when the scanned metadata lists neither datas nor raw.
    /// Columns are numbered from zero: any id field first, then the content field.
    /// </summary>
    private void AddAttachmentContentEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string defaultCatalog, string schemaName, IrModelField[] fields)
    {
        // Falls back to a synthesized datas definition so that recordColumn cannot be null. Its
        // Ttype binary maps to a nullable string column in AddFieldColumn, and its Readonly true
        // makes that column not user changeable.
        var dataColumnFieldIrModelType =
            fields.FirstOrDefault(
                    column => 
                        StringComparer.Ordinal.Equals(column.Name, "datas")) ??
                new IrModelField
                {
                    Name = "datas",
                    Model = "ir.attachment",
                    FieldDescription = "File Content (base64)",
                    Ttype = "binary",
                    Required = false,
                    Readonly = true
                };

        // Null when fields has no entry named exactly raw.
        var rawColumnFieldIrModelType =
            fields.FirstOrDefault(
                column => 
                    StringComparer.Ordinal.Equals(column.Name, "raw"));

        // Datas present gives that datas field; datas and raw both absent give the synthesized
        // datas; datas absent with raw present gives raw. The Any check is needed because
        // dataColumnFieldIrModelType is never null, even when datas was not found.
        var recordColumn =
            fields.Any(
                column => 
                    StringComparer.Ordinal.Equals(column.Name, "datas")) ||
            rawColumnFieldIrModelType == null
                ? dataColumnFieldIrModelType
                : rawColumnFieldIrModelType;

        // Keeps only entries named exactly id (ordinal comparison, so ID does not match) and
        // appends the content field. When fields has no id entry, the array holds just the content
        // field. One array drives both the selectable field names passed to AddOdooEntity and the
        // columns added below, so the two stay in the same order.
        var fieldNames =
            fields
                .Where(
                    column =>
                        StringComparer.Ordinal.Equals(column.Name, "id"))
                .Concat(
                    new[]
                    {
                        recordColumn
                    }
                )
              .ToArray();

        // Registers the table under the given catalog and schema with id as the primary key and
        // rows read from the result[*] path of the response. The parameters after documentation
        // keep their defaults, so the table is selectable but insert, update and delete are off. A
        // null field name is passed here as an empty string; AddFieldColumn throws itgenodo034 for
        // such a field when its column is added.
        OdooObjectDefinition tableAttachmentContent =
            AddOdooEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                defaultCatalog,
                schemaName,
                "attachment_content",
                "table",
                "Attachment content",
                string.Empty,
                null,
                null,
                false,
                "id",
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                "ir.attachment",
                fieldNames
                    .Select(
                        column =>
                            column.Name ?? string.Empty
                    )
                    .ToArray(),
                "result[*]",
                documentation: "The content of the attachments (ir.attachment) as base64 in datas; filter on id to read one attachment."
                );

        // Shared counter passed by reference. AddFieldColumn advances it by one per column, so a
        // many2one field moves it by two and ordinals stay consecutive across fields.
        var columnIndex =
            0;

        foreach (var column in fieldNames)
        {
            // An exception for an empty name, empty type or unknown type ends the loop; columns
            // already added to the entity stay on it.
            AddFieldColumn(
                owner,
                executionOptions,
                sqlExecutionStep,
                tableAttachmentContent,
                ref columnIndex,
                column
                );
        }
    }

    /// <summary>
    /// Defines two table functions, model.translations with parameters model_name, field_name and
    /// id, and account.account_translations with only id. Both return rows of lang, source and
    /// value strings, and their descriptions are resource keys rather than literal text.
    /// </summary>
    private void AddTranslationTableFunctions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata container)
    {
        // The capacity 3 matches the three parameters in the initializer; their order here is the
        // declared order of the function's parameters.
        TableFunctionParameterList columnParameters =
            new TableFunctionParameterList(3)
            {
                new TableFunctionParameter(owner, executionOptions, "model_name", "string", "varchar2", true),
                new TableFunctionParameter(owner, executionOptions, "field_name", "string", "varchar2", true),
                new TableFunctionParameter(owner, executionOptions, "id", "int64", "number", true)
            };

        // Places the function in MainCatalog under schema model as a tablefunction entity with the
        // three parameters above and no URL, primary key or filters.
        ObjectDefinition tableTranslations =
            AddGenericEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                container,
                MainCatalog,
                "model",
                "translations",
                "tablefunction",
                $"{{res:fenladex_odo_translations}}",
                null,
                null,
                null,
                false,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                columnParameters,
                true,
                true,
                false,
                true,
                false,
                null,
                null,
                null,
                null,
                null,
                false,
                null
                );

        // Ordinals start at 0 for each entity; the post-increments below give lang 0, source 1 and
        // value 2.
        int columnIndex =
            0;

        // Plain DatabaseColumn entries with string/varchar2 types and no JSON path, unlike the
        // columns AddFieldColumn builds for relational Odoo fields.
        tableTranslations.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(owner, executionOptions, columnIndex++, "lang", "string", "varchar2"));
        tableTranslations.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(owner, executionOptions, columnIndex++, "source", "string", "varchar2"));
        tableTranslations.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(owner, executionOptions, columnIndex++, "value", "string", "varchar2"));

        // Only id is a parameter here; model and field name are not passed to this function,
        // unlike translations above.
        TableFunctionParameterList acccountColumnParameters =
            new TableFunctionParameterList(1)
            {
                new TableFunctionParameter(owner, executionOptions, "id", "int64", "number", true)
            };

        // Registered in schema account instead of model. Apart from names, description key and
        // parameter list, it differs from the translations call in one positional boolean flag.
        ObjectDefinition tableAccountTranslations =
            AddGenericEntity(
                owner,
                executionOptions,
                sqlExecutionStep,
                container,
                MainCatalog,
                "account",
                "account_translations",
                "tablefunction",
                $"{{res:fenladex_odo_account_translations}}",
                null,
                null,
                null,
                false,
                false,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null,
                acccountColumnParameters,
                true,
                true,
                false,
                false,
                false,
                null,
                null,
                null,
                null,
                null,
                false,
                null
                );

        // Reset so the second function's columns also number from 0 instead of continuing at 3.
        columnIndex =
            0;

        // Same three columns as translations, so both functions return rows of the same shape.
        tableAccountTranslations.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(owner, executionOptions, columnIndex++, "lang", "string", "varchar2"));
        tableAccountTranslations.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(owner, executionOptions, columnIndex++, "source", "string", "varchar2"));
        tableAccountTranslations.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(owner, executionOptions, columnIndex++, "value", "string", "varchar2"));
    }

    /// <summary>
    /// Adds the column or columns for one Odoo field to the entity and advances columnIndex by the
    /// number added. A many2one field adds two JSON-path columns, one2many and many2many add one
    /// string column, and scalar types add one DatabaseColumn after mapping the Odoo type. Any
    /// other type throws itgenodo036. Required and Readonly count as false when null.
    /// </summary>
    private void AddFieldColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, OdooObjectDefinition tableUploads, ref int columnIndex, IrModelField column)
    {
        // Checked first so that no column is added for a nameless field. The error names the fully
        // qualified entity, since the field has no name to report.
        if (string.IsNullOrEmpty(column.Name))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenodo034", "Field name missing.", null, null, tableUploads.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
        }

        // The Help text becomes the column description; FieldDescription is passed separately, and
        // only for scalar columns.
        string description =
            column.Help;

        string type =
            column.Ttype;

        // A null or empty Ttype throws itgenodo029 before the switch, so the switch only sees
        // non-empty type names.
        if (string.IsNullOrEmpty(type))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenodo029", $"Missing field type on field '{column.Model}.{column.Name}'.");
        }

        // Required true gives a non-nullable column; Required false or null gives a nullable one.
        bool isNullable =
            !(column.Required ?? false);
        // A null Readonly is treated as editable.
        bool isReadOnly =
            column.Readonly ?? false;

        // Each non-throwing case of the inner switch below sets all three, which definite
        // assignment requires before they are used for the DatabaseColumn.
        string dataType;
        string functionalDataType;
        int? dataTypeLength;

        // The outer switch handles the relational types, which need JSON-path columns; its default
        // branch handles scalar types through a second switch on the same value.
        switch (type)
        {
            // Odoo search_read returns a many2one value as a two-element array of id and display
            // name, so the field is split into columns reading elements 0 and 1. For example,
            // columnIndex 5 and field partner_id give partner_id at 5 (int64, path partner_id[0])
            // and partner_id_label at 6 (string, path partner_id[1]), leaving columnIndex at 7.
            // The id column keeps the field's nullability; the label column is always passed as
            // nullable.
            case "many2one":
                {
                    // [0] id
                    tableUploads.AddField(
                        owner,
                        executionOptions,
                        new JsonDatabaseColumnDefinition(owner, executionOptions,
                                                         columnIndex++,
                                                         column.Name,
                                                         "int64",
                                                         "numeric",
                                                         $"{column.Name}[0]",
                                                         column.Name,
                                                         null,
                                                         null,
                                                         null,
                                                         description,
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         isNullable,
                                                         null,
                                                         false,
                                                         column.Name,
                                                         null,
                                                         null,
                                                         null,
                                                         false,
                                                         false,
                                                         null,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         null
                            )
                        );

                    // [1] name
                    tableUploads.AddField(
                        owner,
                        executionOptions,
                        new JsonDatabaseColumnDefinition(owner, executionOptions,
                                                         columnIndex++,
                                                         $"{column.Name}_label",
                                                         "string",
                                                         "varchar2",
                                                         $"{column.Name}[1]",
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         description,
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         null,
                                                         true,
                                                         null,
                                                         false,
                                                         column.Name,
                                                         null,
                                                         null,
                                                         null,
                                                         true,
                                                         false,
                                                         null,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         false,
                                                         null
                        )
                    );

                    break;
                }
            // Both list-valued types become a single nullable string column with no JSON path,
            // unlike many2one, so they consume one index.
            case
                "one2many":
            case
                "many2many":
                tableUploads.AddField(
                    owner,
                    executionOptions,
                    new JsonDatabaseColumnDefinition(owner, executionOptions,
                                                     columnIndex++,
                                                     column.Name,
                                                     "string",
                                                     "varchar2",
                                                     null,
                                                     null,
                                                     null /* the JSON format of this value: DataFormat has none, the reader gives the array's text */,
                                                     null,
                                                     null,
                                                     description,
                                                     null,
                                                     null,
                                                     null,
                                                     null,
                                                     null,
                                                     null,
                                                     null,
                                                     null,
                                                     null,
                                                     null,
                                                     true,
                                                     null,
                                                     false,
                                                     null,
                                                     null,
                                                     null,
                                                     null,
                                                     false,
                                                     false,
                                                     null,
                                                     false,
                                                     false,
                                                     false,
                                                     false,
                                                     false,
                                                     false,
                                                     false,
                                                     false,
                                                     false,
                                                     false,
                                                     false,
                                                     false,
                                                     null
                        )
                );

                break;

            // Every non-relational type arrives here; the inner switch either sets the three type
            // variables or throws.
            default:
                switch (type)
                    {
                        case "boolean":
                            {
                                dataType = "boolean";
                                functionalDataType = "boolean";
                                dataTypeLength = null;
                                break;
                            }

                        // Date and datetime both map to datetime, so the column type does not tell
                        // date-only fields apart.
                        case "date":
                        case "datetime":
                            {
                                dataType = "datetime";
                                functionalDataType = "datetime";
                                dataTypeLength = null;
                                break;
                            }

                        // Text-like types share varchar2, and only these pass a length, taken from
                        // Size when it is positive. Size 64 gives length 64; Size 0 or no Size
                        // gives no length.
                        case "char":
                        case "html":
                        case "json":
                        case "text":
                        case "selection":
                            {
                                dataType = "string";
                                functionalDataType = "varchar2";
                                dataTypeLength = column.Size > 0
                                    ? column.Size
                                    : null;

                                break;
                            }

                        // Integer maps to int32, while many2one ids and many2one_reference map to
                        // int64.
                        case "integer":
                            {
                                dataType = "int32";
                                functionalDataType = "int32";

                                dataTypeLength = null;

                                break;
                            }

                        // Monetary and float both become decimal/numeric with no length given
                        // here.
                        case "monetary":
                        case "float":
                            {
                                dataType = "decimal";
                                functionalDataType = "numeric";
                                dataTypeLength = null;

                                break;
                            }

                        // Binary content is carried as a string column; the attachment_content
                        // documentation describes datas as base64.
                        case "binary":
                            {
                                dataType = "string";
                                functionalDataType = "varchar2";
                                dataTypeLength = null;

                                break;
                            }

                        // Maps to int64 like the id half of many2one, but as one column without a
                        // JSON path.
                        case "many2one_reference":
                            {
                                dataType = "int64";
                                functionalDataType = "numeric";
                                dataTypeLength = null;

                                break;
                            }

                        case "reference":
                            {
                                dataType = "string";
                                functionalDataType = "varchar2";
                                dataTypeLength = null;
                                break;
                            }

                        // Vector, properties and properties_definition all fall back to a string
                        // column with no length.
                        case
                            "vector":
                            {
                                dataType = "string";
                                functionalDataType = "varchar2";
                                dataTypeLength = null;

                                break;
                            }

                        case
                            "properties":
                        case
                            "properties_definition":
                            {
                                dataType = "string";
                                functionalDataType = "varchar2";
                                dataTypeLength = null;

                                break;
                            }

                        // Any type not listed throws, so a new Odoo field type needs its own case
                        // here before such a field can be mapped.
                        default:
                            throw new DraritixSystemException(owner, executionOptions, "itgenodo036", $"Unknown field type '{type}' on field '{column.Model}.{column.Name}'.");
                    }
                    
                    // Every string-typed scalar column is made nullable whatever Required says. A
                    // required char field still gets a nullable column, while a required integer
                    // stays non-nullable.
                    if (dataType == "string")
                    {
                        isNullable =
                            true;
                    }

                    // The ordinal is taken and then incremented, so each scalar field uses one
                    // index. userChangeable is the inverse of Readonly, and every scalar column
                    // gets left minimum-length padding.
                    tableUploads.AddField(
                        owner,
                        executionOptions,
                        new DatabaseColumn(owner, executionOptions,
                                           columnIndex++,
                                           column.Name,
                                           dataType,
                                           functionalDataType,
                                           dataTypeLength,
                                           true,
                                           description,
                                           null,
                                           null,
                                           null,
                                           null,
                                           column.FieldDescription,
                                           minimumLengthPadding: TextPadding.Left,
                                           nullable: isNullable,
                                           userChangeable: !isReadOnly)
                        );
                    
                    break;
        }
    }

    /// <summary>
    ///     Define either a table or a table function in this service.
    /// </summary>
    /// <param name="owner">Connection owner.</param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep">The pipeline SQL execution step.</param>
    /// <param name="dataContainerMetadata">Scanning container being updated.</param>
    /// <param name="catalogName">Catalog in which the entity is located or null when the current catalog is meant.</param>
    /// <param name="schemaName">Schema in which the entity is located or null when the current schema is meant.</param>
    /// <param name="tableName">Name of the table or table function.</param>
    /// <param name="tableType">Type of the entity; TABLE or VIEW.</param>
    /// <param name="labelPlural">Label, plural.</param>
    /// <param name="serviceUrl">Service URL of the service.</param>
    /// <param name="metadataUrl">Metadata URL of the service.</param>
    /// <param name="selectableFields">Fields to select, including functions or aliases.</param>
    /// <param name="serverSideFields"></param>
    /// <param name="isPartitionSpecific">Whether the entity is partition specific.</param>
    /// <param name="primaryKeyField">Field used as primary key field.</param>
    /// <param name="defaultFilters"></param>
    /// <param name="staticAverageAccessLatencyMs"></param>
    /// <param name="staticAverageFullScanRowsPerMinute"></param>
    /// <param name="staticAveragePointQueryRowsPerMinute"></param>
    /// <param name="staticAverageWriteRowsPerMinute"></param>
    /// <param name="modelName">Odoo model</param>
    /// <param name="basePath">Path to the rows in the response.</param>
    /// <param name="tableFunctionParameters">List of table function parameters; if null, the entity is not a table function.</param>
    /// <param name="canSelect">Whether a SELECT statement is possible.</param>
    /// <param name="canInsert">Whether an INSERT statement is possible.</param>
    /// <param name="canUpdate">Whether an UPDATE statement is possible.</param>
    /// <param name="canDelete">Whether an DELETE statement is possible.</param>
    /// <param name="documentation">Optional  documentation of the entity.</param>
    /// <param name="example">Optional  example usage of the entity.</param>
    /// <param name="webhookTopic"></param>
    /// <param name="description"></param>
    /// <param name="technicalDocumentation">Optional technical documentation for the entity.</param>
    /// <param name="clientSideCacheable">Whether client results can be stored in a local cache implicitly.</param>
    /// <param name="supportsBatchInsert">Whether the entity supports batch inserts.</param>
    /// <param name="supportsFiltering">Whether the server-side filtering can be used with this entity.</param>
    /// <returns>New Odoo object definition.</returns>
    public OdooObjectDefinition AddOdooEntity(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata,
        string catalogName,
        string schemaName,
        string tableName,
        string tableType,
        string labelPlural,
        string serviceUrl,
        string metadataUrl,
        ServerSideFilters serverSideFields,
        bool isPartitionSpecific,
        string primaryKeyField,
        Dictionary<string, string> defaultFilters,
        double? staticAverageAccessLatencyMs,
        int? staticAverageFullScanRowsPerMinute,
        int? staticAveragePointQueryRowsPerMinute,
        int? staticAverageWriteRowsPerMinute,
        string modelName,
        string[] selectableFields,
        string      basePath                      = null,
        TableFunctionParameterList tableFunctionParameters       = null,
        bool                       canSelect                     = true,
        bool                       canInsert                     = false,
        bool                       canUpdate                     = false,
        bool                       canDelete                     = false,
        string                     documentation                 = null,
        string                     example                       = null,
        string                     webhookTopic                  = null,
        string                     description                   = null,
        string                     technicalDocumentation        = null,
        bool                       clientSideCacheable           = true,
        bool                       supportsBatchInsert           = true,
        bool                       supportsFiltering             = true
        )
    {
        // Fixed starting values for the OdooObjectDefinition constructor: no hierarchy, no last
        // update or schema scan time, no measured latency or row rate and no remarks. Only the
        // static averages passed in carry performance estimates.
        var hierarchyDepthEntity =
            (string)null;

        var lastUpdatedTimeUtc =
            (DateTime?)null;

        var lastSchemaScanTimeUtc =
            (DateTime?)null;

        var averageLatencyInMs =
            (long?)null;

        var averageRowsPerMinute =
            (long?)null;

        var remarks =
            (string)null;

        // Every entity made here is constructed with supportsAdding true.
        var supportsAdding =
            true;

        // The full name is the bare table name; the catalog- and schema-qualified name from
        // GetFullQualifiedName is used for registration below.
        var fullName =
            tableName;

        // Builds the locator from catalog, schema and table name together with this provider; null
        // catalog or schema stand for the current ones, as the parameter docs say.
        var locator =
            ObjectDefinition.Qualify(
                owner, executionOptions,
                sqlExecutionStep,
                catalogName,
                schemaName,
                tableName,
                this,
                true
            );

        // Only a non-empty description is looked up through the translation helper; null or empty
        // becomes null rather than an empty string.
        var descriptionTranslated =
            string.IsNullOrEmpty(description)
                ? null
                : Helpers.Translations.GetTranslation(owner, executionOptions, description);

        // Values up to staticAverageWriteRowsPerMinute are passed by position and the rest by
        // name, so the positional order must keep matching the constructor's parameter order.
        var addedTable =
            new OdooObjectDefinition(
                owner, executionOptions,
                serviceUrl,
                serverSideFields,
                defaultFilters,
                basePath,
                catalogName,
                schemaName,
                tableName,
                tableType,
                descriptionTranslated,
                locator,
                primaryKeyField,
                documentation,
                hierarchyDepthEntity,
                labelPlural,
                lastUpdatedTimeUtc,
                lastSchemaScanTimeUtc,
                averageLatencyInMs,
                averageRowsPerMinute,
                canSelect,
                canInsert,
                canUpdate,
                canDelete,
                remarks,
                example,
                supportsAdding,
                isPartitionSpecific,
                fullName,
                staticAverageAccessLatencyMs,
                staticAverageFullScanRowsPerMinute,
                staticAveragePointQueryRowsPerMinute,
                staticAverageWriteRowsPerMinute,
                tableFunctionParameters: tableFunctionParameters,
                webhookTopic: webhookTopic,
                technicalDocumentation: technicalDocumentation,
                clientSideCacheable: clientSideCacheable,
                supportsBatchInsert: supportsBatchInsert,
                supportsFiltering: supportsFiltering,
                modelName: modelName,
                selectableFields: selectableFields
            );

        // Registers the entity under its fully qualified name so a later lookup by that name finds
        // it. The same object is returned so callers such as AddAttachmentContentEntity can add
        // columns to it afterwards.
        dataContainerMetadata.Add(
            owner, executionOptions,
            sqlExecutionStep,
            addedTable.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), addedTable
            );

        return
            addedTable;
    }

    /// <summary>
    /// Returns the packages available through the postgres proxy, including the Odoo package.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep">The pipeline SQL execution step.</param>
    /// <returns>An enumeration of packages.</returns>
    public override PredefinedPackages GetPsqlPackages(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // Double-checked locking: the unlocked test avoids taking packagesLock once Packages is
        // set. The second test inside the lock stops two threads that both saw null from building
        // the packages twice.
        if (Packages == null)
        {
            lock (packagesLock)
            {
                if (Packages == null)
                {
                    // Collects the procedures of the odoo package before the package itself is
                    // created.
                    PredefinedPackageFunctions packageFunctions =
                        new PredefinedPackageFunctions();

                    // The capacity 4 is only a starting size; the list holds three fixed
                    // parameters plus one per language.
                    var updateTranslationParameters = new TableFunctionParameterList(4)
                                        {
                                            new TableFunctionParameter(owner, executionOptions, "model_name", "string", "varchar2", true, documentation: "Name of the model, typically shown in the URL of the browser."),
                                            new TableFunctionParameter(owner, executionOptions, "field_name", "string", "varchar2", true, documentation: "Name of a translateable field."),
                                            new TableFunctionParameter(owner, executionOptions, "id", "int64", "numeric", true, documentation: "Unique ID of the row for which a column contents is to be translated.")
                                        };

                    // Without a LanguageMap the procedure takes only the three fixed parameters.
                    if (LanguageMap != null)
                    {
                        foreach (ResLang language in LanguageMap.Values)
                        {
                            // An empty code throws itgenodo133, since it would otherwise produce a
                            // parameter named just value_.
                            if (string.IsNullOrEmpty(language.Code))
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgenodo133", "Missing language code.");
                            }

                            // The parameter name is value_ plus the lowercased code, so en_US
                            // gives value_en_us, while the last argument keeps the code as stored.
                            // Languages are read from LanguageMap only when Packages is built;
                            // calls made while Packages stays set return the cached package.
                            updateTranslationParameters.Add(
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "value_" + language.Code.ToLower(),
                                    "string",
                                    "varchar2",
                                    false,
                                    null,
                                    null,
                                    null,
                                    language.Code
                                    )
                                );
                        }
                    }
                    
                    // Binds update_translations to ProcedureProjection_Update_Translations with
                    // the parameter list built above, language parameters included.
                    packageFunctions.AddProcedure(owner, executionOptions,
                                     "update_translations",
                                     "Update field translations package function",
                                     null,
                                     ProcedureProjection_Update_Translations,
                                     updateTranslationParameters);
                    
                    // The base provider's packages form the result, and the odoo package is added
                    // to that same object.
                    Packages =
                        base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);
                    
                    // Adds the package under the name odoo next to the base packages; its
                    // procedures are the ones collected in packageFunctions.
                    Packages.AddSafe(
                        owner, executionOptions,
                        "odoo",
                        new PredefinedPackage(
                            owner, executionOptions,
                            "odoo",
                            "Draritix Odoo Package",
                            "Odoo procedure calls.",
                            packageFunctions
                        )
                    );
                }
            }
        }

        // Calls made while Packages stays set return this same instance without rebuilding it.
        return
            Packages;
    }
}
