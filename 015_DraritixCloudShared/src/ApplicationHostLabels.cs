namespace Draritix.Cloud.Shared;

/// <summary>
/// String values, as database labels, telling this usage will be provided by low-code applications.
/// </summary>
public static class ApplicationHostLabels
{
	/// <summary>
	/// Label of a temporary database which is launched on user demand for on-line development.
	/// </summary>
	public const string DevelopmentPrefix = "dev-";

	/// <summary>
	/// Database label for development of the specified application.
	/// </summary>
	/// <param name="applicationUid">Unique identification of the application to launch a temporary database for.</param>
	public static string ForDevelopment(Guid applicationUid)
	{
		// The "N" format writes the Guid as 32 hex digits without hyphens or braces, so the label
		// is the prefix followed by exactly 32 characters.
		return $"{DevelopmentPrefix}{applicationUid:N}";
	}

	/// <summary>
	/// Derives the application unique identifier from a label for temporary databases.
	/// </summary>
	/// <param name="label">The database label.</param>
	/// <param name="applicationUid">The unique identification of an application as derived from the label.</param>
	public static bool TryGetDevelopmentApplication(string? label, out Guid applicationUid)
	{
		applicationUid = Guid.Empty;

		// The exact length check rejects labels with extra or missing characters before parsing;
		// the prefix match is ordinal here while IsReservedStoreCode ignores case.
		return
			label != null
			&& label.Length == DevelopmentPrefix.Length + 32
			&& label.StartsWith(DevelopmentPrefix, StringComparison.Ordinal)
			&& Guid.TryParseExact(
			   label[DevelopmentPrefix.Length..],
				"N",
				out applicationUid
			);
	}

	/// <summary>
	/// Determines if the store code is reserved and may not be used for custom use.
	/// 
	/// This prefix is reserved for development databases.
	/// </summary>
	public static bool IsReservedStoreCode(string? storeCode)
	{
		// Matching ignores case, so a store code such as "DEV-x" is also reserved even though
		// development labels are always written in lower case.
		return storeCode != null && storeCode.StartsWith(DevelopmentPrefix, StringComparison.OrdinalIgnoreCase);
	}
}
