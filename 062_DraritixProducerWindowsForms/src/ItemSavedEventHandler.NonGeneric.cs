/*
 * Signature for handlers told that an item was saved. Unlike the other item handlers, it returns
 * bool to its caller.
 */
namespace Draritix.Producer.Windows.Forms
{
  public delegate bool ItemSavedEventHandler(System.Object sender, ItemSavedEventArgs e);
}
