using Draritix.Data.Providers.Abstract;

namespace Draritix.Data.Providers.DraritixStatuspage;

/// <summary>
/// A column of a Statuspage virtual table.
/// </summary>
internal sealed class StatuspageColumn(string name,
                                       string edmDataType,
                                       string json,
                                       bool nullable = true,
                                       bool writable = false,
                                       bool requiredOnInsert = false,
                                       ColumnKind kind = ColumnKind.Data,
                                       bool pathOnly = false,
                                       bool writeOnly = false)
{
  /// <summary>
  /// The constructor flags combine: requiredOnInsert or writeOnly also makes the column Writable,
  /// and a write-only column is never a top level member.
  /// </summary>
  internal string Name { get; } = name;

  internal string EdmDataType { get; } = edmDataType;

  // JSON member, optionally prefixed with `^` or `@`.
  internal string Json { get; } = json;

  internal bool Nullable { get; } = nullable;

  /// <summary>
  /// Sent on insert or update.
  /// </summary>
  internal bool Writable { get; } = writable | requiredOnInsert | writeOnly;

  /// <summary>
  /// Must be provided on insert.
  /// </summary>
  internal bool RequiredOnInsert { get; } = requiredOnInsert;

  internal ColumnKind Kind { get; } = kind;

  /// <summary>
  /// Taken from the request path rather than from the record.
  /// </summary>
  internal bool PathOnly { get; } = pathOnly;

  /// <summary>
  /// Sent on write but not read back.
  /// </summary>
  internal bool WriteOnly { get; } = writeOnly;

  /// <summary>
  /// The member name used when writing, without prefix.
  /// </summary>
  internal string WriteMember => Json?.TrimStart('^', '@');

  /// <summary>
  /// Whether the column is a readable top level member of the record.
  /// </summary>
  internal bool IsTopLevelMember => Json is
                                    {
                                      // Only a plain name qualifies: "^id", "@x", "a.b" and "" all
                                      // fail, even though WriteMember for "^id" is "id", because
                                      // TrimStart removes every leading '^' and '@'.
                                      Length: > 0
                                    } && char.IsLetter(Json[0]) && Json.IndexOf('.') < 0 && !WriteOnly;
}
