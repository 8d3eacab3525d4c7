/*
 * Keeps a provider's attributes and routes every incoming value to the attribute that owns its
 * code. Values from a connection string, a SET statement or a merge all go through SetOneSetting.
 * SetOneSetting first traces the value, masking it when the code counts as sensitive, then sets
 * the first attribute whose codes match case-insensitively. When no attribute matches, it either
 * ignores the value or throws with suggestions of similar codes. Attributes must be registered
 * with Add first, which refuses a second attribute with the same primary code. The class can also
 * reset all values to defaults and copy visible values into an exception's Data.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data;

public class ProviderAttributes : IEnumerable<IProviderAttribute>
{
  /// <summary>
  /// Insertion order matters: when two attributes share a code, lookups and SetOneSetting use the
  /// earlier one.
  /// </summary>
  private List<IProviderAttribute> items = new List<IProviderAttribute>();

  /// <summary>
  /// Holds only primary codes, compared with the default case-sensitive comparer; other codes from
  /// GetAllCodes are not checked for duplicates.
  /// </summary>
  private HashSet<string> codes = new HashSet<string>();

  public override string ToString()
  {
    // Capacity guess of 64 characters per attribute plus a header.
    var result = new StringBuilder(64 + 64 * items.Count);

    if (items.Count != 0)
    {
      result.Append("List of provider attributes:");

      foreach (var value in items)
      {
        result.AppendFormatSeparated("* {0}", Environment.NewLine, value.ToString());
      }
    }
    else
    {
      result.AppendSeparated("Provider has no attributes.", Environment.NewLine);
    }

    return result.ToString();
  }

  /// <summary>
  /// Merge attribute values.
  /// </summary>
  /// <param name="owner">Cursor creating this call.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL code triggering this call.</param>
  /// <param name="manager">Provider manager owning these attribute values.</param>
  /// <param name="attributeValues">Freshly obtained attribute values.</param>
  /// <param name="origin">Where the attribute values originate from.</param>
  /// <param name="failOnNotFound">Should the method fail if any attribute could not be set?</param>
  public void MergeSettings(
    [DisallowNull] GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
    , IProviderManager manager
    , ConnectionStringAttributes attributeValues, ProviderAttributeNewValueOrigin origin, bool failOnNotFound = true)
  {
    // A null or empty set writes no trace and changes nothing.
    if (attributeValues != null && attributeValues.Any())
    {
      DraritixTrace.WriteLine(
        owner, executionOptions,
        $"Load {attributeValues.Count:N0} provider attribute values from origin '{origin}'.", "itgenpae045", LoggingLevel.Info,
        recordsAffected: attributeValues.Count);

      foreach (var a in attributeValues)
      {
        var attributeCode = a.Name;
        if (!string.IsNullOrEmpty(attributeCode))
        {
          SetOneSetting(owner, executionOptions, sqlExecutionStep, manager, attributeCode, a.GetValue(), origin, failOnNotFound);
        }
      }
    }
  }

  /// <summary>
  /// Suggestions draw on every code of every attribute, not only primary ones, and the text is
  /// limited to maxLengthHints characters.
  /// </summary>
  protected string GetHintsForAttribute(GlobalState owner, ExecutionOptions executionOptions, string code, int maxLengthHints = 128)
  {
    var allCodes = new List<string>(items.Count);
    foreach (var value in items)
    {
      allCodes.AddRange(value.GetAllCodes());
    }

    return (code.GetSimilarAlternatives(owner, executionOptions, allCodes, maxLengthHints));
  }

  public void SetUsingSpecification(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager
    , string settingSpecification)
  {
    if (!string.IsNullOrEmpty(settingSpecification))
    {
      // The specification must be exactly "code value" separated by whitespace. For example,
      // "timeout 30" sets timeout to the string "30", "timeout" alone throws itgenpae004, and "a b
      // c" throws itgenpae006. A value cannot contain spaces.
      var words = settingSpecification.Split(Basics.ExtensionMethods.WhiteSpacesArray, StringSplitOptions.RemoveEmptyEntries);

      if (words.Length == 2)
      {
        var attributeCode = words[0];
        object attributeValue = words[1];

        SetOneSetting(owner, executionOptions, sqlExecutionStep, manager, attributeCode, attributeValue, ProviderAttributeNewValueOrigin.SetStatement, true);
      }
      else if (words.Length == 1)
      {
        throw new
          ValidationException(owner, executionOptions, "itgenpae004",
            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae004_user_message"),
            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae004_hint"));
      }
      else if (words.Length == 0)
      {
        throw new
          ValidationException(owner, executionOptions, "itgenpae005",
            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae005_user_message"),
            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae005_hint"));
      }
      else
      {
        throw new
          ValidationException(owner, executionOptions, "itgenpae006",
            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae006_user_message"),
            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae006_hint"));
      }
    }
  }

  /// <summary>
  /// Adds a range of PAs.
  /// </summary>
  /// <param name="owner">Cursor creating this call.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="providerAttributes">Range to add completely.</param>
  public void AddRange(
    [DisallowNull] GlobalState owner, ExecutionOptions executionOptions, IEnumerable<IProviderAttribute> providerAttributes)
  {
    // Each attribute goes through Add, so a duplicate or empty code stops the loop and keeps the
    // attributes added before it.
    foreach (IProviderAttribute providerAttribute in providerAttributes)
    {
      Add(owner, executionOptions, providerAttribute);
    }
  }

  /// <summary>
  /// Adds a range of PAs.
  /// </summary>
  /// <param name="owner">Cursor creating this call.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="providerAttributes">Range to add completely.</param>
  public void AddRange(
    [DisallowNull] GlobalState owner, ExecutionOptions executionOptions, ProviderAttributes providerAttributes)
  {
    foreach (IProviderAttribute providerAttribute in providerAttributes)
    {
      Add(owner, executionOptions, providerAttribute);
    }
  }

  public IEnumerable<string> UniqueCodes
  {
    get
    {
      // Distinct uses the default case-sensitive comparer, so codes that differ only in case are
      // both listed.
      return items.SelectMany(a => a.GetAllCodes()).Distinct();
    }
  }

  public bool TryGetAttributeByCode(string attributeCode, [NotNullWhen(true)] out IProviderAttribute? attr)
  {
    foreach (IProviderAttribute value in items)
    {
      // Matches any code of the attribute, ignoring case; the first match wins.
      if (value.GetAllCodes().Contains(attributeCode, StringComparer.OrdinalIgnoreCase))
      {
        attr = value;
        return true;
      }
    }

    attr = null;
    return false;
  }

  /// <summary>
  /// Used only by the DecodeAttributeValues method of IProviderManager (used by Listener and *_in_array). This is an required exception in the general 
  /// design of this class.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="sqlExecutionStep"></param>
  /// <param name="manager"></param>
  /// <param name="attributeCode"></param>
  /// <param name="attributeValue"></param>
  /// <param name="origin"></param>
  /// <param name="failOnNotFound"></param>
  /// <exception cref="DraritixSystemException"></exception>
  /// <exception cref="ValidationException"></exception>
  public void SetOneSetting(
    [DisallowNull] GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    IProviderManager manager, string attributeCode, object attributeValue, ProviderAttributeNewValueOrigin origin, bool failOnNotFound)
  {
    // The manager is checked before the code, so a missing manager throws even for an empty code.
    if (manager == null)
    {
      throw new
          DraritixSystemException(owner, executionOptions, "itgenpae044",
            "Missing connection manager.", null, null, null);
    }

    if (!string.IsNullOrEmpty(attributeCode))
    {
      // The trace text is computed for every non-empty code, also when the value is empty and the
      // masked text is not used.
      var attributeValueString = GetAttributeValueForTrace(owner, executionOptions, attributeCode, attributeValue, out bool isObfuscated);

      if (attributeValue == null || attributeValue is string s && string.IsNullOrEmpty(s))
      {
        DraritixTrace.WriteLine(
          owner, executionOptions,
          $"Set provider attribute '{attributeCode}' to empty value.", "itgenpae046", LoggingLevel.Info);
      } else
      {
        if (isObfuscated)
        {
          DraritixTrace.WriteSensitiveLine(
            owner, executionOptions,
            $"Set provider attribute '{attributeCode}' to value '{attributeValueString}' (obfuscated).", "itgenpae047",
            LoggingLevel.Info);
        } else
        {
          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Set provider attribute '{attributeCode}' to value '{attributeValueString}'.", "itgenpae048",
            LoggingLevel.Info);
        }
      }

      var found = false;
      // Only the first attribute owning the code receives the value, the same rule
      // TryGetAttributeByCode uses.
      foreach (var v in items)
      {
        if (v.GetAllCodes().Contains(attributeCode, StringComparer.OrdinalIgnoreCase))
        {
          v.SetValue(
            owner, executionOptions, sqlExecutionStep, manager,
            attributeValue, origin);
          found = true;
          break;
        }
      }

      // With failOnNotFound false an unknown code is dropped silently after it has been traced.
      if (!found & failOnNotFound)
      {
        var hints = GetHintsForAttribute(owner, executionOptions, attributeCode);
        var hintText =
          string.IsNullOrEmpty(hints)
            ? string.Empty
            : Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pae003_hint_par1").FormatSafe(hints);

        throw new
            ValidationException(owner, executionOptions, "itgenpae003",
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pae003_msg_par1").FormatSafe(attributeCode),
              hintText);
      }
    }
  }

  [return: NotNull]
  public IEnumerator<IProviderAttribute> GetEnumerator()
  {
    return items.GetEnumerator();
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }

  /// <summary>
  /// Masks a value for tracing in order: codes in the fixed sensitive list give "***", codes
  /// registered at run time are lightly anonymized, and other codes go through IsSensitiveValue at
  /// level Show. At that level only string or null values are caught by name parts such as "key",
  /// "token", "secret" or "password". For example, code "apiKey" with value "abc" gives "***", but
  /// the integer 5 gives "5". A null value gives null without masking.
  /// </summary>
  public static string? GetAttributeValueForTrace(GlobalState owner, ExecutionOptions executionOptions, string attributeCode, object attributeValue, out bool isObfuscated)
  {
    if (attributeValue == null)
    {
      isObfuscated = false;

      return null;
    }

    if (ProviderAttributeConstants.IsSensitiveCode(owner, attributeCode))
    {
      isObfuscated = true;
      return "***";
    }

    if (ProviderAttributeConstants.IsRegisteredSensitiveCode(owner, executionOptions, attributeCode))
    {
      isObfuscated = true;
      return HttpHelper.AnonymizeLightlyText(owner, executionOptions, $"{attributeValue}");
    }

    // The null check is needed because IsSensitiveValue searches inside the code text.
    if (attributeCode != null && ProviderAttributeConstants.IsSensitiveValue(owner, executionOptions, attributeCode, ProviderAttributeValueDisplaySecurityLevel.Show, attributeValue))
    {
      isObfuscated = true;
      return "***";
    }

    isObfuscated=false;

    return $"{attributeValue}";
  }

  public void Add(GlobalState owner, ExecutionOptions executionOptions, IProviderAttribute providerAttribute)
  {
    if (providerAttribute == null)
    {
      throw new
        DraritixSystemException(owner, executionOptions, "itgenpae021", "Provider attribute missing.", null, null, null);
    }

    var attributeCode = providerAttribute.Code;

    // Only the primary code is checked, case-sensitively, so "Timeout" and "timeout" can both be
    // added.
    if (codes.Contains(attributeCode))
    {
      throw
        new DraritixSystemException(owner, executionOptions, "itgenpae022",
          $"The provider attribute with code '{attributeCode}' is already defined.", null, null, null);
    }

    items.Add(providerAttribute);

    if (string.IsNullOrEmpty(attributeCode))
    {
      throw new
          DraritixSystemException(owner, executionOptions, "itgenpae023",
          "Provider attribute code missing.", null, null, null);
    }

    codes.Add(attributeCode);
  }

  public void SetFromConnectionAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
    , IProviderManager manager
    , ConnectionStringAttributes? attributes)
  {
    if (attributes != null)
    {
      foreach (var attr in attributes)
      {
        var attributeCode = attr.Name;
        var attributeValue = attr.GetValue();

        if (!string.IsNullOrEmpty(attributeCode))
        {
          // Connection strings may carry names that no attribute knows, so unknown names are
          // skipped rather than rejected.
          SetOneSetting(owner, executionOptions, sqlExecutionStep, manager, attributeCode, attributeValue, ProviderAttributeNewValueOrigin.ConnectionString, false);
        }
      }
    }
  }

  public void AddProviderAttributesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception? ex)
  {
    // Licence exceptions never get attribute data attached.
    if (ex != null && ex is not DraritixLicenceException)
    {
      foreach (var value in items)
      {
        // Sensitive values are obfucated in the exception.
        if (value != null && value.HasGetter && value.HasSetter && value.Origin != ProviderAttributeNewValueOrigin.InitialValue)
        {
          var val = value.GetObfuscatedStringValue(owner, executionOptions, sqlExecutionStep);
          // Values that are empty or fully masked as "***" are left out, so the exception only
          // carries visible or partly anonymized values.
          if (!string.IsNullOrEmpty(val) && val != "***")
          {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-provider-attribute-" + value.Code, val);
          }
        }
      }
    }
  }

  public List<IProviderAttribute> ToList()
  {
    // Returns the backing list itself, not a copy.
    return items;
  }

  internal void ResetToDefaultValues(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager)
  {
    foreach (var value in items)
    {
      // Declared outside the try so the catch can say whether the attribute was being emptied (no
      // default) or reset to a default.
      object? defaultFallbackValue = null;
      try
      {
        // A default getter, when present, is used instead of the static DefaultValue.
        if (value.DefaultValueGetter != null)
        {
          defaultFallbackValue = value.DefaultValueGetter(owner, executionOptions, sqlExecutionStep);
        }
        else
        {
          defaultFallbackValue = value.DefaultValue;
        }

        value.SetValue(owner, executionOptions, sqlExecutionStep, manager, defaultFallbackValue, ProviderAttributeNewValueOrigin.ResetToDefault);
      }
      catch (Exception ex)
      {
        // The first failure stops the reset, leaving later attributes at their current values, and
        // wraps the cause as inner exception.
        throw new
          DraritixSystemException(owner, executionOptions, "itgenpae024", defaultFallbackValue == null ?
              "Could not empty setting of provider attribute '" + value.Code + "'."
              : "Could not reset provider attribute '" + value.Code + "' to the default value.", null, null, null, ex);
      }
    }
  }
}
