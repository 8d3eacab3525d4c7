using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics;

/// <summary>
/// Settings of the optimisations of the query plan and of the evaluation of expressions.
/// </summary>
[JsonDocumentation("Settings of the optimisations of the query plan and of the evaluation of expressions.", Title = "Draritix Sql V1 Runtime Settings", AvailableSince = "27.1")]
public class SqlV1RuntimeSettings
{
    /// <summary>
    /// Which optimisations of joins run.
    /// </summary>
    [JsonDocumentation("Which optimisations of joins run.", AvailableSince = "27.1")]
    public JoinOptimizationRuntimeSettings JoinOptimization { get; set; } = new();

    /// <summary>
    /// Which decisions of the cost model are taken.
    /// </summary>
    [JsonDocumentation("Which decisions of the cost model are taken.", AvailableSince = "27.1")]
    public CostModelRuntimeSettings CostModel { get; set; } = new();

    /// <summary>
    /// Which rewrites of correlated subqueries run.
    /// </summary>
    [JsonDocumentation("Which rewrites of correlated subqueries run.", AvailableSince = "27.1")]
    public CorrelatedRewriteRuntimeSettings CorrelatedRewrite { get; set; } = new();

    /// <summary>
    /// Which skipping of layers of the query plan runs.
    /// </summary>
    [JsonDocumentation("Which skipping of layers of the query plan runs.", AvailableSince = "27.1")]
    public LayerSkippingRuntimeSettings LayerSkipping { get; set; } = new();

    /// <summary>
    /// Which reuse of parts of a plan and of strings runs.
    /// </summary>
    [JsonDocumentation("Which reuse of parts of a plan and of strings runs.", AvailableSince = "27.1")]
    public PlanReuseRuntimeSettings PlanReuse { get; set; } = new();

    /// <summary>
    /// How the keys of the rows of a set operator are made.
    /// </summary>
    [JsonDocumentation("How the keys of the rows of a set operator are made.", AvailableSince = "27.1")]
    public SetOperatorKeysRuntimeSettings SetOperatorKeys { get; set; } = new();

    /// <summary>
    /// How the bytes of the rows of a step of a statement are counted.
    /// </summary>
    [JsonDocumentation("How the bytes of the rows of a step of a statement are counted.", AvailableSince = "27.1")]
    public StepByteAccountingRuntimeSettings StepByteAccounting { get; set; } = new();

    /// <summary>
    /// Which rules which simplify an expression run.
    /// </summary>
    [JsonDocumentation("Which rules which simplify an expression run.", AvailableSince = "27.1")]
    public ExpressionSimplificationRuntimeSettings ExpressionSimplification { get; set; } = new();

    /// <summary>
    /// How an insert, update, delete or synchronize with 'continue on errors' isolates and keeps the rows which fail.
    /// </summary>
    [JsonDocumentation("How an insert, update, delete or synchronize with 'continue on errors' isolates and keeps the rows which fail.", AvailableSince = "27.1")]
    public DmlRowErrorsRuntimeSettings DmlRowErrors { get; set; } = new();
}

/// <summary>
/// How an insert, update, delete or synchronize with 'continue on errors' isolates and keeps the rows which fail.
/// </summary>
[JsonDocumentation("How an insert, update, delete or synchronize with 'continue on errors' isolates and keeps the rows which fail.", Title = "DML Row Errors Runtime Settings", AvailableSince = "27.1")]
public class DmlRowErrorsRuntimeSettings
{
    /// <summary>
    /// The number of rows of a part of a failed batch of a data container which applies a batch completely or not at all, at or below which the rows are sent one at a time instead of in two halves. A value below 1 keeps the default.
    /// </summary>
    [JsonDocumentation("The number of rows of a part of a failed batch of a data container which applies a batch completely or not at all, at or below which the rows are sent one at a time instead of in two halves. A value below 1 keeps the default.", Example = "8", Default = 8, AvailableSince = "27.1")]
    public Int32 RowByRowMaximumRows { get; set; } = 8;

