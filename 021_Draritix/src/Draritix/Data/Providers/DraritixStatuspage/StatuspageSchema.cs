using System.Collections.Generic;
using System.Linq;

using Draritix.Data;
using Discretion;

namespace Draritix.Data.Providers.DraritixStatuspage
{
    /// <summary>
    /// One column of an API table.
    /// </summary>
    internal sealed class StatuspageColumn
    {
        internal StatuspageColumn
        (
            string name,
            string edmDataType,
            string json,
            bool nullable = true,
            bool writable = false,
            bool requiredOnInsert = false,
            ValueKind kind = ValueKind.Value0,
            bool pathOnly = false,
            bool writeOnly = false)
        {
            Name = name;
            EdmDataType = edmDataType;
            Json = json;
            Nullable = nullable;
            // Required-on-insert and write-only columns are always writable, whatever the writable
            // argument says.
            Writable = writable || requiredOnInsert || writeOnly;
            RequiredOnInsert = requiredOnInsert;
            Kind = kind;
            PathOnly = pathOnly;
            WriteOnly = writeOnly;
        }

        internal string Name { get; }

        internal string EdmDataType { get; }

        /// <summary>
        /// Dot separated path into the row JSON.
        /// </summary>
        internal string Json { get; }

        internal bool Nullable { get; }

        internal bool Writable { get; }

        internal bool RequiredOnInsert { get; }

        internal ValueKind Kind { get; }

        internal bool PathOnly { get; }

        /// <summary>
        /// Write-only columns never count as top level members, so they are never filtered on
        /// through query options.
        /// </summary>
        internal bool WriteOnly { get; }

        /// <summary>
        /// JSON path without leading '^' and '@' markers; null without a path.
        /// </summary>
        internal string WriteMember =>
            Json?.TrimStart('^', '@');

        /// <summary>
        /// True if the column maps straight onto a top level member of the row object.
        /// </summary>
        internal bool IsTopLevelMember =>
            (Json != null)
            && (Json.Length > 0)
            && char.IsLetter(Json[0])
            && (Json.IndexOf('.') < 0)
            && !WriteOnly;
    }

    /// <summary>
    /// One table or table function of the Statuspage API.
    /// </summary>
    internal sealed class StatuspageTable
    {
        /// <summary>
        /// Lookup ignores case, so column names differing only by case cannot coexist in one table.
        /// </summary>
        private readonly Dictionary<string, StatuspageColumn> columnsByName;

        /// <summary>
        /// Columns forming the key.
        /// </summary>
        internal string[] KeyColumns { get; init; } = System.Array.Empty<string>();

        internal StatuspageTable
        (
            string schema,
            string name,
            UnitKind shape,
            string path,
            params StatuspageColumn[] columns)
        {
            Schema = schema;
            Name = name;
            Shape = shape;
            Path = path;
            // Keeps the caller's array, so column order is the declaration order.
            Columns = columns;

            // ToDictionary throws on duplicate names, including names that differ only by case, so
            // each table must declare unique column names.
            columnsByName = columns.ToDictionary
            (
                column => column.Name,
                System.StringComparer.OrdinalIgnoreCase
            );
        }

        internal string Schema { get; }

        internal string Name { get; }

        /// <summary>
        /// Resource label of the table.
        /// </summary>
        internal string LabelResource =>
            "fenladex_ics_" + DraritixStatuspageProvider.ToSnakeCase(Schema) + "_" + DraritixStatuspageProvider.ToSnakeCase(Name);

        internal UnitKind Shape { get; }

        internal string Path { get; }

        internal StatuspageColumn[] Columns { get; }

        /// <summary>
        /// True if the endpoint needs no authentication.
        /// </summary>
        internal bool IsPublic { get; init; }

        /// <summary>
        /// Property holding the rows in a wrapper object; null if the response is the array itself.
        /// </summary>
        internal string ArrayProperty { get; init; }

        /// <summary>
        /// True if the endpoint accepts query options.
        /// </summary>
        internal bool TakesQueryOptions { get; init; }

        /// <summary>
        /// Columns filterable through the query options; null if all top level member columns are filterable.
        /// </summary>
        internal string[] QueryFields { get; init; }

        /// <summary>
        /// Constant filter of every call on this table.
        /// </summary>
        internal string FixedFilter { get; init; }

        /// <summary>
        /// Parameters of a table function (name, EDM data type).
        /// </summary>
        internal (string Name, string EdmDataType)[] Parameters { get; init; }

        internal StatuspageWriteRoute Insert { get; init; }

        internal StatuspageWriteRoute Update { get; init; }

        internal StatuspageWriteRoute Delete { get; init; }

        /// <summary>
        /// Path of a single item.
        /// </summary>
        internal string ItemPath { get; init; }

        /// <summary>
        /// Path of the version resource.
        /// </summary>
        internal string VersionPath { get; init; }

        /// <summary>
        /// A non-null but empty parameter list still means a plain table.
        /// </summary>
        internal bool IsTableFunction => (Parameters != null) && (Parameters.Length > 0);

        internal bool CanInsert => Insert != null;

        internal bool CanUpdate => Update != null;

        internal bool CanDelete => Delete != null;

        /// <summary>
        /// True if aggregates can be passed on to the API.
        /// </summary>
        internal bool PushesAggregates => TakesQueryOptions && !IsTableFunction && (Shape == UnitKind.Value0);

        /// <summary>
        /// Returns null for unknown names; a null name throws, as with any dictionary lookup.
        /// </summary>
        internal StatuspageColumn GetColumn(string name)
        {
            return (columnsByName.TryGetValue(name, out StatuspageColumn c)) ? c : null;
        }

        /// <summary>
        /// True if a condition on this column can be sent to the API as query option.
        /// </summary>
        internal bool CanFilterOn(StatuspageColumn column)
        {
            // Only plain-kind columns that map to a top level member can become query options, and
            // only on tables that accept them.
            if (!TakesQueryOptions || !column.IsTopLevelMember || (column.Kind != ValueKind.Value0))
            {
                return false;
            }

            // QueryFields is compared with the JSON path, not the column name, and case matters;
            // an empty array allows no column.
            return (QueryFields == null) ||
                   QueryFields.Contains(column.Json, System.StringComparer.Ordinal);
        }
    }
}
