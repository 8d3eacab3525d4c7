/*
 * Shows a list of hooks in a grid. The static constructor builds the column definitions once for
 * every instance, and each instance passes them to the grid, sets the sort indicators and colours
 * rows by active state. SetDataSource stores the settings and the hook list, then binds the list
 * through bindingSource1, which the designer wires to ultraGrid1. The file size column goes
 * through a custom data filter that formats bytes for display and passes edited values through
 * unchanged. Exceptions on every path go to ApplicationErrorHelper instead of reaching the caller.
 */
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Control.Editors
{
    public partial class HookList : EditorBase
    {
        /// <summary>
        /// Shared by all HookList instances and filled only in the static constructor. The instance
        /// constructor passes it to the grid and reads column keys from it by string, so each key
        /// used there must be registered here.
        /// </summary>
        static DisplayColumnDefinitionCollection ColumnDefinitions;
        static HookList()
        {
            // The owner and execution options describe the type initializer and are used only for
            // the column registrations below.
            var myOwner = GlobalState.ForConstructor("HookList");

            var myExecutionOptions = ProducerExecutionOptions.GetExecutionOptions(
                owner: myOwner,
                executionOptionsBase: null,
                assembly: null,
                excludeIpV6AddressLookup: false,
                callerMemberName: ".cctor");

            ColumnDefinitions = new DisplayColumnDefinitionCollection();

            ColumnDefinitions.Add(
                        owner:            myOwner,
                        executionOptions:            myExecutionOptions,
                        entityField: null,
                        key:                  "Name",
                        label:                  "{res:fenladex_code}",
                        width:                       100);

            // Only this column allows the filter row and has a custom data filter, so its
            // displayed text comes from Hok_bestand_omvang_CustomDataFilter rather than the raw
            // number.
            ColumnDefinitions.Add(
                        owner: myOwner,
                        executionOptions: myExecutionOptions,
                        entityField: null,
                        key: "hok_file_size_bytes",
                        label: "{res:fenladex_size}",
                        width: 80,
                        options: ColumnOptions.AllowFilterRow,
                        customDataFilter: Hok_bestand_omvang_CustomDataFilter);
            ColumnDefinitions.Add(
                        owner: myOwner,
                        executionOptions: myExecutionOptions,
                        entityField: null,
                        key: "hok_load_order",
                        label: "{res:fenladex_load_order}",
                        width: 150);
            ColumnDefinitions.Add(
                        owner: myOwner,
                        executionOptions: myExecutionOptions,
                        entityField: null,
                        key: "hok_description",
                        label: "{res:fenladex_description}",
                        width: 200);
            ColumnDefinitions.Add(
                        owner: myOwner,
                        executionOptions: myExecutionOptions,
                        entityField: null,
                        key: "hok_active_flag",
                        label: "{res:fenladex_active}",
                        width: 100);
            ColumnDefinitions.Add(
                        owner: myOwner,
                        executionOptions: myExecutionOptions,
                        entityField: null,
                        key: "hok_language",
                        label: "{res:fenladex_code_language}",
                        width: 126);
            ColumnDefinitions.Add(
                        owner: myOwner,
                        executionOptions: myExecutionOptions,
                        entityField: null,
                        key: "hok_definition",
                        label: "{res:fenladex_definition}",
                        width: 150);
        }

        public HookList()
        {
            try
            {
                InitializeComponent();

                ultraGrid1.Configure(
                    owner: ownerClass,
                    executionOptions: executionOptionsClass,
                    host: this,
                    columnDefinitions: ColumnDefinitions);

                // Looks up each key through ColumnDefinitions and then the first band's Columns.
                // If either lookup fails, the exception skips the remaining lines, so the
                // InitializeRow handler is never attached. Descending on the flag lists active
                // hooks first, and ascending load order sorts the hooks within each group.
                ultraGrid1.DisplayLayout.Bands[0].Columns[ColumnDefinitions["hok_active_flag"].Key].SortIndicator = SortIndicator.Descending;
                ultraGrid1.DisplayLayout.Bands[0].Columns[ColumnDefinitions["hok_load_order"].Key].SortIndicator = SortIndicator.Ascending;
                // Attached after Configure, so rows colour only once the grid layout and columns
                // exist.
                ultraGrid1.InitializeRow += UltraGrid1_InitializeRow;
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner: ownerClass,
                    executionOptions: executionOptionsClass,
                    messageId: null,
                    exceptionRaised: e);
            }
        }

        private void UltraGrid1_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Rows with a negative ListIndex are left with their current appearance.
                if (e.Row.ListIndex >= 0)
                {
                    UltraGridBand band = ((UltraGrid)sender).DisplayLayout.Bands[0];
                    // The add-new row has no hook behind it, so it is always drawn black.
                    if (e.Row != null && !e.Row.IsAddRow)
                    {
                        // Assumes every bound list item is an iea_hooks_v. A different item type
                        // throws here, and the handler below reports it.
                        iea_hooks_v hook = (iea_hooks_v)e.Row.ListObject;

                        // Active hooks are drawn black and inactive ones gray, which matches the
                        // descending sort on the same flag.
                        if (hook.hok_active_flag)
                        {
                            e.Row.Appearance.ForeColor = Color.Black;
                        }
                        else if (!hook.hok_active_flag
                        ) {
                            e.Row.Appearance.ForeColor = Color.Gray;
                        }
                        else
                        {
                            e.Row.Appearance.ForeColor = Color.Black;
                        }
                    }
                    else
                    {
                        e.Row.Appearance.ForeColor = Color.Black;
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner: ownerClass,
                    executionOptions: executionOptionsClass,
                    messageId: null,
                    exceptionRaised: ex);
            }
        }

        /// <summary>
        /// Both fields are set together by the public SetDataSource. Only hooks is read again in
        /// this class.
        /// </summary>
        iea_database_v idb;
        List<iea_hooks_v> hooks;

        /// <summary>
        /// Put the data to show on the UI.
        /// </summary>
        public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, List<iea_hooks_v> hooks)
        {
            try
            {
                // The fields must be assigned before the private overload runs, because it binds
                // from the hooks field and not from a parameter.
                this.idb = settings;
                this.hooks = hooks;

                SetDataSource(owner, executionOptions);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner: owner,
                    executionOptions: executionOptions,
                    messageId: null,
                    exceptionRaised: e);
            }
        }

        private void SetDataSource(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // Rebinding makes the grid rebuild its rows, which raises InitializeRow for each
                // row and reapplies the colours.
                bindingSource1.DataSource = hooks;
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner: owner,
                    executionOptions: executionOptions,
                    messageId: null,
                    exceptionRaised: e);
            }
        }

        private static object Hok_bestand_omvang_CustomDataFilter(object sender, CustomDataFilterEventArgs e)
        {
            // The method is static and has no instance owner, so it builds a fresh GlobalState and
            // execution options on every call.
            GlobalState ownerGlobalState = GlobalState.ForEvent(name: "hok_bestand_omvang_CustomDataFilter");

            var myExecutionOptions = ProducerExecutionOptions.GetExecutionOptions(
                owner: ownerGlobalState,
                executionOptionsBase: null,
                assembly: null,
                excludeIpV6AddressLookup: false,
                callerMemberName: "hok_bestand_omvang_CustomDataFilter");

            try
            {
                // Reads the size from the row's hook object through the cell context, not from
                // e.Value. The context must be an UltraGridCell, or the cast throws.
                iea_hooks_v hook = (iea_hooks_v)((UltraGridCell)e.Context).Row.ListObject;

                switch (e.Direction)
                {
                    // Values going back to the data keep their raw form, so edits store the number
                    // unchanged.
                    case Infragistics.Win.ConversionDirection.EditorToOwner:

                        e.Handled = true;
                        return e.Value;

                    case Infragistics.Win.ConversionDirection.EditorToDisplay:

                        e.Handled = true;
                        // The display text comes from DataUtility.GetByteText, using the hook's
                        // size cast to a nullable ulong.
                        return DataUtility.GetByteText(ownerGlobalState: ownerGlobalState, executionOptions: myExecutionOptions, value: (ulong?)hook.hok_file_size_bytes);

                    default:

                        // Other directions are marked unhandled, so the grid applies its default
                        // conversion.
                        e.Handled = false;
                        return null;
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner: ownerGlobalState,
                    executionOptions: myExecutionOptions,
                    messageId: null,
                    exceptionRaised: ex);
                // Returns null after reporting the error, so the cell gets no converted value.
                return null;
            }
        }
    }
}
