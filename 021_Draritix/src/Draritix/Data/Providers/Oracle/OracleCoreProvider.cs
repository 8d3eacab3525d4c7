/*
 * Supplies the Oracle dialect for a SQL provider: data-dictionary queries for routine parameters
 * and source text, sample call statements, table and view metadata, optimizer hints and row
 * limits. The routine queries use the bind variables :package_name and :overload, which the
 * matching argument overrides add to the base argument lists, so each query and its argument
 * method must change together. Metadata loading runs one query over tables and views and finds its
 * columns by name. It then fetches unique and foreign keys for all objects once and builds one
 * definition per row. Failing rows are collected and reported together at the end. The hint and
 * row-limit methods shape the SELECT statements the provider generates.
 */
using Draritix.Data;
using Draritix.Basics;
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;

namespace Draritix.Data.Providers.Oracle
{
    /// <summary>
    /// Oracle provider.
    /// </summary>
    public partial class OracleCoreProvider : AnsiSqlProviderBase
    {
        /// <summary>
        /// Sql statement to retrieve all routine parameters after restricted to the 'schema_name' and 'routine_name' parameters.
        /// </summary>
        /// <value>A valid SQL statement to be used in <code>SqlRetrieveColumns</code>.</value>
        override protected string SqlGetNativeRoutineParameters
        {
            // Selects top-level arguments only (data_level 0), in argument order. Both the package
            // filter and the parameter wrap nulls with nvl to chr(0), so a standalone routine with
            // no package matches rows whose package_name is null. A plain equality would never
            // match two nulls. The overload filter does the same with '0'. Position 0 becomes
            // direction 'return'. Other directions are lowercased with the slash removed, so
            // 'IN/OUT' becomes 'inout' and 'IN' becomes 'in'. PL/SQL-only data types report
            // pls_type when one is present.
            get =>
            //
            // Source:
            //
            // 1)https://docs.oracle.com/cd/E11882_01/server.112/e40540/tables.htm#CNCPT014
            //
            // Columns:
            //
            // all_arguments
            // -------------
            // owner             varchar2(128) not null  ... Owner of the argument's object          
            // package_name      varchar2(128)           ... Name of the package containing the argument's procedure/function
            // object_name       varchar2(128) not null  ... Name of the argument's procedure/function
            // overload          varchar2(40)            ... Unique identifier for the procedure's overload
            // subprogram_id     number        not null  ... Unique identifier for the argument's procedure/function
            // argument_name     varchar2(128)           ... Name of the argument (NULL = function return value)
            // argument_name     varchar2(128)           ... Name of the argument (NULL = function return value)
            // position          number        not null  ... Position in the argument list (supports RPC syntax: 0    => function return value, 1    => leftmost argument, 2    => second argument from the left,  etc.)
            // defaulted         varchar2(1)             ... Indicates whether or not the argument has a default value (Y | N)
            // default_value     long                    ... Used in conjunction with defaulted for PL/SQL wrapping (returns the default value as it exists in the SQL trigger)
            // default_length    number                    Used in conjunction with DEFAULTED for PL/SQL wrapping (returns the length of the DEFAULT_VALUE column)
            // in_out            varchar2(9)             ... Direction of the argument (IN, OUT, IN/OUT)
            // data_length       number                  ... Length of the column (in bytes)
            // data_precision    number                  ... Decimal precision for NUMBER;binary precision for FLOAT;binary precision for FLOAT; 0    for DATE or non-scalar type
            // data_scale        number                  ... Digits to the right of the decimal point in a number;0    for DATE or non-scalar type
            // radix             number                  ... Argument radix for a number; 10    for date or non-scalar type
            // char_used         varchar2(1)             ... Indicates whether the column's length in characters (C) or bytes (B)  for VARCHAR2 and CHAR) or   or not applicable (NULL)
            // char_length       number                  ... Length of the character column (in characters)
            // data_type         varchar2(122)           ... Datatype of the column    1)
            // default_type      varchar2(122)             Datatype of the column default default value
            // pls_type          varchar2(128)           ... PL/SQL type
            // character_set_name  varchar2(44)          ... Character set name of the column datatype ( 
            // type_owner        varchar2(128)           ... Owner prefix for types declared in packages
            // type_name         varchar2(128)           ... Name of the type for types declared in packages (or columns of this type for anonymous collections)
            // type_subname      varchar2(128)           ... Name of the subtype for types declared in packages
            // type_link         varchar2(128)           ... Name of database link to type
            // type_object_type  varchar2(10)            ... Type of object (TYPE, PACKAGE, PROCEDURE, FUNCTION)
            // 1 Except for the %TYPE and %ROWTYPE datatypes, the type of argument or return type is given from most specific to least specific:   basic,   referential,   underlying  . If the type is a referential type, its declared type name is given (for example,   REF EMPLOYEE_T). Otherwise, if the type name is printable, it is given along with an owner and package name if applicable (for example,   ORDER_MGMT.LINE_ITEM_T). If none of the preceding conditions are satisfied, the argument type is either   %TYPE or a recursive type name. 
@"select /* itgenora813 */ arg.argument_name parameter_name
,      case
       when arg.data_type like 'PL/SQL%'
            and arg.pls_type is not null
       then arg.pls_type
       else arg.data_type
       end                data_type
,      arg.char_length    character_maximum_length
,      case
       when arg.position = 0
       then 'return'
       else replace(lower(arg.in_out), '/', '')
       end                direction
,      arg.position       position
,      arg.defaulted      has_default
,      arg.overload       overload
from   all_arguments arg
where  arg.owner       = :schema_name
and    nvl(arg.package_name, chr(0)) = nvl(:package_name, chr(0))
and    arg.object_name = :routine_name
and    arg.data_level  = 0
and    nvl(arg.overload, '0') = nvl(:overload, '0')
order
by     arg.position
";
        }

