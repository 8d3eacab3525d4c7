/*
 * Registers seven REST entities of the Sales area, and the columns of each, with the provider's
 * metadata. The one method calls provider.AddODataEntity once per table, keeps the returned
 * ObjectDefinition in od, and then passes od to a run of provider.AddField calls, one per column.
 * Each column therefore attaches to whichever entity was added last, so the order of the calls is
 * what ties a column to its table. Every call receives the same owner, executionOptions and
 * sqlExecutionStep, and nothing is returned, so any effect lives in the provider and in the
 * dataContainerMetadata it is given. Only the column name, type string, insert, readable,
 * filterable, odataMaxLength and officialODataDescription vary between columns, and within each
 * table the columns are listed in sorted name order.
 */
using Draritix.Basics;
using Draritix.Data.Providers.ExactOnline;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline.Metadata.Columns
{
    internal static partial class ExactOnlineRestMetadataColumns
    {
        /// <summary>
        /// Forwards the caller's state objects unchanged to every provider call and reads nothing
        /// back except the ObjectDefinition that each AddODataEntity call returns. catalogName goes
        /// only to the seven AddODataEntity calls, and each of them also gets the literal schema
        /// "Sales", so all seven tables are registered under the same catalog and schema arguments.
        /// The method returns nothing. Calling it a second time with the same dataContainerMetadata
        /// would make every registration call again, and how a repeated table or column is handled
        /// is left entirely to the provider.
        /// </summary>
        public static void RegisterDataContainerMetadataColumnsGeneratedSales(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExactOnlineRestProvider provider,
            DataContainerMetadata dataContainerMetadata,
            string catalogName)
        {
            // Holds the entity that the next AddField calls attach columns to. It is declared
            // without a value and first set by the OrderCharges registration, so the
            // definite-assignment rules of C# reject any AddField placed before that call. Each
            // later AddODataEntity call overwrites it, so a field block that is moved across a
            // table boundary compiles without complaint but attaches its column to the wrong
            // table.
            ObjectDefinition od;

            // A reused local. Each table assigns it just before its own AddODataEntity call, and
            // that call is the only place it is read, as the table-name argument. The same name is
            // also typed by hand inside the endpoint path literal (".../sales/OrderCharges"), so
            // renaming a table means editing both strings, or the registered name and the endpoint
            // will no longer agree.
            string fullTableName = "OrderCharges";
            od = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Sales", fullTableName, "table", "{res:fenladex_eol_order_charges}", "/api/v1/{division}/sales/OrderCharges", "/api/v1/{division}/sales/$metadata", suppressFieldSelectionForOData: false, overrideKeyColumn: "ID", selectionMethod: ODataFieldSelectionMethod.Supported
#pragma warning disable 0618
                                                                                                        , staticAvgLatencyMs: GenericProvider.STATIC_AVG_LATENCY_MS
                                                                                                        , staticAvgFullScanRowsPerMinute: GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                                                                                                        , staticAvgPointQueryRowsPerMinute: GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                                                                                                        , staticAvgPointWriteRowsPerMinute: GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
#pragma warning restore 0618
            );

            #region Fields

            // Boolean column that is readable and filterable. Every OrderCharges column passes
            // insert: false and update: null, and none carries officialODataDescription text.
            // Apart from the name and type string, the only differences inside this table are the
            // readable: false on Division and the filterable: false on ID.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Active"
                                          , "boolean"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Numeric columns use the type string "double". The ShippingMethods column with the
            // same name is registered with readable: false, while this one stays readable. Check
            // the flags when a block is copied between the two tables, because a name match does
            // not mean a flag match.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Amount"
                                          , "double"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Text columns use "string" with both maxLength and odataMaxLength left null, so this
            // call gives the provider no length limit. Code is filterable here and in
            // SalesChannels, SalesPriceListLinkedAccounts and SalesPriceLists. ShippingMethods is
            // the only table that registers its Code with filterable: false.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Code"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Timestamps use the type string "datetime". dataFormat and customCastMethodName stay
            // null, so no per-column format or cast method is named, and conversion is whatever
            // the provider does for that type string.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Created"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // References to other records use "guid". Creator is the first of six audit columns
            // (Created, Creator, CreatorFullName, Modified, Modifier, ModifierFullName) that
            // appear in all seven tables. In every table they are readable and filterable and
            // never insertable as true, so they can be copied from table to table as a group once
            // insert is adjusted.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Creator"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Text name that goes with the Creator guid. odataMaxLength is null here. Only the
            // ShippingMethods copies of CreatorFullName and ModifierFullName pass 240, which makes
            // them the only columns in the method with an OData length.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "CreatorFullName"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Readable and filterable text with insert: false, like the rest of OrderCharges.
            // SalesPriceLists registers a column with the same name as insert: true, so insert
            // depends on the table, not on the column name.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Description"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Division is registered in every table with readable: false and filterable: true, so
            // it is offered for filtering but not as a readable column. The endpoint paths also
            // carry a literal {division} segment, and nothing in this method connects that segment
            // to this column.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Division"
                                          , "int32"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: false
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Guid column followed by its two text companions, GLAccountCode and
            // GLAccountDescription. None of the three sets map, jsonValueGetter or
            // useAsSourceKeyColumnOnRelationChange, so this method declares no link from this
            // column to any other registered table.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "GLAccount"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Readable, filterable string with insert: false. Keep the sorted name order when
            // adding a column. Here that puts GLAccountCode right after GLAccount, because a
            // shorter prefix sorts first.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "GLAccountCode"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Text companion of GLAccount with the same flags as GLAccountCode. No description
            // text is supplied, since officialODataDescription is null throughout OrderCharges.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "GLAccountDescription"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Readable, and the only OrderCharges column with filterable: false. All seven tables
            // register ID this way: a guid that is readable, not filterable, and isPartOfKey:
            // false. The entity call's overrideKeyColumn: "ID" names the key, so renaming this
            // column also means changing that override.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ID"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Audit timestamp with the same type and flags as Created. In OrderCharges, unlike
            // SalesChannels and most of ShippingMethods, its insert is false rather than null.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Modified"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Guid of the last modifier, with the same flags as Creator. Like every column in the
            // method it passes update: null, so no column in any of the seven tables passes an
            // explicit update value.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Modifier"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Name text that goes with Modifier. It has no length limit here, in contrast to the
            // 240 given to the ShippingMethods copy.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ModifierFullName"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // VAT code text. This table names the matching description column VATDescription,
            // while ShippingMethods uses VATCodeDescription. One shared list of column names
            // therefore cannot serve both tables.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "VATCode"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Text companion of VATCode, readable and filterable with insert: false. It exists in
            // this table only under this name.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "VATDescription"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Last OrderCharges column, of type "double". The #endregion below closes the block of
            // fields attached to OrderCharges. The next AddODataEntity call then replaces od, so
            // any column added later under the same od value would go to SalesChannels.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "VATPercentage"
                                          , "double"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            #endregion

            // Switches to the second table. The assignment has to come before the AddODataEntity
            // call below, which reads fullTableName. Until that call returns, od still refers to
            // OrderCharges.
            fullTableName = "SalesChannels";
            // SalesChannels is the only table in this method registered with
            // suppressFieldSelectionForOData set to true. The other six pass false, and all seven
            // still ask for ODataFieldSelectionMethod.Supported. Carry this flag over by hand
            // when a block is copied to or from a neighbour, since the difference is easy to lose.
            // Its columns have no official descriptions and pass null instead of false for insert.
            od = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Sales", fullTableName, "table", "{res:fenladex_eol_sales_channels}", "/api/v1/{division}/sales/SalesChannels", "/api/v1/{division}/sales/$metadata", suppressFieldSelectionForOData: true, overrideKeyColumn: "ID", selectionMethod: ODataFieldSelectionMethod.Supported
#pragma warning disable 0618
                                                                                                        , staticAvgLatencyMs: GenericProvider.STATIC_AVG_LATENCY_MS
                                                                                                        , staticAvgFullScanRowsPerMinute: GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                                                                                                        , staticAvgPointQueryRowsPerMinute: GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                                                                                                        , staticAvgPointWriteRowsPerMinute: GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
#pragma warning restore 0618
            );

            #region Fields

            // Unlike the Active columns of OrderCharges and ShippingMethods, this one is
            // registered with filterable: false. That makes it the only Active column in the
            // method that can be read but not filtered on.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Active"
                                          , "boolean"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Passes insert: null where OrderCharges passes false for the column with the same
            // name. What null means compared with false is decided inside AddField, so do not
            // treat the two as equivalent when editing.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Code"
                                          , "string"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Audit timestamp, readable and filterable, with insert: null like every column in
            // this table.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Created"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Creator guid with the same flags as the other SalesChannels audit columns. No
            // officialODataDescription is supplied.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Creator"
                                          , "guid"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Name text for Creator with no length limit. The same declaration appears in
            // OrderCharges apart from the insert value.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "CreatorFullName"
                                          , "string"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Readable, filterable text. Of the tables that have a Description column, this one
            // and ShippingMethods pass insert: null, OrderCharges passes false and SalesPriceLists
            // passes true.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Description"
                                          , "string"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Even Division passes insert: null in this table. The other six tables all pass
            // insert: false for Division, while the readable: false and filterable: true pair is
            // the same everywhere.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Division"
                                          , "int32"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: false
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Key column named by the overrideKeyColumn of the SalesChannels entity call. It is
            // not filterable and has insert: null, matching the rest of this table.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ID"
                                          , "guid"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Audit timestamp with the same flags as Created here.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Modified"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Modifier guid, readable and filterable, insert: null.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Modifier"
                                          , "guid"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Name text for Modifier with no odataMaxLength.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ModifierFullName"
                                          , "string"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Last SalesChannels column. Notes appears here, in SalesPriceLists with insert: true
            // and in ShippingMethods with insert: null, but not in OrderCharges.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Notes"
                                          , "string"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            #endregion

            // Switches to the third table. Its name has the same prefix as the two price-list
            // tables that follow, and sorted order puts the "L", "P" and "V" suffixes before
            // "SalesPriceLists".
            fullTableName = "SalesPriceListLinkedAccounts";
            // Registers SalesPriceListLinkedAccounts for the eleven columns below, with
            // suppressFieldSelectionForOData set back to false. From this table on, most columns
            // also carry an officialODataDescription string. officialConnectorDescription stays
            // null for every column in the method.
            od = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Sales", fullTableName, "table", "{res:fenladex_eol_sales_price_list_linked_accounts}", "/api/v1/{division}/sales/SalesPriceListLinkedAccounts", "/api/v1/{division}/sales/$metadata", suppressFieldSelectionForOData: false, overrideKeyColumn: "ID", selectionMethod: ODataFieldSelectionMethod.Supported
#pragma warning disable 0618
                                                                                                        , staticAvgLatencyMs: GenericProvider.STATIC_AVG_LATENCY_MS
                                                                                                        , staticAvgFullScanRowsPerMinute: GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                                                                                                        , staticAvgPointQueryRowsPerMinute: GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                                                                                                        , staticAvgPointWriteRowsPerMinute: GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
#pragma warning restore 0618
            );

            #region Fields

            // First column in the method registered with insert: true. In this table Name and
            // PriceList share that setting. The audit columns, Division and ID keep insert: false,
            // so only these three are marked insertable.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Code"
                                          , "string"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Customer account code."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Audit timestamp, now with description text. Its flags are unchanged from the earlier
            // tables: insert false, readable, filterable.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Created"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Creation date."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Creator guid with description text. The flags match the Creator columns of
            // OrderCharges.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Creator"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "User ID of creator."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Name of the creator, as a string with no length limit.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "CreatorFullName"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Name of creator."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // A description is supplied, but Division keeps readable: false and filterable: true.
            // The description string does not change how the column is exposed.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Division"
                                          , "int32"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: false
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Division code."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Its description calls it the primary key, which agrees with overrideKeyColumn: "ID"
            // in the entity call. The isPartOfKey flag nevertheless stays false, as for every ID
            // in the method.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ID"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Primary key. Customer account ID."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Audit timestamp with description text, insert false.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Modified"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Last modified date."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Modifier guid with description text.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Modifier"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "User ID of modifier."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Name of the modifier, with no length limit.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ModifierFullName"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Name of modifier."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable text column, one of the three insert: true columns of this table.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Name"
                                          , "string"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Customer account name."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Guid of a price list, insertable and filterable. The copy of PriceList in
            // SalesPriceListPeriods is filterable: false, so the same name does not carry the same
            // filter setting across tables.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "PriceList"
                                          , "guid"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Price list ID."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            #endregion

            // Switches to the fourth table. The assignment must stay ahead of the entity call that
            // reads it.
            fullTableName = "SalesPriceListPeriods";
            // Registers SalesPriceListPeriods for the thirteen columns below. Like the other
            // tables it uses the literal "table", its own {res:...} token and the shared
            // /sales/$metadata endpoint. It keeps suppressFieldSelectionForOData: false and
            // ODataFieldSelectionMethod.Supported.
            od = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Sales", fullTableName, "table", "{res:fenladex_eol_sales_price_list_periods}", "/api/v1/{division}/sales/SalesPriceListPeriods", "/api/v1/{division}/sales/$metadata", suppressFieldSelectionForOData: false, overrideKeyColumn: "ID", selectionMethod: ODataFieldSelectionMethod.Supported
