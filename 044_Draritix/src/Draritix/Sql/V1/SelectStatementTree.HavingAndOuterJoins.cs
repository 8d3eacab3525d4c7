/*
 * Builds the having part of a select statement and narrows joins around it.
 * AddHavingConjunctsBeforeGrouping splits the having expression on its and operands. It moves the
 * conjuncts that can run on ungrouped rows below the grouping as where filters and returns the
 * rest in conjunctsLeft. AddHavingFilter takes those remaining conjuncts, or the whole having
 * expression when conjunctsLeft is null. It validates their column references, parses them with a
 * parser that knows the aggregate positions and select-list aliases, and wraps the grouped rows in
 * a FilterIterator. GetColumnsNeverNullByInnerJoins collects columns that inner join comparisons
 * make non-null, and ConvertOuterJoinsRejectedByWhere walks the join chain and narrows outer joins
 * whose null-padded rows the where clause removes.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using static Draritix.Sql.DraritixSQL;
using Draritix.Data;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Draritix.Sql.V1;

internal partial class SelectStatementTree
{
    /// <summary>
    /// Adds the having filter for the given selectExpression.
    /// </summary>
    private FirehoseResultSet AddHavingFilter(
        GlobalState                      owner,
        ExecutionOptions                 executionOptions,
        SqlExecutionStep                 sqlExecutionStep,
        SparseArrayPool                  sparseArrayPool,
        IQueryStatePerExecution          queryStatePerExecution,
        ParameterList                    parameters,
        SelectExpression                 select,
        List<ExpressionContext>          conjunctsLeft,
        FirehoseResultSet                dataToReturn,
        List<ProjectionMetadata>         projMetadata,
        AggregationMetadata[]            aggMetadataAfterGroupBy,
        SqlColumnDefinitionCollection    rawMetadata,
        ExpressionParser                 expressionParser,
        List<(ProjectionMetadata Projection, int Position, Type ClrType)> groupExpressions)
    {
        var havingExpression = select.HavingExpr;
        // hasGroupBy is false both for a missing and for an empty group by column list.
        var hasGroupBy = select.GroupByColumns is { Length: > 0 };

        // A having clause needs grouping. Without group by columns, at least one select list
        // projection must be an aggregate, so select a from t having a > 1 is rejected here with
        // itgensql958 before any parsing happens.
        if (!hasGroupBy && !projMetadata.Any(pm => pm.IsAggregate))
            throw new ValidationException(
                                          owner,
                                          executionOptions,
                                          "itgensql958",
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql958_user_message"),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql958_hint"));

        // Fills aggregateOccurrenceCounts and byAlias from the aggregates in dataToReturn. Because
        // byAlias is filled first, the loop below can only add alias names that no aggregate
        // already claims.
        GetPositionsOfGroupFunctions(
                                     owner, executionOptions,
                                     dataToReturn,
                                     aggMetadataAfterGroupBy,
                                     out var aggregateOccurrenceCounts,
                                     out var byAlias);

        // Make the aliases of the select list expressions resolvable in the having clause.
        foreach (var (projection, position, clrType) in groupExpressions ?? new ())
        {
            // AddOnce keeps the first entry per name, so an aggregate or an earlier group
            // expression wins. Both the generated alias and the user alias are registered for the
            // same position, marked as not aggregate.
            if (!string.IsNullOrEmpty(projection.Alias)) AddOnce(byAlias, projection.Alias, (position, clrType, false));
            if (!string.IsNullOrEmpty(projection.UserSpecifiedAlias)) AddOnce(byAlias, projection.UserSpecifiedAlias, (position, clrType, false));
        }

        // Runs before any parsing, so an unresolvable or ambiguous column reference fails with a
        // validation error instead of failing during row evaluation.
        ValidateHavingColumns(
                              owner,
                              executionOptions,
                              sqlExecutionStep,
                              select,
                              havingExpression,
                              hasGroupBy,
                              projMetadata,
                              byAlias,
                              rawMetadata,
                              expressionParser);

        // A having clause may read tables. Register the enclosing symbol table so those reads find their iterator; the sink's own columns still resolve first.
        var havingExpressionParser = ExpressionParser.CreateExpressionParser(
                                                                             owner, executionOptions,
                                                                             sqlExecutionStep,
                                                                             Manager,
                                                                             (dataToReturn.SymbolTable ?? SymbolTableFactory.Create(dataToReturn, owner, executionOptions, null, null, EnclosingSymbolTable, 0)),
                                                                             parameters,
                                                                             ExecutionEnvironment,
                                                                             QueryPlanState);

        // The having parser resolves aggregates and aliases through these maps, so they must be
        // set before the first ParseWhere call below.
        havingExpressionParser.HavingAggregates = aggregateOccurrenceCounts;
        havingExpressionParser.HavingAliases    = byAlias;

        // Map plain column names in the having expression to the select-list alias that produces them.
        havingExpressionParser.HavingColumnQualifiers = GetColumnQualifiersOverAliases(projMetadata, rawMetadata);

        // conditions and conditionTexts always grow together, so the text at index i describes the
        // predicate at index i in the filter description.
        var conditions = new List<ProjectionMeta>();
        var conditionTexts = new List<string>();

        // conjunctsLeft is null when nothing moved below the grouping, so the whole having
        // expression becomes one conjunct. An empty list means every conjunct moved; then the loop
        // adds nothing and dataToReturn comes back unfiltered.
        var conjunctSegmentsToApply = conjunctsLeft ?? new() { havingExpression };

        foreach (var conjunctSegment in conjunctSegmentsToApply)
        {
            // Each conjunct is parsed on its own; the three out values of ParseWhere are not used
            // here.
            var conjunctMeta = havingExpressionParser.ParseWhere(
                                                                 owner,
                                                                 executionOptions,
                                                                 sqlExecutionStep,
                                                                 Manager,
                                                                 SqlEngine,
                                                                 conjunctSegment,
                                                                 out var _,
                                                                 out var _,
                                                                 out var _);

            // The original text is used only in trace output and in the filter description, and it
            // may be null.
            var conjunctText = conjunctSegment.GetOriginalText()?.CleanString(owner, executionOptions);

            // A constant conjunct is evaluated once, without any row, to decide whether it can be
            // dropped.
            if (conjunctMeta.IsConstant)
            {
                var constantValue = conjunctMeta.Projection(
                                                            owner,
                                                            executionOptions,
                                                            sqlExecutionStep,
                                                            sparseArrayPool,
                                                            queryStatePerExecution,
                                                            null, null, null, null, null, null, null);

                // A null result counts as false, as in SQL, where an unknown predicate rejects the
                // row.
                var constFine = (bool?)constantValue ?? false;

                DraritixTrace.WriteLine(owner, executionOptions, $"Having predicate '{conjunctText}' is constant: {constFine}.", "itgensse271", LoggingLevel.Info);

                // Only a constant true is dropped. A constant false or null is kept as a
                // condition, so having 1 = 0 still removes every row at execution.
                if (constFine)
                    // Drop the predicate, because it always evaluates to true.
                    continue;
            }

            conditions.Add(conjunctMeta);
            conditionTexts.Add(conjunctText);
        }

        if (conditions.Count == 0)
            // All conjuncts are always true, therefore no actual filtering is done.
            return dataToReturn;

        // Copied into an array, so the closure holds a fixed set of predicates that later changes
        // to the list cannot affect.
        var conditionArray = conditions.ToArray();

        // The row predicate ands the conditions with short circuit. The first conjunct that
        // returns false or null rejects the row, and later conjuncts are not evaluated for it. The
        // description reads, for example, Having: a > 1 and b < 2.
        return new FilterIterator(
                                  owner,
                                  executionOptions,
                                  Manager,
                                  dataToReturn,
                                  (
                                      _owner,
                                      _executionOptions,
                                      _sqlExecutionStep,
                                      _sparseArrayPool,
                                      _queryStatePerExecution,
                                      _row,
                                      _pSqlVariableRow,
                                      _oldNewTriggerFields,
                                      _oldTriggerRow,
                                      _newTriggerRow,
                                      _sourceTriggerFields,
                                      _sourceTriggerRow) =>
                                  {
                                      try
                                      {
                                          foreach (var conjunctMeta in conditionArray)
                                              if (!((bool?)conjunctMeta.Projection(
                                                                                   _owner,
                                                                                   _executionOptions,
                                                                                   _sqlExecutionStep,
                                                                                   _sparseArrayPool,
                                                                                   _queryStatePerExecution,
                                                                                   _row,
                                                                                   _pSqlVariableRow,
                                                                                   _oldNewTriggerFields,
                                                                                   _oldTriggerRow,
                                                                                   _newTriggerRow,
                                                                                   _sourceTriggerFields,
                                                                                   _sourceTriggerRow) ?? false))
                                                  return false;

                                          return true;
                                      }
                                      catch (Exception exception)
                                      {
                                          // Attaches the text of the failing row to the exception
                                          // data under a fixed key. The bare throw then rethrows
                                          // the same exception with its stack trace intact.
                                          exception.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-sql-failing-row", _row?.ToString());

                                          throw;
                                      }
                                  },
                                  $"Having: {string.Join(" and ", conditionTexts)}",
                                  null);
    }

    /// <summary>
    /// Filters the rows before the grouping with the and-conjuncts of the having clause that can be evaluated before the grouping.
    /// The conjuncts that are not moved are returned in conjunctsLeft; it is null when no conjunct is moved.
    /// </summary>
    private FirehoseResultSet AddHavingConjunctsBeforeGrouping(
        GlobalState              owner,
        ExecutionOptions         executionOptions,
        SqlExecutionStep         sqlExecutionStep,
        SparseArrayPool          sparseArrayPool,
        IQueryStatePerExecution  queryStatePerExecution,
        ParameterList            parameters,
        ExpressionParser         expressionParser,
        SelectExpression         select,
        FirehoseResultSet        dataToReturn,
        out List<ExpressionContext> conjunctsLeft)
    {
        // Set first, so every early return reports that no conjunct moved; AddHavingFilter then
        // applies the whole having expression.
        conjunctsLeft = null;

        // Moving conjuncts needs a having clause, a non-empty group by list and the enabled having
        // rule; without grouping there is no stage to move below.
        if (select.HavingExpr == null ||
            select.GroupByColumns == null || select.GroupByColumns.Length == 0 ||
            !ExpressionSimplificationControl.IsEnabled("having"))
            return dataToReturn;

        var conjuncts = new List<ExpressionContext>();

        // Fills conjuncts with the top-level and operands, so a > 1 and b < 2 and c = 3 gives
        // three conjuncts.
        CollectConjuncts(select.HavingExpr);

        // Holds only aliases that do not merely repeat a column name. An unqualified reference to
        // one of them may name a computed value rather than a source column.
        var otherAliases = GetAliasesOfTheSelectListThatAreNoColumnOfTheSameName(owner, executionOptions, sqlExecutionStep, select);

        // Each conjunct is tested on its own. In having g > 3 and sum(x) > 5, the first conjunct
        // can move while the aggregate conjunct stays.
        var moved = conjuncts
                   .Where(candidate => IsEvaluableBeforeGrouping(
                                                                 owner,
                                                                 executionOptions,
                                                                 sqlExecutionStep,
                                                                 expressionParser,
                                                                 select,
                                                                 dataToReturn,
                                                                 otherAliases,
                                                                 candidate))
                   .ToList();

        if (moved.Count == 0)
            return dataToReturn;

        // The remaining conjuncts keep their original order. moved holds the same node instances
        // taken from conjuncts, so each moved node is left out here.
        conjunctsLeft = conjuncts
                       .Where(candidate => !moved.Contains(candidate))
                       .ToList();

        foreach (var conjunct in moved)
        {
            DraritixTrace.WriteLine(
                                     owner,
                                     executionOptions,
                                     "The conjunct '" + conjunct.GetOriginalText() +
                                     "' of the having clause reads only columns grouped on and filters the rows before the grouping.",
                                     "itgensse273",
                                     LoggingLevel.Info);

            // Counts one application of the having rule for each moved conjunct.
            ExpressionSimplificationControl.CountApplication("having");

            // Each moved conjunct becomes its own where filter stacked on the previous result, so
            // n moved conjuncts give n nested filters below the grouping.
            dataToReturn = AddWhereFilter(
                                          owner,
                                          executionOptions,
                                          sqlExecutionStep,
                                          sparseArrayPool,
                                          queryStatePerExecution,
                                          parameters,
                                          expressionParser,
                                          conjunct,
                                          dataToReturn,
                                          out var _,
                                          out _);
        }

        return dataToReturn;

        // Recurses only through a binary and. Between is excluded because its range also uses the
        // and keyword, as in x between 1 and 5, which must stay one conjunct.
        void CollectConjuncts(ExpressionContext expression)
        {
            if (expression.and() != null && expression.between() == null && expression.expression().Length == 2)
            {
                CollectConjuncts(expression.expression(0)); CollectConjuncts(expression.expression(1));

                return;
            }

            conjuncts.Add(expression); // A parenthesized group stays one (un)movable conjunct.
        }
    }

    /// <summary>
    /// Collects the select list aliases that do not just repeat the plain column they select,
    /// compared with SqlUtility.ColumnNameComparer. For select cm.time, x + 1 as total, the result
    /// holds only total.
    /// </summary>
    private HashSet<string> GetAliasesOfTheSelectListThatAreNoColumnOfTheSameName(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        SqlExecutionStep   sqlExecutionStep,
        SelectExpression   select)
    {
        var aliases = new HashSet<string>(SqlUtility.ColumnNameComparer);

        foreach (var selectPart in select.SelectList ?? new())
        {
            var part = selectPart.part();

            if (part == null || part.allColumnsSpec() != null)
                // A select all yields columns that shadow nothing by name.
                continue;

            // An explicit alias wins; otherwise GenerateSafeAlias derives a name from the
            // expression.
            var alias = selectPart.aliased() is { } aliased
                            ? TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, aliased.alias, true)
                            : GenerateSafeAlias(owner, executionOptions, sqlExecutionStep, part, true);

            // A part whose alias could not be determined is left out.
            if (string.IsNullOrEmpty(alias)) continue;

            // An unaliased plain column such as cm.time yields a generated alias identical to the column name and shadows nothing.
            var expression = part.expression();
            // Parentheses are removed first, so (cm.time) is treated like cm.time. Anything other
            // than a bare field reference leaves plainName null, and its alias is kept.
            var plain = expression != null ? TransformToExpression.UnwrapParentheses(expression).fieldIdentifier() : null;
            var plainName = plain != null ? TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, plain.field, true) : null;

            if (plainName != null && SqlUtility.ColumnNameComparer.Equals(plainName, alias))
                continue;

            aliases.Add(alias);
        }

        return aliases;
    }

    /// <summary>
    /// Decides whether a having conjunct can run as a where filter before the grouping. The
    /// conjunct must be deterministic, contain no aggregate and no length, substr or instr call,
    /// and read at least one column, and the columns it reads must resolve in the ungrouped source.
    /// For example, having 1 = 1 reads no column and gives false.
    /// </summary>
    private bool IsEvaluableBeforeGrouping(
        GlobalState                      owner,
        ExecutionOptions                 executionOptions,
        SqlExecutionStep                 sqlExecutionStep,
        ExpressionParser                 expressionParser,
        SelectStatementTree.SelectExpression select,
        FirehoseResultSet                dataToReturn,
        HashSet<string>                  otherAliases,
        ExpressionContext                conjunct)
    {
        if (!TransformToExpression.IsDeterministicTree(conjunct))
            return false;

        // Set by the walk whenever a field identifier is visited, so a conjunct made only of
        // literals and variables stays above the grouping.
        var readsAColumn  = false;
        var evaluable     = EvaluableTree(conjunct);

        return evaluable && readsAColumn;

        // Returns false as soon as any node blocks the move; terminals count as evaluable.
        bool EvaluableTree(IParseTree node)
        {
            switch (node)
            {
                // An aggregate reads all rows of a group, so a conjunct with it stays above the grouping.
                case AggregateFunctionContext:
                    return false;

                // The qualifier and the name are resolved first. readsAColumn is set even when
                // this node then blocks the move.
                case ExpressionContext expression when expression.fieldIdentifier() is { } fieldIdentifier:
                {
                    var qualifier = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifier), true);
                    var name      = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, fieldIdentifier.field,                                                   true);

                    readsAColumn = true;

                    if (string.IsNullOrEmpty(qualifier))
                    {
                        // An unqualified name of a select list alias that the source can not resolve is not read as a column.
                        if (name != null && otherAliases.Contains(name) && !dataToReturn.CanBeResolved(owner, executionOptions, null, name))
                            return false;
                    }
                    else if (expressionParser.IsSourceAlias(qualifier))
                        break;

                    // An unqualified name, or one whose qualifier is not a source alias, must
                    // match a column of dataToReturn. A source alias qualifier instead breaks out
                    // of the switch, and the children of the node are walked.
                    return ColumnResolvableBelowGrouping(qualifier, name);
                }

                // Matched before the general variable case: a node whose first child is the @
                // token is accepted without asking the parser.
                case ParserRuleContext psqlVariable when psqlVariable.GetRuleContext<FieldIdentifierContext>(0) != null && psqlVariable.GetChild(0).ToString() == "@":
                    return true; // A variable prefixed with '@' is one value.

                // Any other node with a field identifier that the parser recognizes as a psql
                // variable is also one value.
                case ParserRuleContext psqlVariable when psqlVariable.GetRuleContext<FieldIdentifierContext>(0) is { } fieldIdentifier &&
                                                         expressionParser.IsPSqlVariable(
                                                                                         owner, executionOptions,
                                                                                         sqlExecutionStep,
                                                                                         TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifier), true),
                                                                                         TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, fieldIdentifier.field, true)):
                    return true;

                // Other rule nodes go on to the function check and then to the walk over their
                // children.
                case ParserRuleContext:
                    break;

                default:
                    return true; // A terminal is a literal or an operator.
            }

            if (node is FunctionExpressionContext builtinFunction &&
                (builtinFunction.length() != null || builtinFunction.substr() != null || builtinFunction.instr() != null))
                return false; // These functions read the characters of their argument.

            // Every child must be evaluable. The first failing child stops the walk, which can
            // leave readsAColumn false if no column was visited yet.
            for (var c = 0; c < node.ChildCount; c++)
                if (!EvaluableTree(node.GetChild(c)))
                    return false;

            return true;
        }

        // Decides whether the qualifier and name match at least one column of the ungrouped
        // source.
        bool ColumnResolvableBelowGrouping(string qualifier, string name)
        {
            // A name that could not be determined never counts as resolvable.
            if (name == null)
                return false;

            var columns = dataToReturn.GetPossibleColumnsMatchingName(owner, executionOptions, qualifier, name);

            // A source without column metadata is not able to resolve the name: the column rule would reject the query when the conjunct is moved.
            return columns != null && columns.Count > 0;
        }
    }

    /// <summary>
    /// Registers a select list expression under the given alias, keeping an explicit aggregate or an earlier select list expression under that alias.
    /// </summary>
    private static void AddOnce(Dictionary<string, (int Position, Type ClrType, bool Aggregate)> map, string key, (int Position, Type ClrType, bool Aggregate) entry)
    {
        // The first registration of a key wins. A later entry for the same name is ignored,
        // without an overwrite or an exception.
        if (!map.ContainsKey(key))
            map.Add(key, entry);
    }

    /// <summary>
    /// Validates that every column reference in the having expression outside aggregates and subqueries refers to a select list alias, a group by column, an earlier projection, a variable or a parameter.
    /// </summary>
    private void ValidateHavingColumns(
        GlobalState                      owner,
        ExecutionOptions                 executionOptions,
        SqlExecutionStep                 sqlExecutionStep,
        SelectExpression                 select,
        ExpressionContext                having,
        bool                             hasGroupBy,
        List<ProjectionMetadata>         projMetadata,
        Dictionary<string, (int Position, Type ClrType, bool Aggregate)> byAlias,
        SqlColumnDefinitionCollection    rawMetadata,
        ExpressionParser                 expressionParser)
    {
        // Walks the having tree. Subqueries and aggregate calls are not visited, so count(x) or a
        // subquery passes this check whatever columns it reads.
        void Visit(IParseTree tree)
        {
            switch (tree)
            {
                case SelectStatementContext:
                case AggregateFunctionContext:
                    return;
                case FieldIdentifierContext fieldIdentifier:
                    Check(fieldIdentifier);

                    return;
                default:
                    for (var i = 0; i < tree.ChildCount; i++)
                        Visit(tree.GetChild(i));

                    break;
            }
        }

        void Check(FieldIdentifierContext fieldIdentifier)
        {
            var qualifier = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifier), true);
            var name      = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, fieldIdentifier.field,                                                   true);

            // An undeterminable name is skipped rather than rejected.
            if (name == null)
                return; // Not able to determine the name, no viable validation is possible.

            // The qualified form appears only in the error messages below.
            var nameQualified = name.MakeQualified(owner, executionOptions, qualifier);

            // An unqualified name registered as alias is resolved by the having expression parser.
            if (string.IsNullOrEmpty(qualifier) && byAlias.ContainsKey(name))
            {
                // A name that is both an alias and a source column is ambiguous.
                if (rawMetadata.Any(f => SqlUtility.ColumnNameComparer.Equals(f.Name, name)))
                    throw new ValidationException(
                                                  owner,
                                                  executionOptions,
                                                  "itgensql956",
                                                  StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql956_user_message_par1"), name),
                                                  StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql956_hint_par1"), name));

                // An alias that is not also a source column is accepted here, because the having
                // parser resolves it through byAlias.
                return;
            }

            // Bare psql variables and query parameters are scalar names, not columns, and cannot be resolved above.
            if (expressionParser.IsPSqlVariable(owner, executionOptions, sqlExecutionStep, qualifier, name) ||
                expressionParser.GetParameterByName(owner, executionOptions, sqlExecutionStep, qualifier, name, false) != null)
                return;

            // A group by column matches by name, and also by qualifier when both the reference and
            // the group by column carry one. So t.a matches group by a or group by t.a, but not
            // group by u.a.
            var isGroupedColumn =
                hasGroupBy && select.GroupByColumns.Any(gc => SqlUtility.ColumnNameComparer.Equals(gc.Column, name) &&
                                                              (string.IsNullOrEmpty(qualifier) || string.IsNullOrEmpty(gc.Alias) || SqlUtility.ColumnNameComparer.Equals(gc.Alias, qualifier)));

            // An unqualified name may also be the alias of an earlier plain projection; aggregate,
            // having-only and select-all projections do not count.
            var isPreviousProjection =
                hasGroupBy && string.IsNullOrEmpty(qualifier) &&
                projMetadata.Any(pm => !pm.IsAggregate && !pm.IsHavingOnly && !pm.IsSelectAll &&
                                       SqlUtility.ColumnNameComparer.Equals(pm.Alias, name));

            if (isGroupedColumn || isPreviousProjection)
                return;

            // Without group by, both checks above are false, so every column reference that is not
            // an alias, variable or parameter is reported with itgensql955. With grouping, such a
            // reference is reported with itgensql954.
            if (!hasGroupBy)
                throw new ValidationException(
                                              owner,
                                              executionOptions,
                                              "itgensql955",
                                              StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql955_user_message_par1"), nameQualified),
                                              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql955_hint"));

            throw new ValidationException(
                                          owner,
                                          executionOptions,
                                          "itgensql954",
                                          StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql954_user_message_par1"), nameQualified),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql954_hint"));
        }

        // Starts at the root of the having expression; any violation throws from within Check.
        Visit(having);
    }

    /// <summary>
    /// Returns the columns that the on clause of an inner join compares, since the join removes the rows in which they are null.
    /// Columns already known as not nullable are left out.
    /// </summary>
    /// <returns>The columns that are never null after the from clause, or null.</returns>
    private static HashSet<DatabaseColumn> GetColumnsNeverNullByInnerJoins(
        GlobalState                                     owner,
        ExecutionOptions                                executionOptions,
        SqlExecutionStep                                sqlExecutionStep,
        IEnumerable<JoinDefinition>      joins,
        FirehoseResultSet                               joined)
    {
        // Returns null, the same result as when no column is found, when the nullability rule is
        // disabled or there is nothing to inspect.
        if (joins == null || joined == null || !ExpressionSimplificationControl.IsEnabled("nullability"))
            return null;

        HashSet<DatabaseColumn> neverNull = null;

        foreach (var join in joins)
        {
            // Only inner joins with an on clause are used, because an outer join keeps rows whose
            // columns are null.
            if (join.JoinType != JoinType.Inner || join.OnClausePredicate == null) continue;

            var conjuncts = new List<ExpressionContext>();

            // Only the conjuncts of the on clause are inspected, each on its own.
            CorrelatedSubqueryRewrite.CollectConjuncts(join.OnClausePredicate, conjuncts);

            foreach (var conjunct in conjuncts)
            {
                var operands = conjunct.expression();

                // A comparison with a null operand is never true, so for on a.id = b.aid both
                // columns are non-null in every joined row. Only direct column operands are taken,
                // so in a.id + 1 = b.x only b.x is marked.
                if ((
                        conjunct.gt() != null || conjunct.ge() != null || conjunct.lt() != null ||
                        conjunct.le() != null || conjunct.eq() != null || conjunct.neq() != null) &&
                     operands.Length == 2)
                {
                    foreach (var operand in operands)
                    {
                        if (operand.fieldIdentifier() is not { } fieldIdentifier) continue;

                        var qualifier = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, TransformToExpression.GetQualifierOfFieldIdentifier(fieldIdentifier), true);
                        var columnName = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, fieldIdentifier.field, true);

                        if (columnName == null)
                            continue;

                        var column = joined.TryGetColumnMetadata(owner, executionOptions, qualifier, columnName);

                        // Unresolvable columns are skipped, as are columns whose metadata already
                        // says they are not nullable.
                        if (column == null || column.Nullable == false)
                            continue;

                        // Created on the first qualifying column, so the result stays null when no
                        // column qualifies.
                        neverNull ??= new HashSet<DatabaseColumn>(TransformToExpression.DatabaseColumnInstanceComparer.Instance);
                        neverNull.Add(column);
                    }
                }
            }
        }

        if (neverNull != null)
            DraritixTrace.WriteLine(owner, executionOptions, $"Read {neverNull.Count:N0} column(s) that inner joins compare as never null in the where clause and the select list.", "itgensse270", LoggingLevel.Info);

        return neverNull;
    }

    /// <summary>
    /// Executes an outer join as the smaller join type, when the where clause removes every row that the join pads with nulls.
    /// Such a join only adds rows to the rows that the matching inner join determines, so it no longer grows the result of the statement.
    /// </summary>
    /// <remarks>
    /// Only the conjuncts of the where clause are considered, since they must hold for every row of the statement; any other where clause shape is left unchanged.
    /// </remarks>
    private static void ConvertOuterJoinsRejectedByWhere(GlobalState owner, ExecutionOptions executionOptions, QueryObject whereQueryObject, FirehoseResultSet dataToReturn)
    {
        // Requires the outer-join rule to be enabled and a where clause whose top-level filter
        // groups are combined with and.
        if (!ExpressionSimplificationControl.IsEnabled("outer-join") || whereQueryObject.FilterGroups == null || !whereQueryObject.AreTopLevelFilterGroupsAnd)
            return;

        var nullRejectedColumns = new List<DatabaseColumn>();

        // Collects the columns whose nulls the and-ed simple filters reject. A filter group that
        // is not purely and-ed contributes nothing.
        foreach (var filterGroup in whereQueryObject.FilterGroups)
            foreach (var simpleFilter in GetAndedFilters(filterGroup))
                AddNullRejectedColumns(simpleFilter, nullRejectedColumns);

        if (nullRejectedColumns.Count == 0)
            return;

        var current = dataToReturn;

        // Walks down the left spine of the plan. Each join continues with its left input, and
        // semi-join, scalar-subquery and filter nodes pass through to their first plan source; any
        // other node ends the walk.
        while (current != null)
            switch (current)
            {
                case JoinIterator joinIterator:
                {
                    if (joinIterator.JoinDefinition.JoinType is JoinType.LeftOuter or JoinType.RightOuter or JoinType.FullOuter)
                    {
                        var leftOwnsNullRejected  = false;
                        var rightOwnsNullRejected = false;

                        foreach (var nullRejectedColumn in nullRejectedColumns)
                        {
                            // A column is attributed to a side only when exactly one side resolves
                            // it by source alias and name.
                            var leftHasColumn  = joinIterator.LeftResultSet.TryGetColumnMetadata(owner, executionOptions, nullRejectedColumn.SourceAlias, nullRejectedColumn.Name) != null;
                            var rightHasColumn = joinIterator.RightResultSet.TryGetColumnMetadata(owner, executionOptions, nullRejectedColumn.SourceAlias, nullRejectedColumn.Name) != null;

                            if (leftHasColumn == rightHasColumn)
                                // The where clause predicate can not be attributed to either side of the join. The statement is not changed.
                                continue;

                            // With several null-rejected columns, a side owns them if any one of
                            // them is its column.
                            leftOwnsNullRejected  |= leftHasColumn;
                            rightOwnsNullRejected |= rightHasColumn;
                        }

                        // A null-rejected column on the side that gets padded with nulls removes
                        // those padded rows. A left outer join with a right-side column becomes
                        // inner. A full outer join with only a left-side column becomes left
                        // outer, because the rows padded on the left disappear while left rows
                        // padded on the right survive.
                        var possibleJoinType = joinIterator.JoinDefinition.JoinType switch
                                               {
                                                   JoinType.LeftOuter  => rightOwnsNullRejected ? JoinType.Inner : JoinType.LeftOuter,
                                                   JoinType.RightOuter => leftOwnsNullRejected ? JoinType.Inner : JoinType.RightOuter,
                                                   _                   => leftOwnsNullRejected && rightOwnsNullRejected
                                                                              ? JoinType.Inner
                                                                              : leftOwnsNullRejected
                                                                                  ? JoinType.LeftOuter
                                                                                  : rightOwnsNullRejected
                                                                                      ? JoinType.RightOuter
                                                                                      : JoinType.FullOuter
                                               };

                        // A full outer join that would become right outer stays full outer when
                        // its right input is a table function.
                        if (possibleJoinType == JoinType.RightOuter && joinIterator.JoinDefinition.JoinType == JoinType.FullOuter && joinIterator.RightResultSet.IsTableFunction)
                            possibleJoinType = JoinType.FullOuter;

                        // The iterator changes its join type in place, and only when the type
                        // actually changes.
                        if (possibleJoinType != joinIterator.JoinDefinition.JoinType)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Execute the {joinIterator.JoinDefinition.JoinType} join '{joinIterator.Alias}' as a {possibleJoinType} join, since the where clause removes the rows it pads with nulls.", "itgensse251", LoggingLevel.Info);

                            joinIterator.ConvertJoinType(owner, executionOptions, possibleJoinType);

                            ExpressionSimplificationControl.CountApplication("outer-join");
                        }
                    }

                    // Only the left input is followed, so joins nested inside a right input are
                    // not visited.
                    current = joinIterator.LeftResultSet;

                    break;
                }

                case SemiJoinIterator or ScalarSubqueryIterator:
                    current = current.EnumeratePlanSources(owner, executionOptions).FirstOrDefault();
                    break;

                case FilterIterator:
                    current = current.EnumeratePlanSources(owner, executionOptions).FirstOrDefault();
                    break;

                default:
                    return;
            }
    }

    /// <summary>
    /// Gets the simple filters of a filter group that are and-ed, column by column, everywhere.
    /// Empty when the filter group holds something that can not be read as a conjunction of simple filters.
    /// </summary>
    private static IEnumerable<SimpleFilter> GetAndedFilters(FilterGroup filterGroup)
    {
        // The LogicalOperator of the first element is not checked. Sub groups are checked from
        // index 1; simple filters are checked from index 0 when sub groups come before them, else
        // from index 1. One sub group followed by a simple filter marked Or therefore yields
        // nothing.
        var subGroupCount    = filterGroup.FilterGroups?.Count ?? 0;
        var simpleFilterCount = filterGroup.SimpleFilters?.Count ?? 0;

        for (var i = 1; i < subGroupCount; i++)
            if (filterGroup.FilterGroups[i].LogicalOperator != LogicalOperator.And)
                yield break;

        for (var i = subGroupCount == 0 ? 1 : 0; i < simpleFilterCount; i++)
            if (filterGroup.SimpleFilters[i].LogicalOperator != LogicalOperator.And)
                yield break;

        // Sub groups are read recursively. A nested group that is not all and-ed yields nothing of
        // its own, while the and-ed filters of this level are still returned.
        for (var i = 0; i < subGroupCount; i++)
            foreach (var simpleFilter in GetAndedFilters(filterGroup.FilterGroups[i]))
                yield return simpleFilter;

        // Simple filters of this level come after those of its sub groups.
        for (var i = 0; i < simpleFilterCount; i++)
            yield return filterGroup.SimpleFilters[i];
    }
}
