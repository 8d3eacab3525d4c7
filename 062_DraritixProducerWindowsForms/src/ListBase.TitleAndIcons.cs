/*
 * Acts as a generic list control that builds its tab title with a row count, resolves its icons at
 * three sizes with fallbacks, and reports the function codes and keywords that describe it. It
 * also handles grid events that load pick-list images, keep rowCollection in step with rows the
 * grid adds or deletes, and build the refresh-interval and reporting menus. Most members run
 * against the shared rowCollection, ColumnDefinitions and the class-level ownerClass and
 * executionOptionsClass. Click handlers are subscribed through RegisterEventHandler add/remove
 * pairs. Failures are tagged with FunctionCode and reported through ApplicationErrorHelper;
 * getters rethrow them, while event handlers and menu builders swallow them.
 */
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq.Expressions;
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using Action = System.Action;
using Infragistics.Shared;
using Infragistics.Win.UltraWinDataSource;
using System.Threading.Tasks;
using Draritix.Producer.Windows.Forms.Properties;
using System.Net.Sockets;
using Formatting = Newtonsoft.Json.Formatting;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using System.Collections;
using System.Data;
using System.Linq;
using Draritix.Producer.Data;
using Infragistics.Win;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using Draritix.Producer.Base;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Summary description for ListBase.
/// </summary>
public abstract partial class ListBase<T0, T1, T2, EF, R, EI> : AdvancedControl, IDataSourceCollection<T0, T1, T2, EF, R>, IGenericUIComponent, IEventHandlerHelper, IDocument, IListBase, IChangeFunctionSource
    where T0 : EntityCollectionBase<T1>, new()
    where T1 : EntityBase
    where T2 : FactoryBase<T1, T0, EF, R>, new()
    where EF : EntityFieldCollection
    where R : RelationCollection
    where EI : EntityInformation<T1>, new()
{
    #region Instantiation

    /// <summary>
    /// Builds a new, empty instance of the same runtime subclass through Activator, so a derived
    /// list gets a copy of its own type rather than of this base. Nothing from this instance is
    /// carried over. The throw with code itgenlbe040 covers a null result of the cast.
    /// </summary>
    internal ListBase<T0, T1, T2, EF, R, EI> FreshCopy()
    {
        // The Type overload of Activator.CreateInstance needs a public parameterless constructor
        // on the subclass; without one it throws before the null check is reached.
        var freshCopy = Activator.CreateInstance(GetType()) as ListBase<T0, T1, T2, EF, R, EI>;

        if (freshCopy != null)
        {
            return freshCopy;
        }

        throw new DraritixSystemException(ownerClass, executionOptionsClass, "itgenlbe040", "List could not be instantiated.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
    }

    #endregion Instantiation

    #region Autoupdate

    /// <summary>
    /// Perform a prefetch of the count estimate.
    /// </summary>
    public void PrefetchCount()
    {
        // The background fetch runs only while rowCollection is still null; once it is set, later calls do
        // nothing.
        if (rowCollection == null)
        {
            // Prefetch a background task.

            Task.Run(
              () =>
              {
                  // The task is neither awaited nor stored, so PrefetchCount returns at once, and
                  // any result or exception of StatusbarRefresher never reaches the caller.
                  StatusbarRefresher();
              });
        }
    }

    #endregion Autoupdate

    #region Customizability

    /// <summary>
    /// Reference
    /// </summary>
    public virtual string HelpTopic
    {
        get
        {
            // The help topic is looked up by this list's FunctionCode with the class-level owner
            // and options, so two lists that share a function code get the same topic.
            return UtilityBase.Current.GetHelpTopicFromFunction(ownerClass, executionOptionsClass, FunctionCode);
        }
    }

    /// <summary>
    /// Get the icon to display in e.g. the ribbon label.
    /// </summary>
    public virtual Image GetIconSmallSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Delegates to the entity information; subclasses can override to show a list-specific
        // icon instead.
        return EntityInformation.GetIconSmallSingular(owner, executionOptions);
    }

    /// <summary>
    /// Get the icon to display in e.g. the ribbon label.
    /// </summary>
    public virtual Image GetIconMediumSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same delegation as the small variant, at medium size.
        return EntityInformation.GetIconMediumSingular(owner, executionOptions);
    }

    /// <summary>
    /// Get the icon to display in e.g. the ribbon label.
    /// </summary>
    public virtual Image GetIconLargeSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The large singular icon is also the first choice of GetIconSmall, GetIconMedium and
        // GetIconLarge below, so overriding it changes all three.
        return EntityInformation.GetIconLargeSingular(owner, executionOptions);
    }

    /// <summary>
    /// Get the icon to display in e.g. the quick access bar.
    /// </summary>
    public virtual Image GetIconSmall(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Resolves the icon in three steps: the large singular icon, then an image loaded from the
        // icon URL registered for FunctionCode, then the bundled folder_16 resource. Only an icon
        // found in the first two steps goes through CreateFolderIconSmall, with a key built from
        // the function code; for function code ORD that key is "icon-small-fte-ORD".
        try
        {
            // Starts from the large singular icon, not the small one, even for this small variant.
            Image iconQap = GetIconLargeSingular(owner, executionOptions);

            if (iconQap == null)
            {
                iconQap = ImageUtility.GetImageFromUrl(owner, executionOptions, DataContext.Current, UtilityBase.Current.GetIconUrlFromFunction(owner, executionOptions, FunctionCode));
            }

            if (iconQap == null)
            {
                // The fallback resource is returned as is, without the folder treatment applied in
                // the else branch.
                iconQap = Resources.folder_16;
            }
            else
            {
                // QAP is small icon.
                iconQap = WindowsUIHelper.CreateFolderIconSmall(owner, executionOptions, iconQap, StringifyFormat.FormatSafe("icon-small-fte-{0}", FunctionCode));
            } // if

            return iconQap;
        }
        catch (Exception exception)
        {
            // Tags the exception with FunctionCode before reporting it. The bare throw then
            // rethrows it with its stack trace, so the caller still sees the failure.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);

            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            throw;
        }
    }

    /// <summary>
    /// Get the icon to display in the details form on top with plural certains version of  this list.
    /// </summary>
    public virtual Image GetIconMedium(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same three-step lookup as GetIconSmall. The fallback is folder_32, and a found icon goes
        // through CreateFolderIconMedium with key "icon-medium-fte-" plus the function code.
        try
        {
            Image iconDetails = GetIconLargeSingular(owner, executionOptions);

            if (iconDetails == null)
            {
                iconDetails = ImageUtility.GetImageFromUrl(owner, executionOptions, DataContext.Current, UtilityBase.Current.GetIconUrlFromFunction(owner, executionOptions, FunctionCode));
            }

            if (iconDetails == null)
            {
                // The fallback is used unchanged, like folder_16 in the small variant.
                iconDetails = Resources.folder_32;
            }
            else
            {
                // Details is large icon.
                iconDetails = WindowsUIHelper.CreateFolderIconMedium(owner, executionOptions, iconDetails, StringifyFormat.FormatSafe("icon-medium-fte-{0}", FunctionCode));
            } // if

            return iconDetails;
        }
        catch (Exception exception)
        {
            // Reported and rethrown, as in GetIconSmall.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);

            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            throw;
        }
    }

    /// <summary>
    /// Get the icon to display in e.g. the ribbon label.
    /// </summary>
    public virtual Image GetIconLarge(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same lookup again. The fallback is folder_64, and a found icon goes through
        // CreateFolderIconLarge with key "icon-large-fte-" plus the function code.
        try
        {
            Image iconForRibbonLabel = GetIconLargeSingular(owner, executionOptions);

            if (iconForRibbonLabel == null)
            {
                iconForRibbonLabel = ImageUtility.GetImageFromUrl(owner, executionOptions, DataContext.Current, UtilityBase.Current.GetIconUrlFromFunction(owner, executionOptions, FunctionCode));
            }

            if (iconForRibbonLabel == null)
            {
                iconForRibbonLabel = Resources.folder_64;
            }
            else
            {
                // Only icons from the entity or the function URL are wrapped; folder_64 above is
                // returned unchanged.
                iconForRibbonLabel = WindowsUIHelper.CreateFolderIconLarge(owner, executionOptions, iconForRibbonLabel, StringifyFormat.FormatSafe("icon-large-fte-{0}", FunctionCode));
            } // if

            return iconForRibbonLabel;
        }
        catch (Exception exception)
        {
            // Reported and rethrown, as in the other icon getters.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);

            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            throw;
        }
    }

    /// <summary>
    /// Title for the tab/ribbon label of the form encompassing this list.
    /// </summary>
    public virtual string BaseTitle
    {
        get
        {
            try
            {
                // A relation label takes precedence, so a list shown under a parent through a
                // relation is titled by that relation rather than by the entity's plural name.
                if (Relation != null &&
                    !string.IsNullOrEmpty(Relation.Source.Label))
                {
                    // The translation is trimmed; the null-conditional makes a null translation
                    // give a null title instead of throwing.
                    return Helpers.Translations.GetTranslation(ownerClass, executionOptionsClass, Relation.Source.Label)?.Trim();
                }

                // Without a labelled relation, the title falls back to the translated plural label
                // of the entity fields.
                return Helpers.Translations.GetTranslation(ownerClass, executionOptionsClass, Factory.EntityFields.LabelPlural)?.Trim();
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
                throw;
            }
        }
    }

    /// <summary>
    /// Title for the tab/ribbon label of the form encompassing this list.
    /// </summary>
    public string Title
    {
        get
        {
            try
            {
                // Without rowCollection the count is unknown, so the title shows a dash, e.g. "Orders (-)".
                if (rowCollection == null)
                {
                    return StringifyFormat.FormatSafe("{0} (-)", BaseTitle);
                }

                // A plus sign marks a count that is only a lower bound: the exact count is not
                // known and more rows remain. With BaseTitle "Orders" and RowCount 1234 this gives
                // "Orders (1,234+)" under an en-US culture, since N0 adds group separators and no
                // decimals.
                if (!rowCollection.IsCountKnown &&
                    rowCollection.HasMoreRows)
                {
                    return StringifyFormat.FormatSafe("{0} ({1:N0}+)", BaseTitle, RowCount);
                }
                else
                {
                    // Reached when the count is known or no further rows exist, for example
                    // "Orders (1,234)".
                    return StringifyFormat.FormatSafe("{0} ({1:N0})", BaseTitle, RowCount);
                }
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
                throw;
            }
        }
    }

    /// <summary>
    /// Whether or not to delegate the help to the parent form in the TabPage structure.
    /// </summary>
    public virtual bool IsEditControl
    {
        get
        {
            // Lists keep their own help by default; an edit-style subclass overrides this to
            // return true.
            return false;
        }
    }

    /// <summary>
    /// Gets the function codes of the functions changing data in this factory (e.g. used for the Actions pane).
    /// </summary>
    public virtual IReadOnlyList<string> GetChangeFunctionCodes(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Holds at most two codes: the add/edit form's code and this list's own code.
        var change = new List<string>(2);
        // The add/edit form is created only to read its FunctionCode. A null form is tolerated
        // through the null-conditional, and the finally block disposes it even when reading the
        // code throws.
        var addEditForm = CreateAddEditForm(owner, executionOptions);

        try
        {
            var addEditFunctionCode = addEditForm?.FunctionCode;
            if (!string.IsNullOrEmpty(addEditFunctionCode))
            {
                change.Add(addEditFunctionCode);
            }
        }
        finally
        {
            (addEditForm as IDisposable)?.Dispose();
        }

        var thisFunctionCode = FunctionCode;

        // This list's own code counts as a change function only when editing or deleting is
        // enabled. It is skipped when it equals the form's code, so a shared code "X" appears
        // once.
        if (EnableEdit ||
            EnableDelete)
        {
            if (!string.IsNullOrEmpty(thisFunctionCode) &&
                !change.Contains(thisFunctionCode))
            {
                change.Add(thisFunctionCode);
            }
        }

        return change;
    }

    /// <summary>
    /// The subItems to show when clicking the add button of this form, if needed.
    /// </summary>
    protected virtual Func<DropDownItemList> CreateAddButtonSubItems => null;

    /// <summary>
    /// Provides a subclass the opportunity to set the data source for its detail form.
    /// </summary>
    protected virtual void AddEditFormCustomDataSource(GlobalState owner, ExecutionOptions executionOptions, IDetailsEditBaseForm addEditForm, bool add, object attribute)
    {
        // When adding, the context entity is DataItem, or DataItem2 when the first is not an
        // entity. A new entity is created through the form's own factory and is bound only when
        // MatchSourceAndTargetFields accepts the pair; otherwise the form gets the parameterless
        // SetDataSource. With no context entity the parameterless call is used as well.
        IEntity addAttribute;

        if (add)
        {
            addAttribute = DataItem as IEntity;

            if (addAttribute == null)
            {
                addAttribute = DataItem2 as IEntity;
            }

            if (addAttribute != null)
            {
                var entity = addEditForm.Factory.CreateEntity(owner, executionOptions, null);

                if (UtilityBase.Current.MatchSourceAndTargetFields(addAttribute, entity))
                {
                    addEditForm.SetDataSource(entity);
                }
                else
                {
                    addEditForm.SetDataSource();
                }

                // Returns so the edit branch below is never reached in add mode.
                return;
            }

            addEditForm.SetDataSource();

            return;
        }

        // When editing, only an attribute of this list's entity type is bound; any other attribute
        // leaves the form's data source as it was.
        if (attribute is T1 operationRoleEntity)
        {
            addEditForm.SetDataSource(operationRoleEntity);
        }
    }

    /// <summary>
    /// Get the keywords describing this list, such as its plural label and the labels of its columns.
    /// </summary>
    public List<string> GetKeywords(ExecutionOptions executionOptions)
    {
        // The capacity matches the number of columns. The translated plural label goes first,
        // followed by each distinct translated column label.
        var keywords = new List<string>(ColumnDefinitions.Values.Count);

        string listLabel = Helpers.Translations.GetTranslation(ownerClass, executionOptions, Factory.EntityFields.LabelPlural)?.Trim();

        // Labels that are empty or that translate to null are left out.
        if (!string.IsNullOrEmpty(listLabel))
        {
            keywords.Add(listLabel);
        }

        foreach (DisplayColumnDefinition columnDefinition in ColumnDefinitions.Values)
        {
            string keyword = Helpers.Translations.GetTranslation(ownerClass, executionOptions, columnDefinition.Label)?.Trim();

            // The duplicate check uses string.Equals, which is ordinal and case-sensitive, so
            // "Name" and "name" are both kept; a column label equal to the plural label is
            // dropped.
            if (!string.IsNullOrEmpty(keyword) &&
                !keywords.Exists(existing => existing.Equals(keyword)))
            {
                keywords.Add(keyword);
            }
        }

        return keywords;
    }
    #endregion Customizability

    #region Event handling

    /// <summary>
    /// Forwards the interface call to the class's own RegisterEventHandler, so handlers registered
    /// through IEventHandlerHelper share the same add/remove bookkeeping.
    /// </summary>
    void IEventHandlerHelper.RegisterEventHandler(Action add, Action remove)
    {
        RegisterEventHandler(add, remove);
    }

    #endregion Event handling

    #region Event handlers

    /// <summary>
    /// Fills pick-list drop-down rows with images for a column whose definition has a
    /// PickListImageField. It reads the row's value, fetches the pick list (with a custom query
    /// object when one is provided), and adds an empty first item for nullable columns. Failures
    /// are reported and not rethrown, so editing goes on without images.
    /// </summary>
    private void LoadPickListImages(CancelableCellEventArgs e)
    {
        try
        {
            string columnName = e.Cell.Column.Key;

            // An unknown column key is traced as a warning (itgenlbe022) and leaves the cell
            // without images.
            if (!ColumnDefinitions.TryGetValue(e.Cell.Column.Key, out DisplayColumnDefinition columnDefinition) ||
                columnDefinition == null)
            {
                DraritixTrace.WriteLine(ownerClass, executionOptionsClass, StringifyFormat.FormatSafe("Column '{0}' can't be found.", e.Cell.Column.Key), "itgenlbe022", null, null, null, null, LoggingLevel.Warning);
            }
            else if (columnDefinition.PickListImageField != null)
            {
                // The grid column key can differ from the database column name; entity fields are
                // looked up by the database name.
                if (columnDefinition.DatabaseColumn != null &&
                    columnName != columnDefinition.DatabaseColumn.Name)
                {
                    columnName = columnDefinition.DatabaseColumn.Name;
                }

                // Reads the value by grid row index, relying on grid row order matching the order
                // of Collection.
                object cellValue = ((IEntity)Collection[e.Cell.Row.Index]).GetFieldValue(ownerClass, executionOptionsClass, Collection.Factory.EntityFields[columnName]);

                if (columnDefinition.DisplayControl == "picklist" &&
                    cellValue != null)
                {
                    QueryObject queryObject = null;

                    if (columnDefinition.GetPickListQueryObject != null)
                    {
                        queryObject = columnDefinition.GetPickListQueryObject(this, new GetListQueryObjectEventArgs(ownerClass, executionOptionsClass, this, columnDefinition.DatabaseColumn));
                    }

                    if (queryObject == null)
                    {
                        queryObject = new QueryObject();
                    }

                    IEntityCollection pickList = columnDefinition.PickListFactory.FetchMulti(ownerClass, executionOptionsClass, queryObject, false, 0, false);

                    // GetValueOrDefault(true) treats unknown nullability as nullable. The empty
                    // item at index 0 uses the display field, or the value field when there is no
                    // display field.
                    if (columnDefinition.DatabaseColumn.Nullable.GetValueOrDefault(true))
                    {
                        pickList.InsertEmptyItem(ownerClass, executionOptionsClass, 0, columnDefinition.PickListValueField.Name, null, (columnDefinition.PickListDisplayField ?? columnDefinition.PickListValueField).Name, null);
                    }

                    if (pickList != null)
                    {
                        UltraGridColumn column = UltraGrid.Rows[0].Cells[columnName].Column;

                        // The drop-down is rebound and its images set only when the query object
                        // carries filters; otherwise the column keeps its current value list.
                        if (queryObject.FilterCount > 0)
                        {
                            var dropDown = column.ValueList as UltraDropDown;

                            dropDown.SetDataBinding(pickList, null);

                            // Pairs drop-down row i with pick-list item i, which holds because the
                            // drop-down was just bound to that same list.
                            for (int rowIndex = 0; rowIndex < dropDown.Rows.Count; rowIndex++)
                            {
                                object imageUrl = (pickList[rowIndex] as EntityBase).GetFieldValue(ownerClass, executionOptionsClass, columnDefinition.PickListImageField);

                                if (imageUrl != null)
                                {
                                    dropDown.Rows[rowIndex].Appearance.Image = ImageUtility.GetImageFromUrl(ownerClass, executionOptionsClass, DataContext.Current, imageUrl.ToString());
                                }
                                else
                                {
                                    // Rows without an image URL get the column's EmptyImage.
                                    dropDown.Rows[rowIndex].Appearance.Image = columnDefinition.EmptyImage;
                                }
                            } // for
                        } // if
                    } // if
                } // if
            } // if
        }
        catch (Exception exception)
        {
            exception.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
        } // try .. catch ..
    }

    /// <summary>
    /// When the user picks from a drop-down in a visible column that has both ImageEntityField and
    /// PickListImageField, copies the chosen item's image value into the row's entity and redraws
    /// the cell image from it. Failures are reported and swallowed.
    /// </summary>
    private void UltraGrid_CellListSelect(object sender, CellEventArgs e)
    {
        try
        {
            if (e.Cell != null &&
                e.Cell.Row != null &&
                e.Cell.Column != null &&
                !e.Cell.Column.Hidden)
            {
                string columnKey = e.Cell.Column.Key;

                if (!ColumnDefinitions.TryGetValue(columnKey, out DisplayColumnDefinition columnDefinition) ||
                    columnDefinition == null)
                {
                    // Unknown columns are traced with code itgenlbe023 and otherwise ignored.
                    DraritixTrace.WriteLine(ownerClass, executionOptionsClass, StringifyFormat.FormatSafe("Column '{0}' can't be found.", columnKey), "itgenlbe023", null, null, null, null, LoggingLevel.Warning);
                }
                else if (columnDefinition.ImageEntityField != null &&
                         columnDefinition.PickListImageField != null)
                {
                    // Uses ListIndex, the row's position in the bound list, and skips negative
                    // values, which have no entity behind them.
                    int listIndex = e.Cell.Row.ListIndex;

                    if (listIndex >= 0)
                    {
                        IEntity entity = (IEntity)Collection[listIndex];
                        var dropDown = e.Cell.ValueListResolved as UltraDropDown;

                        if (dropDown != null)
                        {
                            var pickList = dropDown.DataSource as IEntityCollection;

                            // The count check keeps the selected index inside the bound pick list.
                            if (pickList != null &&
                                ((ICollection)pickList).Count > e.Cell.ValueListResolved.SelectedItemIndex)
                            {
                                IEntity selectedEntity = pickList[e.Cell.ValueListResolved.SelectedItemIndex];

                                if (selectedEntity != null)
                                {
                                    // Stores the selected item's image value as a string in the
                                    // entity's image field, so the image can be rebuilt from the
                                    // entity afterwards.
                                    entity.SetField(columnDefinition.ImageEntityField, selectedEntity.GetFieldValue(ownerClass, executionOptionsClass, columnDefinition.PickListImageField).ToString());

                                    // Resolves the image from the updated entity field, with
                                    // EmptyImage as the fallback; imageKey identifies the image
                                    // for the resize call.
                                    Image image = WindowsUIHelper.GetImageForField(ownerClass, executionOptionsClass, columnDefinition.ImageEntityField, columnDefinition.DatabaseColumn, entity, columnDefinition.EmptyImage, null, out string imageKey);

                                    if (image == null)
                                    {
                                        // Clearing the image keeps the image of an earlier
                                        // selection from staying on the cell.
                                        e.Cell.Appearance.Image = null;
                                    }
                                    else
                                    {
                                        // Shrinks the image to fit within PictureBoxSize before
                                        // showing it in the cell.
                                        e.Cell.Appearance.Image = ImageUtility.GetResizedImage(ownerClass, executionOptionsClass, DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass), image, WindowsUIHelper.ShrinkToMaximumSize(ownerClass, executionOptionsClass, image.Size, WindowsUIHelper.PictureBoxSize), true, false, true, true, imageKey);
                                    } // if
                                } // if
                            } // if
                        } // if
                    } // if
                } // if
            } // if
        }
        catch (Exception exception)
        {
            exception.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
        } // try .. catch ..
    }

    /// <summary>
    /// Builds one refresh menu entry from an interval in seconds. 10 and 30 use the seconds text;
    /// 300 and 1800 use the minutes text with 5 and 30 (seconds divided by 60). Any other value,
    /// such as 0, gets the refresh-once text.
    /// </summary>
    private void AddRefreshMenuItem(int refreshInterval)
    {
        ToolStripMenuItem refreshMenuItem = null;

        switch (refreshInterval)
        {
            case 10:
            case 30:
            {
                refreshMenuItem =
                    new ToolStripMenuItem(
                        StringifyFormat.FormatSafe(
                          DataContext.Current.Translations.fenladex_every_x_seconds,
                          refreshInterval.ToString()));
                break;
            }

            case 300:
            case 1800:
            {
                refreshMenuItem =
                    new ToolStripMenuItem(
                        StringifyFormat.FormatSafe(
                          DataContext.Current.Translations.fenladex_every_x_minutes,
                          (refreshInterval / 60).ToString()));
                break;
            }

            default:
            {
                refreshMenuItem =
                    new ToolStripMenuItem(
                        DataContext.Current.Translations.fenladex_refresh_once);
                break;
            }
        } // switch

        // The tag keeps the raw seconds, so the click handler sets RefreshInterval to exactly this
        // value.
        refreshMenuItem.Tag =
            refreshInterval;

        var refreshEHandler = new EventHandler(
          (sender, args) =>
          {
              var toolStripMenuItem = sender as ToolStripMenuItem;

              if (toolStripMenuItem != null)
              {
                  var tag = toolStripMenuItem.Tag;
                  // The pattern check ignores a tag that is not an int.
                  if (tag is int selectedInterval)
                  {
                      RefreshInterval = selectedInterval;
                  }
              } // if

              return;
          });

        // Subscribes through RegisterEventHandler rather than directly, so the click handler can
        // be detached together with the others.
        RegisterEventHandler(
          () => { refreshMenuItem.Click += refreshEHandler; }
          , () => { refreshMenuItem.Click -= refreshEHandler; });

        // Entries appear in the order of the calls to this method.
        refreshSplitButton.DropDownItems.Add(refreshMenuItem);
    }

    /// <summary>
    /// Runs before the data source adds a row; e.Index is the position the grid will give it.
    /// </summary>
    private void UltraDataSource_RowAdding(object sender, Infragistics.Win.UltraWinDataSource.RowAddingEventArgs e)
    {
        try
        {
            // Keeps rowCollection in step with the grid by inserting a fresh entity at the same index. On
            // failure the grid add is cancelled so the two cannot drift apart.
            rowCollection.Insert(e.Index, Factory.CreateEntity(ownerClass, executionOptionsClass, null));
        }
        catch (Exception exception)
        {
            e.Cancel = true;

            exception.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
        } // try .. catch ..
    }

    /// <summary>
    /// Entities that were already saved are deleted through Delete before leaving the list; new
    /// ones were never stored and are only removed. When Delete throws, RemoveAt is not reached, so
    /// the entity stays in rowCollection.
    /// </summary>
    private void UltraDataSource_RowDeleting(object sender, Infragistics.Win.UltraWinDataSource.RowDeletingEventArgs e)
    {
        try
        {
            // Grid row index and rowCollection index are assumed to match, as in the add handler.
            T1 entity = rowCollection[e.Row.Index];

            if (!entity.IsNew)
            {
                entity.Delete(ownerClass, executionOptionsClass);
            }

            rowCollection.RemoveAt(e.Row.Index);
        }
        catch (Exception exception)
        {
            // Cancelling keeps the grid row when the delete or the removal throws, so the grid
            // still matches rowCollection.
            e.Cancel = true;

            exception.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
        } // try .. catch ..
    }
    #endregion Event handlers

    #region Helper

    /// <summary>
    /// Recursively builds a reporting menu from a tree. Each node becomes an item under parentMenu
    /// and then serves as the parent of its children, which are sorted by group and then by sorting
    /// order. A separator goes in wherever a child's group differs from the previous sibling's.
    /// With sibling groups A, A, B there is one separator, before B. On failure, items already
    /// added stay in the menu.
    /// </summary>
    private void AddReportingMenuItems(GlobalState owner, ExecutionOptions executionOptions, Tree<string, ReportingMenuItem> child, ToolStripDropDownItem parentMenu, string previousGroup)
    {
        try
        {
            if (!string.IsNullOrEmpty(previousGroup) &&
                previousGroup != child.Value.Group)
            {
                var separator1 = new ToolStripSeparator();
                parentMenu.DropDownItems.Add(separator1);
            }

            if (child.Value != null)
            {
                var newButton = new ToolStripMenuItem(child.Value.Name);
                newButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(owner, executionOptions, child.Value.Description, child.Value.Code, newButton);
                // The tag keeps the menu item data for ReportToolStripMenuItem_Click.
                newButton.Tag = child.Value;

                if (!string.IsNullOrEmpty(child.Value.IconUrl))
                {
                    // An icon is loaded only when a URL is set; otherwise the item has no image.
                    newButton.Image = ImageUtility.GetImageFromUrl(owner, executionOptions, DataContext.Current, child.Value.IconUrl);
                }

                parentMenu.DropDownItems.Add(newButton);

                // For the next level.
                parentMenu = newButton;

                // Ignore menu directs, since they must provide any menu itself they have children.

                if (!child.Value.IsMenu)
                {
                    // Register event handlers which should be released when leaving the form.
                    // Otherwise, the form will not be cleaned up by the GC.

                    EventHandler clickHandler = ReportToolStripMenuItem_Click;

                    RegisterEventHandler(
                      () => { newButton.Click += clickHandler; }
                      ,
                      () => { newButton.Click -= clickHandler; });
                }
            } // if !=null

            // Sorting by group first puts same-group siblings next to each other, so each group
            // change adds only one separator.
            var sortedVaues =
                child.Values.OrderBy(m => m.Value.Group)
                    .ThenBy(n => n.Value.SortingOrder);

            // Holds the previous sibling's group. It is null for the first child, so no separator
            // comes before the first item of a level.
            string newGroup = null;

            foreach (var childmenu in sortedVaues)
            {
                AddReportingMenuItems(owner, executionOptions, childmenu, parentMenu, newGroup);
                // Updated after the recursive call, so each child compares its group with its
                // preceding sibling only.
                newGroup = childmenu.Value.Group;
            } // for
        }
        catch (Exception exception)
        {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);

            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
        } // try .. catch ..
    }

    /// <summary>
    /// Refresh the title of the controls.
    /// </summary>
    protected void RefreshTitle()
    {
        // Raises TitleChanged so listeners can read the new Title. It is skipped when nothing is
        // subscribed or the control is disposed or being disposed.
        try
        {
            if (TitleChanged != null &&
                !IsDisposed &&
                !Disposing)
            {
                if (InvokeRequired)
                {
                    // BeginInvoke queues the call on the UI thread and returns without waiting;
                    // the re-entered call repeats the subscriber and disposal checks there.
                    BeginInvoke((Action)(() => RefreshTitle()));
                }
                else
                {
                    // The event args carry this list, so handlers can read Title from it.
                    TitleChanged(this, new TitleChangedEventArgs(this));
                } // if
            } // if
        }
        catch (ObjectDisposedException)
        {
            // Control was disposed before this could be invoked, safe to ignore
        }
        catch (Exception exception)
        {
            exception.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
        } // try .. catch ..
    }

    #endregion Helper
}
