namespace Draritix.Basics;

/// <summary>
/// The Elastic APM section of a server's configuration: the settings of the former trace to Elastic APM.
/// </summary>
public class ElasticApmConfig : TraceElasticApmRuntimeSettings
{
}

/// <summary>
/// Methods that simplify using Elastic APM.
/// </summary>
public static class ElasticApmBasicUtility
{
    /// <summary>
    /// Takes the Elastic APM settings of a server. As with <see cref="TraceElasticApmRuntimeSettings"/>, they are
    /// accepted and ignored: the trace is no longer sent to Elastic, and spans reach a monitoring product over OTLP.
    /// </summary>
    public static void Configure(GlobalState owner, ExecutionOptions executionOptions, ElasticApmConfig elasticApmConfig)
    {
    }
}
