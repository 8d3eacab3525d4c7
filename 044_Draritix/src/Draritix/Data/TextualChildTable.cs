using System;
using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// A child table of textual relations with the same child columns, whose values are gathered once.
/// </summary>
internal sealed class TextualChildTable
{
    /// <summary>
    /// Full name of the child table.
    /// </summary>
    public string FullName { get; set; }

    /// <summary>
    /// The relations of the child table and columns.
    /// </summary>
    public List<RelationWork> Relations { get; } = new List<RelationWork>();

    /// <summary>
    /// The values of the child columns, once each.
    /// </summary>
    public HashSet<string> ChildValues { get; } = new HashSet<string>(StringComparer.Ordinal);

    /// <summary>
    /// Whether the values are checked against the parents.
    /// </summary>
    public bool Completed { get; set; }
}
