/*
 * Implements row fetching for an ANSI SQL provider. The two override entry points check the field
 * list, the license and whether the provider is open, then try up to three ways to get rows. First
 * the base class fetch, then the connection-level FetchInternal overload on a pooled connection,
 * and last FetchUntyped, which writes SELECT text itself from the query object. FetchUntyped sets
 * the query's point in time through the manager before running its statements and resets it
 * afterwards, on success and on failure. The caller's query object is changed along the way: a
 * single fetch may raise its row limit to two, and its select fields are replaced by a
 * de-duplicated list.
 */
#nullable disable

using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;

namespace Draritix.Data
{
  public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider
  {
    #region Protected
    /// <summary>
    /// Returns a yielded result set by trying the base fetch, then a pooled-connection fetch, then
    /// FetchUntyped with primary key following, each only if the previous one did not succeed.
    /// Whenever the provider is open it reports Successful, even if every attempt produced no rows
    /// and the result is null; Error is returned only when the provider is closed.
    /// </summary>
    protected override (ActionResultStatus, YieldedResultSet) FetchYieldUnfilteredInternal(
      GlobalState owner, ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , EntityFieldCollection entityFields, QueryObject queryObject
      , ParameterList parameters
      , bool fetchSingle, bool fetchCountFirst
      , int pagingSteps, bool fetchCount
    )
    {
      // Checked before the license test because that test reads FullQualifiedName from this
      // collection.
      if (entityFields == null)
      {
        throw new DraritixSystemException(
          owner, executionOptions, "itgenase075", "The list of fields to retrieve is missing."
        );
      }

      // A license is demanded only when soft validation does not allow SQL selects and the license
      // utility says this table needs one; both conditions must hold.
      if (
        !SoftLicenseValidation.AllowDraritixSqlSelect
        && LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, entityFields.FullQualifiedName)
      )
      {
        throw new DraritixLicenseException(
          owner, executionOptions, "itgenlic520"
          , ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
            "fenladex_sql_lic520_user_message"
          )
          , ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
            "fenladex_sql_lic520_hint"
          )
          , null
          , null, entityFields.FullQualifiedName
        );
      }

      if (IsOpened)
      {
        if (queryObject == null)
        {
          queryObject = new QueryObject();
        }

        // Limiting a single fetch to two rows is enough to tell one row from several. The typed
        // fetch below raises an error when more than one comes back. A non-null query object is
        // the caller's own instance, so the caller sees this change.
        if (fetchSingle && queryObject.NumberOfRows == 0)
        {
          queryObject.NumberOfRows = 2;
        }

        var metadata = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, entityFields.FullQualifiedName, true).Item2;

        if (metadata == null)
        {
          throw new DraritixSystemException(
            owner, executionOptions, "itgenase107"
            , $"Data container with column data could not be determined of table '{entityFields.FullQualifiedName}'."
          );
        }

        YieldedResultSet result;
        ActionResultStatus actionResultStatus;

        // Only the first metadata entry is looked at. Without an object definition there, both
        // earlier attempts are skipped by marking the status Incapable, which leads straight to
        // FetchUntyped.
        if (metadata.FirstOrDefault().Value != null)
        {
          (actionResultStatus, var yieldedResultSet, _) = base.FetchInternal(
            owner, executionOptions, sqlExecutionStep
            , entityFields, queryObject
            , parameters
            , fetchSingle, fetchCountFirst
            , pagingSteps, fetchCount
          );

          // The null-conditional keeps result null when the base fetch produced no result set.
          result = yieldedResultSet?.ToYieldedResultSet(owner, executionOptions, Manager, this);

          if (!actionResultStatus.IsSuccessState())
          {
            // Starts as null so the finally block releases only a connection that was actually
            // acquired; if acquiring throws, nothing is released.
            Connection connection = null;

            try
            {
              connection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep,
                new ConnectionContext(GetUserLogOnCode(owner, executionOptions),
                  DataContainerAlias, $"FetchYield {entityFields.FullQualifiedName}", 6067));

              // This overload takes the pooled connection explicitly and returns the rows through
              // out parameters; the row count is discarded here.
              actionResultStatus =
                FetchInternal(owner, executionOptions, sqlExecutionStep, connection
                  , entityFields, queryObject
                  , parameters
                  , fetchSingle, fetchCountFirst
                  , pagingSteps, fetchCount
                  , out ResultSet resultSet
                  , out long _
                );

              result = resultSet?.ToYieldedResultSet(owner, executionOptions, Manager, this);
            }
            finally
            {
              if (connection != null)
              {
                ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connection);
              }
            }
          }
        }
        else
        {
          actionResultStatus = ActionResultStatus.Incapable;
          result = null;
        }

        // Reached when the base fetch and the connection fetch both failed, or when the status was
        // set to Incapable. FetchUntyped's statements are discarded here.
        if (!actionResultStatus.IsSuccessState())
        {
          result = FetchUntyped(owner, executionOptions, entityFields, queryObject, fetchSingle, true, sqlExecutionStep, out (string, ParameterList)[] _)?.ToYieldedResultSet(owner, executionOptions, Manager, this);
        }

        return (ActionResultStatus.Successful, result);
      }

      // A closed provider is reported through trace and status only, without an exception.
      DraritixTrace.WriteLine(owner, executionOptions, "Fetch yield unfiltered not possible since provider not open.", "itgenase421");

      return (ActionResultStatus.Error, null);
    }

    /// <summary>
    /// Returns rows plus a count. With paging steps or count-first requested, only the count query
    /// runs and the result set is null. Otherwise it tries the base fetch, then a pooled-connection
    /// fetch, then FetchUntyped, and derives the count to match whichever path produced the rows.
    /// </summary>
    protected override (ActionResultStatus, ResultSet, long) FetchInternal(
      GlobalState owner, ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , EntityFieldCollection entityFields, QueryObject queryObject
      , ParameterList parameters
      , bool fetchSingle, bool fetchCountFirst, int pagingSteps
      , bool fetchCount
    )
    {
      if (entityFields == null)
      {
        throw new DraritixSystemException(
          owner, executionOptions, "itgenase020", "The list of fields to retrieve is missing."
        );
      }

      if (
        !SoftLicenseValidation.AllowDraritixSqlSelect
        && LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, entityFields.FullQualifiedName)
      )
      {
        throw new DraritixLicenseException(
          owner, executionOptions, "itgenlic306"
          , ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
            "fenladex_sql_lic306_user_message"
          )
          , ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
            "fenladex_sql_lic306_hint"
          )
          , null
          , null, entityFields.FullQualifiedName
        );
      }

      if (IsOpened)
      {
        if (queryObject == null)
        {
          queryObject = new QueryObject();
        }

        if (fetchSingle && queryObject.NumberOfRows == 0)
        {
          queryObject.NumberOfRows = 2;
        }

        long count;

        ResultSet result;

        // Example: pagingSteps 3 with fetchCountFirst false still takes this branch, so the caller
        // gets a count and a null result set.
        if (pagingSteps > 0 | fetchCountFirst)
        {
          count = FetchCountQuery(
            owner, executionOptions
            , entityFields, queryObject
            , sqlExecutionStep
          );

          result = null;
        }
        else
        {
          (var actionResultStatus, result, count) = base.FetchInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst
            , pagingSteps, fetchCount);

          // The count from the failed base call is not kept. It is overwritten by the connection
          // fetch, or below once FetchUntyped runs.
          if (!actionResultStatus.IsSuccessState())
          {
            Connection connection = null;

            try
            {
              connection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep,
                new ConnectionContext(GetUserLogOnCode(owner, executionOptions),
                  DataContainerAlias, "FetchInternal", 6174));

              actionResultStatus = FetchInternal(
                owner, executionOptions, sqlExecutionStep, connection
                , entityFields, queryObject
                , parameters
                , fetchSingle, fetchCountFirst
                , pagingSteps, fetchCount
                , out result
                , out count
              );
            }
            finally
            {
              if (connection != null)
              {
                ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connection);
              }
            }

            // Only Successful keeps the rows from the connection fetch; every other status,
            // including other success-like ones, falls back to FetchUntyped.
            switch (actionResultStatus)
            {
              case ActionResultStatus.Successful:
                break;
              default:
                // The statements come back through the out parameter so a failure report can show
                // the SQL that was run.
                result = FetchUntyped(
                  owner, executionOptions, entityFields, queryObject, fetchSingle, true, sqlExecutionStep, out (string, ParameterList)[] sqlStatements
                );

                if (result != null)
                {
                  // With the row limit raised to two earlier, a count above one means the single
                  // fetch was ambiguous. The error goes through HandleException with the
                  // statements, and the actual row count is stored in the exception data.
                  if (fetchSingle && result.Data.Count > 1)
                  {
                    var exception = HandleException(
                      owner, executionOptions, sqlExecutionStep
                      , new DraritixSystemException(
                        owner, executionOptions, "itgenase005"
                        ,
                        $"Expected one row from '{entityFields.FullQualifiedName}', but retrieved more than one."
                      )
                      , sqlStatements
                    );

                    exception.Data.AddOrKeepUntyped(owner, executionOptions
                      , "draritix-provider-ansi-fetch-single-count", result.Data.Count.ToString(), false
                    );

                    // Rethrows while keeping the original stack trace. Throw never returns, so the
                    // following line is never reached and only ends the branch with a throw.
                    ExceptionDispatchInfo.Capture(exception).Throw();

                    throw new NotSupportedException();
                  }
                  else
                  {
                    // Count rules: a single fetch counts as 1. A paged fetch with fetchCount runs
                    // a separate count query, because the rows are only one page. Example:
                    // NumberOfRows 50 over 500 matching rows gives count 500, not 50. Otherwise
                    // the count is the number of rows returned.
                    if (fetchSingle)
                    {
                      count = 1;
                    }
                    else if ((queryObject.NumberOfRows > 0 || queryObject.StartIndex > 0) & fetchCount)
                    {
                      count = FetchCountQuery(owner, executionOptions,
                        entityFields, queryObject, sqlExecutionStep);
                    }
                    else
                    {
                      count = result.Data.Count;
                    }
                  }
                }
                else
                {
                  // -1 marks that FetchUntyped returned no result set, which happens when it built
                  // no statements to run.
                  count = -1;
                }

                break;
            }
          }
        }

        // Successful is returned on every open-provider path; failures surface as exceptions
        // instead.
        return (ActionResultStatus.Successful, result, count);
      }

      DraritixTrace.WriteLine(owner, executionOptions, "Fetch not possible since provider not open.", "itgenase422");

      return (ActionResultStatus.Error, null, -1);
    }

    /// <summary>
    /// Public wrapper that lets the caller decide whether the primary key is added to the
    /// selection; the generated statements are not passed back.
    /// </summary>
    public ResultSet FetchQuery(
      GlobalState owner, ExecutionOptions executionOptions
      , EntityFieldCollection entityFields, QueryObject queryObject
      , bool fetchSingle, bool addPrimaryKeyField
      , SqlExecutionStep sqlExecutionStep
    )
    {
      return FetchUntyped(owner, executionOptions, entityFields, queryObject, fetchSingle, addPrimaryKeyField, sqlExecutionStep, out (string, ParameterList)[] _);
    }

    /// <summary>
    /// Builds one or more SELECT statements from the query object, runs each through
    /// PassthroughSqlActionTable, and merges their rows into one result set. The order is: set the
    /// point in time, resolve metadata and names, de-duplicate and complete the select list, write
    /// the SQL text (paged or plain), execute, and reset the point in time. sqlStatements returns
    /// exactly what was executed.
    /// </summary>
    private ResultSet FetchUntyped(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, bool fetchSingle, bool followFields, SqlExecutionStep sqlExecutionStep, out (string, ParameterList)[] sqlStatements)
    {
      if (entityFields == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenase105", "Missing entity fields.");
      }

      if (queryObject == null)
      {
        queryObject = new QueryObject();
      }

      // Only read inside the followFields branch, where it becomes true once the primary key is
      // known to be selected or everything is selected.
      var selectAll = true;

      // The point in time is passed as a single datetime parameter named "1" to the manager's
      // SetPointInTime action, so the statements below read data as of that moment.
      if (queryObject.PointInTime.HasValue)
      {
        var parameters = new ParameterList(1);

        parameters.Add(owner, executionOptions, "1", "datetime", queryObject.PointInTime);

        Manager.ExecuteAction(owner, executionOptions, sqlExecutionStep, "SetPointInTime", parameters);
      }

      var metadata = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, entityFields.FullQualifiedName, true).Item2;

      if (metadata == null)
      {
        throw new DraritixSystemException(
          owner, executionOptions, "itgenase108"
          , $"Data container with column data could not be determined of table '{entityFields.FullQualifiedName}'."
        );
      }

      // Only the first metadata entry supplies the table definition used for naming.
      var firstConfiguredObject = metadata.FirstOrDefault();

      var objectDefinition = firstConfiguredObject.Value;

      var escapedTableName =
        GetEscapedTableName(owner, executionOptions, sqlExecutionStep, queryObject, entityFields, objectDefinition, false);

      var escapedFullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      DynamicEntityFieldCollection filteredSelectFields;
      DatabaseColumnList filteredNetSelectFields;

      // Removes duplicate select fields by name and keeps the first occurrence. Example: Id, Name,
      // Id becomes Id, Name, with one trace line for the second Id. A null selection becomes an
      // empty list.
      if (queryObject.SelectFields == null)
      {
        filteredSelectFields = new DynamicEntityFieldCollection(0);
        filteredNetSelectFields = new DatabaseColumnList(0);
      }
      else
      {
        filteredSelectFields = new DynamicEntityFieldCollection(
          queryObject.SelectFields.Count);

        filteredNetSelectFields = new DatabaseColumnList(
          queryObject.SelectFields.Count);

        foreach (var selectField in queryObject.SelectFields)
        {
          if (!filteredSelectFields.ContainsField(owner, executionOptions, selectField.Name))
          {
            filteredSelectFields.Add(owner, executionOptions, selectField);
            filteredNetSelectFields.Add(selectField);
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, Draritix.Basics.StringifyFormat.FormatSafe(
              "Removed field '{0}' from select fields since it is duplicate", selectField.Name), "itgenase245");
          }
        }
      }

      // From here on the query's selection is the de-duplicated list, and the caller's query
      // object keeps it.
      queryObject.SelectFields = filteredNetSelectFields;

      if (followFields)
      {
        // An empty selection is filled in. FetchAll leaves the list empty, which later becomes
        // '*'. Default select fields are copied and still need the primary key check. With
        // neither, the list also stays empty and means '*'.
        if (queryObject.SelectFields == null || queryObject.SelectFields.Count == 0)
        {
          if (queryObject.FetchAll)
          {
            queryObject.SelectFields = new DatabaseColumnList(entityFields.Count);
            selectAll = true;
          }
          else if (entityFields.DefaultSelectFields != null)
          {
            queryObject.SelectFields = new DatabaseColumnList(entityFields.DefaultSelectFields);
            selectAll = false;
          }
          else
          {
            queryObject.SelectFields = new DatabaseColumnList(entityFields.Count);
            selectAll = true;
          }
        }
        else
        {
          // An explicit selection must be checked for the primary key below.
          selectAll = false;
        }

        // Makes sure a partial selection includes the primary key. An existing entry is found by
        // == comparison; otherwise the key is appended at the end of the list.
        if (!selectAll && queryObject.SelectFields != null && queryObject.SelectFields.Count > 0)
        {
          var primaryKeyField = entityFields.GetPrimaryKeyField(owner, executionOptions);

          foreach (var fieldToSelect in queryObject.SelectFields)
          {
            if (fieldToSelect == primaryKeyField)
            {
              selectAll = true;

              break;
            }
          }

          if (!selectAll && primaryKeyField != null)
          {
            // Also include primary key, even thought sorted first or last.
            queryObject.SelectFields.Add(primaryKeyField);

            selectAll = true;
          }

          // Reaching here with selectAll false means the key could not be included, so the fetch
          // is refused rather than returning rows without their key.
          if (!selectAll)
          {
            if (primaryKeyField == null)
            {
              throw new DraritixSystemException(owner, executionOptions, "itgenase074"
                , $"Not all fields are selected from '{entityFields.FullQualifiedName}'. The primary key field could not be added to the statement since the name is not defined.");
            }

            throw new DraritixSystemException(owner, executionOptions, "itgenase008"
              , $"Not all fields are selected from '{entityFields.FullQualifiedName}'. The primary key field '{primaryKeyField}' could not be added to the statement.");
          }
        }
      }

      StringBuilder selectFromRow;
      bool firstIteration;

      // Only paging specific metadata for complex queries which require subqueries.
      if (queryObject.NumberOfRows > 0 || queryObject.StartIndex > 0)
      {
        // A row limit or start index needs a stable order. If the query has no sort clause,
        // ordering falls back to the primary key. Example: key Id gives "order by Id". A single
        // fetch gets no order at all.
        string orderBy;

        if (!fetchSingle)
        {
          orderBy = GetSortClause(owner, executionOptions, queryObject);

          var primaryKeyField = entityFields.GetPrimaryKeyField(owner, executionOptions);

          if (string.IsNullOrEmpty(orderBy) && primaryKeyField != null)
          {
            orderBy = "order by " + primaryKeyField.Name;
          }
        }
        else
        {
          orderBy = null;
        }

        firstIteration = true;

        // With a row limit, every column is prefixed with the table alias "e". Example: Id and
        // Name become "e." plus each escaped name, joined by ", ", and an empty list gives "e.*".
        // Only a start index with no limit leaves the columns unprefixed.
        var defineRowIdentifier = queryObject.NumberOfRows != 0;

        if (queryObject.SelectFields == null || queryObject.SelectFields.Count == 0)
        {
          selectFromRow = new StringBuilder(3);

          if (defineRowIdentifier)
          {
            selectFromRow.Append("e.");
          }

          selectFromRow.Append('*');
        }
        else
        {
          // The capacity is a rough guess of 24 characters per column; the builder grows if more
          // is needed.
          selectFromRow = new StringBuilder(queryObject.SelectFields.Count * 24);

          foreach (var databaseColumn in queryObject.SelectFields)
          {
            if (firstIteration)
            {
              firstIteration = false;
            }
            else
            {
              selectFromRow.Append(", ");
            }

            if (defineRowIdentifier)
            {
              selectFromRow.Append("e.");
            }

            selectFromRow.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, databaseColumn.Name, false));
          }
        }

        // No paging statement is built for a single fetch. A start index, with or without a row
        // limit, is written by the paging statement.
        if (fetchSingle)
        {
          // A single fetch writes the prefix from GetSqlPrefixSelect, an optional hint, the
          // columns, FROM, the escaped table and the alias e. No paging statement is built for it.
          var selectFromRowText =
            new StringBuilder(
              512);
          var postSelectKeywordHint = GetPostSelectKeywordHint(owner, executionOptions, entityFields, queryObject, fetchSingle);
          selectFromRowText.Append(GetSqlPrefixSelect(owner, executionOptions, queryObject));

          if (!string.IsNullOrEmpty(postSelectKeywordHint))
          {
            selectFromRowText.Append(' ');

            selectFromRowText.Append(postSelectKeywordHint);
          }

          selectFromRowText.Append(' ');

          selectFromRowText.Append(selectFromRow);

          selectFromRowText.Append(' ');

          selectFromRowText.Append(SQL_KEYWORD_FROM);

          selectFromRowText.Append(' ');

          selectFromRowText.Append(escapedTableName);

          selectFromRowText.Append(" e");

          // A null return means there is no list of where clauses. Otherwise each entry becomes
          // its own statement, and their rows are merged after execution.
          var whereClauses = GetQueryObjectSqlWhereClauses(
            owner, executionOptions, sqlExecutionStep, queryObject, true,
            true);

          if (whereClauses != null)
          {
            // Optimize in case of where clauses: avoid building same text twice. Doesn't support fetch paging in this version, since this is sequentially.

            var initialStatement = selectFromRowText.ToString();

            // One builder is shared by every lambda call and cleared at its start. ToArray runs
            // the projection at once and in order, so each statement is turned into text before
            // the next one reuses the builder.
            var extendedBuilder = new StringBuilder(initialStatement.Length + 300);

            sqlStatements = whereClauses
              .Select(selectFromRowWhere =>
              {
                // Restart, since we commenced with the initial and not on the first copy.
                extendedBuilder.Clear();

                extendedBuilder.Append(initialStatement);

                extendedBuilder.Append(" ");

                // Where are always in Ansi SQL.
                extendedBuilder.Append(selectFromRowWhere.Item1);

                if (!string.IsNullOrEmpty(orderBy))
                {
                  extendedBuilder.Append(" ");
                  extendedBuilder.Append(orderBy);
                }

                // Each statement gets the parameters derived from its own where-clause entry, not
                // from the whole query.
                return (extendedBuilder.ToString(), GetQueryObjectSqlParameters(owner, executionOptions, selectFromRowWhere.Item2));
              })
              .ToArray();
          }
          else
          {
            if (!string.IsNullOrEmpty(orderBy))
            {
              selectFromRowText.Append(" ");
              selectFromRowText.Append(orderBy);
            }

            // Without a where-clause list there is exactly one statement, with parameters taken
            // from the whole query object.
            var parameters = GetQueryObjectSqlParameters(owner, executionOptions, queryObject);

            sqlStatements = new[] { (selectFromRowText.ToString(), parameters) };
          }
        }
        else
        {
          // Paging with a row limit or a start index is delegated, passing the column list and
          // the order.
          sqlStatements = BuildSqlStatementWithPaging(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, escapedTableName, orderBy,
            $"{selectFromRow}", fetchSingle);
        }
      }
      else
      {
        // Unpaged statements use bare escaped column names without the alias prefix, or '*' when
        // the selection is empty.
        StringBuilder selectFromRowList;

          if (queryObject.SelectFields == null || queryObject.SelectFields.Count == 0) {
            selectFromRowList = new StringBuilder(1);
            selectFromRowList.Append('*');
          }
          else
          {
            firstIteration = true;
            selectFromRowList = new StringBuilder(queryObject.SelectFields.Count * 24);

              foreach (var databaseColumn in queryObject.SelectFields) {
                if (!firstIteration)
                {
                  selectFromRowList.Append(", ");
                }
                else
                {
                  firstIteration = false;
                }

                selectFromRowList.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, databaseColumn.Name, false));
              }
          }

        var selectFromRowListText =
          new StringBuilder(
            512);
        selectFromRowListText.Append(GetSqlPrefixSelect(owner, executionOptions, queryObject));
        selectFromRowListText.Append(" ");
        selectFromRowListText.Append(selectFromRowList);
        selectFromRowListText.Append(" ");
        selectFromRowListText.Append(SQL_KEYWORD_FROM);
        selectFromRowListText.Append(" ");
        selectFromRowListText.Append(escapedTableName);
        selectFromRowListText.Append(" e");

        var whereClauses = GetQueryObjectSqlWhereClauses(
          owner, executionOptions, sqlExecutionStep, queryObject, true,
          true);

        // Unlike the paged branch, there is no primary key fallback here: without a sort in the
        // query, no ORDER BY is written.
        var orderBy = GetSortClause(owner, executionOptions, queryObject);

        if (whereClauses != null)
        {
          // Optimize in case of where clauses: avoid building same text twice. Doesn't support fetch paging in this version, since this is sequentially.

          var initialStatement = selectFromRowListText.ToString();

          var extendedBuilder = new StringBuilder(initialStatement.Length + 300);

          // Same construction as in the paged single-fetch branch: one shared builder, cleared for
          // each where-clause entry and materialised immediately by ToArray.
          sqlStatements = whereClauses
            .Select(selectFromRowListWhere =>
            {
              // Restart, since we commenced with the initial and not on the first copy.
              extendedBuilder.Clear();

              extendedBuilder.Append(initialStatement);

              extendedBuilder.Append(" ");

              extendedBuilder.Append(selectFromRowListWhere.Item1);

              if (!string.IsNullOrEmpty(orderBy))
              {
                extendedBuilder.Append(" ");
                extendedBuilder.Append(orderBy);
              }

              return (extendedBuilder.ToString(), GetQueryObjectSqlParameters(owner, executionOptions, selectFromRowListWhere.Item2));
            })
            .ToArray();
        }
        else
        {
          // A single statement gets the order clause appended directly to the base text.
          if (!string.IsNullOrEmpty(orderBy))
          {
            selectFromRowListText.Append(" ");
            selectFromRowListText.Append(orderBy);
          }

          var parameters = GetQueryObjectSqlParameters(owner, executionOptions, queryObject);

          sqlStatements = new[] { (selectFromRowListText.ToString(), parameters) };
        }
      }


      // Stays null when there are no statements; callers treat a null result as "no result set".
      ResultSet result = null;

      // Statements run one after another. The first batch supplies the fields and audit
      // information, and later batches only append their rows without de-duplication. Example:
      // batches of 3 and 4 rows give 7 rows.
      foreach (var statement in sqlStatements)
      {
        var selectFromRowSql = statement.Item1;
        var parameters = statement.Item2;

        try
        {
          (var actionResultStatus, var batchResult) = PassthroughSqlActionTable(owner, executionOptions, sqlExecutionStep, selectFromRowSql, parameters, escapedFullQualifiedName);

          // A failure status or a missing batch is turned into an exception, so the catch block
          // below handles every failure the same way.
          if (!actionResultStatus.IsSuccessState() || batchResult == null)
          {
            throw new DraritixSystemException(
              owner, executionOptions, "itgenase013"
              , "Executing a SQL action wasn't successful and didn't throw an exception either."
            );
          }

          if (result == null)
          {
            // The result set takes its fields, data and audit information from the first batch.
            result = new ResultSet(owner, executionOptions, Manager, "itgenase715", QueryTreeType.ConjunctiveQuery, batchResult.Fields, batchResult.Data
              , batchResult.AuditInformation);
          }
          else
          {
            result.Data.AddRange(batchResult.Data);
          }
        }
        catch (Exception exception)
        {
          // The point in time is cleared before the error leaves this method.
          ResetPointInTime(owner, executionOptions, sqlExecutionStep, queryObject);

          // HandleException receives the failing statement and its parameters; the capture
          // rethrows while keeping the stack trace, and the line after it is never reached.
          ExceptionDispatchInfo.Capture(HandleException(owner, executionOptions, sqlExecutionStep, exception, selectFromRowSql, parameters)).Throw();

          throw new NotSupportedException();
        }
      }

      // On success the point in time is reset only after every statement has run, so all batches
      // read the same moment.
      ResetPointInTime(owner, executionOptions, sqlExecutionStep, queryObject);

      return result;
    }
    #endregion
  }
}
