/*
 * Connects the actions ribbon to Excel: it builds the building-blocks menu from formula menu items
 * and reacts to workbook and sheet events. ConfigureAvailableBuildingBlocks clears a menu and
 * hands the items to ConfigureAvailableBuildingBlocksMenu. That method resolves each item's data
 * provider through GetCurrentDataProvider, writes unlabeled array formulas in parallel, then
 * builds buttons and nested submenus recursively. Each button keeps its item in Tag for
 * buildingBlock_Click to process. GetFormulaMenuItemsOrNoneOnFailure turns load failures into an
 * empty list and uses the buildingBlocksLoadFailureShown field to warn the user only once. The
 * event handlers share the owner and executionOptions fields and pass every exception to
 * ApplicationErrorHelper instead of letting it reach Excel.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Control.Properties;
using Draritix.Producer.Data;

using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Ribbon on which actions are available.
    /// </summary>
    public partial class ActionsRibbon : RibbonBase, Office.IActionRibbon
    {
        /// <summary>
        /// Get all nested controls of a ribbon control.
        /// </summary>
        /// <param name="ctl">Control from which to start the search.</param>
        /// <returns>All nested controls.</returns>
        private IEnumerable<RibbonControl> GetAllSubRibbonControls(
            RibbonControl ctl)
        {
            // A null control yields an empty sequence; otherwise the walk is depth-first and
            // returns each control before anything nested under it.
            if (ctl != null)
            {
                yield return ctl;

                // Only RibbonMenu is descended into; any other control type is returned on its
                // own, without looking for children.
                if (ctl is RibbonMenu ctlAsRibbonMenu)
                {
                    foreach (var ctlIteration in ctlAsRibbonMenu.Items)
                    {
                        yield return ctl;

                        // The recursive call returns the item itself followed by everything nested
                        // under it.
                        foreach (var ctl2 in GetAllSubRibbonControls(ctlIteration))
                        {
                            yield return ctl2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Explicit interface implementation, called after the partition selection changes. Saving
        /// and recalculation sit in separate try blocks, so a failure while saving the selection is
        /// reported and the recalculation still runs.
        /// </summary>
        void Office.IActionRibbon.OnAfterPartitionChange(
           GlobalState    owner
           , ExecutionOptions executionOptions
           )
        {
            try
            {
                Utility.Current.SaveSelectedPartitions(
                   owner
                   , executionOptions);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                   owner
                   , executionOptions
                   , null
                   , e);
            }

            try
            {
                // Only the active workbook is recalculated; other open workbooks are not touched
                // by this call.
                Utility
                   .Current
                   .RecalculateAllFormulas(owner
                                           , executionOptions
                                           , Globals.ThisAddIn.Application.ActiveWorkbook);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                   owner
                   , executionOptions
                   , null
                   , e);
            }
        }

        /// <summary>
        /// Click handler that ConfigureAvailableBuildingBlocksMenu attaches to every formula button
        /// it creates.
        /// </summary>
        private void buildingBlock_Click(
           object sender
           , RibbonControlEventArgs e)
        {
            try
            {
                // While a cell is being edited, the exception thrown here is caught below and
                // reported to the user, and the menu item is not processed.
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(
                       owner
                       , executionOptions
                       , "itgenarn026"
                       , DataContext.Current.Translations.fenladex_control_continue_exit_cell_edit_message
                       , DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                // Tag is set to the FormulaMenuItem when the button is built; if Tag holds any
                // other type, menuItem becomes null and Process is skipped without error.
                if (sender is RibbonButton ctl && ctl.Tag != null)
                {
                    var menuItem = ctl.Tag as FormulaMenuItem;
   
                    // The label passed in is the translated label; for an unlabeled scalar formula
                    // it comes from the Excel expression.
                    menuItem?.Process(
                        owner
                        , executionOptions
                        , ctl?.Label); // Try to query by label when available.
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                   owner
                   , executionOptions
                   , null
                   , ex);
            }
        }

        /// <summary>
        /// Configures the available building blocks for the currently open sheet.
        /// </summary>
        private void ConfigureAvailableBuildingBlocks(
            GlobalState owner,
            ExecutionOptions executionOptions,
            RibbonMenu parentMenu
            , List<FormulaMenuItem> formulaMenuItems)
        {
            // Clearing first makes each call rebuild the menu instead of appending to items from
            // an earlier build.
            parentMenu.Items.Clear();

            // The top level starts with a null parent provider, so top-level items that name no
            // provider are built with a null provider.
            ConfigureAvailableBuildingBlocksMenu(
                owner
                , executionOptions
                , parentMenu
                , null
               , formulaMenuItems
            );

            // Runs after all items are added so that visibility is applied to the finished tree.
            Office.OfficeUtility.MaintainVisibilityElementsInRibbonControl(
               owner
               , executionOptions
               , parentMenu);

            // The menu is disabled when nothing was added, for example with an empty list or when
            // every item names a provider that is not active. This method only disables the menu;
            // it never enables it again.
            if (parentMenu.Items.Count == 0)
            {
                Office.OfficeUtility.SetRibbonMenuEnabled(
                    owner
                    , executionOptions
                    , parentMenu,
                    false);
            }
        }

        /// <summary>
        /// Retrieves the sequence of formulas menu items.
        /// </summary>
        /// <returns>List of menu items; never <i>null</i>.</returns>
        /// <remarks>Failure results in one user warning and the building blocks to be unavailable; the rest of the VSTOR add-in must continue to function.</remarks>
        private List<FormulaMenuItem> GetFormulaMenuItemsOrNoneOnFailure(
           GlobalState    owner
           , ExecutionOptions executionOptions
           )
        {
            // A null result is replaced with an empty list, so the caller always receives a list.
            try
            {
                return Utility.Current.GetFormulaMenuItems(owner, executionOptions) ?? new List<FormulaMenuItem>();
            }
            catch (Exception ex)
            {
                // buildingBlocksLoadFailureShown is a field kept across calls. The first failure
                // is shown to the user, and every later failure is only traced as a warning.
                if (buildingBlocksLoadFailureShown)
                {
                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , string.Format("Loading the building blocks failed again with: {0}. Configure the ribbon without building blocks.", ex)
                        , messageId: "itgencrn065"
                        , loggingLevel: LoggingLevel.Warning
                        , tags: LoggingTags.ExceptionHandlingTags);
                }
                else
                {
                    // The flag is set before reporting, so a later call does not show the message
                    // again even if reporting itself throws.
                    this.buildingBlocksLoadFailureShown = true;

                    // Inform the user once about the failure loading the formulas.
                    ApplicationErrorHelper.HandleUnexpectedException(
                       owner
                       , executionOptions
                       , null
                       , ex);
                }

                // Continue with basic ribbon.
                return new List<FormulaMenuItem>();
            }
        }

        /// <summary>
        /// Get the active data provider for a menu item.
        /// </summary>
        /// <param name="owner">Execution state container.</param>
        /// <param name="executionOptions">Options for execution.</param>
        /// <param name="activeProvidersByName">Container of all active data providers by name.</param>
        /// <param name="formulaMenuItem">Menu item for which the data provider must be obtained.</param>
        /// <param name="parentDataProvider">Data provider to be used for obtaining tracing when none specified at menu item or <i>null</i> when unavailable.</param>
        private IDataProvider GetCurrentDataProvider(
           GlobalState                      owner
           , ExecutionOptions                 executionOptions
           , Dictionary<string, IDataProvider> activeProvidersByName
           , FormulaMenuItem                   formulaMenuItem
           , IDataProvider                     parentDataProvider)
        {
            // Missing arguments throw instead of returning null, because the caller reads a null
            // result as "hide this item".
            if (formulaMenuItem == null)
            {
                throw new DraritixSystemException(
                   owner
                   , executionOptions
                   , "itgenarn054"
                   , "Missing formula menu item.");
            }

            if (activeProvidersByName == null)
            {
                throw new DraritixSystemException(
                   owner
                   , executionOptions
                   , "itgenarn055"
                   , "Missing provider by name.");
            }

            // A null or empty provider name means the item inherits the parent's provider; a
            // non-empty name must match an active provider.
            var mITEM = formulaMenuItem.Provider;

            try
            {
                IDataProvider
                    dataProvider;

                // SHARED DATA PROVIDER
                if (!string.IsNullOrEmpty(mITEM))
                {
                    // A named provider that is not active yields null, and the caller then skips
                    // the item because its Provider is non-empty.
                    if (!activeProvidersByName.TryGetValue(mITEM, out dataProvider))
                    {
                        return null;
                    }

                    // The provider type is matched by its runtime class name, and
                    // HasProducerRepository is called through dynamic, so it resolves at run time
                    // on the concrete object. A provider of that type without a producer
                    // repository is treated as unavailable.
                    if (dataProvider?.GetType().Name == "DraritixProducerDataProvider"
                        && !((dynamic)dataProvider).HasProducerRepository(
                            owner
                            , executionOptions
                            , null))
                    {
                        return null;
                    }
                }
                else
                {
                    // Inherited provider; at the top level this is null.
                    dataProvider = parentDataProvider;
                }

                return dataProvider;
            }
            catch (Exception e)
            {
                // The provider name is attached to the exception's Data before it is rethrown; the
                // bare throw keeps the original stack trace.
                e.Data.AddOrKeepUntyped(
                   owner
                   , executionOptions
                   , "draritix-control-get-current-provider-name"
                   , mITEM /* value */
                );

                throw;
            }
        }

        /// <summary>
        /// Configures the available building blocks for the currently open sheet.
        /// </summary>
        /// <param name="owner">Execution state container.</param>
        /// <param name="executionOptions">Options for execution.</param>
        /// <param name="parentMenu">Menu to add the building blocks to.</param>
        /// <param name="parentDataProvider">Data provider to be used for obtaining tracing when none specified at menu item or <i>null</i> when unavailable.</param>
        /// <param name="formulaMenuItems">List of formula menu items to process.</param>
        private void ConfigureAvailableBuildingBlocksMenu(
           GlobalState       owner
           , ExecutionOptions  executionOptions
           , RibbonMenu        parentMenu
           , IDataProvider     parentDataProvider
           , List<FormulaMenuItem> formulaMenuItems)
        {
            // A null list adds nothing to the menu.
            if (formulaMenuItems != null)
            {
               var cm = DataContext.Current.GetConnectionManager(owner, executionOptions);

               // Maps each provider name to its provider, so every menu item at this level is
               // resolved by a dictionary lookup.
               var activeProvidersByName =
                    new Dictionary<string, IDataProvider>();

                foreach (var dp in cm.GetActiveDataProvidersSortedByPreference(
                   owner
                   , executionOptions))
                {
                    string dpName = dp.Name;

                    // Providers arrive sorted by preference and only the first of each name is
                    // kept, so the most preferred provider wins a duplicate name. Example: A
                    // (first) and A (second) leaves the first A in the map.
                    if (!activeProvidersByName.ContainsKey(dpName))
                    {
                        activeProvidersByName.Add(dpName, dp);
                    }
                }

                // Array formulas without a label are written to the sheet before the menu is
                // built. This runs again at each recursion level, for that level's items only.
                var parallelFormulaItems =
                    formulaMenuItems.Where(
                        x => 
                            x.ExpressionType == FormulaMenuItemType.ArrayFormula
                            && string.IsNullOrEmpty(x.Label)).ToArray();

                if (parallelFormulaItems.Any())
                {
                    ParallelUtility.ForEachBlocking(
                       owner
                       , executionOptions
                       , parallelFormulaItems
                       , Math.Max(1, Math.Min(parallelFormulaItems.Length, 32))
                       , (item, index) => item.WriteGoldExcelFormulasToSheetBlocking(
                           owner
                           , executionOptions));
                }

                foreach (FormulaMenuItem mi in formulaMenuItems)
                {
                    // An exception from GetCurrentDataProvider, such as one for a null item, ends
                    // the whole build and propagates to the caller.
                    IDataProvider currentDataProvider = GetCurrentDataProvider(owner, executionOptions, activeProvidersByName, mi, parentDataProvider);

                    // RIBBON MENU ITEM PROVIDER NEEDED SO SEPARATE PROVIDER IS OPTIONAL OR PROVIDER NAME WAS THERE
                    if ((string.IsNullOrEmpty(mi.Provider) || currentDataProvider != null))
                    {
                        // Only the two formula types and Menu produce controls; the switch has no
                        // default, so items of any other type are skipped.
                        switch (mi.ExpressionType)
                        {
                            case FormulaMenuItemType.ArrayFormula:
                            case FormulaMenuItemType.ScalarFormula:
                                {
                                    // Factory comes from RibbonBase and creates ribbon controls at
                                    // run time, after the designer layout is loaded.
                                    var button = base.Factory.CreateRibbonButton();

                                    // ReSharper disable once UseObjectOrCollectionInitializer
                                    button.ControlSize = RibbonControlSize.RibbonControlSizeRegular;

                                    string label = mi.Label;
                                    Bitmap icon;
                                    string superTip;

                                    // The chosen icon marks the formula kind; the label is left as
                                    // given for array formulas.
                                    if (mi.ExpressionType == FormulaMenuItemType.ArrayFormula)
                                    {
                                       icon = Resources.array_formula_16;
                                    }
                                    else if (mi.ExpressionType == FormulaMenuItemType.ScalarFormula)
                                    {
                                       icon = Resources.scalar_formula_16;

                                       // An unlabeled scalar formula uses its Excel expression as
                                       // its label. An unlabeled array formula keeps its empty
                                       // label.
                                       if (string.IsNullOrEmpty(label))
                                       {
                                          label = mi.ExcelExpression;
                                       }
                                    }
                                    else
                                    {
                                       throw new DraritixSystemException(
                                          owner
                                          , executionOptions
                                          , "itgenarn047"
                                          , string.Format("Unknown expression type '{0}'.", mi.ExpressionType));
                                    }

                                    // An explicit super tip takes precedence. Without one, a
                                    // translated template with the Excel expression inserted is
                                    // used, if an expression exists.
                                    superTip = mi.SuperTip;

                                    if (string.IsNullOrEmpty(superTip) && !string.IsNullOrEmpty(mi.ExcelExpression))
                                    {
                                         superTip = DataContext.Current.Translations.fenladex_excel_expression_par1.FormatSafe(mi.ExcelExpression);
                                    }

                                    // The tip goes through the translation lookup before it is
                                    // shortened, so the length limit applies to the translated
                                    // text.
                                    superTip = Draritix.Basics.Helpers.Translations.GetTranslation(
                                          owner
                                          , executionOptions
                                          , superTip);
                                    
                                    if (!string.IsNullOrEmpty(superTip))
                                    {
                                        // Long tips are shortened with an ellipsis at 128
                                        // characters; for example, a 300-character tip is cut near
                                        // 128.
                                        superTip = superTip.CutOutWithEllipsis(128);
                                    }

                                      Office.OfficeUtility.SetRibbonButtonImage(
                                          owner
                                          , executionOptions
                                          , button
                                          , icon);

                                      Office.OfficeUtility.SetRibbonButtonLabel(
                                          owner
                                          , executionOptions
                                          , button
                                          , Draritix.Basics.Helpers.Translations.GetTranslation(
                                             owner
                                             , executionOptions
                                             , label));

                                      Office.OfficeUtility.SetRibbonButtonSuperTip(
                                          owner
                                          , executionOptions
                                          , button
                                          , superTip);

                                      // The handler reads the item back from Tag, so Tag must be
                                      // set before the user can click the button.
                                      button.Click +=
                                          buildingBlock_Click;

                                      // ReSharper disable once PossibleNullReferenceException
                                      button.Tag = mi;

                                      // The button is added only after its image, label, tip,
                                      // handler and Tag are set.
                                      Office.OfficeUtility.AddMenuItem(
                                          owner
                                          , executionOptions
                                          , parentMenu
                                          , button);
                                      break;
                                }
                            // A Menu item becomes a submenu whose children are built by a
                            // recursive call.
                            case FormulaMenuItemType.Menu:
                               {
                                  var menu = base.Factory.CreateRibbonMenu();

                                  // ReSharper disable once UseObjectOrCollectionInitializer
                                  menu.ControlSize = RibbonControlSize.RibbonControlSizeRegular;

                                  // The label and super tip are translated the same way as for
                                  // buttons, but this tip is neither defaulted nor shortened.
                                  Office.OfficeUtility.SetRibbonMenuLabel(
                                      owner
                                      , executionOptions
                                          , menu
                                          , Draritix.Basics.Helpers.Translations.GetTranslation(
                                             owner
                                             , executionOptions
                                             , mi.Label));

                                  menu.SuperTip =
                                       Draritix.Basics.Helpers.Translations.GetTranslation(
                                          owner
                                          , executionOptions
                                          , mi.SuperTip);

                                    // Children without their own provider name inherit this item's
                                    // resolved provider. Unlike the top-level menu, an empty
                                    // submenu is still added and is not disabled here.
                                    ConfigureAvailableBuildingBlocksMenu(
                                        owner
                                        , executionOptions
                                        , menu
                                        , currentDataProvider
                                        , mi.Items);

                                      Office.OfficeUtility.AddMenuItem(
                                          owner
                                          , executionOptions
                                          , parentMenu
                                          , menu);
                                      break;
                               }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handler for Excel's before-close event on any workbook.
        /// </summary>
        private void Application_WorkbookBeforeClose(
           Microsoft.Office.Interop.Excel.Workbook workbook
           , ref bool Cancel)
        {
            try
            {
                DraritixTrace.WriteLine(
                   owner
                   , executionOptions
                   , "Event: before close workbook."
                   , messageId: "itgencrn034");

                // While a cell is being edited, this throws to the catch below, so the repository
                // save is skipped for this close.
                if (Utility.Current.IsExcelInCellEditingMode)
                {
                    throw new ValidationException(
                       owner
                       , executionOptions
                       , "itgenarn018"
                       , DataContext.Current.Translations.fenladex_control_continue_exit_cell_edit_message
                       , DataContext.Current.Translations.fenladex_finish_your_edits_try_again);
                }

                // Ignore logoff as we need the sheet.
                if (!Utility.Current.IsSystemCurrentlyWorking
                    && Utility.Current.IsDraritixControlModel(
                     owner
                     , executionOptions
                     , workbook))
                {
                    // The repository is saved only when no other system operation is running and
                    // the workbook is recognized as a control model.
                    Utility.Current.SaveWorkbookRepository(
                       owner
                       , executionOptions
                       , null
                       , workbook);

                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                   owner
                   , executionOptions
                   , null
                   , ex);
            }
        }

        /// <summary>
        /// Event handler for a double click in a sheet.
        /// </summary>
        /// <remarks>
        /// Used to choose a value for the selected field from its list.
        /// </remarks>
        /// <param name="worksheet">Relevant worksheet.</param>
        /// <param name="target">Target range.</param>
        /// <param name="cancel">Cancel the event - do not process further by the standard code.</param>
        private void Application_SheetBeforeDoubleClick(
            object worksheet,
            Microsoft.Office.Interop.Excel.Range target,
            ref bool cancel)
        {
            // Exceptions are reported and not rethrown, so Excel continues its own handling unless
            // cancel was already set.
            try
            {
                // Only Worksheet senders are handled; other sheet kinds pass through without any
                // action.
                if (worksheet is Microsoft.Office.Interop.Excel.Worksheet ws)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Event: before double click in sheet '" + ws.Name + "'.",
                        messageId: "itgencrn035");

                    // ws.Parent is the owning workbook. A value is offered only when a field is
                    // selected and that field has a list source.
                    if (Utility.Current.IsDraritixControlModel(
                            owner,
                            executionOptions,
                            ws.Parent)
                        && !Utility.Current.IsSystemCurrentlyWorking
                        && SelectedField != null
                        && !string.IsNullOrEmpty(SelectedField.fid_list_source))
                    {

                        ChooseFieldValue(owner, executionOptions);

                        // Setting cancel stops Excel's default double-click behavior, which would
                        // enter cell edit mode. If ChooseFieldValue throws, cancel stays false.
                        cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                   owner
                   , executionOptions
                   , null
                   , ex);
            }
        }

        /// <summary>
        /// Event handler for workbook activation.
        /// </summary>
        /// <param name="workbook">Workbook activated.</param>
        private void Application_WorkbookActivate(
           Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            // The trace sits outside the try block; workbook?.Name keeps a null workbook from
            // failing the message.
            DraritixTrace.WriteLine(
               owner
               , executionOptions
               , "Event: activate workbook '" + workbook?.Name + "'."
               , messageId: "itgencrn036");

            try
            {
                // Settings are loaded for the activated workbook; the deactivate handler passes
                // null instead.
                LoadWorkbookSettings(
                   owner
                   , executionOptions
                   , workbook);

                // The audit trail is informed of file switches only while logged on.
                if (DataContext
                    .Current
                    .GetConnectionManager(
                        owner
                        , executionOptions)
                    .IsLoggedOn)
                {
                    string currentOpenFile =
                        Utility.Current.GetCurrentOpenFile(
                           owner
                           , executionOptions);

                    // string.Equals treats two nulls as equal, so going from no path to no path
                    // logs nothing.
                    if (!string.Equals(previousDocumentPath, currentOpenFile))
                    {
                        DraritixTrace.WriteLine(
                       owner
                       , executionOptions
                       , "We have switched file from '" + previousDocumentPath + "' to '" + currentOpenFile + "'. Inform the audit trail about that."
                       , messageId: "itgencrn037");

                        DataContext.Current.ActionProcedures.SetRequestedPageForLogging(
                        owner
                        , executionOptions
                        , currentOpenFile);

                        // The stored path changes only while logged on. A switch made while logged
                        // off is not recorded, and the next logged-on activation is compared with
                        // the last recorded path.
                        previousDocumentPath    = currentOpenFile;
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                   owner
                   , executionOptions
                   , null
                   , ex);
            }
        }

        /// <summary>
        /// Event handler for workbook deactivation.
        /// </summary>
        /// <param name="workbook">Workbook deactivated.</param>
        private void Application_WorkbookDeactivate(
           Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            // Excel raises deactivate for the old workbook before activate for the new one, so the
            // settings loaded here are replaced when the next workbook activates.
            try
            {
                DraritixTrace.WriteLine(
                   owner
                   , executionOptions
                   , "Event: deactivate workbook '" + workbook?.Name + "'."
                   , messageId: "itgencrn038");

                // Passes null instead of the deactivated workbook, so no workbook's settings
                // remain loaded until another activation.
                LoadWorkbookSettings(
                   owner
                   , executionOptions
                   , null);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                   owner
                   , executionOptions
                   , null
                   , ex);
            }
        }

        /// <summary>
        /// Event handler before saving the workbook.
        /// </summary>
        /// <param name="workbook">Workbook to be saved.</param>
        /// <param name="saveAsUI">TRUE in case of a save-as, else FALSE.</param>
        /// <param name="cancel">Cancel flag.</param>
        private void Application_WorkbookBeforeSave(
            Microsoft.Office.Interop.Excel.Workbook workbook,
            bool saveAsUI, ref bool cancel)
        {
            // Handler for Excel's before-save event; cancel is not changed here, so the save
            // proceeds.
            try
            {
                DraritixTrace.WriteLine(
                   owner
                   , executionOptions
                   , "Event: before workbook save."
                   , messageId: "itgencrn039");

                // Ignore calculate as we need the sheet.
                if (!Utility.Current.IsSystemCurrentlyWorking
                    && Utility.Current.IsDraritixControlModel(
                        owner,
                        executionOptions,
                        workbook))
                {
                    // Same conditions as on close: the repository is written only for
                    // control-model workbooks and only when the system is idle.
                    Utility.Current.SaveWorkbookRepository(
                       owner
                       , executionOptions
                       , null
                       , workbook);
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                   owner
                   , executionOptions
                   , null
                   , ex);
            }
        }
    }
}
