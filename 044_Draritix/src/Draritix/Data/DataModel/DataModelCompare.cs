/*
 * Compares a desired data model (the source) with an existing one (the target) and returns a flat
 * list of DataModelDifference records. Each record carries a class that decides at which
 * correction level it is corrected. Compare walks tables, sequences, views and code through local
 * functions that all append to one shared result list via Add. It then sorts that list and, for
 * PostgreSQL, lets DataModelPostgreSqlStatements attach statements. CompareModels first projects
 * both JSON models and, when a query delegate is given for PostgreSQL, fills the target with live
 * rows, sequence values and disabled triggers before Compare reads them, then counts violating
 * rows afterwards. The JSON overload wraps CompareModels with per-class counts, and
 * GetOrderedStatements flattens the attached statements into application order.
 */
using System.Text.Json.Nodes;

using Draritix.Basics;

namespace Draritix.Data.DataModel;

/// <summary>
///     Compares two projected data models.
///     For a surviving object the differences are split per aspect, because the consequences differ per aspect and a
///     definition may be created or altered in place, while storage and identity may not.
/// </summary>
public static class DataModelCompare
{
    /// <summary>
    ///     The difference classes, in the order in which they are reported.
    /// </summary>
    public static readonly IReadOnlyList<string> Classes =
    [
        ClassCreateOrAlter,
        ClassDataDependent,
        ClassDestructive,
        ClassReportOnly
    ];

    /// <summary>
    /// These are constants, so their values are usable in the Classes list above even though it
    /// comes first in the text. GetCorrectedAt, the JSON summary and every Add call match on these
    /// exact strings.
    /// </summary>
    public const string ClassCreateOrAlter = "create_or_alter";
    public const string ClassDataDependent = "data_dependent";
    public const string ClassDestructive = "destructive";
    public const string ClassReportOnly = "report_only";

    /// <summary>
    ///     The types which an integer column can be widened along.
    /// </summary>
    private static readonly string[] WideningChain =
    [
        "int16", "int32", "int64"
    ];

    /// <summary>
    ///     Returns at which correction level a difference of the class is corrected.
    /// </summary>
    public static string GetCorrectedAt(string differenceClass)
    {
        // Two classes map to "safe": create_or_alter and data_dependent. Destructive maps to
        // "all". Report_only and any unknown string fall through to "never", so a misspelt class
        // is never corrected.
        return differenceClass switch
        {
            ClassCreateOrAlter or ClassDataDependent => "safe",
            ClassDestructive => "all",
            _ => "never"
        };
    }

