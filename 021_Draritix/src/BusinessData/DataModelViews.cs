/*
 * Builds replica result sets for the data-model views registered under the Producer schema. Each
 * view gets its column list from the cached fenladex_view_columns_v rows for its own name. Views
 * with no source view return only those columns, with no rows. Views with a source view copy every
 * cached source row. For each output column the value comes from a computed delegate, a renamed
 * source column or the source column of the same name. It is then cast to the column's contract
 * type. Text in translatable columns that holds "{res:" is passed to the context for translation.
 */
using Draritix.Data;
using Draritix.Data.Providers.Dummy;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BusinessData;

/// <summary>
/// Each view takes its column list and types from fenladex_view_columns_v, then copies rows from a
/// cached source view.
/// </summary>
internal static class DataModelViews
{
	/// <summary>
	/// Schema name used by every DummyReplicaView attribute in this class.
	/// </summary>
	private const string Owner = "Producer";

	/// <summary>
	/// Column-name endings whose string values may carry "{res:" tokens; Cast translates only
	/// values in columns ending with one of these.
	/// </summary>
	private static readonly string[] TranslatableSuffixes =
	[
		"_documentation",
		"_documentation_l",
		"_definition",
		"_example",
		"_label_plural",
		"_label_plural_ref",
		"_label_singular",
		"_label_singular_ref",
		"_user_message"
	];

	/// <summary>
	/// Returns an empty result set that has only the columns declared for outputView.
	/// </summary>
	private static ResultSet ReplicaFromView(DummyReplicaContext context, string outputView)
	{
		return context.NewResultSet(UsefulColumns(context, outputView).ToArray());
	}

	/// <summary>
	/// sourceColumns renames output columns to source columns. computed gives delegates that build
	/// a value from any source column through a getter. Both are optional and matched
	/// case-insensitively.
	/// </summary>
	private static ResultSet ReplicaFromView(
		DummyReplicaContext context,
		string outputView,
		string sourceView,
		(string Output, string Source)[]? sourceColumns = null,
		Dictionary<string, Func<Func<string, object?>, object?>>? computed = null)
	{
		var columns = UsefulColumns(context, outputView);
		var resultSet = context.NewResultSet(columns.ToArray());

		// With SkipTranslation set, the source is never loaded, so the result carries columns but
		// no rows, the same as when the cache has no such table.
		var source = context.SkipTranslation ? null : ReplicaResultCache.LoadTable(context, sourceView);
		if (source == null)
		{
			return resultSet;
		}

		// Maps each source field name to its index, case-insensitively; if two fields share a
		// name, the later index wins.
		var positions = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < source.Fields.Count; i++)
		{
			positions[source.Fields[i].Name] = i;
		}

		var mappings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		foreach (var (output, contract) in sourceColumns ?? [])
		{
			mappings[output] = contract;
		}

		foreach (var row in source.Data)
		{
			// Getter bound to the current row; a column the source lacks reads as null instead of
			// throwing.
			object? Get(string name)
			{
				return positions.TryGetValue(name, out var position) ? row[position] : null;
			}

			var values = new object?[columns.Count];
			for (int i = 0; i < columns.Count; i++)
			{
				var name = columns[i].Name;
				// A computed delegate takes precedence, then a rename, then the output name
				// itself. For example, ACTION_LABEL in the attribute rules view reads lay_label.
				// Output names are upper case, but the lookups ignore case.
				var raw = computed != null && computed.TryGetValue(name, out var compute) ? compute(Get) : Get(mappings.TryGetValue(name, out var mapped) ? mapped : name);
				values[i] = Cast(context, name, columns[i].Type, raw);
			}

			context.Add(resultSet, values);
		}

