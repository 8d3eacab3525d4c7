/*
 * Converts table names between the catalog, schema and table form used inside Draritix and the
 * schema-and-table form shown to TDS clients. When several catalogs exist,
 * GetMappedObjectNameFromDraritix folds the catalog into the schema using the configured
 * separator, and an empty schema becomes dbo. GetDraritixObjectNameFromMappedObjectName splits
 * such a schema back into its parts. Both directions read the separator from the one options
 * object, so a name only comes back as it went in when both sides see the same separator.
 */
using System;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Integration;

namespace Draritix.UniversalSQL.Server.Integration;

public class
    StandardTdsObjectNameMapperOptions
    :
    ObjectNameMapperOptions
{
    /// <summary>
    /// Default separator between catalog and schema: catalog Sales and schema dbo are shown as the
    /// schema 'Sales#dbo'.
    /// </summary>
    private string _catalogSchemaSeparator = "#";

    public
        StandardTdsObjectNameMapperOptions(GlobalState                   owner,
                                           ExecutionOptions              executionOptions,
                                           string                        originCode) : base(owner,
                                            executionOptions,
                                            originCode)
    {
    }

    public
        string
        CatalogSchemaSeparator
    {
        get
        {
            return
                _catalogSchemaSeparator;
        }
        // Any string is accepted, and the same value both joins and splits names. A catalog or
        // schema that contains it does not round-trip: catalog 'A#B' with schema dbo gives
        // 'A#B#dbo', which splits into three parts.
        set
        {
            _catalogSchemaSeparator = value;
        }
    }
}

public class
    StandardTdsObjectNameMapper
    :
    IObjectNameMapper
{
    #region IObjectNameMapper Members

    private readonly
        StandardTdsObjectNameMapperOptions
        _options;

    public
        StandardTdsObjectNameMapper(GlobalState                  owner,
                                    ExecutionOptions             executionOptions,
                                    StandardTdsObjectNameMapperOptions options)
    {
        // Only the options are kept; owner and executionOptions are not stored.
        _options =
            options;
    }

    /// <summary>
    /// Callers that go through IObjectNameMapper get the same options object, typed as its base
    /// class.
    /// </summary>
    ObjectNameMapperOptions
        IObjectNameMapper.Options =>
            Options;

    public
        StandardTdsObjectNameMapperOptions
        Options =>
            _options;

    /// <summary>
    /// Reverses GetMappedObjectNameFromDraritix: it splits "catalog#schema" back into its parts and
    /// maps dbo to no schema.
    /// </summary>
    public
        (string catalogName,
        string schemaName,
        string tableName,
        string dataContainerAlias)
        GetDraritixObjectNameFromMappedObjectName(GlobalState                  owner,
                                                   ExecutionOptions             executionOptions,
                                                   SqlExecutionStep?            sqlExecutionStep,
                                                   string?                      originalCatalogName,
                                                   string?                      originalSchemaName,
                                                   string?                      originalTableName,
                                                   string?                      originalDataContainerAlias)
    {
        // An alias is accepted only without a catalog. In that case schema, table and alias pass
        // through untouched and the catalog is null. An alias together with a catalog raises
        // itgentsr117.
        if (!string.IsNullOrEmpty(originalDataContainerAlias))
        {
            if (string.IsNullOrEmpty(originalCatalogName))
            {
                return
                    (draritixCatalogName: null,
                     draritixSchemaName: originalSchemaName,
                     draritixTableName: originalTableName,
                     obtaRelContainerAlias: originalDataContainerAlias);
            }

            throw
                new DraritixSystemException(owner,                                                             executionOptions, "itgentsr117",
                                             $"Unexpected value '{originalDataContainerAlias}' for original data container alias on '{originalCatalogName}.{originalSchemaName}.{originalTableName}'.");
        }

        string?
            draritixTableName =
                originalTableName;

        string?
            draritixCatalogName;

        string?
            draritixSchemaName;

        // Split gives null when no schema was given, which takes the else branch.
        // StringSplitOptions.None keeps empty parts, so '#dbo' splits into two parts: an empty
        // catalog and dbo.
        string?[]
            tempSchemaNameForSplit =
                originalSchemaName?.Split(Options.CatalogSchemaSeparator,
                                          StringSplitOptions.None);

        if (tempSchemaNameForSplit != null)
        {
            // Exactly two parts mean catalog and schema, so 'Sales#Finance' gives catalog Sales
            // and schema Finance. One part, or three or more such as 'a#b#c', leaves the catalog
            // null and keeps the whole text as the schema.
            if (tempSchemaNameForSplit.Length == 2)
            {
                draritixCatalogName =
                    tempSchemaNameForSplit[0];

                draritixSchemaName =
                    tempSchemaNameForSplit[1];
            }
            else
            {
                draritixCatalogName =
                    null;

                draritixSchemaName =
                    originalSchemaName;
            }
        }
        else
        {
            draritixCatalogName =
                null;

            draritixSchemaName =
                originalSchemaName;
        }

        // The comparison ignores case, so DBO also becomes no schema. This undoes the dbo default
        // added when mapping outward: 'Sales#dbo' comes back as catalog Sales with a null schema.
        if (string.Equals(draritixSchemaName, @"dbo", StringComparison.OrdinalIgnoreCase))
        {
            draritixSchemaName =
                null;
        }

        return
            (draritixCatalogName: draritixCatalogName,
             draritixSchemaName: draritixSchemaName,
             draritixTableName: draritixTableName,
             originalCatalogName);
    }

    public
        (string? catalogName, string? name)
        GetMappedObjectNameFromDraritix(GlobalState              owner,
                                         ExecutionOptions         executionOptions,
                                         SqlExecutionStep?        sqlExecutionStep,
                                         bool                     multipleCatalogsExist,
                                         ObjectDefinition         od)
    {
        string?
            catalogName =
                od.CatalogName;

        // An empty or null schema is shown as dbo, which the reverse mapping turns back into null.
        string?
            schemaName =
                !string.IsNullOrEmpty(od.SchemaName)
                    ? od.SchemaName
                    : "dbo";

        string?
            mappedSchemaName;

        // With a single catalog the catalog is left out, so schema Finance is shown simply as
        // Finance.
        if (!multipleCatalogsExist)
        {
            mappedSchemaName = schemaName;
        }
        else
        {
            if (!string.IsNullOrEmpty(catalogName))
            {
                // The capacity is the exact joined length: Sales, # and Finance give 5 + 1 + 7 =
                // 13 characters for 'Sales#Finance'.
                StringBuilder
                    mappedSchema =
                        new StringBuilder(catalogName.Length + Options.CatalogSchemaSeparator.Length +
                                          schemaName.Length);

                mappedSchema.Append(catalogName);

                mappedSchema.Append(Options.CatalogSchemaSeparator);

                mappedSchema.Append(schemaName);

                mappedSchemaName =
                    mappedSchema.ToString();
            }
            else
            {
                // With no catalog to fold in, the schema is used as is even when several catalogs
                // exist.
                mappedSchemaName =
                    schemaName;
            }
        }

        string?
            mappedTableName =
                od.TableName;

        // The mapped schema fills the first tuple slot and the unchanged table name fills the
        // second.
        return
            (MappedSchemaName: mappedSchemaName,
             MappedTableName: mappedTableName);
    }

    #endregion
}
