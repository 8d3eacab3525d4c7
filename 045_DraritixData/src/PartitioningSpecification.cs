using System.Collections.Generic;

namespace Draritix.Data
{
/// <summary>
/// A partitioning key specification.
/// </summary>
public class PartitioningSpecification
{
    private string _method;
    private readonly List<string> _columns;

    /// <summary>
    /// Constructs the partitioning key specification of <paramref name="columns"/> using method <paramref name="method"/>.
    /// </summary>
    /// <param name="method">Method of partitioning key.</param>
    /// <param name="columns">Columns in the partitioning key.</param>
    public PartitioningSpecification(string method, IEnumerable<string> columns)
    {
        Method = method;
        // The columns are copied into a new list, so the caller's sequence can change afterwards
        // without effect; a null sequence throws.
        _columns = new List<string>(columns);
    }

    /// <summary>
    /// Returns the method of partitioning the partitioning key.
    /// </summary>
    public string Method
    {
        get => _method;
        set => _method = value;
    }

    /// <summary>
    /// Returns the columns in the partitioning key.
    /// </summary>
    public List<string> Columns => _columns;
}
}
