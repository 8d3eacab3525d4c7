// Stand-in for the Infragistics WPF data tree (XamDataTree, not served by any registry): the members that 062's tree
// compare window calls, on WPF's TreeView. Each item of ItemsSource becomes a node whose template (the node layout's
// ItemTemplate) is shown over the node; its children are read, when it expands, from the property that the layout's
// Key names, and its expansion is written back to the property that IsExpandedMemberPath names (and read again when
// the item tells of its change, so that two trees over the same items open together). A collection that tells of its
// changes is shown again when it changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Menus")]

namespace Infragistics.Controls.Menus
{
    /// <summary>How the nodes of one type are shown: their template, the property of their children and of their expansion.</summary>
    public class NodeLayout
    {
        public string Key { get; set; }

        public string TargetTypeName { get; set; }

        public string IsExpandedMemberPath { get; set; }

        public DataTemplate ItemTemplate { get; set; }
    }

    /// <summary>A node of the tree over its data item.</summary>
    public class XamDataTreeNode
    {
        internal XamDataTreeNode(object data, NodeLayout layout, TreeViewItem item)
        {
            Data = data;
            NodeLayout = layout;
            Item = item;
        }

        public object Data { get; }

        public NodeLayout NodeLayout { get; }

        public bool IsExpanded
        {
            get { return Item.IsExpanded; }
            set { Item.IsExpanded = value; }
        }

        internal TreeViewItem Item { get; }
    }

    public class CancellableNodeExpansionChangedEventArgs : EventArgs
    {
        public CancellableNodeExpansionChangedEventArgs(XamDataTreeNode node)
        {
            Node = node;
        }

        public XamDataTreeNode Node { get; }

        public bool Cancel { get; set; }
    }

    public class ActiveNodeChangedEventArgs : EventArgs
    {
        public ActiveNodeChangedEventArgs(XamDataTreeNode originalActiveTreeNode, XamDataTreeNode newActiveTreeNode)
        {
            OriginalActiveTreeNode = originalActiveTreeNode;
            NewActiveTreeNode = newActiveTreeNode;
        }

        public XamDataTreeNode OriginalActiveTreeNode { get; }

        public XamDataTreeNode NewActiveTreeNode { get; }
    }

    public class XamDataTree : TreeView
    {
        private readonly Dictionary<ItemCollection, IEnumerable> shown = new Dictionary<ItemCollection, IEnumerable>();

        public static new readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(XamDataTree), new PropertyMetadata(null, (tree, e) => ((XamDataTree)tree).Fill(((XamDataTree)tree).Items, e.NewValue as IEnumerable)));

        public XamDataTree()
        {
            SelectedItemChanged += (sender, e) =>
                ActiveNodeChanged?.Invoke(this, new ActiveNodeChangedEventArgs((e.OldValue as TreeViewItem)?.Tag as XamDataTreeNode, (e.NewValue as TreeViewItem)?.Tag as XamDataTreeNode));
        }

        public new IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public ObservableCollection<NodeLayout> GlobalNodeLayouts { get; } = new ObservableCollection<NodeLayout>();

        public event EventHandler<CancellableNodeExpansionChangedEventArgs> NodeExpansionChanging;

        public event EventHandler<ActiveNodeChangedEventArgs> ActiveNodeChanged;

        /// <summary>The layout of a data item: the one that names its type, else the first.</summary>
        private NodeLayout LayoutOf(object data)
        {
            foreach (var layout in GlobalNodeLayouts)
            {
                if (layout.TargetTypeName == data.GetType().Name)
                {
                    return layout;
                }
            }

            return GlobalNodeLayouts.Count > 0 ? GlobalNodeLayouts[0] : new NodeLayout();
        }

        private void Fill(ItemCollection items, IEnumerable source)
        {
            if (!shown.TryGetValue(items, out var before) || before != source)
            {
                shown[items] = source;

                if (source is INotifyCollectionChanged changing)
                {
                    changing.CollectionChanged += (sender, e) =>
                    {
                        if (shown.TryGetValue(items, out var now) && now == source)
                        {
                            Fill(items, source);
                        }
                    };
                }
            }

            items.Clear();

            foreach (var data in source ?? new object[0])
            {
                var layout = LayoutOf(data);
                var item = new TreeViewItem();
                var node = new XamDataTreeNode(data, layout, item);
                item.Tag = node;
                item.Header = new ContentPresenter { Content = node, ContentTemplate = layout.ItemTemplate };

                // A node with children shows its expander; they are made when it opens.
                if (Member(data, layout.Key) is IEnumerable children && children.GetEnumerator().MoveNext())
                {
                    item.Items.Add(new TreeViewItem());
                }

                item.IsExpanded = Member(data, layout.IsExpandedMemberPath) as bool? ?? false;
                if (data is INotifyPropertyChanged notifying && layout.IsExpandedMemberPath != null)
                {
                    notifying.PropertyChanged += (sender, e) =>
                    {
                        if (e.PropertyName == layout.IsExpandedMemberPath && Member(data, layout.IsExpandedMemberPath) is bool expanded)
                        {
                            item.IsExpanded = expanded;
                        }
                    };
                }

                item.Expanded += (sender, e) => Expansion(node, e);
                item.Collapsed += (sender, e) => Expansion(node, e);
                items.Add(item);

                if (item.IsExpanded)
                {
                    Fill(item.Items, Member(data, layout.Key) as IEnumerable);
                }
            }
        }

        private void Expansion(XamDataTreeNode node, RoutedEventArgs e)
        {
            if (e.OriginalSource != node.Item)
            {
                return;
            }

            var args = new CancellableNodeExpansionChangedEventArgs(node);
            NodeExpansionChanging?.Invoke(this, args);

            if (args.Cancel)
            {
                node.Item.IsExpanded = !node.Item.IsExpanded;
                return;
            }

            SetMember(node.Data, node.NodeLayout.IsExpandedMemberPath, node.Item.IsExpanded);

            if (node.Item.IsExpanded)
            {
                Fill(node.Item.Items, Member(node.Data, node.NodeLayout.Key) as IEnumerable);
            }
        }

        private static object Member(object data, string name)
        {
            return name == null ? null : data.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(data);
        }

        private static void SetMember(object data, string name, object value)
        {
            var property = name == null ? null : data.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);

            if (property != null && property.CanWrite)
            {
                property.SetValue(data, value);
            }
        }
    }
}
