/*
 * Exposes the Excel add-in's services to hook add-ins through one shared mediator: event dispatch
 * to hook providers, passthrough database actions, synchronization, ribbon buttons, and reading
 * and writing cells of a model block. Almost every member forwards to Utility.Current,
 * DataContext.Current or the ribbon container on AddInHost. Most wrap that call so any exception
 * goes to Utility.Current.HandleUnexpectedException and a fallback value is returned instead. The
 * block cell methods turn a block row and field into x/y/z coordinates and map them to an Excel
 * range of the active workbook. They then either read Value2, or write it and register a pending
 * change, and lookups by primary key scan the block's rows and reuse the row-number overloads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Data;
using AboutDialogs;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Implements both mediator interfaces in one object; the private constructor and the Current
  /// property keep it to a single instance that every caller shares.
  /// </summary>
  public class HookMediator : IAddInMediator, IProducerAddInMediator
  {
    /// <summary>
    /// Backing field for Current; null until Current is first read.
    /// </summary>
    private static HookMediator current;

    private HookMediator()
    {
      ;
    }

    public static HookMediator Current
      {
      get
        {
        // Created lazily on the first read; every later read returns the same object.
        if (HookMediator.current == null)
          {
          HookMediator.current = new HookMediator();
          } 
        
        return HookMediator.current;
        } 
      }

#region Integration

    /// <summary>
    /// Sends hookEventType to every hook provider in the workbook's model cache. Nothing happens
    /// for a null workbook, for one without a repository worksheet, or for one without a model
    /// cache. Each HandleEvent call gets the three nulls unchanged plus the shared
    /// EntityCollectionHolder.Collection.
    /// </summary>
    public void RaiseEvent(
      Microsoft.Office.Interop.Excel.Workbook workbook,
      string hookEventType)
    {
      try
      {
        if (workbook != null)
          {
          if (Utility.Current.HasRepositoryWorksheet(workbook))
            {
            var modelCache = Utility.Current.GetModelCache(workbook);

            if (modelCache != null)
              {
              foreach (var addInCache in modelCache.HookProviders)
                {
                addInCache.AddIn.HandleEvent(
                  hookEventType,
                  null,
                  null,
                  null,
                  EntityCollectionHolder.Collection);
                }
              }
            }
          }
      }
      catch (Exception e)
      {
        // An exception from one provider ends the loop, so the providers after it are not called;
        // the exception is reported and not rethrown.
        Utility.Current.HandleUnexpectedException(e);
      }
    }

    public void PerformAction(string action)
    {
      ;
    }

    /// <summary>
    /// Icon and name are read from Utility on every access; FormatWindowTitle also builds on the
    /// name.
    /// </summary>
    public Icon ApplicationIcon
    {
      get
        {
        return Utility.Current.ApplicationIcon;
        } 
    }

    public string ApplicationName
    {
      get
        {
        return Utility.Current.ApplicationName;
        } 
    }

#endregion Integration

#region Data Manipulation

    /// <summary>
    /// Each passthrough method runs only while Utility.Current.CheckConnection() returns true. A
    /// failed check and a caught exception end the same way, here with -1, so the return value
    /// cannot tell them apart.
    /// </summary>
    public int PassthroughDelete(
      EntityFieldCollection entityFields,
      FilterObject filterObject)
    {
      try
      {
        if (Utility.Current.CheckConnection())
          {
          return
            DataContext.Current.ActionProcedures.PassthroughDelete(
              entityFields,
              filterObject);
          }
      }
      catch (Exception e)
      {
        Utility.Current.HandleUnexpectedException(e);
      }

      return -1;
    }

    public int PassthroughSqlAction(
      string actionSql,
      ParameterList parameters)
    {
      try
      {
        if (Utility.Current.CheckConnection())
          {
          return
            DataContext.Current.ActionProcedures.PassthroughSqlAction(
              actionSql,
              parameters);
          }
      }
      catch (Exception e)
      {
        Utility.Current.HandleUnexpectedException(e);
      }

      return -1;
    }

    /// <summary>
    /// The fallback is default(T), e.g. 0 for int and null for reference types, which may equal a
    /// real result of that value.
    /// </summary>
    public T PassthroughSqlActionScalar<T>(
      string actionSql,
      ParameterList parameters)
    {
      try
      {
        if (Utility.Current.CheckConnection())
          {
          return
            DataContext.Current.ActionProcedures.PassthroughSqlActionScalar<T>(
              actionSql,
              parameters);
          }
      }
      catch (Exception e)
      {
        Utility.Current.HandleUnexpectedException(e);
      }

      return default(T);
    }

    public object PassthroughSqlActionScalar(
      string actionSql,
      ParameterList parameters)
    {
      try
      {
        if (Utility.Current.CheckConnection())
          {
          return
            DataContext.Current.ActionProcedures.PassthroughSqlActionScalar(
              actionSql,
              parameters);
          }
      }
      catch (Exception e)
      {
        Utility.Current.HandleUnexpectedException(e);
      }

      // The untyped scalar variant falls back to null.
      return null;
    }

    public ResultSet PassthroughSqlActionTable(
      string actionSql,
      ParameterList parameters)
    {
      try
      {
        if (Utility.Current.CheckConnection())
          {
          return
            DataContext.Current.ActionProcedures.PassthroughSqlActionTable(
              actionSql,
              parameters);
          }
      }
      catch (Exception e)
      {
        Utility.Current.HandleUnexpectedException(e);
      }

      // Unlike the scalar variants, the fallback is a new empty ResultSet, so the result is never
      // null.
      return new ResultSet();
    }


    public int PassthroughInsert(
      EntityFieldCollection entityFields,
      ParameterList values)
    {
      try
      {
        if (Utility.Current.CheckConnection())
          {
          return
            DataContext.Current.ActionProcedures.PassthroughInsert(
              entityFields,
              values);
          }
      }
      catch (Exception e)
      {
        Utility.Current.HandleUnexpectedException(e);
      }

      return -1;
    }

    public int PassthroughUpdate(
      EntityFieldCollection entityFields,
      FilterObject filterObject,
      ParameterList values)
    {
      try
      {
        if (Utility.Current.CheckConnection())
          {
          return
            DataContext.Current.ActionProcedures.PassthroughUpdate(
              entityFields,
              filterObject,
              values);
          }
      }
      catch (Exception e)
      {
        Utility.Current.HandleUnexpectedException(e);
      }

      return -1;
    }

#endregion Data Manipulation

#region Synchronization

    /// <summary>
    /// The three sync methods differ only in the SyncDirections value; each returns Synchronize's
    /// result, or false when it throws.
    /// </summary>
    public bool SyncUpload()
    {
      try
      {
        return Utility.Current.Synchronize(
          SyncDirections.Upload);
      }
      catch (Exception e)
      {
        Utility.Current.HandleUnexpectedException(e);
      }

      return false;
    }

    public bool SyncDownload()
    {
      try
      {
        return Utility.Current.Synchronize(
          SyncDirections.Download);
      }
      catch (Exception e)
      {
        Utility.Current.HandleUnexpectedException(e);
      }

      return false;
    }

    public bool SyncAll()
    {
      try
      {
        return Utility.Current.Synchronize(
          SyncDirections.Both);
      }
      catch (Exception e)
      {
        Utility.Current.HandleUnexpectedException(e);
      }

      return false;
    }

#endregion Synchronization

    /// <summary>
    /// Forwards to the ribbon container; any failure is reported and swallowed.
    /// </summary>
    public void ActivateRibbonButton(
      string key,
      string text,
      Image image,
      CustomButtonClickEventHandler eventHandler)
    {
      try
        {
        AddInHost
          .Ribbons
            .AddInContainer
            .ActivateRibbonButton(
                key,
                text,
                image,
                eventHandler);
        }
      catch (Exception e)
        {
        Utility.Current.HandleUnexpectedException(e);
        }
    }

    // Ribbon customization text.

    public void SetCustomizationRibbonText(
      string text)
    {
      // There is no try/catch here, so an exception from the ribbon container reaches the caller,
      // unlike ActivateRibbonButton.
      AddInHost
        .Ribbons
          .AddInContainer
            .RibbonComponentCustomizations.Label = text;
    }

    // Ribbon customization text.

    public void ResetCustomizationRibbonText()
    {
      // Replaces any text set by SetCustomizationRibbonText with the label from the translation
      // table.
      AddInHost
        .Ribbons
          .AddInContainer
            .RibbonComponentCustomizations.Label = DataContext.Current.Translations.fenladex_control_customizations;
    }

    public void DeactivateRibbonButton(
      string key)
    {
      try
        {
        AddInHost
          .Ribbons
            .AddInContainer
            .DeactivateRibbonButton(
                key);
        }
      catch (Exception e)
        {
        Utility.Current.HandleUnexpectedException(e);
        }
    }

    /// <summary>
    /// Get Producer Control active model.
    /// </summary>
    public iea_database_v Repository
    {
      get
        {
        // The ribbon container's model cache wins; the active workbook's cache is read only when
        // that is null. This runs on every read, so Model, Parameters and the guards further down
        // each trigger a fresh lookup.
        var modelCache =
          AddInHost
              .Ribbons
                .AddInContainer
                .ModelCache;

        if (modelCache == null) // Not started via ribbon.
          {
          modelCache =
            Utility.Current.GetModelCache(
              AddInHost.ThisAddIn.Application.ActiveWorkbook);
          }

        // Null when neither source yields a cache.
        return
          modelCache != null
          ? modelCache.Settings
          : null;
        } 
    }

    public iea_models_v Model
    {
      get
        {
        // Model and Parameters are derived from Repository on each read; Utility decides what
        // GetModel and GetParameters do with a null Repository.
        return Utility.Current.GetModel(Repository);
        }
    }

    public List<iea_parameters_v> Parameters
      {
      get
        {
        return Utility.Current.GetParameters(Repository);
        }
      }

    /// <summary>
    /// Selections come straight from the ribbon container, with no fallback to the workbook.
    /// </summary>
    public iea_blocks_v SelectedBlock
      {
      get
        {
        return
          AddInHost
              .Ribbons
                .AddInContainer
                .SelectedBlock;
        } 
      }

    public iea_fields_v SelectedField
      {
      get
        {
        return
          AddInHost
              .Ribbons
                .AddInContainer
                .SelectedField;
        }
      }

    public Int64  SelectedRowNumber
      {
      get
        {
        return 0;
        }
      }

    public string SelectedRowEntityId
      {
      get
        {
        return
          AddInHost
              .Ribbons
                .AddInContainer
                .SelectedRowEntityId;
        }
      }

    /// <summary>
    /// Field overloads use fid_sorting_order as the 1-based field number.
    /// </summary>
    public Object GetValue(iea_blocks_v block, string rowPk, iea_fields_v field)
    {
      return GetValue(block, rowPk, field.fid_sorting_order);
    }

    /// <summary>
    /// Finds the row whose stored primary key equals rowPk by scanning the block along its row
    /// axis, then reads the field through the row-number overload. Returns the first matching row's
    /// value, or null when no row matches.
    /// </summary>
    public Object GetValue(iea_blocks_v block, string rowPk, Int64 fieldNumber)
    {
      var activeWorkbook = AddInHost.ThisAddIn.Application.ActiveWorkbook;
      var modelCache     = Utility.Current.GetModelCache(activeWorkbook);

      // to is the number of rows inside the borders along the row axis: max - min - leading border
      // - trailing border + 1. Example: rows along Y with min_y 3, max_y 12, top 1 and bottom 1
      // give 12 - 3 - 1 - 1 + 1 = 8, so rn runs 0 to 7. If blk_repeat_rows_along matches no case,
      // to stays 0 and the result is null.
      Int64 to = 0;

      switch (block.blk_repeat_rows_along)
        {
        case iea_blocks_vBlk_repeat_rows_along.X:
          to = block.blk_current_max_x.GetValueOrDefault() - block.blk_current_min_x.GetValueOrDefault() - block.blk_border_width_left - block.blk_border_width_right + 1;
          break; 
        
        case iea_blocks_vBlk_repeat_rows_along.Y:
          to = block.blk_current_max_y.GetValueOrDefault() - block.blk_current_min_y.GetValueOrDefault() - block.blk_border_width_top - block.blk_border_width_bottom + 1;
          break;

        case iea_blocks_vBlk_repeat_rows_along.Z:
          to = block.blk_current_max_z.GetValueOrDefault() - block.blk_current_min_z.GetValueOrDefault() - block.blk_border_width_front - block.blk_border_width_behind + 1;
          break; 
        }

      for (var rn = 0L; rn < to; rn++)
        {
        Int64 x = 0L; 
        Int64 y = 0L;
        Int64 z = 0L;

        // Probes the first inner cell of row rn: the row axis advances by rn, and the other two
        // axes sit just inside their leading borders.
        switch (block.blk_repeat_rows_along)
          {
          case iea_blocks_vBlk_repeat_rows_along.X:
            x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left + rn;
            y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top;
            z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front;
            break; 
        
          case iea_blocks_vBlk_repeat_rows_along.Y:
            x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left;
            y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top + rn;
            z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front;
            break;

          case iea_blocks_vBlk_repeat_rows_along.Z:
            x = block.blk_current_min_x.GetValueOrDefault()  + block.blk_border_width_left;
            y = block.blk_current_min_y.GetValueOrDefault()  + block.blk_border_width_top;
            z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front + rn;
            break; 
          }

        string                      originalPk;
        decimal?                    currentChecksum;
        decimal?                    originalChecksum;
        iea_fields_v                triggeringField;
        string                      errorMessage;

        // TryGetRowMetadata reads the row's metadata from that cell's range. Rows for which it
        // returns false are skipped, and only originalPk is used here.
        if (Utility
              .Current
              .TryGetRowMetadata(
                activeWorkbook,
                modelCache,
                block,
                Utility
                  .Current
                  .GetExcelRange(
                    Utility
                      .Current
                      .ConvertXyzToExcelRange(
                        modelCache,
                        activeWorkbook,
                        x,
                        y,
                        z,
                        false)
                      ),
                   out originalPk,
                   out currentChecksum,
                   out originalChecksum,
                   out triggeringField,
                   out errorMessage))
          {
          // string.Equals is an exact, case-sensitive ordinal comparison.
          if (originalPk.Equals(rowPk))
            {
            // rn is the 0-based row index that the row-number overload expects.
            return GetValue(block, rn, fieldNumber);
            }
          }
        } 

      return null;      
    }


    public Object GetValue(iea_blocks_v block, Int64 rowNumber, iea_fields_v field)
    {
      return GetValue(block, rowNumber, field.fid_sorting_order);
    }

    /// <summary>
    /// Reads one cell by 0-based row index and 1-based field number. The row axis gets min +
    /// leading border + rowNumber, the column axis gets min + leading border + fieldNumber - 1, and
    /// the remaining axis gets its bare minimum.
    /// </summary>
    public Object GetValue(iea_blocks_v block, Int64 rowNumber, Int64 fieldNumber)
    {
      // Turns the 1-based field number into a 0-based offset.
      fieldNumber -= 1;

      var x = 0L;
      var y = 0L;
      var z = 0L;

      switch (block.blk_repeat_rows_along)
        {
        case iea_blocks_vBlk_repeat_rows_along.X:
          x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left + rowNumber;
          break; 
        
        case iea_blocks_vBlk_repeat_rows_along.Y:
          y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top + rowNumber;
          break; 

        case iea_blocks_vBlk_repeat_rows_along.Z:
          z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front + rowNumber;
          break; 
        }

      // Example: rows along Y and columns along X, with min_x 2, min_y 5, left and top borders 1,
      // rowNumber 0 and a field with sorting order 3. That gives x = 2 + 1 + 2 = 5 and y = 5 + 1 +
      // 0 = 6.
      switch (block.blk_repeat_columns_along)
        {
        case iea_blocks_vBlk_repeat_columns_along.X:
          x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left + fieldNumber;
          break; 
        
        case iea_blocks_vBlk_repeat_columns_along.Y:
          y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top + fieldNumber;
          break; 

        case iea_blocks_vBlk_repeat_columns_along.Z:
          z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front + fieldNumber;
          break; 
        }

      // Sets the one axis used by neither rows nor columns to that axis's blk_current_min, with no
      // border offset. Example: rows X and columns Z fail the first test and pass the second, so y
      // = min_y; rows X and columns Y fall through to z = min_z.
      if (block.blk_repeat_rows_along != iea_blocks_vBlk_repeat_rows_along.X &&
          block.blk_repeat_columns_along != iea_blocks_vBlk_repeat_columns_along.X)
        {
        x = block.blk_current_min_x.GetValueOrDefault();
        }
      else if (block.blk_repeat_rows_along != iea_blocks_vBlk_repeat_rows_along.Y &&
               block.blk_repeat_columns_along != iea_blocks_vBlk_repeat_columns_along.Y)
        {
        y = block.blk_current_min_y.GetValueOrDefault();
        }
      else
        {
        z = block.blk_current_min_z.GetValueOrDefault();
      }

      // The coordinates are resolved against whichever workbook is active now.
      var activeWorkbook = AddInHost.ThisAddIn.Application.ActiveWorkbook;
      var modelCache     = Utility.Current.GetModelCache(activeWorkbook);

      var range =
          Utility
              .Current
              .GetExcelRange(
                Utility
                  .Current
                  .ConvertXyzToExcelRange(
                    modelCache,
                    activeWorkbook,
                    x,
                    y,
                    z,
                    false)
                    );

      // Value2 is Excel's raw cell value, without the Currency and Date conversions that Value
      // applies.
      return range.Value2;
    }

    public void SetValue(iea_blocks_v block, string rowPk, iea_fields_v field, Object val)
    {
      SetValue(block, rowPk, field.fid_sorting_order, val);
    } 

    /// <summary>
    /// Uses the same row scan as the rowPk GetValue overload, but does not stop at a match: every
    /// row whose stored key equals rowPk is written.
    /// </summary>
    public void SetValue(iea_blocks_v block, string rowPk, Int64 fieldNumber, Object val)
    {
      var activeWorkbook = AddInHost.ThisAddIn.Application.ActiveWorkbook;
      var modelCache     = Utility.Current.GetModelCache(activeWorkbook);

      Int64 to = 0;

      switch (block.blk_repeat_rows_along)
        {
        case iea_blocks_vBlk_repeat_rows_along.X:
          to = block.blk_current_max_x.GetValueOrDefault() - block.blk_current_min_x.GetValueOrDefault() - block.blk_border_width_left - block.blk_border_width_right + 1;
          break; 
        
        case iea_blocks_vBlk_repeat_rows_along.Y:
          to = block.blk_current_max_y.GetValueOrDefault() - block.blk_current_min_y.GetValueOrDefault() - block.blk_border_width_top - block.blk_border_width_bottom + 1;
          break;

        case iea_blocks_vBlk_repeat_rows_along.Z:
          to = block.blk_current_max_z.GetValueOrDefault() - block.blk_current_min_z.GetValueOrDefault() - block.blk_border_width_front - block.blk_border_width_behind + 1;
          break; 
        }

      for (var rn = 0L; rn < to; rn++)
        {
        Int64 x = 0L; 
        Int64 y = 0L;
        Int64 z = 0L;

        switch (block.blk_repeat_rows_along)
          {
          case iea_blocks_vBlk_repeat_rows_along.X:
            x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left + rn;
            y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top;
            z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front;
            break; 
        
          case iea_blocks_vBlk_repeat_rows_along.Y:
            x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left;
            y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top + rn;
            z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front;
            break;

          case iea_blocks_vBlk_repeat_rows_along.Z:
            x = block.blk_current_min_x.GetValueOrDefault()  + block.blk_border_width_left;
            y = block.blk_current_min_y.GetValueOrDefault()  + block.blk_border_width_top;
            z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front + rn;
            break; 
          }

        string                      originalPk;
        decimal?                    currentChecksum;
        decimal?                    originalChecksum;
        iea_fields_v                triggeringField;
        string                      errorMessage;

        if (Utility
              .Current
              .TryGetRowMetadata(
                activeWorkbook,
                modelCache,
                block,
                Utility
                  .Current
                  .GetExcelRange(
                    Utility
                      .Current
                      .ConvertXyzToExcelRange(
                        modelCache,
                        activeWorkbook,
                        x,
                        y,
                        z,
                        false)
                      ),
                   out originalPk,
                   out currentChecksum,
                   out originalChecksum,
                   out triggeringField,
                   out errorMessage))
          {
          if (originalPk.Equals(rowPk))
            {
            SetValue(block, rn, fieldNumber, val);
            }
          }
        } 
    }

    public void SetValue(iea_blocks_v block, Int64 rowNumber, iea_fields_v field, Object val)
    {
      SetValue(block, rowNumber, field.fid_sorting_order, val);
    } 

    /// <summary>
    /// Writes one cell, located exactly as in the row-number GetValue overload, and records the
    /// change. There is no catch, so exceptions reach the caller; the finally block only resets the
    /// working flag.
    /// </summary>
    public void SetValue(iea_blocks_v block, Int64 rowNumber, Int64 fieldNumber, Object val)
    {
      try
        {
        fieldNumber -= 1;

        var x = 0L;
        var y = 0L;
        var z = 0L;

        switch (block.blk_repeat_rows_along)
          {
          case iea_blocks_vBlk_repeat_rows_along.X:
            x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left + rowNumber;
            break; 
        
          case iea_blocks_vBlk_repeat_rows_along.Y:
            y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top + rowNumber;
            break; 

          case iea_blocks_vBlk_repeat_rows_along.Z:
            z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front + rowNumber;
            break; 
          }

        switch (block.blk_repeat_columns_along)
          {
          case iea_blocks_vBlk_repeat_columns_along.X:
            x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left + fieldNumber;
            break; 
        
          case iea_blocks_vBlk_repeat_columns_along.Y:
            y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top + fieldNumber;
            break; 

          case iea_blocks_vBlk_repeat_columns_along.Z:
            z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front + fieldNumber;
            break; 
          }

        if (block.blk_repeat_rows_along != iea_blocks_vBlk_repeat_rows_along.X &&
            block.blk_repeat_columns_along != iea_blocks_vBlk_repeat_columns_along.X)
          {
          x = block.blk_current_min_x.GetValueOrDefault();
          }
        else if (block.blk_repeat_rows_along != iea_blocks_vBlk_repeat_rows_along.Y &&
                 block.blk_repeat_columns_along != iea_blocks_vBlk_repeat_columns_along.Y)
          {
          y = block.blk_current_min_y.GetValueOrDefault();
          }
        else
          {
          z = block.blk_current_min_z.GetValueOrDefault();
          }

        var activeWorkbook = AddInHost.ThisAddIn.Application.ActiveWorkbook;
        var modelCache = Utility.Current.GetModelCache(activeWorkbook);

        var range =
              Utility
                  .Current
                  .GetExcelRange(
                    Utility
                      .Current
                      .ConvertXyzToExcelRange(
                        modelCache,
                        activeWorkbook,
                        x,
                        y,
                        z,
                        false)
                      );
              
        // The old value is read before the write so RegisterPendingChange gets both the old and
        // the new value.
        var oldValue = range.Value2;

        // The flag stays set through both the write and the pending-change registration.
        Utility.Current.SystemCurrentlyWorking = true;
        range.Value2                           = val;

        var pendingChange =
          Utility
            .Current
            .RegisterPendingChange(
              activeWorkbook,
              range,
              oldValue,
              val,
              block);
      }
      finally
      {
        // Runs on success and on failure, and sets the flag to false rather than restoring any
        // earlier value.
        Utility.Current.SystemCurrentlyWorking = false;
      }
    }

    #region Custom Action Scripting

    /// <summary>
    /// Thin forwards, so scripts use the same connection check and error reporting as the rest of
    /// the add-in.
    /// </summary>
    public bool CheckConnection()
    {
      return
        Utility.Current.CheckConnection();
    }

    public bool HandleUnexpectedException(string e, bool askContinue = false, string customErrorMessage = null, bool showErrorToUser = true)
    {
      return
        Utility.Current.HandleUnexpectedException(e, askContinue, customErrorMessage, showErrorToUser);
    }

    public bool HandleUnexpectedException(Exception e, bool askContinue = false, string customErrorMessage = null, bool showErrorToUser = true)
    {
      return
        Utility.Current.HandleUnexpectedException(e, askContinue, customErrorMessage, showErrorToUser);
    }

    /// <summary>
    /// Parameter non-empty: WindowNameFormatWithName with application name, text and parameter.
    /// Otherwise, text non-empty: WindowNameFormat with name and text. Both empty: just the
    /// application name.
    /// </summary>
    public string FormatWindowTitle(string text, string parameter = null)
    {
      try
        {
        if (!string.IsNullOrEmpty(parameter))
          {
          return string.Format(Resources2.WindowNameFormatWithName, Utility.Current.ApplicationName, text, parameter);
          }

        if (!string.IsNullOrEmpty(text))
          {
          return string.Format(Resources2.WindowNameFormat, Utility.Current.ApplicationName, text);
          }

        return Utility.Current.ApplicationName;
        }
      catch (Exception e)
      {
        Utility.Current.HandleUnexpectedException(e);
      }

      // Reached only after formatting threw; the error has been reported and the plain text is
      // returned.
      return text;
    }

    /// <summary>
    /// Nothing is deleted when no repository is active; Repository is evaluated twice here, and
    /// each evaluation repeats the cache lookup.
    /// </summary>
    public void DeletePendingChanges()
    {
      try
        {
        if (Repository != null)
          {
          Utility.Current.DeletePendingChanges(Repository);
          }
        }
      catch (Exception e)
      {
        Utility.Current.HandleUnexpectedException(e);
        }
      }

    /// <summary>
    /// StartMode, EndMode, ConvertExcelTablesToRanges, RegisterVbaReference and ExecuteMacro share
    /// one pattern. Each acts on the active workbook only when a repository is active and a
    /// workbook is open, does nothing otherwise, and reports and swallows any exception.
    /// </summary>
    public void StartMode(
      ExternalFeatureMode mode)
    {
    try
      {
      if (Repository != null)
        {
        var workbook = AddInHost.ThisAddIn.Application.ActiveWorkbook;

        if (workbook != null)
          {
          Utility.Current.StartMode(
            mode,
            workbook);
          }
        }
      }
    catch (Exception e)
      {
      Utility.Current.HandleUnexpectedException(e);
      } 
    }

    /// <summary>
    /// Same guards as StartMode; neither method records whether a mode is currently running.
    /// </summary>
    public void EndMode(
      ExternalFeatureMode mode)
    {
    try
      {
      if (Repository != null)
        {
        var workbook = AddInHost.ThisAddIn.Application.ActiveWorkbook;

        if (workbook != null)
          {
          Utility.Current.EndMode(
            mode,
            workbook);
          }
        }
      }
    catch (Exception e)
      {
      Utility.Current.HandleUnexpectedException(e);
      } 
    }

    public void ConvertExcelTablesToRanges()
      {
      try
        {
        if (Repository != null)
          {
          var workbook = AddInHost.ThisAddIn.Application.ActiveWorkbook;

          if (workbook != null)
            {
            Utility.Current.ConvertExcelTablesToRanges(
              workbook);
            }
          }
        }
      catch (Exception e)
        {
        Utility.Current.HandleUnexpectedException(e);
        }
      }

    /// <summary>
    /// fileName goes to Utility as given; nothing here checks it.
    /// </summary>
    public void RegisterVbaReference(
      string fileName)
    {
    try
      {
      if (Repository != null)
        {
        var workbook = AddInHost.ThisAddIn.Application.ActiveWorkbook;

        if (workbook != null)
          {
          Utility.Current.RegisterVbaReference(
            workbook,
            fileName);
          }
        }
      }
    catch (Exception e)
      {
      Utility.Current.HandleUnexpectedException(e);
      } 
    }

    /// <summary>
    /// The macro name is passed to Utility along with the active workbook.
    /// </summary>
    public void ExecuteMacro(
      string macro)
      {
      try
        {
        if (Repository != null)
          {
          var workbook = AddInHost.ThisAddIn.Application.ActiveWorkbook;

          if (workbook != null)
            {
            Utility.Current.ExecuteMacro(
              workbook,
              macro);
            }
          }
        }
      catch (Exception e)
        {
        Utility.Current.HandleUnexpectedException(e);
        }
      }

    #endregion
  }
}
