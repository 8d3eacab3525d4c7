/*
 * Models one node of the org chart tree: it holds a data item, its parent and child nodes, its
 * level, and its expansion and selection state. It also keeps layout data: measured sizes,
 * position, bounds and spacing buffers. Child nodes come from one or more item sources per node,
 * and each source gets its own FastItemsSource wrapper whose notifications reach
 * FastItemsSourceEvent. That handler edits ChildItems at an offset found by summing the counts of
 * the wrappers enumerated before the sender, then asks the chart to rearrange. Style changes and
 * item-source events clear IsMeasured so the next MeasureChildren pass, which walks visible
 * children before the node itself, measures the node again. Keyboard input maps to expansion
 * toggles, selection, or focus moves toward the nearest rendered node in the arrow's direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// Instances are built through the internal constructor, and CreateChildNode builds them for
    /// children. Property changes go out through the base class, and the node takes part in chart
    /// selection through ISelectableObject.
    /// </summary>
    public class OrgChartNode : DependencyObjectNotifier, ISelectableObject
    {
        #region Members

        /// <summary>
        /// Backing value for IsSelected. Only SetSelected writes it; the IsSelected setter routes
        /// the request through the chart instead.
        /// </summary>
        bool _isSelected;

        /// <summary>
        /// Nodes start expanded. InsertChildItems collapses new children that sit at or past the
        /// chart's InitialTreeDepth.
        /// </summary>
        bool _isExpanded = true;
        OrgChartNodeControl _nodeControl;
        XamOrgChart _orgChart;

        /// <summary>
        /// Raised through OnPropertyChanged when the IsExpanded setter finishes a non-silent
        /// change.
        /// </summary>
        private const string IsExpandedProperyName = "IsExpanded";

        private OrgChartNodeLayout _nodeLayout;
        /// <summary>
        /// Exposed as a field so code in the assembly can set Width or Height in place. Through the
        /// AccumulatedSize property it would only change a copy of the Size struct.
        /// </summary>
        internal Size _accumulatedSize;
        /// <summary>
        /// Weight applied to the off-axis distance in directional focus moves. With 2, a node 10
        /// units off the axis of movement scores the same as one 20 units farther along it.
        /// </summary>
        private double NavigationConstant = 2;
        /// <summary>
        /// Cached spacing around the node, where Size.Empty means not yet computed. MeasureChildren
        /// resets it to Empty, so ActualBuffer reads the settings again on each measure pass.
        /// </summary>
        private Size _actualBuffer = Size.Empty;
        #endregion // Members

        #region Constructor
        /// <summary>
        /// Starts with empty child and source collections and empty sizes. Level, ParentNode and
        /// OrgChart are left to the creator; CreateChildNode sets them for children.
        /// </summary>
        internal OrgChartNode()
        {
            this.ChildItems = new List<OrgChartNode>();
            this.ItemsSources = new ObservableCollection<IEnumerable>();
            this.FastItemsSourcesByItemsSource = new Dictionary<IEnumerable, FastItemsSource>();
            this.ChildPropertyNamesByItemsSource = new Dictionary<IEnumerable, string>();

            // Size.Empty rather than zero marks a size that was never measured. InitializeNode
            // checks ElementSize.IsEmpty to decide whether a size change can be detected.
            this.ElementSize = Size.Empty;
            this.AccumulatedSize = Size.Empty;
        }
        #endregion // Constructor


        #region Public members

        #region Properties

        #region ParentNode

        /// <summary>
        /// Returns parent node of the current node.
        /// </summary>
        public OrgChartNode ParentNode
        {
            get;
            internal set;
        }
        #endregion ParentNode

        #region Level
        /// <summary>
        /// Gets level of current node. 0 Represents root level.
        /// </summary>
        public int Level
        {
            get;
            internal set;
        }

        #endregion // Level

        #region IsExpanded
        /// <summary>
        /// Determines whether this node is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                // Assigning the current value is a no-op, so it does not rearrange the chart or
                // raise a notification.
                if (_isExpanded == value)
                    return;

                _isExpanded = value;

                // During SetExpansionLevel recursion or the initial collapse in InsertChildItems,
                // only the field changes. Descendants are not expanded, the chart is not
                // rearranged and no PropertyChanged is raised.
                if (this.IsStoppedRearrange)
                    return;

                // Expanding also expands descendants up to a limit. With LevelsToExpand 2 on a
                // level-3 node, SetExpansionLevel(5) keeps level 4 open and collapses level 5 and
                // everything deeper. Zero or a negative value passes Int32.MaxValue, which no
                // level reaches, so the whole subtree opens.
                if (value)
                {
                    if (this.OrgChart.LevelsToExpand > 0)
                        this.SetExpansionLevel(this.OrgChart.LevelsToExpand + this.Level, true);
                    else
                        this.SetExpansionLevel(Int32.MaxValue, true);
                }
                // Both expanding and collapsing rearrange the whole chart before PropertyChanged
                // is raised. OrgChart must be set by this point.
                this.OrgChart.RearrangeElementsAndSaveOrigin(false);
                OnPropertyChanged(IsExpandedProperyName);
            }
        }
        #endregion // IsExpanded

        #region Control

        /// <summary>
        /// Gets corresponding <see cref="OrgChartNodeControl"/> that represents the current node.
        /// </summary>
        public OrgChartNodeControl Control
        {
            get
            {
                return _nodeControl;
            }
            internal set
            {
                // Swapping controls first strips content, tooltip and style from the outgoing
                // control and clears the chart's ActiveNode if it was this node. The new control,
                // if any, is then bound. Assigning the same control does nothing, so the content
                // is not rebuilt.
                if (_nodeControl != value)
                {
                    this.CleanupNode();
                    _nodeControl = value;
                    this.InitializeNode();
                }
            }
        }

        #endregion // Control

        #region Data
        /// <summary>
        /// Gets the underlying data item for the current node.
        /// </summary>
        public object Data { get; protected internal set; }
        #endregion // Data

        #region NodeLayout
        /// <summary>
        /// Gets the corresponding <see cref="OrgChartNodeLayout"/> for the current node.
        /// </summary>
        public OrgChartNodeLayout NodeLayout
        {
            get { return _nodeLayout; }
            internal set
            {
                OrgChartNodeLayout temp = value;

                // When both a chart and a data item are present, the chart is handed the proposed
                // layout and the data's runtime type. Whatever e.NodeLayout holds afterwards is
                // stored, so a handler can substitute another layout. Without a chart or data, the
                // value is stored as given.
                if (this.OrgChart != null && this.Data != null)
                {

                    Type type = this.Data.GetType();
                    NodeLayoutAssignedEventArgs e = new NodeLayoutAssignedEventArgs(value, type);

                    this.OrgChart.RaiseNodeLayoutAssigned(e);
                    temp = e.NodeLayout;
                }
                _nodeLayout = temp;
            }
        }
        #endregion //NodeLayout

        #region OrgChart
        /// <summary>
        /// Gets corresponding <see cref="XamOrgChart"/> control.
        /// </summary>
        public XamOrgChart OrgChart
        {
            get { return _orgChart; }
            internal set
            {
                _orgChart = value;
                // Existing source wrappers take the new chart's dispatcher, or null when the node
                // is detached. AddItemsSource does the same for wrappers it creates later.
                foreach (var item in this.FastItemsSourcesByItemsSource.Values)
                    item.Dispatcher = _orgChart == null ? null : _orgChart.Dispatcher;
            }
        }

        #endregion // OrgChart

        #region ChildNodes
        /// <summary>
        /// Gets collection of child nodes.
        /// </summary>
        public ReadOnlyCollection<OrgChartNode> ChildNodes
        {
            get
            {
                // A new read-only wrapper over ChildItems is created on each call. Nothing is
                // copied, so the wrapper shows later changes to the list.
                return new ReadOnlyCollection<OrgChartNode>(this.ChildItems);
            }
        }
        #endregion // ChildNodes

        #region Style

        /// <summary>
        /// Identifies the <see cref="Style"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StyleProperty =
            DependencyProperty.Register("Style", typeof(Style), typeof(OrgChartNode), new PropertyMetadata(null, new PropertyChangedCallback(OnStyleChanged)));

        /// <summary>
        /// Gets or sets the <see cref="Style"/> for the node. 
        /// </summary>
        /// <remarks>
        /// The specified style will be applied to <see cref="OrgChartNodeControl"/>.
        /// </remarks>
        public Style Style
        {
            get
            {
                return (Style)this.GetValue(StyleProperty);
            }
            set
            {
                this.SetValue(StyleProperty, value);
            }
        }

        private static void OnStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as OrgChartNode).OnStyleChanged(e.OldValue as Style, e.NewValue as Style);
        }

        /// <summary>
        /// Clears IsMeasured on this node and on every ancestor up to the root, so MeasureItem
        /// skips none of them on the next pass. Descendants are not touched.
        /// </summary>
        internal void RemeasureParents()
        {
            this.IsMeasured = false;
            if (this.ParentNode != null)
                this.ParentNode.RemeasureParents();

        }

        /// <summary>
        /// Invalidates measurement up the whole ancestor chain, then reapplies the style precedence
        /// of InitStyle to the attached control.
        /// </summary>
        private void OnStyleChanged(Style oldValue, Style newValue)
        {

            this.IsMeasured = false;
            if (this.ParentNode != null)
                this.RemeasureParents();


            if (this.Control != null)
            {

                this.InitStyle(this.Control);
                // The rearrange is queued on the dispatcher instead of running inside the
                // property-changed callback. It still needs OrgChart to be set when the queued
                // action runs.
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    this.OrgChart.RearrangeElements(true, false);
                }));

            }

        }



        #endregion // Style

        #region ExpansionIndicatorVisibility


        /// <summary>
        /// Identifies the <see cref="ExpansionIndicatorVisibility"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ExpansionIndicatorVisibilityProperty =
            DependencyProperty.Register("ExpansionIndicatorVisibility", typeof(Nullable<Visibility>), typeof(OrgChartNode),
            new PropertyMetadata(null, new PropertyChangedCallback(OnExpansionIndicatorVisibilityChanged)));

        /// <summary>
        /// Gets or sets the expansion indicator visibility for this node.
        /// </summary>
        /// <remarks>
        /// <p class="body">By default, expansion indicators are visible only for nodes with children. SetValue to <b>null</b> resets the value to inherit the setting from the <b>XamOrgChart</b>.</p>
        /// </remarks>
        [TypeConverter(typeof(NullableEnumTypeConverter<Visibility>))]
        public Nullable<Visibility> ExpansionIndicatorVisibility
        {
            get
            {
                return (Nullable<Visibility>)this.GetValue(ExpansionIndicatorVisibilityProperty);
            }
            set
            {
                this.SetValue(ExpansionIndicatorVisibilityProperty, value);
            }
        }

        private static void OnExpansionIndicatorVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as OrgChartNode).OnExpansionIndicatorVisibilityChanged((Nullable<Visibility>)e.OldValue, (Nullable<Visibility>)e.NewValue);
        }

        /// <summary>
        /// With no control attached nothing happens here, and the value simply stays in the
        /// property.
        /// </summary>
        private void OnExpansionIndicatorVisibilityChanged(Nullable<Visibility> oldValue, Nullable<Visibility> newValue)
        {
            if (this.Control != null)
                this.Control.UpdateExpansionIndicatorVisibility();
        }

        #endregion // ExpansionIndicatorVisibility

        #region ExpansionIndicatorStyle

        /// <summary>
        /// Identifies the <see cref="ExpansionIndicatorStyle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ExpansionIndicatorStyleProperty =
            DependencyProperty.Register("ExpansionIndicatorStyle", typeof(Style), typeof(OrgChartNode),
            new PropertyMetadata(null, new PropertyChangedCallback(OnExpansionIndicatorStyleChanged)));

        /// <summary>
        /// Gets or sets the tree expansion indicator style for this node.
        /// </summary>
        /// <remarks>
        /// <p class="body">By default, expansion indicators are visible only for nodes with children. SetValue to <b>null</b> resets the value to inherit the setting from the <b>XamOrgChart</b>.</p>
        /// </remarks>
        public Style ExpansionIndicatorStyle
        {
            get
            {
                return (Style)this.GetValue(ExpansionIndicatorStyleProperty);
            }
            set
            {
                this.SetValue(ExpansionIndicatorStyleProperty, value);
            }
        }

        private static void OnExpansionIndicatorStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as OrgChartNode).OnExpansionIndicatorStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        private void OnExpansionIndicatorStyleChanged(Style oldValue, Style newValue)
        {
            if (this.Control != null)
                this.Control.UpdateExpansionIndicatorStyle();
        }

        #endregion // ExpansionIndicatorStyle

        #endregion //Properties

        #region Methods


        #region Focus
        /// <summary>
        /// Use to apply additional highlighting to nodes of all levels to a desired node.
        /// </summary>
        /// <param name="toNode">Node to be highlighted to.</param>
        public IEnumerable<OrgChartNode> Highlight(OrgChartNode toNode)
        {
            // Returns the chain of nodes from this node to toNode through their nearest common
            // ancestor, both ends included. The list is empty when toNode is this node or when no
            // common ancestor is found. Example with root R, children A and B, and A's child C:
            // C.Highlight(B) climbs from C to A (B's level 1), then steps both sides to R, where
            // they meet, giving C, A, R, B.
            var list = new List<OrgChartNode>();

            if (toNode == this)
                return list;

            var firstPath = new List<OrgChartNode>();
            firstPath.Add(this);
            var secondPath = new List<OrgChartNode>();
            secondPath.Add(toNode);


            OrgChartNode firstNode = this;

            // If first Node is deeper in the tree than the second node, move to
            // the tree to get them at the same level. Check if we don't finish the move at child node of the second
            if (firstNode.Level > toNode.Level)
            {
                // The climb stops early when firstNode's parent is toNode, which makes a
                // descendant of toNode yield the straight vertical path. For example,
                // C.Highlight(A) returns C, A without entering the loop body.
                while (firstNode.Level > toNode.Level && firstNode.ParentNode != toNode)
                {
                    firstNode = firstNode.ParentNode;
                    firstPath.Add(firstNode);
                }


                // If we finished the move at child node of the second one, return the path
                if (firstNode.ParentNode == toNode)
                {
                    firstPath.Add(toNode);
                    return firstPath;
                }

            }
            // Else move the second node to get both at the same level and check
            // Check if we don't finish the move at the first node
            else if (firstNode.Level < toNode.Level)
            {
                // Mirror case: toNode climbs instead, and its path is reversed so the result still
                // starts at this node. For example, A.Highlight(C) returns A, C.
                while (toNode.Level > firstNode.Level && toNode.ParentNode != firstNode)
                {
                    toNode = toNode.ParentNode;
                    secondPath.Add(toNode);
                }

                // If we finished the move at first node, return the path
                if (toNode.ParentNode == firstNode)
                {
                    secondPath.Add(firstNode);
                    secondPath.Reverse();
                    return secondPath;
                }
            }

            // Both sides are now at the same level but are different nodes. They step to their
            // parents together, adding each visited node to its own path, until they reach the
            // same node. That node is added once, then the second path is appended in reverse, so
            // the list runs from this node to the ancestor to toNode.
            firstNode = firstNode.ParentNode;
            toNode = toNode.ParentNode;

            // Both nodes are at the same level. Move backwards to Parents until your paths meet at the same node
            while (firstNode != null && toNode != null)
            {
                if (firstNode == toNode)
                {
                    firstPath.Add(firstNode);
                    list.AddRange(firstPath);
                    secondPath.Reverse();
                    list.AddRange(secondPath);
                    list.TrimExcess();
                    return list;
                }
                firstPath.Add(firstNode);
                secondPath.Add(toNode);
                firstNode = firstNode.ParentNode;
                toNode = toNode.ParentNode;
            }

            // Reached only when both walks pass the root without meeting; the list is still empty
            // then.
            return list;
        }

        /// <summary>
        /// Use to apply additional highlighting to nodes up to a specified number of parent levels.
        /// </summary>
        /// <param name="levels">Number of parent levels to which highlighting will be applied.</param>
        public IEnumerable<OrgChartNode> HighlightParents(int levels)
        {
            // Collects up to 'levels' ancestors, nearest first, and stops early at the root. It
            // returns empty for levels of zero or less. For example, a level-3 node with levels 5
            // yields 3 nodes: parent, grandparent, root.
            var list = new List<OrgChartNode>();
            for (OrgChartNode node = this.ParentNode; node != null && levels > 0; node = node.ParentNode, levels--)
                list.Add(node);
            return list;
        }

        /// <summary>
        /// Use to apply additional highlighting to nodes up to a specified number of child levels.
        /// </summary>
        /// <param name="levels">Number of child levels to which highlighting will be applied.</param>
        public IEnumerable<OrgChartNode> HighlightChildren(int levels)
        {
            // Breadth-first: adds all direct children, then each further generation, for 'levels'
            // generations in total. Levels 2 gives the children, then the grandchildren. Expansion
            // state is ignored because ChildItems keeps children whether or not the node is
            // expanded.
            List<OrgChartNode> list = new List<OrgChartNode>();

            if (levels < 1)
                return list;

            var childs = new List<OrgChartNode>();
            childs.AddRange(this.ChildItems);
            list.AddRange(childs);

            // One generation has been added. Each loop pass adds the next one until levels reaches
            // zero, or adds nothing once a generation has no children.
            levels--;

            while (levels > 0)
            {
                var result = new List<OrgChartNode>();
                foreach (var child in childs)
                    result.AddRange(child.ChildItems);

                levels--;
                list.AddRange(result);

                childs = result;
            }
            list.TrimExcess();
            return list;
        }
        #endregion // Focus

        #region HandleKeyDown

        /// <summary>
        /// The return value reports whether the key was consumed. Space selects the node through
        /// the chart but still returns false.
        /// </summary>
        internal bool HandleKeyDown(KeyEventArgs e)
        {
            bool handled = false;
            Key key = e.Key;
            XamOrgChart orgChart = this.OrgChart;
            ModifierKeys modifiers = Keyboard.Modifiers;
            // The chart is mirrored in right-to-left layout, so Left and Right are swapped to keep
            // the arrow keys moving in their on-screen direction.
            if (orgChart.FlowDirection == FlowDirection.RightToLeft)
            {
                if (key == Key.Left)
                    key = Key.Right;
                else if (key == Key.Right)
                    key = Key.Left;
            }

            switch (key)
            {
                // Add and Subtract are the numeric keypad plus and minus keys. Setting IsExpanded
                // to a value it already has does nothing.
                case Key.Add:
                    this.IsExpanded = true;
                    handled = true;
                    break;
                case Key.Subtract:
                    this.IsExpanded = false;
                    handled = true;
                    break;
                case Key.Enter:
                    this.IsExpanded = !this.IsExpanded;
                    handled = true;
                    break;
                case Key.Right:
                    this.FocusRight();
                    handled = true;
                    break;
                case Key.Left:
                    this.FocusLeft();
                    handled = true;
                    break;
                case Key.Up:
                    this.FocusTop();
                    handled = true;
                    break;
                case Key.Down:
                    this.FocusBottom();
                    handled = true;
                    break;
                case Key.Space:
                    this.OrgChart.SelectNode(this, OrgChartInvokeAction.Click);
                    break;
            }
            return handled;
        }

        #endregion // HandleKeyDown

        /// <summary>
        /// DataContext is always the data item. Content comes from the first option that applies:
        /// the layout's ItemTemplate with the data item as content, then the value at the layout's
        /// DisplayMemberPath, then the data's ToString. With null data and no template or path,
        /// Content is left as it was. InitStyle is applied last.
        /// </summary>
        internal void InitializeContent(OrgChartNodeControl nodeCtrl)
        {
            nodeCtrl.DataContext = this.Data;

            if (this.NodeLayout != null)
            {
                if (this.NodeLayout.ItemTemplate != null)
                {
                    nodeCtrl.ContentTemplate = this.NodeLayout.ItemTemplate;
                    nodeCtrl.Content = this.Data;
                }
                else if (!String.IsNullOrEmpty(this.NodeLayout.DisplayMemberPath))
                {
                    FastReflectionHelper frh = new FastReflectionHelper(false, this.NodeLayout.DisplayMemberPath);
                    nodeCtrl.Content = frh.GetPropertyValue(this.Data);
                }
                else if (this.Data != null)
                    nodeCtrl.Content = this.Data.ToString();
            }
            else if (this.Data != null)
                nodeCtrl.Content = this.Data.ToString();

            InitStyle(nodeCtrl);
        }

        /// <summary>
        /// Returns the deepest level reached through visible branches; a collapsed node, or one at
        /// MaxDepth, counts only its own level. For example, an expanded root with an expanded
        /// level-1 child whose level-2 children are collapsed returns 2.
        /// </summary>
        internal int CalculateActualDepth()
        {
            if (!AreChildrenVisible)
                return Level;

            int MaxLevel = this.Level;
            foreach (var intenalChild in ChildItems)
            {
                int childDepth = intenalChild.CalculateActualDepth();
                if (MaxLevel < childDepth)
                    MaxLevel = childDepth;
            }

            return MaxLevel;
        }

        #endregion //Methods

        #endregion // Public members


        #region Internal members

        #region Properties

        internal double X
        {
            get;
            set;
        }
        internal double Y
        {
            get;
            set;
        }
        /// <summary>
        /// The focus-navigation methods take each node's centre from this rectangle.
        /// </summary>
        internal Rect Bounds
        {
            get;
            set;
        }
        /// <summary>
        /// Set by InitializeNode: true only when an earlier ElementSize exists and differs from the
        /// size of the newly bound control.
        /// </summary>
        internal bool IsSizeChanged
        {
            get;
            set;
        }

        /// <summary>
        /// A MaxDepth of -1 or less means no limit. Otherwise a node at that level or deeper never
        /// shows children. With MaxDepth 2, levels 0 and 1 can show children and level 2 cannot.
        /// </summary>
        internal bool IsMaxDepthAchieved
        {
            get
            {
                int depth = this.OrgChart.MaxDepth;
                if (depth > -1 && this.Level >= depth)
                    return true;

                return false;
            }
        }
        /// <summary>
        /// MeasureChildren and CalculateActualDepth both use this to decide whether to descend into
        /// the children.
        /// </summary>
        internal bool AreChildrenVisible
        {
            get
            {
                return !this.IsMaxDepthAchieved && this.IsExpanded;
            }
        }
        internal Size ElementSize
        {
            get;
            set;
        }
        internal Size AccumulatedSize
        {
            get { return _accumulatedSize; }
            set { _accumulatedSize = value; }
        }

        /// <summary>
        /// Spacing around the node: the layout's own buffer unless it is NaN, otherwise the
        /// chart's, with NaN or negative results clamped to 0. For example, a NaN layout horizontal
        /// buffer, a chart value of 20 and a layout vertical buffer of -5 give 20 x 0. The root
        /// gets 0 x 0, and that value is not cached.
        /// </summary>
        internal Size ActualBuffer
        {
            get
            {
                // A cached value is returned until MeasureChildren or the setter puts Size.Empty
                // back.
                if (_actualBuffer.IsEmpty == false)
                    return _actualBuffer;

                XamOrgChart orgChart = this.OrgChart;

                if (orgChart.RootNode == this)
                    return new Size(0, 0);

                double horBuffer = this.NodeLayout == null || Double.IsNaN(this.NodeLayout.HorizontalNodeBuffer)
                    ? orgChart.HorizontalNodeBuffer : this.NodeLayout.HorizontalNodeBuffer;
                double verBuffer = this.NodeLayout == null || Double.IsNaN(this.NodeLayout.VerticalNodeBuffer)
                    ? orgChart.VerticalNodeBuffer : this.NodeLayout.VerticalNodeBuffer;

                if (Double.IsNaN(horBuffer) || horBuffer < 0)
                    horBuffer = 0;

                if (Double.IsNaN(verBuffer) || verBuffer < 0)
                    verBuffer = 0;

                _actualBuffer = new Size(horBuffer, verBuffer);

                return _actualBuffer;
            }
            set
            {
                _actualBuffer = value;
            }
        }
        /// <summary>
        /// Children grouped into one block per item source. GetItemsSourceStartIndex finds a
        /// source's block by summing the counts of the wrappers enumerated before it.
        /// </summary>
        internal List<OrgChartNode> ChildItems
        {
            get;
            set;
        }

        /// <summary>
        /// While true, IsExpanded changes only store the value. SetExpansionLevel and
        /// InsertChildItems set it around their changes and clear it afterwards.
        /// </summary>
        internal bool IsStoppedRearrange
        {
            get;
            set;
        }

        /// <summary>
        /// When true and not forced, MeasureItem skips this node, except for the root, which is
        /// measured every time.
        /// </summary>
        internal bool IsMeasured
        {
            get;
            set;
        }

        #endregion //Properties

        #region Methods

        #region ItemsSources

        /// <summary>
        /// Registering a source again with the same child property name is a no-op.
        /// </summary>
        internal void AddItemsSource(IEnumerable itemsSource, string childrenPropertyName)
        {
            if (this.ChildPropertyNamesByItemsSource.ContainsKey(itemsSource)
                && this.ChildPropertyNamesByItemsSource[itemsSource] == childrenPropertyName)
                return;

            this.ItemsSources.Add(itemsSource);

            this.ChildPropertyNamesByItemsSource[itemsSource] = childrenPropertyName;

            // Each source gets its own wrapper, subscribed to FastItemsSourceEvent and given the
            // chart's dispatcher when a chart is set.
            FastItemsSource fiss = new FastItemsSource();
            fiss.Event += FastItemsSourceEvent;
            fiss.Dispatcher = this.OrgChart == null ? null : this.OrgChart.Dispatcher;
            this.FastItemsSourcesByItemsSource[itemsSource] = fiss;

            // IsInitializing is held true while the source is assigned, so FastItemsSourceEvent
            // skips its RearrangeElements call for events handled meanwhile. OrgChart must be
            // non-null here.
            this.OrgChart.IsInitializing = true;
            fiss.ItemsSource = itemsSource;
            this.OrgChart.IsInitializing = false;
        }

        /// <summary>
        /// Unsubscribes the wrapper and forgets both it and the property name. The source must be
        /// registered, because the dictionary indexer throws for an unknown key. Child nodes
        /// already built from the source stay in ChildItems unless the caller removes them first,
        /// as the Change case does with RemoveChildItems.
        /// </summary>
        internal void RemoveItemsSource(IEnumerable itemsSource)
        {
            this.FastItemsSourcesByItemsSource[itemsSource].Event -= FastItemsSourceEvent;
            this.FastItemsSourcesByItemsSource.Remove(itemsSource);
            this.ChildPropertyNamesByItemsSource.Remove(itemsSource);
            this.ItemsSources.Remove(itemsSource);
        }

        /// <summary>
        /// RemoveItemsSource removes the entry from ItemsSources, so taking index 0 each time
        /// drains the list. The recursion then clears every child's sources, but the child nodes
        /// themselves remain.
        /// </summary>
        internal void ClearItemsSources()
        {

            while (this.ItemsSources.Count > 0)
            {
                this.RemoveItemsSource(this.ItemsSources[0]);
            }

            foreach (OrgChartNode childNode in ChildNodes)
            {
                childNode.ClearItemsSources();
            }
        }

        #endregion // ItemsSources

        /// <summary>
        /// Post-order: visible children are measured before the node itself. Every visited node
        /// increments TotalNodesCount, including a collapsed node, but nodes below a collapsed or
        /// max-depth node are not visited.
        /// </summary>
        internal void MeasureChildren(bool forceMeasure = false)
        {
            // Clearing the cached buffer makes ActualBuffer read the layout and chart settings
            // again during this pass.
            this.ActualBuffer = Size.Empty;
            this.OrgChart.TotalNodesCount++;
            if (AreChildrenVisible)
            {
                for (int i = 0; i < ChildItems.Count; i++)
                {
                    ChildItems[i].MeasureChildren(forceMeasure);
                }
            }

            MeasureItem(forceMeasure);
        }

        /// <summary>
        /// Meant for the root only; any other node throws. Returns Rect.Empty when either
        /// accumulated dimension is 0, otherwise a rectangle at the origin with the accumulated
        /// size.
        /// </summary>
        internal Rect ItemRect()
        {
            if (this != this.OrgChart.RootNode)
                throw new NotImplementedException();

            if (this.AccumulatedSize.Width == 0 || this.AccumulatedSize.Height == 0)
                return Rect.Empty;

            return new Rect(0, 0, AccumulatedSize.Width, AccumulatedSize.Height);
        }

        /// <summary>
        /// Sets IsExpanded across the subtree: nodes at level 'level' or deeper collapse, shallower
        /// ones expand, and the root always expands. Calling it from the root with 2 leaves levels
        /// 0 and 1 expanded and collapses level 2 and below, so three levels show. Recursive calls
        /// always run in silent mode, so the children's changes neither rearrange the chart nor
        /// raise PropertyChanged.
        /// </summary>
        internal void SetExpansionLevel(int level, bool isInExpandingMode = false)
        {
            if (!isInExpandingMode)
                this.IsStoppedRearrange = true;

            // Cleared on every node visited, so the next measure pass does not skip any of them.
            this.IsMeasured = false;
            if (Level >= level && Level > 0)
                IsExpanded = false;
            else
                IsExpanded = true;

            foreach (var child in this.ChildNodes)
                child.SetExpansionLevel(level);

            this.IsStoppedRearrange = false;
        }


        #endregion //Methods

        #endregion //Internal members


        #region Private members

        #region Properties

        /// <summary>
        /// The child property name each source was registered with. The Change case searches it by
        /// value to find the source that a changed property feeds.
        /// </summary>
        private Dictionary<IEnumerable, string> ChildPropertyNamesByItemsSource
        {
            get;
            set;
        }

        /// <summary>
        /// The wrapper for each source. Its enumeration order decides where each source's block of
        /// children starts in ChildItems.
        /// </summary>
        private Dictionary<IEnumerable, FastItemsSource> FastItemsSourcesByItemsSource
        {
            get;
            set;
        }

        private ObservableCollection<IEnumerable> ItemsSources
        {
            get;
            set;
        }
        /// <summary>
        /// The wrapper of the parent's source that produced this node. RemoveChildItems removes a
        /// node only when this matches the sender.
        /// </summary>
        private FastItemsSource ParentFastItemsSource
        {
            get;
            set;
        }

        /// <summary>
        /// FastItemsSourceEvent sets this when entering if it is null. The pass that finds it equal
        /// to this at the end does the remeasure and rearrange and resets it to null.
        /// </summary>
        private OrgChartNode ChangeNode
        {
            get;
            set;
        }

        #endregion // Properties

        #region Methods

        #region Focus
        /// <summary>
        /// Moves keyboard focus to the node's control and does nothing when the node has no
        /// control.
        /// </summary>
        private void Focus()
        {
            if (this.Control != null)
                this.Control.Focus();
        }

        /// <summary>
        /// Among navigable nodes whose centre lies left of this centre, picks the smallest
        /// horizontal gap plus NavigationConstant times the vertical gap. From centre (100,100), a
        /// node at (60,100) scores 40 and one at (90,70) scores 10+60=70, so the first is chosen.
        /// Nothing happens when no node qualifies.
        /// </summary>
        private void FocusLeft()
        {
            var list = this.OrgChart.NodesPanel.GetNodes();
            OrgChartNode closestNode = null;
            Point center = new Point(this.Bounds.Left + this.Bounds.Width / 2, this.Bounds.Top + this.Bounds.Height / 2);
            double distance = Double.MaxValue;
            foreach (var node in list)
            {
                if (CanNavigateTo(node))
                {
                    var nodeCenter = new Point(node.Bounds.Left + node.Bounds.Width / 2, node.Bounds.Top + node.Bounds.Height / 2);
                    if (node != this && nodeCenter.X < center.X)
                    {
                        double tempDistance = Math.Abs(center.X - nodeCenter.X) + NavigationConstant * Math.Abs(center.Y - nodeCenter.Y);
                        if (distance > tempDistance)
                        {
                            closestNode = node;
                            distance = tempDistance;
                        }
                    }
                }
            }

            if (closestNode is not null)
                closestNode.Focus();
        }

        /// <summary>
        /// Mirror of FocusLeft for centres to the right. On a tie the node enumerated first is
        /// kept, because only a strictly smaller score replaces it.
        /// </summary>
        private void FocusRight()
        {
            var list = this.OrgChart.NodesPanel.GetNodes();
            OrgChartNode closestNode = null;
            Point center = new Point(this.Bounds.Left + this.Bounds.Width / 2, this.Bounds.Top + this.Bounds.Height / 2);
            double distance = Double.MaxValue;
            foreach (var node in list)
            {
                if (CanNavigateTo(node))
                {
                    var nodeCenter = new Point(node.Bounds.Left + node.Bounds.Width / 2, node.Bounds.Top + node.Bounds.Height / 2);
                    if (node != this && nodeCenter.X > center.X)
                    {
                        double tempDistance = Math.Abs(center.X - nodeCenter.X) + NavigationConstant * Math.Abs(center.Y - nodeCenter.Y);
                        if (distance > tempDistance)
                        {
                            closestNode = node;
                            distance = tempDistance;
                        }
                    }
                }
            }

            if (closestNode is not null)
                closestNode.Focus();
        }

        /// <summary>
        /// Vertical moves weight the horizontal gap instead, so a node straight above beats a
        /// diagonal one. Y grows downward in WPF, so 'top' means a smaller Y.
        /// </summary>
        private void FocusTop()
        {
            var list = this.OrgChart.NodesPanel.GetNodes();
            OrgChartNode closestNode = null;
            Point center = new Point(this.Bounds.Left + this.Bounds.Width / 2, this.Bounds.Top + this.Bounds.Height / 2);
            double distance = Double.MaxValue;
            foreach (var node in list)
            {
                if (CanNavigateTo(node))
                {
                    var nodeCenter = new Point(node.Bounds.Left + node.Bounds.Width / 2, node.Bounds.Top + node.Bounds.Height / 2);
                    if (node != this && nodeCenter.Y < center.Y)
                    {
                        double tempDistance = NavigationConstant * Math.Abs(center.X - nodeCenter.X) + Math.Abs(center.Y - nodeCenter.Y);
                        if (distance > tempDistance)
                        {
                            closestNode = node;
                            distance = tempDistance;
                        }
                    }
                }
            }
            if (closestNode is not null)
                closestNode.Focus();
        }

        /// <summary>
        /// Mirror of FocusTop for centres with a larger Y, that is, lower on screen.
        /// </summary>
        private void FocusBottom()
        {
            var list = this.OrgChart.NodesPanel.GetNodes();
            OrgChartNode closestNode = null;
            Point center = new Point(this.Bounds.Left + this.Bounds.Width / 2, this.Bounds.Top + this.Bounds.Height / 2);
            double distance = Double.MaxValue;
            foreach (var node in list)
            {
                if (CanNavigateTo(node))
                {
                    var nodeCenter = new Point(node.Bounds.Left + node.Bounds.Width / 2, node.Bounds.Top + node.Bounds.Height / 2);
                    if (node != this && nodeCenter.Y > center.Y)
                    {
                        double tempDistance = NavigationConstant * Math.Abs(center.X - nodeCenter.X) + Math.Abs(center.Y - nodeCenter.Y);
                        if (distance > tempDistance)
                        {
                            closestNode = node;
                            distance = tempDistance;
                        }
                    }
                }

            }
            if (closestNode is not null)
                closestNode.Focus();
        }

        /// <summary>
        /// Only a node with a control that is visible and enabled can take focus.
        /// </summary>
        private bool CanNavigateTo(OrgChartNode node)
        {
            if (node.Control == null || node.Control.Visibility != Visibility.Visible || !node.Control.IsEnabled)
                return false;
            return true;
        }
        #endregion // Focus

        /// <summary>
        /// The child sits one level below this node and shares its chart.
        /// </summary>
        private OrgChartNode CreateChildNode()
        {
            return new OrgChartNode() { Level = this.Level + 1, ParentNode = this, OrgChart = this.OrgChart };
        }

        /// <summary>
        /// Skips the work when already measured and not forced, except for the root, which is
        /// measured every time. The node is marked measured before the chart's layout runs. The
        /// layout's result is returned, or false when skipped.
        /// </summary>
        private bool MeasureItem(bool forceMeasure = false)
        {
            if (!forceMeasure && this.IsMeasured && this != this.OrgChart.RootNode)
                return false;

            this.IsMeasured = true;
            return this.OrgChart.Layout.MeasureItem(this);
        }

        /// <summary>
        /// Removes this node's content, template, tooltip and local style from the outgoing control
        /// so it keeps nothing from this node. The chart's active node is cleared if it was this
        /// node.
        /// </summary>
        private void CleanupNode()
        {
            if (this.Control == null)
                return;

            ToolTipService.SetToolTip(this.Control, null);
            this.Control.Content = null;
            this.Control.ContentTemplate = null;
            this.Control.ClearValue(FrameworkElement.StyleProperty);

            if (this.OrgChart.ActiveNode == this)
                this.OrgChart.ActiveNode = null;
        }

        /// <summary>
        /// Binds the node to the control, fills content, style and tooltip, then compares the
        /// control's size with the last ElementSize. IsSizeChanged is false when there was no
        /// earlier size or no control.
        /// </summary>
        private void InitializeNode()
        {
            if (this.Control != null)
            {
                this.Control.Node = this;
                this.InitializeContent(this.Control);
                this.InitializeToolTip(this.Control);

                if (!this.ElementSize.IsEmpty)
                {
                    var newSize = this.Control.GetSize();
                    this.IsSizeChanged = this.ElementSize != newSize;
                }
                else
                    this.IsSizeChanged = false;
            }
            else
                this.IsSizeChanged = false;
        }

        /// <summary>
        /// A tooltip needs a layout and both the chart's and the layout's AllowToolTips. A
        /// ToolTipContentTemplate takes priority and shows the whole data item through it.
        /// Otherwise ToolTipPath supplies the value. With neither, no tooltip is set.
        /// </summary>
        private void InitializeToolTip(OrgChartNodeControl node)
        {
            if (this.NodeLayout == null || !this.OrgChart.AllowToolTips || !this.NodeLayout.AllowToolTips)
                return;


            if (this.NodeLayout.ToolTipContentTemplate != null)
            {
                var toolTip = new ToolTip();
                toolTip.Content = this.Data;
                toolTip.ContentTemplate = this.NodeLayout.ToolTipContentTemplate;

                if (this.OrgChart.ToolTipStyle != null)
                    toolTip.Style = this.OrgChart.ToolTipStyle;

                ToolTipService.SetToolTip(node, toolTip);
                return;
            }



            if (!String.IsNullOrEmpty(this.NodeLayout.ToolTipPath))
            {

                FastReflectionHelper frh = new FastReflectionHelper(false, this.NodeLayout.ToolTipPath);

                var toolTip = new ToolTip();
                toolTip.Content = frh.GetPropertyValue(this.Data);
                toolTip.ContentTemplate = this.NodeLayout.ToolTipContentTemplate;

                if (this.OrgChart.ToolTipStyle != null)
                    toolTip.Style = this.OrgChart.ToolTipStyle;

                ToolTipService.SetToolTip(node, toolTip);
            }

        }

        /// <summary>
        /// Precedence: the node's own Style, then the layout's NodeStyle, then the chart's
        /// NodeStyle. If none is set, any local style on the control is cleared so an earlier
        /// assignment does not remain.
        /// </summary>
        private void InitStyle(OrgChartNodeControl nodeCtrl)
        {
            if (this.Style is not null)
            {
                nodeCtrl.Style = this.Style;
                return;
            }


            if (this.NodeLayout is not null)
            {
                if (this.NodeLayout.NodeStyle is not null)
                {
                    nodeCtrl.Style = this.NodeLayout.NodeStyle;
                    return;
                }
            }

            if (this.OrgChart is not null)
            {
                if (this.OrgChart.NodeStyle is not null)
                {
                    nodeCtrl.Style = this.OrgChart.NodeStyle;
                    return;
                }
            }

            nodeCtrl.ClearValue(OrgChartNodeControl.StyleProperty);
        }

        /// <summary>
        /// Applies one change from one of this node's item sources to ChildItems, where event
        /// positions are relative to the sending source. Unless IsInitializing, it then clears
        /// IsMeasured on this node and its parent and rearranges the chart.
        /// </summary>
        private void FastItemsSourceEvent(
            object sender, FastItemsSourceEventArgs ea)
        {
            if (this.ChangeNode == null)
                this.ChangeNode = this;


            FastItemsSource fiss = sender as FastItemsSource;
            switch (ea.Action)
            {
                // ea.Position is relative to the source, so the source's start index is added to
                // find the changed item's node in ChildItems.
                case FastItemsSourceEventAction.Change:
                    // ChildPropertyName changed
                    var parentNode = ChildItems[GetItemsSourceStartIndex(fiss) + ea.Position];
                    // Reacts only when the changed property is one the child uses for its own
                    // children. The source registered under that name loses its child nodes and
                    // its registration, then InitializeChildCollections runs for that child again.
                    if (parentNode.NodeLayout != null && parentNode.ChildPropertyNamesByItemsSource.ContainsValue(ea.PropertyName))
                    {

                        IEnumerable oldItemsSource = null;
                        foreach (var item in parentNode.ChildPropertyNamesByItemsSource)
                            if (item.Value == ea.PropertyName)
                            {
                                oldItemsSource = item.Key;
                                break;
                            }

                        if (oldItemsSource != null)
                        {
                            var oldFis = parentNode.FastItemsSourcesByItemsSource[oldItemsSource];
                            parentNode.RemoveChildItems(oldFis, 0, oldFis.Count);
                            parentNode.RemoveItemsSource(oldItemsSource);
                        }
                        this.OrgChart.NodeLayoutManager.InitializeChildCollections(parentNode);
                    }

                    break;

                // The count is the whole of ChildItems, but RemoveChildItems clamps it to the
                // nodes from the sender's offset onward.
                case FastItemsSourceEventAction.Reset:
                    this.RemoveChildItems(fiss, 0, this.ChildItems.Count);
                    break;

                case FastItemsSourceEventAction.Insert:
                    this.InsertChildItems(fiss, ea.Position, ea.Count);
                    break;

                case FastItemsSourceEventAction.Remove:
                    // The selection is copied first because RemoveChildItems unselects each
                    // removed node through UnselectNodeHierarchicaly. The chart then receives the
                    // old and new selection.
                    SelectedOrgChartNodesCollection oldSelectionCollection = new SelectedOrgChartNodesCollection(this.OrgChart);
                    oldSelectionCollection.InternalAddRangeSilently(this.OrgChart.SelectedNodes);

                    this.RemoveChildItems(fiss, ea.Position, ea.Count);

                    this.OrgChart.OnSelectedNodesCollectionChanged(oldSelectionCollection, this.OrgChart.SelectedNodes);
                    break;

                case FastItemsSourceEventAction.Replace:
                    // Nodes in the range are recreated from the new items, so they start with
                    // default expansion and rebuilt child collections.
                    this.RemoveChildItems(fiss, ea.Position, ea.Count);
                    this.InsertChildItems(fiss, ea.Position, ea.Count);
                    break;
            }
            // Only the pass that claimed ChangeNode finishes. Just this node and its parent are
            // invalidated, not higher ancestors.
            if (this.ChangeNode == this)
            {
                this.IsMeasured = false;
                if (this.ParentNode != null)
                    this.ParentNode.IsMeasured = false;

                if (!this.OrgChart.IsInitializing)
                    this.OrgChart.RearrangeElements(true, false);
                this.ChangeNode = null;
            }
        }

        /// <summary>
        /// Creates 'count' nodes for source items position through position+count-1, gives each a
        /// layout, and inserts them as one range at the source's offset plus position. If one
        /// source of 3 items precedes the sender and position is 1, the new nodes start at index 4.
        /// </summary>
        private void InsertChildItems(FastItemsSource sender, int position, int count)
        {

            List<OrgChartNode> items = new List<OrgChartNode>() { Capacity = count };
            for (int i = 0; i < count; i++)
            {
                OrgChartNode node = this.CreateChildNode();
                node.Data = sender[position + i];
                node.ParentFastItemsSource = sender;
                // An InitialTreeDepth of -1 means no initial limit. Otherwise nodes at or past it
                // start collapsed, and IsStoppedRearrange keeps that from rearranging the chart or
                // raising a notification.
                if (this.OrgChart.InitialTreeDepth != -1 && node.Level >= this.OrgChart.InitialTreeDepth)
                {
                    node.IsStoppedRearrange = true;
                    node.IsExpanded = false;
                    node.IsStoppedRearrange = false;
                }

                // Layout choice depends on the data item, this node's layout and level, and the
                // child property name the sender was registered with.
                OrgChartNodeLayout nl = this.OrgChart.NodeLayoutManager.GetNodeLayout(node.Data, this.NodeLayout, this.Level, ChildPropertyNamesByItemsSource[sender.ItemsSource]);
                node.NodeLayout = nl;

                items.Add(node);
            }

            int startIndex = GetItemsSourceStartIndex(sender);
            ChildItems.InsertRange(startIndex + position, items);

            // Each new child initializes its own child collections only after the whole range is
            // in ChildItems.
            for (int i = 0; i < count; i++)
            {
                var child = ChildItems[startIndex + position + i];
                this.OrgChart.NodeLayoutManager.InitializeChildCollections(child);
            }
        }

        /// <summary>
        /// Removes up to 'count' nodes at the source's offset plus position. The count is limited
        /// to the nodes from the source's offset onward. Each removed node is unselected with its
        /// hierarchy and derendered from the panel before it leaves ChildItems.
        /// </summary>
        private void RemoveChildItems(FastItemsSource sender, int position, int count)
        {
            int startIndex = GetItemsSourceStartIndex(sender);
            int itemIndex = startIndex + position;

            count = Math.Min(ChildItems.Count - startIndex, count);

            for (int i = 0; i < count; i++)
            {
                var removedOrgChart = ChildItems[itemIndex];
                if (removedOrgChart.ParentFastItemsSource == sender)
                {
                    this.OrgChart.UnselectNodeHierarchicaly(removedOrgChart);
                    this.OrgChart.NodesPanel.Derender(removedOrgChart);
                    // Removal stays at the same index because the later nodes shift down into it.
                    ChildItems.RemoveAt(itemIndex);
                }
            }
        }

        /// <summary>
        /// Returns where a source's block starts in ChildItems: the sum of Count over the wrappers
        /// enumerated before it. Preceding sources of 3 and 5 items give 8. A wrapper that is not
        /// in the dictionary gets the total of all counts.
        /// </summary>
        private int GetItemsSourceStartIndex(FastItemsSource fis)
        {
            int startIndex = 0;
            foreach (var pair in FastItemsSourcesByItemsSource)
            {
                if (pair.Value == fis)
                    break;
                startIndex += pair.Value.Count;
            }
            return startIndex;
        }

        #endregion //Methods

        #endregion //Private members


        #region ISelectableNode Members

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="OrgChartNode"/> is selected.
        /// </summary>
        public virtual Boolean IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Without a layout the setter does nothing. The field is never written here; only
                // SetSelected changes it. PropertyChanged is raised when the requested value
                // differs from the value held before the chart call.
                if (this.NodeLayout == null)
                    return;
                Boolean changed = _isSelected;
                if (value)
                    OrgChart.SelectNode(this, OrgChartInvokeAction.Code);
                else
                    OrgChart.UnselectNode(this);
                if (changed != value)
                    OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Used internally. Don't call this method directly. Use 'IsSelected' property instead.
        /// </summary>
        /// <param name="isSelected">True if the item should be selected.</param>
        protected internal virtual void SetSelected(Boolean isSelected)
        {
            // Stores the state and asks the attached control, if any, to refresh its visual state.
            _isSelected = isSelected;
            if (this.Control != null)
                this.Control.UpdateVisualState(false);
        }

        #region ISelectableObject Members

        /// <summary>
        /// Explicit interface members forward to the public ones, so callers through the interface
        /// get the same layout check and routing through the chart.
        /// </summary>
        Boolean ISelectableObject.IsSelected
        {
            get
            {
                return this.IsSelected;
            }
            set
            {
                this.IsSelected = value;
            }
        }

        void ISelectableObject.SetSelected(Boolean isSelected)
        {
            this.SetSelected(isSelected);
        }

        #endregion

        #endregion
    }
}
