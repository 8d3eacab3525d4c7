/*
 * Signature for handlers told that a search panel's text changed. Details come in
 * SearchBaseTextChangedEventArgs.
 */
namespace Draritix.Producer.Windows.Forms
{
  public delegate void SearchBaseTextChangedEventHandler(System.Object sender, SearchBaseTextChangedEventArgs e);
}
