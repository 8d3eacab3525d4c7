using System.Data;
using System.Data.Common;
using System.Threading;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// Counts the monitoring connections that are open at this moment.
/// </summary>
public sealed class ConnectionUseCounter
{
  private int _inUse;

  public int InUse => Volatile.Read(ref _inUse);

  /// <summary>
  /// Counts the connection until it is closed, and returns the connection so that the call can
  /// be put in place.
  /// </summary>
  public T Track<T>(T connection)
    where T : DbConnection
  {
    Interlocked.Increment(ref _inUse);

    // The handler is declared before it is assigned so that the lambda can refer to itself and
    // remove itself on the first close; a connection that is opened again after closing is not
    // counted again.
    StateChangeEventHandler handler = null;

    handler = (_, args) =>
                {
                  if (args.CurrentState == ConnectionState.Closed)
                  {
                    Interlocked.Decrement(ref _inUse);
                    connection.StateChange -= handler;
                  }
                };

    connection.StateChange += handler;

    return connection;
  }
}
