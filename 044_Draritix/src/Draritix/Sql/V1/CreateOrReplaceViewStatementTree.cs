/*
 * Handles a CREATE OR REPLACE VIEW statement in two stages. OnPrepare checks that the views module
 * is licensed and stores the parse context. OnExecute turns that context into a SqlViewSpec,
 * checks the view's SELECT by planning it and recording its output fields, and returns a
 * one-column result set. That result set calls Fetch lazily, and Fetch writes the spec through the
 * data dictionary provider. The spec field is filled by OnExecute and read by Fetch, so the view
 * is only persisted once the returned result set is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Antlr4.Runtime;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Represents a Create Or Replace View statement.
/// </summary>
class CreateOrReplaceViewStatementTree
  : QueryTree<DraritixSQL.CreateOrReplaceViewStatementContext>
{
  /// <summary>
  /// Null until OnPrepare runs; OnExecute throws if it is still null.
  /// </summary>
  private DraritixSQL.CreateOrReplaceViewStatementContext
    input;

  private bool
    ifNotExists;

  /// <summary>
  /// Built in OnExecute and read later by Fetch when the result set is enumerated.
  /// </summary>
  private SqlViewSpec
    spec;

  /// <summary>
  /// The caller's environment is not passed to the base class directly; it is wrapped in a new
  /// ExecutionEnvironment in PSQL mode.
  /// </summary>
  public CreateOrReplaceViewStatementTree(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      ExecutionEnvironment executionEnvironment,
      QueryPlanState queryPlanState) :
    base(
      owner,
      executionOptions,
      sqlExecutionStep,
      manager,
      new ExecutionEnvironment(owner, executionOptions, sqlExecutionStep, executionEnvironment, QueryMode.PSQL),
      queryPlanState
    )
  {
  }

  protected override QueryTree<DraritixSQL.CreateOrReplaceViewStatementContext> OnPrepare(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DraritixSQL.CreateOrReplaceViewStatementContext input)
  {
    // The licence check runs before input is stored, so an unlicensed call leaves the tree
    // unprepared and throws with a translated user message.
    if (!LicenseUtility.IsModuleLicensed(
          owner,
          executionOptions,
          "DraritixSqlViews"))
    {
      throw new DraritixLicenceException(
        owner,
        executionOptions,
        "itgenlic820",
        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic820_user_message"));
    }

    this.input = input;
    return this;
  }

  protected override FirehoseResultSet OnExecute(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      SparseArrayPool sparseArrayPool,
      ParameterList? parameters,
      QueryObject? additionalFilters,
      ExpressionParser? expressionParser,
      IQueryStatePerExecution queryStatePerExecution)
  {
    if (input == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgensql484",
        "Missing input.");
    }

    var selectStatementContext = input.selectStatement();

    var originalSql = selectStatementContext.GetOriginalText();

    // A single reading of DateTime.UtcNow is passed to both timestamp arguments, so they are
    // exactly equal.
    var currentDateTimeUnspecifiedKind = DateTime.UtcNow;

    // The action comes from both the CREATE OR REPLACE clause and the IF NOT EXISTS clause, and
    // the force flag is true only when the FORCE token is present.
    spec = new SqlViewSpec(
      TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, input.viewName.identifier(), true),
      TransformToExpression.GetCreateOrReplaceAction(owner, executionOptions, sqlExecutionStep, input.createOrReplace(), input.ifNotExists()),
      selectStatementContext,
      originalSql,
      input.FORCE() != null,
      currentDateTimeUnspecifiedKind,
      currentDateTimeUnspecifiedKind);

    ifNotExists = input.ifNotExists() != null;

    // Validate.
    try
    {
      // The options are cloned so that turning on DerivesDiscretionTypes for validation does not
      // change the caller's executionOptions.
      var forDiscretionOptions = executionOptions.Clone(owner, executionOptions, "OnExecute");

      // We need discretion types for the views.
      forDiscretionOptions.DerivesDiscretionTypes = true;

      // The SELECT is planned in plain SQL mode with no PSQL scope, parameters or filters, and
      // only to obtain its output fields for the spec.
      var queryTreeForView =
        QueryTree.CreateFrom(
          owner,
          forDiscretionOptions,
          sqlExecutionStep,
          Manager,
          spec.SelectStatementContext,
          new ExecutionEnvironment(owner, forDiscretionOptions, sqlExecutionStep, QueryMode.SQL, (PSqlScope?)null),
          QueryPlanState,
          null);

      var queryPlanForView =
        QueryPlan.CreateFrom(
          owner,
          forDiscretionOptions,
          sqlExecutionStep,
          queryTreeForView,
          Manager,
          parameters: null,
          additionalFilters: null,
          QueryPlanState,
          queryStatePerExecution: null);

      spec.SetFields(
        owner,
        executionOptions,
        queryPlanForView.GetFields(owner, forDiscretionOptions, sqlExecutionStep));
    }
    catch (Exception exception)
    {
      // With FORCE, a failure while planning is kept on the spec and the view is still persisted
      // later. Without FORCE, the bare throw rethrows the exception with its original stack trace.
      if (spec.Force)
      {
        spec.ExceptionOnFieldsEvaluation = exception;
      }
      else
      {
        throw;
      }
    }

    // The result has one column, which carries the rows-affected count.
    var statementsColumn =
      SqlEngine.CreateRowsAffectedColumn(owner, executionOptions, "create or replace view");

    var fields =
      new SqlColumnDefinitionCollection(
        owner,
        executionOptions,
        new[]
        {
          statementsColumn
        });

    // Fetch is only wrapped here, so no dictionary write happens until a consumer enumerates this
    // result set.
    return new FirehoseResultSet(
      owner,
      executionOptions,
      Manager,
      alias: null,
      fields,
      (
        _owner,
        _executionOptions,
        _sqlExecutionStep,
        _sparseArrayPool,
        _queryStatePerExecution,
        _outerRow,
        _pSqlVariableRow,
        _oldNewTriggerFields,
        _oldTriggerRow,
        _newTriggerRow,
        _sourceTriggerFields,
        _sourceTriggerRow
      ) =>
        Fetch(
          _owner,
          _executionOptions,
          _sqlExecutionStep,
          _sparseArrayPool,
          _queryStatePerExecution,
          _outerRow,
          _pSqlVariableRow,
          _oldNewTriggerFields,
          _oldTriggerRow,
          _newTriggerRow,
          _sourceTriggerFields,
          _sourceTriggerRow).ToAsyncEnumerable(),
      $"Create or replace view '{spec.Name}'", false, null, null);
  }

  private IEnumerable<ISparseArray?> Fetch(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    ISparseArray? outerRow,
    ISparseArray? pSqlVariableRow,
    SqlColumnDefinitionCollection? oldNewTriggerFields,
    ISparseArray? oldTriggerRow,
    ISparseArray? newTriggerRow,
    SqlColumnDefinitionCollection? sourceTriggerFields,
    ISparseArray? sourceTriggerRow)
  {
    // The provider is looked up at fetch time rather than during OnExecute.
    var dictionaryDataProvider =
      Manager
        .GetActiveDataProviderByType<DataDictionaryProvider>(
          owner,
          executionOptions,
          sqlExecutionStep);

    if (dictionaryDataProvider == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenpse135",
        "No data dictionary provider found.");
    }

    if (spec == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenpse260",
        "No specification found.");
    }

    // A true return from PersistView counts as one affected row and a false return as zero.
    long rowsAffected = dictionaryDataProvider.PersistView(
      owner,
      executionOptions,
      sqlExecutionStep,
      spec) ? 1 : 0;

    // The count is stored on the per-execution state before the row is yielded, so it is already
    // set when the consumer reads the row.
    queryStatePerExecution.SetLastRowsAffected(owner, executionOptions, rowsAffected);

    // CREATE OR REPLACE VIEW always returns a value.
    yield return SparseArray.CreateWithPooling(owner, executionOptions, 1, sparseArrayPool, rowsAffected);
  }
}
