/*
 * Signature for page event handlers. The page details come in PageEventArgs.
 */
namespace Draritix.Producer.Windows.Forms
{
  public delegate void PageEventHandler(System.Object sender, PageEventArgs e);
}
