using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data
{
/// <summary>
/// A unique key specification.
/// </summary>
public class UniqueKeySpecification
{
    private string _name;
    private readonly List<string> _columns;

    /// <summary>
    /// Constructs the unique key specification of <paramref name="columns"/> named <paramref name="name"/>.
    /// </summary>
    /// <param name="name">Name of the unique key.</param>
    /// <param name="columns">Columns in the unique key.</param>
    public UniqueKeySpecification(string name, IEnumerable<string> columns)
    {
        Name = name;
        // The columns are copied into a new list, so later changes to the caller's sequence do not
        // show up here; a null sequence throws.
        _columns = new List<string>(columns);
    }

    /// <summary>
    /// Returns the name of the unique key.
    /// </summary>
    public string Name
    {
        get => _name;
        set => _name = value;
    }

    /// <summary>
    /// Returns the columns in the unique key.
    /// </summary>
    public List<string> Columns => _columns;

    /// <summary>
    /// Returns a string version of the unique key.
    /// </summary>
    /// <returns>A string representation.</returns>
    public override string ToString()
    {
        // Example: name "UK_A" with columns "X" and "Y" gives "UK_A (X, Y)"; with no columns it
        // gives "UK_A ()".
        return Name + " (" + string.Join(", ", Columns) + ")";
    }
}
}
