/*
 * Keeps connection string attributes in a dictionary keyed case-insensitively by name, tagged with
 * a provider name and a data container id. All additions pass through AddOrReplace: the
 * constructor, both Merge overloads and Clone call it. The overload taking an attribute object
 * inserts that object under its name, while the overload taking name and value updates a matching
 * attribute in place. GetComposed renders the attributes in dictionary order, either as a plain
 * connection string or with values hidden and origins shown.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Case insensitive administration of the attributes of a connection string.
/// </summary>
public class ConnectionStringAttributes : IEnumerable<ConnectionStringAttribute>
{
  private const char _equalSign = '=';
  private const string _fromNew = "<FROM:";
  private const string _greaterThan = ">";
  private const char _semicolon = ';';
  private const string _semicolonString = ";";

  private readonly string _providerName;
  private readonly string _dataContainerIdentification;
  private Dictionary<string, ConnectionStringAttribute> _pairs;

  /// <summary>
  /// Constructor for an empty connection pairs.
  /// </summary>
  public ConnectionStringAttributes(GlobalState owner, ExecutionOptions executionOptions)
    : this(owner, executionOptions, "itgencse007", null)
  {
  }

  /// <summary>
  /// Constructor for an empty connection pairs.
  /// </summary>
  public ConnectionStringAttributes(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string providerName,
    string dataContainerId,
    IEnumerable<ConnectionStringAttribute> values = null
  )
  {
    if (values != null)
    {
      // Count() walks the sequence once just to size the dictionary. Later duplicates by name go
      // through AddOrReplace and replace earlier ones.
      _pairs = new Dictionary<string, ConnectionStringAttribute>(values.Count(), StringComparer.OrdinalIgnoreCase);
      foreach (ConnectionStringAttribute pair in values)
      {
        AddOrReplace(owner, executionOptions, pair);
      }
    }
    else
    {
      _pairs = new Dictionary<string, ConnectionStringAttribute>(4, StringComparer.OrdinalIgnoreCase);
    }

    _providerName = providerName;
    _dataContainerIdentification = dataContainerId;
  }

  public bool TryGetValue(string name, out object val)
  {
    if (!TryGet(name, out ConnectionStringAttribute result))
    {
      val = null;
      return false;
    }

    // Returns true even when the stored value is null.
    val = result.GetValue();
    return true;
  }

  public bool TryGetValue<T>(GlobalState owner, ExecutionOptions executionOptions, string name,
    [NotNullWhen(true)] out T val)
  {
    if (!TryGet(name, out ConnectionStringAttribute result))
    {
      val = default(T);
      return false;
    }

    val = DataUtility.ConvertTo<T>(owner, executionOptions, result.GetValue(), null, false);
    // Returns false when conversion yields null, even though the name exists.
    return val != null;
  }

  public int Count => _pairs.Count;

  public IEnumerator<ConnectionStringAttribute> GetEnumerator()
  {
    // Enumerates the live dictionary, so adding or removing attributes while enumerating causes an
    // exception.
    return _pairs.Select(c => c.Value).GetEnumerator();
  }

  public bool Any()
  {
    return _pairs != null && _pairs.Any();
  }

  public void Merge(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes attributes)
  {
    if (attributes != null)
    {
      foreach (ConnectionStringAttribute pair in attributes)
      {
        AddOrReplace(owner, executionOptions, pair);
      }
    }
  }

  /// <summary>
  /// Each provider attribute's value is evaluated for the given execution step. Sensitivity is true
  /// for any display level other than Show, and the origin is set to "Merge".
  /// </summary>
  public void Merge(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IEnumerable<IProviderAttribute> attributes
  )
  {
    if (attributes != null)
    {
      foreach (IProviderAttribute attribute in attributes)
      {
        object val = attribute.GetValue(owner, executionOptions, sqlExecutionStep);

        ConnectionStringAttribute connectionStringAttribute = new ConnectionStringAttribute(
          owner, executionOptions,
          attribute.Code,
          val,
          "itgencse006",
          "Merge",
          attribute.ValueDisplaySecurityLevel != ProviderAttributeValueDisplaySecurityLevel.Show);

        AddOrReplace(owner, executionOptions, connectionStringAttribute);
      }
    }
  }

  IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

  public void AddOrReplace(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ConnectionStringAttribute connectionStringAttribute
  )
  {
    // Both branches insert the same way. The first reads the previous value and source before the
    // insert so the trace can see them.
    if (TryGet(connectionStringAttribute.Name, out ConnectionStringAttribute existing))
    {
      object previousValue = existing.GetValue();
      string previousValueSource = existing.ValueSource;

      _pairs.AddOrReplaceUntyped(
        owner, executionOptions,
        connectionStringAttribute.Name, connectionStringAttribute
      );

      TracePairAddOrReplaceAttribute(
        owner, executionOptions,
        previousValue, previousValueSource,
        connectionStringAttribute);
    }
    else
    {
      _pairs.AddOrReplaceUntyped(
        owner, executionOptions,
        connectionStringAttribute.Name, connectionStringAttribute
      );

      TracePairAddOrReplaceAttribute(
        owner, executionOptions,
        null, null,
        connectionStringAttribute);
    }
  }

  public void AddOrReplace(GlobalState owner, ExecutionOptions executionOptions, string name, object value,
    string valueSource, string functionSource, bool? isSensitive)
  {
    // An existing attribute keeps its object, its name spelling and its sensitivity, so
    // isSensitive applies only to a new attribute. The origin is extended rather than replaced.
    if (TryGet(name, out ConnectionStringAttribute existing))
    {
      object previousValue = existing.GetValue();
      string previousValueSource = existing.ValueSource;

      existing.SetValue(owner, executionOptions, value, valueSource);
      existing.ExtendValueOrigin(functionSource);

      TracePairAddOrReplaceAttribute(
        owner, executionOptions, previousValue, previousValueSource, existing);
    }
    else
    {
      ConnectionStringAttribute pair =
        new ConnectionStringAttribute(owner, executionOptions, name, value, valueSource, functionSource,
          isSensitive);

      _pairs.AddOrReplaceUntyped(
        owner, executionOptions,
        pair.Name, pair
      );

      TracePairAddOrReplaceAttribute(owner, executionOptions, null, null, pair);
    }
  }

  /// <summary>
  /// Adds the collection's provider name and container id to the attribute's current name, value
  /// and source.
  /// </summary>
  private void TracePairAddOrReplaceAttribute(
    GlobalState owner,
    ExecutionOptions executionOptions,
    object previousValue,
    string previousValueSource,
    ConnectionStringAttribute attribute
  )
  {
    TracePairAddOrReplaceAttribute(owner, executionOptions,
      _providerName, _dataContainerIdentification,
      attribute.Name, attribute.GetValue(), attribute.ValueSource, previousValue, previousValueSource);
  }

  private void TracePairAddOrReplaceAttribute(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string providerName,
    string dataContainerId,
    string name,
    object value,
    string valueSource,
    object previousValue,
    string previousValueSource
  )
  {
    if (!string.IsNullOrEmpty(previousValueSource) && valueSource == previousValueSource)
    {
      bool same = $"{value}" == $"{previousValue}";
    }
  }

  public void Remove(string name)
  {
    // Matching ignores case, and a missing name is simply ignored.
    _pairs.Remove(name);
  }

  public bool TryGet(string name, [NotNullWhen(true)] out ConnectionStringAttribute connectionStringAttribute)
  {
    if (_pairs == null)
    {
      connectionStringAttribute = null;
      return false;
    }

    if (!_pairs.TryGetValue(name, out connectionStringAttribute))
    {
      connectionStringAttribute = null;
      return false;
    }

    return true;
  }


  public ConnectionStringAttributes Clone(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    // Each attribute is cloned, so changing values in the copy leaves the originals untouched.
    // Every copy goes through the traced constructor.
    ConnectionStringAttributes cloned =
      new ConnectionStringAttributes(owner, executionOptions, _providerName, _dataContainerIdentification);

    foreach (ConnectionStringAttribute pair in this)
    {
      cloned.AddOrReplace(owner, executionOptions, pair.Clone(owner, executionOptions));
    }

    return cloned;
  }

  /// <summary>
  /// Full "name=value" text without origins, used by ToString.
  /// </summary>
  public string ComposedConnectionString
    => GetComposed(true, true, false, false);

  /// <param name="showName"></param>
  /// <param name="showValue">Show (sensitive) value?</param>
  /// <param name="showOrigin">Show function source (where the value was last set/changed)?</param>
  /// <param name="showSensitivityValueOnly">For sensitive attributes, show only the sensitivity status value and not the value.</param>
  private string GetComposed(bool showName, bool showValue, bool showOrigin, bool showSensitivityValueOnly)
  {
    StringBuilder builder = new StringBuilder(240);

    if (_pairs != null)
    {
      bool first = true;

      foreach (KeyValuePair<string, ConnectionStringAttribute> pair in _pairs)
      {
        ConnectionStringAttribute attribute = pair.Value;
        if (attribute != null)
        {
          if (first)
          {
            first = false;
          }
          else
          {
            builder.Append(_semicolonString);
          }

          if (showName)
          {
            builder.Append(attribute.Name);
          }

          if (showValue)
          {
            builder.Append(_equalSign);

            object val = attribute.GetValue();
            // Only ";" triggers braces here, because a value containing "=" is read back correctly
            // by SplitIntoPairs up to the next ";".
            if (val is string text && text.Contains(_semicolon))
            {
              builder.Append("{");
              builder.Append(val);
              builder.Append("}");
            }
            else
            {
              builder.Append(val);
            }
          }
          else if (showSensitivityValueOnly)
          {
            builder.Append(_equalSign);
            builder.Append(attribute.IsValueNonEmpty ? "VALUE" : "EMPTY");
          }

          if (showOrigin)
          {
            builder.Append(_fromNew);
            builder.Append(attribute.FunctionSource);
            builder.Append(_greaterThan);
          }
        }
      }
    }

    return builder
      .ToString();
  }

  public IEnumerable<string> Names => _pairs.Keys;

  /// <summary>
  /// Yields text such as "Server=VALUE&lt;FROM:Set.&gt;;Password=EMPTY&lt;FROM:Merge&gt;".
  /// </summary>
  public object ComposedConnectionStringWithoutValuesAndWithOrigin
    => GetComposed(true, false, true, true);

  public override string ToString()
  {
    return ComposedConnectionString;
  }
}