    /// <summary>
    /// The number of rows which fail with the same message code before any row of the statement succeeded, at which the statement stops since the cause is the statement and not the data. A value below 1 keeps the default.
    /// </summary>
    [JsonDocumentation("The number of rows which fail with the same message code before any row of the statement succeeded, at which the statement stops since the cause is the statement and not the data. A value below 1 keeps the default.", Example = "100", Default = 100, AvailableSince = "27.1")]
    public Int32 IdenticalFailuresAtStartMaximum { get; set; } = 100;

    /// <summary>
    /// The number of the latest statements of a session whose failed rows are kept for the view DmlRowFailures of the data dictionary. A value below 1 keeps the default.
    /// </summary>
    [JsonDocumentation("The number of the latest statements of a session whose failed rows are kept for the view DmlRowFailures of the data dictionary. A value below 1 keeps the default.", Example = "10", Default = 10, AvailableSince = "27.1")]
    public Int32 RetainedStatements { get; set; } = 10;

    /// <summary>
    /// The number of failed rows of one statement kept with their error and values; beyond it only a count per message code is kept. A value below 1 keeps the default.
    /// </summary>
    [JsonDocumentation("The number of failed rows of one statement kept with their error and values; beyond it only a count per message code is kept. A value below 1 keeps the default.", Example = "1000", Default = 1000, AvailableSince = "27.1")]
    public Int32 RetainedRowsPerStatement { get; set; } = 1000;
}

