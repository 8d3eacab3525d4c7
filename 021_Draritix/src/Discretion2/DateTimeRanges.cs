using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Discretion2;

/// <summary>
/// Declares for a view the date columns that drive date-windowed retrieval.
///
/// One attribute instance is declared per view.
/// </summary>
[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
internal sealed class ReplicaViewAttribute : Attribute
{
    private readonly string   localSchemaObjectName;
    private readonly string[] upstreamColumn;
    private readonly string   upstreamAnchorTable;
    private readonly string   upstreamScannedView;
    private readonly ToggleState mode;
    private readonly int      limit;

    /// <summary>
    /// The second argument is split on commas and trimmed, so "A, B" becomes ["A", "B"]. The third
    /// argument is stored exactly as given.
    /// </summary>
    public ReplicaViewAttribute(
        string schemaViewName,
        string upstreamColumnsCsv,
        string scannedViewName,
        ToggleState mode = ToggleState.Off,
        int limit = 0,
        string anchorTable = null)
    {
        localSchemaObjectName = schemaViewName;

        upstreamColumn
            = upstreamColumnsCsv
                .Split(new [] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(c => c.Trim())
                .ToArray();

        upstreamScannedView = scannedViewName;

        this.mode = mode;
        this.limit = limit;

        // A view declared without an anchor table anchors on itself, as bubs_uren_v does.
        upstreamAnchorTable = anchorTable ?? schemaViewName;
    }

    /// <summary>Local table name (e.g. "bubs_uren_v") the attribute applies to.</summary>
    public string ViewName => localSchemaObjectName;

    /// <summary>
    /// Column names taken from a comma-separated list, trimmed.
    /// </summary>
    public string[] DateColumns => upstreamColumn;

    /// <summary>Anchor table; the view name itself when none was given.</summary>
    public string AnchorTable => upstreamAnchorTable;

    /// <summary>Date column name, verbatim.</summary>
    public string DateColumn => upstreamScannedView;

    public ToggleState Mode => mode;

    /// <summary>
    /// Window size; zero when none was given.
    /// </summary>
    public int Window => limit;
}

/// <summary>
/// Maps a view name onto its replica view attribute and evaluates switch settings.
/// </summary>
[ReplicaView("bubs_uren_v", "UUR_DATUM_START", "UUR_DATUM_START", ToggleState.Off, 0, null)]
[ReplicaView("bubs_web_site_interacties_v", "WSI_DATUM_AANVRAAG", "WSI_DATUM_AANVRAAG", ToggleState.On, 5, null)]
[ReplicaView("bubs_web_site_sessies_v", "WSS_DATUM_EERSTE_BEZOEK", "WSI_DATUM_AANVRAAG", ToggleState.On, 5, "bubs_web_site_interacties_v")]
[ReplicaView("bubs_ip_gegevens_v", "IGN_DATUM_METING", "WSI_DATUM_AANVRAAG", ToggleState.On, 5, "bubs_web_site_interacties_v")]
[ReplicaView("bubs_interacties_v", "IAE_TIJDSTIP,IAE_DATUM_RAPPORTAGE", "IAE_TIJDSTIP", ToggleState.On, 2, null)]
[ReplicaView("bubs_pjt_nieuwsberichten_v", "PNT_DATUM_GEBEURTENIS", "PNT_DATUM_GEBEURTENIS", ToggleState.Off, 0, null)]
[ReplicaView("bubs_tak_nieuwsberichten_v", "TNT_DATUM_GEBEURTENIS", "TNT_DATUM_GEBEURTENIS", ToggleState.Off, 0, null)]
[ReplicaView("bubs_lvr_nieuwsberichten_v", "LNT_DATUM_GEBEURTENIS", "LNT_DATUM_GEBEURTENIS", ToggleState.Off, 0, null)]
[ReplicaView("bubs_gbr_nieuwsberichten_v", "GNT_DATUM_GEBEURTENIS", "GNT_DATUM_GEBEURTENIS", ToggleState.Off, 0, null)]
[ReplicaView("bubs_background_jobs_v", "BJB_DATUM_START,BJB_DATUM_EINDE,BJB_DATUM_GEWENSTE_START", "BJB_DATUM_START", ToggleState.On, 30, null)]
internal static class FeatureSwitches
{
    /// <summary>
    /// ExecutionAndPublication builds the map once, even under concurrent first access. A failed
    /// build is cached, so later reads rethrow the same exception.
    /// </summary>
    private static readonly System.Lazy<Dictionary<string, ReplicaViewAttribute>> ByView
        = new(
            BuildDictionary,
            System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);


    internal static Dictionary<string, ReplicaViewAttribute> ReplicaViewsByName
    {
        get
        {
            return ByView.Value;
        }
    }

    private static Dictionary<string, ReplicaViewAttribute> BuildDictionary()
    {
        var values = typeof(FeatureSwitches)
            .GetCustomAttributes<ReplicaViewAttribute>();

        // View names must be unique ignoring case, or ToDictionary throws and ReplicaViewsByName
        // fails. Lookups by name also ignore case.
        return values.ToDictionary(
            c => c.ViewName,
            c              => c,
            StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>Evaluates <paramref name="viewName"/> without a setting, which enables all views.</summary>
    internal static bool IsEnabled(string viewName)
    {
        // A null setting counts as empty, so this returns true for every name, including views not
        // declared above.
        return IsEnabled(null, viewName);
    }

    /// <summary>
    /// Tells whether <paramref name="viewName"/> is enabled by <paramref name="setting"/>:
    /// empty, "1", "on" or "all" enable all views, "0" or "off" none, otherwise
    /// the setting is a comma-separated list of view names.
    /// </summary>
    /// <param name="setting"></param>
    /// <param name="viewName"></param>
    /// <returns></returns>
    internal static bool IsEnabled(string setting, string viewName)
    {
        // The setting is not trimmed before the keyword checks, so " off" is read as a list
        // containing "off". Anything past the keywords is a list, e.g. "bubs_uren_v,
        // BUBS_INTERACTIES_V" enables both views.
        if (string.IsNullOrWhiteSpace(setting))
        {
            return true;
        }

        // "1" and "0" must match exactly, while the words ignore case.
        if (setting == "1"
            || string.Equals(setting, "on",  StringComparison.OrdinalIgnoreCase)
            || string.Equals(setting, "all", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        if (setting == "0"
            || string.Equals(setting, "off", StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        // The view is enabled when it occurs in the comma-separated list.
        return setting
            .Split(
                new [] { ',' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(c => c.Trim())
            .Contains (
                viewName,
                StringComparer.OrdinalIgnoreCase
        );
    }
}