        /// <summary>
        /// Extends the base bind list with the two extra variables the parameter query expects. The
        /// query also binds :schema_name and :routine_name, which are not added here.
        /// </summary>
        protected override ParameterList GetNativeRoutineParameterArguments(
            GlobalState owner,
            ExecutionOptions executionOptions,
            NativeRoutine routine)
        {
            var resultSetList =
                base.GetNativeRoutineParameterArguments(owner, executionOptions, routine);

            // The name must equal the bind variable :package_name in the query. A null PackageName
            // is folded to chr(0) by the query, so a standalone routine still matches.
            resultSetList.Add(owner, executionOptions, "package_name", "string", routine.PackageName);
            // A null Overload is folded to '0' by the query, so it matches rows whose overload
            // column is null.
            resultSetList.Add(owner, executionOptions, "overload", "string", routine.Overload);

            return resultSetList;
        }

        /// <summary>
        /// Returns the package specification lines in line order, so concatenating the rows
        /// rebuilds the text. nvl uses the package name when there is one, otherwise the routine
        /// name. Because only type 'PACKAGE' is accepted, a standalone routine yields rows only if
        /// a package of the same name exists.
        /// </summary>
        protected override string SqlGetNativeRoutineSpecificationSource
        {
            get =>
@"select /* itgenora814 */ src.text source_line
from   all_source src
where  src.owner = :schema_name
and    src.name  = nvl(:package_name, :routine_name)
and    src.type  = 'PACKAGE'
order
by     src.line
";
        }

        /// <summary>
        /// Same lookup as the specification query, but it accepts a package body or a standalone
        /// procedure or function. A packaged routine therefore reads the whole package body, and a
        /// standalone routine reads its own source.
        /// </summary>
        protected override string SqlGetNativeRoutineBodySource
        {
            get =>
@"select /* itgenora815 */ src.text source_line
from   all_source src
where  src.owner = :schema_name
and    src.name  = nvl(:package_name, :routine_name)
and    src.type in ('PACKAGE BODY', 'PROCEDURE', 'FUNCTION')
order
by     src.line
";
        }

        /// <summary>
        /// Only :package_name is added here. The source queries select whole objects, so they have
        /// no overload filter.
        /// </summary>
        protected override ParameterList GetNativeRoutineSourceArguments(
            GlobalState owner,
            ExecutionOptions executionOptions,
            NativeRoutine routine)
        {
            var resultSetList =
                base.GetNativeRoutineSourceArguments(owner, executionOptions, routine);

            resultSetList.Add(owner, executionOptions, "package_name", "string", routine.PackageName);

            return resultSetList;
        }

