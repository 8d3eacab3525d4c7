namespace Draritix.Producer.Windows.Forms
{
  /// <summary>What kind of audit event one TRANSLATION_VERSION row records. The host adapter maps these to the underlying int codes (0/1/2) so consumers stay decoupled from the wire format.</summary>
  public enum TranslationVersionEvent
  {
    /// <summary>
    /// The explicit values match the int codes 0, 1 and 2, so they must not be reordered.
    /// </summary>
    Insert = 0,
    Update = 1,
    Delete = 2
  }
}
