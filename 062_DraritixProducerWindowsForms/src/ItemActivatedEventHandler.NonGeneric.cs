/*
 * Signature for handlers that are told an item was activated. The details come in
 * ItemActivatedEventArgs.
 */
namespace Draritix.Producer.Windows.Forms
{
  public delegate void ItemActivatedEventHandler(System.Object sender, ItemActivatedEventArgs e);
}
