/*
 * Signature for handlers told that a search result was picked. Details come in
 * SearchItemSelectedEventArgs.
 */
namespace Draritix.Producer.Windows.Forms
{
  public delegate void SearchItemSelectedEventHandler(System.Object sender, SearchItemSelectedEventArgs e);
}
