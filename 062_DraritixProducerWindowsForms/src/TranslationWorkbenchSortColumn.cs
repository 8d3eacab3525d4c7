/*
 * Columns the workbench rows can be sorted by. FetchRows takes one of these together with a
 * separate ascending flag.
 */
namespace Draritix.Producer.Windows.Forms
{
  public enum TranslationWorkbenchSortColumn
  {
    ResourceCode,
    Source,
    Target,
    Machine,
    Reference1,
    Reference2,
    Status,
    Updated,
    UpdatedBy,
  }
}
