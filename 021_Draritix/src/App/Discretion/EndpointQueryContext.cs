/*
 * Carries the inputs for one query run against an endpoint: shared global state, execution
 * options, the SQL execution step, the endpoint and object definitions, the query object and its
 * parameters. The constructor stores each one once, and it is exposed read-only with no null
 * checks.
 */
namespace App.Discretion;

/// <summary>
/// Bundle of inputs for running a query against an endpoint.
/// </summary>
internal sealed class EndpointQueryContext
{
    private readonly Draritix.Basics.GlobalState state;
    private readonly Draritix.Basics.ExecutionOptions options;
    private readonly Draritix.Basics.SqlExecutionStep step;
    private readonly EndpointDefinition endpoint;
    private readonly Draritix.Data.ObjectDefinition definition;
    private readonly Draritix.Data.QueryObject query;
    private readonly Draritix.Data.ParameterList parameters;

    /// <summary>
    /// Two arguments are renamed when stored: sqlExecutionStep becomes Step and queryObject becomes
    /// Query.
    /// </summary>
    internal EndpointQueryContext(Draritix.Basics.GlobalState state, Draritix.Basics.ExecutionOptions options, Draritix.Basics.SqlExecutionStep sqlExecutionStep, EndpointDefinition endpoint, Draritix.Data.ObjectDefinition definition, Draritix.Data.QueryObject queryObject, Draritix.Data.ParameterList parameters)
    {
        this.state = state;
        this.options = options;
        step = sqlExecutionStep;
        this.endpoint = endpoint;
        this.definition = definition;
        query = queryObject;
        this.parameters = parameters;
    }

    /// <summary>
    /// The getters return the references passed in, so state changed inside these objects is shared
    /// with every other holder.
    /// </summary>
    internal Draritix.Basics.GlobalState State => state;

    internal Draritix.Basics.ExecutionOptions Options => options;

    internal Draritix.Basics.SqlExecutionStep Step => step;

    internal EndpointDefinition Endpoint => endpoint;

    internal Draritix.Data.ObjectDefinition Definition => definition;

    internal Draritix.Data.QueryObject Query => query;

    internal Draritix.Data.ParameterList Parameters => parameters;
}
