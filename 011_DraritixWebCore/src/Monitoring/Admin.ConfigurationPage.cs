using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

using Draritix.Basics;
using Draritix.Web.Core.Site;

using Microsoft.Extensions.Configuration;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// Renders the <strong>Configuration</strong> page. It does not guess: it walks the
/// settings object declared in code and asks each setting where its value came from.
/// </summary>
public static class AdminConfigurationPage
{
    /// <summary>
    /// The Swagger format marking a setting as a secret.
    /// </summary>
    public const string SECRET_FORMAT = "password";

    /// <summary>
    /// The page's vocabulary in every supported language.
    /// </summary>
    public static class Texts
    {
        /// <summary>
        /// The page's opening lead.
        /// </summary>
        public static readonly SiteText Lead = new("fenladex_cs_adm_configuration_lead");

        /// <summary>
        /// The lead of a group that has no lead of its own.
        /// </summary>
        public static readonly SiteText GroupLead = new("fenladex_web_adm_configuration_group_lead");

        /// <summary>
        /// The Setting column heading.
        /// </summary>
        public static readonly SiteText Setting = new("fenladex_cs_adm_setting");

        /// <summary>
        /// The Value column heading.
        /// </summary>
        public static readonly SiteText Value = new("fenladex_cs_adm_value");

        /// <summary>
        /// The Source column heading.
        /// </summary>
        public static readonly SiteText Source = new("fenladex_cs_adm_source");

        /// <summary>
        /// The "marked as a secret" column heading.
        /// </summary>
        public static readonly SiteText MarkedSecret = new("fenladex_cs_adm_marked_secret");

        /// <summary>
        /// What a secret's value column says when it is set but must not be shown.
        /// </summary>
        public static readonly SiteText SetNotShown = new("fenladex_cs_adm_set_not_shown");

        /// <summary>
        /// What an unset setting's value column says.
        /// </summary>
        public static readonly SiteText NotSet = new("fenladex_cs_adm_not_set");

        /// <summary>
        /// Yes, in the value Yes/No sense.
        /// </summary>
        public static readonly SiteText Yes = new("fenladex_cs_adm_yes");

        /// <summary>
        /// No, in the value Yes/No sense.
        /// </summary>
        public static readonly SiteText No = new("fenladex_cs_adm_no");

        /// <summary>
        /// A value that came from the environment.
        /// </summary>
        public static readonly SiteText EnvironmentSource = new("fenladex_cs_adm_environment_source");

        /// <summary>
        /// A value that came from the command line.
        /// </summary>
        public static readonly SiteText CommandLineSource = new("fenladex_cs_adm_command_line_source");

        /// <summary>
        /// A value that came from the object's own defaults.
        /// </summary>
        public static readonly SiteText DefaultSource = new("fenladex_cs_adm_default_source");

        /// <summary>
        /// The sentence for a secret that is in use but not set. The setting name is filled in.
        /// </summary>
        public static readonly SiteText MissingSecretPar1 = new("fenladex_cs_adm_missing_secret_par1");

        /// <summary>
        /// The description of a collection value. The count is filled in.
        /// </summary>
        public static readonly SiteText EntriesPar1 = new("fenladex_cs_adm_entries_par1");

        /// <summary>
        /// The Setting help line.
        /// </summary>
        public static readonly SiteText SettingHelp = new("fenladex_web_adm_setting_help");

        /// <summary>
        /// The Value help line.
        /// </summary>
        public static readonly SiteText ValueHelp = new("fenladex_web_adm_value_help");

        /// <summary>
        /// The Source help line.
        /// </summary>
        public static readonly SiteText SourceHelp = new("fenladex_web_adm_source_help");

        /// <summary>
        /// The "marked as a secret" help line.
        /// </summary>
        public static readonly SiteText MarkedSecretHelp = new("fenladex_web_adm_marked_secret_help");
    }

    /// <summary>
    /// The page's figures, as copied to JSON.
    /// </summary>
    private sealed class ConfigurationSnapshot
    {
        /// <summary>
        /// The page itself.
        /// </summary>
        public string Page { get; init; } = "configuration";

        /// <summary>
        /// The node that was asked.
        /// </summary>
        public string Node { get; init; } = String.Empty;

        /// <summary>
        /// The moment the figures were read.
        /// </summary>
        public DateTime DataOfUtc { get; init; }

        /// <summary>
        /// The settings, one row per setting.
        /// </summary>
        public List<SettingSnapshot> Settings { get; init; } = [];

        /// <summary>
        /// The settings that are not set although something uses them.
        /// </summary>
        public List<string> NotSetWhileInUse { get; init; } = [];
        
