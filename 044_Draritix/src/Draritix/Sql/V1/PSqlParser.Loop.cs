/*
 * Builds a System.Linq.Expressions tree for one procedural SQL loop statement: a numeric FOR, a
 * FOR over records, a WHILE or a REPEAT block. Each form is parsed inside a fresh child PSqlScope
 * that is disposed when parsing ends, whether it succeeds or throws. Before the body is parsed,
 * the method pushes exit and continue label targets onto that scope, so that EXIT and CONTINUE
 * statements inside the body can jump to the innermost loop. It pops them once the tree is built.
 * PARALLEL variants are handed to separate builders, and SAVE without PARALLEL is rejected at
 * parse time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using Expression = System.Linq.Expressions.Expression;

#nullable enable

namespace Draritix.Sql.V1;

/// <summary>
/// Transforms the DraritixSQL parser output to Linq expression via a visitor pattern.
/// </summary>
static partial class PSqlParser
{
  #region Public methods

  /// <summary>
  /// Returns an expression that runs the loop when the compiled tree is invoked with the owner,
  /// options, execution step, query state and variables parameters. The argument values themselves
  /// are only used while the tree is built. It throws when the loop form, its source, or a dynamic
  /// statement cannot be resolved at parse time.
  /// </summary>
  internal static Expression ParseLoop(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    DraritixSQL.PSqlLoopStatementContext loop,
    PSqlScope parentScope,
    QueryPlanState queryPlanState)
  {
    // The label comes from the loop's source text and is passed to the child scope. Only this
    // scope sees it.
    var isolationLevelState = DataUtility.GetSqlContext(owner, executionOptions, "ParseLoop", loop.GetText());
    // The child scope is created with the parent as its parent. Variables added here, such as the
    // loop index or record fields, are therefore local to the loop and are released when the
    // finally block disposes the scope.
    var subScope = new PSqlScope(owner, executionOptions, sqlExecutionStep, parentScope, null, null, null, isolationLevelState);

    try
    {
      // Every non-throwing branch either assigns result or returns early through a PARALLEL
      // builder. Only the assigned paths reach the label pops below.
      Expression result;

      if (loop.pSqlForNumberLoopStatement() != null)
      {
        var pSqlForNumberLoopStatementContext = loop.pSqlForNumberLoopStatement();

        Expression? from;
        Expression? to;
        Expression? step;

        // This snapshot is taken before any loop variable is added. It is passed only to the
        // parallel builder, which receives the variable set as it was before the loop.
        var loopVariablesSnapshot = subScope.VariableIndexSnapshot;

        // Each bound can be a literal expression or a variable reference. Both are parsed before
        // the index variable is added to the child scope, so a bound can never resolve to the
        // loop's own index.
        if (pSqlForNumberLoopStatementContext.lowerBoundIndex != null)
        {
          var lowerBoundIndexExpression = subScope.ExpressionParser.Transform.VisitExpression(pSqlForNumberLoopStatementContext.lowerBoundIndex).Expression;

          // Bounds are coerced to decimal so that from, to, step and the decimal index variable
          // share one type for the comparisons and arithmetic built below.
          from = Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, subScope.Manager, lowerBoundIndexExpression, false, pSqlForNumberLoopStatementContext.lowerBoundIndex);
        }
        else
        {
          var varName = TransformToExpression.ParseVariableName(owner, executionOptions, sqlExecutionStep, pSqlForNumberLoopStatementContext.lowerBoundVar);

          var varFrom = GetVariable(owner, executionOptions, pSqlForNumberLoopStatementContext, subScope, null, varName);
          from = Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, subScope.Manager, varFrom.GetExpression, false, pSqlForNumberLoopStatementContext.lowerBoundVar);
        }

        // The expression for the upper bound is embedded directly in the loop condition below.
        // Because of that, it is evaluated again on every pass and not just once at entry.
        if (pSqlForNumberLoopStatementContext.upperBoundIndex != null)
        {
          var upperBoundIndexExpression = subScope.ExpressionParser.Transform.VisitExpression(pSqlForNumberLoopStatementContext.upperBoundIndex).Expression;

          to = Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, subScope.Manager, upperBoundIndexExpression, false, pSqlForNumberLoopStatementContext.upperBoundIndex);
        }
        else
        {
          var varName = TransformToExpression.ParseVariableName(owner, executionOptions, sqlExecutionStep, pSqlForNumberLoopStatementContext.upperBoundVar);

          var varTo = GetVariable(owner, executionOptions, pSqlForNumberLoopStatementContext, subScope, null, varName);
          to = Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, subScope.Manager, varTo.GetExpression, false, pSqlForNumberLoopStatementContext.upperBoundVar);
        }

        // The step follows the same rules as the bounds. It is also re-evaluated on each
        // increment, so a step taken from a variable that the body changes alters the stride from
        // the next pass on.
        if (pSqlForNumberLoopStatementContext.stepIndex != null)
        {
          var stepIndexExpression = subScope.ExpressionParser.Transform.VisitExpression(pSqlForNumberLoopStatementContext.stepIndex).Expression;

          step = Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, subScope.Manager, stepIndexExpression, false, pSqlForNumberLoopStatementContext.stepIndex);
        }
        else
        if (pSqlForNumberLoopStatementContext.stepVar != null)
        {
          var varName = TransformToExpression.ParseVariableName(owner, executionOptions, sqlExecutionStep, pSqlForNumberLoopStatementContext.stepVar);

          var varStep = GetVariable(owner, executionOptions, pSqlForNumberLoopStatementContext, subScope, null, varName);
          step = Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, subScope.Manager, varStep.GetExpression, false, pSqlForNumberLoopStatementContext.stepVar);
        }
        else
        {
          // Without an explicit step the loop counts up by one (down with REVERSE). For example,
          // from 1 to 3 runs the body with 1, 2 and 3, and leaves the variable at 4 afterwards. If
          // from is already greater than to, the body never runs.
          step = Expression.Constant(1M);
        }

        // PARALLEL returns before any label is pushed or any index variable is added. The parallel
        // builder gets the parsed bounds and the earlier snapshot and creates its own structure.
        if (pSqlForNumberLoopStatementContext.PARALLEL() != null)
        {
          return ParseParallelForNumberLoop(owner, executionOptions, sqlExecutionStep, pSqlForNumberLoopStatementContext, subScope, queryPlanState, loopVariablesSnapshot, from, to, step);
        }
        else
        if (pSqlForNumberLoopStatementContext.SAVE() != null)
        {
          throw new ValidationException(
            owner, executionOptions,
            "itgenpsp028",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp006_msg"),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp006_hint_2"));
        }
        else
        {
          // The index name is read from the grammar context and registered as a decimal variable
          // in the child scope. The body parsed further down therefore resolves it to this loop's
          // variable, shadowing any outer variable with the same name.
          var @index = TransformToExpression.ParseVariableName(owner, executionOptions, sqlExecutionStep, pSqlForNumberLoopStatementContext.index);

          var loopVariable = AddVariable(
            owner, executionOptions, sqlExecutionStep,
            loop, subScope, null,
            @index, "decimal", "number", typeof(decimal));
          // Labels are named after the index variable, which makes nested loops over different
          // indexes easy to tell apart in the expression tree.
          var breakLabel = DataUtility.GetSqlContext(owner, executionOptions, "LoopForNumberExit", @index);
          var exitLoopLabelTarget = Expression.Label(typeof(void), breakLabel);
          // These pushes must come before the body is parsed, because EXIT and CONTINUE statements
          // inside the body take the top of these stacks as their target.
          subScope.ExitLoopLabelTargets.Push(exitLoopLabelTarget);
          var continueLabel = DataUtility.GetSqlContext(owner, executionOptions, "LoopForNumberContinue", @index);
          var continueLoopLabelTarget = Expression.Label(typeof(void), continueLabel);
          subScope.ContinueLoopLabelTargets.Push(continueLoopLabelTarget);

          // This reads the index variable's current value, so the condition and the increment see
          // any assignment the body makes to the index.
          var loopVariableExpression = Coerce.ConvertToDecimal(
            owner, executionOptions, sqlExecutionStep,
            subScope.Manager,
            loopVariable.GetExpression, false, pSqlForNumberLoopStatementContext.index);

          // REVERSE starts at to, tests against from and subtracts the step. For example, from 1
          // to 3 REVERSE runs the body with 3, 2 and 1 and leaves the index at 0. With step 2,
          // from 1 to 6 runs 1, 3 and 5 and leaves 7.
          var reverse = pSqlForNumberLoopStatementContext.REVERSE() != null;

          /*
           * for (x = from; x <= to; x = x + step), or with REVERSE for (x = to; x >= from; x = x - step)
           */
          result =
            Expression.Block(
              loopVariable.SetExpression(owner, executionOptions, sqlExecutionStep, reverse ? to! : from!),
              Expression.Loop(
                Expression.Block(
                  Expression.Call(
                    PSqlMethodInfos.checkCancellationMethodInfo,
                    TransformToExpression.OwnerParameterExpression,
                    TransformToExpression.ExecutionOptionsParameterExpression,
                    TransformToExpression.SqlExecutionStepParameterExpression
                    ),
                  Expression.IfThenElse(
                    reverse ? Expression.GreaterThanOrEqual(loopVariableExpression, from!) : Expression.LessThanOrEqual(loopVariableExpression, to!),
                    Expression.Block(
                      ParseLoopBodyWithMemoResets(owner, executionOptions, sqlExecutionStep, pSqlForNumberLoopStatementContext.pSqlBlockOrStatements(), subScope, queryPlanState),
                      Expression.Label(continueLoopLabelTarget),
                      loopVariable.SetExpression(owner, executionOptions, sqlExecutionStep, reverse ? Expression.Subtract(loopVariableExpression, step!) : Expression.Add(loopVariableExpression, step!))
                    ),
                    Expression.Break(exitLoopLabelTarget)
                  )
                ),
                exitLoopLabelTarget
              )
            );
        }
      }
      else
      if (loop.pSqlForRecordLoopStatement() != null)
      {
        // A record loop works in two steps. At parse time, a branch below picks the row source and
        // declares one loop variable per column. At run time, an enumerator yields rows, and each
        // row's values are copied into those variables.
        var pSqlForRecordLoopStatementContext = loop.pSqlForRecordLoopStatement();

        // As in the numeric form, the snapshot precedes the per-column variables and is used only
        // by the parallel builder.
        var loopVariablesSnapshot = subScope.VariableIndexSnapshot;

        // The item name is used as the qualifier for every column variable, and it is also part of
        // the label names. The row and enumerator parameters are local to the block built below.
        var rawItem = TransformToExpression.ParseVariableName(owner, executionOptions, sqlExecutionStep, pSqlForRecordLoopStatementContext.item);
        var rowOfLabel = DataUtility.GetSqlContext(owner, executionOptions, "RowOf", rawItem);
        var rowOf = Expression.Parameter(typeof(ISparseArray), rowOfLabel);
        var setExpressionLabel = DataUtility.GetSqlContext(owner, executionOptions, "SetOf", rawItem);
        var setOfIsolationLevel = Expression.Parameter(typeof(IEnumerator<ISparseArray>), setExpressionLabel);

        Expression valuesExpression;
        // The dictionary maps a column position in the row to the loop variable that receives its
        // value. The runtime fill call gets it as a constant.
        Dictionary<int, PSqlVariable> positionToPSqlVariable;

        // An embedded SELECT gets its column list from the query itself at parse time. At run time
        // the same select context runs through the query tree with a new query state.
        if (pSqlForRecordLoopStatementContext.selectStatement() != null)
        {
          positionToPSqlVariable = [];

          foreach (var item in GetFieldsForSelectStatement(owner, executionOptions, sqlExecutionStep, subScope, pSqlForRecordLoopStatementContext.selectStatement(), queryPlanState))
          {
            var fieldName = item.Name;

            var loopVariable = AddVariable(
                owner, executionOptions, sqlExecutionStep,
                loop, subScope, rawItem,
                fieldName, item.DotnetDataTypeChecked, item.DatabaseDataTypeChecked, DotnetDataType.GetType(owner, executionOptions, item.DotnetDataType, true))!;

            // Positions come from the field metadata. If two fields report the same position, the
            // later one overwrites the earlier entry.
            positionToPSqlVariable[item.Position] = loopVariable;
          }

          // The call captures the child scope, the select context, the scope's parameter list and
          // the plan state as constants. It returns an enumerator of rows when the tree runs.
          valuesExpression = Expression.Call(
            PSqlMethodInfos.executeQueryTreeAsEnumeratorMethodInfo,
            TransformToExpression.OwnerParameterExpression,
            TransformToExpression.ExecutionOptionsParameterExpression,
            TransformToExpression.SqlExecutionStepParameterExpression,
            Expression.New(
              PSqlMethodInfos.queryStateConstructorInfo,
              TransformToExpression.OwnerParameterExpression,
              TransformToExpression.ExecutionOptionsParameterExpression,
              TransformToExpression.QueryStateParameterExpression,
              Expression.Constant("ParseLoop")
            ),
            Expression.Constant(subScope),
            Expression.Constant(pSqlForRecordLoopStatementContext.selectStatement()),
            PSqlMethodInfos.variablesParameterExpression,
            PSqlMethodInfos.selectArgument1Expression,
            PSqlMethodInfos.selectArgument2Expression,
            PSqlMethodInfos.selectArgument3Expression,
            PSqlMethodInfos.selectArgument4Expression,
            PSqlMethodInfos.selectArgument5Expression,
            Expression.Constant(subScope.Parameters, typeof(ParameterList)),
            Expression.Constant(queryPlanState)
            );
        }
        else
        if (pSqlForRecordLoopStatementContext.pSqlExecuteImmediateStatementNS() is { } immediateStatementContext)
        {
          // The dynamic statement must fold to a constant at parse time, because its result
          // columns have to be known now to declare the loop variables.
          var sqlExpressionExpression = subScope.ExpressionParser.Transform.VisitExpression(immediateStatementContext.dynamicSqlStatement).Expression;
          if (sqlExpressionExpression is not ConstantExpression sqlExpressionConstantExpression)
          {
            throw new DraritixSqlException(
              owner, executionOptions,
              "itgenpse049",
              ((ITranslator)Helpers.Translations)
                       .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse049_user_message_par1")
                       .FormatSafe(
                                   ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, loop)
                                  ),
              null
              );
          }

          // The constant is turned into text. A constant that yields no text is reported as a
          // missing statement.
          var sqlExpressionString = DataBasicUtility.ConvertToString(owner, executionOptions, sqlExpressionConstantExpression.Value);

          if (sqlExpressionString == null)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgenpse560",
              "Missing dynamic SQL statement.");
          }

          var sqlExpression = sqlExpressionString;

          var boundResultExpression = subScope.VariablesInScope.Select(v => v.FieldDefinition).ToArray();

          // EXECUTE IMMEDIATE with INTO is rejected here, because in this form the rows are
          // delivered through the loop's record variables.
          if (immediateStatementContext.intoVariables != null)
          {
            throw new DraritixSqlException(
              owner, executionOptions,
              "itgenpse050",
              ((ITranslator)Helpers.Translations)
                       .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse050_user_message_par1")
                       .FormatSafe(
                                   ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, loop)
                                 )
            );
          }

          // Column metadata for the dynamic text comes from the scope manager without running the
          // query. A null result means the columns could not be determined.
          var metadata = subScope.Manager.GetQueryMetadata(owner, executionOptions, sqlExecutionStep, null, sqlExpression, null, "itgenpse275");

          if (metadata == null)
          {
            throw new ValidationException(
              owner,
              executionOptions,
              "itgenpse051",
              ((ITranslator)Helpers.Translations)
                       .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse051_user_message_par1")
                       .FormatSafe(
                                   sqlExpressionConstantExpression
                                  )
            );
          }

          positionToPSqlVariable = [];

          foreach (var item in metadata!.Fields)
          {
            var fieldName = item.Name;

            var loopVariable = AddVariable(
                owner, executionOptions, sqlExecutionStep,
                loop, subScope, rawItem,
                fieldName, item.DotnetDataTypeChecked, item.DatabaseDataTypeChecked, DotnetDataType.GetType(owner, executionOptions, item.DotnetDataType, true))!;

            positionToPSqlVariable[item.Position] = loopVariable;
          }

          // At run time the original statement expression is passed, not the folded string, so its
          // evaluation happens inside the compiled tree. No result columns or bind declarations
          // are supplied.
          var valuesTableExpression = Expression.Call(
              PSqlMethodInfos.passthroughSqlActionTableMethodInfo,
                TransformToExpression.OwnerParameterExpression,
                TransformToExpression.ExecutionOptionsParameterExpression,
                TransformToExpression.SqlExecutionStepParameterExpression,
              Expression.Constant(subScope.Manager),
              sqlExpressionExpression, // Query
              PSqlMethodInfos.variablesParameterExpression,
              Expression.Constant(null, typeof(DatabaseColumn[])),
              Expression.Constant(null, typeof(PSqlBindVariableDeclaration[]))
            );

          valuesExpression = Expression.Call(
              PSqlMethodInfos.resultSetToEnumeratorMethodInfo,
                TransformToExpression.OwnerParameterExpression,
                TransformToExpression.ExecutionOptionsParameterExpression,
                TransformToExpression.SqlExecutionStepParameterExpression,
              valuesTableExpression
            );
        }
        else
        if (pSqlForRecordLoopStatementContext.pSqlExecuteNativeStatementNS() is { } nativeStatementContext)
        {
          // As with the dynamic form, the native statement must be a constant at parse time so
          // that its columns can be read before the loop variables are declared.
          var nativeSqlExpressionExpression = subScope.ExpressionParser.Transform.VisitExpression(nativeStatementContext.nativeSqlStatement).Expression;
          if (nativeSqlExpressionExpression is not ConstantExpression nativeSqlExpressionConstantExpression)
          {
            throw new DraritixSqlException(
              owner, executionOptions,
              "itgenpse048",
              ((ITranslator)Helpers.Translations)
                       .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse048_user_message_par1")
                       .FormatSafe(
                                   ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, loop)
                                  ),
              null
              );
          }

          var nativeSqlExpressionString = DataBasicUtility.ConvertToString(owner, executionOptions, nativeSqlExpressionConstantExpression.Value);

          if (nativeSqlExpressionString == null)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgenpse561",
              "Missing native SQL statement.");
          }

          // The statement expression is converted to string for the runtime call. The same
          // converted expression is also used as the argument in the error message if metadata
          // lookup fails.
          var nativeSqlExpressionExpressionConverted = Coerce.Convert(owner, executionOptions, sqlExecutionStep, subScope.Manager, nativeSqlExpressionExpression, typeof(string))!;

          // The alias picks the data provider that the native text is sent to. The lookup just
          // below must find an active provider for it.
          var dataContainerAlias = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, nativeStatementContext.dataContainerAliasConstant);
          // This holds the field definitions of every variable visible in the scope at this point.
          // For native SQL they are passed to the runtime call as bound result columns.
          var boundResultExpression = subScope.VariablesInScope.Select(v => v.FieldDefinition).ToArray();

          if (nativeStatementContext.intoVariables != null)
          {
            throw new DraritixSqlException(
              owner, executionOptions,
              "itgenpse046",
              ((ITranslator)Helpers.Translations)
                       .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse046_user_message_par1")
                       .FormatSafe(
                                   ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, loop)
                                 )
            );
          }

          var dataProvider = subScope.Manager.GetActiveProviderByConnectionAlias(
            owner, executionOptions, sqlExecutionStep, dataContainerAlias, true
            );

          if (dataProvider == null)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgenpse562",
              "Missing data provider.");
          }

          // The guard runs before the provider is asked for metadata, so the native text is not
          // sent to the provider unless this check returns normally.
          DiscretionGuard.CheckNativeSql(owner, executionOptions, dataProvider);

          var (status, metadata) = dataProvider.GetQueryMetadata(owner, executionOptions, sqlExecutionStep, null, nativeSqlExpressionString, null);

          // The lookup must report a success state and also return metadata. If either part fails,
          // the statement cannot be looped over.
          if (metadata == null || !status.IsSuccessState())
          {
            throw new ValidationException(
              owner,
              executionOptions,
              "itgenpse047",
              ((ITranslator)Helpers.Translations)
                       .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse047_user_message_par1")
                       .FormatSafe(
                                   nativeSqlExpressionExpressionConverted
                                  )
            );
          }

          positionToPSqlVariable = [];

          foreach (var item in metadata!.Fields)
          {
            var fieldName = item.Name;

            var loopVariable = AddVariable(
                owner, executionOptions, sqlExecutionStep,
                loop, subScope, rawItem,
                fieldName, item.DotnetDataTypeChecked, item.DatabaseDataTypeChecked, DotnetDataType.GetType(owner, executionOptions, item.DotnetDataType, true))!;

            positionToPSqlVariable[item.Position] = loopVariable;
          }

          // The provider is captured as a constant, which ties the compiled tree to the provider
          // instance resolved at parse time. The current query state is passed through.
          var valuesTableExpressionResult = Expression.Call(
            PSqlMethodInfos.passthroughSqlActionTableNativeMethodInfo,
                TransformToExpression.OwnerParameterExpression,
                TransformToExpression.ExecutionOptionsParameterExpression,
                TransformToExpression.SqlExecutionStepParameterExpression,
              Expression.Constant(subScope.Manager),
              nativeSqlExpressionExpressionConverted, // Query
              Expression.Constant(dataProvider, typeof(IDataProvider)),
              Expression.Constant(null, typeof(ParameterList)),
              PSqlMethodInfos.variablesParameterExpression,
              Expression.Constant(boundResultExpression, typeof(DatabaseColumn[])),
              Expression.Constant(null, typeof(DatabaseColumn[])),
              TransformToExpression.QueryStateParameterExpression
              );

          valuesExpression = Expression.Call(
              PSqlMethodInfos.resultSetToEnumeratorMethodInfo,
                TransformToExpression.OwnerParameterExpression,
                TransformToExpression.ExecutionOptionsParameterExpression,
                TransformToExpression.SqlExecutionStepParameterExpression,
              valuesTableExpressionResult
            );
        }
        else
        if (pSqlForRecordLoopStatementContext.recordVariable is { } recordVariable)
        {
          // Here an existing record-set variable is iterated. It must already be visible from the
          // child scope and must carry field metadata.
          var recordName = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, recordVariable.identifier());

          PSqlVariable pSqlVariable;

          if (!subScope.TryGetVariable(owner, executionOptions, null, recordName, out pSqlVariable))
          {
            throw new DraritixSqlException(
              owner, executionOptions,
              "itgenpse271",
              ((ITranslator)Helpers.Translations)
                       .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse017_user_message_par2")
                       .FormatSafe(
                                   ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, pSqlForRecordLoopStatementContext),
                                   recordName
                                  )
            );
          }

          if (pSqlVariable.RecordSetFields == null)
          {
            throw new DraritixSqlException(
              owner, executionOptions,
              "itgenpse272",
              ((ITranslator)Helpers.Translations)
                       .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse272_user_message"));
          }

          // The map is sized from the record set's field count, because exactly one loop variable
          // is added per field.
          positionToPSqlVariable = new Dictionary<int, PSqlVariable>(pSqlVariable.RecordSetFields.Count);

          foreach (var item in pSqlVariable.RecordSetFields!)
          {
            var fieldName = item.Name;

            var loopVariable = AddVariable(
                owner, executionOptions, sqlExecutionStep,
                loop, subScope, rawItem,
                fieldName, item.DotnetDataTypeChecked, item.DatabaseDataTypeChecked, DotnetDataType.GetType(owner, executionOptions, item.DotnetDataType, true))!;

            positionToPSqlVariable[item.Position] = loopVariable;
          }

          // At run time the variable's value is cast to an enumerable of rows and wrapped in an
          // enumerator. The cast fails when the tree runs if the stored value is not such a
          // sequence.
          valuesExpression = Expression.Call(
              PSqlMethodInfos.sparseArrayEnumerableToEnumeratorMethodInfo,
                TransformToExpression.OwnerParameterExpression,
                TransformToExpression.ExecutionOptionsParameterExpression,
                TransformToExpression.SqlExecutionStepParameterExpression,
              Expression.Convert(pSqlVariable.GetExpression, typeof(IEnumerable<ISparseArray>))
            );
        }
        else
        {
          throw new DraritixSqlException(
            owner, executionOptions,
            "itgenpse045",
            ((ITranslator)Helpers.Translations)
                     .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse045_user_message_par2")
                     .FormatSafe(
                                 ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, loop),
                                 loop.GetOriginalText()
                                )
            );
        }

        // The checks for PARALLEL and SAVE come after the source branches, so all four row sources
        // share them. Column variables have already been added when the parallel builder is
        // called.
        if (pSqlForRecordLoopStatementContext.PARALLEL() != null)
        {
          return ParseParallelForRecordLoop(owner, executionOptions, sqlExecutionStep, pSqlForRecordLoopStatementContext, subScope, queryPlanState, loopVariablesSnapshot, valuesExpression, positionToPSqlVariable);
        }
        else
        if (pSqlForRecordLoopStatementContext.SAVE() != null)
        {
          throw new ValidationException(
            owner, executionOptions,
            "itgenpsp029",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp006_msg"),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp006_hint_2"));
        }

        // Each call advances the enumerator and copies the current row's values into the mapped
        // variables. It returns that row, or null once no row is left.
        var moveNextAndFillVariablesExpression = Expression.Call(
          PSqlMethodInfos.moveNextAndFillVariablesMethodInfo,
          TransformToExpression.OwnerParameterExpression,
          TransformToExpression.ExecutionOptionsParameterExpression,
          TransformToExpression.SqlExecutionStepParameterExpression,
          setOfIsolationLevel,
          PSqlMethodInfos.variablesParameterExpression,
          Expression.Constant(positionToPSqlVariable)
          );

        var breakLabel = DataUtility.GetSqlContext(owner, executionOptions, "LoopForRecordInExit", rawItem);
        var exitLoopLabelTarget = Expression.Label(typeof(void), breakLabel);
        subScope.ExitLoopLabelTargets.Push(exitLoopLabelTarget);
        // In the record, WHILE and REPEAT forms, the continue label sits at the very top of the
        // loop body. CONTINUE therefore goes back to the cancellation check and then fetches the
        // next row.
        var continueLabel = DataUtility.GetSqlContext(owner, executionOptions, "LoopForRecordIn", rawItem);
        var continueLoopLabelTarget = Expression.Label(typeof(void), continueLabel);
        subScope.ContinueLoopLabelTargets.Push(continueLoopLabelTarget);

        // The enumerator is assigned before the try block. If creating it fails, the finally block
        // is not entered and nothing is disposed.
        result =
          Expression.Block(
            [rowOf, setOfIsolationLevel],
            Expression.Assign(
              setOfIsolationLevel,
              valuesExpression
              ),
            Expression.TryFinally(
              Expression.Loop(
                Expression.Block(
                  Expression.Label(continueLoopLabelTarget),
                  Expression.Call(
                    PSqlMethodInfos.checkCancellationMethodInfo,
                    TransformToExpression.OwnerParameterExpression,
                    TransformToExpression.ExecutionOptionsParameterExpression,
                    TransformToExpression.SqlExecutionStepParameterExpression
                    ),
                  Expression.Assign(
                    rowOf,
                    moveNextAndFillVariablesExpression
                    ),
                  Expression.IfThenElse(
                    Expression.NotEqual(
                      rowOf,
                      Expression.Constant(null, typeof(ISparseArray))
                      ),
                    Expression.Block(
                      ParseLoopBodyWithMemoResets(owner, executionOptions, sqlExecutionStep, pSqlForRecordLoopStatementContext.pSqlBlockOrStatements(), subScope, queryPlanState)
                      ),
                    Expression.Break(exitLoopLabelTarget)
                    )
                  ),
                exitLoopLabelTarget
                ),
              Expression.Call(
                PSqlMethodInfos.disposeWhenDisposableMethodInfo,
                TransformToExpression.OwnerParameterExpression,
                TransformToExpression.ExecutionOptionsParameterExpression,
                TransformToExpression.SqlExecutionStepParameterExpression,
                setOfIsolationLevel
                )
            )
          );
      }
      else
      if (loop.pSqlWhileLoopStatement() != null)
      {
        var pSqlWhileLoopStatementContext = loop.pSqlWhileLoopStatement();

        // The condition is parsed in the child scope before the labels are pushed. It is inserted
        // into the loop as-is, so it is evaluated again on every pass.
        var conditionExpression = subScope.ExpressionParser.Transform.VisitExpression(pSqlWhileLoopStatementContext.condition).Expression;
        // The value is converted to a nullable bool and then coalesced, so a NULL condition counts
        // as false and ends the loop, just as an explicit false does.
        conditionExpression = Expression.Coalesce(
          Coerce.Convert(owner, executionOptions, sqlExecutionStep, subScope.Manager, conditionExpression, typeof(bool?))!,
          Expression.Constant(false)
          );
        var breakLabel = DataUtility.GetSqlContext(owner, executionOptions, "LoopWhileExit", null);
        var exitLoopLabelTarget = Expression.Label(typeof(void), breakLabel);
        subScope.ExitLoopLabelTargets.Push(exitLoopLabelTarget);
        var continueLabel = DataUtility.GetSqlContext(owner, executionOptions, "LoopWhileContinue", null);
        var continueLoopLabelTarget = Expression.Label(typeof(void), continueLabel);
        subScope.ContinueLoopLabelTargets.Push(continueLoopLabelTarget);

        // Each pass checks for cancellation first and then tests the condition. As a result, a
        // loop whose condition is false at entry still performs one cancellation check.
        result =
        Expression.Block(
          Expression.Loop(
            Expression.Block(
              Expression.Label(continueLoopLabelTarget),
              Expression.Call(
                PSqlMethodInfos.checkCancellationMethodInfo,
                 TransformToExpression.OwnerParameterExpression,
                 TransformToExpression.ExecutionOptionsParameterExpression,
                 TransformToExpression.SqlExecutionStepParameterExpression
              ),
              Expression.IfThenElse(
                conditionExpression,
                Expression.Block(
                  ParseLoopBodyWithMemoResets(owner, executionOptions, sqlExecutionStep, pSqlWhileLoopStatementContext.pSqlBlockOrStatements(), subScope, queryPlanState)
                ),
                Expression.Break(exitLoopLabelTarget)
              )
            ),
            exitLoopLabelTarget
          )
        );
      }
      else
      if (loop.pSqlRepeatUntilLoopStatement() != null)
      {
        var pSqlRepeatUntilLoopStatementContext = loop.pSqlRepeatUntilLoopStatement();

        var breakLabel = DataUtility.GetSqlContext(owner, executionOptions, "RepeatUntilExit", null);
        var exitLoopLabelTarget = Expression.Label(typeof(void), breakLabel);
        subScope.ExitLoopLabelTargets.Push(exitLoopLabelTarget);
        var continueLabel = DataUtility.GetSqlContext(owner, executionOptions, "RepeatUntilContinue", null);
        var continueLoopLabelTarget = Expression.Label(typeof(void), continueLabel);
        subScope.ContinueLoopLabelTargets.Push(continueLoopLabelTarget);

        // The body runs before any test, and no condition is built into this loop. Leaving it
        // relies on a jump to the exit label pushed here.
        result =
            Expression.Block(
              Expression.Loop(
                Expression.Block(
                  Expression.Label(continueLoopLabelTarget),
                  Expression.Call(
                    PSqlMethodInfos.checkCancellationMethodInfo,
                    TransformToExpression.OwnerParameterExpression,
                    TransformToExpression.ExecutionOptionsParameterExpression,
                    TransformToExpression.SqlExecutionStepParameterExpression
                    ),
                  ParseLoopBodyWithMemoResets(owner, executionOptions, sqlExecutionStep, pSqlRepeatUntilLoopStatementContext.pSqlBlockOrStatements(), subScope, queryPlanState)
                ),
                exitLoopLabelTarget
              )
            );
      }
      else
      {
        // A loop context that matches none of the four forms is rejected, with the statement's
        // original text quoted in the message.
        throw new DraritixSqlException(
          owner, executionOptions,
          "itgenpse010",
          ((ITranslator)Helpers.Translations)
                   .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse010_user_message_par2")
                   .FormatSafe(
                               ExpressionUtility.GetPrefixForErrorMessage(owner, executionOptions, loop),
                               loop.GetOriginalText()
                              )
          );
      }

      // The two pops pair with the pushes made in whichever branch assigned result. The parallel
      // branches return before anything is pushed, so they skip this step.
      subScope.ExitLoopLabelTargets.Pop();
      subScope.ContinueLoopLabelTargets.Pop();

      return result;
    }
    finally
    {
      ((IDisposable)subScope)?.Dispose();
    }
  }

  #endregion Public methods
}
