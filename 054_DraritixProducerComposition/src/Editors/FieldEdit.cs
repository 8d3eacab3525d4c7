/*
 * Edits one field record: the constructor wires a Locker between the text box, the lock picture
 * and the record's singular-label lock value. SetDataSource must run before the lockers are used,
 * because their delegates read the field it stores. It rebinds the binding source and refreshes
 * each locker. Typing in the text box starts a delayed translation lookup whose result is shown in
 * the NoTranslation label.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;
using Draritix.Producer.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using Draritix.Producer.Composition.Properties;

namespace Draritix.Producer.Composition.Editors
{
    public partial class FieldEdit : EditorBase
    {
        /// <summary>
        /// Refreshed in UpdateDataSource whenever the bound field changes.
        /// </summary>
        private List<Locker> lockers;

        private icn_fields_v field;

        public FieldEdit()
        {
            try
            {
                InitializeComponent();

                lockers = new List<Locker>();

                // The lambdas read this.field when called, not when built, so they follow
                // whichever field SetDataSource assigned last.
                lockers.Add(new Locker(this, fieldEdit, lockButton,
                    v => { field.fid_lock_label_singular = v; },
                    () => field.fid_lock_label_singular,
                    () => field.fid_from_central_model_flag));
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        public void SetDataSource(
            ModelCache        modelCache,
            icn_models_v      model,
            icn_fields_v field)
        {
            try
            {
                Model         = model;
                ModelCache    = modelCache;
                // Must be assigned before UpdateDataSource, which binds to it.
                this.field    = field;

                UpdateDataSource();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Update data source after change.
        /// </summary>
        private void UpdateDataSource()
        {
            try
            {
                defaultValueBindingSource.DataSource = field;

                foreach (Locker locker in lockers)
                {
                    locker.Update();
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        private void fieldEdit_TextChanged(object sender, EventArgs e)
        {
            // Snapshot compared with the box's text after the delay.
            string localTextCopy = fieldEdit.Text;

            Task.Run(async () =>
            {
                try
                {
                    // Typing "abc" quickly starts three tasks, but only the last finds the text
                    // equal to its snapshot, so one lookup runs.
                    await Task.Delay(1000);

                    // The editor may have been closed during the delay.
                    if (IsDisposed || Disposing || !IsHandleCreated)
                    {
                        return;
                    }

                    // Only translate when the text has not changed during the delay.
                    if (fieldEdit.Text == localTextCopy)
                    {
                        string translation = Draritix.Producer.Data.DataContext.Current.GetTranslation(fieldEdit.Text);

                        // This runs on a thread-pool thread, so Invoke moves the label update onto
                        // the UI thread.
                        Invoke(new System.Windows.Forms.MethodInvoker(() => { NoTranslation.Text = translation; }));
                    }
                }
                catch (ObjectDisposedException)
                {
                    // The editor was closed before the label could be updated.
                }
                catch (Exception ex)
                {
                    Utility.Current.HandleUnexpectedException(ex);
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container owns defaultValueBindingSource, so this disposes it too.
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
