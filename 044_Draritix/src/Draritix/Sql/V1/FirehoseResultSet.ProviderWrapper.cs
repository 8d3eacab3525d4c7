using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Passes the rows of a result set read from a provider on unchanged, but keeps the filters of
/// the statement above it from reaching that provider: used when a filter compares a column with
/// itself in a range (such as 'a &lt; a'), which is evaluated by the engine rather than by the
/// data container.
/// </summary>
internal class ProviderFirehoseResultSetWrapper : FirehoseResultSet
{
  protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    => "Provider rows, filtered by the engine";

  protected override SqlExecutionStepKind GetPlanKind(GlobalState owner, ExecutionOptions executionOptions)
    => SqlExecutionStepKind.ResultSet;

  /// <summary>
  /// The filter stops here: the provider below gets no condition of the statement.
  /// </summary>
  protected override bool IsFilterCommutative => false;

  public ProviderFirehoseResultSetWrapper(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    FirehoseResultSet providerFirehoseResultSet)
    : base(
      owner,
      executionOptions,
      manager,
      providerFirehoseResultSet.Alias,
      providerFirehoseResultSet,
      false)
  {
  }
}
