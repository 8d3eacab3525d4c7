namespace Draritix.Sql.V1;

using Draritix.Data;

/// <summary>
/// What compiles PSQL code: it hands out the indexes of the variables, holds the scope being
/// compiled and what the expressions of the code are compiled with.
/// </summary>
internal interface IPSqlExecutionHost
{
    /// <summary>
    /// Index the next variable gets; each variable of the code has its own slot in the row of
    /// variables.
    /// </summary>
    int VariableIndex { get; set; }

    /// <summary>
    /// Scope being compiled; the symbols of the expressions resolve through it.
    /// </summary>
    PSqlScope ActiveScope { get; set; }

    /// <summary>
    /// Provider manager.
    /// </summary>
    IProviderManager ProviderManager { get; }

    /// <summary>
    /// Parameters available to the code.
    /// </summary>
    ParameterList Parameters { get; }

    /// <summary>
    /// State of the query planning.
    /// </summary>
    QueryPlanState QueryPlanState { get; }
}

/// <summary>
/// Host which compiles the PSQL code of a unit outside a statement tree, such as the debug variant
/// of a procedure.
/// </summary>
internal abstract class PSqlParseTree : IPSqlExecutionHost
{
    /// <inheritdoc />
    public int VariableIndex { get; set; }

    /// <inheritdoc />
    public PSqlScope ActiveScope { get; set; }

    /// <inheritdoc />
    public IProviderManager ProviderManager => Manager;

    /// <summary>
    /// Provider manager.
    /// </summary>
    public abstract IProviderManager Manager { get; }

    /// <inheritdoc />
    public abstract ParameterList Parameters { get; }

    /// <inheritdoc />
    public abstract QueryPlanState QueryPlanState { get; }
}

/// <summary>
/// The PSQL parse tree of a unit created in a block (a function or procedure): the unit's variables are numbered from 0,
/// as the row of variables of its call holds them.
/// </summary>
internal sealed class PSqlUnitParseTree(IProviderManager manager, ParameterList parameters, QueryPlanState queryPlanState) : PSqlParseTree
{
    public override IProviderManager Manager { get; } = manager;

    public override ParameterList Parameters { get; } = parameters;

    public override QueryPlanState QueryPlanState { get; } = queryPlanState;
}
