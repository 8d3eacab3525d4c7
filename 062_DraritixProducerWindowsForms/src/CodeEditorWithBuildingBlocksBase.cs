/*
 * Hosts a monospace RichTextBox in a ToolStripContainer with a bottom toolbar holding an
 * open-in-editor button and an insert drop-down. Derived classes fill the drop-down through
 * AddInsertToolStripItems the first time it opens, and they can use CreateSystemParameterMenu to
 * turn a tree of system parameters into nested menu items. Clicking a leaf item inserts its
 * formula, wrapped as $E{...}, at the caret. SetDataSource stores the settings and then calls
 * Bind, which shows or hides the open-in-editor button. Most methods catch their exceptions and
 * pass them to ApplicationErrorHelper instead of letting them propagate.
 */
using System;
using System.Diagnostics;

using Draritix.Data;
using Draritix.Producer.Data;

using System.Runtime.Versioning;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A base code editor capable of special syntax.
    /// </summary>
    [System.ComponentModel.DefaultBindingProperty("EditorText")]
    public abstract class CodeEditorWithBuildingBlocksBase: AdvancedControl
    {
        /// <summary>
        /// Single editing surface; EditorText reads and writes its Text directly, and
        /// InsertTextAtCursor edits it in place.
        /// </summary>
        private readonly System.Windows.Forms.RichTextBox edText;
        private readonly System.Windows.Forms.ToolStripButton tsbOpenInEditor;

        private bool allowOpenInEditor;
        /// <summary>
        /// Stored by SetDataSource and reachable by derived classes through DefaultParameters.
        /// </summary>
        private ParameterList defaultParameters;

        /// <summary>
        /// Exposed through a protected getter with a private setter, so derived classes can add
        /// items to the drop-down but cannot replace the button.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton insertToolStripDropDownButton;

        /// <summary>
        /// Adds the items of the insert drop down, to be implemented on derived class.
        /// </summary>
        protected abstract void AddInsertToolStripItems();

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeEditorWithBuildingBlocksBase"/> class.
        /// </summary>
        [SupportedOSPlatform("windows10.0")]
        public CodeEditorWithBuildingBlocksBase()
        {
            // Any exception here is reported instead of escaping the constructor, so controls
            // created before the failure stay in place and later ones are never created.
            try
            {
                // The container fills this control: the editor goes into its content panel and the
                // toolbar into its bottom panel.
                var tstStrip = new System.Windows.Forms.ToolStripContainer();
                tstStrip.Dock = System.Windows.Forms.DockStyle.Fill;

                Controls.Add(tstStrip);

                edText = new System.Windows.Forms.RichTextBox();
                edText.Dock = System.Windows.Forms.DockStyle.Fill;
                // Keeps the editor's current font size but switches to the generic monospace
                // family.
                edText.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, edText.Font.Size);

                tstStrip.ContentPanel.Controls.Add(edText);

                var tsgStrip = new System.Windows.Forms.ToolStrip();
                tstStrip.BottomToolStripPanel.Controls.Add(tsgStrip);

                tsbOpenInEditor = new System.Windows.Forms.ToolStripButton();
                tsbOpenInEditor.Image = Properties.Resources.sql_query_16;
                tsbOpenInEditor.Click += tsbOpenInEditor_Click;

                InsertToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
                InsertToolStripDropDownButton.Image = Properties.Resources.building_block_16;
                // Items are created when the drop-down opens rather than here, because calling the
                // abstract AddInsertToolStripItems from this base constructor would run it before
                // the derived constructor body.
                InsertToolStripDropDownButton.DropDownOpening += tsdbInsert_DropDownOpening;

                // A failed translation lookup only leaves the buttons without captions; the
                // toolbar is still assembled.
                try
                {
                    tsbOpenInEditor.Text = DataContext.Current.Translations.fenladex_open_in_editor;
                    InsertToolStripDropDownButton.Text
                        = DataContext.Current.Translations.fenladex_composition_building_block;
                }
                catch (Exception)
                {
                }

                tsgStrip.Items.Add(tsbOpenInEditor);
                tsgStrip.Items.Add(InsertToolStripDropDownButton);

                AutoSize = true;
                // Height never drops below 60 pixels, even with AutoSize on.
                MinimumSize = new System.Drawing.Size(0, 60);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, Draritix.Basics.LoggingLevel.Error, null, null);
            }
        }
        /// <summary>
        /// The value takes effect only when Bind runs; setting this property alone does not change
        /// the button.
        /// </summary>
        protected bool AllowOpenInEditor
        {
            get
            {
                return allowOpenInEditor;
            }
            set
            {
                allowOpenInEditor = value;
            }
        }
        protected ParameterList DefaultParameters
        {
            get
            {
                return defaultParameters;
            }
            set
            {
                defaultParameters = value;
            }
        }

        /// <summary>
        /// A drop down which can be extended by derived classes.
        /// </summary>
        protected System.Windows.Forms.ToolStripDropDownButton InsertToolStripDropDownButton
        {
            get => insertToolStripDropDownButton;
            private set => insertToolStripDropDownButton = value;
        }

        /// <summary>
        /// Sets the data source of the control.
        /// </summary>
        /// <param name="allowOpenInEditor">Should the control provide the opportunity to open the query in a more rich editor?</param>
        /// <param name="defaultParameters">The default parameters for the query constructed with this control.</param>
        protected void SetDataSource(bool allowOpenInEditor, ParameterList defaultParameters)
        {
            // Both values are stored before Bind runs, so Bind and any override of it see the new
            // settings.
            try
            {
                AllowOpenInEditor = allowOpenInEditor;
                DefaultParameters = defaultParameters;

                Bind();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, Draritix.Basics.LoggingLevel.Error, null, null);
            }
        }

        /// <summary>
        /// Binds the settings to the control.
        /// </summary>
        [SupportedOSPlatform("windows10.0")]
        protected virtual void Bind()
        {
            try
            {
                // Overrides of Bind can add their own binding; the base version only toggles this
                // button.
                tsbOpenInEditor.Visible = AllowOpenInEditor;
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, Draritix.Basics.LoggingLevel.Error, null, null);
            }
        }

        /// <summary>
        /// The editor text with replacement building blocks.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [SupportedOSPlatform("windows10.0")]
        public string EditorText
        {
            get
            {
                // Returns the raw text, including any $E{...} markers inserted from the menu.
                return edText.Text;
            }

            set
            {
                edText.Text = value;
            }
        }

        [SupportedOSPlatform("windows10.0")]
        void tsbOpenInEditor_Click(object sender, EventArgs e)
        {
            try
            {
                // The form-access check runs first, then the license check. If the module is not
                // licensed, the thrown exception lands in the catch below and no window opens.
                UtilityBase.Current.CheckFormFunctionAccess(
                     ownerClass
                    , executionOptionsClass
                    , "fenladex_querytool"
                    , false
                    , null);

                if (!Draritix.Basics.LicenseUtility.IsModuleLicensed(ownerClass, executionOptionsClass, "ProdDraritixQueryTool"))
                {
                    throw new Draritix.Basics.DraritixLicenceException(
                        ownerClass
                        , executionOptionsClass
                        , "itgenlic494"
                        , DataContext.Current.Translations.fenladex_lic494_user_message);
                }

                // The query tool receives a snapshot of the current text. The dialog result is
                // discarded, and nothing is written back to EditorText here.
                var vm = new QueryToolViewModel(ownerClass, executionOptionsClass, EditorText);
                vm.ChangeConnectionAllowed = false;

                var qtf = new QueryToolWindow(ownerClass, executionOptionsClass, vm);
                _ = qtf.ShowDialog();
            }
            catch (Exception queryException)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, queryException, false, null, true, null, Draritix.Basics.LoggingLevel.Error, null, null);
            }
        }

        void tsdbInsert_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                // Items are built only once, on the first opening. If the derived class adds
                // nothing, it is asked again on every opening.
                if (!InsertToolStripDropDownButton.HasDropDownItems)
                {
                    AddInsertToolStripItems();
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, Draritix.Basics.LoggingLevel.Error, null, null);
            }
        }

        /// <summary>
        /// Builds menu items from a tree. A node with children and a value becomes a submenu. A
        /// node with children but no value has its children added directly to the current menu. A
        /// leaf becomes a clickable item whose Tag holds its formula. For example, a valueless root
        /// with a child "Dates" that holds leaf "Today" produces menu &gt; Dates &gt; Today.
        /// Recursive calls that pass a new ToolStripMenuItem resolve to the private overload.
        /// </summary>
        [SupportedOSPlatform("windows10.0")]
        protected void CreateSystemParameterMenu(System.Windows.Forms.ToolStripDropDownItem menu, Draritix.Data.Tree<string, SystemParameterWrapper> tree)
        {
            // Trace.Assert reports through the trace listeners; the null check below is what skips
            // the work.
            Trace.Assert(menu != null, "Menu cannot be null!");
            Trace.Assert(tree != null, "Tree cannot be null!");

            if (tree != null && menu != null)
            {
                if (tree.Values.Count > 0)
                {
                    // A valueless inner node adds no menu level of its own, so its children are
                    // attached to the current menu.
                    if (tree.Value != null)
                    {
                        var node = new System.Windows.Forms.ToolStripMenuItem(
                            Basics.Helpers.Translations.GetTranslation(
                                ownerClass,
                                executionOptionsClass,
                                tree.Value.Label)?.Trim());
                        node.ToolTipText = tree.Value.Description;
                        node.Image = Properties.Resources.expression_16;

                        menu.DropDownItems.Add(node);

                        foreach (var child in tree.Values)
                        {
                            CreateSystemParameterMenu(node, child);
                        }
                    }
                    else
                    {
                        foreach (var child in tree.Values)
                        {
                            CreateSystemParameterMenu(menu, child);
                        }
                    }
                }
                else
                {
                    var node = new System.Windows.Forms.ToolStripMenuItem(
                        Basics.Helpers.Translations.GetTranslation(
                            ownerClass,
                            executionOptionsClass,
                            tree.Value.Label)?.Trim());
                    node.Enabled = true;
                    node.ToolTipText = tree.Value.Description;
                    node.Image = Properties.Resources.expression_16;
                    // The Tag holds the formula that tmiInsertItemMouseUp later wraps and inserts.
                    node.Tag = tree.Value.Formula;

                    node.Click += tmiInsertItemMouseUp;

                    menu.DropDownItems.Add(node);
                }
            }
        }

        /// <summary>
        /// Same tree rules as the protected overload, but nodeUsed selects the parent once: either
        /// the new submenu item or, for a valueless node, the current menu. Children are then added
        /// in a single loop.
        /// </summary>
        [SupportedOSPlatform("windows10.0")]
        void CreateSystemParameterMenu(System.Windows.Forms.ToolStripMenuItem menu, Draritix.Data.Tree<string, SystemParameterWrapper> tree)
        {
            Trace.Assert(menu != null, "Menu cannot be null!");
            Trace.Assert(tree != null, "Tree cannot be null!");

            if (tree != null && menu != null)
            {
                if (tree.Values.Count > 0)
                {
                    System.Windows.Forms.ToolStripMenuItem nodeUsed;
                    if (tree.Value != null)
                    {
                        var node = new System.Windows.Forms.ToolStripMenuItem(
                            Basics.Helpers.Translations.GetTranslation(
                                ownerClass,
                                executionOptionsClass,
                                tree.Value.Label)?.Trim());
                        node.ToolTipText = tree.Value.Description;
                        node.Image = Properties.Resources.expression_16;
                        nodeUsed = node;

                        menu.DropDownItems.Add(node);
                    }
                    else
                    {
                        // Falling back to the current menu flattens the valueless group's children
                        // into it.
                        nodeUsed = menu;
                    }

                    foreach (var child in tree.Values)
                    {
                        CreateSystemParameterMenu(nodeUsed, child);
                    }
                }
                else
                {
                    var node = new System.Windows.Forms.ToolStripMenuItem(
                        Basics.Helpers.Translations.GetTranslation(
                            ownerClass,
                            executionOptionsClass,
                            tree.Value.Label)?.Trim());
                    node.Enabled = true;
                    node.ToolTipText = tree.Value.Description;
                    node.Image = Properties.Resources.expression_16;
                    node.Tag = tree.Value.Formula;

                    // Only leaf items get the click handler; submenu items just open their
                    // children.
                    node.Click += tmiInsertItemMouseUp;

                    menu.DropDownItems.Add(node);
                }
            }
        }

        void tmiInsertItemMouseUp(object sender, EventArgs e)
        {
            try
            {
                // Senders that are not ToolStrip items, or whose Tag is not a string, are ignored.
                var menuItem = sender as System.Windows.Forms.ToolStripItem;
                if (menuItem != null)
                {
                    var formula = menuItem.Tag as string;
                    if (formula != null)
                    {
                        // For a Tag of "X", the text "$E{X}" is inserted.
                        InsertTextAtCursor("$E{" + formula + "}");
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, Draritix.Basics.LoggingLevel.Error, null, null);
            }
        }

        /// <summary>
        /// Inserts the given text at the current cursor position.
        /// </summary>
        /// <param name="text">The text.</param>
        protected void InsertTextAtCursor(string text)
        {
            try
            {
                // Null or empty text leaves the editor and the caret unchanged.
                if (!string.IsNullOrEmpty(text))
                {
                    // Any selected text is kept, not replaced, because only SelectionStart is
                    // used. For example, with "abcd" and the caret at 2, inserting "$E{X}" gives
                    // "ab$E{X}cd" and puts the caret at 7.
                    var selectionStart = edText.SelectionStart;

                    edText.Text = edText.Text.Insert(selectionStart, text);
                    // Replacing the whole Text loses the caret position, so it is set explicitly
                    // just after the inserted text.
                    edText.SelectionStart = selectionStart + text.Length;
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true, null, Draritix.Basics.LoggingLevel.Error, null, null);
            }
        }
    }
}
