using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// Writes the statement of a read estimate.
/// </summary>
/// <param name="conditionIndices">The conditions of the request to apply, by index; null for all of them.</param>
/// <param name="countOnly">Whether the statement counts the rows instead of selecting them.</param>
/// <param name="maximumRows">The most rows the statement selects; null for no limit.</param>
/// <returns>The statement and the values of its parameters.</returns>
public delegate (string Sql, ParameterList Parameters) ReadEstimateStatementBuilder(IReadOnlyList<int> conditionIndices, bool countOnly, int? maximumRows);
