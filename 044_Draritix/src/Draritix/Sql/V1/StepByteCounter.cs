using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Accumulates the byte size of one step's output, sampling per <see cref="StepByteAccounting"/>.
/// </summary>
/// <remarks>
/// One value is kept per step iterator; a mutable struct so the hot path adds no allocation.
/// </remarks>
public struct StepByteCounter
{
  private readonly SqlExecutionStep step;

  // Whether all rows are measured; refreshed every <see cref="StepByteAccounting.SampleInterval"/> rows.
  private bool exact;

  private long rows;
  private long bytes;
  private long sinceSample;
  private long lastSampleSize;

  public StepByteCounter(SqlExecutionStep step)
  {
    this.step = step;

    exact = StepByteAccounting.ExactAlways
            || SqlExecutionExclusiveMeasurementRowTap.AsksExactFigures(step.EffectiveRowTap);

    rows = 0;
    bytes = 0;
    sinceSample = 0;
    lastSampleSize = 0;
  }

  /// <summary>
  /// Estimated byte size of the rows passed to <see cref="Add"/> so far.
  /// </summary>
  public readonly long Bytes => bytes + sinceSample * lastSampleSize;

  /// <summary>
  /// Counts one row and returns the byte size of the row if measured, -1 when the row was sampled away.
  /// </summary>
  /// <remarks>
  /// Rows 1 up to <see cref="StepByteAccounting.ExactRows"/> and from there on every
  /// <see cref="StepByteAccounting.SampleInterval"/>-th row are measured; all rows are measured
  /// in exact mode. Every <see cref="StepByteAccounting.SampleInterval"/> rows the exact mode is
  /// checked again. When a sampled row is measured outside exact mode, the rows sampled away
  /// since the previous measurement are accounted at its size. A non-negative
  /// <paramref name="knownSize"/> value is used as the row size without measuring.
  /// </remarks>
  public long Add(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row, long knownSize = -1)
  {
    rows++;

    bool measure = rows <= StepByteAccounting.ExactRows || exact;
    bool fenceSample = false;

    // Same as rows % SampleInterval == 0 only while SampleInterval is 16; changing the constant
    // needs this mask changed too.
    if ((rows & 15) == 0)
    {
      // step is null on a default-constructed struct, hence the null-conditional access.
      exact = StepByteAccounting.ExactAlways
              || SqlExecutionExclusiveMeasurementRowTap.AsksExactFigures(step?.EffectiveRowTap);

      if (!measure)
      {
        measure = true;
        // An exact-mode measurement accounts just itself; outside exact mode the measured size
        // also stands for the skipped rows. Example: 15 skipped rows and a 40-byte sample add 40 *
        // 16 = 640 bytes.
        fenceSample = !exact;
      }
    }

    if (!measure)
    {
      sinceSample++;

      return -1;
    }

    long size = knownSize >= 0
      ? knownSize
      : row.GetEstimateSizeBytes(owner, executionOptions);

    // A size supplied by the caller was not computed here, so it does not count toward
    // MeasuredRows.
    if (knownSize < 0)
    {
      StepByteAccounting.CountMeasurement();
    }

    if (fenceSample)
    {
      bytes += size * (sinceSample + 1);
      lastSampleSize = size;
    }
    else
    {
      // Rows skipped before a switch into exact mode are still charged at the last sampled size.
      bytes += size + sinceSample * lastSampleSize;
    }

    sinceSample = 0;

    return size;
  }
}
