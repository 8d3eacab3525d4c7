using Draritix.Data;

using System;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Event arguments for the preservation of changes to the edited item.

/// </summary>

public class ItemSavingEventArgs: EventArgs

{

  /// <summary>

  /// Constructor.

  /// </summary>

  public ItemSavingEventArgs(IEntity item)

  {

    // Cancel starts as false here.
    Item = item;

  }



  /// <summary>

  /// Getter for the selected item.

  /// </summary>

  public IEntity Item { get; }



  /// <summary>

  /// Return code indicating whether the next part in the save proces should be cancelled.

  /// </summary>

  public bool Cancel { get; set; }
}
