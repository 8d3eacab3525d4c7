using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// Correlated EXISTS predicate. Child table is tested using conjuncts that qualify only the child side.
/// </summary>
public sealed class ChildExistsFilter
{
    /// <summary>
    /// owner and executionOptions are accepted but not stored. Conjuncts is kept as the given
    /// reference, not copied.
    /// </summary>
    public ChildExistsFilter(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        ObjectDefinition childObjectDefinition,
        DatabaseColumn parentCorrelationColumn,
        DatabaseColumn childCorrelationColumn,
        IReadOnlyList<SimpleFilter> conjuncts)
    {
        ChildObjectDefinition = childObjectDefinition;
        ParentCorrelationColumn = parentCorrelationColumn;
        ChildCorrelationColumn = childCorrelationColumn;
        Conjuncts = conjuncts;
    }

    /// <summary>
    /// Table definition of child.
    /// </summary>
    public ObjectDefinition ChildObjectDefinition { get; }

    /// <summary>
    /// Column on parent that links to child table.
    /// </summary>
    public DatabaseColumn ParentCorrelationColumn { get; }

    /// <summary>
    /// Column on child table that corresponds with parent column.
    /// </summary>
    public DatabaseColumn ChildCorrelationColumn { get; }

    /// <summary>
    /// Child-side predicates that select matching child rows.
    /// </summary>
    public IReadOnlyList<SimpleFilter> Conjuncts { get; }

    /// <summary>
    /// Renders as readable text such as "exists(T where c = p and a and b)". JoinNull formats the
    /// conjunct list, so the text after the final "and" depends on how it treats an empty list.
    /// </summary>
    public override string ToString()
    {
        return
            $"exists({ChildObjectDefinition.TableName} where {ChildCorrelationColumn.Name} = {ParentCorrelationColumn.Name} and {Draritix.Basics.StringifyFormat.JoinNull(" and ", Conjuncts)})";
    }
}

/// <summary>
/// Container for multiple existance checks.
/// </summary>
public class ChildExistsFilters
    : List<ChildExistsFilter>
{
    public ChildExistsFilters()
        : base()
    {
    }

    public ChildExistsFilters(int capacity)
        : base(capacity)
    {
    }

    /// <summary>
    /// Joins the filters' own ToString texts with ", ".
    /// </summary>
    public override string ToString()
    {
        return Draritix.Basics.StringifyFormat.JoinNull(", ", this);
    }
}
