using Draritix.Data;

using System;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Event arguments for the selection of an item.

/// </summary>

public class ItemSelectedEventArgs: EventArgs

{

  /// <summary>

  /// Default constructor.

  /// </summary>

  public ItemSelectedEventArgs(IEntity item)

  {

    // PreserveOriginalAction starts false.
    Item = item;

  }



  /// <summary>

  /// Getter for the selected item.

  /// </summary>

  public IEntity Item { get; private set; }



  /// <summary>

  /// By default, the original Draritix Producer action of opening the details view of the item is executed. If this property

  /// is set to True, then the event arguments do not terminate further processing on the event, e.g. in the Producer datagrid.

  /// </summary>

  public bool PreserveOriginalAction { get; set; }

}
