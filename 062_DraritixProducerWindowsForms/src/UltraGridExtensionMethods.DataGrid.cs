using System;
using System.Collections.Generic;
using System.Linq;

using Infragistics.Win.UltraWinDataSource;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The columns of a grid's data source made from a result set, and the values of its cells given from the result set's
  /// rows, as the Query Tool's results, the task manager, the event log and the other grids over a result set fill them.
  /// </summary>
  public static partial class UltraGridExtensionMethods
  {
    /// <summary>
    /// Replaces the columns with one column for each field of the result set, of the field's .NET type (text for the
    /// columns that show a value list, which the predicate picks out), leaving out the hidden columns; the lookup gives
    /// for each column's name the position of its value in the result set's rows.
    /// </summary>
    public static void AddColumnsToDataGrid(GlobalState owner, ExecutionOptions executionOptions, UltraDataColumnsCollection columns, ResultSet resultSet, out Dictionary<string, int> columnPositionLookup, string[] hiddenColumns = null, Func<string, bool> isValueListColumn = null)
    {
      columns.Clear();
      columnPositionLookup = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

      if (resultSet?.Fields == null)
      {
        return;
      }

      foreach (DatabaseColumn field in resultSet.Fields)
      {
        if (hiddenColumns != null && hiddenColumns.Contains(field.Name, StringComparer.OrdinalIgnoreCase) || columns.Exists(field.Name))
        {
          continue;
        }

        Type dataType = isValueListColumn != null && isValueListColumn(field.Name)
          ? typeof(string)
          : (string.IsNullOrEmpty(field.DotnetDataType) ? null : Type.GetType(field.DotnetDataType, false, true)) ?? typeof(object);

        UltraDataColumn column = columns.Add(field.Name, dataType);
        column.Tag = field;

        columnPositionLookup[field.Name] = field.Position;
      }
    }

    /// <summary>
    /// Gives the requested cell the value of the result set's row; a database null is an empty cell.
    /// </summary>
    public static void AssignCellData(GlobalState owner, ExecutionOptions executionOptions, CellDataRequestedEventArgs e, object dataElement)
    {
      e.Data = dataElement is DBNull ? null : dataElement;
    }
  }
}
