/*
 * Turns parsed CASE WHEN branches into CaseWhenClause objects, and defines a parse tree node that
 * groups child nodes. GetCaseWhenClauses is a lazy iterator, so each branch is converted only as
 * the caller enumerates it. ParseTreeCollection keeps its children in a list that callers reach
 * and fill through ParseTrees. Running the collection runs each child in list order, and copying
 * it copies each child so the new tree shares no nodes with the old one.
 */
using App.Expressions;
using Expressions;
using Draritix.Basics;
using static Draritix.Sql.DraritixSQL;
using Draritix.Sql.Rewriting;
using System.Collections.Generic;
using static Draritix.Data.AntlrExtensionMethods;

#pragma warning disable IDE1006
namespace Expressions
{
  internal static partial class CaseWhenExpressions
  {
    /// <summary>
    /// Yields one clause per context, in input order; a null array yields nothing instead of
    /// throwing. Because this is an iterator, enumerating the result twice converts the contexts
    /// twice and produces new clause objects each time.
    /// </summary>
    private static IEnumerable<CaseWhenClause> GetCaseWhenClauses(
      Draritix.Basics.GlobalState owner,
      ExecutionOptions executionOptions,
      ExpressionScope parserState,
      CaseWhenThenExpressionContext[] caseWhenThenExpressionContexts)
    {
      if (caseWhenThenExpressionContexts == null)
      {
        yield break;
      }

      foreach (CaseWhenThenExpressionContext caseWhenThenExpressionContext in caseWhenThenExpressionContexts)
      {
        // The WHEN condition becomes the clause target and the THEN action becomes its value; the
        // clause also keeps the branch's original source text.
        ArithmeticExpression target = ToArithmeticExpression(owner, executionOptions, parserState, caseWhenThenExpressionContext.condition);
        ArithmeticExpression value = ToArithmeticExpression(owner, executionOptions, parserState, caseWhenThenExpressionContext.action);

        CaseWhenClause criteria = new CaseWhenClause(owner, executionOptions, caseWhenThenExpressionContext.GetOriginalText(), target, value);

        yield return criteria;
      }
    }
  }
}

namespace Draritix.Sql.Rewriting
{
  /// <summary>
  /// Both constructors leave the child list non-null, so an empty collection simply runs and copies
  /// nothing.
  /// </summary>
  internal class ParseTreeCollection: ParseTreeNode
  {
    private readonly List<ParseTreeNode> parseTrees;

    public ParseTreeCollection(Draritix.Basics.GlobalState globalState, ExecutionOptions executionOptions, ExpressionScope expressionContext)
      : base(globalState, executionOptions, expressionContext)
    {
      parseTrees = new List<ParseTreeNode>();
    }

    private ParseTreeCollection(Draritix.Basics.GlobalState globalState, ExecutionOptions executionOptions, ExpressionScope expressionContext, List<ParseTreeNode> parseTrees)
      : this(globalState, executionOptions, expressionContext)
    {
      // This constructor first chains to the public one and then replaces its empty list with the
      // given one. A null list is swapped for an empty one, so a copy of an empty collection is
      // still usable.
      this.parseTrees = parseTrees ?? new List<ParseTreeNode>();
    }

    public List<ParseTreeNode> ParseTrees
    {
      get
      {
        return parseTrees;
      }
    }

    /// <summary>
    /// Children run one after another in list order, all with the same parent step.
    /// </summary>
    protected override void Execute(Draritix.Basics.GlobalState globalState, ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep parent)
    {
      foreach (var sqlStatementExecutionStep in ParseTrees)
      {
        sqlStatementExecutionStep.ExecuteNode(globalState, executionOptions, parent);
      }
    }

    /// <summary>
    /// Runs the same children in the same order as Execute, passing the optimizer mode on to each
    /// one.
    /// </summary>
    protected override void ExecuteOptimized(Draritix.Basics.GlobalState globalState, ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep parent, Draritix.Sql.V2.OptimizerMode optimizerMode)
    {
      if (ParseTrees != null)
      {
        for (var stepIndex = 0; stepIndex < ParseTrees.Count; stepIndex++)
        {
          ParseTrees[stepIndex].ExecuteNodeOptimized(globalState, executionOptions, parent, optimizerMode);
        }
      }
    }

    /// <summary>
    /// Copies every child through CopyNode, in order, so changes to the new tree's nodes do not
    /// affect this tree. The new collection keeps this collection's scope.
    /// </summary>
    protected override ParseTreeNode CopyTree(GlobalState globalState, ExecutionOptions executionOptions)
    {
      List<ParseTreeNode> preCompilext;

      if (ParseTrees != null)
      {
        preCompilext = new List<ParseTreeNode>();
        for (var stepIndex = 0; stepIndex < ParseTrees.Count; stepIndex++)
        {
          var stepToExecute = ParseTrees[stepIndex];

          ParseTreeNode nextStepToExecute = stepToExecute.CopyNode(globalState, executionOptions);
          preCompilext.Add(nextStepToExecute);
        }
      }
      else
      {
        preCompilext = null;
      }

      return new ParseTreeCollection(globalState, executionOptions, this.Scope, preCompilext);
    }
  }
}
#pragma warning restore IDE1006
