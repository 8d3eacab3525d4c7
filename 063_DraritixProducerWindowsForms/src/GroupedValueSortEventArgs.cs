using System;
using Infragistics.Win;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Carries only the list and delimiter; the sorting into groups is left to the handler.
  /// </summary>
  public class GroupedValueSortEventArgs : EventArgs
  {
    private ValueList valueList;
    private string    delimiter;

    /// <summary>
    /// Provide the context for grouping the list of values.
    /// </summary>
    /// <param name="valueList">The list to sort by group.</param>
    /// <param name="delimiter">Delimiter to group on.</param>
    public GroupedValueSortEventArgs(ValueList valueList, string delimiter)
    {
      this.valueList = valueList;
      this.delimiter = delimiter;
    }

    /// <summary>
    /// The list of values to sort hierarchically.
    /// </summary>
    public ValueList ValueList { get { return valueList; } }

    /// <summary>
    /// Delimiter to create descendants of ancestors.
    /// </summary>
    public string Delimiter { get { return delimiter; } }
  }
}
