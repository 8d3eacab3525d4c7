using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Base class for OData version 2 providers providing access to OData feeds.
/// </summary>
/// <remarks>
/// Initializes a new instance of the <see>ODataV2ProviderBase</see> class.
/// </remarks>
/// <param name="owner">CPU and memory resources in a multi-tenant usage scenario.</param>
/// <param name="executionOptions">Optional instructions for execution.</param>
/// <param name="sqlExecutionStep">Step in SQL plan.</param>
public abstract class ODataV2ProviderBase(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep) 
    : JsonProviderFromHttpBase(owner, executionOptions, sqlExecutionStep)
{
    #region Overrules

    /// <summary>
    /// OData standard version supported by the provider.
    /// </summary>
    public sealed override int? SupportedEdmVersion => 2;

    #endregion
}
