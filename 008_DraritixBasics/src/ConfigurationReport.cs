using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;

namespace Draritix.Basics;

/// <summary>
/// The result of the start-up report: every declared setting with its value.
/// </summary>
/// <remarks>
/// It can be written to the trace, appended as a JSON line to a report file and it can decide whether the
/// start-up must be aborted; it knows nothing about a process, so a CLI, a library and a service can all
/// produce and consume it in their own way.
/// </remarks>
public sealed class ConfigurationReport
{
  /// <summary>
  /// The mask shown instead of a secret value.
  /// </summary>
  private const string Mask = "***";

  private readonly string m_productName;

  private readonly List<ConfigurationReportRow> m_rows = new();

  /// <summary>
  /// Initialises a report of the given product.
  /// </summary>
  public ConfigurationReport(string productName)
  {
    m_productName = productName;
  }

  /// <summary>
  /// The product this report is about.
  /// </summary>
  public string ProductName => m_productName;

  /// <summary>
  /// All rows of the report, in declaration order.
  /// </summary>
  public IReadOnlyList<ConfigurationReportRow> Rows => m_rows;

  /// <summary>
  /// True if any setting is missing or invalid; such a report aborts the start-up.
  /// </summary>
  public bool HasFailures => m_rows.Any(b => b.IsFailure);

  /// <summary>
  /// Adds a row.
  /// </summary>
  public void Add(ConfigurationReportRow row)
  {
    m_rows.Add(row);
  }

  /// <summary>
  /// Builds the report according to the requirements declared on the properties of the holder of a
  /// configuration section.
  /// </summary>
  /// <remarks>
  /// Three of the values in a row are known only now:
  /// <list type="bullet">
  /// <item><description>the <i>source</i> is the last configuration source that carries a value of a path, so it can only be looked up here (and not per requirement);</description></item>
  /// <item><description>the <i>defaulted</i> state is a value that the source <i>default</i> provides;</description></item>
  /// <item><description>the <i>state</i> of a value against a requirement is decided at this place.</description></item>
  /// </list>
  /// The requirements themselves are checked with <see cref="ConfigurationRequirement"/>; the declared
  /// requirement per property can only be one of its vocabulary, otherwise the property is reported as faulty.
  /// </remarks>
  public static ConfigurationReport Build(string productName, IConfiguration configuration, Type rootType, string sectionName)
  {
    ConfigurationReport report = new(productName);

    // Only declared settings get rows; a declared setting with no requirements and no value gets
    // no row at all, so it never appears in the report.
    foreach (ConfigurationDeclaredSetting setting in ConfigurationDeclarations.Enumerate(rootType, sectionName).Where(b => b.IsDeclared).ToList())
    {
      var values = GetSectionValues(configuration, setting.Key);
      // The source is looked up once per setting, not per requirement, because it depends only on
      // the key and the provider order.
      string source = GetValueSource(configuration, setting.Key);
      bool defaulted = source == "default";
      string shownValue = ShownValue(values, setting.IsSecret);

      // Despite its name, this flag is true when a row has already been added for the setting (a
      // failure or an unparsable requirement); it suppresses the later "set" or "defaulted" row.
      bool allSatisified = false;

      // A requirement "must be present" makes the rest pointless; sort it first.
      foreach (ConfigurationRequirementAttribute requirement in setting.Requirements.OrderBy(b => Precedence(b)))
      {
        // An unparsable sentence is reported as an invalid row with its own hint, and checking
        // continues with the next requirement of the same setting.
        if (!ConfigurationRequirement.TryParse(requirement.Sentence, out var parsed)
            || parsed is null)
        {
          report.Add(new ConfigurationReportRow
          {
            Key = setting.Key,
            EnvironmentVariable = setting.EnvironmentVariable,
            State = ConfigurationSettingState.Invalid,
            Source = source,
            Code = "itgencsq004",
            Requirement = requirement.Sentence,
            Actual = shownValue,
            Hint = $"The requirement '{requirement.Sentence}' of this setting is not a sentence of the vocabulary; this is a defect of the product."
          });

          allSatisified = true;

          continue;
        }

        // A referenced name without a colon is taken relative to the parent section, e.g. parent
        // "App" and name "Min" give "App:Min"; a name with a colon is used as a full key.
        if (parsed.IsSatisfiedBy(values, b => GetSectionValues(configuration, b.Contains(":") ? b : setting.ParentKey + ":" + b)))
        {
          continue;
        }

        allSatisified = true;

        // Only a failed "must be present" counts as missing; every other failed requirement makes
        // the row invalid.
        bool missing = parsed.Kind == ConfigurationRequirementKind.Present;

        report.Add(new ConfigurationReportRow
        {
          Key = setting.Key,
          EnvironmentVariable = setting.EnvironmentVariable,
          State = missing ? ConfigurationSettingState.Missing : ConfigurationSettingState.Invalid,
          Source = source,
          Code = requirement.MessageCode ?? (missing ? "itgencsq003" : "itgencsq004"),
          Requirement = parsed.Sentence,
          Actual = shownValue,
          Hint = $"Set '{setting.Key}' in the application configuration file, or give it as the environment variable '{setting.EnvironmentVariable}' or as a file of that name in the secrets folder."
        });

        // Once the setting is missing, the remaining requirements pass trivially on no values, so
        // checking stops here.
        if (missing)
        {
          break;
        }
      }

      // A setting without values and without failures gets no row, so an absent optional setting
      // is not listed.
      if (allSatisified
          || values.Count == 0)
      {
        continue;
      }

      // The setting has a value; it can still be a default value.
      report.Add(new ConfigurationReportRow
      {
        Key = setting.Key,
        EnvironmentVariable = setting.EnvironmentVariable,
        State = defaulted ? ConfigurationSettingState.Defaulted : ConfigurationSettingState.Set,
        Source = source,
        Code = defaulted ? "itgencsq001" : "itgencsq002",
        Actual = shownValue
      });
    }

    return report;
  }

