// Stand-in for the smaller Infragistics Windows Forms controls (not served by any registry): the expandable group box,
// the tile panel, the tree, the list view and the tool tip manager, with the members that 062 and 063 call, written from
// their callers on the standard controls (Panel, TreeView, ListView, ToolTip).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraExpandableGroupBoxPanel : Panel
    {
    }

    /// <summary>A group box whose header button folds its panel away and unfolds it again.</summary>
    public class UltraExpandableGroupBox : Panel
    {
        private readonly Button header;
        private bool expanded = true;
        private Size expandedSize;

        public UltraExpandableGroupBox()
        {
            Panel = new UltraExpandableGroupBoxPanel { Dock = DockStyle.Fill };
            header = new Button { Dock = DockStyle.Top, Height = 22, FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft };
            header.Click += (s, e) => Expanded = !Expanded;
            Controls.Add(Panel);
            Controls.Add(header);
        }

        public UltraExpandableGroupBoxPanel Panel { get; }
        public Appearance HeaderExpandedAppearance { get; } = new Appearance();
        public Appearance HeaderCollapsedAppearance { get; } = new Appearance();
        public Size ExpandedSize { get => expandedSize.IsEmpty ? Size : expandedSize; set => expandedSize = value; }
        public override string Text { get => header.Text; set => header.Text = value; }

        public event EventHandler ExpandedStateChanged;

        public bool Expanded
        {
            get => expanded;
            set
            {
                if (expanded == value)
                    return;
                if (!value)
                    expandedSize = Size;
                expanded = value;
                Panel.Visible = value;
                Height = value ? ExpandedSize.Height : header.Height;
                var appearance = value ? HeaderExpandedAppearance : HeaderCollapsedAppearance;
                if (!appearance.BackColor.IsEmpty) header.BackColor = appearance.BackColor;
                if (!appearance.ForeColor.IsEmpty) header.ForeColor = appearance.ForeColor;
                ExpandedStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class TileSettings
    {
        public Appearance HeaderAppearance { get; } = new Appearance();
    }

    public class UltraTilePanel : FlowLayoutPanel
    {
        public TileSettings TileSettings { get; } = new TileSettings();
    }
}

namespace Infragistics.Win.UltraWinTree
{
    public enum ViewStyle { Default, Standard, OutlookExpress, Grid, FreeForm }
    public enum NodeLayoutLabelPosition { Default, None, Left, Top, Right, Bottom }
    public enum TipStyleCell { Default, Show, Hide }
    public enum ShowBandNodes { Default, Always, Never, OnlyIfSiblingsExist, RootLevelOnly }
    public enum ColumnAutoSizeMode { Default, None, Header, VisibleNodes, AllNodes, AllNodesWithDescendants }

    public class UltraTreeNodeColumn
    {
        public UltraTreeNodeColumn() { }
        public UltraTreeNodeColumn(string key) { Key = key; Text = key; }
        private string text;
        public string Key { get; set; }
        public string Text { get => text ?? Key; set => text = value; }
        public Type DataType { get; set; } = typeof(string);
        /// <summary>
        /// This appearance, like the node's Override, the cell's Appearance and the tile header's
        /// appearance, is kept but never drawn with in this stub, while Infragistics draws the
        /// control with such appearances.
        /// </summary>
        public Appearance CellAppearance { get; } = new Appearance();
        public int Width { get; set; }
        public NodeLayoutLabelPosition LabelPosition { get; set; }
    }

    public class UltraTreeNodeColumnsCollection : List<UltraTreeNodeColumn>
    {
        public UltraTreeNodeColumn Add(string key)
        {
            var column = new UltraTreeNodeColumn(key);
            Add(column);
            return column;
        }

        public UltraTreeNodeColumn this[string key] => Find(c => c.Key == key);
    }

    public class UltraTreeColumnSet
    {
        public UltraTreeColumnSet() { }
        public UltraTreeColumnSet(string key) { Key = key; }
        public string Key { get; set; }
        public UltraTreeNodeColumnsCollection Columns { get; } = new UltraTreeNodeColumnsCollection();
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public NodeLayoutLabelPosition LabelPosition { get; set; }
        public string NullText { get; set; }
    }

    public class ColumnSetsCollection : List<UltraTreeColumnSet>
    {
        public UltraTreeColumnSet Add(string key)
        {
            var set = new UltraTreeColumnSet(key);
            Add(set);
            return set;
        }
    }

    public class ColumnSettings
    {
        public UltraTreeColumnSet RootColumnSet { get; set; }
        public ColumnSetsCollection ColumnSets { get; } = new ColumnSetsCollection();
        public TipStyleCell TipStyleCell { get; set; }
        public ShowBandNodes ShowBandNodes { get; set; }
        public string NullText { get; set; }
        public NodeLayoutLabelPosition LabelPosition { get; set; }
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
    }

    /// <summary>A cell of a node in a column of the tree's column set.</summary>
    public class UltraTreeNodeCell
    {
        private readonly UltraTreeNode node;

        internal UltraTreeNodeCell(UltraTreeNode node, int index) { this.node = node; Index = index; }

        public int Index { get; }
        public Appearance Appearance { get; } = new Appearance();
        public object Value { get => node.GetCellValue(Index); set => node.SetCellValue(Index, value); }
    }

    public class UltraTreeNodeCellsCollection
    {
        private readonly UltraTreeNode node;
        private readonly Dictionary<int, UltraTreeNodeCell> cells = new Dictionary<int, UltraTreeNodeCell>();

        internal UltraTreeNodeCellsCollection(UltraTreeNode node) { this.node = node; }

        public UltraTreeNodeCell this[int index] => cells.TryGetValue(index, out var cell) ? cell : cells[index] = new UltraTreeNodeCell(node, index);
    }

    /// <summary>A node of the tree over a TreeView node; the values of its cells are shown after its text.</summary>
    public class UltraTreeNode
    {
        private readonly Dictionary<int, object> values = new Dictionary<int, object>();

        public UltraTreeNode() : this(null, null) { }
        public UltraTreeNode(string key) : this(key, key) { }

        public UltraTreeNode(string key, string text)
        {
            TreeNode = new TreeNode(text ?? "") { Tag = this, Name = key ?? "" };
            Nodes = new TreeNodesCollection(TreeNode.Nodes, this);
            Cells = new UltraTreeNodeCellsCollection(this);
        }

        internal TreeNode TreeNode { get; }
        public TreeNodesCollection Nodes { get; }
        public UltraTreeNodeCellsCollection Cells { get; }
        public string Key => TreeNode.Name;
        public string Text { get => TreeNode.Text; set => TreeNode.Text = value; }
        public object Tag { get; set; }
        public object DataKey { get; set; }
        public int Level => TreeNode.Level;
        public UltraTreeNode Parent => TreeNode.Parent?.Tag as UltraTreeNode;
        public Appearance Override { get; } = new Appearance();
        public bool Expanded { get => TreeNode.IsExpanded; set { if (value) TreeNode.Expand(); else TreeNode.Collapse(); } }
        /// <summary>
        /// Setting Selected to false changes nothing in this stub, unlike Infragistics, where it
        /// takes the node out of the selection.
        /// </summary>
        public bool Selected { get => TreeNode.IsSelected; set { if (value && TreeNode.TreeView != null) TreeNode.TreeView.SelectedNode = TreeNode; } }

        internal object GetCellValue(int index) => values.TryGetValue(index, out var value) ? value : null;

        /// <summary>
        /// Setting a cell replaces the node's text with all its set cell values in index order,
        /// joined by two spaces: cells 0 and 2 set to "a" and "b" give "a  b". The Infragistics
        /// tree keeps the node's text and shows each cell in its own column.
        /// </summary>
        internal void SetCellValue(int index, object value)
        {
            values[index] = value;
            var parts = values.OrderBy(p => p.Key).Select(p => Convert.ToString(p.Value)).ToArray();
            TreeNode.Text = string.Join("  ", parts);
        }

        public void ExpandAll() => TreeNode.ExpandAll();
    }

    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly TreeNodeCollection nodes;

        internal TreeNodesCollection(TreeNodeCollection nodes, UltraTreeNode parent) { this.nodes = nodes; }

        public int Count => nodes.Count;
        public UltraTreeNode this[int index] => (UltraTreeNode)nodes[index].Tag;
        public UltraTreeNode this[string key] => nodes.ContainsKey(key) ? (UltraTreeNode)nodes[key].Tag : null;

        public UltraTreeNode Add(UltraTreeNode node)
        {
            nodes.Add(node.TreeNode);
            return node;
        }

        public UltraTreeNode Add(string key, string text) => Add(new UltraTreeNode(key, text));

        public UltraTreeNode Add(string text) => Add(new UltraTreeNode(null, text));

        public void AddRange(UltraTreeNode[] range)
        {
            foreach (var node in range)
                Add(node);
        }

        public void Clear() => nodes.Clear();

        public void Remove(UltraTreeNode node) => nodes.Remove(node.TreeNode);

        public bool Exists(string key) => nodes.ContainsKey(key);

        public UltraTreeNode[] Find(string key, bool searchAllChildren) => nodes.Find(key, searchAllChildren).Select(n => (UltraTreeNode)n.Tag).ToArray();

        public IEnumerator<UltraTreeNode> GetEnumerator() => nodes.Cast<TreeNode>().Select(n => (UltraTreeNode)n.Tag).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ActiveNodeChangedEventArgs : EventArgs
    {
        public ActiveNodeChangedEventArgs(UltraTreeNode node) { NewActiveTreeNode = node; }
        public UltraTreeNode NewActiveTreeNode { get; }
    }

    public class CancelableNodeEventArgs : CancelEventArgs
    {
        public CancelableNodeEventArgs(UltraTreeNode node) { TreeNode = node; }
        public UltraTreeNode TreeNode { get; }
    }

    public delegate void ActiveNodeChangedEventHandler(object sender, ActiveNodeChangedEventArgs e);

    public class UltraTree : UserControl
    {
        private readonly TreeView view = new TreeView { Dock = DockStyle.Fill, HideSelection = false };

        public UltraTree()
        {
            Nodes = new TreeNodesCollection(view.Nodes, null);
            view.AfterSelect += (s, e) => AfterActivate?.Invoke(this, new ActiveNodeChangedEventArgs(e.Node?.Tag as UltraTreeNode));
            view.NodeMouseDoubleClick += (s, e) => OnDoubleClick(e);
            Controls.Add(view);
        }

        public TreeNodesCollection Nodes { get; }
        /// <summary>
        /// Column sets and their settings are only stored and no columns are drawn, unlike the
        /// Infragistics tree, which can lay a node's cells out in the columns of its column set.
        /// </summary>
        public ColumnSettings ColumnSettings { get; } = new ColumnSettings();
        /// <summary>
        /// ViewStyle is only kept here, and the nodes always show as a plain TreeView, while in the
        /// Infragistics UltraTree it chooses among the standard, Outlook Express, grid and
        /// free-form views.
        /// </summary>
        public ViewStyle ViewStyle { get; set; }
        /// <summary>
        /// The active node and the selected node are the one TreeView selection in this stub;
        /// Infragistics keeps them apart.
        /// </summary>
        public UltraTreeNode ActiveNode
        {
            get => view.SelectedNode?.Tag as UltraTreeNode;
            set => view.SelectedNode = value?.TreeNode;
        }
        public UltraTreeNode SelectedNode => ActiveNode;

        public event ActiveNodeChangedEventHandler AfterActivate;

        public void ExpandAll() => view.ExpandAll();

        public void CollapseAll() => view.CollapseAll();

        public void BeginUpdate() => view.BeginUpdate();

        public void EndUpdate() => view.EndUpdate();

        public UltraTreeNode GetNodeByKey(string key) => view.Nodes.Find(key, true).Select(n => n.Tag as UltraTreeNode).FirstOrDefault();
    }
}

namespace Infragistics.Win.UltraWinListView
{
    public enum UltraListViewStyle { List, Details, Icons, Tiles, Thumbnails }

    public class UltraListViewItemBase
    {
        public string Key { get; set; }
        public object Tag { get; set; }
        public Infragistics.Win.Appearance Appearance { get; } = new Infragistics.Win.Appearance();
    }

    public class UltraListViewItem : UltraListViewItemBase
    {
        public UltraListViewItem(object value) : this(value, null) { }
        public UltraListViewItem(object value, object[] subItemValues) { Value = value; SubItemValues = subItemValues; }

        internal ListViewItem Item { get; set; }
        public object Value { get; set; }
        public object[] SubItemValues { get; }
        public string Text => Convert.ToString(Value);
        public Appearance Appearance { get; } = new Appearance();
        /// <summary>The position of the item in its list view; -1 before it is added.</summary>
        public int Index => Item?.Index ?? -1;
    }

    public class UltraListViewItemsCollection : IEnumerable<UltraListViewItem>
    {
        private readonly ListView view;
        internal UltraListViewItemsCollection(ListView view) { this.view = view; }

        public int Count => view.Items.Count;
        public UltraListViewItem this[int index] => (UltraListViewItem)view.Items[index].Tag;

        public UltraListViewItem Add(UltraListViewItem item)
        {
            var listItem = new ListViewItem(item.Text) { Tag = item, Name = item.Key ?? "" };
            foreach (object value in item.SubItemValues ?? new object[0])
                listItem.SubItems.Add(Convert.ToString(value));
            item.Item = listItem;
            view.Items.Add(listItem);
            return item;
        }

        public UltraListViewItem Add(string key, object value) => Add(new UltraListViewItem(value) { Key = key });

        public void Clear() => view.Items.Clear();

        public IEnumerator<UltraListViewItem> GetEnumerator() => view.Items.Cast<ListViewItem>().Select(i => (UltraListViewItem)i.Tag).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraListViewSelectedItemsCollection
    {
        private readonly ListView view;
        internal UltraListViewSelectedItemsCollection(ListView view) { this.view = view; }

        public int Count => view.SelectedItems.Count;
        public UltraListViewItem this[int index] => (UltraListViewItem)view.SelectedItems[index].Tag;
        public void Add(UltraListViewItem item) { if (item.Item != null) item.Item.Selected = true; }
        public void Clear() => view.SelectedItems.Clear();
        /// <summary>Selects the item, alone when clearSelection is set.</summary>
        public void Add(UltraListViewItem item, bool clearSelection) { if (clearSelection) Clear(); Add(item); }
        /// <summary>The last selected item; null without a selection.</summary>
        public UltraListViewItem Last => Count > 0 ? this[Count - 1] : null;
    }

    public class ViewSettingsList
    {
        public bool MultiColumn { get; set; }
        public Size ImageSize { get; set; }
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(UltraListViewSelectedItemsCollection selectedItems) { SelectedItems = selectedItems; }
        public UltraListViewSelectedItemsCollection SelectedItems { get; }
    }

    public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);

    public class UltraListView : UserControl
    {
        private readonly ListView view = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.List, HideSelection = false };

        public UltraListView()
        {
            Items = new UltraListViewItemsCollection(view);
            SelectedItems = new UltraListViewSelectedItemsCollection(view);
            view.SelectedIndexChanged += (s, e) => ItemSelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(SelectedItems));
            Controls.Add(view);
        }

        public UltraListViewItemsCollection Items { get; }
        public UltraListViewSelectedItemsCollection SelectedItems { get; }
        public ViewSettingsList ViewSettingsList { get; } = new ViewSettingsList();

        /// <summary>
        /// Icons and Thumbnails are read back as List, and Thumbnails is also shown as a list,
        /// while the Infragistics list view returns the style that was set.
        /// </summary>
        public UltraListViewStyle View
        {
            get => view.View == System.Windows.Forms.View.Details ? UltraListViewStyle.Details : view.View == System.Windows.Forms.View.Tile ? UltraListViewStyle.Tiles : UltraListViewStyle.List;
            set => view.View = value == UltraListViewStyle.Details ? System.Windows.Forms.View.Details : value == UltraListViewStyle.Tiles ? System.Windows.Forms.View.Tile : value == UltraListViewStyle.Icons ? System.Windows.Forms.View.LargeIcon : System.Windows.Forms.View.List;
        }

        public event ItemSelectionChangedEventHandler ItemSelectionChanged;
    }
}

