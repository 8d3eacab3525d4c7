using System;
using System.IO;
using System.Windows.Forms;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Shows a patch that the patch comment made (its XML) and saves it as a software patch file, which the patch loader
    /// reads (written from its caller, PatchComment, and the patch loader's file filter).
    /// </summary>
    public class PatchDisplay : Form
    {
        private readonly TextBox patchTextBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
        private readonly Button saveButton = new Button { Dock = DockStyle.Bottom };
        private readonly Button closeButton = new Button { Dock = DockStyle.Bottom };

        public PatchDisplay()
        {
            Size = new System.Drawing.Size(640, 480);
            saveButton.Text = DataContext.Current.TranslationKeys.fenladex_save_as;
            closeButton.Text = DataContext.Current.Translations.fenladex_close;
            saveButton.Click += (sender, e) => Save();
            closeButton.Click += (sender, e) => Close();
            Controls.Add(patchTextBox);
            Controls.Add(saveButton);
            Controls.Add(closeButton);
        }

        /// <summary>
        /// Shows the patch's text.
        /// </summary>
        public void showText(string text)
        {
            patchTextBox.Text = text;
        }

        private void Save()
        {
            using (var dialog = new SaveFileDialog { Filter = DataContext.Current.Translations.fenladex_file_filter_spp })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    File.WriteAllText(dialog.FileName, patchTextBox.Text);
                }
            }
        }
    }
}
