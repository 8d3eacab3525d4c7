using System;

using System.Windows.Forms;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Event arguments for grouped value sort evaluation.

/// </summary>

public class GroupedValueSortEventArgs: EventArgs

{

  /// <summary>

  /// Constructor.

  /// </summary>

  /// <param name="valueList">Value to sort.</param>

  /// <param name="delimiter">Delimiter between the groups.</param>

  public GroupedValueSortEventArgs(Infragistics.Win.ValueList valueList, string delimiter)

  {

    // Both values are stored as given; null is not checked.
    ValueList = valueList;

    Delimiter = delimiter;

  }



  /// <summary>

  /// The value to sort.

  /// </summary>

  public Infragistics.Win.ValueList ValueList { get; }



  /// <summary>

  /// The delimiter between the groups.

  /// </summary>

  public string Delimiter { get; }

}
