using Draritix.Basics;

namespace Draritix.Web.Core;

/// <summary>
/// Elastic APM services that can be registered to a service providers.
/// </summary>
public class ElasticApmTransactionFilterService
{
  /// <summary>
  /// One instance per request scope holds the transaction between the two filter callbacks.
  /// </summary>
  private TraceActivityScope? _transaction;

  /// <summary>
  /// Current Elastic APM transaction.
  /// </summary>
  public TraceActivityScope? Transaction
  {
    get => _transaction;
    set => _transaction = value;
  }
}