/// <summary>
/// Which optimisations of joins run.
/// </summary>
[JsonDocumentation("Which optimisations of joins run.", Title = "Join Optimization Runtime Settings", AvailableSince = "27.1")]
public class JoinOptimizationRuntimeSettings
{
    /// <summary>
    /// Whether the conditions of the on clause of an outer join which name the null-extended side only are handed to the leaf of that side.
    /// </summary>
    [JsonDocumentation("Whether the conditions of the on clause of an outer join which name the null-extended side only are handed to the leaf of that side.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean OnClausePushDownEnabled { get; set; } = true;

    /// <summary>
    /// Whether a nested loop join evaluates the terms of its predicate which need one input only once per row of that input, and not once per pair of rows.
    /// </summary>
    [JsonDocumentation("Whether a nested loop join evaluates the terms of its predicate which need one input only once per row of that input, and not once per pair of rows.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean HoistingEnabled { get; set; } = true;

    /// <summary>
    /// Whether an equality with an expression as an operand makes an index join, and not a nested loop.
    /// </summary>
    [JsonDocumentation("Whether an equality with an expression as an operand makes an index join, and not a nested loop.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean ExpressionIndexEnabled { get; set; } = true;

    /// <summary>
    /// Whether a join evaluates its predicate on a view of the pair of rows and builds the joined row for a match only.
    /// </summary>
    [JsonDocumentation("Whether a join evaluates its predicate on a view of the pair of rows and builds the joined row for a match only.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean PairViewEnabled { get; set; } = true;

    /// <summary>
    /// Whether a condition of the where clause which reads one input of a join is evaluated on the rows of that input before the join.
    /// </summary>
    [JsonDocumentation("Whether a condition of the where clause which reads one input of a join is evaluated on the rows of that input before the join.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean WherePushDownEnabled { get; set; } = true;
}

/// <summary>
/// Which decisions of the cost model are taken.
/// </summary>
[JsonDocumentation("Which decisions of the cost model are taken.", Title = "Cost Model Runtime Settings", AvailableSince = "27.1")]
public class CostModelRuntimeSettings
{
    /// <summary>
    /// Whether a block of inner joins is planned in the order the estimates give, and not in the order of the from clause.
    /// </summary>
    [JsonDocumentation("Whether a block of inner joins is planned in the order the estimates give, and not in the order of the from clause.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean JoinOrderEnabled { get; set; } = true;

    /// <summary>
    /// The most orders of a block of inner joins that the search of the join order considers before it keeps the best order found; 0 takes the greedy order only.
    /// </summary>
    [JsonDocumentation("The most orders of a block of inner joins that the search of the join order considers before it keeps the best order found; 0 takes the greedy order only.", Example = "5000", Default = 5000, AvailableSince = "27.1")]
    public Int32 JoinOrderMaximumOrders { get; set; } = 5000;

    /// <summary>
    /// Whether a join decides on collecting and pushing the key set of its left input with the estimates of its inputs, and not with a fixed maximum.
    /// </summary>
    [JsonDocumentation("Whether a join decides on collecting and pushing the key set of its left input with the estimates of its inputs, and not with a fixed maximum.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean JoinSetEnabled { get; set; } = true;

    /// <summary>
    /// Whether a where clause offers the row cap of a limit to a leaf which applies every condition exactly.
    /// </summary>
    [JsonDocumentation("Whether a where clause offers the row cap of a limit to a leaf which applies every condition exactly.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean RowCapEnabled { get; set; } = true;
}

/// <summary>
/// Which rewrites of correlated subqueries run.
/// </summary>
[JsonDocumentation("Which rewrites of correlated subqueries run.", Title = "Correlated Rewrite Runtime Settings", AvailableSince = "27.1")]
public class CorrelatedRewriteRuntimeSettings
{
    /// <summary>
    /// Whether a correlated scalar subquery with limit 1 is decorrelated and not evaluated once per outer row.
    /// </summary>
    [JsonDocumentation("Whether a correlated scalar subquery with limit 1 is decorrelated and not evaluated once per outer row.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean OrderedEnabled { get; set; } = true;

    /// <summary>
    /// Whether a correlated scalar subquery over an inner join of two sources is decorrelated and not evaluated once per outer row.
    /// </summary>
    [JsonDocumentation("Whether a correlated scalar subquery over an inner join of two sources is decorrelated and not evaluated once per outer row.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean JoinedEnabled { get; set; } = true;

    /// <summary>
    /// Whether a correlated scalar subquery in the on clause of a join is decorrelated and not evaluated once per pair of rows.
    /// </summary>
    [JsonDocumentation("Whether a correlated scalar subquery in the on clause of a join is decorrelated and not evaluated once per pair of rows.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean OnClauseEnabled { get; set; } = true;

    /// <summary>
    /// Whether a correlated exists, not exists, in or not in which is not a term the whole where clause requires is decorrelated and not evaluated once per outer row.
    /// </summary>
    [JsonDocumentation("Whether a correlated exists, not exists, in or not in which is not a term the whole where clause requires is decorrelated and not evaluated once per outer row.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean MarkedEnabled { get; set; } = true;

    /// <summary>
    /// Whether a correlated subquery whose row limit, top or order by does not change its answer is decorrelated and not evaluated once per outer row.
    /// </summary>
    [JsonDocumentation("Whether a correlated subquery whose row limit, top or order by does not change its answer is decorrelated and not evaluated once per outer row.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean LimitsEnabled { get; set; } = true;

    /// <summary>
    /// Whether a decorrelated scalar subquery reads its source with the distinct correlation values offered to it as a filter.
    /// </summary>
    [JsonDocumentation("Whether a decorrelated scalar subquery reads its source with the distinct correlation values offered to it as a filter.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean ScalarPushEnabled { get; set; } = true;

    /// <summary>
    /// Whether a correlated scalar subquery in the on clause of an inner join which reads the right side is decorrelated and not evaluated once per pair of rows.
    /// </summary>
    [JsonDocumentation("Whether a correlated scalar subquery in the on clause of an inner join which reads the right side is decorrelated and not evaluated once per pair of rows.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean OnClauseRightEnabled { get; set; } = true;

    /// <summary>
    /// Whether a correlated subquery over more than one join, or over a left outer join, is decorrelated and not evaluated once per outer row.
    /// </summary>
    [JsonDocumentation("Whether a correlated subquery over more than one join, or over a left outer join, is decorrelated and not evaluated once per outer row.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean JoinedWideEnabled { get; set; } = true;

    /// <summary>
    /// Whether a correlated exists, not exists, in or not in over joined sources is decorrelated and not evaluated once per outer row.
    /// </summary>
    [JsonDocumentation("Whether a correlated exists, not exists, in or not in over joined sources is decorrelated and not evaluated once per outer row.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean JoinedSemiEnabled { get; set; } = true;

    /// <summary>
    /// Whether a correlated in or not in which is not a term the whole where clause requires is decorrelated and not evaluated once per outer row. Switched off as well by MarkedEnabled.
    /// </summary>
    [JsonDocumentation("Whether a correlated in or not in which is not a term the whole where clause requires is decorrelated and not evaluated once per outer row. Switched off as well by MarkedEnabled.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean MarkedInEnabled { get; set; } = true;
}

/// <summary>
/// Which skipping of layers of the query plan runs.
/// </summary>
[JsonDocumentation("Which skipping of layers of the query plan runs.", Title = "Layer Skipping Runtime Settings", AvailableSince = "27.1")]
public class LayerSkippingRuntimeSettings
{
    /// <summary>
    /// Whether a select list reads the rows of the projection beneath it directly where every column it selects is a column of the projection's source.
    /// </summary>
    [JsonDocumentation("Whether a select list reads the rows of the projection beneath it directly where every column it selects is a column of the projection's source.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean ReadThroughProjectionEnabled { get; set; } = true;

    /// <summary>
    /// Whether an alias, a clean and a materialise which would hand on every row unchanged are skipped and not executed as a layer of their own, with a step.
    /// </summary>
    [JsonDocumentation("Whether an alias, a clean and a materialise which would hand on every row unchanged are skipped and not executed as a layer of their own, with a step.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean PassThroughEnabled { get; set; } = true;

    /// <summary>
    /// Whether a read of a data container skips the trimming of the text values of a row in which an earlier read found nothing to trim and to which no value was written since, and does not visit every value of the row on every read.
    /// </summary>
    [JsonDocumentation("Whether a read of a data container skips the trimming of the text values of a row in which an earlier read found nothing to trim and to which no value was written since, and does not visit every value of the row on every read.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean CleanOnceEnabled { get; set; } = true;
}

/// <summary>
/// Which reuse of parts of a plan and of strings runs.
/// </summary>
[JsonDocumentation("Which reuse of parts of a plan and of strings runs.", Title = "Plan Reuse Runtime Settings", AvailableSince = "27.1")]
public class PlanReuseRuntimeSettings
{
    /// <summary>
    /// Whether the compiled code of an expression is found by the key of its parse tree node and not by building, rendering and checksumming every expression.
    /// </summary>
    [JsonDocumentation("Whether the compiled code of an expression is found by the key of its parse tree node and not by building, rendering and checksumming every expression.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean ExpressionKeyEnabled { get; set; } = true;

    /// <summary>
    /// Whether a correlated subquery evaluated per outer row is planned once and reopened for every outer row, and not planned again for every outer row.
    /// </summary>
    [JsonDocumentation("Whether a correlated subquery evaluated per outer row is planned once and reopened for every outer row, and not planned again for every outer row.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean ReopenEnabled { get; set; } = true;

    /// <summary>
    /// Whether a string which was interned recently on the same thread is answered from a small table per thread, without asking the intern pool.
    /// </summary>
    [JsonDocumentation("Whether a string which was interned recently on the same thread is answered from a small table per thread, without asking the intern pool.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean InternRecentlyEnabled { get; set; } = true;

    /// <summary>
    /// Whether an expression of a statement inside a PSQL block is compiled once per shape, with its plain values such as the values of PSQL variables read by the compiled code from a list, and not compiled again for every new value of a variable.
    /// </summary>
    [JsonDocumentation("Whether an expression of a statement inside a PSQL block is compiled once per shape, with its plain values such as the values of PSQL variables read by the compiled code from a list, and not compiled again for every new value of a variable.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean ConstantLiftingEnabled { get; set; } = true;

    /// <summary>
    /// Whether an expression of a plain SQL statement outside a PSQL block is compiled once per shape, with its literals such as numbers and texts read by the compiled code from a list, so that two statements which differ in a literal only share one compiled expression. Only in effect when ConstantLiftingEnabled is true.
    /// </summary>
    [JsonDocumentation("Whether an expression of a plain SQL statement outside a PSQL block is compiled once per shape, with its literals such as numbers and texts read by the compiled code from a list, so that two statements which differ in a literal only share one compiled expression. Only in effect when ConstantLiftingEnabled is true.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean StatementConstantLiftingEnabled { get; set; } = true;

    /// <summary>
    /// Whether a select into inside a PSQL block whose PSQL variables appear in its select list only is planned once per execution of the block and re-opened for every execution of the statement, and not planned again every time.
    /// </summary>
    [JsonDocumentation("Whether a select into inside a PSQL block whose PSQL variables appear in its select list only is planned once per execution of the block and re-opened for every execution of the statement, and not planned again every time.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean EmbeddedStatementReuseEnabled { get; set; } = true;

    /// <summary>
    /// Whether the compiled code of a new expression starts as interpreted code, which costs a fraction of a compilation, and is compiled only once the expression proves hot, also half way a query. When false, every new expression is compiled at its first use.
    /// </summary>
    [JsonDocumentation("Whether the compiled code of a new expression starts as interpreted code, which costs a fraction of a compilation, and is compiled only once the expression proves hot, also half way a query. When false, every new expression is compiled at its first use.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean TieredCompileEnabled { get; set; } = true;

    /// <summary>
    /// The number of evaluations, counted over all executions of the same expression, after which an interpreted expression is compiled. Only in effect when TieredCompileEnabled is true. Zero or less never compiles on the number of evaluations.
    /// </summary>
    [JsonDocumentation("The number of evaluations, counted over all executions of the same expression, after which an interpreted expression is compiled. Only in effect when TieredCompileEnabled is true. Zero or less never compiles on the number of evaluations.", Example = "1000", Default = 1000, AvailableSince = "27.1")]
    public Int64 TieredCompileEvaluationThreshold { get; set; } = 1000;

    /// <summary>
    /// The estimated time in milliseconds spent interpreting an expression, counted over all executions of the same expression, after which it is compiled. The first of this threshold and TieredCompileEvaluationThreshold that is reached compiles. Only in effect when TieredCompileEnabled is true. Zero or less never compiles on time.
    /// </summary>
    [JsonDocumentation("The estimated time in milliseconds spent interpreting an expression, counted over all executions of the same expression, after which it is compiled. The first of this threshold and TieredCompileEvaluationThreshold that is reached compiles. Only in effect when TieredCompileEnabled is true. Zero or less never compiles on time.", Example = "5", Default = 0, AvailableSince = "27.1")]
    public Double TieredCompileTimeThresholdMs { get; set; } = 0;

    /// <summary>
    /// When above zero: an interpreted expression is compiled once the time spent interpreting it equals this factor times the estimated cost of compiling it (0.33 ms plus 0.0114 ms per expression node), so that large expressions get a larger threshold. Only in effect when TieredCompileEnabled is true. Zero or less switches this off.
    /// </summary>
    [JsonDocumentation("When above zero: an interpreted expression is compiled once the time spent interpreting it equals this factor times the estimated cost of compiling it (0.33 ms plus 0.0114 ms per expression node), so that large expressions get a larger threshold. Only in effect when TieredCompileEnabled is true. Zero or less switches this off.", Example = "1.0", Default = 0, AvailableSince = "27.1")]
    public Double TieredCompileAdaptiveFactor { get; set; } = 0;

    /// <summary>
    /// Whether an expression that proves hot is compiled on a background thread while the query goes on interpreting, and not inline by the query itself, which waits for the compilation. Only in effect when TieredCompileEnabled is true.
    /// </summary>
    [JsonDocumentation("Whether an expression that proves hot is compiled on a background thread while the query goes on interpreting, and not inline by the query itself, which waits for the compilation. Only in effect when TieredCompileEnabled is true.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean TieredCompileBackgroundEnabled { get; set; } = true;
}

/// <summary>
/// Whether the rows of a result are kept as dense rows.
/// </summary>
[JsonDocumentation("Whether the rows of a result are kept as dense rows.", Title = "Dense Rows Runtime Settings", AvailableSince = "27.1")]
public class DenseRowsRuntimeSettings
{
    /// <summary>
    /// Whether the values of a row are kept in an array indexed by position, and not in a sorted list of positions and values; a row with few positions far apart is still kept as a sorted list.
    /// </summary>
    [JsonDocumentation("Whether the values of a row are kept in an array indexed by position, and not in a sorted list of positions and values; a row with few positions far apart is still kept as a sorted list.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean Enabled { get; set; } = true;
}

/// <summary>
/// How the keys of the rows of a set operator are made.
/// </summary>
[JsonDocumentation("How the keys of the rows of a set operator are made.", Title = "Set Operator Keys Runtime Settings", AvailableSince = "27.1")]
public class SetOperatorKeysRuntimeSettings
{
    /// <summary>
    /// Whether the keys of a union, an intersect, a pivot and a synchronisation are made from the values of their columns and not from the text of their columns joined with a separator.
    /// </summary>
    [JsonDocumentation("Whether the keys of a union, an intersect, a pivot and a synchronisation are made from the values of their columns and not from the text of their columns joined with a separator.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean BinaryKeysEnabled { get; set; } = true;
}

/// <summary>
/// How the bytes of the rows of a step of a statement are counted.
/// </summary>
[JsonDocumentation("How the bytes of the rows of a step of a statement are counted.", Title = "Step Byte Accounting Runtime Settings", AvailableSince = "27.1")]
public class StepByteAccountingRuntimeSettings
{
    /// <summary>
    /// Whether the byte counts of the step statistics are always exact, because every row is measured. Otherwise they are exact when a watcher is set on the statement and for the first rows of every counter, and a sampled estimate beyond that.
    /// </summary>
    [JsonDocumentation("Whether the byte counts of the step statistics are always exact, because every row is measured. Otherwise they are exact when a watcher is set on the statement and for the first rows of every counter, and a sampled estimate beyond that.", Example = "false", AvailableSince = "27.1")]
    public Boolean ExactEnabled { get; set; } = false;
}

/// <summary>
/// Which rules which simplify an expression run.
/// </summary>
[JsonDocumentation("Which rules which simplify an expression run.", Title = "Expression Simplification Runtime Settings", AvailableSince = "27.1")]
public class ExpressionSimplificationRuntimeSettings
{
    /// <summary>
    /// Whether the rules which simplify an expression run at all.
    /// </summary>
    [JsonDocumentation("Whether the rules which simplify an expression run at all.", Example = "true", Default = true, AvailableSince = "27.1")]
    public Boolean Enabled { get; set; } = true;

    /// <summary>
    /// Whether a group of rules runs, by the name of the group, such as contradiction, redundancy, sargable or psql-fold. A group which is not named runs.
    /// </summary>
    [JsonDocumentation("Whether a group of rules runs, by the name of the group, such as contradiction, redundancy, sargable or psql-fold. A group which is not named runs.", Example = "{ \"sargable\": false }", AvailableSince = "27.1")]
    public Dictionary<String, Boolean> RuleGroups { get; set; } = new(StringComparer.OrdinalIgnoreCase);
}