  /// <summary>
  /// The report as lines of text, for example for the trace or the messages to the user.
  /// </summary>
  /// <param name="failuresOnly">True if only the missing settings and the invalid values must be given; this
  /// is what is shown above an error message.</param>
  public string ToText(bool failuresOnly)
  {
    StringBuilder sb = new();

    // The variable named failures counts only the missing rows; invalid rows are counted
    // separately, although both abort the start-up.
    var failures = m_rows.Count(b => b.State == ConfigurationSettingState.Missing);
    var invalid = m_rows.Count(b => b.State == ConfigurationSettingState.Invalid);
    var defaulted = m_rows.Count(b => b.State == ConfigurationSettingState.Defaulted);
    var set = m_rows.Count(b => b.State == ConfigurationSettingState.Set);

    sb.Append($"Start-up report of {ProductName}: {failures} missing, {invalid} invalid, {defaulted} defaulted, {set} set.");

    // With failuresOnly, only missing and invalid rows follow the summary line; the summary still
    // counts every state.
    foreach (ConfigurationReportRow row in m_rows.Where(b => !failuresOnly || b.IsFailure))
    {
      sb.AppendLine();
      // The state is padded to nine characters, the length of "Defaulted", so the keys line up.
      sb.Append($"{row.State,-9} {row.Key}");

      if (row.IsFailure)
      {
        sb.Append($" {row.Requirement}");

        if (row.State == ConfigurationSettingState.Invalid)
        {
          // A missing row shows no actual value; an invalid row without a value shows "not set".
          sb.Append($", is {row.Actual ?? "not set"}");
        }

        sb.Append($" [{row.Code}] {row.Hint}");
      }
      else
      {
        sb.Append($" = {row.Actual} ({row.Source}) [{row.Code}]");
      }
    }

    return sb.ToString();
  }

