using System.Diagnostics.CodeAnalysis;

namespace Draritix.Basics;

/// <summary>
/// What happens at one step of the run the user has in front of them.
///
/// For IDE users the steps of a run are the diagram: one box per step.
///
/// For analytics on the steps the kind is the key of it; the text of
/// <see cref="SqlExecutionStepDescriptions"/> is English and comes from this engine.
///
/// Unspecified until a step is about something specific.
/// </summary>
public enum SqlExecutionStepKind
{
    /// <summary>
    /// Zero is the default, so a step that names nothing specific reads as unspecified.
    /// </summary>
    Unspecified = 0,

    /// <summary>
    /// The statement itself where it carries the rows: the Query Tool, the Script Interpreter and the command line.
    /// </summary>
    Statement = 1,

    /// <summary>
    /// Values are explicit and serve as the analytics key, so they must stay unchanged when members
    /// are added or moved; new kinds take the next free number, 21.
    /// </summary>
    DataContainerRead = 2,
    ResultSet = 3,
    DataContainerWrite = 4,

    /// <summary>
    /// Selecting the companies or groups partitions to query against.
    /// </summary>
    SelectPartitions = 5,

    Synchronize = 6,
    ParallelWorker = 7,
    Join = 8,

    /// <summary>
    /// Semi join.
    /// </summary>
    SemiJoin = 9,

    /// <summary>
    /// Filter.
    /// </summary>
    Filter = 10,

    /// <summary>
    /// Order by.
    /// </summary>
    Sort = 11,

    /// <summary>
    /// Group by.
    /// </summary>
    GroupBy = 12,

    /// <summary>
    /// Aggregate.
    /// </summary>
    Aggregate = 13,

    /// <summary>
    /// Distinct.
    /// </summary>
    Distinct = 14,

    /// <summary>
    /// Top.
    /// </summary>
    Top = 15,

    /// <summary>
    /// Set operator: union, intersection, except.
    /// </summary>
    SetOperator = 16,

    /// <summary>
    /// Pivot.
    /// </summary>
    Pivot = 17,
    /// <summary>
    /// These carry the same names as the matching ProgressOperatorKind members, but their numbers
    /// differ, so convert by name rather than by value.
    /// </summary>
    ScalarSubquery = 18,
    Projection = 19,
    Render = 20
}
