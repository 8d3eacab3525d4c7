namespace Draritix.Data;

/// <summary>
/// Temporarily administration of a conversion (<see cref="ISparseArray.ConvertToAsync"/>).
/// </summary>
public sealed class ConvertedNamedArray : NamedArray
{
  /// <summary>Converted row.</summary>
  public ISparseArray ConvertedRow { get; set; }

  /// <summary>Fetches and resets the converted row.</summary>
  public ISparseArray TakeConvertedRow()
  {
    ISparseArray result = ConvertedRow;

    // Cleared so the same row is handed out only once.
    ConvertedRow = null;

    return result;
  }

  /// <summary>Resets the converted row to null.</summary>
  protected override void OnReset()
  {
    // Dropped on reset so a stale conversion is not taken after reuse.
    ConvertedRow = null;
  }
}
