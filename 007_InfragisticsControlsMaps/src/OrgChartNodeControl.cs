using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Media.Animation;

namespace Infragistics.Controls.Maps
{
    #region OrgChartNodeControl
    /// <summary>
    /// Represents an SL control which is a visualization of a <see cref="OrgChartNode"/> data item.
    /// </summary>
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Pressed", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "ReadOnly", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
    [TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]
    [TemplatePart(Name= "ExpanderButton", Type=typeof(ToggleButton))]
    [StyleTypedProperty(Property = "ExpansionIndicatorStyle", StyleTargetType = typeof(ToggleButton))]
    public class OrgChartNodeControl : ContentControl, IUpdateVisualState
    {
        #region Fields

        private const string ExpanderButtonName = "ExpanderButton";

        private ToggleButton _toggleButton;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a instance of <see cref="OrgChartNodeControl"/>.
        /// </summary>
        public OrgChartNodeControl()
        {
            // Mouse and wheel events are forwarded to the owning chart only when both Node and
            // Node.OrgChart are set. A control without a node still reacts to input but raises
            // nothing. The default style key makes the theme style for this type apply.
            base.DefaultStyleKey = typeof(OrgChartNodeControl);
            // Interaction drives the CommonStates and FocusStates groups and gates the mouse and
            // focus overrides. It must exist before any of them, or UpdateVisualState, runs.
            this.Interaction = new InteractionHelper(this);
            // Size changes after the first layout make the chart rearrange; the handler lists the
            // cases it skips.
            this.SizeChanged += new SizeChangedEventHandler(this.OrgChartNodeControl_SizeChanged);
            // Tab order inside the node is resolved locally, independent of tab indexes outside
            // it.
            KeyboardNavigation.SetTabNavigation(this, KeyboardNavigationMode.Local);
        }

        #endregion Constructor

        #region Properties

        public OrgChartNode Node { get; internal set; }

        internal bool IsInitializing { get; set; }

        internal bool IsRendering { get; set; }

        internal bool IsExpansionIndicatorVisible
        {
            // Precedence: a value set on the node decides alone, and only Visible shows the
            // button, even without children. Otherwise the layout value overrides the chart value.
            // The button then shows only when the node has children and IsMaxDepthAchieved is
            // false. Null and Hidden both count as shown; only Collapsed hides. Example: chart
            // Collapsed, layout null, node null gives hidden. Node Visible with no children gives
            // shown.
            get
            {
                if (this.Node == null || this.Node.OrgChart == null || this.Node.NodeLayout == null)
                    return false;

                if (this.Node.ExpansionIndicatorVisibility != null)
                    return this.Node.ExpansionIndicatorVisibility == Visibility.Visible;

                Visibility? visibility = this.Node.OrgChart.ExpansionIndicatorVisibility;

                if (this.Node.NodeLayout.ExpansionIndicatorVisibility != null)
                    visibility = this.Node.NodeLayout.ExpansionIndicatorVisibility;

                if (this.Node.ChildItems.Count > 0 && this.Node.IsMaxDepthAchieved == false)
                {
                    return visibility != Visibility.Collapsed;
                }

                return false;
            }
        }

        #region InnerVisibility DependencyProperty

        /// <summary>
        /// Private property bound to this control's own Visibility in OnApplyTemplate. It exists
        /// only for its change callback, so showing or hiding the node rearranges the chart.
        /// </summary>
        static readonly DependencyProperty InnerVisibilityProperty = DependencyProperty.Register("InnerVisibility", typeof(Visibility), typeof(OrgChartNodeControl), new PropertyMetadata(Visibility.Visible, OnInnerVisibilityChanged));

        private Visibility InnerVisibility
        {
            get { return (Visibility)GetValue(InnerVisibilityProperty); }
            set { SetValue(InnerVisibilityProperty, value); }
        }

        static void OnInnerVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((OrgChartNodeControl)d).OnInnerVisibilityChanged((Visibility)e.OldValue, (Visibility)e.NewValue);
        }

        void OnInnerVisibilityChanged(Visibility oldValue, Visibility newValue)
        {
            if (Node != null && Node.OrgChart != null)
            {
                Node.OrgChart.RearrangeElements(true, false);
            }
        }

        #endregion // InnerVisibility DependencyProperty

