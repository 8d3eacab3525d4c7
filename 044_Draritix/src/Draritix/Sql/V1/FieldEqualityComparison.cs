using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// A single &lt;table&gt;.&lt;column&gt; = &lt;table&gt;.&lt;column&gt;.
/// </summary>
public class FieldEqualityComparison
{
    /// <summary>
    /// Left and right are fixed at construction; the pair is not normalized, so which table appears
    /// on which side depends on the caller.
    /// </summary>
    private readonly DatabaseColumn _leftField;
    private readonly DatabaseColumn _rightField;

    public FieldEqualityComparison(DatabaseColumn leftField, DatabaseColumn rightField)
    {
        _leftField = leftField;
        _rightField = rightField;
    }

    public DatabaseColumn LeftField => _leftField;

    public DatabaseColumn RightField => _rightField;
}

/// <summary>
/// A conjunction (AND) of"equality comparisons" between two columns, so a<c>A.x = B.y and A.z = B.w</c>
/// (see also <see cref="FieldEqualityComparison"/> for the atomic part).
/// Each of these can be pushed down, or can be used in an expression which can be pushed down.
/// </summary>
public class FieldEqualityComparisons : List<FieldEqualityComparison>
{
    /// <summary>
    /// Only stored and exposed; nothing in this class checks that the listed comparisons actually
    /// cover every filter.
    /// </summary>
    private readonly bool _filtersComplete;

    public FieldEqualityComparisons
    (
        IEnumerable<FieldEqualityComparison> collection,
        bool filtersComplete
    ) : base(collection)
    {
        _filtersComplete = filtersComplete;
    }

    public bool FiltersComplete => _filtersComplete;
}