        /// <summary>
        /// Builds a statement a user could run to call the routine. Placeholders for its arguments
        /// come from the base helper.
        /// </summary>
        public override string GetNativeRoutineSampleStatement(
           GlobalState owner,
           ExecutionOptions executionOptions,
           SqlExecutionStep? sqlExecutionStep,
           NativeRoutine routine)
        {
            // A package cannot be called as a unit, so only its qualified name is returned. The
            // comparison is case-sensitive against the lowercase literal.
            if (routine.ObjectType == "package")
            {
                return
                    routine.QualifiedName;
            }

            var argumentPlaceholders =
                GetNativeRoutineArgumentPlaceholders(owner, executionOptions, sqlExecutionStep, routine);

            // A function is called through a select from dual. For example, QualifiedName "HR.PAY"
            // with placeholders ":a, :b" gives "select HR.PAY(:a, :b)" followed by a new line and
            // "from   dual". Any other type is wrapped in an anonymous begin ... end; block, which
            // suits procedures because they return no value.
            return
                routine.ObjectType == "function"
                ? $"select {routine.QualifiedName}({argumentPlaceholders}){Environment.NewLine}from   dual"
                : $"begin{Environment.NewLine}  {routine.QualifiedName}({argumentPlaceholders});{Environment.NewLine}end;";
        }

