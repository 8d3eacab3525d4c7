using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.UniversalSQL.Server.DataModel.Catalog;

namespace Draritix.UniversalSQL.Server.DataModel.Catalog
{
    /// <summary>
    /// Shared column-level logic used by all catalog creation paths.
    /// </summary>
    public static class CatalogColumnFacts
    {
        /// <summary>
        /// Returns the system <c>column_id</c> for a column. SQL Server uses
        /// 1-based column ids; UniversalSQL metadata stores ordinals 0-based.
        /// </summary>
        public static int GetColumnId(TdsServerColumn column)
        {
            // A column stored at ordinal 0 is reported as column_id 1.
            return column.Id + 1;
        }

        /// <summary>
        /// Returns whether a column should be produced in a nullable physical column.
        /// Columns inside the command-level primary key are not nullable because the catalog describes
        /// actual non-null physical columns. Primary key metadata lives in KEYS.
        /// </summary>
        public static bool IsNullable(TdsServerColumn column)
        {
            // A nullable column that is in the primary key is reported as not null.
            return column.Metadata.Nullable && !column.InPrimaryKey;
        }

        /// <summary>
        /// Returns whether a column should be produced as nullable in a physical table column list.
        /// This overload takes the effective primary key columns instead of relying on the
        /// command-level response primary key.
        /// </summary>
        public static bool IsNullable(
            TdsServerColumn column,
            IReadOnlyList<string> primaryKeyColumns)
        {
            // Primary key names are matched to the column name ignoring case, so "ID" in the list
            // makes column "id" not null. An empty list leaves the metadata nullability as it is.
            return column.Metadata.Nullable
                && !primaryKeyColumns.Any(b => string.Equals(
                    b,
                    column.Name,
                    StringComparison.OrdinalIgnoreCase));
        }
    }
}
