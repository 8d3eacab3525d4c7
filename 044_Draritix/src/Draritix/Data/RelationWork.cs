using System;
using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// The state of the analysis of one relation in one partition.
/// </summary>
internal sealed class RelationWork
{
    public RelationWork(AnalysedRelation analysed, RelationPartitionResult result, ParentIndex index)
    {
        Analysed = analysed;
        Result = result;
        Index = index;
    }

    /// <summary>
    /// The relation analysed.
    /// </summary>
    public AnalysedRelation Analysed { get; }

    /// <summary>
    /// The result of the relation in the partition.
    /// </summary>
    public RelationPartitionResult Result { get; }

    /// <summary>
    /// The index of the referenced keys of the parent.
    /// </summary>
    public ParentIndex Index { get; }

    /// <summary>
    /// Per carried attribute, its position among the carried attribute columns of the index.
    /// </summary>
    public int[] CarriedAttributeTargetIndices { get; set; }

    /// <summary>
    /// Positions of the child columns in a row of the child table.
    /// </summary>
    public int[] ChildColumnIndices { get; set; } = Array.Empty<int>();

    /// <summary>
    /// Positions of the carried attributes in a row of the child table.
    /// </summary>
    public int[] CarriedAttributeIndices { get; set; } = Array.Empty<int>();

    /// <summary>
    /// Position of the single-column primary key in a row of the child table; -1 when there is none.
    /// </summary>
    public int IdIndex { get; set; } = -1;

    /// <summary>
    /// Whether the key is compared case sensitive, as in the index of the parent.
    /// </summary>
    public bool KeyIsCaseSensitive => Index?.CaseSensitive ?? false;

    /// <summary>
    /// Whether the analysis of the relation was given up.
    /// </summary>
    public bool Abandoned { get; set; }

    /// <summary>
    /// Whether contradicting the relation at the first exception is suspended, since values moved while reading.
    /// </summary>
    public bool EarlyRefutationSuspended { get; set; }

    /// <summary>
    /// The values of the child found filled, once each.
    /// </summary>
    public HashSet<string> FilledValues { get; } = new HashSet<string>(StringComparer.Ordinal);

    /// <summary>
    /// The values of the child without a parent so far, waiting for the parent to be read completely.
    /// </summary>
    public Dictionary<string, PotentialException> PotentialExceptions { get; } = new Dictionary<string, PotentialException>(StringComparer.Ordinal);

    /// <summary>
    /// The values whose parent the platform did find when asked again.
    /// </summary>
    public HashSet<string> NotFound { get; } = new HashSet<string>(StringComparer.Ordinal);

    /// <summary>
    /// The exceptions reported, so each is reported once.
    /// </summary>
    public HashSet<string> ExceptionsKeys { get; } = new HashSet<string>(StringComparer.Ordinal);
}
