/*
 * Turns repeat offsets into absolute cube coordinates, saves the active Excel workbook to bytes
 * through a temporary copy, and reads built-in and custom document properties from a workbook. The
 * two position methods share one shape: a block-defined layout picks an axis and direction from
 * the block, and the standard layout uses fixed axes. Property lookup is layered:
 * GetDocumentPropertyValue asks GetDocumentProperty for the property object and then reads its
 * Value. Retrying while Excel is busy is handled by ComBasicUtility. Two instance counters,
 * pendingCount and processedCount, grow across calls and appear in errors and trace output.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Draritix Control.
    /// </summary>
  public partial class Utility : UtilityBase
  {
    /// <summary>
    /// Under BlockDefinition the axis comes from blk_repeat_rows_along, and the direction decides
    /// the start point: Positive counts up from MinPoint, anything else counts back from MaxPoint.
    /// For example, along Row with MinPoint.Y 3, MaxPoint.Y 10 and offset 2, the result is 5 when
    /// Positive and 8 otherwise.
    /// </summary>
    internal long GetRepeatedRowPosition(
      GlobalState owner,
      ExecutionOptions executionOptions,
      TurningMethod turningMethod,
      iea_blocks_v block,
      Cube cube,
      long offset)
    {
      switch (turningMethod)
      {
        case TurningMethod.BlockDefinition:
          switch (block.blk_repeat_rows_along)
          {
            case iea_blocks_vBlk_repeat_rows_along.Column:
              // Any direction other than Positive falls to the MaxPoint branch.
              return block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive ? cube.MinPoint.X + offset : cube.MaxPoint.X - offset;
            case iea_blocks_vBlk_repeat_rows_along.Row:
              return block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive ? cube.MinPoint.Y + offset : cube.MaxPoint.Y - offset;
            case iea_blocks_vBlk_repeat_rows_along.Page:
              return block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive ? cube.MinPoint.Z + offset : cube.MaxPoint.Z - offset;
            default:
              throw new DraritixSystemException(owner, executionOptions, "itgenuty042", StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.", block.blk_repeat_rows_along));
          }
        // Standard layout never reads block, so rows always step along Y from MinPoint.
        case TurningMethod.Standard:
          return cube.MinPoint.Y + offset;
        default:
          throw new DraritixSystemException(owner, executionOptions, "itgenuty043", StringifyFormat.FormatSafe("The turning method {0} is invalid.", turningMethod));
      }
    }

    /// <summary>
    /// Mirrors GetRepeatedRowPosition but reads the block's column settings, and the standard
    /// layout uses X instead of Y.
    /// </summary>
    internal long GetRepeatedColumnPosition(
      GlobalState owner,
      ExecutionOptions executionOptions,
      TurningMethod turningMethod,
      iea_blocks_v block,
      Cube cube,
      long offset)
    {
      switch (turningMethod)
      {
        case TurningMethod.BlockDefinition:
          switch (block.blk_repeat_columns_along)
          {
            case iea_blocks_vBlk_repeat_columns_along.Column:
              return block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive ? cube.MinPoint.X + offset : cube.MaxPoint.X - offset;
            case iea_blocks_vBlk_repeat_columns_along.Row:
              return block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive ? cube.MinPoint.Y + offset : cube.MaxPoint.Y - offset;
            case iea_blocks_vBlk_repeat_columns_along.Page:
              return block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive ? cube.MinPoint.Z + offset : cube.MaxPoint.Z - offset;
            default:
              throw new DraritixSystemException(owner, executionOptions, "itgenuty044", StringifyFormat.FormatSafe("Repeat columns along '{0}' is not a valid value.", block.blk_repeat_columns_along));
          }
        case TurningMethod.Standard:
          // For example, MinPoint.X 4 with offset 3 gives 7, whatever the block says.
          return cube.MinPoint.X + offset;
        default:
          throw new DraritixSystemException(owner, executionOptions, "itgenuty045", StringifyFormat.FormatSafe("The turning method {0} is invalid.", turningMethod));
      }
    }

    /// <summary>
    /// Gets the bytes of the current document (assuming the data fits in the lexical context).
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">The options to use during execution.</param>
    /// <param name="fileFormat">Fileformat of the output.</param>
    /// <returns>Bytes of the document.</returns>
    public byte[] GetCurrentDocumentBytes(
      GlobalState owner,
      ExecutionOptions executionOptions,
      FileFormats fileFormat = FileFormats.Default)
    {
      // The active workbook is read at call time, before the format is checked.
      Workbook activeWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
      byte[] numArray;
      switch (fileFormat)
      {
        case FileFormats.Default:
          // The temporary file gets its name from the system temp folder.
          string tempFileName = Draritix.Data.FileUtility.GetTempFileName(owner, executionOptions, Path.GetTempPath());
          try
          {
            // SaveCopyAs writes a copy without changing the open workbook's path or saved state.
            activeWorkbook.SaveCopyAs(tempFileName);
            numArray = FileBasicUtility.ReadAllBytesFromFile(owner, executionOptions, tempFileName);
            break;
          }
          finally
          {
            // Runs whether the read succeeds or throws, so no temporary copy is left behind.
            FileBasicUtility.EnsureFileDeleted(owner, executionOptions, tempFileName);
          }
        // Any format other than Default returns null instead of throwing, so callers must handle
        // null.
        default:
          numArray = null;
          break;
      }
      return numArray;
    }

    /// <summary>
    /// Gets all the document properties in a dictionary with the name of the document
    /// set to the File Name key.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">The options to use during execution.</param>
    /// <param name="workbook">Workbook to scan.</param>
    /// <returns>A dictionary with all document properties in the specified workbook.</returns>
    public Dictionary<string, object> GetDocumentProperties(
      GlobalState owner,
      ExecutionOptions executionOptions,
      Workbook workbook)
    {
      if (workbook is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenapu047", "Workbook cannot be null.");
      }

      Dictionary<string, object> d = new Dictionary<string, object>();
      if (workbook != null)
      {
        // Some built-in properties raise a COMException when their Value is read. Each such
        // failure is logged and the property is stored as null, so one bad property does not stop
        // the scan.
        foreach (dynamic documentProperty in workbook.BuiltinDocumentProperties)
        {
          string str = (string) documentProperty.Name;
          object obj;
          try
          {
            obj = documentProperty.Value;
          }
          catch (COMException ex)
          {
            DraritixTrace.WriteLine(owner, executionOptions, ex.ToString(), "itgenuct220", null, null, null, null, LoggingLevel.Warning);
            obj = null;
          }
          // The indexer overwrites, so a repeated name keeps the last value.
          d[str] = obj;
        }

        // Path.GetFileName drops any directory part of the workbook name before it is stored under
        // "File name".
        d.AddSafe(owner, executionOptions, "File name", Path.GetFileName(workbook.Name));
        // Custom properties are added last with the indexer, so one named like a built-in property
        // or "File name" replaces that entry. Their Value reads are not guarded, so a COMException
        // here propagates to the caller.
        foreach (dynamic customDocumentProperty in workbook.CustomDocumentProperties)
        {
          string key = (string) customDocumentProperty.Name;
          object obj = customDocumentProperty.Value;
          d[key] = obj;
        }
      }
      return d;
    }

    /// <summary>
    /// Returns the custom property object itself, not its value, or null when the name is not
    /// found.
    /// </summary>
    private object GetDocumentProperty(
      GlobalState owner,
      ExecutionOptions executionOptions,
      Workbook workbook,
      string name)
    {
      if (workbook is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty679", "Missing workbook.");
      }

      if (string.IsNullOrEmpty(name))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty680", "Missing property name.");
      }

      IEnumerable customDocumentProperties;
      try
      {
        // If reading the collection fails in any way, the failure is logged and the collection is
        // set to null instead of being thrown.
        customDocumentProperties = ComBasicUtility.ExecuteWithRetryWhenBusy<IEnumerable>(owner, executionOptions, () => (IEnumerable) workbook.CustomDocumentProperties, "read the document properties of the workbook");
      }
      catch
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Ignoring exception for get document properties since we can not reliably avoid this exception.", "itgenuct221", null, null, null, null, LoggingLevel.Warning);
        customDocumentProperties = null;
      }
      try
      {
        // Indexing by name goes through dynamic dispatch, inside the same busy retry wrapper.
        return ComBasicUtility.ExecuteWithRetryWhenBusy<object>(owner, executionOptions, () => (object) ((dynamic) customDocumentProperties)[name], "read the document property '" + name + "' of the workbook");
      }
      catch (COMException ex)
      {
        // This error code is treated as Excel being busy. After retries are used up, it becomes a
        // user-facing error that advises restarting Excel.
        if (ex.ErrorCode == -2147417846)
        {
          // The running busy count is stored in the exception's Data, so handlers can see how
          // often this has happened for this instance.
          ++this.pendingCount;
          DraritixSystemException draritixSystemException = new DraritixSystemException(owner, executionOptions, "itgenuty530", "The document property '" + name + "' can not be accessed since Excel is busy calculating.", "Please restart Excel, log on first and then open the Excel sheet.", innerException: ex);
          draritixSystemException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-document-property-rpc-error-count", this.pendingCount);
          throw draritixSystemException;
        }
        // Other COM errors are rethrown with their original stack.
        throw;
      }
      catch (ArgumentException)
      {
        // According to the trace text, an ArgumentException here means the named property is
        // absent. It is counted, logged at Debug level, and turned into null, which callers read
        // as unknown.
        ++this.processedCount;
        DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring argument exception for get document property '{name}' for the {this.processedCount:N0}-th time since we can not reliably avoid this exception.", "itgenuct222", null, null, null, this.processedCount, LoggingLevel.Debug);
        return null;
      }
    }

    /// <summary>
    /// Casts the property's Value to T at run time, so a type mismatch throws. A missing property
    /// returns default(T), such as 0 for int or null for string, which cannot be told apart from a
    /// stored default value.
    /// </summary>
    private T GetDocumentPropertyValue<T>(
      GlobalState owner,
      ExecutionOptions executionOptions,
      Workbook workbook,
      string name)
    {
      if (workbook is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty681", "Missing workbook.");
      }

      if (string.IsNullOrEmpty(name))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty682", "Missing property name.");
      }

      dynamic documentProperty = GetDocumentProperty(owner, executionOptions, workbook: workbook, name: name);
      if (documentProperty != null)
      {
        return (T) documentProperty.Value;
      }

      DraritixTrace.WriteLine(owner, executionOptions, "Unknown property '" + name + "', can not retrieve value.", "itgenuct223", null, null, null, null, LoggingLevel.Debug);
      return default;
    }
  }
}
