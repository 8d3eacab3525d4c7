/*
 * Creates and checks database tables for an ANSI SQL-style provider. It also decides which columns
 * can be indexed, caps identifier length and escapes table and column identifiers. CreateTable and
 * BeginCreateTable follow the same path: validate the arguments, build a table specification with
 * a synthetic "rowid$" key, ensure the table exists, then copy the database's column names back
 * onto the caller's fields. After that, CreateTable bulk-inserts the whole result set at once,
 * while BeginCreateTable returns a buffered writer that inserts rows later.
 * ValidateTableSpecificationPresent compares a specification against the live table metadata and
 * reports missing or mistyped columns inside a single ValidationException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

public abstract partial class AnsiSqlProviderBase :
  GenericConnectionDataProvider,
  IDdlProvider,
  IDataProvider,
  DrabeDexProvider,
  Draritix.Basics.IBasicProviderInfo,
  IDmlProvider,
  IDdlLockProvider,
  IDdlStreamingProvider,
  ISlowStatementProbes
{
  /// <see cref="DataProviderBase.IsColumnIndexable"/>
  public override bool IsColumnIndexable(
    Draritix.Basics.GlobalState owner,
    Draritix.Basics.ExecutionOptions executionOptions,
    ColumnSpecification columnSpecification)
  {
    // A null specification throws instead of returning false, so callers cannot mistake missing
    // input for a non-indexable column.
    return columnSpecification == null
      ? throw new Draritix.Basics.DraritixSystemException(
          owner,
          executionOptions,
          "itgenase085",
          "Missing column specification.")

      : IsColumnTypeIndexable(
          columnSpecification.DotnetDataType,
          columnSpecification.MaximumLengthCharacters);
  }

  #region SQL dialect specifics

  /// <summary>
  /// Decides from the .NET type name alone. Matching is exact and case-sensitive, so any name not
  /// listed, including a differently cased one, falls through to false.
  /// </summary>
  private bool IsColumnTypeIndexable(
    string dotnetDataType,
    int? dotnetDataTypeMaximumLengthCharacters)
  {
    // Binary, object and sbyte columns are never indexable. Strings qualify only when they have a
    // known, non-zero maximum length that is at most half of IndexEntryMaxBytes, using integer
    // division. For example, with IndexEntryMaxBytes of 1001 the limit is 500 characters: 500
    // qualifies and 501 does not.
    return dotnetDataType switch
    {
      "byte[]" => false,
      "object" => false,
      "sbyte" => false,

      "double" => true,
      "uint16" => true,
      "uint32" => true,
      "uint64" => true,
      "float" => true,
      "int16" => true,
      "int32" => true,
      "int64" => true,
      "boolean" => true,
      "decimal" => true,
      "byte" => true,
      "char" => true,
      "guid" => true,
      "datetime" => true,
      "timespan" => true,
      "datetimeoffset" => true,

      "string" =>
        dotnetDataTypeMaximumLengthCharacters != null
        && dotnetDataTypeMaximumLengthCharacters != 0
        && dotnetDataTypeMaximumLengthCharacters <= IndexEntryMaxBytes / 2,

      _ => false,
    };
  }

  /// <see cref="DataProviderBase.GetSqlIdentifierMaximumLength"/>
  public override int GetSqlIdentifierMaximumLength(
    Draritix.Basics.GlobalState owner,
    Draritix.Basics.ExecutionOptions executionOptions)
  {
    // The result never exceeds 18. A base limit of 30 yields 18, a base limit of 10 yields 10, and
    // no base limit yields 18.
    if (base.SqlIdentifierMaximumLength != null)
    {
      return Math.Min(18, (int)base.SqlIdentifierMaximumLength.Value);
    }

    return 18;
  }

  /// <summary>
  /// Resolves the escaped name through the object definition's specification rather than through
  /// the entity fields. The fields only supply the qualified name used in error messages and
  /// exception data.
  /// </summary>
  public virtual string GetEscapedTableName(
    Draritix.Basics.GlobalState owner,
    Draritix.Basics.ExecutionOptions executionOptions,
    Draritix.Basics.SqlExecutionStep sqlExecutionStep,
    QueryObject queryObject,
    EntityFieldCollection entityFields,
    ObjectDefinition objectDefinition,
    bool allowStandardize = true)
  {
    // This check sits outside the try block, so its exception is not tagged with the entity name,
    // which cannot be computed without the fields anyway.
    if (entityFields == null)
    {
      throw new Draritix.Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenase103",
        "Missing entity fields.");
    }

    // Computed before the try block so that the catch block can attach it to any exception raised
    // below.
    var fullyQualifiedEntityName = entityFields.GetFullQualifiedName(owner, executionOptions);

    try
    {
      if (objectDefinition == null)
      {
        throw new Draritix.Basics.DraritixSystemException(
          owner,
          executionOptions,
          "itgenase106",
          $"Object definition could not be determined of table '{fullyQualifiedEntityName}'.");
      }

      var result =
        base.GetEscapedTableName(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition.ObjectSpecification,
          allowStandardize);

      // An empty escaped name is treated as a failure, so callers can rely on a non-empty result.
      if (string.IsNullOrEmpty(result))
      {
        throw new Draritix.Basics.DraritixSystemException(
          owner,
          executionOptions,
          "itgenase473",
          $"Escaped table name could not be determined of table '{fullyQualifiedEntityName}'.");
      }

      return result;
    }
    catch (Exception e)
    {
      // Every exception leaving the try block, including the ones thrown above, carries the
      // qualified entity name in its data. The bare throw keeps the original stack trace.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-escape-table-name", fullyQualifiedEntityName);

      throw;
    }
  }

  public override bool IdentifierNeedsEscaping(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, string identifierName)
  {
    return base.IdentifierNeedsEscaping(owner, executionOptions, sqlExecutionStep, identifierName);
  }

  /// <summary>
  /// Null input returns null, which matches the NotNullIfNotNull contract. Any non-null input
  /// yields a string.
  /// </summary>
  [return: NotNullIfNotNull(nameof(identifierName))]
  public override string GetEscapedIdentifier(
    Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, string identifierName, bool allowStandardize = true, bool identifierMightBeFqn = false)
  {
    if (identifierName == null)
    {
      return null;
    }

    // Standardizing happens before the escaping check, so the decision is made on the final form
    // of the name rather than on the caller's spelling.
    if (allowStandardize)
    {
      identifierName = base.GetStandardizedIdentifier(owner, executionOptions, identifierName, true);
    }

    if (IdentifierNeedsEscaping(owner, executionOptions, sqlExecutionStep, identifierName))
    {
      // Only names that need escaping are wrapped. With a double quote as both prefix and postfix,
      // a name such as order becomes "order", while names that need no escaping pass through
      // unchanged.
      identifierName = EscapePrefixText + identifierName + EscapePostfixText;
    }

    return identifierName;
  }

  /// <see cref="DataProviderBase.CheckPossibleSelectFieldsIssue"/>
  public virtual void CheckPossibleSelectFieldsIssue(
    Draritix.Basics.GlobalState owner,
    Draritix.Basics.ExecutionOptions executionOptions,
    string sqlNow,
    string sqlPrevious)
  {
  }

  #endregion SQL dialect specifics

  #region Database management

  /// <see cref="IDdlProvider.EnsureTableExists"/>
  public virtual ActionResultStatus EnsureTableExists(
    Draritix.Basics.GlobalState owner,
    Draritix.Basics.ExecutionOptions executionOptions,
    Draritix.Basics.SqlExecutionStep sqlExecutionStep,
    string nonStandardizedPartitionCode,
    TableSpecification table,
    int preferredSqlDdlPerBatch)
  {
    return ActionResultStatus.Successful;
  }

  /// <summary>
  /// Throws if the table specification carries foreign keys or check constraints,
  /// since the driver does not create them.
  /// </summary>
  protected void RefuseConstraints(
    Draritix.Basics.GlobalState owner,
    Draritix.Basics.ExecutionOptions executionOptions,
    TableSpecification tableSpecification)
  {
    if (tableSpecification.ForeignKeys.Count == 0
      && tableSpecification.CheckConstraints.Count == 0)
    {
      return;
    }

    throw new Draritix.Basics.DraritixSystemException(
      owner,
      executionOptions,
      "itgenase627",
      $"The {Name} driver does not create foreign keys or check constraints, which table '{tableSpecification.Name}' specifies.",
      "Remove them from the table specification, or create the table on a platform which supports them.",
      tableName: tableSpecification.Name);
  }

  public virtual string ConvertToDatabaseDatatype(
    Draritix.Basics.GlobalState owner,
    Draritix.Basics.ExecutionOptions executionOptions,
    string tableName,
    ColumnSpecification column,
    bool includeLength)
  {
    throw new Draritix.Basics.DraritixSystemException(
      owner,
      executionOptions,
      "itgenase095",
      "Convert to database data type is not implemented.");
  }

  /// <summary>
  /// Throws instead of returning a result. Success means the table exists, every specified column
  /// is present, and each column's type is compatible.
  /// </summary>
  public void ValidateTableSpecificationPresent(
    Draritix.Basics.GlobalState owner,
    Draritix.Basics.ExecutionOptions executionOptions,
    Draritix.Basics.SqlExecutionStep sqlExecutionStep,
    TableSpecification tableSpecification)
  {
    // The null check sits outside the try block, so this error reaches the caller directly instead
    // of being wrapped in the validation exception below.
    if (tableSpecification is null)
    {
      throw new Draritix.Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenase092",
        "Missing table specification.");
    }

    // Tables and columns are compared through their standardized identifiers, so spelling
    // differences that standardization removes do not count as mismatches.
    var tableNameStandardized =
      base.GetStandardizedIdentifier(
        owner,
        executionOptions,
        tableSpecification.Name,
        true);

    try
    {
      var (status, metaDataPerSchema, _, _, _) =
        GetObjectMetadata(
          owner,
          executionOptions,
          sqlExecutionStep,
          tableNameStandardized,
          false);

      // Three separate codes (087, 088, 089) all report "not installed": a failed lookup, missing
      // metadata, or no object definition. This lets the exact cause be told apart.
      if (!status.IsSuccessState())
      {
        throw new Draritix.Basics.DraritixSystemException(
          owner,
          executionOptions,
          "itgenase087",
          "The table was not installed.",
          tableName: tableNameStandardized);
      }

      if (metaDataPerSchema == null)
      {
        throw new Draritix.Basics.DraritixSystemException(
          owner,
          executionOptions,
          "itgenase088",
          "The table was not installed.",
          tableName: tableNameStandardized);
      }

      // Only the first schema's definition is examined. Any further schemas returned for the same
      // name are ignored.
      var objectDefinition =
        metaDataPerSchema.FirstOrDefault().Value;

      if (objectDefinition == null)
      {
        throw new Draritix.Basics.DraritixSystemException(
          owner,
          executionOptions,
          "itgenase089",
          "The table was not installed.",
          tableName: tableNameStandardized);
      }

      var tableColumnsMissingInDatabase =
        new List<ColumnSpecification>();
      var tableColumnsWithTypeIssueInDatabase =
        new List<Tuple<ColumnSpecification, DatabaseColumn>>();

      // Check columns exist and types match.
      foreach (var tableSpecificationColumn in tableSpecification.Columns)
      {
        // Each database column name is standardized the same way as the specification's column
        // name before comparing. Database columns absent from the specification are never
        // reported.
        var databaseColumn =
          objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
            .FirstOrDefault(
              w =>
                base.GetStandardizedIdentifier(
                  owner,
                  executionOptions,
                  w.Name,
                  true)
                ==
                base.GetStandardizedIdentifier(
                  owner,
                  executionOptions,
                  tableSpecificationColumn.Name,
                  true));

        // Missing columns are collected rather than thrown one at a time, so a single error can
        // list all of them.
        if (databaseColumn == null)
        {
          tableColumnsMissingInDatabase.Add(tableSpecificationColumn);

          continue;
        }

        // A type issue is recorded only when the .NET types differ and the expected database type
        // text does not start with the type the database reports. For example, an expected
        // "varchar(50)" against a reported "varchar" is accepted. An empty reported type is also
        // accepted.
        if (databaseColumn.DotnetDataType != tableSpecificationColumn.DotnetDataType)
        {
          var databaseDatatypeExpected =
            ConvertToDatabaseDatatype(
              owner,
              executionOptions,
              tableSpecification.Name,
              tableSpecificationColumn,
              true);

          if (!string.IsNullOrEmpty(databaseColumn.DatabaseDataType)
            && !databaseDatatypeExpected.StartsWith(databaseColumn.DatabaseDataType))
          {
            tableColumnsWithTypeIssueInDatabase.Add(
              new Tuple<ColumnSpecification, DatabaseColumn>(
                tableSpecificationColumn,
                databaseColumn));
          }
        }
      }

      // Missing columns take priority: if any are missing, type mismatches are not reported, even
      // when they also exist.
      if (tableColumnsMissingInDatabase.Any())
      {
        var columnList =
          StringifyFormat.JoinNull(
            ", ",
            tableColumnsMissingInDatabase
              .Select(w => w.ToString()));

        var e =
          new Draritix.Basics.DraritixSqlException(
            owner,
            executionOptions,
            "itgenase090",
            StringifyFormat.FormatSafe(((Basics.Helpers.Translations as Basics.ITranslator).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase090_user_message_par1")), columnList),
            tableName: tableNameStandardized);

        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-provider-validate-table-missing", columnList);

        throw e;
      }

      // Column present with different type.
      if (tableColumnsWithTypeIssueInDatabase.Any())
      {
        // Each entry names the column and shows both the expected and the database .NET type, so
        // one message covers every mismatch.
        var columnList =
          StringifyFormat.JoinNull(
            ", ",
            tableColumnsWithTypeIssueInDatabase
              .Select(w => $"{w.Item1.ToString()} (should be '{w.Item1.DotnetDataType}', was '{w.Item2.DotnetDataType}' in database)"));

        throw new Draritix.Basics.DraritixSqlException(
          owner,
          executionOptions,
          "itgenase091",
          StringifyFormat.FormatSafe(((Basics.Helpers.Translations as Basics.ITranslator).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase091_user_message_par2")), tableNameStandardized, columnList),
          tableName: tableNameStandardized);
      }
    }
    catch (Exception eTargetCheck)
    {
      // Every failure inside the try block, including the codes 087 to 091 thrown above, is
      // rewrapped as a ValidationException. The original failure is kept as the inner exception,
      // and the table name, context, primary key name and standardized name are added as data.
      var eTargetCheckValidation =
        new Draritix.Basics.ValidationException(
          owner,
          executionOptions,
          "itgenase097",
          StringifyFormat.FormatSafe(((Basics.Helpers.Translations as Basics.ITranslator).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase097_user_message_par2")), tableSpecification.Name, tableSpecification.Context),
          innerException: eTargetCheck,
              naturalKey: tableSpecification.Name);

      eTargetCheckValidation.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-validate-table-specification-name", tableSpecification.Name);
      eTargetCheckValidation.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-validate-table-specification-context", tableSpecification.Context);
      eTargetCheckValidation.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-validate-table-specification-pk-name", tableSpecification.PrimaryKeyFieldName);
      eTargetCheckValidation.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-provider-validate-table-name-standardized", tableNameStandardized);

      throw eTargetCheckValidation;
    }
  }

  /// <see cref="IDdlProvider.CreateTable"/>
  public virtual (ActionResultStatus, long) CreateTable(
    Draritix.Basics.GlobalState owner,
    Draritix.Basics.ExecutionOptions executionOptions,
    Draritix.Basics.SqlExecutionStep sqlExecutionStep,
    string applicationCode,
    string nonStandardizedPartitionCode,
    string catalogName,
    string schemaName,
    string tableName,
    string code,
    ResultSet resultSet,
    long? maxBatchSizeRows,
    int maxBatchRetryCount,
    int retryBatchIntervalMs,
    long retryMaxBatchAcceptableFailedRows,
    string documentation)
  {
    // These argument checks run before the try block, so their exceptions are thrown as they are,
    // not passed through BuildCreateTableException.
    if (string.IsNullOrEmpty(tableName))
    {
      throw new Draritix.Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenase067",
        "Table name missing.");
    }

    // Catalog and schema names are rejected outright: tables can only be created unqualified on
    // this provider.
    if (!string.IsNullOrEmpty(catalogName))
    {
      throw new Draritix.Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenase347",
        $"There is no catalog support on the {Name} driver.",
        tableName: catalogName);
    }

    if (!string.IsNullOrEmpty(schemaName))
    {
      throw new Draritix.Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenase348",
        $"There is no schema support on the {Name} driver.",
        tableName: schemaName);
    }

    if (resultSet == null)
    {
      throw new Draritix.Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenase068",
        "Result set with fields and possible data missing.");
    }

    if (resultSet.Fields == null)
    {
      throw new Draritix.Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenase069",
        "Result set fields missing.");
    }

    // A null batch size passes this check, because the lifted comparison with null is false. Only
    // explicit values of zero or less are refused.
    if (maxBatchSizeRows < 1)
    {
      throw new Draritix.Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenase134",
        "The maximum bulk insert batch size must be a positive number.");
    }

    try
    {
      var tableSpecification =
        BuildTableSpecification(
          owner, executionOptions,
          applicationCode, tableName, code, resultSet.Fields,
          documentation);

      // Indexes are derived from the result set itself, using this provider's indexability rules,
      // before the table is created.
      tableSpecification.AddIndexes(owner, executionOptions, this, resultSet, null);

      var createReport =
        EnsureTableExists(
          owner, executionOptions, sqlExecutionStep, nonStandardizedPartitionCode, tableSpecification,
          MaxRetryLoops);

      // Rows are inserted only after successful creation. Otherwise the creation status is
      // returned as it is and no data is written.
      if (createReport.IsSuccessState())
      {
        // Align the field names with the column names in the created table.
        SyncColumnNamesWithDatabase(owner, executionOptions, sqlExecutionStep, tableName, resultSet.Fields, null);

        // The collection is keyed on the synthetic "rowid$" column added by
        // BuildTableSpecification.
        var entityFieldCollection =
          new DynamicEntityFieldCollection(
            owner,
            executionOptions,
            tableName,
            resultSet.Fields,
            "rowid$");

        var (insertStatus, _) =
          InsertBulk(
            owner,
            executionOptions,
            sqlExecutionStep,
            entityFieldCollection,
            resultSet,
            maxBatchSizeRows,
            nonStandardizedPartitionCode,
            maxBatchRetryCount,
            retryBatchIntervalMs,
            retryMaxBatchAcceptableFailedRows);

        // The insert status replaces the creation status, so a failed insert makes the whole call
        // fail even though the table was created.
        createReport = insertStatus;
      }

      // The count is the number of rows in the input result set, taken regardless of how many rows
      // the insert accepted.
      return
        (
          createReport,
          resultSet.Data.Count
        );
    }
    catch (Exception e)
    {
      // Failures after validation are converted by BuildCreateTableException, which receives the
      // table name and fields for context.
      throw
        BuildCreateTableException(
          owner, executionOptions,
          e,
          applicationCode, tableName, resultSet.Fields);
    }
  }

  /// <summary>
  /// Matches BeginCreateTable, which refuses replaceExisting.
  /// </summary>
  public bool CanReplaceTableAtomically => false;

  public (ActionResultStatus, ICreateTableWriter) BeginCreateTable(
    Draritix.Basics.GlobalState owner,
    Draritix.Basics.ExecutionOptions executionOptions,
    Draritix.Basics.SqlExecutionStep sqlExecutionStep,
    string applicationCode,
    string nonStandardizedPartitionCode,
    string catalogName,
    string schemaName,
    string name,
    string code,
    DatabaseColumnDefinitionCollection fields,
    bool replaceExisting,
    long? maxBatchSizeRows,
    int maxBatchRetryCount,
    int retryBatchIntervalMs,
    long retryMaxBatchAcceptableFailedRows,
    string documentation)
  {
    if (string.IsNullOrEmpty(name))
    {
      throw new Draritix.Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenase559",
        "Table name missing.");
    }

    if (!string.IsNullOrEmpty(catalogName))
    {
      throw new Draritix.Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenase592",
        $"There is no catalog support on the {Name} driver.",
        tableName: catalogName);
    }

    if (!string.IsNullOrEmpty(schemaName))
    {
      throw new Draritix.Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenase593",
        $"There is no schema support on the {Name} driver.",
        tableName: schemaName);
    }

    if (fields == null)
    {
      throw new Draritix.Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenase560",
        "Result set fields missing.");
    }

    if (maxBatchSizeRows < 1)
    {
      throw new Draritix.Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenase563",
        "The maximum bulk insert batch size must be a positive number.");
    }

    // A replacement request is refused before anything is created, so nothing needs to be cleaned
    // up.
    if (replaceExisting)
    {
      // Replacing a table only once its successor is complete is not supported.
      throw new Draritix.Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenase546",
        $"The {Name} driver cannot replace a table only once its successor is complete.",
        tableName: name);
    }

    // Set only after EnsureTableExists succeeds, so the catch block drops a table only when this
    // call may have created it.
    var created = false;

    try
    {
      var tableSpecification =
        BuildTableSpecification(
          owner,
          executionOptions,
          applicationCode,
          name,
          code,
          fields,
          documentation);

      var createReport =
        EnsureTableExists(
          owner,
          executionOptions,
          sqlExecutionStep,
          nonStandardizedPartitionCode,
          tableSpecification,
          MaxRetryLoops);

      // On failure the caller gets a null writer and must check the status before using it.
      if (!createReport.IsSuccessState())
      {
        // No writer when the table could not be created.
        return (createReport, null);
      }

      created = true;

      // Align the field and column names with the column names in the database.
      SyncColumnNamesWithDatabase(owner, executionOptions, sqlExecutionStep, name, fields, tableSpecification);

      var entityFieldCollection =
        new DynamicEntityFieldCollection(
          owner,
          executionOptions,
          name,
          fields,
          "rowid$");

      // The first non-null value wins: the caller's size, then the provider's configured maximum,
      // then the default, then no limit. For example, null, 5000 and 1000 yield 5000.
      var insertBatchMax =
        maxBatchSizeRows ?? base.MaxNumberOfRowsInBatchedInsert ?? DefaultMaxNumberOfRowsInBatchedInsert ?? long.MaxValue;

      // The writer receives both the resolved limit and the caller's raw batch size, which may be
      // null.
      ICreateTableWriter writer =
        new GenericBufferedCreateTableWriter(
          this,
          sqlExecutionStep,
          applicationCode,
          nonStandardizedPartitionCode,
          name,
          fields,
          tableSpecification,
          entityFieldCollection,
          insertBatchMax,
          maxBatchSizeRows,
          maxBatchRetryCount,
          retryBatchIntervalMs,
          retryMaxBatchAcceptableFailedRows);

      return (createReport, writer);
    }
    catch (Exception e)
    {
      // Any failure after creation, including while building the writer, drops the table so that
      // no partial table is left behind.
      if (created)
      {
        // Drop the partly created table.
        DropPartlyCreatedTable(owner, executionOptions, sqlExecutionStep, applicationCode, nonStandardizedPartitionCode, name);
      }

      throw BuildCreateTableException(
        owner,
        executionOptions,
        e,
        applicationCode,
        name,
        fields);
    }
  }

  /// <summary>
  /// Builds the specification around a synthetic "rowid$" primary key. Its type, precision and
  /// scale come from the provider's primary key properties rather than from the fields.
  /// </summary>
  private TableSpecification BuildTableSpecification(
    Draritix.Basics.GlobalState owner,
    Draritix.Basics.ExecutionOptions executionOptions,
    string applicationCode,
    string name,
    string code,
    DatabaseColumnDefinitionCollection fields,
    string documentation)
  {
    // A caller-supplied "rowid$" column would clash with the synthetic key, so it is rejected with
    // a hint to rename the field.
    if (fields.HasColumnName(owner, executionOptions, "rowid$"))
    {
      throw new Draritix.Basics.DraritixSqlException(
        owner,
        executionOptions,
        "itgenase135",
        StringifyFormat.FormatSafe(((Basics.Helpers.Translations as Basics.ITranslator).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase135_user_message_par1")), "rowid$"),
        kindRequest: StringifyFormat.FormatSafe(((Basics.Helpers.Translations as Basics.ITranslator).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase135_hint_par1")), "rowid$"));
    }

    return
      new TableSpecification(
        applicationCode,
        name,
        code,
        fields.GetColumnSpecifications(owner, executionOptions),
        null,
        "rowid$",
        PrimaryKeyFieldDotnetDataType,
        PrimaryKeyFieldPrecision,
        PrimaryKeyFieldScale,
        documentation: documentation);
  }

  /// <summary>
  /// Aligns the names of the fields, and of the table specification columns when given,
  /// with the column names found in the database table.
  /// </summary>
  private void SyncColumnNamesWithDatabase(
    Draritix.Basics.GlobalState owner,
    Draritix.Basics.ExecutionOptions executionOptions,
    Draritix.Basics.SqlExecutionStep sqlExecutionStep,
    string name,
    DatabaseColumnDefinitionCollection fields,
    TableSpecification tableSpecification)
  {
    // If the metadata lookup fails or returns no fields, nothing is renamed and the caller's names
    // stay as given.
    var (targetMetadataStatus, targetTableMetaData, _, _, _) =
      GetObjectMetadata(
        owner,
        executionOptions,
        sqlExecutionStep,
        name,
        true);

    if (targetMetadataStatus.IsSuccessState())
    {
      var fieldsFromDatabase =
        targetTableMetaData
          ?.Values
          .FirstOrDefault()
          ?.GetFields(owner, executionOptions, sqlExecutionStep);

      if (fieldsFromDatabase != null)
      {
        foreach (var fieldFromDatabase in fieldsFromDatabase)
        {
          // Each database column is matched to the caller's field by column name. Fields with no
          // matching database column keep their names.
          var foundTargetField =
            fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
              owner,
              executionOptions,
              fieldFromDatabase.Name,
              true);

          if (foundTargetField != null)
          {
            // The specification column is located by the field's old name using an ordinal
            // comparison. This must happen before SetName below, which replaces that old name.
            if (tableSpecification != null)
            {
              var oldName = foundTargetField.Name;

              var specColumn =
                tableSpecification.Columns.Find(c => string.Equals(c.Name, oldName, StringComparison.Ordinal));

              if (specColumn != null)
              {
                specColumn.Name = fieldFromDatabase.Name;
              }
            }

            // The field takes the database's spelling and keeps its source alias. For example, a
            // field the lookup matches as customerid for a database column CUSTOMERID is renamed
            // to CUSTOMERID.
            foundTargetField.SetName(owner, executionOptions, fieldFromDatabase.Name, foundTargetField.SourceAlias);
          }
        }
      }
    }
  }

  #endregion Database management
}
