/*
 * Holds the finished rows of one catalog view next to its column list. The constructor checks that
 * every row has one value per column. Values are found by column name through GetOrdinal:
 * GetValues uses it for a whole column and GetRequired for one row. Each raises a
 * DraritixSystemException with its own code when the name is unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.UniversalSQL.Server.DataModel.Catalog;

/// <summary>
/// Finished resultset of an intercepted catalog view.
/// </summary>
public sealed class CatalogRowset
{
	public CatalogRowset(GlobalState owner, ExecutionOptions executionOptions, string name, IReadOnlyList<CatalogColumn> columns, IReadOnlyList<object[]> rows)
	{
		// Every row must be exactly as wide as the column list. The message numbers rows from 1,
		// so rows[2] holding 4 values for 5 columns is reported as row 3.
		for (var rowIndex = 0; rowIndex < rows.Count; rowIndex++)
			if (rows[rowIndex].Length != columns.Count)
				throw new DraritixSystemException(
					owner,
					executionOptions,
					"itgenssr640",
					$"Row {rowIndex + 1:N0} of catalog view {name} holds {rows[rowIndex].Length:N0} values for {columns.Count:N0} columns.");

		Name    = name;
		Columns = columns;
		Rows    = rows;
	}

	public string Name { get; }
	public IReadOnlyList<CatalogColumn> Columns { get; }
	public IReadOnlyList<object[]> Rows { get; }

	/// <summary>
	/// Determines the zero-based ordinal of a column.
	/// </summary>
	public int GetOrdinal(string columnName)
	{
		// Linear scan that returns the first column whose name matches ignoring case, or -1 when
		// none does.
		for (var columnIndex = 0; columnIndex < Columns.Count; columnIndex++)
			if (string.Equals(Columns[columnIndex].Name, columnName, StringComparison.OrdinalIgnoreCase))
				return columnIndex;

		return -1;
	}

	/// <summary>
	/// Gets all values belonging to a column.
	/// </summary>
	public IEnumerable<object> GetValues(GlobalState owner, ExecutionOptions executionOptions, string columnName)
	{
		var ordinal = GetOrdinal(columnName);

		if (ordinal < 0)
			throw new DraritixSystemException(
				owner,
				executionOptions,
				"itgenssr641",
				$"Catalog view {Name} has no column {columnName}.");

		// The column name is resolved before this lazy Select is returned, so an unknown name
		// throws at the call rather than during enumeration.
		return Rows.Select(_row => _row[ordinal]);
	}

	/// <summary>
	/// Gets a non-null column value from one row.
	/// </summary>
	public T GetRequired<T>(
		GlobalState owner,
		ExecutionOptions executionOptions,
		object[] row,
		string columnName)
	{
		var ordinal = GetOrdinal(columnName);

		if (ordinal < 0)
			throw new DraritixSystemException(
				owner,
				executionOptions,
				"itgensss078",
				$"Missing column {columnName} in catalog view {Name}.");

		var result = row[ordinal];

		if (result == null)
			throw new DraritixSystemException(
				owner,
				executionOptions,
				"itgensss077",
				$"Missing value of column {columnName} in catalog view {Name}.");

		// Unboxing needs the exact stored type for value types. A boxed int read as long throws
		// InvalidCastException.
		return (T)result;
	}

	public override string ToString() =>
		$"{Name}: {Columns.Count:N0} column(s), {Rows.Count:N0} row(s)";
}
