/*
 * Handles the grid events of the list control, with the grid fed on demand from the entity
 * collection. CellDataRequested reads each cell from the entity at the same row index and fetches
 * more rows as the user nears the end of the loaded rows. Edits flow back through CellDataUpdated
 * into entity fields, AfterRowUpdate saves the entity and CancelRowEditMode undoes its changes.
 * Layout, delete-confirmation, tooltip and double-click handlers adjust grid behaviour. Shared
 * state includes the read-ahead index, the remembered primary key per row and two timestamps that
 * throttle error reports.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Security.Policy;
using System.Windows.Forms;
using Infragistics.Documents.Excel;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Windows.Forms;
using Draritix.Producer.Base;
using Draritix.Producer.Data;
using Draritix.Producer.ExecutionContext;
using Draritix.Producer.UserInterface;
using static Draritix.Producer.Windows.Forms.Extensions;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Container with a dynamic list, e.g. from a database.
  /// </summary>
  public abstract partial class ListBase<T0, T1, T2, EF, R, EI> 
    : AdvancedControl, IDataSourceCollection<T0, T1, T2, EF, R>, IGenericUIComponent, IEventHandlerHelper, IDocument, IListBase, IChangeFunctionSource
    where T0 : EntityCollectionBase<T1>, new()
    where T1 : EntityBase
    where T2 : FactoryBase<T1, T0, EF, R>, new()
    where EF : EntityFieldCollection
    where R : RelationCollection
    where EI : EntityInformation<T1>, new()
  {
    /// <summary>
    /// Runs when a grid row's edit is committed. The data source row index is used directly as the
    /// collection index, so grid rows and collection entries must stay in the same order. The
    /// entity is saved only when editing is enabled, the user has change privileges and auto-save
    /// is not disabled.
    /// </summary>
    private void UltraGrid_AfterRowUpdate(object sender, Infragistics.Win.UltraWinDataSource.RowEndEditEventArgs e)
    {
      try
      {
        var grantedForUpdates = UtilityBase.Current.IsUserPrivilegedForChanges(this.ownerClass, this.executionOptionsClass, this.FunctionCode);

        if (EnableEdit & grantedForUpdates && !DisableAutoSave)
        {
          var modifiedEntity = this.Collection[e.Row.Index];
          
          SavePrimary(this.ownerClass, this.executionOptionsClass, modifiedEntity);
        }
      }
      catch (Exception ex)
      {
        // A failed save leaves the grid in edit mode on a row the entity store did not accept, so
        // the edit is cancelled first.
        try
        {
          UltraGrid.PerformAction(UltraGridAction.CancelRowEditMode);
          UltraGrid.Rows.AddRowModifiedByUser = true;
        }
        catch(Exception ex2)
        {
          // Failures while cancelling are logged without a popup, so they do not hide the original
          // save error reported below.
          ex2.Data.AddOrKeepUntyped(this.ownerClass, this.executionOptionsClass, "draritix-exception-gui-module", this.FunctionCode);
          ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, ex2, showErrorToUser: false);
        }

        ex.Data.AddOrKeepUntyped(this.ownerClass, this.executionOptionsClass, "draritix-exception-gui-module", this.FunctionCode);
        ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, ex, showErrorToUser: true);

        // After reporting, the save error is rethrown to whoever raised the event, unlike most
        // handlers here, which swallow errors.
        throw;
      }
    }

    /// <summary>
    /// Reverts the entity behind the cancelled row so its fields match the values the grid shows
    /// again. Errors are reported to the user but not rethrown.
    /// </summary>
    private void UltraGrid_CancelRowEditMode(object sender, Infragistics.Win.UltraWinDataSource.RowCancelEditEventArgs e)
    {
      try
      {
        var modifiedEntity = this.Collection[e.Row.Index];
        modifiedEntity.UndoChanges(this.ownerClass, this.executionOptionsClass);
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(this.ownerClass, this.executionOptionsClass, "draritix-exception-gui-module", this.FunctionCode);
        ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, ex, false, showErrorToUser: true);
      }
    }

    private void UltraGrid_CellDataUpdated(object sender, Infragistics.Win.UltraWinDataSource.CellDataUpdatedEventArgs e)
    {
      // These argument checks sit outside the try block, so a missing row or column escapes the
      // handler instead of being reported.
      if (e.Row == null)
      {
        throw new DraritixSystemException(this.ownerClass, this.executionOptionsClass, "itgenlbe004", "Row of the cell updated must be specified.");
      }

      if (e.Column == null)
      {
        throw new DraritixSystemException(this.ownerClass, this.executionOptionsClass, "itgenlbe005", "Column of the cell updated must be specified.");
      }

      try
      {
        // Only grid columns with a definition bound to a database column are written back. The
        // field is addressed by the database column name, which may differ from the grid key. For
        // any other column the new value is dropped without notice.
        if (this.ColumnDefinitions != null
            && this.ColumnDefinitions.TryGetValue(e.Column.Key, out var cdefG)
            && cdefG.DatabaseColumn != null)
        {
          this.Collection[e.Row.Index].SetField(this.ownerClass, this.executionOptionsClass, cdefG.DatabaseColumn.Name, e.NewValue);
        }
      }
      catch (Exception ex)
      {
        // If writing the field fails, the entity keeps its previous value while the grid may show
        // the edited one.
        LogUnexpectedException(this.ownerClass, this.executionOptionsClass, ex);
        ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, ex, showErrorToUser: true);
      }
    }

    /// <summary>
    /// Supplies each cell value the grid asks for. When the total row count is still unknown, rows
    /// are fetched in blocks as requests approach the end of the loaded rows. The value is then
    /// read from the entity, and icon and image columns are converted to images first.
    /// </summary>
    private void UltraGrid_CellDataRequested(object sender, Infragistics.Win.UltraWinDataSource.CellDataRequestedEventArgs e)
    {
      if (e.Row == null)
      {
        throw new DraritixSystemException(this.ownerClass, this.executionOptionsClass, "itgenlbe006", "Row of the cell requested must be specified.");
      }

      if (e.Column == null)
      {
        throw new DraritixSystemException(this.ownerClass, this.executionOptionsClass, "itgenlbe007", "Column of the cell requested must be specified.");
      }

      var rowIndex = e.Row.Index;
      var columnKey = e.Column.Key;

      try
      {
        if (this.Collection != null && !this.Collection.IsCountKnown)
        {
          // Records the highest row index requested so far while the collection is still being
          // read.
          readAheadRowIndex = Math.Max(readAheadRowIndex, rowIndex);

          // Example: with 500 rows loaded, a request for row 490 (500 - 10) triggers fetching up
          // to 700 rows and a read-ahead of 200 more, while row 489 does not.
          if (this.Collection.HasMoreRows && rowIndex >=  this.Collection.Count - 10) 
          {
            var oldCount = this.Collection.Count;

            this.Collection.EnsureRowsFetched(this.ownerClass, this.executionOptionsClass, this.Collection.Count + 200);
            this.Collection.BeginReadAhead(this.ownerClass, this.executionOptionsClass, 200);

            // Only when the fetch actually added rows is the grid's row count enlarged and its
            // data refreshed, so the new rows become reachable by scrolling.
            if (this.Collection.Count != oldCount)
            {
              ultraDataSource.Rows.SetCount(this.Collection.Count);
              
              RefreshData();
            }
          }
        }

        // Rows past the end of the collection, or a missing collection, show an empty cell.
        if (this.Collection != null
            && rowIndex < this.Collection.Count)
        {
          // Passing true makes GetEntityAt reset the grid row count and report when the row still
          // cannot be reached after refreshing.
          var entityInstance = GetEntityAt(this.ownerClass, this.executionOptionsClass, rowIndex, true);

          if (entityInstance == null)
          {
            e.Data = null;
          }
          else if (!this.ColumnDefinitions.TryGetValue(columnKey, out var columnDefinition)
                 || columnDefinition == null)
          {
            // For a key with no column definition only a warning is traced, and e.Data is left as
            // the grid supplied it.
            TraceWarning(this.ownerClass, this.executionOptionsClass, $"Column '{columnKey}' can't be found.", "itgenlbe024");
          }
          else
          {
            // From here on columnKey holds the database column name, so the icon cache name and
            // the error data below use that name rather than the grid key.
            if (columnDefinition.DatabaseColumn != null
                && columnKey != this.ColumnDefinitions[columnKey].DatabaseColumn.Name)
            {
              columnKey = this.ColumnDefinitions[columnKey].DatabaseColumn.Name;
            }

            var dbValue = entityInstance.GetFieldValue(this.ownerClass, this.executionOptionsClass, this.Collection.Factory.EntityFields[columnKey]);

            // Uitgezonderd iconen grafische waarden doen via ander convert.
            try
            {
              // Icon columns hold image bytes that are turned into an image under the name
              // "icon-{columnKey}-{rowIndex}", e.g. "icon-logo-5" for a column logo in row 5.
              if (columnDefinition.DisplayControl == "icon" && dbValue != null)
              {
                dbValue = ImageUtility.GetImageFromBytes(
                    this.ownerClass, this.executionOptionsClass,
                    DataContext.Current,
                    DataUtility.ConvertToByteArr(this.ownerClass, this.executionOptionsClass, dbValue),
                    string.Format("icon-{0}-{1}", columnKey, rowIndex));
              }
              else if(columnDefinition.DisplayControl == "imagefromurl")
              {
                // Image-from-URL columns hold a URL string. A null or empty string is passed
                // through unchanged. An image that cannot be loaded is replaced by the column's
                // empty image, or by the application default when the column has none.
                var dbString = dbValue as string;

                if (!string.IsNullOrEmpty(dbString))
                {
                  dbValue = ImageUtility.GetImageFromUrl(this.ownerClass, this.executionOptionsClass, DataContext.Current, dbString, false);

                  if (dbValue == null)
                  {
                    dbValue = columnDefinition.EmptyImage ?? UtilityBase.Current.DefaultEmptyImage;
                  }

                  // Photo columns are matched on the grid key, not the database name. Their images
                  // are resized to the fixed photo frame size and given a border.
                  if (e.Column.Key.Contains("pasfoto")
                      && dbValue != null)
                  {
                    // Herbalanceer de foto naar de framestandaard.
                    var resizedImage = ImageUtility.GetResizedImage(this.ownerClass, this.executionOptionsClass, DataContext.Current.GetConnectionManager(this.ownerClass, this.executionOptionsClass), (Image)dbValue, WindowsUIHelper.ApplePhotoFrameSize, true, true, true, true);

                    // Voeg een rand toe zodat het eruit ziet als een foto.
                    dbValue = WindowsUIHelper.AddBorderToImage(this.ownerClass, this.executionOptionsClass, resizedImage);
                  }
                }
              }
            }
            catch (Exception exImg)
            {
              // An image conversion failure is logged without a popup, and whatever dbValue holds
              // at that point is still handed to the grid.
              exImg.Data.AddOrKeepUntyped(this.ownerClass, this.executionOptionsClass, "draritix-exception-gui-module", this.FunctionCode);
              ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, exImg, showErrorToUser: false);
            }

            try
            {
              e.Data = dbValue;
            }
            catch (Exception exType)
            {
              // Assigning a value the grid cannot accept for the column throws. The value's type
              // name is attached for diagnosis before the outer catch handles the error.
              exType.Data.AddOrKeepUntyped(this.ownerClass, this.executionOptionsClass, "draritix-producer-grid-cell-type", dbValue.GetType().Name);

              throw;
            }
          }
        }
        else
        {
          e.Data = null;
        }
      }
      catch (Exception ex)
      {
        // The cell shows empty, and the column and row are attached to the error.
        LogUnexpectedException(this.ownerClass, this.executionOptionsClass, ex);

        ex.Data.AddOrKeepUntyped(this.ownerClass, this.executionOptionsClass, "draritix-producer-grid-cell-field-name", columnKey);
        ex.Data.AddOrKeepUntyped(this.ownerClass, this.executionOptionsClass, "draritix-producer-grid-cell-row-index", rowIndex);

        e.Data = null;

        // Error reports are throttled so a failing column does not flood the user while scrolling:
        // at most one report per 10 seconds and one popup per 60 seconds. Example: errors at 0 s
        // (popup), 5 s (nothing), 12 s (logged, no popup) and 61 s (popup).
        var firstError = !lastErrorReportUtc.HasValue || lastErrorReportUtc.Value < DateTime.UtcNow.AddSeconds(-10);
        var exceptionLast = !lastErrorPopupUtc.HasValue || lastErrorPopupUtc.Value < DateTime.UtcNow.AddSeconds(-60);

        if (exceptionLast || firstError)
        {
          if (exceptionLast)
          {
            lastErrorPopupUtc = DateTime.UtcNow;
          }

          lastErrorReportUtc = DateTime.UtcNow;

          ex.Data.AddOrKeepUntyped(this.ownerClass, this.executionOptionsClass, "draritix-exception-gui-module", this.FunctionCode);
          ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, ex, showErrorToUser: exceptionLast);
        }
      }
    }

    /// <summary>
    /// Checks that the entity at a row index still has the primary key first seen at that index.
    /// The first call for an index only records the key. A mismatch means the collection order has
    /// shifted under the grid.
    /// </summary>
    private void CheckForUnmodifiableChanges(long rowIndex)
    {
      var modifiedEntity = this.Collection[rowIndex];

      var instanceId
        = modifiedEntity.GetFieldValue(this.ownerClass, this.executionOptionsClass, this.Collection.Factory.EntityFields.GetPrimaryKeyField(this.ownerClass, this.executionOptionsClass));

      if (originalRowKeys.TryGetValue(rowIndex, out var originalKey))
      {
        // Keys of different runtime types count as different even when numerically equal, e.g. int
        // 5 against long 5. A null key against a non-null key also counts as different.
        var typeDifferent = originalKey?.GetType() != instanceId?.GetType();

        var keyDifferent
          = typeDifferent
          || 0 != GenericDataComparer.CaseSensitiveVariant.Compare(originalKey, instanceId);

        if (keyDifferent)
        {
          // A row whose key was null when first seen, such as a new row that has since been saved,
          // adopts its new key instead of raising an error.
          if(instanceId != null && originalKey == null)
          {
            originalRowKeys[rowIndex] = instanceId;
          }
          else
          {
            // suppressKeyMismatchErrors has three states: null means the user has not been asked
            // yet, true means only trace mismatches, and false means show a popup each time.
            if (!suppressKeyMismatchErrors.GetValueOrDefault())
            {
              var ex
                = new DraritixSystemException(
                  this.ownerClass, this.executionOptionsClass,
                  "itgenlbe014",
                  $"The primary key values of the list are not in a valid position. Got '{originalKey}', expected '{instanceId}'.");

              ex.Data.AddOrKeepUntyped(this.ownerClass, this.executionOptionsClass, "draritix-exception-gui-module", this.FunctionCode);
              ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, ex, showErrorToUser: true);
            }
            else
            {
              TraceError(
                this.ownerClass, this.executionOptionsClass,
                $"The PK values of the list are not in a valid position! Got '{originalKey}', expected '{instanceId}'.",
                "itgenlbe025");
            }

            // The user is asked only once, with Yes as the default. The answer governs later
            // mismatches.
            if (!suppressKeyMismatchErrors.HasValue)
            {
              suppressKeyMismatchErrors
                = GenericUIHelper.AskQuestionYesNo(
                    this.ownerClass, this.executionOptionsClass,
                    null,
                    DataContext.Current.Translations.fenladex_suppress_pk_error_messages_question,
                    messageType: MessageType.Warning,
                    defaultDecision: QuestionResult.Yes,
                    messageCode: "itgenlbe012") == QuestionResult.Yes;
            }
          }

          // After a mismatch, the full index-to-key map is dumped to the debug trace once per
          // rowKeysChanged flag, which is then cleared.
          if (rowKeysChanged)
          {
            foreach (var kvp in originalRowKeys)
            {
              TraceDebug(this.ownerClass, this.executionOptionsClass, kvp.Key + ":" + kvp.Value, "itgenlbe026");
            }

            this.rowKeysChanged = false;
          }
        }
      }
      else
      {
        // Records the key the first time this row index is checked.
        originalRowKeys.AddSafe(this.ownerClass, this.executionOptionsClass, rowIndex, instanceId);
      }
    }

    /// <summary>
    /// Returns the entity at an index, or null when there is no collection or the index is outside
    /// 0 to Count - 1. Index errors from a stale collection get a refresh and a single retry.
    /// reportErrors decides whether other failures are rethrown or turned into a null result.
    /// </summary>
    private T1 GetEntityAt(GlobalState globalState, ExecutionOptions executionOptions, long index, bool reportErrors)
    {
      T1 result = null;

      if(this.Collection != null
         && index >= 0
         && index < this.Collection.Count)
      {
        try
        {
          result = this.Collection[index];
        }
        catch(Exception ex)
        {
          TraceWarning(globalState, executionOptions, $"Row at index position {index:N0} could not be accessed. Will refresh and try again.", "itgenlbe027");
          this.Collection.Refresh(globalState, executionOptions);

          // Only index errors are retried. Any other failure is rethrown, or returns null when
          // reportErrors is false.
          if (ex is ArgumentOutOfRangeException || ex is IndexOutOfRangeException)
          {
            this.Collection.Refresh(globalState, executionOptions);

            try
            {
              result = this.Collection[index];
            }
            catch (Exception ex2)
            {
              if (ex2 is ArgumentOutOfRangeException || ex2 is IndexOutOfRangeException)
              {
                TraceWarning(globalState, executionOptions, $"Fetching even failed after refreshing. Resetting the count to {this.Collection.Count:N0}.", "itgenlbe028");

                if (reportErrors)
                {
                  // Clearing the grid's row count to zero before restoring it rebuilds the grid
                  // rows against the refreshed count, and the failure is then logged at warning
                  // level. The result stays null, so the requested cell shows empty.
                  this.ultraDataSource.Rows.SetCount(0);
                  this.ultraDataSource.Rows.SetCount(this.Collection.Count);

                  var newEx
                    = new DraritixSystemException(
                        globalState, executionOptions,
                        "itgenlbe015",
                        $"Fetching even failed after refreshing. Resetting the count to {this.Collection.Count:N0}.");

                  newEx.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-exception-gui-module", this.FunctionCode);
                  ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, newEx, false, null, false, null, LoggingLevel.Warning);
                }
              }
              else
              {
                if (reportErrors)
                {
                  throw;
                }
                else
                {
                  return default(T1);
                }
              }
            }
          }
          else
          {
            if (reportErrors)
            {
              throw;
            }
            else
            {
              return default(T1);
            }
          }
        }
      }

      return result;
    }

    private void UltraGrid_Error(object sender, Infragistics.Win.UltraWinGrid.ErrorEventArgs e)
    {
      // Cancelling stops the grid from showing its own error message for this error.
      e.Cancel = true;
    }
        
    /// <summary>
    /// Adaption of behaviour when a new row gets added in the grid.
    /// </summary>
    private void UltraGrid_InitializeTemplateAddRow(object sender, Infragistics.Win.UltraWinGrid.InitializeTemplateAddRowEventArgs e)
    {
    }

    /// <summary>
    /// Replaces the grid's delete prompt with the application's own Yes/No question, defaulting to
    /// No. For several rows the message is formatted with their count.
    /// </summary>
    private void UltraGrid_BeforeRowsDeleted(object sender, Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs e)
    {
      try
      {
        var question
          = e.Rows.Length > 1
              ? string.Format(DataContext.Current.Translations.fenladex_confirm_delete_rows, e.Rows.Length)
              : DataContext.Current.Translations.fenladex_confirm_delete_row;

        var result
          = GenericUIHelper.AskQuestionYesNo(
              this.ownerClass, this.executionOptionsClass,
              null,
              question,
              messageType: MessageType.Warning,
              defaultDecision: QuestionResult.No,
              messageCode: "itgenlbe013");

        if (result == QuestionResult.No)
        {
          e.Cancel = true;
        }

        // Turning off the grid's built-in prompt means the user is asked only once per delete.
        e.DisplayPromptMsg = false;
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(this.ownerClass, this.executionOptionsClass, "draritix-exception-gui-module", this.FunctionCode);
        ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, ex, showErrorToUser: true);
      }
    }
    /// <summary>
    /// Shows the column definition's tooltip while the pointer is over a column header.
    /// </summary>
    private void UltraGrid_MouseMove(object sender, UIElementEventArgs e)
    {
      try
      {
        if (e.Element != null)
        {
          if (e.Element.GetContext(typeof(Infragistics.Win.UltraWinGrid.ColumnHeader)) is Infragistics.Win.UltraWinGrid.ColumnHeader columnHeader)
          {
            // Any previous tooltip is hidden first, so moving onto a header without tooltip text
            // leaves none visible.
            this.gridToolTip.Hide();

            if (columnHeader.Column != null)
            {                
              // Definitions are picked by position, which relies on ColumnDefinitions being in the
              // same order as the grid's column indexes.
              var kvpColumnDefinition = this.ColumnDefinitions.ElementAt(columnHeader.Column.Index);

              var columnDefinition = kvpColumnDefinition.Value;
              if (columnDefinition != null)
              {
                var tooltip 
                  = columnDefinition.GetToolTipText(this.ownerClass, this.executionOptionsClass, true);

                if (!string.IsNullOrEmpty(tooltip))
                {
                  this.gridToolTip.ToolTipText = tooltip;

                  this.gridToolTip.TopMargin = 3;
                  this.gridToolTip.LeftMargin = 3;
                  this.gridToolTip.RightMargin = 10;

                  this.gridToolTip.Show();
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(this.ownerClass, this.executionOptionsClass, "draritix-exception-gui-module", this.FunctionCode);
        ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, ex, showErrorToUser: true);
      }
    }

    /// <summary>
    /// Hides the header tooltip when the pointer leaves the grid, if it is showing.
    /// </summary>
    private void UltraGrid_MouseLeave(object sender, UIElementEventArgs e)
    {
      try
      {
        if (this.gridToolTip != null
            && this.gridToolTip.IsVisible)
        {
          this.gridToolTip.Hide();
        }
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(this.ownerClass, this.executionOptionsClass, "draritix-exception-gui-module", this.FunctionCode);
        ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, ex, showErrorToUser: true);
      }
    }

    /// <summary>
    /// Initial configuration of the grid according to request (e.g. read-only).
    /// </summary>
    private void UltraGrid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
    {
      try
      {
        // Adding and in-cell editing are enabled only when the control allows them and the user
        // has change privileges. Otherwise add, update and delete are switched off on both the
        // grid and the data source.
        var grantedForUpdates = UtilityBase.Current.IsUserPrivilegedForChanges(this.ownerClass, this.executionOptionsClass, this.FunctionCode);
        var activeForUpdates = this.EnableAdd || this.EnableEdit;

        if (activeForUpdates && grantedForUpdates)
        {
          if (this.EnableAdd)
          {
            this.ultraDataSource.AllowAdd = true;
            // New rows are entered through an add row fixed at the bottom of the grid.
            this.UltraGrid.DisplayLayout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnBottom;
          }

          if (this.EnableEdit)
          {
            this.UltraGrid.DisplayLayout.Override.SelectTypeCell = SelectType.Default;
            this.UltraGrid.DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
            this.UltraGrid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;
          }
        }
        else
        {
          this.UltraGrid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
          this.UltraGrid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
          this.UltraGrid.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;

          this.ultraDataSource.AllowAdd = false;
          this.ultraDataSource.AllowDelete = false;
        }

        // Installs the row-number creation filter and widens the row selectors to the width that
        // filter needs.
        this.UltraGrid.CreationFilter = new RowNumberUIElement();
        this.UltraGrid.DisplayLayout.Override.RowSelectorWidth = RowNumberUIElement.DesiredWidth;
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(this.ownerClass, this.executionOptionsClass, "draritix-exception-gui-module", this.FunctionCode);
        ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, ex, showErrorToUser: true);
      }
    }

    private void UltraGrid_DoubleClickRow(object sender, Infragistics.Win.UltraWinGrid.DoubleClickRowEventArgs e)
    {
      try
      {
        // Dubbel klik voorkomen wanneer in cel mag worden 
        // bewerkt.
        if (SelectedRow != null
            && !this.ShouldBeInEditCell(this.SelectedRow))
        {
          OpenItem(this.ownerClass, this.executionOptionsClass);
        }
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(this.ownerClass, this.executionOptionsClass, "draritix-exception-gui-module", this.FunctionCode);
        ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, ex, showErrorToUser: true);
      }
    }

    /// <summary>
    /// Raises both the typed and untyped item-activated events for the entity. Each handler is
    /// copied to a local first, so a subscriber removed between the check and the call cannot cause
    /// a null invocation.
    /// </summary>
    private void OnItemActivated(T1 entity)
    {
      ItemActivatedEventHandler<T1> itemActivatedEventHandler = this.ItemActivated;
      if (itemActivatedEventHandler != null)
        itemActivatedEventHandler(this, new ItemActivatedEventArgs<T1>(entity));

      ItemActivatedEventHandler itemActivatedEventHandler2 = this.itemActivatedHandler;
      if (itemActivatedEventHandler2 != null)
        itemActivatedEventHandler2(this, new ItemActivatedEventArgs(entity));
    }
  }
}
