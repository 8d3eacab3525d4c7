/*
 * Holds an ordered list of DatabaseColumn definitions and offers name lookups, with optional alias
 * handling, plus list-style editing. Add and AddRange keep CanHaveAllNullValues as a running AND
 * of each added column's NullableDefaulted, and Add also rejects null columns and columns without
 * a name; Insert, RemoveAt and the indexer setter write to the list directly. Name lookups come in
 * an Unsafe form that returns null and a Safe form that throws a ValidationException naming a
 * close alternative, and the position getters go through the Safe form. Members without owner and
 * options parameters take them from static per-member state. ToDatabaseColumnDefinitionCollection
 * copies the list into a DatabaseColumnDefinitionCollection, appending underscores to make
 * repeated names distinct.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data;

using System.Collections;

public sealed class SqlColumnDefinitionCollection : IColumnDefinitionCollection
{
    /// <summary>
    /// Static owner and options pairs like this one stand in for caller context in members whose
    /// signatures take none, such as Add(item), the indexer, Contains and Remove.
    /// </summary>
    private static readonly GlobalState globalStateAdd = GlobalState.ForMethod("Add");
    /// <summary>
    /// The backing list; it is replaced on Clear, so anything holding the old list or an old
    /// wrapper stops seeing later changes.
    /// </summary>
    private List<DatabaseColumn> fields;
    /// <summary>
    /// Lazily built read-only view over fields; it must be reset whenever fields is replaced.
    /// </summary>
    private IReadOnlyList<DatabaseColumn> fieldsReadOnly;
    /// <summary>
    /// Empty until eoAddOrDefault first runs; it is passed by ref so the helper can store into this
    /// shared static slot.
    /// </summary>
    private static ExecutionOptions eoAdd;

    /// <summary>
    /// Starts true and can only go from true to false, because its only writers AND the current
    /// value with new columns' NullableDefaulted.
    /// </summary>
    private bool _canHaveAllNullValues = true;
    private static readonly GlobalState globalStateThisIndex = GlobalState.ForProperty("this");
    private static ExecutionOptions eoThisIndex;
    private static readonly GlobalState globalStateContains = GlobalState.ForMethod("Contains");
    private static ExecutionOptions eoContains;
    private static readonly GlobalState globalStateRemove = GlobalState.ForMethod("Remove");
    private static ExecutionOptions eoRemove;

    /// <summary>
    /// MemberNotNull lets the compiler treat fields as set in every constructor that reaches this
    /// method.
    /// </summary>
    [MemberNotNull(nameof(fields))]
    private void clear(int initialCapacity)
    {
        fields = new List<DatabaseColumn>(initialCapacity);
    }

    public SqlColumnDefinitionCollection():
        this(0)
    {
    }

    public SqlColumnDefinitionCollection(int capacity)
    {
        clear(capacity);
    }

    /// <summary>
    /// A null collection gives an empty instance. Otherwise the collection goes to AddRange, which
    /// takes its bulk path because the list is still empty.
    /// </summary>
    public SqlColumnDefinitionCollection(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<DatabaseColumn>? collection)
        : this(0)
    {
        if (collection != null)
        {
            AddRange(owner, executionOptions, collection);
        }
    }

    public List<ColumnSpecification> GetColumnSpecifications(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Projects each column in list order into a new list, so later changes to this collection
        // do not alter the result.
        return fields.Select(c => c.GetColumnSpecification(owner, executionOptions)).ToList();
    }

    /// <summary>
    /// AsReadOnly wraps the list rather than copying it, so Add, Insert and Remove stay visible
    /// through the cached view until Clear replaces the list.
    /// </summary>
    public IReadOnlyList<DatabaseColumn> Fields => fieldsReadOnly ?? (fieldsReadOnly = fields.AsReadOnly());

    private static ExecutionOptions eoAddOrDefault => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(globalStateAdd, ref eoAdd, "ExecutionOptionsAdd");

    public void Add(DatabaseColumn item)
    {
        // Uses the static Add context, because ICollection-style callers supply no owner or
        // options.
        Add(globalStateAdd, eoAddOrDefault, item);
    }

    public void Add(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn item)
    {
        // Checked before the name test, because reading NameWithSourceAlias on null would throw a
        // NullReferenceException instead of the coded exception.
        if (item is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendcr036", "Database column missing.");
        }

        if (string.IsNullOrEmpty(item.NameWithSourceAlias))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendcr037", "Column name missing.");
        }

        fields.Add(item);

        // Example: a collection at true receives a column whose NullableDefaulted is false; the
        // flag becomes false and stays false for all later adds.
        CanHaveAllNullValues = CanHaveAllNullValues && item.NullableDefaulted;
    }

    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Added for compatibility with public interfaces.")]
    public void Add(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        string columnName,
        string dotnetDataType,
        string databaseDataType,
        int? maximumLengthCharacters = null,
        bool fetchByDefault = false,
        string? documentation = null,
        string? example = null,
        string? displayControl = null,
        short? precision = null,
        short? scale = null,
        string? labelSingular = null,
        string? labelPlural = null,
        string? labelSingularPrefix = null,
        string? labelSingularPostfix = null,
        string? labelPluralPrefix = null,
        string? labelPluralPostfix = null,
        bool? nullable = null,
        bool derivedValue = false,
        bool influencesInsert = false,
        bool userChangeable = false,
        string? labelHeading = null,
        int? displayOrder = null,
        int? displayLengthAverage = null,
        int? displayLengthSD = null,
        bool displayInFilter = false,
        bool displayInLOV = false,
        bool displayInRecord = false,
        bool displayInResults = false,
        bool checkSpelling = false,
        bool canFilterServerSide = false,
        int minimumLengthCharacters = 0,
        TextPadding minimumLengthPadding = TextPadding.Left,
        string? sourcePath = null,
        string? origin = null,
        string? filterName = null)
    {
        // Builds the column from the loose values and sends it through Add(owner, options, item),
        // so the name check and the CanHaveAllNullValues update apply here too.
        var newColumn =
            new DatabaseColumn(
                owner,
                executionOptions,
                position,
                columnName,
                dotnetDataType,
                databaseDataType,
                maximumLengthCharacters,
                fetchByDefault,
                documentation,
                example,
                displayControl,
                precision,
                scale,
                labelSingular,
                labelPlural,
                labelSingularPrefix,
                labelSingularPostfix,
                labelPluralPrefix,
                labelPluralPostfix,
                nullable,
                derivedValue,
                influencesInsert,
                userChangeable,
                labelHeading,
                displayOrder,
                displayLengthAverage,
                displayLengthSD,
                displayInFilter,
                displayInLOV,
                displayInRecord,
                displayInResults,
                checkSpelling,
                canFilterServerSide,
                minimumLengthCharacters,
                minimumLengthPadding,
                sourcePath,
                origin,
                filterName);

        Add(owner, executionOptions, newColumn);
    }
    public void AddRange(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<DatabaseColumn> collection)
    {
        if (collection is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendcr038", "The collection to be added must be specified.");
        }

        // Optimize for 'columns'.
        if (!this.Any())
        {
            // Only taken when this collection is empty. The input is materialised once, so the
            // append and the All check read the same items, and it is added in one call without
            // the per-item checks that Add runs. A non-empty collection takes the loop below,
            // where every item goes through Add.
            var databaseColumns = collection.ToArray();

            fields.AddRange(databaseColumns);
            // All returns true for an empty input, so adding nothing leaves the flag unchanged.
            CanHaveAllNullValues = CanHaveAllNullValues && databaseColumns.All(c => c.NullableDefaulted);
        }
        else
        {
            foreach (var c in collection)
            {
                Add(owner, executionOptions, c);
            }
        }
    }

    public int Count => fields.Count;

    public bool CanHaveAllNullValues
    {
        // Only Add and AddRange change this value; Insert, the indexer setter, Remove and Clear
        // leave it as it is.
        get => _canHaveAllNullValues;
        private set => _canHaveAllNullValues = value;
    }

    public int GetPositionByColumnNameSafe(GlobalState owner, ExecutionOptions executionOptions, string columnName)
    {
        // Any exception from the lookup gets the requested name attached to its Data dictionary,
        // and throw; keeps the original stack trace.
        try
        {
            // Passing true routes to GetDatabaseColumnDefinitionByColumnNameSafe, which throws a
            // ValidationException when no column matches.
            var databaseColumnDefinition = GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, columnName, true);

            if (databaseColumnDefinition != null)
            {
                return databaseColumnDefinition.Position;
            }

            var allAlternatives = fields.Select(c => c.NameWithSourceAlias).ToArray();
            var bestAlternative = columnName.GetSimilarAlternatives(
                owner,
                executionOptions,
                allAlternatives);

            throw new ValidationException(
                owner,
                executionOptions,
                "itgendcr039",
                TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dcr007_user_message_par1").FormatSafe(columnName),
                !string.IsNullOrEmpty(bestAlternative) ? TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1").FormatSafe(bestAlternative) : null);
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-column-definition-collection-get-index-column-name", columnName);
            throw;
        }
    }

    public int GetPositionByColumnNameUnchecked(GlobalState owner, ExecutionOptions executionOptions, string columnName)
    {
        // Passing true routes to the Safe lookup, which throws a ValidationException on a miss
        // rather than returning null.
        var databaseColumnDefinition = GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, columnName, true);

        if (databaseColumnDefinition != null)
        {
            return databaseColumnDefinition.Position;
        }

        // Unchecked, so strange result.
        return -1;
    }

    /// <summary>
    /// Returns null when nothing matches, unless <paramref name="throwIfNotExists"/> is set, as
    /// <see cref="GetDatabaseColumnDefinitionByColumnNameSafe"/> does.
    /// </summary>
    public DatabaseColumn? GetDatabaseColumnDefinitionByColumnNameUnsafe(GlobalState owner, ExecutionOptions executionOptions, string columnName, bool throwIfNotExists, bool aliasMustMatch = true)
    {
        // Picks between the throwing Safe lookup and the four-argument Unsafe overload, which
        // returns null on a miss. With four arguments that overload is chosen over this one, so
        // there is no recursion.
        return throwIfNotExists
            ? GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, columnName, aliasMustMatch)
            : GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, columnName, aliasMustMatch);
    }

    public DatabaseColumn? GetDatabaseColumnDefinitionByColumnNameUnsafe(GlobalState owner, ExecutionOptions executionOptions, string columnName, bool aliasMustMatch = true)
    {
        // Null and empty names both throw here, before any matching is tried.
        if (string.IsNullOrEmpty(columnName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendcr033", "Missing column name to retrieve definition for.");
        }

        DatabaseColumn? databaseColumn;

        if (aliasMustMatch)
        {
            // With aliasMustMatch set, the whole input is compared to Name. For example,
            // "o.Amount" only matches a column whose Name is literally "o.Amount".
            databaseColumn = fields.FirstOrDefault(c => SqlUtility.ColumnNameComparer.Equals(c.Name, columnName));
        }
        else
        {
            string? columnNameWithoutAlias;
            string? alias;

            // Is it dotted?
            if (columnName.IndexOf('.') > 0)
            {
                // A dot at index 0, as in ".Amount", fails the test above and is matched whole as
                // a name. For "o.Amount" this gives alias "o" and name "Amount".
                var parts = columnName.Split('.');

                // Only one dot supported.
                if (parts.Length == 2)
                {
                    // Only the two-part form splits. For "a.b.c", Split gives three parts and the
                    // else branch keeps the whole string as the name with no alias.
                    alias = parts[0];
                    columnNameWithoutAlias = parts[1];
                }
                else
                {
                    alias = null;
                    columnNameWithoutAlias = columnName;
                }
            }
            else
            {
                alias = null;
                columnNameWithoutAlias = columnName;
            }

            // The first column in list order wins. Without an alias any column with that Name
            // matches, whatever its SourceAlias. With alias "o", a column with Name "Amount" and
            // SourceAlias "o" matches, but one with SourceAlias "c" does not.
            databaseColumn = fields
                .FirstOrDefault(
                    c =>
                        SqlUtility.ColumnNameComparer.Equals(c.Name, columnNameWithoutAlias)
                        && (alias == null
                            || SqlUtility.ColumnNameComparer.Equals(c.SourceAlias, alias)
                           )
                );
        }

        return databaseColumn;
    }

    public DatabaseColumn? GetDatabaseColumnDefinitionByColumnNameSafe(GlobalState owner, ExecutionOptions executionOptions, string columnName, bool aliasMustMatch = true)
    {
        // Same matching as the Unsafe overload; the difference is the ValidationException thrown
        // on a miss.
        if (string.IsNullOrEmpty(columnName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendcr034", "Missing column name to retrieve definition for.");
        }

        DatabaseColumn? databaseColumn;
        if (aliasMustMatch)
        {
            databaseColumn = fields.FirstOrDefault(c => SqlUtility.ColumnNameComparer.Equals(c.Name, columnName));
        }
        else
        {
            string columnNameWithoutAlias;
            string? alias;

            // Is it dotted?
            if (columnName.IndexOf('.') > 0)
            {
                var parts = columnName.Split('.');

                // Only one dot supported.
                if (parts.Length == 2)
                {
                    alias = parts[0];
                    columnNameWithoutAlias = parts[1];
                }
                else
                {
                    alias = null;
                    columnNameWithoutAlias = columnName;
                }
            }
            else
            {
                alias = null;
                columnNameWithoutAlias = columnName;
            }

            databaseColumn = fields
                .FirstOrDefault(
                    c =>
                        SqlUtility.ColumnNameComparer.Equals(c.Name, columnNameWithoutAlias)
                        && (alias == null
                            || SqlUtility.ColumnNameComparer.Equals(c.SourceAlias, alias)
                           )
                );
        }

        if (databaseColumn is null)
        {
            // The candidate names include the source alias, so the suggested alternative is shown
            // in the same alias.name form.
            var allNames = fields.Select(c => c.NameWithSourceAlias).ToArray();
            var numberOfColumns = allNames.Length;
            var bestAlternative = columnName.GetSimilarAlternatives(
                owner,
                executionOptions,
                allNames);
            // The user message is formatted with the requested name and the column count. The tip
            // argument is null when no similar alternative is found.
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendcr035",
                TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dcr011_user_message_par2").FormatSafe(columnName, numberOfColumns),
                !string.IsNullOrEmpty(bestAlternative) ? TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1").FormatSafe(bestAlternative) : null);
        }

        return databaseColumn;
    }

    public override string ToString()
    {
        // Builds entries in the form "Name (DotnetDataType, Nullable)", joined by ", ", in list
        // order. An empty collection gives an empty string.
        var stringBuilder = new StringBuilder(512);
        bool first = true;

        foreach (var f in fields)
        {
            if (first)
            {
                first = false;
            }
            else
            {
                stringBuilder.Append(", ");
            }

            stringBuilder.AppendFormat("{0} ({1}, {2})", f.Name, f.DotnetDataType, f.Nullable);
        }

        return stringBuilder.ToString();
    }

    private static ExecutionOptions eoThisIndexOrDefault => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(globalStateThisIndex, ref eoThisIndex, "ExecutionOptionsThisIndex");

    public DatabaseColumn this[int index]
    {
        get
        {
            try
            {
                // An out-of-range index rethrows the list's ArgumentOutOfRangeException with the
                // index, the count and the ToString text added to its Data.
                return fields[index];
            }
            catch (ArgumentOutOfRangeException ex)
            {
                ex.Data.AddOrKeepUntyped(globalStateThisIndex, eoThisIndexOrDefault, "draritix-data-column-definition-collection-get-this-index", index);
                ex.Data.AddOrKeepUntyped(globalStateThisIndex, eoThisIndexOrDefault, "draritix-data-column-definition-collection-get-this-fields", fields.Count);
                ex.Data.AddOrKeepUntyped(globalStateThisIndex, eoThisIndexOrDefault, "draritix-data-column-definition-collection-get-this-string", ToString());
                throw;
            }
        }

        set
        {
            try
            {
                // Replaces the entry in place; the new column is not validated and
                // CanHaveAllNullValues is not updated.
                fields[index] = value;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                ex.Data.AddOrKeepUntyped(globalStateThisIndex, eoThisIndexOrDefault, "draritix-data-column-definition-collection-set-this-index", index);
                ex.Data.AddOrKeepUntyped(globalStateThisIndex, eoThisIndexOrDefault, "draritix-data-column-definition-collection-set-this-fields", fields.Count);
                ex.Data.AddOrKeepUntyped(globalStateThisIndex, eoThisIndexOrDefault, "draritix-data-column-definition-collection-get-this-string", ToString());
                throw;
            }
        }
    }

    public int Capacity
    {
        get => fields.Capacity;
        // List semantics apply: a value below Count throws ArgumentOutOfRangeException.
        set => fields.Capacity = value;
    }

    public bool IsReadOnly => false;

    public void RenumberPositions(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Positions become 0 to Count-1 in the current list order. For example, after RemoveAt(1)
        // on columns at 0, 1 and 2, the remaining two become 0 and 1.
        var i = 0;

        foreach (var f in fields)
        {
            f.Position = i++;
        }
    }

    public IEnumerator<DatabaseColumn> GetEnumerator()
    {
        return fields.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return fields.GetEnumerator();
    }

    public void Clear()
    {
        // A new list replaces the old one, and the cached Fields wrapper is rebuilt over it.
        clear(0);
        // Without this reset, Fields would keep wrapping the discarded list.
        fieldsReadOnly = null;
    }

    private static ExecutionOptions eoContainsOrDefault => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(globalStateContains, ref eoContains, "ExecutionOptionsContains");

    public bool Contains(DatabaseColumn item)
    {
        if (item is null)
        {
            throw new DraritixSystemException(globalStateContains, eoContainsOrDefault, "itgendcr040", "Missing item.");
        }

        // Only a null Name is rejected here, while Remove also rejects an empty one.
        if (item.Name is null)
        {
            throw new DraritixSystemException(globalStateContains, eoContainsOrDefault, "itgendcr041", "Missing item name.");
        }

        // Uses plain string equality on NameWithSourceAlias, not SqlUtility.ColumnNameComparer as
        // the lookups do, so two names that the lookups treat as equal can still fail to match
        // here.
        return fields.Any(c => c.NameWithSourceAlias == item.NameWithSourceAlias);
    }

    public void CopyTo(DatabaseColumn[] array, int arrayIndex)
    {
        // Writes Count entries starting at arrayIndex. If the array has too few slots past
        // arrayIndex, the array write throws an IndexOutOfRangeException after the earlier slots
        // have been filled.
        int i = arrayIndex;
        foreach (var item in fields)
        {
            array[i] = item;
            i++;
        }
    }

    private static ExecutionOptions eoRemoveOrDefault => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(globalStateRemove, ref eoRemove, "ExecutionOptionsRemove");

    public bool Remove(DatabaseColumn item)
    {
        if (item is null)
        {
            throw new DraritixSystemException(globalStateRemove, eoRemoveOrDefault, "itgendcr042", "Missing item.");
        }

        if (string.IsNullOrEmpty(item.Name))
        {
            throw new DraritixSystemException(globalStateRemove, eoRemoveOrDefault, "itgendcr043", "Missing item name.");
        }

        // Removes the first entry that List.Remove finds equal to item, and returns false when
        // there is none.
        return fields.Remove(item);
    }

    public int IndexOf(DatabaseColumn item)
    {
        return fields.IndexOf(item);
    }

    public void Insert(int index, DatabaseColumn item)
    {
        // Like the indexer setter, this bypasses the checks in Add and leaves Position values as
        // they are; RenumberPositions can realign them.
        fields.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        fields.RemoveAt(index);
    }

    public DatabaseColumnDefinitionCollection ToDatabaseColumnDefinitionCollection(GlobalState owner, ExecutionOptions executionOptions)
    {
        var collection = new DatabaseColumn[fields.Count];
        var ci = (int)0;

        // Groups columns whose names are equal under SqlUtility.ColumnNameComparer. Reversing each
        // group lets the last occurrence in list order keep its name, while earlier ones are
        // cloned with underscores appended.
        foreach (var sameNameEnumerable in fields.GroupBy(c => c.Name, SqlUtility.ColumnNameComparer))
        {
            var sameNameIndex = (int)0;

            foreach (var databaseColumn in sameNameEnumerable.Reverse())
            {
                DatabaseColumn currentColumn;

                if (sameNameIndex > 0)
                {
                    var prefixedColumnName = databaseColumn.Name;
                    // PadRight to Length + sameNameIndex appends sameNameIndex underscores. For
                    // three "Id" columns at positions 0, 3 and 5: 5 stays "Id", 3 becomes "Id_", 0
                    // becomes "Id__".
                    currentColumn = databaseColumn.Clone(owner, executionOptions, databaseColumn.Name.PadRight(databaseColumn.Name.Length + sameNameIndex, '_'));
                    DraritixTrace.WriteLine(owner, executionOptions, $"End result prefixing field '{prefixedColumnName}' is '{currentColumn.Name}' (occurrence {sameNameIndex:N0}).", "itgenfrt007", LoggingLevel.Debug, parameter1: sameNameIndex);
                }
                else
                {
                    currentColumn = databaseColumn;
                }

                // ci runs across all groups, so every slot of the array gets exactly one column.
                collection[ci] = currentColumn;

                sameNameIndex++;
                ci++;
            }
        }

        // Grouping scrambled the order, so sorting by Position restores it. Array.Sort is not
        // stable, so columns with equal Positions may come out in any order.
        Array.Sort(collection, (c, d) => Comparer<int>.Default.Compare(c.Position, d.Position));
        return new DatabaseColumnDefinitionCollection(owner, executionOptions, collection);
    }
}
