namespace Draritix.Data;

/// <summary>
/// Supports lists of key-value pairs.
/// </summary>
public class ListParameter : Parameter
{
  /// <summary>
  /// Creates a list parameter to support queries with table-valued parameters.
  /// <para/>
  /// Primarily for internal use.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="name"></param>
  /// <param name="listType">Type of the row, normally a Struct or underlying value.</param>
  /// <param name="list">Table with the list of parameters.</param>
  /// <param name="excludeFromLogging">Whether to exclude this parameter from administrator logging.</param>
  public ListParameter(
    Basics.GlobalState             owner,
    Basics.ExecutionOptions        executionOptions,
    string                         name,
    string                         listType,
    ParameterList[]                list,
    bool                           excludeFromLogging = false)
  : base(owner,
         executionOptions,
         name,
         "List",
         list,
         excludeFromLogging)
  {
    // Stores the row type separately. The base parameter always gets the type name "List" and the
    // rows as its value.
    ListType = listType;
  }

  /// <summary>
  /// Set only by the constructor.
  /// </summary>
  public string
    ListType
  {
    get;
    private set;
  }
}
