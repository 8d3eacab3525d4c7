using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Documents;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Data.Module;
using Draritix.Producer.Windows.Controls.Misc;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Misc;
using Microsoft.Office.Interop.Excel;
using Microsoft.Vbe.Interop;
using Window = Microsoft.Office.Interop.Excel.Window;

namespace Draritix.Producer.Control
{
 public partial class Utility : UtilityBase
 {
  /// <summary>
  /// Determines the Excel file format of the given extension.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="extension">The file extension which file format is required.</param>
  /// <returns>The file format.</returns>
  private XlFileFormat GetFileFormat(GlobalState owner, ExecutionOptions executionOptions, string extension)
  {
   // The comparison is exact and case-sensitive, so ".XLSM" and any unknown or null extension map
   // to the plain xlsx format.
   switch (extension)
   {
    case ".xlsb":
     return XlFileFormat.xlExcel12;

    case ".xlsm":
     return XlFileFormat.xlOpenXMLWorkbookMacroEnabled;

    case ".xlsx":
    default:
     return XlFileFormat.xlOpenXMLWorkbook;
   }
  }

  /// <summary>
  /// Gets the fully qualified path to the currently open workbook.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <returns>Null if there is no current workbook.</returns>
  public string GetCurrentOpenFile(GlobalState owner, ExecutionOptions executionOptions)
  {
   try
   {
    var application = Globals.ThisAddIn.Application;

    // With no workbook active null is returned; any failure is passed to the handler and also
    // yields null.
    if (application.ActiveWorkbook != null)
    {
     return application.ActiveWorkbook.FullName;
    }

    return null;
   }
   catch (Exception exception)
   {
    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
   }

   return null;
  }

