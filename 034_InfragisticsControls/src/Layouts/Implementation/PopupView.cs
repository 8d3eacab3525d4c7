/*
 * Builds and runs a WPF Primitives.Popup that shows a model's content inside a rounded, shadowed
 * content area, with an optional diamond pointer on one side. InitializeModel must run before
 * OnContainerProvided, because OnContainerProvided builds the visual tree from the model's
 * settings. AddPopupToPage then creates the native popup on first use, lays out the pointer and
 * opens it. InitializePopupRect places the popup next to an exclusion rectangle and keeps it at
 * least 5 units from the screen edges. Content size, the animated height and click-through state
 * are driven together through the shared flags contentSizeDirty, isPopupAddedToPage, _isPopupOpen
 * and _animationStarted, and through the Win32 extended window style of the popup's own window.
 */
using System;
using System.Collections.Generic;
using Infragistics;
using Infragistics.Collections;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Net.Cache;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Linq;
namespace Infragistics.Controls.Layouts.Implementation
{
    internal class PopupView : IPopupView
    {
        #region Constants

        /// <summary>
        /// Extended window style bit; when OR-ed onto the popup window's style in
        /// SetIsHitTestVisible, mouse input passes through the popup to whatever lies beneath it.
        /// </summary>
        public const int WS_EX_TRANSPARENT = 0x20;
        /// <summary>
        /// Index passed to GetWindowLong and SetWindowLong to select the extended window style
        /// rather than the normal style.
        /// </summary>
        public const int GWL_EXSTYLE = (-20);

        #endregion Constants

        #region Fields

        /// <summary>
        /// Host grid handed to OnContainerProvided; the native popup is added to its children, and
        /// it is made not hit-testable.
        /// </summary>
        private Grid container;
        private Popup model;
        private Grid mainGrid;
        /// <summary>
        /// Root of the popup's visual tree. It carries the drop shadow and arranges the pointer and
        /// the content area in rows (pointer above or below) or columns (pointer left or right).
        /// </summary>
        private Grid contentShadowContainer;
        /// <summary>
        /// Rounded, clipped border around the content. Its Height is the value the open and close
        /// animations change, and AddPopupToPage resets it to 0 before each show.
        /// </summary>
        private Border contentAreaOuter;
        /// <summary>
        /// Grid that holds the actual content; it is measured to find ContentAreaSize and is the
        /// target of the inner animation.
        /// </summary>
        private Grid contentAreaInner;
        private Grid pointer;

        private object _childContentComponent;
        private System.Windows.Controls.Primitives.Popup _popup;
        /// <summary>
        /// Popup position before edge clamping, recorded by CheckCollisionsHorizontal and
        /// CheckCollisionsVertical. UpdatePointerPosition compares it with the applied offset so
        /// the pointer keeps aiming at the target after the popup was pushed back on screen.
        /// </summary>
        private double _desiredHorizontalOffset;
        private double _desiredVerticalOffset;
        /// <summary>
        /// Last measured size of contentAreaInner; it stays 0x0 until a measure runs while the
        /// popup is added to the page.
        /// </summary>
        private Size contentAreaSize = new Size(0d, 0d);
        private RectangleGeometry _contentAreaClip;
        /// <summary>
        /// True while contentAreaSize is out of date. It is cleared only by a successful measure in
        /// NotifyContentSizeChanged, so a request made before the popup is added stays pending
        /// until then.
        /// </summary>
        private bool contentSizeDirty = true;
        private bool isPopupAddedToPage;
        /// <summary>
        /// Height the running animation is heading for, or 0 when no animation is running;
        /// UpdatePopupElementSize uses it to tell whether a resize would change anything.
        /// </summary>
        private double currentAnimationTargetHeight;
        /// <summary>
        /// Records that the popup is meant to be open. It is set before _popup.IsOpen, so code that
        /// runs during opening already sees the popup as open.
        /// </summary>
        private bool _isPopupOpen;
        private bool _animationStarted;
        /// <summary>
        /// Set when a resize arrives in the middle of an animation; AnimationEnded then applies
        /// that resize.
        /// </summary>
        private bool updatePopupElementSizePending;
        /// <summary>
        /// Shows whatever the model's external object exposes through its Content property; it is
        /// bound in OnContainerProvided.
        /// </summary>
        private ContentPresenter _presenter;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Win32 calls used only by SetIsHitTestVisible to read and write the popup window's
        /// extended style.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        public static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        

        #endregion Methods

        #region IPopupView Members

        public void OnDetachedFromUI()
        {
            
        }

        #endregion IPopupView Members

        #region IPopupView Members