  /// <summary>
  /// The report as a single line in JSON, like the lines of a log appended to a report file.
  /// </summary>
  public string ToJsonLine()
  {
    using var stream = new MemoryStream();

    // Relaxed escaping keeps characters such as quotes in paths and hints readable in the report
    // file.
    using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
    {
      writer.WriteStartObject();
      writer.WriteString("product", ProductName);
      // The time is written in invariant culture with a literal Z, so lines from different
      // machines sort and parse alike.
      writer.WriteString("timeUtc", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss'Z'", System.Globalization.CultureInfo.InvariantCulture));
      writer.WriteBoolean("ok", !HasFailures);

      writer.WriteStartArray("rows");

      foreach (ConfigurationReportRow row in m_rows)
      {
        writer.WriteStartObject();
        writer.WriteString("key", row.Key);
        writer.WriteString("environmentVariable", row.EnvironmentVariable);
        // States are lower-cased, e.g. "Defaulted" becomes "defaulted", so readers of the file
        // need not depend on the enum casing.
        writer.WriteString("state", row.State.ToString().ToLowerInvariant());
        writer.WriteString("source", row.Source);
        writer.WriteString("code", row.Code);
        writer.WriteString("requirement", row.Requirement);
        writer.WriteString("actual", row.Actual);
        writer.WriteString("hint", row.Hint);
        writer.WriteEndObject();
      }

      writer.WriteEndArray();

      writer.WriteEndObject();
    }

    // The writer is disposed before this point, which flushes it; reading the stream earlier could
    // return a partial document.
    return Encoding.UTF8.GetString(stream.ToArray());
  }

  /// <summary>
  /// Writes the report to the trace of the owner, with the trace codes of the report, so it can also be
  /// appended to a log file.
  /// </summary>
  public void WriteTrace(GlobalState owner, ExecutionOptions executionOptions)
  {
    foreach (ConfigurationReportRow row in m_rows)
    {
      string message = row.IsFailure
        ? $"{row.Key} {row.Requirement}{(row.State == ConfigurationSettingState.Invalid ? ", is " + (row.Actual ?? "not set") : string.Empty)}."
        : $"{row.Key} = {row.Actual} from {row.Source}.";

      // A row without a code is traced with the code for a set value; failures go out as errors,
      // all other rows as information.
      DraritixTrace.WriteLine(owner, executionOptions, message, row.Code ?? "itgencsq002", row.IsFailure ? LoggingLevel.Error : LoggingLevel.Info);
    }
  }

  /// <summary>
  /// Appends the report as a JSON line to the file of the given path, if that path is given; the start-up is
  /// not aborted by a report file that can not be written.
  /// </summary>
  public void AppendToFile(GlobalState owner, ExecutionOptions executionOptions, string path)
  {
    // An empty or null path means no report file is wanted; that is not an error.
    if (path is null
        || path.Length == 0)
    {
      return;
    }

    try
    {
      // UTF-8 without a byte order mark, so that every appended line can be read as JSON on its
      // own.
      File.AppendAllText(path, ToJsonLine() + System.Environment.NewLine, new UTF8Encoding(false));
    }
    catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"The start-up report could not be appended to '{path}': {ex.Message}", "itgencsq008", LoggingLevel.Warning);
    }
  }

  /// <summary>
  /// Aborts when the report has a missing or invalid setting; appends the settings to the message to a user.
  /// </summary>
  public void ThrowIfFailed(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (!HasFailures)
    {
      return;
    }

    // The failure text goes into the exception message, so the user sees every failing setting at
    // once rather than only the first.
    throw new DraritixSystemException(
      owner,
      executionOptions,
      "itgencsq005",
      ToText(failuresOnly: true),
      "Give the settings listed above and start again; 'print-required' lists every setting with its environment variable.");
  }

  /// <summary>
  /// The checking order of a requirement of a configuration setting; the validity of the other
  /// requirement depends on a setting given, so presence and validity first.
  /// </summary>
  private static int Precedence(ConfigurationRequirementAttribute b)
  {
    if (!ConfigurationRequirement.TryParse(b.Sentence, out var requirement)
        || requirement is null)
    {
      // An unparsable sentence sorts with the plain checks; Build reports it when it is reached.
      return 1;
    }

    if (requirement.Kind == ConfigurationRequirementKind.Present)
    {
      return 0;
    }

    return requirement.NeedsOtherSetting ? 2 : 1;
  }

  /// <summary>
  /// The value of a setting (a section or a simple value), as displayed; a secret is masked.
  /// </summary>
  private static string? ShownValue(IReadOnlyList<string> values, bool isSecret)
  {
    if (values.Count == 0)
    {
      return null;
    }

    // A secret with any value is shown only as the mask, so its length and number of values stay
    // hidden too.
    return isSecret ? "***" : string.Join(", ", values);
  }

  /// <summary>
  /// All values of a key in a configuration section; a list has one value per child, so the children are
  /// given with the key "{key}:{index}".
  /// </summary>
  private static List<string> GetSectionValues(IConfiguration configuration, string key)
  {
    List<string> values = new();

    IConfigurationSection section = configuration.GetSection(key);

    // A simple value wins; only a section without its own value is read as a list of its children,
    // and children without a value are skipped.
    if (section.Value is not null)
    {
      values.Add(section.Value);
    }
    else
    {
      values.AddRange(section.GetChildren().Select(b => b.Value).OfType<string>());
    }

    return values;
  }

  /// <summary>
  /// The configuration source that carries the value of a key, by the order of configuration providers, so
  /// that a value later given (for example: a secret file) substitutes an earlier one (for example: the
  /// application configuration file).
  /// </summary>
  private static string GetValueSource(IConfiguration configuration, string key)
  {
    if (configuration is not IConfigurationRoot root)
    {
      return "configuration";
    }

    // Providers are searched from the last one added, because a later provider overrides an
    // earlier one for the same key.
    foreach (IConfigurationProvider provider in root.Providers.Reverse())
    {
      // The ":0" probe finds the source of a list, whose key carries no value of its own; only the
      // provider of the first element is reported.
      if ((provider.TryGet(key, out var value) || provider.TryGet(key + ":0", out value))
          && value is not null)
      {
        return provider switch
        {
          DefaultsConfigurationProvider => "default",
          SecretFilesConfigurationProvider => "secret file",
          Microsoft.Extensions.Configuration.EnvironmentVariables.EnvironmentVariablesConfigurationProvider => "environment",
          Microsoft.Extensions.Configuration.CommandLine.CommandLineConfigurationProvider => "command line",
          JsonConfigurationProvider json => $"file '{json.Source.Path}'",
          _ => provider.GetType().Name
        };
      }
    }

    // An empty source means no provider carries the key, e.g. a setting that is not set at all.
    return string.Empty;
  }
}
