/*
 * Holds the descriptive metadata of one column as init-only properties and turns it into
 * grid-ready fields. GetFields pairs each property with a localized caption, a width, a display
 * kind and an accessor. The private helpers take key definitions and produce a 1-based primary key
 * position, a text of unique key names and a text of foreign key targets. Every column-name match
 * in those helpers ignores case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Data;

namespace Draritix.Producer.Data;

/// <summary>
/// An immutable set of column facts. The nullable properties stay null when a fact is unknown,
/// while the name and the three discretion texts default to an empty string so they are never null.
/// </summary>
public sealed class ColumnDescription
{
    public string Name { get; init; } = string.Empty;

    public string? DataType { get; init; }

    public bool? Nullable { get; init; }

    public string DiscretionType { get; init; } = string.Empty;

    public string DiscretionLabel { get; init; } = string.Empty;

    public string DiscretionLevel { get; init; } = string.Empty;

    /// <summary>
    /// Computed on each read, so it always follows the current label and level; for example, label
    /// "Name" and level "3" give "Name (3)", and the empty defaults give " ()".
    /// </summary>
    public string DiscretionToolTip => $"{DiscretionLabel} ({DiscretionLevel})";

    public string? Label { get; init; }

    public string? Documentation { get; init; }

    public long? MaximumLength { get; init; }

    public int? PrimaryKey { get; init; }

    public string? UniqueKeys { get; init; }

    public string? References { get; init; }

    public int? Precision { get; init; }

    public int? Scale { get; init; }

    public bool? CanFilter { get; init; }

    public bool? CanSort { get; init; }

    public bool? InfluencesInsert { get; init; }

    public bool? Changeable { get; init; }

    public bool? FetchedByDefault { get; init; }

    public bool? Derived { get; init; }

    public int? Position { get; init; }

    public string? Example { get; init; }

    public string? OriginalDataType { get; init; }

    public string? DotnetDataType { get; init; }

    public string? LabelSingular { get; init; }

    public string? LabelPlural { get; init; }

    public string? DisplayControl { get; init; }

    public int? DisplayOrder { get; init; }

    public string? SourcePath { get; init; }

    /// <summary>
    /// This enum value is separate from the DiscretionType string above, and GetFields lists
    /// neither it nor DiscretionToolTip.
    /// </summary>
    public Draritix.Data.DiscretionType Discretion { get; init; }

    /// <summary>
    /// Builds a new list of 29 field definitions on each call, using the captions of the supplied
    /// translations. List order is display order. The Label entry is captioned with the singular
    /// i18n text, which is distinct from the caption of the LabelSingular entry. Each accessor
    /// boxes its property, so an unset nullable returns null rather than a default such as 0 or
    /// false.
    /// </summary>
    public static IReadOnlyList<ColumnDescriptionField> GetFields(Translations translations) =>
    [
        new(
            "Name",
            translations.fenladex_column_name,
            220,
            ColumnDescriptionFieldKind.Text,
            static x => x.Name),
        new(
            "DataType",
            translations.fenladex_datatype,
            120,
            ColumnDescriptionFieldKind.Text,
            static x => x.DataType),
        new(
            "Nullable",
            translations.fenladex_optional,
            110,
            ColumnDescriptionFieldKind.CheckBox,
            static x => x.Nullable),
        new(
            "DiscretionType",
            translations.fenladex_discretion_type,
            190,
            ColumnDescriptionFieldKind.Text,
            static x => x.DiscretionType),
        new(
            "DiscretionLabel",
            translations.fenladex_discretion_label,
            220,
            ColumnDescriptionFieldKind.Text,
            static x => x.DiscretionLabel),
        new(
            "DiscretionLevel",
            translations.fenladex_discretion_level,
            190,
            ColumnDescriptionFieldKind.Text,
            static x => x.DiscretionLevel),
        new(
            "Label",
            translations.fenladex_label_singular_i18n,
            212,
            ColumnDescriptionFieldKind.Text,
            static x => x.Label),
        new(
            "Documentation",
            translations.fenladex_documentation,
            300,
            ColumnDescriptionFieldKind.Text,
            static x => x.Documentation),
        new(
            "MaximumLength",
            translations.fenladex_maxlength,
            150,
            ColumnDescriptionFieldKind.Number,
            static x => x.MaximumLength),
        new(
            "PrimaryKey",
            translations.fenladex_primary_key,
            120,
            ColumnDescriptionFieldKind.Number,
            static x => x.PrimaryKey),
        new(
            "UniqueKeys",
            translations.fenladex_unique_keys,
            140,
            ColumnDescriptionFieldKind.Text,
            static x => x.UniqueKeys),
        new(
            "References",
            translations.fenladex_references,
            300,
            ColumnDescriptionFieldKind.Text,
            static x => x.References),
        new(
            "Precision",
            translations.fenladex_precision,
            110,
            ColumnDescriptionFieldKind.Number,
            static x => x.Precision),
        new(
            "Scale",
            translations.fenladex_scale,
            110,
            ColumnDescriptionFieldKind.Number,
            static x => x.Scale),
        new(
            "CanFilter",
            translations.fenladex_can_filter_server_side,
            180,
            ColumnDescriptionFieldKind.CheckBox,
            static x => x.CanFilter),
        new(
            "CanSort",
            translations.fenladex_can_sort_server_side,
            170,
            ColumnDescriptionFieldKind.CheckBox,
            static x => x.CanSort),
        new(
            "InfluencesInsert",
            translations.fenladex_influences_insert,
            152,
            ColumnDescriptionFieldKind.CheckBox,
            static x => x.InfluencesInsert),
        new(
            "Changeable",
            translations.fenladex_user_changeable,
            130,
            ColumnDescriptionFieldKind.CheckBox,
            static x => x.Changeable),
        new(
            "FetchedByDefault",
            translations.fenladex_fetch_by_default,
            160,
            ColumnDescriptionFieldKind.CheckBox,
            static x => x.FetchedByDefault),
        new(
            "Derived",
            translations.fenladex_derived_value,
            110,
            ColumnDescriptionFieldKind.CheckBox,
            static x => x.Derived),
        new(
            "Position",
            translations.fenladex_position,
            100,
            ColumnDescriptionFieldKind.Number,
            static x => x.Position),
        new(
            "Example",
            translations.fenladex_example,
            140,
            ColumnDescriptionFieldKind.Text,
            static x => x.Example),
        new(
            "OriginalDataType",
            translations.fenladex_original_database_data_type,
            200,
            ColumnDescriptionFieldKind.Text,
            static x => x.OriginalDataType),
        new(
            "DotnetDataType",
            translations.fenladex_dotnet_data_type,
            150,
            ColumnDescriptionFieldKind.Text,
            static x => x.DotnetDataType),
        new(
            "LabelSingular",
            translations.fenladex_label_singular,
            180,
            ColumnDescriptionFieldKind.Text,
            static x => x.LabelSingular),
        new(
            "LabelPlural",
            translations.fenladex_label_plural,
            180,
            ColumnDescriptionFieldKind.Text,
            static x => x.LabelPlural),
        new(
            "DisplayControl",
            translations.fenladex_display_control,
            150,
            ColumnDescriptionFieldKind.Text,
            static x => x.DisplayControl),
        new(
            "DisplayOrder",
            translations.fenladex_display_order,
            130,
            ColumnDescriptionFieldKind.Number,
            static x => x.DisplayOrder),
        new(
            "SourcePath",
            translations.fenladex_source_path,
            200,
            ColumnDescriptionFieldKind.Text,
            static x => x.SourcePath)
    ];

    /// <summary>
    /// Returns the 1-based position of the column in the primary key. For example, a key ["Id",
    /// "Line"] and the column "line" give 2. A null or empty key, or a column that is not in it,
    /// gives null.
    /// </summary>
    private static int? GetPrimaryKeyPosition(
        IReadOnlyList<string>? primaryKey,
        string columnName)
    {
        int index = 0;

        // A null list counts as length 0, so the loop body never runs and the null-forgiving
        // operator below is never reached for null.
        while (index < (primaryKey?.Count ?? 0))
        {
            if (string.Equals(primaryKey![index], columnName, StringComparison.OrdinalIgnoreCase))
            {
                // The first match wins, so a name listed twice reports its earlier position.
                return index + 1;
            }

            index++;
        }

        return null;
    }

    private static string? GetUniqueKeys(
        ObjectDefinition? objectDefinition,
        string columnName)
    {
        // The property pattern also skips null entries. A key without a name is shown by its
        // joined columns, so an unnamed key on A and B becomes "A, B".
        string[] uniqueKeyNames =
            (objectDefinition?.UniqueKeys ?? [])
            .Where(x => x is { IsPrimaryKey: false } && x.ColumnNames.Contains(columnName, StringComparer.OrdinalIgnoreCase))
            .Select(x => x.Name ?? string.Join(", ", x.ColumnNames))
            .ToArray();

        // Several keys are joined with "; ", for example "UK_Code; A, B". No match, or a null
        // definition, gives null instead of an empty string.
        return uniqueKeyNames.Length > 0
            ? string.Join("; ", uniqueKeyNames)
            : null;
    }

    /// <summary>
    /// Lists every foreign key target of the column as "Table.Column". For example, a key on
    /// [OrderId] that references Orders with [Id] gives "Orders.Id".
    /// </summary>
    private static string? GetReferences(
        ObjectDefinition? objectDefinition,
        string columnName)
    {
        List<string> references = [];

        foreach (ForeignKeyDefinition foreignKey in objectDefinition?.ForeignKeys ?? [])
        {
            int index = 0;

            // A column may appear at more than one position in the same foreign key, so the scan
            // does not stop at the first hit.
            while (index < foreignKey.ColumnNames.Count)
            {
                if (string.Equals(foreignKey.ColumnNames[index], columnName, StringComparison.OrdinalIgnoreCase))
                {
                    // Relies on ReferencedColumnNames being aligned by position with ColumnNames.
                    // A shorter referenced list makes this index throw.
                    references.Add($"{foreignKey.ReferencedTableName}.{foreignKey.ReferencedColumnNames[index]}");
                }

                index++;
            }
        }

        // Distinct removes a target that is reached through several keys. Targets are joined with
        // "; ", and no match gives null.
        return references.Count > 0
            ? string.Join("; ", references.Distinct())
            : null;
    }
}

/// <summary>
/// One grid field: a property name, a localized caption, a width, a kind that decides whether it
/// shows as text, check box or number, and an accessor that reads the value from a
/// ColumnDescription.
/// </summary>
public sealed record ColumnDescriptionField(
    string Name,
    string Caption,
    int Width,
    ColumnDescriptionFieldKind Kind,
    Func<ColumnDescription, object?> Value);
