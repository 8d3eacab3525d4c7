/*
 * Immutable result of SplitIntoPairs: the parsed name, the value with its braces, quotes and
 * escape doubling removed, and the start index and length of the pair's span in the parsed string.
 */
namespace Draritix.Data;

/// <summary>
/// Sequence of character in a connection string defining a name-value pair.
/// </summary>
public sealed class ConnectionStringPair
{
  private readonly string _name;
  private readonly string _value;
  private readonly int _start;
  private readonly int _length;


  public ConnectionStringPair(string name, string value, int start, int length)
  {
    _name = name;
    _value = value;
    _start = start;
    _length = length;
  }

  public string Name => _name;

  public string Value => _value;

  public int Start => _start;

  public int Length => _length;

  /// <summary>
  /// Expects the same string that was parsed, because a shorter string makes Substring throw
  /// ArgumentOutOfRangeException.
  /// </summary>
  public string GetText(string connectionString)
  {
    return connectionString.Substring(Start, Length);
  }

  public override string ToString()
  {
    return Name;
  }
}
