using Draritix.Basics;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// A setting's row: its name, the value it has, and where the value came from.
/// </summary>
/// <remarks>
/// <para>
/// Built once by the code that reads the setting, so the page and a copied snapshot
/// cannot differ, and so the value shown is the value that would be used.
/// </para>
/// </remarks>
/// <param name="Setting">The setting's path.</param>
/// <param name="Value">The value, or "-" when the setting is not set.</param>
/// <param name="Source">Where the value came from: the file's name, Environment, Command line, or Default value.</param>
/// <param name="Secret">Whether the setting is marked as a secret.</param>
/// <param name="IsSet">For a secret, whether a value is set. The secret itself is never the page's text.</param>
/// <param name="MissingInUse">For a secret: a secret that is needed and not set.</param>
/// <param name="Description">What the setting is, from the object's own documentation. <see langword="null"/> when nothing is written.</param>
public sealed record AdminConfigurationRow(
    string Setting,
    string Value,
    string Source,
    bool Secret,
    bool? IsSet,
    bool MissingInUse,
    string? Description);
