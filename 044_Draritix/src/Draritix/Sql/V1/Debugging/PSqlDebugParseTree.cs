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
  internal PSqlDebugParseTree(IProviderManager manager, ParameterList parameters, IManageQueryPlanState queryPlanState)
  {
    Manager = manager;
    Parameters = parameters;
    QueryPlanState = queryPlanState;
  }

  #region Mutable state used while parsing

  /// <summary>
  /// Set during parsing before use; null until then.
  /// </summary>
  public PSqlScope ActiveScope { get; set; } = null!;

  public int VariableIndex { get; set; }

  #endregion

  public IProviderManager Manager { get; }

  public ParameterList Parameters { get; }

  public IManageQueryPlanState QueryPlanState { get; }
}
