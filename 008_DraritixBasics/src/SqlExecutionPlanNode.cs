using System.Collections.Generic;

namespace Draritix.Basics;

/// <summary>
/// A step of what the SQL engine is about to do, before it does any of it.
/// </summary>
/// <remarks>
/// The kind, the algorithm and the estimate are not known when the step is
/// built; they are set once the query plan is known, and until then the
/// estimate reads as unknown.
/// </remarks>
public sealed class SqlExecutionPlanNode
{
	/// <summary>
	/// Creates a step out of how it is described, its parameters, its alias and its steps.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	public SqlExecutionPlanNode(
		GlobalState                         owner,
		ExecutionOptions                    executionOptions,
		string?                             description,
		string?                             parameters,
		string?                             alias,
		IReadOnlyList<SqlExecutionPlanNode> children
		)
	{
		// The children list is kept as given, not copied, so the plan tree is only as fixed as
		// that list.
		Description = description;
		Parameters = parameters;
		Alias = alias;
		Children = children;
	}

	/// <summary>
	/// How the step is described, such as the name of the invoked view.
	/// </summary>
	public string? Description{ get; }

	/// <summary>
	/// What the step does with, such as the table it reads.
	/// </summary>
	public string? Parameters{ get; }

	/// <summary>
	/// Name under which the step is registered, empty when it is unnamed.
	/// </summary>
	public string? Alias{ get; }

	/// <summary>
	/// Steps this step is built on, in the order they are taken up.
	/// </summary>
	/// <returns>Steps.</returns>
	public IReadOnlyList<SqlExecutionPlanNode> Children{ get; }

	/// <summary>
	/// Kind of step; known once the query plan is.
	/// </summary>
	public SqlExecutionStepKind Kind{ get; set; }

	/// <summary>
	/// Physical algorithm chosen for a join or a union, such as a hash join or a merge join.
	/// </summary>
	/// <returns>Algorithm; <c>null</c> when none has been chosen.</returns>
	public string? Algorithm{ get; set; }

	/// <summary>
	/// Estimate of the rows the step produces.
	/// </summary>
	/// <returns>Estimate; <c>null</c> when it is not known.</returns>
	public long? EstimatedRows{ get; set; }

	/// <inheritdoc/>
	public override string ToString()
	{
		var result = new System.Text.StringBuilder();

		ToText(result, 0);

		return result.ToString();
	}

	private void ToText(
		System.Text.StringBuilder           result,
		int                                 depth
		)
	{
		// Two spaces per level of depth: a step three levels down starts with six spaces.
		result.Append(' ', depth* 2);
		// A null description appends nothing, leaving only the indent and any alias or parameters
		// on the line.
		result.Append(Description);

		if (!string.IsNullOrEmpty(Alias))
		{
			result.Append(" [")
				.Append(Alias)
				.Append(']');
		}

		if (!string.IsNullOrEmpty(Parameters))
		{
			result.Append(": ")
				.Append(Parameters);
		}

		result.AppendLine();

		// Children are written depth-first in their list order, each below its parent and one
		// level further in.
		foreach (var child in Children)
		{
			child.ToText(result, depth + 1);
		}
	}
}