        /// <summary>
        /// The off-screen sentences, by name, so a copied snapshot explains itself.
        /// </summary>
        public Dictionary<string, string>? Explanations { get; init; }
    }

    /// <summary>
    /// A setting, carried to the page.
    /// </summary>
    private sealed class SettingSnapshot
    {
        /// <summary>
        /// The setting's path.
        /// </summary>
        public string Setting { get; init; } = String.Empty;

        /// <summary>
        /// What the setting is.
        /// </summary>
        public string? Description { get; init; }
        
        /// <summary>
        /// The setting's value.
        /// </summary>
        public string Value { get; init; } = String.Empty;

        /// <summary>
        /// Where the setting's value came from
        /// </summary>
        public string Source { get; init; } = String.Empty;

        /// <summary>
        /// Whether the setting is marked as a secret.
        /// </summary>
        public bool Secret { get; init; }
    }

    /// <summary>
    /// The language the page is rendered in.
    /// </summary>
    private static string Language { get { return SiteLanguage.Current; } }

    /// <summary>
    /// Reports whether a settings property is marked as a secret for Swagger.
    /// </summary>
    /// <param name="property">The property to test.</param>
    /// <returns><see langword="true"/> when the property carries the secret marking.</returns>
    public static bool IsMarkedSecret(System.Reflection.PropertyInfo property)
    {
        ArgumentNullException.ThrowIfNull(property);

        // A property without the documentation attribute gives a null format, which never equals
        // the marking, so it is reported as unmarked.
        return String.Equals(
            property.GetCustomAttribute<JsonDocumentationAttribute>(true)?.Format,
            SECRET_FORMAT,
            StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Reports whether a setting is a secret.
    /// </summary>
    /// <param name="property">The property to test.</param>
    /// <returns><see langword="true"/> when the property looks like a secret.</returns>
    public static bool IsSecret(System.Reflection.PropertyInfo property)
    {
        // There are three tests. The first is the explicit marking, the second any name hint, and
        // the third a string property whose name ends in "Key", with case counting. So
        // "SigningKey" is a secret, while "Keyboard" and "signingkey" are not caught by the third
        // test.
        return IsMarkedSecret(property)
            || SECRET_HINTS.Any(hint => property.Name.Contains(hint, StringComparison.OrdinalIgnoreCase))
            || (property.PropertyType == typeof(string) && property.Name.EndsWith("Key", StringComparison.Ordinal));
    }
    
    /// <summary>
    /// Reads an object: every one of its settings, with where the value came from, in
    /// the groups the caller defined.
    /// </summary>
    /// <param name="config">The settings object of one node.</param>
    /// <param name="section">The section the object was bound from.</param>
    /// <param name="root">The configuration root.</param>
    /// <param name="groups">The groups, in the order to show them.</param>
    /// <returns>For each group, its rows.</returns>
    public static IReadOnlyList<(SiteText Title, IReadOnlyList<AdminConfigurationRow> Rows)> Read(
        object config,
        string section,
        IConfigurationRoot? root,
        IReadOnlyList<AdminConfigurationGroup> groups)
    {
        ArgumentNullException.ThrowIfNull(config);
        ArgumentNullException.ThrowIfNull(groups);

        // Groups keep the caller's order, and so do their settings. A group whose settings are all
        // missing still appears, with no rows.
        return groups
            .Select(group => (group.Title, (IReadOnlyList<AdminConfigurationRow>)group.Settings
                .Select(setting => Row(config, section, root, setting))
                .Where(row => row != null)
                .Select(row => row!)
                .ToList()))
            .ToList();
    }

    /// <summary>
    /// Renders an object's configuration.
    /// </summary>
    /// <param name="config">The settings object of one node.</param>
    /// <param name="section">The section the object was bound from.</param>
    /// <param name="root">The configuration root.</param>
    /// <param name="groups">The groups, in the order to show them.</param>
    /// <param name="nodeName">The node's name.</param>
    /// <param name="extra">Sections whose rows the caller computed, shown after the groups.</param>
    /// <returns>The rendered page part.</returns>
    public static string Render(
        object config,
        string section,
        IConfigurationRoot? root,
        IReadOnlyList<AdminConfigurationGroup> groups,
        string nodeName,
        IReadOnlyList<AdminConfigurationSection>? extra = null)
    {
        // A single timestamp serves both the page's "updated" line and the snapshot, so the two
        // always agree.
        var dataOfUtc = DateTime.UtcNow;

        // The groups read from the object, each with its own lead, then the sections the caller computed.
        var sections = new List<(SiteText Title, IReadOnlyList<AdminConfigurationRow> Rows, SiteText? Lead)>();

        var read = Read(config, section, root, groups);
        // Read returns exactly one entry per group, in the same order, so the index pairs each
        // result with its group's lead.
        for (var index = 0; index < read.Count; index++)
        {
            sections.Add((read[index].Title, read[index].Rows, groups[index].Lead));
        }

        // A null extra adds nothing. The computed sections come after the groups read from the
        // object, both on the page and in the snapshot.
        foreach (var extraSection in extra ?? [])
        {
            sections.Add((extraSection.Title, extraSection.Rows, extraSection.Lead));
        }
        
        var result = new StringBuilder();
        
        // The page's lead and when the figures were read.
        result.Append("<p class=\"lead\">").Append(HtmlEncoder.Default.Encode(AdminConfigurationPage.Texts.Lead.In(Language))).Append("</p>")
              .Append(AdminMonitoringPages.Updated(dataOfUtc, 0));

        // The column headings, in the same order as each row's cells.
        var headings = new[]
        {
            AdminConfigurationPage.Texts.Setting.In(Language), AdminConfigurationPage.Texts.Value.In(Language),
            AdminConfigurationPage.Texts.Source.In(Language), AdminConfigurationPage.Texts.MarkedSecret.In(Language),
        };

        var helps = new[]
        {
            AdminConfigurationPage.Texts.SettingHelp.In(Language), AdminConfigurationPage.Texts.ValueHelp.In(Language),
            AdminConfigurationPage.Texts.SourceHelp.In(Language), AdminConfigurationPage.Texts.MarkedSecretHelp.In(Language),
        };

        // Every off-screen sentence, by name, so a copied snapshot explains itself.
        var explanations = new Dictionary<string, string>();

        // Sections and their rows are rendered in list order, which is the same order the snapshot
        // lists its settings in.
        foreach (var (title, rows, lead) in sections)
        {
            var name = title.In(Language);

            // A section without a lead of its own gets the shared group lead. A lead that is blank
            // in the current language is left out of the explanations.
            var leadText = (lead ?? AdminConfigurationPage.Texts.GroupLead).In(Language);
            if (!String.IsNullOrWhiteSpace(leadText))
            {
                explanations[name] = leadText;
            }

            for (var index = 0; index < headings.Length; index++)
            {
                // Keys take the form "Title: Heading". Two sections with the same title in one
                // language share keys, and the later one overwrites the earlier.
                explanations[name + ": " + headings[index]] = helps[index];
            }

            result.Append("<h2>").Append(HtmlEncoder.Default.Encode(name)).Append("</h2>")
                  .Append(AdminPageKit.SectionLead(leadText));

            result.Append(AdminPageKit.RichTable(
                headings,
                rows.Select(row => new object[]
                {
                    String.IsNullOrWhiteSpace(row.Description)
                        ? row.Setting
                        : "\u0005" + row.Setting + "\u0005" + row.Description,

                    // A secret's value never travels. What is shown is whether it is set.
                    row.Secret
                        ? row.IsSet == true
                            ? AdminSite.StateCell(
                                AdminState.Ok,
                                AdminConfigurationPage.Texts.SetNotShown.In(Language))
                            : AdminSite.StateCell(
                                row.MissingInUse ? AdminState.Bad : AdminState.None,
                                AdminConfigurationPage.Texts.NotSet.In(Language))
                        : row.Value,

                    row.Source,
                    row.Secret
                        ? AdminConfigurationPage.Texts.Yes.In(Language)
                        : AdminConfigurationPage.Texts.No.In(Language),
                }).ToList(),
                "full",
                name,
                null,
                helps));
        }

        // A secret that is in use but not set gets a line of its own after the tables.
        foreach (var row in sections.SelectMany(t => t.Rows).Where(row => row.MissingInUse))
        {
            // The format's first placeholder receives the setting's path.
            result.Append("<p class=\"lead\">")
                  .Append(AdminCharts.StateWord(
                      AdminState.Bad,
                      String.Format(
                          CultureInfo.InvariantCulture,
                          AdminConfigurationPage.Texts.MissingSecretPar1.In(Language),
                          row.Setting)))
                  .Append("</p>");
        }

        // One copy covers the tables and the lines after them.
        result.Append("<p><button type=\"button\" class=\"btn\" data-copy=\"snapshot\">")
              .Append(HtmlEncoder.Default.Encode(AdminMonitoringPages.Texts.CopyAsJson.In(Language)))
              .Append("</button></p>")
              .Append(AdminPageKit.Snapshot(JsonSerializer.Serialize(
                  new ConfigurationSnapshot
                  {
                      Node = nodeName,
                      DataOfUtc = dataOfUtc,
                      Settings = sections.SelectMany(t => t.Rows)
                          .Select(row => new SettingSnapshot
                          {
                              Setting = row.Setting,
                              Description = row.Description,

                              // The same rule as the page: a secret's value never travels,
                              // only whether it is set.
                              Value = row.Secret
                                  ? row.IsSet == true ? "set" : "not set"
                                  : row.Value,

                              Source = row.Source,
                              Secret = row.Secret,
                          })
                          .ToList(),
                      NotSetWhileInUse = sections.SelectMany(t => t.Rows)
                          .Where(row => row.MissingInUse)
                          .Select(row => row.Setting)
                          .ToList(),
                      Explanations = explanations,
                  },
                  AdminPageKit.SnapshotJson)));
        
        return result.ToString();
    }
    
    /// <summary>
    /// Builds a row from a value that has already been resolved.
    /// </summary>
    /// <param name="setting">The setting's path.</param>
    /// <param name="value">The value.</param>
    /// <param name="source">Where it came from.</param>
    /// <returns>The row.</returns>
    public static AdminConfigurationRow Row(string setting, object? value, string source)
    {
        // A plain row is never a secret. IsSet stays null and it is never flagged as missing.
        return new AdminConfigurationRow(setting, Shown(value), source, false, null, false, null);
    }

    /// <summary>
    /// Builds a secret's row. Whether it is set is shown, the value never.
    /// </summary>
    /// <param name="setting">The setting's path.</param>
    /// <param name="isSet">Whether the secret is set.</param>
    /// <param name="source">Where it came from.</param>
    /// <param name="inUse">Whether something that uses it is running.</param>
    /// <returns>The row.</returns>
    public static AdminConfigurationRow SecretRow(string setting, bool isSet, string source, bool inUse)
    {
        // A secret is flagged as missing only when it is unset and something that uses it is
        // running. An unset secret that nothing uses is shown as idle, not bad.
        return new AdminConfigurationRow(
            setting,
            String.Empty,
            source,
            true,
            isSet,
            !isSet && inUse,
            null);
    }
    
    /// <summary>
    /// Builds a setting's row.
    /// </summary>
    /// <param name="config">The settings object.</param>
    /// <param name="section">The section.</param>
    /// <param name="root">The configuration root.</param>
    /// <param name="setting">The setting.</param>
    /// <returns>The row; <see langword="null"/> when the object does not have the setting.</returns>
    private static AdminConfigurationRow? Row(object config, string section, IConfigurationRoot? root, AdminConfigurationSetting setting)
    {
        object? current = config;
        var type = config.GetType();
        System.Reflection.PropertyInfo? property = null;
        object? value = null;

        // A path such as "Mail:Smtp:Host" walks three properties, each looked up on the type of
        // the one before.
        foreach (var segment in setting.Path.Split(':'))
        {
            // A property is matched by its ConfigurationKeyName when it has one, otherwise by its
            // own name, ignoring case in both.
            property = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                .FirstOrDefault(p =>
                    String.Equals(
                        p.GetCustomAttribute<ConfigurationKeyNameAttribute>()?.Name ?? p.Name,
                        segment,
                        StringComparison.OrdinalIgnoreCase));

            // An unknown segment or an indexer ends the walk. The null row is then dropped by
            // Read, so a setting the object does not have simply has no row.
            if (property == null || property.GetIndexParameters().Length > 0)
            {
                return null;
            }

            // Once an object along the path is null, the remaining segments still resolve by
            // property type. The row therefore still appears, with a null value.
            value = current == null ? null : property.GetValue(current);
            current = value;
            type = property.PropertyType;
        }

        if (property == null)
        {
            return null;
        }

        var source = SourceOf(root, section, setting.Path);
        var description = property.GetCustomAttribute<JsonDocumentationAttribute>(true)?.Description;

        if (IsSecret(property))
        {
            // For a secret, an empty string counts as not set, just as null does. Any other type
            // counts as set as soon as it is not null.
            var isSet = value is string s ? !String.IsNullOrEmpty(s) : value != null;

            return new AdminConfigurationRow(
                setting.Path,
                String.Empty,
                source,
                true,
                isSet,
                !isSet && (setting.UsedWhen?.Invoke(config) ?? false),
                description);
        }

        // The description comes from the property that ends the path, not from the objects along
        // the way.
        return new AdminConfigurationRow(setting.Path, Shown(value), source, false, null, false, description);
    }
    
    /// <summary>
    /// Names a value for the page. A URL shows up to its path; the query, which may hold
    /// a key, is left out. A collection shows how many entries it has.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The value as shown.</returns>
    public static string Shown(object? value)
    {
        switch (value)
        {
            case null:
                return "-";

            // Written in lower case, unlike bool.ToString, which gives "True".
            case bool flag:
                return flag ? "true" : "false";

            // Integers go through the site's number formatting. Fractions use the invariant
            // culture, so the decimal separator is always ".".
            case int or long or short:
                return AdminPageKit.Number(value);

            case double or decimal or float:
                return Convert.ToString(value, CultureInfo.InvariantCulture) ?? String.Empty;

            // An empty string is shown as "-", the same as null.
            case string text when text.Length == 0:
                return "-";

            case string text when Uri.TryCreate(text, UriKind.Absolute, out var address) && address.Scheme.StartsWith("http", StringComparison.OrdinalIgnoreCase) || (address != null && address.Scheme.StartsWith("ws", StringComparison.OrdinalIgnoreCase)):
                return address.GetComponents(UriComponents.SchemeAndServer | UriComponents.Path, UriFormat.UriEscaped);

            case string text:
                return text;

            // Strings are matched by the cases above, which must stay first, because a string is
            // also an IEnumerable and would otherwise be shown as a count of characters.
            case System.Collections.IEnumerable collection:
                return String.Format(CultureInfo.InvariantCulture, AdminConfigurationPage.Texts.EntriesPar1.In(Language), AdminPageKit.Number(AdminSite.EntriesOf(collection)));

            default:
                // Any other value uses its invariant-culture text, so dates and custom types do
                // not change with the page's language.
                return Convert.ToString(value, CultureInfo.InvariantCulture) ?? String.Empty;
        }
    }
    
    /// <summary>
    /// Says where a value came from, by asking the configuration itself - which has the
    /// bound file on disk as a provider, the environment as one, and a fallback made up
    /// in code as neither. The ladder runs from the last provider to the first, because
    /// the last one wins.
    /// </summary>
    /// <param name="root">The configuration root.</param>
    /// <param name="section">The section the object was bound from.</param>
    /// <param name="path">The path, colon separated.</param>
    /// <returns>The source, in words.</returns>
    public static string SourceOf(IConfigurationRoot? root, string section, string path)
    {
        var key = section + ":" + path;

        if (root == null)
        {
            // With no root, only the environment is consulted. Colons become double underscores,
            // the form the environment provider maps back to colons. For example, section "Site"
            // and path "Mail:Password" are looked up as "Site__Mail__Password".
            return Environment.GetEnvironmentVariable(key.Replace(":", "__", StringComparison.Ordinal)) == null
                ? AdminConfigurationPage.Texts.DefaultSource.In(Language)
                : AdminConfigurationPage.Texts.EnvironmentSource.In(Language);
        }

        // Later providers override earlier ones, so walking from the last provider back to the
        // first means the first hit is the provider whose value the binder used.
        foreach (var provider in root.Providers.Reverse())
        {
            // A key can exist only as a section with children, such as a list or a nested object,
            // and then TryGet finds nothing. Asking for child keys catches those, so a list bound
            // from a file is still credited to that file.
            if (provider.TryGet(key, out _) || provider.GetChildKeys([], key).Any())
            {
                // For a file provider only the file's name is shown, never its directory. A
                // provider that is neither a file, the environment nor the command line is shown
                // by its type name.
                return provider switch
                {
                    FileConfigurationProvider file => Path.GetFileName(file.Source.Path ?? String.Empty),
                    _ when provider.GetType().Name.StartsWith("EnvironmentVariables", StringComparison.Ordinal) => AdminConfigurationPage.Texts.EnvironmentSource.In(Language),
                    _ when provider.GetType().Name.StartsWith("CommandLine", StringComparison.Ordinal) => AdminConfigurationPage.Texts.CommandLineSource.In(Language),
                    _ => provider.GetType().Name,
                };
            }
        }

        // No provider holds the key, so the value is whatever the object was constructed with.
        return AdminConfigurationPage.Texts.DefaultSource.In(Language);
    }

    /// <summary>
    /// Names that mark a setting's value as a secret, for when no marking says so
    /// plainly. The explicit way is the Swagger format <see cref="SECRET_FORMAT"/>.
    /// </summary>
    private static readonly string[] SECRET_HINTS =
    {
        "Secret", "Password", "ApiKey", "Token", "ConnectionString", "Identifier", "AccessKey",
    };
}
