using System;



using Infragistics.Win.UltraWinGrid;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Grouped value group by evaluator.

/// </summary>

public class GroupedValueGroupByEvaluator : IGroupByEvaluator

{

  // ----------------------------------------------------------------------

  string _delimeter;



  // ----------------------------------------------------------------------

  /// <summary>

  /// Constructor.

  /// </summary>

  /// <param name="delimeter">Group delimiter.</param>

  public GroupedValueGroupByEvaluator(string delimeter)

  {

    _delimeter = delimeter;

  }



  /// <summary>

  /// Gets the group by value for the specified cell.

  /// </summary>

  public object GetGroupByValue(UltraGridGroupByRow groupbyRow,UltraGridRow row)

  {

    var value = GroupedValueGroupOf(

      groupbyRow.Value);



    // An empty leading part would already be removed by the split; this guard also turns null into
    // the null group.
    return value == null || value.Length == 0

      ? null

      : value;

  }



  // ----------------------------------------------------------------------

  private string GroupedValueGroupOf(object tag)

  {

    if (tag == null)

    {

      return null;

    }



    // Non-string values, like null, fall into the null group.
    if (!(tag is string text))

    {

      return null;

    }



    // Empty entries are dropped, so with "/" the text "/A/B" groups under "A", not under an empty
    // part.
    var split =

      text.Split(

        new[] { _delimeter },

        StringSplitOptions.RemoveEmptyEntries);



    return split == null || split.Length == 0

      ? null

      : split[0];

  }



  /// <summary>

  /// Returns whether the specified GroupByRow row supports the specified row.

  /// </summary>

  public bool DoesGroupContainRow(UltraGridGroupByRow groupbyRow, UltraGridRow row)

  {

    var groupByValue = (string)groupbyRow.Value;

    var valuesOfRow = GroupedValueGroupOf(row.Cells[groupbyRow.Column].Value);



    // Ordinal string equality; both sides null also counts as a match.
    return groupByValue == valuesOfRow;

  }

}
