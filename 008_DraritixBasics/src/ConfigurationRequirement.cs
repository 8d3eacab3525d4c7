using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Draritix.Basics;

/// <summary>
/// One requirement of a configuration setting, stated in the vocabulary of configuration requirements.
/// </summary>
/// <remarks>
/// A requirement checks the values taken from the configuration sources of a setting: empty values are no
/// values. A setting with several values must satisfy the requirement for each value.
/// 
/// The vocabulary:
/// <list type="bullet">
/// <item><description><c>must be present</c></description></item>
/// <item><description><c>must be one of a,b,c</c></description></item>
/// <item><description><c>must match [a-z]+</c> - a regular expression</description></item>
/// <item><description><c>must be more than 10</c>, <c>must be at least 1</c>, <c>must be at most 10</c>, <c>must be less than 10</c></description></item>
/// <item><description><c>must be at least 1 and at most 10</c></description></item>
/// <item><description><c>must be more than ANOTHERSETTING</c> and alike - compared with the first value of another setting, when that one is given</description></item>
/// <item><description><c>must be an existing folder</c></description></item>
/// <item><description><c>must be a writable folder</c> - writable for the current account</description></item>
/// <item><description><c>must be a value of ANOTHERSETTING</c> - each value must be one of the values of another setting</description></item>
/// </list>
/// </remarks>
public sealed class ConfigurationRequirement
{
  /// <summary>
  /// A configuration key; a colon between keys allows to access the elements of a section.
  /// </summary>
  private static readonly Regex SettingNamePattern = new(
    "^[A-Za-z_][A-Za-z0-9_:]*$",
    RegexOptions.CultureInvariant,
    TimeSpan.FromSeconds(1));

  /// <summary>
  /// The regular expression used when a requirement has no pattern of its own.
  /// </summary>
  private static readonly Regex NoMatch = new(
    "^$",
    RegexOptions.CultureInvariant,
    TimeSpan.FromSeconds(1));

  private readonly Regex? m_pattern;
  private readonly decimal m_from;
  private readonly decimal m_to;
  private readonly string m_otherSettingName;
  private readonly string[] m_allowedValues;
  private readonly string m_sentence;
  private readonly ConfigurationRequirementKind m_kind;

  private ConfigurationRequirement(
    string sentence,
    ConfigurationRequirementKind kind,
    decimal? from = null,
    decimal? to = null,
    string? otherSettingName = null,
    string[]? allowedValues = null,
    Regex? pattern = null)
  {
    m_sentence = sentence;
    m_kind = kind;
    // Unused bounds are zero; only the comparison kinds read m_from, and only Range reads m_to.
    m_from = from ?? 0;
    m_to = to ?? 0;
    m_otherSettingName = otherSettingName ?? string.Empty;
    m_allowedValues = allowedValues ?? Array.Empty<string>();
    // Without a pattern, the regular expression that matches only the empty string stands in, so
    // m_pattern is never null after construction.
    m_pattern = pattern ?? NoMatch;
  }

  public string Sentence => m_sentence;

  public ConfigurationRequirementKind Kind => m_kind;

  /// <summary>
  /// The other configuration setting referenced by this requirement, or <c>null</c>.
  /// </summary>
  public string? ReferencedSetting => m_otherSettingName.Length == 0
    ? null
    : m_otherSettingName;

  /// <summary>
  /// Parses a requirement sentence.
  /// </summary>
  /// <exception cref="FormatException">If the sentence is not a sentence of the vocabulary.</exception>
  public static ConfigurationRequirement Parse(string sentence)
  {
    if (!TryParse(sentence, out var requirement)
        || requirement is null)
    {
      throw new FormatException($"The requirement '{sentence}' is not a sentence of the vocabulary of configuration requirements.");
    }

    return requirement;
  }

