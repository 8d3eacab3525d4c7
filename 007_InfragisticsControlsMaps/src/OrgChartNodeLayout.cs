/*
 * Holds the display and spacing settings that a chart applies to one group of nodes, with child
 * layouts nested in NodeLayouts to form a tree. Every dependency property's change callback and
 * the NodeLayouts setter report to OnPropertyUpdated, which sorts the change into one of two
 * kinds. TargetTypeName, NodeLayouts, Key and ExcludeProperties make the owning chart rebuild
 * through InitOrgChart; every other setting only makes it re-arrange its elements. The owning
 * chart is pushed down the tree by the OrgChart setters of layout and collection calling each
 * other, so setting it on the root reaches every nested layout. The collection also rebuilds the
 * chart on any change and offers first-match lookups by Key or TargetTypeName.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls.Maps
{
    #region OrgChartNodeLayout
    /// <summary>
    /// Defines the layout structure for nodes with specific data.
    /// </summary>
    [DesignTimeVisible(false)]
    [StyleTypedProperty(Property = "ExpansionIndicatorStyle", StyleTargetType = typeof(ToggleButton))]
    [StyleTypedProperty(Property = "NodeStyle", StyleTargetType = typeof(OrgChartNodeControl))]
    public class OrgChartNodeLayout : FrameworkElement, INotifyPropertyChanged
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="OrgChartNodeLayout"/> class.
        /// </summary>
        public OrgChartNodeLayout()
        {
            // Goes through the NodeLayouts setter, so OnPropertyUpdated runs here too; OrgChart is
            // still null at this point, so no chart is rebuilt and only PropertyChanged is raised.
            this.NodeLayouts = new OrgChartNodeLayoutCollection();
        }
        #endregion

        #region Properties

        /// <summary>
        /// These name constants are compared in OnPropertyUpdated to pick rebuild or re-arrange, so
        /// each must stay equal to the string it is checked against there.
        /// </summary>
        private const string NodeLayoutsPropertyName = "NodeLayouts";
        /// <summary>
        /// A plain field rather than a dependency property, so the framework raises no change
        /// callback; the setter calls OnPropertyUpdated itself.
        /// </summary>
        private OrgChartNodeLayoutCollection _nodeLayouts;

        /// <summary>
        /// Gets or sets the child <see cref="OrgChartNodeLayout"/> collection.
        /// </summary>
        public OrgChartNodeLayoutCollection NodeLayouts
        {
            get { return this._nodeLayouts; }
            set
            {
                // Kept only so the notification can report what was replaced.
                OrgChartNodeLayoutCollection oldValue = this._nodeLayouts;
                this._nodeLayouts = value;
                if (this._nodeLayouts != null)
                {
                    // The collection's OrgChart setter passes the chart on to every layout already
                    // in it, so a collection filled before assignment is attached in one step; a
                    // null collection is stored as is.
                    this._nodeLayouts.OrgChart = this.OrgChart;
                }
                // There is no equality check, so assigning the same collection again still
                // rebuilds the chart, because NodeLayouts is one of the rebuild properties.
                this.OnPropertyUpdated(OrgChartNodeLayout.NodeLayoutsPropertyName, oldValue, value);
            }
        }

        #region Key

        /// <summary>
        /// Key is a rebuild property: changing it makes the owning chart run InitOrgChart.
        /// </summary>
        private const string KeyPropertyName = "Key";

        /// <summary>
        /// Identifies the Key dependency property.
        /// </summary>
        public static readonly DependencyProperty KeyProperty = DependencyProperty.Register("Key", typeof(string), typeof(OrgChartNodeLayout), new PropertyMetadata(null, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e) { (sender as OrgChartNodeLayout).OnPropertyUpdated(OrgChartNodeLayout.KeyPropertyName, e.OldValue, e.NewValue); }));

        /// <summary>
        /// Gets or sets the key of the objects to load layout options for.
        /// </summary>
        public string Key
        {
            get
            {
                // Uses "as" and the metadata default is null, so an unset Key reads as null.
                return (this.GetValue(KeyProperty) as string);
            }
            set
            {
                // The change callback runs only when the stored value actually changes, so setting
                // an equal string triggers no rebuild.
                this.SetValue(KeyProperty, value);
            }
        }

        #endregion

        #region ExcludeProperties

        /// <summary>
        /// Changing ExcludeProperties rebuilds the chart rather than only re-arranging it.
        /// </summary>
        private const string ExcludePropertiesPropertyName = "ExcludeProperties";

        /// <summary>
        /// Identifies the ExcludeProperties dependency property.
        /// </summary>
        public static readonly DependencyProperty ExcludePropertiesProperty = DependencyProperty.Register("ExcludeProperties", typeof(string), typeof(OrgChartNodeLayout), new PropertyMetadata(null, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e) { (sender as OrgChartNodeLayout).OnPropertyUpdated(OrgChartNodeLayout.ExcludePropertiesPropertyName, e.OldValue, e.NewValue); }));

        /// <summary>
        /// Gets or sets whether to exclude general properties not specified in either nodelayout or datamembers.
        /// </summary>
        public string ExcludeProperties
        {
            get
            {
                // Defaults to null when never set.
                return (string)this.GetValue(OrgChartNodeLayout.ExcludePropertiesProperty);
            }
            set
            {
                this.SetValue(OrgChartNodeLayout.ExcludePropertiesProperty, value);
            }
        }

        #endregion

        #region TargetTypeName

        /// <summary>
        /// A rebuild property; the collection's FromTargetTypeName matches it by exact,
        /// case-sensitive string equality.
        /// </summary>
        private const string TargetTypeNamePropertyName = "TargetTypeName";

        /// <summary>
        /// Identifies the TargetTypeName dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetTypeNameProperty = DependencyProperty.Register("TargetTypeName", typeof(string), typeof(OrgChartNodeLayout), new PropertyMetadata((string)null, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e) { (sender as OrgChartNodeLayout).OnPropertyUpdated(OrgChartNodeLayout.TargetTypeNamePropertyName, e.OldValue, e.NewValue); }));

        /// <summary>
        /// Gets or sets the type name of the items that this layout applies to.
        /// </summary>
        public string TargetTypeName
        {
            get
            {
                return (string)this.GetValue(OrgChartNodeLayout.TargetTypeNameProperty);
            }
            set
            {
                this.SetValue(OrgChartNodeLayout.TargetTypeNameProperty, value);
            }
        }

        #endregion

        #region DisplayMemberPath

        /// <summary>
        /// Not among the rebuild properties, so a change only re-arranges the existing elements.
        /// </summary>
        private const string DisplayMemberPathPropertyName = "DisplayMemberPath";

        /// <summary>
        /// Identifies the DisplayMemberPath dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register("DisplayMemberPath", typeof(string), typeof(OrgChartNodeLayout), new PropertyMetadata((string)null, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e) { (sender as OrgChartNodeLayout).OnPropertyUpdated(OrgChartNodeLayout.DisplayMemberPathPropertyName, e.OldValue, e.NewValue); }));

        /// <summary>
        /// Gets or sets the display member path.
        /// </summary>
        public string DisplayMemberPath
        {
            get
            {
                return (string)this.GetValue(OrgChartNodeLayout.DisplayMemberPathProperty);
            }
            set
            {
                this.SetValue(OrgChartNodeLayout.DisplayMemberPathProperty, value);
            }
        }

        #endregion

        #region ItemTemplate

        /// <summary>
        /// Like DisplayMemberPath, a new template only leads to RearrangeElements(true, false), not
        /// to a rebuild.
        /// </summary>
        private const string ItemTemplatePropertyName = "ItemTemplate";

        /// <summary>
        /// Identifies the ItemTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(OrgChartNodeLayout), new PropertyMetadata((DataTemplate)null, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e) { (sender as OrgChartNodeLayout).OnPropertyUpdated(OrgChartNodeLayout.ItemTemplatePropertyName, e.OldValue, e.NewValue); }));

        /// <summary>
        /// Gets or sets default display template.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get
            {
                return (DataTemplate)this.GetValue(OrgChartNodeLayout.ItemTemplateProperty);
            }
            set
            {
                this.SetValue(OrgChartNodeLayout.ItemTemplateProperty, value);
            }
        }

        #endregion

        #region ExpansionIndicatorVisibility

        /// <summary>
        /// Nullable so that null means nothing is set at this layout level; OrgChartNodeControl
        /// lets a node's own value win over this one and this one win over the chart's.
        /// </summary>
        private const string ExpansionIndicatorVisibilityPropertyName = "ExpansionIndicatorVisibility";

        /// <summary>
        /// Identifies the ExpansionIndicatorVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpansionIndicatorVisibilityProperty = DependencyProperty.Register("ExpansionIndicatorVisibility", typeof(Visibility?), typeof(OrgChartNodeLayout), new PropertyMetadata(null, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e) { (sender as OrgChartNodeLayout).OnPropertyUpdated(OrgChartNodeLayout.ExpansionIndicatorVisibilityPropertyName, e.OldValue, e.NewValue); }));

        /// <summary>
        /// Gets or sets whether to display the expansion/collapse button.
        /// </summary>
        [TypeConverter(typeof(NullableEnumTypeConverter<Visibility>))]
        public Visibility? ExpansionIndicatorVisibility
        {
            get
            {
                // The metadata default is null, so an unset value reads back as null and the
                // chart-level setting applies.
                return (Visibility?)this.GetValue(OrgChartNodeLayout.ExpansionIndicatorVisibilityProperty);
            }
            set
            {
                this.SetValue(OrgChartNodeLayout.ExpansionIndicatorVisibilityProperty, value);
            }
        }

        #endregion

        #region ExpansionIndicatorStyle

        /// <summary>
        /// OrgChartNodeControl.UpdateExpansionIndicatorStyle uses this style only when the node has
        /// none of its own, and falls back to the chart's style when this is null.
        /// </summary>
        private const string ExpansionIndicatorStylePropertyName = "ExpansionIndicatorStyle";

        /// <summary>
        /// Identifies the ExpansionIndicatorStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpansionIndicatorStyleProperty = DependencyProperty.Register("ExpansionIndicatorStyle", typeof(Style), typeof(OrgChartNodeLayout), new PropertyMetadata((Style)null, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e) { (sender as OrgChartNodeLayout).OnPropertyUpdated(OrgChartNodeLayout.ExpansionIndicatorStylePropertyName, e.OldValue, e.NewValue); }));

        /// <summary>
        /// Gets or sets the style of the expansion indicator button.
        /// </summary>
        public Style ExpansionIndicatorStyle
        {
            get
            {
                return (Style)this.GetValue(OrgChartNodeLayout.ExpansionIndicatorStyleProperty);
            }
            set
            {
                this.SetValue(OrgChartNodeLayout.ExpansionIndicatorStyleProperty, value);
            }
        }

        #endregion

        #region NodeStyle

        /// <summary>
        /// A change here only re-arranges the chart, like the other non-rebuild settings.
        /// </summary>
        private const string NodeStylePropertyName = "NodeStyle";

        /// <summary>
        /// Identifies the <see cref="NodeStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NodeStyleProperty = DependencyProperty.Register("NodeStyle", typeof(Style), typeof(OrgChartNodeLayout), new PropertyMetadata((Style)null, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e) { (sender as OrgChartNodeLayout).OnPropertyUpdated(OrgChartNodeLayout.NodeStylePropertyName, e.OldValue, e.NewValue); }));

        /// <summary>
        /// Gets or sets the style for the node control.
        /// </summary>
        public Style NodeStyle
        {
            get
            {
                return (Style)this.GetValue(OrgChartNodeLayout.NodeStyleProperty);
            }
            set
            {
                this.SetValue(OrgChartNodeLayout.NodeStyleProperty, value);
            }
        }

        #endregion

        #region AllowToolTips

        /// <summary>
        /// Unlike the other settings, this one defaults to true rather than null.
        /// </summary>
        private const string AllowToolTipsPropertyName = "AllowToolTips";

        /// <summary>
        /// Identifies the AllowToolTips dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowToolTipsProperty = DependencyProperty.Register("AllowToolTips", typeof(bool), typeof(OrgChartNodeLayout), new PropertyMetadata((bool)true, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e) { (sender as OrgChartNodeLayout).OnPropertyUpdated(OrgChartNodeLayout.AllowToolTipsPropertyName, e.OldValue, e.NewValue); }));

        /// <summary>
        /// Gets or sets whether to show tooltips.
        /// </summary>
        public bool AllowToolTips
        {
            get
            {
                return (bool)this.GetValue(OrgChartNodeLayout.AllowToolTipsProperty);
            }
            set
            {
                this.SetValue(OrgChartNodeLayout.AllowToolTipsProperty, value);
            }
        }

        #endregion

        #region ToolTipPath

        /// <summary>
        /// Changing the path only re-arranges the chart.
        /// </summary>
        private const string ToolTipPathPropertyName = "ToolTipPath";

        /// <summary>
        /// Identifies the ToolTipPath dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolTipPathProperty = DependencyProperty.Register("ToolTipPath", typeof(string), typeof(OrgChartNodeLayout), new PropertyMetadata((string)null, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e) { (sender as OrgChartNodeLayout).OnPropertyUpdated(OrgChartNodeLayout.ToolTipPathPropertyName, e.OldValue, e.NewValue); }));

        /// <summary>
        /// Gets or sets the path for the source of tooltip text.
        /// </summary>
        public string ToolTipPath
        {
            get
            {
                return (string)this.GetValue(OrgChartNodeLayout.ToolTipPathProperty);
            }
            set
            {
                this.SetValue(OrgChartNodeLayout.ToolTipPathProperty, value);
            }
        }

        #endregion

        #region ToolTipContentTemplate

        /// <summary>
        /// Handled like the other display settings: a change leads to a re-arrange.
        /// </summary>
        private const string ToolTipContentTemplatePropertyName = "ToolTipContentTemplate";

        /// <summary>
        /// Identifies the ToolTipContentTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolTipContentTemplateProperty = DependencyProperty.Register("ToolTipContentTemplate", typeof(DataTemplate), typeof(OrgChartNodeLayout), new PropertyMetadata((DataTemplate)null, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e) { (sender as OrgChartNodeLayout).OnPropertyUpdated(OrgChartNodeLayout.ToolTipContentTemplatePropertyName, e.OldValue, e.NewValue); }));

        /// <summary>
        /// Gets or sets the content of the tooltip.
        /// </summary>
        public DataTemplate ToolTipContentTemplate
        {
            get
            {
                return (DataTemplate)this.GetValue(ToolTipContentTemplateProperty);
            }
            set
            {
                this.SetValue(ToolTipContentTemplateProperty, value);
            }
        }

        #endregion

        #region HorizontalNodeBuffer

        /// <summary>
        /// Defaults to NaN, and NaN is unequal to every value including itself, so code reading
        /// this should test it with double.IsNaN rather than ==.
        /// </summary>
        private const string HorizontalNodeBufferPropertyName = "HorizontalNodeBuffer";

        /// <summary>
        /// Identifies the HorizontalNodeBuffer dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalNodeBufferProperty = DependencyProperty.Register("HorizontalNodeBuffer", typeof(double), typeof(OrgChartNodeLayout), new PropertyMetadata((double)double.NaN, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e) { (sender as OrgChartNodeLayout).OnPropertyUpdated(OrgChartNodeLayout.HorizontalNodeBufferPropertyName, e.OldValue, e.NewValue); }));

        /// <summary>
        /// Gets or sets the horizontal distance between nodes.
        /// </summary>
        public double HorizontalNodeBuffer
        {
            get
            {
                return (double)this.GetValue(OrgChartNodeLayout.HorizontalNodeBufferProperty);
            }
            set
            {
                this.SetValue(OrgChartNodeLayout.HorizontalNodeBufferProperty, value);
            }
        }

        #endregion

        #region VerticalNodeBuffer

        /// <summary>
        /// Also defaults to NaN; the same double.IsNaN test applies.
        /// </summary>
        private const string VerticalNodeBufferPropertyName = "VerticalNodeBuffer";

        /// <summary>
        /// Identifies the VerticalNodeBuffer dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalNodeBufferProperty = DependencyProperty.Register("VerticalNodeBuffer", typeof(double), typeof(OrgChartNodeLayout), new PropertyMetadata((double)double.NaN, delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e) { (sender as OrgChartNodeLayout).OnPropertyUpdated(OrgChartNodeLayout.VerticalNodeBufferPropertyName, e.OldValue, e.NewValue); }));

        /// <summary>
        /// Gets or sets the vertical distance between nodes.
        /// </summary>
        public double VerticalNodeBuffer
        {
            get
            {
                return (double)this.GetValue(OrgChartNodeLayout.VerticalNodeBufferProperty);
            }
            set
            {
                this.SetValue(OrgChartNodeLayout.VerticalNodeBufferProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// Owning chart; stays null until a chart or a parent collection assigns it, and while null
        /// every change callback leaves the chart alone.
        /// </summary>
        private XamOrgChart _orgChart;

        /// <summary>
        /// Setting this raises no notification; it only passes the chart down so that every layout
        /// in the tree reports to the same chart.
        /// </summary>
        internal XamOrgChart OrgChart
        {
            get { return this._orgChart; }
            set
            {
                this._orgChart = value;
                // NodeLayouts may have been set to null, so it is checked before it is used.
                if (this.NodeLayouts != null)
                {
                    // The collection setter assigns each child layout, whose own setter reaches
                    // its NodeLayouts in turn, so the chart passes down the whole tree.
                    this.NodeLayouts.OrgChart = value;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Called when a setting property value is updated.
        /// </summary>
        /// <param name="propertyName">The name of the updated property.</param>
        /// <param name="oldValue">The previous value of the updated property.</param>
        /// <param name="newValue">The new value of the updated property.</param>
        protected virtual void OnPropertyUpdated(string propertyName, object oldValue, object newValue)
        {
            // These four properties decide which items a layout applies to and how, so they need a
            // full rebuild; a layout with all four unchanged needs only new placement.
            if (propertyName == OrgChartNodeLayout.TargetTypeNamePropertyName ||
                propertyName == OrgChartNodeLayout.NodeLayoutsPropertyName ||
                propertyName == OrgChartNodeLayout.KeyPropertyName ||
                propertyName == OrgChartNodeLayout.ExcludePropertiesPropertyName)
            {
                // Rebuilds through InitOrgChart; does nothing while the layout is not yet attached
                // to a chart.
                this.UpdateOrgChart();
            }
            else
            {
                // Re-arranges with the same RearrangeElements(true, false) call that
                // OrgChartNodeControl makes when a node's size changes.
                this.RearrangeOrgChart();
            }
            // Raised after the chart call returns, and raised even when no chart is attached.
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="ea"><see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs ea)
        {
            // No handler is attached until someone subscribes, so the event is checked before it
            // is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, ea);
            }
        }

        #endregion


        /// <summary>
        /// Flattens the layout tree depth-first, parent before children; a root with children A
        /// (holding A1) and B yields [root, A, A1, B].
        /// </summary>
        internal List<OrgChartNodeLayout> GetAllLayouts()
        {
            List<OrgChartNodeLayout> ls = new List<OrgChartNodeLayout>();
            // The layout adds itself first, so index 0 of the result is always the layout the call
            // started on.
            ls.Add(this);

            if (this.NodeLayouts != null)
            {
                foreach (OrgChartNodeLayout l in this.NodeLayouts)
                {
                    // Each child contributes its whole subtree before the next sibling, which
                    // keeps the depth-first order.
                    ls.AddRange(l.GetAllLayouts());
                }
            }
            return ls;
        }

        /// <summary>
        /// Does nothing while no chart is attached.
        /// </summary>
        private void RearrangeOrgChart()
        {
            if (this.OrgChart != null)
            {
                this.OrgChart.RearrangeElements(true, false);
            }
        }

        /// <summary>
        /// Same null guard as RearrangeOrgChart, but starts a full rebuild.
        /// </summary>
        private void UpdateOrgChart()
        {
            if (this.OrgChart != null)
            {
                this.OrgChart.InitOrgChart();
            }
        }
    }
    #endregion

    #region OrgChartNodeLayoutCollection
    /// <summary>
    /// Represents a collection of <see cref="OrgChartNodeLayout"/> elements.
    /// </summary>
    public class OrgChartNodeLayoutCollection : ObservableCollection<OrgChartNodeLayout>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OrgChartNodeLayoutCollection"/> class.
        /// </summary>
        public OrgChartNodeLayoutCollection()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Owning chart of the collection; it is given to the layouts that are in the collection
        /// when this is set.
        /// </summary>
        private XamOrgChart _orgChart;

        internal XamOrgChart OrgChart
        {
            get { return this._orgChart; }
            set
            {
                this._orgChart = value;
                // Only the layouts held at this moment receive the chart.
                foreach (OrgChartNodeLayout layout in this)
                {
                    layout.OrgChart = this._orgChart;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when collection changed.
        /// </summary>
        /// <param name="e">Collection changed event arguments.</param>
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Base runs first, so CollectionChanged handlers are notified before the chart
            // rebuilds.
            base.OnCollectionChanged(e);
            if (this.OrgChart != null)
            {
                // Every kind of change, add, remove, replace, move or reset, leads to a full
                // rebuild.
                this.OrgChart.InitOrgChart();
            }
        }
        #endregion

        /// <summary>
        /// Linear search of the direct items only, not nested layouts; the first match wins when
        /// keys repeat.
        /// </summary>
        internal OrgChartNodeLayout FromKey(string key)
        {
            foreach (OrgChartNodeLayout nodeLayout in this)
            {
                // String == compares ordinally and allows null, so a null key matches the first
                // layout whose Key is unset.
                if (nodeLayout.Key == key)
                    return nodeLayout;
            }
            return null;
        }

        /// <summary>
        /// Same scan as FromKey, on TargetTypeName, over direct items only.
        /// </summary>
        internal OrgChartNodeLayout FromTargetTypeName(string targetTypeName)
        {
            foreach (OrgChartNodeLayout nodeLayout in this)
            {
                if (nodeLayout.TargetTypeName == targetTypeName)
                    return nodeLayout;
            }
            // Null signals that no direct item matched.
            return null;
        }
    }
    #endregion
}
