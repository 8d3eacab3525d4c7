namespace Microsoft.Data.Tools.TdsLib.Tokens;

/// <summary>
/// Event for token parsed.
/// </summary>
public sealed class TokenEvent
{
  /// <summary>
  /// Gets token.
  /// </summary>
  public Token Token
  {
    get;
    // Only code in this assembly can assign the token; subscribers can only read it.
    internal set;
  }

  /// <summary>
  /// Gets or sets a value indicating whether to exit subscribe this event.
  /// </summary>
  public bool Exit
  {
    get;
    set;
  }
}
