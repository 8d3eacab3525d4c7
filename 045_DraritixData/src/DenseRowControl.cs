using System.Diagnostics.CodeAnalysis;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Controls the optional dense-rows optimisation: single-allocation materialised rows
/// with zero-alloc indexer reads.
/// </summary>
public static class DenseRowControl
{
  /// <summary>
  /// Volatile so that a change through the setter is seen by other threads without a lock.
  /// </summary>
  private static volatile bool denseRowsOff;
  /// <summary>
  /// Only changed through Interlocked calls, so reads and increments stay whole on every platform.
  /// </summary>
  private static long          storagesMadeSorted;

  [ExcludeFromCodeCoverage]
  static DenseRowControl()
  {
    // The starting value comes from runtime settings; the setter can override it later for the
    // whole process.
    denseRowsOff =  !RuntimeSettings.Current.Data.DenseRows.Enabled;
  }

  /// <summary>
  /// True when the dense-rows optimisation is disabled (e.g. by a test or for A/B
  /// comparison against the baseline path).
  /// </summary>
  public static bool DenseRowsOff
  {
    get => denseRowsOff;
    set => denseRowsOff = value;
  }

  /// <summary>
  /// Number of Data_StorageBuffered instances that built a dense-row index during the
  /// current process lifetime. Useful as a coarse telemetry counter for tests and logs.
  /// </summary>
  public static long StoragesMadeSorted => Interlocked.Read(ref storagesMadeSorted);

  /// <summary>
  /// Resets the diagnostic counter to zero.
  /// </summary>
  public static void Reset()
  {
    // Exchange instead of a plain write so a concurrent increment is not torn or lost halfway.
    Interlocked.Exchange(ref storagesMadeSorted, 0);
  }

  /// <summary>
  /// Record that a storage instance has been finalised with a dense-row index. Called
  /// once, from Data_StorageBuffered.SortRows, on first sort.
  /// </summary>
  internal static void CountStorageMadeSorted()
  {
    Interlocked.Increment(ref storagesMadeSorted);
  }
}
