/*
 * Draws two rounded rectangles as overlay scrollbars on a canvas above a ScrollViewer whose own
 * scrollbars are hidden, and routes mouse, touch, wheel and keyboard input from the host panel to
 * the Scroller model. ProvideContainer must run first: it builds the ScrollViewer, the canvas with
 * both bars and the touch gesture recognizer, and then ProvideContent hooks the input handlers
 * onto the content and containers. The model pushes state back through UpdateVScrollbar,
 * UpdateHScrollbar, UpdateScrollTop and UpdateScrollLeft. The track positions and sizes cached by
 * those calls drive the hit tests that decide whether a press starts a thumb drag or goes to the
 * gesture recognizer. Thumb-drag state is kept here and mirrored onto the model's IsDraggingVBar
 * and IsDraggingHBar.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Infragistics.Controls.Navigation;

namespace Infragistics.Controls.Navigation.Implementation;

internal class ScrollerView : IScrollerView
{
    /// <summary>
    /// Set by UpdateVScrollbar and cleared by HideVScrollbar; while false, the vertical hit tests
    /// return false whatever the pointer position.
    /// </summary>
    private bool _isVScrollbarVisible;
    private bool _isHScrollbarVisible;
    /// <summary>
    /// Last thumb length passed in from the model; it is used both for the rectangle's length and
    /// for the hit-test extent, half on each side of the track position.
    /// </summary>
    private double _vScrollbarSize;
    private double _hScrollbarSize;
    /// <summary>
    /// True between a press that lands on the vertical thumb and the matching release; while set,
    /// touch gestures are not forwarded as content drags.
    /// </summary>
    private bool _isDraggingVBar;
    private bool _isDraggingHBar;
    /// <summary>
    /// Pointer Y at the previous drag event, so each OnVBarDelta call gets only the movement since
    /// the last event, not since the press.
    /// </summary>
    private double _vBarDragPrevious;
    private double _hBarDragPrevious;
    /// <summary>
    /// When true, RequestWork runs the update inline instead of queuing it; it is switched on only
    /// for the duration of the ScrollChanged handler.
    /// </summary>
    private bool _processRequestedWorkImmediately;
    /// <summary>
    /// Created once, on the first ProvideContainer call, and kept across later container changes;
    /// it is null before that.
    /// </summary>
    private TouchGestureRecognizer _touchGestureRecognizer;
    /// <summary>
    /// Set when the recognizer starts a fling and cleared by any new contact, pan start, pan end or
    /// wheel event.
    /// </summary>
    private bool _inInertia;

    /// <summary>
    /// Recreated on every ProvideContainer call with a new panel; the previous instance is dropped
    /// along with the old panel.
    /// </summary>
    internal ScrollViewer                    ScrollContainer { get; private set; }
    internal System.Windows.Controls.Panel   RootContainer   { get; private set; }
    internal FrameworkElement                ContentContainer { get; private set; }

    public Rectangle HScrollbar { get; private set; }
    public Rectangle VScrollbar { get; private set; }

    /// <summary>
    /// Only stores the model; no visuals exist until ProvideContainer is called.
    /// </summary>
    public ScrollerView(Scroller model)
    {
        Model = model;
    }

    public Scroller Model { get; private set; }

    /// <summary>
    /// Scrolling starts at the origin on both axes.
    /// </summary>
    public double GetInitialScrollLeft() => 0d;
    public double GetInitialScrollTop()  => 0d;

    /// <summary>
    /// Fully opaque (alpha 255) grey.
    /// </summary>
    public Brush GetDefaultScrollbarBrush()
        => new SolidColorBrush(Color.FromArgb(255, 102, 102, 102));

    // -------------------------------------------------------------------------
    // Scrollbar updates
    // -------------------------------------------------------------------------

    private bool _sizeDirty;
    /// <summary>
    /// With the recognizer, touch goes through TouchGestureRecognizer and ProvideContent attaches
    /// the input handlers. Without it, ProvideContainer instead subscribes ScrollChanged and
    /// boundary feedback, and ProvideContent attaches nothing.
    /// </summary>
    private bool _useGestureRecognizer = true;

    // Cache the last Canvas position values so we can skip redundant Canvas.SetTop/SetLeft
    // calls when the target position has not changed between frames.
    private double _vScrollbarTrackPosition = -1;
    private double _hScrollbarTrackPosition = -1;
    /// <summary>
    /// trackPosition is the centre of the thumb along the vertical axis. For example, trackPosition
    /// 200 with size 80 puts the top at 160, so the thumb spans 160 to 240. The first call after
    /// the bar was hidden forces both the position and the size writes.
    /// </summary>
    public void UpdateVScrollbar(double trackPosition, double size)
    {
        if (VScrollbar == null) return;

        bool wasHidden = false;
        if (!_isVScrollbarVisible)
        {
            wasHidden = true;
            _isVScrollbarVisible = true;
            VScrollbar.Visibility = Visibility.Visible;
        }

        // Skipped when nothing changed, except right after the bar reappears or while the
        // container is resizing, since the X coordinate follows the container width.
        if (trackPosition != _vScrollbarTrackPosition || wasHidden || _sizeDirty)
        {
            _vScrollbarTrackPosition = trackPosition;
            if (_isVScrollbarVisible)
            {
                Canvas.SetTop(VScrollbar, trackPosition - size / 2);
                Canvas.SetLeft(VScrollbar, GetVBarXPosition());
            }
        }

        // Only the length comes from the caller; the thickness comes from the style, so the Thin
        // style's status-dependent width is refreshed here as well.
        if (size != _vScrollbarSize || wasHidden)
        {
            _vScrollbarSize = size;
            if (_isVScrollbarVisible)
            {
                VScrollbar.Width  = GetVerticalWidth();
                VScrollbar.Height = size;
            }
        }
    }

    /// <summary>
    /// Right edge less the bar thickness and a 2-pixel margin. For example, ActualWidth 500 and
    /// ScrollbarSpan 8 give 490, so the bar covers 490 to 498.
    /// </summary>
    private double GetVBarXPosition()
    {
        return RootContainer.ActualWidth - Model.ScrollbarSpan - 2;
    }

    /// <summary>
    /// The ScrollViewer holds the real offset; the model decides it and pushes it here.
    /// </summary>
    public void UpdateScrollTop(double scrollTop)
    {
        ScrollContainer.ScrollToVerticalOffset(scrollTop);
    }

    public void UpdateScrollLeft(double scrollLeft)
    {
        ScrollContainer.ScrollToHorizontalOffset(scrollLeft);
    }

    // -------------------------------------------------------------------------
    // Scrollbar style helpers
    // -------------------------------------------------------------------------
    private double GetHorizontalHeight()
    {
        // Thin bars grow with the activation status. With span 10, status 0 gives 2 pixels, 0.5
        // gives 0.5*8+2 = 6, and 1 gives the full 10.
        if (Model.ScrollbarStyle == ScrollbarStyle.Thin)
            return Model.HorizontalScrollbarStatus * (Model.ScrollbarSpan - 2) + 2;
        return Model.ScrollbarSpan;
    }

    private double GetVerticalWidth()
    {
        if (Model.ScrollbarStyle == ScrollbarStyle.Thin)
            return Model.VerticalScrollbarStatus * (Model.ScrollbarSpan - 2) + 2;
        return Model.ScrollbarSpan;
    }

    // -------------------------------------------------------------------------
    // Hit testing helpers
    // -------------------------------------------------------------------------

    private bool IsOverHBar(Point point, bool isFinger)
    {
        if (!_isHScrollbarVisible) return false;
        if (point.Y >= Model.ViewportHeight - Model.ScrollbarSpan - 2 &&
            point.Y <= Model.ViewportHeight - 2 &&
            point.X >= _hScrollbarTrackPosition - _hScrollbarSize / 2 &&
            point.X <= _hScrollbarTrackPosition + _hScrollbarSize / 2)
        {
            return true;
        }
        return false;
    }

    private bool IsOverVBar(Point point, bool isFinger)
    {
        if (!_isVScrollbarVisible) return false;
        if (point.X >= Model.ViewportWidth - Model.ScrollbarSpan - 2 &&
            point.X <= Model.ViewportWidth - 2 &&
            point.Y >= _vScrollbarTrackPosition - _vScrollbarSize / 2 &&
            point.Y <= _vScrollbarTrackPosition + _vScrollbarSize / 2)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A band 40 pixels taller than the bar along the bottom edge, spanning the whole width.
    /// Hovering here activates the bar before the pointer actually reaches it.
    /// </summary>
    private bool IsNearHTrack(Point point, bool isFinger)
    {
        if (!_isHScrollbarVisible) return false;
        return point.Y >= Model.ViewportHeight - Model.ScrollbarSpan - 40 &&
               point.Y <= Model.ViewportHeight;
    }

    private bool IsNearVTrack(Point point, bool isFinger)
    {
        if (!_isVScrollbarVisible) return false;
        return point.X >= Model.ViewportWidth - Model.ScrollbarSpan - 40 &&
               point.X <= Model.ViewportWidth;
    }

    // -------------------------------------------------------------------------
    // Scrollbar status / visibility
    // -------------------------------------------------------------------------

    public void UpdateScrollbarStatus(bool styleChange)
    {
        if (HScrollbar == null || VScrollbar == null) return;

        switch (Model.ScrollbarStyle)
        {
            case ScrollbarStyle.Default:
                // Default bars look the same whatever the status, so a plain status update has
                // nothing to change.
                if (!styleChange) return;
                HScrollbar.Opacity = 1.0d;
                VScrollbar.Opacity = 1.0d;
                HScrollbar.Width   = _hScrollbarSize;
                HScrollbar.Height  = GetHorizontalHeight();
                VScrollbar.Width   = GetVerticalWidth();
                VScrollbar.Height  = _vScrollbarSize;
                break;
            // Fading keeps full thickness and maps the activation status straight to opacity.
            case ScrollbarStyle.Fading:
                if (styleChange)
                {
                    HScrollbar.Width  = _hScrollbarSize;
                    HScrollbar.Height = GetHorizontalHeight();
                    VScrollbar.Width  = GetVerticalWidth();
                    VScrollbar.Height = _vScrollbarSize;
                }
                HScrollbar.Opacity = Model.HorizontalScrollbarStatus;
                VScrollbar.Opacity = Model.VerticalScrollbarStatus;
                break;
            // Thin keeps full opacity and maps the status to thickness through GetHorizontalHeight
            // and GetVerticalWidth on every call.
            case ScrollbarStyle.Thin:
                if (styleChange)
                {
                    HScrollbar.Opacity = 1.0d;
                    VScrollbar.Opacity = 1.0d;
                }
                HScrollbar.Width  = _hScrollbarSize;
                HScrollbar.Height = GetHorizontalHeight();
                VScrollbar.Width  = GetVerticalWidth();
                VScrollbar.Height = _vScrollbarSize;
                break;
            // Only the opacity changes; size, position and visibility stay as the last update left
            // them.
            case ScrollbarStyle.Hidden:
                HScrollbar.Opacity = 0.0d;
                VScrollbar.Opacity = 0.0d;
                break;
        }
    }

    /// <summary>
    /// Mirror of UpdateVScrollbar on the X axis: trackPosition is the thumb centre, so the left
    /// edge is trackPosition - size/2, and the Y coordinate is pinned to the bottom edge.
    /// </summary>
    public void UpdateHScrollbar(double trackPosition, double size)
    {
        if (HScrollbar == null) return;

        bool wasHidden = false;
        if (!_isHScrollbarVisible)
        {
            wasHidden = true;
            _isHScrollbarVisible = true;
            HScrollbar.Visibility = Visibility.Visible;
        }

        if (trackPosition != _hScrollbarTrackPosition || wasHidden || _sizeDirty)
        {
            _hScrollbarTrackPosition = trackPosition;
            if (_isHScrollbarVisible)
            {
                Canvas.SetLeft(HScrollbar, trackPosition - size / 2);
                Canvas.SetTop(HScrollbar, GetHBarYPosition());
            }
        }

        if (size != _hScrollbarSize || wasHidden)
        {
            _hScrollbarSize = size;
            if (_isHScrollbarVisible)
            {
                HScrollbar.Width  = size;
                HScrollbar.Height = GetHorizontalHeight();
            }
        }
    }

    /// <summary>
    /// Bottom edge less the bar thickness and a 2-pixel margin; this depends on the container
    /// height, which is why resizing marks positions dirty.
    /// </summary>
    private double GetHBarYPosition()
    {
        return RootContainer.ActualHeight - Model.ScrollbarSpan - 2;
    }

    /// <summary>
    /// Either bar may still be null before ProvideContainer has run, so each one is checked on its
    /// own.
    /// </summary>
    public void UpdateScrollbarBrush()
    {
        if (HScrollbar != null)
            HScrollbar.Fill = Model.ScrollbarBrush;
        if (VScrollbar != null)
            VScrollbar.Fill = Model.ScrollbarBrush;
    }

    /// <summary>
    /// Queued updates run later on the ScrollViewer's dispatcher at Normal priority. Inline mode
    /// lets the model's work caused by a ScrollChanged event finish before that handler returns.
    /// </summary>
    public void RequestWork(Action update)
    {
        if (_processRequestedWorkImmediately)
        {
            update();
            return;
        }
        ScrollContainer.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, update);
    }

    // -------------------------------------------------------------------------
    // Content / container
    // -------------------------------------------------------------------------

    public void ProvideContent(object content)
    {
        var prev = ContentContainer;
        ContentContainer = (FrameworkElement)content;
        ScrollContainer.Content = ContentContainer;

        // Handlers are detached from a previous content and the shared containers before being
        // attached, so calling this again does not add another set.
        if (_useGestureRecognizer && ContentContainer != null)
        {
            if (prev != null)
            {
                prev.TouchDown  -= ContentContainer_TouchDown;
                prev.TouchMove  -= ContentContainer_TouchMove;
                prev.TouchUp    -= ContentContainer_TouchUp;
                prev.RequestBringIntoView -= ContentContainer_RequestBringIntoView;
            }
            ScrollContainer.PreviewMouseWheel -= ContentContainer_MouseWheel;
            // The mouse handlers sit on the host panel as Preview handlers, so they see presses
            // over the overlay area before the content does.
            RootContainer.PreviewMouseDown -= ContentContainer_MouseDown;
            RootContainer.MouseLeave       -= RootContainer_MouseLeave;
            RootContainer.PreviewMouseMove -= ContentContainer_MouseMove;
            RootContainer.PreviewMouseUp   -= ContentContainer_MouseUp;

            // Touch is taken from the content element itself, and TouchDown captures the device
            // for content pans.
            ContentContainer.TouchDown  += ContentContainer_TouchDown;
            ContentContainer.TouchMove  += ContentContainer_TouchMove;
            ContentContainer.TouchUp    += ContentContainer_TouchUp;

            // Preview on the ScrollViewer lets the model take the wheel first; the ScrollViewer
            // only scrolls itself when the model leaves the event unhandled.
            ScrollContainer.PreviewMouseWheel += ContentContainer_MouseWheel;

            RootContainer.PreviewMouseDown += ContentContainer_MouseDown;
            RootContainer.MouseLeave       += RootContainer_MouseLeave;
            RootContainer.PreviewMouseMove += ContentContainer_MouseMove;
            RootContainer.PreviewMouseUp   += ContentContainer_MouseUp;

            // Handled so the ScrollViewer does not scroll itself to a focused child, keeping the
            // model the only writer of the offset.
            ContentContainer.RequestBringIntoView += ContentContainer_RequestBringIntoView;
        }
    }

    /// <summary>
    /// Leaving the panel deactivates any bar whose status is above zero, letting Fading and Thin
    /// bars retract.
    /// </summary>
    private void RootContainer_MouseLeave(object sender, MouseEventArgs e)
    {
        if (Model.HorizontalScrollbarStatus > 0d)
            Model.DeactivateHorizontalScrollbar();
        if (Model.VerticalScrollbarStatus > 0d)
            Model.DeactivateVerticalScrollbar();
    }

    private void ContentContainer_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
    {
        e.Handled = true;
    }

    /// <summary>
    /// Ends a thumb drag and releases the capture taken in ContentContainer_MouseDown; releases
    /// outside a drag pass through.
    /// </summary>
    private void ContentContainer_MouseUp(object sender, MouseButtonEventArgs e)
    {
        if (_isDraggingHBar || _isDraggingVBar)
        {
            var point = e.GetPosition(RootContainer);
            OnContactCompleted(point, false);
            e.Handled = true;
            ContentContainer.ReleaseMouseCapture();
        }
    }

    /// <summary>
    /// During a thumb drag the move is swallowed so the content does not react. Otherwise hover
    /// near a track activates that bar and leaving the band deactivates it.
    /// </summary>
    private void ContentContainer_MouseMove(object sender, MouseEventArgs e)
    {
        if (_isDraggingHBar || _isDraggingVBar)
        {
            e.Handled = true;
        }
        else
        {
            var point = e.GetPosition(RootContainer);
            if (IsNearHTrack(point, false))
                Model.ActivateHorizontalScrollbar();
            else if (Model.IsHorizontalActive)
                Model.DeactivateHorizontalScrollbar();

            if (IsNearVTrack(point, false))
                Model.ActivateVerticalScrollbar();
            else if (Model.IsVerticalActive)
                Model.DeactivateVerticalScrollbar();
        }

        // Called on every move; it does nothing unless a thumb drag is under way.
        var p = e.GetPosition(RootContainer);
        OnContactMoved(p, false);
    }

    /// <summary>
    /// The mouse only starts a drag on a bar that is already active, which with the hover logic
    /// means the pointer came near the track first. The capture keeps moves arriving after the
    /// pointer leaves the thumb.
    /// </summary>
    private void ContentContainer_MouseDown(object sender, MouseButtonEventArgs e)
    {
        var point = e.GetPosition(RootContainer);
        bool overV = Model.IsVerticalActive   && IsOverVBar(point, false);
        bool overH = Model.IsHorizontalActive && IsOverHBar(point, false);

        if (overV || overH)
        {
            e.Handled = true;
            ContentContainer.CaptureMouse();
            OnContactStart(point, false);
        }
        else
        {
            // Any other press stops a running fling.
            _inInertia = false;
            CancelInertia();
        }
    }

    /// <summary>
    /// Hit tests run again without the active-state check, which matters for touch, where no hover
    /// precedes the press. Vertical wins when the point is over both bars. Focus moves to the
    /// ScrollViewer so key presses reach the model.
    /// </summary>
    private void OnContactStart(Point point, bool isFinger)
    {
        _inInertia = false;
        CancelInertia();

        bool overV = IsOverVBar(point, isFinger);
        bool overH = IsOverHBar(point, isFinger);

        if (overV)
        {
            Model.IsDraggingVBar = true;
            _isDraggingVBar = true;
            _vBarDragPrevious = point.Y;
            Focus();
        }
        else if (overH)
        {
            Model.IsDraggingHBar = true;
            _isDraggingHBar = true;
            _hBarDragPrevious = point.X;
            Focus();
        }
    }

    /// <summary>
    /// Sends the movement since the previous event along the dragged axis. For example, previous Y
    /// 100 and current Y 112 give a delta of 12, and 112 becomes the new previous value.
    /// </summary>
    private void OnContactMoved(Point point, bool isFinger)
    {
        if (_isDraggingVBar)
        {
            double delta = point.Y - _vBarDragPrevious;
            _vBarDragPrevious = point.Y;
            Model.OnVBarDelta(delta);
        }
        else if (_isDraggingHBar)
        {
            double delta = point.X - _hBarDragPrevious;
            _hBarDragPrevious = point.X;
            Model.OnHBarDelta(delta);
        }
    }

    /// <summary>
    /// Clears both axes locally and on the model, whichever one was being dragged.
    /// </summary>
    private void OnContactCompleted(Point point, bool isFinger)
    {
        _isDraggingHBar = false;
        _isDraggingVBar = false;
        Model.IsDraggingVBar = false;
        Model.IsDraggingHBar = false;
    }

    /// <summary>
    /// Delta is positive when the wheel turns away from the user, for example 120, so the model
    /// receives -120 vertically and 0 horizontally. Whatever the model returns becomes Handled.
    /// </summary>
    private void ContentContainer_MouseWheel(object sender, MouseWheelEventArgs e)
    {
        _inInertia = false;
        CancelInertia();

        var point = e.GetPosition(ScrollContainer);
        e.Handled = Model.OnMouseWheel(point, 0, -e.Delta);
    }

    /// <summary>
    /// Always handled. A thumb drag just ends; otherwise touch capture is released and the
    /// recognizer is given an empty list, reporting that no points remain.
    /// </summary>
    private void ContentContainer_TouchUp(object sender, TouchEventArgs e)
    {
        e.Handled = true;
        var point = e.GetTouchPoint(ScrollContainer);
        if (_isDraggingHBar || _isDraggingVBar)
        {
            e.Handled = true;
            OnContactCompleted(point.Position, true);
        }
        else
        {
            ContentContainer.ReleaseTouchCapture(e.TouchDevice);
            _touchGestureRecognizer.ProcessTouches(new List<TouchPointInfo>());
        }
    }

    /// <summary>
    /// Each move reports a single point, the moving finger's position relative to the ScrollViewer.
    /// </summary>
    private void ContentContainer_TouchMove(object sender, TouchEventArgs e)
    {
        var tp = e.GetTouchPoint(ScrollContainer);
        if (_isDraggingHBar || _isDraggingVBar)
        {
            e.Handled = true;
            OnContactMoved(tp.Position, true);
        }
        else
        {
            e.Handled = true;
            _touchGestureRecognizer.ProcessTouches(new List<TouchPointInfo>
            {
                new TouchPointInfo { X = tp.Position.X, Y = tp.Position.Y }
            });
        }
    }

    /// <summary>
    /// Unlike the mouse path, touch needs no prior activation: a finger on a visible thumb starts a
    /// drag directly. Any other touch is captured and fed to the recognizer as the first point.
    /// </summary>
    private void ContentContainer_TouchDown(object sender, TouchEventArgs e)
    {
        bool finger    = true;
        var  point     = e.GetTouchPoint(ScrollContainer);
        var  dragPoint = point.Position;
        bool overV     = IsOverVBar(dragPoint, finger);
        bool overH     = IsOverHBar(dragPoint, finger);

        if (overV || overH)
        {
            e.Handled = true;
            OnContactStart(dragPoint, finger);
        }
        else
        {
            e.Handled = true;
            ContentContainer.CaptureTouch(e.TouchDevice);
            _touchGestureRecognizer.ProcessTouches(new List<TouchPointInfo>
            {
                new TouchPointInfo { X = point.Position.X, Y = point.Position.Y }
            });
        }
    }

    /// <summary>
    /// Cancels the platform's own inertia and reports an empty point list instead.
    /// </summary>
    private void ContentContainer_ManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
    {
        e.Cancel();
        e.Handled = true;
        _touchGestureRecognizer.ProcessTouches(new List<TouchPointInfo>());
    }

    private void ContentContainer_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
    {
        _touchGestureRecognizer.ProcessTouches(new List<TouchPointInfo>());
        e.Handled = true;
    }

    private List<TouchPointInfo> GetCompletedTouchPoints(ManipulationCompletedEventArgs e)
    {
        return ManipulatorsToTouchPoints(e.Manipulators);
    }

    private List<TouchPointInfo> GetDeltaTouchPoints(ManipulationDeltaEventArgs e)
    {
        return ManipulatorsToTouchPoints(e.Manipulators);
    }

    private List<TouchPointInfo> GetStartingTouchPoints(ManipulationStartingEventArgs e)
    {
        return ManipulatorsToTouchPoints(e.Manipulators);
    }

    /// <summary>
    /// Converts every active manipulator to a point in ScrollViewer coordinates; no manipulators
    /// give an empty list.
    /// </summary>
    private List<TouchPointInfo> ManipulatorsToTouchPoints(IEnumerable<IManipulator> manipulators)
    {
        var list = new List<TouchPointInfo>();
        foreach (var manipulator in manipulators)
        {
            var position = manipulator.GetPosition(ScrollContainer);
            list.Add(new TouchPointInfo { X = position.X, Y = position.Y });
        }
        return list;
    }

    private void ContentContainer_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
    {
        _touchGestureRecognizer.ProcessTouches(GetDeltaTouchPoints(e));
        e.Handled = true;
    }

    /// <summary>
    /// Makes the content element the reference frame for manipulation positions before the starting
    /// points are reported.
    /// </summary>
    private void ContentContainer_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
    {
        e.ManipulationContainer = ContentContainer;
        e.Handled = true;
        _touchGestureRecognizer.ProcessTouches(GetStartingTouchPoints(e));
    }

    /// <summary>
    /// Passing the current panel again does nothing. A different panel detaches the ScrollViewer
    /// from the old one, and a non-null panel gets a freshly built ScrollViewer, overlay canvas and
    /// handler set.
    /// </summary>
    public void ProvideContainer(object container)
    {
        if (container == RootContainer) return;

        if (RootContainer != null)
        {
            var prev = RootContainer;
            RootContainer = null;
            prev?.Children.Remove(ScrollContainer);
            ScrollContainer.Content = null;
        }

        if (container != null)
        {
            RootContainer = (System.Windows.Controls.Panel)container;
            ScrollContainer = new ScrollViewer();
            // Pixel offsets instead of item units, and the built-in scrollbars and panning are
            // off, because the rectangles and the gesture recognizer replace them.
            ScrollContainer.CanContentScroll = false;
            ScrollContainer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            ScrollContainer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            ScrollContainer.PanningMode = PanningMode.None;
            RootContainer.Children.Add(ScrollContainer);

            // Top-left alignment and no margins, so the Canvas.SetLeft and SetTop values in the
            // update methods are the rectangles' exact corners.
            var horizontal = new Rectangle();
            var vertical   = new Rectangle();

            horizontal.Fill                = Model.ScrollbarBrush;
            horizontal.Height              = Model.ScrollbarSpan;
            horizontal.MinWidth            = Model.MinScrollbarSize;
            horizontal.RadiusX             = 5;
            horizontal.RadiusY             = 5;
            horizontal.HorizontalAlignment = HorizontalAlignment.Left;
            horizontal.VerticalAlignment   = VerticalAlignment.Top;

            vertical.Fill                = Model.ScrollbarBrush;
            vertical.MinHeight           = Model.MinScrollbarSize;
            vertical.Width               = Model.ScrollbarSpan;
            vertical.RadiusX             = 5;
            vertical.RadiusY             = 5;
            vertical.HorizontalAlignment = HorizontalAlignment.Left;
            vertical.VerticalAlignment   = VerticalAlignment.Top;

            HScrollbar = horizontal;
            VScrollbar = vertical;

            // Bars stay collapsed until the model's first update call. They ignore hit testing so
            // the mouse reaches the content; bar hits are worked out from geometry in IsOverVBar
            // and IsOverHBar.
            HScrollbar.Visibility    = Visibility.Collapsed;
            VScrollbar.Visibility    = Visibility.Collapsed;
            HScrollbar.IsHitTestVisible = false;
            VScrollbar.IsHitTestVisible = false;

            // Added after the ScrollViewer so it draws on top; the null background leaves empty
            // canvas areas transparent to input.
            var canvas = new Canvas();
            canvas.Background = null;
            canvas.Children.Add(horizontal);
            canvas.Children.Add(vertical);
            RootContainer.Children.Add(canvas);

            // Applies the current style's status-dependent opacity or thickness to the new bars.
            UpdateScrollbarStatus(false);

            if (_useGestureRecognizer)
            {
                // Subscribing only on first creation keeps a container swap from adding duplicate
                // recognizer handlers.
                if (_touchGestureRecognizer == null)
                {
                    _touchGestureRecognizer = new TouchGestureRecognizer(Model.ExecutionContext);
                    _touchGestureRecognizer.FlingStarting += _touchGestureRecognizer_FlingStarting;
                    _touchGestureRecognizer.PanStarting    += _touchGestureRecognizer_PanStarting;
                    _touchGestureRecognizer.PanEnding      += _touchGestureRecognizer_PanEnding;
                    _touchGestureRecognizer.ManipulationChanging += _touchGestureRecognizer_ManipulationChanging;
                    _touchGestureRecognizer.ManipulationEnding  += _touchGestureRecognizer_ManipulationEnding;
                }
            }
            else
            {
                ScrollContainer.ManipulationBoundaryFeedback += OnScrollContainerBoundaryFeedback;
                ScrollContainer.ScrollChanged                += OnScrollContainerScrollChanged;
            }

            // The panel's size change goes to the same handler, since the bars are positioned from
            // the panel's size.
            ScrollContainer.SizeChanged                += OnScrollContainerSizeChanged;
            ScrollContainer.Loaded                     += OnScrollContainerLoaded;
            ScrollContainer.PreviewKeyDown             += OnScrollContainerPreviewKeyDown;
            ScrollContainer.PreviewGotKeyboardFocus    += OnScrollContainerPreviewGotKeyboardFocus;
            RootContainer.SizeChanged                  += OnScrollContainerSizeChanged;

            // Before layout the viewport may still be zero; the Loaded handler sends the real
            // measured size later.
            Model.OnViewportSizeChanged(ScrollContainer.ViewportWidth, ScrollContainer.ViewportHeight, true);

            // Reattaches the existing content to the new ScrollViewer and rehooks its handlers.
            if (ContentContainer != null)
                ProvideContent(ContentContainer);
        }
    }

    private void _touchGestureRecognizer_ManipulationEnding(object sender, TouchGestureEventArgs args)
    {
    }

    /// <summary>
    /// Moves the content to the gesture centroid unless a thumb drag owns the contact.
    /// </summary>
    private void _touchGestureRecognizer_ManipulationChanging(object sender, TouchGestureEventArgs args)
    {
        if (_isDraggingHBar || _isDraggingVBar) return;
        Model.OnDragDelta(new Point(args.CentroidX, args.CentroidY));
    }

    /// <summary>
    /// The model only completes the drag when the recognizer is still panning or flinging at that
    /// point.
    /// </summary>
    private void _touchGestureRecognizer_PanEnding(object sender, TouchGestureEventArgs args)
    {
        if (_isDraggingHBar || _isDraggingVBar) return;
        _inInertia = false;
        if (_touchGestureRecognizer.CurrentState == TouchGestureRecognizerState.PanningOrFlinging)
            Model.OnDragCompleted(new Point(args.CentroidX, args.CentroidY));
    }

    private void _touchGestureRecognizer_PanStarting(object sender, TouchGestureEventArgs args)
    {
        if (_isDraggingHBar || _isDraggingVBar) return;
        _inInertia = false;
        Model.OnDragStarted(new Point(args.CentroidX, args.CentroidY));
    }

    /// <summary>
    /// Records that a fling is under way and returns true.
    /// </summary>
    private bool _touchGestureRecognizer_FlingStarting(object sender, TouchGestureEventArgs args)
    {
        _inInertia = true;
        return true;
    }

    // -------------------------------------------------------------------------
    // Scroll container event handlers
    // -------------------------------------------------------------------------

    public void OnScrollContainerPreviewKeyDown(object sender, KeyEventArgs e)
    {
        bool shift = false;
        bool ctrl  = false;

        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            shift = true;
        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            ctrl = true;

        if (Model.OnKeyDown(e.Key, shift, ctrl))
            e.Handled = true;
    }

    /// <summary>
    /// Focus moving between elements already inside the host panel is ignored; only focus entering
    /// from outside reaches the model, together with whether Shift is held.
    /// </summary>
    private void OnScrollContainerPreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
    {
        var previous = args.OldFocus as UIElement;
        if (previous != null && IsDescendant(previous))
            return;

        bool shift = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
        Model.OnGotFocus(shift, true);
    }

    /// <summary>
    /// Walks visual parents from the element upward and reports true when the host panel is met;
    /// the element itself counts.
    /// </summary>
    private bool IsDescendant(UIElement element)
    {
        for (DependencyObject obj = element; obj != null; obj = VisualTreeHelper.GetParent(obj))
        {
            if (obj == RootContainer)
                return true;
        }
        return false;
    }

    private void OnScrollContainerLoaded(object sender, RoutedEventArgs e)
    {
        // Sizes are floored to whole pixels, so 300.6 by 200.4 is reported as 300 by 200.
        Model.OnViewportSizeChanged(Math.Floor(ScrollContainer.ActualWidth), Math.Floor(ScrollContainer.ActualHeight), true);
    }

    /// <summary>
    /// The dirty flag brackets the model's bar updates so both bars are repositioned for the new
    /// edges even when their track positions are unchanged.
    /// </summary>
    private void OnScrollContainerSizeChanged(object sender, SizeChangedEventArgs e)
    {
        Model.OnViewportSizeChanged(Math.Floor(ScrollContainer.ActualWidth), Math.Floor(ScrollContainer.ActualHeight), true);
        _sizeDirty = true;
        Model.UpdateVScrollbar();
        Model.UpdateHScrollbar();
        _sizeDirty = false;
    }

    private void OnScrollContainerScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        // ScrollChanged bubbles, so events from nested scrolling elements inside the content are
        // ignored.
        if (e.OriginalSource != ScrollContainer)
            return;

        // The previous mode is restored in finally, so a throwing model call cannot leave
        // RequestWork stuck in inline mode.
        bool immediately = _processRequestedWorkImmediately;
        _processRequestedWorkImmediately = true;
        try
        {
            if (e.ViewportHeightChange != 0 || e.ViewportWidthChange != 0)
                Model.OnViewportSizeChanged(Math.Floor(e.ViewportWidth), Math.Floor(e.ViewportHeight), true);

            if (e.HorizontalChange != 0 || e.VerticalChange != 0)
                Model.ScrollTo(e.HorizontalOffset, e.VerticalOffset);
        }
        finally
        {
            _processRequestedWorkImmediately = immediately;
        }
    }

    /// <summary>
    /// Handling the feedback stops the window from shifting when a manipulation hits the scroll
    /// boundary.
    /// </summary>
    private void OnScrollContainerBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
    {
        e.Handled = true;
    }

    public void OnViewportHeightChanged(double viewportHeight) { }
    public void OnViewportWidthChanged(double viewportWidth) { }

    /// <summary>
    /// Remeasures the host panel when the content extent changes.
    /// </summary>
    public void OnContentHeightChanged(double contentHeight)
    {
        if (RootContainer != null) RootContainer.InvalidateMeasure();
    }

    public void OnContentWidthChanged(double contentWidth)
    {
        if (RootContainer != null) RootContainer.InvalidateMeasure();
    }

    public void OnDetachedFromUI() { }

    public void OnAttachedToUI() { }

    /// <summary>
    /// Collapses the bar and clears its flag, so hit tests ignore it and the next update call
    /// rewrites its position and size.
    /// </summary>
    public void HideVScrollbar()
    {
        if (_isVScrollbarVisible)
        {
            _isVScrollbarVisible = false;
            VScrollbar.Visibility = Visibility.Collapsed;
        }
    }

    public void HideHScrollbar()
    {
        if (_isHScrollbarVisible)
        {
            _isHScrollbarVisible = false;
            HScrollbar.Visibility = Visibility.Collapsed;
        }
    }

    public void Focus()
    {
        if (ScrollContainer != null)
            ScrollContainer.Focus();
    }

    /// <summary>
    /// Requires the recognizer that ProvideContainer creates, so it must not be called before a
    /// container is provided.
    /// </summary>
    public void CancelInertia()
    {
        _touchGestureRecognizer.StopFlinging();
    }

    public void DetachNativeScroll()
    {
    }

    public void AttachNativeScroll()
    {
    }
}
