/*
 * Reads Oracle result rows into pooled sparse arrays, reports that the provider has no partitions,
 * loads the catalogue of tables and views as object definitions, and builds the optimizer hint and
 * the row-limit condition used when a select statement is generated. ReadDataReaderRow picks a
 * read method from the column's database type name, then normalizes every value the same way
 * before storing it. RegisterDataContainerMetadata runs the base registration, then queries the
 * Oracle dictionary views through the given connection and adds one ObjectDefinition per returned
 * row. GetPostSelectKeywordHint and GetWhereRestrictionNumberOfRows each return a SQL fragment, or
 * null when there is nothing to add.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
#pragma warning disable IDE0005

using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
#pragma warning restore IDE0005

namespace Draritix.Data.Windows.Providers.OracleManaged
{
    /// <summary>
    /// Provider for Oracle ADO .NET Managed based data source.
    /// </summary>
    public partial class OracleManagedProvider: AnsiSqlProviderBaseAutoResolve
    {
        // The provider's name is OracleManagedProvider.cs's (OracleManaged), under which it is registered; this file's
        // other version of it ("Oracle-Managed") is not built.


        /// <summary>
        /// Reads a single row from the data reader into the fields as will be returned to the caller.
        /// </summary>
        /// <param name="owner">Session owner.</param>
        /// <param name="executionOptions">Execution options set by the user.</param>
        /// <param name="sqlExecutionStep">Execution step to register the partitions in.</param>
        /// <param name="sparseArrayPool">Pool for reuse buffers.</param>
        /// <param name="dataReader">Data reader to read fields from.</param>
        /// <param name="fields">Metadata for the data reader fields.</param>
        /// <param name="dataReaderFieldCount">Number of fields in the data reader.</param>
        /// <param name="seenUnknownDataBaseDataTypes">Unknown database data types which have been warned for.</param>
        /// <returns>Field values.</returns>
        protected override SparseArray
            ReadDataReaderRow(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                SparseArrayPool sparseArrayPool,
                IDataReader dataReader,
                DatabaseColumnDefinitionCollection fields,
                int dataReaderFieldCount,
                HashSet<string> seenUnknownDataBaseDataTypes)
        {
// The outer handler sees every exception from the row, including those already tagged per column
// below. It adds the field count and the provider properties for sqlExecutionStep to the
// exception's Data, then rethrows it unchanged.
try
{
            //
            // Allocate a buffer.
            //
            SparseArray result = SparseArray.CreateWithPooling(owner, executionOptions, 0, dataReaderFieldCount, sparseArrayPool);

            // Columns are read strictly by reader position, so fields[idx] must describe the
            // reader column at the same index, and fields must hold at least dataReaderFieldCount
            // entries.
            for (int idx = 0; idx < dataReaderFieldCount; idx++)
            {
                var field = fields[idx];

                object val;

                // The switch below compares this stripped name case-sensitively against lower-case
                // literals, so only an exact lower-case match picks a specific read path; anything
                // else goes to the default branch.
                string dataType = RemoveSuffixFromDatabaseDataType(owner, executionOptions, field.DatabaseDataType);

                try
                {
                    // Each branch only decides how the raw value is fetched; DBNull, empty strings
                    // and type conformance are handled once after the switch for all branches.
                    switch (dataType)
                    {
                        case "decimal":
                        case "double":
                        case "number":
                            // Numeric Oracle types are read through
                            // OracleAssemblyFacade.GetOracleDecimal rather than the generic
                            // GetValue; the result still passes through the conformance step
                            // below, so it is converted if its type differs from the reader's
                            // reported field type.
                            val = OracleAssemblyFacade.GetOracleDecimal(dataReader, idx);
                            break;

                        case "varchar":
                        case "char":
                        case "clob":
                        case "varchar2":
                            val = dataReader.GetValue(idx);
                            // Character types map DBNull to null right away; the shared step after
                            // the switch would also do this, so both paths give null for a
                            // database null.
                            if (val == DBNull.Value)
                            {
                                val = null;
                            }

                            break;

                        case "bfile":
                            // Only bfile reads catch OracleException here; any other exception
                            // type goes to the per-column handler below.
                            try
                            {
                                val = dataReader.GetValue(idx);
                            }
                            catch (OracleException oracleException)
                            {
                                // A bfile read that fails with Oracle error number 22288 gives
                                // null only when ReturnNullOnOra22288 is set; a warning with code
                                // itgenora152 is traced each time this happens.
                                if (oracleException.Number == 22288 &&
                                    ReturnNullOnOra22288)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, "Ignored ORA-22288.", "itgenora152", null, null, null, null, LoggingLevel.Warning);
                                    val = null;
                                }
                                else
                                {
                                    // Any other Oracle error, or error 22288 while
                                    // ReturnNullOnOra22288 is off, is rethrown so the per-column
                                    // handler can tag it.
                                    throw;
                                }
                            }

                            break;

                        case "integer":
                        case "numeric":
                        case "tinyint":
                        case "bpchar":
                        case "bigint":
                        case "float4":
                        case "float8":
                        case "timetz":
                        case "binary":
                        case "name":
                        case "text":
                        case "time":
                        case "real":
                        case "long":
                        case "int2":
                        case "int4":
                        case "int8":
                        case "date":
                        case "year":
                        case "byte":
                        case "blob":
                        case "nvarchar":
                        case "longtext":
                        case "longblob":
                        case "tinytext":
                        case "tinyblob":
                        case "smallint":
                        case "datetime":
                        case "interval":
                        case "image":
                        case "nchar":
                        case "nclob":
                        case "float":
                        case "int16":
                        case "int32":
                        case "int64":
                        case "money":
                        case "bytea":
                        case "char varying":
                        case "binary_float":
                        case "character":
                        case "nvarchar2":
                        case "mediumint":
                        case "datetime2":
                        case "timestamp":
                        case "character varying":
                        case "national character":
                        case "national character varying":
                        case "xml":
                        case "int":
                        case "dec":
                        case "oid":
                        case "mediumtext":
                        case "smallmoney":
                        case "rowversion":
                        case "mediumblob":
                        case "binary_double":
                        case "smalldatetime":
                        case "double precision":
                        case "pls_integer":
                        case "timestamptz":
                        case "time with time zone":
                        case "timestamp with time zone":
                        case "timestamp without time zone":
                            // These types are read with plain GetValue; the try exists only to
                            // turn an OverflowException into a user-facing error.
                            try
                            {
                                val = dataReader.GetValue(idx);
                            }
                            catch (OverflowException ex)
                            {
                                // The overflow becomes a DraritixSqlException with code
                                // itgenora131, whose translated message is formatted with the
                                // column's name with origin and its .NET type, plus a translated
                                // hint; the database type and the original exception travel with
                                // it.
                                throw new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgenora131",
                                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase308_user_message_par2"), field.NameWithOrigin, field.DotnetDataType),
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase308_hint"),
                                    null, // innerSql
                                    field.DatabaseDataType,
                                    ex);
                            }

                            break;

                        case "boolean":
                        case "xmltype":
                        case "bool":
                        case "uuid":
                        case "undefined":
                        case "bit":
                        case "uniqueidentifier":
                        case "bit varying":
                            // These types need no special handling and no overflow translation;
                            // any exception goes straight to the per-column handler.
                            val = dataReader.GetValue(idx);
                            break;

                        default:
                            // The dedup key uses the raw DatabaseDataType, not the stripped
                            // dataType, joined with the column name; a type "foo" on column "BAR"
                            // gives "foo-BAR", so the same unknown type on two columns is warned
                            // twice.
                            var unknown = field.DatabaseDataType + "-" + field.Name;

                            // The first Contains skips the lock in the common case of an
                            // already-warned key; the second check inside the lock makes sure only
                            // one thread logs and adds a given key.
                            if (!seenUnknownDataBaseDataTypes.Contains(unknown))
                            {
                                lock (seenUnknownDataBaseDataTypes)
                                {
                                    if (!seenUnknownDataBaseDataTypes.Contains(unknown))
                                    {
                                        // The warning (code itgenora132) is only a trace entry;
                                        // the value is still read with GetValue below, so an
                                        // unknown type never stops the row from loading.
                                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Unknown database data type '{0}' of column '{1}'. Consider adding explicitly to list in the base ANSI SQL provider.", field.DatabaseDataType, field.Name), "itgenora132", null, null, null, null, LoggingLevel.Warning);
                                        seenUnknownDataBaseDataTypes.Add(unknown);
                                    }
                                }
                            }

                            val = dataReader.GetValue(idx);
                            break;
                    }


                    // A database null from any branch is stored as null in the row, never as
                    // DBNull.
                    if (val == DBNull.Value)
                    {
                        val = null;
                    }
                    else if (val != null)
                    {
                        // Empty strings are stored as null as well, so callers see one
                        // representation for both; a string of spaces is kept as it is.
                        if (val is string valAsString && string.IsNullOrEmpty(valAsString))
                        {
                            val = null;
                        }
                        else
                        {
                            //
                            // Conform to reported .NET data type.
                            //
                            Type fieldType = dataReader.GetFieldType(idx);
                            // When the runtime type differs from dataReader.GetFieldType for the
                            // column, the value is converted to that type through
                            // DataUtility.ConvertTo, so each stored value matches the type the
                            // reader reports for its column.
                            if (val.GetType() != fieldType)
                            {
                                val = DataUtility.ConvertTo(
                                    owner,
                                    executionOptions,
                                    fieldType,
                                    val);
                            }
                            else if (val is DateTime dateTime && 
                                     dateTime.Kind != DateTimeKind.Utc) 
                            {
                                // A DateTime whose type already matches but whose Kind is not Utc
                                // is also passed through DataUtility.ConvertTo with the same
                                // target type; a Utc DateTime is stored exactly as read.
                                val = 
                                    DataUtility.ConvertTo(
                                        owner,
                                        executionOptions,
                                        fieldType,
                                        val);
                            }
                        }
                    }

                    ((ISparseArray)result)[idx] = val;
                }
                catch (Exception ex)
                {
                    // The failing column's stripped type, position and name with origin are
                    // attached to the exception's Data before it leaves, so a row failure names
                    // the column that caused it.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-managed-read-row-column-data-type", dataType);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-managed-read-row-column-position", idx);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-managed-read-row-column-name", field.NameWithOrigin);

                    // The bare throw keeps the original exception and stack; the outer handler
                    // adds the row-level details next.
                    throw;
                }
            }

            return result;
}
catch (Exception ex)
{
    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-managed-read-row-column-field-count", dataReaderFieldCount);

    AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

    throw;
}
        }


        /// <summary>
        /// Does the provider support partitions?
        /// </summary>
        public override bool
            SupportsPartitions
        {
            get
            {
                // Always false: this provider exposes no partitions, which matches the empty
                // PartitionInfo returned by both partition methods below.
                return false;
            }
        }


        /// <summary>
        /// Does the provider support no selected partition?
        ///
        /// Returning true means no partition select is OK and the a distributed scan or whatever is performed.
        /// Returning false means one or partitions must be selected.
        /// </summary>
        public override bool
            SupportsNoSelectedPartitions
        {
            get
            {
                // Always false, alongside SupportsPartitions being false.
                return false;
            }
        }


        /// <summary>
        /// Returns whether the provider allows multiple selected partitions.
        /// </summary>
        public override bool
            SupportsMultipleSelectedPartitions
        {
            get
            {
                // Always false; with no partitions there is never more than one to select.
                return false;
            }
        }


        /// <summary>
        /// Returns the partitions in an uncached way.
        ///
        /// Take care to provide a proper provider view implementation in case of false returned from about SupportsPartitions.
        /// </summary>
        /// <param name="owner">Session owner.</param>
        /// <param name="executionOptions">Execution options set by the user.</param>
        /// <param name="sqlExecutionStep">Execution step to register the partitions in.</param>
        /// <param name="failWhenPartitionListNotAvailable">Fail when the provider does not supply partition information.</param>
        /// <returns>List of partitions.</returns>
        public override (ActionResultStatus, PartitionInfo)
            GetPartitionsUncached(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                bool failWhenPartitionListNotAvailable)
        {
            // Always reports success with a PartitionInfo built from Manager and this provider
            // whose last two arguments are null; failWhenPartitionListNotAvailable is not
            // consulted, so callers never see a failure here.
            return
                (
                    ActionResultStatus.Successful,
                    new PartitionInfo(
                        owner,
                        executionOptions,
                        Manager,
                        this,
                        null,
                        null)
                );
        }


        /// <summary>
        /// Returns the partitions.
        /// </summary>
        /// <param name="owner">Session owner.</param>
        /// <param name="executionOptions">Execution options set by the user.</param>
        /// <param name="sqlExecutionStep">Execution step to register the partitions in.</param>
        /// <param name="connection">Connection to use for this operation.</param>
        /// <returns>List of partitions.</returns>
        protected override PartitionInfo
            GetPartitionsFromConnection(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                IConnection connection)
        {
            if (connection == null)
            {
                // A null connection fails with code itgenora147 before anything else; given a
                // connection, the result is the same partition-less PartitionInfo that
                // GetPartitionsUncached returns.
                throw new DraritixSystemException(owner, executionOptions, "itgenora147", "Missing connection.");
            }

            // The connection is only checked, not used; no query is run to find partitions.
            return
                new PartitionInfo(
                    owner,
                    executionOptions,
                    Manager,
                    this,
                    null,
                    null);
        }



        /// <summary>
        /// Registers a data container metadata for the current connection into the provided result.
        /// </summary>
        /// <param name="owner">Session owner.</param>
        /// <param name="executionOptions">Execution options set by the user.</param>
        /// <param name="sqlExecutionStep">Execution step to register the partitions in.</param>
        /// <param name="connection">Connection.</param>
        /// <param name="dataContainerMetadata">Result to store the metadata in.</param>
        protected override void
            RegisterDataContainerMetadata(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                IConnection connection,
                DataContainerMetadata dataContainerMetadata)
        {
            // A missing target fails with code itgenora104 before the base registration or any
            // query runs.
            if (dataContainerMetadata == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora104", "Missing data container metadata.");
            }

            // The base registration runs first and runs even when connection is null; only the
            // dictionary query below needs a live connection.
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            if (connection != null)
            {
                // The query unions tables, filtered to exclude dropped, secondary and system-named
                // tables, with all views (distinct). call_safe_name is the bare object name when
                // the object belongs to the current user or a user synonym with the same name
                // points at it, and owner.name otherwise; for example, EMPLOYEES owned by HR, read
                // as another user with no synonym, gives HR.EMPLOYEES. pk_column_names lists
                // primary key columns by position, comma separated.
                var dataContainerMetadataResultSet =
                    RetrieveSimpleResultSet(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        connection,
                        @"with /* itgenora803 */ tables_and_views
