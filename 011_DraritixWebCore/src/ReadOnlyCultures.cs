using Microsoft.AspNetCore.Builder;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Draritix.Web.Core;

/// <summary>
/// Reusable, immutable request cultures for Draritix Connect web applications.
/// </summary>
public static class ReadOnlyCultures
{
	/// <summary>
	/// Keys compare ordinal ignoring case, so "de-DE" and "de-de" share one cached culture.
	/// </summary>
	private static readonly ConcurrentDictionary<string, CultureInfo> Cultures = new(StringComparer.OrdinalIgnoreCase);

	/// <summary>
	/// Returns an immutable culture from a process-level cache. The name is normalized through <see cref="CultureInfo"/>.
	/// </summary>
	public static CultureInfo Get(string name)
	{
		// GetOrAdd may run the factory more than once under contention, but only one result is
		// kept.
		return Cultures.GetOrAdd(
			name,
			static culture =>
			{
				var readOnlyCulture = new CultureInfo(culture);
				// These properties are read before the culture is made read-only so their data is
				// loaded once and shared.
				_ = readOnlyCulture.NumberFormat;
				_ = readOnlyCulture.DateTimeFormat;
				_ = readOnlyCulture.TextInfo;
				_ = readOnlyCulture.CompareInfo;

				return CultureInfo.ReadOnly(readOnlyCulture);
			});
	}

	/// <summary>
	/// Returns read-only cultures for all supplied names.
	/// </summary>
	public static List<CultureInfo> Get(IEnumerable<string> names)
	{
		return names.Select(Get).ToList();
	}

	/// <summary>
	/// Configures ASP.NET Core Localization with process-level read-only cultures.
	/// </summary>
	public static RequestLocalizationOptions UseReadOnlyCultures(this RequestLocalizationOptions options, IEnumerable<string> names)
	{
		var readOnlyCultures = Get(names);
		// One list instance backs both the supported cultures and the supported UI cultures.
		options.SupportedCultures = readOnlyCultures;
		options.SupportedUICultures = readOnlyCultures;

		return options;
	}
}
