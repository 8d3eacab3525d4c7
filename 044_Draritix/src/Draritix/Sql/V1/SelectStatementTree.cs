/*
 * Holds the state of a SELECT statement tree built over the parser's select-statement context: a
 * list of select expressions whose last entry is the active one, join counters, sorting rules, a
 * row limit, FOR clause settings and reserved column-name constants.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Antlr4.Runtime.Misc;

using WinMergeIgnore = System.String;

using Draritix.Basics;
using Draritix.Data;
using maskpositions = System.Collections.Generic.IEnumerable<long>;

namespace Draritix.Sql.V1
{
  internal partial class SelectStatementTree
    : StatementTree<DraritixSQL.SelectStatementContext>
  {
    #region Fields.

    private const string CORRELATED_SCALAR_COLUMN_NAME = "$correlated_scalar";

    private int evaluatingJoinCounter;

    private const string HIDDEN_SORT_EXPRESSION_COLUMN_NAME = "$sort_expression";

    private int joinCount;

    private AdditionalExpression[] additionalExpressions;

    private const string HAVING_ONLY_ALIAS_PREFIX = "having$";

    internal const string WherePushDownDescriptionPrefix = "Where conditions before the join: ";

    /// <summary>
    /// Starts empty rather than null, so ActiveSelectExpression can be read before any expression
    /// is added.
    /// </summary>
    private List<SelectExpression> selectExpressions = new List<SelectExpression>();

    #endregion Fields.

    #region Construction.

    /// <summary>
    /// Passes every argument unchanged to the StatementTree base constructor and sets no state of
    /// its own.
    /// </summary>
    public SelectStatementTree(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
      : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {

    }

    #endregion Construction.

    #region Properties.

    /// <summary>
    /// Gives null while selectExpressions is empty; otherwise the most recently added entry.
    /// </summary>
    private SelectExpression ActiveSelectExpression => selectExpressions.LastOrDefault();

    private SortingRule[] OrderByColumns { get; set; }

    /// <summary>
    /// Nullable, so null means no value has been set.
    /// </summary>
    private long? MaximumNumberOfRows { get; set; }

    private ForClauseSettings ForSettings { get; set; }
#endregion 
  }
}
