/*
 * Signature for handlers told that a title changed. This is the type of
 * ISummaryBaseForm.TitleChanged.
 */
namespace Draritix.Producer.Windows.Forms
{
  public delegate void TitleChangedEventHandler(System.Object sender, TitleChangedEventArgs e);
}
