using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

// Members of the XML provider's added application tables (ExactOnlineXmlProvider.10.2.cs) that no file declares,
// written from their callers: the select columns of its reads of the XML tables and the division code column that
// they read and filter on. The column lists of the time transactions and project planning lines (with their
// employment organizations) are in no file: declared absent, as empty lists, so those tables read no columns.
public partial class ExactOnlineXmlProvider
{
  private DatabaseColumn partitionCodeColumnRaw;
  private DatabaseColumn partitionCodeColumnAliased;

  /// <summary>
  /// The division code column of the XML tables (DIVISION_CODE), as the rows read give it.
  /// </summary>
  private DatabaseColumn _partitionCodeColumnRaw
    => partitionCodeColumnRaw ??= new DatabaseColumn(GlobalState.ForProperty(nameof(_partitionCodeColumnRaw)), null, "DIVISION_CODE", "string", "varchar2");

  /// <summary>
  /// The division code under the name of the tables' division parameter (division).
  /// </summary>
  private DatabaseColumn _partitionCodeColumnAliased
    => partitionCodeColumnAliased ??= new DatabaseColumn(GlobalState.ForProperty(nameof(_partitionCodeColumnAliased)), null, "division", "string", "varchar2");

  /// <summary>Columns of the time transactions: in no file.</summary>
  private static readonly string[] _timeTransactionColumns = [];

  /// <summary>Columns of the employment organizations of the time transactions: in no file.</summary>
  private static readonly string[] _timeTransactionEmploymentOrganizationColumns = [];

  /// <summary>Columns of the project planning lines: in no file.</summary>
  private static readonly string[] _projectPlanningLineColumns = [];

  /// <summary>Columns of the employment organizations of the project planning lines: in no file.</summary>
  private static readonly string[] _projectPlanningEmploymentOrganizationColumns = [];

  /// <summary>
  /// Adds a text column of the given name at the next position of the select list.
  /// </summary>
  private void AddSelectColumn(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumnList selectColumns, string name, bool nullable = false)
  {
    selectColumns.Add(new DatabaseColumn(owner, executionOptions, name, "string", "varchar2", nullable, position: selectColumns.Count));
  }
}

/// <summary>
/// Adding to a list that other threads fill too (the rows of the XML provider's added application tables), declared
/// by no file; written from its callers.
/// </summary>
internal static class ExactOnlineListExtensions
{
  /// <summary>
  /// Adds the items to the list under a lock on the list.
  /// </summary>
  internal static void AddRangeLocked<T>(this List<T> list, GlobalState owner, ExecutionOptions executionOptions, IEnumerable<T> items)
  {
    lock (list)
    {
      list.AddRange(items);
    }
  }
}
