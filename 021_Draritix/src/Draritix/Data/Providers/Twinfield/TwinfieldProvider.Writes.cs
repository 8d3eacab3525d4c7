using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
///   Provider for the Twinfield accounting system.
/// </summary>
// ReSharper disable once InconsistentNaming
public partial class TwinfieldProvider : SoapWithOAuthProvider
{

  /// <summary>
  ///   Appends the write version, if any, to a cache postfix.
  /// </summary>
  /// <param name="cachePostfix">
  ///   The cache postfix.
  /// </param>
  /// <returns>
  ///   The cache postfix including the write version.
  /// </returns>
  [return: NotNullIfNotNull(nameof(cachePostfix))]
  private string AppendWriteVersion(string? cachePostfix)
  {
    // The ticks are read with Interlocked, so the 64-bit value is never seen half-written while
    // another thread updates it.
    long writeVersion =
      Interlocked.Read(in LastRefreshTicks);

    // Zero means nothing has been written yet, and the postfix is returned unchanged.
    if (writeVersion != 0L)
    {
      // A postfix "abc" with version 42 becomes "abc|w42", so cache entries from before and after
      // a write use different keys. A null postfix gives "|w42".
      return $"{cachePostfix}|w{writeVersion}";
    }

    return cachePostfix;
  }

  /// <summary>
  ///  Gets whether OData-style single object updates are supported.
  /// </summary>
  public override bool SupportsSimpleFilterUpdate
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  ///   Gets whether OData-style single object (primary key) deletes are supported.
  /// </summary>
  public override bool SupportsSimpleFilterDelete
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  ///   Marks the dimension tables of Twinfield as insertable, updatable and deletable.
  /// </summary>
  /// <param name="owner">
  ///   The global state scoping the request.
  /// </param>
  /// <param name="executionOptions">
  ///   The options controlling the execution.
  /// </param>
  /// <param name="sqlExecutionStep">
  ///   The SQL execution step providing the component and step lineage.
  /// </param>
  /// <param name="dataContainerMetadata">
  ///   The meta-data of the data container whose definitions are adjusted.
  /// </param>
  private void EnableDimensionWrites(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    DataContainerMetadata dataContainerMetadata
  )
  {
    foreach (ObjectDefinition obj in dataContainerMetadata.ObjectDefinitions)
    {
      // A table becomes writable only in the "Dimensions" schema (case-insensitive), with base
      // path exactly "/dimension" and a non-empty Topic. The Topic is sent as the type of a
      // deleted dimension.
      if (obj is SoapObjectDefinition objectDefinition
          && string.Equals(objectDefinition.SchemaName, "Dimensions", StringComparison.OrdinalIgnoreCase)
          && string.Equals(objectDefinition.BaseXPath, DimensionPath, StringComparison.Ordinal)
          && !string.IsNullOrEmpty(objectDefinition.Topic)
         )
      {
        objectDefinition.CanInsert   = true;
        objectDefinition.CanUpdate   = true;
        objectDefinition.CanDelete   = true;

        // Only a plain dimension table gets "code" as its primary key. Collection tables keep
        // theirs.
        if (string.IsNullOrEmpty(objectDefinition.XPath))
        {
          // Without a collection path, a single dimension is identified by its code.

          objectDefinition.PrimaryKeyField = "code";
        }
      }
    }
  }

  /// <summary>
  ///   Finds the writable dimension table of Twinfield for the provided fields, if any.
  /// </summary>
  /// <param name="owner">
  ///   The global state scoping the request.
  /// </param>
  /// <param name="executionOptions">
  ///   The options controlling the execution.
  /// </param>
  /// <param name="sqlExecutionStep">
  ///   The SQL execution step providing the component and step lineage.
  /// </param>
  /// <param name="entityFields">
  ///   The fields of the table.</param>
  /// <returns>
  ///   The writable dimension table definition, or <c>null</c> when not applicable.
  /// </returns>
  private SoapObjectDefinition? FindWritableDimension(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    EntityFieldCollection entityFields
  )
  {
    string fullQualifiedName =
      entityFields.GetFullQualifiedName(
        owner,
        executionOptions
      );

    // CanInsert, set by EnableDimensionWrites, marks a dimension table as writable. The base path
    // is checked again so other tables with CanInsert are not treated as dimensions.
    if (GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
          .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName) is SoapObjectDefinition objectDefinition
        && objectDefinition.CanInsert
        && string.Equals(objectDefinition.BaseXPath, DimensionPath, StringComparison.Ordinal)
       )
    {
      return objectDefinition;
    }