namespace Infragistics.Win.UltraWinToolTip
{
    public class UltraToolTipInfo
    {
        public UltraToolTipInfo() { }
        /// <summary>
        /// The image argument is dropped in this stub, unlike Infragistics, which keeps it as the
        /// info's ToolTipImage.
        /// </summary>
        public UltraToolTipInfo(string toolTipText, ToolTipImage toolTipImage, string toolTipTitle, DefaultableBoolean enabled)
        {
            ToolTipText = toolTipText;
            ToolTipTitle = toolTipTitle;
            Enabled = enabled;
        }

        public string ToolTipText { get; set; }
        public string ToolTipTitle { get; set; }
        public string ToolTipTextFormatted { get; set; }
        public ToolTipTextStyle ToolTipTextStyle { get; set; }
        public DefaultableBoolean Enabled { get; set; }
    }

    public enum ToolTipImage { Default, None, Error, Info, Warning }

    /// <summary>Gives controls tool tips through a standard ToolTip: the title and the text of each control's info.</summary>
    public class UltraToolTipManager : Component
    {
        private readonly System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
        private readonly Dictionary<Control, UltraToolTipInfo> infos = new Dictionary<Control, UltraToolTipInfo>();

        public UltraToolTipManager() { }
        public UltraToolTipManager(IContainer container) { container?.Add(this); }