as
( select 'table' object_type
  ,      tbe.owner
  ,      tbe.table_name object_name
  ,      tbe.num_rows num_rows
  ,      null size_kb
  ,      case
         when tbe.status = 'VALID'
         then 'Y'
         else 'N'
         end
         valid_flag
  ,      ( select listagg(ccn.column_name, ',')
                  within group
                  ( order
                    by     ccn.position
                  )
           from   all_constraints cst
           join   all_cons_columns ccn
           on     ccn.owner           = cst.owner
           and    ccn.constraint_name = cst.constraint_name
           where  cst.owner           = tbe.owner
           and    cst.table_name      = tbe.table_name
           and    cst.constraint_type = 'P'
         )
         pk_column_names
  from   all_tables tbe
  where  tbe.dropped = 'NO'
  and    tbe.secondary = 'N'
  and    (not (tbe.temporary='Y' and tbe.table_name like '%$dl$%'))
  and    tbe.table_name not like '%SYS\_IOT\_OVER\_%' escape '\'
  and    tbe.table_name not like '%SYS\_LOB%$%' escape '\'
  and    tbe.table_name not like '%SYS\_TEMP%' escape '\'
  and    tbe.table_name not like '%SYS\_EXPORT\_%' escape '\'
  and    tbe.table_name not like '%SYS\_IMPORT\_%' escape '\'
  and    tbe.table_name not like 'X$%'
  and    tbe.table_name not like 'V\_$%' escape '\'
  and    tbe.table_name not like '%BIN$%'
  and    tbe.table_name not like '%DR$%'
  and    tbe.table_name not like '%AQ$%'
  and    tbe.table_name not like '%RUPD$%'
  and    tbe.table_name not like '%MLOG$%'
  --
  -- Views of every owner in one pass. The `distinct` is what an Oracle container database
  -- needs, where the same view is reported twice with the same values in all columns.
  --
  union
  all
  select distinct
         'view' object_type
  ,      viw.owner
  ,      viw.view_name object_name
  ,      null num_rows
  ,      null size_kb
  ,      null
         valid_flag
  ,      null
         pk_column_names
  from   all_views viw
)
select t.owner owner
,      t.object_name object_name
,      t.object_type object_type
,      case
         when t.owner = user
         then t.object_name
         when s.table_owner is not null
         then t.object_name
         else t.owner || '.' || t.object_name
         end
         call_safe_name