    return null;
  }


  /// <summary>
  ///   Inserts a row into the table represented by the provided definition.
  /// </summary>
  /// <param name="owner">
  ///   The global state scoping the request.
  /// </param>
  /// <param name="executionOptions">
  ///   The options controlling the execution.
  /// </param>
  /// <param name="sqlExecutionStep">
  ///   The SQL execution step providing the component and step lineage.
  /// </param>
  /// <param name="entityFields">
  ///   The fields of the table.
  /// </param>
  /// <param name="parameterList">
  ///   The names and values of the rows to insert.
  /// </param>
  /// <param name="partitionCode">
  ///   The partition to insert the rows into.
  /// </param>
  /// <param name="identifiedBy">
  ///   The definition used to identify the the primary key, if any.
  /// </param>
  /// <param name="attachTo">
  ///   The object to attach the inserted row to, if any.
  /// </param>
  /// <returns>
  ///   The status and the insert response.
  /// </returns>
  /// <exception cref="Draritix.Basics.DraritixException">
  ///   When insert failed.
  /// </exception>
  public override (ActionResultStatus, InsertResponse) InsertReturnAffectedCount(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    EntityFieldCollection entityFields,
    ParameterList parameterList,
    string? partitionCode,
    object? identifiedBy,
    object? attachTo
  )
  {
    if (entityFields == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgentfr571"
        , "Missing fields of the table."
      );
    }

    if (parameterList == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgentfr572"
        , "Missing values of the row."
      );
    }

    if (!IsOpened
        || !IsWriteTarget(
          owner,
          executionOptions,
          sqlExecutionStep,
          entityFields
        )
       )
    {
      return base.InsertReturnAffectedCount(
        owner,
        executionOptions,
        sqlExecutionStep,
        entityFields,
        parameterList,
        partitionCode,
        identifiedBy,
        attachTo
      );
    }

    // While a transaction is active that this provider is not handling, the insert is left to the
    // base implementation.
    if (IsTransactionActive
        && !IsHandlingTransaction
       )
    {
      return base.InsertReturnAffectedCount(
        owner,
        executionOptions,
        sqlExecutionStep,
        entityFields,
        parameterList,
        partitionCode,
        identifiedBy,
        attachTo
      );
    }

    // No child rows are passed, so a direct insert of a dimension is never rejected for having
    // children.
    return InsertWithChildren(
      owner,
      executionOptions,
      sqlExecutionStep,
      entityFields,
      parameterList,
      partitionCode,
      null
    );
  }

  /// <summary>
  ///   Inserts a row into the table represented by the provided definition.
  /// </summary>
  /// <param name="owner">
  ///   The global state scoping the request.
  /// </param>
  /// <param name="executionOptions">
  ///   The options controlling the execution.
  /// </param>
  /// <param name="sqlExecutionStep">
  ///   The SQL execution step providing the component and step lineage.
  /// </param>
  /// <param name="entityFields">
  ///   The fields of the table.
  /// </param>
  /// <param name="parameterList">
  ///   The names and values of the rows to insert.
  /// </param>
  /// <param name="partitionCode">
  ///   The partition to insert the rows into.
  /// </param>
  /// <param name="identifiedBy">
  ///   The definition used to identify the the primary key, if any.
  /// </param>
  /// <param name="attachTo">
  ///   The object to attach the inserted row to, if any.
  /// </param>
  /// <returns>
  ///   The status and the insert response.
  /// </returns>
  /// <exception cref="Draritix.Basics.DraritixException">
  ///   When insert failed.
  /// </exception>
  public override (ActionResultStatus, InsertResponse) Insert(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    EntityFieldCollection entityFields,
    ParameterList parameterList,
    string? partitionCode,
    object? identifiedBy,
    object? attachTo
  )
  {
    if (entityFields == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgentfr573"
        , "Missing fields of the table."
      );
    }

    if (parameterList == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgentfr574"
        , "Missing values of the row."
      );
    }

    if (!IsOpened
        || !IsWriteTarget(
          owner,
          executionOptions,
          sqlExecutionStep,
          entityFields
        )
       )
    {
      return base.Insert(
        owner,
        executionOptions,
        sqlExecutionStep,
        entityFields,
        parameterList,
        partitionCode,
        identifiedBy,
        attachTo
      );
    }

    // Insert repeats the null checks and target test, then shares the insert path with
    // InsertReturnAffectedCount.
    return InsertReturnAffectedCount(
      owner,
      executionOptions,
      sqlExecutionStep,
      entityFields,
      parameterList,
      partitionCode,
      identifiedBy,
      attachTo
    );
  }

  /// <summary>
  ///   Updates rows in the table represented by the provided definition.
  /// </summary>
  /// <param name="owner">
  ///   The global state scoping the request.
  /// </param>
  /// <param name="executionOptions">
  ///   The options controlling the execution.
  /// </param>
  /// <param name="sqlExecutionStep">
  ///   The SQL execution step providing the component and step lineage.
  /// </param>
  /// <param name="entityFields">
  ///   The fields of the table.
  /// </param>
  /// <param name="queryObject">
  ///   The constraints which rows to update.
  /// </param>
  /// <param name="values">
  ///   The list of column names and values to update.
  /// </param>
  /// <param name="sourceContext">
  ///   The result set of the where sub query.
  /// </param>
  /// <returns>
  ///   The status and the number of affected rows.
  /// </returns>
  /// <exception cref="Draritix.Basics.DraritixException">
  ///   When update failed.
  /// </exception>
  public override (ActionResultStatus, long) Update(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    EntityFieldCollection entityFields,
    QueryObject? queryObject,
    ParameterList values,
    ResultSet sourceContext
  )
  {
    if (entityFields == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgentfr575"
        , "Missing fields of the table."
      );
    }

    if (values == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgentfr576"
        , "Missing values of the update."
      );
    }

    if (!IsOpened
        || !IsWriteTarget(
          owner,
          executionOptions,
          sqlExecutionStep,
          entityFields
        )
       )
    {
      return base.Update(
        owner,
        executionOptions,
        sqlExecutionStep,
        entityFields,
        queryObject,
        values,
        sourceContext
      );
    }

    // The update licence is checked only for tables this provider writes. Other tables go to the
    // base implementation above without this check.
    CheckModuleLicense(
      owner,
      executionOptions,
      "DraritixSqlUpdate"
    );

    long rowsAffected = ApplyUpdateOrDelete(
      owner,
      executionOptions,
      sqlExecutionStep,
      entityFields,
      queryObject,
      values
    );

    return (ActionResultStatus.Successful, rowsAffected);
  }

  /// <summary>
  ///   Deletes rows in the table represented by the provided definition.
  /// </summary>
  /// <param name="owner">
  ///   The global state scoping the request.
  /// </param>
  /// <param name="executionOptions">
  ///   The options controlling the execution.
  /// </param>
  /// <param name="sqlExecutionStep">
  ///   The SQL execution step providing the component and step lineage.
  /// </param>
  /// <param name="entityFields">
  ///   The fields of the table.
  /// </param>
  /// <param name="queryObject">
  ///   The constraints which rows to delete.
  /// </param>
  /// <returns>
  ///   The status and the number of affected rows.
  /// </returns>
  /// <exception cref="Draritix.Basics.DraritixException">
  ///   When delete failed.
  /// </exception>
  public override (ActionResultStatus, long) Delete(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    EntityFieldCollection entityFields,
    QueryObject? queryObject
  )
  {
    if (entityFields == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgentfr577"
        , "Missing fields of the table."
      );
    }

    if (!IsOpened
        || !IsWriteTarget(
          owner,
          executionOptions,
          sqlExecutionStep,
          entityFields
        )
       )
    {
      return base.Delete(
        owner,
        executionOptions,
        sqlExecutionStep,
        entityFields,
        queryObject
      );
    }

    // The delete licence is checked only for tables this provider writes. Other tables go to the
    // base implementation above without this check.
    CheckModuleLicense(
      owner,
      executionOptions,
      "DraritixSqlDelete"
    );

    long rowsAffected = ApplyUpdateOrDelete(
      owner,
      executionOptions,
      sqlExecutionStep,
      entityFields,
      queryObject,
      null
    );

    return (ActionResultStatus.Successful, rowsAffected);
  }

  /// <summary>
  ///   Postponed inserts afford one bulk Twinfield service write per group of rows of the
  ///   same table provided within the same SQL statement, in stead of a separate write for every
  ///   row.
  /// </summary>
  /// <param name="owner">
  ///   The global state scoping the request.
  /// </param>
  /// <param name="executionOptions">
  ///   The options controlling the execution.
  /// </param>
  /// <param name="actions">
  ///   The actions to handle.
  /// </param>
  /// <param name="objectDefinitionIn">
  ///   The target object definition.
  /// </param>
  /// <param name="queryObject">
  ///   The underlying sub select, if any.
  /// </param>
  /// <param name="parameters">
  ///   The parameters of the statement.
  /// </param>
  /// <param name="sqlExecutionStep">
  ///   The SQL execution step providing the component and step lineage.
  /// </param>
  protected override void HandlePostponedInsertActions(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    PostponedInsertActions actions,
    ObjectDefinition objectDefinitionIn,
    QueryObject? queryObject,
    ParameterList parameters,
    SqlExecutionStep? sqlExecutionStep
  )
  {
    var postponed =
      new List<PostponedInsertAction>();

    var postponedWriteModel =
      new List<PostponedInsertAction>();

    foreach (var pair in actions.Values)
    {
      var writableDimension =
        FindWritableDimension(
          owner,
          executionOptions,
          sqlExecutionStep,
          pair.EntityFields
        );

      // Only a plain dimension table without child rows is batched. Collection tables and rows
      // with children are written one at a time.
      if (writableDimension is not null
          && string.IsNullOrEmpty(writableDimension.XPath)
          && pair.ChildActions.Count == 0
         )
      {
        // A dimension table without children is written in batches of dimensions.

        FlushPostponedWriteModelInserts(
          owner,
          executionOptions,
          sqlExecutionStep,
          postponedWriteModel
        );

        postponed.Add(pair);
      }
      else
      {
        var webServiceDefinition =
          GetWriteModelDefinition(
            owner,
            executionOptions,
            pair.EntityFields
          );

        // Only a top-level write model table with an Alias is batched. This matches the Alias that
        // FlushPostponedWriteModelInserts requires for the bulk element.
        if (webServiceDefinition is not null
            && webServiceDefinition.Alias is not null
            && webServiceDefinition.Parent is null
           )
        {
          // The dimension buffer is flushed before a write model row is buffered. Together with
          // the opposite flush above, rows of different tables reach the service in the order the
          // statement provided them.
          FlushPostponedDimensionInserts(
            owner,
            executionOptions,
            sqlExecutionStep,
            postponed
          );

          postponedWriteModel.Add(pair);
        }
        else
        {
          // A row that cannot be batched flushes both buffers first, so earlier rows are written
          // before it.
          FlushPostponedDimensionInserts(
            owner,
            executionOptions,
            sqlExecutionStep,
            postponed
          );

          FlushPostponedWriteModelInserts(
            owner,
            executionOptions,
            sqlExecutionStep,
            postponedWriteModel
          );

          InsertWithChildren(
            owner,
            executionOptions,
            sqlExecutionStep,
            pair.EntityFields,
            pair.Values,
            pair.PartitionCode,
            pair.ChildActions
          );
        }
      }
    }

    // Every buffered row flushes the other buffer, so at most one of the two lists is non-empty
    // here. The order of these two final flushes therefore does not matter.
    FlushPostponedDimensionInserts(
      owner,
      executionOptions,
      sqlExecutionStep,
      postponed
    );

    FlushPostponedWriteModelInserts(
      owner,
      executionOptions,
      sqlExecutionStep,
      postponedWriteModel
    );
  }

  /// <summary>
  ///   Inserts all postponed rows as a batch per target table, in stead of a separate service
  ///   write for each individual row.
  /// </summary>
  /// <param name="owner">
  ///   The global state scoping the request.
  /// </param>
  /// <param name="executionOptions">
  ///   The options controlling the execution.
  /// </param>
  /// <param name="sqlExecutionStep">
  ///   The SQL execution step providing the component and step lineage.
  /// </param>
  /// <param name="postponed">
  ///   The postponed insert actions, which are cleared once written.
  /// </param>
  private void FlushPostponedWriteModelInserts(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    List<PostponedInsertAction> postponed
  )
  {
    if (postponed.Count == 0)
    {
      return;
    }

    // The licence is checked once per flush rather than per row. An empty flush returns above
    // without checking.
    CheckModuleLicense(
      owner,
      executionOptions,
      "DraritixSqlInsert"
    );

    var preparedNodes =
      new List<(EntityDefinition DefinitionTable, ObjectDefinition? ObjectDefinition, string BatchPostfix, XElement Node)>(
        postponed.Count
      );

    foreach (var postponedInsertAction in postponed)
    {
      var bulkDtoDefinition =
        GetWriteModelDefinition(
          owner,
          executionOptions,
          postponedInsertAction.EntityFields
        );

      if (bulkDtoDefinition is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgentfr578"
          , "Missing write model table of a postponed insert."
        );
      }

      var definitionTable =
        bulkDtoDefinition;

      XElement preparedNode =
        PrepareWriteModelNode(
          owner,
          executionOptions,
          sqlExecutionStep,
          definitionTable,
          postponedInsertAction.Values,
          postponedInsertAction.PartitionCode,
          postponedInsertAction.ChildActions,
          out string batchPostfix,
          out ObjectDefinition objectDefinition
        );

      preparedNodes.Add((definitionTable, objectDefinition, batchPostfix, preparedNode));
    }

    // The list is cleared after every node is prepared but before any batch is sent. A failing
    // send therefore does not make a later flush of the same list send these rows again. A failing
    // preparation leaves the list untouched.
    postponed.Clear();

    // Each request holds rows of one table and one batch postfix only. Rows are sent in batches of
    // up to 25, so 60 rows for one table and postfix give requests of 25, 25 and 10.
    foreach (var batchedByTable in preparedNodes.GroupBy(b => (b.DefinitionTable, b.BatchPostfix)))
    {
      foreach (var batch in batchedByTable
                 .GroupPer(owner, executionOptions, 25)
                 .Select(g => g.ToArray())
              )
      {
        // The Alias of the write model table names the bulk element that wraps the rows. A table
        // without one cannot be batched.
        var batchedDimension =
          batchedByTable.Key.DefinitionTable.Alias
         ?? throw new DraritixSystemException(
           owner,
           executionOptions,
           "itgentfr579"
           , "Missing bulk element of the write model table."
         );

        var batchXmlDimension =
          new XElement(
            batchedDimension,
            batch.Select(c => c.Node)
          );

        var result =
          SendProcessXmlRequest(
            owner,
            executionOptions,
            sqlExecutionStep,
            batch[0].ObjectDefinition,
            batchedByTable.Key.BatchPostfix,
            batchXmlDimension,
            $"insert {batch.Length} into {batchedByTable.Key.DefinitionTable.TableName}",
            "WRITE"
          );

        WriteElementsWithPartialFailure(
          owner,
          executionOptions,
          batch[0].ObjectDefinition,
          batchedByTable.Key.BatchPostfix,
          result,
          batchedByTable.Key.DefinitionTable.Endpoint,
          batchedByTable.Key.DefinitionTable.IsHidden ? batchedByTable.Key.DefinitionTable.Endpoint : null
        );
      }
    }
  }

  /// <summary>
  ///   Gets whether the provided fields are for a table written by the Twinfield provider.
  /// </summary>
  /// <param name="owner">
  ///   The global state scoping the request.
  /// </param>
  /// <param name="executionOptions">
  ///   The options controlling the execution.
  /// </param>
  /// <param name="sqlExecutionStep">
  ///   The SQL execution step providing the component and step lineage.
  /// </param>
  /// <param name="entityFields">
  ///   The fields of the table.
  /// </param>
  /// <returns>
  ///   <c>True</c> when allowed, <c>false</c> otherwise.
  /// </returns>
  private bool IsWriteTarget(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    EntityFieldCollection entityFields)
  {
    // A table counts as a write target when it is either a writable dimension or a write model
    // table. Anything else goes to the base implementation.
    return
         FindWritableDimension(
           owner,
           executionOptions,
           sqlExecutionStep,
           entityFields
         ) is not null
      || GetWriteModelDefinition(
           owner,
           executionOptions,
           entityFields
         ) is not null;
  }

  /// <summary>
  ///   Verifies that the provided module is licensed.
  /// </summary>
  /// <param name="owner">
  ///   The global state scoping the request.
  /// </param>
  /// <param name="executionOptions">
  ///   The options controlling the execution.
  /// </param>
  /// <param name="extension">
  ///   The module to check.
  /// </param>
  /// <exception cref="Draritix.Basics.DraritixLicenceException"></exception>
  private void CheckModuleLicense(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    string extension
  )
  {
    // A module that is not licensed throws before any request is sent. The message and hint are
    // translated for the user.
    if (!LicenseUtility.IsModuleLicensed(
          owner,
          executionOptions,
          extension
        )
       )
    {
      throw new DraritixLicenceException(
        owner,
        executionOptions,
        "itgenlic770"
        , Helpers.Translations.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_cloud_lic770_user_message"
        )
        , Helpers.Translations.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_cloud_lic770_hint"
        )
      );
    }
  }

  /// <summary>
  ///   Inserts a single row into the table represented by the provided definition.
  /// </summary>