    /// <summary>
    ///     Compares the source against the target and returns the differences.
    /// </summary>
    /// <param name="source">The desired data model.</param>
    /// <param name="target">The existing data model.</param>
    /// <param name="schema">
    ///     The schema prefix for the statements, or null.
    /// </param>
    /// <param name="canonical">
    ///     Returns the canonical text of a code object as the owning database records it, or null when
    ///     it does not, so that a definition which the owner has merely written differently is not reported as different.
    ///     Null to skip that refinement.
    /// </param>
    public static List<DataModelDifference> Compare(
        DataModelProductSpecification source,
        DataModelProductSpecification target,
        string? schema = null,
        Func<string, string, string, string?>? canonical = null)
    {
        // The single list that every local function below appends to through Add; it is sorted
        // only after all comparisons have run.
        var result = new List<DataModelDifference>();
        // Maps each object name created by a source change set to that change set's code. Add
        // reads it to tag differences, and CompareNamedObjects reads it to suppress
        // "not_in_source". A name created by several change sets keeps the last code seen.
        var changeSetByObject = new Dictionary<string, string>(StringComparer.Ordinal);
        // Names created by change sets of the target. Only CompareNamedObjects consults this set,
        // to hold back "missing". The separate table and column checks never look at it.
        var addedInTarget = new HashSet<string>(StringComparer.Ordinal);

        // Deconstructs each (ObjectName, ChangeSet) tuple yielded for the source. Placeholders in
        // the names are already replaced with the source product's parameters.
        foreach (var (objectName, code) in GetChangeSetByObject(source))
        {
            changeSetByObject[objectName] = code;
        }

        // Only the target's names matter here; their change set codes are discarded.
        foreach (var (objectName, _) in GetChangeSetByObject(target))
        {
            addedInTarget.Add(objectName);
        }

        // Tables

        var targetTables = target.Tables.ToDictionary(t => t.Name, StringComparer.Ordinal);

        // The dictionary built just above uses ordinal names and ToDictionary, so duplicate table
        // names in the target throw before any comparison starts.
        foreach (var table in source.Tables)
        {
            if (targetTables.TryGetValue(table.Name, out var targetTable))
            {
                // A surviving table is split into its aspects by CompareTable, which may add many
                // differences under names like "orders.status".
                CompareTable(table, targetTable);
            }
            else
            {
                // A whole missing table is one difference whose source text gives the column
                // count, for example "orders (5 columns)". Its columns are not reported
                // separately.
                Add(
                    table.Name,
                    "table",
                    "missing",
                    ClassCreateOrAlter,
                    $"{table.Name} ({table.Columns.Count} columns)",
                    null,
                    table,
                    null,
                    table.Name);
            }
        }

        // Target-only tables are report_only, so GetCorrectedAt gives "never" and they are not
        // dropped automatically. The name test is plain ordinal string equality, matching the
        // dictionary.
        foreach (var table in target.Tables.Where(t => !source.Tables.Any(s => s.Name == t.Name)))
        {
            Add(
                table.Name,
                "table",
                "not_in_source",
                ClassReportOnly,
                null,
                $"{table.Name} ({table.Columns.Count} columns)",
                null,
                table,
                table.Name);
        }

        // A null increment or cache counts as 1 on both sides. So source increment null with cache
        // 20 equals target increment 1 with cache 20. Unlike tables, a target-only sequence is
        // classed destructive.
        CompareNamedObjects(
            kind: "sequence",
            sourceObjects: source.Sequences,
            targetObjects: target.Sequences,
            getName: s => s.Name,
            areSame: (s, t) =>
                s.Increment.GetValueOrDefault(1) == t.Increment.GetValueOrDefault(1) &&
                s.Cache.GetValueOrDefault(1) == t.Cache.GetValueOrDefault(1),
            describe: s => $"{s.Name} increment {s.Increment.GetValueOrDefault(1)} cache {s.Cache.GetValueOrDefault(1)}",
            missingClass: ClassCreateOrAlter,
            definitionDifferentClass: ClassCreateOrAlter,
            notInSourceClass: ClassDestructive);

        // Views differ only when AreDefinitionsSame rejects all three of its comparisons, so
        // formatting alone does not make a difference.
        CompareNamedObjects(
            kind: "view",
            sourceObjects: source.Views,
            targetObjects: target.Views,
            getName: v => v.Name,
            areSame: (x, y) => AreDefinitionsSame("view", x.Name, x.Definition, y.Definition),
            describe: v => v.Name,
            missingClass: ClassCreateOrAlter,
            definitionDifferentClass: ClassCreateOrAlter,
            notInSourceClass: ClassDestructive);

        // Passing each object's own Kind lets triggers use the extra trigger comparison. It also
        // lets the canonical callback build a query for that kind.
        CompareNamedObjects(
            kind: "code",
            sourceObjects: source.Code,
            targetObjects: target.Code,
            getName: c => c.Name,
            areSame: (x, y) => AreDefinitionsSame(x.Kind, x.Name, x.Definition, y.Definition),
            describe: c => $"{c.Kind} {c.Name}",
            missingClass: ClassCreateOrAlter,
            definitionDifferentClass: ClassCreateOrAlter,
            notInSourceClass: ClassDestructive);

        // A trigger which is disabled in the target and has no other difference is reported as disabled.

        foreach (var trigger in source.Code.Where(code => code.Kind == "trigger"))
        {
            // The match requires both the same name and kind "trigger" in the target. Disabled is
            // only set to true by FillTriggers, so without a database query this branch never
            // fires.
            var other = target.Code.FirstOrDefault(code => code.Name == trigger.Name && code.Kind == "trigger");
            // The result already holds the code differences from the pass above. A trigger that is
            // missing, or whose definition differs, therefore gets no extra "disabled" entry. Code
            // objects have no table prefix, so matching on the bare name is enough.
            if (other is not null && other.Disabled && !result.Any(difference => difference.ObjectKind == "code" && difference.Object == trigger.Name))
            {
                // Source and target texts read "trigger x enabled" and "trigger x disabled". The
                // table name comes from the trigger, so Add can tag it and the statement builder
                // can see it.
                Add(
                    trigger.Name,
                    "code",
                    "disabled",
                    ClassCreateOrAlter,
                    "trigger " + trigger.Name + " enabled",
                    "trigger " + trigger.Name + " disabled",
                    trigger,
                    other,
                    trigger.TableName);
            }
        }

        // A sequence in the target whose current value lies behind the recorded one is reported.

        foreach (var sequence in source.Sequences)
        {
            // Only sequences present on both sides get the comment and value checks; missing ones
            // were already reported above.
            var other = target.Sequences.FirstOrDefault(s => s.Name == sequence.Name);
            if (other is null)
            {
                continue;
            }

            // This call passes no table name, so the comment difference carries a null TableName.
            CompareAspect(sequence.Name, "sequence", sequence.Documentation, other.Documentation, sourceObject: sequence, targetObject: other);

            // The value is reported only when both values are known and the target's is lower. For
            // example, source 500 and target 420 reports value_behind, while target 600 reports
            // nothing. Target values come from FillSequenceValues.
            if (sequence.CurrentValue is not null && other.CurrentValue is not null && other.CurrentValue < sequence.CurrentValue)
            {
                // Both texts use ValueText, so the reported values read the same way as row values
                // elsewhere.
                Add(sequence.Name, "sequence", "value_behind", ClassCreateOrAlter, sequence.Name + " at " + DataModelPostgreSqlStatements.ValueText(sequence.CurrentValue), sequence.Name + " at " + DataModelPostgreSqlStatements.ValueText(other.CurrentValue), sequence, other);
            }
        }

        foreach (var view in source.Views)
        {
            var other = target.Views.FirstOrDefault(v => v.Name == view.Name);
            if (other is not null)
            {
                // Views get only a comment check here; their definitions were compared by
                // CompareNamedObjects.
                CompareAspect(view.Name, "view", view.Documentation, other.Documentation, sourceObject: view, targetObject: other);
            }
        }

        // The sort is ordinal by object, then kind, then difference. OrderBy is stable, so exact
        // ties keep the order in which they were added.
        var differences = result
            .OrderBy(c => c.Object, StringComparer.Ordinal)
            .ThenBy(c => c.ObjectKind, StringComparer.Ordinal)
            .ThenBy(c => c.Difference, StringComparer.Ordinal)
            .ToList();

        // Only a PostgreSQL source gets statements attached. This runs after sorting, so
        // AddStatements sees the final list.
        if (source.Platform == "postgresql")
        {
            DataModelPostgreSqlStatements.AddStatements(source, target, differences, schema);
        }

        // The local functions below capture result, changeSetByObject, addedInTarget and
        // canonical, and are only valid inside this call.
        return differences;


        // Tries three ways to accept two definitions as equal, from cheapest to most costly; only
        // the last one may query the database.
        bool AreDefinitionsSame(
            string kind,
            string name,
            string? definition,
            string? otherDefinition)
        {
            // The first check compares source-normalised text of both definitions; when they match
            // no further work is done.
            if (DataModelSqlText.NormaliseSource(definition) == DataModelSqlText.NormaliseSource(otherDefinition))
            {
                return true;
            }

            // Triggers alone get a second chance through the other normalisation in
            // DataModelSqlText.
            if (kind == "trigger" && DataModelSqlText.Normalise(definition) == DataModelSqlText.Normalise(otherDefinition))
            {
                return true;
            }

            // Asks the owning database how it would record the source definition, for example
            // after it reformats a view. When no callback was given this yields null.
            var canonicalText = canonical?.Invoke(kind, name, definition!);

            // The canonical text is compared with the target definition as stored. Without
            // canonical text the definitions count as different.
            return canonicalText is not null && DataModelSqlText.NormaliseSource(canonicalText) == DataModelSqlText.NormaliseSource(otherDefinition);
        }

        // Shared engine for sequences, views, code, unique keys, foreign keys, checks and indexes.
        // The callers choose the class of each outcome. A table name makes the reported names
        // qualified, while lookups keep using the bare name.
        void CompareNamedObjects<T>(
            string kind,
            IEnumerable<T> sourceObjects,
            IEnumerable<T> targetObjects,
            Func<T, string> getName,
            Func<T, T, bool> areSame,
            Func<T, string> describe,
            string missingClass,
            string definitionDifferentClass,
            string notInSourceClass,
            string? tableName = null)
        {
            // A later target object with the same name replaces an earlier one, so each name is
            // compared once.
            var targetByName = new Dictionary<string, T>(StringComparer.Ordinal);

            foreach (var targetObject in targetObjects)
            {
                targetByName[getName(targetObject)] = targetObject;
            }

            var sourceNames = new HashSet<string>(StringComparer.Ordinal);

            foreach (var sourceObject in sourceObjects)
            {
                var sourceName = getName(sourceObject);
                // With table "orders" and index "ix_date", the reported name is "orders.ix_date".
                // The change-set sets are still queried with "ix_date".
                var objectName = tableName is null ? sourceName : tableName + "." + sourceName;

                // Records the bare name so the target-only pass below can skip objects the source
                // also has.
                sourceNames.Add(sourceName);

                if (!targetByName.TryGetValue(sourceName, out var targetObject))
                {
                    // An object which a change set of the target creates is not reported as missing.

                    if (!addedInTarget.Contains(sourceName))
                    {
                        // The missing object is described from the source alone; the target text
                        // and object stay null.
                        Add(
                            objectName,
                            kind,
                            "missing",
                            missingClass,
                            describe(sourceObject),
                            null,
                            sourceObject,
                            null,
                            tableName);
                    }
                }
                else if (!areSame(sourceObject, targetObject))
                {
                    // Both sides are described the same way, so the texts show exactly what
                    // areSame saw differently, at least for keys and indexes.
                    Add(
                        objectName,
                        kind,
                        "definition_different",
                        definitionDifferentClass,
                        describe(sourceObject),
                        describe(targetObject),
                        sourceObject,
                        targetObject,
                        tableName);
                }
            }

            // Target objects whose bare name never appeared in the source are what remain to
            // report.
            foreach (var (name, targetObject) in targetByName.Where(pair => !sourceNames.Contains(pair.Key)))
            {
                // An object which a change set of the source creates is not reported as not in source.

                if (!changeSetByObject.ContainsKey(name))
                {
                    // The name is qualified the same way as in the source pass, so both passes
                    // sort together.
                    Add(
                        tableName is null ? name : tableName + "." + name,
                        kind,
                        "not_in_source",
                        notInSourceClass,
                        null,
                        describe(targetObject),
                        null,
                        targetObject,
                        tableName);
                }
            }
        }

        // Null and empty documentation count as equal. So a missing comment against "" reports
        // nothing, while "Order" against null reports comment_different.
        void CompareAspect(
            string name,
            string kind,
            string? documentation,
            string? otherDocumentation,
            string? tableName = null,
            object? sourceObject = null,
            object? targetObject = null)
        {
            // The raw texts are compared without trimming or normalising, so a difference in
            // whitespace alone still counts.
            if ((documentation ?? "") != (otherDocumentation ?? ""))
            {
                Add(
                    name,
                    kind,
                    "comment_different",
                    ClassCreateOrAlter,
                    documentation,
                    otherDocumentation,
                    sourceObject,
                    targetObject,
                    tableName);
            }
        }

        // Compares every aspect of one surviving table. Each difference it adds carries the
        // table's name as TableName.
        void CompareTable(
            TableSpecification table,
            TableSpecification otherTable)
        {
            var objectName = table.Name;

            // For the table's own comment the table name is passed as tableName, so the difference
            // is tagged with its table like all other table aspects.
            CompareAspect(objectName, "table", table.Documentation, otherTable.Documentation, objectName, table, otherTable);

            // ToDictionary throws when the target table lists a column name twice.
            var targetColumns = otherTable.Columns.ToDictionary(c => c.Name, StringComparer.Ordinal);

            foreach (var column in table.Columns)
            {
                // Column differences are named "table.column", for example "orders.status", which
                // Add shortens to "status" for the change-set lookup.
                var columnObjectName = objectName + "." + column.Name;

                if (!targetColumns.TryGetValue(column.Name, out var targetColumn))
                {
                    Add(
                        columnObjectName,
                        "column",
                        "missing",
                        ClassCreateOrAlter,
                        DescribeType(column),
                        null,
                        column,
                        null,
                        table.Name);
                    // A missing column has nothing to compare against, so the detail checks are
                    // skipped.
                    continue;
                }

                CompareColumn(table.Name, columnObjectName, column, targetColumn);
            }

            // Extra target columns are report_only and are never dropped by a correction.
            foreach (var column in otherTable.Columns.Where(c => !table.Columns.Any(s => s.Name == c.Name)))
            {
                Add(
                    objectName + "." + column.Name,
                    "column",
                    "not_in_source",
                    ClassReportOnly,
                    null,
                    DescribeType(column),
                    null,
                    column,
                    table.Name);
            }

            // Order

            var sourceOrder = table.Columns.Select(c => c.Name).Where(targetColumns.ContainsKey).ToList();
            // Only columns present on both sides count towards order. With source a,b,c,d and
            // target a,c,b,x, the lists become a,b,c and a,c,b, which differ. Added or extra
            // columns alone never cause order_different.
            var targetOrder = otherTable.Columns.Select(c => c.Name).Where(sourceOrder.Contains).ToList();

            // Order differences are report_only; GetCorrectedAt gives "never" for them.
            if (!sourceOrder.SequenceEqual(targetOrder))
            {
                Add(
                    objectName,
                    "table",
                    "order_different",
                    ClassReportOnly,
                    string.Join(", ", sourceOrder),
                    string.Join(", ", targetOrder),
                    table,
                    otherTable,
                    table.Name);
            }

            // Primary key

            if (table.PrimaryKeyColumns.Count > 0 || otherTable.PrimaryKeyColumns.Count > 0)
            {
                // Prefers the source key name, then the target's, then the literal "primary key".
                // An example name is "orders.pk_orders".
                var keyObjectName = objectName + "." + (table.PrimaryKeyName ?? otherTable.PrimaryKeyName ?? "primary key");

                // The outer test guarantees at least one side has key columns. So an empty target
                // key means the source has one to add.
                if (otherTable.PrimaryKeyColumns.Count == 0)
                {
                    Add(keyObjectName, "primary_key", "missing", ClassCreateOrAlter, Join(table.PrimaryKeyColumns), null, table, otherTable, table.Name);
                }
                else if (table.PrimaryKeyColumns.Count == 0)
                {
                    // A key that only the target has is destructive to remove.
                    Add(keyObjectName, "primary_key", "not_in_source", ClassDestructive, null, Join(otherTable.PrimaryKeyColumns), table, otherTable, table.Name);
                }
                else if (!table.PrimaryKeyColumns.SequenceEqual(otherTable.PrimaryKeyColumns))
                {
                    // Column comparison is order-sensitive, so (a, b) against (b, a) counts as
                    // columns_different and is destructive.
                    Add(keyObjectName, "primary_key", "columns_different", ClassDestructive, Join(table.PrimaryKeyColumns), Join(otherTable.PrimaryKeyColumns), table, otherTable, table.Name);
                }
                else if (table.PrimaryKeyName is not null && otherTable.PrimaryKeyName is not null && table.PrimaryKeyName != otherTable.PrimaryKeyName)
                {
                    // A rename is reported only when both sides carry a name and the columns
                    // already match.
                    Add(keyObjectName, "primary_key", "name_different", ClassCreateOrAlter, table.PrimaryKeyName, otherTable.PrimaryKeyName, table, otherTable, table.Name);
                }
            }

            // Unique keys match by name. Changed columns, including a changed column order, are
            // destructive because the key must be rebuilt.
            CompareNamedObjects(
                kind: "unique_key",
                sourceObjects: table.UniqueKeys,
                targetObjects: otherTable.UniqueKeys,
                getName: u => u.Name,
                areSame: (x, y) => x.Columns.SequenceEqual(y.Columns),
                describe: u => Join(u.Columns),
                missingClass: ClassCreateOrAlter,
                definitionDifferentClass: ClassDestructive,
                notInSourceClass: ClassDestructive,
                tableName: table.Name);

            // Equality uses the full description: columns, referenced table and columns, and the
            // delete and update rules. A missing foreign key is data_dependent, which
            // GetCorrectedAt still corrects at "safe".
            CompareNamedObjects(
                kind: "foreign_key",
                sourceObjects: table.ForeignKeys,
                targetObjects: otherTable.ForeignKeys,
                getName: f => f.Name,
                areSame: (x, y) => Describe(x) == Describe(y),
                describe: Describe,
                missingClass: ClassDataDependent,
                definitionDifferentClass: ClassDestructive,
                notInSourceClass: ClassDestructive,
                tableName: table.Name);

            // Expressions are compared after Normalise, but the descriptions show the raw
            // expressions.
            CompareNamedObjects(
                kind: "check",
                sourceObjects: table.CheckConstraints,
                targetObjects: otherTable.CheckConstraints,
                getName: c => c.Name,
                areSame: (x, y) => DataModelSqlText.Normalise(x.Expression) == DataModelSqlText.Normalise(y.Expression),
                describe: c => c.Expression,
                missingClass: ClassDataDependent,
                definitionDifferentClass: ClassDataDependent,
                notInSourceClass: ClassDestructive,
                tableName: table.Name);

            // Index equality covers uniqueness, descending columns, included columns and the
            // normalised predicate, all through Describe.
            CompareNamedObjects(
                kind: "index",
                sourceObjects: table.Indexes,
                targetObjects: otherTable.Indexes,
                getName: i => i.Name,
                areSame: (x, y) => Describe(x) == Describe(y),
                describe: Describe,
                missingClass: ClassCreateOrAlter,
                definitionDifferentClass: ClassCreateOrAlter,
                notInSourceClass: ClassDestructive,
                tableName: table.Name);

            // Seed rows are compared only when both tables carry rows; see CompareRows.
            CompareRows(table, otherTable);

            // Partitioning is rendered as text such as "range (created_at)". Two unpartitioned
            // tables give null on both sides and match.
            var sourcePartitioning = table.Partitioning is null ? null : table.Partitioning.Method + " (" + Join(table.Partitioning.Columns) + ")";
            var targetPartitioning = otherTable.Partitioning is null ? null : otherTable.Partitioning.Method + " (" + Join(otherTable.Partitioning.Columns) + ")";

            if (sourcePartitioning != targetPartitioning)
            {
                Add(objectName, "table", "partitioning_different", ClassDestructive, sourcePartitioning, targetPartitioning, table, otherTable, table.Name);
            }
        }

        // Compares one surviving column. It may add type, nullability, identity or default and
        // comment differences, each as its own difference.
        void CompareColumn(
            string tableName,
            string objectName,
            ColumnSpecification column,
            ColumnSpecification otherColumn)
        {
            var sourceType = DescribeType(column);
            var targetType = DescribeType(otherColumn);

            if (sourceType != targetType)
            {
                // IsWider takes the source first. With source int64 and target int32 the type is
                // "wider" and create_or_alter. With the roles swapped it is "narrower". Anything
                // else is "type_different"; both of those are destructive.
                var widening = IsWider(column, otherColumn);

                Add(
                    objectName,
                    "column",
                    widening ? "wider" : IsWider(otherColumn, column) ? "narrower" : "type_different",
                    widening ? ClassCreateOrAlter : ClassDestructive,
                    sourceType,
                    targetType,
                    column,
                    otherColumn,
                    tableName);
            }

            // Relaxing to nullable is create_or_alter. Tightening to not null is data_dependent,
            // because rows already in the target may hold nulls.
            if (column.Nullable != otherColumn.Nullable)
            {
                Add(
                    objectName,
                    "column",
                    "nullable_different",
                    column.Nullable ? ClassCreateOrAlter : ClassDataDependent,
                    column.Nullable ? "null" : "not null",
                    otherColumn.Nullable ? "null" : "not null",
                    column,
                    otherColumn,
                    tableName);
            }

            // A change in identity is destructive and replaces the default check. Defaults are
            // only compared when both columns lack an identity.
            if (column.Identity != otherColumn.Identity)
            {
                Add(objectName, "column", "identity_different", ClassDestructive, column.Identity, otherColumn.Identity, column, otherColumn, tableName);
            }
            else if (column.Identity is null && DataModelSqlText.Normalise(column.DefaultRule) != DataModelSqlText.Normalise(otherColumn.DefaultRule))
            {
                Add(objectName, "column", "default_different", ClassCreateOrAlter, column.DefaultRule, otherColumn.DefaultRule, column, otherColumn, tableName);
            }

            CompareAspect(objectName, "column", column.Documentation, otherColumn.Documentation, tableName, column, otherColumn);
        }

        // Compares seed rows of the source with the rows the target holds, reporting missing,
        // changed and, when asked, surplus rows.
        void CompareRows(
            TableSpecification table,
            TableSpecification otherTable)
        {
            var seedRows = table.Rows;
            var otherRows = otherTable.Rows;

            // Target rows are normally filled by FillTargetRows. Without rows on both sides, row
            // comparison is skipped entirely.
            if (seedRows is null || otherRows is null)
            {
                return;
            }

            // Immutable columns are ignored when comparing values, unless they are key columns.
            // Key columns must stay in, since they identify the row.
            var immutableColumns = new HashSet<string>(
                table.Columns.Where(c => c.Immutable && !seedRows.KeyColumns.Contains(c.Name)).Select(c => c.Name),
                StringComparer.Ordinal);

            // Rows without a key column cannot be told apart once a row is changed in the target.
            // So the seed is compared when the table is empty, and when it holds exactly one row
            // which then stands in for that one row whatever it has become.

            if (seedRows.KeyColumns.Count == 0)
            {
                // Without keys only the first seed row is used. An empty target gets it as
                // missing, under the name "orders()".
                if (otherRows.Values.Count == 0 && seedRows.Values.Count > 0)
                {
                    Add(table.Name + "()", "row", "missing", ClassCreateOrAlter, Describe(seedRows.Values[0]), null, seedRows.Values[0], null, table.Name);
                }
                else if (otherRows.Values.Count == 1 && seedRows.Values.Count > 0 && ValuesDiffer(seedRows.Values[0], otherRows.Values[0]))
                {
                    // A target with two or more rows matches neither branch, so nothing is
                    // reported. Maintain decides whether changed values are corrected or only
                    // reported.
                    Add(table.Name + "()", "row", "values_different", seedRows.Maintain ? ClassCreateOrAlter : ClassReportOnly, Describe(Comparable(seedRows.Values[0])), Describe(otherRows.Values[0]), Comparable(seedRows.Values[0]), otherRows.Values[0], table.Name);
                }

                return;
            }

            // Copies a row without its immutable columns; this copy is what is reported and handed
            // to the statement builder.
            Dictionary<string, object?> Comparable(Dictionary<string, object?> row)
            {
                return row.Where(c => !immutableColumns.Contains(c.Key)).ToDictionary(c => c.Key, c => c.Value, StringComparer.Ordinal);
            }

            // Only the seed row's own columns are checked; extra columns in the target row are
            // ignored. A column the target row lacks counts as different, and SameValue decides
            // equality.
            bool ValuesDiffer(Dictionary<string, object?> row, Dictionary<string, object?> currentRow)
            {
                return row.Any(c =>
                    !immutableColumns.Contains(c.Key) &&
                    (!currentRow.TryGetValue(c.Key, out var currentValue) || !DataModelPostgreSqlStatements.SameValue(c.Value, currentValue)));
            }

            // Builds the row identity from the key columns in their declared order, such as "id="
            // followed by ValueText of the id. An absent key value is written as ValueText of
            // null.
            string KeyText(Dictionary<string, object?> row)
            {
                return string.Join(", ", seedRows.KeyColumns.Select(c => c + "=" + DataModelPostgreSqlStatements.ValueText(row.TryGetValue(c, out var value) ? value : null)));
            }

            var targetRowsByKey = new Dictionary<string, Dictionary<string, object?>>(StringComparer.Ordinal);

            foreach (var row in otherRows.Values)
            {
                // Target rows with the same key text overwrite each other, so the last one is
                // compared.
                targetRowsByKey[KeyText(row)] = row;
            }

            var seedKeys = new HashSet<string>(StringComparer.Ordinal);

            foreach (var row in seedRows.Values)
            {
                var rowKey = KeyText(row);
                // Row differences are named like "orders(id=1)". Add never uses them for a
                // change-set lookup.
                var rowObjectName = table.Name + "(" + rowKey + ")";

                seedKeys.Add(rowKey);

                if (!targetRowsByKey.TryGetValue(rowKey, out var targetRow))
                {
                    Add(rowObjectName, "row", "missing", ClassCreateOrAlter, Describe(row), null, row, null, table.Name);
                }
                else if (ValuesDiffer(row, targetRow))
                {
                    // As in the keyless case, Maintain picks create_or_alter or report_only.
                    Add(rowObjectName, "row", "values_different", seedRows.Maintain ? ClassCreateOrAlter : ClassReportOnly, Describe(Comparable(row)), Describe(targetRow), Comparable(row), targetRow, table.Name);
                }
            }

            // Surplus target rows are reported only when the seed asks to remove others. They are
            // then create_or_alter, so they are corrected at "safe".
            if (seedRows.RemoveOthers)
            {
                foreach (var row in targetRowsByKey.Where(c => !seedKeys.Contains(c.Key)))
                {
                    Add(table.Name + "(" + row.Key + ")", "row", "not_in_source", ClassCreateOrAlter, null, Describe(row.Value), null, row.Value, table.Name);
                }
            }
        }

        void Add(
            string objectName,
            string objectKind,
            string difference,
            string differenceClass,
            string? source,
            string? target,
            object? sourceObject,
            object? targetObject,
            string? tableName = null)
        {
            // Strips the "table." prefix to get the bare member name: "orders.ix_date" with table
            // "orders" gives "ix_date". Names without that prefix are used whole.
            var memberName = tableName is not null && objectName.StartsWith(tableName + ".", StringComparison.Ordinal) ? objectName[(tableName.Length + 1)..] : objectName;

            // Each difference carries both the display texts and the specification objects, which
            // the statement builder and ToJson consume.
            result.Add(new DataModelDifference
            {
                Object = objectName,
                ObjectKind = objectKind,
                Difference = difference,
                Class = differenceClass,
                Source = source,
                Target = target,
                ChangeSet = objectKind is not "row" && changeSetByObject.TryGetValue(memberName, out var changeSet) ? changeSet : null,
                TableName = tableName,
                SourceObject = sourceObject,
                TargetObject = targetObject
            });
        }
    }

