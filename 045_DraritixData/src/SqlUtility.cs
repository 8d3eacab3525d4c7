using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// SQL helpers shared by the engine and the providers: how column names and values compare, the checks of a row
/// against the definitions of its columns, client-side filtering, LIKE matching and the recognition and splitting of
/// SQL statement texts.
/// </summary>
public static class SqlUtility
{
    /// <summary>
    /// How a value at a position that no column defines is handled by <see cref="CheckRow(GlobalState, ExecutionOptions, SqlExecutionStep, IProviderManager, ISparseArray, IList{DatabaseColumn}, long, ObjectDefinition, string, bool, string, string, string, Rst004Mode, bool, bool, bool, bool, bool, bool)"/>
    /// (check itgenrst004).
    /// </summary>
    public enum Rst004Mode
    {
        /// <summary>
        /// The value is reported as a warning and the row is accepted.
        /// </summary>
        Default,

        /// <summary>
        /// The row is refused.
        /// </summary>
        Strict,

        /// <summary>
        /// The row is refused.
        /// </summary>
        Error,

        /// <summary>
        /// The row is refused.
        /// </summary>
        Raise,

        /// <summary>
        /// The row, which is to be written, is refused.
        /// </summary>
        WriteOrThrow,

        /// <summary>
        /// The row is refused: every value must have a column.
        /// </summary>
        ValuesMustBeInColumnDefinition,

        /// <summary>
        /// The value is only reported together with a missing mandatory value (check itgenrst002) of the same row; a
        /// row without one is accepted.
        /// </summary>
        NoRst004IfAlsoNoRst002
    }

    /// <summary>
    /// Comparison of column names: SQL column names do not depend on case.
    /// </summary>
    public static StringComparison ColumnNameComparison => StringComparison.OrdinalIgnoreCase;

    /// <summary>
    /// Comparer of column names, also of function, package and other SQL names: case does not matter.
    /// </summary>
    public static StringComparer ColumnNameComparer { get; } = StringComparer.OrdinalIgnoreCase;

    /// <summary>
    /// Comparer of values as SQL compares them: null sorts first, numbers compare across types and text compares case
    /// sensitive.
    /// </summary>
    public static GenericDataComparer ValueComparer => GenericDataComparer.CaseSensitiveVariant;

    /// <summary>
    /// The wildcards of a LIKE pattern: '%' for any number of characters and '_' for one character.
    /// </summary>
    public static readonly char[] LIKE_SPECIAL_CHARACTERS = { '%', '_' };

    #region Row checks

