using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Basic support for JSON ODataV3 services.
/// </summary>
public abstract class ODataV3ProviderBase : JsonProviderFromHttpBase
{
  /// <summary>
  /// To create a connection.
  /// </summary>
  /// <param name="owner">Container for the global state of this data provider.</param>
  /// <param name="executionOptions">Options related to the execution of the query or command.</param>
  /// <param name="sqlExecutionStep">Step in the SQL language containing the information to process.</param>
  protected ODataV3ProviderBase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// Supported EDM version.
  /// </summary>
  public override sealed int? SupportedEdmVersion { get; } = 3;
}
