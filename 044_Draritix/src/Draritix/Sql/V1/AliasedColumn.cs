using System;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Column with optional alias to access it.
/// </summary>
public class AliasedColumn
{
    #region Fields

    private readonly string alias;

    private readonly string column;

    private readonly string fullName;

    #endregion Fields

    #region Constructor

    /// <summary>
    /// Creates an instance of a column with an optional alias.
    /// </summary>
    /// <param name="column">Column.</param>
    public AliasedColumn(string column)
    {
        // Leaves alias null, so Alias reads null and FullName equals Column.
        this.column = column;
        fullName = column;
    }

    /// <summary>
    /// Creates an instance of a column with an optional alias.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for a SQL execution.</param>
    /// <param name="alias">Alias.</param>
    /// <param name="column">Column.</param>
    public AliasedColumn(
        GlobalState owner, ExecutionOptions executionOptions, string alias, string column)
    {
        this.alias = alias;
        this.column = column;

        if (!String.IsNullOrEmpty(alias))
        {
            // Builds the qualified name from alias and column only when an alias is given. An
            // empty alias is treated the same as a null one.
            fullName = column.MakeQualified(owner, executionOptions, alias);
            return;
        }

        // With no alias, the full name is just the column, the same as in the one-argument
        // constructor.
        fullName = column;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Property Alias of type String.
    /// </summary>
    public string Alias
    {
        get
        {
            return alias;
        }

    }


    /// <summary>
    /// Property Column of type String.
    /// </summary>
    public string Column
    {
        get
        {
            return column;
        }

    }


    /// <summary>
    /// Property FullName of type String.
    /// </summary>
    public string FullName
    {
        get
        {
            return fullName;
        }

    }

    #endregion Properties
}
