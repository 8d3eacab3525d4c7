/*
 * Describes a table read for a relation analysis: its schema, name, columns, primary key, foreign
 * keys and the number of rows one call returns. The holder table, the equivalent for reading and
 * the estimate flag can be set after construction. RelationPage carries one page of read rows
 * together with the calls it took.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;

namespace Draritix.Data;

/// <summary>
/// A table read for a relation analysis.
/// </summary>
public sealed class RelationTableInfo
{
    private readonly String schemaName;
    private readonly String name;
    private readonly IReadOnlyList<String> columnNames;
    private readonly IReadOnlyList<String> primaryKeyColumnNames;
    private readonly IReadOnlyList<ForeignKeyDefinition> foreignKeys;
    private readonly Int32 rowsPerCall;
    private Boolean rowsPerCallIsEstimate;

    /// <summary>
    /// Null until set after construction.
    /// </summary>
    private String holderTableName;

    private String equivalentForReading;

    public RelationTableInfo( String schemaName, String name, IReadOnlyList<String> columnNames, IReadOnlyList<String> primaryKeyColumnNames, IReadOnlyList<ForeignKeyDefinition> foreignKeys, Int32 rowsPerCall )
    {
        this.schemaName = schemaName;
        this.name = name;
        this.columnNames = columnNames;
        this.primaryKeyColumnNames = primaryKeyColumnNames;
        this.foreignKeys = foreignKeys;
        // A value below 1, such as 0 or -5, is stored as 1, so RowsPerCall is always at least 1.
        this.rowsPerCall = rowsPerCall >= 1 ? rowsPerCall : 1;
    }

    public String SchemaName => this.schemaName;

    public String Name => this.name;

    public IReadOnlyList<String> ColumnNames => this.columnNames;
    public IReadOnlyList<String> PrimaryKeyColumnNames => this.primaryKeyColumnNames;

    public IReadOnlyList<ForeignKeyDefinition> ForeignKeys => this.foreignKeys;

    public Int32 RowsPerCall =>  this.rowsPerCall;

    /// <summary>
    /// Whether <see cref="RowsPerCall"/> is an estimate.
    /// </summary>
    public Boolean RowsPerCallIsEstimate { get => this.rowsPerCallIsEstimate; set => this.rowsPerCallIsEstimate = value;
    }

    /// <summary>
    /// Gives "schema.name" when a schema is set, and just the name when SchemaName is null.
    /// </summary>
    public String FullName => this.SchemaName != null ? this.SchemaName + "." + this.Name : this.Name;

    public String HolderTableName { get => this.holderTableName; set => this.holderTableName = value;
    }

    public String EquivalentForReading { get => this.equivalentForReading; set => this.equivalentForReading = value;
    }
}

/// <summary>
/// A page of rows read, with the number of calls it took.
/// </summary>
public sealed class RelationPage
{
    /// <summary>
    /// Each row is an array of objects, stored by reference as passed.
    /// </summary>
    private readonly IReadOnlyList<Object[]> rows;
    private readonly Int32 callsMade;

    public RelationPage(IReadOnlyList<Object[]> rows, Int32 callsMade)
    {
        this.rows = rows;
        this.callsMade = callsMade;
    }

    public IReadOnlyList<Object[]> Rows =>  this.rows;

    public Int32 CallsMade =>  this.callsMade;
}

#pragma warning restore CA1707