#pragma warning disable 0618
                                                                                                        , staticAvgLatencyMs: GenericProvider.STATIC_AVG_LATENCY_MS
                                                                                                        , staticAvgFullScanRowsPerMinute: GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                                                                                                        , staticAvgPointQueryRowsPerMinute: GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                                                                                                        , staticAvgPointWriteRowsPerMinute: GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
#pragma warning restore 0618
            );

            #region Fields

            // Audit timestamp, not insertable, with description text.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Created"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Creation date."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Creator guid with the usual audit flags.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Creator"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "User ID of creator."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Name of the creator, as a plain string with no length limit.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "CreatorFullName"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Name of creator."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable currency text. The same name, flags and description string are repeated
            // in SalesPriceLists, so a change to one of them usually means checking the other.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Currency"
                                          , "string"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "All prices in the price list are stored in this currency."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Division, hidden from reads and open to filters, as in every table.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Division"
                                          , "int32"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: false
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Division code."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable "datetime" column, the end of the period. Together with StartDate it is
            // one of two insertable dates in the method. No dataFormat is given, so the date
            // conversion depends on the provider's handling of "datetime".
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "EndDate"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Date when the price list should become inactive."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Key column named by overrideKeyColumn, not filterable and not insertable.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ID"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Primary key. Price list period ID."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Audit timestamp, insert false.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Modified"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Last modified date."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Modifier guid with the usual audit flags.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Modifier"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "User ID of modifier."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Name of the modifier with no length limit.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ModifierFullName"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Name of modifier."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable guid, but filterable: false. The SalesPriceListLinkedAccounts PriceList
            // is filterable, so these two columns differ even though their name, type and
            // description match.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "PriceList"
                                          , "guid"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Price list ID."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable start date of the period. It has the same flags as EndDate.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "StartDate"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Date for the price list start activate."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable "int16" code column that is not filterable. Its description maps 1 to
            // Basic and 2 to Special offer. The column with the same name in SalesPriceLists is
            // declared with insert: false and no description, so the two Type columns are not
            // copies of each other.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Type"
                                          , "int16"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Indicate the type of price list : 1-Basic, 2-Special offer."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            #endregion

            // Switches to the fifth and largest table.
            fullTableName = "SalesPriceListVolumeDiscounts";
            od = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Sales", fullTableName, "table", "{res:fenladex_eol_sales_price_list_volume_discounts}", "/api/v1/{division}/sales/SalesPriceListVolumeDiscounts", "/api/v1/{division}/sales/$metadata", suppressFieldSelectionForOData: false, overrideKeyColumn: "ID", selectionMethod: ODataFieldSelectionMethod.Supported