        public Control ContainingControl { get; set; }
        public ToolTipDisplayStyle DisplayStyle { get; set; }
        public int AutoPopDelay { get => toolTip.AutoPopDelay; set => toolTip.AutoPopDelay = value; }
        public int InitialDelay { get => toolTip.InitialDelay; set => toolTip.InitialDelay = value; }

        /// <summary>
        /// The info handed back takes effect only once it is passed to SetUltraToolTip, while in
        /// Infragistics changing the returned info changes the control's tip directly.
        /// </summary>
        public UltraToolTipInfo GetUltraToolTip(Control control)
        {
            if (!infos.TryGetValue(control, out var info))
                infos[control] = info = new UltraToolTipInfo();
            return info;
        }

        public void SetUltraToolTip(Control control, UltraToolTipInfo info)
        {
            infos[control] = info;
            toolTip.SetToolTip(control, info == null || info.Enabled == DefaultableBoolean.False ? null : info.ToolTipText ?? info.ToolTipTextFormatted);
            // The standard ToolTip has one title for all its controls, so the title set last shows
            // over every control's tip, unlike Infragistics, which keeps a title per control.
            toolTip.ToolTipTitle = info?.ToolTipTitle ?? "";
        }

        public void ShowToolTip(Control control)
        {
            var info = GetUltraToolTip(control);
            toolTip.Show(info.ToolTipText ?? info.ToolTipTextFormatted ?? "", control);
        }

        public void HideToolTip() => toolTip.Hide(ContainingControl ?? new Control());

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
