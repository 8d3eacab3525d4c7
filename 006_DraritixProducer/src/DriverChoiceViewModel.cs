using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;
using Translations = Draritix.Producer.Data.Translations;

namespace Draritix.Producer;

/// <summary>
/// One choice of the driver chooser.
/// </summary>
/// <remarks>
/// A driver that cannot be chosen comes along grey, for information only.
/// </remarks>
/// <param name="name">The driver's name.</param>
/// <param name="label">The driver's label, the display name.</param>
/// <param name="icon">The driver's icon, 16 by 16 pixels.</param>
/// <param name="isLicensed">Whether the driver may be used; <c>False</c> shows the name greyed.</param>
/// <param name="reason">The reason the driver cannot be chosen, if it cannot; <c>null</c> when it can.</param>
/// <param name="isSelectable">Whether the driver can be chosen; defaults to <paramref name="isLicensed"/>.</param>
public class DriverChoiceViewModel(string name, string label, object? icon, bool isLicensed, string? reason, bool? isSelectable = null)
{
    /// <summary>
    /// The driver's name.
    /// </summary>
    public string Name => name;

    /// <summary>
    /// The driver's label, the display name.
    /// </summary>
    public string Label => label;

    /// <summary>
    /// The driver's icon, 16 by 16 pixels; <c>null</c> when there is none.
    /// </summary>
    public object? Icon => icon;

    /// <summary>
    /// Whether the driver may be used on the machine; <c>False</c> shows the name greyed.
    /// </summary>
    public bool IsLicensed => isLicensed;

    /// <summary>
    /// The reason the driver cannot be chosen; <c>null</c> when it can.
    /// </summary>
    public string? Reason => reason;

    /// <summary>
    /// Whether the driver can be chosen.
    /// </summary>
    /// <remarks>
    /// Kept apart from <see cref="IsLicensed"/>: a driver can be licensed without the product being able to create one.
    /// Defaults to <see cref="IsLicensed"/>.
    /// </remarks>
    public bool IsSelectable => isSelectable ?? isLicensed;

    /// <inheritdoc/>
    public override string ToString() => $"{label} ({name}); licensed = {isLicensed}; selectable = {IsSelectable}";

    /// <summary>
    /// The driver's short name, used as the prefix of the connection name in the settings;
    /// read from the driver or, failing that, the first three letters of its name; 'dc' when there is no name.
    /// </summary>
    public static string ShortName(GlobalState owner, ExecutionOptions executionOptions, string driverName)
    {
        // A null or empty driver name cannot be looked up or cut, so it gets a fixed prefix.
        if (driverName == null || driverName.Length == 0)
            return "dc";

        // Reading the short name needs the provider to be created; any failure only falls back to
        // the name-based prefix.
        try
        {
            var connectionManager = DataContext.Current?.GetConnectionManager(owner, executionOptions);

            var provider = connectionManager?.InstantiateProvider(owner, executionOptions, null, driverName);

            // Only a generic provider carries a short name; a blank one counts as none.
            if (provider is GenericProvider genericProvider
                && genericProvider.ShortName is { } shortName
                && shortName.Trim().Length > 0)
            {
                return shortName.Trim().ToLowerInvariant();
            }
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"The short name of the driver '{driverName}' could not be read: {exception.Message}", "itgendle006");
        }

