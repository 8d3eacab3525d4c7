/*
 * Sets up the studio control once its window handle exists, and asks about unsaved tree changes
 * when the hosting form closes. On handle creation it sets a root node if none is assigned, caches
 * the hosting IStudioForm, picks and loads a starting tree node, adds a refresh context menu and
 * key and mouse handlers, and hooks the form's FormClosing event. On closing,
 * HandledUnsavedChanges reads toSaveNodesList, where each tree node is paired with a state: 0
 * unchanged, nonzero changed, and 2 marks the selected node as newly added. ListOfChangedItems
 * turns that list into message text for the dialog MessageDialog builds in code, and the user's
 * choice decides whether to save, discard or stop the close.
 */
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace Draritix.Producer.Windows.Forms
{
    public partial class Studio : System.Windows.Forms.Control, IDocumentManager
    {
        private void SetRibbonImages()
        {
        }

        private void InitializeRibbon()
        {
        }

        private void Studio_HandleCreated(object sender, EventArgs e)
        {
            SetRibbonImages();

            // A null Tag means no root has been set yet, so SetRootNode is called with a null
            // first argument and the translated studio label.
            if (Tag == null)
            {
                SetRootNode(null, DataContext.Current.Translations.fenladex_studio_icon);
            }

            // The IStudioForm found by FindParentOrSelf is cached, so if the handle is created
            // again the existing reference is kept and no new lookup is made.
            if (mainWindow == null)
            {
                IStudioForm ifrm = UtilityBase.Current.FindParentOrSelf<IStudioForm>(this);
                mainWindow = ifrm;
            }

            // Index 2 exists only when there are at least three top-level nodes; that node is
            // selected, loaded with false and expanded. With two nodes or fewer, no starting
            // selection is made here.
            if (treeView1.Nodes.Count > 2)
            {
                treeView1.SelectedNode = treeView1.Nodes[2];
                LoadTree(treeView1.SelectedNode, false);
                treeView1.SelectedNode.Expand();
            }

            // A new ContextMenuStrip with a single refresh item, wired to
            // refreshToolStripMenuItem_Click, replaces whatever menu treeView1 had.
            ContextMenuStrip contextMenuStripQuery = new ContextMenuStrip();
            ToolStripItem refreshToolStripMenuItem = contextMenuStripQuery.Items.Add(DataContext.Current.Translations.fenladex_refresh, Resources.Refresh, refreshToolStripMenuItem_Click);
            treeView1.ContextMenuStrip = contextMenuStripQuery;

            treeView1.KeyPress += new KeyPressEventHandler(treeView1_KeyPress);
            treeView1.KeyDown += new KeyEventHandler(treeView1_KeyDown);
            treeView1.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeView1_NodeMouseClick);

            AddGotoDefinitions();

            if (treeView1.Nodes.Count > 3)
            {
                // The fourth node's Tag is cast directly to DisplayCache, so any other Tag type
                // throws InvalidCastException here.
                DisplayCache dc = (DisplayCache)treeView1.Nodes[3].Tag;

                if ((dc.Tag as FenladexApplicationsCollection) != null)
                {
                    // This overrides the node-2 selection made above; if the fourth node has no
                    // children, FirstNode is null and the selection is cleared.
                    treeView1.SelectedNode = treeView1.Nodes[3].FirstNode;
                }
            }

            treeView1.Focus();

            // Automatic clean-up afterwards.
            Form fr = FindForm();

            // FindForm returns null when the control is not yet inside a form; then no close hook
            // is added and closing never prompts about unsaved changes.
            if (fr != null)
            {
                fr.FormClosing += StudioForm_FormClosing;
            }
        }


        private void StudioForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel is reset first so that if the prompt throws, the catch reports the error and
            // the form still closes.
            e.Cancel = false;

            try
            {
                // Did the user cancel closing?
                e.Cancel = HandledUnsavedChanges() == true;

                if (!e.Cancel)
                {
                    // The control is disposed only when the close goes ahead, so a cancelled close
                    // leaves the studio usable.
                    Dispose(true);
                }
            }
            catch (Exception exception)
            {
                // The exception is reported here instead of escaping from the FormClosing event.
                UtilityBase.Current.HandleUnexpectedException(exception, false, null, false, Lookups.StringHolder.Value);
            }
        }
        /// <summary>
        /// Returns true only when the user picks Cancel, which tells the caller to stop; Yes saves,
        /// No discards, and every path without a dialog returns false. With refresh set, only
        /// entries related to the selected node are offered, and on No the unrelated entries are
        /// put back.
        /// </summary>
        private bool HandledUnsavedChanges(bool refresh=false)
        {
            if (toSaveNodesList.Count > 0)
            {
                string changesModified, changesNew;
                bool selectedNodeNew;
                List<KeyValuePair<TreeNode, int>> remainingToSaveNodes;
                ListOfChangedItems(refresh, out changesModified, out changesNew, out selectedNodeNew, out remainingToSaveNodes);

                // An entry counts as listed when ListOfChangedItems did not move it to
                // remainingToSaveNodes. Example: three pending entries with one matching the
                // selection leave two remaining; 2 < 3, so the dialog appears. Unchanged entries
                // (value 0) count as listed but add no text.
                if (remainingToSaveNodes.Count < toSaveNodesList.Count)
                {
                    // The message is the modified-items block followed by the new-items block.
                    // Closing the dialog from its title bar returns Cancel, which also stops the
                    // close.
                    DialogResult msg = MessageDialog(DataContext.Current.Translations.fenladex_save_changes, DataContext.Current.Translations.fenladex_unsaved_changes, string.Concat(changesModified, changesNew), System.Windows.Forms.MessageBoxButtons.YesNoCancel);
                    if (msg == DialogResult.Cancel)
                    {
                        return true;
                    }
                    else if (msg == DialogResult.Yes)
                    {
                        // Every nonzero entry in the whole pending list is queued for saving, not
                        // only the entries shown in the message.
                        foreach (KeyValuePair<TreeNode, int> keyValue in toSaveNodesList)
                        {
                            if (keyValue.Value != 0)
                                checkedNodesList.Add(keyValue.Key);
                        }

                        SaveChanges();
                    }
                    else if (msg == DialogResult.No)
                    {
                        // All pending entries are dropped. When closing (refresh false), nothing
                        // is restored.
                        toSaveNodesList.Clear();
                        if (refresh)
                        {
                            // A node added on the selection but never saved is removed, and its
                            // parent becomes the selection.
                            if (selectedNodeNew)
                            {
                                TreeNode ondeletedparent = treeView1.SelectedNode.Parent;
                                treeView1.SelectedNode.Remove();
                                treeView1.SelectedNode = ondeletedparent;
                            }

                            // Pending changes that had nothing to do with the refreshed selection
                            // are put back, so answering No discards only the related ones.
                            foreach (KeyValuePair<TreeNode, int> keyValue in remainingToSaveNodes)
                            {
                                toSaveNodesList.Add(keyValue);
                            }
                            remainingToSaveNodes.Clear();
                        }
                    }
                }
                else
                {
                    remainingToSaveNodes.Clear();
                }
            }
            return false;
        }

        /// <summary>
        /// Splits toSaveNodesList into entries shown to the user and entries returned in
        /// remainingToSaveNodes. When neither refresh nor languageChanged is set, msgFtOld stays
        /// empty, and every msgIt contains the empty string, so every entry is listed and
        /// remainingToSaveNodes stays empty.
        /// </summary>
        private void ListOfChangedItems(bool refresh, out string changesModified, out string changesNew, out bool selectedNodeNew, out List<KeyValuePair<TreeNode, int> > remainingToSaveNodes)
        {
            changesModified = "";
            changesNew = "";
            string txt = "";
            string msgIt = "";
            string msgFtOld = "";
            selectedNodeNew = false;
            // This sets the separator on the tree itself, so FullPath joins node texts such as
            // "Root/Child" for every later caller as well.
            treeView1.PathSeparator = "/";

            if (refresh || languageChanged )
            {
                // A selected node is required when refresh or languageChanged is set; a null
                // SelectedNode throws here.
                msgFtOld = string.Concat(Lookups.EmbeddedStringReader.ReadString(88547), treeView1.SelectedNode.FullPath, Lookups.EmbeddedStringReader.ReadString(88550));
            }

            remainingToSaveNodes = new List<KeyValuePair<TreeNode, int> >();

            foreach (KeyValuePair<TreeNode, int> keyValue in toSaveNodesList)
            {
                if (keyValue.Value == 0)
                    txt = "- Unchanged: ";
                else
                    txt =  "- Modified: ";

                msgIt="";
                // When languageChanged is set, msgIt stays empty, so no path text is shown and
                // matching falls to the reference check against the selected node.
                if (! languageChanged ) 
                {
                    msgIt = string.Concat(Lookups.EmbeddedStringReader.ReadString(88547), keyValue.Key.FullPath, Lookups.EmbeddedStringReader.ReadString(88550));
                    // The line is cut to the first ReadInt32(72132) characters, and the ellipsis
                    // is added when the full length is over ReadInt32(72136). Were both to return
                    // 40, a 55-character line would become 40 characters plus the ellipsis, and a
                    // 30-character line would be kept whole.
                    msgIt = string.Concat(msgIt.Substring(0, Math.Min(msgIt.Length, Lookups.EmbeddedDataReader.ReadInt32(72132))), msgIt.Length > Lookups.EmbeddedDataReader.ReadInt32(72136) ? DataContext.Current.Translations.fenladex_ellipsis : "");
                }

                // The object casts force a reference comparison, so only the selected node
                // instance itself matches, not a node with equal text.
                if ((!msgIt.Contains(msgFtOld)) && ((object)keyValue.Key != treeView1.SelectedNode))
                {
                    if (! refresh && ! languageChanged)
                        continue;
                    remainingToSaveNodes.Add(keyValue);
                }
                else
                {
                    if (keyValue.Value != 0)
                    {
                        if (txt == "- Modified: ")
                        {
                            // The header line, made from txt and embedded text 13725, is added
                            // only while the block is still empty. Two modified nodes give one
                            // header followed by two indented path lines.
                            changesModified = string.Concat(changesModified, string.IsNullOrEmpty(changesModified) ? string.Concat("\n    ", txt, Lookups.EmbeddedStringReader.ReadString(13725)) : "");
                            changesModified = string.Concat(changesModified,  "\n    ", msgIt);
                        }
                        else
                        {
                            changesNew = string.Concat(changesNew, string.IsNullOrEmpty(changesNew) ? string.Concat("\n    ", txt, Lookups.EmbeddedStringReader.ReadString(13725)) : "");
                            changesNew = string.Concat(changesNew, "\n    ", msgIt);
                        }
                    }

                    // Verify if node was added in order to deleted on cancel.
                    if ((object)keyValue.Key == treeView1.SelectedNode)
                    {
                        // State 2 on the selected node is reported through selectedNodeNew so that
                        // a No answer during refresh removes that node from the tree.
                        if (keyValue.Value == 2)
                        {
                            selectedNodeNew = true;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Widens number to long before multiplying by the float ratio, then truncates toward zero.
        /// Example: MulDiv(16, 15f, 13) is 240 / 13 = 18.46, which becomes 18.
        /// </summary>
        private static int MulDiv(int number, float numerator, int denominator)
        {
            return (int)((long)number * numerator / denominator);
        }

        private static DialogResult ChangedNodes() { return DialogResult.Yes; }

        /// <summary>
        /// Builds a modal dialog in code and returns the DialogResult of the button pressed.
        /// Positions are scaled from base character cells of 6 by 13 pixels to the current font,
        /// and buttons are placed right to left from maxrow with 8-pixel gaps.
        /// </summary>
        private static DialogResult MessageDialog(  string caption, string prompt, string message, 
                                                    System.Windows.Forms.MessageBoxButtons messageBoxButtons)
        {
            Form form = new Form();
            form.AutoScaleMode = AutoScaleMode.Font;
            form.Font = SystemFonts.IconTitleFont;
            // CurrentAutoScaleDimensions is read after the font is set, so it reflects that font.
            // If its width were 7, labelPrompt.Left = MulDiv(12, 7, 6) = 14.
            System.Drawing.SizeF fontsize = form.CurrentAutoScaleDimensions;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.Text = caption;
            form.WindowState = FormWindowState.Normal;
            form.StartPosition = FormStartPosition.CenterParent;

            Label labelPrompt = new Label();
            labelPrompt.Parent = form;
            labelPrompt.AutoSize = true;
            labelPrompt.Left = MulDiv(12, fontsize.Width, 6);
            labelPrompt.Top = MulDiv(16, fontsize.Height, 13);
            labelPrompt.Text = prompt;

            Label labelMess = new Label();
            labelMess.Parent = form;
            labelMess.AutoSize = true;
            labelMess.Left = labelPrompt.Left;
            labelMess.Top = MulDiv(50, fontsize.Height, 13);
            labelMess.Text = message;

            // maxrow is the right edge of the widest label but at least 246 pixels, so a 180-pixel
            // message still puts the right-most button at 246 - 8 minus its width.
            int maxrow = Math.Max(Math.Max(labelMess.Right, 246), labelPrompt.Right);
            // The button row starts 8 pixels below the message label, whose height is already
            // known because it auto-sizes to its text.
            int buttonY = labelMess.Top + labelMess.Height + 8;

            // The Cancel button is created on every call but only added to the form for the button
            // sets that include Cancel.
            Button buttonCancel = new Button();
            if ((messageBoxButtons == MessageBoxButtons.AbortRetryIgnore)
                || (messageBoxButtons == MessageBoxButtons.YesNoCancel)
                || (messageBoxButtons == MessageBoxButtons.RetryCancel))
            {
                buttonCancel.Parent = form;
                buttonCancel.AutoSize = true;
                buttonCancel.Text = DataContext.Current.Translations.fenladex_cancel_button;
                buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                form.CancelButton = buttonCancel;
                buttonCancel.Location = new Point(maxrow - 8 - buttonCancel.Width, buttonY);
            }

            Button buttonNo = new Button();
            if ((messageBoxButtons == System.Windows.Forms.MessageBoxButtons.YesNo) || (messageBoxButtons == MessageBoxButtons.YesNoCancel))
            {
                buttonNo.Parent = form;
                buttonNo.AutoSize = true;
                buttonNo.Text = "No";
                buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;

                if (messageBoxButtons == MessageBoxButtons.YesNoCancel)
                {
                    // For YesNoCancel the buttons run Yes, No, Cancel from left to right, each
                    // placed relative to its right-hand neighbour.
                    buttonNo.Location = new Point(buttonCancel.Left - 8 - buttonNo.Width, buttonY);
                }
                else
                {
                    buttonNo.Location = new Point(maxrow - 8 - buttonNo.Width, buttonY);
                }

                Button buttonYes = new Button();
                buttonYes.Parent = form;
                buttonYes.AutoSize = true;
                buttonYes.Text = DataContext.Current.Translations.fenladex_yes;
                buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
                form.AcceptButton = buttonYes;
                buttonYes.Location = new Point(buttonNo.Left - 8 - buttonYes.Width, buttonY);

                // The client width is the larger of maxrow plus a 12-pixel margin and the button
                // span plus 12; the height adds 12 pixels below the button row.
                form.ClientSize = new System.Drawing.Size(Math.Max(maxrow + 12, ((messageBoxButtons == MessageBoxButtons.YesNoCancel) ? buttonCancel.Right : buttonNo.Right) - buttonYes.Left + 12), buttonY + buttonYes.Height + 12);
            }

            if ((messageBoxButtons == MessageBoxButtons.OK)
                || (messageBoxButtons == MessageBoxButtons.OKCancel))
            {
                Button buttonOk = new Button();
                buttonOk.Parent = form;
                buttonOk.AutoSize = true;
                buttonOk.Text = DataContext.Current.Translations.fenladex_ok_button;
                buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
                form.AcceptButton = buttonOk;

                if (messageBoxButtons == MessageBoxButtons.AbortRetryIgnore)
                {
                    buttonOk.Location = new Point(buttonCancel.Left - 8 - buttonOk.Width, buttonY);
                }
                else
                {
                    buttonOk.Location = new Point(maxrow - 8 - buttonOk.Width, buttonY);
                }
                form.ClientSize = new System.Drawing.Size(Math.Max(maxrow + 12, ((messageBoxButtons == MessageBoxButtons.AbortRetryIgnore) ? buttonCancel.Right : buttonOk.Right) - buttonOk.Left + 12), buttonY + buttonOk.Height + 12);
            }

            // Retry sits left of the shared Cancel button and becomes the accept button.
            if (messageBoxButtons == MessageBoxButtons.AbortRetryIgnore)
            {
                Button buttonRetry = new Button();
                buttonRetry.Parent = form;
                buttonRetry.AutoSize = true;
                buttonRetry.Text = DataContext.Current.Translations.fenladex_retry_button;
                buttonRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
                form.AcceptButton = buttonRetry;
                buttonRetry.Location = new Point(buttonCancel.Left - 8 - buttonRetry.Width, buttonY);
                form.ClientSize = new System.Drawing.Size(Math.Max(maxrow + 12, buttonCancel.Right - buttonRetry.Left + 12), buttonY + buttonRetry.Height + 12);
            }

            // Three buttons are laid out right to left: a cancel button, Retry, then one returning
            // Abort, which becomes the accept button.
            if (messageBoxButtons == MessageBoxButtons.RetryCancel)
            {
                Button buttonCancel1 = new Button();
                buttonCancel1.Parent = form;
                buttonCancel1.AutoSize = true;
                buttonCancel1.Text = DataContext.Current.Translations.fenladex_cancel_button;
                buttonCancel1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                form.CancelButton = buttonCancel1;
                buttonCancel1.Location = new Point(maxrow - 8 - buttonCancel1.Width, buttonY);

                Button buttonRetry = new Button();
                buttonRetry.Parent = form;
                buttonRetry.AutoSize = true;
                buttonRetry.Text = DataContext.Current.Translations.fenladex_retry_button;
                buttonRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
                buttonRetry.Location = new Point(buttonCancel1.Left - 8 - buttonRetry.Width, buttonY);

                Button buttonCrash = new Button();
                buttonCrash.Parent = form;
                buttonCrash.AutoSize = true;
                buttonCrash.Text = DataContext.Current.Translations.fenladex_abort_button;
                buttonCrash.DialogResult = System.Windows.Forms.DialogResult.Abort;
                form.AcceptButton = buttonCrash;
                buttonCrash.Location = new Point(buttonRetry.Left - 8 - buttonCrash.Width, buttonY);
                form.ClientSize = new System.Drawing.Size(Math.Max(maxrow + 12, buttonCancel1.Right - buttonCrash.Left + 12), buttonY + buttonCancel1.Height + 12);
            }

            // ShowDialog blocks until a button with a DialogResult closes the form or the user
            // closes it from the title bar, which yields Cancel.
            return form.ShowDialog();
        }

        /// <summary>
        /// Passes every argument unchanged to a new MessageForm's Show, then disposes that form
        /// before returning the result Show produced.
        /// </summary>
        private DialogResult ShowMessage(string message,
                                         string caption = null,
                                         System.Drawing.Image messageImageCustom = null,
                                         MessageBoxButtons buttons = MessageBoxButtons.OK,
                                         Icon captionIcon = null,
                                         MessageBoxIcon messageImage = MessageBoxIcon.None)
        {
            // Show message form which shows Caption-icon(selected by used from few), message-icon (if parameter
			// is not set then msgIcon is used), message, buttons (Normal, retry, yes-no...)
            MessageForm msg = new MessageForm();
            DialogResult result = msg.Show(message, caption, messageImageCustom, buttons, captionIcon, messageImage);
            msg.Dispose();
            
            return result;
        }
    }
}