#pragma warning disable 0618
                                                                                                        , staticAvgLatencyMs: GenericProvider.STATIC_AVG_LATENCY_MS
                                                                                                        , staticAvgFullScanRowsPerMinute: GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                                                                                                        , staticAvgPointQueryRowsPerMinute: GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                                                                                                        , staticAvgPointWriteRowsPerMinute: GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
#pragma warning restore 0618
            );

            #region Fields

            // Insertable guid. Its description says it shows null when the standard sales price is
            // used, and the ID of the set sales price otherwise. No conversion is configured for
            // that null case here, since map and jsonValueGetter are both null.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "BasePrice"
                                          , "guid"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "ID of the base price. If base price = use the standard sales price, it shows null. If base price = set sales price, it shows ID of the sales price within this volume discount."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable "double" that is not filterable. Per its description it holds either the
            // latest item sales price or the base price defined in the price list, depending on
            // the same base-price choice as BasePrice.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "BasePriceAmount"
                                          , "double"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Amount of the base price. If base price = use the standard sales price, it shows the latest item sales price. If base price = set sales price, it shows the base price which defined in price list."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Audit timestamp, not insertable.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Created"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Creation date."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Creator guid with the usual audit flags.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Creator"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "User ID of creator."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Name of the creator, with no length limit.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "CreatorFullName"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Name of creator."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable "double" with readable: false and filterable: true. Apart from the seven
            // Division columns, it is one of only two hidden columns in the method; the other is
            // Amount in ShippingMethods. It feeds the formula in the EntryMethod description: a
            // Discount of 0.25 on a BasePriceAmount of 80 gives (1 - 0.25) * 80 = 60.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Discount"
                                          , "double"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: false
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Discount."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Division, hidden from reads and open to filters.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Division"
                                          , "int32"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: false
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Division code."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable code column that is not filterable. Its type is "int32", while the other
            // coded columns (Type and Entity) are "int16". Per the description, 1 means
            // discount-led and 2 means new-price-led. For 1, a Discount of 0.1 on a price of 50
            // gives (1 - 0.1) * 50 = 45. For 2, the NewPrice value is taken as it is.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "EntryMethod"
                                          , "int32"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Indicates whether discount or the new price is leading : 1-Discount, 2-New price. Scenario 1. When entry method is Discount and use base price, Discounted price = (1 - SalesPriceListDetails.Discount) * SalesPriceListDetails.BasePriceAmount 2. When entry method is Discount and use Item's standard sales price, Discounted price = (1 - SalesPriceListDetails.Discount) * SalesItemPrices.Price 3. When entry method is New price, Discounted price = SalesPriceListDetails.NewPrice."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Key column named by overrideKeyColumn. Its description text is only "Primary key."
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ID"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Primary key."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable guid of the item. The ItemCode and ItemDescription columns that follow
            // are not insertable, so only the guid is marked insertable.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Item"
                                          , "guid"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Item ID."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Item code text, readable and filterable, insert false.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ItemCode"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Item code."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Item description text with the same flags as ItemCode.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ItemDescription"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Description of the item."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable guid of the item group. It has the same flags as Item, and its Code and
            // Description companions are again not insertable.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ItemGroup"
                                          , "guid"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Item group ID."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Item group code text, not insertable.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ItemGroupCode"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Item group code."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Item group description text, not insertable.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ItemGroupDescription"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Item group description."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Audit timestamp, insert false.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Modified"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Last modified date."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Modifier guid with the usual audit flags.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Modifier"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "User ID of modifier."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Name of the modifier with no length limit.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ModifierFullName"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Name of modifier."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable and filterable "double". In the EntryMethod description this is the price
            // used directly when the entry method is 2.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "NewPrice"
                                          , "double"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "New price after discount."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable, filterable "double", the number of items per unit.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "NumberOfItemsPerUnit"
                                          , "double"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Number of the item per unit."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable code text. This is unusual: in the Item and ItemGroup groups the Code
            // column is not insertable, but this one is, while PriceListDescription below is not.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "PriceListCode"
                                          , "string"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Code of the PriceList."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Price list description text with insert: false.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "PriceListDescription"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Description of the PriceList."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable guid of the price list period, but not filterable. That matches the
            // non-filterable PriceList guid in SalesPriceListPeriods.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "PriceListPeriod"
                                          , "guid"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Price list period ID."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable "double" that is not filterable. It is the fifth column in this table
            // with filterable: false, after BasePriceAmount, EntryMethod, ID and PriceListPeriod.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Quantity"
                                          , "double"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Quantity."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable sales unit text that is readable and filterable.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "SalesUnit"
                                          , "string"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Default sales unit of the item."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable unit text with the same flags as SalesUnit.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Unit"
                                          , "string"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Unit."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Last column of the table and the only one here passed without description text. It
            // has insert: false, unlike the Unit column before it.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "UnitDescription"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            #endregion

            // Switches to the sixth table. In sorted order "SalesPriceLists" comes after the three
            // SalesPriceList* tables above.
            fullTableName = "SalesPriceLists";
            // Registers SalesPriceLists for the fourteen columns below, with
            // suppressFieldSelectionForOData: false and the same shared $metadata endpoint as the
            // others.
            od = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Sales", fullTableName, "table", "{res:fenladex_eol_sales_price_lists}", "/api/v1/{division}/sales/SalesPriceLists", "/api/v1/{division}/sales/$metadata", suppressFieldSelectionForOData: false, overrideKeyColumn: "ID", selectionMethod: ODataFieldSelectionMethod.Supported
