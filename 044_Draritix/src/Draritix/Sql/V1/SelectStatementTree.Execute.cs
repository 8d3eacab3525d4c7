/*
 * Runs a SELECT statement by building a chain of iterators for each set term (UNION, INTERSECT and
 * similar), then combining the terms into a single result set. OnExecute records usage and checks
 * the SQL select module licence before handing over to ExecuteAfterLicenceCheck, which does the
 * work. For each term, the primary source is wrapped in turn by joins, decorrelated subqueries,
 * WHERE, projection, GROUP BY, HAVING, the select list, DISTINCT and the term's own limit. A local
 * flag records whether the whole aggregate can still be answered by the data container; almost
 * every added step clears it. After the loop come the statement-wide ORDER BY, the global row
 * limit, any FOR output format and the execution hints of the first term.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

using static Draritix.Sql.DraritixSQL;

#pragma warning disable 1591

// The engine tests take a statement's steps after its licence check (ExecuteAfterLicenceCheck), which is internal.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Draritix.Tests")]

namespace Draritix.Sql.V1
{
  internal partial class SelectStatementTree
  {
    /// <summary>
    /// Entry point for running the statement. Usage is registered before the licence check, so a
    /// call that is refused still passes through the registration. A missing licence for the select
    /// module throws a licence exception carrying a translated message and hint; otherwise
    /// execution is passed on unchanged.
    /// </summary>
    protected override FirehoseResultSet OnExecute(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      SparseArrayPool sparseArrayPool,
      ParameterList parameters,
      QueryObject additionalFilters,
      ExpressionParser expressionParser,
      IQueryStatePerExecution queryStatePerExecution)
    {
      StatementUsage.Register(
        owner,
        executionOptions,
        "itgensst025");

      // The module key passed here decides whether SELECT may run at all; nothing below this check
      // executes when it fails.
      if (!Draritix.Basics.LicenseUtility.IsModuleLicensed(
            owner,
            executionOptions,
            "DraritixSqlSelect"))
      {
        throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic211",
          Helpers.Translations.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_lic211_user_message"), Helpers.Translations.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_lic211_hint"));
      }

      // All parameters are forwarded as they are; this method adds only the usage registration and
      // the licence gate.
      return ExecuteAfterLicenceCheck(owner, executionOptions, sqlExecutionStep, sparseArrayPool, parameters, additionalFilters, expressionParser, queryStatePerExecution);
    }

    /// <summary>
    /// The steps of the execution after the licence check of <see cref="OnExecute"/>.
    /// </summary>
    internal FirehoseResultSet ExecuteAfterLicenceCheck(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ParameterList parameters, QueryObject additionalFilters, ExpressionParser expressionParser, IQueryStatePerExecution queryStatePerExecution)
    {
      // State shared across the set terms: result holds the terms already combined,
      // selectResultSet the pending term (or chain of INTERSECT terms), and combineMethod /
      // distinctColumnsOn the operator that will join the pending term onto result.
      FirehoseResultSet result = null;
      FirehoseResultSet selectResultSet = null;
      // None for the first term, because nothing comes before it; it is replaced by each later
      // term's CombineWithPrevious once the earlier pending term has been folded into result.
      var combineMethod = CombineMethod.None;
      AliasedColumn[] distinctColumnsOn = null;
      // Reused while consecutive INTERSECT terms follow each other, and reset to null by any other
      // operator, so each INTERSECT run gets its own set operator.
      SetOperatorIterator setPartToCombine = null;
      // Discretion types of the columns of the preceding set terms, merged by column position.
      DatabaseColumn[] setColumnComparison = null;
      // The statement-wide limit. Inside the loop it only steers the optimizer goal and aggregate
      // pushdown; the actual TopIterator for it is added once, after all terms are combined and
      // sorted.
      var globalMax = MaximumNumberOfRows;

      // Each entry is one term of a set operation; a plain SELECT has exactly one.
      foreach (var select in selectExpressions)
      {
        // Starts true and is cleared by any step that would make a container-level aggregate
        // (COUNT/MIN/MAX/SUM answered by the data source) wrong or inapplicable. It is read by the
        // WHERE trace, the GROUP BY pushdown decision and the aggregate pushdown near the end of
        // the term.
        var inferAggregateOperators = true;
        var where = select.WhereExpr;
        var isGroupByPushable = false;
        // True only when the statement has a single term and a non-empty ORDER BY; the value is
        // handed to the planner as it stands.
        var onlyExpressionsWithoutSource = selectExpressions.Count == 1 && (OrderByColumns != null && OrderByColumns.Length > 0);
        // True when the term uses a pivot, DISTINCT ON, a term limit, non-empty GROUP BY columns
        // or decorrelated ON-clause scalars, or carries a join execution hint. It is false only
        // for a bare source with none of these.
        var isNotSingleBarePrimarySource = !(select.Pivot == null
                                             && select.DistinctColumnsOn == null
                                             && select.MaximumNumberOfRows == null
                                             && (select.GroupByColumns == null
                                                 || select.GroupByColumns.Length == 0)
                                             && select.DecorrelatedOnClauseScalars.Count <= 0)
                                           || (select.ExecutionHints != null
                                               && select.ExecutionHints.OfType<JoinExecutionHint>().Any());

        // The planner may return null, and the code below then executes the sources itself. The
        // first delegate runs a data source's query tree and applies its alias; the second builds
        // a row-position iterator over a result set and a column name.
        var plan = SelectStatementPlanner.Create(
          owner,
          executionOptions,
          sqlExecutionStep,
          select.PrimaryDataSource,
          select.Joins,
          where,
          select.SelectList,
          onlyExpressionsWithoutSource,
          isNotSingleBarePrimarySource,
          _dataSource => ApplyOuterAlias(
            owner,
            executionOptions,
            _dataSource.QueryTree.Execute(
              owner,
              executionOptions,
              sqlExecutionStep,
              parameters,
              null,
              expressionParser,
              queryStatePerExecution),
            _dataSource.Alias),
          (_resultSet, _columnName) =>
            new RowPositionIterator(
              owner,
              executionOptions,
              Manager,
              _resultSet,
              _columnName));

        // Without a plan the primary source's query tree is executed directly; a missing source or
        // tree leaves null, which the next check turns into an exception.
        var primaryResultSet = plan != null
                               ? plan.PrimaryResultSet
                               : select.PrimaryDataSource?.QueryTree?.Execute(
                                 owner,
                                 executionOptions,
                                 sqlExecutionStep,
                                 parameters,
                                 null,
                                 expressionParser,
                                 queryStatePerExecution);

        if (primaryResultSet == null)
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgensql629",
            "Could not parse primary result set.");
        }

        // The alias is applied here only for the fallback path, because the planner's delegate
        // already applies it when a plan exists.
        if (plan == null
            && !string.IsNullOrEmpty(select.PrimaryDataSource?.Alias))
        {
          primaryResultSet = ApplyOuterAlias(
            owner,
            executionOptions,
            primaryResultSet,
            select.PrimaryDataSource.Alias);
        }

        FirehoseResultSet previous = primaryResultSet;
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Register master data source with alias '" + primaryResultSet.Alias + "'.",
          "itgensse006",
          LoggingLevel.Debug);
        // Each time previous is replaced, a new symbol table and usually a new parser are built
        // over it, so that later expressions resolve names against the columns currently produced.
        // This rebuild is repeated after every step that changes the column set.
        var sqlSymbolTable = SymbolTableFactory.Create(
          previous,
          owner,
          executionOptions,
          null,
          null,
          EnclosingSymbolTable,
          0);

        // A pivot on the primary source needs a parser over the unpivoted source first, then the
        // symbol table is rebuilt over the pivoted columns.
        if (select.Pivot != null)
        {
          expressionParser = ExpressionParser.CreateExpressionParser(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager,
            sqlSymbolTable,
            parameters,
            ExecutionEnvironment,
            QueryPlanState);

          previous = AddPivotToResultSet(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryStatePerExecution,
            select.Pivot,
            select,
            expressionParser,
            previous);

          sqlSymbolTable = SymbolTableFactory.Create(
            previous,
            owner,
            executionOptions,
            null,
            null,
            EnclosingSymbolTable,
            0);

          // Pivoted columns are not the container's own columns, so aggregates can no longer be
          // pushed.
          inferAggregateOperators = false;
        }

        expressionParser = ExpressionParser.CreateExpressionParser(
          owner,
          executionOptions,
          sqlExecutionStep,
          Manager,
          sqlSymbolTable,
          parameters,
          ExecutionEnvironment,
          QueryPlanState);

        var joinExecutionHints = select.ExecutionHints?.OfType<JoinExecutionHint>().ToArray();

        // The term's own TOP/LIMIT value, converted to a nullable 64-bit integer; null when the
        // term has none.
        var maximumNumberOfRecords = Coerce
                                     .ConvertToInt64(
                                       owner,
                                       executionOptions,
                                       sqlExecutionStep,
                                       Manager,
                                       select.MaximumNumberOfRows);

        long? maximumNumberOfRows;

        // The tighter limit wins: term limit 10 with a global limit of 5 gives 5. Any limit
        // disables aggregate pushdown, since the aggregate would then be over a truncated row set.
        if (maximumNumberOfRecords != null
            && globalMax != null)
        {
          maximumNumberOfRows = Math.Min(
            maximumNumberOfRecords.Value,
            globalMax.Value);
          inferAggregateOperators = false;
        }
        else if (maximumNumberOfRecords != null)
        {
          maximumNumberOfRows = maximumNumberOfRecords.Value;
          inferAggregateOperators = false;
        }
        else if (globalMax != null)
        {
          maximumNumberOfRows = globalMax.Value;
          inferAggregateOperators = false;
        }
        else
        {
          maximumNumberOfRows = null;
        }

        const long optimizerGoalTreshold = 100;

        // Small limits favour fast first rows: a limit of 50 selects FirstRows, 500 selects
        // AllRows, and with no limit the lifted comparison with null is false, so AllRows.
        var optimizerGoal = maximumNumberOfRows <= optimizerGoalTreshold
          ? OptimizerGoal.FirstRows
          : OptimizerGoal.AllRows;

        // Shared across every join of the term and passed by reference to the left-join
        // elimination check.
        StatementNames statementNames = null;

        // Joins come from the plan when one exists, otherwise straight from the term.
        foreach (var join in plan?.Joins ?? select.Joins)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Register join with RHS table name '" + join.FromSource + "'.",
            "itgensse017",
            LoggingLevel.Debug);

          FirehoseResultSet fromResultSet = previous;
          // The right side is taken from the plan's results first; only if the plan has none for
          // it is it executed below.
          FirehoseResultSet onClauseFilterRightResultSet = join.WithSource != null
                                                             ? plan?.Get(join.WithSource)
                                                             : null;

          // A right source without a query tree cannot be executed and is reported as a system
          // error.
          if (onClauseFilterRightResultSet == null
              && join.WithSource != null)
          {
            var withSource = join.WithSource.QueryTree;

            if (withSource == null)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensql702",
                "Could not parse data source.");
            }

            onClauseFilterRightResultSet = ApplyOuterAlias(
              owner,
              executionOptions,
              withSource.Execute(
                owner,
                executionOptions,
                sqlExecutionStep,
                parameters,
                null,
                expressionParser,
                queryStatePerExecution),
              join.WithSource.Alias);
          }

          if (fromResultSet == null)
          {
            throw new ValidationException(
              owner,
              executionOptions,
              "itgensst023",
              Helpers.Translations.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_sst001_user_message_par1").FormatSafe(join.FromSource));
          }

          if (onClauseFilterRightResultSet == null)
          {
            throw new ValidationException(
              owner,
              executionOptions,
              "itgensst001",
              Helpers.Translations.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_sst001_user_message_par1").FormatSafe(join.FromSource));
          }

          previous = fromResultSet;
          // Scalar subqueries decorrelated out of the ON clause extend the left side by reference;
          // the returned map gives the parser the column position of each replaced expression, and
          // a non-null map rules out aggregate pushdown.
          var decorrelatedScalarValuePositions = AddOnClauseScalarSubqueries(
            owner,
            executionOptions,
            sqlExecutionStep,
            parameters,
            expressionParser,
            queryStatePerExecution,
            select,
            join,
            ref previous);
          fromResultSet = previous;

          if (decorrelatedScalarValuePositions != null)
          {
            inferAggregateOperators = false;
          }

          List<DecorrelatedScalar> decorrelatedPairs = null;

          // Pair scalars are attached only without a plan, for inner joins that have an ON
          // predicate.
          if (plan == null
              && join.JoinType == JoinType.Inner
              && join.OnClausePredicate != null)
          {
            foreach (var candidate in select.DecorrelatedOnClausePairScalars)
            {
              // Candidates are matched by object identity with this join's predicate, not by text,
              // so only conjuncts split off this very predicate are taken; a candidate without a
              // conjunct is skipped.
              if (!ReferenceEquals(
                    candidate.OnClausePredicate,
                    join.OnClausePredicate)
                  || candidate.OnClauseConjunct == null)
              {
                continue;
              }

              if (decorrelatedPairs == null)
              {
                decorrelatedPairs = new List<DecorrelatedScalar>();
              }

              decorrelatedPairs.Add(candidate);

              if (decorrelatedScalarValuePositions == null)
              {
                decorrelatedScalarValuePositions = new Dictionary<ExpressionContext, int>();
              }

              // A position of -1 marks the conjunct as handled by decorrelation while its value
              // column does not exist yet; AddOnClausePairScalars later supplies the values.
              decorrelatedScalarValuePositions[candidate.OnClauseConjunct] = -1;
              inferAggregateOperators = false;
            }
          }

          // The join iterator becomes previous straight away, so the ON clause below is parsed
          // against the joined columns of both sides.
          var iterator = new JoinIterator(
            owner,
            executionOptions,
            Manager,
            fromResultSet,
            onClauseFilterRightResultSet,
            join,
            joinExecutionHints,
            optimizerGoal);

          previous = iterator;
          sqlSymbolTable = SymbolTableFactory.Create(
            previous,
            owner,
            executionOptions,
            null,
            null,
            EnclosingSymbolTable,
            0);

          // This parser is the only one in the loop that receives the decorrelated positions, so
          // ON-clause conjuncts replaced by scalars resolve to their prepared values.
          expressionParser = ExpressionParser.CreateExpressionParser(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager,
            sqlSymbolTable,
            parameters,
            ExecutionEnvironment,
            QueryPlanState,
            null,
            decorrelatedScalarValuePositions);

          // After new columns introduced from on clauses to symbol table for parser.
          //
          QueryObject onClauseFilter = null;

          if (join.OnClausePredicate != null)
          {
            // Parses the ON clause into a semantic node, an optional filter object usable by the
            // join, and the field-equality comparisons that allow field matching.
            var semanticStatementNode = expressionParser.ParseWhere(
              owner,
              executionOptions,
              sqlExecutionStep,
              Manager,
              SqlEngine,
              join.OnClausePredicate,
              out var queryObject,
              out var fieldsInWhereClauseAreSimpleEnough,
              out var fieldEqualityComparisons);

            onClauseFilter = queryObject;

            if (queryObject != null)
            {
              SubstituteFieldsOnQueryObject(
                owner,
                executionOptions,
                queryObject,
                ref previous);

              // Mark the filters as originating from the join on clause.
              //
              foreach (var filter in queryObject.GetAllFilters())
              {
                // The flag separates these filters from WHERE filters, whose effect on outer joins
                // differs.
                filter.IsFromJoinOnClause = true;
              }
            }

            // Called with the parsed query object, which may be null when the predicate could not
            // be expressed as simple filters.
            iterator.ExtendMinimumFilterQueryObjectFromOnClause(
              owner,
              executionOptions,
              queryObject);

            var okay = false;

            // A constant predicate is resolved here rather than being evaluated row by row; okay
            // records whether a per-row predicate still has to be installed.
            if (semanticStatementNode.IsConstant)
            {
              var isTrue = DataUtility.ConvertToBoolean(
                owner,
                executionOptions,
                semanticStatementNode.Data);

              if (isTrue != true)
              {
                switch (join.JoinType)
                {
                  case JoinType.Inner:
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      "Join predicate '" + join.OnClausePredicate.GetOriginalText() + "' is a constant which resolved to FALSE. Since it is an inner join, there are no rows to return.",
                      "itgensse018",
                      LoggingLevel.Debug);

                    // An inner join on a false predicate yields no rows, so the whole chain is
                    // replaced by an empty iterator. Since previous is then no longer the join
                    // iterator, the left-join checks and pair scalars further down are skipped.
                    previous = new NoRecordsIterator(
                      owner,
                      executionOptions,
                      Manager,
                      previous);

                    break;

                  case JoinType.LeftOuter:
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      "Join predicate '" + join.OnClausePredicate.GetOriginalText() + "' is a constant which resolved to FALSE. Since it is an left outer join, there are no rows on the right side to return.",
                      "itgensse019",
                      LoggingLevel.Debug);

                    // A left outer join on a false predicate keeps every left row; only the right
                    // side is emptied, so the right columns come out null.
                    iterator.SetRightResultSet(
                      new NoRecordsIterator(
                        owner,
                        executionOptions,
                        Manager,
                        onClauseFilterRightResultSet));

                    break;

                  case JoinType.RightOuter:
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      "Join predicate '" + join.OnClausePredicate.GetOriginalText() + "' is a constant which resolved to FALSE. Since it is an right outer join, there are no rows on the left side to return.",
                      "itgensse020",
                      LoggingLevel.Debug);

                    // The mirror case: the right rows are kept and the left side is emptied.
                    iterator.SetLeftResultSet(
                      new NoRecordsIterator(
                        owner,
                        executionOptions,
                        Manager,
                        fromResultSet));

                    break;

                  // For other join types, such as full outer, the constant is left to the ordinary
                  // predicate evaluation.
                  default:
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      "Join predicate '" + join.OnClausePredicate.GetOriginalText() + "' is not an inner, left outer, right outer join. We can't determine the output of the join yet.",
                      "itgensse021",
                      LoggingLevel.Debug);

                    okay = true;
                    break;
                }
              }
              else
              {
                // A predicate that is constantly true leaves okay false, so no predicate is
                // installed and every pair of rows is joined.
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  "Join predicate '" + join.OnClausePredicate.GetOriginalText() + "' is a constant which resolved to TRUE. Continue.",
                  "itgensse022",
                  LoggingLevel.Debug);
              }
            }
            else
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Join predicate '" + join.OnClausePredicate.GetOriginalText() + "' is not a constant.",
                "itgensse023",
                LoggingLevel.Debug);

              okay = true;
            }

            if (okay)
            {
              // Installs the parsed predicate together with its field-equality comparisons.
              iterator.Predicate = new PredicateInformation(
                semanticStatementNode,
                fieldEqualityComparisons);

              iterator.Predicate.IsTransparent = JoinPredicateAnalysis.IsTransparent(
                join.OnClausePredicate);

              // A predicate analysis is tried only when field matching cannot be used and the join
              // is not full outer.
              if (!iterator.Predicate.UseFieldMatching)
              {
                if (join.JoinType != JoinType.FullOuter)
                {
                  iterator.Predicate.Analysis = JoinPredicateAnalysis.TryCreate(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    expressionParser,
                    join.OnClausePredicate);
                }
              }
            }
          }
          else
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "There is no join predicate on join '" + join.WithSource?.Alias + "'.",
              "itgensse024",
              LoggingLevel.Debug);
          }

          IReadOnlyList<DatabaseColumn> joinedForeignKeys = null;

          // Elimination is considered only when the join iterator is still the head of the chain
          // (no constant-false replacement) and no pair scalars were attached; otherwise the join
          // is kept.
          var foreignKeys = previous == iterator
                            && decorrelatedPairs == null
                              ? CanEliminateLeftJoin(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                select,
                                join,
                                fromResultSet,
                                onClauseFilterRightResultSet,
                                onClauseFilter,
                                ref statementNames,
                                out joinedForeignKeys)
                              : LeftJoinElimination.Keep;

          // A kept left outer join may still run as an inner join when a foreign key guarantees a
          // matching right row; the reason is traced only when tracing is on.
          if (foreignKeys == LeftJoinElimination.Keep
              && previous == iterator
              && decorrelatedPairs == null
              && join.JoinType == JoinType.LeftOuter)
          {
            var isTraced = IsTraced(
              owner,
              executionOptions);

            var okay = CanExecuteLeftJoinAsInnerOverForeignKey(
              owner,
              executionOptions,
              sqlExecutionStep,
              select,
              join,
              fromResultSet,
              onClauseFilterRightResultSet,
              onClauseFilter,
              isTraced,
              out var reason);

            if (isTraced)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                okay
                  ? $"Execute the left join '{join.WithSource?.Alias}' as an inner join: {reason}, and its columns are mandatory."
                  : $"Keep the left join '{join.WithSource?.Alias}' outer: {reason}.",
                okay
                  ? "itgensse257"
                  : "itgensse260",
                LoggingLevel.Debug);
            }

            if (okay)
            {
              iterator.ConvertJoinType(
                owner,
                executionOptions,
                JoinType.Inner);

              // Records that the outer-join simplification was applied.
              ExpressionSimplificationControl.CountApplication("outer-join");
            }
          }

          // The right side is dropped entirely and the left side is filtered on its foreign key
          // columns being filled, which keeps the row count the inner join would produce.
          if (foreignKeys == LeftJoinElimination.LeaveOutKeepingFilledForeignKey
              && joinedForeignKeys != null)
          {
            previous = NewFilledColumnsFilter(
              owner,
              executionOptions,
              Manager,
              fromResultSet,
              joinedForeignKeys,
              true);

            sqlSymbolTable = SymbolTableFactory.Create(
                previous,
                owner,
                executionOptions,
                null,
                null,
                EnclosingSymbolTable,
                0);

            expressionParser = ExpressionParser.CreateExpressionParser(
              owner,
              executionOptions,
              sqlExecutionStep,
              Manager,
              sqlSymbolTable,
              parameters,
              ExecutionEnvironment,
              QueryPlanState);

            inferAggregateOperators = false;
            // Skips the join pivot and pair scalars for this join, since the join itself no longer
            // exists in the chain.
            continue;
          }

          // The join stays so its columns exist, but its right side is empty, so every right
          // column reads as null.
          if (foreignKeys == LeftJoinElimination.KeepWithoutRightSide)
          {
            iterator.SetRightResultSet(
              new NoRecordsIterator(
                owner,
                executionOptions,
                Manager,
                onClauseFilterRightResultSet));
          }
          else if (foreignKeys == LeftJoinElimination.LeaveOut)
          {
            // The join is removed and the left side continues alone; the rebuilt parser sees only
            // the left columns.
            previous = fromResultSet;

            sqlSymbolTable = SymbolTableFactory.Create(
              previous,
              owner,
              executionOptions,
              null,
              null,
              EnclosingSymbolTable,
              0);

            expressionParser = ExpressionParser.CreateExpressionParser(
              owner,
              executionOptions,
              sqlExecutionStep,
              Manager,
              sqlSymbolTable,
              parameters,
              ExecutionEnvironment,
              QueryPlanState);

            inferAggregateOperators = false;
            continue;
          }

          // A pivot written on the join is applied to the joined rows.
          if (join.Pivot != null)
          {
            previous = AddPivotToResultSet(
              owner,
              executionOptions,
              sqlExecutionStep,
              queryStatePerExecution,
              join.Pivot,
              select,
              expressionParser,
              previous);

            sqlSymbolTable = SymbolTableFactory.Create(
              previous,
              owner,
              executionOptions,
              null,
              null,
              EnclosingSymbolTable,
              0);
          }

          // Pair scalars are added only when the chain can still produce rows; afterwards the
          // symbol table and parser are rebuilt over the extra value columns.
          if (decorrelatedPairs != null
              && decorrelatedScalarValuePositions != null
              && previous is not NoRecordsIterator)
          {
            previous = AddOnClausePairScalars(
              owner,
              executionOptions,
              sqlExecutionStep,
              parameters,
              expressionParser,
              queryStatePerExecution,
              decorrelatedPairs,
              decorrelatedScalarValuePositions,
              previous);

            sqlSymbolTable = SymbolTableFactory.Create(
              previous,
              owner,
              executionOptions,
              null,
              null,
              EnclosingSymbolTable,
              0);

            expressionParser = ExpressionParser.CreateExpressionParser(
              owner,
              executionOptions,
              sqlExecutionStep,
              Manager,
              sqlSymbolTable,
              parameters,
              ExecutionEnvironment,
              QueryPlanState);
          }

          // Any join, kept or not, rules out pushing an aggregate to the primary container.
          inferAggregateOperators = false;
        }

        // When the plan asks for a column order, the chain is wrapped so rows come out in that
        // order, carrying the plan's attached WHERE terms.
        if (plan?.IteratorColumns != null)
        {
          previous = new ColumnOrderIterator(
            owner,
            executionOptions,
            Manager,
            previous,
            plan.IteratorColumns,
            plan.IteratorOrderStatement ?? string.Empty,
            plan.IsIteratorOrderExact)
          {
            AttachedWhereTerms = plan.IteratorAttachedWhereTerms
          };
        }

        sqlSymbolTable = SymbolTableFactory.Create(
          previous,
          owner,
          executionOptions,
          null,
          null,
          EnclosingSymbolTable,
          0);

        // Maps each decorrelated subquery term to the column holding its result: -1 when the term
        // is fully answered by the added semi join, otherwise the mark or value position.
        var decorrelatedSemiJoinValuePositions = new Dictionary<ExpressionContext, int>();

        foreach (var exists in select.DecorrelatedExists)
        {
          // A non-null result means the EXISTS could be answered through a foreign key without
          // running the subquery.
          var okay = TryLeaveOutSemiJoinOverForeignKey(
            owner,
            executionOptions,
            sqlExecutionStep,
            select,
            exists,
            previous);

          if (okay != null)
          {
            previous = okay;
            // Dictionary.Add throws when the same term is added twice, so each term must appear in
            // only one decorrelated list.
            decorrelatedSemiJoinValuePositions.Add(
              exists.Candidate.Term,
              -1);

            sqlSymbolTable = SymbolTableFactory.Create(
              previous,
              owner,
              executionOptions,
              null,
              null,
              EnclosingSymbolTable,
              0);

            inferAggregateOperators = false;
            continue;
          }

          // Subqueries that contain their own joins take a separate path that may decline by
          // returning null.
          if (exists.Candidate.JoinStatements.Count > 0)
          {
            okay = TryAddSemiJoinOverJoinsToResultSet(
              owner,
              executionOptions,
              sqlExecutionStep,
              parameters,
              expressionParser,
              queryStatePerExecution,
              exists,
              previous);

            if (okay == null)
            {
              // A declined EXISTS is left out of the position map, so the parser gets no position
              // for that term.
              continue;
            }

            previous = okay;
          }
          else
          {
            previous = AddSemiJoinToResultSet(
              owner,
              executionOptions,
              sqlExecutionStep,
              parameters,
              expressionParser,
              queryStatePerExecution,
              exists,
              previous);
          }

          decorrelatedSemiJoinValuePositions.Add(
            exists.Candidate.Term,
            -1);

          sqlSymbolTable = SymbolTableFactory.Create(
            previous,
            owner,
            executionOptions,
            null,
            null,
            EnclosingSymbolTable,
            0);

          inferAggregateOperators = false;
        }

        foreach (var exists in select.DecorrelatedMarks)
        {
          // A marking semi join adds a column that records per row whether the subquery matched;
          // its position goes into the map.
          var okay = AddMarkingSemiJoinToResultSet(
            owner,
            executionOptions,
            sqlExecutionStep,
            parameters,
            expressionParser,
            queryStatePerExecution,
            exists,
            previous);

          if (okay == null)
          {
            continue;
          }

          previous = okay;
          decorrelatedSemiJoinValuePositions.Add(
            exists.Candidate.Term,
            okay.MarkPosition);

          sqlSymbolTable = SymbolTableFactory.Create(
            previous,
            owner,
            executionOptions,
            null,
            null,
            EnclosingSymbolTable,
            0);

          inferAggregateOperators = false;
        }

        foreach (var scalar in select.DecorrelatedScalars)
        {
          // Scalar subqueries add a value column; declined ones are skipped and keep no position.
          var okay = AddScalarSubqueryToResultSet(
            owner,
            executionOptions,
            sqlExecutionStep,
            parameters,
            expressionParser,
            queryStatePerExecution,
            scalar,
            previous);

          if (okay == null)
          {
            continue;
          }

          previous = okay;
          decorrelatedSemiJoinValuePositions.Add(
            scalar.Candidate.Term,
            okay.ValuePosition);

          sqlSymbolTable = SymbolTableFactory.Create(
            previous,
            owner,
            executionOptions,
            null,
            null,
            EnclosingSymbolTable,
            0);

          inferAggregateOperators = false;
        }

        // Null is passed instead of an empty map when no subquery was decorrelated.
        expressionParser = ExpressionParser.CreateExpressionParser(
          owner,
          executionOptions,
          sqlExecutionStep,
          Manager,
          sqlSymbolTable,
          parameters,
          ExecutionEnvironment,
          QueryPlanState,
          null,
          decorrelatedSemiJoinValuePositions.Count > 0
            ? decorrelatedSemiJoinValuePositions
            : null);
        // Columns that inner joins guarantee to be non-null let the parser simplify null checks.
        expressionParser.ColumnsNeverNull = GetColumnsNeverNullByInnerJoins(
          owner,
          executionOptions,
          sqlExecutionStep,
          plan?.Joins ?? select.Joins,
          previous);

        if (select.WhereExpr != null)
        {
          // Returns the filtered chain, the filter as a query object when it could be built, and
          // whether it can extend the filter of the source below.
          previous = AddWhereFilter(
            owner,
            executionOptions,
            sqlExecutionStep,
            sparseArrayPool,
            queryStatePerExecution,
            parameters,
            expressionParser,
            select.WhereExpr,
            previous,
            out var resultingQueryObject,
            out var isPossibleToExtendCurrentFilter);

          // Aggregates can be pushed only when the WHERE is fully expressible as simple container
          // filters; an empty result also rules pushdown out.
          if (!isPossibleToExtendCurrentFilter
              || resultingQueryObject == null
              || previous is NoRecordsIterator)
          {
            // The trace is written only if pushdown was still possible, so the reason is logged
            // once.
            if (inferAggregateOperators)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "No aggregate pushed: the where clause is not expressible as simple filters on the data container.",
                "itgenagg047",
                LoggingLevel.Debug);
            }

            inferAggregateOperators = false;
          }
        }

        List<ExpressionContext> havingOnlyConjuncts = null;

        if (select.HavingExpr != null)
        {
          // HAVING conjuncts that can be evaluated before grouping are applied here; the remaining
          // conjuncts are returned for the HAVING filter after grouping.
          previous = AddHavingConjunctsBeforeGrouping(
            owner,
            executionOptions,
            sqlExecutionStep,
            sparseArrayPool,
            queryStatePerExecution,
            parameters,
            expressionParser,
            select,
            previous,
            out havingOnlyConjuncts);
          inferAggregateOperators = false;
        }

        // Works out aggregates used only in HAVING, plus count and sum filters that go into the
        // projection metadata.
        var havingOnlyAggregates = AddHavingOnlyAggregates(
          owner,
          executionOptions,
          select,
          out var aggregateOnlyCountFilter,
          out var aggregateOnlySumFilter);

        var projectionMetadata = GetProjectionMetadata(
          owner,
          executionOptions,
          sqlExecutionStep,
          havingOnlyAggregates,
          previous.Fields,
          expressionParser,
          aggregateOnlyCountFilter,
          aggregateOnlySumFilter);
        // The projection appends computed expressions after the raw fields, so their positions
        // start at this count.
        var nrOfRawColumns = previous.FieldCount;
        var rawMetadata = new SqlColumnDefinitionCollection(
          owner,
          executionOptions,
          previous.Fields);
        // Only entries with an expression are kept, and the index counts within that filtered
        // sequence: with 5 raw fields, the first two kept entries get positions 5 and 6 whatever
        // their place in the select list.
        var aggregatesPrecedingGroupByColumns = projectionMetadata.Where(
            meta => meta.Expr != null)
          .Select(
            (meta, i) =>
            {
              return new AggregationMetadata(
                meta,
                i + nrOfRawColumns,
                meta.OrderBy != null
                  ? OrderByToColumns(
                    owner,
                    executionOptions,
                    meta.OrderBy,
                    rawMetadata)
                  : null);
            })
          .ToArray();

        // Filters supplied by an outer reader, such as a view, are moved below the projection only
        // when allowed for this limit and projection.
        if (additionalFilters != null
            && additionalFilters.FilterCount > 0
            && previous is not NoRecordsIterator
            && MayPlaceReaderFiltersBelowProjection(
              owner,
              executionOptions,
              additionalFilters,
              maximumNumberOfRows,
              projectionMetadata))
        {
          additionalFilters = additionalFilters.Clone(
            owner,
            executionOptions);
          var maxExprIndex = previous.FieldCount - 1;
          // Aggregates without an expression of their own are numbered after the current fields:
          // with 7 fields, the first gets 7.
          var transientMetadataMapping = aggregatesPrecedingGroupByColumns
            .Concat(
              projectionMetadata
                .Where(meta => meta.IsAggregate && meta.Expr == null)
                .Select(
                  (meta, i) =>
                  {
                    return new AggregationMetadata(
                      meta,
                      i + maxExprIndex + 1,
                      meta.OrderBy != null
                        ? OrderByToColumns(
                          owner,
                          executionOptions,
                          meta.OrderBy,
                          rawMetadata)
                        : null);
                  }))
            .ToArray();

          GetSelectionMetadata(
            owner,
            executionOptions,
            Manager,
            previous,
            projectionMetadata,
            rawMetadata,
            transientMetadataMapping,
            out var _selectNameColumnMapping);

          // The outer filters refer to select-list names; the column mapping rewrites them onto
          // the underlying source columns, which may leave none.
          var transient = QueryObjectTranslation.TranslateToSourceColumns(
            owner,
            executionOptions,
            additionalFilters,
            ViewFilterTransfer.GetColumnMapping(
              owner,
              executionOptions,
              _selectNameColumnMapping));

          if (transient != null && transient.HasAnyFilter)
          {
            // Outer joins whose null rows the pushed filter would reject are converted before the
            // filter is added.
            ConvertOuterJoinsRejectedByWhere(
              owner,
              executionOptions,
              transient,
              previous);

            previous = new FilterIterator(
              owner,
              executionOptions,
              Manager,
              previous,
              null,
              "Filters pushed from view: " + transient,
              transient);

            inferAggregateOperators = false;
          }
        }

        // The same entries as the preceding aggregates, but numbered from 0 as the projection
        // iterator's output slots.
        var rawProjection = projectionMetadata.Where(
            raw => raw.Expr != null)
          .Select(
            (meta, index) => new AggregationMetadata(
              meta,
              index,
              meta.OrderBy != null
                ? OrderByToColumns(
                  owner,
                  executionOptions,
                  meta.OrderBy,
                  rawMetadata)
                : null))
          .ToArray();

        // The full extended projection, including SORT BY sort-only expressions.
        //
        previous = new ProjectionIterator(
          owner,
          executionOptions,
          Manager,
          previous,
          AppendHiddenSortExpressions(
            owner,
            executionOptions,
            sqlExecutionStep,
            select,
            expressionParser,
            rawProjection));

        // Stays this way unless grouping below adds the expression-less aggregates.
        var rawAggregateMapping = aggregatesPrecedingGroupByColumns;

        if (select.GroupByColumns != null)
        {
          // Grouping runs for explicit GROUP BY columns, or for an empty GROUP BY list when the
          // select list has an aggregate (a whole-table aggregate).
          if (select.GroupByColumns.Length > 0
              || projectionMetadata.Any(m => m.IsAggregate))
          {
            var relevantFields = new List<ProjectionMetadata>(projectionMetadata.Count);

            foreach (var pm in projectionMetadata)
            {
              // SELECT * is expanded to every raw column, qualified with its source alias.
              if (pm.IsSelectAll)
              {
                foreach (var column in rawMetadata)
                {
                  relevantFields.Add(
                    new ProjectionMetadata
                    {
                      Name = column.Name,
                      SourceAlias = column.SourceAlias,
                      FullName = column.Name.MakeQualified(
                        owner,
                        executionOptions,
                        column.SourceAlias)
                    });
                }

                continue;
              }

              // Aggregates and constants need no grouping, so they are not checked.
              if (!pm.IsAggregate && !pm.IsConstant)
              {
                relevantFields.Add(pm);
              }
            }

            var fieldsToAddAsGroupByAutomatically = new List<DatabaseColumn>(relevantFields.Count);

            var allProjectionColumns = relevantFields
              .SelectMany(
                pm =>
                  pm.Expr?.FieldsUsed
                  ?? Enumerable.Empty<DatabaseColumn>())
              .ToArray();

            // Counts, for each unqualified name, how often it is used and under which aliases;
            // names that are null or empty are skipped.
            var qualifiedColumns     = allProjectionColumns
              .Select(f => new
              {
                UQName = f.Name,
                Scope = f.SourceAlias
              })
              .Where(f => !string.IsNullOrEmpty(f.UQName))
              .GroupBy(
                f =>
                {
                  var name = f.UQName;
                  if (name == null)
                    throw new DraritixSystemException(
                      owner,
                      executionOptions,
                      "itgensst226",
                      "Missing name of a field used in a projection.");
                  return name;
                })
              .ToDictionarySafe(
                owner,
                executionOptions,
                g => g.Key,
                g => (g.Count(), g.Select(f => f.Scope).ToArray()));

            // Each field used by a non-aggregate select item must be grouped; fields whose
            // qualified name is in the GROUP BY are accepted at once.
            foreach (var fieldUsedInProjection in allProjectionColumns)
            {
              // Don't add fields which have been mentioned in the explicit group by.
              //
              if (select.GroupByColumns.Any(
                    gc => SqlUtility.ColumnNameComparer.Equals(
                      gc.FullName,
                      fieldUsedInProjection.NameWithSourceAlias)))
              {
                continue;
              }

              var fieldSourceAlias = fieldUsedInProjection.SourceAlias;
              var fieldName        = fieldUsedInProjection.Name;

              if (string.IsNullOrEmpty(fieldName)
                  || !qualifiedColumns.TryGetValue(fieldName, out var aliasInfo))
              {
                continue;
              }

              var (uqNameCount, uqNameAliases) = aliasInfo;

              var distinctAliases = uqNameAliases
                .Where(_s => !string.IsNullOrEmpty(_s))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .Count();

              // Repeated uses of one name from a single alias are not ambiguous: x used twice, as
              // t.x and as bare x, gives count 2 but one distinct alias, and is treated as count
              // 1.
              if (uqNameCount > 1 && distinctAliases <= 1)
              {
                uqNameCount = 1;
              }

              // Variables and parameters are values, not columns, so they never need grouping.
              var isVariable = expressionParser.IsPSqlVariable(
                owner,
                executionOptions,
                sqlExecutionStep,
                fieldSourceAlias,
                fieldName);

              var addToGroupByGroupByColumns = false;

              // Variable and parameter references cannot be
              // computed by iterator.
              //
              if (isVariable)
              {

              }
              else if (expressionParser.GetParameterByName(
                         owner,
                         executionOptions,
                         sqlExecutionStep,
                         fieldSourceAlias,
                         fieldName,
                         false) != null)
              {

              }
              // Check whether there are ambiguities in the select list.
              //
              else if (uqNameCount == 1)
              {
                // An unqualified GROUP BY column with the same name covers the field.
                if (select.GroupByColumns.Any(
                      gc => string.IsNullOrEmpty(gc.Alias)
                            && SqlUtility.ColumnNameComparer.Equals(
                              gc.Column,
                              fieldName)))
                {
                  // Not required due to outer qualified reference.
                }
                else
                {
                  addToGroupByGroupByColumns = true;
                }
              }
              else if (uqNameCount > 1)
              {
                // The same name from several aliases must be qualified; an unqualified use throws
                // as ambiguous.
                if (string.IsNullOrEmpty(fieldSourceAlias))
                {
                  throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgensql137",
                    Helpers.Translations.GetTranslationOfKey(
                      owner,
                      executionOptions,
                      "fenladex_sql_sql137_user_message_par1").FormatSafe(fieldUsedInProjection.NameWithSourceAlias));
                }

                addToGroupByGroupByColumns = true;
              }

              if (addToGroupByGroupByColumns)
              {
                fieldsToAddAsGroupByAutomatically.Add(fieldUsedInProjection);
              }
            }

            var problematicFields = fieldsToAddAsGroupByAutomatically
              .Select(
                x =>
                  x.NameWithSourceAlias)
              .ToArray();

            // Every field collected here is reported in a single validation error, listing all of
            // them.
            if (problematicFields.Length > 0)
            {
              throw new ValidationException(
                owner,
                executionOptions,
                "itgensql037",
                Helpers.Translations.GetTranslationOfKey(
                  owner,
                  executionOptions,
                  "fenladex_sql_sql037_user_message_par1").FormatSafe(StringifyFormat.JoinNull(", ", problematicFields)));
            }

            // When no HAVING is present and grouping would not change the rows, no GroupByIterator
            // is added.
            if (select.HavingExpr == null
                && CanLeaveOutGroupBy(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  select,
                  projectionMetadata))
            {
              rawAggregateMapping = aggregatesPrecedingGroupByColumns;
              inferAggregateOperators = false;
            }
            else
            {
              // The expression-less aggregates are numbered after the fields the projection
              // iterator now produces.
              var maxExprIndex = previous.FieldCount - 1;
              rawAggregateMapping = aggregatesPrecedingGroupByColumns
                .Concat(
                  projectionMetadata
                    .Where(meta => meta.IsAggregate && meta.Expr == null)
                    .Select(
                      (meta, i) =>
                      {
                        return new AggregationMetadata(
                          meta,
                          i + maxExprIndex + 1,
                          meta.OrderBy != null
                            ? OrderByToColumns(
                              owner,
                              executionOptions,
                              meta.OrderBy,
                              rawMetadata)
                            : null);
                      }))
                .ToArray();

              var constantColumns = rawAggregateMapping
                .Where(p => p.Meta.IsConstant && !p.Meta.IsAggregate)
                .ToArray();

              // Tells the grouping that each row already forms its own group.
              var isForRowAlreadyUnique = select.HavingExpr == null
                                          && CanGroupEveryRowOnItsOwn(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            select,
                                            projectionMetadata);

              previous = new GroupByIterator(
                owner,
                executionOptions,
                sqlExecutionStep,
                queryStatePerExecution,
                Manager,
                previous,
                select.GroupByColumns,
                rawAggregateMapping,
                constantColumns,
                rawProjection,
                isForRowAlreadyUnique);

              var hasGroupByColumns = select.GroupByColumns != null
                                      && select.GroupByColumns.Length > 0;

              // With GROUP BY columns, the grouping itself may be pushed to the container instead
              // of a plain aggregate; without them, the whole-table aggregate pushdown below stays
              // possible.
              isGroupByPushable = inferAggregateOperators
                                  && hasGroupByColumns;
              inferAggregateOperators = inferAggregateOperators
                                        && !hasGroupByColumns;
            }
          }
        }

        List<(ProjectionMetadata, int, Type)> expressionsMadeFromAggregates = null;

        // Project the expression constructed from the aggregates.
        //
        if (projectionMetadata.Any(
              pm => pm.ExpressionOverAggregates != null))
        {
          // Select items computed over aggregates, such as SUM(a)/COUNT(*), are evaluated after
          // grouping.
          previous = AddGroupExpressions(
            owner,
            executionOptions,
            sqlExecutionStep,
            parameters,
            select,
            previous,
            projectionMetadata,
            rawAggregateMapping,
            rawMetadata,
            expressionParser,
            out expressionsMadeFromAggregates);

          inferAggregateOperators = false;
          isGroupByPushable = false;
        }

        if (select.HavingExpr != null)
        {
          // Applies the HAVING conjuncts that could not run before grouping.
          previous = AddHavingFilter(
            owner,
            executionOptions,
            sqlExecutionStep,
            sparseArrayPool,
            queryStatePerExecution,
            parameters,
            select,
            havingOnlyConjuncts,
            previous,
            projectionMetadata,
            rawAggregateMapping,
            rawMetadata,
            expressionParser,
            expressionsMadeFromAggregates);

          inferAggregateOperators = false;
          isGroupByPushable = false;
        }

        // Maps select-list names onto the positions in the current chain.
        GetSelectionMetadata(
          owner,
          executionOptions,
          Manager,
          previous,
          projectionMetadata,
          rawMetadata,
          rawAggregateMapping,
          out var selectNameColumnMapping);

        // Reduces the chain to the columns and names of the select list.
        previous = new SelectListIterator(
          owner,
          executionOptions,
          Manager,
          previous,
          selectNameColumnMapping,
          true);

        // Group-by pushdown needs the primary source to be a data-source tree.
        if (isGroupByPushable
            && primaryResultSet != null
            && select.GroupByColumns != null)
        {
          if (select.PrimaryDataSource?.QueryTree is IDataSourceTree fromDataSourceTree)
          {
            previous = TryPushGroupBy(
              owner,
              executionOptions,
              Manager,
              select.GroupByColumns,
              projectionMetadata,
              rawMetadata,
              fromDataSourceTree,
              primaryResultSet,
              previous);
          }
        }

        // DISTINCT is skipped when the rows are known to be unique already.
        if (select.IsDistinct
            && !CanLeaveOutDistinct(
              owner,
              executionOptions,
              sqlExecutionStep,
              select,
              projectionMetadata))
        {
          previous = new DistinctIterator(
            owner,
            executionOptions,
            Manager,
            previous);

          inferAggregateOperators = false;
        }

        // A term's own limit is applied after DISTINCT, so it counts distinct rows.
        if (maximumNumberOfRecords.HasValue)
        {
          // The limit is announced to the chain below before it is capped by the TopIterator.
          previous.ExtendMaximumNumberOfRows(
            owner,
            executionOptions,
            maximumNumberOfRecords.Value);

          previous = new TopIterator(
            owner,
            executionOptions,
            Manager,
            previous,
            maximumNumberOfRecords.Value);

          inferAggregateOperators = false;
        }

        // Only try to increase performance when dealing with simple aggregation
        // expressions which have no grouping.
        //
        var isPushed = false;

        // Pushdown requires every select item to have an aggregate mapping and no step that
        // changed the rows seen by the container.
        if (inferAggregateOperators
          && rawAggregateMapping.Length > 0
          && rawAggregateMapping.Length == projectionMetadata.Count
          && primaryResultSet != null)
        {
          if (select.PrimaryDataSource?.QueryTree is IDataSourceTree fromDataSourceTree)
          {
            var aggregates = new List<AggregateRequest>(projectionMetadata.Count);
            string pushdownFailure = null;

            foreach (var aggregateMetadata in projectionMetadata)
            {
              // One unsupported item cancels the whole pushdown; clearing the list makes the count
              // check below fail.
              if (!aggregateMetadata.IsAggregate
                  || aggregateMetadata.IsDistinct)
              {
                pushdownFailure = !aggregateMetadata.IsAggregate
                  ? "a column of the select list is not an aggregate"
                  : "an aggregate is distinct";
                aggregates.Clear();
                break;
              }

              // Only COUNT(*) is taken; COUNT over a column falls through to the failure case.
              if (SqlUtility.ColumnNameComparer.Equals(
                    aggregateMetadata.Aggregate,
                    SqlGroupFunction.CountAggregateName)
                  && aggregateMetadata.IsCountAll == true)
              {
                aggregates.Add(
                  new AggregateRequest(AggregateFunction.Count, null));
                continue;
              }

              // MIN and MAX qualify only when their argument is a bare column.
              if ((SqlUtility.ColumnNameComparer.Equals(
                    aggregateMetadata.Aggregate,
                    SqlGroupFunction.MinAggregateName)
                  || SqlUtility.ColumnNameComparer.Equals(
                    aggregateMetadata.Aggregate,
                    SqlGroupFunction.MaxAggregateName))
                && aggregateMetadata.Expr?.Data is DatabaseColumn)
              {
                aggregates.Add(
                  new AggregateRequest(
                    SqlUtility.ColumnNameComparer.Equals(
                      aggregateMetadata.Aggregate,
                      SqlGroupFunction.MinAggregateName)
                      ? AggregateFunction.Min
                      : AggregateFunction.Max,
                    (DatabaseColumn)aggregateMetadata.Expr.Data));
                continue;
              }

              // SUM qualifies only over an exact numeric column.
              if (SqlUtility.ColumnNameComparer.Equals(
                    aggregateMetadata.Aggregate,
                    SqlGroupFunction.SumAggregateName)
                  && aggregateMetadata.Expr?.Data is DatabaseColumn sumColumn
                  && IsExactNumericForSum(sumColumn))
              {
                aggregates.Add(
                  new AggregateRequest(AggregateFunction.Sum, sumColumn));
                continue;
              }

              pushdownFailure = $"'{aggregateMetadata.Aggregate}' over '{(aggregateMetadata.Expr?.Data as DatabaseColumn)?.Name ?? "an expression"}' is not a shape which can be asked of a data container";
              aggregates.Clear();
              break;
            }

            // The aggregate iterator queries the container and keeps the normal chain alongside
            // it.
            if (aggregates.Count == projectionMetadata.Count)
            {
              previous = new AggregateIterator(
                owner,
                executionOptions,
                Manager,
                fromDataSourceTree,
                primaryResultSet,
                previous,
                aggregates.ToArray());
              isPushed = true;
            }
            else if (pushdownFailure != null
                     && projectionMetadata.Count > 0
                     && projectionMetadata[0].IsAggregate)
            {
              // Traced only when the first select item is an aggregate, so plain queries produce
              // no pushdown trace.
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"No aggregate pushed: {pushdownFailure}.",
                "itgenagg048",
                LoggingLevel.Debug);
            }
          }
        }

        // When the caller refuses the row-by-row fallback, a select list made only of aggregates
        // that could not be pushed throws instead of reading every row.
        if (!isPushed
            && executionOptions.RefuseAggregatePushdownFallback
            && projectionMetadata.Count > 0)
        {
          if (projectionMetadata.All(_m => _m.IsAggregate))
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensql832",
              "The aggregate cannot be answered by the data container without fetching every underlying row, which was refused for this call.");
          }
        }

        if (executionOptions.DerivesDiscretionTypes && select.CombineWithPrevious != CombineMethod.Minus)
        {
          // SQL merges a set operation's terms by column position: each position's discretion
          // is resolved between the terms contributing to it.
          //
          if (setColumnComparison == null)
          {
            // The first contributing term provides the columns against which later terms are
            // merged.
            setColumnComparison = previous.Fields.ToArray();
          }
          else
          {
            var termColumns = previous.Fields.ToArray();
            // Only shared positions are merged: a 3-column term followed by a 2-column term merges
            // positions 0 and 1.
            var positions = Math.Min(setColumnComparison.Length, termColumns.Length);

            for (var i = 0; i < positions; i++)
            {
              setColumnComparison[i].DiscretionType = DiscretionUtility.CombineTypes(
                owner,
                executionOptions,
                DiscretionUtility.GetTypeToDerive(
                  owner,
                  executionOptions,
                  null,
                  null,
                  setColumnComparison[i]),
                DiscretionUtility.GetTypeToDerive(
                  owner,
                  executionOptions,
                  null,
                  null,
                  termColumns[i]));
            }
          }
        }

        // The first term becomes the pending term.
        if (selectResultSet == null)
        {
          selectResultSet = previous;
        }
        else
        {
          // INTERSECT is folded into the pending term before any other operator applies, so A
          // UNION B INTERSECT C combines as A UNION (B INTERSECT C).
          if (select.CombineWithPrevious == CombineMethod.Intersect)
          {
            if (setPartToCombine == null)
            {
              setPartToCombine = new SetOperatorIterator(
                owner,
                executionOptions,
                sqlExecutionStep,
                Manager,
                selectResultSet,
                previous,
                CombineMethod.Intersect,
                null);
            }
            else
            {
              // A further INTERSECT is handed to the existing operator rather than nesting a new
              // one.
              setPartToCombine.Initialize(owner, executionOptions, sqlExecutionStep, previous);
            }

            selectResultSet = setPartToCombine;
          }
          else
          {
            // The pending term is combined onto result with the operator that preceded it; the
            // current term then becomes the new pending term.
            result = CombineSetTerm(
              owner,
              executionOptions,
              sqlExecutionStep,
              result,
              selectResultSet,
              combineMethod,
              distinctColumnsOn);
            selectResultSet = previous;
            setPartToCombine = null;
            combineMethod = select.CombineWithPrevious;
            distinctColumnsOn = select.DistinctColumnsOn;
          }
        }
      }

      // The last pending term is combined after the loop.
      if (selectResultSet != null)
      {
        result = CombineSetTerm(
          owner,
          executionOptions,
          sqlExecutionStep,
          result,
          selectResultSet,
          combineMethod,
          distinctColumnsOn);
      }

      if (result == null)
      {
        // Reached when no term produced a result.
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensst014",
          "No result set when executing select statement.");
      }

      // ORDER BY applies to the combined result and is simplified first; a null description means
      // no sort.
      var sortDescriptions = OrderByColumns == null
        ? null
        : SimplifyOrderBy(
          owner,
          executionOptions,
          sqlExecutionStep,
          OrderByColumns);

      if (sortDescriptions != null)
      {
        result = new OrderByIterator(
          owner,
          executionOptions,
          Manager,
          result,
          sortDescriptions);
      }

      // The global limit is applied after sorting, so it counts sorted rows of the combined
      // result.
      if (globalMax.HasValue)
      {
        result.ExtendMaximumNumberOfRows(
          owner,
          executionOptions,
          globalMax.Value);

        if (result is OrderByIterator orderByIterator)
        {
          // Lets the sort keep only the first rows it needs.
          orderByIterator.SetLimit(globalMax.Value);
        }

        result = new TopIterator(
          owner,
          executionOptions,
          Manager,
          result,
          globalMax.Value);
      }

      // A FOR clause wraps the result in an output formatter.
      if (ForSettings != null)
      {
        switch (ForSettings)
        {
          case ForJsonOptions forJsonOptions:
            result = new ForJsonIterator(
              owner,
              executionOptions,
              Manager,
              result,
              forJsonOptions);
            break;

          case ForXmlOptions forXmlOptions:
            result = new ForXmlIterator(
              owner,
              executionOptions,
              Manager,
              result,
              forXmlOptions);
            break;

          case ForBrowseOptions forBrowseOptions:
            result = new ForBrowseIterator(
              owner,
              executionOptions,
              Manager,
              result,
              forBrowseOptions);
            break;

          case ForProtoOptions forProtoOptions:
            result = new ForProtoIterator(
              owner,
              executionOptions,
              Manager,
              result,
              forProtoOptions,
              selectExpressions.FirstOrDefault()?.PrimaryDataSource);
            break;

          default:
            // FOR settings of an unknown kind throw.
            throw new DraritixSqlException(
              owner,
              executionOptions,
              "itgensst019",
              Helpers.Translations.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_sst019_user_message"));
        }
      }

      // Result-set hints are taken from the first term only.
      var firstMinusExpression = selectExpressions.FirstOrDefault();

      if (firstMinusExpression != null)
      {
        ResultSetNameExecutionHint.Handle(Manager, firstMinusExpression.ExecutionHints, result);
        ResultSetOmitWhenEmptyExecutionHint.Handle(Manager, firstMinusExpression.ExecutionHints, result);
        ResultSetSerializationExecutionHint.Handle(Manager, firstMinusExpression.ExecutionHints, result);

        // This hint may replace the result, so it is passed by reference.
        MaterializeResultSetExecutionHint.Handle(owner, executionOptions, Manager, firstMinusExpression.ExecutionHints, ref result);
      }

      // This wrapper is always the outermost iterator.
      result = new MaterializeSparseArrayIterator(
        owner,
        executionOptions,
        Manager,
        result);

      return result;
    }
  }
}
#pragma warning restore 1591
