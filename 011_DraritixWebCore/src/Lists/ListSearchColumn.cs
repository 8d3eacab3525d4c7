namespace Draritix.Web.Core.Lists;

/// <summary>
/// A column that the search text of a list is looked up in, and how.
/// </summary>
/// <param name="Column">The column searched.</param>
/// <param name="Mode">How the search text is matched, one of <see cref="ListSearchModes"/>.</param>
public sealed record ListSearchColumn(Draritix.Data.DatabaseColumn Column, string Mode);
