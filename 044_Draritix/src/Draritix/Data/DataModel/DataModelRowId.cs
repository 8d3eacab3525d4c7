using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.DataModel;

/// <summary>
/// Works with the convention <c>rowid</c> of UniversalSQL: a declared primary key naming a column holding an anonymous
/// (arbitrary) value.
/// </summary>
public static class DataModelRowId
{
    /// <summary>The default column carrying the anonymous key.</summary>
    public const string DefaultColumn = "rowid$";

    /// <summary>The default sequence the anonymous key of a table is generated with.</summary>
    public const string DefaultSequence = "${table_name}_seq";

    /// <summary>The default primary key the anonymous key is declared under.</summary>
    public const string DefaultPrimaryKey = "${table_name}_pkey";

    /// <summary>An alternative primary key name.</summary>
    public const string LaterPrimaryKey = "${table_name}_pk";

    /// <summary>The documentation placed with a column presented under the convention.</summary>
    public const string ColumnDocumentation = "Primary key.";

    /// <summary>
    /// Determines whether a table follows the convention: an explicit boolean on the table wins, otherwise the
    /// convention applies when the product declares it.
    /// </summary>
    public static bool IsOn(
        System.Text.Json.Nodes.JsonObject  conventions,
        System.Text.Json.Nodes.JsonObject  table)
    {
        // Only a JSON true or false overrides the product; a string such as "false" or a null
        // falls through to the product's convention.
        if (table["rowid"] is System.Text.Json.Nodes.JsonValue declared
            && declared.GetValueKind() is System.Text.Json.JsonValueKind.True or System.Text.Json.JsonValueKind.False)
        {
            return declared.GetValueKind() == System.Text.Json.JsonValueKind.True;
        }

        return conventions?["rowid"] is System.Text.Json.Nodes.JsonObject;
    }

    /// <summary>The column, sequence and primary key names the product follows.</summary>
    public static (string column, string sequence, string primaryKey) GetNames(
        System.Text.Json.Nodes.JsonObject conventions)
    {
        System.Text.Json.Nodes.JsonObject? rowid = conventions?["rowid"] as System.Text.Json.Nodes.JsonObject;

        return
            (
                column:     DataModelWriter.TextOf(rowid?["column"])  ?? DefaultColumn,
                sequence:   DataModelWriter.TextOf(rowid?["sequence"]) ?? DefaultSequence,
                primaryKey: DataModelWriter.TextOf(rowid?["primaryKey"]) ?? DefaultPrimaryKey
            );
    }

