using Draritix.Basics;

using Draritix.Data;

using Draritix.Producer.Data;

using System;




using Infragistics.Win.UltraWinGrid;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Groups by the boolean value.

/// </summary>

public class BooleanGroupByEvaluator: IGroupByEvaluator

{

  // ----------------------------------------------------------------------

  private readonly GlobalState _owner;

  private readonly ExecutionOptions _executionOptions;



  // ----------------------------------------------------------------------

  /// <summary>

  /// Default constructor

  /// </summary>

  public BooleanGroupByEvaluator()
    : this(GlobalState.ForMethod(nameof(BooleanGroupByEvaluator)), new ExecutionOptions(nameof(BooleanGroupByEvaluator)))
  {
  }

  public BooleanGroupByEvaluator(GlobalState owner, ExecutionOptions executionOptions)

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

      // A null group-by row is rejected here, but DoesGroupContainRow dereferences it without this
      // check.
      throw new DraritixSystemException(_owner, _executionOptions, "itgenbgr001", "Missing group by row.");

    }



    // Convert the value to a boolean.

    // 

    var converted = DataUtility.ConvertToBoolean(_owner, _executionOptions, groupbyRow.Value);



    // Set the value to the translated yes or no.

    // 

    if (!converted.HasValue)

    {

      // A value that cannot be read as a boolean yields a null group rather than yes or no.
      return null;

    }



    if (converted.Value)

    {

      return DataContext.Current.Translations.fenladex_yes;

    }



    return DataContext.Current.Translations.fenladex_no;

  }



  /// <summary>

  /// Returns whether the specified GroupByRow row supports the specified row.

  /// </summary>

  public bool DoesGroupContainRow(UltraGridGroupByRow groupbyRow, UltraGridRow row)

  {

    var groupBy = (string)groupbyRow.Value;

    // Reverses the mapping above: empty or null means the null group, the yes text means true, any
    // other text false. A cast failure is thrown if the group value is not a string.
    var groupBonSet = string.IsNullOrEmpty(groupBy) ? (bool?)null : groupBy == DataContext.Current.Translations.fenladex_yes;

    

    var cell    = DataUtility.ConvertToBoolean(_owner, _executionOptions, row.Cells[groupbyRow.Column].Value);



    // Nullable comparison, so a null cell matches only the null group.
    return groupBonSet == cell;

  }
}
