/*
 * Command handlers of the Studio control for the application-level tools: running the SQL loader,
 * writing a table as XML, opening workbench and version-control forms, and comparing checked tree
 * nodes. Most handlers start from the selected tree node, whose Tag is a DisplayCache that wraps
 * the entity the node shows, and act only when that entity has the expected type. The SQL loader
 * drop-down is rebuilt on each opening, and each item stores its export type and application in
 * its Tag; the click handler reads that pair back and hands it to the enclosing IStudioForm. Every
 * handler except the content comparison wraps its work in try/catch and passes any exception to
 * UtilityBase.Current.HandleUnexpectedException. The content comparison reads and clears the
 * shared checkedNodesList.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;


namespace Draritix.Producer.Windows.Forms
{
    public partial class Studio : Control, IDocumentManager
    {
        /// <summary>
        /// Runs the SQL loader with only the translations of the selected application. If the node
        /// holds any other entity, nothing happens. A null SelectedNode or a Tag that is not a
        /// DisplayCache throws, and the catch reports it.
        /// </summary>
        public void ApplicationDistributeSQLLoaderTranslations()
        {
            try
            {
                // A direct cast, so a node tagged with something other than a DisplayCache throws
                // InvalidCastException here rather than being skipped.
                Studio.DisplayCache displayCache = (Studio.DisplayCache)this.treeView1.SelectedNode.Tag;

                if (displayCache.Tag is FenladexApplicationsVEntity item)
                {
                    this.SqlLoaderExecute(item, RepositoryExportType.Translations);
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Same flow as the translations command, but passes RepositoryExportType.All so the loader
        /// exports everything for the application.
        /// </summary>
        public void ApplicationDistributeSQLLoaderAll()
        {
            try
            {
                Studio.DisplayCache displayCache = (Studio.DisplayCache)this.treeView1.SelectedNode.Tag;

                if (displayCache.Tag is FenladexApplicationsVEntity item)
                {
                    this.SqlLoaderExecute(item, RepositoryExportType.All);
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Writes the rows of the selected table as an XML file at a path the user picks. Any other
        /// selected entity gets a message asking for a table instead.
        /// </summary>
        public void ApplicationDistributeXml()
        {
            try
            {
                string xml;
                string saveFileName = "";
                string shortSaveFileName = "";

                Studio.DisplayCache displayCache = (Studio.DisplayCache)this.treeView1.SelectedNode.Tag;

                if (displayCache.Tag is FenladexTablesVEntity item)
                {
                    SaveFileDialog xmlFileDialog = new SaveFileDialog();

                    xmlFileDialog.Title = DataContext.Current.Translations.fenladex_xml_distribute_file;
                    xmlFileDialog.Filter = DataContext.Current.Translations.fenladex_xml + @" *.xml|*.xml";

                    // The suggested file name comes from the table's application code, not its
                    // table code. For example, apn_code "ABC" suggests "ABC.xml", after
                    // GetNormalizedFileName has adjusted it for use as a file name.
                    saveFileName = item.apn_code + @".xml";
                    // This literal "xml" fills the first placeholder of the stored-in message,
                    // which names the file type and the folder rather than the full path.
                    shortSaveFileName = @"xml";

                    xmlFileDialog.FileName = UtilityBase.Current.GetNormalizedFileName(saveFileName);
                    // The dialog is modal. Cancelling, or any result other than OK, leaves without
                    // a dump or a file write.
                    var userResult = xmlFileDialog.ShowDialog();

                    if (userResult == DialogResult.OK)
                    {
                        // The user may have changed the folder or name in the dialog, so the
                        // chosen path replaces the suggested one.
                        saveFileName = xmlFileDialog.FileName;

                        // The dump is requested by application and table code, with hidden content
                        // shown, no value decoding, no search or memo, and the row window passed
                        // as strings.
                        xml = DataContext.Current.ActionProcedures.XMLDump(
                            apn_code: item.apn_code,
                            tbe_code: item.tbe_code,
                            tbe_search: null,
                            skip_rows: "0",
                            fetch_rows: "0",
                            memo: null,
                            setting_convert_to_ansi: false,
                            show_hidden: true,
                            comment: "",
                            decode_column_values: false,
                            triggers_active: "",
                            multi_schema: "",
                            table_naming_convention: "",
                            column_naming_convention: "",
                            files_mime_type: "");
                        // File.WriteAllText creates the file or replaces an existing one
                        // completely. The overwrite question, if any, was asked by the
                        // SaveFileDialog, whose OverwritePrompt is on by default.
                        System.IO.File.WriteAllText(saveFileName, xml);

                        // Path.GetDirectoryName reduces the saved path to its folder for the
                        // confirmation text.
                        DialogResult result = MessageBox.Show(string.Format(DataContext.Current.Translations.fenladex_xml_stored_in,
                       shortSaveFileName, Path.GetDirectoryName(saveFileName)),
                            UtilityBase.Current.ApplicationName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                }
                else
                {
                    DialogResult result = MessageBox.Show(DataContext.Current.Translations.fenladex_select_table_message,
                        UtilityBase.Current.ApplicationName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        public void ApplicationPublishDatamodel()
        {
            try
            {
                DialogResult result = MessageBox.Show(Translations.fenladex_not_yet_implemented, "Draritix Producer Office", MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        public void ApplicationPublishERD()
        {
            try
            {
                DialogResult result = MessageBox.Show(Translations.fenladex_not_yet_implemented, "Draritix Producer Office", MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Opens the autocomplete form without a modal loop. Show returns at once, so this handler
        /// ends while the form stays open.
        /// </summary>
        public void ApplicationDevelopAutocomplete()
        {
            try
            {
                AutoCompleteForm frm = new AutoCompleteForm();
                frm.Show();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Opens the translation workbench for the application: its texts in its own language, translated into the
        /// language of the user.
        /// </summary>
        public void ApplicationDevelopTranslationWorkbench(GlobalState owner, ExecutionOptions executionOptions, string applicationCode)
        {
            try
            {
                // A single equality condition on the application code selects the one application
                // record.
                var filter = new FilterObject();
                filter.Add(FenladexApplicationsVFields.Current.apn_code, CompareOperator.Equals, applicationCode, null, LogicalOperator.And, EquationOperation.None);

                // FetchSingle may give null when no application matches. The null-conditional
                // access below then passes a null source language instead of throwing.
                FenladexApplicationsVEntity application = DataContext.Current.FenladexApplicationsVFactory.FetchSingle(filter);

                // The workbench filter carries the application code, the application's own
                // language (source) and the current user's language (target), matching the summary
                // above.
                var workbenchFilter = new TranslationWorkbenchFilter(
                    applicationCode,
                    application?.lge_code,
                    DataContext.Current.ActionProcedures.GetCurrentUserLanguage(owner, executionOptions));

                // The repository source is built on the shared DataContext connection manager, so
                // the workbench reads through the same connection setup as the rest of the studio.
                var frm = new TranslationWorkbenchForm(owner, executionOptions, new TranslationWorkbenchRepositorySource(DataContext.Current.ConnectionManager), workbenchFilter);
                frm.Show();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        public void ApplicationDevelopBuild()
        {
            try
            {
                DialogResult result = MessageBox.Show(Translations.fenladex_not_yet_implemented, "Draritix Producer Office", MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        public void ApplicationDevelopBuildAll()
        {
            try
            {
                DialogResult result = MessageBox.Show(Translations.fenladex_not_yet_implemented, "Draritix Producer Office", MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        public void ApplicationDevelopWizards()
        {
            try
            {
                DialogResult result = MessageBox.Show(Translations.fenladex_not_yet_implemented, "Draritix Producer Office", MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        public void ApplicationDevelopQuerytool()
        {
            try
            {
                UtilityBase.Current.OpenQueryTool(true);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Compares the contents of the first two checked nodes, but only when at least two are
        /// checked and all of them hold the same entity type. With fewer than two checked it does
        /// nothing. This handler has no try/catch, so exceptions reach its caller.
        /// </summary>
        public void ApplicationVersionControlCompareContents()
        {
            if (checkedNodesList.Count >= 2)
            {
                bool sameType = true;
                // The loop below starts with this first node again. Comparing it with itself
                // always matches, so only the later nodes can set sameType to false.
                object sourceTag = ((DisplayCache)checkedNodesList[0].Tag).Tag;

                foreach (TreeNode tn in checkedNodesList)
                {
                    object currentTag = ((DisplayCache)tn.Tag).Tag;

                    if (sourceTag.GetType() == currentTag.GetType())
                    {
                        // For content groups, matching types are not enough: every checked group
                        // must also have the same hard-coded flag as the first. For example, one
                        // group with the flag set and one without counts as a mismatch.
                        if (sourceTag.GetType() == typeof(DataContentGroupsVEntity))
                        {
                            DataContentGroupsVEntity item = (DataContentGroupsVEntity)sourceTag;
                            if (item.viw_hard_coded_flag != ((DataContentGroupsVEntity)currentTag).viw_hard_coded_flag)
                            {
                                sameType = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        sameType = false;
                        break;
                    }
                }

                if (sameType)
                {
                    // The comparison title comes from the first checked node. When its display
                    // name is blank, the string form of its FetchTag is used instead.
                    string groupDisplayName = ((DisplayCache)checkedNodesList[0].Tag).NodeName;
                    if (string.IsNullOrWhiteSpace(groupDisplayName))
                    {
                        groupDisplayName = ((DisplayCache)checkedNodesList[0].Tag).FetchTag.ToString();
                    }

                    // Only the first two checked nodes are compared, even when more are checked
                    // and all match. Null dates compare the current contents.
                    UtilityBase.Current.ShowContentDifferences(
                        left: ((DisplayCache)checkedNodesList[0].Tag).Tag,
                        leftdate: null,
                        right: ((DisplayCache)checkedNodesList[1].Tag).Tag,
                        rightdate: null,
                        nodeName: groupDisplayName);
                }
                else
                {
                    // With more than two checked nodes that do not all match, the user is asked
                    // whether to clear the selection. Yes unchecks every node and empties the
                    // list, so the next comparison starts fresh.
                    if (checkedNodesList.Count > 2)
                    {
                        DialogResult result = this.ShowMessage(DataContext.Current.Translations.fenladex_select_nodes_of_same_type,
                            DataContext.Current.Translations.fenladex_select_multiple_objects_of_same_type,
                            null,
                            MessageBoxButtons.YesNo,
                            null,
                            MessageBoxIcon.Question);

                        if (result.Equals(DialogResult.Yes))
                        {
                            foreach (TreeNode currentNode in checkedNodesList)
                            {
                                currentNode.Checked = false;
                            }
                            checkedNodesList.Clear();
                        }
                    }
                    else
                    {
                        // With exactly two mismatched nodes, only an OK notice is shown, and both
                        // nodes stay checked.
                        DialogResult result = this.ShowMessage(DataContext.Current.Translations.fenladex_select_nodes_of_same_type,
                                DataContext.Current.Translations.fenladex_select_multiple_objects_of_same_type,
                                null,
                                MessageBoxButtons.OK,
                                null,
                                MessageBoxIcon.Question);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the form for choosing application versions to compare. It is shown without a modal
        /// loop, so this returns at once.
        /// </summary>
        public void ApplicationVersionControlCompareApplicationsContents()
        {
            try
            {
                var frm = new ApplicationVersionSelector();
                frm.Show();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Opens the patch loader window the same way, without a modal loop.
        /// </summary>
        public void ApplicationVersionControlLoadPatch()
        {
            try
            {
                var frm = new PatchLoaderWindow();
                frm.Show();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Opens the application merge form without a modal loop. Exceptions thrown while it is
        /// created or shown go to the shared handler.
        /// </summary>
        public void ApplicationVersionControlMergeCommand()
        {
            try
            {
                var frm = new ApplicationMergeForm();
                frm.Show();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Fills the SQL loader drop-down just before it opens, using the application of the
        /// selected node.
        /// </summary>
        private void sqlLoaderToolStripButton_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem sqlLoaderToolStripButtonLocal = (ToolStripMenuItem)sender;
                Studio.DisplayCache displayCache = (Studio.DisplayCache)this.treeView1.SelectedNode.Tag;

                // A direct cast: if the selected node is not an application, this throws, the
                // catch reports it, and the drop-down keeps its previous items.
                FenladexApplicationsVEntity item = (FenladexApplicationsVEntity)displayCache.Tag;
                // The drop-down items are rebuilt on each opening, so each item's Tag keeps the
                // application that is selected now.
                sqlLoaderToolStripButtonLocal.DropDownItems.Clear();
                {
                    // Four items are added in order: metadata, seed, translations and all. They
                    // share one icon and one click handler and differ only by the export type
                    // stored with the application in their Tag.
                    int error = sqlLoaderToolStripButtonLocal.DropDownItems.Add(new System.Windows.Forms.ToolStripMenuItem(
                        DataContext.Current.Translations.fenladex_metadata,
                        Draritix.Producer.Windows.Forms.Properties.Resources.sql_loader_32,
                        new System.EventHandler(this.sqlLoaderItem_Click))
                    {
                        Tag = new KeyValuePair<RepositoryExportType, FenladexApplicationsVEntity>(RepositoryExportType.Metadata, item)
                    });
                    int columnsCount = sqlLoaderToolStripButtonLocal.DropDownItems.Add(new System.Windows.Forms.ToolStripMenuItem(
                        DataContext.Current.Translations.fenladex_seed,
                        Draritix.Producer.Windows.Forms.Properties.Resources.sql_loader_32,
                        new System.EventHandler(this.sqlLoaderItem_Click))
                    {
                        Tag = new KeyValuePair<RepositoryExportType, FenladexApplicationsVEntity>(RepositoryExportType.Seed, item)
                    });
                    int viewsCount = sqlLoaderToolStripButtonLocal.DropDownItems.Add(new System.Windows.Forms.ToolStripMenuItem(
                        DataContext.Current.Translations.fenladex_translations,
                        Draritix.Producer.Windows.Forms.Properties.Resources.sql_loader_32,
                        new System.EventHandler(this.sqlLoaderItem_Click))
                    {
                        Tag = new KeyValuePair<RepositoryExportType, FenladexApplicationsVEntity>(RepositoryExportType.Translations, item)
                    });
                    int men = sqlLoaderToolStripButtonLocal.DropDownItems.Add(new System.Windows.Forms.ToolStripMenuItem(
                        DataContext.Current.Translations.fenladex_all,
                        Draritix.Producer.Windows.Forms.Properties.Resources.sql_loader_32,
                        new System.EventHandler(this.sqlLoaderItem_Click))
                    {
                        Tag = new KeyValuePair<RepositoryExportType, FenladexApplicationsVEntity>(RepositoryExportType.All, item)
                    });
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Turns a drop-down item click into a SQL loader run, using the export type and
        /// application that were stored in the item when the menu opened.
        /// </summary>
        private void sqlLoaderItem_Click(object sender, EventArgs e)
        {
            try
            {
                var sqlLoaderSource = (ToolStripMenuItem)sender;
                // An unboxing cast, so it assumes the Tag was set by the drop-down builder above.
                // Any other Tag throws here, and the catch reports it.
                KeyValuePair<RepositoryExportType, FenladexApplicationsVEntity> item = (KeyValuePair<RepositoryExportType, FenladexApplicationsVEntity>)sqlLoaderSource.Tag;

                // Searches for the IStudioForm from this control, the search beginning at the
                // control itself. The run is then delegated to that form, not to this control's
                // own SqlLoaderExecute, which the direct commands above call.
                IStudioForm frm = UtilityBase.Current.FindParentOrSelf<IStudioForm>(this);
                frm.SqlLoaderExecute(item.Value, item.Key);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.
                    HandleUnexpectedException(ex);
            }
        }
    }
}
