using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Base class for OData version 2 providers providing access to OData feeds which require an OAuth-based authorization mechanism.
/// </summary>
/// <remarks>
/// Initializes a new instance of the <see>ODataV2WithOAuthProviderBase</see> class.
/// </remarks>
/// <param name="owner">CPU and memory resources in a multi-tenant usage scenario.</param>
/// <param name="executionOptions">Optional instructions for execution.</param>
/// <param name="sqlExecutionStep">Step in SQL plan.</param>
public abstract class ODataV2WithOAuthProviderBase(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep) 
    : JsonProviderFromHttpWithOAuthBase(owner, executionOptions, sqlExecutionStep)
{
    #region Overrules

    /// <summary>
    /// OData standard version supported by the provider.
    /// </summary>
    public sealed override int? SupportedEdmVersion => 2;

    #endregion
}
