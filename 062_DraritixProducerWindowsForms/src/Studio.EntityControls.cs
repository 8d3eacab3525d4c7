/*
 * Builds the content and property-grid controls for an entity node of the Studio tree, and keeps
 * edits made with several objects selected in step across sibling nodes. SetEntityControls picks
 * the main control (an application status page, whatever NodeSelected supplies for a checked node,
 * or a history grid for tables and views) and wires the property grid to
 * grid_PropertyValueChanged. That handler copies each changed value to the other selected siblings
 * and records every changed node through AddNodeToSaveList, keeping an unchanged copy in
 * DisplayCache.revertItem. When an edit makes the entity clean again, UndoMultiChange and
 * RemoveNodeFromSaveList restore the siblings and drop them from toSaveNodesList, the pending-save
 * list this class shares with the rest of Studio.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinTree;
using Draritix.Configuration;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Studio for editing.
  /// </summary>
  public partial class Studio : Control, IDocumentManager
  {
    /// <summary>
    /// Both out controls are always assigned. The grid becomes the secondary control only when
    /// priviledgeDetails is true; otherwise it is disposed at the end.
    /// </summary>
    private void SetEntityControls(TreeNode node, out Control contentControl, out Control secundaryContentControl,
      IEntity entity, IPropertyGridBase grid, bool priviledgeDetails)
    {
      grid.MultiSelect = true;
      // Application entities get an ApplicationStatus page, and the checked-node handling below is
      // skipped for them.
      if (entity as FenladexApplicationsEntity != null)
      {
        var appPage = new ApplicationStatus();
        appPage.Dock = DockStyle.Fill;

        appPage.SetDataSource((FenladexApplicationsEntity) entity);
        contentControl = appPage;
      }

      else
      {
        contentControl = null;
        // For a checked node, the SelectedEntityList row becomes current when its EntityCode
        // equals the entity's table short key and its EntityName equals the entity's NK text. When
        // several rows match, the last one wins.
        if (checkedNodesList.Contains(node))
        {
          UltraGridRow gridRow;
          RowsCollection rows;

          rows = SelectedEntityList.Rows;
          foreach (UltraGridRow item in rows)
          {
            gridRow = item;
            if (((SelectedEntity) gridRow.ListObject).EntityCode ==
                ((IEntity) ((DisplayCache) node.Tag).Tag).Factory.EntityFields.TableShortKey)
            {
              string nk3;

              // NK is compared as text: a string is used as it is, any other type through
              // ToString, and null as the empty string.
              if (((IEntity) ((DisplayCache) node.Tag).Tag).NK != null)
              {
                if (((IEntity) ((DisplayCache) node.Tag).Tag).NK as string != null)
                  nk3 = (string) ((IEntity) ((DisplayCache) node.Tag).Tag).NK;
                else nk3 = ((IEntity) ((DisplayCache) node.Tag).Tag).NK.ToString();
              }
              else nk3 = string.Empty;

              if (((SelectedEntity) gridRow.ListObject).EntityName == nk3)
              {
                SelectedEntityList.SetRow = gridRow.Index;
              }
            }
          }

          // When NodeSelected supplies a control, entity is replaced by the node's own tag if that
          // tag is an EntityBase, so the history and audit steps below use it.
          if (NodeSelected(out contentControl))
          {
            if (((DisplayCache) node.Tag).Tag as EntityBase != null)
            {
              entity = (EntityBase) ((DisplayCache) node.Tag).Tag;
            }
          }
        }
      }

      if (entity as FenladexTablesVEntity != null ||
          entity as FenladexViewsVEntity != null)
      {
        // A history grid is built only when no earlier step produced a content control.
        if (contentControl == null)
        {
          var dataGridUpdates = new ObjectsRecordList();
          string sql;

          sql = UIDefinition.EntityHistorySelectStatement;
          if (entity as FenladexTablesVEntity != null)
          {
            // For tables the ENTITY_ID value gets a trailing period if it lacks one, so a value of
            // 42 ends the query with "ENTITY_ID = 42.". Views filter on their ID field instead,
            // with no period added.
            sql = sql + " where ENTITY_ID = " + entity.GetField(entity.Factory.EntityFields["ENTITY_ID"]).ToString();
            if (!(entity.GetField(entity.Factory.EntityFields["ENTITY_ID"])).ToString().EndsWith("."))
              sql = sql + ".";
          }
          else
            sql = sql + " where ENTITY_ID = " + entity.GetField(entity.Factory.EntityFields["ID"]).ToString();

          dataGridUpdates.ExecuteQuery(sql);
          dataGridUpdates.Dock = DockStyle.Fill;
          contentControl = dataGridUpdates;
        }
      }

      secundaryContentControl = null;
      if (priviledgeDetails)
      {
        ((Control) grid).Dock = DockStyle.Fill;
        grid.PropertyValueChanged += grid_PropertyValueChanged;
        // The comparison needs more than one checked node, and every tag must have exactly the
        // type of an entity created by the grid's factory; a subclass counts as different.
        if (checkedNodesList.Count > 1)
        {
          IEntity content;
          IEntityCollection compareEntities;
          Type baseType;
          bool allSameType;

          compareEntities = grid.Factory.CreateCollection();
          content = compareEntities.Factory.CreateEntity();
          baseType = content.GetType();
          allSameType = true;
          foreach (TreeNode item in checkedNodesList)
          {
            DisplayCache displayCache = ((DisplayCache) item.Tag);

            if (baseType == displayCache.Tag.GetType())

            {
              int result = ((System.Collections.IList) compareEntities).Add((IEntity) displayCache.Tag);
            }
            else
            {
              // The first mismatch switches multi-selection off and stops the loop, so
              // CellDefinition and ComparedEntities keep their previous values.
              grid.MultiSelect = false;
              allSameType = false;
              break;
            }
          }

          if (allSameType)
          {
            CellDefinition = (PropertyCategoryDefinition) grid.CompareEntities(compareEntities);
            ComparedEntities = compareEntities;
          }
        }

        secundaryContentControl = (Control) grid;
        grid.RefreshContent();

        // The audit details are set only when the last-updated-by field has a value.
        if (entity.GetField(entity.Factory.EntityFields.AuditLastUpdatedBy) != null)
        {
          SetAuditUpdate(entity);
        }

        // The grid's Tag points back to its tree node.
        secundaryContentControl.Tag = node;
      }
      else
      {
        ((Control) grid).Dispose();
      }
    }

    /// <summary>
    /// The sender is a pair of the edited node and its entity, not the grid itself. multiSelect is
    /// true when the grid shows more than one object.
    /// </summary>
    private void grid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
      var changed = (KeyValuePair<TreeNode, IEntity>) s;
      TreeNode node = changed.Key;
      IEntity entity = changed.Value;
      bool multiSelect =
        ((PropertyFieldDescriptor) e.ChangedItem.PropertyDescriptor).PropertyGrid.
          SelectedObjects.Length > 1;

      // While the entity differs from its saved state, the node goes on the save list and the new
      // value is copied to the other selected siblings.
      if (entity.IsDirty)
      {
        AddNodeToSaveList(e, entity, node);
        if (multiSelect)
        {
          if (contentPanel.Controls.Count > 0)
          {
            // When the content panel shows a list, its selected rows are the targets; otherwise
            // the checked nodes are. Only nodes with the same parent as the edited node are
            // changed, and the early return keeps the checked nodes from being processed as well.
            if (contentPanel.Controls[0] as IListBase != null)
            {
              IListBase gridControl = contentPanel.Controls[0] as IListBase;
              foreach (IEntity dataRow in gridControl.SelectedRows)
              {
                // Find searches all levels of the tree, and only the first match is used.
                TreeNode[] result = treeView1.Nodes.Find(ConstructSearchName(dataRow), true);
                TreeNode i = null;
                if (result != null && result.Length > 0 && result[0] != null)
                {
                  i = result[0];
                }

                if (i != null && i != node)
                {
                  if (i.Parent == node.Parent)
                  {
                    // The revert copy is taken only once, before the first change reaches the row,
                    // so it keeps the value from before any edits.
                    if (((DisplayCache) i.Tag).revertItem == null)
                      ((DisplayCache) i.Tag).revertItem = (IEntity) ((ICloneable) dataRow).Clone();
                    dataRow.SetField(entity.Factory.EntityFields.GetField(e.ChangedItem.PropertyDescriptor.Name),
                      e.ChangedItem.Value);
                    AddNodeToSaveList(e, dataRow, i);
                  }
                }
              }

              return;
            }
          }

          foreach (TreeNode item in CheckedNodesList)
          {
            if (item != node)
            {
              if (item.Parent == node.Parent)
              {
                DisplayCache displayCache = (DisplayCache) item.Tag;
                IEntity rowData = (IEntity) displayCache.Tag;
                if (displayCache.revertItem == null)
                  displayCache.revertItem = (IEntity) ((ICloneable) rowData).Clone();
                rowData.SetField(entity.Factory.EntityFields.GetField(e.ChangedItem.PropertyDescriptor.Name),
                  e.ChangedItem.Value);
                AddNodeToSaveList(e, rowData, item);
              }
            }
          }
        }
      }
      else
      {
        // The entity is clean again, so its own node leaves the save list and each sibling is set
        // back by UndoMultiChange.
        RemoveNodeFromSaveList(node);
        if (multiSelect)
        {
          if (contentPanel.Controls.Count > 0)
          {
            if (contentPanel.Controls[0] as IListBase != null)
            {
              IListBase gridControl = contentPanel.Controls[0] as IListBase;
              foreach (IEntity dataRow in gridControl.SelectedRows)
              {
                TreeNode[] result = treeView1.Nodes.Find(ConstructSearchName(dataRow), true);
                TreeNode i = null;
                if (result != null && result.Length > 0 && result[0] != null)
                {
                  i = result[0];
                }

                if (i != null)
                  UndoMultiChange(e, node, entity, i);
              }

              return;
            }
          }

          foreach (TreeNode item in CheckedNodesList)
          {
            UndoMultiChange(e, node, entity, item);
          }
        }
      }
    }

    /// <summary>
    /// The new value is written to the sibling. If that makes the sibling clean, its Tag is
    /// replaced by a new DisplayCache built on a clone of revertItem, used as both Tag and
    /// FetchTag, which carries over the name, controls and loaded flag and clears revertItem.
    /// </summary>
    private void UndoMultiChange(PropertyValueChangedEventArgs e, TreeNode changedNode, IEntity entity, TreeNode treeNode)
    {
      if (treeNode != changedNode)
      {
        if (treeNode.Parent == changedNode.Parent)
        {
          DisplayCache displayCache = ((DisplayCache) treeNode.Tag);
          IEntity rowData = (IEntity) displayCache.Tag;
          rowData.SetField(entity.Factory.EntityFields.GetField(e.ChangedItem.PropertyDescriptor.Name),
            e.ChangedItem.Value);
          if (!rowData.IsDirty)
          {
            IEntity cloneOfRevert =
              (IEntity) ((ICloneable) displayCache.revertItem).Clone();
            if (cloneOfRevert != null)
            {
              var restoredDispCach = new DisplayCache(cloneOfRevert, cloneOfRevert);
              restoredDispCach.NodeName = displayCache.NodeName;
              restoredDispCach.ContentControl = displayCache.ContentControl;
              restoredDispCach.SecundaryContentControl = displayCache.SecundaryContentControl;
              restoredDispCach.IsLoaded = displayCache.IsLoaded;
              restoredDispCach.revertItem = null;
              treeNode.Tag = restoredDispCach;

              // An existing property grid is pointed at the clone so it shows the restored entity.
              if (displayCache.SecundaryContentControl != null)
              {
                IPropertyGridBase propGridCtrl =
                  (IPropertyGridBase) displayCache.SecundaryContentControl;
                propGridCtrl.SetDataSource(cloneOfRevert);
                propGridCtrl.RefreshContent();
              }
            }

            RemoveNodeFromSaveList(treeNode);
          }
        }
      }
    }

    /// <summary>
    /// Only the first entry for the node is removed. When nothing matches, Remove receives the
    /// default pair, whose node is null.
    /// </summary>
    private void RemoveNodeFromSaveList(TreeNode selectedNode)
    {
      KeyValuePair<TreeNode, int> found = new KeyValuePair<TreeNode, int>();
      foreach (var item in toSaveNodesList)
      {
        if (item.Key == selectedNode)
        {
          found = item;
          break;
        }
      }

      var removeresult = toSaveNodesList.Remove(found);
    }

    /// <summary>
    /// Each node is added at most once, always with the value 1.
    /// </summary>
    private void AddNodeToSaveList(PropertyValueChangedEventArgs e, IEntity entity, TreeNode treeNode)
    {
      bool found = false;

      foreach (KeyValuePair<TreeNode, int> item in toSaveNodesList)
      {
        if (item.Key == treeNode)
        {
          found = true;
          break;
        }
      }

      if (!found)
      {
        IEntity revertData = ((DisplayCache) treeNode.Tag).revertItem;
        if (revertData == null)
        {
          // The entity already holds the new value, so its clone is set back to e.OldValue. A name
          // changed from "A" to "B" gives a clone holding "B" that is then reset to "A".
          revertData = (IEntity) ((ICloneable) entity).Clone();
          revertData.SetField(revertData.Factory.EntityFields.GetField(e.ChangedItem.PropertyDescriptor.Name),
            e.OldValue);
          ((DisplayCache) treeNode.Tag).revertItem = revertData;
        }

        toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(treeNode, 1));
      }
    }
  }
}