        private ToggleButton ExpanderButton
        {
            get { return this._toggleButton; }
            set
            {
                // Handlers move from the previous button to the new one. Re-applying the template
                // then neither leaves the old button wired nor subscribes twice.
                if (this.ExpanderButton != null)
                {
                    this.ExpanderButton.Checked -= new RoutedEventHandler(ExpanderButton_Check);
                    this.ExpanderButton.Unchecked -= new RoutedEventHandler(ExpanderButton_Check);
                }

                this._toggleButton = value;

                if (this.ExpanderButton != null)
                {
                    this.ExpanderButton.Checked += new RoutedEventHandler(ExpanderButton_Check);
                    this.ExpanderButton.Unchecked += new RoutedEventHandler(ExpanderButton_Check);
                }
            }
        }

        #endregion Properties

        #region Overriden Methods

        /// <summary>
        /// Returns class-specified <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> subclass to be used by the Silverlight automation infrastructure.
        /// </summary>
        /// <returns>The class-specific subclass of <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> subclass that is returned by <see cref="P:System.Windows.Automation.Peers.AutomationPeer.Owner"/> property.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new OrgChartNodeAutomationPeer(this);
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Null when the template has no ToggleButton named ExpanderButton; every later use
            // checks for that.
            this.ExpanderButton = this.GetTemplateChild(ExpanderButtonName) as ToggleButton;

            // Setting IsChecked below raises Checked or Unchecked. IsInitializing makes
            // ExpanderButton_Check ignore them, so applying a template neither changes expansion
            // nor rearranges the chart.
            this.IsInitializing = true;
            this.UpdateExpansionIndicatorVisibility();
            this.UpdateExpansionIndicatorStyle();
            this.IsInitializing = false;

            if (this.Node != null)
            {
                // A new template can change the node's size, so the earlier measurement is
                // discarded.
                this.Node.IsMeasured = false;
            }