		return resultSet;
	}

	/// <summary>
	/// Reads the column catalogue for one view and returns (upper-case name, contract type) pairs
	/// in display order; without the catalogue or any of its three required fields the list is
	/// empty.
	/// </summary>
	private static List<(string Name, string Type)> UsefulColumns(DummyReplicaContext context, string outputView)
	{
		var dataset = ReplicaResultCache.LoadTable(context, "fenladex_view_columns_v");
		var columns = new List<(string Name, string Type)>();
		if (dataset == null)
		{
			return columns;
		}

		var positions = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < dataset.Fields.Count; i++)
		{
			positions[dataset.Fields[i].Name] = i;
		}

		if (!positions.TryGetValue("viw_name", out var viewPosition) ||
		    !positions.TryGetValue("vcn_name_ult", out var namePosition) ||
		    !positions.TryGetValue("vcn_data_type_dotnet", out var typePosition))
		{
			return columns;
		}

		// The display-order field is optional; when it is absent orderPosition stays 0.
		positions.TryGetValue("vcn_display_order_ult", out var orderPosition);

		var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		// Rows without a usable order value sort with 99999, after ordered ones; OrderBy is
		// stable, so ties keep catalogue order.
		foreach (var row in dataset.Data
			.Where(r => string.Equals(Convert.ToString(r[viewPosition], CultureInfo.InvariantCulture), outputView, StringComparison.OrdinalIgnoreCase))
			.OrderBy(r => orderPosition > 0 && r[orderPosition] != null ? Convert.ToDecimal(r[orderPosition], CultureInfo.InvariantCulture) : 99999))
		{
			var name = Convert.ToString(row[namePosition], CultureInfo.InvariantCulture);
			// Skips blank names and repeats; the first row in display order wins for a name that
			// appears twice in any case.
			if (string.IsNullOrEmpty(name) || !seen.Add(name))
			{
				continue;
			}

			// A type of "Decimal" becomes "decimal", while anything unlisted, such as "Int32",
			// becomes "string".
			columns.Add((name!.ToUpperInvariant(), DotNetTypeToContractType(Convert.ToString(row[typePosition], CultureInfo.InvariantCulture))));
		}

		return columns;
	}

	/// <summary>
	/// Maps the catalogue's .NET type name to the contract type strings that Cast checks; only
	/// exact, case-sensitive matches are recognised.
	/// </summary>
	private static string DotNetTypeToContractType(string? dotnetType)
		=> dotnetType switch
		{
			"Decimal" => "decimal",
			"Boolean" => "boolean",
			"DateTime" => "datetime",
			"Byte[]" => "byte[]",
			_ => "string"
		};

	/// <summary>
	/// Null stays null for every type. Decimal values go through Convert.ToDecimal, which throws on
	/// text that is not a number.
	/// </summary>
	private static object? Cast(DummyReplicaContext context, string name, string type, object? value)
	{
		if (value == null)
		{
			return null;
		}

		if (type == "decimal")
		{
			return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
		}

		if (type == "boolean")
		{
			// Non-bool values count as true only when their text is "Y" in any case, so "N", "1"
			// or "true" give false.
			return value is bool flag
				? flag
				: string.Equals(Convert.ToString(value, CultureInfo.InvariantCulture), "Y", StringComparison.OrdinalIgnoreCase);
		}

		if (type == "datetime" || type == "byte[]")
		{
			return value;
		}

		// String columns turn empty text into null.
		var text = Convert.ToString(value, CultureInfo.InvariantCulture);
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}

		// The suffix test ignores case because column names were upper-cased. For example,
		// TBE_LABEL_SINGULAR holding "{res:...}" is translated, while TBE_CODE holding the same
		// text is returned as is.
		if (!TranslatableSuffixes.Any(suffix => name.EndsWith(suffix, StringComparison.OrdinalIgnoreCase)) ||
		    !text.Contains("{res:", StringComparison.Ordinal))
		{
			return text;
		}

		return context.Translate(text);
	}

	/// <summary>
	/// Reads a column as text for computed delegates, turning empty into null so JoinAll treats it
	/// as missing.
	/// </summary>
	private static string? Text(Func<string, object?> get, string column)
	{
		var text = Convert.ToString(get(column), CultureInfo.InvariantCulture);
		return string.IsNullOrEmpty(text) ? null : text;
	}

	/// <summary>
	/// Any null part makes the whole result null. For example, ("APN", "TBE", null) gives null, and
	/// ("APN", "TBE", "COL") gives "APN.TBE.COL".
	/// </summary>
	private static string? JoinAll(string separator, params string?[] parts)
		=> parts.Any(part => part == null) ? null : string.Join(separator, parts);

	[DummyReplicaView("fenladex_apn_columns_r", Schema = Owner)]
	internal static ResultSet ApnColumnsView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_apn_columns_r");

	/// <summary>
	/// Three label columns have different source names, so they are renamed here; the other columns
	/// are matched by name.
	/// </summary>
	[DummyReplicaView("fenladex_datamodel_are_r", Schema = Owner)]
	internal static ResultSet AttributeRulesView(DummyReplicaContext context)
		=> ReplicaFromView(
			context,
			"fenladex_datamodel_are_r",
			"fenladex_attribute_rules_v",
			sourceColumns:
			[
				("ACTION_LABEL", "lay_label"),
				("ACTION_MOMENT_LABEL", "lat_label"),
				("EVENT_LABEL", "ley_label")
			]);

	[DummyReplicaView("fenladex_db_context_settings_r", Schema = Owner)]
	internal static ResultSet DbContextSettingsView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_db_context_settings_r");

	[DummyReplicaView("fenladex_datamodel_icn_r", Schema = Owner)]
	internal static ResultSet IndexColumnsView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_datamodel_icn_r", "fenladex_index_columns_v");

	[DummyReplicaView("fenladex_datamodel_idx_r", Schema = Owner)]
	internal static ResultSet IndexesView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_datamodel_idx_r", "fenladex_indexes_v");

	[DummyReplicaView("fenladex_datamodel_r", Schema = Owner)]
	internal static ResultSet ApplicationsView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_datamodel_r", "fenladex_applications_v");

	/// <summary>
	/// TCN_FROM and TCN_TO are composed as application.table.column and become null if any of the
	/// three parts is empty.
	/// </summary>
	[DummyReplicaView("fenladex_datamodel_rct_r", Schema = Owner)]
	internal static ResultSet ReferentialConstraintsView(DummyReplicaContext context)
		=> ReplicaFromView(
			context,
			"fenladex_datamodel_rct_r",
			"fenladex_ref_constraints_v",
			computed: new Dictionary<string, Func<Func<string, object?>, object?>>(StringComparer.OrdinalIgnoreCase)
			{
				["TCN_FROM"] = get => JoinAll(".", Text(get, "apn_from_code"), Text(get, "tbe_from_code"), Text(get, "tcn_from_name")),
				["TCN_TO"] = get => JoinAll(".", Text(get, "apn_to_code"), Text(get, "tbe_to_code"), Text(get, "tcn_to_name"))
			});

	[DummyReplicaView("fenladex_datamodel_tbe_r", Schema = Owner)]
	internal static ResultSet TablesView(DummyReplicaContext context)
		=> ReplicaFromView(
			context,
			"fenladex_datamodel_tbe_r",
			"fenladex_tables_v",
			sourceColumns:
			[
				("DATA_IND_LABEL", "ldy_label")
			]);

	/// <summary>
	/// Every row gets TCN_SYSTEM_COLUMN_FLAG "N" whatever the source holds.
	/// </summary>
	[DummyReplicaView("fenladex_datamodel_tcn_r", Schema = Owner)]
	internal static ResultSet TableColumnsView(DummyReplicaContext context)
		=> ReplicaFromView(
			context,
			"fenladex_datamodel_tcn_r",
			"fenladex_table_columns_v",
			computed: new Dictionary<string, Func<Func<string, object?>, object?>>(StringComparer.OrdinalIgnoreCase)
			{
				["TCN_SYSTEM_COLUMN_FLAG"] = get => "N"
			});

	/// <summary>
	/// Each join column is composed only when its column-name part is present; otherwise it is
	/// null.
	/// </summary>
	[DummyReplicaView("fenladex_datamodel_vet_r", Schema = Owner)]
	internal static ResultSet ViewElementsView(DummyReplicaContext context)
		=> ReplicaFromView(
			context,
			"fenladex_datamodel_vet_r",
			"fenladex_view_elements_v",
			computed: new Dictionary<string, Func<Func<string, object?>, object?>>(StringComparer.OrdinalIgnoreCase)
			{
				["VET_JOIN_FROM"] = get => Text(get, "vet_column_name") != null
					? JoinAll(".", Text(get, "apn_tbe_code"), Text(get, "tbe_code"), Text(get, "vet_column_name"))
					: null,
				["VET_JOIN_TO"] = get => Text(get, "vet_joined_column_name") != null
					? JoinAll(".", Text(get, "vet_tbe_joined_code"), Text(get, "vet_joined_column_name"))
					: null
			});

	[DummyReplicaView("fenladex_datamodel_viw_r", Schema = Owner)]
	internal static ResultSet ViewsView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_datamodel_viw_r", "fenladex_views_v");

	/// <summary>
	/// This and the views below it have no source view, so they return columns and no rows.
	/// </summary>
	[DummyReplicaView("fenladex_fk_tables_in_view_r", Schema = Owner)]
	internal static ResultSet ForeignKeyTablesInViewView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_fk_tables_in_view_r");

	[DummyReplicaView("fenladex_implementation_order_r", Schema = Owner)]
	internal static ResultSet ImplementationOrderView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_implementation_order_r");

	[DummyReplicaView("fenladex_implementation_r", Schema = Owner)]
	internal static ResultSet ImplementationView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_implementation_r");

	[DummyReplicaView("fenladex_natural_key_columns_r", Schema = Owner)]
	internal static ResultSet NaturalKeyColumnsView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_natural_key_columns_r");

	[DummyReplicaView("fenladex_object_checksums_r", Schema = Owner)]
	internal static ResultSet ObjectChecksumsView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_object_checksums_r");

	[DummyReplicaView("fenladex_object_definitions_r", Schema = Owner)]
	internal static ResultSet ObjectDefinitionsView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_object_definitions_r");

	[DummyReplicaView("fenladex_object_tree_changes_r", Schema = Owner)]
	internal static ResultSet ObjectTreeChangesView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_object_tree_changes_r");

	[DummyReplicaView("fenladex_object_versions_r", Schema = Owner)]
	internal static ResultSet ObjectVersionsView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_object_versions_r");

	[DummyReplicaView("fenladex_solitary_bus_views_r", Schema = Owner)]
	internal static ResultSet SolitaryBusViewsView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_solitary_bus_views_r");

	[DummyReplicaView("fenladex_session_temp_usage_r", Schema = Owner)]
	internal static ResultSet SessionTempUsageView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_session_temp_usage_r");

	[DummyReplicaView("fenladex_tables_in_view_r", Schema = Owner)]
	internal static ResultSet TablesInViewView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_tables_in_view_r");

	[DummyReplicaView("fenladex_user_segment_dep_r", Schema = Owner)]
	internal static ResultSet UserSegmentDepView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_user_segment_dep_r");

	[DummyReplicaView("fenladex_vet_analysis_r", Schema = Owner)]
	internal static ResultSet VetAnalysisView(DummyReplicaContext context)
		=> ReplicaFromView(context, "fenladex_vet_analysis_r");
}
