using Draritix.Web.Core.Site;
namespace Draritix.Web.Core.Monitoring;
/// <summary>
/// One configuration setting known to the admin overview.
/// </summary>
/// <param name="Path">Configuration key (for example `WebAppGeneral:LogLevelWeb`).</param>
/// <param name="UsedWhen">Optional predicate deciding whether the setting applies for a given host. Always used when null.</param>
public sealed record AdminConfigurationSetting(string Path, Func<object?, bool>? UsedWhen = null);
/// <summary>
/// A logical group of settings shown together with their effective source.
/// </summary>
/// <param name="Title">Group title.</param>
/// <param name="Settings">Settings in the group.</param>
/// <param name="Lead">Optional short description shown under the title.</param>
public sealed record AdminConfigurationGroup(SiteText Title, IReadOnlyList<AdminConfigurationSetting> Settings, SiteText? Lead = null);
/// <summary>
/// A configuration setting row as shown to an administrator.
/// </summary>
/// <param name="Setting">Configuration key.</param>
/// <param name="Value">Effective value, or a masked value for secret settings.</param>
/// <param name="Source">Where the effective value came from.</param>
/// <param name="Secret">Whether the value was masked.</param>
/// <param name="IsSet">Whether this setting is present in the target host, or null when unknown.</param>
/// <param name="MissingInUse">Whether this setting is relevant for the underlying host but currently missing.</param>
/// <param name="Description">Optional plain-language description.</param>
public sealed record AdminConfigurationRow(string Setting, string Value, string Source, bool Secret, bool? IsSet, bool MissingInUse, string? Description = null);
/// <summary>
/// A section shown on the admin configuration overview.
/// </summary>
/// <param name="Title">Section title.</param>
/// <param name="Rows">Rows of the section.</param>
/// <param name="Lead">Optional short description shown under the title.</param>
public sealed record AdminConfigurationSection(SiteText Title, IReadOnlyList<AdminConfigurationRow> Rows, SiteText? Lead = null);