        protected internal Popup Model
        {
            get
            {
                return this.model;
            }
            set
            {
                this.model = value;
            }
        }
        protected Grid Container
        {
            get
            {
                return this.container;
            }
        }
        /// <summary>
        /// Builds the popup visuals inside mainGrid. It is reached from InitializeMainGrid and
        /// reads Model, so the model must be set first. mainGrid is given zero size so it takes no
        /// room in the host layout; the visible part lives in the native popup.
        /// </summary>
        protected virtual void OnMainGridInitialized()
        {
            this.mainGrid.Width = 0;
            this.mainGrid.Height = 0;

            this.contentShadowContainer = new Grid();
            this.contentShadowContainer.UseLayoutRounding = true;

            this.pointer = new Grid();
            // A Z-index of -1 draws the pointer beneath the content area, so where the two overlap
            // the content border covers the pointer.
            Panel.SetZIndex(this.pointer, -1);

            Border pointerCore = new Border();
            
            pointerCore.Width = 15;
            pointerCore.Height = 15;

            // The pointer takes the model's PointerBackground, falling back to the popup
            // Background so that it blends with the content.
            pointerCore.Background = (this.Model.PointerBackground != null) ? (Brush)this.Model.PointerBackground : (Brush)this.Model.Background;
            // Rotating the 15x15 square by 45 degrees around its centre (7.5, 7.5) turns it into a
            // diamond. Because this is a LayoutTransform, the layout bounds grow to fit the
            // rotated shape.
            pointerCore.LayoutTransform = new RotateTransform(45, pointerCore.Width / 2.0, pointerCore.Width / 2.0);
            pointer.Children.Add(pointerCore);

            this.contentAreaOuter = new Border();
            // At this point only contentAreaOuter exists; the native popup picks up focusability
            // later, when SetIsFocusable is called again after it is created.
            this.SetIsFocusable(this.Model.IsFocusable);
            this.contentAreaOuter.MouseEnter += new MouseEventHandler(this.OnMouseEnter);
            this.contentAreaOuter.MouseLeave += new MouseEventHandler(this.OnMouseLeave);
            this.contentAreaOuter.GotFocus += new RoutedEventHandler(this.OnGotFocus);
            this.contentAreaOuter.LostFocus += new RoutedEventHandler(this.OnLostFocus);
            this.contentAreaOuter.SizeChanged += new SizeChangedEventHandler(this.OnSizeChanged);

            // The clip is a rounded rectangle so the content is cut to the same corners as the
            // border.
            _contentAreaClip = new RectangleGeometry();
            _contentAreaClip.RadiusX = this.Model.CornerRadius;
            _contentAreaClip.RadiusY = _contentAreaClip.RadiusX;
            // ActualWidth and ActualHeight are still 0 here, so the clip starts out empty;
            // OnSizeChanged gives it real bounds after the first layout pass.
            _contentAreaClip.Rect = new Rect(0, 0, this.contentAreaOuter.ActualWidth, this.contentAreaOuter.ActualHeight);
            this.contentAreaOuter.Clip = _contentAreaClip;

            this.contentAreaInner = new Grid();
            // Keeps content that moves during the inner animation from drawing outside the content
            // area.
            this.contentAreaInner.ClipToBounds = true;
            this.contentAreaOuter.Child = contentAreaInner;

            this.contentShadowContainer.Children.Add(this.contentAreaOuter);
        }

        /// <summary>
        /// Keeps the rounded clip exactly the size of the border each time its size changes, for
        /// example on every frame of the height animation.
        /// </summary>
        void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            _contentAreaClip.Rect = new Rect(0, 0, contentAreaOuter.ActualWidth, contentAreaOuter.ActualHeight);
        }

        /// <summary>
        /// Applies the elevation shadow and reserves margin so the blur fits inside the transparent
        /// popup window. For example, a blur of 10 and a depth of 4 give margins of 10 left,
        /// Math.Max(0, 4-10) = 0 top, 10 right and 4+10 = 14 bottom, because the shadow falls
        /// downward.
        /// </summary>
        public void VerifyShadowElevation()
        {
            Popup model = this.Model;
            System.Windows.Media.Effects.DropShadowEffect shadow = ElevationHelper.GetElevationShadow(model.ActualElevation, model.ActualPenumbraShadowColor);
            contentShadowContainer.Effect = shadow;

            contentShadowContainer.Margin = new Thickness(shadow.BlurRadius, Math.Max(0, shadow.ShadowDepth - shadow.BlurRadius), shadow.BlurRadius, shadow.ShadowDepth + shadow.BlurRadius);
        }

        /// <summary>
        /// Reapplies the model's appearance (shadow, corner radius and backgrounds) to the built
        /// visuals. It does nothing until OnContainerProvided has supplied mainGrid.
        /// </summary>
        public virtual void VerifyUI()
        {
            if (this.mainGrid == null)
                return;

            this.VerifyShadowElevation();
            
            if(this.contentAreaOuter!=null)
            {
                this.contentAreaOuter.CornerRadius = new CornerRadius(Model.CornerRadius);
                this._contentAreaClip.RadiusX = Model.CornerRadius;
                _contentAreaClip.RadiusY = _contentAreaClip.RadiusX;
                this.contentAreaOuter.Background = this.Model.Background;
            }
            
            if(pointer!=null)
            {
                ((Border)this.pointer.Children[0]).Background = (this.Model.PointerBackground != null) ? this.Model.PointerBackground : (this.model.Background);
            }
        }