#pragma warning disable 0618
                                                                                                        , staticAvgLatencyMs: GenericProvider.STATIC_AVG_LATENCY_MS
                                                                                                        , staticAvgFullScanRowsPerMinute: GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                                                                                                        , staticAvgPointQueryRowsPerMinute: GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                                                                                                        , staticAvgPointWriteRowsPerMinute: GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
#pragma warning restore 0618
            );

            #region Fields

            // Insertable code text. Of the Code columns in the method, only this one and the one
            // in SalesPriceListLinkedAccounts are insert: true.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Code"
                                          , "string"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Price list code."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Audit timestamp, not insertable.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Created"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Creation date."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Creator guid with the usual audit flags.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Creator"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "User ID of creator."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Name of the creator with no length limit.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "CreatorFullName"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Name of creator."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable currency text. Its flags and description string match the Currency column
            // of SalesPriceListPeriods.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Currency"
                                          , "string"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "All prices in the price list are stored in this currency."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable description text. It is the only Description column in the method with
            // insert: true.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Description"
                                          , "string"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Price list description."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Division, hidden from reads and open to filters.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Division"
                                          , "int32"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: false
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Division code."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable, filterable "int16" code. Per its description, 1 bases the price list on
            // an item and 2 on an item group. The provider is not given a map for these codes, so
            // values pass through as plain numbers.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Entity"
                                          , "int16"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Indicates the entity (1 - Item, 2 - Item group) on which this price list is based."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Key column named by overrideKeyColumn, not filterable.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ID"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Primary key. Price list ID."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Audit timestamp, insert false.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Modified"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Last modified date."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Modifier guid with the usual audit flags.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Modifier"
                                          , "guid"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "User ID of modifier."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Name of the modifier, as a string with no length limit.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ModifierFullName"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Name of modifier."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Insertable notes text. Notes is insert: true only in this table.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Notes"
                                          , "string"
                                          , useDescription: null
                                          , insert: true
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Explanation or extra information can be stored in the notes."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Last SalesPriceLists column. It is an "int16" with insert: false, filterable: false
            // and no description, unlike the insertable, described Type column of
            // SalesPriceListPeriods.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Type"
                                          , "int16"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            #endregion

            // Switches to the seventh and last table.
            fullTableName = "ShippingMethods";
            // Registers ShippingMethods for the eighteen columns below. After this call od keeps
            // this definition until the method returns, so any column appended after this point
            // belongs to ShippingMethods.
            od = provider.AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, "Sales", fullTableName, "table", "{res:fenladex_eol_shipping_methods}", "/api/v1/{division}/sales/ShippingMethods", "/api/v1/{division}/sales/$metadata", suppressFieldSelectionForOData: false, overrideKeyColumn: "ID", selectionMethod: ODataFieldSelectionMethod.Supported
