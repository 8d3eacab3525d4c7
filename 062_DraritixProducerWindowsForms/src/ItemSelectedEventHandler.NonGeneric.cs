/*
 * Signature for handlers told that a single item was selected. Details come in
 * ItemSelectedEventArgs.
 */
namespace Draritix.Producer.Windows.Forms
{
  public delegate void ItemSelectedEventHandler(System.Object sender, ItemSelectedEventArgs e);
}
