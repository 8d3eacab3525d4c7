/*
 * Merges a data model read from a database over a base model, producing one product whose tables,
 * views, code and sequences follow the database while details held only in the base survive.
 * MergeBase picks the single matching base product and hands it, with the first exported product,
 * to a ProductMerge, whose constructor indexes the base parameters, column groups and element
 * names. Apply then merges each collection element by element, removes sequences and triggers that
 * the base conventions produce, and appends exported change-set steps the base does not already
 * cover. Platform texts are merged so that the base wording is kept when it matches the export
 * after normalisation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Draritix.Data.DataModel
{
  /// <summary>
  /// Merges a data model exported from a database over a base model.
  /// </summary>
  public static class DataModelExport
  {
    /// <summary>
    /// Merges an exported model over a base model. The tables, views, code and sequences
    /// that the database shows replace those of the base model. The base model keeps what
    /// the database cannot show: placeholders in names, online indexes, column groups and
    /// the texts of other platforms.
    ///
    /// <param name="platform">The platform of the exported text fragments.</param>
    /// </summary>
    public static JsonObject MergeBase(JsonObject exported, JsonObject baseModel, string productName, string platform, List<string> notes)
    {
      // Only the first exported product takes part; the result's products array is replaced below,
      // so any further exported products are not carried over.
      var exportedProduct = (JsonObject) ((JsonArray) exported["products"])[0];

      var baseProducts = baseModel["products"] as JsonArray;

      // With no product name every base product is a candidate, so a base model with two or more
      // products is rejected. A missing or non-array products value leaves candidates null.
      var candidates = baseProducts?.OfType<JsonObject>().Where(c => productName == null || DataModelWriter.OptionalName(c["name"]) == productName)
                                    .ToList();

      // Exactly one candidate is required; zero or several both lead to the note and the unmerged
      // export.
      var baseProduct = candidates is { Count: 1 } ? candidates[0] : null;

      if (baseProduct is null)
      {
        notes.Add(productName == null
          ? "The base model does not have exactly one product; it is not used."
          : $"The base model has no product '{productName}'; it is not used.");

        // The export is returned as passed, not as a copy.
        return exported;
      }

      // SanitiseReferences rewrites names inside the exported product's own objects, so this call
      // can change the passed export as well as building the result.
      var merged = new ProductMerge(baseProduct, exportedProduct, platform, notes).Apply();

      var result = (JsonObject) exported.DeepClone();

      // Every other top-level property of the export is kept, and products becomes a one-element
      // array holding the merged product.
      result["products"] = new JsonArray(merged);

      return result;
    }

    /// <summary>
    /// Indicates whether two platform text entries are the same text, normalised by the
    /// passed function. An entry without a text compares equal to nothing here.
    ///
    /// <param name="platform">The platform the text fragments belong to.</param>
    /// </summary>
    public static bool SameText(JsonNode first, JsonNode second, string platform, Func<string, string> normalise)
    {
      // TextOf prefers the entry for the given platform and falls back to one marked all, so an
      // all entry in one model can match a platform entry in the other.
      string one = TextOf(first, platform),
             other = TextOf(second, platform);

      // Two missing texts count as different, so MergeText never keeps base texts on the grounds
      // that both are absent.
      return one != null && other != null && normalise(one) == normalise(other);
    }

    private static string TextOf(JsonNode texts, string platform)
    {
      if (texts is not JsonArray array)
      {
        return null;
      }

      // The first entry for the platform wins; only when there is none does the first all entry
      // count.
      var entry = array.OfType<JsonObject>().FirstOrDefault(e => DataModelWriter.OptionalName(e["platform"]) == platform) ??
                  array.OfType<JsonObject>().FirstOrDefault(e => DataModelWriter.OptionalName(e["platform"]) == "all");

      return entry is null ? null : DataModelWriter.OptionalName(entry["text"]);
    }

    private static IEnumerable<JsonObject> ArrayOf(JsonNode node)
    {
      // A missing or non-array node yields nothing, and non-object items are skipped, so callers
      // can walk optional collections without checks.
      return node is JsonArray array ? array.OfType<JsonObject>() : [];
    }

    /// <summary>Sets the property, or removes it when the value is missing or an empty array.</summary>
    private static void Set(JsonObject element, string property, JsonNode value)
    {
      // Properties written through this method therefore never hold an empty array.
      if (value is null || value is JsonArray { Count: 0 })
      {
        element.Remove(property);

        return;
      }

      element[property] = value;
    }

    // The properties of a base model column that the exported column replaces.

    private static readonly string[] ColumnProperties =
    [
      "dataType",
      "maxLength",
      "precision",
      "scale",
      "nullable",
      "default",
      "defaultExpression",
      "defaultFunction",
      "defaultSequence",
      "identity",
      "immutable"
    ];

    // The properties of a base model sequence that the exported sequence replaces.

    private static readonly string[] SequenceProperties =
    [
      "start",
      "increment",
      "cache"
    ];

    /// <summary>
    /// Holds one base and one exported product for a single merge; the constructor fills the three
    /// lookups from the base product, and Apply only reads them.
    /// </summary>
    private sealed class ProductMerge
    {
      private readonly JsonObject baseProduct;

      private readonly JsonObject exportedProduct;

      /// <summary>
      /// The platform whose text MergeText compares; base entries for other platforms are kept when
      /// the export lacks them.
      /// </summary>
      private readonly string platform;

      private readonly List<string> notes;

      /// <summary>The values of the product parameters of the base model by name.</summary>

      private readonly Dictionary<string, string> parameterValues = new(StringComparer.Ordinal)
      {
        ["environment_type"] = string.Empty
      };

      /// <summary>The base model names of the elements by their name with the parameters filled in.</summary>

      private readonly Dictionary<string, string> elementNames = new(StringComparer.Ordinal);

      /// <summary>The base model column groups by name.</summary>

      private readonly Dictionary<string, JsonObject> columnGroups = new(StringComparer.Ordinal);

      public ProductMerge(JsonObject baseProduct, JsonObject exportedProduct, string platform, List<string> notes)
      {
        this.baseProduct     = baseProduct;
        this.exportedProduct = exportedProduct;
        this.platform        = platform;
        this.notes           = notes;

        // A base parameter named environment_type replaces the seeded value; a parameter without a
        // default maps to null, which EvaluatePlaceholder turns into an empty string.
        foreach (var parameter in ArrayOf(baseProduct["parameters"]))
        {
          parameterValues[DataModelWriter.OptionalName(parameter["name"]) ?? string.Empty] =
            DataModelWriter.OptionalName(parameter["default"]);
        }

        foreach (var group in ArrayOf(baseProduct["columnGroups"]))
        {
          // A later group with the same name replaces an earlier one.
          columnGroups[DataModelWriter.OptionalName(group["name"]) ?? string.Empty] = group;
        }

        // Keys are names with placeholders filled in, as the database shows them, and values are
        // the raw base names; a name found in two collections keeps the last one seen, in the
        // order tables, views, code, sequences.
        foreach (string collection in new[] { "tables", "views", "code", "sequences" })
        {
          foreach (var element in ArrayOf(baseProduct[collection]))
          {
            string name = DataModelWriter.OptionalName(element["name"]);

            if (name != null)
            {
              elementNames[Normalise(name)] = name;
            }
          }
        }
      }

      public JsonObject Apply()
      {
        // The result starts as a copy of the base, so parameters, conventions, column groups and
        // other properties only the base holds carry over.
        var product = (JsonObject) baseProduct.DeepClone();

        // Each collection holds only the elements found in the export, in export order, so a base
        // element the database lacks is dropped.
        var tables    = Merge("tables", MergeTable);
        var sequences = Merge("sequences", MergeSequence);
        var views     = Merge("views", MergeView);
        var code      = Merge("code", MergeCode);

        // This edits the merged arrays in place, so it must run after the merges and before
        // sequences and code are written; Set then removes either array if it ends up empty.
        RemoveConventionElements(tables, sequences, code);
        Set(product, "sequences", sequences);

        // Tables are assigned directly, so an empty tables array is kept.
        product["tables"] = tables;

        Set(product, "views", views);
        Set(product, "code", code);

        MergeChangeSets(product);

        return product;
      }

      /// <summary>The merge of an exported collection into its base model counterpart.</summary>
      private JsonArray Merge(string collection, Func<JsonObject, JsonObject, JsonObject> merge)
      {
        // Base names are keyed with placeholders filled in, so an exported name, which holds the
        // values, finds its base element.
        var baseElements = new Dictionary<string, JsonObject>(StringComparer.Ordinal);

        foreach (var element in ArrayOf(baseProduct[collection]))
        {
          baseElements[Normalise(DataModelWriter.OptionalName(element["name"]) ?? string.Empty)] = element;
        }

        var result = new JsonArray();

        foreach (var exported in ArrayOf(exportedProduct[collection]))
        {
          // A miss leaves baseElement null, which each merge function treats as an element new to
          // the base.
          baseElements.TryGetValue(DataModelWriter.OptionalName(exported["name"]) ?? string.Empty, out var baseElement);

          result.Add(merge(exported, baseElement));
        }

        return result;
      }

      private JsonObject MergeTable(JsonObject exported, JsonObject baseTable)
      {
        // Runs first, so a new table copied from the export below already uses base names for
        // itself and its foreign key targets.
        SanitiseReferences(exported);

        var result = (JsonObject) (baseTable ?? exported).DeepClone();

        if (baseTable is null)
        {
          return result;
        }

        // The columns, keys, checks, indexes, partitioning and statistics of the database
        // replace those of the base model.

        foreach (string property in new[]
                                    {
                                      "columns",
                                      "primaryKey",
                                      "uniqueKeys",
                                      "foreignKeys",
                                      "checks",
                                      "indexes",
                                      "partitioning",
                                      "statistics"
                                    })
        {
          // A property the export lacks is removed from the base copy rather than kept.
          Set(result, property, exported[property]?.DeepClone());
        }

        // Documentation replaces the base text only when the export has some.
        if (exported["documentation"] != null)
        {
          result["documentation"] = exported["documentation"].DeepClone();
        }

        var baseColumns = new Dictionary<string, JsonObject>(StringComparer.Ordinal);

        // The columns of the column groups of the base table are left out of the exported
        // columns. When the database lacks any of them, the groups are dropped and their
        // columns are exported one by one.

        var baseGroups = ArrayOf(baseTable["columnGroups"]).ToList();

        var groupColumns = new HashSet<string>(StringComparer.Ordinal);

        foreach (var group in baseGroups)
        {
          // Only groups with a product-level definition contribute columns.
          if (columnGroups.TryGetValue(DataModelWriter.OptionalName(group["name"]) ?? string.Empty, out var groupCode))
          {
            foreach (var column in ArrayOf(groupCode["columns"]))
            {
              groupColumns.Add(DataModelWriter.OptionalName(column["name"]) ?? string.Empty);
            }
          }
        }

        foreach (var column in ArrayOf(baseTable["columns"]))
        {
          baseColumns[DataModelWriter.OptionalName(column["name"]) ?? string.Empty] = column;
        }

        var exportedColumns = ArrayOf(exported["columns"]).ToList();

        var exportedColumnNames = new HashSet<string>(exportedColumns.Select(t => DataModelWriter.OptionalName(t["name"]) ?? string.Empty), StringComparer.Ordinal);

        // If even one group column is absent from the export, no columns are skipped and the
        // table's column groups are removed, so their columns are merged like the others.
        if (groupColumns.Count > 0 && !groupColumns.All(exportedColumnNames.Contains))
        {
          notes.Add($"The table '{DataModelWriter.OptionalName(baseTable["name"])}' lacks a column of its column groups in the database; its columns are exported one by one.");

          groupColumns.Clear();

          result.Remove("columnGroups");
        }

        // The highest position among base columns and groups seeds the numbering of new columns,
        // and a position that is not plain digits counts as 0. For example, base columns at 0010
        // and 0020 and a group at 0030 give 30, so the first two new columns get 0040 and 0050.
        int position = baseColumns.Values.Concat(baseGroups).
                                   Select(c => int.TryParse(DataModelWriter.OptionalName(c["position"]),
                                                            NumberStyles.None,
                                                            CultureInfo.InvariantCulture,
                                                            out int column)
                                                 ? column : 0).
                                   DefaultIfEmpty(0).Max();

        var columns = new JsonArray();

        foreach (var exportedColumn in exportedColumns)
        {
          string columnName = DataModelWriter.OptionalName(exportedColumn["name"]) ?? string.Empty;

          // Columns supplied by the kept column groups are not listed separately.
          if (groupColumns.Contains(columnName))
          {
            continue;
          }

          if (!baseColumns.TryGetValue(columnName, out var baseColumn))
          {
            var added = (JsonObject) exportedColumn.DeepClone();

            position = position + 10;
            
            added["position"] = position.ToString("0000", CultureInfo.InvariantCulture);

            columns.Add(added);

            continue;
          }

          // A known column keeps its base properties, position included, while the listed ones
          // follow the export.
          var column = (JsonObject) baseColumn.DeepClone();

          foreach (var property in ColumnProperties)
          {
            if (property == "defaultExpression")
            {
              // The default expression is merged as platform text, so the base wording survives
              // when it differs from the export only under SQL normalisation.
              Set(column, property, MergeText(baseColumn[property], exportedColumn[property], DataModelSqlText.Normalise));

              continue;
            }

            Set(column, property, exportedColumn[property]?.DeepClone());
          }

          if (exportedColumn["documentation"] != null)
          {
            column["documentation"] = exportedColumn["documentation"].DeepClone();
          }

          columns.Add(column);
        }

        // Base columns the export lacks are dropped.
        result["columns"] = columns;

        // Check conditions and index filters are matched with base elements by exact name;
        // elements without a base counterpart keep their exported text.
        Copy(result, baseTable, "checks", "condition");
        Copy(result, baseTable, "indexes", "where");

        foreach (var index in ArrayOf(result["indexes"]))
        {
          var baseIndex = ArrayOf(baseTable["indexes"]).FirstOrDefault(i => DataModelWriter.OptionalName(i["name"]) == DataModelWriter.OptionalName(index["name"]));

          // The online flag is copied from the base index of the same name when that index sets
          // it.
          if (baseIndex?["online"] != null)
          {
            index["online"] = baseIndex["online"].DeepClone();
          }
        }

        return result;
      }

      private void Copy(JsonObject result, JsonObject baseTable, string collection, string property)
      {
        foreach (var element in ArrayOf(result[collection]))
        {
          var baseElement = ArrayOf(baseTable[collection]).
                              FirstOrDefault(i => DataModelWriter.OptionalName(i["name"]) == DataModelWriter.OptionalName(element["name"]));

          if (baseElement is not null)
          {
            Set(element, property, MergeText(baseElement[property], element[property], DataModelSqlText.Normalise));
          }
        }
      }

      private JsonObject MergeSequence(JsonObject exported, JsonObject baseSequence)
      {
        // A new sequence comes whole from the export; for a known one only start, increment, cache
        // and documentation follow the database, and a value missing from the export removes the
        // base one.
        var result = (JsonObject) (baseSequence ?? exported).DeepClone();

        if (baseSequence is not null)
        {
          foreach (string property in SequenceProperties)
          {
            Set(result, property, exported[property]?.DeepClone());
          }

          if (exported["documentation"] != null)
          {
            result["documentation"] = exported["documentation"].DeepClone();
          }
        }

        return result;
      }

      private JsonObject MergeView(JsonObject exported, JsonObject baseView)
      {
        SanitiseReferences(exported);

        if (baseView is null)
        {
          return (JsonObject) exported.DeepClone();
        }

        var result = (JsonObject) baseView.DeepClone();

        // dependsOn is removed when the export has none or an empty list.
        Set(result, "dependsOn", exported["dependsOn"]?.DeepClone());

        // Definitions are compared with NormaliseSource, where column and condition texts use
        // Normalise.
        result["definition"] = MergeText(baseView["definition"], exported["definition"],
          DataModelSqlText.NormaliseSource);

        if (exported["documentation"] != null)
        {
          result["documentation"] = exported["documentation"].DeepClone();
        }

        var columns = new JsonArray();

        foreach (var column in ArrayOf(exported["columns"]))
        {
          string name = DataModelWriter.OptionalName(column["name"]) ?? string.Empty;

          // Each view column keeps its base properties when the base view has a column of that
          // name, and is otherwise copied from the export; either way its position follows the
          // export.
          var baseColumn = (JsonObject) ((ArrayOf(baseView["columns"]).FirstOrDefault(c => DataModelWriter.OptionalName(c["name"]) == name)
                                       ?? column).DeepClone());

          baseColumn["position"] = column["position"].DeepClone();

          if (column["documentation"] != null)
          {
            baseColumn["documentation"] = column["documentation"].DeepClone();
          }

          columns.Add(baseColumn);
        }

        Set(result, "columns", columns.Count > 0 ? columns : null);

        return result;
      }

      private JsonObject MergeCode(JsonObject exported, JsonObject baseCode)
      {
        SanitiseReferences(exported);

        if (baseCode is null)
        {
          return (JsonObject) exported.DeepClone();
        }

        var result = (JsonObject) baseCode.DeepClone();

        // The kind always follows the export, and the target table and dependencies are removed
        // when the export has none.
        result["kind"] = exported["kind"].DeepClone();

        Set(result, "table", exported["table"]?.DeepClone());
        Set(result, "dependsOn", exported["dependsOn"]?.DeepClone());

        result["definition"] = MergeText(baseCode["definition"], exported["definition"],
          DataModelSqlText.NormaliseSource);

        if (exported["documentation"] != null)
        {
          result["documentation"] = exported["documentation"].DeepClone();
        }

        return result;
      }

      /// <summary>
      /// The platform text of a base model element, except where the exported text is a
      /// normalisation of it; a platform the exported model has none for is kept from the
      /// base model.
      /// </summary>

      private JsonNode MergeText(JsonNode baseTexts, JsonNode exportedTexts, Func<string, string> normalise)
      {
        // With no exported text the result is null: Set then removes the property, while a direct
        // assignment stores a JSON null.
        if (exportedTexts is null)
        {
          return null;
        }

        if (baseTexts is not JsonArray array)
        {
          return exportedTexts.DeepClone();
        }

        // When the current platform's texts are equal after normalisation, the whole base array is
        // kept, other platforms included.
        if (DataModelExport.SameText(baseTexts, exportedTexts, platform, normalise))
        {
          return baseTexts.DeepClone();
        }

        // Otherwise the export wins: with current platform P, base entries for P and Q and an
        // export with only P, the result holds the exported P entry and the base Q entry.
        var result = (JsonArray) exportedTexts.DeepClone();

        var present = new HashSet<string>(result.OfType<JsonObject>().Select(e => DataModelWriter.OptionalName(e["platform"]) ?? string.Empty),
                                          StringComparer.Ordinal);

        foreach (var entry in array.OfType<JsonObject>())
        {
          string platform = DataModelWriter.OptionalName(entry["platform"]) ?? string.Empty;

          // The local variable is the entry's platform; the base entry for the merge platform is
          // never kept here, and an entry without a platform counts as the empty name.
          if (platform != this.platform && !present.Contains(platform))
          {
            result.Add(entry.DeepClone());
          }
        }

        return result;
      }

      /// <summary>
      /// Removes from the exported model the sequences and triggers that the product
      /// conventions generate. A sequence is removed when it is the default of a single
      /// identity primary key column. An immutability trigger is removed, and its column
      /// is marked immutable instead.
      /// </summary>

      private void RemoveConventionElements(JsonArray tables, JsonArray sequences, JsonArray code)
      {
        // Without a conventions object in the base, nothing is removed.
        if (baseProduct["conventions"] is not JsonObject conventions)
        {
          return;
        }

        string sequenceName       = DataModelWriter.OptionalName(conventions["sequenceName"]),
               identityColumnName = DataModelWriter.OptionalName(conventions["identityColumnName"]);

        bool primaryKeyFromSequence = DataModelWriter.OptionalName(conventions["primaryKeyDefault"]) == "sequence";

        string immutableTriggerName = conventions["immutableTrigger"] is JsonObject trigger
          ? DataModelWriter.OptionalName(trigger["name"])
          : null;

        foreach (var table in ArrayOf(tables))
        {
          // The table name has placeholders filled, so expanded convention names match concrete
          // names; a table without code expands that placeholder to empty.
          string tableName = Normalise(DataModelWriter.OptionalName(table["name"]) ?? string.Empty),
                 tableCode = DataModelWriter.OptionalName(table["code"]) ?? string.Empty;

          var columns = new List<string>(DataModelWriter.Names(table["primaryKey"]?["columns"]));

          var columnProperties = ArrayOf(table["columns"]).
                                   Select(c => (Name: DataModelWriter.OptionalName(c["name"]) ?? string.Empty, Element: (JsonObject) c)).ToList();

          // Group columns join with no element, so they can match a trigger but are never edited.
          foreach (var group in ArrayOf(table["columnGroups"]))
          {
            if (columnGroups.TryGetValue(DataModelWriter.OptionalName(group["name"]) ?? string.Empty, out var groupDefinition))
            {
              columnProperties.AddRange(ArrayOf(groupDefinition["columns"]).
                                          Select(c => (Name: DataModelWriter.OptionalName(c["name"]) ?? string.Empty, Element: (JsonObject) null)));
            }
          }

          foreach (var (columnName, column) in columnProperties)
          {
            // Requires a real column, the sequence convention, a sequence name pattern, and a
            // one-column primary key on this column, which must also be the convention's identity
            // column.
            if (column is not null && primaryKeyFromSequence && sequenceName != null && columns.Count == 1 && columns[0] == columnName && columnName == identityColumnName)
            {
              // Expand fills table, code and column names, then Normalise fills product
              // parameters; a pattern ${table_name}_seq for table orders gives orders_seq.
              string sequence = Normalise(Expand(sequenceName, tableName, tableCode, columnName));

              // The sequence and the column's default are removed only when the column defaults
              // from exactly that name.
              if (DataModelWriter.OptionalName(column["defaultSequence"]) == sequence)
              {
                column.Remove("defaultSequence");

                RemoveElement(sequences, sequence);
              }
            }

            if (immutableTriggerName != null)
            {
              string triggerName = Normalise(Expand(immutableTriggerName, tableName, tableCode, columnName));

              var triggerElement = ArrayOf(code).
                                     FirstOrDefault(c => DataModelWriter.OptionalName(c["name"]) == triggerName && DataModelWriter.OptionalName(c["kind"]) == "trigger");

              if (triggerElement is not null)
              {
                // A group column has no element to flag, but its trigger is still removed.
                if (column is not null)
                {
                  column["immutable"] = true;
                }

                code.Remove(triggerElement);
              }
            }
          }
        }
      }

      /// <summary>
      /// Replaces the names an exported element uses for base model elements by the base
      /// model name, which may hold parameter placeholders, so a referencing element and
      /// its target keep one name.
      /// </summary>

      private void SanitiseReferences(JsonObject element)
      {
        foreach (var key in ArrayOf(element["foreignKeys"]))
        {
          // A referenced table the base does not know keeps its exported name.
          key["referencedTable"] = Canonical(DataModelWriter.OptionalName(key["referencedTable"]));
        }

        if (element["dependsOn"] is JsonArray dependsOn)
        {
          for (int i = 0; i < dependsOn.Count; i++)
          {
            dependsOn[i] = Canonical(DataModelWriter.OptionalName(dependsOn[i]));
          }
        }

        if (element["table"] != null)
        {
          element["table"] = Canonical(DataModelWriter.OptionalName(element["table"]));
        }

        if (element["name"] != null)
        {
          // Merge looked up the base element before this rename, so the lookup is unaffected.
          element["name"] = Canonical(DataModelWriter.OptionalName(element["name"]));
        }
      }

      private string Canonical(string name)
      {
        // A null name passes through, and an unknown name stays as exported.
        return name is null || !elementNames.TryGetValue(name, out string canonical) ? name : canonical;
      }

      /// <summary>The name with the placeholders of the product parameters replaced by their values.</summary>
      private string Normalise(string exportedName)
      {
        return DataModelFormat.PlaceholderPattern.Replace(exportedName, EvaluatePlaceholder);
      }

      private static string Expand(string pattern, string tableName, string tableCode, string columnName)
      {
        // Plain text replacement of the three convention placeholders; any others are left for
        // Normalise.
        return pattern.Replace("${table_name}", tableName).
                       Replace("${table_code}", tableCode).
                       Replace("${column_name}", columnName);
      }

      private static void RemoveElement(JsonArray elements, string name)
      {
        // Only the first element with the exact name is removed.
        var element = elements.OfType<JsonObject>().FirstOrDefault(e => DataModelWriter.OptionalName(e["name"]) == name);

        if (element is not null)
        {
          elements.Remove(element);
        }
      }

      private string EvaluatePlaceholder(Match match)
      {
        // Group 1 is the parameter name; an unknown parameter keeps the placeholder text as
        // matched.
        return parameterValues.TryGetValue(match.Groups[1].Value, out string parameter) ? parameter ?? string.Empty : match.Value;
      }

      /// <summary>
      /// Adds to the change sets of the base model the steps of the exported change sets
      /// that create no element a base model change set already creates.
      /// </summary>

      private void MergeChangeSets(JsonObject product)
      {
        var created = new HashSet<string>(StringComparer.Ordinal);

        foreach (var changeSet in ArrayOf(baseProduct["changeSets"]))
        {
          foreach (var step in ArrayOf(changeSet["steps"]))
          {
            foreach (var element in ArrayOf(step["creates"]))
            {
              // Base names are filled in, so exported names can be compared directly.
              created.Add(Normalise(DataModelWriter.OptionalName(element["name"]) ?? string.Empty));
            }
          }
        }

        var baseSets = baseProduct["changeSets"]?.DeepClone() as JsonArray ?? new JsonArray();

        // Exported sets are appended to the base copy itself, after every base set.
        var resultSets = baseSets;

        foreach (var exportedSet in ArrayOf(this.exportedProduct["changeSets"]))
        {
          // A step is kept when none of its created elements is already created by a base step; a
          // step that creates nothing is always kept.
          var missed = ArrayOf(exportedSet["steps"]).
                         Where(s => !ArrayOf(s["creates"]).
                                      Any(e => created.Contains(DataModelWriter.OptionalName(e["name"]) ?? string.Empty))).ToList();

          // An exported set whose every step is covered by the base is left out.
          if (missed.Count == 0)
          {
            continue;
          }

          var completed = (JsonObject) exportedSet.DeepClone();

          var steps = new JsonArray();

          for (int index = 0; index < missed.Count; index++)
          {
            var step = (JsonObject) missed[index].DeepClone();

            // Kept steps are renumbered from 0010 in steps of ten, so three kept steps become
            // 0010, 0020 and 0030 whatever their old positions.
            step["position"] = ((index + 1) * 10).ToString("0000", CultureInfo.InvariantCulture);

            steps.Add(step);
          }

          completed["steps"] = steps;

          resultSets.Add(completed);
        }

        // The property is left out only when there are no sets and the base had no changeSets
        // property.
        if (resultSets.Count > 0 || this.baseProduct["changeSets"] != null)
        {
          product["changeSets"] = resultSets;
        }
      }
    }
  }
}
