using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Result of a Http worker together with execution statistics.
/// </summary>
public sealed class HttpWorkerResult<TPayload>
{
  /// <summary>
  /// The fields are never reassigned after construction; the getters return them unchanged.
  /// </summary>
  private readonly TPayload
    payload;

  private readonly ExecutionStatistics
    executionStatistics;

  private readonly ODataErrorProcessingInstructions
    _oDataErrorProcessingInstructions;

  /// <summary>
  /// Constructor.
  /// </summary>
  public HttpWorkerResult(TPayload payload, ExecutionStatistics executionStatistics, ODataErrorProcessingInstructions oDataErrorProcessingInstructions)
  {
    // The three values are stored exactly as passed, without null checks, so a null statistics or
    // instruction object only surfaces where a caller reads it.
    this.payload = payload;
    this.executionStatistics = executionStatistics;
    this._oDataErrorProcessingInstructions = oDataErrorProcessingInstructions;
  }

  /// <summary>
  /// Result.
  /// </summary>
  public TPayload Payload => payload;

  /// <summary>
  /// Statistics.
  /// </summary>
  public ExecutionStatistics ExecutionStatistics => executionStatistics;

  /// <summary>
  /// In case of OData, specific instructions for handling errors.
  /// </summary>
  public ODataErrorProcessingInstructions ODataErrorProcessingInstructions => _oDataErrorProcessingInstructions;
}
