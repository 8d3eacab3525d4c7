/*
 * Runs a parsed DDL statement and streams its result rows by switching on the parsed action. Each
 * ALTER action works the same way. It evaluates one compiled expression, converts the value to
 * text, and stores it on the provider manager, sometimes also in the execution options. It then
 * records a rows-affected count of 1 in the per-execution query state and yields one single-column
 * row holding that count. The table-creation branch checks the primary key and unique constraints
 * against the declared column names and builds index specifications from them, with the primary
 * key first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

// ReSharper disable once CheckNamespace
namespace Draritix.Sql.V1;

/// <summary>
/// Translates a DDL statement into a statement ast tree.
/// </summary>
internal partial class DdlStatementTree
  : StatementTree<DraritixSQL.DdlStatementContext>
  {
  /// <summary>
  /// Returns an Enumerable with result records from this statement.
  /// <param name="_owner">Owner of everything.</param>
  /// <param name="_executionOptions">Execution options.</param>
  /// <param name="_sqlExecutionStep">Execution step for performance planning.</param>
  /// <param name="_sparseArrayPool">Pool for sparse arrays.</param>
  /// <param name="_queryStatePerExecution">State of the query during a single execution.</param>
  /// <param name="_outerRow">A row from an outer query that might be needed.</param>
  /// <param name="_pSqlVariableRow">Data row with SQL parameter variables.</param>
  /// <param name="_oldNewTriggerFields">Columns which might be referred in a trigger.</param>
  /// <param name="_oldTriggerRow">The old record for the trigger.</param>
  /// <param name="_newTriggerRow">The new record for the trigger.</param>
  /// <param name="_sourceTriggerFields">Columns which might be referred in PL/SQL as trigger source.</param>
  /// <param name="_sourceTriggerRow">The source record for the PL/SQL.</param>
  /// </summary>
  private async IAsyncEnumerable<ISparseArray> IterateStatementAsync(
    GlobalState _owner,
    ExecutionOptions _executionOptions,
    SqlExecutionStep _sqlExecutionStep,
    SparseArrayPool _sparseArrayPool,
    IQueryStatePerExecution _queryStatePerExecution,
    ISparseArray _outerRow,
    ISparseArray _pSqlVariableRow,
    SqlColumnDefinitionCollection _oldNewTriggerFields,
    ISparseArray _oldTriggerRow,
    ISparseArray _newTriggerRow,
    SqlColumnDefinitionCollection _sourceTriggerFields,
    ISparseArray _sourceTriggerRow)
    {
    // Faster field access.
    DraritixSQL.DdlStatementContext myAstContext =
      (DraritixSQL.DdlStatementContext)AstContext;

    // The action chosen by the parser picks the branch; an action with no matching case skips the
    // switch, and the enumeration ends without yielding a row.
    DdlActions myAction = myAstContext.Action;

    // Every reporting branch uses this fixed value, so a successful ALTER reports one affected row
    // whatever it changed.
    long rowsAffected = 1;

    switch (myAction)
      {
      case DdlActions.AlterDataDictionary:
        GetProviderByDataContainerAlias(_owner, _executionOptions, _sqlExecutionStep, this.DataContainerAlias);

        // A missing active data dictionary provider is rejected with a translated user message
        // before any sub-action runs.
        if (Manager.GetActiveDataProviderByType<DataDictionaryProvider>(_owner, _executionOptions, _sqlExecutionStep) == null)
          {
          throw new DraritixSqlException(_owner, _executionOptions, "itgensql165", ((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_sql_sql165_user_message"));
          }

        // Only the backing connection string sub-action is handled; any other sub-action throws a
        // system exception that names it.
        switch (this.SubAction)
          {
          case DdlSubActions.AlterDataDictionarySetBackingConnectionString:
            Manager.OpenDataDictionary(_owner, _executionOptions, _sqlExecutionStep, connectionString);

            break;
          default:
            throw new DraritixSystemException(_owner, _executionOptions, "itgensql163", $"Unsupported sub action '{this.SubAction}'.", null, null);
          }

        // The count is stored in the per-execution state before the row is yielded, so it is
        // already set when the consumer receives the row.
        _queryStatePerExecution.SetLastRowsAffected(_owner, _executionOptions, rowsAffected);

        // The result row is taken from the pool with width 1 and holds the rows-affected count as
        // its only value.
        yield return
          SparseArray.CreateWithPooling(_owner, _executionOptions, 1, _sparseArrayPool, rowsAffected);

        break;
      case DdlActions.AlterBillingId:
        {
        // The statement's metadata is compiled into a projection and evaluated exactly once to get
        // the new setting.
        ProjectionMeta compiledExpr =
          myAstContext
            .Meta
            .ProjectionAs(_owner, _executionOptions, _sqlExecutionStep);

        // There is no current row for an ALTER, so null goes where the row normally goes, and the
        // outer row is not passed on; parameter variables and trigger rows are still handed
        // through.
        ISparseArray dummySparseArray = null;

        object billValue =
          compiledExpr.Projection(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, dummySparseArray, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow);

        // Whatever type the expression returns is converted to a string before it is stored.
        string strValue =
          DataBasicUtility
            .ConvertToString(_owner, _executionOptions, billValue);

        ((IBasicProviderManager)Manager).SetBillingId(_owner, _executionOptions, strValue);

        // The billing id is set on the manager and also mirrored into the execution options used
        // by this execution.
        _executionOptions.BillingId = strValue;

        _queryStatePerExecution.SetLastRowsAffected(_owner, _executionOptions, rowsAffected);

        yield return
          SparseArray.CreateWithPooling(_owner, _executionOptions, 1, _sparseArrayPool, rowsAffected);

        break;
        }
      case DdlActions.AlterPoolId:
        {
        // Follows the same evaluate, convert and store sequence as the billing id, but the value
        // is written to the billing pool identity.
        ProjectionMeta compiledExpr =
          myAstContext
            .Meta
            .ProjectionAs(_owner, _executionOptions, _sqlExecutionStep);

        ISparseArray dummySparseArray = null;

        object billValue =
          compiledExpr.Projection(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, dummySparseArray, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow);

        string strValue =
          DataBasicUtility
            .ConvertToString(_owner, _executionOptions, billValue);

        ((IBasicProviderManager)Manager).SetBillingPoolIdentityId(_owner, _executionOptions, strValue);

        // The pool identity is mirrored into the execution options in the same way as the billing
        // id.
        _executionOptions.BillingPoolIdentityId = strValue;

        _queryStatePerExecution.SetLastRowsAffected(_owner, _executionOptions, rowsAffected);

        yield return
          SparseArray.CreateWithPooling(_owner, _executionOptions, 1, _sparseArrayPool, rowsAffected);

        break;
        }
      case DdlActions.AlterSourceAlias:
        {
        ProjectionMeta compiledExpr =
          myAstContext
            .Meta
            .ProjectionAs(_owner, _executionOptions, _sqlExecutionStep);

        ISparseArray dummySparseArray = null;

        object connectionAliasAsObject =
          compiledExpr.Projection(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, dummySparseArray, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow);

        string strValue =
          DataBasicUtility
            .ConvertToString(_owner, _executionOptions, connectionAliasAsObject);

        // The alias is resolved to an active provider, with the flag set to true, before it is
        // stored; unlike the billing values, it is not mirrored into the execution options.
        Manager.GetActiveProviderByConnectionAlias(_owner, _executionOptions, _sqlExecutionStep, strValue, true);

        ((IBasicProviderManager)Manager).SetIuidSourceAlias(_owner, _executionOptions, strValue);

        _queryStatePerExecution.SetLastRowsAffected(_owner, _executionOptions, rowsAffected);

        yield return
          SparseArray.CreateWithPooling(_owner, _executionOptions, 1, _sparseArrayPool, rowsAffected);

        break;
        }
      case DdlActions.AlterBillingReference:
        {
        ProjectionMeta compiledExpr =
          myAstContext
            .Meta
            .ProjectionAs(_owner, _executionOptions, _sqlExecutionStep);

        ISparseArray dummySparseArray = null;

        object billValue =
          compiledExpr.Projection(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryStatePerExecution, dummySparseArray, _pSqlVariableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow);

        string strValue =
          DataBasicUtility
            .ConvertToString(_owner, _executionOptions, billValue);

        ((IBasicProviderManager)Manager).SetBillingReference(_owner, _executionOptions, strValue);

        // The billing reference is mirrored into the execution options in the same way as the
        // billing id.
        _executionOptions.BillingReference = strValue;

        _queryStatePerExecution.SetLastRowsAffected(_owner, _executionOptions, rowsAffected);

        yield return
          SparseArray.CreateWithPooling(_owner, _executionOptions, 1, _sparseArrayPool, rowsAffected);

        break;
        }
      case DdlActions.CreateTable:
        {
        DraritixSQL.CreateTableArgumentContext createTableArgument = (DraritixSQL.CreateTableArgumentContext)this.AstContext;

        // primaryKey holds the single allowed primary key, and uniqueCount numbers the generated
        // names of unnamed unique constraints.
        IndexSpecification primaryKey = null;
        string tableName = this.TableName;
        int uniqueCount = 0;

        // Declared column names are kept in declaration order, and a name that resolves to null
        // becomes an empty string, so the list never holds null entries.
        List<string> columnNames =
          createTableArgument
            .createTableArgumentList()
            .createTableArgument()
            .Select(arg => TransformToExpression.GetNameFromIdentifier(_owner, _executionOptions, _sqlExecutionStep, arg.fieldName, false) ?? string.Empty)
            .ToList();

        List<IndexSpecification> indexes = [];

        // This local function shares primaryKey, uniqueCount, columnNames and indexes with the
        // branch, so it must only be called after columnNames has been built.
        void AddIndex(
          string constraintName,
          bool isPrimaryKey,
          IEnumerable<string> columns)
          {
          // A second primary key clause fails here, because the first call has already set
          // primaryKey.
          if (isPrimaryKey && primaryKey != null)
            {
            throw
              new ValidationException(
                _owner,
                _executionOptions,
                "itgensql962",
                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_sql_sql962_user_message_par1"), tableName),
                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_sql_sql962_hint_par1"), tableName));
            }

          // Unnamed constraints get generated names. For a table named orders, the key becomes
          // orders_pk and unnamed unique constraints become orders_uk1, orders_uk2 and so on.
          // Named constraints do not advance the counter, because the right side of ??= only runs
          // when the name is null.
          constraintName ??=
            isPrimaryKey
              ? tableName + "_pk"
              : $"{tableName}_uk{++uniqueCount}";

          IndexSpecification index =
            new IndexSpecification(
              _owner,
              _executionOptions,
              constraintName,
              true,
              null);

          foreach (string column in columns)
            {
            // Matching ignores case, and the declared spelling is what gets stored, so a
            // constraint on ID over a declared column Id records Id.
            string match = columnNames.FirstOrDefault(c => string.Equals(c, column, StringComparison.OrdinalIgnoreCase));

            // A constraint column that is not among the table's declared columns throws with both
            // the column and table names.
            if (match == null)
              {
              throw new ValidationException(
                _owner,
                _executionOptions,
                "itgensql963",
                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_sql_sql963_user_message_par2"), column, tableName),
                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_sql_sql963_hint_par2"), column, tableName));
              }

            // Naming the same column twice in one constraint throws; because matching ignores
            // case, Id and id in one list are also rejected.
            if (index.Columns.Contains(match, StringComparer.OrdinalIgnoreCase))
              {
              throw new ValidationException(
                _owner,
                _executionOptions,
                "itgenisr099",
                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_sql_isr099_user_message_par2"), match, constraintName),
                null);
              }

            index.Columns.Add(match);
            }

          // The primary key is inserted at index 0, so it leads the list ahead of every unique
          // constraint.
          if (isPrimaryKey)
            {
            primaryKey = index;
            indexes.Insert(0, index);
            }
          else
            {
            indexes.Add(index);
            }
          }

        // Primary key clauses are processed first; each clause's identifiers are resolved the same
        // way as the declared columns before validation.
        foreach (DraritixSQL.CreateTablePrimaryKeyContext primaryKeyContext
                 in
                 createTableArgument
                   .createTablePrimaryKey())
          {
          AddIndex(
            primaryKeyContext.constraintName?.Text,
            true,
            primaryKeyContext
              .columnNoAliasList()
              .columnNoAlias()
              .Select(
                c => TransformToExpression.GetNameFromIdentifier(_owner, _executionOptions, _sqlExecutionStep, c.identifier(), false) ?? string.Empty)
              .ToList());
          }

        // Unique constraints are added after the key in clause order, which sets the numbering of
        // their generated names.
        foreach (DraritixSQL.CreateTableUniqueConstraintContext uniqueKeyContext in
                 createTableArgument
                  .createTableUniqueConstraint())
          {
          AddIndex(
            uniqueKeyContext.constraintName?.Text,
            false,
            uniqueKeyContext
              .columnNoAliasList()
              .columnNoAlias()
              .Select(
                c => TransformToExpression.GetNameFromIdentifier(_owner, _executionOptions, _sqlExecutionStep, c.identifier(), false) ?? string.Empty)
              .ToList());
          }

        break;
        }
      }

    // The CREATE TABLE branch breaks out of the switch without yielding a row, so after its checks
    // and index building the enumeration simply ends.
    yield break;
    }

  }
