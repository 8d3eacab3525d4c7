using System.Threading;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Controls and observes the per-step byte accounting in the firehose pipeline.
/// </summary>
/// <remarks>
/// Per step all rows are measured exactly (via <see cref="ISparseArray.GetEstimateSizeBytes"/>)
/// when <see cref="ExactAlways"/> is set or the step's row tap asks for exact figures,
/// otherwise only up to <see cref="ExactRows"/> rows.
/// From row <see cref="ExactRows"/> on, yet every <see cref="SampleInterval"/>-th row is measured
/// as a representative sample; the rows in between adopt the measured row size.
/// </remarks>
public static class StepByteAccounting
{
  /// <summary>
  /// All rows are measured up to and including this row.
  /// </summary>
  public const int ExactRows = 256;

  /// <summary>
  /// Beyond the exact rows, one row is measured per this number of rows.
  /// </summary>
  public const int SampleInterval = 16;

  private static volatile bool exactAlways;

  /// <summary>
  /// Shared by all steps and threads, so it is only touched through Interlocked; 64-bit reads are
  /// not atomic on every platform.
  /// </summary>
  private static long measuredRows;

  static StepByteAccounting()
  {
    // Taken from the runtime setting once at type initialization; the ExactAlways setter overrides
    // it for the rest of the process.
    exactAlways = RuntimeSettings.Current.Sql.V1.StepByteAccounting.ExactEnabled;
  }

  /// <summary>
  /// Thread-safe (volatile boolean read/write).
  /// </summary>
  public static bool ExactAlways
  {
    get => exactAlways;
    set => exactAlways = value;
  }

  /// <summary>
  /// Number of rows for which <see cref="ISparseArray.GetEstimateSizeBytes"/> was computed.
  /// </summary>
  public static long MeasuredRows =>
    Interlocked.Read(ref measuredRows);

  /// <summary>
  /// Resets the shared counter.
  /// </summary>
  public static void ResetCounters() =>
    Interlocked.Exchange(ref measuredRows, 0);

  // Records one measured row.
  internal static void CountMeasurement() =>
    Interlocked.Increment(ref measuredRows);
}
