/*
 * Carries one HTTP worker outcome: a payload, execution statistics and OData error-processing
 * instructions. The constructor stores all three once in readonly fields, and each property
 * returns its stored value unchanged, including null.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Result object containing data, execution statistics and OData error processing instructions.
/// </summary>
public sealed class HttpWorkerResult<TPayload>
  {
    private readonly ExecutionStatistics                      _executionStatistics;
    private readonly ODataErrorProcessingInstructions _oDataErrorProcessingInstructions;
    private readonly TPayload                                 _payload;

    /// <summary>
    /// Any of the three arguments may be null, and the constructor neither checks nor copies them,
    /// so callers get back the same references they passed in.
    /// </summary>
    public HttpWorkerResult
      ( TPayload? payload
      , ExecutionStatistics? executionStatistics
      , ODataErrorProcessingInstructions? oDataErrorProcessingInstructions
      )
      {
      _payload = payload;

      _executionStatistics          = executionStatistics;
      _oDataErrorProcessingInstructions = oDataErrorProcessingInstructions;
      }

    public TPayload? Payload => _payload;

    public ExecutionStatistics? ExecutionStatistics => _executionStatistics;

    public ODataErrorProcessingInstructions? ODataErrorProcessingInstructions => _oDataErrorProcessingInstructions;
  }