        /// <summary>
        /// Adds one ObjectDefinition per Oracle table and view to dataContainerMetadata. The
        /// definition includes row counts, validity, primary, unique and foreign keys. The catalog
        /// query runs first, then columns are found by name, then keys are fetched for all objects
        /// at once, and then rows are converted one by one.
        /// </summary>
        protected override void RegisterDataContainerMetadata(
            GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IConnection? connection,
            DataContainerMetadata? dataContainerMetadata)
        {
            // The base registration runs first. The Oracle-specific entries are added after it
            // into the same container.
            base.RegisterDataContainerMetadata(
                owner,
                executionOptions,
                sqlExecutionStep,
                connection,
                dataContainerMetadata);

            // Without a connection nothing can be queried, so only the base registration takes
            // effect.
            if (connection != null)
            {
                // The tables branch skips dropped and secondary tables and internal names such as
                // recycle-bin, LOB, IOT overflow, export and import, and snapshot-log tables. It
                // lists primary key columns comma-separated in key order and flags the key as
                // enforced only when it is enabled, validated and not deferrable. num_rows comes
                // from optimizer statistics. call_safe_name is the bare name when the current user
                // owns the object or has a private synonym of that name pointing to it; otherwise
                // it is owner.name.
                const string SQL_GET_SHARED_TABLES =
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
  ,      ( select max
                  ( case
                    when cst.status     = 'ENABLED'
                    and  cst.validated  = 'VALIDATED'
                    and  cst.deferrable = 'NOT DEFERRABLE'
                    then 'Y'
                    else 'N'
                    end
                  )
           from   all_constraints cst
           where  cst.owner           = tbe.owner
           and    cst.table_name      = tbe.table_name
           and    cst.constraint_type = 'P'
         )
         pk_enforced_flag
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
  ,      null
         pk_enforced_flag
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
,      t.pk_enforced_flag
from   tables_and_views t
left
outer
join  user_synonyms s
on    s.synonym_name = t.object_name
and   s.table_owner  = t.owner
and   s.table_name   = t.object_name
";

                // Runs the catalog query with no bind arguments. "all_tables" is the label passed
                // for this retrieval.
                ResultSet potentialTables =
                    RetrieveSimpleResultSet(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        connection,
                        SQL_GET_SHARED_TABLES,
                        null,
                        "all_tables");

                // A null result set registers nothing beyond the base entries.
                if (potentialTables != null)
                {
                    // Failures are gathered per row so that one bad row does not stop the others
                    // from loading.
                    List<Exception> exceptions = new List<Exception>();

                    // -1 means the column was not found. The check after the loop relies on this
                    // value.
                    var ownerIndex         = -1;
                    var tableNameIndex     = -1;
                    var tableTypeIndex     = -1;
                    var callSafeIndex      = -1;
                    var documentationIndex = -1;
                    var numRowsIndex       = -1;
                    var sizeKbIndex        = -1;
                    var validFlagIndex     = -1;
                    var pkColumnNamesIndex = -1;
                    var pkEnforcedIndex    = -1;
                    // The names are matched in upper case because Oracle reports unquoted column
                    // aliases in upper case. A renamed alias in the query must be renamed here as
                    // well.
                    for (int i = 0; i < potentialTables.Fields.Count; i++)
                    {
                        switch (potentialTables.Fields[i].Name)
                        {
                            case "OWNER":               ownerIndex         = i; break;
                            case "OBJECT_NAME":         tableNameIndex     = i; break;
                            case "OBJECT_TYPE":         tableTypeIndex     = i; break;
                            case "CALL_SAFE_NAME":      callSafeIndex      = i; break;
                            case "DOCUMENTATION":       documentationIndex = i; break;
                            case "NUM_ROWS":            numRowsIndex       = i; break;
                            case "SIZE_KB":             sizeKbIndex        = i; break;
                            case "VALID_FLAG":          validFlagIndex     = i; break;
                            case "PK_COLUMN_NAMES":     pkColumnNamesIndex = i; break;
                            case "PK_ENFORCED_FLAG":    pkEnforcedIndex    = i; break;
                        }
                    }

                    // All ten columns must be present. Otherwise the row indexing below would read
                    // the wrong or missing positions, so loading stops with an error.
                    if (
                        ownerIndex         == -1 ||
                        tableNameIndex     == -1 ||
                        tableTypeIndex     == -1 ||
                        numRowsIndex       == -1 ||
                        sizeKbIndex        == -1 ||
                        validFlagIndex     == -1 ||
                        pkColumnNamesIndex == -1 ||
                        pkEnforcedIndex    == -1 ||
                        callSafeIndex      == -1 ||
                        documentationIndex == -1)
                    {
                        // The translated message is formatted with the name of the operation so
                        // that it can be found in logs.
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenora708",
                            Draritix.Basics.StringifyFormat.FormatSafe(
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cannot_find_all_fields_in_query"),
                                "GetDataContainerMetadata"));
                    }

                    // The key query is passed as a delegate, and RetrieveUniqueKeys decides when
                    // to run it. The first branch lists primary and unique constraints of
                    // non-Oracle-maintained owners. A constraint counts as enforced only if it is
                    // enabled, validated and not deferrable, and its index is valid. An index with
                    // status 'N/A' also counts if it has no unusable partition or subpartition.
                    // The second branch adds unique normal indexes on tables that back no primary
                    // or unique constraint, marked non-primary and enforced. union all matches the
                    // branches by position, so the column order must stay aligned.
                    var uniqueKeysByObject =
                        OracleProviderUtility.RetrieveUniqueKeys(
                            owner,
                            executionOptions,
                            DataContainerAlias,
                            () => RetrieveSimpleResultSet(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                connection,
                                @"select /* itgenora860 */ cst.owner
,      cst.table_name
,      cst.constraint_name key_name
,      case
       when cst.constraint_type = 'P'
       then 'Y'
       else 'N'
       end
       primary_key_flag
,      ccn.position key_position
,      col.column_name
,      case
       when cst.status     = 'ENABLED'
       and  cst.validated  = 'VALIDATED'
       and  cst.deferrable = 'NOT DEFERRABLE'
       and  ( idx.status = 'VALID'
         or
         ( idx.status = 'N/A'
           and not exists
               ( select 1
                 from   all_ind_partitions ipn
                 where  ipn.index_owner = idx.owner
                 and    ipn.index_name  = idx.index_name
                 and    ipn.status      = 'UNUSABLE'
               )
           and not exists
               ( select 1
                 from   all_ind_subpartitions isp
                 where  isp.index_owner = idx.owner
                 and    isp.index_name  = idx.index_name
                 and    isp.status      = 'UNUSABLE'
               )
         )
       )
       then 'Y'
       else 'N'
       end
       enforced_flag
,      null key_column_count
from   all_constraints cst
join   all_cons_columns ccn
on     ccn.owner           = cst.owner
and    ccn.constraint_name = cst.constraint_name
left
outer
join   all_indexes idx
on     idx.owner           = cst.index_owner
and    idx.index_name      = cst.index_name
left
outer
join   all_tab_columns col
on     col.owner           = ccn.owner
and    col.table_name      = ccn.table_name
and    col.column_name     = ccn.column_name
where  cst.constraint_type in ('P', 'U')
and    cst.owner in
       ( select usr.username
         from   all_users usr
         where  usr.oracle_maintained = 'N'
       )
union
all
select idx.table_owner
,      idx.table_name
,      idx.index_name
,      'N'
,      icn.column_position
,      col.column_name
,      'Y'
,      null
from   all_indexes idx
join   all_ind_columns icn
on     icn.index_owner     = idx.owner
and    icn.index_name      = idx.index_name
left
outer
join   all_tab_columns col
on     col.owner           = icn.table_owner
and    col.table_name      = icn.table_name
and    col.column_name     = icn.column_name
where  idx.uniqueness      = 'UNIQUE'
and    idx.index_type in ('NORMAL', 'NORMAL/REV')
and    idx.table_type      = 'TABLE'
and    ( idx.status = 'VALID'
         or
         ( idx.status = 'N/A'
           and not exists
               ( select 1
                 from   all_ind_partitions ipn
                 where  ipn.index_owner = idx.owner
                 and    ipn.index_name  = idx.index_name
                 and    ipn.status      = 'UNUSABLE'
               )
           and not exists
               ( select 1
                 from   all_ind_subpartitions isp
                 where  isp.index_owner = idx.owner
                 and    isp.index_name  = idx.index_name
                 and    isp.status      = 'UNUSABLE'
               )
         )
       )
and    idx.table_owner in
       ( select usr.username
         from   all_users usr
         where  usr.oracle_maintained = 'N'
       )
and    not exists
       ( select 1
         from   all_constraints cst
         where  cst.index_owner     = idx.owner
         and    cst.index_name      = idx.index_name
         and    cst.constraint_type in ('P', 'U')
       )
",
                                null,
                                "all_constraints"));

                    // The foreign keys are resolved against the unique keys found above. The
                    // delegate runs whatever SQL text the utility passes to it on the same
                    // connection.
                    var foreignKeysByObject =
                        OracleProviderUtility.RetrieveForeignKeys(
                            owner,
                            executionOptions,
                            DataContainerAlias,
                            uniqueKeysByObject,
                            sqlStatement => RetrieveSimpleResultSet(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                connection,
                                sqlStatement,
                                null,
                                "all_constraints"));

                    // Each row is one table or view. An exception inside the try is recorded and
                    // the loop goes on.
                    foreach (ISparseArray tableRow in potentialTables.Data)
                    {
                        try
                        {
                            // Several properties are fixed for every Oracle object: species,
                            // descriptions, dates and parent segments are null, and the create,
                            // select, update and delete flags are true.
                            string? species = null;
                            var ownerAsValue = tableRow[ownerIndex];
                            var tableName = tableRow[tableNameIndex];
                            string? tableOwner =
                                DataBasicUtility.ConvertToString(owner, executionOptions, ownerAsValue);
                            string? objectName =
                                DataBasicUtility.ConvertToString(owner, executionOptions, tableName);
                            string? tableType =
                                DataBasicUtility.ConvertToString(owner, executionOptions, tableRow[tableTypeIndex]);
                            string? callSafe =
                                DataBasicUtility.ConvertToString(owner, executionOptions, tableRow[callSafeIndex]);
                            string? documentation =
                                DataBasicUtility.ConvertToString(owner, executionOptions, tableRow[documentationIndex]);
                            string? shortDescription =
                                null;
                            string? description =
                                null;
                            DateTime? modificationDate =
                                null;
                            DateTime? creationDate =
                                null;
                            var numberOfRows =
                                DataUtility.ConvertToLong(owner, executionOptions, tableRow[numRowsIndex]);
                            // The size is reported in kilobytes and stored in bytes: 4 becomes
                            // 4096. A null size stays null instead of being multiplied.
                            var estimatedSize =
                                DataUtility.ConvertToLong(owner, executionOptions, tableRow[sizeKbIndex]) is { } oSz ? oSz * 1024L : (long?)null;
                            var supportsCreate =
                                true;
                            var supportsSelect =
                                true;
                            var supportsUpdate =
                                true;
                            var supportsDelete =
                                true;
                            string? qualifiedNameParent =
                                null;
                            string? qualifiedNameAccessSegment =
                                null;
                            var isValid =
                                DataUtility.ConvertToBoolean(owner, executionOptions, tableRow[validFlagIndex]);
                            var hasLatestMetadata =
                                true;
                            // Owner and name are joined with a hyphen: owner "HR" and object "EMP"
                            // give "HR-EMP".
                            string? qualifiedName =
                                $"{tableOwner}-{objectName}";

                            // Uppercase type names are turned into lowercase. The catalog query
                            // already emits 'table' and 'view', which match neither case and pass
                            // through unchanged.
                            switch (tableType)
                            {
                                case "TABLE":
                                    tableType = "table";
                                    break;
                                case "VIEW":
                                    tableType = "view";
                                    break;
                            }

                            // This holds the comma-separated primary key columns from listagg, or
                            // nothing when the table has no primary key.
                            var pkColumnNames =
                                DataBasicUtility.ConvertToString(owner, executionOptions, tableRow[pkColumnNamesIndex]);

                            // Only a single-column key gets a name: "ID" stays "ID". "A,B" gives
                            // null, and so do null and empty values.
                            var primaryKeyName =
                                !String.IsNullOrEmpty(pkColumnNames) && !pkColumnNames.Contains(",") ? pkColumnNames : null;

                            // Picks this owner's and name's entries from the unique keys fetched
                            // once for all objects.
                            var tableUniqueKeys =
                                CatalogUniqueKeyUtility.GetUniqueKeysOfObject(
                                    uniqueKeysByObject,
                                    tableOwner,
                                    objectName);

                            var tableDefinition =
                                new ObjectDefinition(
                                    owner,
                                    executionOptions,
                                    species,
                                    tableOwner!,
                                    objectName!,
                                    tableType!,
                                    null,
                                    callSafe,
                                    primaryKeyName,
                                    documentation,
                                    shortDescription,
                                    description,
                                    modificationDate,
                                    creationDate,
                                    numberOfRows,
                                    estimatedSize,
                                    supportsCreate,
                                    supportsSelect,
                                    supportsUpdate,
                                    supportsDelete,
                                    qualifiedNameParent,
                                    qualifiedNameAccessSegment,
                                    isValid,
                                    hasLatestMetadata,
                                    qualifiedName,
                                    staticAverageAccessLatencyMs: GenericProvider.STATIC_AVG_LATENCY_MS,
                                    staticAverageFullScanRowsPerMinute: GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                                    staticAveragePointQueryRowsPerMinute: GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                                    staticAverageWriteRowsPerMinute: GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                                    tableFunctionParameterList: null)
                                    {
                                        // The guarantee is derived from the single-column name and
                                        // the enforced flag. Composite primary key fields are
                                        // looked up among the unique keys only when no
                                        // single-column name exists.
                                        PrimaryKeyGuarantee =
                                            OracleProviderUtility.GetPrimaryKeyGuarantee(
                                                owner,
                                                executionOptions,
                                                primaryKeyName,
                                                tableRow[pkEnforcedIndex]),
                                        UniqueKeys =
                                            tableUniqueKeys,
                                        ForeignKeys =
                                            CatalogForeignKeyUtility.GetForeignKeysOfObject(
                                                foreignKeysByObject,
                                                tableOwner,
                                                objectName),
                                        CompositePrimaryKeyFields =
                                            primaryKeyName == null
                                                ? CatalogUniqueKeyUtility.GetCompositePrimaryKeyFields(tableUniqueKeys)
                                                : null
                                    };

                            // Entries are keyed by the definition's full qualified name. Two rows
                            // that give the same name reach Add with the same key.
                            dataContainerMetadata.Add(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                tableDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                tableDefinition);
                        }
                        catch (Exception exceptionCaught)
                        {
                            // The failure is kept, and processing continues with the next row.
                            exceptions.Add(exceptionCaught);
                        }
                    }

                    // After every row has been tried, the collected failures are simplified into
                    // one exception. That exception is raised as the inner cause of a translated
                    // load-failure error.
                    if (exceptions.Count != 0)
                    {
                       Exception exceptionToThrow =
                            ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, exceptions);

                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenora709",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_gpr_could_not_load_metadata_dot"),
                            innerException: exceptionToThrow);
                    }
                }
            }
        }

        /// <summary>
        /// Builds an Oracle optimizer hint placed after SELECT, or returns null when no hint
        /// applies. The hint 'ordered' is chosen only when entity fields are known and there is
        /// exactly one top-level filter group with no nested groups. A simple filter must also hit
        /// a key: equality on the primary key, equality on a single-column natural key, or LIKE on
        /// that natural key.
        /// </summary>
        protected override string? GetPostSelectKeywordHint(
            GlobalState owner,
            ExecutionOptions executionOptions,
            EntityFieldCollection? entityFields,
            QueryObject queryObject,
            bool fetchSingle)
        {
            var sb = new StringBuilder(16);

            bool usePerfectIndex = false;

            if (entityFields != null)
            if (queryObject.FilterGroups != null && queryObject.FilterGroups.Count == 1)
            {
                var filterGroup = queryObject.FilterGroups[0];
                if (filterGroup.FilterGroups == null || filterGroup.FilterGroups.Count == 0)
                {
                    // Filters are read in order. Those without a Field are passed over, and the
                    // first one whose logical operator is not And ends the scan with no hint from
                    // this loop.
                    foreach (var simpleFilter in filterGroup.SimpleFilters)
                    {
                        if (simpleFilter.Field != null)
                        {
                            if (simpleFilter.LogicalOperator != LogicalOperator.And)
                            {
                                break;
                            }

                            if (simpleFilter.CompareOperator == CompareOperator.Equals
                                &&
                                simpleFilter.Field == entityFields.GetPrimaryKeyField(owner, executionOptions))
                            {
                                usePerfectIndex = true;
                                break;
                            }

                            if (simpleFilter.CompareOperator == CompareOperator.Equals)
                            {
                                var naturalKeyFields =
                                    entityFields.GetNaturalKeyFields(owner, executionOptions);

                                if (naturalKeyFields != null && naturalKeyFields.Count == 1
                                    &&
                                    simpleFilter.Field == naturalKeyFields[0])
                                {
                                    usePerfectIndex = true;
                                    break;
                                }
                            }

                            // A LIKE qualifies only when its string value keeps at least 3
                            // characters after every % is removed. "ab%c" becomes "abc" and
                            // qualifies, while "%ab%" becomes "ab" and does not.
                            if (simpleFilter.CompareOperator == CompareOperator.Like)
                            {
                                var naturalKeyFields =
                                    entityFields.GetNaturalKeyFields(owner, executionOptions);

                                if (naturalKeyFields != null && naturalKeyFields.Count == 1
                                    &&
                                    simpleFilter.Field == naturalKeyFields[0]
                                    &&
                                    simpleFilter.Value is string svLike
                                    && svLike.Replace("%", null).Length >= 3)
                                {
                                    usePerfectIndex = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (usePerfectIndex)
            {
                sb.AppendSeparated("ordered", " ");
            }

            // A single-row fetch always gets first_rows. Otherwise a row limit from 1 to 100 gets
            // plain first_rows, and a larger limit passes the count: 500 gives first_rows(500). A
            // limit of 0 adds nothing.
            if (fetchSingle)
            {
                sb.AppendSeparated("first_rows", " ");
            }
            else if
                (queryObject != null
                 &&
                 queryObject.NumberOfRows != 0
                )
            {
                if (queryObject.NumberOfRows <= 100)
                {
                    sb.AppendSeparated("first_rows", " ");
                }
                else
                {
                    sb.AppendFormatSeparated("first_rows({0})", " ", queryObject.NumberOfRows);
                }
            }

            if (sb.Length != 0)
            {
                return Draritix.Basics.StringifyFormat.FormatSafe("/*+ {0} */", sb);
            }

            return null;
        }

        /// <summary>
        /// Returns a rownum limit clause only when sampling is allowed and a row count is set.
        /// Otherwise it returns null and leaves needsWhere untouched.
        /// </summary>
        protected override string? GetWhereRestrictionNumberOfRows(
            QueryObject queryObject,
            bool allowSampling,
            ref bool needsWhere)
        {
            if (queryObject.NumberOfRows != 0 & allowSampling)
            {
                var sbClause = new StringBuilder(20);

                // The first restriction opens the WHERE clause. Clearing needsWhere through the
                // ref parameter tells the caller that later restrictions must join with and.
                if (needsWhere)
                {
                    sbClause.Append("where ");
                    needsWhere = false;
                }
                else
                {
                    sbClause.Append(" and ");
                }

                // rownum counts from 1, and the limit covers the skipped rows as well as the page.
                // StartIndex 20 with NumberOfRows 10 gives rownum <= 30, so the first StartIndex
                // rows are still part of the result.
                sbClause.Append(
                    Draritix.Basics.StringifyFormat.FormatSafe(
                        "rownum <= {0}",
                        queryObject.StartIndex + queryObject.NumberOfRows));

                return sbClause.ToString();
            }

            return null;
        }
    }
}
