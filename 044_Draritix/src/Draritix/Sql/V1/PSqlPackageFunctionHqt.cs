using System.Collections.Generic;
using System.Linq.Expressions;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Builds the expression of a call of a package function from the expressions of its named
/// arguments, while the PSQL code is compiled.
/// </summary>
public delegate Expression PSqlPackageFunctionExpressionTransformer(
    GlobalState                    owner,
    ExecutionOptions               executionOptions,
    SqlExecutionStep               sqlExecutionStep,
    Dictionary<string, Expression> expressions,
    PSqlScope                      scope);

/// <summary>
/// Function of a predefined package whose call is compiled by its own expression transformer
/// instead of a call of a projection.
/// </summary>
public class PredefinedPackageFunctionHqt : PredefinedPackageFunction
{
    /// <summary>
    /// Constructs the function.
    /// </summary>
    public PredefinedPackageFunctionHqt(
        GlobalState                              owner,
        ExecutionOptions                         executionOptions,
        string                                   name,
        string                                   description,
        string                                   documentation,
        PSqlPackageFunctionExpressionTransformer expressionTransformer,
        TableFunctionParameterList               parameters)
        : base(owner, executionOptions, name, description, documentation, (PSqlFunctionProjection)null, parameters ?? new TableFunctionParameterList(0), (string)null, null)
    {
        ExpressionTransformer = expressionTransformer;
    }

    /// <summary>
    /// Builds the expression of a call.
    /// </summary>
    public PSqlPackageFunctionExpressionTransformer ExpressionTransformer { get; }
}

/// <summary>
/// Registration of the functions of the predefined packages of the engine.
/// </summary>
public static class PredefinedPackageFunctionsExtensions
{
    /// <summary>
    /// Adds a function whose call is compiled by its expression transformer.
    /// </summary>
    public static PredefinedPackageFunction Add(this PredefinedPackageFunctions functions, GlobalState owner, ExecutionOptions executionOptions, string name, string description, string documentation, PSqlPackageFunctionExpressionTransformer expressionTransformer, TableFunctionParameterList parameters = null)
    {
        var function = new PredefinedPackageFunctionHqt(owner, executionOptions, name, description, documentation, expressionTransformer, parameters);

        functions.Add(owner, executionOptions, function);

        return function;
    }

    /// <summary>
    /// Adds a function whose call is compiled by its expression transformer.
    /// </summary>
    public static PredefinedPackageFunction AddFunction(this PredefinedPackageFunctions functions, GlobalState owner, ExecutionOptions executionOptions, string name, string description, string documentation, PSqlPackageFunctionExpressionTransformer expressionTransformer, TableFunctionParameterList parameters = null)
        => functions.Add(owner, executionOptions, name, description, documentation, expressionTransformer, parameters);

    /// <summary>
    /// Adds a procedure whose call is compiled by its expression transformer.
    /// </summary>
    public static PredefinedPackageFunction AddProcedure(this PredefinedPackageFunctions functions, GlobalState owner, ExecutionOptions executionOptions, string name, string description, string documentation, PSqlPackageFunctionExpressionTransformer expressionTransformer, TableFunctionParameterList parameters = null)
        => functions.Add(owner, executionOptions, name, description, documentation, expressionTransformer, parameters);

    /// <summary>
    /// Adds a function called with its evaluated arguments.
    /// </summary>
    public static PredefinedPackageFunction Add(this PredefinedPackageFunctions functions, GlobalState owner, ExecutionOptions executionOptions, string name, string description, string documentation, PSqlFunctionProjection projection, TableFunctionParameterList parameters)
        => functions.AddFunction(owner, executionOptions, name, description, documentation, projection, parameters, null);

    /// <summary>
    /// Adds a procedure called with its evaluated arguments.
    /// </summary>
    public static PredefinedPackageFunction Add(this PredefinedPackageFunctions functions, GlobalState owner, ExecutionOptions executionOptions, string name, string description, string documentation, PSqlProcedureProjection projection, TableFunctionParameterList parameters)
        => functions.AddProcedure(owner, executionOptions, name, description, documentation, projection, parameters);
}
