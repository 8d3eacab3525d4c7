using System.Linq.Expressions;

using Draritix.Data;
using Draritix.Data.Formatters;

namespace Draritix.Sql.V2;

/// <summary>
/// Class containing predicate information.
/// </summary>
internal class PredicateInformation
{
    /// <summary>
    /// Gets or sets the metadata (including expression) for the predicate.
    /// </summary>
    /// <value>
    /// The metadata (including expression) for the predicate.
    /// </value>
    /// <remarks>
    /// Used for reference and potentially not robust flat file access.
    /// </remarks>
    public ExpressionMeta ExpressionMeta { get; set; }

    /// <summary>
    /// Gets or sets the set of field equalities of the predicate.
    /// </summary>
    /// <value>
    /// The set of field equalities of the predicate.
    /// </value>
    /// <remarks>
    /// Used for robust flat file access.
    /// </remarks>
    public FieldEqualityComparisons FieldsToMatch { get; set; }

    /// <summary>
    /// Gets a value indicating whether field matching is preferred over a full scan.
    /// </summary>
    /// <value>
    ///   <c>true</c> if field matching; otherwise, <c>false</c>.
    /// </value>
    public bool UseFieldMatching => FieldsToMatch != null && FieldsToMatch.Count > 0;
}