  /// <summary>
  /// Parses a requirement sentence, false if the sentence is not a sentence of the vocabulary.
  /// </summary>
  public static bool TryParse(string? sentence, out ConfigurationRequirement? requirement)
  {
    requirement = null;

    // A null or blank sentence is not part of the vocabulary.
    if (sentence is null
        || sentence.Trim().Length == 0)
    {
      return false;
    }

    string normalised = sentence.Trim();

    // Fixed sentences.

    if (normalised.Equals("must be present", StringComparison.OrdinalIgnoreCase))
    {
      requirement = new ConfigurationRequirement(normalised, ConfigurationRequirementKind.Present);

      return true;
    }

    if (normalised.Equals("must be an existing folder", StringComparison.OrdinalIgnoreCase))
    {
      requirement = new ConfigurationRequirement(normalised, ConfigurationRequirementKind.ExistingFolder);

      return true;
    }

    if (normalised.Equals("must be a writable folder", StringComparison.OrdinalIgnoreCase))
    {
      requirement = new ConfigurationRequirement(normalised, ConfigurationRequirementKind.WritableFolder);

      return true;
    }

    // A range: "must be at least 1 and at most 10".

    var rangeMatch = Regex.Match(
      normalised,
      @"^must be at least (-?[0-9.]+) and at most (-?[0-9.]+)$",
      RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
      TimeSpan.FromSeconds(1));

    if (rangeMatch.Success)
    {
      if (TryParseNumber(rangeMatch.Groups[1].Value, out var from)
          && TryParseNumber(rangeMatch.Groups[2].Value, out var to)
          && from <= to)
      {
        requirement = new ConfigurationRequirement(normalised, ConfigurationRequirementKind.Range, from: from, to: to);

        return true;
      }

      return false;
    }

    // A comparison: "must be more/less/at least/at most THRESHOLD".

    var comparisonMatch = Regex.Match(
      normalised,
      @"^must be (more than|less than|at least|at most) (\S+)$",
      RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
      TimeSpan.FromSeconds(1));

    if (comparisonMatch.Success)
    {
      var kind = comparisonMatch.Groups[1].Value.ToLowerInvariant() switch
      {
        "more than" => ConfigurationRequirementKind.MoreThan,
        "less than" => ConfigurationRequirementKind.LessThan,
        "at least" => ConfigurationRequirementKind.AtLeast,
        _ => ConfigurationRequirementKind.AtMost
      };

      var value = comparisonMatch.Groups[2].Value;

      // A number is tried first, so a threshold such as "10" is never taken as a setting name.
      if (TryParseNumber(value, out var threshold))
      {
        requirement = new ConfigurationRequirement(normalised, kind, from: threshold);

        return true;
      }

      // Another configuration setting: it is checked after the presence of both settings.
      if (ConfigurationRequirement.SettingNamePattern.IsMatch(value))
      {
        requirement = new ConfigurationRequirement(normalised, kind, otherSettingName: value);

        return true;
      }

      return false;
    }

    // One of a list of allowed values.

    var oneOfMatch = Regex.Match(
      normalised,
      "^must be one of (.+)$",
      RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
      TimeSpan.FromSeconds(1));

    if (oneOfMatch.Success)
    {
      // Empty entries are dropped, e.g. "a,,b ," gives "a" and "b"; a list with no entries left is
      // rejected.
      var values = oneOfMatch.Groups[1].Value.Split(',').Select(b => b.Trim()).Where(b => b.Length > 0).ToArray();

      if (values.Length > 0)
      {
        requirement = new ConfigurationRequirement(normalised, ConfigurationRequirementKind.OneOf, allowedValues: values);

        return true;
      }

      return false;
    }

    // Equality with another configuration setting.

    var equalsMatch = Regex.Match(
      normalised,
      @"^must be a value of (\S+)$",
      RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
      TimeSpan.FromSeconds(1));

    if (equalsMatch.Success
        && ConfigurationRequirement.SettingNamePattern.IsMatch(equalsMatch.Groups[1].Value))
    {
      requirement = new ConfigurationRequirement(normalised, ConfigurationRequirementKind.ValueOf, otherSettingName: equalsMatch.Groups[1].Value);

      return true;
    }

    // The pattern is tried last because its text is arbitrary and would also accept the other
    // sentences' remainders.
    var matchMatch = Regex.Match(
      normalised,
      "^must match (.+)$",
      RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
      TimeSpan.FromSeconds(1));

    if (matchMatch.Success)
    {
      try
      {
        // The one-second timeout limits matching time for a pattern taken from an attribute; an
        // invalid pattern makes the sentence unparsable.
        var regex = new Regex(matchMatch.Groups[1].Value, RegexOptions.CultureInvariant, TimeSpan.FromSeconds(1));

        requirement = new ConfigurationRequirement(normalised, ConfigurationRequirementKind.Match, pattern: regex);

        return true;
      }
      catch (ArgumentException)
      {
        return false;
      }
    }

    return false;
  }