        /// <summary>
        /// Opens the popup. The native popup is created only on the first call, while the pointer
        /// layout is rebuilt every time the popup is added after a RemovePopupFomPage. Nothing
        /// happens before the visuals exist.
        /// </summary>
        public void AddPopupToPage()
        {
            if(this.contentAreaOuter!=null)
            {
                this.VerifyUI();

                // Starts the content collapsed; UpdatePopupElementSize or the show animation gives
                // it its real height afterwards.
                this.contentAreaOuter.Height = 0;
                
                if (!isPopupAddedToPage)
                {
                    if (_popup == null)
                    {
                        this._popup = new System.Windows.Controls.Primitives.Popup();
                        this._popup.IsOpen = false;
                        this._popup.Child = this.contentShadowContainer;
                        this._popup.Opened += new EventHandler(this.OnNativePopupOpened);
                        // With Relative placement, HorizontalOffset and VerticalOffset are
                        // measured from the root visual's top-left corner, so the rectangles
                        // passed to InitializePopupRect must use that root's coordinates.
                        this._popup.PlacementTarget = Infragistics.PlatformProxy.GetRootVisual(Model.ExternalObject);
                        this._popup.Placement = PlacementMode.Relative;
                        // Lets the area outside the rounded corners and the shadow stay
                        // transparent instead of being painted.
                        this._popup.AllowsTransparency = true;
                        this.Container.Children.Add(this._popup);

                        // An open WPF popup does not follow its owner window when the window
                        // moves, so window moves are handled in OnWindowLocationChanged.
                        if (this._popup.PlacementTarget is Window)
                            ((Window)this._popup.PlacementTarget).LocationChanged += new EventHandler(OnWindowLocationChanged);
                    }

                    // Each pass first removes the pointer and then adds it again in the right row
                    // or column. When the pointer is disabled, or the position is still Auto after
                    // the switch, it stays out.
                    this.contentShadowContainer.Children.Remove(this.pointer);

                    if (Model.IsPointerEnabled)
                    {
                        PopupPointerPosition ppos = this.Model.PointerPosition;
                        // Auto puts the pointer on the side facing the target; a popup opening to
                        // the Right, for example, gets the pointer on its Left edge. If
                        // LastPopupDirection is itself Auto, ppos stays Auto and none of the
                        // branches below add a pointer.
                        if (ppos == PopupPointerPosition.Auto)
                        {
                            switch (this.Model.LastPopupDirection)
                            {
                                case PopupDirection.Right:
                                    ppos = PopupPointerPosition.Left;
                                    break;
                                case PopupDirection.Left:
                                    ppos = PopupPointerPosition.Right;
                                    break;
                                case PopupDirection.Up:
                                    ppos = PopupPointerPosition.Bottom;
                                    break;
                                case PopupDirection.Down:
                                    ppos = PopupPointerPosition.Top;
                                    break;
                            }
                        }

                        if (ppos == PopupPointerPosition.Top)
                        {
                            // With the 15-unit border, the pointer slot becomes 15 * 1.414 = 21.21
                            // wide and 10.605 tall.
                            this.pointer.Width = ((Border)this.pointer.Children[0]).Width * 1.414;
                            this.pointer.Height = this.pointer.Width / 2;
                            switch (this.Model.LastPopupAlignment)
                            {
                                case PopupAlignment.Near:
                                    this.pointer.HorizontalAlignment = HorizontalAlignment.Left;
                                    // Near insets the pointer 10 units from the left, plus
                                    // LastPointerOffset.
                                    this.pointer.Margin = new Thickness(this.Model.LastPointerOffset + 10, 0, 0, 0);
                                    break;
                                case PopupAlignment.Far:
                                    this.pointer.HorizontalAlignment = HorizontalAlignment.Right;
                                    this.pointer.Margin = new Thickness(this.Model.LastPointerOffset, 0, 10, 0);
                                    break;
                                case PopupAlignment.Auto:
                                case PopupAlignment.Middle:
                                    this.pointer.HorizontalAlignment = HorizontalAlignment.Center;
                                    // For a centred element, a left margin of M moves its centre
                                    // by M/2, so doubling LastPointerOffset moves the pointer by
                                    // exactly that offset.
                                    this.pointer.Margin = new Thickness(this.Model.LastPointerOffset * 2, 0, 0, 0);
                                    break;
                            }
                            ((FrameworkElement)((Border)this.pointer.Children[0])).Margin = new Thickness(0);
                            // An Auto row for the pointer above a star row for the content. Only
                            // rows are reset here, so any column settings left from a Left or
                            // Right layout remain.
                            this.contentShadowContainer.RowDefinitions.Clear();
                            this.contentShadowContainer.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            this.contentShadowContainer.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                            this.contentShadowContainer.Children.Insert(0, this.pointer);
                            Grid.SetRow(this.pointer, 0);
                            Grid.SetRow(this.contentAreaOuter, 1);
                            // A -1 top margin makes the content overlap the pointer row so no
                            // hairline gap shows between them.
                            this.contentAreaOuter.Margin = new Thickness(0, -1, 0, 0);

                        }
                        else if (ppos == PopupPointerPosition.Bottom)
                        {
                            this.pointer.Width = ((Border)this.pointer.Children[0]).Width * 1.414;
                            this.pointer.Height = this.pointer.Width / 2;
                            switch (this.Model.LastPopupAlignment)
                            {
                                case PopupAlignment.Near:
                                    this.pointer.HorizontalAlignment = HorizontalAlignment.Left;
                                    this.pointer.Margin = new Thickness(10, 0, 0, 0);
                                    break;
                                case PopupAlignment.Far:
                                    this.pointer.HorizontalAlignment = HorizontalAlignment.Right;
                                    this.pointer.Margin = new Thickness(0, 0, 10, 0);
                                    break;
                                case PopupAlignment.Auto:
                                case PopupAlignment.Middle:
                                    this.pointer.HorizontalAlignment = HorizontalAlignment.Stretch;
                                    this.pointer.Margin = new Thickness(0, 0, 0, 0);
                                    break;
                            }
                            ((FrameworkElement)((Border)this.pointer.Children[0])).Margin = new Thickness(0, -this.pointer.Height, 0, 0);
                            this.contentShadowContainer.RowDefinitions.Clear();
                            this.contentShadowContainer.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                            this.contentShadowContainer.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            this.contentShadowContainer.Children.Add(this.pointer);
                            Grid.SetRow(this.contentAreaOuter, 0);
                            Grid.SetRow(this.pointer, 1);
                            this.contentAreaOuter.Margin = new Thickness(0, 0, 0, 0);
                        }
                        else if (ppos == PopupPointerPosition.Left)
                        {
                            // Side pointers swap the dimensions: the slot is 21.21 tall and 10.605
                            // wide.
                            this.pointer.Height = ((Border)this.pointer.Children[0]).Height * 1.414;
                            this.pointer.Width = this.pointer.Height / 2;
                            switch (this.Model.LastPopupAlignment)
                            {
                                case PopupAlignment.Near:
                                    this.pointer.VerticalAlignment = VerticalAlignment.Top;
                                    this.pointer.Margin = new Thickness(0, 10, 0, 0);
                                    break;
                                case PopupAlignment.Far:
                                    this.pointer.VerticalAlignment = VerticalAlignment.Bottom;
                                    this.pointer.Margin = new Thickness(0, 0, 0, 10);
                                    break;
                                case PopupAlignment.Auto:
                                case PopupAlignment.Middle:
                                    this.pointer.VerticalAlignment = VerticalAlignment.Stretch;
                                    this.pointer.Margin = new Thickness(0, 0, 0, 0);
                                    break;
                            }
                            ((FrameworkElement)((Border)this.pointer.Children[0])).Margin = new Thickness(0);
                            // Both rows and columns are cleared because a previous Top or Bottom
                            // layout may have left rows behind.
                            this.contentShadowContainer.RowDefinitions.Clear();
                            this.contentShadowContainer.ColumnDefinitions.Clear();
                            this.contentShadowContainer.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                            this.contentShadowContainer.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                            this.contentShadowContainer.Children.Add(this.pointer);
                            Grid.SetColumn(this.pointer, 0);
                            Grid.SetColumn(this.contentAreaOuter, 1);
                            this.contentAreaOuter.Margin = new Thickness(0, 0, 0, 0);
                        }
                        else if (ppos == PopupPointerPosition.Right)
                        {
                            this.pointer.Height = ((Border)this.pointer.Children[0]).Height * 1.414;
                            this.pointer.Width = this.pointer.Height / 2;
                            switch (this.Model.LastPopupAlignment)
                            {
                                case PopupAlignment.Near:
                                    this.pointer.VerticalAlignment = VerticalAlignment.Top;
                                    this.pointer.Margin = new Thickness(0, 10, 0, 0);
                                    break;
                                case PopupAlignment.Far:
                                    this.pointer.VerticalAlignment = VerticalAlignment.Bottom;
                                    this.pointer.Margin = new Thickness(0, 0, 0, 10);
                                    break;
                                case PopupAlignment.Auto:
                                case PopupAlignment.Middle:
                                    this.pointer.VerticalAlignment = VerticalAlignment.Stretch;
                                    this.pointer.Margin = new Thickness(0, 0, 0, 0);
                                    break;
                            }
                            ((FrameworkElement)((Border)this.pointer.Children[0])).Margin = new Thickness(-this.pointer.Width, 0, 0, 0);
                            this.contentShadowContainer.RowDefinitions.Clear();
                            this.contentShadowContainer.ColumnDefinitions.Clear();
                            this.contentShadowContainer.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                            this.contentShadowContainer.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                            this.contentShadowContainer.Children.Add(this.pointer);
                            Grid.SetColumn(this.contentAreaOuter, 0);
                            Grid.SetColumn(this.pointer, 1);
                            this.contentAreaOuter.Margin = new Thickness(0, 0, 0, 0);
                        }
                    }


                    // The flag must be set before NotifyContentSizeChanged, which only measures
                    // when the popup counts as added; otherwise it would just mark the size dirty
                    // again.
                    this.isPopupAddedToPage = true;

                    if (this.contentSizeDirty)
                        this.NotifyContentSizeChanged();
                }
                // _isPopupOpen is set before IsOpen so that SetIsHitTestVisible, called from the
                // Opened handler, already treats the popup as open.
                this._isPopupOpen = true;
                this._popup.IsOpen = true;
            }
        }
        /// <summary>
        /// After edge clamping, shifts a Middle-aligned pointer by the distance the popup was
        /// moved. For example, if the desired left was -20 and it was clamped to 5, the margin
        /// becomes (-20-5)*2 = -50, which moves a centred pointer 25 units left, back over the
        /// target.
        /// </summary>
        private void UpdatePointerPosition()
        {
            if (this.Model.LastPopupDirection == PopupDirection.Down || this.Model.LastPopupDirection == PopupDirection.Up)
            {
                if (Model.LastPopupAlignment == PopupAlignment.Middle)
                {
                    ((FrameworkElement)this.pointer).Margin = new Thickness((_desiredHorizontalOffset - this._popup.HorizontalOffset) * 2.0, 0, 0, 0);

                }
            }
            else if (this.Model.LastPopupDirection == PopupDirection.Left || this.Model.LastPopupDirection == PopupDirection.Right)
            {
                if (Model.LastPopupAlignment == PopupAlignment.Middle)
                {
                    ((FrameworkElement)this.pointer).Margin = new Thickness(0, (_desiredVerticalOffset - this._popup.VerticalOffset) * 2.0, 0, 0);
                }
            }
        }
        /// <summary>
        /// Setting a slightly different offset and then restoring it makes the open popup position
        /// itself again against the window's new location.
        /// </summary>
        void OnWindowLocationChanged(object sender, EventArgs e)
        {
            if (this._popup != null && this._popup.IsOpen)
            {
                double horizontalOffset = _popup.HorizontalOffset;
                _popup.HorizontalOffset = horizontalOffset + 0.1;
                _popup.HorizontalOffset = horizontalOffset;
            }
        }
        /// <summary>
        /// The popup's window exists once Opened fires, so the click-through style can be applied
        /// here. Input is disabled while a show animation is starting, if the model asks for that.
        /// </summary>
        void OnNativePopupOpened(object sender, EventArgs e)
        {
            if (this._animationStarted && Model.DisableHitTestDuringAnimation)
                this.SetIsHitTestVisible(false);
            else
                this.SetIsHitTestVisible(this.Model.IsHitTestVisible);
        }
        /// <summary>
        /// Snaps the outer and inner elements to their final animation values and clears the inner
        /// transform and fade. It then applies any resize that was deferred during the animation
        /// and restores the model's hit-test setting.
        /// </summary>
        public void AnimationEnded(ref Popup.OuterAnimationInfo outerAnimationInfo, ref Popup.InnerAnimationInfo innerAnimationInfo)
        {
            this._animationStarted = false;
            this._popup.VerticalOffset = outerAnimationInfo.TargetTop;
            this.contentAreaOuter.Height = outerAnimationInfo.TargetHeight;

            Canvas.SetTop(this.contentAreaInner, innerAnimationInfo.TargetY);
            this.contentAreaInner.Opacity = 1;
            this.contentAreaInner.RenderTransform = null;

            // Resetting to 0 marks that no animation is running, so the next
            // UpdatePopupElementSize applies its size directly.
            this.currentAnimationTargetHeight = 0;

            if (this.updatePopupElementSizePending)
                this.UpdatePopupElementSize();

            if (Model.DisableHitTestDuringAnimation)
                this.SetIsHitTestVisible(this.Model.IsHitTestVisible);
        }
        /// <summary>
        /// Records the target height so UpdatePopupElementSize can ignore resizes that would not
        /// change it, and blocks input for the length of the animation when the model asks for
        /// that.
        /// </summary>
        public void AnimationStarted(double targetHeight)
        {
            _animationStarted = true;
            currentAnimationTargetHeight = targetHeight;
            if (Model.DisableHitTestDuringAnimation)
                this.SetIsHitTestVisible(false);
        }
        /// <summary>
        /// Only closes the native popup and clears the flags; the popup and its visuals are kept
        /// for the next AddPopupToPage.
        /// </summary>
        public void RemovePopupFomPage()
        {
            if (this.contentAreaOuter != null && this.isPopupAddedToPage)
            {
                this._popup.IsOpen = false;
                this._isPopupOpen = false;
                this.isPopupAddedToPage = false;
            }
        }
        /// <summary>
        /// Content must be a UIElement or the cast throws. FrameworkElement content has its size
        /// changes reported to the model while the popup is added.
        /// </summary>
        public void AppendPopupContent(object content)
        {
            this.contentAreaInner.Children.Add((UIElement)content);
            if (content is FrameworkElement)
                ((FrameworkElement)content).SizeChanged += new SizeChangedEventHandler(OnContentSizeChanged);
        }
        /// <summary>
        /// Size changes while the popup is not added are ignored here; the next AddPopupToPage
        /// measures again if contentSizeDirty is set.
        /// </summary>
        void OnContentSizeChanged(object sender, SizeChangedEventArgs args)
        {
            if (this.isPopupAddedToPage)
                this.Model.NotifyContentSizeChanged();
        }
        /// <summary>
        /// The inner effect animates the content grid (for example a slide or fade). The outer
        /// effect animates the clipped border, mainly its height.
        /// </summary>
        public AnimationKeyFrameEffect CreateInnerAnimationEffect(AnimationKeyFrameEffectTiming timing)
        {
            return new AnimationKeyFrameEffect(this.contentAreaInner, AnimationKeyFrameEffectTargetType.NativeView, null, timing);
        }
        public AnimationKeyFrameEffect CreateOuterAnimationEffect(AnimationKeyFrameEffectTiming timing)
        {
            return new AnimationKeyFrameEffect(this.contentAreaOuter, AnimationKeyFrameEffectTargetType.NativeView, null, timing);
        }
        /// <summary>
        /// Animates the native popup itself; its position properties are the ones named by
        /// GetPopupTopProperty and GetPopupLeftProperty.
        /// </summary>
        public AnimationKeyFrameEffect CreateEffectForPopup(AnimationKeyFrameEffectTiming timing)
        {
            return new AnimationKeyFrameEffect(this._popup, AnimationKeyFrameEffectTargetType.NativeView, null, timing);
        }
        public AnimationKeyFrameEffect CreateEffectForContent(AnimationKeyFrameEffectTiming timing)
        {
            return new AnimationKeyFrameEffect(this.contentAreaOuter, AnimationKeyFrameEffectTargetType.NativeView, null, timing);
        }
        public AnimationKeyFrameEffect CreateEffectForContainer(AnimationKeyFrameEffectTiming timing)
        {
            return new AnimationKeyFrameEffect(this.contentShadowContainer, AnimationKeyFrameEffectTargetType.NativeView, null, timing);
        }
        /// <summary>
        /// The popup is positioned through its offsets, so animating "top" or "left" means
        /// animating VerticalOffset or HorizontalOffset.
        /// </summary>
        public UIElementPropertyId GetPopupTopProperty()
        {
            return UIElementPropertyId.VerticalOffset;
        }
        public UIElementPropertyId GetPopupLeftProperty()
        {
            return UIElementPropertyId.HorizontalOffset;
        }
        /// <summary>
        /// The first caller's dispatcher is kept; later calls leave the factory as it is.
        /// </summary>
        public void EnsureAnimationFactory()
        {
            if (KeyFrameAnimationFactory.Dispatcher == null)
                KeyFrameAnimationFactory.Dispatcher = this.Container.Dispatcher;
        }
        /// <summary>
        /// Measures on demand. Before the popup has been added, the measure is deferred and the
        /// last known size, 0x0 at first, is returned.
        /// </summary>
        public Size ContentAreaSize
        {
            get
            {
                if (this.contentSizeDirty)
                    this.NotifyContentSizeChanged();
                return this.contentAreaSize;
            }
        }
        /// <summary>
        /// Computes the popup's left edge in root-visual coordinates. For example, with Direction
        /// Left, an exclusion rect whose left is 200, content 100 wide and a pointer 10.605 wide,
        /// left is 200-110.605 = 89.395. With Middle alignment on a rect from 100 to 300 and
        /// content 80 wide, left is 300-100-40 = 160, which centres the popup.
        /// </summary>
        private double GetLeft(Rect exclusionRect, PopupDirection popupDirection, PopupAlignment popupAlignment)
        {
            double left;
            switch (popupDirection)
            {
                case PopupDirection.Left:
                    left = exclusionRect.Left - (this.ContentAreaSize.Width + (this.Model.IsPointerEnabled ? this.pointer.Width : 0));
                    break;
                case PopupDirection.Right:
                    left = exclusionRect.Right;
                    break;
                case PopupDirection.Auto:
                default:
                    switch (popupAlignment)
                    {
                        case PopupAlignment.Far:
                            left = exclusionRect.Right - this.ContentAreaSize.Width;
                            break;
                        case PopupAlignment.Middle:
                            left = exclusionRect.Right - (exclusionRect.Width / 2) - (this.ContentAreaSize.Width / 2);
                            break;
                        case PopupAlignment.Auto:
                        case PopupAlignment.Near:
                        default:
                            left = exclusionRect.Left;
                            break;
                    }
                    break;
            }
            // Clamping happens before the right-aligned-menu adjustment, so
            // _desiredHorizontalOffset also gets the same shift and stays comparable to the
            // applied offset.
            this.CheckCollisionsHorizontal(ref left, ContentAreaSize.Width);
            // When the system setting for right-aligned menus is on, both offsets are moved right
            // by the content width, plus the pointer width for side popups. The offset handed to
            // the popup then refers to its right edge.
            if (System.Windows.SystemParameters.MenuDropAlignment)
            {
                this._desiredHorizontalOffset += ContentAreaSize.Width;
                left += ContentAreaSize.Width;
                if (this.Model.IsPointerEnabled)
                {
                    if (popupDirection == PopupDirection.Left || popupDirection == PopupDirection.Right)
                    {
                        left += this.pointer.Width;
                        _desiredHorizontalOffset += this.pointer.Width;
                    }
                }
            }
            return left;
        }
        /// <summary>
        /// Computes the top edge the same way. For Middle alignment on a rect from 100 to 200 with
        /// content 60 tall, top is 100-30+50 = 120. Up places the popup above the rect, counting
        /// the pointer height.
        /// </summary>
        private double GetTop(Rect exclusionRect, PopupDirection popupDirection, PopupAlignment popupAlignment)
        {
            double top;
            switch (popupDirection)
            {
                case PopupDirection.Left:
                case PopupDirection.Right:
                    switch (popupAlignment)
                    {
                        case PopupAlignment.Far:
                            top = exclusionRect.Bottom - this.ContentAreaSize.Height;
                            break;
                        case PopupAlignment.Middle:
                            top = exclusionRect.Top - (this.ContentAreaSize.Height / 2) + (exclusionRect.Height / 2);
                            break;
                        case PopupAlignment.Auto:
                        case PopupAlignment.Near:
                        default:
                            top = exclusionRect.Top;
                            break;
                    }
                    break;
                case PopupDirection.Up:
                    top = exclusionRect.Top - (this.ContentAreaSize.Height + (this.Model.IsPointerEnabled ? this.pointer.Height : 0));
                    break;
                case PopupDirection.Auto:
                case PopupDirection.Down:
                default:
                    top = exclusionRect.Bottom;
                    break;
            }
            this.CheckCollisionsVertical(ref top, ContentAreaSize.Height);
            return top;
        }
        /// <summary>
        /// Stores the unclamped value, then clamps only for Up or Down popups, judged by the
        /// model's LastPopupDirection. For example, on a 1000-wide screen, left 950 and width 100
        /// give a right edge of 1050 &gt; 995, so left becomes 950-55 = 895. A left below 5 becomes
        /// 5.
        /// </summary>
        private void CheckCollisionsHorizontal(ref double left, double width)
        {
            this._desiredHorizontalOffset = left;
            if (this.Model.LastPopupDirection == PopupDirection.Down || this.Model.LastPopupDirection == PopupDirection.Up)
            {
                double screenWidth = NativeUIWindow.GetWidth(this._popup);

                double scLeft = left;
                double scRight = scLeft + width;
                if (scLeft < 5)
                    left = 5;
                else if (scRight > screenWidth - 5)
                    left = scLeft - (scRight - (screenWidth - 5));
            }
        }
        /// <summary>
        /// Vertical counterpart of the horizontal clamp, applied only to Left or Right popups.
        /// </summary>
        private void CheckCollisionsVertical(ref double top, double height)
        {
            this._desiredVerticalOffset = top;
            if (this.Model.LastPopupDirection == PopupDirection.Left || this.Model.LastPopupDirection == PopupDirection.Right)
            {
                double screenHeight = NativeUIWindow.GetHeight(this._popup);

                double scTop = top;
                double scBottom = scTop + height;
                if (scTop < 5)
                    top = 5;
                else if (scBottom > screenHeight - 5)
                    top = scTop - (scBottom - (screenHeight - 5));
            }
        }
        /// <summary>
        /// This overload does not position anything and always returns Rect.Empty; only the
        /// rectangle overload places the popup.
        /// </summary>
        public Rect InitializePopupRect(object target, PopupDirection popupDirection, PopupAlignment popupAlignment)
        {
            return Rect.Empty;
        }
        /// <summary>
        /// Places the popup against the exclusion rectangle. Top is computed before left, and each
        /// call also refreshes the desired offsets that UpdatePointerPosition relies on.
        /// </summary>
        public Rect InitializePopupRect(Rect exclusionRect, PopupDirection popupDirection, PopupAlignment popupAlignment)
        {
            double top = this.GetTop(exclusionRect, popupDirection, popupAlignment);
            double left = this.GetLeft(exclusionRect, popupDirection, popupAlignment);
            this.SetContentLocation(left, top);

            // For Up and Far placements the position depends on the content size, which is read
            // again on each pass. The placement is therefore repeated, at most 10 times, until two
            // passes agree.
            if (popupDirection == PopupDirection.Up || popupAlignment == PopupAlignment.Far)
            {
                for (int i = 10; i > 0; i--)
                {
                    double stop = this.GetTop(exclusionRect, popupDirection, popupAlignment);
                    double sleft = this.GetLeft(exclusionRect, popupDirection, popupAlignment);
                    if (stop == top && sleft == left)
                    {
                        i = 0;
                        break;
                    }
                    top = stop;
                    left = sleft;
                    this.SetContentLocation(left, top);
                }
            }

            this.UpdatePointerPosition();

            // The returned rectangle holds the applied offsets, including any clamping and
            // right-aligned-menu shift, together with the measured content size.
            return new Rect(left, top, this.ContentAreaSize.Width, this.ContentAreaSize.Height);
        }
        /// <summary>
        /// Re-measures the content and resizes the content area. A measure is only useful while the
        /// popup is added, so otherwise the work is recorded as dirty and done later by
        /// AddPopupToPage or ContentAreaSize.
        /// </summary>
        public void NotifyContentSizeChanged()
        {
            if (this.isPopupAddedToPage)
            {
                // Clearing the explicit size returns the border to automatic sizing before the new
                // size is applied.
                this.contentAreaOuter.Width = double.NaN;
                this.contentAreaOuter.Height = double.NaN;

                bool popupWasNotOpen = !_isPopupOpen;
                // A closed popup is opened invisibly (Opacity 0) for the measure and closed again
                // afterwards, so the user never sees the flash.
                if (popupWasNotOpen)
                {
                    this._popup.Opacity = 0;
                    this._isPopupOpen = true;
                    this._popup.IsOpen = true;
                }

                // An unbounded measure gives the content's natural size, not a size limited by the
                // previous layout.
                this.contentAreaInner.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                this.contentAreaSize = new Size(this.contentAreaInner.DesiredSize.Width, this.contentAreaInner.DesiredSize.Height);

                if (popupWasNotOpen)
                {
                    this._popup.Opacity = 1;
                    this._popup.IsOpen = false;
                    this._isPopupOpen = false;
                }

                this.contentSizeDirty = false;

                this.UpdatePopupElementSize();
            }
            else
            {
                this.contentSizeDirty = true;
            }
        }
        private void SetContentLocation(double left, double top)
        {
            if (this._popup != null)
            {
                this._popup.HorizontalOffset = left;
                this._popup.VerticalOffset = top;
            }
        }
        /// <summary>
        /// Receives the host grid and builds the popup visuals in it. A null container just clears
        /// the field; anything other than a Grid makes the cast throw.
        /// </summary>
        public void OnContainerProvided(object cont)
        {
            Grid ContentShadowContainer = (Grid)cont;

            if (ContentShadowContainer == null)
            {
                this.container = null;
                return;
            }

            this.container = ContentShadowContainer;
            // The host grid must not catch clicks meant for the page beneath it; the visible popup
            // is a separate window.
            this.container.IsHitTestVisible = false;

            Grid g = ContentShadowContainer;
            // Popup initialization
            this.InitializeMainGrid(g);

            _presenter = new ContentPresenter();
            _presenter.HorizontalAlignment = HorizontalAlignment.Center;
            _presenter.VerticalAlignment = VerticalAlignment.Center;

            // The presenter shows whatever the external object's Content property holds and
            // follows its changes.
            _presenter.SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding() { Path = new PropertyPath("Content"), Source = Model.ExternalObject });

