using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Draritix.Basics;
using Draritix.Control;
using Draritix.Data;
using Draritix.Producer.Data;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
 public partial class Utility
 {
  /// <summary>
  /// List all unique named ranges available in the given workbook.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="workbook">The workbook to check.</param>
  public Dictionary<string, Name> AllUniqueNamedRanges(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
  {
   try
   {
    if (workbook == null)
    {
     return null;
    }

    var resultSet =
     new Dictionary<string, Name>();

    try
    {
     // Workbook-level names are gathered first; a name is added only if its key is not already
     // present, so the first one found is kept.
     foreach (Name name in workbook.Names)
     {
      if (!IsSystemNamedAddress(owner, executionOptions, name))
      {
       var refName = name.Name;

       resultSet.AddOrKeepUntyped(owner, executionOptions, refName, name);
      }
     }
    }
    catch (Exception exception)
    {
     // The failing source ("workbook" or the sheet name) is recorded in the exception data before
     // rethrowing, so the log shows where enumeration stopped.
     exception.Data
      .AddOrKeepUntyped(
       owner,
       executionOptions,
       "draritix-control-all-named-ranges-source",
       "workbook");

     throw;
    }

    foreach (Worksheet excelWorksheet in workbook.Worksheets)
    {
     var excelWorksheetName = excelWorksheet.Name;

     try
     {
      // Sheet-level names whose key matches one already collected are kept out, which keeps the
      // entry from the workbook or from an earlier sheet.
      foreach (Name name in excelWorksheet.Names)
      {
       if (!IsSystemNamedAddress(owner, executionOptions, name))
       {
        var refName = name.Name;

        resultSet.AddOrKeepUntyped(owner, executionOptions, refName, name);
       }
      }
     }
     catch (Exception exception)
     {
      exception.Data
       .AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-control-all-named-ranges-source",
        "Sheet " + excelWorksheetName);

      throw;
     }
    }

    return
     resultSet;
   }
   catch (Exception exception)
   {
    throw;
   }
  }

  /// <summary>
  /// List all unique Excel tables available in the given workbook.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="workbook">The workbook to check.</param>
  public Dictionary<string, ListObject> AllExcelTables(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
  {
   try
   {
    if (workbook == null)
    {
     return null;
    }

    var resultSet = new Dictionary<string, ListObject>();

    foreach (Worksheet excelWorksheet in workbook.Worksheets)
    {
     foreach (ListObject excelTable in excelWorksheet.ListObjects)
     {
      // Table names are unique across a workbook in Excel, so each table gets its own key here.
      resultSet
       .AddSafe
        (
         owner, executionOptions,
         excelTable.Name,
         excelTable);
     }
    }

    return
     resultSet;
   }
   catch (Exception exception)
   {
    throw;
   }
  }

  /// <summary>
  /// Retrieves the named range from the parameterized workbook.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="workbook">The workbook to check.</param>
  /// <param name="objectName">The name of the named to find.</param>
  public Name GetExcelNamedRangeByName(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, string objectName)
  {
   try
   {
    if (workbook == null)
    {
     return null;
    }

    Name result = null;

    // Workbook-level names are searched before sheet-level ones, and matching ignores case; the
    // first match wins.
    foreach (Name name in workbook.Names)
    {
     if (IsSystemNamedAddress(owner, executionOptions, name))
     {
      continue;
     }

     if (string.Equals(name.Name, objectName, StringComparison.OrdinalIgnoreCase))
     {
      result = name;
      break;
     }
    }

    if (result == null)
    {
     foreach (Worksheet excelWorksheet in workbook.Worksheets)
     {
      foreach (Name name in excelWorksheet.Names)
      {
       if (IsSystemNamedAddress(owner, executionOptions, name))
       {
        continue;
       }

       if (string.Equals(name.Name, objectName, StringComparison.OrdinalIgnoreCase))
       {
        result = name;
        break;
       }
      }

      // The break in the inner loop ends only that loop, so the outer loop must also stop once a
      // match is found.
      if (result != null)
      {
       break;
      }
     }
    }

    return
     result;
   }
   catch (Exception exception)
   {
    // The requested name is added to the exception data before rethrowing to make the failure
    // easier to trace.
    exception
     .Data
     .AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-control-get-named-range-name",
      objectName);

    throw;
   }
  }

  /// <summary>
  /// Retrieves the Excel table from the parameterized workbook.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="workbook">The workbook to check.</param>
  /// <param name="objectName">The name of the Excel table to find.</param>
  public ListObject GetExcelTableByName(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, string objectName)
  {
   try
   {
    if (workbook == null)
    {
     return null;
    }

    ListObject result = null;

    foreach (Worksheet excelWorksheet in workbook.Worksheets)
    {
     foreach (ListObject excelTable in excelWorksheet.ListObjects)
     {
      // Table names are matched ignoring case; null is returned when no table matches.
      if (string.Equals(excelTable.Name, objectName, StringComparison.OrdinalIgnoreCase))
      {
       result = excelTable;
       break;
      }
     }

     if (result != null)
     {
      break;
     }
    }

    return
     result;
   }
   catch (Exception exception)
   {
    exception
     .Data
     .AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-control-get-table-name",
      objectName);

    throw;
   }
  }
 }
}
