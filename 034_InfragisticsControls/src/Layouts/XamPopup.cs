namespace Infragistics.Controls.Layouts
{
    using System;
    using System.Windows;
    using System.ComponentModel;
    using System.Linq;
    
    #region Infragistics Namespaces
    
    
    
    using Infragistics.Controls.Layouts.ExportData;
    
    #endregion

    #region Base Class Namespaces
    

    
    
    
    
    using System.Windows.Controls;
    using System.Windows.Input;
    using Input = System.Windows.Input;
    using Media = System.Windows.Media;
    #endregion //Base Class Namespaces
    
    /// <summary>
    /// Represents the ContentControl that has been customized to enable displaying a Pop-Up that can be customized with shadows and colors.
    /// </summary>
    [TemplatePart(Name = "PART_CONTENT", Type = typeof(ContentControl))]
    public class XamPopup : System.Windows.Controls.ContentControl, System.ComponentModel.INotifyPropertyChanged, System.Runtime.CompilerServices.IWidgetExternalObject
    {
        private System.Windows.Controls.Grid _contentGrid;

        /// <summary>
        /// The name of the property currently being pushed to the implementation.
        /// </summary>
        protected string _innerPropertyBeingSet;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="XamPopup"/> class.
        /// </summary>
        public XamPopup()
            : this(new Layouts.Implementation.Popup())
        {
        }

        /// <summary>
        /// The implementation is created before any dependency property callback can run, so
        /// Implementation is never null in those callbacks. The internal constructor lets a caller
        /// supply the implementation instance.
        /// </summary>
        internal XamPopup(Implementation.Popup implementation)
        {
            this._implementation = implementation;
            // Back-reference so the implementation can reach this control; the
            // IWidgetExternalObject members expose the reverse direction.
            this._implementation.ExternalObject = this;
            INotifyPropertyChanged notifier = this._implementation;
            if (notifier != null)
            {
                // Subscribed for the lifetime of the control and never removed. The implementation
                // therefore keeps this control reachable for as long as it is itself alive.
                notifier.PropertyChanged += this.OnImplementation_PropertyChangedImpl;
            }
            // Runs after the change subscription, so setup work that raises implementation
            // notifications is already mirrored onto the dependency properties.
            this.OnCreateImplementation();
        }
        #endregion //Constructors

        #region Base Class Overrides
        
        #region OnApplyTemplate
        /// <summary>
        /// Called when the template can be applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            // A direct cast. A template without a ContentControl named PART_CONTENT causes an
            // exception here or at the next line instead of a silently empty pop-up.
            this.RootContent = (System.Windows.Controls.ContentControl)this.GetTemplateChild("PART_CONTENT");
            // Reapplying the template moves the same grid into the new PART_CONTENT, so the
            // implementation's container never changes identity.
            this.RootContent.Content= this._contentGrid;
        }
        #endregion

        internal System.Windows.Controls.ContentControl RootContent{ get; set; }
        #endregion

        #region XamPopup_SizeChanged
        /// <summary>
        /// Called when the size of the element has changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XamPopup_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        #endregion

        #region IWidgetExternalObject Members
        /// <summary>
        /// Exposes the implementation as the inner object for WidgetUtilities-style mapping between
        /// the public and implementation layers.
        /// </summary>
        object System.Runtime.CompilerServices.IWidgetExternalObject.InternalObject
        {
            get { return this.Implementation; }
        }
        #endregion

        #region ActualAmbientShadowColor
        /// <summary>
        /// Read-only mirrors default to the implementation's own defaults, so they already match
        /// before its first change notification arrives.
        /// </summary>
        private static readonly System.Windows.DependencyPropertyKey ActualAmbientShadowColorPropertyKey =
            Infragistics.DependencyPropertyUtilities.RegisterReadOnly("ActualAmbientShadowColor",
            typeof(Media.Brush), typeof(XamPopup), Layouts.Implementation.Popup.DefaultAmbientShadowColor, null);

        /// <summary>
        /// Identifies the <see cref="XamPopup.ActualAmbientShadowColor"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ActualAmbientShadowColorProperty = ActualAmbientShadowColorPropertyKey.DependencyProperty;

        /// <summary>
        /// Returns the ambient shadow to use for the <see cref="XamPopup" /> -- see <see cref="ActualElevation" />.
        /// </summary>
        public Media.Brush ActualAmbientShadowColor
        {
         get
            {
             return (Media.Brush)this.GetValue(XamPopup.ActualAmbientShadowColorProperty);
            }
            private set
            {
             this.SetValue(XamPopup.ActualAmbientShadowColorPropertyKey, value);
            }
        }
        #endregion //ActualAmbientShadowColor

        #region ActualElevation
        private static readonly System.Windows.DependencyPropertyKey ActualElevationPropertyKey =
            Infragistics.DependencyPropertyUtilities.RegisterReadOnly("ActualElevation",
            typeof(Int32), typeof(XamPopup), Layouts.Implementation.Popup.DefaultElevation, null);

        /// <summary>
        /// Identifies the <see cref="XamPopup.ActualElevation"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ActualElevationProperty = ActualElevationPropertyKey.DependencyProperty;

        /// <summary>
        /// Returns the actual elevation of the pop-up
        /// </summary>
        public System.Int32 ActualElevation
        {
         get
            {
             return (System.Int32)this.GetValue(XamPopup.ActualElevationProperty);
            }
            private set
            {
             this.SetValue(XamPopup.ActualElevationPropertyKey, value);
            }
        }
        #endregion //ActualElevation

        #region ActualPenumbraShadowColor
        private static readonly System.Windows.DependencyPropertyKey ActualPenumbraShadowColorPropertyKey =
            Infragistics.DependencyPropertyUtilities.RegisterReadOnly("ActualPenumbraShadowColor",
            typeof(Media.Brush), typeof(XamPopup), Layouts.Implementation.Popup.DefaultPenumbraShadowColor, null);

        /// <summary>
        /// Identifies the <see cref="XamPopup.ActualPenumbraShadowColor"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ActualPenumbraShadowColorProperty = ActualPenumbraShadowColorPropertyKey.DependencyProperty;

        /// <summary>
        /// Returns the penumbra shadow to use for the <see cref="XamPopup" /> -- see <see cref="ActualElevation" />.
        /// </summary>
        public Media.Brush ActualPenumbraShadowColor
        {
         get
            {
             return (Media.Brush)this.GetValue(XamPopup.ActualPenumbraShadowColorProperty);
            }
            private set
            {
             this.SetValue(XamPopup.ActualPenumbraShadowColorPropertyKey, value);
            }
        }
        #endregion //ActualPenumbraShadowColor

        #region ActualUmbraShadowColor
        private static readonly System.Windows.DependencyPropertyKey ActualUmbraShadowColorPropertyKey =
            Infragistics.DependencyPropertyUtilities.RegisterReadOnly("ActualUmbraShadowColor",
            typeof(Media.Brush), typeof(XamPopup), Layouts.Implementation.Popup.DefaultUmbraShadowColor, null);

        /// <summary>
        /// Identifies the <see cref="XamPopup.ActualUmbraShadowColor"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ActualUmbraShadowColorProperty = ActualUmbraShadowColorPropertyKey.DependencyProperty;

        /// <summary>
        /// Returns the umbra shadow to use for the <see cref="XamPopup" /> -- see <see cref="ActualElevation" />.
        /// </summary>
        public Media.Brush ActualUmbraShadowColor
        {
         get
            {
             return (Media.Brush)this.GetValue(XamPopup.ActualUmbraShadowColorProperty);
            }
            private set
            {
             this.SetValue(XamPopup.ActualUmbraShadowColorPropertyKey, value);
            }
        }
        #endregion //ActualUmbraShadowColor

        #region AnimationDuration
        /// <summary>
        /// Identifies the <see cref="XamPopup.AnimationDuration"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty AnimationDurationProperty = Infragistics.DependencyPropertyUtilities.Register("AnimationDuration",
            typeof(System.Int32), typeof(XamPopup),
            50,
            new System.Windows.PropertyChangedCallback((d, e) =>
            {
             SetInnerProperty<XamPopup>((XamPopup)d, e.NewValue, static (c, v) => {c.Implementation.AnimationDuration = (System.Int32)v;}, "AnimationDuration");
            }));

        /// <summary>
        /// Gets or sets the duration of the animation when <see cref="AnimationEnabled"/> is true.
        /// </summary>
        public System.Int32 AnimationDuration
        {
            get
            {
                return (System.Int32)this.GetValue(AnimationDurationProperty);
            }
            set
            {
                this.SetValue(AnimationDurationProperty, value);
            }
        }
        #endregion //AnimationDuration

        #region AnimationEnabled
        /// <summary>
        /// Identifies the <see cref="XamPopup.AnimationEnabled"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty AnimationEnabledProperty = Infragistics.DependencyPropertyUtilities.Register("AnimationEnabled",
            typeof(System.Boolean), typeof(XamPopup),
            true,
            new System.Windows.PropertyChangedCallback((d, e) =>
            {
             SetInnerProperty<XamPopup>((XamPopup)d, e.NewValue, static (c, v) => {c.Implementation.AnimationEnabled = (System.Boolean)v;}, "AnimationEnabled");
            }));

        /// <summary>
        /// Gets or sets whether to animate when the popup is shown or hidden.
        /// </summary>
        public System.Boolean AnimationEnabled
        {
            get
            {
                return (System.Boolean)this.GetValue(AnimationEnabledProperty);
            }
            set
            {
                this.SetValue(AnimationEnabledProperty, value);
            }
        }
        #endregion //AnimationEnabled

        #region AnimationType
        /// <summary>
        /// Identifies the <see cref="XamPopup.AnimationType"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty AnimationTypeProperty = Infragistics.DependencyPropertyUtilities.Register("AnimationType",
            typeof(Layouts.PopupAnimationType), typeof(XamPopup),
            PopupAnimationType.GrowShrink,
            new System.Windows.PropertyChangedCallback((d, e) =>
            {
             SetInnerProperty<XamPopup>((XamPopup)d, e.NewValue, static (c, v) => {c.Implementation.AnimationType = (Layouts.Implementation.PopupAnimationType)(Layouts.PopupAnimationType)v;}, "AnimationType");
            }));

        /// <summary>
        /// Gets or sets the type of animation for showing and hiding when <see cref="AnimationEnabled"/> is true.
        /// </summary>
        public Layouts.PopupAnimationType AnimationType
        {
            get
            {
                return (Layouts.PopupAnimationType)this.GetValue(AnimationTypeProperty);
            }
            set
            {
                this.SetValue(AnimationTypeProperty, value);
            }
        }
        #endregion //AnimationType

        #region Background
        /// <summary>
        /// Identifies the <see cref="XamPopup.Background"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty BackgroundProperty = Infragistics.DependencyPropertyUtilities.Register("Background",
            typeof(System.Windows.Media.Brush), typeof(XamPopup),
            null,
            new System.Windows.PropertyChangedCallback((d, e) =>
            {
             SetInnerProperty<XamPopup>((XamPopup)d, e.NewValue, static (c, v) => {c.Implementation.Background = (System.Windows.Media.Brush)v;}, "Background");
            }));

        /// <summary>
        /// Gets or sets a brush that represents the background of the pop-up.
        /// </summary>
        public System.Windows.Media.Brush Background
        {
            get
            {
                return (System.Windows.Media.Brush)this.GetValue(BackgroundProperty);
            }
            set
            {
                this.SetValue(BackgroundProperty, value);
            }
        }
        #endregion //Background

        #region CornerRadius
        /// <summary>
        /// Identifies the <see cref="XamPopup.CornerRadius"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty CornerRadiusProperty = Infragistics.DependencyPropertyUtilities.Register("CornerRadius",
            typeof(System.Double), typeof(XamPopup),
            0d,
            new System.Windows.PropertyChangedCallback((d, e) =>
            {
             SetInnerProperty<XamPopup>((XamPopup)d, e.NewValue, static (c, v) => {c.Implementation.CornerRadius = (System.Double)v;}, "CornerRadius");
            }));

        /// <summary>
        /// Gets or sets a value of the radius for the pop-up border corners. Default is 0 pixel.
        /// </summary>
        public System.Double CornerRadius
        {
            get
            {
                return (System.Double)this.GetValue(CornerRadiusProperty);
            }
            set
            {
                this.SetValue(CornerRadiusProperty, value);
            }
        }
        #endregion //CornerRadius

        #region DisableHitTestDuringAnimation
        /// <summary>
        /// Identifies the <see cref="XamPopup.DisableHitTestDuringAnimation"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DisableHitTestDuringAnimationProperty = Infragistics.DependencyPropertyUtilities.Register("DisableHitTestDuringAnimation",
            typeof(System.Boolean), typeof(XamPopup),
            false,
            new System.Windows.PropertyChangedCallback((d, e) =>
            {
             SetInnerProperty<XamPopup>((XamPopup)d, e.NewValue, static (c, v) => {c.Implementation.DisableHitTestDuringAnimation = (System.Boolean)v;}, "DisableHitTestDuringAnimation");
            }));

        /// <summary>
        /// Gets or sets whether to disable hit testing during animation of <see cref="AnimationType"/> if not None.
        /// </summary>
        public System.Boolean DisableHitTestDuringAnimation
        {
            get
            {
                return (System.Boolean)this.GetValue(DisableHitTestDuringAnimationProperty);
            }
            set
            {
                this.SetValue(DisableHitTestDuringAnimationProperty, value);
            }
        }
        #endregion //DisableHitTestDuringAnimation

        #region Elevation
        /// <summary>
        /// Identifies the <see cref="XamPopup.Elevation"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ElevationProperty = Infragistics.DependencyPropertyUtilities.Register("Elevation",
            typeof(System.Int32), typeof(XamPopup),
            -1,
            new System.Windows.PropertyChangedCallback((d, e) =>
            {
             SetInnerProperty<XamPopup>((XamPopup)d, e.NewValue, static (c, v) => {c.Implementation.Elevation = (System.Int32)v;}, "Elevation");
            }));

        /// <summary>
        /// Gets or sets the y-distance of the <see cref="XamPopup" /> from the parent surface (and thus the relative size of the shadows for the pop-up, -1 will determine the value from the parent).
        /// </summary>
        public System.Int32 Elevation
        {
            get
            {
                return (System.Int32)this.GetValue(ElevationProperty);
            }
            set
            {
                this.SetValue(ElevationProperty, value);
            }
        }
        #endregion //Elevation

        internal readonly Implementation.Popup _implementation;

        internal Implementation.Popup Implementation
        {
            get
            {
                return this._implementation;
            }
        }

        #region IsClosing
        private static readonly System.Windows.DependencyPropertyKey IsClosingPropertyKey =
            Infragistics.DependencyPropertyUtilities.RegisterReadOnly("IsClosing",
            typeof(Boolean), typeof(XamPopup), false, null);

        /// <summary>
        /// Identifies the <see cref="XamPopup.IsClosing"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsClosingProperty = IsClosingPropertyKey.DependencyProperty;

        /// <summary>
        /// Gets whether the popup is animating being hidden.
        /// </summary>
        public Boolean IsClosing
        {
         get
            {
             return (Boolean)this.GetValue(XamPopup.IsClosingProperty);
            }
            private set
            {
             this.SetValue(XamPopup.IsClosingPropertyKey, value);
            }
        }
        #endregion //IsClosing

        #region IsFocusable
        /// <summary>
        /// Identifies the <see cref="XamPopup.IsFocusable"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsFocusableProperty = Infragistics.DependencyPropertyUtilities.Register("IsFocusable",
            typeof(System.Boolean), typeof(XamPopup),
            false,
            new System.Windows.PropertyChangedCallback((d, e) =>
            {
             SetInnerProperty<XamPopup>((XamPopup)d, e.NewValue, static (c, v) => {c.Implementation.IsFocusable = (System.Boolean)v;}, "IsFocusable");
            }));

        /// <summary>
        /// Gets or sets whether the popup will receive focus 
        /// </summary>
        public System.Boolean IsFocusable
        {
            get
            {
                return (System.Boolean)this.GetValue(IsFocusableProperty);
            }
            set
            {
                this.SetValue(IsFocusableProperty, value);
            }
        }
        #endregion //IsFocusable

        #region IsHitTestVisible
        /// <summary>
        /// Identifies the <see cref="XamPopup.IsHitTestVisible"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsHitTestVisibleProperty = Infragistics.DependencyPropertyUtilities.Register("IsHitTestVisible",
            typeof(System.Boolean), typeof(XamPopup),
            true,
            new System.Windows.PropertyChangedCallback((d, e) =>
            {
             SetInnerProperty<XamPopup>((XamPopup)d, e.NewValue, static (c, v) => {c.Implementation.IsHitTestVisible = (System.Boolean)v;}, "IsHitTestVisible");
            }));

        /// <summary>
        /// Gets or sets whether the entire pop-up responds to pointer and keyboard events (if <see cref="IsPointerEnabled"/> is true you can control whether the pointer is enabled or hit test visible).
        /// </summary>
        public System.Boolean IsHitTestVisible
        {
            get
            {
                return (System.Boolean)this.GetValue(IsHitTestVisibleProperty);
            }
            set
            {
                this.SetValue(IsHitTestVisibleProperty, value);
            }
        }
        #endregion //IsHitTestVisible

        #region IsPointerEnabled
        /// <summary>
        /// Identifies the <see cref="XamPopup.IsPointerEnabled"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsPointerEnabledProperty = Infragistics.DependencyPropertyUtilities.Register("IsPointerEnabled",
            typeof(System.Boolean), typeof(XamPopup),
            false,
            new System.Windows.PropertyChangedCallback((d, e) =>
            {
             SetInnerProperty<XamPopup>((XamPopup)d, e.NewValue, static (c, v) => {c.Implementation.IsPointerEnabled = (System.Boolean)v;}, "IsPointerEnabled");
            }));

        /// <summary>
        /// Gets or sets whether the pointer in the <see cref="XamPopup" /> responds to pointer and keyboard events (-- see also <see cref="IsHitTestVisible"/> to control visibility of pointer).
        /// </summary>
        public System.Boolean IsPointerEnabled
        {
            get
            {
                return (System.Boolean)this.GetValue(IsPointerEnabledProperty);
            }
            set
            {
                this.SetValue(IsPointerEnabledProperty, value);
            }
        }
        #endregion //IsPointerEnabled

        #region IsShowing
        private static readonly System.Windows.DependencyPropertyKey IsShowingPropertyKey =
            Infragistics.DependencyPropertyUtilities.RegisterReadOnly("IsShowing",
            typeof(Boolean), typeof(XamPopup), false, null);

        /// <summary>
        /// Identifies the <see cref="XamPopup.IsShowing"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsShowingProperty = IsShowingPropertyKey.DependencyProperty;

        /// <summary>
        /// Gets whether the popup is in the process of being animated into view.
        /// </summary>
        public Boolean IsShowing
        {
         get
            {
             return (Boolean)this.GetValue(XamPopup.IsShowingProperty);
            }
            private set
            {
             this.SetValue(XamPopup.IsShowingPropertyKey, value);
            }
        }
        #endregion //IsShowing

        #region IsShown
        private static readonly System.Windows.DependencyPropertyKey IsShownPropertyKey =
            Infragistics.DependencyPropertyUtilities.RegisterReadOnly("IsShown",
            typeof(Boolean), typeof(XamPopup), false, null);

        /// <summary>
        /// Identifies the <see cref="XamPopup.IsShown"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsShownProperty = IsShownPropertyKey.DependencyProperty;

        /// <summary>
        /// Gets whether the popup is visible -- see also <see cref="IsShowing" />.
        /// </summary>
        public Boolean IsShown
        {
         get
            {
             return (Boolean)this.GetValue(XamPopup.IsShownProperty);
            }
            private set
            {
             this.SetValue(XamPopup.IsShownPropertyKey, value);
            }
        }
        #endregion //IsShown

        #region PointerBackground
        /// <summary>
        /// Identifies the <see cref="XamPopup.PointerBackground"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PointerBackgroundProperty = Infragistics.DependencyPropertyUtilities.Register("PointerBackground",
            typeof(System.Windows.Media.Brush), typeof(XamPopup),
            null,
            new System.Windows.PropertyChangedCallback((d, e) =>
            {
             SetInnerProperty<XamPopup>((XamPopup)d, e.NewValue, static (c, v) => {c.Implementation.PointerBackground = (System.Windows.Media.Brush)v;}, "PointerBackground");
            }));

        /// <summary>
        /// Gets or sets a brush that represents the background of the pointer, allowing you to control if different from the <see cref="Background" />.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// When using a beak type pointer, be sure to set both properties (by default beak pointer is drawn using the <see cref="Background" /> color).
        /// </p>
        /// </remarks>
        public System.Windows.Media.Brush PointerBackground
        {
            get
            {
                return (System.Windows.Media.Brush)this.GetValue(PointerBackgroundProperty);
            }
            set
            {
                this.SetValue(PointerBackgroundProperty, value);
            }
        }
        #endregion //PointerBackground

        #region PointerPosition
        /// <summary>
        /// Identifies the <see cref="XamPopup.PointerPosition"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PointerPositionProperty = Infragistics.DependencyPropertyUtilities.Register("PointerPosition",
            typeof(Layouts.PopupPointerPosition), typeof(XamPopup),
            PopupPointerPosition.Auto,
            new System.Windows.PropertyChangedCallback((d, e) =>
            {
             SetInnerProperty<XamPopup>((XamPopup)d, e.NewValue, static (c, v) => {c.Implementation.PointerPosition = (Layouts.Implementation.PopupPointerPosition)(Layouts.PopupPointerPosition)v;}, "PointerPosition");
            }));

        /// <summary>
        /// Gets or sets the place one side of the <see cref="XamPopup" />  that a pointer will be displayed (if <see cref="IsPointerEnabled"/> is true).
        /// </summary>
        public Layouts.PopupPointerPosition PointerPosition
        {
            get
            {
                return (Layouts.PopupPointerPosition)this.GetValue(PointerPositionProperty);
            }
            set
            {
                this.SetValue(PointerPositionProperty, value);
            }
        }
        #endregion //PointerPosition

        #region PointerSize
        /// <summary>
        /// Identifies the <see cref="XamPopup.PointerSize"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PointerSizeProperty = Infragistics.DependencyPropertyUtilities.Register("PointerSize",
            typeof(System.Double), typeof(XamPopup),
            20d,
            new System.Windows.PropertyChangedCallback((d, e) =>
            {
             SetInnerProperty<XamPopup>((XamPopup)d, e.NewValue, static (c, v) => {c.Implementation.PointerSize = (System.Double)v;}, "PointerSize");
            }));

        /// <summary>
        /// Gets or sets the depth of the pointer arrow (in pixels).
        /// </summary>
        public System.Double PointerSize
        {
            get
            {
                return (System.Double)this.GetValue(PointerSizeProperty);
            }
            set
            {
                this.SetValue(PointerSizeProperty, value);
            }
        }
        #endregion //PointerSize
        #region Methods
        #region Close
        /// <summary>
        /// Closes the popup with no parameters - if already closed does nothing.
        /// </summary>
        public void Close()
        {
            // Delegates to the implementation. Per its contract, calling it on a popup that is
            // already closed does nothing.
            this.Implementation.Close();
        }
        #endregion //Close

        #region ExportSerializedVisualModel
        /// <summary>
        /// Exports the visual model as a serialized string.
        /// </summary>
        /// <returns>The serialized visual model.</returns>
        public System.String ExportSerializedVisualModel()
        {
            // Both export methods reflect the implementation's current state, which the dependency
            // properties mirror.
            return this.Implementation.ExportSerializedVisualModel();
        }
        #endregion //ExportSerializedVisualModel

        #region ExportVisualModel
        /// <summary>
        /// Exports the visual model as an object that can be serialized.
        /// </summary>
        /// <returns>An object describing the visual model.</returns>
        public Infragistics.Controls.Layouts.ExportData.PopupVisualModelExport ExportVisualModel()
        {
            return this.Implementation.ExportVisualModel();
        }
        #endregion //ExportVisualModel

        #region OnCreateImplementation
        /// <summary>
        /// Called by the constructor to finish setting up the control.
        /// </summary>
        private void OnCreateImplementation()
        {
            // The default style key is set here rather than in a static constructor override, so
            // every instance looks up the XamPopup theme style.
            this.DefaultStyleKey = typeof(XamPopup);
            this.SizeChanged += this.XamPopup_SizeChanged;
            // The grid is created once, before any template exists, and handed to the
            // implementation's view as its drawing container. OnApplyTemplate later places this
            // same grid inside PART_CONTENT.
            this._contentGrid = new System.Windows.Controls.Grid();
            // The implementation receives its container during construction, so it can build
            // visuals before the template is applied.
            this.Implementation.View.OnContainerProvided(this._contentGrid);
        }
        #endregion //OnCreateImplementation

        #region OnImplementation_PropertyChanged
        private void OnImplementation_PropertyChangedImpl(object sender, PropertyChangedEventArgs e)
        {
         // Drops the echo of a property this control is pushing right now. Only that one name is
         // suppressed; other properties the implementation changes as a side effect still flow
         // back and are mirrored.
         if (this._innerPropertyBeingSet != null && e.PropertyName == this._innerPropertyBeingSet)
         {
          return;
         }
         this.OnImplementation_PropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Copies implementation state back onto the dependency properties, then raises
        /// PropertyChanged. A null or empty name means "everything changed", so all properties are
        /// refreshed and a single empty-name notification is raised. An unknown name updates
        /// nothing and raises nothing.
        /// </summary>
        internal virtual void OnImplementation_PropertyChanged(string propertyName)
        {
            // The refresh-all branch must stay in step with the switch below. A property added to
            // one list but not the other is either never mirrored on a full refresh or never
            // mirrored on a single change.
            if (string.IsNullOrEmpty(propertyName))
            {
             // Read-only properties (the Actual* values, IsClosing, IsShowing, IsShown) can only
             // be written through their keys with SetValue. They are owned entirely by the
             // implementation.
             this.SetValue(XamPopup.ActualAmbientShadowColorPropertyKey, (Media.Brush)this.Implementation.ActualAmbientShadowColor);
             this.SetValue(XamPopup.ActualElevationPropertyKey, (System.Int32)this.Implementation.ActualElevation);
             this.SetValue(XamPopup.ActualPenumbraShadowColorPropertyKey, (Media.Brush)this.Implementation.ActualPenumbraShadowColor);
             this.SetValue(XamPopup.ActualUmbraShadowColorPropertyKey, (Media.Brush)this.Implementation.ActualUmbraShadowColor);
             // Settable properties use SetCurrentValue so the implementation's value shows through
             // without replacing a user's binding or style setter. SetValue here would break a
             // TwoWay or OneWay binding the first time the implementation changed the value.
             this.SetCurrentValue(XamPopup.AnimationDurationProperty, (System.Int32)this.Implementation.AnimationDuration);
             this.SetCurrentValue(XamPopup.AnimationEnabledProperty, (System.Boolean)this.Implementation.AnimationEnabled);
             // The implementation uses its own enum type, so the value is cast back to the public
             // enum. This only works while both enums keep the same underlying values.
             this.SetCurrentValue(XamPopup.AnimationTypeProperty, (Layouts.PopupAnimationType)(Layouts.PopupAnimationType)this.Implementation.AnimationType);
             this.SetCurrentValue(XamPopup.BackgroundProperty, (System.Windows.Media.Brush)this.Implementation.Background);
             this.SetCurrentValue(XamPopup.CornerRadiusProperty, (System.Double)this.Implementation.CornerRadius);
             this.SetCurrentValue(XamPopup.DisableHitTestDuringAnimationProperty, (System.Boolean)this.Implementation.DisableHitTestDuringAnimation);
             this.SetCurrentValue(XamPopup.ElevationProperty, (System.Int32)this.Implementation.Elevation);
             this.SetValue(XamPopup.IsClosingPropertyKey, (Boolean)this.Implementation.IsClosing);
             this.SetCurrentValue(XamPopup.IsFocusableProperty, (System.Boolean)this.Implementation.IsFocusable);
             this.SetCurrentValue(XamPopup.IsHitTestVisibleProperty, (System.Boolean)this.Implementation.IsHitTestVisible);
             this.SetCurrentValue(XamPopup.IsPointerEnabledProperty, (System.Boolean)this.Implementation.IsPointerEnabled);
             this.SetValue(XamPopup.IsShowingPropertyKey, (Boolean)this.Implementation.IsShowing);
             this.SetValue(XamPopup.IsShownPropertyKey, (Boolean)this.Implementation.IsShown);
             this.SetCurrentValue(XamPopup.PointerBackgroundProperty, (System.Windows.Media.Brush)this.Implementation.PointerBackground);
             this.SetCurrentValue(XamPopup.PointerPositionProperty, (Layouts.PopupPointerPosition)(Layouts.PopupPointerPosition)this.Implementation.PointerPosition);
             this.SetCurrentValue(XamPopup.PointerSizeProperty, (System.Double)this.Implementation.PointerSize);
            }
            else
            {
              switch (propertyName)
              {
                 case "ActualAmbientShadowColor":
                 {
                  this.SetValue(XamPopup.ActualAmbientShadowColorPropertyKey, (Media.Brush)this.Implementation.ActualAmbientShadowColor);
                  break;
                 }
                 case "ActualElevation":
                 {
                  this.SetValue(XamPopup.ActualElevationPropertyKey, (System.Int32)this.Implementation.ActualElevation);
                  break;
                 }
                 case "ActualPenumbraShadowColor":
                 {
                  this.SetValue(XamPopup.ActualPenumbraShadowColorPropertyKey, (Media.Brush)this.Implementation.ActualPenumbraShadowColor);
                  break;
                 }
                 case "ActualUmbraShadowColor":
                 {
                  this.SetValue(XamPopup.ActualUmbraShadowColorPropertyKey, (Media.Brush)this.Implementation.ActualUmbraShadowColor);
                  break;
                 }
                 case "AnimationDuration":
                 {
                  this.SetCurrentValue(XamPopup.AnimationDurationProperty, (System.Int32)this.Implementation.AnimationDuration);
                  break;
                 }
                 case "AnimationEnabled":
                 {
                  this.SetCurrentValue(XamPopup.AnimationEnabledProperty, (System.Boolean)this.Implementation.AnimationEnabled);
                  break;
                 }
                 case "AnimationType":
                 {
                  this.SetCurrentValue(XamPopup.AnimationTypeProperty, (Layouts.PopupAnimationType)(Layouts.PopupAnimationType)this.Implementation.AnimationType);
                  break;
                 }
                 case "Background":
                 {
                  this.SetCurrentValue(XamPopup.BackgroundProperty, (System.Windows.Media.Brush)this.Implementation.Background);
                  break;
                 }
                 case "CornerRadius":
                 {
                  this.SetCurrentValue(XamPopup.CornerRadiusProperty, (System.Double)this.Implementation.CornerRadius);
                  break;
                 }
                 case "DisableHitTestDuringAnimation":
                 {
                  this.SetCurrentValue(XamPopup.DisableHitTestDuringAnimationProperty, (System.Boolean)this.Implementation.DisableHitTestDuringAnimation);
                  break;
                 }
                 case "Elevation":
                 {
                  this.SetCurrentValue(XamPopup.ElevationProperty, (System.Int32)this.Implementation.Elevation);
                  break;
                 }
                 case "IsClosing":
                 {
                  this.SetValue(XamPopup.IsClosingPropertyKey, (Boolean)this.Implementation.IsClosing);
                  break;
                 }
                 case "IsFocusable":
                 {
                  this.SetCurrentValue(XamPopup.IsFocusableProperty, (System.Boolean)this.Implementation.IsFocusable);
                  break;
                 }
                 case "IsHitTestVisible":
                 {
                  this.SetCurrentValue(XamPopup.IsHitTestVisibleProperty, (System.Boolean)this.Implementation.IsHitTestVisible);
                  break;
                 }
                 case "IsPointerEnabled":
                 {
                  this.SetCurrentValue(XamPopup.IsPointerEnabledProperty, (System.Boolean)this.Implementation.IsPointerEnabled);
                  break;
                 }
                 case "IsShowing":
                 {
                  this.SetValue(XamPopup.IsShowingPropertyKey, (Boolean)this.Implementation.IsShowing);
                  break;
                 }
                 case "IsShown":
                 {
                  this.SetValue(XamPopup.IsShownPropertyKey, (Boolean)this.Implementation.IsShown);
                  break;
                 }
                 case "PointerBackground":
                 {
                  this.SetCurrentValue(XamPopup.PointerBackgroundProperty, (System.Windows.Media.Brush)this.Implementation.PointerBackground);
                  break;
                 }
                 case "PointerPosition":
                 {
                  this.SetCurrentValue(XamPopup.PointerPositionProperty, (Layouts.PopupPointerPosition)(Layouts.PopupPointerPosition)this.Implementation.PointerPosition);
                  break;
                 }
                 case "PointerSize":
                 {
                  this.SetCurrentValue(XamPopup.PointerSizeProperty, (System.Double)this.Implementation.PointerSize);
                  break;
                 }
              }
            }
            // PropertyChanged is raised after the dependency property has been updated, so
            // listeners that read the CLR property see the new value.
            if (string.IsNullOrEmpty(propertyName))
            { 
                // An empty property name is the standard INotifyPropertyChanged signal that all
                // properties may have changed.
                this.OnPropertyChanged(""); 
            }
            else
            {
              // Only names in this list are forwarded to PropertyChanged. Any other name the
              // implementation reports is not surfaced.
              switch (propertyName)
              {
               case "ActualAmbientShadowColor":
               case "ActualElevation":
               case "PointerPosition":
               case "ActualPenumbraShadowColor":
               case "ActualUmbraShadowColor":
               case "AnimationDuration":
               case "PointerBackground":
               case "AnimationEnabled":
               case "IsHitTestVisible":
               case "IsPointerEnabled":
               case "AnimationType":
               case "Background":
               case "CornerRadius":
               case "DisableHitTestDuringAnimation":
               case "Elevation":
               case "IsClosing":
               case "IsShowing":
               case "IsFocusable":
               case "PointerSize":
               case "IsShown":
                  {
                      this.OnPropertyChanged(propertyName);
                  }
                  break;
              }
            }
        }
        #endregion //OnImplementation_PropertyChanged

        #region SetInnerProperty
        /// <summary>
        /// Pushes a value from a dependency property callback into the implementation while marking
        /// that property as the one being set. The implementation's echoing PropertyChanged for
        /// that same name is then ignored in OnImplementation_PropertyChangedImpl, so the value is
        /// not copied back onto the dependency property while its own callback is still running.
        /// </summary>
        internal static void SetInnerProperty<T>(T d, object newValue, System.Action<T, object> setter, string propertyName) where T : XamPopup
        {
            // Keeps the previous marker so a nested push (a setter that makes the implementation
            // change another property, which in turn triggers another callback) restores the outer
            // name afterwards instead of clearing it.
            string currentPropertyName = d._innerPropertyBeingSet;
            d._innerPropertyBeingSet = propertyName;
            try
            {
                setter(d, newValue);
            }
            finally
            {
                // Restored in finally so an exception thrown by the setter cannot leave a stale
                // name behind, which would silently suppress every later change notification for
                // that property.
                d._innerPropertyBeingSet = currentPropertyName;
            }
        }
        #endregion //SetInnerProperty
        #region ShowRelativeToExclusionRect
        /// <summary>
        /// Positions the pop-up relative to the supplied exclusion rectagle, such as in the case of a pop-up from a button.
        /// </summary>
        /// <param name="exclusionRect">a <see cref="System.Windows.Rect" /> that represents other elements my not want to cover with the popup.</param>
        /// <param name="popupDirection">the preferred <see cref="PopupDirection" /> to show the popup -- it can automatically position in the opposite direction if the selected location would move the pop-up off screen.</param>
        /// <param name="popupAlignment">the preferred <see cref="PopupAlignment" /> to show the popup --  it can automatically position in the opposite direction if the selected location would move the pop-up off screen.</param>
        public void ShowRelativeToExclusionRect(Rect exclusionRect, PopupDirection popupDirection, PopupAlignment popupAlignment)
        {
            // Direction and alignment are cast to the implementation's enums by numeric value, so
            // the public and implementation enum members must stay aligned.
            this.Implementation.ShowRelativeToExclusionRect(exclusionRect, (Layouts.Implementation.PopupDirection)popupDirection, (Layouts.Implementation.PopupAlignment)popupAlignment);
        }
        #endregion //ShowRelativeToExclusionRect
        #endregion //Methods
        #region Events
        #region MeasuringContentSize
        /// <summary>
        /// Occurs when the internal implementation is measuring the content size of the pop-up -- this implementation contains a Grid as either the ContentControl Template (default) or set in TemplateParts -- when specifying the content to be displayed in a pop-up inside a XamTreeMap or in the Template of the XamPopup or Element that Shows the XamPopup, you can handle this event to provide a specific size for that piece of content.
        /// </summary>
        private void OnMeasuringContentSize(object sender, Implementation.PopupMeasuringContentSizeEventArgs args)
        {
            // The implementation's event arguments are converted into the public wrapper type
            // before being raised. Handlers therefore only ever see the public arguments type.
            OnMeasuringContentSize(((PopupMeasuringContentSizeEventArgs)System.Runtime.CompilerServices.WidgetUtilities.ToExternalObject(args)));
        }
        /// <summary>
        /// Called when MeasuringContentSize is fired.
        /// </summary>
        protected virtual void OnMeasuringContentSize(PopupMeasuringContentSizeEventArgs e)
        {
            // The delegate is copied to a local so that a handler removed on another thread
            // between the check and the call cannot cause a null invocation.
            PopupMeasuringContentSizeHandler d = this._measuringContentSize;
            if (d != null)
            {
                d(this, e);
            }
        }
        private PopupMeasuringContentSizeHandler _measuringContentSize;
        /// <summary>
        /// Occurs when the internal implementation is measuring the content size of the pop-up -- this implementation contains a Grid as either the ContentControl Template (default) or set in TemplateParts -- when specifying the content to be displayed in a pop-up inside a XamTreeMap or in the Template of the XamPopup or Element that Shows the XamPopup, you can handle this event to provide a specific size for that piece of content.
        /// </summary>
        public event PopupMeasuringContentSizeHandler MeasuringContentSize
        {
            add
            {
                // The implementation's event is subscribed only when the first handler is added
                // and removed when the last one goes. This avoids cost and a reference from the
                // implementation while nobody listens. All the event accessors below follow the
                // same pattern.
                PopupMeasuringContentSizeHandler oldEvent = this._measuringContentSize;
                this._measuringContentSize += value;
                // The transition checks compare before and after, so adding a null handler, or
                // removing one that was never added, never subscribes or unsubscribes twice.
                if (this._measuringContentSize != null 
                    && oldEvent == null)
                {
                    this.Implementation.MeasuringContentSize += this.OnMeasuringContentSize;
                }
            }
            remove
            {
                PopupMeasuringContentSizeHandler oldEvent = this._measuringContentSize;
                this._measuringContentSize -= value;
                if (this._measuringContentSize == null 
                    && oldEvent != null)
                {
                    this.Implementation.MeasuringContentSize -= this.OnMeasuringContentSize;
                }
            }
        }
        #endregion //MeasuringContentSize

        #region OnClosed
        /// <summary>
        /// Occurs when the pop-up has reached the closed state -- which means hidden and collapsed.
        /// </summary>
        private void OnOnClosed(object sender, Implementation.OnClosedEventArgs args)
        {
            OnOnClosed(((OnClosedEventArgs)System.Runtime.CompilerServices.WidgetUtilities.ToExternalObject(args)));
        }
        /// <summary>
        /// Called when OnClosed is fired.
        /// </summary>
        protected virtual void OnOnClosed(OnClosedEventArgs e)
        {
            OnClosedEventHandler d = this._onClosed;
            if (d != null)
            {
                d(this, e);
            }
        }
        private OnClosedEventHandler _onClosed;
        /// <summary>
        /// Occurs when the pop-up has reached the closed state -- which means hidden and collapsed.
        /// </summary>
        public event OnClosedEventHandler OnClosed
        {
            add
            {
                OnClosedEventHandler oldEvent = this._onClosed;
                this._onClosed += value;
                if (this._onClosed != null 
                    && oldEvent == null)
                {
                    this.Implementation.OnClosed += this.OnOnClosed;
                }
            }
            remove
            {
                OnClosedEventHandler oldEvent = this._onClosed;
                this._onClosed -= value;
                if (this._onClosed == null 
                    && oldEvent != null)
                {
                    this.Implementation.OnClosed -= this.OnOnClosed;
                }
            }
        }
        #endregion //OnClosed

        #region OnPopup
        /// <summary>
        /// Occurs when the pop-up has be show -- this event is fired before the animation of the pop-up occurs, allowing you to modify properties to specialize the pop-up based on the element currently being shown (such as position and shadowing).
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This event is fired before the first time the popup has been shown and can then be used as an opportunity to reset the size if the content may have changed between showings.
        /// </p>
        /// </remarks>
        private void OnOnPopup(object sender, Implementation.OnPopupEventArgs args)
        {
            OnOnPopup(((OnPopupEventArgs)System.Runtime.CompilerServices.WidgetUtilities.ToExternalObject(args)));
        }
        /// <summary>
        /// Called when OnPopup is fired.
        /// </summary>
        protected virtual void OnOnPopup(OnPopupEventArgs e)
        {
            OnPopupEventHandler d = this._onPopup;
            if (d != null)
            {
                d(this, e);
            }
        }
        private OnPopupEventHandler _onPopup;
        /// <summary>
        /// Occurs when the pop-up has be show -- this event is fired before the animation of the pop-up occurs, allowing you to modify properties to specialize the pop-up based on the element currently being shown (such as position and shadowing).
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This event is fired before the first time the popup has been shown and can then be used as an opportunity to reset the size if the content may have changed between showings.
        /// </p>
        /// </remarks>
        public event OnPopupEventHandler OnPopup
        {
            add
            {
                OnPopupEventHandler oldEvent = this._onPopup;
                this._onPopup += value;
                if (this._onPopup != null 
                    && oldEvent == null)
                {
                    this.Implementation.OnPopup += this.OnOnPopup;
                }
            }
            remove
            {
                OnPopupEventHandler oldEvent = this._onPopup;
                this._onPopup -= value;
                if (this._onPopup == null 
                    && oldEvent != null)
                {
                    this.Implementation.OnPopup -= this.OnOnPopup;
                }
            }
        }
        #endregion //OnPopup

        #region PopupGotFocus
        /// <summary>
        /// Occurs when the focus has moved from an element outisde the popup to the an element inside the <see cref="XamPopup" />
        /// </summary>
        private void OnPopupGotFocus(object sender, FocusEventArgs args)
        {
            // Focus and mouse arguments are already WPF types, so they are passed through with no
            // wrapping.
            OnPopupGotFocus((args));
        }
        /// <summary>
        /// Called when PopupGotFocus is fired.
        /// </summary>
        protected virtual void OnPopupGotFocus(FocusEventArgs e)
        {
            FocusEventHandler d = this._popupGotFocus;
            if (d != null)
            {
                d(this, e);
            }
        }
        private FocusEventHandler _popupGotFocus;
        /// <summary>
        /// Occurs when the focus has moved from an element outisde the popup to the an element inside the <see cref="XamPopup" />
        /// </summary>
        public event FocusEventHandler PopupGotFocus
        {
            add
            {
                FocusEventHandler oldEvent = this._popupGotFocus;
                this._popupGotFocus += value;
                if (this._popupGotFocus != null 
                    && oldEvent == null)
                {
                    this.Implementation.PopupGotFocus += this.OnPopupGotFocus;
                }
            }
            remove
            {
                FocusEventHandler oldEvent = this._popupGotFocus;
                this._popupGotFocus -= value;
                if (this._popupGotFocus == null 
                    && oldEvent != null)
                {
                    this.Implementation.PopupGotFocus -= this.OnPopupGotFocus;
                }
            }
        }
        #endregion //PopupGotFocus

        #region PopupLostFocus
        /// <summary>
        /// Occurs when the focus has moved from an element inside the popup to the an element outside it.
        /// </summary>
        private void OnPopupLostFocus(object sender, FocusEventArgs args)
        {
            OnPopupLostFocus((args));
        }
        /// <summary>
        /// Called when PopupLostFocus is fired.
        /// </summary>
        protected virtual void OnPopupLostFocus(FocusEventArgs e)
        {
            FocusEventHandler d = this._popupLostFocus;
            if (d != null)
            {
                d(this, e);
            }
        }
        private FocusEventHandler _popupLostFocus;
        /// <summary>
        /// Occurs when the focus has moved from an element inside the popup to the an element outside it.
        /// </summary>
        public event FocusEventHandler PopupLostFocus
        {
            add
            {
                FocusEventHandler oldEvent = this._popupLostFocus;
                this._popupLostFocus += value;
                if (this._popupLostFocus != null 
                    && oldEvent == null)
                {
                    this.Implementation.PopupLostFocus += this.OnPopupLostFocus;
                }
            }
            remove
            {
                FocusEventHandler oldEvent = this._popupLostFocus;
                this._popupLostFocus -= value;
                if (this._popupLostFocus == null 
                    && oldEvent != null)
                {
                    this.Implementation.PopupLostFocus -= this.OnPopupLostFocus;
                }
            }
        }
        #endregion //PopupLostFocus

        #region PopupMouseEnter
        /// <summary>
        /// Occurs when the mouse has entered the <see cref="XamPopup" />
        /// </summary>
        private void OnPopupMouseEnter(object sender, Input.MouseEventArgs e)
        {
            OnPopupMouseEnter((e));
        }
        /// <summary>
        /// Called when PopupMouseEnter is fired.
        /// </summary>
        protected virtual void OnPopupMouseEnter(Input.MouseEventArgs e)
        {
            Input.MouseEventHandler d = this._popupMouseEnter;
            if (d != null)
            {
                d(this, e);
            }
        }
        private Input.MouseEventHandler _popupMouseEnter;
        /// <summary>
        /// Occurs when the mouse has entered the <see cref="XamPopup" />
        /// </summary>
        public event Input.MouseEventHandler PopupMouseEnter
        {
            add
            {
                Input.MouseEventHandler oldEvent = this._popupMouseEnter;
                this._popupMouseEnter += value;
                if (this._popupMouseEnter != null 
                    && oldEvent == null)
                {
                    this.Implementation.PopupMouseEnter += this.OnPopupMouseEnter;
                }
            }
            remove
            {
                Input.MouseEventHandler oldEvent = this._popupMouseEnter;
                this._popupMouseEnter -= value;
                if (this._popupMouseEnter == null 
                    && oldEvent != null)
                {
                    this.Implementation.PopupMouseEnter -= this.OnPopupMouseEnter;
                }
            }
        }
        #endregion //PopupMouseEnter

        #region PopupMouseLeave
        /// <summary>
        /// Occurs when the mouse has left the <see cref="XamPopup" />
        /// </summary>
        private void OnPopupMouseLeave(object sender, Input.MouseEventArgs e)
        {
            OnPopupMouseLeave((e));
        }
        /// <summary>
        /// Called when PopupMouseLeave is fired.
        /// </summary>
        protected virtual void OnPopupMouseLeave(Input.MouseEventArgs e)
        {
            Input.MouseEventHandler d = this._popupMouseLeave;
            if (d != null)
            {
                d(this, e);
            }
        }
        private Input.MouseEventHandler _popupMouseLeave;
        /// <summary>
        /// Occurs when the mouse has left the <see cref="XamPopup" />
        /// </summary>
        public event Input.MouseEventHandler PopupMouseLeave
        {
            add
            {
                Input.MouseEventHandler oldEvent = this._popupMouseLeave;
                this._popupMouseLeave += value;
                if (this._popupMouseLeave != null 
                    && oldEvent == null)
                {
                    this.Implementation.PopupMouseLeave += this.OnPopupMouseLeave;
                }
            }
            remove
            {
                Input.MouseEventHandler oldEvent = this._popupMouseLeave;
                this._popupMouseLeave -= value;
                if (this._popupMouseLeave == null 
                    && oldEvent != null)
                {
                    this.Implementation.PopupMouseLeave -= this.OnPopupMouseLeave;
                }
            }
        }
        #endregion //PopupMouseLeave
        #endregion //Events

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Raises the<see cref="INotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler eh = this._propertyChanged;
            if (eh != null)
            {
                eh(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Unlike the other events, PropertyChanged does not touch the implementation. This
            // control raises it itself from OnImplementation_PropertyChanged.
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }
        #endregion
    }
}