            this.contentAreaInner.Children.Add(_presenter);
        }
        /// <summary>
        /// Applies the measured size to the content area. Height is forced to 0 while the popup is
        /// hidden and not closing, so the show animation starts from a collapsed state.
        /// </summary>
        private void UpdatePopupElementSize()
        {
            Size size = new Size(this.ContentAreaSize.Width, this.ContentAreaSize.Height);

            if (!this.isPopupAddedToPage || (!this.Model.IsShown && !this.Model.IsClosing))
                size.Height = 0;

            double width = size.Width;
            double height = size.Height;
            // During an animation, a close or a size equal to the current target is left to the
            // animation. Any other size cancels the animation and is marked pending, so
            // AnimationEnded applies it.
            if (model.IsAnimationInProgress())
            {
                if (this.Model.IsClosing || this.currentAnimationTargetHeight == height)
                    return;

                model.CancelAnimationIfNeeded();
                this.updatePopupElementSizePending = true;
                return;
            }

            this.updatePopupElementSizePending = false;
            this.contentAreaOuter.Width = width;
            this.contentAreaOuter.Height = height;
        }
        /// <summary>
        /// Stores the host's grid and builds the visuals inside it; Model must already be set.
        /// </summary>
        protected void InitializeMainGrid(Grid mainGrid)
        {
            this.mainGrid = mainGrid;
            this.OnMainGridInitialized();
        }
        public void InitializeModel(Popup model)
        {
            this.model = model;
        }
        public virtual void NotifySizeChanged()
        {
        }
        /// <summary>
        /// Marks the animation as started before opening so the Opened handler can block input
        /// right away. An already shown popup keeps its size; otherwise the content area is sized,
        /// collapsed to height 0 because the popup is not yet shown.
        /// </summary>
        public void PrepareForShowAnimation()
        {
            if (this.Model.AnimationEnabled)
                this._animationStarted = true;

            this.AddPopupToPage();
            if (this.Model.IsShown)
                return;

            this.UpdatePopupElementSize();
        }
        /// <summary>
        /// Mouse and focus events on the content area are passed to the model together with the
        /// details it needs, such as the device and timestamp, or the element that now has keyboard
        /// focus.
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs args)
        {
            this.Model.OnMouseEnter(args.MouseDevice, args.Timestamp);
        }
        private void OnMouseLeave(object sender, MouseEventArgs args)
        {
            this.Model.OnMouseLeave(args.MouseDevice, args.Timestamp);
        }
        private void OnGotFocus(object sender, RoutedEventArgs args)
        {
            this.Model.OnGotFocus();
        }
        private void OnLostFocus(object sender, RoutedEventArgs args)
        {
            this.Model.OnLostFocus(Keyboard.FocusedElement, args.Source);
        }
        /// <summary>
        /// Removes the size handler added by AppendPopupContent before taking the content out of
        /// the grid.
        /// </summary>
        public void RemovePopupContent(object content)
        {
            if ((content as FrameworkElement) != null)
                ((FrameworkElement)content).SizeChanged -= new SizeChangedEventHandler(this.OnContentSizeChanged);

            this.contentAreaInner.Children.Remove((UIElement)content);
        }
        /// <summary>
        /// Turns click-through on or off for the popup's own window. The window exists only once
        /// the popup is open, so nothing happens before that. When hit-testing is off, the
        /// transparent style bit is added; when it is on, the bit is cleared.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void SetIsHitTestVisible(bool isHitTestVisible)
        {
            if (this._popup != null)
            {
                if (this._popup.IsOpen || this._isPopupOpen)
                {
                    PresentationSource source = PresentationSource.FromVisual(contentAreaOuter);
                    if (source != null)
                    {
                        IntPtr lHwnd = ((HwndSource)source).Handle;
                        int lExStyle = GetWindowLong(lHwnd, GWL_EXSTYLE);
                        if (!isHitTestVisible)
                        {
                            SetWindowLong(lHwnd, GWL_EXSTYLE, lExStyle | WS_EX_TRANSPARENT);
                        }
                        else
                        {
                            SetWindowLong(lHwnd, GWL_EXSTYLE, lExStyle & ~WS_EX_TRANSPARENT);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Sets focusability on the content border and, once it exists, on the native popup.
        /// </summary>
        public void SetIsFocusable(bool focusable)
        {
            if(this.contentAreaOuter!=null)
                this.contentAreaOuter.Focusable = focusable;
            if (this._popup != null)
                this._popup.Focusable = focusable;
        }
        /// <summary>
        /// Reports whether an element sits inside this popup by walking up its ancestors until it
        /// reaches contentShadowContainer. When the visual chain ends, the walk continues through
        /// the logical parent, which can link a popup's content root to the popup. A null element,
        /// or contentShadowContainer itself, returns false.
        /// </summary>
        public bool Contains(object element)
        {
            if (element != null)
            {
                DependencyObject parent = VisualTreeHelper.GetParent((DependencyObject)element);
                while (parent != null)
                {
                    if (parent == contentShadowContainer)
                        return true;

                    DependencyObject next = VisualTreeHelper.GetParent(parent);
                    if (next == null)
                        next = LogicalTreeHelper.GetParent(parent);
                    parent = next;
                }
            }
            return false;
        }
        #endregion IPopupView Members
    }
}
