/*
 * Defines three row-source nodes that store their construction arguments and return them through
 * read-only properties. One holds a source expression with optional header, row limit, distinct
 * and timeout settings. The other two each hold an input, a passing expression, a literal
 * expression and an array of argument items or entries. Optimize and Prepare return the same
 * instance in every class. Asking any of them for columns or a stream throws: the first class
 * throws DraritixSystemException, the other two throw NotImplementedException carrying the type's
 * full name.
 */
using System;

using A;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;

namespace Queries
{
  internal sealed partial class ScanSource:
    NodeBase
  {
    /// <summary>
    /// Null in a nullable option is kept as null. The assignments run in a different order from the
    /// parameters, with isDistinct before timeoutSeconds, yet each value lands in the field its
    /// property reads.
    /// </summary>
    public ScanSource(GlobalState owner, ExecutionOptions executionOptions, Expression2 source, bool? hasHeader, int? maxRows, bool? isDistinct, int? timeoutSeconds):base(owner,executionOptions) {
      asr=source;
      ass=hasHeader;
      ast=maxRows;
      asv=isDistinct;
      asu=timeoutSeconds;
    }

    public Expression2 Source { get {
      return asr;
    } }

    public bool? HasHeader { get {
      return ass;
    } }

    /// <summary>
    /// The limit is passed through as given, so zero or negative values are stored without a range
    /// check.
    /// </summary>
    public int? MaxRows { get {
      return ast;
    } }

    public int? TimeoutSeconds { get {
      return asu;
    } }

    public bool? IsDistinct { get {
      return asv;
    } }

    /// <summary>
    /// The source expression is not optimized, since the node returns itself.
    /// </summary>
    public override NodeBase Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
    {
      return this;
    }

    public override NodeBase Prepare(GlobalState owner, ExecutionOptions executionOptions)
    {
      return this;
    }

    /// <summary>
    /// Always throws with code itgensql625, so no column list can be obtained from this node.
    /// </summary>
    public override DatabaseColumnDefinitionCollection GetColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgensql625", "Not available.", null, null, GetType().FullName, null, false, new Guid?(), false, null, null, null, null, null, null, null, null, null);
    }

    /// <summary>
    /// Throws with code itgensql626 before touching resultSet, so the incoming result set is
    /// neither read nor returned.
    /// </summary>
    public override FirehoseResultSet Stream(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EvaluationContext context, FirehoseResultSet resultSet)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgensql626", "Not available.", null, null, GetType().FullName, null, false, new Guid?(), false, null, null, null, null, null, null, null, null, null);
    }
  }

  internal sealed partial class ArgumentSource:
    NodeBase
  {
    /// <summary>
    /// All four values are stored as given, and the arguments array is kept by reference, so later
    /// changes to it show through Arguments.
    /// </summary>
    public ArgumentSource(GlobalState owner, ExecutionOptions executionOptions, Expression2 input, Expression2 passingExpression, Expression2 literalExpression, ArgumentItem[] arguments):base(owner,executionOptions) {
      ats=input;
      att=passingExpression;
      atu=literalExpression;
      atv=arguments;
    }

    public Expression2 Input { get {
      return ats;
    } }

    public Expression2 PassingExpression { get {
      return att;
    } }

    public Expression2 LiteralExpression { get {
      return atu;
    } }

    public ArgumentItem[] Arguments { get {
      return atv;
    } }

    /// <summary>
    /// Returns itself without visiting the input, passing, literal or argument parts.
    /// </summary>
    public override NodeBase Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
    {
      return this;
    }

    public override NodeBase Prepare(GlobalState owner, ExecutionOptions executionOptions)
    {
      return this;
    }

    /// <summary>
    /// NotImplementedException does not derive from DraritixSystemException, so a handler that
    /// catches only DraritixSystemException will not catch this one.
    /// </summary>
    public override DatabaseColumnDefinitionCollection GetColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      throw new NotImplementedException(GetType().FullName);
    }

    /// <summary>
    /// Throws before using the context or resultSet.
    /// </summary>
    public override FirehoseResultSet Stream(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EvaluationContext context, FirehoseResultSet resultSet)
    {
      throw new NotImplementedException(GetType().FullName);
    }
  }

  internal sealed partial class ArgumentListSource:
    NodeBase
  {
    /// <summary>
    /// Stores input, passing and literal expressions and the entry array as given, with the array
    /// kept by reference.
    /// </summary>
    public ArgumentListSource(GlobalState owner, ExecutionOptions executionOptions, Expression2 input, Expression2 passingExpression, Expression2 literalExpression, ArgumentEntry[] arguments):base(owner,executionOptions) {
      aui=input;
      auj=passingExpression;
      auk=literalExpression;
      aul=arguments;
    }

    public Expression2 Input { get {
      return aui;
    } }

    public Expression2 PassingExpression { get {
      return auj;
    } }

    public Expression2 LiteralExpression { get {
      return auk;
    } }

    public ArgumentEntry[] Arguments { get {
      return aul;
    } }

    /// <summary>
    /// Returns this same instance, and none of its parts are optimized.
    /// </summary>
    public override NodeBase Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
    {
      return this;
    }

    public override NodeBase Prepare(GlobalState owner, ExecutionOptions executionOptions)
    {
      return this;
    }

    /// <summary>
    /// Throws NotImplementedException with the full type name for any call.
    /// </summary>
    public override DatabaseColumnDefinitionCollection GetColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      throw new NotImplementedException(GetType().FullName);
    }

    /// <summary>
    /// Throws before streaming anything, so the passed result set is not returned.
    /// </summary>
    public override FirehoseResultSet Stream(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EvaluationContext context, FirehoseResultSet resultSet)
    {
      throw new NotImplementedException(GetType().FullName);
    }
  }
}
