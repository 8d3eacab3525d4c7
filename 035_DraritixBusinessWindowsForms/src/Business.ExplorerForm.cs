using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    /// Provides an explorer form.
    /// </summary>
    public partial class ExplorerForm : AdvancedForm, IDocumentManager
    {


        #region Node selection handling

        private void HandleNodeSelectCanceled(object sender, NodeSelectCancelEventArgs e)
        {
            try
            {
                // Details teardown runs first, before the displayed document is asked to
                // deactivate.
                if (e.Node.DetailsControl != null)
                {
                    // The destruction action runs before ResetDetailsControl, so it still sees the
                    // node's details control.
                    if (e.Node.DetailsDestructionAction != null)
                    {
                        e.Node.DetailsDestructionAction(e.Node);
                    }

                    e.Node.ResetDetailsControl();
                }

                // A document is asked to deactivate only when the panel holds exactly one control.
                // With zero or several controls, no document is consulted and the selection is
                // never cancelled.
                if (contentToolStripContainer.ContentPanel.Controls.Count == 1)
                {
                    if (contentToolStripContainer.ContentPanel.Controls[0] is IDocument doc)
                    {
                        // A false result from Deactivate cancels the change of selection.
                        e.Cancel = !doc.Deactivate();
                    }
                }

                // The panel is cleared whether or not the selection was cancelled.
                contentToolStripContainer.ContentPanel.Controls.Clear();
            }
            catch (Exception ex)
            {
                // Exceptions are handled here so that none leaves the event handler.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }


        private async void HandleNodeSelected(object sender, NodeSelectedEventArgs e)
        {
        }

        #endregion

        #region Document manager

        ToolStripPanel IDocumentManager.BottomToolStripPanel
        {
            get
            {
                return contentToolStripContainer.BottomToolStripPanel;
            }
        }

        ToolStripPanel IDocumentManager.DefaultToolStripPanel
        {
            get
            {
                // The default panel is the same bottom panel that BottomToolStripPanel returns.
                // Anything placed "by default" ends up at the bottom.
                return contentToolStripContainer.BottomToolStripPanel;
            }
        }

        ToolStripPanel IDocumentManager.LeftToolStripPanel
        {
            get
            {
                return contentToolStripContainer.LeftToolStripPanel;
            }
        }

        /// <summary>
        /// Refreshes the content.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Options of execution.</param>
        public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        ToolStripPanel IDocumentManager.RightToolStripPanel
        {
            get
            {
                return contentToolStripContainer.RightToolStripPanel;
            }
        }

        StatusStrip IDocumentManager.StatusStrip
        {
            get
            {
                // This form exposes no status strip. Callers of this property always get null and
                // must handle it.
                return null;
            }
        }

        ToolStripContentPanel IDocumentManager.ToolStripContentPanel
        {
            get
            {
                return contentToolStripContainer.ContentPanel;
            }
        }

        ToolStripPanel IDocumentManager.TopToolStripPanel
        {
            get
            {
                return contentToolStripContainer.TopToolStripPanel;
            }
        }

        #endregion


        #region Menu item event handling

        /// <summary>
        /// Requests online assistance for Draritix Business.
        /// </summary>
        /// <remarks>
        /// Action.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleAssistanceMenuItemClick(object sender, EventArgs e)
        {
            // Every menu handler catches all exceptions, so a failing dialog is reported instead
            // of escaping the event handler.
            try
            {
                Utility.Current.RequestOnlineAssistance(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Opens the configuration dialog.
        /// </summary>
        /// <remarks>
        /// Action.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleConfigurationMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                Utility.Current.OpenConfigurationDialog(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Opens the diagnostic dialog.
        /// </summary>
        /// <remarks>
        /// Event.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleDiagnosticsMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                // This local null hides the form's execution options, so the dialog receives null.
                // The catch block is outside the local's scope and uses the form's field.
                ExecutionOptions executionOptions = null;
                GenericUIHelper.UserInteraction.ShowDiagnosticsDialog(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Opens the keychain dialog.
        /// </summary>
        /// <remarks>
        /// Event.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleKeychainMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                // This local null hides the form's execution options, so the dialog receives null.
                // The catch block still uses the form's field.
                ExecutionOptions executionOptions = null;
                GenericUIHelper.UserInteraction.ShowKeychainDialog(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Opens the release notes for Draritix Business.
        /// </summary>
        /// <remarks>
        /// Action.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleLicenseNotesMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                // The text argument selects which release notes are opened.
                UtilityBase.Current.OpenReleaseNotes(owner, executionOptions, "draritix-business-for-windows");
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }


        /// <summary>
        /// Opens the license dialog.
        /// </summary>
        /// <remarks>
        /// Event.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleLicenseMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                // This local null hides the form's execution options, so the dialog receives null.
                // The catch block still uses the form's field.
                ExecutionOptions executionOptions = null;
                GenericUIHelper.UserInteraction.ShowLicenseDialog(owner, executionOptions, null, null);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Opens the about dialog for Draritix Business.
        /// </summary>
        /// <remarks>
        /// Action.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleAboutMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                Utility.Current.ShowAboutDialog(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Opens the preferences dialog.
        /// </summary>
        /// <remarks>
        /// Event.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandlePreferencesMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                Utility.Current.OpenPreferencesDialog(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Gets the feedback for Draritix Business.
        /// </summary>
        /// <remarks>
        /// Action.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleFeedbackMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                // This local null hides the form's execution options, so the dialog receives null.
                // The catch block still uses the form's field.
                ExecutionOptions executionOptions = null;
                GenericUIHelper.UserInteraction.ShowFeedbackDialog(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Closes the window of Draritix Business.
        /// </summary>
        /// <remarks>
        /// Action.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleCloseMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Switch connection parameters.
        /// </summary>
        /// <remarks>
        /// Action.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleLogOnMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                // This local null hides the form's execution options, so the log-on dialog
                // receives null. The catch block still uses the form's field.
                ExecutionOptions executionOptions = null;
                // No current user or credentials are passed. Only the provider suffix tells the
                // dialog which provider to use.
                Utility.Current.ShowLogOnDialog(owner, executionOptions, databaseFullName: null, credentialsContainer: null, functionCode: "fenladex_connect");
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Opens the help for Draritix Business.
        /// </summary>
        /// <remarks>
        /// Action.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleHelpMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                Utility.Current.OpenHelp(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Opens the website of Draritix.
        /// </summary>
        /// <remarks>
        /// Action.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleDraritixWebsiteMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                Utility.Current.OpenDraritixWebsite(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }


        /// <summary>
        /// Opens the SQL query tool for Draritix Business.
        /// </summary>
        /// <remarks>
        /// Action.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleQueryMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                // The false argument is passed on unchanged to OpenQueryTool.
                Utility.Current.OpenQueryTool(owner, executionOptions, false);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        #endregion

        /// <summary>
        /// Handles a click event by the search tool.
        /// </summary>
        /// <remarks>
        /// Event.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleSearchToolStripButtonClick(object sender, EventArgs e)
        {
            // Declared outside the try, so this null also reaches the exception handler. This
            // differs from the menu handlers above.
            ExecutionOptions executionOptions = null;

            try
            {
                // With empty text no new search runs. _findResults keeps the result of any earlier search,
                // and that result is what gets shown below.
                if (!string.IsNullOrEmpty(toolStripTextBoxFilter.Text))
                {
                    // The wait cursor is shown only for the duration of the search call.
                    Cursor.Current = Cursors.WaitCursor;
                    HandleSearchToolStripButtonClick(toolStripTextBoxFilter.Text, executionOptions);
                    Cursor.Current = Cursors.Default;
                }

                // The grid is shown only when the result holds at least one item. An empty or null
                // result leads to the message instead.
                if (_findResults != null && _findResults.Count > 0)
                {
                    // Height is the item count times one row height less one pixel, plus 22,
                    // capped at the form height less 46. For example, 5 items with 20-pixel rows
                    // give 5 * 19 + 22 = 117. With a form height of 600 the cap is 554.
                    gridFind.Height = Math.Min(Height - 46, _findResults.Count * (gridFind.Rows[0].Height - 1) + 22);
                    // The grid is brought to the front before it is made visible, so it shows
                    // above the other controls.
                    gridFind.BringToFront();
                    gridFind.Visible = true;
                }
                else
                {
                    GenericUIHelper.ReportMessage(
                        owner, executionOptions, null,
                        Business.Data.DataContext.Current.Translations.fenladex_no_search_results_refine_search_criteria,
                        messageType: MessageType.Error, messageCode: "busefm002");
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Handles a click event by the search tool.
        /// </summary>
        /// <remarks>
        /// Action.
        /// </remarks>
        /// <param name="searchText">Search text.</param>
        /// <param name="executionOptions">Options of execution.</param>
        private void HandleSearchToolStripButtonClick(string searchText, ExecutionOptions executionOptions)
        {
            try
            {
                // When gridFind is null nothing happens, and _findResults keeps its previous value.
                if (this.gridFind != null)
                {
                    // The only caller already checks for empty text. This check covers any other
                    // caller.
                    if (string.IsNullOrEmpty(searchText))
                    {
                        GenericUIHelper.ReportMessage(
                            owner, executionOptions, null,
                            "Please enter your search criteria first.",
                            messageType: MessageType.Error, messageCode: "busefm003");

                        return;
                    }

                    // A null result means no hits here. A non-null empty result is reported by the
                    // caller instead.
                    _findResults = Utility.Current.Find(
                        owner, executionOptions,
                        searchText);

                    if (_findResults != null)
                    {
                        // Painting is suspended while the data source and row count change.
                        gridFind.BeginUpdate();

                        gridFind.DataSource = _findResults;

                        // The row count is reset to zero before the new count is set, so no rows
                        // from an earlier search remain.
                        ultraDataSource.Rows.SetCount(0);
                        if (_findResults.Count > 0)
                        {
                            ultraDataSource.Rows.SetCount(_findResults.Count);
                        }

                        gridFind.DataBind();
                        gridFind.EndUpdate();
                        // The first row is selected only when binding produced rows. Indexing an
                        // empty collection would throw.
                        if (gridFind.Rows.Count > 0)
                        {
                            gridFind.Rows[0].Selected = true;
                        }

                    }
                    else
                    {
                        // This message covers only a null result. An empty result gets the
                        // caller's translated message instead.
                        GenericUIHelper.ReportMessage(
                            owner, executionOptions, null,
                            "Your search returned no hits. Please use other search criteria.",
                            messageType: MessageType.Error, messageCode: "busefm004");

                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }
    }
}
