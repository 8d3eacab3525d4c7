using Draritix.Basics;

using Draritix.Data;

using System;




using Infragistics.Win.UltraWinGrid;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Groups by date of the given date time.

/// </summary>

public class DateTimeGroupByEvaluator: IGroupByEvaluator

{

  // ----------------------------------------------------------------------

  private readonly GlobalState _owner;

  private readonly ExecutionOptions _executionOptions;



  // ----------------------------------------------------------------------

  /// <summary>

  /// Default constructor

  /// </summary>

  public DateTimeGroupByEvaluator()
    : this(GlobalState.ForMethod(nameof(DateTimeGroupByEvaluator)), new ExecutionOptions(nameof(DateTimeGroupByEvaluator)))
  {
  }

  public DateTimeGroupByEvaluator(GlobalState owner, ExecutionOptions executionOptions)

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

      // The same error code is used by the date time offset evaluator.
      throw new DraritixSystemException(_owner, _executionOptions, "itgendtr001", "Missing group by row.");

    }



    // Convert the value to a date.

    // 

    var converted = DataUtility.ConvertToDateTime(_owner, _executionOptions, groupbyRow.Value);



    // Set the value to be the date part.

    // 

    return      converted?.Date;

  }



  /// <summary>

  /// Returns whether the specified GroupByRow row supports the specified row.

  /// </summary>

  public bool DoesGroupContainRow(UltraGridGroupByRow groupbyRow, UltraGridRow row)

  {

    // Direct casts throw if the cell or group value is neither null nor a boxed DateTime.
    var cell     = (DateTime?)row.Cells[groupbyRow.Column].Value;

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



    // Compares calendar dates only, so 10:00 and 23:59 on the same day fall in one group.
    return DateTime.Compare(cell.Value.Date, groupBy.Value.Date) == 0;

  }
}
