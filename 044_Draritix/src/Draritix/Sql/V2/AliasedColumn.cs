using System;

namespace Draritix.Sql.V2;

/// <summary>
/// Class for column names with optional alias prefix.
/// </summary>
public class AliasedColumn
{
    private readonly String? alias;
    private readonly String column;
    private readonly String fullName;

    /// <summary>
    /// Constructor.
    /// </summary>
    public AliasedColumn(String column)
    {
        // Without an alias, Alias stays null and the full name equals the column.
        this.column = column;
        this.fullName = column;
    }

    /// <summary>
    /// Constructor taking the alias prefix.
    /// </summary>
    public AliasedColumn(String? @alias, string column)
    {
        this.alias = @alias;
        this.column = column;

        // Null and empty aliases are treated alike: the full name is then the bare column.
        if(!String.IsNullOrEmpty(@alias))
        {
            // For example, alias "t" and column "id" give "t.id".
            this.fullName = alias + "." + column;
        }
        else
        {
            this.fullName = column;
        }
    }

    /// <summary>
    /// Alias of the column; prefix in case of resolution without alias.
    /// </summary>
    public String? Alias => this.alias;

    /// <summary>
    /// Column name without alias prefix/
    /// </summary>
    public String Column => this.column;
    
    /// <summary>
    /// Full name of the column with optional alias prefix.
    /// </summary>
    public String FullName => this.fullName;
}
