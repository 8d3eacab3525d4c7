/*
 * Border drawn around page information: none, a top or bottom line, or a full box.
 */
namespace Draritix.Producer.Windows.Forms
{
  public enum PageInformationBorder
  {
    None,
    Top,
    Bottom,
    Box
  }
}
