using Draritix.Data;

namespace Draritix.Sql.V1.Debugging;

/// <summary>
/// The PSQL parse tree of the debug variant of a unit: same parsing as the normal
/// PSQL parse tree, but building expressions instrumented for debugging.
/// </summary>
internal sealed class PSqlDebugParseTree : PSqlParseTree
{
  /// <summary>
  /// Creates an instance.
  /// </summary>
  internal PSqlDebugParseTree(IProviderManager manager, ParameterList parameters, QueryPlanState queryPlanState)
  {
    Manager = manager;
    Parameters = parameters;
    QueryPlanState = queryPlanState;
  }

  public override IProviderManager Manager { get; }

  public override ParameterList Parameters { get; }

  public override QueryPlanState QueryPlanState { get; }
}
