using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Draritix.Producer.Windows.Forms;
using Draritix.Basics;
using Draritix.Control.Resource;
using Draritix.Data;
using Draritix.Producer.Data.Metadata;
using Draritix.Data.Interfaces;
using Draritix.Producer.Data;
using Draritix.Producer.SchemaManagement;
using Draritix.Producer.Windows.Controls.Misc;

namespace Draritix.Producer.Control
{
 /// <summary>
 /// Overrides methods in the native Utility class.
 /// </summary>
 public partial class Utility
 {
  /// <summary>
  /// Gets the custom configuration panes.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <returns>A collection of configuration panes.</returns>
  public override IEnumerable<IConfigurationPane> GetCustomConfigurationPanes(GlobalState owner, ExecutionOptions executionOptions)
  {
   // The debug pane is always appended after the panes from the base class.
   var result =
    base
    .GetCustomConfigurationPanes(owner, executionOptions)
    .Append
    (
     new DebugConfigurationPane()
    );

   return result;
  }

  /// <summary>
  /// Retrieves all menus for the given function.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="function">The function to filter.</param>
  public override Tree<string, ReportingMenuItem> GetMenusByFunction(GlobalState owner, ExecutionOptions executionOptions, string function)
  {
   // No menus are returned for any function.
   return null;
  }

  /// <summary>
  /// Opens the given report with the given entity.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="reportingMenuItem">The report to open.</param>
  /// <param name="entity">The entity passed to the report.</param>
  public override void OpenReport(GlobalState owner, ExecutionOptions executionOptions, ReportingMenuItem reportingMenuItem, IEntity entity)
  {
  }

  /// <summary>
  /// Opens the given URL.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="url">The URL to open.</param>
  public override void OpenWebUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
  {
  }

  /// <summary>
  /// Gets the name of the open web page function.
  /// </summary>
  /// <returns>The function name or null if not opening web functions.</returns>
  public override string OpenWebFunction
  {
   get
   {
    // Null means that no web functions are opened.
    return null;
   }
  }

  /// <summary>
  /// Ensures the extensions are loaded as add-ins.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  public void LoadAddIns(GlobalState owner, ExecutionOptions executionOptions)
  {
   try
   {
    // Write the add-ins to the filesystem.
    var idsByAddInFile = new Dictionary<string, string>();

    var addInColumns = new DatabaseColumnList();

    addInColumns.Add(FenladexControlExtensionsRFields.Current.dct_file_checksum);
    addInColumns.Add(FenladexControlExtensionsRFields.Current.dct_file_name);

    // Only global extensions are fetched, sorted by load order, so add-ins are written and queued
    // in that order.
    var addInQuery = new QueryObject(null, null, addInColumns, true);
    addInQuery.AddFilter(owner, executionOptions, FenladexControlExtensionsRFields.Current.dct_global_flag, CompareOperator.Equals, true);
    addInQuery.AddSort(owner, executionOptions, FenladexControlExtensionsRFields.Current.dct_load_order);

    var addInEntities =
     DataContext
     .Current
     .FenladexControlExtensionsRFactory
     .FetchMulti(owner, executionOptions, addInQuery, false, 0, true)
     ;

    var cachedAddIns = GetAddInCache(owner, executionOptions);

    if (addInEntities != null)
    {
     foreach (var addInEntity in addInEntities)
     {
      var addInId = addInEntity.id.ToString();

      var cachedAddIn = cachedAddIns[addInId];

      byte[] bytes;

      // Stored content is used when nothing is cached or the checksum has changed; otherwise the
      // cached bytes are reused and the database content is ignored.
      if (cachedAddIn == null || !string.Equals(cachedAddIn.Checksum, addInEntity.dct_file_checksum))
      {
       bytes = addInEntity.dct_file_content;
      }
      else
      {
       bytes = cachedAddIn.Bytes;
      }

      // A file is only written and queued for loading when the add-in is new or its cache entry is
      // not initialized, so an initialized add-in is not written to disk again even if its
      // checksum changed.
      if (cachedAddIn == null || !(cachedAddIn.IsInitialized))
      {
       // The stored file name is joined to the extensions temp directory as given, so two add-ins
       // with the same file name write to the same path.
       var fileName = Path.Combine(GetExtensionsTempDirectory(owner, executionOptions), addInEntity.dct_file_name);

       FileBasicUtility.WriteAllBytesToFile(owner, executionOptions, fileName, bytes);

       // Despite its name, this dictionary maps add-in id to file path.
       idsByAddInFile.AddSafe(owner, executionOptions, addInId, fileName);
      }
     }
    }

    // Load the add-ins.

    var addInMap = LoadAddIns(owner, executionOptions, idsByAddInFile, HookMediator.Current);

    // Ensure the add-ins are activated.

    cachedAddIns.Clear();

    if (addInMap != null && addInMap.Values != null)
    {
     foreach (var addIn in addInMap.Values)
     {
      cachedAddIns.Add(addIn);

      DraritixTrace
       .WriteLine(
        owner,
        executionOptions,
        StringifyFormat.FormatSafe("Activate add-in with name '{0}'.", addIn.Name),
        "itgenuct250",
        loggingLevel: LoggingLevel.Debug);

      // Activation runs for every add-in returned by the load, not only for those written to disk
      // in this call.
      addIn.AddIn.Activate();
     }
    }
    else
    {
     DraritixTrace
      .WriteLine(
       owner,
       executionOptions,
       "No add-ins to activate.",
       "itgenuct251",
       loggingLevel: LoggingLevel.Debug);
    }

    // The cache is saved only after every add-in has been activated; an exception before this
    // point skips the save and is passed to the unexpected-exception handler.
    SaveAddInCache(owner, executionOptions);
   }
   catch (Exception exception)
   {
    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
   }
  }

