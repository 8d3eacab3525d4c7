/*
 * Signature for handlers asked to show a context menu for a tab page. Details come in
 * TabPageContextMenuRequestedEventArgs.
 */
namespace Draritix.Producer.Windows.Forms
{
  public delegate void TabPageContextMenuRequestedEventHandler(System.Object sender, TabPageContextMenuRequestedEventArgs e);
}