#pragma warning disable IDE0051
  private
#pragma warning restore IDE0051
    (ActionResultStatus Status, InsertResponse Response) InsertWithChildren(
      GlobalState owner,
      ExecutionOptions? executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      EntityFieldCollection entityFields,
      ParameterList parameterList,
      string? partitionCode,
      PostponedInsertActions? childActions
    )
  {
    CheckModuleLicense(
      owner,
      executionOptions,
      "DraritixSqlInsert"
    );

    // ReSharper disable LocalVariableHidesOuterVariable
    if (FindWritableDimension(
          owner,
          executionOptions,
          sqlExecutionStep,
          entityFields
        ) is { } writableDimension
       )
    {
      // A dimension insert takes no child rows. Attached rows are rejected before anything is
      // sent.
      if (childActions is not null
          && childActions.Count > 0
         )
      {
        throw
          CreateTranslatedException(
            owner,
            executionOptions,
            "itgentfr536"
            , "fenladex_twinfield_write_no_lines_par1"
            , "The table {0} takes no rows attached to it; insert the rows of a collection table such as the addresses of a customer separately."
            , new object[]
              {
                writableDimension.GetFullQualifiedName(
                  owner,
                  executionOptions,
                  sqlExecutionStep
                )
              }
          );
      }

      if (string.IsNullOrEmpty(
            writableDimension.XPath
          )
         )
      {
        // A dimension table takes its office and code from the columns of the inserted row.

        string batchPostfix = ResolveOfficeCode(
          owner,
          executionOptions,
          sqlExecutionStep,
          parameterList,
          partitionCode,
          writableDimension
        );

        // On insert no existing code is passed. The update path passes the row's code instead.
        XElement node = BuildDimensionElement(
          owner,
          executionOptions,
          sqlExecutionStep,
          writableDimension,
          batchPostfix,
          parameterList,
          null,
          true
        )
        ;

        var result =
          SendProcessXmlRequest(
            owner,
            executionOptions,
            sqlExecutionStep,
            writableDimension,
            batchPostfix,
            node,
            "insert " + writableDimension.TableName,
            "WRITE"
          );

        // The response is validated before the code is read, so a failed insert does not return a
        // code.
        ValidateResponse(
          owner,
          executionOptions,
          writableDimension,
          batchPostfix,
          result,
          true,
          null
        );

        // The code Twinfield assigned to the inserted dimension, only known after the write.

        string? code = result.Element("code")?.Value;

        // The code comes from the service's response, because the service assigns it. It is null
        // when the response has no code element.
        return (ActionResultStatus.Successful, new InsertResponse(code, 1L
          , null
          ));
      }

      // A collection table, one with a non-empty XPath, is written one row at a time without
      // batching.
      DimensionWriteWithRetry(
        owner,
        executionOptions,
        sqlExecutionStep,
        writableDimension,
        parameterList,
        partitionCode,
        RowAction.Text,
        null
      );

      return (ActionResultStatus.Successful, new InsertResponse(null, 1L
        , null
        ));
    }

    if (GetWriteModelDefinition(
          owner,
          executionOptions,
          entityFields
        ) is { } writeModelDefinition
       )
    {
      return
        InsertWriteModel(
          owner,
          executionOptions,
          sqlExecutionStep,
          writeModelDefinition,
          parameterList,
          partitionCode,
          childActions
        );
    }

    // Neither a writable dimension nor a write model table matches, so nothing is written and
    // NOT_FOUND is returned.
    return (ActionResultStatus.Incapable, null
      );
    // ReSharper restore LocalVariableHidesOuterVariable
  }

  /// <summary>
  ///   Inserts all postponed rows addressed to a dimension table as a batch per target table
  ///   and office.
  /// </summary>
  /// <param name="owner">
  ///   The global state scoping the request.
  /// </param>
  /// <param name="executionOptions">
  ///   The options controlling the execution.
  /// </param>
  /// <param name="sqlExecutionStep">
  ///   The SQL execution step providing the component and step lineage.
  /// </param>
  /// <param name="postponed">
  ///   The postponed insert actions, which are cleared once written.
  /// </param>
  private void FlushPostponedDimensionInserts(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    List<PostponedInsertAction> postponed
  )
  {
    if (postponed.Count == 0)
    {
      return;
    }

    CheckModuleLicense(
      owner,
      executionOptions,
      "DraritixSqlInsert"
    );

    var preparedNodes =
      new List<(SoapObjectDefinition DefinitionTable, string BatchPostfix, XElement Node)>(
        postponed.Count
      );

    foreach (var postponedInsertAction in postponed)
    {
      var writableDimension =
        FindWritableDimension(
          owner,
          executionOptions,
          sqlExecutionStep,
          postponedInsertAction.EntityFields
        );

      if (writableDimension is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgentfr580"
          , "Missing writable dimension table of a postponed insert."
        );
      }

      var definitionTable =
        writableDimension;

      string batchPostfix = ResolveOfficeCode(
        owner,
        executionOptions,
        sqlExecutionStep,
        postponedInsertAction.Values,
        postponedInsertAction.PartitionCode,
        definitionTable
      );

      XElement dimensionNode = BuildDimensionElement(
        owner,
        executionOptions,
        sqlExecutionStep,
        definitionTable,
        batchPostfix,
        postponedInsertAction.Values,
        null,
        true
      )
        ;

      preparedNodes.Add((definitionTable, batchPostfix, dimensionNode));
    }

    // Cleared before sending for the same reason as in FlushPostponedWriteModelInserts: a failing
    // batch does not leave rows behind to be resent.
    postponed.Clear();

    // Grouping by table and office means each request targets a single office, since a dimension
    // code is unique within an office only.
    foreach (var batchedByTable in preparedNodes.GroupBy(b => (b.DefinitionTable, b.BatchPostfix)))
    {
      foreach (var batch in batchedByTable
                 .GroupPer(owner, executionOptions, 25)
                 .Select(g => g.ToArray())
              )
      {
        // Dimension rows are wrapped in a "dimensions" element, so one request carries the whole
        // batch.
        var batchedDimension =
          new XElement(
            "dimensions",
            batch.Select(c => c.Node)
          );

        var result =
          SendProcessXmlRequest(
            owner,
            executionOptions,
            sqlExecutionStep,
            batchedByTable.Key.DefinitionTable,
            batchedByTable.Key.BatchPostfix,
            batchedDimension,
            $"insert {batch.Length} into {batchedByTable.Key.DefinitionTable.TableName}",
            "WRITE"
          );

        WriteElementsWithPartialFailure(
          owner,
          executionOptions,
          batchedByTable.Key.DefinitionTable,
          batchedByTable.Key.BatchPostfix,
          result,
          "code",
          null
        );
      }
    }
  }

  /// <summary>
  ///   Updates or deletes rows of the table represented by the provided definition. Every
  ///   dimension is written separately.
  /// </summary>
  private
    long ApplyUpdateOrDelete(
      GlobalState owner,
      ExecutionOptions? executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      EntityFieldCollection entityFields,
      QueryObject? queryObject,
      ParameterList? values
    )
  {
    // ReSharper disable LocalVariableHidesOuterVariable
    var webServiceDefinition =
      FindWritableDimension(
        owner,
        executionOptions,
        sqlExecutionStep,
        entityFields
      );

    // Tables that are neither writable dimensions nor write model tables report zero affected
    // rows.
    if (webServiceDefinition is null)
    {
      var writeModelDefinition = GetWriteModelDefinition(
        owner,
        executionOptions,
        entityFields
      );

      if (writeModelDefinition is null)
      {
        return 0;
      }

      return UpdateOrDeleteWriteModel(
        owner,
        executionOptions,
        sqlExecutionStep,
        writeModelDefinition,
        entityFields,
        queryObject,
        values
      );
    }

    var rows =
      FetchMatchingRows(
        owner,
        executionOptions,
        sqlExecutionStep,
        entityFields,
        queryObject);

    long rowsAffected = 0;

    // A dimension table without XPath is written per row here. Collection tables go through
    // TryWriteOnce below.
    if (string.IsNullOrEmpty(
          webServiceDefinition.XPath
        )
       )
    {
      // A dimension is addressed per row by its office and its code, since the code is unique
      // within an office only.

      foreach ((ISparseArray sparseArray, DatabaseColumnDefinitionCollection columns) in rows)
      {
        // The office comes from the row's partition column. Only when that value converts to null
        // is it resolved from the definition alone, without row values.
        string? batchPostfix =
          DataBasicUtility.ConvertToString(
            owner,
            executionOptions,
            GetColumnValueByName(
              columns,
              sparseArray,
              PartitionCodeColumnName
            )
          )
         ?? ResolveOfficeCode(
           owner,
           executionOptions,
           sqlExecutionStep,
           null,
           null,
           webServiceDefinition
         );

        // A missing code stops the statement. Rows earlier in this loop have already been written
        // and stay changed.
        string code =
          (DataBasicUtility.ConvertToString(
             owner,
             executionOptions,
             GetColumnValueBySourcePath(
               columns,
               sparseArray,
               DimensionCodePath
             )
           ) ?? throw CreateTranslatedException(
                  owner,
                  executionOptions,
                  "itgentfr537"
                  , "fenladex_twinfield_write_code_missing_par1"
                  , "A row of {0} has no code to write."
                  , new object[] { webServiceDefinition.TableName }
                )
          )
          ;

        XElement dimensionNode;
        XElement result;
        // Attempts are counted from 1, so the first wait lasts one second.
        int attempt = 1;

        while (true)
        {
          // The element is rebuilt on every attempt rather than reused. A delete sends only the
          // office, the type and the code, with status "deleted". The type is the table's Topic,
          // which EnableDimensionWrites requires to be non-empty.
          dimensionNode =
            values is null
              ? (new XElement(
                   "dimension"
                 , new XAttribute(
                     "status",
                     "deleted"
                   )
                 , new XElement(
                     OfficeColumn,
                     batchPostfix
                   )
                 , new XElement(
                     "type",
                     webServiceDefinition.Topic
                   )
                 , new XElement(
                     "code",
                     code
                   )))
              : BuildDimensionElement(
                owner,
                executionOptions,
                sqlExecutionStep,
                webServiceDefinition,
                batchPostfix,
                values,
                code,
                false
              )
              ;

          result =
            SendProcessXmlRequest(
              owner,
              executionOptions,
              sqlExecutionStep,
              webServiceDefinition,
              batchPostfix,
              dimensionNode,
              $"{(values == null ? "delete" : "update")} {webServiceDefinition.TableName} {code}",
              "WRITE"
            );

          // At most four requests are sent for one row: the loop ends once attempt reaches 4, and
          // the last response is then validated like any other.
          if (attempt >= 4
              || !IsSuccessResponse(result))
          {
            break;
          }

          // Twinfield rejects writes concurrent with another modification of the same dimension; read
          // the dimension again and repeat the write.

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Twinfield reported a concurrent change of dimension '{code}' written to {webServiceDefinition.TableName} on attempt {attempt}; read again and repeat.",
            "itgentfr556"
            , LoggingLevel.Warning
            , null
            , code
            , null
            , null
            , null
            , null
            , webServiceDefinition.TableName
            , batchPostfix
          );

          // The wait grows by one second per attempt: 1000, 2000 and 3000 milliseconds, so at most
          // six seconds pass before the fourth request.
          ThreadUtility.Sleep(
            owner,
            executionOptions,
            sqlExecutionStep,
            1_000 * attempt,
            "itgentfr557"
            , "twinfield write conflict"
            , batchPostfix
          );

          // Cancellation is checked after the wait and before the next request, so a cancelled
          // statement sends no further attempt for this row.
          executionOptions?.CancellationToken.ThrowIfCancellationRequested();

          attempt++;
        }

        ValidateResponse(
          owner,
          executionOptions,
          webServiceDefinition,
          batchPostfix,
          result,
          false,
          null
        );

        // A delete can come back with status "hide". This is logged as a warning, yet the row
        // still counts as affected below.
        if (values is null
            && string.Equals(
                 result.Attribute(
                   "status")
                 ?.Value,
                 "hide",
                 StringComparison.OrdinalIgnoreCase
               )
           )
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Twinfield keeps dimension '{code}' of office '{batchPostfix}' hidden instead of deleting it, since it is in use.",
            "itgentfr538"
            , LoggingLevel.Warning
            , null
            , code
            , null
            , null
            , null
            , null
            , webServiceDefinition.TableName
            , batchPostfix
          );
        }

        // Every row that passed validation is counted, including deletes the service kept hidden.
        rowsAffected++;
      }
    }
    else
    {
      foreach ((ISparseArray sparseArray, DatabaseColumnDefinitionCollection columns) in rows)
      {
        DimensionWriteWithRetry(
          owner,
          executionOptions,
          sqlExecutionStep,
          webServiceDefinition,
          values,
          DataBasicUtility.ConvertToString(
            owner,
            executionOptions,
            GetColumnValueByName(
              columns,
              sparseArray,
              PartitionCodeColumnName
            )
          ),
          values is null ? RowAction.Date : RowAction.Number,
          (sparseArray, columns)
        );

        rowsAffected++;
      }
    }

    return rowsAffected;
    // ReSharper restore LocalVariableHidesOuterVariable
  }

  /// <summary>
  ///   Gets the rows of the table which comply to the provided query.
  /// </summary>
  /// <param name="owner">
  ///   The global state scoping the request.
  /// </param>
  /// <param name="executionOptions">
  ///   The options controlling the execution.
  /// </param>
  /// <param name="sqlExecutionStep">
  ///   The SQL execution step providing the component and step lineage.
  /// </param>
  /// <param name="entityFields">
  ///   The fields of the table.
  /// </param>
  /// <param name="queryObject">
  ///   The constraints which rows to obtain.
  /// </param>
  /// <returns>
  ///   The complying rows.
  /// </returns>
  private List<(ISparseArray SparseArray, DatabaseColumnDefinitionCollection Columns)> FetchMatchingRows(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    EntityFieldCollection entityFields,
    QueryObject? queryObject
  )
  {
    // Update and delete require at least one filter. A statement without a where clause is refused
    // before anything is read.
    if (queryObject is null
        || !queryObject.HasAnyFilter)
    {
      throw
        CreateTranslatedException(
          owner,
          executionOptions,
          "itgentfr539"
          , "fenladex_twinfield_write_filter_required_par1"
          , "Name the rows of {0} to change with a filter in the where clause; changing all rows at once is not supported."
          , new object[]
            {
              entityFields.GetFullQualifiedName(
                owner,
                executionOptions
              )
            }
        );
    }

    var fetchResult =
      base.Fetch(
        owner,
        executionOptions,
        sqlExecutionStep,
        entityFields,
        queryObject,
        null,
        false,
        false,
        0,
        false
      );

    var rows =
      new List<(
        ISparseArray SparseArray,
        DatabaseColumnDefinitionCollection Columns
      )>();

    // When the fetch returns no data, the list stays empty and the update or delete affects zero
    // rows.
    if (fetchResult.Item2?.Data is null)
    {
      return rows;
    }

    DatabaseColumnDefinitionCollection columns =
      fetchResult.Item2.Fields;

    // Rows from the fetch are kept only when they match every filter, so only rows the where
    // clause names are changed.
    foreach (ISparseArray sparseArray in fetchResult.Item2.Data)
    {
      if (MatchesAllFilters(
            owner,
            executionOptions,
            queryObject,
            columns,
            sparseArray
          )
         )
      {
        rows.Add(
          (sparseArray, columns)
        );
      }
    }

    return rows;
  }
}
