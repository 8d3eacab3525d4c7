/*
 * Search direction. First is the default value, so a fresh search starts from the beginning.
 */
namespace Draritix.Producer.Windows.Forms
{
  public enum SearchStep
  {
    First,
    Next,
    Previous
  }
}
