/*
 * Shows one pending change and the fields it changed. The public SetDataSource stores the settings
 * and change, then the private overload reads those fields. It binds the change to
 * pendingChangeBindingSource, passes the change's fields to the nested list editor, and fills the
 * block code and action labels by hand. A null change resets everything to empty. Initialize and
 * Activate run the base step first, then the nested editor's. Exceptions in each method are handed
 * to ApplicationErrorHelper instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Producer.Windows.Forms;

using System.Windows;
using System.Windows.Forms;
using Draritix.Producer;
using Draritix.Producer.Control;
using Draritix.Producer.Data;
using Draritix.Basics;

namespace Draritix.Producer.Control.Editors
{
    public partial class PendingChangeEdit : EditorBase
    {
        /// <summary>
        /// Set by the public SetDataSource and passed to every ModelRepository call and to the
        /// nested editor.
        /// </summary>
        private iea_database_v settings;
        private iea_pending_changes_v pendingChange;

        public PendingChangeEdit()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                // The constructor has no owner or options yet, so it reports with the inherited
                // ownerClass and executionOptionsClass.
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass, executionOptionsClass, null, e);
            }
        }

        public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, iea_pending_changes_v pendingChange)
        {
            try
            {
                this.settings = settings;
                this.pendingChange = pendingChange;

                // The overload reads the fields, not parameters, so both assignments must come
                // before this call.
                SetDataSource(owner, executionOptions);
            }
            catch (Exception e2)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner, executionOptions, null, e2);
            }
        }

        private void SetDataSource(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                if (pendingChange != null)
                {
                    pendingChangeBindingSource.DataSource = pendingChange;

                    // Keeps only rows whose pce_id equals this change's pce_id, copied into a new
                    // List. If nothing matches, the nested editor gets an empty list, not null.
                    List<iea_changed_fields_v> changedFields = new List<iea_changed_fields_v>(
                        ModelRepository.GetChangedFields(owner, executionOptions, settings).
                            Where(i => i.pce_id == pendingChange.pce_id));

                    changedFieldListEdit1.SetDataSource(
                        owner, executionOptions, settings, changedFields);

                    // FirstOrDefault yields null when no block has this blk_id, and the next line
                    // then shows an empty code.
                    iea_blocks_v block = ModelRepository.GetBlocks(owner, executionOptions, settings).
                        Where(i => i.blk_id == pendingChange.blk_id).FirstOrDefault();
                    
                    blk_codeLabel1.Text = block != null ? block.blk_code : String.Empty;

                    // An action other than these three leaves pce_actionLabel1 with whatever text
                    // it already had.
                    switch (pendingChange.pce_action)
                    {
                        case iea_pending_changes_vPce_action.Insert:
                            pce_actionLabel1.Text = DataContext.Current.Translations.fenladex_insert;
                            break;
                        case iea_pending_changes_vPce_action.Update:
                            pce_actionLabel1.Text = DataContext.Current.Translations.fenladex_update;
                            break;
                        case iea_pending_changes_vPce_action.Delete:
                            pce_actionLabel1.Text = DataContext.Current.Translations.fenladex_delete;
                            break;
                        default:
                            // Ignore.
                            break;
                    }
                }
                else
                {
                    // Databinding to a type will fill all the added fields.
                    pendingChangeBindingSource.DataSource = typeof(iea_pending_changes_v);

                    // Passing null lets the nested editor clear its own rows, as this editor does
                    // for its labels.
                    changedFieldListEdit1.SetDataSource(
                        owner, executionOptions, settings, null);

                    blk_codeLabel1.Text = String.Empty;
                    pce_actionLabel1.Text = String.Empty;
                }
            }
            catch (Exception e2)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner, executionOptions, null, e2);
            }
        }

        public override void Initialize(IDocumentManager documentManager)
        {
            try
            {
                base.Initialize(documentManager);

                // Passes the inherited documentManager field, not the parameter, so the base call
                // has to run first.
                changedFieldListEdit1.Initialize(this.documentManager);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass, executionOptionsClass, null, e);
            }
        }

        public override void Activate()
        {
            try
            {
                base.Activate();

                changedFieldListEdit1.Activate();
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass, executionOptionsClass, null, e);
            }
        }
    }
}