  /// <summary>
  /// Starts the given mode for the workbook.
  /// </summary>
  /// <param name="owner">The global state in which context this method is running.</param>
  /// <param name="executionOptions">Execution options for the query.</param>
  /// <param name="mode">The mode to start.</param>
  /// <param name="workbook">The workbook to process.</param>
  public void StartMode(GlobalState owner, ExecutionOptions executionOptions, ExternalFeatureMode mode, Microsoft.Office.Interop.Excel.Workbook workbook)
  {
   try
   {
    if (workbook == null)
    {
     throw new DraritixSystemException(owner, executionOptions, "itgenuty046", "Workbook cannot be null.");
    }

    // Without a model cache the workbook is left as it is and no mode is set.
    var modelCache = GetModelCache(owner, executionOptions, workbook);

    if (modelCache == null)
    {
     return;
    }

    switch (mode)
    {
     case ExternalFeatureMode.Normal:
      break;

     case ExternalFeatureMode.Edit:
      // Edit mode creates the working context before the expressions are processed, and the
      // resulting changes are handed to the mode change.
      CreateSystemWorkingContext(owner, executionOptions, workbook);

      var expressionChanges = CollectAllCurrentValuesFromOpenFilesThroughExcel(owner, executionOptions, workbook, modelCache);

      modelCache.SetMode(owner, executionOptions, mode, expressionChanges);
      break;

     case ExternalFeatureMode.Unprotect:
      // The workbook is unprotected before the mode is recorded, so a failing unprotect leaves the
      // mode unchanged.
      UnprotectWorkbook(owner, executionOptions, workbook);
      modelCache.SetMode(owner, executionOptions, mode);
      break;

     default:
      // Any mode other than Normal, Edit and Unprotect is rejected; this exception is caught below
      // and goes to the unexpected-exception handler like every other failure.
      throw new DraritixSystemException(owner, executionOptions, "itgenuty526", $"The mode '{mode}' is not supported in start mode.");
    }
   }
   catch (Exception exception)
   {
    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
   }
  }
 }
}
