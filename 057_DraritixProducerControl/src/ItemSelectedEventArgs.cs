using System;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Event argument voor het selecteren van een P-rij in de event controller.
  /// </summary>
  public class ItemSelectedEventArgs<T> : EventArgs
  {
    /// <summary>
    /// Maakt een nieuw exemplaar.
    /// </summary>
    public ItemSelectedEventArgs(T item)
    {
      // Item keeps a public setter, so any event handler can still replace the chosen item.
      Item = item;
    }

    /// <summary>
    /// Gekozen item.
    /// </summary>
    public T Item { get; set; }
  }
}