,      null documentation
,      t.num_rows
,      t.size_kb
,      t.valid_flag
,      t.pk_column_names
from   tables_and_views t
left
outer
join  user_synonyms s
on    s.synonym_name = t.object_name
and   s.table_owner  = t.owner
and   s.table_name   = t.object_name
", null, "all_tables");

                // A null result set is taken as nothing to add; no error is raised and only the
                // base registration's entries remain.
                if (dataContainerMetadataResultSet != null)
                {
                    // Per-row failures are collected here instead of stopping the loop, so one bad
                    // row does not keep the rest from being registered.
                    var exceptions = new List<Exception>();
                    // Each index starts at -1, meaning the column has not been found; the lookup
                    // below fills them by name, so the column order of the query does not matter.
                    int fieldOwner = -1;
                    int fieldObjectName = -1;
                    int fieldObjectType = -1;
                    int fieldCallSafeName = -1;
                    int fieldDocumentation = -1;
                    int fieldNumRows = -1;
                    int fieldSizeKb = -1;
                    int fieldValidFlag = -1;
                    int fieldPkColumnNames = -1;

                    for (int i = 0; i < dataContainerMetadataResultSet.Fields.Count; i++)
                    {
                        // Names are matched exactly in upper case, since Oracle reports unquoted
                        // column aliases in upper case; columns with other names are ignored.
                        switch (dataContainerMetadataResultSet.Fields[i].Name)
                        {
                            case "OWNER":
                                fieldOwner = i;
                                break;

                            case "OBJECT_NAME":
                                fieldObjectName = i;
                                break;

                            case "OBJECT_TYPE":
                                fieldObjectType = i;
                                break;

                            case "CALL_SAFE_NAME":
                                fieldCallSafeName = i;
                                break;

                            case "DOCUMENTATION":
                                fieldDocumentation = i;
                                break;

                            case "NUM_ROWS":
                                fieldNumRows = i;
                                break;

                            case "SIZE_KB":
                                fieldSizeKb = i;
                                break;

                            case "VALID_FLAG":
                                fieldValidFlag = i;
                                break;

                            case "PK_COLUMN_NAMES":
                                fieldPkColumnNames = i;
                                break;
                        }
                    }

                    // If any of the nine expected columns is missing, loading stops with code
                    // itgenora002 before any row is processed.
                    if (fieldOwner == -1 ||
                        fieldObjectName == -1 ||
                        fieldObjectType == -1 ||
                        fieldCallSafeName == -1 ||
                        fieldDocumentation == -1 ||
                        fieldNumRows == -1 ||
                        fieldSizeKb == -1 ||
                        fieldValidFlag == -1 ||
                        fieldPkColumnNames == -1)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenora002", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cannot_find_all_fields_in_query"), "GetDataContainerMetadata"));
                    }

                    // Rows are added one by one inside the try, so rows processed before a failing
                    // row stay in dataContainerMetadata even when the exception is thrown at the
                    // end.
                    foreach (ISparseArray row in dataContainerMetadataResultSet.Data)
                    {
                        try
                        {
                            // The query does not supply qualifier, documentation source, writeable
                            // group, times, provenance or version, so these are always null here,
                            // and every object is marked selectable, insertable, updateable and
                            // deleteable.
                            string qualifier = null;
                            string owner2 = DataBasicUtility.ConvertToString(owner, executionOptions, row[fieldOwner]);
                            string objectName = DataBasicUtility.ConvertToString(owner, executionOptions, row[fieldObjectName]);
                            string objectType = DataBasicUtility.ConvertToString(owner, executionOptions, row[fieldObjectType]);
                            string callSafeName = DataBasicUtility.ConvertToString(owner, executionOptions, row[fieldCallSafeName]);
                            string documentation = DataBasicUtility.ConvertToString(owner, executionOptions, row[fieldDocumentation]);
                            string documentationSource = null;
                            var writeableGroup = null as string;
                            DateTime? creationTime = null;
                            DateTime? lastModificationTime = null;
                            long? numberOfRows = DataUtility.ConvertToLong(owner, executionOptions, row[fieldNumRows]);
                            // The SIZE_KB value is multiplied by 1024 as a nullable long; the
                            // query returns null for size_kb in both branches, and null times 1024
                            // stays null, so sizeInKb is null for every row.
                            long? sizeInKb = DataUtility.ConvertToLong(owner, executionOptions, row[fieldSizeKb]) * 1024;
                            bool isSelectable = true;
                            bool isInsertable = true;
                            bool isUpdateable = true;
                            bool isDeleteable = true;
                            string provenance = null;
                            string version = null;

                            //
                            // Valid?
                            //
                            bool? isValid = DataUtility.ConvertToBoolean(owner, executionOptions, row[fieldValidFlag]);

                            // Every object is flagged edition based regardless of its row.
                            bool isEditionBased = true;

                            //
                            // Columns containing the primary key.
                            //
                            var pkColumnNames = DataBasicUtility.ConvertToString(owner, executionOptions, row[fieldPkColumnNames]);

                            // The internal name joins owner and object name with a hyphen, for
                            // example HR-EMPLOYEES.
                            var name = owner2 + "-" + objectName;

                            //
                            // Normalize object type.
                            //
                            switch (objectType)
                            {
                                // Only the upper-case forms are rewritten; the query already
                                // returns 'table' and 'view' in lower case, and those pass through
                                // this switch unchanged.
                                case "TABLE":
                                    objectType = "table";
                                    break;

                                case "VIEW":
                                    objectType = "view";
                                    break;
                            }

                            string naturalKeys;
                            // Only a single-column primary key becomes the natural key: "ID" gives
                            // ID, while "ORDER_ID,LINE_NO" contains a comma and gives null, as
                            // does a table without a primary key and every view.
                            if (string.IsNullOrEmpty(pkColumnNames))
                            {
                                naturalKeys = null;
                            }
                            else
                            {
                                if (!pkColumnNames.Contains(","))
                                {
                                    naturalKeys = pkColumnNames;
                                }
                                else
                                {
                                    naturalKeys = null;
                                }
                            }

                            // The constructor arguments are positional; partition is null because
                            // this provider has no partitions, and the remaining optional values
                            // are null with a final true flag.
                            var details = new ObjectDefinition(
                                owner, executionOptions,
                                qualifier,
                                owner2, objectName, objectType,
                                null, // partition
                                callSafeName, naturalKeys,

                                documentation,
                                documentationSource,
                                writeableGroup,
                                creationTime,
                                lastModificationTime,

                                numberOfRows, sizeInKb,
                                isSelectable, isInsertable, isUpdateable, isDeleteable,
                                provenance,
                                version, isValid, isEditionBased,

                                name,
                                null, null, null, null,
                                null, null, null,
                                true
                            );

                            // Entries are keyed by the definition's full qualified name, so
                            // objects with the same name under different owners are kept apart as
                            // long as that name includes the owner.
                            dataContainerMetadata.Add(
                                owner, executionOptions, sqlExecutionStep,
                                details.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                details);
                        }
                        catch (Exception ex)
                        {
                            exceptions.Add(ex);
                        }
                    }

                    if (exceptions.Count > 0)
                    {
                        // All collected row errors are folded into one exception by
                        // ErrorConstants.SimplifyAggregateExceptions and thrown once as the inner
                        // exception of code itgenora009, after every row has been tried.
                        var exceptionToUse = ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, exceptions);

                        throw new DraritixSystemException(owner, executionOptions, "itgenora009", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_gpr_could_not_load_metadata_dot"), null, null, null, exceptionToUse);
                    }
                }
            }
        }



        /// <summary>
        /// In case of Oracle, the post select keyword hint partially depends on the query.
        /// </summary>
        /// <param name="owner">Session owner.</param>
        /// <param name="executionOptions">Execution options set by the user.</param>
        /// <param name="entityFields">Fields of the selected data container.</param>
        /// <param name="queryObject">Query being executed.</param>
        /// <param name="fetchSingle">Fetch single row only?</param>
        /// <returns>'Select' keyword to use.</returns>
        protected override string
            GetPostSelectKeywordHint(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, bool fetchSingle)
        {
            // Hint words are gathered here and wrapped in one optimizer comment at the end; if
            // none are added, the method returns null and no hint is emitted.
            StringBuilder hint = new StringBuilder(16);

            //
            // Ordered hint for single result.
            //
            bool convertSingleFilterToOrdered = false;

            // The ordered hint is considered only when there is exactly one top-level filter group
            // and entity fields are known.
            if (entityFields != null &&
                queryObject.FilterGroups != null &&
                queryObject.FilterGroups.Count == 1)
            {
                var fg = queryObject.FilterGroups[0];

                // A group with nested groups is skipped entirely; only a flat list of simple
                // filters is examined.
                if (fg.FilterGroups == null ||
                    fg.FilterGroups.Count == 0)
                {
                    // Filters are scanned in order and the first one that qualifies ends the scan;
                    // filters with no Field are passed over.
                    foreach (var sf in fg.SimpleFilters)
                    {
                        if (sf.Field != null)
                        {
                            // Reaching a filter whose logical operator is not And ends the scan; a
                            // qualifying filter after it is not considered.
                            if (sf.LogicalOperator != LogicalOperator.And)
                            {
                                break;
                            }

                            // An equality filter on the primary key field qualifies.
                            if (sf.CompareOperator == CompareOperator.Equals &&
                                sf.Field == entityFields.GetPrimaryKeyField(owner, executionOptions))
                            {
                                convertSingleFilterToOrdered = true;
                                break;
                            }

                            // An equality filter on the only natural key field qualifies; with
                            // zero or several natural key fields this test never matches.
                            if (sf.CompareOperator == CompareOperator.Equals)
                            {
                                var naturalKeys = entityFields.GetNaturalKeyFields(owner, executionOptions);
                                if (naturalKeys != null && naturalKeys.Count == 1 &&
                                    sf.Field == naturalKeys[0])
                                {
                                    convertSingleFilterToOrdered = true;
                                    break;
                                }
                            }

                            // A Like filter on the only natural key qualifies when its string
                            // value has at least three characters left after removing every
                            // percent sign: "abc%" leaves 3 and qualifies, "%ab%" leaves 2 and
                            // does not, and a non-string value never qualifies.
                            if (sf.CompareOperator == CompareOperator.Like)
                            {
                                var naturalKeys = entityFields.GetNaturalKeyFields(owner, executionOptions);
                                if (naturalKeys != null && naturalKeys.Count == 1 &&
                                    sf.Field == naturalKeys[0] &&
                                    sf.Value is string valAsString &&
                                    valAsString.Replace("%", "").Length >= 3)
                                {
                                    convertSingleFilterToOrdered = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (convertSingleFilterToOrdered)
            {
                // ordered goes first, so it precedes any first_rows word in the hint.
                hint.AppendSeparated("ordered", " ");
            }

            // A single-row fetch always asks for first_rows without a count, whatever NumberOfRows
            // holds.
            if (fetchSingle)
            {
                hint.AppendSeparated("first_rows", " ");
            }
            else
            {
                // A NumberOfRows of zero means no limit, so no first_rows word is added for it.
                if (queryObject != null &&
                    queryObject.NumberOfRows != 0)
                {
                    // Up to 100 requested rows use plain first_rows; above that the count is
                    // given, so NumberOfRows 250 gives first_rows(250).
                    if (queryObject.NumberOfRows <= 100)
                    {
                        hint.AppendSeparated("first_rows", " ");
                    }
                    else
                    {
                        hint.AppendFormatSeparated("first_rows({0})", " ", queryObject.NumberOfRows);
                    }
                }
            }

            if (hint.Length != 0)
            {
                return StringifyFormat.FormatSafe("/*+ {0} */", hint);
            }

            // Null means no hint; the caller gets no comment text after the select keyword.
            return null;
        }


        /// <summary>
        /// Returns the restriction to apply in the where clause for a maximum number of rows to return.
        /// </summary>
        /// <param name="queryObject">Query to build the filter for.</param>
        /// <param name="allowSampling">Whether to allow sampling in case of big tables.</param>
        /// <param name="needsWhere">Whether the clause should be preceeded by "where". Returns false.</param>
        /// <returns>A restriction.</returns>
        protected override string
            GetWhereRestrictionNumberOfRows(QueryObject queryObject, bool allowSampling, ref bool needsWhere)
        {
            // A restriction is produced only when a row count is set and sampling is allowed;
            // otherwise null is returned and needsWhere is left as it was.
            if (queryObject.NumberOfRows != 0 &&
                allowSampling)
            {
                var sbResult = new StringBuilder(20);

                // The caller's flag decides whether this starts the where clause or extends it.
                if (needsWhere)
                {
                    sbResult.Append("where ");
                    // needsWhere is cleared so any restriction appended after this one begins with
                    // " and " rather than a second "where".
                    needsWhere = false;
                }
                else
                {
                    // The leading space keeps the and from touching the previous condition's text.
                    sbResult.Append(" and ");
                }

                //
                // Limit to the rows up to and including the last requested one.
                //
                sbResult.Append(StringifyFormat.FormatSafe("rownum <= {0}", queryObject.StartIndex + queryObject.NumberOfRows));

                // The limit counts from the first row, so it covers the skipped rows too:
                // StartIndex 10 with NumberOfRows 20 gives "rownum <= 30", and with needsWhere set
                // the whole result is "where rownum <= 30".
                return sbResult.ToString();
            }

            // Null tells the caller there is no row-count condition to add.
            return null;
        }


    }
}
