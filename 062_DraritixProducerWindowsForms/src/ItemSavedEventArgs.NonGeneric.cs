using Draritix.Data;

using System;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Event arguments for a item save event.

/// </summary>

public class ItemSavedEventArgs: EventArgs

{

  /// <summary>

  /// Constructor.

  /// </summary>

  public ItemSavedEventArgs(IEntity item)

  {

    // Stored as given; null is not rejected.
    Item = item;

  }



  /// <summary>

  /// Getter for the selected item.

  /// </summary>

  public IEntity Item { get; }

}
