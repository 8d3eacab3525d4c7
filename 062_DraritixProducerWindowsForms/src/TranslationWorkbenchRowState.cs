namespace Draritix.Producer.Windows.Forms
{
  /// <summary>Workbench display state for a row, used to drive row colouring and (in some hosts) editability. Mirrors the WINNT157 colour semantics; consumers can map to their own palette.</summary>
  public enum TranslationWorkbenchRowState
  {
    /// <summary>
    /// The values are implicit and follow declaration order, so reordering them changes the stored
    /// numbers.
    /// </summary>
    Reviewed,
    MachineProposal,
    EnglishOnly,
    LanguageIndependent,
    Editing,
    Saved,
    NotSaved,
    ChangedElsewhere
  }
}