    /// <summary>
    ///     Returns the statements of the differences in application order, each paired with the difference which it
    ///     belongs to.
    /// </summary>
    /// <param name="differences">The differences, typically the result of compare.</param>
    public static List<(DataModelDifference Difference, DataModelStatement Statement)> GetOrderedStatements(IEnumerable<DataModelDifference> differences)
    {
        // Flattens every statement with the position of its difference (i) and its own position
        // (j). It sorts by Stage and Order, then by those positions. Two statements with equal
        // stage and order therefore keep the order of the difference list.
        return differences
            .SelectMany((d, i) => d.Statements.Select((c, j) => (Difference: d, Statement: c, i, j)))
            .OrderBy(c => c.Statement.Stage)
            .ThenBy(c => c.Statement.Order)
            .ThenBy(c => c.i)
            .ThenBy(c => c.j)
            .Select(c => (c.Difference, c.Statement))
            .ToList();
    }

    /// <summary>
    ///     Compares two data models, which are both read from JSON.
    /// </summary>
    /// <returns>The comparison in JSON format.</returns>
    public static JsonObject Compare(
        GlobalState owner,
        ExecutionOptions executionOptions,
        JsonObject sourceModel,
        IDataModelFiles sourceFiles,
        JsonObject targetModel,
        string productName,
        string platform,
        JsonObject sourceDescription,
        JsonObject targetDescription,
        DateTime comparedAtUtc,
        Func<string, IEnumerable<string>>? query = null,
        bool checkSemantics = false)
    {
        // The schema for the statements and queries is taken from the target description's
        // "schema" entry, and may be null.
        var differences = CompareModels(
            owner,
            executionOptions,
            sourceModel,
            sourceFiles,
            targetModel,
            productName,
            platform,
            DataModelWriter.GetString(targetDescription["schema"]),
            query,
            checkSemantics: checkSemantics);

        var classes = new JsonArray();

        foreach (var differenceClass in Classes)
        {
            // Classes are counted in the fixed reporting order; classes outside that list are not
            // counted.
            var count = differences.Count(d => d.Class == differenceClass);

            // Classes without differences are left out of the summary rather than reported with
            // zero.
            if (count > 0)
            {
                classes.Add(
                    new JsonObject
                    {
                        ["class"] = differenceClass,
                        ["differences"] = count
                    });
            }
        }

        var differencesJson = new JsonArray();

        foreach (var difference in differences)
        {
            // ToJson of each difference is added in the sorted order that CompareModels returns.
            differencesJson.Add(difference.ToJson());
        }

        // The timestamp is formatted with a literal "Z" and no conversion, so comparedAtUtc must
        // already be in UTC.
        return new JsonObject
        {
            ["comment"] = "Draritix data model comparison in JSON format.",
            ["comparedAt"] = comparedAtUtc.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", System.Globalization.CultureInfo.InvariantCulture),
            ["source"] = sourceDescription,
            ["target"] = targetDescription,
            ["classes"] = classes,
            ["differences"] = differencesJson
        };
    }

