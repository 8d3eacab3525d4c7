namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// All is zero and is the default, so no filter on translated status applies.
  /// </summary>
  public enum TranslationWorkbenchShowMode
  {
    /// <summary>No filter on translated status.</summary>
    All,
    /// <summary>Has a current translation (saved, english-only, or language-independent flag).</summary>
    Translated,
    /// <summary>Any non-translated row.</summary>
    Untranslated,
    /// <summary>Untranslated AND has a non-empty machine proposal.</summary>
    UntranslatedWithProposal,
    /// <summary>Untranslated AND has no machine proposal.</summary>
    UntranslatedWithoutProposal,
  }
}
