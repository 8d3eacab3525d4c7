/*
 * Signature for handlers called while an item is being saved, before the saved event. The details
 * come in ItemSavingEventArgs.
 */
namespace Draritix.Producer.Windows.Forms
{
  public delegate void ItemSavingEventHandler(System.Object sender, ItemSavingEventArgs e);
}
