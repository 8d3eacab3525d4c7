/*
 * Keeps an Infragistics grid, bound through an UltraDataSource, in step with an entity collection
 * by index. Data source events insert and delete entities, key handling commits grid rows and
 * saves the active entity, and row initialization draws thumbnails for image columns. Each save
 * goes through SaveInternal, which raises a cancelable saving event, persists the entity, repaints
 * the active row and raises a saved event. The control also builds the refresh-interval and report
 * menus, and derives its title, icons, help topic and keywords from the current function and
 * entity labels; most handlers pass exceptions to HandleUnexpectedException instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks; 
using System.Windows.Forms.Integration;

using System.Windows.Forms;
using Infragistics.Documents.Excel;
using Infragistics.Win;
using Infragistics.Win.AppStyling;
using Infragistics.Shared;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinToolTip;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

using Draritix;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// List base.
  /// </summary>
  /// <typeparam name="C">Collection type.</typeparam>
  /// <typeparam name="E">Entity type.</typeparam>
  /// <typeparam name="F">Factory type.</typeparam> 
  /// <typeparam name="EF">Entity fields collection type.</typeparam>
  /// <typeparam name="R">Relations collection type.</typeparam>
  public abstract partial class ListBase<C, E, F, EF, R> : AdvancedControl, IDataSourceCollection<C, E, F, EF, R>, IDocument, IListBase, IGenericUIComponent
    where C : EntityCollectionBase<E>
    where E : EntityBase
    where F : FactoryBase<E, C, EF, R>, new()
    where EF : EntityFieldCollection
    where R : RelationCollection
  {
    /// <summary>
    /// Open the item form.
    /// </summary>
    private void OpenItem()
    {
      // The summary form is created before the selected row is checked, so it is still created
      // when no row is selected.
      ISummaryBaseForm dialog = CreateSummaryForm();

      if (SelectedRow != null)
      {
        if (dialog != null)
        {
          // Which argument of SetDataSource receives the selected row depends on whether the
          // dialog already holds a DataItem.
          if (dialog.DataItem != null)
          {
            dialog.SetDataSource(null, SelectedRow);
          }
          else
          {
            dialog.SetDataSource(SelectedRow, null);
          }
        
          // Only dialogs that derive from Form are shown, and they open modelessly; any other
          // implementation is configured but not displayed.
          if (dialog as Form != null)
          { 
            ((Form)dialog).Show();
          }
        }
      }
    }

    /// <summary>
    /// Initialize a row to add image links.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    private void ultraGrid1_InitializeRow(object sender, InitializeRowEventArgs e)
    {
      try
      {
        // Rows without a ListObject keep their current height, because the height logic below only
        // runs inside this block.
        if (e.Row.ListObject != null)
        {
          bool hasImage = false;

          // hasImage depends only on a visible image column being present, not on an image being
          // found, so every row in such a grid gets the tall height.
          foreach (ColumnDefinition columnDefinition in columnDefinitions.Values)
          {
            if (columnDefinition.ImageEntityField != null)
            {
              UltraGridCell cell = e.Row.Cells[columnDefinition.Key];

              if (cell != null && !cell.Column.Hidden)
              {
                hasImage = true;

                int rowIndex = e.Row.ListIndex;

                // A negative ListIndex skips the collection lookup, leaving the cell's image
                // untouched.
                if (rowIndex >= 0)
                {
                  // The grid's list index is used directly as the collection index, so grid row
                  // order must match collection order.
                  IEntity entity = (IEntity)Collection[rowIndex];

                  Image entityPicture = UtilityBase.Current.GetImageForField(columnDefinition.ImageEntityField, columnDefinition.EntityField, entity, columnDefinition.EmptyImage, null);

                  if (entityPicture == null)
                  {
                    cell.Appearance.Image = null;
                  }
                  else
                  {
                    // The thumbnail size comes from ShrinkToMaximumSize with a 64 by 64 bound
                    // before resizing.
                    cell.Appearance.Image =
                      UtilityBase.Current.GetResizedImage
                      (
                        entityPicture,
                        UtilityBase.Current.ShrinkToMaximumSize(entityPicture.Size, new Size(64, 64)),
                        false,
                        false
                      );
                  }
                }
              }
            }
          }

          // The 68-pixel height leaves 4 pixels beyond the 64-pixel thumbnail bound; rows without
          // image columns use 24.
          if (hasImage)
          {
            e.Row.Height = 68;
          }
          else
          {
            e.Row.Height = 24;
          }
        }
      }
      catch(Exception ex)
      {
        bool allowToRetry = UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, null);
      }
    }

    /// <summary>
    /// Handle key down events.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    private void ultraGrid1_KeyDown(object sender, KeyEventArgs e)
    {
      try
      {
        bool userAllowedFunction;

        // Only the out flag userAllowedFunction gates the Delete and Enter handling below.
        bool userHasFunction = UtilityBase.Current.IsUserPrivileged(this.function, out userAllowedFunction);

        switch (e.KeyCode)
        {
          case Keys.Delete:
            {
              if (EnableEdit && userAllowedFunction)
              {
                // From http://social.msdn.microsoft.com/forums/en-US/winformsdatacontrols/thread/9af54ba0-502c-4f19-88ec-7f5081eea704/

                //Row should be deleted thru keypress since the object
                //is bound to us using our custom UltraDataSource and
                //we have to handle delete ourselves.

                //From our UltraDataSource's RowDeleting we ensure
                //that we are deleting the right object.

                //Note that normally although there are RowDeletingAction
                //and RowDeletedAction in the grid that we could have used,
                //we have to use CommitRowAction and EnterEditModeAction
                //because the RowDeleting in both actions will not be canceled
                //and will prevent us to delete any row that will come after
                //row index 0.

                bool committed = ultraGrid1.PerformAction(UltraGridAction.CommitRow);

                // After the commit, the active row's data row index is checked against
                // Collection.Count before it is used to look up the entity to save.
                if (ultraGrid1.ActiveRow != null &&
                  ultraGrid1.ActiveRow.ListObject != null)
                {
                  UltraDataRow row = ultraGrid1.ActiveRow.ListObject as UltraDataRow;

                  if (row != null &&
                    row.Index >= 0 &&
                    row.Index < Collection.Count)
                  {
                    // With DisableAutoSave set, the commit still happens but the entity is not
                    // saved here.
                    if (!DisableAutoSave)
                    { 
                      E selectedItem = Collection[row.Index];

                      SaveInternal(selectedItem);
                    }
                  }
                }

                // The key press is suppressed only when the grid still has rows; with an empty
                // grid the key reaches the grid unchanged.
                if (ultraGrid1.Rows.Count > 0)
                {
                  bool e1 = ultraGrid1.PerformAction(UltraGridAction.FirstRowInGrid, false, false);

                  //The EnterEditModeAction is done so that upon deletion
                  //of the row the user will be able continue without
                  //any interruptions.
                  bool e2 = ultraGrid1.PerformAction(UltraGridAction.EnterEditMode);

                  e.SuppressKeyPress = true;
                }
              }
              break;
            }
          // Enter enters edit mode, commits the row, then moves down one page, and the key press
          // is suppressed so the grid adds no default Enter handling.
          case Keys.Enter:
            {
              if (EnableEdit)
              {
                if (userAllowedFunction)
                {
                  bool e1 = ultraGrid1.PerformAction(UltraGridAction.EnterEditMode);
                  bool e2 = ultraGrid1.PerformAction(UltraGridAction.CommitRow, false, false);
                  bool e3 = ultraGrid1.PerformAction(UltraGridAction.NextRowInGridByPage);
                  e.SuppressKeyPress = true;
                }
              }
              break;
            }
        }
      }
      catch (Exception ex)
      {
        bool allowToRetry = UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, null);
      }
    }

    /// <summary>
    /// Save all modified records (allow to do this in a separated thread). 
    /// </summary>
    /// <returns>Success.</returns>
    public virtual bool Save()
    {
      // Returns true whenever no exception occurs, including when the user lacks the function and
      // nothing is saved; false means the exception handler ran.
      try
      {
        bool userAllowedFunction;

        bool userHasFunction = UtilityBase.Current.IsUserPrivileged(this.function, out userAllowedFunction);

        if (userAllowedFunction)
        {
          if (userHasFunction)
          {
            // Only entities in FetchedRows are saved; each one can still be skipped silently by a
            // cancelled saving event.
            foreach (E entity in collection.FetchedRows)
            {
              SaveInternal(entity);
            }
          }
        }

        return true;
      }
      catch (Exception ex)
      {
        bool allowToRetry = UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, null);
      }

      return false;
    }

    /// <summary>
    /// Internal save.
    /// </summary>
    /// <param name="entity"></param>
    private void SaveInternal(E entity)
    {
      if (entity != null)
      {
        // Without a saving handler the entity is saved unconditionally.
        if (itemSavingHandler != null)
        {
          ItemSavingEventArgs<E> itemSavingEventArgs = new ItemSavingEventArgs<E>(entity);

          itemSavingHandler(this, itemSavingEventArgs);

          // A cancelled save undoes the grid edit, clears AddRowModifiedByUser, and returns
          // without saving or raising the saved event.
          if (itemSavingEventArgs.Cancel)
          {
            // Undo current work.
            try
            {
              bool undoOk = ultraGrid1.PerformAction(UltraGridAction.Undo);

              ultraGrid1.Rows.AddRowModifiedByUser = false;
            }
            catch (Exception ex)
            {
              bool allowToRetry = UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, null);
            }

            return;
          }
        }

        // Persisting happens before the grid refresh, so the repaint below shows the saved values.
        entity.Save();

        // The active row is refreshed, which is not necessarily the row of the saved entity when
        // Save loops over all fetched rows.
        if (ultraGrid1.ActiveRow != null)
        {
          UltraDataRow row = ultraGrid1.ActiveRow.ListObject as UltraDataRow;

          if (row != null)
          {
            // Cached values are reset so the grid reads the values from the saved entity again.
            row.ResetCachedValues();
          }

          // FireInitializeRow runs ultraGrid1_InitializeRow again, so thumbnails and row height
          // follow the saved values.
          ultraGrid1.ActiveRow.Refresh(RefreshRow.FireInitializeRow);
        }

        if (itemSavedHandler != null)
        {
          ItemSavedEventArgs<E> itemSavedEventArgs = new ItemSavedEventArgs<E>(entity);

          // The handler's boolean result is not used.
          bool result = itemSavedHandler(this, itemSavedEventArgs);
        }
      }
    }

    /// <summary>
    /// Sizes every visible dropdown column to the owning cell's width just before the list opens.
    /// </summary>
    private void ultraGrid1_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
    {
      try
      {
        UltraDropDown listOrDropDown = e.Cell.ValueListResolved as UltraDropDown;

        if (listOrDropDown != null)
        {
          foreach (UltraGridColumn column in listOrDropDown.DisplayLayout.Bands[0].Columns)
          {
            if (!column.Hidden)
            {
              // When the list holds more rows than it can show, 17 more pixels are taken off, the
              // usual width of a vertical scrollbar; for a 200-pixel cell, columns become 180 wide
              // instead of 197.
              if (listOrDropDown.Rows.Count > listOrDropDown.MaxDropDownItems)
              {
                column.Width = (int)(e.Cell.Column.CellSizeResolved.Width) - 3 - 17;
              }
              else
              {
                column.Width = (int)(e.Cell.Column.CellSizeResolved.Width) - 3;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        bool allowToRetry = UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, null);
      }
    }

    /// <summary>
    /// Adds one entry to the refresh button's dropdown for the given interval in seconds.
    /// </summary>
    private void CreateRefreshMenuItem(int refreshInterval)
    {
      ToolStripMenuItem item = null;

      switch (refreshInterval)
      {
        // 0 and 600 are labelled in seconds, giving "600" in the seconds text rather than ten
        // minutes.
        case 0:
        case 600:
          {
            item = new ToolStripMenuItem(string.Format(DataContext.Current.Translations.fenladex_every_x_seconds, refreshInterval.ToString()));

            break;
          }
        // 900 and 3600 are shown in minutes by integer division: 900 gives 15, 3600 gives 60.
        case 900:
        case 3600:
          {
            item = new ToolStripMenuItem(string.Format(DataContext.Current.Translations.fenladex_every_x_minutes, (refreshInterval / 60).ToString()));

            break;
          }
        // Any other interval gets the refresh-once label, but its Tag still holds the real number.
        default:
          {
            item = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_refresh_once);

            break;
          }
      }

      item.Tag = refreshInterval;

      item.Click +=
        delegate(object sender, EventArgs e)
        {
          // The interval is read back from the clicked item's Tag, so the label and the value
          // applied never have to be parsed from text.
          this.RefreshInterval = (int)(((ToolStripMenuItem)sender).Tag);
        };

      int index = refreshToolStripButton.DropDownItems.Add(item);
    }

    /// <summary>
    /// Create a new instance of this control.
    /// </summary>
    /// <returns>New instance.</returns>
    internal ListBase<C, E, F, EF, R> CreateNew()
    { 
      // Activator creates the runtime type, so a derived list gets a new instance of itself; that
      // type must have a public parameterless constructor.
      return (ListBase<C, E, F, EF, R>)Activator.CreateInstance(this.GetType());
    }

    /// <summary>
    /// Synchronize management entity cache with the server for fetching total number of rows.
    /// </summary>
    public void PrefetchCount()
    {
      // The row count is only prefetched before a collection exists; the task is started without
      // being awaited, so its result and exceptions are not observed here.
      if (collection == null)
      {
        Task task = Task.Run(new Action(RefreshRowCountDelayed));
      }
    }

    /// <summary>
    /// Adds the tree node under the given dropdown, then recurses into its children sorted by group
    /// and sorting order.
    /// </summary>
    void CreateReportMenu(Tree<string, ReportingMenuItem> reportMenuItem, ToolStripDropDownItem button, string previousGroup)
    {
      try
      {
        // A separator is added when this node's group differs from the previous sibling's; the
        // first child is passed an empty previousGroup, so it never gets one.
        if (!string.IsNullOrEmpty(previousGroup) && 
            !string.Equals(previousGroup, reportMenuItem.Value.Group))
        { 
          ToolStripSeparator separator = new ToolStripSeparator();

          int indexTool = button.DropDownItems.Add(separator);
        }

        // A node without a Value adds no item of its own, so its children attach straight to the
        // given button.
        if (reportMenuItem.Value != null)
        {
          ToolStripMenuItem toolStripMenuItemSub = new ToolStripMenuItem(reportMenuItem.Value.Name);
          toolStripMenuItemSub.ToolTipText = reportMenuItem.Value.Name;
          toolStripMenuItemSub.Tag = reportMenuItem.Value;

          if (!string.IsNullOrEmpty(reportMenuItem.Value.IconUrl))
          {
            toolStripMenuItemSub.Image = UtilityBase.Current.GetImageFromUrl(reportMenuItem.Value.IconUrl, true, null);
          }

          int indexSub = button.DropDownItems.Add(toolStripMenuItemSub);
          // The new item becomes the parent passed to the recursive calls, nesting children under
          // it.
          button = toolStripMenuItemSub;

          // Menu nodes only open submenus; only leaf reports get the click handler, which reads
          // the ReportingMenuItem from Tag.
          if (!reportMenuItem.Value.IsMenu)
          { 
            toolStripMenuItemSub.Click += reportButton_Click;
          }
        }

        // With sibling groups A, A, B, the loop passes "", A, A as previous groups, so a single
        // separator appears before the B item.
        var orderedReports =
          from report in reportMenuItem.Values
          orderby report.Value.Group, report.Value.SortingOrder
          select report;

        string group = string.Empty;

        foreach (var reportMenuItemLocal in orderedReports)
        {
          CreateReportMenu(reportMenuItemLocal, button, group);

          group = reportMenuItemLocal.Value.Group;
        }
      }
      catch (Exception ex)
      {
        bool allowToRetry = UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, null);
      }
    }

    /// <summary>
    /// Raises the title-changed event on the UI thread when a handler is attached and the control
    /// is not being disposed.
    /// </summary>
    protected void RefreshTitle()
    {
      MethodInvoker methodInvoker = null;

      try
      {
        if (titleChangedHandler != null)
        {
          if (!this.IsDisposed && !this.Disposing)
          {
            // From another thread the event is queued with BeginInvoke and runs later, not before
            // this method returns.
            if (this.InvokeRequired)
            {
              if (methodInvoker == null)
              {
                methodInvoker = new MethodInvoker(() =>
                {
                  titleChangedHandler(this, new TitleChangedEventArgs(this));
                });
              }
              var result = this.BeginInvoke(methodInvoker);
            }
            else
            {
              this.titleChangedHandler(this, new TitleChangedEventArgs(this));
            }
          }
        }
      }
      catch (System.ObjectDisposedException)
      {
        // Not so weird when disposing is ongoing.
      }
      catch (Exception ex)
      {
        bool allowToRetry = UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, null);
      }
    }
    
    /// <summary>
    /// Help topic.
    /// </summary>
    public virtual string HelpTopic
    {
      get
      {
        // The help topic is looked up from the control's function, not from its entity type.
        return UtilityBase.Current.GetHelpTopicFromFunction(function);
      }
    }

    /// <summary>
    /// Image for small tasks.
    /// </summary>
    public virtual Image IconSmall
    {
      // The small, medium and large icons all load the same function icon URL, so they return the
      // same image.
      get
      {
        string imageUrl = UtilityBase.Current.GetIconUrlFromFunction(function);

        return UtilityBase.Current.GetImageFromUrl(imageUrl, false, null);
      }
    }

    /// <summary>
    /// Image for medium sized tasks.
    /// </summary>
    public virtual Image IconMedium
    {
      get
      {
        string imageUrl = UtilityBase.Current.GetIconUrlFromFunction(function);

        return UtilityBase.Current.GetImageFromUrl(imageUrl, false, null);
      }
    }

    /// <summary>
    /// Image for tasks.
    /// </summary>
    public virtual Image IconLarge
    {
      get
      {
        string imageUrl = UtilityBase.Current.GetIconUrlFromFunction(function);

        return UtilityBase.Current.GetImageFromUrl(imageUrl, false, null);
      }
    }
    public virtual string BaseTitle
    {
      get
      {
        // A non-empty label on the relation's source is used in preference to the entity's plural
        // label.
        if (relation != null &&
            !string.IsNullOrEmpty(relation.Source.Label))
        {
          return DataContext.Current.GetTranslation(relation.Source.Label);
        }

        return DataContext.Current.GetTranslation(Factory.EntityFields.LabelPlural);
      }
    }

    public string Title
    {
      get
      {
        // Before a collection is loaded the title is just the base title; afterwards the row count
        // is appended, for example "Orders (12)".
        if (collection == null)
        {
          return String.Format("{0}", BaseTitle);
        }
        else
        {
          return String.Format("{0} ({1})", BaseTitle, RowCount);
        }
      }
    }

    /// <summary>
    /// Flag indicating whether this is the central entity for the document or (possibly) an extra item.
    /// </summary>
    public virtual bool IsEditControl
    {
      get
      {
        return true;
      }
    }


    /// <summary>
    /// Returns null by default, meaning no sub-items; derived lists may override it.
    /// </summary>
    protected virtual DropDownItemList CreateAddButtonSubItems()
    {
      return null;
    }

    /// <summary>
    /// Get a non-translated keywords.
    /// </summary>
    /// <returns>Non-translated keywords.</returns>
    public List<string> GetKeywords()
    {
      // Collects the translated plural entity label plus each distinct translated column label,
      // skipping empty results.
      List<string> result = new List<string>();

      string keyword = DataContext.Current.GetTranslation(Factory.EntityFields.LabelPlural);

      if (!string.IsNullOrEmpty(keyword))
      {
        result.Add(keyword);
      }

      foreach (ColumnDefinition columnDefinition in columnDefinitions.Values)
      {
        keyword = DataContext.Current.GetTranslation(columnDefinition.Label);

        // Duplicates are detected with exact, case-sensitive comparison, so labels differing only
        // in case are both kept.
        if (
          !string.IsNullOrEmpty(keyword)
          &&
          !result.Exists(delegate(string candidate) { return string.Equals(candidate, keyword); })
          )
        {
          result.Add(keyword);
        }
      }
      return result;
    }

    private void ultraDataSource1_RowAdding(object sender, RowAddingEventArgs e)
    {
      try
      {
        // A new entity is inserted at the same index the data source is adding, keeping collection
        // and grid rows aligned.
        collection.Insert(e.Index,
          Factory.CreateEntity(null, null, null));
      }
      catch (Exception ex)
      {
        // Cancelling keeps the data source from adding a row that has no entity behind it.
        e.Cancel = true;

        bool allowToRetry = UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, null);
      }
    }

    private void ultraDataSource1_RowDeleting(object sender, RowDeletingEventArgs e)
    {
      try
      {
        // The entity is deleted through its own Delete before it is removed at the same index; if
        // either step throws, the grid deletion is cancelled and the row stays visible.
        collection[e.Row.Index].Delete();
        collection.RemoveAt(e.Row.Index);
      }
      catch (Exception ex)
      {
        e.Cancel = true;

        bool allowToRetry = UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, null);
      }
    }
  }
}
