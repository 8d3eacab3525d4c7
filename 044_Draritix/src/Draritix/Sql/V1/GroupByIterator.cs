/*
 * Builds the group-by step of a query plan on top of a source result set. The constructor derives
 * the output columns from the source columns: every aggregate other than count gets a nullable
 * cloned column, average is checked against a list of numeric types, and standard deviation
 * becomes double. It then resolves the group-by columns to source positions and builds the symbol
 * table. Last, it calls EnableGroupByProcessing, which walks the aggregates in order, checks each
 * function's licence, sets that function up, and may wrap constant sum, min or max evaluators in a
 * shortcut before enabling multiple passes. The GetPlan overrides report the step, its group-by
 * text and its single source for plan output.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

public partial class GroupByIterator : FirehoseResultSet
{
  /// <summary>
  /// Rows to group are read from this result set. It is also the only plan source reported and the
  /// first place IsLowCostFetch looks.
  /// </summary>
  private FirehoseResultSet sourceFirehoseResultSet;
  /// <summary>
  /// Holds the group-by column names joined with ", ", with " (every row a group)" appended when
  /// aggregation is deferred. It is returned as the plan parameters.
  /// </summary>
  private string             groupByPhysicalExpression;

  /// <summary>
  /// Holds one source column position per group-by column, in the same order as the groupByColumns
  /// passed to the constructor.
  /// </summary>
  private int[] byPositions;

  /// <summary>
  /// Keyed by the aggregate's output position. EnableGroupOnConstantProjection replaces an entry's
  /// evaluator in place and keeps its metadata, so an entry must already exist before that wrapping
  /// can apply.
  /// </summary>
  private Dictionary<
      int,
      (
      ConstantProjectionFunction projectionMethod,
      AggregationMetadata aggregationMetadata
      )
    > aggregationEvaluations;

  private int flushDone;

  private AggregationMetadata[] constantProjections;

  /// <summary>
  /// Set only when the caller asks for every row to be a group and at least one group-by column is
  /// given.
  /// </summary>
  private bool isToDeferAggregation;

  protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
  {
    return "Group by";
  }

  protected override SqlExecutionStepKind GetPlanKind(GlobalState owner, ExecutionOptions executionOptions)
  {
    return SqlExecutionStepKind.GroupBy;
  }

  protected override string GetPlanParameters(GlobalState owner, ExecutionOptions executionOptions)
  {
    return groupByPhysicalExpression;
  }

  protected override IEnumerable<FirehoseResultSet> GetPlanSources(GlobalState owner, ExecutionOptions executionOptions)
  {
    // With no source, the iterator yields nothing, so the plan node shows no children.
    if (sourceFirehoseResultSet != null) { yield return sourceFirehoseResultSet; }
  }

  /// <summary>
  /// Only used when no rows are sent in the start but only in the end for example in case of a global aggregation.
  /// </summary>
  private readonly
      List<
          (int aggregationPosition, Func<object> evaluator)
          > evaluatorPerAggregateColumn = [];

  private bool isMerging = true;

  public GroupByIterator(
    GlobalState            owner,
    ExecutionOptions       executionOptions,
    SqlExecutionStep       sqlExecutionStep,
    IQueryStatePerExecution queryStatePerExecution,
    IProviderManager       manager,
    FirehoseResultSet      sourceFirehoseResultSet,
    AliasedColumn[]        groupByColumns,
    AggregationMetadata[]  aggMetadata,
    AggregationMetadata[]  constantProjections,
    AggregationMetadata[]  projectionList,
    bool                   everyRowIsAGroup = false)

    : base(owner,
          executionOptions,
          manager,
          null,
          CreateResultColumnDefinitions(owner, executionOptions, sourceFirehoseResultSet.Fields, aggMetadata),
          false,
          null)
  {
    this.sourceFirehoseResultSet = sourceFirehoseResultSet;

    // For example, everyRowIsAGroup true with zero group-by columns still gives false, so the plan
    // text gets no suffix.
    isToDeferAggregation = everyRowIsAGroup && groupByColumns.Length != 0;

    groupByPhysicalExpression
      = StringifyFormat.JoinNull(
          ", "
          , groupByColumns.Select(
              n => n.FullName)) + (isToDeferAggregation ? " (every row a group)" : "");

    // The lookup is by each column's alias and column name against the source, so the positions
    // line up with the source rows being grouped.
    byPositions
      = groupByColumns
        .Select(
            n => this.sourceFirehoseResultSet.IndexOf(
                owner,
                executionOptions,
                n.Alias,
                n.Column,
                true)
        )
        .ToArray();

    // The symbol table covers both projections and aggregates. Distinct keeps one copy of an item
    // that appears in both lists, as judged by AggregationMetadata equality.
    SymbolTable
      = SqlExpressionHelper.ConstructSymbolTable(
          this,
          owner,
          executionOptions,
          Alias,
          projectionList
            .Concat(aggMetadata)
            .Distinct()
            .ToArray());

    // The dictionary is sized for one entry per aggregate. It must exist before
    // EnableGroupByProcessing runs, because the constant-projection wrapping reads and writes it.
    aggregationEvaluations
      = new(
          aggMetadata.Length);

    this.constantProjections = constantProjections;
    // This runs last because it depends on aggregationEvaluations and the fields set above.
    EnableGroupByProcessing(owner, executionOptions, sqlExecutionStep, queryStatePerExecution, aggMetadata);
  }

  private static SqlColumnDefinitionCollection CreateResultColumnDefinitions(
      GlobalState                owner,
      ExecutionOptions           executionOptions,
      SqlColumnDefinitionCollection sourceColumnDefinitions,
      AggregationMetadata[]              administrations)
  {
    // Count aggregates are left out, so their columns keep the source definition exactly, neither
    // cloned nor made nullable. The remaining aggregates are keyed by output position to match
    // source columns below.
    var aggregatesExceptCount =
        administrations
            .Where(r => r.Meta.Aggregate != SqlGroupFunction.CountAggregateName)
            .ToDictionarySafe(
                owner,
                executionOptions,
                t => t.Position,
                u => u);

    return new SqlColumnDefinitionCollection(
        owner,
        executionOptions,
        sourceColumnDefinitions.Select(
            v =>
            {
              // Source columns are matched to aggregates by Position alone. Any column without a
              // non-count aggregate passes through untouched.
              if (aggregatesExceptCount.TryGetValue(v.Position, out var aggregationMetadata))
              {
                // Type and nullability edits are made on the value returned by Clone, not on v
                // itself.
                var clone = v.Clone(owner, executionOptions);

                switch (aggregationMetadata.Meta.Aggregate)
                {
                  case SqlGroupFunction.AvgAggregateName:
                    // Average keeps the source type but accepts only these type names. A column
                    // whose type name is, say, "string" raises a ValidationException carrying the
                    // type and column name.
                    switch (v.DotnetDataTypeChecked)
                    {
                      case "float":
                      case "int64":
                      case "int32":
                      case "int16":
                      case "double":
                      case "uint64":
                      case "uint32":
                      case "uint16":
                      case "decimal":
                        break;

                      default:
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgensql726",
                            StringifyFormat.FormatSafe(
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql006_user_message_par2"),
                                v.DotnetDataTypeChecked,
                                v.Name));
                    }

                    break;

                  case SqlGroupFunction.StdDevAggregateName:
                    // Standard deviation always yields a double column, whatever the source type.
                    clone.DotnetDataType = "double";
                    break;
                }

                // Every cloned aggregate column is nullable, whichever function produced it.
                clone.Nullable = true;
                clone.SetName(owner, executionOptions, clone.Name, null);

                return clone;
              }
              else
              {
                // Non-aggregate columns and count columns reach the result unchanged.
                return v;
              }
            }));
  }

  public override bool IsLowCostFetch
  {
    // The container tree's low-cost flag wins when present; otherwise the source's own flag is
    // used. Only when there is no source does the base answer apply.
    get => sourceFirehoseResultSet != null
             ? sourceFirehoseResultSet.DataContainerTreeProp?.IsLowCostFetch ?? sourceFirehoseResultSet.IsLowCostFetch
             : base.IsLowCostFetch;
  }

  void EnableGroupByProcessing(
    GlobalState            owner,
    ExecutionOptions       executionOptions,
    SqlExecutionStep       sqlExecutionStep,
    IQueryStatePerExecution queryStatePerExecution,
    AggregationMetadata[]              aggMetadata)
  {
    // Metadata that is not an aggregate is skipped, so only real group functions get set up.
    foreach(var ag in 
            aggMetadata.Where(w => w.Meta.IsAggregate))
    {
      // An aggregate without a function is treated as an internal error rather than a user error.
      if (!ag.Meta.Aggregate.HasValue)
      {
        throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgensql733",
            "Missing group function on aggregate.");
      }

      // The key built from the function is what EnsureLicensed puts into the licence message as
      // the function name.
      var exceptionKey
        = SqlExpressionHelper.GetExceptionKey(
            ag.Meta.Aggregate.Value,
            owner,
            executionOptions);

      if (ag.Meta.Aggregate.HasValue)
      {
        // Each case checks the licence before setting the function up, so an unlicensed function
        // throws before any of its setup happens.
        switch (ag.Meta.Aggregate.Value)
        {
          case SqlGroupFunction.MaxAggregateName:
            {
              EnsureLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_group_max", exceptionKey);

              Max(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  ag,
                  ag.Position,
                  ag.Meta.ExprType,
                  ag.Meta.FullName
              );

              break;
            }
          case SqlGroupFunction.MinAggregateName:
            {
              EnsureLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_group_min", exceptionKey);

              Min(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  ag,
                  ag.Position,
                  ag.Meta.ExprType,
                  ag.Meta.FullName
              );

              break;
            }
          case SqlGroupFunction.FirstAggregateName:
            {
              EnsureLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_group_first", exceptionKey);

              First(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  ag,
                  ag.Position,
                  ag.Meta.ExprType,
                  ag.Meta.FullName,
                  false
              );

              break;
            }
          case SqlGroupFunction.LastAggregateName:
            {
              EnsureLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_group_last", exceptionKey);

              Last(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  ag,
                  ag.Position,
                  ag.Meta.ExprType,
                  ag.Meta.FullName,
                  false
              );

              break;
            }
          case SqlGroupFunction.SumAggregateName:
            {
              EnsureLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_group_sum", exceptionKey);

              Sum(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  ag,
                  ag.Position,
                  ag.Meta.IsDistinct,
                  ag.Meta.ExprType,
                  ag.Meta.FullName
              );

              break;
            }
          case SqlGroupFunction.ProductAggregateName:
            {
              EnsureLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_group_product", exceptionKey);

              Product(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  ag,
                  ag.Position,
                  ag.Meta.IsDistinct,
                  ag.Meta.ExprType,
                  ag.Meta.FullName
              );

              break;
            }
          // Count and the list-style functions also receive the per-execution query state and
          // their argument list. ListAgg additionally gets the order-by columns.
          case SqlGroupFunction.CountAggregateName:
            {
              EnsureLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_group_count", exceptionKey);

              Count(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  queryStatePerExecution,
                  ag,
                  ag.Position,
                  ag.Meta.IsDistinct,
                  ag.Meta.IsCountAll,
                  ag.Meta.ExprType,
                  ag.Meta.FullName,
                  ag.Meta.Arguments!);

              break;
            }
          case SqlGroupFunction.AvgAggregateName:
            {
              EnsureLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_group_avg", exceptionKey);

              Average(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  ag,
                  ag.Position,
                  ag.Meta.IsDistinct,
                  ag.Meta.ExprType,
                  ag.Meta.FullName
              );

              break;
            }
          case SqlGroupFunction.StdDevAggregateName:
            {
              EnsureLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_group_stddev", exceptionKey);

              StandardDeviation(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  ag,
                  ag.Position,
                  ag.Meta.IsDistinct,
                  ag.Meta.ExprType,
                  ag.Meta.FullName
              );

              break;
            }
          case SqlGroupFunction.ListAggAggregateName:
            {
              EnsureLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_group_listagg", exceptionKey);

              ListAggregate(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  queryStatePerExecution,
                  ag,
                  ag.Position,
                  ag.Meta.ExprType,
                  ag.Meta.FullName,
                  ag.Meta.Arguments!,
                  ag.Meta.IsDistinct,
                  ag.OrderByColumns!
              );

              break;
            }
          case SqlGroupFunction.ZipAggregateName:
            {
              EnsureLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_group_zip", exceptionKey);

              Zip(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  queryStatePerExecution,
                  ag,
                  ag.Position,
                  ag.Meta.ExprType,
                  ag.Meta.FullName,
                  ag.Meta.Arguments!
              );

              break;
            }
          // Any function value without a case is rejected here.
          default:
            {
              throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgensst007",
                  String.Format(
                      "Unknown group function '{0}'.", ag.Meta.Aggregate
                  ));
            }
        }
      }

      // Constant sum, min and max are shortcut only when the "aggregate" simplification is
      // enabled. This check follows the switch, so the function's setup has already run and the
      // evaluator at its position can be wrapped.
      if (ag.Meta.IsConstant)
      {
        if (ag.Meta.Aggregate == SqlGroupFunction.SumAggregateName ||
            ag.Meta.Aggregate == SqlGroupFunction.MinAggregateName ||
            ag.Meta.Aggregate == SqlGroupFunction.MaxAggregateName
           )
        {
          if (ExpressionSimplificationControl.IsEnabled("aggregate"))
          {
            EnableGroupOnConstantProjection(
                owner,
                executionOptions,
                ag,
                ag.Meta.Aggregate == SqlGroupFunction.SumAggregateName
            );
          }
        }
      }

      // This runs for every aggregate, constant or not. Aggregate is known to have a value, since
      // a missing one threw above.
      EnableMultiplePasses(
          owner,
          executionOptions,
          queryStatePerExecution,
          ag,
          ag.Meta.Aggregate!.Value
      );

    }
  }

  /// <summary>
  /// Replaces the evaluator of a constant-input sum, min or max with one that evaluates just one
  /// row of each group where it can.
  /// </summary>
  private void EnableGroupOnConstantProjection(
    GlobalState           owner,
    ExecutionOptions      executionOptions,
    AggregationMetadata   aggregationMetadata,
    bool                  isSum)
  {
    // When no evaluator is registered at this position, nothing is wrapped and no trace or count
    // is recorded.
    if (!aggregationEvaluations.TryGetValue(
            aggregationMetadata.Position,
            out var pair))
    {
      return;
    }

    var originalEvaluator = pair.projectionMethod;

    var isDistinct = aggregationMetadata.Meta.IsDistinct;

    // The lambda captures originalEvaluator, isSum and isDistinct, and keeps the same
    // ConstantProjectionFunction signature so callers cannot tell the two apart.
    ConstantProjectionFunction evaluatorNew
      = (GlobalState           owner,
          ExecutionOptions      executionOptions,
          SqlExecutionStep      sqlExecutionStep,
          SparseArrayPool       sparseArrayPool,
          IGrouping<object, ISparseArray>   group,
          bool                  isToApplyDefaults,
          ISparseArray?         rowFunctionContext,
          SqlColumnDefinitionCollection sourceColumnDefinitions,
          ISparseArray          evaluationContext,
          ISparseArray          evaluationContextCurrent,
          SqlColumnDefinitionCollection targetColumnDefinitions,
          ISparseArray?         physicalPreviousTargetRow) =>
      {
        // When defaults are being applied, firstRow is forced to null so the original evaluator
        // handles the full group.
        var firstRow
          = isToApplyDefaults
              ? null
              : group.FirstOrDefault();

        // This covers both the defaults case and an empty group, which FirstOrDefault turns into
        // null.
        if (firstRow is null)
        {
          return originalEvaluator(
              owner,
              executionOptions,
              sqlExecutionStep,
              sparseArrayPool,
              group,
              isToApplyDefaults,
              rowFunctionContext,
              sourceColumnDefinitions,
              evaluationContext,
              evaluationContextCurrent,
              targetColumnDefinitions,
              physicalPreviousTargetRow);
        }

        // Evaluate for just the first row.
        var groupEvaluationResult
          = originalEvaluator(
              owner,
              executionOptions,
              sqlExecutionStep,
              sparseArrayPool,
              new SingleRowGrouping(group.Key, firstRow),
              false,
              rowFunctionContext,
              sourceColumnDefinitions,
              evaluationContext,
              evaluationContextCurrent,
              targetColumnDefinitions,
              physicalPreviousTargetRow);

        // Min and max of a constant, and a distinct sum of it, equal the single-row result, so it
        // is returned as is. A null result is also returned directly.
        if (!isSum || isDistinct || groupEvaluationResult is null)
        {
          return groupEvaluationResult;
        }

        // A constant's sum is its value times the row count. For example, a long 5 over 4 rows
        // gives 5 * 4 = 20. Only long and decimal results use this multiplication.
        switch (groupEvaluationResult)
        {
          case long group64:
            return group64 * group.LongCount();
          case decimal groupDecimal:
            return groupDecimal * group.LongCount();
        }

        // Any other result type, double for example, discards the single-row value and evaluates
        // the whole group as before.
        return originalEvaluator(
            owner,
            executionOptions,
            sqlExecutionStep,
            sparseArrayPool,
            group,
            isToApplyDefaults,
            rowFunctionContext,
            sourceColumnDefinitions,
            evaluationContext,
            evaluationContextCurrent,
            targetColumnDefinitions,
            physicalPreviousTargetRow);
      };

    // Only the evaluator changes; the metadata stored with it is kept.
    aggregationEvaluations[aggregationMetadata.Position] = (evaluatorNew, pair.aggregationMetadata);

    DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Answer the {(isSum ? "sum" : "extreme")} of the constant '{aggregationMetadata.Meta.FullName}' from the first row of each group.",
        "itgensst227",
        LoggingLevel.Debug);

    // Each successful wrapping is counted against the "aggregate" simplification.
    ExpressionSimplificationControl.CountApplication("aggregate");
  }

  private void EnsureLicensed(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string           functionCode,
    string           functionName)
  {
    // The check fails only when both conditions hold: the function code is not licensed for the
    // current application, and the manager says application limits apply for this step's
    // providers. If either condition is false, the call passes.
    if (!FunctionLicenseRequirementsBase.GetCurrent(owner, executionOptions).IsLicensed(
            owner,
            executionOptions,
            Application.GetMyApp(owner, executionOptions, false),
            functionCode)
        && Manager.GetApplyApplicationLimitsDueToProvidersUsed(owner, executionOptions, sqlExecutionStep))
    {
      // The translated message is filled with the function name and code; the hint is translated
      // separately.
      throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlid012",
          StringifyFormat.FormatSafe(
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic397_user_message_par2"),
              functionName,
              functionCode),
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic397_hint"));
    }
  }
}
