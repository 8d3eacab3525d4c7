using Draritix.Basics;

using Draritix.Data;

using System;




using Infragistics.Win.UltraWinGrid;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Groups by date of the given date time offset.

/// </summary>

public class DateTimeOffsetGroupByEvaluator: IGroupByEvaluator

{

  // ----------------------------------------------------------------------

  private readonly GlobalState _owner;

  private readonly ExecutionOptions _executionOptions;



  // ----------------------------------------------------------------------

  /// <summary>

  /// Default constructor

  /// </summary>

  public DateTimeOffsetGroupByEvaluator(GlobalState owner, ExecutionOptions executionOptions)

  {

    _owner = owner;

    _executionOptions = executionOptions;

  }



  /// <summary>

  /// Gets the group by value for the specified cell.

  /// </summary>

  public object GetGroupByValue(UltraGridGroupByRow groupbyRow, UltraGridRow row)

  {

    if (groupbyRow == null)

    {

      // Shares the error code of the date time evaluator.
      throw new DraritixSystemException(_owner, _executionOptions, "itgendtr001", "Missing group by row.");

    }



    // Convert the value to a date.

    // 

    var converted = DataUtility.ConvertToDateTimeOffset(_owner, _executionOptions, groupbyRow.Value);



    // Set the value to be the date part.

    // 

    return converted?.Date;

  }



  /// <summary>

  /// Returns whether the specified GroupByRow row supports the specified row.

  /// </summary>

  public bool DoesGroupContainRow(UltraGridGroupByRow groupbyRow, UltraGridRow row)

  {

    // Cast the cell to DateTimeOffset, matching the offsets read by GetGroupByValue.
    var cell     = (DateTimeOffset?)row.Cells[groupbyRow.Column].Value;

    var groupBy  = (DateTime?)groupbyRow.Value;



    if (cell is null && groupBy is null)

    {

      return true;

    }



    if (cell is null)

    {

      return false;

    }



    if (groupBy is null)

    {

      return false;

    }



    // The DateTime dates convert implicitly to DateTimeOffset with the local offset, so only the
    // date decides the match.
    return DateTimeOffset.Compare(cell.Value.Date, groupBy.Value.Date) == 0;

  }

}
