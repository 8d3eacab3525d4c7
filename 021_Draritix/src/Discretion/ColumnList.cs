using System.Collections.Generic;

namespace Discretion;

#pragma warning disable 1591

/// <summary>
/// The columns that a request specification (<see cref="EntityRequestSpec.Source"/>) takes from a described source, written
/// from its callers: each column by name with whether it must be given, and whether the source is scoped to a company.
/// </summary>
internal sealed class ColumnList
{
  internal List<ColumnListItem> Items { get; } = new List<ColumnListItem>();

  internal bool IsCompanyScoped { get; init; }
}

/// <summary>
/// A column of a <see cref="ColumnList"/>.
/// </summary>
internal sealed record ColumnListItem(string Column, bool Required);
