namespace Draritix.Data
{
  /// <summary>
  /// Padding present for text.
  /// </summary>
  public enum TextPadding
  {
    /// <summary>
    /// Text is not aligned to a certain padding character.
    /// </summary>
    None = 0,

    /// <summary>
    /// Text is aligned to the left by padding to the right.
    /// </summary>
    Left = 1,

    /// <summary>
    /// Text is aligned to the right by padding to the left.
    /// </summary>
    Right = 2,
  }
}