        // Three letters at most: "Oracle" gives "ora", "db" gives "db".
        return driverName.Length > 3
            ? driverName.Substring(0, 3).ToLowerInvariant()
            : driverName.ToLowerInvariant();
    }

    /// <summary>
    /// All drivers: the ones registered with the engine, followed by the platform drivers the product knows but the
    /// engine did not register, none of those selectable; sorted with the selectable ones first, then by display name.
    /// </summary>
    /// <remarks>
    /// Registered is how the engine made its provider classes available; only such a driver can be chosen.
    /// Licensed alone does not imply registered: a driver can be on the licence while the product lacks the provider class.
    /// Such a driver greys, and says why.
    /// </remarks>
    /// <param name="owner">The global state to execute in.</param>
    /// <param name="executionOptions">The execution options to use.</param>
    /// <param name="iconFactory">Creates the engine's icon image from its icon resource name.</param>
    public static List<DriverChoiceViewModel> Load(GlobalState owner, ExecutionOptions executionOptions, Func<string, object?>? iconFactory)
    {
        // Whatever the failures below, a list, possibly empty, is always returned.
        var drivers = new List<DriverChoiceViewModel>(128);
        var started = DateTime.UtcNow;
        var registered = 0;

        // One case insensitive set, rather than scans per driver.

        HashSet<string> seen = new(StringComparer.OrdinalIgnoreCase);

        try
        {
            var knownProviders = new Dictionary<string, Provider>(StringComparer.OrdinalIgnoreCase);

            foreach (var knownProvider in KnownProviders.GetProviderToPropertyMapping(owner, executionOptions))
                knownProviders[knownProvider.ProviderName] = knownProvider;

            var translations = DataContext.Current?.Translations;

            // The drivers the engine registered.

            var connectionManager = DataContext.Current?.GetConnectionManager(owner, executionOptions);

            // Without a connection manager the list stays empty; not even the known drivers are
            // listed.
            if (connectionManager == null)
                return drivers;

            foreach (var dataProvider in connectionManager.GetAllRegisteredDataProvidersSortedByPreference(owner, executionOptions))
            {
                // Service providers are not offered as drivers and are not counted as registered.
                if (dataProvider is GenericProvider { IsServiceProvider: true })
                    continue;

                registered++;

                // An unknown licence blocks nothing; the install offers what the running code reports.

                var licensed = true;

                try
                {
                    // No licence information counts as licensed for a registered driver, the
                    // opposite of a known-only one below.
                    licensed = KnownProviders.GetPropertyIsAllowed(owner, executionOptions, dataProvider.Name) ?? true;
                }
                catch (Exception exception)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"The licence of the registered driver '{dataProvider.Name}' could not be read, so it is taken as licensed: {exception.Message}", "itgendbw004");
                }

                knownProviders.TryGetValue(dataProvider.Name, out var knownProvider);

                var reason = GetReason(translations, knownProvider, licensed, registered: true);

                var icon = string.IsNullOrEmpty(dataProvider.IconResourceName16)
                    ? null
                    : iconFactory?.Invoke(dataProvider.IconResourceName16);

                seen.Add(dataProvider.Name);

                // Selectable only with no reason: a licensed, registered driver can still be
                // blocked when it is cloud only.
                drivers.Add(new DriverChoiceViewModel(dataProvider.Name, dataProvider.Name, icon, licensed, reason, isSelectable: reason == null));

                TraceDriver(owner, executionOptions, dataProvider.Name, "registered", licensed, reason);
            }

            // The platform drivers the product knows but the engine registered none of; they appear greyed, with their reason.

            foreach (var knownProvider in knownProviders.Values)
            {
                // Only platform drivers are listed when unregistered; any other known driver
                // without registration is not shown.
                if (!knownProvider.IsPlatform || seen.Contains(knownProvider.ProviderName))
                    continue;

                var platformLicensed = false;

                try
                {
                    // For a driver the engine did not register, unknown licence means not
                    // licensed.
                    platformLicensed = KnownProviders.GetPropertyIsAllowed(owner, executionOptions, knownProvider.ProviderName) ?? false;
                }
                catch (Exception exception)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"The licence of the known driver '{knownProvider.ProviderName}' could not be read, so it is taken as not licensed: {exception.Message}", "itgendbw004");
                }

                var reason = GetReason(translations, knownProvider, platformLicensed, registered: false);

                seen.Add(knownProvider.ProviderName);

                // Never selectable; the reason says why, falling back to not being in the product.
                drivers.Add(new DriverChoiceViewModel(knownProvider.ProviderName, knownProvider.ProviderName, null, platformLicensed, reason, isSelectable: false));

                TraceDriver(owner, executionOptions, knownProvider.ProviderName, "known only", platformLicensed, reason);
            }

            // Traced, not thrown: the chooser still opens with every choice greyed.
            if (registered == 0)
                DraritixTrace.WriteLine(owner, executionOptions, "The engine has no registered driver to hand over for the wizard; the list shows the known drivers only, all of them greyed.", "itgendbw005");
        }
        catch (Exception exception)
        {
            // Whatever was listed before the failure is still returned, sorted.
            DraritixTrace.WriteLine(owner, executionOptions, $"The drivers could not be listed: {exception.Message}", "itgendbw001");
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Listed {drivers.Count} driver(s) for the wizard in {(DateTime.UtcNow - started).TotalMilliseconds:N0} ms: {registered} registered by the engine, {drivers.Count(x => x.IsSelectable)} selectable, {drivers.Count(x => !x.IsSelectable)} greyed ({drivers.Count(x => !x.IsLicensed)} not licensed).", "itgendbw003", count: drivers.Count);

        // Selectable first because true sorts above false when descending; within each part by
        // label, ignoring case.
        return drivers
            .OrderByDescending(x => x.IsSelectable)
            .ThenBy(x => x.Label, StringComparer.OrdinalIgnoreCase)
            .ToList();
    }

    /// <summary>
    /// The reason a driver cannot be chosen: cloud only first, then not in the licence, then not registered with the engine.
    /// </summary>
    private static string? GetReason(Translations? translations, Provider? knownProvider, bool licensed, bool registered)
    {
        // The order decides which single reason shows: a cloud-only driver shows that even when
        // unlicensed or unregistered.
        if (knownProvider is { Connectivity: ProviderConnectivity.Cloud })
            return WithFallback(translations?.fenladex_dde_driver_cloud_only, "Requires Credentials Server");

        if (!licensed)
            return WithFallback(translations?.fenladex_dde_driver_unlicensed, "Not in Licence");

        if (!registered)
            return WithFallback(translations?.fenladex_dde_driver_not_in_product, "Not in This Product");

        return null;
    }

    /// <summary>
    /// A reason text, never empty: the translation where there is one, the fallback where there is not.
    /// </summary>
    private static string WithFallback(string? text, string fallback)
    {
        // Whitespace counts as no translation, so a reason is never blank and a greyed driver
        // always says why.
        return string.IsNullOrWhiteSpace(text) ? fallback : text;
    }

    /// <summary>
    /// Traces one driver and whether it can be chosen.
    /// </summary>
    private static void TraceDriver(GlobalState owner, ExecutionOptions executionOptions, string name, string source, bool licensed, string? reason)
    {
        DraritixTrace.WriteLine(owner, executionOptions, $"Driver '{name}' ({source}): licensed = {licensed}, selectable = {reason == null}{(reason == null ? string.Empty : $", reason = '{reason}'")}.", "itgendbw006");
    }
}
