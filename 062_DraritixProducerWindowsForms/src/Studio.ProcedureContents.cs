/*
 * Shows the panes for a selected tree node. WorkProcedureContents reads the node's DisplayCache
 * and builds the primary and secondary controls once through CreatePropertyGrid, storing them in
 * the cache for reuse. It then places them in contentPanel and secundaryContentPanel and collapses
 * whichever split-container pane is left empty. When several checked nodes hold entities of one
 * exact type, the secondary property grid gets a collection to compare instead of a single entity.
 * Documents are initialized with their pane's own document manager when first built and activated
 * after placement. UnCheckAllNodes resets the checked set that drives the multi-selection path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace Draritix.Producer.Windows.Forms
{
  public partial class Studio : Control, IDocumentManager
  {
    /// <summary>
    /// A null Tag leaves both panels untouched. A Tag that is not a DisplayCache makes the cast
    /// throw, and the catch at the end reports it instead of letting it propagate.
    /// </summary>
    private void WorkProcedureContents(TreeNode node)
    {
      try
      {
        Control        contentControl     = null;
        Control        secondaryControl   = null;
        DisplayCache   cache              = (DisplayCache) node.Tag;

        if(cache != null)
        {
          if(cache.IsLoaded)
          {
            // If more than one node is checked and this loaded node is among them but has no
            // primary control, SelectedEntityList becomes its primary control and stays stored in
            // the cache.
            if(checkedNodesList.Count > 1
              && cache.ContentControl == null
              && checkedNodesList.Contains(node))
            {
              cache.ContentControl = SelectedEntityList;
            }
            else if(cache.Tag as IEntityCollection != null)
            {
              // For a collection node whose secondary control carries a TreeNode in its Tag, the
              // tree selection moves to that node, but only when it differs from the current
              // selection.
              if(cache.SecundaryContentControl != null && cache.SecundaryContentControl.Tag != null)
              {
                TreeNode secundaryNode = cache.SecundaryContentControl.Tag as TreeNode;
                if(treeView1.SelectedNode != secundaryNode)
                  treeView1.SelectedNode = secundaryNode;
              }
            }

            contentControl   = cache.ContentControl;
            secondaryControl = cache.SecundaryContentControl;
          }
          else if(cache.Tag as IEntity != null ||
                  cache.Tag as IEntityCollection != null)
          {
            // Only entity or collection tags are built here. Any other unloaded tag leaves both
            // controls null, so both panes collapse further down. Setting IsLoaded makes later
            // selections of this node reuse the stored controls.
            CreatePropertyGrid(node, out contentControl, out secondaryControl);
            cache.ContentControl   = contentControl;
            cache.SecundaryContentControl = secondaryControl;
            cache.IsLoaded = true;

            if(cache.ContentControl != null)
            {
              // The primary control is initialized with documentManagerCP and the secondary with
              // documentManagerSCP, so each pane's toolbars belong to its own manager.
              if(cache.ContentControl as IDocument != null)
              {
                ((IDocument)cache.ContentControl).Initialize(documentManagerCP);
              }
            }

            if(cache.SecundaryContentControl != null)
            {
              if(cache.SecundaryContentControl as IDocument != null)
              ((IDocument)cache.SecundaryContentControl).Initialize(documentManagerSCP);
            }
          }

          // This runs for both reused and freshly built caches, but only for entity nodes whose
          // secondary control is a property grid.
          if(secondaryControl as IPropertyGridBase != null)
          {
            if(cache.Tag as IEntity != null)
            {
              IPropertyGridBase propertyGrid = (IPropertyGridBase) secondaryControl;
              propertyGrid.MultiSelect = true;

              IEntityCollection entities = null;
              // The comparison path needs at least two checked nodes, and the displayed node must
              // itself be one of them.
              if (checkedNodesList.Count > 1 && node.Checked)
              {
                    bool           entitiesSameType = true;

                    entities = propertyGrid.Factory.CreateCollection();

                    // The reference type comes from a fresh entity made by the grid's factory.
                    // Each checked tag must match it exactly via GetType, so a subclass counts as
                    // a mismatch.
                    Type nodeType = entities.Factory.CreateEntity().GetType();

                    foreach (TreeNode checkedNode in checkedNodesList)
                    {
                        DisplayCache checkedCache = (DisplayCache) checkedNode.Tag;

                        if (checkedCache.Tag as IEntity != null)
                        {
                            if (nodeType == checkedCache.Tag.GetType())
                                entities.Add (checkedCache.Tag);
                            else
                            {
                                // The first mismatch stops the loop, and entities already added
                                // are dropped. For example, with three checked nodes where the
                                // second holds another type, one entity is added before the loop
                                // stops.
                                entitiesSameType = false;
                                break;
                            }
                        } else
                        {
                            // A checked node whose tag is a collection or not an entity also ends
                            // the comparison.
                            entitiesSameType = false;
                            break;
                        }
                    }

                    if (entitiesSameType)
                    {
                        // CellDefinition and ComparedEntities are only updated when every checked
                        // node matched. They are left as they were otherwise.
                        CellDefinition = (PropertyCategoryDefinition) propertyGrid.CompareEntities(entities);
                        ComparedEntities = entities;
                    }
                    else
                    {
                        // A top-left aligned label inside a left-docked panel is shown in the
                        // secondary pane in place of the grid.
                        Control control = new Label();
                        control.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_select_nodes_of_same_type;
                        ((Label) control).TextAlign = ContentAlignment.TopLeft;
                        control.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
                        Panel messagePanel = new Panel();
                        messagePanel.Anchor = AnchorStyles.Bottom;
                        messagePanel.Dock = DockStyle.Left;
                        messagePanel.Controls.Add(control);
                        // The secondary panel is cleared before the local reference is swapped for
                        // the message panel. The cache keeps the intact grid, and only this call
                        // shows the message.
                        secundaryContentPanel.Controls.Clear();
                        secondaryControl = messagePanel;
                    }
              }
              else if(cache.Tag as IEntity != null || cache.Tag as IEntityCollection != null)
              {
                // A grid that was built for a different entity type is rebuilt for this node's
                // type before any data is bound to it.
                if(propertyGrid.Factory.CreateEntity().GetType() != cache.Tag.GetType())
                {
                  CreatePropertyGrid(node, out contentControl, out secondaryControl);
                  cache.ContentControl   = contentControl;
                  cache.SecundaryContentControl = secondaryControl;
                  cache.IsLoaded = true;
                  // Without the details privilege no new grid is built, and no data source is set.
                  propertyGrid = secondaryControl as IPropertyGridBase;

                  if(cache.ContentControl != null)
                  {
                    if(cache.ContentControl as IDocument != null)
                      ((IDocument)cache.ContentControl).Initialize(documentManagerCP);
                  }

                  if(cache.SecundaryContentControl != null)
                  {
                    if(cache.SecundaryContentControl as IDocument != null)
                      ((IDocument)cache.SecundaryContentControl).Initialize(documentManagerSCP);
                  }
                }

                // In the single-selection case the grid is bound to this node's own entity.
                if(propertyGrid != null)
                  propertyGrid.SetDataSource((IEntity) cache.Tag);
              }
            }
          }

          if(contentControl == null)
          {
            // Each panel holds one control at a time. Removing index 0 before adding replaces the
            // previous node's control without disposing it, so it stays usable from its cache.
            if(contentPanel.Controls.Count > 0)
              contentPanel.Controls.Remove(contentPanel.Controls[0]);
            // With no primary control, Panel1 is collapsed so the secondary pane takes the space.
            splitContainer2.Panel1Collapsed = true;
          }
          else
          {
            if(contentPanel.Controls.Count > 0)
              contentPanel.Controls.Remove(contentPanel.Controls[0]);
            contentPanel.Controls.Add(contentControl);
            splitContainer2.Panel1Collapsed = false;
          }

          if(secondaryControl == null)
          {
            if(secundaryContentPanel.Controls.Count > 0)
              secundaryContentPanel.Controls.Remove(secundaryContentPanel.Controls[0]);
            splitContainer2.Panel2Collapsed = true;
          }
          else
          {
            if (secundaryContentPanel.Controls.Count > 0)
              secundaryContentPanel.Controls.Remove(secundaryContentPanel.Controls[0]);
            secundaryContentPanel.Controls.Add(secondaryControl);
            // Panel2 is expanded again whenever a secondary control, including the message panel,
            // is shown.
            splitContainer2.Panel2Collapsed = false;
          }

          // Activation happens after placement. Toolbar controls other than StatusStrip are
          // removed first, in reverse index order, so each removal does not shift indices the loop
          // has not visited yet.
          if(contentPanel.Controls.Count > 0)
          {
            if (contentPanel.Controls[0] as IDocument != null)
            {
              if (documentManagerCP.DefaultToolStripPanel.Controls.Count > 0)
              {
                for(int i = documentManagerCP.DefaultToolStripPanel.Controls.Count - 1; i >= 0; i--)
                  if(documentManagerCP.DefaultToolStripPanel.Controls[i] as StatusStrip == null)
                    documentManagerCP.DefaultToolStripPanel.Controls.Remove(documentManagerCP.DefaultToolStripPanel.Controls[i]);
              }
              ((IDocument)contentPanel.Controls[0]).Activate();
            }
          }

          // The secondary pane gets the same treatment as the primary, using documentManagerSCP.
          if (secundaryContentPanel.Controls.Count > 0)
          {
            if (secundaryContentPanel.Controls[0] as IDocument != null)
            {
              if (documentManagerSCP.DefaultToolStripPanel.Controls.Count > 0)
              {
                for(int i = documentManagerSCP.DefaultToolStripPanel.Controls.Count - 1; i >= 0; i--)
                  if(documentManagerSCP.DefaultToolStripPanel.Controls[i] as StatusStrip == null)
                    documentManagerSCP.DefaultToolStripPanel.Controls.Remove(documentManagerSCP.DefaultToolStripPanel.Controls[i]);
              }
              ((IDocument)secundaryContentPanel.Controls[0]).Activate();
            }
          }
        }
      }
      catch(Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(exception, true);
      }
    }

    /// <summary>
    /// Unchecks every recorded node and then empties checkedNodesList. Afterwards the
    /// multi-selection checks in WorkProcedureContents fall back to single-node display.
    /// </summary>
    private void UnCheckAllNodes()
    {
      foreach(TreeNode checkNode in checkedNodesList)
        checkNode.Checked = false;

      checkedNodesList.Clear();
    }
  }
}