  /// <summary>
  /// Validates whether the Workbook object still represents a running instance of Excel with an open workbook file.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="workbook">The workbook to check.</param>
  /// <returns>True when open, false otherwise.</returns>
  public bool IsWorkbookStillOpen(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
  {
   if (workbook == null)
   {
    return false;
   }

   try
   {
    // Reading any property is enough to probe the COM object; an exception means the workbook or
    // its proxy is gone.
    string name = workbook.Name;

    return true;
   }
   catch (COMException comEx) when (Utility.IsWorkbookClosed(comEx)) // Workbook is closed
   {
    DraritixTrace
     .WriteLine(
      owner,
      executionOptions,
      $"The workbook is no longer open in Excel: {comEx.Message}",
      "itgenuct333",
      loggingLevel: LoggingLevel.Warning);

    return false;
   }
   catch (InvalidComObjectException invalidComObjEx)
   {
    DraritixTrace
     .WriteLine(
      owner,
      executionOptions,
      $"The reference to the workbook can no longer be used: {invalidComObjEx.Message}",
      "itgenuct333",
      loggingLevel: LoggingLevel.Warning);

    return false;
   }
   catch (InvalidCastException castEx) // RCW was disconnected
   {
    DraritixTrace
     .WriteLine(
      owner,
      executionOptions,
      $"The workbook reference has lost its interface: {castEx.Message}",
      "itgenuct333",
      loggingLevel: LoggingLevel.Warning);

    return false;
   }
  }

  /// <summary>
  /// True only for the three HRESULTs listed below; every other code counts as a live workbook.
  /// </summary>
  internal static bool IsWorkbookClosed(COMException comEx) {
   int hr = comEx.ErrorCode;

   // Common COM errors when a workbook is closed
   return hr == unchecked((int)0x80010108) || // Object disconnected from its clients
          hr == unchecked((int)0x800401A8) || // Object deleted
          hr == unchecked((int)0x800401FD);   // Object not connected to server
  }

  /// <summary>
  /// Closes the given workbook.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="workbook">The workbook to close.</param>
  /// <param name="saveChanges">Whether to save the changes when closing.</param>
  public void CloseWorkbook(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, bool saveChanges = true)
  {
   // The name is read before closing because the workbook object can no longer be used afterwards.
   var fullName = workbook.FullName;

   DraritixTrace
    .WriteLine(
     owner,
     executionOptions,
     $"Close workbook '{fullName}'.",
     "itgenuct246",
     loggingLevel: LoggingLevel.Debug);

   workbook.Close(saveChanges);
  }

  /// <summary>
  /// Saves the given workbook.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="workbook">The workbook to save.</param>
  public void SaveWorkbook(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
  {
   DraritixTrace
    .WriteLine(
     owner,
     executionOptions,
     "Saving workbook to disk.",
     "itgenuct247",
     loggingLevel: LoggingLevel.Debug);

   var start = DateTime.UtcNow;

   // The logged count leaves out the system worksheets, so it can be lower than the number of
   // sheets actually saved.
   var numberOfSheets = workbook.Sheets.Count - NumberOfSystemWorksheets;

   DraritixTrace
    .WriteLine(
     owner,
     executionOptions,
     StringifyFormat.FormatSafe("Saving {0:N0} sheets.", numberOfSheets),
     "itgenuct248",
     quantity: numberOfSheets,
     loggingLevel: LoggingLevel.Debug);

   try
   {
    workbook.Save();
   }
   catch (COMException comException) when (comException.ErrorCode == -2146827284)
   {
    var executionHint = DataContext.Current.Translations.fenladex_uty730_hint;

    throw new ValidationException(owner, executionOptions, "itgenuty730", DataContext.Current.Translations.fenladex_uty730_msg, executionHint);
   }

   // Milliseconds are cast to int; this covers only the time taken by the save itself.
   var durationInMilliseconds = (int)((DateTime.UtcNow - start).TotalMilliseconds);

   DraritixTrace
    .WriteLine(
     owner,
     executionOptions,
     StringifyFormat.FormatSafe("Workbook saved to disk. Took {0:N0} ms.", durationInMilliseconds),
     "itgenuct249",
     durationMs: durationInMilliseconds,
     loggingLevel: LoggingLevel.Debug);
  }

  /// <summary>
  /// Remove references between Excel table and range. The tables become ranges.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="workbook">The workbook to process.</param>
  public void ConvertExcelTablesToRanges(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
  {
   try
   {
    foreach (Worksheet worksheet in workbook.Worksheets)
    {
     // Each table becomes a plain range; a failure stops the loop and can leave some tables
     // already converted.
     foreach (ListObject excelTable in worksheet.ListObjects)
     {
      excelTable.Unlist();
     }
    }
   }
   catch (Exception exception)
   {
    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
   }
  }

  /// <summary>
  /// Registers a VBA reference.
  /// </summary>
  /// <param name="workbook">The workbook which references are modified.</param>
  /// <param name="fileName">The file which is to be referenced at the VBA level.</param>
  public void RegisterVbaReference(Workbook workbook, string fileName)
  {
   VBProject project   = workbook.VBProject;
   References references = project.References;

   // Accessing VBProject can fail when Excel does not trust access to the VBA project; nothing
   // here catches that.
   references.AddFromFile(fileName);
  }

  /// <summary>
  /// Executes the given macro.
  /// </summary>
  /// <param name="workbook">The workbook in which context this method is running.</param>
  /// <param name="macro">The VBA subroutine/function to run.</param>
  public void ExecuteMacro(Workbook workbook, string macro)
  {
   workbook
    .Application
    .Run
    (
     macro,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing,
     Type.Missing
     );
  }

  /// <summary>
  /// List all unique names of named ranges available in the given workbook.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="workbook">The workbook to check.</param>
  public List<string> AllUniqueNamedRangeNames(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
  {
   // Returns keys in dictionary order and fails when the workbook is null, because the called
   // method then returns null.
   return
    AllUniqueNamedRanges(owner, executionOptions, workbook)
     .Select(i => i.Key)
     .ToList();
  }

  /// <summary>
  /// List all Excel tables available in the given workbook.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="workbook">The workbook to check.</param>
  public List<string> AllExcelTableNames(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
  {
   return
    AllExcelTables(owner, executionOptions, workbook)
     .Select(i => i.Key)
     .ToList();
  }
 }
}
