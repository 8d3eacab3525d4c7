/*
 * Holds one named connection string value together with its sensitivity flag, a value source code,
 * an origin text and the UTC time of its last change. SetValue is the only path that changes the
 * value. Each change writes a debug trace describing old and new values, masked when sensitivity
 * is true or unknown, and then stores the value, source and time. The constructor goes through
 * SetValue, so a non-null initial value is traced and stamped before FunctionSource is assigned.
 */
using System.Text;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Single attribute pair of a connection string.
/// </summary>
public class ConnectionStringAttribute
{
  private const string _functionSourceUnsetText = "Unset.";
  private const string _functionSourceSetText = "Set.";

  private bool? _isSensitive;
  private string _name;
  private DateTime? _timeSetUtc;
  private object _value;
  private string _valueSource;

  /// <summary>
  /// Starts as "Unset." and becomes "Set." on the first value change, unless it has been replaced
  /// with other text by then.
  /// </summary>
  private string _functionSource = _functionSourceUnsetText;

  public ConnectionStringAttribute(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string name,
    object val,
    string valueSource,
    string functionSource,
    bool? isSensitive
  )
  {
    Name = name;
    IsSensitive = isSensitive;
    SetValue(owner, executionOptions, val, valueSource);
    FunctionSource = functionSource;
  }

  /// <summary>
  /// Specifies whether this connection string attribute holds sensitive data for which usage and presentation should be restricted to administrators.
  /// </summary>
  /// <remarks>
  /// Null indicates this is unknown.
  /// </remarks>
  public bool? IsSensitive
  {
    get => _isSensitive;
    private set => _isSensitive = value;
  }

  /// <summary>
  /// Name of the connection string attribute.
  /// </summary>
  public string Name
  {
    get => _name;
    private set => _name = value;
  }

  /// <summary>
  /// Unencoded value of a connection string attribute.
  /// </summary>
  public object GetValue()
  {
    return _value;
  }

  /// <summary>
  /// Unencoded value.
  /// </summary>
  public void SetValue(
    GlobalState owner,
    ExecutionOptions executionOptions,
    object value,
    string valueSource)
  {
    // Compared as object references: a different string instance with equal text, or an equal
    // boxed number, still counts as a change and is traced.
    if (_value != value)
    {
      StringBuilder builder = new StringBuilder(256);
      builder.Append("Change value of connection string attribute '");
      builder.Append(Name);
      builder.Append("': ");

      // With unknown sensitivity, like sensitive, only the null/non-null transition text goes into
      // the trace, never the values.
      if (!IsSensitive.HasValue)
      {
        builder.Append("??? ");
        builder.Append(
          DataUtility.GetNullNotNullTransactionText(owner, executionOptions, _value,
            value));
      }
      else if (IsSensitive.Value)
      {
        builder.Append("sensitive ");
        builder.Append(
          DataUtility.GetNullNotNullTransactionText(owner, executionOptions, _value,
            value));
      }
      else
      {
        // Only attributes explicitly marked as not sensitive show their old and new values in the
        // trace.
        builder.Append("'");
        builder.Append(_value);
        builder.Append("' to '");
        builder.Append(value);
        builder.Append("'");
      }

      builder.Append("'.");
      if (!string.IsNullOrEmpty(_valueSource))
      {
        builder.Append(" Value source '");
        builder.Append(_valueSource);
        builder.Append("'.");
      }

      builder.Append(" ");
      builder.Append("Last known value origin '");
      builder.Append(FunctionSource);
      builder.Append("'");

      // _timeSetUtc stays null until the first change, which is why the message says "never
      // changed before".
      if (!_timeSetUtc.HasValue)
      {
        builder.Append(", never changed before");
      }
      else
      {
        builder.Append(", last time changed ");
        builder.Append(_timeSetUtc);
        builder.Append(" (UTC)");
      }

      builder.Append(".");

      DraritixTrace
        .WriteLine(owner, executionOptions, builder.ToString(),
          "itgencst001", LoggingLevel.Debug);
      // The fields are overwritten only after the message is built, because the message reports
      // the previous value, source and time.
      _value = value;
      _valueSource = valueSource;
      _timeSetUtc = DateTime.UtcNow;

      if (_functionSource == _functionSourceUnsetText)
      {
        _functionSource = _functionSourceSetText;
      }
    }
  }


  /// <summary>
  /// Determines whether the value is filled.
  /// </summary>
  public bool IsValueNonEmpty
  {
    get
    {
      // An empty string counts as not filled, and any other non-null object counts as filled.
      if (GetValue() is string text)
      {
        return !string.IsNullOrEmpty(text);
      }

      return GetValue() != null;
    }
  }

  public string ValueSource => _valueSource;

  public string FunctionSource
  {
    get =>
      _functionSource;
    set
    {
      if (_functionSource != value)
      {
        _functionSource = value;
      }
    }
  }

  /// <summary>
  /// Clone the connection, e.g. to allow changes in attributes independent of the original connection.
  /// </summary>
  public ConnectionStringAttribute Clone(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    // Goes through the constructor, so the copy gets a fresh change time and its own trace rather
    // than the original's time. The value object itself is shared, not copied.
    return new ConnectionStringAttribute(owner, executionOptions, Name, GetValue(), ValueSource, FunctionSource,
      IsSensitive);
  }

  public void ExtendValueOrigin(string txt)
  {
    if (string.IsNullOrEmpty(txt))
    {
      return;
    }

    if (string.IsNullOrEmpty(FunctionSource))
    {
      FunctionSource = txt;
    }
    else
    {
      // The result is "valueSource,functionSource,txt". For example, source "itgencsg011" and
      // origin "Connection string." extended with "Merge duplicate." give "itgencsg011,Connection
      // string.,Merge duplicate.".
      StringBuilder builder = new StringBuilder(FunctionSource.Length + txt.Length + ",".Length);
      builder.Append(_valueSource);
      builder.Append(",");
      builder.Append(FunctionSource);
      builder.Append(",");
      builder.Append(txt);
      FunctionSource = builder.ToString();
    }
  }

  /// <summary>
  /// Name and value.
  /// </summary>
  public override string ToString()
  {
    return $"{Name}: {GetValue()}";
  }
}
