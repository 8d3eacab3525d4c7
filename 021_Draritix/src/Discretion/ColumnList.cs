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

  internal bool IsCompanyScoped { get; set; }
}

/// <summary>
/// A column of a <see cref="ColumnList"/>.
/// </summary>
internal sealed class ColumnListItem
{
  internal ColumnListItem(string column, bool required)
  {
    Column   = column;
    Required = required;
  }

  internal string Column { get; }

  internal bool Required { get; }
}
