using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The SQL dialect questions that the Producer's screens ask of a connection's provider: those of
/// <see cref="GenericProvider"/>; a provider of another line supports no function of the dialect.
/// </summary>
public static class ConnectionDataProviderExtensions
{
    /// <summary>
    /// Whether the provider supports the function of the SQL dialect, such as ANSI_SQL_LOWER.
    /// </summary>
    public static bool Supports(this IConnectionDataProvider provider, GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string function)
    {
        return provider is GenericProvider genericProvider && genericProvider.Supports(owner, executionOptions, sqlExecutionStep, function);
    }

    /// <summary>
    /// The form of the function of the SQL dialect with its arguments; null where it is not supported.
    /// </summary>
    public static string GetFormat(this IConnectionDataProvider provider, GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string function, params object[] arguments)
    {
        return (provider as GenericProvider)?.GetFormat(owner, executionOptions, sqlExecutionStep, function, arguments);
    }
}
