/*
 * Builds a list view's UI and binds its grid in stages, each controlled by a flag. Every call
 * first checks form access and reads view and edit rights. On first setup (mustInitialize) it
 * wires the background workers, tooltips and a virtual UltraDataSource whose events route back
 * into this class, then calls CreateControls. On first setup or when userRightsChanged is set, it
 * recomputes column widths and captions and rebuilds the tool strip and grid context menu from a
 * series of rights checks. If mustBindGrid is set, it sizes the data source from Collection and
 * binds the grid, then places the tool strip, picks a selected row and raises add-in events. Any
 * exception is tagged and passed to ApplicationErrorHelper instead of being rethrown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Windows;
using Draritix.Producer.Code;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Dialogs;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Producer.Windows.Forms.DX;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Abstract assistent for lists.
    /// </summary>
    public abstract partial class ListBase<T0, T1, T2, EF, R, EI> : AdvancedControl, IDataSourceCollection<T0, T1, T2, EF, R>, IGenericUIComponent, IEventHandlerHelper, IDocument, IListBase, IChangeFunctionSource
        where T0 : EntityCollectionBase<T1>, new()
        where T1 : EntityBase
        where T2 : FactoryBase<T1, T0, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
        where EI : EntityInformation<T1>, new()
    {
        /// <summary>
        /// Performs the first-time set up from the data source.
        /// </summary>
        public virtual void Activate()
        {
            // One try covers the whole body, so every failure ends in the catch below and the
            // caller sees a normal return. This includes the missing-data-source
            // ValidationException thrown further down.
            try
            {
                // Filled by the out parameter of IsUserPrivileged below. It later decides whether
                // the delete item appears, is passed to showAddSeperatorIfNeeded, and is captured
                // by the audit click handlers.
                bool allowEdit;

                // Runs on every call, before any of the flags are looked at, so access is checked
                // again on each activation and not only on first setup.
                UtilityBase.Current.CheckFormFunctionAccess(ownerClass, executionOptionsClass, FunctionCode, false);

                // Needed only as the out argument of the IsUserPrivileged overload; this method
                // does not read it afterwards.
                bool? generallyAllowView;

                // allowView and allowEdit are captured by the audit lambdas built further down.
                // Those dialogs therefore get the values from the Activate call that built the
                // menu, not values read at click time.
                bool allowView = UtilityBase.Current.IsUserPrivileged(
                    ownerClass,
                    executionOptionsClass,
                    FunctionCode,
                    out allowEdit,
                    out generallyAllowView);

                // Wiring done only until the first successful rebuild; mustInitialize is cleared
                // near the end of the rebuild block, so this block can run again if that point is
                // not reached.
                if (mustInitialize)
                {
                    // BEFORE_INITIALIZE is raised only on first setup, while AFTER_INITIALIZE
                    // below is raised after every rebuild, including rebuilds caused only by
                    // userRightsChanged.
                    UtilityBase.Current.RaiseAddInEvent(ownerClass, executionOptionsClass, "BEFORE_INITIALIZE", FunctionCode, this, null, null);
                    // Removes every child control already on this control before CreateControls
                    // adds the new layout, so a repeated first setup does not stack duplicate
                    // controls.
                    Controls.Clear();

                    // This worker does not support cancellation; its work and completion go to the
                    // _backgroundWorker_DoWork and _backgroundWorker_RunWorkerCompleted handlers.
                    applyRefreshWorker = new BackgroundWorker();
                    applyRefreshWorker.DoWork += _backgroundWorker_DoWork;
                    applyRefreshWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;

                    // Unlike applyRefreshWorker, this worker supports cancellation, so a running
                    // wait can be stopped. Its completion is routed to _aTimer_Elapsed.
                    refreshWaitWorker = new BackgroundWorker();
                    refreshWaitWorker.WorkerSupportsCancellation = true;
                    refreshWaitWorker.DoWork += Worker_DoWork;
                    refreshWaitWorker.RunWorkerCompleted += _aTimer_Elapsed;

                    // The tooltip manager is not stored in a field. It can be reached only through
                    // the components container it is constructed with.
                    new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(components) { ContainingControl = this };
                    // Formatted text style means the tooltip strings given to gridToolTip are
                    // parsed as formatted text rather than shown literally.
                    gridToolTip = new Infragistics.Win.ToolTip(this) { ToolTipTextStyle = ToolTipTextStyle.Formatted, DisplayStyle = ToolTipDisplayStyle.Office2007 };

                    // The data source runs without stored rows: the grid asks for cell values
                    // through CellDataRequested, and cell updates, row adds, deletes, commits and
                    // cancels come back through the other handlers wired here.
                    ultraDataSource = new UltraDataSource();
                    ultraDataSource.CellDataUpdated += UltraGrid_CellDataUpdated;
                    ultraDataSource.RowAdding += UltraDataSource_RowAdding;
                    ultraDataSource.RowDeleting += UltraDataSource_RowDeleting;
                    ultraDataSource.RowEndEdit += UltraGrid_AfterRowUpdate;
                    ultraDataSource.RowCancelEdit += UltraGrid_CancelRowEditMode;
                    ultraDataSource.CellDataRequested += UltraGrid_CellDataRequested;

                    // Called last in this block, after the workers, tooltips and data source all
                    // exist.
                    CreateControls();
                }

                // Empties both custom item lists before the rebuild below. Whatever the lists hold
                // when the rebuild runs is then appended to the tool strip and context menu.
                // userRightsChanged itself is not reset in this method.
                if (userRightsChanged)
                {
                    CustomToolStripButtons.Clear();
                    CustomContextMenuButtons.Clear();
                }

                // The document, column captions, toolbar and context menu are rebuilt on first
                // setup (mustInitialize) and whenever userRightsChanged is set.
                if (mustInitialize || userRightsChanged)
                {
                    // Runs before the column loop. The loop reads each column's Tag as a
                    // DisplayColumnDefinition, and columns without one keep their width and
                    // caption unchanged.
                    InitializeDocument();

                    // Retranslate and rewidth.
                    UltraGridBand band = UltraGrid.DisplayLayout.Bands[0];
                    // Pixel width per character for the grid font; the width formula below
                    // multiplies it by caption length.
                    int averageWidthOfCharacter = ImageUtility.AverageWidthOfCharacter(ownerClass, executionOptionsClass, UltraGrid.Font);

                    // Only band 0 is adjusted; columns of other bands are left as they are.
                    if (band != null)
                    {
                        using (var columnEnumerator = band.Columns.GetEnumerator())
                        {
                            while (columnEnumerator.MoveNext())
                            {
                                UltraGridColumn column = columnEnumerator.Current;

                                var tag = column.Tag as DisplayColumnDefinition;

                                if (tag != null)
                                {
                                    // The base width is the definition's width, plus 36 when the
                                    // column also shows an image field. For example, Width 100
                                    // with an ImageEntityField gives 136 before the caption
                                    // adjustment.
                                    column.Width = tag.Width + (tag.ImageEntityField == null ? 0 : 36);

                                    // An empty or null label gives a blank header, and the width
                                    // step below then sees a caption of length 0.
                                    if (string.IsNullOrEmpty(tag.Label))
                                    {
                                        column.Header.Caption = string.Empty;
                                    }
                                    else
                                    {
                                        // The translated label is trimmed. In the widening step
                                        // that follows, with averageWidthOfCharacter 7, base width
                                        // 100 and a 20-character caption, Min(170, 140) + 50 = 190
                                        // and Max(100, 190) = 190. With a 5-character caption,
                                        // Min(170, 35) + 50 = 85, so the column stays at 100.
                                        column.Header.Caption = ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(ownerClass, executionOptionsClass, tag.Label)?.Trim();
                                    }

                                        // Do not widen the column more than needed; it will otherwise extend the grid to the right.
                                        column.Width = Math.Max(
                                        column.Width,
                                        Math.Min(
                                        column.Width + (10 * averageWidthOfCharacter),
                                        column.Header.Caption.Length * averageWidthOfCharacter)+50);
                                }
                            }
                        }
                    }

                    // The tool strip is created once and reused on later rebuilds.
                    // ListBase_Disposed is registered as a cleanup-only action, with no attach
                    // action, only at that first creation.
                    if (listToolStrip == null)
                    {
                        listToolStrip = new ToolStrip();
                        RegisterEventHandler(
                            null,
                            ListBase_Disposed);
                    }

                    listToolStrip.Stretch = true;
                    // Items are cleared on every rebuild so repeated rebuilds do not duplicate
                    // buttons. The title label is always the first item.
                    listToolStrip.Items.Clear();
                    listToolStrip.Items.Add(new ToolStripLabel(BaseTitle));

                    // Custom buttons come directly after the title, ahead of the add, report,
                    // audit, history, refresh, export, help and design buttons.
                    if (CustomToolStripButtons != null)
                    {
                        foreach (var tsi in CustomToolStripButtons)
                        {
                            listToolStrip.Items.Add(tsi);
                        }
                    }

                    // A new context menu is built on every rebuild and replaces
                    // UltraGrid.ContextMenuStrip. The braces only scope the code that fills it.
                    var contextMenu = new System.Windows.Forms.ContextMenuStrip();
                    {
                        // A null first argument registers a cleanup action only, which here
                        // disposes this rebuild's menu.
                        RegisterEventHandler(
                            null,
                            () => { contextMenu.Dispose(); });

                        // Handlers are attached through paired add and remove lambdas instead of a
                        // direct +=, so RegisterEventHandler holds both halves. Every click
                        // handler below follows the same pattern.
                        RegisterEventHandler(
                            () => { contextMenu.Opening += ContextMenuStrip_Opening; },
                            () => { contextMenu.Opening -= ContextMenuStrip_Opening; });

                        UltraGrid.ContextMenuStrip = contextMenu;

                        // Add the summary form, if possible.
                        {
                            // This form is used only for its FunctionCode and the rights check.
                            // CreateSummaryForm is called again further down for the version item.
                            ISummaryBaseForm summaryForm = CreateSummaryForm(ownerClass, executionOptionsClass);
                            // The Open item appears only when a summary form exists and the user
                            // is privileged for that form's own function code, not for this list's
                            // FunctionCode.
                            if (summaryForm != null && UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, summaryForm.FunctionCode))
                            {
                                // Open reuses the double-click handler, so choosing Open in the
                                // menu has the same effect as double-clicking a row.
                                var summaryEvent = new EventHandler(UltraGrid_DoubleClickRow);
                                var itemOpenContextMenu = new ToolStripMenuItem(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_open);

                                RegisterEventHandler(
                                    () => { itemOpenContextMenu.Click += summaryEvent; },
                                    () => { itemOpenContextMenu.Click -= summaryEvent; });

                                // The item itself is passed as the last argument, along with the
                                // tip text and the function code to show.
                                itemOpenContextMenu.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                    ownerClass,
                                    executionOptionsClass,
                                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_open_summary_supertip,
                                    summaryForm.FunctionCode,
                                    itemOpenContextMenu);

                                contextMenu.Items.Add(itemOpenContextMenu);
                            }
                        }

                        // Add the add/edit form, if possible.
                        {
                            // Add, edit and copy all depend on one check: a details form must
                            // exist and the user must hold change rights for its function code,
                            // tested with IsUserPrivilegedForChanges.
                            IDetailsEditBaseForm detailsForm = CreateAddEditForm(ownerClass, executionOptionsClass);
                            if (detailsForm != null && UtilityBase.Current.IsUserPrivilegedForChanges(ownerClass, executionOptionsClass, detailsForm.FunctionCode))
                            {
                                // The sub-item factory is optional. A null delegate or a null
                                // result both lead to a plain add button; any non-null list, even
                                // an empty one, leads to a drop-down.
                                var dropDownItemList = CreateAddButtonSubItems != null ? CreateAddButtonSubItems() : null;
                                if (dropDownItemList == null)
                                {
                                    // The plain button gets OnAddRowMenu through its constructor,
                                    // so this handler is not registered through
                                    // RegisterEventHandler.
                                    var addToolMenuItem = new ToolStripButton(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_add, detailsForm.GetAddIconSmall(ownerClass, executionOptionsClass), OnAddRowMenu);
                                    addToolMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                        ownerClass,
                                        executionOptionsClass,
                                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_open_add_details_supertip,
                                        detailsForm.FunctionCode,
                                        addToolMenuItem);
                                    listToolStrip.Items.Add(addToolMenuItem);
                                }
                                else
                                {
                                    // The drop-down button has no click handler of its own; each
                                    // action comes from one of its sub-items.
                                    var addToolMenuItem = new ToolStripDropDownButton(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_add, detailsForm.GetAddIconSmall(ownerClass, executionOptionsClass));

                                    // Sub-items are built only the first time the drop-down opens,
                                    // while DropDownItems is still empty; later openings reuse
                                    // them. dropDownItemList is the list captured during this
                                    // rebuild.
                                    addToolMenuItem.DropDownOpening += (sender, e) =>
                                        {
                                            var updates = sender as ToolStripDropDownButton;

                                            if (updates != null && updates.DropDownItems.Count == 0)
                                            {
                                                foreach (var dd in dropDownItemList)
                                                {
                                                    ToolStripMenuItem nuevo = null;
                                                    // An entry with its own ClickEventHandler uses it.
                                                    // Any other entry falls back to OnAddRowWithTagMenu,
                                                    // and only in that branch is the entry's Tag copied
                                                    // onto the menu item.
                                                    if (dd.ClickEventHandler != null)
                                                    {
                                                        nuevo = new ToolStripMenuItem(
                                                            dd.Label,
                                                            dd.Image);

                                                        // These registrations happen inside the opening
                                                        // handler, so they are made the first time the menu
                                                        // opens, not while Activate runs.
                                                        RegisterEventHandler(
                                                            () => { nuevo.Click += dd.ClickEventHandler; },
                                                            () => { nuevo.Click -= dd.ClickEventHandler; });
                                                    }
                                                    else
                                                    {
                                                        nuevo = new ToolStripMenuItem(dd.Label, dd.Image);

                                                        var subEventHandler = new EventHandler(OnAddRowWithTagMenu);

                                                        RegisterEventHandler(
                                                            () => { nuevo.Click += subEventHandler; },
                                                            () => { nuevo.Click -= subEventHandler; });

                                                        nuevo.Tag = dd.Tag;
                                                    }

                                                    // Tip text comes directly from the entry and, unlike
                                                    // the other items, is not passed through
                                                    // AddTipTextWithFunction.
                                                    nuevo.ToolTipText = dd.TipText;

                                                    updates.DropDownItems.Add(nuevo);
                                                }
                                            }
                                        };

                                    addToolMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                        ownerClass,
                                        executionOptionsClass,
                                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_open_add_details_supertip,
                                        detailsForm.FunctionCode,
                                        addToolMenuItem);

                                    // The drop-down gets the same tip as the plain add button and
                                    // takes the same position on the tool strip.
                                    listToolStrip.Items.Add(addToolMenuItem);
                                }

                                // Edit and copy go only into the context menu. Edit uses a fixed
                                // icon, while copy reuses the details form's add icon.
                                var editMenuItem = new ToolStripMenuItem(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_edit_button, Resources.edit_16);
                                var editEventHandler = new EventHandler(OnEditRowMenu);

                                RegisterEventHandler(
                                    () => { editMenuItem.Click += editEventHandler; },
                                    () => { editMenuItem.Click -= editEventHandler; });

                                editMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                    ownerClass,
                                    executionOptionsClass,
                                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_open_edit_details_supertip,
                                    detailsForm.FunctionCode,
                                    editMenuItem);

                                // Order in the context menu so far: Open, Edit, Copy, followed by
                                // the custom items added next.
                                contextMenu.Items.Add(editMenuItem);

                                var copyMenuItem = new ToolStripMenuItem(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_copy_button, detailsForm.GetAddIconSmall(ownerClass, executionOptionsClass));
                                var copyEventHandler = new EventHandler(OnCopyRowMenu);

                                RegisterEventHandler(
                                    () => { copyMenuItem.Click += copyEventHandler; },
                                    () => { copyMenuItem.Click -= copyEventHandler; });

                                copyMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                    ownerClass,
                                    executionOptionsClass,
                                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_open_copy_details_supertip,
                                    detailsForm.FunctionCode,
                                    copyMenuItem);

                                contextMenu.Items.Add(copyMenuItem);
                            }

                            // Grid specific items in the context menu.
                            if (CustomContextMenuButtons != null)
                            {
                                // Custom context items follow Open, Edit and Copy and come before
                                // the reports, audit, delete and version entries.
                                foreach (var tsi in CustomContextMenuButtons)
                                {
                                    contextMenu.Items.Add(tsi);
                                }
                            }

                            // Reports require a non-empty FunctionCode and no unsaved rows. The
                            // menus are looked up by this list's FunctionCode.
                            if (!string.IsNullOrEmpty(FunctionCode) && !HoldsUnsavedRows)
                            {
                                var menuItems = UtilityBase.Current.GetMenusByFunction(ownerClass, executionOptionsClass, FunctionCode);
                                // A null or empty menu list adds nothing, including no separators.
                                if (menuItems != null && menuItems.Count > 0)
                                {
                                    // The separator is added before the report button, so it sits
                                    // after whatever the tool strip holds at this point.
                                    WindowsUIHelper.AddSeperatorIfNeeded(listToolStrip);

                                    // Reports appear twice: as a drop-down on the tool strip and
                                    // as a submenu in the context menu. Both are filled from the
                                    // same menuItems list, and both are hidden without
                                    // fenladex_run_report.
                                    var reportToolStripMenuItem =
                                        new ToolStripDropDownButton(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_reports, Resources.report_16);

                                    reportToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                        ownerClass,
                                        executionOptionsClass,
                                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_open_reports_menu_supertip,
                                        "fenladex_run_report",
                                        reportToolStripMenuItem);

                                    // The report button is always created and added when menus
                                    // exist. Without the fenladex_run_report right it is only hidden.
                                    reportToolStripMenuItem.Visible =
                                        UtilityBase.Current.IsUserPrivileged(
                                            ownerClass,
                                            executionOptionsClass,
                                            "fenladex_run_report");

                                    listToolStrip.Items.Add(reportToolStripMenuItem);

                                    // The same menuItems list fills the tool strip drop-down here
                                    // and the context submenu below; the last argument is null in
                                    // both calls.
                                    AddReportingMenuItems(ownerClass, executionOptionsClass, menuItems, reportToolStripMenuItem, null);

                                    // The separator in the context menu is added before the report
                                    // submenu is placed.
                                    WindowsUIHelper.AddSeperatorIfNeeded(contextMenu);

                                    var contextReportToolStripMenuItem =
                                        new ToolStripMenuItem(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_reports, Resources.report_16);

                                    AddReportingMenuItems(
                                        ownerClass,
                                        executionOptionsClass,
                                        menuItems,
                                        contextReportToolStripMenuItem,
                                        null);

                                    contextReportToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                        ownerClass,
                                        executionOptionsClass,
                                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_open_reports_menu_supertip,
                                        "fenladex_run_report",
                                        contextReportToolStripMenuItem);

                                    // Hidden rather than left out, matching the tool strip button
                                    // above.
                                    contextReportToolStripMenuItem.Visible =
                                        UtilityBase.Current.IsUserPrivileged(
                                            ownerClass,
                                            executionOptionsClass,
                                            "fenladex_run_report");

                                    contextMenu.Items.Add(contextReportToolStripMenuItem);
                                }
                            }

                            // The audit tool strip button needs no unsaved rows and the
                            // fenladex_audit right. A matching context menu entry is added further
                            // down under the same condition.
                            if (!HoldsUnsavedRows && UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_audit"))
                            {
                                var auditToolMenuItem = new ToolStripButton(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_audit, Resources.audit_16);

                                // Each click creates a new AuditForm for SelectedRow at click time
                                // and shows it modelessly with this control as owner.
                                var eventHandler = new EventHandler((sender, e) =>
                                    {
                                        var dialog = new AuditForm();
                                        dialog.SetDataSource(SelectedRow, Factory, FunctionCode, allowView, allowEdit, EnableAdd, EnableEdit, EnableDelete);
                                        dialog.Show(this);
                                    });

                                RegisterEventHandler(
                                    () => { auditToolMenuItem.Click += eventHandler; },
                                    () => { auditToolMenuItem.Click -= eventHandler; });

                                auditToolMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                    ownerClass,
                                    executionOptionsClass,
                                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_open_audit_supertip,
                                    "fenladex_audit",
                                    auditToolMenuItem);

                                listToolStrip.Items.Add(auditToolMenuItem);
                            }

                            // History follows the same rule as audit: no unsaved rows and the
                            // fenladex_history right.
                            if (!HoldsUnsavedRows && UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_history"))
                            {
                                var historyToolStripButton = new ToolStripButton(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_history, Resources.history_16);

                                // The fixed name lets code elsewhere find the button among the
                                // tool strip items by name.
                                historyToolStripButton.Name = "historyToolStripButton";

                                // Clicks go to OnHistoryMenu through the same paired registration
                                // as the other items.
                                var eventHandler = new EventHandler(OnHistoryMenu);

                                RegisterEventHandler(
                                    () => { historyToolStripButton.Click += eventHandler; },
                                    () => { historyToolStripButton.Click -= eventHandler; });


                                historyToolStripButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                    ownerClass,
                                    executionOptionsClass,
                                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_open_history_supertip,
                                    "fenladex_history",
                                    historyToolStripButton);

                                listToolStrip.Items.Add(historyToolStripButton);
                            }

                            {
                                // The refresh split button is created on every rebuild and is
                                // hidden, not left out, without the fenladex_refresh right.
                                refreshSplitButton = new ToolStripSplitButton(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_refresh_button, Resources.refresh_16);

                                // refreshSplitButton is a field that is replaced with a new button
                                // on every rebuild.
                                refreshSplitButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                    ownerClass,
                                    executionOptionsClass,
                                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_refresh_supertip,
                                    "fenladex_refresh",
                                    refreshSplitButton);

                                // Hidden without fenladex_refresh, but it is still built, filled
                                // with entries and placed on the tool strip below.
                                refreshSplitButton.Visible =
                                    UtilityBase.Current.IsUserPrivileged(
                                        ownerClass,
                                        executionOptionsClass,
                                        "fenladex_refresh");

                                // A click on the main part of the split button goes to
                                // OnPauseMenu. The drop-down entries are added separately by
                                // AddRefreshMenuItem.
                                var tsbRefreshEventHandler = new EventHandler(OnPauseMenu);

                                RegisterEventHandler(
                                    () => { refreshSplitButton.Click += tsbRefreshEventHandler; },
                                    () => { refreshSplitButton.Click -= tsbRefreshEventHandler; });
                            }

                            // The interval entries and the cache menu are added before refreshSplitButton is
                            // placed on the tool strip at the end of this group.
                            AddRefreshMenuItem(10);

                            // Entries are added in ascending order of their argument, with 0 added
                            // last, which fixes their order in the drop-down.
                            AddRefreshMenuItem(30);

                            AddRefreshMenuItem(300);

                            AddRefreshMenuItem(1800);

                            // Last entry in the refresh drop-down.
                            AddRefreshMenuItem(0);

                            // Runs only after every refresh entry exists, so all of them are
                            // covered.
                            updateImages();

                            // The refresh button is placed after history, and before the export
                            // and help buttons.
                            listToolStrip.Items.Add(refreshSplitButton);

                            // Export data in grid to Excel sheet.
                            UltraGridExtensionMethods.AddExportMenu(UltraGrid, ownerClass, executionOptionsClass, this, listToolStrip, getResultSetPrivate);

                            // The help button is added only with the fenladex_help right. Its cleanup
                            // action is registered only when one is returned.
                            if (UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_help"))
                            {
                                // The help button is created inside the helper, which places it on
                                // listToolStrip and may return a cleanup action through
                                // helpAction.
                                WindowsUIHelper.CreateHelpToolstripButton(
                                    ownerClass,
                                    executionOptionsClass,
                                    ParentForm,
                                    listToolStrip,
                                    HelpTopic,
                                    out Action helpAction);

                                if (helpAction != null)
                                {
                                    // Registered with no attach action, so only the cleanup half
                                    // is kept.
                                    RegisterEventHandler(null, helpAction);
                                }
                            }

                            // Receives allowEdit from the rights check at the start, not the
                            // details-form change right used for add and edit.
                            showAddSeperatorIfNeeded(contextMenu, allowEdit);

                            // Delete depends on EnableDelete and allowEdit, not on the
                            // details-form check, so it can appear without add, edit or copy.
                            if (EnableDelete && allowEdit)
                            {
                                WindowsUIHelper.AddSeperatorIfNeeded(contextMenu);

                                var deleteToolMenuItem = new ToolStripMenuItem(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_delete_label, Resources.delete_16);

                                var eventHandler = new EventHandler(OnDeleteRowMenu);

                                RegisterEventHandler(
                                    () => { deleteToolMenuItem.Click += eventHandler; },
                                    () => { deleteToolMenuItem.Click -= eventHandler; });

                                deleteToolMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                    ownerClass,
                                    executionOptionsClass,
                                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_delete_current_row_supertip,
                                    FunctionCode,
                                    deleteToolMenuItem);

                                // The delete tip is tied to this list's FunctionCode, not to a
                                // fixed right name.
                                contextMenu.Items.Add(deleteToolMenuItem);
                            }

                            // Context menu copy of the audit tool strip action, with the same
                            // conditions and the same captured allowView and allowEdit values.
                            if (!HoldsUnsavedRows && UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_audit"))
                            {
                                WindowsUIHelper.AddSeperatorIfNeeded(contextMenu);

                                var auditContextMenuItem = new ToolStripMenuItem(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_audit, Resources.audit_16);

                                var eventHandler = new EventHandler((sender, e) =>
                                    {
                                        var dialog = new AuditForm();
                                        dialog.SetDataSource(SelectedRow, Factory, FunctionCode, allowView, allowEdit, EnableAdd, EnableEdit, EnableDelete);
                                        dialog.Show(this);
                                    });

                                RegisterEventHandler(
                                    () => { auditContextMenuItem.Click += eventHandler; },
                                    () => { auditContextMenuItem.Click -= eventHandler; });

                                auditContextMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                    ownerClass,
                                    executionOptionsClass,
                                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_open_audit_supertip,
                                    "fenladex_audit",
                                    auditContextMenuItem);

                                // Audit is the last entry in the context menu before the version
                                // item.
                                contextMenu.Items.Add(auditContextMenuItem);
                            }
                        }

                        // Version/patch functionality.
                        ISummaryBaseForm VersionSummaryForm = CreateSummaryForm(ownerClass, executionOptionsClass);
                        // Needs a summary form from a second CreateSummaryForm call and the right
                        // for that form's function code, the same test used for Open.
                        if (VersionSummaryForm != null && UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, VersionSummaryForm.FunctionCode))
                        {
                            // VersionToolStripMenuItem is a field that is replaced on every
                            // rebuild in which this check passes.
                            VersionToolStripMenuItem = new ToolStripMenuItem(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_similar, Resources.patch_16);

                            // PrepareDropdownVersionsMenuItem runs on Click, not when the menu is
                            // built.
                            var eh = new EventHandler(PrepareDropdownVersionsMenuItem);

                            RegisterEventHandler(
                                () => { VersionToolStripMenuItem.Click += eh; },
                                () => { VersionToolStripMenuItem.Click -= eh; });

                            contextMenu.Items.Add(VersionToolStripMenuItem);
                        }

                        // The design button is added last to the tool strip, and receives the
                        // factory's entity fields.
                        UtilityBase.Current.AddDesignButton(ownerClass, executionOptionsClass, this, listToolStrip, Factory.EntityFields);

                        // mustInitialize is cleared only after all setup above has run. If an exception is
                        // thrown before this line, mustInitialize stays true and the next Activate runs the
                        // whole setup again, including Controls.Clear.
                        mustInitialize = false;

                        // Raised after every rebuild, including those triggered only by
                        // userRightsChanged, and only if the rebuild reached this line.
                        UtilityBase.Current.RaiseAddInEvent(ownerClass, executionOptionsClass, "AFTER_INITIALIZE", FunctionCode, this, null, null);
                    }
                }

                // Checked after the UI has been built and mustInitialize cleared. A missing data
                // source therefore leaves the menus in place, skips binding and the later steps,
                // and goes to the catch, so isActivated is not set.
                if (!isDataSourceSet)
                {
                    throw new ValidationException(
                        ownerClass,
                        executionOptionsClass,
                        "itgenlbe009",
                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_datasource_not_set_on_listbase.FormatSafe(GetType().ToString()));
                }

                if (mustBindGrid)
                {
                    // Raised before binding, with the current Collection as the last argument.
                    UtilityBase.Current.RaiseAddInEvent(ownerClass, executionOptionsClass, "BEFORE_ACTIVATE", FunctionCode, this, null, Collection);

                    // BeginUpdate is paired with EndUpdate after DataBind. EndUpdate also runs
                    // when an exception is thrown between them.
                    UltraGrid.BeginUpdate();
                    try
                    {

                    // The count is reset to 0 first, so rows from an earlier binding are dropped
                    // even when Collection is null.
                    ultraDataSource.Rows.SetCount(0);

                    // Initial dataset; start to see if rows available.
                    if (Collection != null)
                    {
                        // When the count is not yet known, the collection is called with 100 and
                        // then 200 before its count is read, and query-duration reporting starts.
                        // A known count skips all three calls.
                        if (!Collection.IsCountKnown)
                        {
                            // readAheadRowIndex is set to -1 before the fetch calls and before BackgroundCheck
                            // starts.
                            readAheadRowIndex = -1; // Kick off background processing.

                            Collection.EnsureRowsFetched(ownerClass, executionOptionsClass, 100);
                            Collection.BeginReadAhead(ownerClass, executionOptionsClass, 200);

                            StartQueryDurationReporting();
                        }

                        // The virtual row count is Collection.Count at this moment. Cell values
                        // are asked for later through CellDataRequested.
                        ultraDataSource.Rows.SetCount(Collection.Count);
                    }

                    // Large result sets need a rowsizing method that does NOT require
                    // fetching all data rows to determine a resultset's row height.
                    UltraGrid.DisplayLayout.Override.RowSizing = Collection != null && (!Collection.IsCountKnown || Collection.Count > LargeCollectionRowSizingThreshold)
                        ? RowSizing.Fixed
                        : RowSizing.Free;

                    // DataBind runs inside the try, so EndUpdate in the finally still runs when
                    // binding throws.
                    UltraGrid.DataBind();
                    }
                    finally
                    {
                        UltraGrid.EndUpdate();
                    }

                    // mustBindGrid is cleared only after the grid has been bound. A failure above leaves
                    // mustBindGrid set, so the next call binds again.
                    mustBindGrid = false;

                    // Select the first row.
                    if (UltraGrid.Rows.Count > 0)
                    {
                        // The first grid row is selected only right after a bind; activations
                        // without a bind leave the selection unchanged.
                        UltraGrid.Rows[0].Selected = true;
                    }
                }

                // Provide the toolstrip to the panel.
                if (DocumentManager != null
                    && DocumentManager.DefaultToolStripPanel != null
                    && (!DocumentManager.DefaultToolStripPanel.Controls.Contains(listToolStrip))
                    && listToolStrip != null && listToolStrip.Items.Count > 0
                    && !PreventAddToolbars)
                {
                    // The Contains check stops the same strip from being added twice on later
                    // activations. A null or empty strip, or PreventAddToolbars, keeps it off the
                    // panel.
                    DocumentManager.DefaultToolStripPanel.Controls.Add(listToolStrip);
                }

                // Runs when more rows were fetched than Count reports. For example,
                // FetchedRowsCount 250 and Count 200 trigger a reload, while FetchedRowsCount 0
                // skips it.
                if (Collection != null && Collection.FetchedRowsCount != 0 && Collection.FetchedRowsCount > Collection.Count)
                {
                    // Selection and row count are cleared before RefreshContent, so the grid shows
                    // no stale rows while it reloads.
                    UltraGrid.Selected.Rows.Clear();

                    ultraDataSource.Rows.SetCount(0);

                    RefreshContent(ownerClass, executionOptionsClass);
                }

                // Sets SelectedRow to the first collection item only when nothing is selected and
                // the collection has items.
                if (Collection != null && Collection.Count > 0 && SelectedRow == null)
                {
                    SelectedRow = Collection[0];
                }

                RefreshTitle();

                // Runs on every activation, after binding and any reload.
                UltraGrid.Rows.ExpandAll(false);

                // isActivated is set only when activation completes without an exception.
                isActivated = true;

                // AFTER_ACTIVATE is raised only when every step above succeeded, immediately after
                // isActivated is set.
                UtilityBase.Current.RaiseAddInEvent(ownerClass, executionOptionsClass, "AFTER_ACTIVATE", FunctionCode, this, null, Collection);
            }
            catch (Exception ex)
            {
                // The list's type name and FunctionCode are stored in the exception's Data under
                // these keys before it is passed on.
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-listbase-type", GetType().Name, false);
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode, false);

                // The exception is handed to the helper and not rethrown, so Activate returns
                // normally and the caller is not told that it failed.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false);
            }
        }
    }
}
