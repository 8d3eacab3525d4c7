using System;

namespace Draritix.Basics;

/// <summary>
/// Managed file context with direction, pool, message code and lifecycle.
/// </summary>
public class ManagedFileContext
{
  /// <summary>
  /// Identity of the owner - should be used for administration purposes only.
  /// </summary>
  public string PoolIdentityId { get; }

  /// <summary>
  /// Type of file direction - static or dynamically generated.
  /// </summary>
  public ManagedFileTypes Type { get; }

  /// <summary>
  /// Message code of the mapping. Becomes part of the message associated with lifecycle events.
  /// </summary>
  public string MessageCode { get; }

  /// <summary>
  /// Lifecycle for this pool.
  /// </summary>
  public ManagedFileLifeCycle LifeCycle { get; }
  /// <summary>
  /// Constructor.
  /// </summary>
  /// <param name="owner">Container of global information.</param>
  /// <param name="executionOptions">Execution identification and preferences.</param>
  /// <param name="poolIdentityId">Description of file pool used (technical file pairs registration).</param>
  /// <param name="messageCode">Message code of the mapping. Becomes part of the message associated with lifecycle events.</param>
  /// <param name="type">Type of file direction - static or dynamically generated.</param>
  /// <param name="lifeCycle">Types and parameters for the lifecycle.</param>
  public ManagedFileContext(GlobalState owner, ExecutionOptions executionOptions, string poolIdentityId, string messageCode, ManagedFileTypes type, ManagedFileLifeCycle lifeCycle)
  {
    // Values are stored as given; null or empty pool, message code or lifecycle pass through
    // unchecked.
    PoolIdentityId        = poolIdentityId;
    // The message code is kept verbatim because developers may branch on it, so it must stay
    // stable and unique.
    MessageCode             = messageCode;
    Type                    = type;
    // The lifecycle object is shared by reference, so contexts built from one lifecycle instance
    // see the same name, type and date.
    LifeCycle               = lifeCycle;
  }
}