            // Applied each time the template is; SetBinding replaces the previous binding on the
            // same property.
            this.SetBinding(InnerVisibilityProperty, new Binding("Visibility") { Source = this });
        }

        /// <summary>
        /// Provides the behavior for the Measure pass of Silverlight layout. Classes can override this method to define their own Measure pass behavior.
        /// </summary>
        /// <param name="availableSize">The available size that the parent element can give to the child elements.</param>
        /// <returns>
        /// The size that this object determines it needs during layout, based on its calculations of child object allotted sizes.
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // States are refreshed on every measure pass without transitions. This keeps Selected
            // and Unselected in step with Node.IsSelected after layout changes.
            this.UpdateVisualState(false);
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Provides handling for the <see cref="E:System.Windows.UIElement.MouseLeftButtonDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (this.Interaction.AllowMouseLeftButtonDown(e))
            {
                // Focus comes first so OnGotFocus makes this node the chart's ActiveNode before
                // the mouse-down event is raised and before selection.
                this.Focus();
                this.Interaction.OnMouseLeftButtonDownBase();
                base.OnMouseLeftButtonDown(e);
                if (this.Node != null && this.Node.OrgChart != null)
                    this.Node.OrgChart.RaiseNodeMouseLeftButtonDown(new OrgChartNodeClickEventArgs(this, e));

                // Selection happens only after the mouse-down event has been raised. It also
                // requires an enabled control and a chart whose SelectionType is not None.
                if (IsEnabled && this.Node != null && this.Node.OrgChart != null && this.Node.OrgChart.SelectionType != SelectionType.None)
                {
                    this.Node.OrgChart.SelectNode(this.Node, OrgChartInvokeAction.Click);
                }
            }
        }

        /// <summary>
        /// Provides handling for the <see cref="E:System.Windows.UIElement.MouseLeftButtonUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (this.Interaction.AllowMouseLeftButtonUp(e))
            {
                this.Interaction.OnMouseLeftButtonUpBase();
                base.OnMouseLeftButtonUp(e);
                if (this.Node != null && this.Node.OrgChart != null)
                    this.Node.OrgChart.RaiseNodeMouseLeftButtonUp(new OrgChartNodeClickEventArgs(this, e));
            }
        }

        /// <summary>
        /// Provides handling for the <see cref="E:System.Windows.UIElement.MouseRightButtonDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data. This event data reports details about the mouse button that was pressed and the handled state.</param>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);
            if (this.Node != null && this.Node.OrgChart != null)
                this.Node.OrgChart.RaiseNodeMouseRightButtonDown(new OrgChartNodeClickEventArgs(this, e));
        }

        /// <summary>
        /// Provides handling for the <see cref="E:System.Windows.UIElement.MouseRightButtonUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data. This event data reports details about the mouse button that was released and the handled state.</param>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            if (this.Node != null && this.Node.OrgChart != null)
                this.Node.OrgChart.RaiseNodeMouseRightButtonUp(new OrgChartNodeClickEventArgs(this, e));
        }

        /// <summary>
        /// Provides handling for the <see cref="E:System.Windows.UIElement.MouseMove"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseEventArgs"/> that contains the event data. The event data reports the position of the mouse cursor relative to this element and provides a click count.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.Node != null && this.Node.OrgChart != null)
                this.Node.OrgChart.RaiseNodeMouseMove(new OrgChartNodeMouseEventArgs(this, e));
        }

        /// <summary>
        /// Provides handling for the <see cref="E:System.Windows.UIElement.MouseEnter"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseEventArgs"/> that contains the event data. The event data reports the position of the mouse cursor relative to this element and provides a click count.</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            if (this.Interaction.AllowMouseEnter(e))
            {
                this.Interaction.OnMouseEnterBase();
                base.OnMouseEnter(e);
            }
        }

        /// <summary>
        /// Provides handling for the <see cref="E:System.Windows.UIElement.MouseLeave"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseEventArgs"/> that contains the event data. The event data reports the position of the mouse cursor relative to this element and provides a click count.</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            if (this.Interaction.AllowMouseLeave(e))
            {
                this.Interaction.OnMouseLeaveBase();
                base.OnMouseLeave(e);
            }
        }

        /// <summary>
        /// Provides handling for the <see cref="E:System.Windows.UIElement.MouseWheel"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseWheelEventArgs"/> that contains the event data. The event data reports the position of the mouse cursor relative to this element and provides a click count.</param>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (this.Node != null && this.Node.OrgChart != null)
                this.Node.OrgChart.RaiseNodeMouseWheel(new OrgChartNodeMouseWheelEventArgs(this, e));
        }

        /// <summary>
        /// Provides handling for the <see cref="E:System.Windows.Controls.Control.MouseDoubleClick"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (this.Node != null && this.Node.OrgChart != null)
                this.Node.OrgChart.RaiseNodeMouseDoubleClick(new OrgChartNodeClickEventArgs(this, e));
        }

        /// <summary>
        /// Occurs when this object receives focus.
        /// </summary>
        /// <param name="e">The event data for the <see cref="E:System.Windows.UIElement.GotFocus"/> event.</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            if (this.Interaction.AllowGotFocus(e))
            {
                this.Interaction.OnGotFocusBase();
                base.OnGotFocus(e);
                if (this.Node != null)
                {
                    // The focused node becomes the chart's active node.
                    this.Node.OrgChart.ActiveNode = this.Node;
                }
            }
        }

        /// <summary>
        /// Occurs when keyboard focus is removed from this object.
        /// </summary>
        /// <param name="e">The event data for the <see cref="E:System.Windows.UIElement.LostFocus"/> event.</param>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            if (this.Interaction.AllowLostFocus(e))
            {
                this.Interaction.OnLostFocusBase();
                base.OnLostFocus(e);
            }
        }

        #endregion Overriden Methods

        #region Methods

        internal void UpdateExpansionIndicatorVisibility()
        {
            if (this.ExpanderButton != null)
            {
                this.ExpanderButton.Visibility = this.IsExpansionIndicatorVisible ? Visibility.Visible : Visibility.Collapsed;
                if (this.Node != null)
                {
                    // Checked means collapsed, so the button state is the inverse of IsExpanded.
                    this.ExpanderButton.IsChecked = !this.Node.IsExpanded;
                }
            }
        }

        internal void UpdateExpansionIndicatorStyle()
        {
            // Precedence is node, then layout, then chart. When none of them sets a style, the
            // button keeps the style it already has rather than being reset.
            if (this.ExpanderButton == null || this.Node == null || Node.OrgChart == null || Node.NodeLayout == null)
                return;
            if (this.Node.ExpansionIndicatorStyle != null)
            {
                this.ExpanderButton.Style = this.Node.ExpansionIndicatorStyle;
                return;
            }
            if (this.Node.NodeLayout.ExpansionIndicatorStyle != null)
            {
                this.ExpanderButton.Style = this.Node.NodeLayout.ExpansionIndicatorStyle;
                return;
            }
            if (this.Node.OrgChart.ExpansionIndicatorStyle != null)
                this.ExpanderButton.Style = this.Node.OrgChart.ExpansionIndicatorStyle;
        }

        internal Size GetSize()
        {
            // UpdateLayout forces a synchronous measure and arrange so DesiredSize reflects
            // current content. It can lay out far more than this node, so calling it per node is
            // costly.
            this.UpdateLayout();

            return this.DesiredSize;
        }

        private void ExpanderButton_Check(object sender, RoutedEventArgs e)
        {
            // Set while OnApplyTemplate syncs the button, so programmatic IsChecked changes do not
            // count as user toggles.
            if (this.IsInitializing) return;

            ToggleButton t = sender as ToggleButton;
            if (t != null)
            {
                int level = this.Node.Level;
                // The node, its ancestors and its direct children are marked unmeasured, so their
                // sizes are recomputed in the rearrange below.
                this.Node.IsMeasured = false;
                this.Node.RemeasureParents();

                foreach (OrgChartNode node in this.Node.ChildItems)
                {
                    node.IsMeasured = false;
                }
                var orgChart = this.Node.OrgChart;
                // Unchecked expands. A negative LevelsToExpand opens every level below; otherwise
                // it opens that many levels. Example: a node at level 2 with LevelsToExpand 1
                // expands to level 3. Checked, or a null IsChecked, collapses to the node's own
                // level.
                if(t.IsChecked == false)
                {
                    if (this.Node.OrgChart.LevelsToExpand < 0)
                    {
                        this.Node.SetExpansionLevel(int.MaxValue, false);
                    }
                    else
                    {
                        this.Node.SetExpansionLevel(level + this.Node.OrgChart.LevelsToExpand, false);
                    }
                }
                else
                {
                    this.Node.SetExpansionLevel(level, false);
                }
                // A single rearrange after all expansion changes, through the chart reference
                // taken earlier.
                orgChart.RearrangeElementsAndSaveOrigin(false);
            }
        }

        #endregion Methods

        #region Event Handlers

        /// <summary>
        /// Fires when this control's size is changed.
        /// </summary>
        /// <param name="sender">The sender of this event, which is this control.</param>
        /// <param name="e">The arguments of the event.</param>
        private void OrgChartNodeControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A previous width of 0 marks the first sizing; the initial arrangement covers it, so
            // no rearrange is requested.
            if (e.PreviousSize.Width == 0)
            {
                return;
            }
            // One-shot flag: the first size change after IsRendering is set is swallowed and the
            // flag cleared. The next change rearranges again.
            if (this.IsRendering)
            {
                this.IsRendering = false;
                return;
            }
            if (this.Node != null && this.Node.OrgChart != null)
            {
                this.Node.OrgChart.RearrangeElements(true, false);
            }
        }

        #endregion Event Handlers

        #region IUpdateVisualState Members

        internal InteractionHelper Interaction { get; set; }

        /// <summary>
        /// When overridden in a derived class, transitions the control's current visual state to the most current visual state.
        /// </summary>
        /// <param name="useTransitions">true to use transitions when updating the visual state; otherwise, false.</param>
        public void UpdateVisualState(bool useTransitions)
        {
            // Interaction sets the common and focus states. Selection is set here, always without
            // transitions whatever useTransitions says.
            this.Interaction.UpdateVisualStateBase(useTransitions);

            if (this.Node != null && this.Node.IsSelected)
            {
                VisualStateManager.GoToState(this, "Selected", false);
            }
            else
            {
                VisualStateManager.GoToState(this, "Unselected", false);
            }
        }

        void IUpdateVisualState.UpdateVisualState(bool useTransitions)
        {
            this.UpdateVisualState(useTransitions);
        }

        #endregion IUpdateVisualState Members
    }
    #endregion OrgChartNodeControl
}
