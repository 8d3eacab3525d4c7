/*
 * Chooses what a page information area prints. Nothing is 0, which makes it the default.
 */
namespace Draritix.Producer.Windows.Forms
{
  public enum InformationType
  {
    Nothing = 0,
    PageNumber = 1,
    DocumentName = 2
  }
}
