using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Settings of FOR BROWSE.
/// </summary>
internal sealed class ForBrowseOptions : ForClauseSettings
{
}

/// <summary>
/// The rows of a select with FOR BROWSE: returned as they are, for a client to browse and to
/// update one by one. FOR BROWSE takes no settings.
/// </summary>
internal class ForBrowseIterator : FirehoseResultSet
{
  protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    => "For browse";

  protected override SqlExecutionStepKind GetPlanKind(GlobalState owner, ExecutionOptions executionOptions)
    => SqlExecutionStepKind.Render;

  /// <summary>
  /// One row out for each row read, so a row cap reaches the source.
  /// </summary>
  protected override bool IsRowCountPreserving => true;

  public ForBrowseIterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    FirehoseResultSet sourceFirehoseResultSet,
    ForBrowseOptions options)
    : base(
      owner,
      executionOptions,
      manager,
      sourceFirehoseResultSet.Alias,
      sourceFirehoseResultSet,
      false)
  {
  }
}
