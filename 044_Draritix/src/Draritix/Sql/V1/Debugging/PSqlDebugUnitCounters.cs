using System.Threading;

namespace Draritix.Sql.V1.Debugging;

/// <summary>
/// Execution counters per step point of one PSQL unit, shared by all invocations
/// of that unit (counting mode of the debugger or the tracer).
/// </summary>
public sealed class PSqlDebugUnitCounters
{
  /// <summary>
  /// Creates instance for a unit.
  /// </summary>
  internal PSqlDebugUnitCounters(PSqlDebugUnit unit)
  {
    // Slot 0 is not used; step point numbers start at 1.
    int slots = unit.StepPoints.Count + 1;

    // The arrays are sized once from the step point count; step points added afterwards are
    // ignored by the range checks below.
    Unit = unit;

    Hits = new long[slots];
    ElapsedTicks = new long[slots];
    CpuPSqlNs = new long[slots];
    CpuSqlNs = new long[slots];
    AllocatedPSqlBytes = new long[slots];
    AllocatedSqlBytes = new long[slots];
    IoOperations = new long[slots];
    IoBytes = new long[slots];
  }

  /// <summary>
  /// The unit behind the counters.
  /// </summary>
  public PSqlDebugUnit Unit { get; }

  /// <summary>
  /// Number of hits per step point number.
  /// </summary>
  public long[] Hits { get; }

  /// <summary>
  /// Accumulated wall-clock time per step point number.
  /// </summary>
  public long[] ElapsedTicks { get; }

  /// <summary>
  /// Process time of the PSQL machinery per step point number.
  /// </summary>
  public long[] CpuPSqlNs { get; }

  /// <summary>
  /// Process time of the embedded SQL per step point number.
  /// </summary>
  public long[] CpuSqlNs { get; }

  /// <summary>
  /// .NET allocations of the PSQL machinery per step point number.
  /// </summary>
  public long[] AllocatedPSqlBytes { get; }

  /// <summary>
  /// .NET allocations of the embedded SQL per step point number.
  /// </summary>
  public long[] AllocatedSqlBytes { get; }

  /// <summary>
  /// Number of I/O operations per step point number.
  /// </summary>
  public long[] IoOperations { get; }

  /// <summary>
  /// Bytes of I/O per step point number.
  /// </summary>
  public long[] IoBytes { get; }

  /// <summary>
  /// Counts a hit on the step point of this unit.
  /// </summary>
  internal void CountHit(PSqlStepPoint stepPoint)
  {
    if (stepPoint.Number < Hits.Length)
    {
      // Interlocked because the counters are shared by invocations running on several threads.
      Interlocked.Increment(ref Hits[stepPoint.Number]);
    }
  }

  /// <summary>
  /// Adds an interval to the step point; process time and allocations of an
  /// embedded SQL step point count as SQL, those of other step points as PSQL.
  /// </summary>
  internal void AddInterval(PSqlStepPoint stepPoint, long elapsedTicks, long cpuNs, long allocatedBytes)
  {
    int number = stepPoint.Number;

    // Step point numbers beyond the arrays are dropped silently.
    if (number >= Hits.Length)
    {
      return;
    }

    Interlocked.Add(ref ElapsedTicks[number], elapsedTicks);

    // Embedded SQL is split from PSQL so the cost of queries shows separately from the procedural
    // code.
    if (stepPoint.Kind == PSqlStepPointKind.EmbeddedSql)
    {
      Interlocked.Add(ref CpuSqlNs[number], cpuNs);
      Interlocked.Add(ref AllocatedSqlBytes[number], allocatedBytes);
    }
    else
    {
      Interlocked.Add(ref CpuPSqlNs[number], cpuNs);
      Interlocked.Add(ref AllocatedPSqlBytes[number], allocatedBytes);
    }
  }

  /// <summary>
  /// Adds an I/O operation with its bytes to the step point.
  /// </summary>
  internal void AddIo(PSqlStepPoint stepPoint, long bytes)
  {
    if (stepPoint.Number < Hits.Length)
    {
      Interlocked.Increment(ref IoOperations[stepPoint.Number]);
      Interlocked.Add(ref IoBytes[stepPoint.Number], bytes);
    }
  }
}
