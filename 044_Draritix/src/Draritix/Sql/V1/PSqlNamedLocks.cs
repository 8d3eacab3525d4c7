using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Named mutual exclusive lock of a provider manager, shared between the PSQL hosts of that provider manager.
/// Only mutate it or one of its locks while holding the registry lock of its owning provider manager.
/// </summary>
public sealed class PSqlNamedLock
{
  internal PSqlNamedLock(string name)
  {
    Name = name;
  }

  /// <summary>Name of the lock, unique per provider manager.</summary>
  public string Name { get; }

  /// <summary>Current owner of the lock; <c>null</c> when the lock is free.</summary>
  public PSqlLockFrame Owner { get; internal set; }

  /// <summary>Number of times the current owner holds the lock.</summary>
  public int HoldCount { get; internal set; }

  /// <summary>Number of hosts currently waiting for the lock.</summary>
  public int WaiterCount { get; internal set; }

  /// <summary>Exact UTC time the current owner acquired the lock.</summary>
  public DateTime? CurrentAcquiredUtc { get; internal set; }

  /// <summary>Exact UTC time the lock was acquired for the first time.</summary>
  public DateTime? FirstAcquiredUtc { get; internal set; }

  /// <summary>Exact UTC time the lock was acquired for the last time.</summary>
  public DateTime? LastAcquiredUtc { get; internal set; }

  /// <summary>Exact UTC time a host started waiting for the lock for the first time.</summary>
  public DateTime? FirstWaiterUtc { get; internal set; }

  /// <summary>Exact UTC time a host started waiting for the lock for the last time.</summary>
  public DateTime? LastWaiterUtc { get; internal set; }

  /// <summary>Whether the lock is queued for retirement once it becomes free.</summary>
  internal bool QueuedForRetention { get; set; }

  /// <inheritdoc />
  public override string ToString()
  {
    // The hold count counts re-entries by the same owner, so it can exceed 1 even though only one
    // frame owns the lock.
    return $"PSQL lock '{Name}' (held {HoldCount:N0}x)";
  }
}

/// <summary>
/// Lock frame of one PSQL host, hierarchical when the host opens child hosts.
/// </summary>
public sealed class PSqlLockFrame
{
  /// <summary>
  /// Locks held by this frame, so they can be found again when the frame ends.
  /// </summary>
  internal List<PSqlNamedLock> HeldLocks { get; } = new List<PSqlNamedLock>();

  /// <summary>
  /// Child frames that join this frame; they are kept here together with their parent.
  /// </summary>
  internal List<PSqlLockFrame> JoiningChildren { get; } = new List<PSqlLockFrame>();

  internal PSqlLockFrame(string description, PSqlLockFrame parent)
  {
    Description = description;
    // The parent chain links child hosts to the frame that opened them.
    Parent = parent;
  }

  /// <summary>Nearest PSQL command currently being processed, otherwise the statement being executed.</summary>
  public string Description { get; }

  /// <summary>Parent lock frame; <c>null</c> at the root of the execution.</summary>
  public PSqlLockFrame Parent { get; }

  /// <summary>Name of the lock this host currently waits for; <c>null</c> when not waiting.</summary>
  internal string WaitingForLockName { get; set; }

  /// <inheritdoc />
  public override string ToString()
  {
    return $"PSQL lock frame '{Description}'";
  }
}
