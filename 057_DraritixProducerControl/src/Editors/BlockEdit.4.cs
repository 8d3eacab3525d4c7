/*
 * Hosts a tab control of sub-editors that together edit one block, each tab handling one part of
 * it such as facts, fields or triggers. The constructor replaces the placeholder tab captions with
 * translated text and tooltips, then checks once whether the user may use triggers and removes
 * that tab if not. SetDataSource stores the settings, block and workbook, then LoadDataSource
 * hands those same objects to every sub-editor. Exceptions in these methods are passed to
 * ApplicationErrorHelper and not rethrown.
 */
using System;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control.Editors
{
    /// <summary>
    /// Allows editing a result block (iea_blocks).
    /// 
    /// Indivisible from Designer.cs file - always commit next to each other.
    /// </summary>
    public partial class BlockEdit : EditorBase
    {
        private iea_blocks_v _block;
        private iea_database_v _blockDataSource;

        private ModelCache _modelCache = null;

        private Microsoft.Office.Interop.Excel.Workbook _workbook;
        /// <summary>
        /// Set once in the constructor. It decides both whether the triggers tab stays and whether
        /// its editor receives data.
        /// </summary>
        private bool _isTriggerUserPrivileged;

        public BlockEdit()
        {
            try
            {
                // Must run first. The tab pages and editors used below are created here and would
                // be null before it.
                InitializeComponent();

                // Overwrites the design-time placeholders such as "<<general>>" with captions from
                // the current translation set.
                blockGeneralTabPage.Text = DataContext.Current.Translations.fenladex_general;
                blockGeneralTabPage.ToolTipText = DataContext.Current.Translations.fenladex_control_block_general_tab_supertip;
                factsTabPage.Text = DataContext.Current.Translations.fenladex_facts;
                factsTabPage.ToolTipText = DataContext.Current.Translations.fenladex_control_block_facts_tab_supertip;
                fieldsTabPage.Text = DataContext.Current.Translations.fenladex_fields;
                fieldsTabPage.ToolTipText = DataContext.Current.Translations.fenladex_control_block_fields_tab_supertip;
                triggersTabPage.Text = DataContext.Current.Translations.fenladex_triggers;
                triggersTabPage.ToolTipText = DataContext.Current.Translations.fenladex_control_block_triggers_tab_supertip;
                presentationTabPage.Text = DataContext.Current.Translations.fenladex_presentation;
                presentationTabPage.ToolTipText = DataContext.Current.Translations.fenladex_control_block_presentation_tab_supertip;
                advancedTabPage.Text = DataContext.Current.Translations.fenladex_advanced;
                advancedTabPage.ToolTipText = DataContext.Current.Translations.fenladex_control_block_advanced_tab_supertip;
                statisticsTabPage.Text = DataContext.Current.Translations.fenladex_statistics;
                statisticsTabPage.ToolTipText = DataContext.Current.Translations.fenladex_control_block_statistics_tab_supertip;

                // Checked only here. A change in the user's rights after construction is not
                // picked up by this instance.
                _isTriggerUserPrivileged = Utility.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_control_block_triggers");

                if (!_isTriggerUserPrivileged)
                {
                    DraritixTrace.WriteLine(ownerClass, executionOptionsClass, "Block triggers not authorized and/or licensed.", "itgenbet001");

                    // Only the page is taken out of the tab control. blockTriggersEdit still
                    // exists but is never given data, because LoadDataSource checks the same flag.
                    blockEditTabControl.TabPages.Remove(triggersTabPage);
                }
            }
            catch (Exception ex)
            {
                // A failure part-way leaves the control partly set up, for example with some
                // captions still showing their placeholders.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Sets the information for this control.
        /// </summary>
        /// <param name="owner">Owner of this control.</param>
        /// <param name="executionOptions">Execution options like the preferred culture.</param>
        /// <param name="settings">Settings to use for obtaining schema information like fields.</param>
        /// <param name="block">Block to edit.</param>
        /// <param name="workbook">Excel workbook being active.</param>
        public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, iea_blocks_v block, Microsoft.Office.Interop.Excel.Workbook workbook )
        {
            try
            {
                // These fields are replaced on every call, so calling again with another block
                // switches the whole editor to it.
                _blockDataSource = settings;
                _block = block;
                _workbook = workbook;
                _modelCache = new ModelCache(settings, null);
                       
                // Reads the fields assigned just above, so it must come after them.
                LoadDataSource(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        private void LoadDataSource(GlobalState owner, ExecutionOptions executionOptions )
        {
            try
            {
                // Every tab gets the same settings, block and workbook references, so all
                // sub-editors work on one shared block instance.
                blockGeneralEdit.SetDataSource(owner, executionOptions, _blockDataSource, _block, _workbook);
                blockFactsEdit.SetDataSource(owner, executionOptions, _blockDataSource, _block, _workbook);
                blockFieldsEdit.SetDataSource(owner, executionOptions, _blockDataSource, _block, _workbook);
                blockPresentationEdit.SetDataSource(owner, executionOptions, _blockDataSource, _block, _workbook);
                blockAdvancedEdit.SetDataSource(owner, executionOptions, _blockDataSource, _block, _workbook);

                // Skipping this keeps data out of the editor whose tab was removed in the
                // constructor.
                if (_isTriggerUserPrivileged)
                {
                    blockTriggersEdit.SetDataSource(owner, executionOptions, _blockDataSource, _block, _workbook);
                }

                blockStatisticsEdit.SetDataSource(owner, executionOptions, _blockDataSource, _block, _workbook);
            }
            catch (Exception ex)
            {
                // An error in one sub-editor stops the loop there, so the editors after it keep
                // their previous data.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }
    }
}
