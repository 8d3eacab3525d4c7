/*
 * Shows four read-only paths (the running executable, the installation folder, the application
 * folder and the user configuration file), each in a row with a label, a text box and a button
 * that hands the shown path to Process.Start. The rows are built lazily by the first call to
 * Activate, guarded by hasInitialized, and kept for later activations. Initialize only stores the
 * document manager passed in. Save and Deactivate return false and Discard does nothing, so the
 * pane holds nothing that can be edited or saved.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Configuration screen for installation only.
    /// </summary>
    public class InstallationConfigurationPane: Control, IConfigurationPane, IDocument
    {
        #region .ctors

        public InstallationConfigurationPane()
        {
        }

        #endregion

        #region Instance members
        /// <summary>
        /// Set to true only at the end of the first complete build in Activate and never reset, so
        /// each path is read once per instance and is not refreshed on later activations.
        /// </summary>
        bool hasInitialized;

        #region Public
        #region Implementation of IDocument


        /// <summary>
        /// Null until Initialize runs; nothing in this class reads it.
        /// </summary>
        public IDocumentManager DocumentManager
        {
            get; private set;
        }

        /// <summary>
        /// Explicit interface member, reachable only through an IConfigurationPane reference.
        /// </summary>
        PreferencePanes IConfigurationPane.Pane => PreferencePanes.Installation;

        public string Title
        {
            get
            {
                // Read on every get, so the title follows whatever translations
                // DataContext.Current holds at that moment.
                return DataContext.Current.Translations.fenladex_installation;
            }
        }

        public System.Drawing.Image ImageSmall
        {
            get { return Properties.Resources.installation_16; }
        }

        /// <summary>
        /// Always false, because the pane's fields are read-only and there is nothing to write.
        /// </summary>
        public bool Save()
        {
            return false;
        }

        public void Discard()
        {
        }

        public void Activate()
        {
            if(!hasInitialized)
            {
                // Removes any controls added before the first activation, so the pane holds only
                // the four rows built below.
                Controls.Clear();

                var tableLayoutPanel4 = new TableLayoutPanel();
                {
// tableLayoutPanel4
tableLayoutPanel4.Dock = DockStyle.Top;
// Each row panel has three columns (label, path, button) and a single row fixed at 22 pixels high;
// the same layout is repeated for the other three rows.
tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));

                var label10 = new Label();
                label10.Margin = new Padding(0, 0, 4, 0);
                label10.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
                label10.Text = DataContext.Current.Translations.fenladex_executable_location;
                // Added without a cell position, so the label takes the first free cell of the
                // empty panel, column 0 of row 0.
                tableLayoutPanel4.Controls.Add(label10);
  
                var textBox35 = new TextBox();
                textBox35.Dock = DockStyle.Fill;
                textBox35.ReadOnly = true;
                textBox35.Multiline = false;
                // Full path of the running executable file, including the file name.
                textBox35.Text = System.Windows.Forms.Application.ExecutablePath;

                tableLayoutPanel4.Controls.Add(textBox35, 1, 0);

                var button37 = new Button();
                button37.Text = DataContext.Current.Translations.fenladex_ellipsis;
                // The handler captures the text box and reads its Text when clicked; the Process
                // it gets back is not used, and a path that cannot be started makes Process.Start
                // throw inside this handler.
                button37.Click += delegate(object sender, EventArgs e)
                {
                    var p = Process.Start(textBox35.Text);
                };

                tableLayoutPanel4.Controls.Add(button37, 2, 0);
                }

                var tableLayoutPanel3 = new TableLayoutPanel();
                {
// tableLayoutPanel3
tableLayoutPanel3.Dock = DockStyle.Top;
tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));

                var label5 = new Label();
                label5.Margin = new Padding(0, 0, 4, 0);
                label5.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
                label5.Text = DataContext.Current.Translations.fenladex_install_location;
                tableLayoutPanel3.Controls.Add(label5);
  
                var textBox20 = new TextBox();
                textBox20.Dock = DockStyle.Fill;
                textBox20.ReadOnly = true;
                textBox20.Multiline = false;
                // Read once from UtilityBase.Current during the first activation.
                textBox20.Text = UtilityBase.Current.GetInstallationFolder();

                tableLayoutPanel3.Controls.Add(textBox20, 1, 0);

                var button20 = new Button();
                button20.Text = DataContext.Current.Translations.fenladex_ellipsis;
                button20.Click += delegate(object sender, EventArgs e)
                {
                    // Same pattern as the executable row: the folder path is passed to
                    // Process.Start as the file name.
                    var p = System.Diagnostics.Process.Start(textBox20.Text);
                };

                tableLayoutPanel3.Controls.Add(button20, 2, 0);
                }

                var tableLayoutPanel6 = new TableLayoutPanel();
                {
// tableLayoutPanel6
tableLayoutPanel6.Dock = DockStyle.Top;
tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));

                var label8 = new Label();
                label8.Margin = new Padding(0, 0, 4, 0);
                label8.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
                label8.Text = DataContext.Current.Translations.fenladex_target_folder_installation;
                tableLayoutPanel6.Controls.Add(label8);
  
                var textBox30 = new TextBox();
                textBox30.Dock = DockStyle.Fill;
                textBox30.ReadOnly = true;
                textBox30.Multiline = false;
                // Application folder, which is separate from the installation folder shown in the
                // row above.
                textBox30.Text = UtilityBase.Current.GetApplicationFolder();

                tableLayoutPanel6.Controls.Add(textBox30, 1, 0);

                var button35 = new Button();
                button35.Text = DataContext.Current.Translations.fenladex_ellipsis;
                button35.Click += delegate(object sender, EventArgs e)
                {
                    var p = Process.Start(textBox30.Text);
                };

                tableLayoutPanel6.Controls.Add(button35, 2, 0);
                }

                var tableLayoutPanel2 = new TableLayoutPanel();
                {
// tableLayoutPanel2
tableLayoutPanel2.Dock = DockStyle.Top;
tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));

                var label3 = new Label();
                label3.Margin = new Padding(0, 0, 4, 0);
                label3.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
                label3.Text = DataContext.Current.Translations.fenladex_configuration_file;
                tableLayoutPanel2.Controls.Add(label3);
  
                var textBox5 = new TextBox();
                textBox5.Dock = DockStyle.Fill;
                textBox5.ReadOnly = true;
                textBox5.Multiline = false;
                // Path of the per-user configuration file; clicking the button starts a process
                // with that file path.
                textBox5.Text = UtilityBase.Current.GetUserConfigFileLocation();

                tableLayoutPanel2.Controls.Add(textBox5, 1, 0);

                var button5 = new Button();
                button5.Text = DataContext.Current.Translations.fenladex_ellipsis;
                button5.Click += delegate(object sender, EventArgs e)
                {
                    var p = System.Diagnostics.Process.Start(textBox5.Text);
                };

                tableLayoutPanel2.Controls.Add(button5, 2, 0);
                }

                // Every panel is docked to the top, so the order of these Add calls decides how
                // the four rows stack vertically.
                Controls.Add(tableLayoutPanel4);
                Controls.Add(tableLayoutPanel3);
                Controls.Add(tableLayoutPanel6);
                Controls.Add(tableLayoutPanel2);
                // Set last, so if any path lookup or control setup throws first, the flag stays
                // false and the next Activate clears and rebuilds everything.
                hasInitialized = true;
            }
        }

        /// <summary>
        /// Returns the constant false; the pane keeps no per-activation state that needs releasing.
        /// </summary>
        public bool Deactivate()
        {
            return false;
        }

        public void Initialize(IDocumentManager documentManager)
        {
            // Only stores the manager; it does not build any controls, which wait for Activate.
            DocumentManager = documentManager;
        }

        #endregion
        #endregion
        #endregion

    }
}
