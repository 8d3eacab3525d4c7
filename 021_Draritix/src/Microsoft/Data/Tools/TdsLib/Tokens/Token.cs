namespace Microsoft.Data.Tools.TdsLib.Tokens;

/// <summary>
/// Abstract class to represent a token in TDS requests/responses.
/// </summary>
public abstract class Token
{
  /// <summary>
  /// Gets token type.
  /// </summary>
  public abstract TokenType Type
  {
    // Abstract and get-only: each derived token supplies its own type.
    get;
  }
}
