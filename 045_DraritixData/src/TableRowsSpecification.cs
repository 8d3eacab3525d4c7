/*
 * Holds table rows as column-name-to-value dictionaries, plus key column names and two flags.
 */
using System.Collections.Generic;

namespace Draritix.Data
{
/// <summary>
/// A table rows specification.
/// </summary>
public class TableRowsSpecification
{
    private readonly List<string> _keyColumns = new List<string>();
    /// <summary>
    /// Each dictionary is one row; both lists are created once and never replaced, so callers fill
    /// them in place.
    /// </summary>
    private readonly List<Dictionary<string, object>> _values = new List<Dictionary<string, object>>();
    private bool _maintain;
    private bool _removeOthers;

    public List<string> KeyColumns => _keyColumns;

    public bool Maintain
    {
        get => _maintain;
        set => _maintain = value;
    }

    public bool RemoveOthers
    {
        get => _removeOthers;
        set => _removeOthers = value;
    }

    public List<Dictionary<string, object>> Values => _values;
}
}