    /// <summary>
    /// Projects both models, optionally completes the target from the live database, compares them,
    /// then counts the rows behind each difference. It can also append semantic checks.
    /// </summary>
    public static List<DataModelDifference> CompareModels(
        GlobalState owner,
        ExecutionOptions executionOptions,
        JsonObject sourceModel,
        IDataModelFiles? sourceFiles,
        JsonObject targetModel,
        string productName,
        string platform,
        string? schema,
        Func<string, IEnumerable<string>>? query,
        IReadOnlyDictionary<string, string>? parameterValues = null,
        bool checkSemantics = false)
    {
        // Only the source is projected with the product name, parameter values and files. The
        // target is projected bare.
        var source = DataModelProjection.Project(owner, executionOptions, sourceModel, productName, platform, parameterValues, sourceFiles);
        var target = DataModelProjection.Project(owner, executionOptions, targetModel, null, platform, null, null);

        // When the database can be queried, the target is completed with its current rows, sequence values
        // and disabled triggers, and code is also compared against the canonical text of the database.

        Func<string, string, string, string?>? canonical = null;

        // Live data is read only with a query delegate on PostgreSQL. The fills must precede
        // Compare, which reads Rows, CurrentValue and Disabled.
        if (query is not null && platform == "postgresql")
        {
            FillTargetRows(source, target, query, schema);

            FillSequenceValues(source, target, query, schema);

            FillTriggers(target, query, schema);

            // Builds the canonical callback used by AreDefinitionsSame; it captures query, schema
            // and the options.
            canonical = (objectKind, name, definition) =>
            {
                // A kind that has no canonical query yields null, and the definition is compared
                // as written.
                var canonicalQuery = DataModelPostgreSqlStatements.GetCanonicalQuery(objectKind, definition, schema);
                if (canonicalQuery is null)
                {
                    return null;
                }

                try
                {
                    // The first result row is taken as the canonical text; no rows gives null.
                    return query(canonicalQuery).FirstOrDefault();
                }
                catch (OperationCanceledException) when (executionOptions.CancellationToken.IsCancellationRequested)
                {
                    // A cancellation is rethrown only when the token was actually cancelled. Any
                    // other failure, including other cancellations, is logged as a warning and the
                    // object is compared as written.
                    throw;
                }
                catch (Exception ex)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"compare: the {objectKind} '{name}' of the model has no canonical text in the database, so it is compared as written: {ex.GetMessageWithData(owner, executionOptions)}", "itgendmj058", LoggingLevel.Warning);
                    return null;
                }
            };
        }

        // Compare also attaches PostgreSQL statements, which may set RowsViolatingQuery on
        // differences.
        var differences = Compare(source, target, schema, canonical);

        // Count the rows which violate a difference, except where the query refers to a table or
        // column which is still missing in the target.

        if (query is not null && platform == "postgresql")
        {
            // These tables and columns do not exist yet in the target, so queries naming them
            // would fail.
            var made = differences
                .Where(difference => difference.Difference == "missing" && (difference.ObjectKind == "table" || difference.ObjectKind == "column"))
                .ToList();

            // A difference is skipped when its query names a made object as a whole word. For a
            // missing column "orders.status" the pattern is status in word boundaries, and only
            // differences on table orders are skipped. Report_only differences are never counted.
            foreach (var difference in differences.Where(difference =>
                         difference.RowsViolatingQuery is not null &&
                         difference.Class != ClassReportOnly &&
                         !made.Any(made =>
                             System.Text.RegularExpressions.Regex.IsMatch(difference.RowsViolatingQuery, @"\b" + System.Text.RegularExpressions.Regex.Escape(made.ObjectKind == "table" ? made.Object : made.Object[(made.Object.LastIndexOf('.') + 1)..]) + @"\b") &&
                             (made.ObjectKind == "table" || made.TableName == difference.TableName))))
            {
                // Wraps the count query to return text. A non-integer or empty result leaves
                // RowsViolating null.
                var rows = query("select (" + difference.RowsViolatingQuery + ")::text").FirstOrDefault();
                difference.RowsViolating = long.TryParse(rows, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var count) ? count : null;
            }

            // Semantic differences are added after Compare, so they have no statements and the
            // list is sorted again.
            if (checkSemantics)
            {
                differences.AddRange(CompareSemantics(source, target, query, schema));

                differences = differences
                    .OrderBy(c => c.Object, StringComparer.Ordinal)
                    .ThenBy(c => c.ObjectKind, StringComparer.Ordinal)
                    .ThenBy(c => c.Difference, StringComparer.Ordinal)
                    .ToList();
            }
        }

        return differences;
    }

    /// <summary>
    ///     Describes a column type, with the length or precision and scale which the column uses.
    /// </summary>
    public static string DescribeType(ColumnSpecification column)
    {
        // The database type wins over the .NET type. A character length takes priority over
        // precision, and a missing scale is shown as 0, so precision 10 alone reads "number(10,
        // 0)".
        var dataType = column.DatabaseDataType ?? column.DotnetDataType;

        if (column.MaximumLengthCharacters.HasValue)
        {
            return dataType + "(" + column.MaximumLengthCharacters.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
        }

        if (column.Precision.HasValue)
        {
            return $"{dataType}({column.Precision.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)}, {column.Scale.GetValueOrDefault().ToString(System.Globalization.CultureInfo.InvariantCulture)})";
        }

        return dataType;
    }

    /// <summary>
    ///     Checks the column semantics of the source against the data in the target: the allowed values and the
    ///     references to other tables.
    /// </summary>
    private static List<DataModelDifference> CompareSemantics(
        DataModelProductSpecification source,
        DataModelProductSpecification target,
        Func<string, IEnumerable<string>> query,
        string? schema)
    {
        // Runs count queries for each semantic rule whose column exists in the target. All results
        // are report_only, each with its query and count.
        var differences = new List<DataModelDifference>();

        // Passing a column makes ExistsReferenced require a table holding it; a view never
        // qualifies here.
        foreach (var semantics in source.Semantics.Where(c => ExistsReferenced(target, c.TableName, c.ColumnName)))
        {
            var objectName = semantics.TableName + "." + semantics.ColumnName;

            if (semantics.AllowedValues.Count > 0)
            {
                // Null allowed values are dropped from the list. The query also skips rows whose
                // column is null, so nulls never count as violations.
                var valueList = string.Join(", ", semantics.AllowedValues.Where(v => v is not null).Select(DataModelPostgreSqlStatements.Literal));
                var violatingQuery = $"select count(*)::text from {Qualified(semantics.TableName)} where {semantics.ColumnName} is not null and {semantics.ColumnName} not in ({valueList})";
                // Single requires exactly one result row, and Parse throws if that row is not an
                // integer.
                var violating = long.Parse(query(violatingQuery).Single(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);

                if (violating > 0)
                {
                    differences.Add(new DataModelDifference
                    {
                        Object = objectName,
                        ObjectKind = "column",
                        Difference = "values_not_allowed",
                        Class = ClassReportOnly,
                        Source = $"{semantics.AllowedValues.Count} allowed values",
                        Target = $"{violating} rows with another value",
                        TableName = semantics.TableName,
                        RowsViolatingQuery = violatingQuery,
                        RowsViolating = violating
                    });
                }
            }

            if (semantics.ReferenceTable is not null)
            {
                var referencedTable = source.Tables.FirstOrDefault(t => t.Name == semantics.ReferenceTable);
                // Without an explicit reference column, the referenced source table's primary key
                // is used only when it has exactly one column. A composite key leaves it null and
                // the check is skipped.
                var referenceColumn = semantics.ReferenceColumn ?? (referencedTable?.PrimaryKeyColumns.Count == 1 ? referencedTable.PrimaryKeyColumns[0] : null);

                // The referenced table or view must exist in the target before its rows can be
                // queried.
                if (referenceColumn is not null && ExistsReferenced(target, semantics.ReferenceTable, null))
                {
                    // When the source knows the referenced table, the column must exist in the
                    // target table too. When it does not, the explicit reference column is used
                    // unchecked.
                    if (referencedTable is null || ExistsReferenced(target, semantics.ReferenceTable, referenceColumn))
                    {
                        // Counts non-null values in column x that match no row of the referenced
                        // table on the reference column.
                        var violatingQuery = $"select count(*)::text from {Qualified(semantics.TableName)} x where x.{semantics.ColumnName} is not null and not exists (select 1 from {Qualified(semantics.ReferenceTable)} r where r.{referenceColumn} = x.{semantics.ColumnName})";
                        var violating = long.Parse(query(violatingQuery).Single(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);

                        if (violating > 0)
                        {
                            differences.Add(new DataModelDifference
                            {
                                Object = objectName,
                                ObjectKind = "column",
                                Difference = "references_missing",
                                Class = ClassReportOnly,
                                Source = "refers to " + semantics.ReferenceTable + "." + referenceColumn,
                                Target = $"{violating} rows refer to no row",
                                TableName = semantics.TableName,
                                RowsViolatingQuery = violatingQuery,
                                RowsViolating = violating
                            });
                        }
                    }
                }
            }
        }

        return differences;

        string Qualified(string table)
        {
            // Table names are prefixed with the schema and a dot when a schema is given.
            return schema is null ? table : schema + "." + table;
        }
    }

    /// <summary>
    ///     Whether the target holds the table or view, and when a column is given, the table holds that column.
    /// </summary>
    private static bool ExistsReferenced(DataModelProductSpecification target, string table, string? column)
    {
        // Tables are checked before views. A view satisfies the check only when no column is asked
        // for.
        var found = target.Tables.FirstOrDefault(t => t.Name == table);

        if (found is null)
        {
            return column is null && target.Views.Any(v => v.Name == table);
        }

        return column is null || found.Columns.Any(c => c.Name == column);
    }

    /// <summary>
    ///     Reads the current rows of every target table for which the source holds seed rows.
    /// </summary>
    private static void FillTargetRows(DataModelProductSpecification source, DataModelProductSpecification target, Func<string, IEnumerable<string>> query, string? schema)
    {
        // Only source tables that carry seed rows are read, and only when the target has the
        // table.
        foreach (var table in source.Tables.Where(t => t.Rows is { Values.Count: > 0 }))
        {
            var other = target.Tables.FirstOrDefault(c => c.Name == table.Name);
            if (other is null)
            {
                continue;
            }

            // Selects every column named in any seed row plus the key columns, without duplicates.
            // Columns the target table lacks are dropped so the query stays valid.
            var selectedColumns = table.Rows!.Values.SelectMany(c => c.Keys).Concat(table.Rows.KeyColumns).Distinct(StringComparer.Ordinal).Where(column => other.Columns.Any(c => c.Name == column)).ToList();
            // Columns whose database type is "blob" are passed separately to the query builder.
            var blobColumns = new HashSet<string>(other.Columns.Where(c => c.DatabaseDataType == "blob").Select(c => c.Name), StringComparer.Ordinal);

            var fetched = new TableRowsSpecification();
            // The key columns are copied from the seed so KeyText can identify the fetched rows
            // the same way.
            fetched.KeyColumns.AddRange(table.Rows.KeyColumns);

            foreach (var json in query(DataModelPostgreSqlStatements.GetRowsQuery(schema is null ? table.Name : schema + "." + table.Name, selectedColumns, blobColumns)))
            {
                // Each result string is expected to be a JSON array of row objects; anything else
                // is skipped.
                if (JsonNode.Parse(json) is not JsonArray rows)
                {
                    continue;
                }

                foreach (var row in rows.OfType<JsonObject>())
                {
                    var values = new Dictionary<string, object?>(StringComparer.Ordinal);

                    foreach (var property in row)
                    {
                        // JSON values are turned into native values, so SameValue compares like
                        // with like.
                        values[property.Key] = DataModelProjection.GetNativeValue(property.Value);
                    }

                    fetched.Values.Add(values);
                }
            }

            // The fetched rows replace whatever rows the target projection held.
            other.Rows = fetched;
        }
    }

    /// <summary>
    ///     Takes, for every sequence which the source has a value for, the value which the database has now.
    /// </summary>
    private static void FillSequenceValues(DataModelProductSpecification source, DataModelProductSpecification target, Func<string, IEnumerable<string>> query, string? schema)
    {
        // Only sequences with a recorded value in the source are looked up, and no query runs when
        // there are none.
        var recorded = new HashSet<string>(source.Sequences.Where(c => c.CurrentValue is not null).Select(c => c.Name), StringComparer.Ordinal);
        if (recorded.Count == 0)
        {
            return;
        }

        // Each result is expected to be a JSON object keyed by sequence name.
        foreach (var json in query(DataModelPostgreSqlStatements.GetSequenceValuesQuery(schema)))
        {
            if (JsonNode.Parse(json) is not JsonObject values)
            {
                continue;
            }

            foreach (var sequence in target.Sequences.Where(c => recorded.Contains(c.Name)))
            {
                // A name the object lacks gives null, and the projected value is kept.
                var value = values[sequence.Name];

                if (value is not null)
                {
                    // A native value that is not a decimal becomes null.
                    sequence.CurrentValue = DataModelProjection.GetNativeValue(value) as decimal?;
                }
            }
        }
    }

    /// <summary>
    ///     Marks the triggers of the target which are disabled in the database.
    /// </summary>
    private static void FillTriggers(DataModelProductSpecification target, Func<string, IEnumerable<string>> query, string? schema)
    {
        // The database is not queried when the target has no triggers.
        if (!target.Code.Any(c => c.Kind == "trigger"))
        {
            return;
        }

        foreach (var json in query(DataModelPostgreSqlStatements.GetDisabledTriggersQuery(schema)))
        {
            if (JsonNode.Parse(json) is not JsonArray triggers)
            {
                continue;
            }

            // Collects the disabled trigger names; entries that are not strings are dropped.
            var disabled = new HashSet<string>(triggers.Select(DataModelWriter.GetString).Where(c => c is not null).Select(c => c!), StringComparer.Ordinal);

            foreach (var trigger in target.Code.Where(c => c.Kind == "trigger" && disabled.Contains(c.Name)))
            {
                // Triggers are only ever marked disabled here, never re-enabled.
                trigger.Disabled = true;
            }
        }
    }

    /// <summary>
    ///     Whether the source column type is wider than the target column type.
    /// </summary>
    private static bool IsWider(ColumnSpecification column, ColumnSpecification otherColumn)
    {
        // Decides whether source is strictly wider than target. For the same type it checks length
        // or digits, otherwise the integer chain or an unconstrained number.
        var dataType = column.DatabaseDataType;
        var otherDataType = otherColumn.DatabaseDataType;

        if (dataType == otherDataType)
        {
            if (dataType == "varchar2" || dataType == "char")
            {
                // For varchar2 and char a source without a length is always wider. A source with a
                // length is wider only than a shorter limited target: varchar2(200) against
                // varchar2(100) is wider.
                if (column.MaximumLengthCharacters.HasValue)
                {
                    if (otherColumn.MaximumLengthCharacters.HasValue)
                    {
                        return column.MaximumLengthCharacters > otherColumn.MaximumLengthCharacters;
                    }

                    return false;
                }

                return true;
            }

            if (dataType == "number")
            {
                // An unconstrained source number is wider only than a constrained one; two
                // unconstrained numbers are not.
                if (!column.Precision.HasValue)
                {
                    return otherColumn.Precision.HasValue;
                }

                if (otherColumn.Precision.HasValue && column.Scale.GetValueOrDefault() >= otherColumn.Scale.GetValueOrDefault())
                {
                    // Neither the scale nor the integer digits may shrink. number(12,4) against
                    // number(10,2) keeps scale 4 ≥ 2 and digits 8 ≥ 8, so it is wider.
                    // number(10,4) against number(10,2) has 6 < 8 digits, so it is not.
                    return column.Precision - column.Scale.GetValueOrDefault() >= otherColumn.Precision - otherColumn.Scale.GetValueOrDefault();
                }

                return false;
            }

            return false;
        }

        // Positions in the widening chain; a type outside the chain gives −1.
        var position = Array.IndexOf(WideningChain, dataType);
        var otherPosition = Array.IndexOf(WideningChain, otherDataType);

        if (position >= 0 && otherPosition >= 0)
        {
            // Moving up the chain widens, for example int16 to int64; moving down is handled by
            // swapping the arguments.
            return position > otherPosition;
        }

        // An unconstrained number counts as wider than any type in the chain.
        if (dataType == "number" && !column.Precision.HasValue)
        {
            return otherPosition >= 0;
        }

        return false;
    }

    private static string Join(IEnumerable<string> values)
    {
        return string.Join(", ", values);
    }

    private static string Describe(ForeignKeySpecification foreignKey)
    {
        // Every part that makes two foreign keys different appears in this text, so equal text
        // means equal keys.
        return $"({Join(foreignKey.Columns)}) references {foreignKey.ReferencedTableName} ({Join(foreignKey.ReferencedColumns)}) on delete {foreignKey.OnDelete} on update {foreignKey.OnUpdate}";
    }

    private static string Describe(IndexSpecification index)
    {
        // Descending columns are marked inline, so a change in direction changes the description.
        var columns = Join(index.Columns.Select(c => index.DescendingColumns.Contains(c) ? c + " desc" : c));
        var text = (index.Unique ? "unique " : "") + "(" + columns + ")";

        if (index.IncludedColumns.Count > 0)
        {
            text = text + " include (" + Join(index.IncludedColumns) + ")";
        }

        if (!string.IsNullOrEmpty(index.Predicate))
        {
            // The predicate is normalised so formatting alone does not make two indexes differ.
            text = text + " where " + DataModelSqlText.Normalise(index.Predicate);
        }

        return text;
    }

    private static string Describe(Dictionary<string, object?> row)
    {
        // Columns are sorted by name, so two rows with the same values describe alike whatever
        // their key order.
        return string.Join(", ", row.OrderBy(c => c.Key, StringComparer.Ordinal).Select(c => c.Key + "=" + DataModelPostgreSqlStatements.ValueText(c.Value)));
    }

    /// <summary>
    ///     Returns the name of every object which a change set of the product creates, with the code of that change set.
    /// </summary>
    private static IEnumerable<(string ObjectName, string ChangeSet)> GetChangeSetByObject(DataModelProductSpecification product)
    {
        foreach (var changeSet in product.ChangeSets)
        {
            // A change set without a code is recorded with an empty code.
            var code = DataModelWriter.GetString(changeSet["code"]) ?? "";

            // Change sets without steps, and steps without creates, contribute nothing.
            foreach (var step in (changeSet["steps"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
            {
                foreach (var create in (step["creates"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                {
                    var name = DataModelWriter.GetString(create["name"]);
                    if (name is null)
                    {
                        continue;
                    }

                    // Placeholders in the name are replaced with the product's parameter whose
                    // name is the first group. Unknown placeholders stay as written.
                    yield return (DataModelFormat.PlaceholderPattern.Replace(name, match => product.Parameters.TryGetValue(match.Groups[1].Value, out var value) ? value : match.Value), code);
                }
            }
        }
    }
}
