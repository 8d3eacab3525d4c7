/*
 * Gives a grid-based list control its selection, permission and option properties, and maps
 * between grid rows and entities in the bound collections. SelectedRow and SelectedRows read the
 * selection by using each row's UltraDataRow index as a position in Collection. Their setters
 * write the selection by matching primary-key values of the given entities against rowCollection.
 * EnableEdit and EnableDelete combine an optional stored override with the factory's metadata
 * flags. Each ShouldSerialize method returns false, so the Windows Forms designer does not persist
 * these runtime values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Base class for grid-based implementations.
/// </summary>
/// <typeparam name="T0">Collection type.</typeparam>
/// <typeparam name="T1">Entity type.</typeparam>
/// <typeparam name="T2">Factory type.</typeparam>
/// <typeparam name="EF">Entity field type.</typeparam>
/// <typeparam name="R">Relation type.</typeparam>
/// <typeparam name="EI">Type of the entity information.</typeparam>
// ReSharper disable once UnusedTypeParameter
public abstract partial class ListBase<T0, T1, T2, EF, R, EI> : AdvancedControl, IDataSourceCollection<T0, T1, T2, EF, R>, IGenericUIComponent, IEventHandlerHelper, IDocument, IListBase, IChangeFunctionSource
    where T0 : EntityCollectionBase<T1>, new()
    where T1 : EntityBase
    where T2 : FactoryBase<T1, T0, EF, R>, new()
    where EF : EntityFieldCollection
    where R : RelationCollection
    where EI : EntityInformation<T1>, new()
{
    /// <summary>
    /// Selected row.
    /// </summary>
    public T1 SelectedRow
    {
        // Returns null when there is no grid or no active row. Otherwise it prefers the active
        // row, falls back to the first selected row, and returns the entity at that row's data
        // index in Collection.
        get
        {
            if (null == UltraGrid)
            {
                return null;
            }

            if (null == UltraGrid.ActiveRow)
            {
                return null;
            }

            #region Retrieve the selected row from the grid; prefer active one.

            UltraGridRow toReturnRow     = UltraGrid.ActiveRow;
            UltraDataRow toReturnUltraDataRow = null;

            if (null != toReturnRow)
            {
                toReturnUltraDataRow = toReturnRow.ListObject as UltraDataRow;
            }

            // An active row whose ListObject is not an UltraDataRow, such as a group-by header,
            // gives no data index, so the first explicitly selected row is tried instead.
            if (null == toReturnRow ||
                null == toReturnUltraDataRow)
            {
                // No active one, so get selected row.
                if (0 == UltraGrid.Selected.Rows.Count)
                {
                    // Not even a single one.
                    return null;
                }

                toReturnRow = UltraGrid.Selected.Rows[0];

                if (null != toReturnRow)
                {
                    toReturnUltraDataRow = toReturnRow.ListObject as UltraDataRow;
                }
            }

            // The data row index is used directly as a position in Collection. With
            // Collection.Count of 5, an index of 5 or -1 returns null here rather than throwing in
            // the indexer.
            if (null == toReturnRow ||
                null == toReturnUltraDataRow ||
                toReturnUltraDataRow.Index < 0 ||
                toReturnUltraDataRow.Index >= this.Collection.Count)
            {
                return null;
            }

            #endregion Retrieve the selected row from the grid; prefer active one.
            return this.Collection[toReturnUltraDataRow.Index];
        }

        // Selects by primary-key value, not by reference. A different entity instance with the
        // same key still finds its row.
        protected set
        {
            T1 toSelect = value;

            #region Handle selection.

            UltraGrid.Selected.Rows.Clear();

            // The grid selection is cleared before this check, so assigning null or assigning
            // while rowCollection is empty leaves nothing selected rather than keeping the old selection.
            if (null == toSelect ||
                null == rowCollection ||
                0 == rowCollection.Count)
            {
                // Nothing to select.
                return;
            }

            // The key column comes from rowCollection's factory metadata, and both sides of the
            // comparison below are read through it.
            DatabaseColumn dc = rowCollection.Factory.EntityFields.GetPrimaryKeyField(ownerClass, executionOptionsClass);

            Object wanted = toSelect.GetFieldValue(ownerClass, executionOptionsClass, dc);

            if (null != wanted)
            {
                // GetAllNonGroupByRows reaches data rows nested inside groups too. The search
                // stops at the first key match, which becomes both selected and active.
                foreach (UltraGridRow row in UltraGrid.Rows.GetAllNonGroupByRows())
                {
                    // Every non-group-by row is expected to carry an UltraDataRow; any other
                    // ListObject type makes this cast throw.
                    UltraDataRow udta = (UltraDataRow)row.ListObject;

                    if (null != udta)
                    {
                        Object current = rowCollection[udta.Index].GetFieldValue(ownerClass, executionOptionsClass, dc);

                        // Equals compares boxed keys by value: boxed 7 equals another boxed 7. A
                        // boxed int 7 does not equal a boxed long 7, though, so the key types must
                        // agree.
                        if (wanted.Equals(current))
                        {
                            row.Selected = true;
                            row.Activated = true;

                            return;
                        }
                    }
                }
            }

            #endregion Handle selection.
        }
    }

    public Boolean ShouldSerializeSelectedRow()
    {
        return false;
    }

    /// <summary>
    /// Selected rows.
    /// </summary>
    public T0 SelectedRows
    {
        // Works in two passes. It first collects the entities for explicitly selected rows. Only
        // if that yields nothing does it fall back to SelectedRow, so the result holds at most one
        // entity from the active row.
        get
        {
            T0 toReturn = new T0();

            try
            {
                if (null == UltraGrid)
                {
                    return toReturn;
                }

                if (null != UltraGrid.Selected &&
                    null != UltraGrid.Selected.Rows &&
                    UltraGrid.Selected.Rows.Count > 0)
                {
                    // Pass #1: Retrieve the explictly selected rows from the grid.
                    foreach (UltraGridRow row in UltraGrid.Selected.Rows)
                    {
                        // Selecting a group-by header counts as selecting the rows directly under
                        // it, and each of their entities is added.
                        if (row is UltraGridGroupByRow)
                        {
                            foreach (UltraGridRow gbr in ((UltraGridGroupByRow)row).Rows)
                            {
                                UltraDataRow udta = (UltraDataRow)gbr.ListObject;

                                // Only the upper bound is checked here. An index of 3 is skipped
                                // when Collection holds 3 entities.
                                if (null != udta &&
                                    Collection.Count > udta.Index)
                                {
                                    toReturn.Add(Collection[udta.Index]);
                                }
                            }

                            continue;
                        }

                        UltraDataRow udtaNorm = (UltraDataRow)row.ListObject;

                        if (null != udtaNorm &&
                            Collection.Count > udtaNorm.Index)
                        {
                            toReturn.Add(Collection[udtaNorm.Index]);
                        }
                    }
                }

                if (0 == toReturn.Count)
                {
                    // Pass #2: No explicitly selected ones, so get active one.
                    #region Retrieve the selected row from the grid; prefer active one.

                    T1 selected = SelectedRow;

                    if (null != selected)
                    {
                        toReturn.Add(selected);
                    }

                    #endregion Retrieve the selected row from the grid; prefer active one.
                }
            }
            catch (Exception e)
            {
                // The exception is tagged with this control's FunctionCode before it is reported.
                // Whatever entities were gathered before the failure are still returned.
                e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode, false);

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
                return toReturn;
            }

            return toReturn;
        }

        // Clears the grid selection first. A null or empty value, or an empty rowCollection,
        // therefore leaves nothing selected.
        set
        {
            T0 toSelect = value;

            #region Handle initial selection.

            UltraGrid.Selected.Rows.Clear();

            if (null == toSelect ||
                0 == toSelect.Count ||
                null == rowCollection ||
                0 == rowCollection.Count)
            {
                // Nothing to select.
                return;
            }

            DatabaseColumn dc = rowCollection.Factory.EntityFields.GetPrimaryKeyField(ownerClass, executionOptionsClass);

            // Wanted entities are indexed by primary-key value so each grid row is checked with
            // one lookup. Entities whose key is null are left out and cannot be selected.
            Dictionary<Object, T1> wanted = new Dictionary<Object, T1>(toSelect.Count);

            foreach (T1 row in toSelect)
            {
                Object key = row.GetFieldValue(ownerClass, executionOptionsClass, dc);

                if (null != key)
                {
                    wanted.AddSafe(ownerClass, executionOptionsClass, key, row);
                }
            }

            // Counts matched rows. The first match is also made the active row, so SelectedRow
            // reflects the new selection.
            int selected = 0;

            foreach (UltraGridRow row in UltraGrid.Rows.GetAllNonGroupByRows())
            {
                UltraDataRow udta = (UltraDataRow)row.ListObject;

                if (null != udta)
                {
                    // Entities are fetched by the grid row's data index. A null result for an
                    // index is skipped.
                    T1 candidate = this.GetEntityAt(ownerClass, executionOptionsClass, udta.Index, false);

                    if (null != candidate)
                    {
                        Object current = candidate.GetFieldValue(ownerClass, executionOptionsClass, dc);

                        if (null != current)
                        {
                            if (wanted.ContainsKey(current))
                            {
                                row.Selected = true;

                                if (0 == selected)
                                {
                                    // On first one we set the active at the same time.
                                    row.Activated = true;
                                }

                                // The early exit compares against toSelect.Count, not
                                // wanted.Count. For example, with three entities where one has a
                                // null key, only two rows can match, so the loop runs through all
                                // remaining rows before it ends.
                                selected++;

                                // Finished?
                                if (selected == toSelect.Count)
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            #endregion Handle initial selection.
        }
    }

    public Boolean ShouldSerializeSelectedRows()
    {
        return false;
    }

    /// <summary>
    /// Specifies whether adding is enabled.
    /// </summary>
    public virtual Boolean EnableAdd
    {
        // The base getter returns false whatever value was stored in enableAdd. A derived class
        // must override it for adding to become available.
        get
        {
            return false;
        }

        set
        {
            enableAdd = value;
        }
    }

    /// <summary>
    /// Specifies whether adding is enabled.
    /// </summary>
    public Boolean ShouldSerializeEnableAdd()
    {
        return false;
    }

    /// <summary>
    /// Specifies whether editing is enabled, depending on the metadata.
    /// </summary>
    public virtual Boolean EnableEdit
    {
        get
        {
            // With no stored value, the metadata decides. A stored value can only narrow it: true
            // with CanUpdate false gives false, and false with CanUpdate true also gives false.
            if (!enableEdit.HasValue)
            {
                return Factory.EntityFields.CanUpdate;
            }

            // Only if possible editing can be enabled.
            if (enableEdit.GetValueOrDefault() && Factory.EntityFields.CanUpdate)
            {
                return true;
            }

            return false;
        }

        set
        {
            enableEdit = value;
        }
    }

    /// <summary>
    /// Specifies whether editing is enabled, depending on the metadata.
    /// </summary>
    public Boolean ShouldSerializeEnableEdit()
    {
        return false;
    }

    /// <summary>
    /// Specifies whether deleting is enabled, depending on the metadata.
    /// </summary>
    public virtual Boolean EnableDelete
    {
        get
        {
            // Same rule as EnableEdit but against CanDelete. With no override, deletion follows
            // the metadata, and an override of true cannot enable it when CanDelete is false.
            if (!enableDelete.HasValue)
            {
                return Factory.EntityFields.CanDelete;
            }

            if (enableDelete.GetValueOrDefault() && Factory.EntityFields.CanDelete)
            {
                return true;
            }

            return false;
        }

        set
        {
            enableDelete = value;
        }
    }

    /// <summary>
    /// Specifies whether deleting is enabled, depending on the metadata.
    /// </summary>
    public Boolean ShouldSerializeEnableDelete()
    {
        return false;
    }

    /// <summary>
    /// Specifies whether unsaved rows should be kept when refreshing this grid. For usage, look at 'Note - Unsaved row updated on grid refresh' to
    /// disable this.
    /// </summary>
    [DefaultValue(false)]
    public Boolean DisableAutoSave
    {
        // Plain backing-field access. Any effect on refresh behaviour is applied wherever
        // disableAutoSave is read.
        get
        {
            return disableAutoSave;
        }

        set
        {
            disableAutoSave = value;
        }
    }

    /// <summary>
    /// The base class reports no unsaved rows. Derived lists that keep pending rows override this.
    /// </summary>
    protected virtual Boolean HoldsUnsavedRows
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Specifies whether adding the toolbar buttons to the grid should be prevented.
    /// </summary>
    [DefaultValue(false)]
    public Boolean PreventAddToolbars
    {
        // Plain backing-field access to preventAddToolbars.
        get
        {
            return preventAddToolbars;
        }

        set
        {
            preventAddToolbars = value;
        }
    }

    /// <summary>
    /// Specifies whether paging should be disabled.
    /// </summary>
    [DefaultValue(false)]
    public Boolean PreventPaging
    {
        // Plain backing-field access to preventPaging.
        get
        {
            return preventPaging;
        }

        set
        {
            preventPaging = value;
        }
    }

    /// <summary>
    /// The setter is private, so callers can change the contents of the collection but not replace
    /// it.
    /// </summary>
    public ToolStripButtonCollection CustomToolStripButtons
    {
        get
        {
            return customToolStripButtonCollection;
        }

        private set
        {
            customToolStripButtonCollection = value;
        }
    }

    public Boolean ShouldSerializeCustomToolStripButtons()
    {
        return false;
    }

    /// <summary>
    /// As with the tool strip buttons, only this class can swap the collection instance.
    /// </summary>
    public ContextMenuItemCollection CustomContextMenuButtons
    {
        get
        {
            return customContextMenuItemCollection;
        }

        private set
        {
            customContextMenuItemCollection = value;
        }
    }

    public Boolean ShouldSerializeCustomContextMenuButtons()
    {
        return false;
    }

    /// <summary>
    /// Exposes the version menu item; only this class assigns it.
    /// </summary>
    public ToolStripMenuItem VersionToolStripMenuItem
    {
        get
        {
            return versionToolStripMenuItem;
        }

        private set
        {
            versionToolStripMenuItem = value;
        }
    }

    public Boolean ShouldSerializeVersionToolStripMenuItem()
    {
        return false;
    }

    /// <summary>
    /// Holds a primary-key value as a plain Object. It can be read from outside but is assigned
    /// only within this class.
    /// </summary>
    public Object LastFetchedVersionRowPK
    {
        get
        {
            return lastFetchedVersionRowPK;
        }

        private set
        {
            lastFetchedVersionRowPK = value;
        }
    }

    public Boolean ShouldSerializeLastFetchedVersionRowPK()
    {
        return false;
    }

    /// <summary>
    /// The base implementation does nothing; derived lists override it to set up their document.
    /// </summary>
    protected virtual void InitializeDocument()
    {
        
    }
}
