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

    None,

    // The other ways of combining rows that the Excel add-in's worksheet functions (057) name, in other versions of
    // the add-in; each is a value of its own, and the functions' aggregation handles those it knows.
    All,
    AddOptimistically,
    ANY,
    Concatenate,
    Concatenation,
    Error,
    FIRST,
    FirstNotNA,
    MoreThanOne,
    MostRecent,
    NoAggregation,
    Raw,
    Rmse,
    Single,
    SingleValue,
    TopSeveralToArray,
    TSV,
    Undefined,
    Unspecified
  }
