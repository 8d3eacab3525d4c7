/*
 * Provides the Oracle-specific parts of a SQL data provider. It loads the catalog of tables and
 * views from the Oracle data dictionary into the shared data container metadata, and it reads
 * column metadata through the ADO.NET "Columns" schema collection, mapping each Oracle type to a
 * .NET type name. It also builds optimizer hint comments and a rownum limit for generated SELECT
 * statements, and it prepares action commands with parameters, the active transaction and fetch
 * sizes. GetObjectMetadata consults the container metadata that RegisterDataContainerMetadata
 * fills. When an object is missing there, it adds a minimal definition so that later lookups find
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Data.Windows.Providers.Oracle
{

  /// <summary>
  /// Data provider for Oracle.
  /// </summary>
  public partial class OracleProvider
    : AnsiSqlProviderBaseAutoResolve
  {

    /// <summary>
    /// Register the tables and views of <seealso cref="DataContainerMetadata"/>.
    /// </summary>
    /// <param name="owner">GlobalState muxer.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="sqlExecutionStep">Active SQL execution plan step.</param>
    /// <param name="connection">Connection for which to register the tables.</param>
    /// <param name="dataContainerMetadata">Registered native container definitions.</param>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
      // Runs the base registration first so that its entries exist even when the Oracle catalog
      // cannot be queried.
      base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

      // Without a connection the dictionary cannot be read, so only what the base class registered
      // remains.
      if (connection is null)
      {
        return;
      }

      // Returns one row per table or view of every owner visible to the session. call_safe_name is
      // the bare object name when the session user owns the object or when a private synonym of
      // the same name points to it; otherwise it is OWNER.NAME, for example HR.EMPLOYEES for a
      // table in HR seen from another user. pk_column_names joins the primary key columns in key
      // order with commas. Tables matching the LIKE patterns are excluded, and views carry no row
      // count, validity or key.
      const string catalogSql = @"with /* itgenora803 */ tables_and_views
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
";

      // These must match the upper-cased column aliases that Oracle reports for the query above,
      // because fields are located by name and not by position.
      const string CaptionOwner = "OWNER";
      const string CaptionObjectName = "OBJECT_NAME";
      const string CaptionObjectType = "OBJECT_TYPE";
      const string CaptionCallSafeName = "CALL_SAFE_NAME";
      const string CaptionDocumentation = "DOCUMENTATION";
      const string CaptionNumRows = "NUM_ROWS";
      const string CaptionSizeKb = "SIZE_KB";
      const string CaptionValidFlag = "VALID_FLAG";
      const string CaptionNaturalKeyFields = "PK_COLUMN_NAMES";

      // Executes the catalog query. A null result set ends registration without adding any Oracle
      // objects.
      ResultSet? resultSet =
        RetrieveSimpleResultSet(
          owner, executionOptions, sqlExecutionStep, connection,
          catalogSql, null, "all_tables");

      if (resultSet is null)
      {
        return;
      }

      // Per-row failures are collected here so that one bad row does not stop the remaining
      // objects from being registered.
      List<Exception> exceptions = new List<Exception>();

      // Each index stays -1 until the matching field name is found in the result set.
      int ownerFieldIndex = -1;
      int objectNameFieldIndex = -1;
      int objectTypeFieldIndex = -1;
      int callSafeNameFieldIndex = -1;
      int documentationFieldIndex = -1;
      int numberOfRowsFieldIndex = -1;
      int sizeKbFieldIndex = -1;
      int validFlagFieldIndex = -1;
      int naturalKeyFieldsFieldIndex = -1;

      // Maps each expected caption to its ordinal. Unknown field names are ignored, and if a name
      // occurs twice, the last occurrence wins.
      for (int columnIndex = 0; columnIndex < resultSet.Fields.Count; columnIndex++)
      {
        ResultSetField field = resultSet.Fields[columnIndex];

        switch (field.Name)
        {
          case CaptionOwner:

            ownerFieldIndex = columnIndex;
            break;

          case CaptionObjectName:

            objectNameFieldIndex = columnIndex;
            break;

          case CaptionObjectType:

            objectTypeFieldIndex = columnIndex;
            break;

          case CaptionCallSafeName:

            callSafeNameFieldIndex = columnIndex;
            break;

          case CaptionDocumentation:

            documentationFieldIndex = columnIndex;
            break;

          case CaptionNumRows:

            numberOfRowsFieldIndex = columnIndex;
            break;

          case CaptionSizeKb:

            sizeKbFieldIndex = columnIndex;
            break;

          case CaptionValidFlag:

            validFlagFieldIndex = columnIndex;
            break;

          case CaptionNaturalKeyFields:

            naturalKeyFieldsFieldIndex = columnIndex;
            break;
        }
      }

      // All nine columns are required. If any one is missing, nothing is registered and a
      // translated system error names the failing operation.
      if (ownerFieldIndex == -1
          || objectNameFieldIndex == -1
          || objectTypeFieldIndex == -1
          || callSafeNameFieldIndex == -1
          || documentationFieldIndex == -1
          || numberOfRowsFieldIndex == -1
          || sizeKbFieldIndex == -1
          || validFlagFieldIndex == -1
          || naturalKeyFieldsFieldIndex == -1)
      {
        throw
          new DraritixSystemException(
            owner, executionOptions,
            "itgenora001",
            StringifyFormat.FormatSafe(
              Helpers.Translations.GetTranslationOfKey(
                owner, executionOptions, "fenladex_cannot_find_all_fields_in_query"), "GetDataContainerMetadata"));
      }

      // Rows are handled one by one, and every definition that builds without error is added right
      // away, even if a later row fails.
      foreach (ISparseArray theData in resultSet.Data)
      {
        try
        {
          ////////////////////////////
          // Mandatory fields.
          ////////////////////////////
          string? catalogName = null;
          // Owner, name and type come straight from the dictionary row, so the schema name is the
          // Oracle owner and no catalog name is used.
          string schemaName = DataBasicUtility.ConvertToString(owner, executionOptions, theData[ownerFieldIndex]);
          string objectName = DataBasicUtility.ConvertToString(owner, executionOptions, theData[objectNameFieldIndex]);
          string objectType = DataBasicUtility.ConvertToString(owner, executionOptions, theData[objectTypeFieldIndex]);
          // May be null when the value read from the row is null. The query always selects null
          // for documentation.
          string? callSafeName = DataBasicUtility.ConvertToString(owner, executionOptions, theData[callSafeNameFieldIndex]);
          string? documentation = DataBasicUtility.ConvertToString(owner, executionOptions, theData[documentationFieldIndex]);
          string? dataManagementType = null;
          string? master = null;
          DateTime? lastChangedTimestamp = null;
          DateTime? metadataCachedTimestamp = null;
          // num_rows is the optimizer statistic and stays null for views and for tables without
          // statistics.
          long? numberOfRows = DataUtility.ConvertToLong(owner, executionOptions, theData[numberOfRowsFieldIndex]);
          // Lifted arithmetic keeps a null size null. A value of 5 kilobytes would become 5120
          // bytes.
          long? size = DataUtility.ConvertToLong(owner, executionOptions, theData[sizeKbFieldIndex]) * 1024;
          bool canSelect = true;
          bool canInsert = true;
          bool canUpdate = true;
          bool canDelete = true;
          string? deletabilityComments = null;
          string? updatabilityComments = null;
          // valid_flag is Y or N for tables and null for views, so views get a null validity.
          bool? valid = DataUtility.ConvertToBoolean(owner, executionOptions, theData[validFlagFieldIndex]);
          bool includeInUserInterface = true;
          string? naturalKeyFields = DataBasicUtility.ConvertToString(owner, executionOptions, theData[naturalKeyFieldsFieldIndex]);

          ////////////////////////////
          // Derived 
          ////////////////////////////
          string schemaSafeName = schemaName + "-" + objectName;

          // Uppercase TABLE or VIEW is folded to lowercase. The query already yields lowercase
          // values, which pass through unchanged, as does any other value.
          switch (objectType)
          {
            case "TABLE":

              objectType = "table";

              break;

            case "VIEW":

              objectType = "view";

              break;
          }

          string? naturalKeyFieldsToUse;

          // Only a single-column primary key is used as the natural key. For example, "ID" is
          // kept, while "ORDER_ID,LINE_NO" (a composite key) or an empty value gives null.
          if (!String.IsNullOrEmpty(naturalKeyFields))
          {
            if (!naturalKeyFields.Contains(","))
            {
              // Simple natural key encountered.
              naturalKeyFieldsToUse = naturalKeyFields;
            }
            else
            {
              naturalKeyFieldsToUse = null;
            }
          }
          else
          {
            naturalKeyFieldsToUse = null;
          }

          // Every catalog object is treated as selectable, insertable, updatable and deletable,
          // and is shown in the user interface. The schema safe name joins owner and name with a
          // dash, for example HR-EMPLOYEES.
          ObjectDefinition od =
            new ObjectDefinition(
              owner,
              executionOptions,
              catalogName,
              schemaName,
              objectName,
              objectType,
              null,
              callSafeName,
              naturalKeyFieldsToUse,
              documentation,
              dataManagementType,
              master,
              lastChangedTimestamp,
              metadataCachedTimestamp,
              numberOfRows,
              size,
              canSelect,
              canInsert,
              canUpdate,
              canDelete,
              deletabilityComments,
              updatabilityComments,
              valid,
              includeInUserInterface,
              schemaSafeName);

          // The fully qualified name of the definition is the key under which later lookups find
          // this object.
          dataContainerMetadata.Add(
            owner,
            executionOptions,
            sqlExecutionStep,
            od.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
            od);
        }
        catch (Exception ex)
        {
          exceptions.Add(ex);
        }
      }

      // After all rows are processed, the collected failures are simplified into one inner
      // exception and raised as a single load error. The successfully added objects stay
      // registered.
      if (exceptions.Count != 0)
      {
        Exception exception = ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, exceptions);

        throw
          new DraritixSystemException(
            owner, executionOptions,
            "itgenora009",
            Helpers.Translations.GetTranslationOfKey(
              owner, executionOptions, "fenladex_gpr_could_not_load_metadata_dot"),
            null, null, null,
            exception);
      }
    }

    /// <summary>
    /// Retrieve a keyword hint for the <code>SELECT</code> statement.
    /// </summary>
    /// <param name="owner">The muxer.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="entityFields">Database columns. May be null for aggregate. </param>
    /// <param name="queryObject">Query object.</param>
    /// <param name="fetchSingle">True if single value should be returned.</param>
    /// <returns>Keyword, may be null.</returns>
    protected override string? GetPostSelectKeywordHint(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection? entityFields, QueryObject queryObject, bool fetchSingle)
    {
      StringBuilder sb = new StringBuilder(16);

      // Check for predicate on primary key.
      bool orderedHint = false;

      // The ordered hint is only considered for a single filter group without nested groups, and
      // only when the entity fields are known.
      if (entityFields is not null && queryObject.FilterGroups is not null && queryObject.FilterGroups.Count == 1)
      {
        FilterGroup filterGroup = queryObject.FilterGroups[0];

        if (filterGroup.FilterGroups is null || filterGroup.FilterGroups.Count == 0)
        {
          foreach (
            SimpleFilter simpleFilter
            in filterGroup.SimpleFilters)
          {
            if (simpleFilter.Field is not null)
            {
              // The scan stops at the first field filter that is combined with a logical operator,
              // so only a leading run of plain conditions can trigger the hint.
              if (simpleFilter.LogicalOperator != LogicalOperator.None)
              {
                break;
              }

              // An equality on the primary key field is enough for the hint.
              if (simpleFilter.CompareOperator == CompareOperator.Equals
                  && simpleFilter.Field == entityFields.GetPrimaryKeyField(owner, executionOptions))
              {
                // PK = literal.
                orderedHint = true;

                break;
              }
              else if (simpleFilter.CompareOperator == CompareOperator.Equals)
              {
                // Column = value.
                DatabaseColumnList? naturalKeyFields = entityFields.GetNaturalKeyFields(owner, executionOptions);

                // An equality on the only natural key field also qualifies. With a composite
                // natural key, no hint is given.
                if (naturalKeyFields is not null && naturalKeyFields.Count == 1 && simpleFilter.Field == naturalKeyFields[0])
                {
                  orderedHint = true;

                  break;
                }
              }
              else if (simpleFilter.CompareOperator == CompareOperator.Like)
              {
                // Column like 'literal%'
                DatabaseColumnList? naturalKeyFields = entityFields.GetNaturalKeyFields(owner, executionOptions);

                // A LIKE on the single natural key field qualifies only when the pattern keeps at
                // least three characters after removing % signs. For example, "ABC%" qualifies,
                // but "AB%" gives 2 characters and does not.
                if (naturalKeyFields is not null 
                    && naturalKeyFields.Count == 1 
                    && simpleFilter.Field == naturalKeyFields[0] 
                    && simpleFilter.Value is string svalue
                    && svalue.Replace("%", null).Length >= 3)
                {
                  orderedHint = true;

                  break;
                }
              }
            }
          }
        }
      }

      // The scan leaves this flag set only when one of the qualifying filters above was found.
      if (orderedHint)
      {
        sb.AppendSeparated("ordered", " ");
      }

      // Optimize for small subset.
      if (fetchSingle)
      {
        // Fetching a single value always asks the optimizer to favour the first rows.
        sb.AppendSeparated("first_rows", " ");
      }
      else if (queryObject is not null && queryObject.NumberOfRows != 0)
      {
        // A requested page of up to 100 rows uses plain first_rows, while larger counts pass the
        // number, for example first_rows(250).
        if (queryObject.NumberOfRows <= 100)
        {
          sb.AppendSeparated("first_rows", " ");
        }
        else
        {
          sb.AppendFormatSeparated("first_rows({0})", " ", queryObject.NumberOfRows);
        }
      }

      // An empty builder means no keyword applied, and then no hint comment is emitted.
      if (sb.Length != 0)
      {
        return StringifyFormat.FormatSafe("/*+ {0} */", sb);
      }

      return null;
    }

    /// <summary>
    /// Construct the <code>where rownum &lt;= ...</code>.
    /// </summary>
    /// <param name="queryObject">Logical query.</param>
    /// <param name="allowSampling">True if sampling is allowed, otherwise false.</param>
    /// <param name="needsWhere">Indicator whether separator 'where' or 'and' should preface the restriction.</param>
    /// <returns>Content for the 'where' clause or null if not applicable.</returns>
    protected override string? GetWhereRestrictionNumberOfRows(QueryObject queryObject, bool allowSampling, ref bool needsWhere)
    {
      // A limit is only added when a row count is requested and sampling is allowed; otherwise the
      // caller gets null and needsWhere is left unchanged.
      if (queryObject.NumberOfRows != 0 && allowSampling)
      {
        StringBuilder whereRestrictionNumberOfRows = new StringBuilder(20);

        // The first restriction opens the where clause and clears needsWhere, so that later
        // restrictions from the caller are joined with "and".
        if (needsWhere)
        {
          whereRestrictionNumberOfRows.Append("where ");
          needsWhere = false;
        }
        else
        {
          whereRestrictionNumberOfRows.Append(" and ");
        }

        // The limit covers the skipped rows as well. With StartIndex 20 and NumberOfRows 10 this
        // yields "rownum <= 30", and the first 20 rows must still be skipped elsewhere.
        whereRestrictionNumberOfRows.Append(StringifyFormat.FormatSafe("rownum <= {0}", queryObject.StartIndex + queryObject.NumberOfRows));

        return whereRestrictionNumberOfRows.ToString();
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Retrieve the metadata of the columns for the indicated object.
    /// </summary>
    /// <param name="owner">GlobalState muxer.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="sqlExecutionStep">Current SQL execution step.</param>
    /// <param name="connection">Database connection to use.</param>
    /// <param name="objectSpecifications">Specification of the objects for which to retrieve the metadata.</param>
    /// <param name="raiseErrorIfNotFound">If true, an error is raised in case an object cannot be found.</param>
    protected override DataContainerColumnMetadata GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection? connection, IEnumerable<ObjectSpecification> objectSpecifications, bool raiseErrorIfNotFound)
    {
      // A null connection or null specifications fail at once with distinct error codes, before
      // any schema query runs.
      if (connection is null)
      {
        throw
          new DraritixSystemException(
            owner, executionOptions,
            "itgenora028",
            "Connection is not an OracleConnection.");
      }

      if (objectSpecifications is null)
      {
        throw
          new DraritixSystemException(
            owner, executionOptions,
            "itgenora067",
            "Missing object specifications.");
      }

      // Collects the object definitions whose columns were read, keyed by fully qualified name. It
      // is returned even when no specification matched.
      DataContainerColumnMetadata databaseColumnMap = new DataContainerColumnMetadata();

      if (connection is not null)
      {
        // Schema queries need the underlying ADO.NET connection, and without it the method fails.
        DbConnection? conn = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);

        if (conn is null)
        {
          throw
            new DraritixSystemException(
              owner, executionOptions,
              "itgenora172",
              "Database connection is null.");
        }

        // These are reset for each matched object, so the ordinal positions restart at 0 for every
        // table.
        int ordinalPosition = 0;
        DatabaseColumnDefinitionCollection? cachedColumns = null;


        // Works out the owner restriction for the schema query. A catalog name takes precedence,
        // then the schema name, and otherwise an owner prefix inside the object name.
        foreach (ObjectSpecification objectSpecification in objectSpecifications)
        {
          string? catalogName = objectSpecification.CatalogName;
          string? actualSchemaName = objectSpecification.SchemaName;
          string? actualObjectName = objectSpecification.ObjectName;

          string? restrictionSchemaName;

          if (!String.IsNullOrEmpty(catalogName))
          {
            restrictionSchemaName = catalogName;
          }
          else if (!String.IsNullOrEmpty(actualSchemaName))
          {
            restrictionSchemaName = actualSchemaName;
          }
          else if (!String.IsNullOrEmpty(actualObjectName))
          {
            // Splits at the first dot. For example, "HR.EMPLOYEES" becomes owner HR and object
            // EMPLOYEES, while a name without a dot keeps an empty owner restriction.
            int ix = actualObjectName.IndexOf(".");

            if (ix >= 0)
            {
              // Object was not specified fully qualified.
              restrictionSchemaName = actualObjectName.Substring(0, ix);
              actualObjectName = actualObjectName.Substring(ix + 1);
            }
            else
            {
              restrictionSchemaName = actualSchemaName;
            }
          }
          else
          {
            restrictionSchemaName = actualSchemaName;
          }

          ObjectDefinition? objectInDataContainer = null;

          // Reads the "Columns" schema collection restricted by owner and object name, with the
          // third restriction left open. The helper's name indicates it retries with different
          // identifier casing.
          using (DataTable columnsTable =
            GetSchemaWithIdentifierCasingFallback(
              owner,
              executionOptions,
              sqlExecutionStep,
              conn,
              "Columns",
              new[] { restrictionSchemaName, actualObjectName, null }))
          {
            // The first row supplies the actual owner and table name as stored in the dictionary,
            // and these are used for the lookup key and the lock.
            if (columnsTable.Rows.Count > 0)
            {
              DataRow firstRow = columnsTable.Rows[0];

              const string schemaNameOwner = "owner";
              const string objectNameTableName = "table_name";

              string? catalogNameActual = null;
              string? schemaNameActual = DataBasicUtility.ConvertToString(owner, executionOptions, firstRow[schemaNameOwner]);
              string? objectNameActual = DataBasicUtility.ConvertToString(owner, executionOptions, firstRow[objectNameTableName]);

              // Lock on the object.
              lock (String.Intern("oracle-retrieve-metadata-" + catalogNameActual + "." + schemaNameActual + "." + objectNameActual))
              {
                // The definition is looked up by the actual names in the container metadata.
                if (objectInDataContainer is null)
                {
                  ObjectSpecification os =
                    new ObjectSpecification(catalogNameActual, schemaNameActual, objectNameActual);

                  objectInDataContainer =
                    GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection).GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, os);

                  // A table definition with default flags is created and registered when the
                  // container metadata has no entry, so that later lookups of the same object find
                  // it.
                  if (objectInDataContainer is null)
                  {
                    // Object does not exist, non-typical, prior exists-check failed?
                    objectInDataContainer =
                      new ObjectDefinition(
                        owner,
                        executionOptions,
                        catalogNameActual,
                        schemaNameActual,
                        objectNameActual,
                        "table",
                        null,
                        GetCallSafeTableName(owner, executionOptions, sqlExecutionStep, objectSpecification, false),
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        true,
                        true,
                        true,
                        true,
                        null,
                        null,
                        null,
                        false,
                        null);

                    // Careful with locking.
                    GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection).Add(owner, executionOptions, sqlExecutionStep, objectInDataContainer.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectInDataContainer);
                  }

                  // Records the definition in the result map under its fully qualified name.
                  databaseColumnMap.AddSafe(owner, executionOptions, objectInDataContainer.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectInDataContainer);
                }

                // The columns are merged into the field collection of the definition itself, so
                // the collected metadata stays with the object definition.
                ordinalPosition = 0;
                cachedColumns = objectInDataContainer.GetFields(owner, executionOptions, sqlExecutionStep);

                foreach (DataRow dataRow in columnsTable.Rows)
                {
                  // Only columns of the owner of the first row belong to this definition.
                  if (DataBasicUtility.ConvertToString(owner, executionOptions, dataRow[schemaNameOwner]) != schemaNameActual)
                  {
                    // Rows of other owners, which an empty owner restriction can return, are
                    // skipped so that they are not mixed into this definition.
                    continue;
                  }

                  try
                  {
                    const string chidCaption = "column_name";
                    const string columnIdCaption = "id";
                    const string dataTypeCaption = "datatype";

                    string? columnName = DataBasicUtility.ConvertToString(owner, executionOptions, dataRow[chidCaption]);
                    int? columnId = DataUtility.ConvertToInt32(owner, executionOptions, dataRow[columnIdCaption]);
                    string? originalDataType = DataBasicUtility.ConvertToString(owner, executionOptions, dataRow[dataTypeCaption]);

                    // Type names are compared in lower case from here on, while the dictionary
                    // spelling is kept as OriginalDatabaseDataType.
                    string? dataType = originalDataType?.ToLower();

                    try
                    {
                      ////////////////////////////
                      // Exception handling.
                      ////////////////////////////

                      if (dataType?.StartsWith("timestamp(") == true)
                      {
                        // e.g. TIMESTAMP(1) 
                        dataType = "timestamp";
                      }
                      else if (dataType == "date")
                      {
                        // Eloquent distinguisher.
                        dataType = "datetime";
                      }

                      // LOB and LONG columns get no length. Other types get the dictionary length
                      // only when they count as text types, and null otherwise.
                      int? length;

                      if (dataType == "clob" || dataType == "blob" || dataType == "long")
                      {
                        length = null;
                      }
                      else if (DatabaseDataType.IsTextDataType(dataType))
                      {
                        length = DataUtility.ConvertToInt32(owner, executionOptions, dataRow["length"]);
                      }
                      else
                      {
                        length = null;
                      }

                      short? precision;
                      short? scale;

                      // Timestamps and this interval type carry no precision or scale in the
                      // resulting column.
                      if (dataType == "timestamp" || dataType == "interval day(0) to second(0)")
                      {
                        precision = null;
                        scale = null;
                      }
                      else
                      {
                        // For other types the dictionary precision and scale are read and may be
                        // null.
                        precision = DataUtility.ConvertToShort(owner, executionOptions, dataRow["precision"]);
                        scale = DataUtility.ConvertToShort(owner, executionOptions, dataRow["scale"]);

                        // Best guess.
                        if (scale == 0 && precision == null)
                        {
                          // A scale of 0 without a precision is treated as the full 38-digit
                          // NUMBER precision.
                          precision = 38;
                        }
                      }

                      // FLOAT with binary precision 126 becomes "double precision", and with 63
                      // stays "float". In both cases precision and scale are cleared, while other
                      // FLOAT precisions are kept unchanged.
                      if (dataType == "float")
                      {
                        if (precision == 126)
                        {
                          dataType = "double precision";
                          precision = null;
                          scale = null;
                        }
                        else if (precision == 63)
                        {
                          dataType = "float";
                          precision = null;
                          scale = null;
                        }
                      }

                      // Both flags are true only for the exact value "Y". Any other value,
                      // including null, gives false.
                      bool nullable = DataBasicUtility.ConvertToString(owner, executionOptions, dataRow["nullable"]) == "Y";
                      bool isNativelyCharacterBased = (DataBasicUtility.ConvertToString(owner, executionOptions, dataRow["char_used"]) == "Y");
                      int? columnLength = DataUtility.ConvertToInt32(owner, executionOptions, dataRow["lengthinchars"]);

                      string dotNetDataType;
                      int? dotNetDataTypeLength;

                      if (!String.IsNullOrEmpty(dataType))
                      {
                        // Internal dictionary types, interval types and these named object types
                        // are all exposed as unbounded strings without precision or scale.
                        if (dataType.StartsWith("re$")
                            || dataType.StartsWith("wri$")
                            || dataType.StartsWith("ku$")
                            || dataType.StartsWith("interval ")
                            || dataType == "ds_varray_4_clob"
                            || dataType == "anydata"
                            || dataType == "scheduler_filewatcher_result"
                        )
                        {
                          // Flaming technical types.
                          dotNetDataType = "string";
                          dotNetDataTypeLength = null;

                          precision = null;
                          scale = null;
                        }
                        else
                        {
                          // The length prefers the character length and falls back to the byte
                          // length, and a value of zero counts as absent. For example,
                          // lengthinchars 0 with length 40 gives 40.
                          dotNetDataType = DotnetDataType.DatabaseDataTypeToDotnetDataType(owner, executionOptions, dataType, columnLength, true);
                          dotNetDataTypeLength = columnLength.GetValueOrDefault() != 0 ? columnLength : length.GetValueOrDefault() != 0 ? length : null;

                          if (dotNetDataType == "string")
                          {
                            precision = null;
                            scale = null;
                          }
                        }
                      }
                      else
                      {
                        dotNetDataType = "string";
                        dotNetDataTypeLength = null;

                        precision = null;
                        scale = null;
                      }

                      // A scale without a precision gets the remaining digits of 38. For example,
                      // scale 2 gives precision 36.
                      if (scale is not null && precision is null)
                      {
                        precision = (short)(38 - scale);
                      }

                      // The ordinal increments only for columns that reach this point, so the
                      // positions follow the row order of the schema table for this owner.
                      cachedColumns.AddOrComplete(
                        owner, executionOptions,
                        new DatabaseColumn(
                          owner,
                          executionOptions,
                          ordinalPosition++,
                          columnName,
                          dotNetDataType,
                          dataType,
                          dotNetDataTypeLength,
                          false,
                          null,
                          null,
                          null,
                          precision,
                          scale,
                          null,
                          null,
                          null,
                          null,
                          null,
                          null,
                          nullable,
                          false,
                          true,
                          true,
                          null,
                          null,
                          null,
                          null,
                          false,
                          false,
                          false,
                          false,
                          false,
                          false,
                          0,
                          TextPadding.NotApplicable)
                        {
                          OriginalDatabaseDataType = originalDataType,
                        });
                    }
                    catch (Exception ex)
                    {
                      // The failing column, table, schema and catalog names are attached to the
                      // exception data. The rethrow keeps the original stack.
                      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-columns-column-name", columnName);
                      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-columns-table-name", objectNameActual);
                      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-columns-schema-name", schemaNameActual);
                      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-columns-catalog-name", catalogNameActual);
                      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", objectNameActual + "." + columnName);

                      throw;
                    }
                  }
                  catch (Exception ex)
                  {
                    // The outer handler also attaches the column labels of the schema table, which
                    // helps when a caption such as "lengthinchars" is absent.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-columns-columns", SqlUtility.GetDataTableColumnLabels(columnsTable));

                    throw;
                  }
                }
              }
            }
            else
            {
              // When no columns are found, the object is silently skipped unless the caller asked
              // for an error.
              if (raiseErrorIfNotFound)
              {
                string? objectFullName = objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                throw
                  new DraritixSystemException(
                    owner, executionOptions,
                    "itgenora102",
                    $"The columns of the table '{objectFullName}' could not be determined.",
                    null,
                    null,
                    objectFullName);
              }
            }
          }
        }
      }

      // Contains only the objects for which at least one column row was returned.
      return databaseColumnMap;
    }

    /// <summary>
    /// Assign values from a statement to a <see cref="IDbCommand"/>.
    /// </summary>
    /// <param name="owner">Owner for this SQL.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="actionSql">Sql containing value placeholders to apply parameter names to.</param>
    /// <param name="parameters">Values placeholders to assign.</param>
    /// <param name="command">.Net connection orientated command.</param>
    protected override void BuildActionCommand(GlobalState owner, ExecutionOptions executionOptions, ref string actionSql, ParameterList? parameters, IDbCommand command)
    {
      // The SQL text is assigned unchanged, and the ref parameter is not modified here.
      command.CommandText = actionSql;

      if (parameters is not null)
      {
        // The same set goes to every CreateParameter call for this command, sized to the number of
        // parameters.
        HashSet<string> handledParameters = new HashSet<string>(parameters.Count);

        foreach (Parameter parameter in parameters)
        {
          command.Parameters.Add(
            CreateParameter(
              owner,
              executionOptions,
              command,
              parameter,
              parameter.Name,
              parameter.Value,
              handledParameters));
        }

      }

      // The command joins the active transaction only while the manager reports one; otherwise it
      // runs without a transaction.
      if (this.Manager.IsTransactionActive)
      {
        command.Transaction = ActiveTransaction;
      }

      // The initial LOB fetch size is set on every command through the facade.
      OracleAssemblyFacade.SetInitialLOBFetchSize(command, -1);

      // The reader fetch size is only set when a positive byte count is configured, and otherwise
      // the driver default remains.
      if (DataReaderFetchSizeBytes > 0)
      {
        OracleAssemblyFacade.SetFetchSize(command, (long)DataReaderFetchSizeBytes);
      }
    }

  }
}
