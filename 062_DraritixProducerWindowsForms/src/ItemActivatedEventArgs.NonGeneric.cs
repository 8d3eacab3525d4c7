using Draritix.Data;

using System;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Event arguments for the activation of an item.

/// </summary>

public class ItemActivatedEventArgs: EventArgs

{

  /// <summary>

  /// Default constructor.

  /// </summary>

  public ItemActivatedEventArgs(IEntity item)

  {

    // Stored as given; null is not rejected.
    Item = item;

  }



  /// <summary>

  /// Getter for the selected item.

  /// </summary>

  public IEntity Item { get; private set; }

}
