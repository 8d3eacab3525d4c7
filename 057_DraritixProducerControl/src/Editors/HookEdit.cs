/*
 * A WinForms editor for one hook record. SetDataSource stores the record and rebinds it: a
 * translated language list feeds the combo box, and the record itself feeds the binding source
 * that the designer's fields read and write. The select button loads a chosen .dll into the record
 * as its path, size, checksum and bytes. Each method hands any exception to
 * Utility.Current.HandleUnexpectedException instead of letting it propagate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Draritix.Producer.Data;
using Draritix.Windows.Forms;

using Lookups;

namespace Draritix.Producer.Control.Editors
{
    public partial class HookEdit : EditorBase
    {
        /// <summary>
        /// The record being edited; it stays null until SetDataSource runs, so a click on the
        /// select button before then throws into the exception handler.
        /// </summary>
        private iea_hooks_v _HookContent;

        public HookEdit()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception exc)
            {
                Boolean rethrow = Utility.Current.HandleUnexpectedException(exc);
            }
        }

        public void SetDataSource(iea_hooks_v hook)
        {
            try
            {
                _HookContent = hook;
                RefreshSubControls();
            }
            catch (Exception exc)
            {
                Boolean rethrow = Utility.Current.HandleUnexpectedException(exc);
            }
        }

        private void RefreshSubControls()
        {
            try
            {
                // The list is rebuilt on every refresh, with C# and Visual Basic as its two
                // entries and display text taken from the current translations.
                var availableLanguages = new Dictionary<iea_hooks_vHok_language?, string>();
                availableLanguages.Add(iea_hooks_vHok_language.CSharp, DataContext.Current.Translations.fenladex_csharp);
                availableLanguages.Add(iea_hooks_vHok_language.VisualBasic, DataContext.Current.Translations.fenladex_visual_basic);

                // The language list is assigned before the record, so the combo box has its items
                // before the record's values reach the controls.
                bindingSource_Language.DataSource = availableLanguages;

                bindingSource_Hook.DataSource = this._HookContent;
            }
            catch (Exception exc)
            {
                Boolean rethrow = Utility.Current.HandleUnexpectedException(exc);
            }
        }

        private void btnSelectHook_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofdFileDialog = new OpenFileDialog();
                ofdFileDialog.DefaultExt = ".dll";
                ofdFileDialog.Filter = String.Format(Resources2.FileDialogFilter,
                    DataContext.Current.Translations.fenladex_assemblies, ".dll");

                if (ofdFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The path is stored first, and the bytes are then read from that same path.
                    this._HookContent.hok_location_url = ofdFileDialog.FileName;

                    byte[] fileContent = File.ReadAllBytes(this._HookContent.hok_location_url);

                    if (fileContent != null)
                    {
                        this._HookContent.hok_file_size_bytes = fileContent.Length;
                    }
                    else
                    {
                        this._HookContent.hok_file_size_bytes = 0;
                    }

                    // The size, checksum and content all come from the same single read, e.g. a
                    // 2048-byte file stores 2048 and the checksum of those 2048 bytes.
                    this._HookContent.hok_checksum = Utility.Current.DetermineChecksum(fileContent);
                    this._HookContent.hok_content = fileContent;
                }
            }
            catch (Exception exc)
            {
                Boolean rethrow = Utility.Current.HandleUnexpectedException(exc);
            }
        }

        /// <summary>
        /// Disposing the designer container also releases the two binding sources it owns.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
