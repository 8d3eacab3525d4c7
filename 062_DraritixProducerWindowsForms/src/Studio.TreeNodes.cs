/*
 * Builds and maintains the Studio's navigation tree and exports a selected glossary to a TBX file.
 * Each node carries a DisplayCache that holds its entity, collection or string tag together with
 * the user's view and edit rights. Entity and collection caches are also registered in
 * displayCacheDictionary, keyed by the entity or collection itself. GetApplicationNodes fetches
 * the applications and builds one node per application, with folder nodes under it that are each
 * gated by a privilege and start with a single loading placeholder child. Node names are built as
 * the parent's name plus "/" plus a key. RefreshContents deactivates the open document page and
 * reloads the tree through LoadTree.
 */
using Draritix.Producer.Windows.Forms.Forms;
using Draritix.Producer.Windows.Forms.Lists;
using Draritix.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The main window for the Studio.
    /// </summary>
    public partial class Studio : Control, IDocumentManager
    {
        #region Context Menu Strip Handlers


        /// <summary>
        /// Export glossary to TBX standard file.
        /// </summary>
        private void glossaryExportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Any exception, including one from the cast, the data layer or the file write, goes
            // to the shared unexpected-exception handler and does not leave the click handler.
            try
            {
                string glossaryTbx;

                string exportFilename = "";

                // A node built by CreateNode or LoadNode carries a DisplayCache whose Tag holds
                // the entity, collection or string tag behind the node; a node with no Tag gives a
                // null cache here and the next line throws into the catch.
                var displayCache = (DisplayCache)treeView1.SelectedNode.Tag;

                // Only a glossary entity starts an export; a collection node, folder node or any
                // other selection shows the stop message instead.
                if (displayCache.Tag is FenladexGlossariesVEntity)
                {
                    FenladexGlossariesVEntity glossary = (FenladexGlossariesVEntity)displayCache.Tag;

                    SaveFileDialog FileOpenDialog = new SaveFileDialog();
                    FileOpenDialog.Title = "Glossary Export Filename (TBX)";
                    FileOpenDialog.Filter = "TBX Files|*.tbx|All Files|*.*";

                    // The suggested file name is the glossary label plus ".tbx", passed through
                    // GetNormalizedFileName; for example, the label "Main" becomes "Main.tbx"
                    // before normalization.
                    exportFilename = (glossary.gsy_label + ".tbx");
                    FileOpenDialog.FileName = UtilityBase.Current.GetNormalizedFileName(exportFilename);

                    // Cancelling the dialog ends the handler quietly, without calling the export.
                    if (FileOpenDialog.ShowDialog() == DialogResult.OK)
                    {
                        exportFilename = FileOpenDialog.FileName;

                        Trace.WriteLine(string.Format("Exporting glossary {0}...", glossary.gsy_label));

                        // The data layer builds the whole TBX text from the application code and
                        // the glossary code, so no file is written until that call has returned.
                        glossaryTbx = DataContext.Current.ActionProcedures.GlossaryExportTbx(glossary.apn_code, glossary.gsy_code);

                        Trace.WriteLine(string.Format("Exported glossary {0}.", glossary.gsy_label));

                        // WriteAllText creates the file or replaces an existing one at the chosen
                        // path and writes it as UTF-8.
                        File.WriteAllText(exportFilename, glossaryTbx);

                        Trace.WriteLine(string.Format("Saved glossary {0}.", glossary.gsy_label));
                    }
                }
                else
                {
                    // The box offers only OK, so the returned result carries no choice.
                    var dialogResult = MessageBox.Show("You have to select a glossary to export.", UtilityBase.Current.ApplicationName + " Critical", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Binds data to the form.
        /// </summary>
        private void Bind()
        {
        }


        /// <summary>
        /// Creates new tree nodes.
        /// </summary>
        /// <param name="text">The text that is displayed for this entity.</param>
        /// <param name="function">The function to check privileges for.</param>
        /// <param name="tag">The tag to tag the created node with.</param>
        /// <param name="namePrefix">Tag name prefix to bundle nodes of similar type from different sources.</param>
        /// <param name="imageIndex">Index of the image to display when this node is collapsed.</param>
        /// <param name="selectedImageIndex">Index of the image to display when this node is expanded.</param>
        /// <returns>A new tree node.</returns>
        private TreeNode CreateNode(string text, string function, Object tag, string namePrefix, int imageIndex, int selectedImageIndex)
        {
            // On any exception the handler is called and the method returns null instead of a
            // node.
            try
            {
                // The tag is passed as both constructor arguments, whereas LoadNode passes a
                // collection together with a separate fetch tag.
                DisplayCache displayCache = new DisplayCache(tag, tag);
                // NodeName is the tag's string form, so a null tag throws here and lands in the
                // catch.
                displayCache.NodeName = tag.ToString();

                bool editAllowed = false;
                // IsUserPrivileged returns the view right and sets the edit right through the out
                // parameter, so both are checked against the same function.
                displayCache.ViewAllowed = UtilityBase.Current.IsUserPrivileged(function, out editAllowed);
                displayCache.EditAllowed = editAllowed;

                // String tags, such as the folder markers from Constants.ContextMenuTags, are not
                // registered; only entities and other objects are stored, keyed by the object
                // itself.
                if (!(tag is string))
                {
                    displayCacheDictionary.AddSafe(tag, displayCache);
                }

                TreeNode node = new TreeNode(text, imageIndex, selectedImageIndex);
                // The name extends the prefix like a path: with prefix "root", an entity whose PK
                // prints as 7 gives "root/7", and a string tag "codes" under that node gives
                // "root/7/codes".
                if (tag is string)
                {
                    node.Name = namePrefix + "/" + (string)tag;
                }
                else if (tag is EntityBase)
                {
                    // A tag that is neither a string nor an EntityBase leaves Name at the TreeNode
                    // default of an empty string.
                    node.Name = namePrefix + "/" + ((EntityBase)tag).PK.ToString();
                }

                node.Tag = displayCache;

                return node;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }

            return null;
        }

        /// <summary>
        /// The roots' form, with their small and large images: the tree's image list takes the small one under the root's
        /// tag, as it takes the images of URLs, and the node shows it collapsed and expanded (a tree node has one size).
        /// </summary>
        private TreeNode CreateNode(string text, string function, Object tag, string namePrefix, System.Drawing.Image smallImage, System.Drawing.Image largeImage)
        {
            // The tag's string form is the image key, so nodes whose tags print the same share one
            // image, and the first image added under a key is the one that stays.
            string key = tag.ToString();

            if (!imageList1.Images.ContainsKey(key))
            {
                imageList1.Images.Add(key, smallImage);
            }

            // The same index is used for both the collapsed and the selected image, so the node
            // looks the same in either state.
            return CreateNode(text, function, tag, namePrefix, imageList1.Images.IndexOfKey(key), imageList1.Images.IndexOfKey(key));
        }

        /// <summary>
        /// Exports the application's repository part for SQL*Loader, as the application's entity information does.
        /// </summary>
        internal void SqlLoaderExecute(FenladexApplicationsVEntity application, RepositoryExportType exportType)
        {
            // One owner, made from the class and method names, is passed both to build the
            // execution options and to the export call.
            var owner = Draritix.Basics.GlobalState.ForAuto(nameof(Studio), nameof(SqlLoaderExecute));

            FenladexApplicationsVEntityInformation.SqlLoaderExecute(owner, ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, nameof(SqlLoaderExecute)), application, exportType);
        }

        /// <summary>
        /// Load a node with an entity collection.
        /// </summary>
        /// <param name="node">Node to assign everything to.</param>
        /// <param name="function">Function with which to check access rights.</param>
        /// <param name="name">The displayed name of this collection type.</param>
        /// <param name="collection">The collection to assign to this node.</param>
        /// <param name="fetchTag">The fetch tag to associate with this node.</param>
        /// <param name="list">The child nodes to assign to this node.</param>
        /// <param name="technicalName">The technical name of the object to display.</param>
        private void LoadNode(TreeNode node, string function, string name, IEntityCollection collection, object fetchTag, List<TreeNode> list, string technicalName)
        {
            // If an exception occurs, the handler is called and the node keeps whatever was
            // already assigned before the failure.
            try
            {
                // The collection is the displayed object, and fetchTag is kept separately
                // alongside it.
                DisplayCache displayCache = new DisplayCache(collection, fetchTag);

                // Any earlier entry for the same collection is removed first, so the dictionary
                // entry always points at the newest DisplayCache for it.
                if (displayCacheDictionary.ContainsKey(collection)) { bool removalSucessful = displayCacheDictionary.Remove(collection); };
                displayCacheDictionary.AddSafe(collection, displayCache);
                // NodeName takes the technical name; the displayed text comes from name below.
                displayCache.NodeName = technicalName;

                bool editAllowed = false;
                displayCache.ViewAllowed = UtilityBase.Current.IsUserPrivileged(function, out editAllowed);
                displayCache.EditAllowed = editAllowed;

                // The RecordCountText resource receives the display name as argument 0 and the
                // collection's Count as argument 1; for example, "Codes" and 12 items fill those
                // two slots.
                node.Text = string.Format(Resources.RecordCountText, name, collection.Count);
                node.Tag = displayCache;


                // The children are appended after any nodes already present, so a loading
                // placeholder stays unless the caller removed it beforehand.
                node.Nodes.AddRange(list.ToArray());
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Gets the parent of <paramref name="node" /> as object of type <typeparamref name="T" />.
        /// </summary>
        /// <typeparam name="T">The type to convert the parent to.</typeparam>
        /// <param name="node">The node for which the parent is to be obtained.</param>
        /// <returns>The parent as object or null if unable to obtain or convert.</returns>
        private T GetParentNodeAs<T>(TreeNode node) where T : class
        {
            // Null comes back when the node or its parent is null, when the parent's Tag is not a
            // DisplayCache, or when the cached Tag is not a T; for a folder node under an
            // application, GetParentNodeAs<FenladexApplicationsVEntity> returns that application.
            try
            {
                if (node != null)
                {
                    if (node.Parent != null)
                    {
                        if (node.Parent.Tag is DisplayCache)
                        {
                            DisplayCache displayCache = (DisplayCache)node.Parent.Tag;
                            // The preceding "is" check already rules out null, so this test always
                            // passes.
                            if (displayCache != null)
                            {
                                return displayCache.Tag as T;
                            }
                        }
                    }
                }

                return default(T);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }

            return default(T);
        }

        /// <summary>
        /// Refreshes the contents using a reload of the underlying data.
        /// </summary>
        private void RefreshContents(TreeNode node)
        {
            try
            {
                bool forceRefresh = true;

                // The reload runs only when HandledUnsavedChanges, called with forceRefresh set to
                // true, returns true; otherwise the page and the tree are left as they are.
                if (HandledUnsavedChanges(forceRefresh))
                {
                    // Deactivate old page.
                    if (contentPanel.Controls.Count > 0)
                    {
                        // Only the first control in contentPanel is deactivated, and only if it
                        // implements IDocument; the tree is reloaded even when Deactivate returns
                        // false.
                        if (contentPanel.Controls[0] is IDocument)
                        {
                            bool deactivateSuccess = ((IDocument)contentPanel.Controls[0]).Deactivate();
                        }
                    }

                    LoadTree(node, true);
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Get child nodes for top level (applications) node.
        /// </summary>
        /// <param name="applicationsNode">Applications node.</param>
        /// <param name="applications">Collection of applications.</param>
        /// <returns>List of nodes to be added to the tree.</returns>
        private List<TreeNode> GetApplicationNodes(TreeNode applicationsNode, out FenladexApplicationsVCollection applications)
        {
            // The out value is cleared first, so after an exception the caller gets a null
            // collection as well as a null list.
            applications = null;

            try
            {
                FilterObject filterApplications = new FilterObject();

                // Add key fields.
                filterApplications.SelectFields = filterApplications.SelectFields.Append(
                    FenladexApplicationsVFields.Current.apn_label
                ).Concat(ApplicationList.GetDefaultFieldsS()).ToList();

                // Sorting by apn_code orders the application nodes by code, whatever their labels
                // are.
                filterApplications.AddSort(FenladexApplicationsVFields.Current.apn_code);

                // The fetch runs before the privilege check, so the out collection is filled even
                // when the returned list stays empty.
                applications = DataContext.Current.FenladexApplicationsVFactory.FetchMulti(filterApplications);

                List<TreeNode> list = new List<TreeNode>();

                // Without ApplicationsView the result is an empty list, not null.
                if (UtilityBase.Current.IsUserPrivileged(Constants.Functions.ApplicationsView))
                {
                    foreach (FenladexApplicationsVEntity application in applications)
                    {
                        // Application nodes take the applications node's name as prefix, giving
                        // names of the form "<applications node name>/<PK>" that the folder names
                        // below extend.
                        TreeNode applicationNode = CreateNode(application.apn_label, Constants.Functions.ApplicationsView, application, applicationsNode.Name, Resources.ApplicationImageIndex, Resources.ApplicationImageSelectIndex);

                        // Each folder is added only when its own view function is granted, and its
                        // node stores that function's view and edit rights.
                        if (UtilityBase.Current.IsUserPrivileged(Constants.Functions.GlossariesView))
                        {
                            // The folder's tag is a string constant, so it gets no entry in
                            // displayCacheDictionary and its name is the application node's name
                            // plus "/" plus that constant.
                            TreeNode glossariesNode = CreateNode(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_glossaries, Constants.Functions.GlossariesView, Constants.ContextMenuTags.Glossaries, applicationNode.Name, Resources.FolderImageIndex, Resources.FolderImageSelectIndex);

                            // The folder gets one child showing the loading text, so the tree
                            // shows it as expandable before its real contents are fetched.
                            TreeNode dummyNode = glossariesNode.Nodes.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading);

                            int glossariesNodeIndex = applicationNode.Nodes.Add(glossariesNode);
                        }

                        if (UtilityBase.Current.IsUserPrivileged(Constants.Functions.CodesView))
                        {
                            TreeNode codesNode = CreateNode(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_codes, Constants.Functions.CodesView, Constants.ContextMenuTags.Codes, applicationNode.Name, Resources.FolderImageIndex, Resources.FolderImageSelectIndex);

                            TreeNode dummyNode = codesNode.Nodes.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading);

                            int codesNodeIndex = applicationNode.Nodes.Add(codesNode);
                        }

                        if (UtilityBase.Current.IsUserPrivileged(Constants.Functions.LanguagesView))
                        {
                            TreeNode languagesNode = CreateNode(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_languages, Constants.Functions.LanguagesView, Constants.ContextMenuTags.Languages, applicationNode.Name, Resources.FolderImageIndex, Resources.FolderImageSelectIndex);

                            TreeNode dummyNode = languagesNode.Nodes.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading);

                            int languagesNodeIndex = applicationNode.Nodes.Add(languagesNode);
                        }

                        if (UtilityBase.Current.IsUserPrivileged(Constants.Functions.DataObjectsView))
                        {
                            TreeNode dataObjectsNode = CreateNode(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_data_objects, Constants.Functions.DataObjectsView, Constants.ContextMenuTags.DataObjects, applicationNode.Name, Resources.FolderImageIndex, Resources.FolderImageSelectIndex);

                            TreeNode dummyNode = dataObjectsNode.Nodes.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading);

                            int dataObjectsNodeIndex = applicationNode.Nodes.Add(dataObjectsNode);
                        }

                        if (UtilityBase.Current.IsUserPrivileged(Constants.Functions.BusinessObjectsView))
                        {
                            TreeNode businessObjectsNode = CreateNode(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_business_objects, Constants.Functions.BusinessObjectsView, Constants.ContextMenuTags.BusObjects, applicationNode.Name, Resources.FolderImageIndex, Resources.FolderImageSelectIndex);

                            TreeNode dummyNode = businessObjectsNode.Nodes.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading);

                            int businessObjectsNodeIndex = applicationNode.Nodes.Add(businessObjectsNode);
                        }

                        // The reporting objects folder checks and stores BusinessObjectsView
                        // rights, so it appears or is hidden together with the business objects
                        // folder.
                        if (UtilityBase.Current.IsUserPrivileged(Constants.Functions.BusinessObjectsView))
                        {
                            TreeNode reportingObjectsNode = CreateNode(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_reporting_objects, Constants.Functions.BusinessObjectsView, Constants.ContextMenuTags.ReportingObjects, applicationNode.Name, Resources.FolderImageIndex, Resources.FolderImageSelectIndex);

                            TreeNode dummyNode = reportingObjectsNode.Nodes.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading);

                            int reportingObjectsNodeIndex = applicationNode.Nodes.Add(reportingObjectsNode);
                        }

                        if (UtilityBase.Current.IsUserPrivileged(Constants.Functions.ModulesView))
                        {
                            TreeNode modulesNode = CreateNode(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_modules, Constants.Functions.ModulesView, Constants.ContextMenuTags.Modules, applicationNode.Name, Resources.FolderImageIndex, Resources.FolderImageSelectIndex);

                            TreeNode dummyNode = modulesNode.Nodes.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading);

                            int modulesNodeIndex = applicationNode.Nodes.Add(modulesNode);
                        }

                        if (UtilityBase.Current.IsUserPrivileged(Constants.Functions.ApplicationUsersView))
                        {
                            TreeNode applicationUsersNode = CreateNode(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_application_users, Constants.Functions.ApplicationUsersView, Constants.ContextMenuTags.ApplicationUsers, applicationNode.Name, Resources.FolderImageIndex, Resources.FolderImageSelectIndex);

                            TreeNode dummyNode = applicationUsersNode.Nodes.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading);

                            int applicationUsersNodeIndex = applicationNode.Nodes.Add(applicationUsersNode);
                        }

                        // The application node is listed after all of its folders have been added,
                        // in a fixed order: glossaries, codes, languages, data objects, business
                        // objects, reporting objects, modules and application users.
                        list.Add(applicationNode);
                    }
                }

                return list;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }

            return null;
        }

        /// <summary>
        /// Adds selfield to the select fields when not already included.
        /// </summary>
        /// <param name="selectFields">Al ready selected fields.</param>
        /// <param name="field">Field to be selected.</param>
        private void AddSelectField(List<EntityField> selectFields, EntityField field)
        {
            // The search is linear and uses Equals, so a field that compares equal to one already
            // in the list is not added a second time.
            bool fieldFound = false;
            foreach (EntityField selectField in selectFields)
            {
                if (selectField.Equals(field))
                {
                    fieldFound = true;
                    break;
                }
            }

            if (!fieldFound)
            {
                // The caller's list is changed in place, with the new field appended at its end.
                selectFields.Add(field);
            }
        }

        #endregion
    }
}
