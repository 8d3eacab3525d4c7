namespace Draritix.Producer.Windows.Forms
{
  /// <summary>Which textual column the workbench is currently showing for each grid row. Linked between the filter UI and the look-up tables in TranslationWorkbenchRow.</summary>
  public enum TranslationWorkbenchTextColumn
  {
    /// <summary>
    /// Source is zero, so an unset column means Source.
    /// </summary>
    Source,
    Target,
    Machine,
    Reference1,
    Reference2,
  }
}
