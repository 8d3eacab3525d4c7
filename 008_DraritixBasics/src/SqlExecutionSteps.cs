using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics;

/// The collection of top-level SQL execution steps for a statement, with its running count.
[JsonDocumentation("The collection of top-level SQL execution steps for a statement, with its running count.", Title = "Sql Execution Steps", AvailableSince = "25.0")]
public class SqlExecutionSteps : ICollection<SqlExecutionStep>
{
    private readonly List<SqlExecutionStep> _list = [];
    /// <summary>
    /// Guards only the top-level list; each step's Children is locked separately on the children
    /// object itself.
    /// </summary>
    private readonly object _lock = new();

    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.SqlExecutionSteps, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.SqlExecutionSteps", AvailableSince = "25.0")]
    [Newtonsoft.Json.JsonProperty(nameof(MetadataType))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(MetadataType))]
    public string MetadataType { get; } = typeof(SqlExecutionSteps).FullName;

    [JsonDocumentation("Number of top-level steps currently in the collection.", AvailableSince = "25.0")]
    [Newtonsoft.Json.JsonProperty(nameof(Count), Order = 10)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Count))]
    [System.Text.Json.Serialization.JsonPropertyOrder(10)]
    public int Count
    {
        get
        {
            // Counted under the lock so a concurrent Add or Remove is never seen half-done.
            lock (_lock)
            {
                return _list.Count;
            }
        }
    }

    public bool IsReadOnly => false;

    public SqlExecutionSteps() { }

    public SqlExecutionSteps(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<SqlExecutionStep> steps)
    {
        // The owner and options are not kept; the steps are added as given.
        AddRange(steps);
    }

    /// Adds a top-level step.
    public void Add(SqlExecutionStep step)
    {
        lock (_lock)
        {
            _list.Add(step);
        }
    }

    public void AddRange(IEnumerable<SqlExecutionStep> steps)
    {
        lock (_lock)
        {
            _list.AddRange(steps);
        }
    }

    /// Clones the collection, cloning each top-level step.
    public SqlExecutionSteps Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        lock (_lock)
        {
            // Enumerating this takes a snapshot via GetList, so the clone sees a fixed set of
            // top-level steps.
            return new SqlExecutionSteps(owner, executionOptions, this.Select(a => a.Clone(owner, executionOptions)));
        }
    }

    /// All steps in this collection, flattened across the top-level steps and their trees;
    /// the nested steps are returned as copies for reading.
    public IEnumerable<SqlExecutionStep> GetSqlExecutionStepsInTreeForRead(GlobalState owner, ExecutionOptions executionOptions)
    {
        foreach (var topLevelStep in GetList())
        {
            // Top-level steps are yielded as the live instances; only the nested steps below them
            // are read copies.
            yield return topLevelStep;

            // Skip(1) drops the top-level step itself, which was already yielded above.
            foreach (var step in new[] { topLevelStep }.Traverse(a => GetChildList(a)).Skip(1))
            {
                yield return step.CloneWithoutChildren(owner, executionOptions);
            }
        }
    }

    /// A point-in-time copy of the step's children, taken under a lock on the children.
    private static List<SqlExecutionStep> GetChildList(SqlExecutionStep step)
    {
        lock (step.Children)
        {
            // Copied under the lock so the traversal can walk the children without holding it and
            // without seeing them change mid-walk.
            return step.Children.ToList();
        }
    }

    /// All steps in the tree as the live instances themselves, for when they must be updated.
    public IEnumerable<SqlExecutionStep> GetSqlExecutionStepsInTreeForChange(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Enumerating this yields the top-level steps and every nested step as live objects, not
        // copies.
        return this.Traverse(a => GetChildList(a));
    }

    /// All SQL input/outputs logged by the steps of this collection.
    public IEnumerable<LoggedSessionIO> GetLoggedSessionGalvodorInTreeForRead(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetSqlExecutionStepsInTreeForRead(owner, executionOptions)
            .SelectMany(a => a.LoggedSessionGalvoDor);
    }

    /// A point-in-time copy of the top-level steps.
    public IReadOnlyList<SqlExecutionStep> GetList()
    {
        lock (_lock)
        {
            // Returns an array copy, so callers can enumerate it while other threads add or remove
            // steps.
            return _list.ToArray();
        }
    }

    public IEnumerator<SqlExecutionStep> GetEnumerator()
    {
        // Enumerates a snapshot, so the collection may change during a foreach without an
        // exception.
        return GetList().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Clear()
    {
        lock (_lock)
        {
            _list.Clear();
        }
    }

    public bool Contains(SqlExecutionStep item)
    {
        lock (_lock)
        {
            return _list.Contains(item);
        }
    }

    public void CopyTo(SqlExecutionStep[] array, int arrayIndex)
    {
        lock (_lock)
        {
            _list.CopyTo(array, arrayIndex);
        }
    }

    public bool Remove(SqlExecutionStep item)
    {
        lock (_lock)
        {
            return _list.Remove(item);
        }
    }

    /// The existing step with the same description and parameters, if any.
    internal SqlExecutionStep? FindExistingSibling(string description, string parameters)
    {
        lock (_lock)
        {
            foreach (var existingStep in _list)
            {
                // Matching uses ordinal string equality on both fields; the first match in
                // insertion order wins.
                if (existingStep.Description == description && existingStep.Parameters == parameters)
                {
                    return existingStep;
                }
            }
        }

        return null;
    }

    /// Replaces a step with another one; returns false when the step to replace is not present.
    internal bool TryReplace(SqlExecutionStep oldStep, SqlExecutionStep newStep)
    {
        lock (_lock)
        {
            // IndexOf finds the first equal entry, so only that occurrence is replaced when a step
            // appears twice.
            var index = _list.IndexOf(oldStep);
            if (index < 0)
            {
                return false;
            }

            _list[index] = newStep;
            return true;
        }
    }
}
