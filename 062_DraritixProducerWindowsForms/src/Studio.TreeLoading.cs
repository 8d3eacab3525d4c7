/*
 * Fills the studio's tree view lazily and keeps the list, property grid, tree selection and status
 * bar in step. WorkProcedureTree runs when a node is opened. It treats a node whose only child
 * lacks a DisplayCache tag as not yet loaded. It then builds either the application nodes or, for
 * a folder tag found in ApplicationFolders, that folder's records through SetEntityNodes.
 * SetEntityNodes fetches the entities with a FilterObject, or reuses a given collection, and
 * creates up to 1000 child nodes per call, each with a loading placeholder. It then passes them to
 * LoadNode. SetCollectionControls binds a list and property grid to a collection and subscribes
 * List_SelectionChanged, which keeps the tree node, property grid and audit labels on the selected
 * row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Studio
    /// </summary>
    public partial class Studio : Control, IDocumentManager
    {
        #region private object

        #region SetEntityNodes

        /// <summary>
        /// Builds the child nodes of node from a collection. The collection is fetched here when
        /// parentCollection is null; otherwise parentCollection is used as given and the filter,
        /// sort and list arguments play no part. The list is only read for its default fields and
        /// is disposed before the fetch. Each call adds the next page of at most 1000 nodes after
        /// the ones node already has. Any exception is reported through HandleUnexpectedException
        /// and not rethrown.
        /// </summary>
        private void SetEntityNodes(TreeNode node, IEntity parent, SortExpression[] collectionSorts, CollectionFilter[] collectionFilterStrings, string translation1, EntityField displayField, IFactory factory, string function, EntityFieldCollection fields, IListBase list, int enumUnSel, int enumSel, object tag, EntityField dynamic_icon_field = null, Delegate layoutMethod = null, IEntityCollection parentCollection = null)
        {
            try
            {
                IEntityCollection collection;

                if (parentCollection == null)
                {
                    FilterObject f = new FilterObject();
                    // The select list starts from the list's default columns; the display field,
                    // audit fields and filter fields are added to it so the fetched rows carry
                    // every value read below.
                    f.SelectFields = list.GetDefaultFields().ConvertAll<EntityField>(column => column);

                    //map fields
                    if (displayField != null)
                        AddSelectField(f.SelectFields, displayField);

                    // The audit fields are requested only when the factory defines a
                    // last-updated-by field, matching the check SetAuditUpdate is reached through.
                    if (factory.EntityFields.AuditLastUpdatedBy != null)
                    {
                        AddSelectField(f.SelectFields, factory.EntityFields.AuditLastUpdatedBy);
                        AddSelectField(f.SelectFields, factory.EntityFields.AuditDateLastUpdated);
                    }

                    ((Control)list).Dispose();

                    if (collectionFilterStrings != null)
                        for (int i = 0; i < collectionFilterStrings.Length; i += 1)
                        {
                            if (collectionFilterStrings[i] != null)
                            {
                                AddSelectField(f.SelectFields, collectionFilterStrings[i].Right);
                                // A filter's fixed Value is used unless there is a parent and the
                                // filter names a Left field, in which case the parent's value of
                                // that field is used. For example, Left as the application's key
                                // and Right as the record's application key keep only the opened
                                // application's records. A null value adds no condition, so that
                                // filter is dropped rather than matching nulls.
                                object foo = collectionFilterStrings[i].Value;

                                if (parent != null)
                                {
                                    if (collectionFilterStrings[i].Left != null)
                                    {
                                        EntityField f1 = collectionFilterStrings[i].Left;
                                        foo = parent.GetField(f1);
                                    }
                                }
                                if (foo != null)
                                {
                                    Filter filter = f.Add(collectionFilterStrings[i].Right, CompareOperator.Equals, foo, null, LogicalOperator.And, EquationOperation.None);
                                }
                            }
                        }

                    foreach (KeyValuePair<EntityField, SortDirection> sort in f.SortExpressions)
                    {
                        AddSelectField(f.SelectFields, sort.Key);
                    }

                    //map sort
                    if (collectionSorts != null)
                        for (int i = 0; i < collectionSorts.Length; i += 1)
                        {
                            // Explicit sorts take precedence. Only when collectionSorts is null
                            // does the display field become the sort, and with neither set no sort
                            // is added.
                            f.AddSort(collectionSorts[i].Field, collectionSorts[i].SortDirection);
                        }
                    else if (displayField != null) f.AddSort(displayField);

                    collection = factory.FetchMulti(f);
                }
                else
                {
                    // A supplied collection is used without fetching, so it must already hold the
                    // rows to show.
                    collection = parentCollection;
                }

                List<TreeNode> nodelist = new List<TreeNode>();

                 // BeginUpdate and EndUpdate enclose the whole load. EndUpdate runs in a finally
                 // block, so the tree repaints again even after an exception.
                 treeView1.BeginUpdate();
                 try
                 {

                // Without the privilege no entity nodes are created, but LoadNode below still runs
                // with an empty or show-more-free list.
                if (UtilityBase.Current.IsUserPrivileged(function))
                {
                    // Paging works off the nodes node already holds. For example, with 2500 rows
                    // and 1000 existing children, start is 1000 and count is min(1500, 1000) =
                    // 1000, so rows 1000 to 1999 are added. When start is at or past the row
                    // count, nothing is added.
                    int count = Math.Min(collection.Count, 1000);

                    int start = Math.Max(0, node.Nodes.Count);

                    if (start > 0)
                    {
                        if (start < collection.Count)
                        {
                            count = Math.Min(collection.Count - start, 1000);
                        }
                        else
                        {
                            count = 0;
                        }
                    }

                    for (int i = start; i < start+count; i += 1)
                    {
                        string text;
                        // Without a display field every node gets the same text, translation1.
                        if (displayField != null)
                            text = collection[i].GetField(displayField).ToString();
                        else
                            text = translation1;

                        TreeNode next = null;
                        // A record's own icon is used only when its icon field holds a URL that
                        // yields an image. The image is stored in imageList1 under its URL, so
                        // records sharing a URL share one entry, and its index serves for both the
                        // selected and unselected states.
                        if (dynamic_icon_field != null)
                        {
                            if (collection[i].GetField(dynamic_icon_field)!=null)
                            {
                                string url = collection[i].GetField(dynamic_icon_field).ToString();
                                Image img = UtilityBase.Current.GetImageFromUrl(url);
                                if (img != null)
                                {
                                    if (!imageList1.Images.ContainsKey(url))
                                    {
                                        imageList1.Images.Add(url, UtilityBase.Current.GetImageFromUrl(url));
                                    }

                                    next = CreateNode(text, function, collection[i], node.Name, imageList1.Images.IndexOfKey(url), imageList1.Images.IndexOfKey(url));
                                }
                            }
                        }

                        // Records without a usable icon fall back to the fixed image indexes
                        // passed in.
                        if (next == null) next = CreateNode(text, function, collection[i], node.Name, enumUnSel, enumSel);

                        if (layoutMethod != null)
                        {
                            // The layout delegate is called through Control.Invoke with the entity
                            // and its new node, so it runs on the control's thread; its return
                            // value is ignored.
                            object obj = this.Invoke(layoutMethod, new object[] { collection[i], next });
                        }

                        // The placeholder child makes the node expandable. Its Tag is null, so
                        // WorkProcedureTree sees the node as not yet loaded until it is opened.
                        TreeNode loadingNode = next.Nodes.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading);
                        nodelist.Add(next);
                    }

                    // A show-more node is appended when the collection reports more rows than were
                    // fetched. Its Tag is a plain string, not a DisplayCache, so WorkProcedureTree
                    // ignores it.
                    if (collection.Count > collection.FetchedRowsCount)
                    {
                        TreeNode more = new TreeNode(DataContext.Current.Translations.fenladex_click_to_show_more);
                        more.Tag = "fenladex_studio.event.showmore";
                        nodelist.Add(more);
                    }
                        
                }


                // LoadNode runs inside the BeginUpdate block, so the whole page appears in one
                // repaint.
                LoadNode(node, function, translation1, collection, tag, nodelist, tag.ToString());

               
                 }
                 finally
                 {
                     treeView1.EndUpdate();
                 }
            }
            catch (Exception ex)
            {
                // The returned flag is not used. A node cleared by WorkProcedureTree before this
                // call stays empty after a failure.
                bool flag = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }

        #endregion

        #region Layout class assignment methods

        #region LoadContents

        /// <summary>
        /// Runs WorkProcedureContents so that its exceptions are reported instead of reaching the
        /// event caller.
        /// </summary>
        private void LoadContents(TreeNode node)
        {
            try
            {
                WorkProcedureContents(node);
            }
            catch (Exception ex)
            {
                bool flag = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }

        #endregion

        #region LoadTree

        /// <summary>
        /// Shows the loading text in the status bar and suspends layout while WorkProcedureTree
        /// rebuilds the node's children.
        /// </summary>
        private void LoadTree(TreeNode node, bool forceReload)
        {
            try
            {
                toolStripStatusLabel1.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading;
               
                this.SuspendLayout();

                WorkProcedureTree(node, forceReload);

                // Passing true performs the layout held back since SuspendLayout at once; the
                // status text is then cleared.
                this.ResumeLayout(true);

                toolStripStatusLabel1.Text = string.Empty;
            }
            catch (Exception ex)
            {
                bool flag = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }

        #endregion

        #endregion

        #region Selection

        #region List_SelectionChanged

        /// <summary>
        /// Handles a row change in a collection list. The sender's parent is taken as the
        /// IListBase, and the first control of the secondary panel as the property grid.
        /// </summary>
        private void List_SelectionChanged(object sender, AfterSelectChangeEventArgs e)
        {
            try
            {
                this.SuspendLayout();
                
                UltraGrid grid = (UltraGrid)sender;
                if (grid.ActiveRow != null)
                {
                    IListBase list = (IListBase)grid.Parent;
                    IPropertyGridBase grid2 = (IPropertyGridBase)secundaryContentPanel.Controls[0];
                    
                    //locate object in viewtree and set a ref inside the secondary layout
                    TreeNode[] ezn = treeView1.Nodes.Find(ConstructSearchName(list.SelectedRow), true);
                    // Nodes.Find returns an empty array when nothing matches, so the length check
                    // decides whether a node is linked. The grid and the node's cache then point
                    // at each other, and the tree follows the list's selection.
                    if (ezn != null && ezn.Length > 0 && ezn[0] != null)
                    {
                        ((Control)grid2).Tag = ezn[0];
                        ((DisplayCache)ezn[0].Tag).SecundaryContentControl = (Control)grid2;
                        treeView1.SelectedNode = ezn[0];
                    }

                    // With several rows selected, the grid compares them and the result and rows
                    // are kept in CellDefinition and ComparedEntities; with one row the grid just
                    // shows it.
                    if (list.SelectedRows.Count > 1)
                    {
                        CellDefinition = (PropertyCategoryDefinition)grid2.CompareEntities(list.SelectedRows);
                        ComparedEntities = list.SelectedRows;
                    }
                    else
                    {
                        grid2.SetDataSource(list.SelectedRow);
                    }


                    // The audit labels are refreshed only when the selected row has a
                    // last-updated-by value, so rows without one leave the previous text in place.
                    if (list.SelectedRow.GetField(list.SelectedRow.Factory.EntityFields.AuditLastUpdatedBy) != null)
                    {
                        SetAuditUpdate(list.SelectedRow);
                    }
                }
                this.ResumeLayout(true);

            }
            catch (Exception ex)
            {
                bool flag = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }

        #endregion

        #endregion

        #region SetCollectionControls

        /// <summary>
        /// Writes the entity's audit values to the two status labels. Each label is emptied when
        /// the factory has no such field. For example, a missing date still shows "Changed: " with
        /// nothing after it.
        /// </summary>
        private void SetAuditUpdate(IEntity entity)
        {
            EntityField auditUpdate = entity.Factory.EntityFields.AuditLastUpdatedBy;
            if (auditUpdate != null)
            {
                toolStripStatusLabelSCP1.Text = entity.GetField<string>(auditUpdate);
            }
            else
            {
                toolStripStatusLabelSCP1.Text = string.Empty;
            }
            auditUpdate = entity.Factory.EntityFields.AuditDateLastUpdated;
            if (auditUpdate != null)
            {
                toolStripStatusLabelSCP2.Text = string.Format("Changed: {0}", entity.GetField<DateTime?>(auditUpdate));
            }
            else
            {
                toolStripStatusLabelSCP2.Text = string.Empty;
            }
        }

        /// <summary>
        /// Sets up list and property grid for a collection node and returns them through the out
        /// parameters. With a parentEntity the list is bound to it instead of the collection. The
        /// list is always returned; the property grid only when details are privileged and the list
        /// has rows, and otherwise it is disposed and the second out parameter is null.
        /// </summary>
        private void SetCollectionControls(TreeNode collectionNode, out Control contentControl, out Control secundaryContentControl, IEntityCollection collection, IListBase list, IPropertyGridBase grid, bool priviledgeDetails, IEntity parentEntity = null)
        {
            //// disable/enable funtionality on listlevel
            bool er;

            list.EnableAdd = list.EnableEdit = list.EnableDelete = er = true;
            list.DisableAutoSave = false;

            ((Control)list).Dock = DockStyle.Fill;

            if (parentEntity != null)
            {
                list.SetDataSource(parentEntity, null);
            }
            else
            {
                list.SetDataSource(collection);
            }

            contentControl = (Control)list;
            list.Activate();
            list.RefreshContent();

            // Each call that has the detail privilege adds one more AfterSelectChange subscription
            // on the list's grid.
            if (priviledgeDetails) list.UltraGrid.AfterSelectChange += new AfterSelectChangeEventHandler(List_SelectionChanged);

            secundaryContentControl = null;

            // The property grid needs at least one row to show; without rows or without the
            // privilege it is disposed below.
            if (list.RowCount > 0 && priviledgeDetails != false)
            {
                ((Control)grid).Dock = DockStyle.Fill;
                grid.PropertyValueChanged += new PropertyValueChangedEventHandler(grid_PropertyValueChanged);
                grid.SetDataSource(list.SelectedRow);

                secundaryContentControl = (Control)grid;
                grid.RefreshContent();

                if (list.SelectedRow != null)
                {
                    if (list.SelectedRow.GetField(list.SelectedRow.Factory.EntityFields.AuditLastUpdatedBy) != null)
                    {
                        SetAuditUpdate(list.SelectedRow);
                    }
                }

                // Finds the child tree node of the selected row and links it to the grid as
                // List_SelectionChanged does. The first match stops the search.
                foreach (TreeNode node in collectionNode.Nodes)
                {
                    DisplayCache cache = (DisplayCache)node.Tag;
                    if (cache != null && cache.Tag as IEntity != null)
                    {
                        IEntity selectedEntity = cache.Tag as IEntity;
                        if (list.SelectedRow != null)
                        {
                            // Keys are compared as text, so a key stored as 42 in one entity and
                            // as "42" in another still matches.
                            if (selectedEntity.GetField(selectedEntity.Factory.EntityFields.PK).ToString().Equals(list.SelectedRow.GetField(list.SelectedRow.Factory.EntityFields.PK).ToString()))
                            {
                                secundaryContentControl.Tag = node;
                                ((DisplayCache)node.Tag).SecundaryContentControl = secundaryContentControl;
                                treeView1.SelectedNode = node;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                //remove empty grid
                ((Control)grid).Dispose();
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// The folders of an application: the collection each lists (its settings), the function that lets the user
        /// see it, and the images of its records.
        /// </summary>
        private static readonly Dictionary<string, (string CollectionType, string Function, int Unselected, int Selected)> ApplicationFolders =
            new Dictionary<string, (string, string, int, int)>
            {
                { Constants.ContextMenuTags.Glossaries, ("Tree_APN_GSY", Constants.Functions.GlossariesView, GLOSSARY_UNSELECTED, GLOSSARY_SELECTED) },
                { Constants.ContextMenuTags.Codes, ("Tree_APN_CDE", Constants.Functions.CodesView, CODE_UNSELECTED, CODE_SELECTED) },
                { Constants.ContextMenuTags.Languages, ("Tree_APN_ALE", Constants.Functions.LanguagesView, LANGUAGE_UNSELECTED, LANGUAGE_SELECTED) },
                { Constants.ContextMenuTags.DataObjects, ("Tree_APN_TBE", Constants.Functions.DataObjectsView, TABLE_UNSELECTED, TABLE_SELECTED) },
                { Constants.ContextMenuTags.BusObjects, ("Tree_APN_VIW", Constants.Functions.BusinessObjectsView, VIEW_UNSELECTED, VIEW_SELECTED) },
                { Constants.ContextMenuTags.ReportingObjects, ("Tree_APN_VIW_R", Constants.Functions.BusinessObjectsView, VIEW_UNSELECTED, VIEW_SELECTED) },
                { Constants.ContextMenuTags.Modules, ("Tree_APN_MDE", Constants.Functions.ModulesView, MODULE_UNSELECTED, MODULE_SELECTED) },
                { Constants.ContextMenuTags.ApplicationUsers, ("Tree_APN_AUR", Constants.Functions.ApplicationUsersView, USER_UNSELECTED, USER_SELECTED) },
            };

        /// <summary>
        /// Loads the children of a node that is opened, once (again when forced): the applications under their root,
        /// the records of an application's folder (through its collection's settings, filtered on the application).
        /// A node whose children are loaded keeps them; one of another kind has none to load here.
        /// </summary>
        private void WorkProcedureTree(TreeNode node, bool forceReload)
        {
            // Nodes without a DisplayCache tag, such as placeholders and the show-more node, have
            // nothing to load.
            if (!(node.Tag is DisplayCache cache))
            {
                return;
            }

            // A node counts as loaded unless its only child is a placeholder without a
            // DisplayCache tag. A node with no children or with two or more counts as loaded, so
            // it is rebuilt only when forceReload is set.
            bool loaded = !(node.Nodes.Count == 1 && !(node.Nodes[0].Tag is DisplayCache));

            if (loaded && !forceReload)
            {
                return;
            }

            // A FetchTag that is not a string becomes null and matches neither branch, leaving the
            // node as it is.
            string fetch = cache.FetchTag as string;

            if (fetch == Constants.FetchFenladexApplicationRootTreeNodes)
            {
                // Existing children are removed first. If no applications are returned, the node
                // stays empty.
                node.Nodes.Clear();

                List<TreeNode> applicationNodes = GetApplicationNodes(node, out FenladexApplicationsVCollection applications);

                if (applications != null)
                {
                    // A null node list from GetApplicationNodes is replaced by an empty one before
                    // it is passed to LoadNode.
                    LoadNode(node, Constants.Functions.ApplicationsView, Translations.fenladex_studio_applications, applications, fetch, applicationNodes ?? new List<TreeNode>(), fetch);
                }
            }
            else if (fetch != null && ApplicationFolders.TryGetValue(fetch, out var folder))
            {
                // The execution options and the collection settings are looked up under an owner
                // named after this class and method; the folder's collection type picks the
                // settings.
                var owner = Draritix.Basics.GlobalState.ForAuto(nameof(Studio), nameof(WorkProcedureTree));
                var executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null);
                CollectionNodeSettings settings = CollectionNodeSettings.GetCollectionSettings(owner, executionOptions, folder.CollectionType);

                // Clearing removes the placeholder, so SetEntityNodes starts at index 0 and builds
                // the first page of up to 1000 records.
                node.Nodes.Clear();

                // The enclosing application entity is passed as the parent, so settings filters
                // that name a Left field are matched against that application's values. The fetch
                // tag becomes the tag passed to LoadNode.
                SetEntityNodes(
                    node,
                    GetParentNodeAs<FenladexApplicationsVEntity>(node),
                    settings.Sorting?.ToArray(),
                    settings.Filters,
                    settings.LabelPlural,
                    settings.LabelField,
                    settings.Factory,
                    folder.Function,
                    settings.Factory.EntityFields,
                    settings.FieldList,
                    folder.Unselected,
                    folder.Selected,
                    fetch);
            }
        }
    }
}
