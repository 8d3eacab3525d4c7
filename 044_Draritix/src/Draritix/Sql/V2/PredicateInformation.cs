using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Class containing predicate information.
/// </summary>
internal class PredicateInformation
{
    public PredicateInformation(ProjectionMeta projectionMeta, FieldEqualityComparisons fieldsToMatch)
    {
        ProjectionMeta = projectionMeta;
        FieldsToMatch = fieldsToMatch;
    }

    /// <summary>
    /// Gets or sets the metadata (including expression) for the predicate.
    /// </summary>
    /// <value>
    /// The metadata (including expression) for the predicate.
    /// </value>
    /// <remarks>
    /// Used for reference and potentially not robust flat file access.
    /// </remarks>
    public ProjectionMeta ProjectionMeta { get; set; }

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

    /// <summary>
    /// Whether the predicate is a pure value expression over the joined rows (see <see cref="JoinPredicateAnalysis.IsTransparent"/>).
    /// </summary>
    public bool IsTransparent { get; set; }

    /// <summary>
    /// The predicate split into its terms, when it could be analysed; otherwise null.
    /// </summary>
    public JoinPredicateAnalysis Analysis { get; set; }
}