#pragma warning disable 0618
                                                                                                        , staticAvgLatencyMs: GenericProvider.STATIC_AVG_LATENCY_MS
                                                                                                        , staticAvgFullScanRowsPerMinute: GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                                                                                                        , staticAvgPointQueryRowsPerMinute: GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                                                                                                        , staticAvgPointWriteRowsPerMinute: GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
#pragma warning restore 0618
            );

            #region Fields

            // Passes insert: null, as do most ShippingMethods columns. The exceptions are Amount,
            // Division and the three VAT columns, which pass false, so this table mixes both
            // values.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Active"
                                          , "boolean"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Active."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // "double" with readable: false, filterable: true and insert: false, and no
            // description. The OrderCharges column with the same name is readable, so the two are
            // declared differently.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Amount"
                                          , "double"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: false
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // The only Code column in the method registered with filterable: false. It stays
            // readable and has insert: null.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Code"
                                          , "string"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Code of the shipping method."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Audit timestamp with insert: null, matching SalesChannels rather than the price-list
            // tables.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Created"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Creation date."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Creator guid, insert: null, readable and filterable.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Creator"
                                          , "guid"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "User ID of creator."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // One of only two columns in the method with an odataMaxLength, here 240. maxLength
            // stays null, so the two length settings are separate arguments, and only the OData
            // one is given.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "CreatorFullName"
                                          , "string"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: 240
                                          , customCastMethodName: null
                                          , officialODataDescription: "Name of creator."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Description text with insert: null.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Description"
                                          , "string"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Description of shipping method."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Passes insert: false, although the columns around it pass null. Division keeps the
            // same readable: false and filterable: true pair as in every table.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Division"
                                          , "int32"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: false
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Division code."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Key column named by overrideKeyColumn. Its insert is null here, while five of the
            // other tables pass false for ID and SalesChannels also passes null.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ID"
                                          , "guid"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: false
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Primary key."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Audit timestamp, insert: null.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Modified"
                                          , "datetime"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Last modified date."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Modifier guid, insert: null.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Modifier"
                                          , "guid"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "User ID of modifier."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Second column with odataMaxLength 240, matching CreatorFullName in this table. Keep
            // the two in step if the length changes.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ModifierFullName"
                                          , "string"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: 240
                                          , customCastMethodName: null
                                          , officialODataDescription: "Name of modifier."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Notes text with insert: null.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "Notes"
                                          , "string"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Notes."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // URL column, declared as a plain "string" with no length limit or format, so nothing
            // here validates it as a URL.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "ShippingRatesURL"
                                          , "string"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Shipping method rates URL."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Tracking URL text with the same flags as ShippingRatesURL.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "TrackingURL"
                                          , "string"
                                          , useDescription: null
                                          , insert: null
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: "Tracking URL."
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // VAT code text with insert: false and no description. It is named the same as the
            // OrderCharges column, whose companion is VATDescription rather than
            // VATCodeDescription.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "VATCode"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // VAT description text, insert: false, no description string.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "VATCodeDescription"
                                          , "string"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            // Last column the method registers. It is a "double" with insert: false and no
            // description. After it the method ends, and od, still referring to ShippingMethods,
            // simply goes out of scope.
            provider.AddField(owner, executionOptions, sqlExecutionStep, od
                                          , "VATPercentage"
                                          , "double"
                                          , useDescription: null
                                          , insert: false
                                          , update: null
                                          , isPartOfKey: false
                                          , readable: true
                                          , filterable: true
                                          , maxLength: null
                                          , textPadding: null
                                          , map: null
                                          , dataFormat: null
                                          , odataType: null
                                          , jsonValueGetter: null
                                          , useAsSourceKeyColumnOnRelationChange: null
                                          , odataMaxLength: null
                                          , customCastMethodName: null
                                          , officialODataDescription: null
                                          , officialConnectorDescription: null
                                          , fieldGroupName: null
                                          , fieldGroupDescription: null
                                        );

            #endregion

        }
    }
}
