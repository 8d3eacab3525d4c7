namespace Draritix.Data;


/// <summary>
/// Specifies aggregation method for reconstruction of results.
/// </summary>
public enum ResultAggregationMethod
  {
    /// <summary>
    /// How partial results are combined back into one. None means no combining.
    /// </summary>
    First,

    Last,

    Sum,

    Count,

    ConcatComma,

    Average,

    StdDev,

    None
  }
