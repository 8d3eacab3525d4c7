/*
 * Holds a compiled query as names and text: source name, aliased columns, target name, key name,
 * filter text and sort text, all set once in the constructor and read-only afterwards. Optimizing
 * changes nothing. The public typed Optimize overloads return this same instance. The sealed
 * Optimize2 overrides forward to them, so calls made through the NamedExpression base also get
 * this object back.
 */
#region Using


using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;

using A;

#endregion Using

namespace Queries;

internal sealed class CompiledQuery : NamedExpression
{
  public CompiledQuery(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string originalExpressionText,
    string sourceName,
    AliasedColumn[]    columns,
    string             targetName,
    string             keyName,
    string             filterText,
    string             sortText
    )
    : base(owner, executionOptions, originalExpressionText)
  {
    SourceName        = sourceName;
    Columns           = columns;
    TargetName        = targetName;
    KeyName           = keyName;
    FilterText        = filterText;
    SortText          = sortText;
  }


  public string SourceName
  {
    get;
  }

  public AliasedColumn[] Columns
  {
    get;
  }

  public string TargetName
  {
    get;
  }

  public string KeyName
  {
    get;
  }

  public string FilterText
  {
    get;
  }

  public string SortText
  {
    get;
  }

  /// <summary>
  /// Returns CompiledQuery rather than NamedExpression, so callers that hold this type get it back
  /// without a cast.
  /// </summary>
  public CompiledQuery Optimize(
    GlobalState          owner,
    ExecutionOptions     executionOptions,
    SqlExecutionStep     sqlExecutionStep,
    ParserState          parserState,
    OptimizerMode        optimizerMode
    )
  {
    return this;
  }

  /// <summary>
  /// Routes the base class's optimization hook to the typed overload above, so the result is always
  /// this instance.
  /// </summary>
  protected sealed override NamedExpression Optimize2(
    GlobalState                                       owner,
    ExecutionOptions                                  executionOptions,
    SqlExecutionStep                                  sqlExecutionStep,
    ParserState                                       parserState,
    OptimizerMode                                     optimizerMode
    )
  {
    return Optimize(
      owner,
      executionOptions,
      sqlExecutionStep,
      parserState,
      optimizerMode);
  }

  public CompiledQuery Optimize(
    GlobalState                                       owner,
    ExecutionOptions                                  executionOptions
    )
  {
    return this;
  }

  /// <summary>
  /// Does the same for the overload that takes no execution step or mode.
  /// </summary>
  protected sealed override NamedExpression Optimize2(
    GlobalState                                       owner,
    ExecutionOptions                                  executionOptions
    )
  {
    return Optimize(
      owner,
      executionOptions);
  }
}
