using System;

namespace Draritix.Data;

/// <summary>
/// A change made to a data container's definition.
///
/// <para>
/// A change is identified by where it was made and by what it changed; the members are immutable so a
/// change can serve as a dictionary key without copying.
/// </para>
/// </summary>
public sealed class DefinitionChange : IEquatable<DefinitionChange>
{
  private readonly string m_DataContainer;

  private readonly string m_Member;

  private readonly string m_Keyword;

  /// <summary>
  /// Creates the identity of one change.
  /// </summary>
  /// <param name="dataContainer">The data container the change was made in, or <c>null</c> when there is none.</param>
  /// <param name="member">The object or rule the change applies to.</param>
  /// <param name="keyword">The modification made, or <c>null</c> when there is none.</param>
  public DefinitionChange(string dataContainer, string member, string keyword) {
    m_DataContainer = dataContainer;
    m_Member        = member;
    m_Keyword       = keyword;
  }

  public string DataContainer => m_DataContainer;

  public string Member => m_Member;

  public string Keyword => m_Keyword;

  public bool Equals(DefinitionChange other)
  {
    return other is not null
           && string.Equals(DataContainer, other.DataContainer, StringComparison.OrdinalIgnoreCase)
           && string.Equals(Member, other.Member, StringComparison.Ordinal)
           && string.Equals(Keyword, other.Keyword, StringComparison.OrdinalIgnoreCase);
  }

  public override bool Equals(object obj) => Equals(obj as DefinitionChange);

  /// <summary>
  /// Upper-casing before hashing keeps the hash in line with the case-insensitive equality; a null
  /// member throws here, so the member must be set for the change to be used as a key.
  /// </summary>
  public override int GetHashCode()
    => (DataContainer?.ToUpperInvariant().GetHashCode() ?? 0)
       ^ Member.GetHashCode()
       ^ (Keyword?.ToUpperInvariant().GetHashCode() ?? 0);

  public override string ToString()
  {
    // For example, container "A", member "T" and keyword "add" read as 'A': T 'add'.
    string change = Keyword is null ? Member : $"{Member} '{Keyword}'";

    return DataContainer is not null ? $"'{DataContainer}': {change}" : change;
  }

}