    /// <summary>
    /// Checks a row against the columns of an object definition; see the overload with the fields.
    /// </summary>
    public static void CheckRow(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ISparseArray row, ObjectDefinition objectDefinition, long rowNumber, string origin, bool checkMandatory, string action, string tableName, string messageCode, Rst004Mode rst004Mode = Rst004Mode.Default)
    {
        CheckRow(owner, executionOptions, sqlExecutionStep, manager, row, objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep), rowNumber, objectDefinition, origin, checkMandatory, action, tableName, messageCode, rst004Mode);
    }

    /// <summary>
    /// Checks a row against the definitions of its columns. A value must be of the .NET type of its column, or of a
    /// type that <see cref="DotnetDataType.IsAllowedCombination"/> accepts for it (check itgenrst003); a value at a
    /// position without a column is handled as <paramref name="rst004Mode"/> says (check itgenrst004); with
    /// <paramref name="checkMandatory"/> a column that is not nullable must hold a value (check itgenrst002). A check can be
    /// switched off by its message code (<see cref="LicenseUtility.IsCheckNeeded"/>).
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Step of the statement.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="row">Row to check; null is accepted.</param>
    /// <param name="fields">Columns of the row, by position.</param>
    /// <param name="rowNumber">Number of the row, for the messages.</param>
    /// <param name="objectDefinition">Object the row belongs to; its name is used when no table name is given.</param>
    /// <param name="origin">Where the row comes from, such as the statement, for the messages.</param>
    /// <param name="checkMandatory">Whether columns that are not nullable must hold a value; on an update only the positions
    /// written are checked.</param>
    /// <param name="action">What is done with the row, such as insert or select.</param>
    /// <param name="tableName">Name of the table for the messages.</param>
    /// <param name="messageCode">Message code of the caller, added to a failure.</param>
    /// <param name="rst004Mode">How a value without a column is handled.</param>
    /// <param name="checkMaximumLength">Whether text may not be longer than the maximum length of its column (check itgenrst005).</param>
    /// <param name="checkPrecisionAndScale">Whether a number may not have more digits than the precision and scale of its
    /// column allow (check itgenrst006).</param>
    /// <param name="checkPrimaryKey">Whether the primary key of the object definition must hold a value (check itgenrst007).</param>
    /// <param name="repairAllowedCombinations">Whether a value of a type that is accepted for its column is converted in the row to the
    /// type of the column.</param>
    /// <param name="traceOnly">Whether a failure is written as a warning instead of refusing the row.</param>
    /// <param name="convertToColumnType">Whether every value of another type than its column is converted in the row to the type
    /// of the column; only a value that can not be converted fails.</param>
    public static void CheckRow(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ISparseArray row, IList<DatabaseColumn> fields, long rowNumber, ObjectDefinition objectDefinition, string origin = null, bool checkMandatory = false, string action = null, string tableName = null, string messageCode = null, Rst004Mode rst004Mode = Rst004Mode.Default, bool checkMaximumLength = false, bool checkPrecisionAndScale = false, bool checkPrimaryKey = false, bool repairAllowedCombinations = false, bool traceOnly = false, bool convertToColumnType = false)
    {
        if (row == null || fields == null)
        {
            return;
        }

        var columns = GetColumnsByPosition(fields);

        CheckRow(owner, executionOptions, row, columns, rowNumber, objectDefinition, origin, checkMandatory, action, tableName ?? objectDefinition?.TableName, messageCode, rst004Mode, checkMaximumLength, checkPrecisionAndScale, checkPrimaryKey, repairAllowedCombinations, traceOnly, convertToColumnType);
    }

    /// <summary>
    /// Checks every row of a result set as <see cref="CheckRow(GlobalState, ExecutionOptions, SqlExecutionStep, IProviderManager, ISparseArray, IList{DatabaseColumn}, long, ObjectDefinition, string, bool, string, string, string, Rst004Mode, bool, bool, bool, bool, bool, bool)"/>
    /// does, against the given fields or else the fields of the result set; the row number is the position in the result set.
    /// </summary>
    public static void CheckRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ResultSet resultSet, IList<DatabaseColumn> fields, ObjectDefinition objectDefinition, bool checkMandatory, string action, string tableName, string messageCode, Rst004Mode rst004Mode = Rst004Mode.Default, bool checkMaximumLength = false, bool checkPrecisionAndScale = false, bool checkPrimaryKey = false, bool repairAllowedCombinations = false)
    {
        if (resultSet?.Data == null)
        {
            return;
        }

        var columns = GetColumnsByPosition(fields ?? resultSet.Fields ?? (IList<DatabaseColumn>)objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep));

        if (columns == null)
        {
            return;
        }

        string table = tableName ?? objectDefinition?.TableName;

        for (int rowNumber = 0; rowNumber < resultSet.Data.Count; rowNumber++)
        {
            CheckRow(owner, executionOptions, resultSet.Data[rowNumber], columns, rowNumber, objectDefinition, resultSet.OriginCode, checkMandatory, action, table, messageCode, rst004Mode, checkMaximumLength, checkPrecisionAndScale, checkPrimaryKey, repairAllowedCombinations, false, false);
        }
    }

    private static Dictionary<int, DatabaseColumn> GetColumnsByPosition(IList<DatabaseColumn> fields)
    {
        if (fields == null)
        {
            return null;
        }

        var result = new Dictionary<int, DatabaseColumn>(fields.Count);

        for (int i = 0; i < fields.Count; i++)
        {
            var column = fields[i];

            if (column != null)
            {
                result.TryAdd(column.Position, column);
            }
        }

        return result;
    }

    private static void CheckRow(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row, Dictionary<int, DatabaseColumn> columns, long rowNumber, ObjectDefinition objectDefinition, string origin, bool checkMandatory, string action, string tableName, string messageCode, Rst004Mode rst004Mode, bool checkMaximumLength, bool checkPrecisionAndScale, bool checkPrimaryKey, bool repairAllowedCombinations, bool traceOnly, bool convertToColumnType)
    {
        if (row == null)
        {
            return;
        }

        string where = $"row {rowNumber + 1:N0}" + (string.IsNullOrEmpty(tableName) ? string.Empty : $" of '{tableName}'") + (string.IsNullOrEmpty(action) ? string.Empty : $" ({action})");

        void Fail(string checkCode, string message)
        {
            if (!LicenseUtility.IsCheckNeeded(owner, executionOptions, checkCode))
            {
                return;
            }

            if (traceOnly)
            {
                DraritixTrace.WriteLine(owner, executionOptions, message, checkCode, LoggingLevel.Warning, tableName: tableName, parameter1: messageCode, parameter2: origin);
                return;
            }

            throw new DraritixSqlException(owner, executionOptions, checkCode, message, naturalKey: origin, tableName: tableName, parameter1: messageCode, parameter2: action, parameter3: rowNumber.ToString(CultureInfo.InvariantCulture));
        }

        bool missingMandatory = false;

        if (checkMandatory)
        {
            bool isUpdate = string.Equals(action, "update", StringComparison.OrdinalIgnoreCase);
            var used = isUpdate ? new HashSet<int>(row.GetUsedPositions()) : null;

            foreach (var column in columns.Values)
            {
                if (column.Nullable == false
                    && (used == null || used.Contains(column.Position))
                    && (column.Position >= row.Length || row[column.Position] == null))
                {
                    missingMandatory = true;
                    Fail("itgenrst002", $"Column '{column.Name}' requires a value in {where}.");
                }
            }
        }

        List<int> positionsWithoutColumn = null;

        foreach (int position in row.GetUsedPositions().ToList())
        {
            object value = row[position];

            if (!columns.TryGetValue(position, out var column))
            {
                if (value != null)
                {
                    (positionsWithoutColumn ??= new List<int>()).Add(position);
                }

                continue;
            }

            if (value == null)
            {
                continue;
            }

            string dotnetDataType = column.DotnetDataType;

            if (!string.IsNullOrEmpty(dotnetDataType) && dotnetDataType != DotnetDataType.Object && DotnetDataType.Exists(dotnetDataType))
            {
                Type columnType = DotnetDataType.GetType(owner, executionOptions, dotnetDataType, false);
                Type valueType = value.GetType();

                if (columnType != null && valueType != columnType && !columnType.IsAssignableFrom(valueType))
                {
                    bool allowed = DotnetDataType.IsAllowedCombination(owner, executionOptions, dotnetDataType, valueType.Name);

                    if ((allowed && repairAllowedCombinations) || convertToColumnType)
                    {
                        try
                        {
                            value = DataUtility.ConvertTo(owner, executionOptions, columnType, value);
                            row[position] = value;
                            allowed = true;
                        }
                        catch (Exception ex) when (convertToColumnType && ex is FormatException or InvalidCastException or OverflowException or ValidationException)
                        {
                            allowed = false;
                        }
                    }

                    if (!allowed)
                    {
                        Fail("itgenrst003", $"Value of type {valueType.Name} does not fit column '{column.Name}' of type {dotnetDataType} in {where}.");
                    }
                }
            }

            if (checkMaximumLength && column.MaximumLengthCharacters is int maximumLength && maximumLength > 0 && value is string text && text.Length > maximumLength)
            {
                Fail("itgenrst005", $"Text of {text.Length:N0} characters is longer than the maximum of {maximumLength:N0} of column '{column.Name}' in {where}.");
            }

            if (checkPrecisionAndScale && column.Precision is int precision && value is decimal or int or long or short)
            {
                decimal number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                int scale = column.Scale ?? 0;

                if (Math.Round(number, scale) != number || Math.Truncate(Math.Abs(number)).ToString(CultureInfo.InvariantCulture).TrimStart('0').Length > precision - scale)
                {
                    Fail("itgenrst006", $"Number {number.ToString(CultureInfo.InvariantCulture)} does not fit precision {precision} and scale {scale} of column '{column.Name}' in {where}.");
                }
            }
        }

        if (positionsWithoutColumn != null && (rst004Mode != Rst004Mode.NoRst004IfAlsoNoRst002 || missingMandatory))
        {
            string message = $"Value at position {string.Join(", ", positionsWithoutColumn.Select(p => p.ToString(CultureInfo.InvariantCulture)))} has no column in {where}.";

            if (rst004Mode == Rst004Mode.Default)
            {
                if (LicenseUtility.IsCheckNeeded(owner, executionOptions, "itgenrst004"))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, message, "itgenrst004", LoggingLevel.Warning, tableName: tableName, parameter1: messageCode);
                }
            }
            else
            {
                Fail("itgenrst004", message);
            }
        }

        if (checkPrimaryKey && !string.IsNullOrEmpty(objectDefinition?.PrimaryKeyField))
        {
            var primaryKey = columns.Values.FirstOrDefault(c => ColumnNameComparer.Equals(c.Name, objectDefinition.PrimaryKeyField));

            if (primaryKey != null && (primaryKey.Position >= row.Length || row[primaryKey.Position] == null))
            {
                Fail("itgenrst007", $"Primary key '{primaryKey.Name}' has no value in {where}.");
            }
        }
    }

    #endregion

    #region Client-side filtering

    /// <summary>
    /// The rows of a result set that satisfy the filters of the query object; the rows themselves are returned.
    /// </summary>
    public static List<ISparseArray> ClientSideFilterResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, ResultSet resultSet, QueryObject queryObject)
    {
        if (resultSet?.Data == null)
        {
            return resultSet?.Data;
        }

        return ClientSideFilterData(owner, executionOptions, manager, null, resultSet.Data, null, resultSet.Fields, resultSet.Fields, queryObject, true);
    }

    /// <summary>
    /// The partitions of a streamed result set, each streaming only the rows that satisfy the filters of the query
    /// object; the rows are filtered while they are read. Filters on sub-queries can not be evaluated here and are
    /// taken as satisfied.
    /// </summary>
    public static PartitionData[] ClientSideFilterResultSet(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, YieldedResultSet resultSet, QueryObject queryObject)
    {
        if (resultSet?.Data == null || queryObject?.HasAnyFilter != true)
        {
            return resultSet?.Data;
        }

        var positions = new Dictionary<string, int>(ColumnNameComparer);

        foreach (var field in (IEnumerable<DatabaseColumn>)resultSet.Fields ?? Array.Empty<DatabaseColumn>())
        {
            positions.TryAdd(field.Name, field.Position);
        }

        foreach (PartitionData partition in resultSet.Data)
        {
            if (partition?.Data != null)
            {
                partition.Data = ClientSideFilterRows(owner, executionOptions, partition.Data, positions, queryObject);
            }
        }

        return resultSet.Data;
    }

    private static async IAsyncEnumerable<ISparseArray> ClientSideFilterRows(GlobalState owner, ExecutionOptions executionOptions, IAsyncEnumerable<ISparseArray> data, Dictionary<string, int> positions, QueryObject queryObject, [System.Runtime.CompilerServices.EnumeratorCancellation] System.Threading.CancellationToken cancellationToken = default)
    {
        await foreach (ISparseArray row in data.WithCancellation(cancellationToken).ConfigureAwait(false))
        {
            if (row != null && Satisfies(owner, executionOptions, row, positions, queryObject.FilterGroups))
            {
                yield return row;
            }
        }
    }

    /// <summary>
    /// The rows that satisfy the filters of the query object, with the values of the source fields at the positions
    /// of the target fields of the same name. Filters on sub-queries can not be evaluated here and are taken as
    /// satisfied.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="sparseArrayPool">Pool for the rows made; null to allocate.</param>
    /// <param name="data">Rows, with values at the positions of the source fields.</param>
    /// <param name="objectDefinition">Object the rows belong to; not needed.</param>
    /// <param name="sourceFields">Columns of the rows.</param>
    /// <param name="targetFields">Columns of the rows returned; null for the source fields.</param>
    /// <param name="queryObject">Filters; without filters every row satisfies.</param>
    /// <param name="reuseRows">Whether a row is returned itself when the target fields are the source fields, instead of as a copy.</param>
    public static List<ISparseArray> ClientSideFilterData(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, SparseArrayPool sparseArrayPool, IEnumerable<ISparseArray> data, ObjectDefinition objectDefinition, IList<DatabaseColumn> sourceFields, IList<DatabaseColumn> targetFields, QueryObject queryObject, bool reuseRows)
    {
        var result = new List<ISparseArray>();

        if (data == null)
        {
            return result;
        }

        targetFields ??= sourceFields;

        var positions = new Dictionary<string, int>(ColumnNameComparer);

        if (sourceFields != null)
        {
            foreach (var field in sourceFields)
            {
                positions.TryAdd(field.Name, field.Position);
            }
        }

        (int source, int target)[] mapping = null;

        if (!(reuseRows && ReferenceEquals(targetFields, sourceFields)) && targetFields != null)
        {
            mapping = targetFields
                .Where(f => positions.ContainsKey(f.Name))
                .Select(f => (positions[f.Name], f.Position))
                .ToArray();
        }

        bool hasFilters = queryObject?.HasAnyFilter == true;

        foreach (var row in data)
        {
            if (row == null)
            {
                continue;
            }

            if (hasFilters && !Satisfies(owner, executionOptions, row, positions, queryObject.FilterGroups))
            {
                continue;
            }

            if (mapping == null)
            {
                result.Add(row);
                continue;
            }

            var copy = SparseArray.CreateWithPooling(owner, executionOptions, mapping.Length, targetFields.Count, sparseArrayPool);

            foreach (var (source, target) in mapping)
            {
                if (source < row.Length && row[source] is { } value)
                {
                    copy[target] = value;
                }
            }

            result.Add(copy);
        }

        return result;
    }

    /// <summary>
    /// Whether a row satisfies the filters of the query object; the columns are found at their positions by name,
    /// else at the position of the filter column. Without filters every row satisfies.
    /// </summary>
    public static bool SatisfiesFilters(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row, Dictionary<string, int> positions, QueryObject queryObject)
    {
        return queryObject?.HasAnyFilter != true || Satisfies(owner, executionOptions, row, positions ?? new Dictionary<string, int>(ColumnNameComparer), queryObject.FilterGroups);
    }

    /// <summary>
    /// Whether a row satisfies a list of filter groups, each joined to the one before with its operator; And binds
    /// stronger than Or.
    /// </summary>
    private static bool Satisfies(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row, Dictionary<string, int> positions, IEnumerable<FilterGroup> filterGroups)
    {
        return Combine(filterGroups.Select(g => (g.LogicalOperator, (Func<bool>)(() => Satisfies(owner, executionOptions, row, positions, g)))));
    }

    private static bool Satisfies(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row, Dictionary<string, int> positions, FilterGroup filterGroup)
    {
        var items = filterGroup.SimpleFilters.Select(f => (f.LogicalOperator, (Func<bool>)(() => Satisfies(owner, executionOptions, row, positions, f))))
            .Concat(filterGroup.FilterGroups.Select(g => (g.LogicalOperator, (Func<bool>)(() => Satisfies(owner, executionOptions, row, positions, g)))));

        return Combine(items);
    }

    /// <summary>
    /// Or of the runs of items joined with And; the operator of the first item is not looked at. No items is true.
    /// </summary>
    private static bool Combine(IEnumerable<(LogicalOperator logicalOperator, Func<bool> evaluate)> items)
    {
        bool any = false;
        bool result = false;
        bool run = true;

        foreach (var (logicalOperator, evaluate) in items)
        {
            if (any && logicalOperator == LogicalOperator.Or)
            {
                result |= run;
                run = true;
            }

            any = true;

            if (run)
            {
                run = evaluate();
            }
        }

        return !any || result || run;
    }

    private static bool Satisfies(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row, Dictionary<string, int> positions, SimpleFilter filter)
    {
        if (filter.SubQueryObject != null)
        {
            return true;
        }

        object left = filter.Constant;

        if (filter.Field != null)
        {
            int position = positions.TryGetValue(filter.Field.Name, out var found) ? found : filter.Field.Position;
            left = position >= 0 && position < row.Length ? row[position] : null;
        }

        if (left is string leftText)
        {
            left = filter.EquationOperation switch
            {
                EquationOperation.ToLower => leftText.ToLowerInvariant(),
                EquationOperation.ToUpper => leftText.ToUpperInvariant(),
                _ => leftText
            };
        }

        object right = filter.Value;

        switch (filter.CompareOperator)
        {
            case CompareOperator.IsNull:
                return right is false ? left != null : left == null;
            case CompareOperator.Equals:
                return left != null && right != null && ValueComparer.Compare(left, right) == 0;
            case CompareOperator.NotEqual:
                return left != null && right != null && ValueComparer.Compare(left, right) != 0;
            case CompareOperator.MoreThan:
                return left != null && right != null && ValueComparer.Compare(left, right) > 0;
            case CompareOperator.MoreThanOrEqual:
                return left != null && right != null && ValueComparer.Compare(left, right) >= 0;
            case CompareOperator.LessThan:
                return left != null && right != null && ValueComparer.Compare(left, right) < 0;
            case CompareOperator.LessThanOrEqual:
                return left != null && right != null && ValueComparer.Compare(left, right) <= 0;
            case CompareOperator.Between:
                return left != null && right != null && filter.Value2 != null && ValueComparer.Compare(left, right) >= 0 && ValueComparer.Compare(left, filter.Value2) <= 0;
            case CompareOperator.In:
            case CompareOperator.NotIn:
            {
                if (left == null)
                {
                    return false;
                }

                IEnumerable<object> values = right is IEnumerable enumerable and not string and not byte[] ? enumerable.Cast<object>() : new[] { right };
                bool contained = values.Any(v => v != null && ValueComparer.Compare(left, v) == 0);

                return filter.CompareOperator == CompareOperator.In ? contained : contained ? false : !values.Any(v => v == null);
            }
            case CompareOperator.Like:
                return left != null && right != null && MatchesValueLike(owner, executionOptions, left, right, ValueComparer.CaseSensitive);
            case CompareOperator.NotLike:
                return left != null && right != null && !MatchesValueLike(owner, executionOptions, left, right, ValueComparer.CaseSensitive);
            case CompareOperator.Contains:
                return left != null && right != null && ToText(left).Contains(ToText(right), ValueComparer.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            case CompareOperator.NotContains:
                return left != null && right != null && !ToText(left).Contains(ToText(right), ValueComparer.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            case CompareOperator.ContainsRegex:
            case CompareOperator.NotContainsRegex:
                return left != null && right != null && System.Text.RegularExpressions.Regex.IsMatch(ToText(left), ToText(right), ValueComparer.CaseSensitive ? System.Text.RegularExpressions.RegexOptions.None : System.Text.RegularExpressions.RegexOptions.IgnoreCase) == (filter.CompareOperator == CompareOperator.ContainsRegex);
            case CompareOperator.NotBetween:
                return left != null && right != null && filter.Value2 != null && (ValueComparer.Compare(left, right) < 0 || ValueComparer.Compare(left, filter.Value2) > 0);
            case CompareOperator.Always:
                return right is true;
            case CompareOperator.IsNotTrue:
                return right is not true;
            case CompareOperator.NullOrWhiteSpace:
                return (left == null || string.IsNullOrWhiteSpace(ToText(left))) == right is not false;
            case CompareOperator.DistinctFrom:
            case CompareOperator.NotDistinctFrom:
                return (left == null && right == null || left != null && right != null && ValueComparer.Compare(left, right) == 0) == (filter.CompareOperator == CompareOperator.NotDistinctFrom);
            default:
                throw new DraritixSystemException(owner, executionOptions, "itgensqu001", $"Operator {filter.CompareOperator} can not be evaluated on the client.");
        }
    }

    /// <summary>
    /// Converts the values of the filters on columns to the .NET type of the columns, so they compare as the values
    /// of the columns do. Values of LIKE and CONTAINS stay text. A value that can not be converted fails.
    /// </summary>
    public static void CorrectFilterValueDataTypes(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, ObjectDefinition objectDefinition, IList<DatabaseColumn> fields)
    {
        if (queryObject == null || !queryObject.HasAnyFilter)
        {
            return;
        }

        var columns = new Dictionary<string, DatabaseColumn>(ColumnNameComparer);

        foreach (var column in fields ?? (IList<DatabaseColumn>)Array.Empty<DatabaseColumn>())
        {
            columns.TryAdd(column.Name, column);
        }

        foreach (SimpleFilter filter in queryObject.GetAllFilters())
        {
            if (filter.Field == null
                || filter.CompareOperator is CompareOperator.Like or CompareOperator.NotLike or CompareOperator.Contains or CompareOperator.IsNull
                || !columns.TryGetValue(filter.Field.Name, out var column))
            {
                continue;
            }

            string dotnetDataType = column.DotnetDataType;

            if (string.IsNullOrEmpty(dotnetDataType) || dotnetDataType == DotnetDataType.Object || !DotnetDataType.Exists(dotnetDataType))
            {
                continue;
            }

            Type type = DotnetDataType.GetType(owner, executionOptions, dotnetDataType, false);

            object Correct(object value) => value == null || value.GetType() == type ? value : DataUtility.ConvertTo(owner, executionOptions, type, value);

            if (filter.Value is IEnumerable values and not string and not byte[])
            {
                filter.Value = new HashSet<object>(values.Cast<object>().Select(Correct), ValueComparer);
            }
            else
            {
                filter.Value = Correct(filter.Value);
            }

            filter.Value2 = Correct(filter.Value2);
        }
    }

    #endregion

    #region Names and values

    /// <summary>
    /// Whether a value matches a SQL LIKE pattern, in which '%' stands for any number of characters and '_' for one
    /// character. A value that is not text is matched as its text. Null as value or pattern does not match.
    /// </summary>
    public static bool MatchesValueLike(GlobalState owner, ExecutionOptions executionOptions, object value, object pattern, bool caseSensitive)
    {
        if (value == null || pattern == null)
        {
            return false;
        }

        string text = ToText(value);
        string like = ToText(pattern);

        // Positions in the pattern and the text, with the last '%' seen for backtracking.
        int t = 0;
        int p = 0;
        int starPattern = -1;
        int starText = 0;

        while (t < text.Length)
        {
            if (p < like.Length && like[p] == '%')
            {
                starPattern = p++;
                starText = t;
            }
            else if (p < like.Length && (like[p] == '_' || SameCharacter(like[p], text[t], caseSensitive)))
            {
                p++;
                t++;
            }
            else if (starPattern >= 0)
            {
                p = starPattern + 1;
                t = ++starText;
            }
            else
            {
                return false;
            }
        }

        while (p < like.Length && like[p] == '%')
        {
            p++;
        }

        return p == like.Length;
    }

    private static bool SameCharacter(char a, char b, bool caseSensitive)
    {
        return a == b || (!caseSensitive && char.ToUpperInvariant(a) == char.ToUpperInvariant(b));
    }

    private static string ToText(object value)
    {
        return value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
    }

    /// <summary>
    /// A name made into an identifier: lower case, with every run of characters other than letters, digits and
    /// underscores replaced by one underscore, and without leading or trailing underscores. A result that starts with a
    /// digit gets the prefix. Null when no identifier remains.
    /// </summary>
    public static string NormalizeNameAsIdentifier(GlobalState owner, ExecutionOptions executionOptions, string name, string prefixWhenStartingWithDigit = null)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            return null;
        }

        var builder = new StringBuilder(name.Length);

        foreach (char c in name.Trim())
        {
            if (char.IsLetterOrDigit(c))
            {
                builder.Append(char.ToLowerInvariant(c));
            }
            else if (builder.Length > 0 && builder[builder.Length - 1] != '_')
            {
                builder.Append('_');
            }
        }

        string result = builder.ToString().Trim('_');

        if (result.Length == 0)
        {
            return null;
        }

        if (char.IsDigit(result[0]) && !string.IsNullOrEmpty(prefixWhenStartingWithDigit))
        {
            result = prefixWhenStartingWithDigit + result;
        }

        return result;
    }

    /// <summary>
    /// The names of the columns of a table with their types, such as "table_name (String), owner (String)", to help
    /// diagnose a table that could not be read.
    /// </summary>
    public static string GetDataTableColumnLabels(DataTable dataTable)
    {
        if (dataTable == null)
        {
            return null;
        }

        return string.Join(", ", dataTable.Columns.Cast<DataColumn>().Select(c => $"{c.ColumnName} ({c.DataType?.Name})"));
    }

    #endregion

    #region Statements

    /// <summary>
    /// Whether the statement is a query: it starts with SELECT or WITH, possibly after parentheses.
    /// </summary>
    public static bool IsSelectStatement(this string statement) => FirstWord(statement, true) is "select" or "with";

    public static bool IsInsertStatement(this string statement) => FirstWord(statement, false) == "insert";

    public static bool IsUpdateStatement(this string statement) => FirstWord(statement, false) == "update";

    public static bool IsDeleteStatement(this string statement) => FirstWord(statement, false) == "delete";

    public static bool IsSetStatement(this string statement) => FirstWord(statement, false) == "set";

    public static bool IsUseStatement(string statement) => FirstWord(statement, false) == "use";

    /// <summary>
    /// Whether the statement is procedural SQL: a block starting with BEGIN or DECLARE, or the creation of a procedure,
    /// function, package or trigger.
    /// </summary>
    public static bool IsPlSqlStatement(this string statement)
    {
        var words = Words(statement, false).Take(4).ToList();

        if (words.Count == 0)
        {
            return false;
        }

        if (words[0] is "begin" or "declare")
        {
            return true;
        }

        if (words[0] != "create")
        {
            return false;
        }

        int i = words.Count > 2 && words[1] == "or" && words[2] == "replace" ? 3 : 1;

        return i < words.Count && words[i] is "procedure" or "function" or "package" or "trigger";
    }

    private static string FirstWord(string statement, bool skipParentheses)
    {
        return Words(statement, skipParentheses).FirstOrDefault();
    }

    /// <summary>
    /// The lower case words at the start of a statement, skipping white space and comments.
    /// </summary>
    private static IEnumerable<string> Words(string statement, bool skipParentheses)
    {
        if (statement == null)
        {
            yield break;
        }

        int i = 0;

        while (i < statement.Length)
        {
            char c = statement[i];

            if (char.IsWhiteSpace(c) || (skipParentheses && c == '('))
            {
                i++;
            }
            else if (c == '-' && i + 1 < statement.Length && statement[i + 1] == '-')
            {
                int end = statement.IndexOf('\n', i);
                i = end < 0 ? statement.Length : end + 1;
            }
            else if (c == '/' && i + 1 < statement.Length && statement[i + 1] == '*')
            {
                int end = statement.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = end < 0 ? statement.Length : end + 2;
            }
            else if (char.IsLetter(c))
            {
                int start = i;

                while (i < statement.Length && (char.IsLetterOrDigit(statement[i]) || statement[i] == '_'))
                {
                    i++;
                }

                yield return statement.Substring(start, i - start).ToLowerInvariant();
            }
            else
            {
                yield break;
            }
        }
    }

    /// <summary>
    /// The statements of a text, separated by a number of consecutive line ends, such as 2 for an empty line; line
    /// ends within a text literal or a comment do not separate. Each statement is trimmed; empty ones are left out.
    /// </summary>
    public static IEnumerable<string> SplitTextInSqlStatements(string text, int statementSeparatorLineEnds)
    {
        return SplitTextInSqlStatementsWithLineNumbers(text, statementSeparatorLineEnds).Select(s => s.statement);
    }

    /// <summary>
    /// The statements of a text as <see cref="SplitTextInSqlStatements"/>, each with the number of lines before the
    /// line on which it starts.
    /// </summary>
    public static IEnumerable<(string statement, int lineOffset)> SplitTextInSqlStatementsWithLineNumbers(this string text, int statementSeparatorLineEnds)
    {
        if (string.IsNullOrEmpty(text))
        {
            yield break;
        }

        int separator = Math.Max(1, statementSeparatorLineEnds);
        int start = 0;
        int startLine = 0;
        int line = 0;
        int lineEnds = 0;
        bool inLiteral = false;
        bool inBlockComment = false;
        bool inLineComment = false;

        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            char next = i + 1 < text.Length ? text[i + 1] : '\0';

            if (c == '\n')
            {
                line++;
                inLineComment = false;

                if (!inLiteral && !inBlockComment && ++lineEnds >= separator)
                {
                    var statement = Statement(text, start, i, startLine);

                    if (statement.statement != null)
                    {
                        yield return statement;
                    }

                    start = i + 1;
                    startLine = line;
                    lineEnds = 0;
                }

                continue;
            }

            if (!char.IsWhiteSpace(c))
            {
                lineEnds = 0;
            }

            if (inLineComment)
            {
                continue;
            }

            if (inBlockComment)
            {
                if (c == '*' && next == '/')
                {
                    inBlockComment = false;
                    i++;
                }

                continue;
            }

            if (c == '\'')
            {
                inLiteral = !inLiteral;
            }
            else if (!inLiteral && c == '-' && next == '-')
            {
                inLineComment = true;
            }
            else if (!inLiteral && c == '/' && next == '*')
            {
                inBlockComment = true;
                i++;
            }
        }

        var last = Statement(text, start, text.Length, startLine);

        if (last.statement != null)
        {
            yield return last;
        }
    }

    /// <summary>
    /// The trimmed statement between two positions, with the line on which its first character is; null when empty.
    /// </summary>
    private static (string statement, int lineOffset) Statement(string text, int start, int end, int startLine)
    {
        int first = start;

        while (first < end && char.IsWhiteSpace(text[first]))
        {
            if (text[first] == '\n')
            {
                startLine++;
            }

            first++;
        }

        string statement = text.Substring(first, end - first).TrimEnd();

        return (statement.Length == 0 ? null : statement, startLine);
    }

    #endregion
}
