/*
 * Groups a queryable schema object with its columns, its primary-key column names and any unique
 * and foreign keys, so catalog code can read them together. All values are fixed at construction.
 */
using System;
using System.Collections.Generic;

namespace Draritix.UniversalSQL.Server.DataModel.Catalog;

/// <summary>
/// Columns belonging to one schema object which is queryable as a relation.
/// </summary>
public sealed class CatalogRelation
{
	public CatalogRelation(
		TdsServerObject relation,
		bool isTable,
		IReadOnlyList<string> primaryKeyColumns,
		IReadOnlyList<TdsServerColumn> columns,
		IReadOnlyList<TdsServerKey> uniqueKeys = null,
		IReadOnlyList<TdsServerForeignKey> foreignKeys = null)
	{
		Relation          = relation;
		IsTable           = isTable;
		PrimaryKeyColumns = primaryKeyColumns;
		Columns           = columns;
		// Omitted or null key lists become empty arrays, so readers can enumerate UniqueKeys and
		// ForeignKeys without null checks. The primary-key and column lists are kept as passed.
		UniqueKeys        = uniqueKeys ?? Array.Empty<TdsServerKey>();
		ForeignKeys       = foreignKeys ?? Array.Empty<TdsServerForeignKey>();
	}

	public TdsServerObject Relation { get; }
	public bool IsTable { get; }
	public IReadOnlyList<string> PrimaryKeyColumns { get; }
	public IReadOnlyList<TdsServerColumn> Columns { get; }
	public IReadOnlyList<TdsServerKey> UniqueKeys { get; }
	public IReadOnlyList<TdsServerForeignKey> ForeignKeys { get; }
}
