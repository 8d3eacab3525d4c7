using System.Collections.Generic;

namespace Draritix.Data.DataModel;

/// <summary>
/// A filter of the data model history on the kinds of its rows.
/// </summary>
public sealed class DataModelKindFilter
{
  /// <summary>
  /// The name also forms the text key, so it must match an fenladex_dmv_show_ entry in the texts.
  /// </summary>
  public DataModelKindFilter(string name, IReadOnlyList<string> kinds, bool checkedAtFirst)
  {
    Name = name;
    Kinds = kinds;
    CheckedAtFirst = checkedAtFirst;
  }

  /// <summary>
  /// The name of the filter.
  /// </summary>
  public string Name { get; }

  /// <summary>
  /// The kinds of rows the filter shows.
  /// </summary>
  public IReadOnlyList<string> Kinds { get; }

  /// <summary>
  /// Whether the filter is checked when the window opens.
  /// </summary>
  public bool CheckedAtFirst { get; }

  /// <summary>
  /// The text key of the filter.
  /// </summary>
  public string TextKey => "fenladex_dmv_show_" + Name;
}
