/*
 * Immutable triple of a code, a display label and a lexer name, held in read-only fields set once
 * by the constructor; the code and the lexer name are separate values and need not match.
 */
namespace Draritix.Producer.Windows.Forms
{
  public class LexerSetting
  {
    private readonly string _code;
    private readonly string _label;
    private readonly string _lexerName;
    
    public LexerSetting(string code, string label, string lexerName)
    {
      _code = code;
      _label = label;
      _lexerName = lexerName;
    }

    public string Code
    {
      get { return _code; }
    }

    public string Label
    {
      get { return _label; }
    }

    public string LexerName
    {
      get
      {
        return _lexerName;
      }
    }
  }
}