    /// <summary>
    /// Represents the declarations of an imported product that follow the convention: a table whose single primary
    /// key is a column filled by its own sequence.
    /// </summary>
    /// <remarks>
    /// A table declining the convention with an explicit <c>"rowid"</c> value stays out of it.
    /// </remarks>
    public static void Recognise(System.Text.Json.Nodes.JsonObject product, List<string> notes)
    {
        System.Text.Json.Nodes.JsonObject? conventions = product["conventions"] as System.Text.Json.Nodes.JsonObject;
        bool alreadyDeclared = conventions?["rowid"] is System.Text.Json.Nodes.JsonObject;
        (string columnPattern, string sequencePattern, string primaryKey) = GetNames(conventions);

        // parameter defaults used to resolve placeholders in names
        Dictionary<string, string> parameters = new(StringComparer.Ordinal) { ["environment_type"] = "" };

        foreach (System.Text.Json.Nodes.JsonObject parameter in Objects(product["parameters"]))
        {
            // A later parameter with the same name overwrites an earlier one; a parameter without
            // a name is stored under the empty key.
            parameters[DataModelWriter.TextOf(parameter["name"]) ?? ""] =
                DataModelWriter.TextOf(parameter["default"]) ?? "";
        }

        // Unknown placeholders are left as written, so a name and a pattern compare equal only
        // when both leave the same text behind.
        string Resolve(string text) =>
            DataModelFormat.PlaceholderPattern.Replace(text,
                match => parameters.TryGetValue(match.Groups[1].Value, out string? value) ? value : match.Value);

        bool follows(
            System.Text.Json.Nodes.JsonObject    c,
            string                               primaryKeyPattern,
            out System.Text.Json.Nodes.JsonObject columnObject,
            out string                           sequence)
        {
            string table = Resolve(DataModelWriter.TextOf(c["name"]) ?? "");
            string column = Resolve(columnPattern.Replace("${table_name}", table));
            string expectedPrimaryKey = Resolve(primaryKeyPattern.Replace("${table_name}", table));

            List<string> primaryKeyColumns = [.. DataModelWriter.Names(c["primaryKey"]?["columns"])];
            // An unnamed primary key is taken as PostgreSQL's default name table_pkey, so it can
            // match only a pattern resolving to that name.
            string named = DataModelWriter.TextOf(c["primaryKey"]?["name"]) is { } name
                ? Resolve(name)
                : $"{table}_pkey";
            sequence = Resolve(sequencePattern.Replace("${table_name}", table));
            columnObject = Objects(c["columns"]).FirstOrDefault(f => DataModelWriter.TextOf(f["name"]) == column)!;

            // the primary key must consist of the convention column alone, under the expected name, filled by the sequence
            return columnObject is not null
                && primaryKeyColumns.Count == 1 && primaryKeyColumns[0] == column && named == expectedPrimaryKey
                && DataModelWriter.TextOf(columnObject["defaultSequence"]) is { } def && Resolve(def) == sequence;
        }

        System.Text.Json.Nodes.JsonArray? sequences = product["sequences"] as System.Text.Json.Nodes.JsonArray;
        // Tables carrying an explicit rowid value are never recognised or changed; tablesOnProduct
        // still counts them, so their presence prevents the "all tables follow" case.
        List<System.Text.Json.Nodes.JsonObject> tables = [.. Objects(product["tables"]).Where(c => c["rowid"] is not System.Text.Json.Nodes.JsonValue)];
        int tablesOnProduct = Objects(product["tables"]).Count();

        string conventionName = primaryKey;

        // When the product already declares the convention, its own primary key name is used
        // instead of a vote.
        if (!alreadyDeclared)
        {
            // the primary key name the most tables follow; ties go to the default name
            conventionName = new[] { DefaultPrimaryKey, LaterPrimaryKey }
                .Select((name, order) => (name, order, TableCount: tables.Count(c
                    => follows(c, name, out _, out _))))
                .OrderByDescending(c => c.TableCount).ThenBy(c => c.order).First().name;
        }

        List<System.Text.Json.Nodes.JsonObject> recognised = [];

        foreach (System.Text.Json.Nodes.JsonObject table in tables)
        {
            // follows is evaluated again here because its out values belong to this table; the
            // vote above discarded them.
            if (follows(table, conventionName, out System.Text.Json.Nodes.JsonObject columnObject, out string sequence))
            {
                ((System.Text.Json.Nodes.JsonArray)table["columns"]!).Remove(columnObject);

                table.Remove("primaryKey");

                System.Text.Json.Nodes.JsonObject? declaration = sequences
                    ?.OfType<System.Text.Json.Nodes.JsonObject>().FirstOrDefault(c => Resolve(DataModelWriter.TextOf(c["name"]) ?? "") == sequence);

                if (declaration is not null)
                {
                    // Only the first sequence declaration whose resolved name matches is removed.
                    sequences!.Remove(declaration);
                }

                // Positions are closed up only when the convention is new to the product; with a
                // declared convention the remaining positions are kept.
                if (!alreadyDeclared)
                {
                    RenumberColumns(table);
                }

                recognised.Add(table);
            }
        }

        // An emptied sequence list is dropped, while a product that had none stays without one.
        if (sequences is { Count: 0 })
        {
            product.Remove("sequences");
        }

        // the convention is declared on the product when it was already, when all tables follow it, or when the
        // alternative primary key name was chosen
        bool followed = alreadyDeclared || recognised.Count > 0 && (recognised.Count == tablesOnProduct || conventionName != DefaultPrimaryKey);

        if (followed)
        {
            // Once the convention covers the product, every table not recognised is opted out
            // explicitly so it keeps its own key and columns.
            foreach (System.Text.Json.Nodes.JsonObject table in tables.Where(c => !recognised.Contains(c)))
            {
                table["rowid"] = false;
            }
        }

        // An already declared convention needs no new declaration or note.
        if (alreadyDeclared || recognised.Count == 0)
        {
            return;
        }

        if (followed)
        {
            conventions ??= new System.Text.Json.Nodes.JsonObject();
            // The recognised tables were matched against the default column and sequence patterns,
            // because GetNames falls back to them when nothing is declared, so the defaults are
            // written.
            conventions["rowid"] = new System.Text.Json.Nodes.JsonObject
            {
                ["column"]     = DefaultColumn,
                ["sequence"]   = DefaultSequence,
                ["primaryKey"] = conventionName
            };

            product["conventions"] = conventions;

            notes.Add($"{recognised.Count} of {tablesOnProduct} tables follow the convention rowid of UniversalSQL with the primary key {conventionName}; their column {DefaultColumn}, sequence and primary key are left out (F-7).");
        }
        else
        {
            // Otherwise each recognised table is marked on its own so the convention still applies
            // to it.
            foreach (System.Text.Json.Nodes.JsonObject table in recognised)
            {
                table["rowid"] = true;
            }

            notes.Add($"{recognised.Count} of {tablesOnProduct} tables follow the convention rowid of UniversalSQL and are marked so (F-7).");
        }
    }

    /// <summary>Renumbers the columns of a table in steps of ten, in the order of their positions.</summary>
    internal static void RenumberColumns(System.Text.Json.Nodes.JsonObject table)
    {
        int number = 0;

        foreach (System.Text.Json.Nodes.JsonObject column in Objects(table["columns"])
            .OrderBy(c => DataModelWriter.TextOf(c["position"]), StringComparer.Ordinal)
            .ToList())
        {
            // The first column becomes 0010, the second 0020; the four-digit format keeps text and
            // numeric order equal up to 9990.
            column["position"] = ((number += 10).ToString("0000", System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    /// <summary>The objects of a multivalued keyword, none where absent.</summary>
    private static IEnumerable<System.Text.Json.Nodes.JsonObject> Objects(
        System.Text.Json.Nodes.JsonNode? node) =>
        node is System.Text.Json.Nodes.JsonArray array
            ? array.OfType<System.Text.Json.Nodes.JsonObject>()
            : [];
}
