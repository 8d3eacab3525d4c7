/*
 * Generic signature for handlers told that several items were selected. Both type parameters pass
 * through to ItemsSelectedEventArgs.
 */
namespace Draritix.Producer.Windows.Forms
{
  public delegate void ItemsSelectedEventHandler<T1, T2>(System.Object sender, ItemsSelectedEventArgs<T1, T2> e);
}
