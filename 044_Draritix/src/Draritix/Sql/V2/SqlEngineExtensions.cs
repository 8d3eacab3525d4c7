using System;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Data;

using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Draritix.Sql.V2
{
    /// <summary>
    /// SQL extensions.
    /// </summary>
    public static partial class SqlEngineExtensions
    {
        private const char IdentifierSeparator = '.';

        /// <summary>
        /// Clones a definition qualified by an identifier.
        /// </summary>
        /// <param name="definition">Column definition to qualify with an identifier added.</param>
        /// <param name="owner">Global state context of the database connection.</param>
        /// <param name="executionOptions">Execution options like quoting.</param>
        /// <param name="scope">Identifier to use for qualification.</param>
        /// <returns><c>Column definition</c>.</returns>
        public static DatabaseColumn MakeQualified(this DatabaseColumn definition, GlobalState owner, ExecutionOptions executionOptions, string scope)
        {
            // Only the clone is renamed; the passed definition is read for its name and is
            // otherwise left as it is.
            DatabaseColumn result = definition.Clone(owner, executionOptions);

            result.SetName(owner, executionOptions, definition.Name, scope);

            return result;
        }

        /// <summary>
        /// Finds the location of the identifier separator within the name.
        /// </summary>
        /// <param name="name">Name to qualify.</param>
        /// <param name="startIndex">Index to start searching.</param>
        /// <returns>Location in characters, <c>-1</c> if not found or <c>0</c> when no name is given.</returns>
        private static int Qualified(string name, int startIndex = 0)
        {
            if (name == null)
            {
                return 0;
            }

            return name.IndexOf('.', startIndex);
        }

        /// <summary>
        /// Calculates the record set name aka scope from a qualified name.
        /// </summary>
        /// <param name="name">Fully qualified name.</param>
        /// <returns>Record set name aka scope from a qualified name.</returns>
        public static string Scope(this string name)
        {
            if (name == null)
                return null;

            // Everything before the first separator: "s.t.c" gives "s". With no separator the
            // index is -1, clamped to 0, so an unqualified name gives an empty string, not null.
            return name.Substring(0, System.Math.Max(0, Qualified(name, 0)));
        }

        /// <summary>
        /// Returns all possible unqualified names within an qualified name trivially including the fully qualified name.
        /// </summary>
        /// <param name="name">Qualified name.</param>
        /// <param name="alias">Prefix.</param>
        /// <returns>Enumeration of all possible unqualified names with the rightmost the most unqualified one.</returns>
        public static IEnumerable<string> UnqualifiedNames(this string name, string alias = null)
        {
            // A null or empty name comes back unchanged as the only result.
            if(string.IsNullOrEmpty(name))
            {
                yield return name;

                yield break;
            }

            string lmostUniqueNameWithAlias;

            // With an alias, only the last segment is kept under that alias: "s.t.c" with alias
            // "x" gives "x.c". Without an alias the full name is used instead.
            if (! string.IsNullOrEmpty(alias))
            {
                lmostUniqueNameWithAlias = alias + "." + name.Substring(name.LastIndexOf('.') + 1);
            }
            else
            {
                lmostUniqueNameWithAlias = name;
            }

            // The first search starts at index 1, so a separator at position 0 never produces a
            // suffix. For "s.t.c" the loop yields "t.c" and then "c", and it stops once IndexOf
            // returns -1.
            int searchIndex = 0;
            bool addMunWithAlias = true;

            do
            {
                int foundIndex = Qualified(name, searchIndex + 1);

                if (foundIndex >= 0)
                {
                    string updPartialName = name.Substring(foundIndex + 1);

                    yield return updPartialName;

                    if (!string.IsNullOrEmpty(lmostUniqueNameWithAlias) & addMunWithAlias)
                    {
                        // Once any suffix matches the aliased name, the flag stays false, so that
                        // name is not yielded a second time at the end. For "s.t.c" with alias
                        // "t", "t.c" comes back only once.
                        addMunWithAlias = ! SqlUtility.ColumnNameComparer.Equals(updPartialName, lmostUniqueNameWithAlias);
                    }
                }

                searchIndex = foundIndex;
            }
            while (searchIndex >= 0);

            // The aliased or full name always comes last, after all the shorter suffixes.
            if (!string.IsNullOrEmpty(lmostUniqueNameWithAlias) & addMunWithAlias)
            {
                yield return lmostUniqueNameWithAlias;
            }
        }

        /// <summary>
        /// Determines whether a name is fully qualified meaning it contains an identifier.
        /// </summary>
        /// <param name="name">Name to qualify.</param>
        /// <returns><c>true</c> if an identifier is present, <c>false</c> otherwise.</returns>
        public static bool IsQualified(this string name)
        {
            return Qualified(name, 0) >= 0;
        }

        /// <summary>
        /// Creates the symbol table from the primary data source.
        /// </summary>
        /// <param name="primaryDataSource">Column definitions to be qualified.</param>
        /// <param name="owner">Global state context of the database connection.</param>
        /// <param name="executionOptions">Execution options like quoting.</param>
        /// <returns>Dictionary column name to column information.</returns>
        public static Dictionary<string, ColumnInfo> CreateSymbolTable(this FirehoseResultSet primaryDataSource, GlobalState owner, ExecutionOptions executionOptions)
        {
            int position = 0;
            
            // This is materialized at once because the projection increments position. Enumerating
            // a lazy sequence twice below would go on numbering from where it stopped. Positions
            // are zero-based in field order.
            List<ColumnInfo> columns = primaryDataSource.Fields.Select(
                    c => new ColumnInfo
                    {
                        ReferenceName = c.Name.MakeQualified(owner, executionOptions, primaryDataSource.Alias),
                        ColumnName = c.Name.MakeQualified(owner, executionOptions, primaryDataSource.Alias),
                        ResultName = primaryDataSource.Alias,
                        Result = primaryDataSource,
                        UnqualifiedName = c.MostUnqualifiedName,
                        Field = c,
                        Position = position++
                    }).ToList();

            // Every name of every column is kept only when a single column carries it. With
            // columns "a.c" and "b.c", "c" appears twice and is dropped as ambiguous, while "a.c"
            // and "b.c" stay.
            var result =
                (from c in columns
                 from d in UnqualifiedNames(c.ColumnName)
                     select
                        new {Name = d, Column = c})
                .GroupBy(c => c.Name, SqlUtility.ColumnNameComparer)
                .Where(c => c.Count() == 1)
                .Select(c => c.First())
                .Select(c =>
                    new ColumnInfo
                    {
                        ReferenceName = c.Name,
                        ColumnName = c.Column.ColumnName,
                        ResultName = c.Column.ResultName,
                        Result = c.Column.Result,
                        UnqualifiedName = c.Name,
                        Field = c.Column.Field,
                        Position = c.Column.Position
                    });

            Dictionary<string, ColumnInfo> symbols = new (SqlUtility.ColumnNameComparer);

            // Qualified entries are offered before the unique short names. The short-name pass
            // also returns each whole ColumnName, so the same key can arrive twice.
            foreach (ColumnInfo c in columns.Concat(result))
            {
                string referenceName = c.ReferenceName;

                // This is a separate error code from the one used for registration failures.
                if (string.IsNullOrEmpty(referenceName))
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendcn008",
                        "Missing column reference name.");

                // Registration failures are rethrown with the column's text and the original
                // exception as the inner exception.
                try
                {
                    symbols.AddOrKeep(
                        owner,
                        executionOptions,
                        referenceName,
                        c);
                }
                catch (Exception e)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendcn002",
                        $"The column with reference name '{c.ToString()}' could not be registered as a symbol.",
                        e);
                }
            }

            return symbols;
        }

        /// <summary>
        /// Creates the symbol table from the primary data source.
        /// </summary>
        /// <param name="primaryDataSource">Column definitions to be qualified.</param>
        /// <param name="owner">Global state context of the database connection.</param>
        /// <param name="executionOptions">Execution options like quoting.</param>
        /// <param name="alias">Optional qualifier for scope for table.column.</param>
        /// <returns>Dictionary column name to column information.</returns>
        public static Dictionary<string, ColumnInfo> CreateSymbolTable(this IColumnDefinitionCollection primaryDataSource, GlobalState owner, ExecutionOptions executionOptions, string alias)
        {
            // This is left lazy and is enumerated twice, by the name pass and by the final loop,
            // so MakeQualified runs again for each column on each pass. Position comes from the
            // definition, so the numbering does not depend on enumeration.
            IEnumerable<ColumnInfo> columns = primaryDataSource.Select(
                    c => new ColumnInfo
                    {
                        ReferenceName = c.Name.MakeQualified(owner, executionOptions, alias),
                        ColumnName = c.Name.MakeQualified(owner, executionOptions, alias),
                        ResultName = null,
                        Result = null,
                        UnqualifiedName = c.MostUnqualifiedName,
                        Field = c,
                        Position = c.Position
                    });

            var result =
                (from c in columns
                 from d in c.ColumnName.UnqualifiedNames()
                 select
                    new {Name=d, Column=c})
                .GroupBy(c => c.Name, SqlUtility.ColumnNameComparer)
                .Where(c => c.Count() == 1)
                .Select(c => c.First())
                .Select(c =>
                    new ColumnInfo
                    {
                        ReferenceName = c.Name,
                        ColumnName = c.Column.ColumnName,
                        ResultName = c.Column.ResultName,
                        Result = c.Column.Result,
                        UnqualifiedName = c.Name,
                        Field = c.Column.Field,
                        Position = c.Column.Position
                    });

            Dictionary<string, ColumnInfo> symbols = new (SqlUtility.ColumnNameComparer);

            foreach (ColumnInfo c in columns.Concat(result))
            {
                string referenceName = c.ReferenceName;

                // This uses its own error code, distinct from the result-set overload.
                if (string.IsNullOrEmpty(referenceName))
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendcn009",
                        "Missing column reference name.");

                // This is not wrapped, so registration failures reach the caller as thrown.
                symbols.AddOrKeep(
                    owner,
                    executionOptions,
                    referenceName,
                    c);
            }

            return symbols;
        }
    }
}
