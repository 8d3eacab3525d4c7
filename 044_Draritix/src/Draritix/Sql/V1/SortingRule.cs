using System;

using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// One column in an ORDER BY clause.
/// </summary>
public class SortingRule
{
  /// <summary>
  ///   Gets the Alias.
  /// </summary>
  public String? Alias
  {
    get;
  }

  /// <summary>
  ///   Gets the Name.
  /// </summary>
  public String Name
  {
    get;
  }

  /// <summary>
  ///   Gets the Index.
  /// </summary>
  public int Index
  {
    get;
  }

  /// <summary>
  ///   Gets the SortDirection.
  /// </summary>
  public SortDirection SortDirection
  {
    get;
  }

  /// <summary>
  ///   Gets whether to sort over the full set.
  /// </summary>
  public Boolean SortOverFullSet
  {
    get;
  }

  /// <summary>
  ///   Gets the optional position. Null when absent.
  /// </summary>
  public Int64? Position
  {
    get;
  }

  /// <summary>
  /// Index defaults to -1 and Position to null when the caller does not supply them; fullSet
  /// defaults to false, so sorting covers only the current set unless asked.
  /// </summary>
  public SortingRule(String? alias, string name, SortDirection sortDirection, int index = -1, bool fullSet = false,
    Int64? position = null)
  {
    Alias = alias;
    Name = name;
    SortDirection = sortDirection;
    Index = index;
    SortOverFullSet = fullSet;
    Position = position;
  }

  public override string ToString()
  {
    // Alias, index and position are left out, so two rules on the same name and direction print
    // alike.
    return $"{Name} {SortDirection}";
  }
}