  /// <summary>
  /// Whether the given values (taken from the configuration sources of the setting, empty values as no values)
  /// satisfy this requirement; <paramref name="valuesOfOtherSetting"/> gives the values of another
  /// configuration setting, if the requirement refers to one.
  /// </summary>
  public bool IsSatisfiedBy(IReadOnlyList<string> values, System.Func<string, IReadOnlyList<string>> valuesOfOtherSetting)
  {
    // Null and empty values count as absent for every kind.
    var presentValues = values.Where(b => !string.IsNullOrEmpty(b)).ToList();

    if (Kind == ConfigurationRequirementKind.Present)
    {
      return presentValues.Count > 0;
    }

    // No values given: present requirements are checked by another requirement of the same setting.
    if (presentValues.Count == 0)
    {
      // Every kind except presence passes on no values, so an optional setting is only checked
      // when it is given.
      return true;
    }

    return Kind switch
    {
      ConfigurationRequirementKind.OneOf => presentValues.All(b => m_allowedValues.Contains(b, StringComparer.OrdinalIgnoreCase)),
      ConfigurationRequirementKind.Match => presentValues.All(b => Matches(b)),
      ConfigurationRequirementKind.ExistingFolder => presentValues.All(b => Directory.Exists(b)),
      ConfigurationRequirementKind.WritableFolder => presentValues.All(b => IsWritableFolder(b)),
      ConfigurationRequirementKind.ValueOf => SatisfiedByOtherSetting(presentValues, valuesOfOtherSetting),
      _ => presentValues.All(b => SatisfiedByThreshold(b, valuesOfOtherSetting))
    };
  }

  /// <summary>
  /// Whether this requirement depends on the value of another configuration setting.
  /// </summary>
  public bool NeedsOtherSetting => m_otherSettingName.Length > 0;

  private bool Matches(string value)
  {
    try
    {
      // A timeout counts as no match, so a slow pattern fails the setting instead of the start-up.
      return m_pattern!.IsMatch(value);
    }
    catch (RegexMatchTimeoutException)
    {
      return false;
    }
  }

  private bool SatisfiedByOtherSetting(List<string> values, Func<string, IReadOnlyList<string>> valuesOfOtherSetting)
  {
    // The other setting's values are looked up once for all values of this setting.
    var others = valuesOfOtherSetting(m_otherSettingName);

    return values.All(b => others.Contains(b, StringComparer.OrdinalIgnoreCase));
  }

  private bool SatisfiedByThreshold(string value, Func<string, IReadOnlyList<string>> valuesOfOtherSetting)
  {
    // A value that is not a number fails every threshold kind.
    if (!TryParseNumber(value, out var actual))
    {
      return false;
    }

    decimal threshold;

    if (m_otherSettingName.Length > 0)
    {
      var others = valuesOfOtherSetting(m_otherSettingName);

      // Only the first value of the other setting is the threshold; if it is absent or not a
      // number, the requirement passes.
      if (others.Count == 0
          || !TryParseNumber(others[0], out threshold))
      {
        // The other setting is not given (or not a number); validated as far as validation is possible.
        return true;
      }
    }
    else
    {
      threshold = m_from;
    }

    return Kind switch
    {
      ConfigurationRequirementKind.MoreThan => actual > threshold,
      ConfigurationRequirementKind.LessThan => actual < threshold,
      ConfigurationRequirementKind.AtLeast => actual >= threshold,
      ConfigurationRequirementKind.AtMost => actual <= threshold,
      ConfigurationRequirementKind.Range => actual >= m_from && actual <= m_to,
      _ => true
    };
  }

  private static bool IsWritableFolder(string value)
  {
    if (!Directory.Exists(value))
    {
      return false;
    }

    // A folder writable for the current account.
    try
    {
      // A random name keeps the probe from colliding with an existing file or with a concurrent
      // check of the same folder.
      var probePath = Path.Combine(value, ".draritix-write-probe-" + Guid.NewGuid().ToString("N"));

      File.WriteAllText(probePath, string.Empty);
      File.Delete(probePath);

      return true;
    }
    catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
    {
      return false;
    }
  }

  private static bool TryParseNumber(string value, out decimal number)
  {
    // Invariant culture makes the decimal separator a dot on every machine, e.g. "1.5" is one and
    // a half; NumberStyles.Number also accepts thousands separators.
    return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number);
  }
}

/// <summary>
/// The kind of a configuration requirement; see <see cref="ConfigurationRequirement"/>.
/// </summary>
public enum ConfigurationRequirementKind
{
  /// <summary>The setting must be given.</summary>
  Present,

  MoreThan,
  LessThan,
  AtLeast,
  AtMost,
  Range,

  /// <summary>The setting must be one of a list of allowed values.</summary>
  OneOf,

  /// <summary>The setting must match a regular expression.</summary>
  Match,

  /// <summary>The setting must point to an existing folder.</summary>
  ExistingFolder,

  /// <summary>The setting must point to a folder writable for the current account.</summary>
  WritableFolder,

  /// <summary>Each value of the setting must be one of the values of another configuration setting.</summary>
  ValueOf
}
