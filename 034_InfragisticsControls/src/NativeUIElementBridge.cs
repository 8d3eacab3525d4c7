/*
 * Supplies the default WPF behaviour behind the component layer's element operations: measuring,
 * on-screen bounds, visual-tree containment, keyboard focus, layout and content alignment,
 * IsTabStop, and four built-in events. Alignment enums are translated each way by switch, and
 * content alignment applies only to Control instances. For each event kind, AddHandler attaches a
 * private WPF handler and stores one delegate with the component to report as sender; that handler
 * builds bridge args and invokes the delegate, and RemoveHandler detaches it and clears both
 * fields. Several virtual hooks return their input or do nothing so subclasses can redirect or
 * extend them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Controls.ExportData;

namespace Infragistics.Controls
{
    internal class NativeUIElementBridge : INativeUIElementBridge
    {
        #region Rectangle
        /// <summary>
        /// Maps the element's local rectangle (0, 0, ActualWidth, ActualHeight) into its root
        /// visual's coordinates; a 100x40 element offset by (10, 20) from the root gives Rect(10,
        /// 20, 100, 40). Before the first layout pass the actual sizes are 0, so the rectangle has
        /// no size.
        /// </summary>
        public virtual Rect GetBoundingRect(object nativeElement)

        {
            FrameworkElement fe = (FrameworkElement)nativeElement;

            UIElement rootVisual = PlatformProxy.GetRootVisual(fe);
            // The root visual must be an ancestor in the visual tree, or TransformToAncestor
            // throws. Render transforms in between are included, so a rotated or scaled ancestor
            // yields the axis-aligned box around the transformed rectangle.
            GeneralTransform transform = fe.TransformToAncestor(rootVisual);
            return transform.TransformBounds(new Rect(0d, 0d, fe.ActualWidth, fe.ActualHeight));
        }

        #endregion

        #region DesiredSize
        /// <summary>
        /// Runs a WPF measure pass with the given space and returns the resulting DesiredSize;
        /// infinite sizes yield the element's natural size. The measure also updates the element's
        /// own DesiredSize for later layout.
        /// </summary>
        public virtual Size GetDesiredSize(object nativeElement, Size availableSize)
        {
            ((FrameworkElement)nativeElement).Measure(availableSize);
            return ((FrameworkElement)nativeElement).DesiredSize;
        }

        #endregion

        #region Methods

        #region Contains

        /// <summary>
        /// Walks up from the element's parent until nativeElement or the top of the tree is
        /// reached. The result is true only when nativeElement is a proper ancestor: the element
        /// itself does not count, a null element returns false, and ancestors are compared by
        /// reference.
        /// </summary>
        public virtual bool Contains(object nativeElement, object element)
        {
            if(element != null)
            {
                DependencyObject parent = VisualTreeHelper.GetParent((DependencyObject)element);
                while (parent != null && parent != nativeElement)
                {
                    DependencyObject next = VisualTreeHelper.GetParent(parent);

                    // When there is no visual parent, the logical parent is used instead, so the
                    // walk can continue past a break in the visual tree.
                    if (next == null)
                    {
                        next = LogicalTreeHelper.GetParent(parent);
                    }

                    parent = next;
                }

                // Non-null only when the loop stopped on nativeElement, because reaching the top
                // leaves parent null.
                return parent != null;
            }
            return false;
        }

        #endregion // Contains

        #region Focus
        /// <summary>
        /// Moves keyboard focus to the element, which must implement IInputElement.
        /// </summary>
        public virtual void Focus(object nativeElement)
        {
            Keyboard.Focus((IInputElement)nativeElement);
        }

        /// <summary>
        /// Does the same as Focus in this class; it is virtual so a derived bridge can change it.
        /// </summary>
        public virtual void FocusWithScrollPrevented( object nativeElement )
        {
            Keyboard.Focus( (IInputElement)nativeElement );
        }

        #endregion // Focus

        #region GetMethodTarget
        /// <summary>
        /// By default, method calls act on the target itself.
        /// </summary>
        public virtual object GetMethodTarget(object target)
        {
            return target;
        }

        #endregion

        #region GetTargetForProperty
        /// <summary>
        /// Returns the target unchanged for every property; overrides can point a property at an
        /// inner element.
        /// </summary>
        public virtual object GetTargetForProperty(UIElementPropertyId property, object target)
        {
            return target;
        }
        #endregion

        #region AddHandler
      
        /// <summary>
        /// One delegate and one component are stored per event kind, so each bridge instance holds
        /// one subscriber per event; a second AddHandler for the same event replaces the stored
        /// delegate and component.
        /// </summary>
        Action _destroyMouseEnterHandler;
        NativeUIMouseEnterEventHandler _mouseEnter;
        object _mouseEnterTarget;

        Action _destroyMouseLeaveHandler;
        NativeUIMouseLeaveEventHandler _mouseLeave;
        object _mouseLeaveTarget;

        Action _destroyGotFocusHandler;
        NativeUIFocusEventHandler _gotFocus;
        object _gotFocusTarget;

        Action _destroyLostFocusHandler;
        NativeUIFocusEventHandler _lostFocus;
        object _lostFocusTarget;

        /// <summary>
        /// The target must be a FrameworkElement, and the handler must be the delegate type for the
        /// event, or the cast throws. Events other than the four listed are ignored here.
        /// </summary>
        public virtual void AddHandler(object target, NativeUIComponent component, NativeUIBuiltInEvents ev, object handler)
        {
            FrameworkElement native = (FrameworkElement)target;
            switch (ev)
            {
                case NativeUIBuiltInEvents.MouseEnter:
                    {
                        native.MouseEnter += OnMouseEnter;
                        _mouseEnter = (NativeUIMouseEnterEventHandler)handler;
                        _mouseEnterTarget = component;
                        break;
                    }
                case NativeUIBuiltInEvents.MouseLeave:
                    {
                        native.MouseLeave += OnMouseLeave;
                        _mouseLeave = (NativeUIMouseLeaveEventHandler)handler;
                        _mouseLeaveTarget = component;
                        break;
                    }
                case NativeUIBuiltInEvents.GotFocus:
                    {
                        native.GotFocus += OnGotFocus;
                        _gotFocus = (NativeUIFocusEventHandler)handler;
                        _gotFocusTarget = component;
                        break;
                    }
                case NativeUIBuiltInEvents.LostFocus:
                    {
                        native.LostFocus += OnLostFocus;
                        _lostFocus = (NativeUIFocusEventHandler)handler;
                        _lostFocusTarget = component;
                        break;
                    }
            }
        }

        #region Event Handlers
        /// <summary>
        /// Raises only while a delegate is stored; the sender is the stored component, not the WPF
        /// element, and the args are a new NativeUIMouseEventArgs with no fields set here.
        /// </summary>
        private void OnMouseEnter(object sender, RoutedEventArgs e)
        {
            if (_mouseEnter != null)
            {
                NativeUIMouseEventArgs args = new NativeUIMouseEventArgs();
                _mouseEnter(_mouseEnterTarget, args);
            }
        }

        private void OnMouseLeave(object sender, RoutedEventArgs e)
        {
            if (_mouseLeave != null)
            {
                NativeUIMouseEventArgs args = new NativeUIMouseEventArgs();
                _mouseLeave(_mouseLeaveTarget, args);
            }
        }

        /// <summary>
        /// Focus events follow the same pattern, with the stored component as sender.
        /// </summary>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (_gotFocus != null)
            {
                NativeUIFocusEventArgs args = new NativeUIFocusEventArgs();
                _gotFocus(_gotFocusTarget, args);
            }
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (_lostFocus != null)
            {
                NativeUIFocusEventArgs args = new NativeUIFocusEventArgs();
                // Records whichever element holds keyboard focus when LostFocus is raised, which
                // may be null, so the handler can see where focus is.
                args.Target = Keyboard.FocusedElement;
                _lostFocus(_lostFocusTarget, args);
            }
        }
        #endregion
        #endregion

        #region GetHorizontalAlignment
        /// <summary>
        /// Translates the WPF HorizontalAlignment to the bridge enum one to one; any value outside
        /// the four falls back to Stretch.
        /// </summary>
        public virtual NativeUIComponentHorizontalAlignment GetHorizontalAlignment(object nativeElement)
        {
            switch (((FrameworkElement)nativeElement).HorizontalAlignment)
            {
                case System.Windows.HorizontalAlignment.Left:
                    {
                        return NativeUIComponentHorizontalAlignment.Left;
                    }
                case System.Windows.HorizontalAlignment.Center:
                    {
                        return NativeUIComponentHorizontalAlignment.Center;
                    }
                case System.Windows.HorizontalAlignment.Right:
                    {
                        return NativeUIComponentHorizontalAlignment.Right;
                    }
                case System.Windows.HorizontalAlignment.Stretch:
                    {
                        return NativeUIComponentHorizontalAlignment.Stretch;
                    }
                default:
                    {
                        return NativeUIComponentHorizontalAlignment.Stretch;
                    }
            }
        }

        #endregion

        #region GetNativeSourceObject
        /// <summary>
        /// Both return ele unchanged, so events and properties act on the element itself unless a
        /// subclass redirects them.
        /// </summary>
        public virtual object GetTargetForBuildInEvent(object ele, NativeUIBuiltInEvents property)
        {
            return ele;
        }

        public virtual object GetTargetForBuildInProperty(object ele, NativeUIBuiltInProperties property)
        {
            return ele;
        }
        #endregion

        #region GetValue
        /// <summary>
        /// Only IsTabStop is supported: a Control reports its own IsTabStop, any other element
        /// reports false, and every other property returns null.
        /// </summary>
        public virtual object GetValue(object target, NativeUIBuiltInProperties property)
        {
			if (property == NativeUIBuiltInProperties.IsTabStop)
			{
				// Non-Control elements have no IsTabStop property, hence the false default.
				if ( target is Control )
				{
					return ( (Control)target ).IsTabStop;
				}

				return false;
			}
			return null;
		}
		#endregion

        #region GetVerticalAlignment
        /// <summary>
        /// Vertical counterpart of GetHorizontalAlignment; unmapped values read back as Stretch.
        /// </summary>
        public virtual NativeUIComponentVerticalAlignment GetVerticalAlignment(object nativeElement)
        {
            switch (((FrameworkElement)nativeElement).VerticalAlignment)
            {
                case System.Windows.VerticalAlignment.Top:
                    {
                        return NativeUIComponentVerticalAlignment.Top;
                    }
                case System.Windows.VerticalAlignment.Center:
                    {
                        return NativeUIComponentVerticalAlignment.Center;
                    }
                case System.Windows.VerticalAlignment.Bottom:
                    {
                        return NativeUIComponentVerticalAlignment.Bottom;
                    }
                case System.Windows.VerticalAlignment.Stretch:
                    {
                        return NativeUIComponentVerticalAlignment.Stretch;
                    }
                default:
                    {
                        return NativeUIComponentVerticalAlignment.Stretch;
                    }
            }
        }
        #endregion

        #region RemoveHandler
        /// <summary>
        /// Detaches the private WPF handler and clears the stored delegate and component, so later
        /// events raise nothing; the target must be the element given to AddHandler for the detach
        /// to match. Unlisted events are ignored.
        /// </summary>
        public virtual void RemoveHandler(object target, NativeUIComponent component, NativeUIBuiltInEvents ev, object handler)
        {
            FrameworkElement native = (FrameworkElement)target;
            switch (ev)
            {
                case NativeUIBuiltInEvents.MouseEnter:
                    {
                        native.MouseEnter -= OnMouseEnter;
                        _mouseEnter = null;
                        _mouseEnterTarget = null;

                        break;
                    }
                case NativeUIBuiltInEvents.MouseLeave:
                    {
                        native.MouseLeave -= OnMouseLeave;
                        _mouseLeave = null;
                        _mouseLeaveTarget = null;

                        break;
                    }
                case NativeUIBuiltInEvents.GotFocus:
                    {
                        native.GotFocus -= OnGotFocus;
                        _gotFocus = null;
                        _gotFocusTarget = null;

                        break;
                    }
                case NativeUIBuiltInEvents.LostFocus:
                    {
                        native.LostFocus -= OnLostFocus;
                        _lostFocus = null;
                        _lostFocusTarget = null;

                        break;
                    }
            }
        }
        #endregion

        #region SetHorizontalAlignment
        /// <summary>
        /// Writes the matching WPF HorizontalAlignment; a value outside the four cases leaves the
        /// element unchanged.
        /// </summary>
        public virtual void SetHorizontalAlignment(object nativeElement, NativeUIComponentHorizontalAlignment value)
        {
            FrameworkElement native = (FrameworkElement)nativeElement;
            switch (value)
            {
                case NativeUIComponentHorizontalAlignment.Left:
                    {
                        native.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        break;
                    }
                case NativeUIComponentHorizontalAlignment.Center:
                    {
                        native.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        break;
                    }
                case NativeUIComponentHorizontalAlignment.Right:
                    {
                        native.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        break;
                    }
                case NativeUIComponentHorizontalAlignment.Stretch:
                    {
                        native.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                        break;
                    }
            }
        }
        #endregion

        #region SetValue
        /// <summary>
        /// Applies only IsTabStop and only to a Control; the value must be a bool or the cast
        /// throws. Other properties and non-Control targets are ignored.
        /// </summary>
        public virtual void SetValue( object target, NativeUIBuiltInProperties property, object value )
		{
			if ( property == NativeUIBuiltInProperties.IsTabStop && target is Control )
			{
				( (Control)target ).IsTabStop = (bool)value;
			}			
		}

        #endregion

        #region SetVerticalAlignment
        /// <summary>
        /// Writes the matching WPF VerticalAlignment; unmapped values leave the element unchanged.
        /// </summary>
        public void SetVerticalAlignment(object nativeElement, NativeUIComponentVerticalAlignment value)
        {
            FrameworkElement native = (FrameworkElement)nativeElement;
            switch (value)
            {
                case NativeUIComponentVerticalAlignment.Top:
                    {
                        native.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        break;
                    }
                case NativeUIComponentVerticalAlignment.Center:
                    {
                        native.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        break;
                    }
                case NativeUIComponentVerticalAlignment.Bottom:
                    {
                        native.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                        break;
                    }
                case NativeUIComponentVerticalAlignment.Stretch:
                    {
                        native.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                        break;
                    }
            }
        }

        #endregion

        #region GetHorizontalContentAlignment
        /// <summary>
        /// Content alignment exists only on Control, so any other element, including null, reads as
        /// Stretch.
        /// </summary>
        public virtual NativeUIComponentHorizontalAlignment GetHorizontalContentAlignment(object nativeElement)
        {
            Control control = nativeElement as Control;
            if (control != null)
            {
                switch (control.HorizontalContentAlignment)
                {
                    case System.Windows.HorizontalAlignment.Center:
                        {
                            return NativeUIComponentHorizontalAlignment.Center;
                        }
                    case System.Windows.HorizontalAlignment.Left:
                        {
                            return NativeUIComponentHorizontalAlignment.Left;
                        }
                    case System.Windows.HorizontalAlignment.Right:
                        {
                            return NativeUIComponentHorizontalAlignment.Right;
                        }
                    case System.Windows.HorizontalAlignment.Stretch:
                        {
                            return NativeUIComponentHorizontalAlignment.Stretch;
                        }
                }
            }
            return NativeUIComponentHorizontalAlignment.Stretch;
        }
        #endregion

        #region SetHorizontalContentAlignment
        /// <summary>
        /// Sets HorizontalContentAlignment on a Control; non-Control elements are left untouched.
        /// </summary>
        public virtual void SetHorizontalContentAlignment(object nativeElement, NativeUIComponentHorizontalAlignment value)
        {
            Control control = nativeElement as Control;
            if (control != null)
            {
                switch (value)
                {
                    case NativeUIComponentHorizontalAlignment.Center:
                        {
                            control.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                            break;
                        }
                    case NativeUIComponentHorizontalAlignment.Left:
                        {
                            control.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                            break;
                        }
                    case NativeUIComponentHorizontalAlignment.Right:
                        {
                            control.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                            break;
                        }
                    case NativeUIComponentHorizontalAlignment.Stretch:
                        {
                            control.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
                            break;
                        }
                }
            }
        }
        #endregion

        #region GetVerticalContentAlignment
        /// <summary>
        /// Vertical counterpart: non-Control elements read as Stretch.
        /// </summary>
        public virtual NativeUIComponentVerticalAlignment GetVerticalContentAlignment(object nativeElement)
        {
            Control control = nativeElement as Control;
            if (control != null)
            {
                switch (control.VerticalContentAlignment)
                {
                    case System.Windows.VerticalAlignment.Bottom:
                        {
                            return NativeUIComponentVerticalAlignment.Bottom;
                        }
                    case System.Windows.VerticalAlignment.Center:
                        {
                            return NativeUIComponentVerticalAlignment.Center;
                        }
                    case System.Windows.VerticalAlignment.Stretch:
                        {
                            return NativeUIComponentVerticalAlignment.Stretch;
                        }
                    case System.Windows.VerticalAlignment.Top:
                        {
                            return NativeUIComponentVerticalAlignment.Top;
                        }
                }
            }
            return NativeUIComponentVerticalAlignment.Stretch;
        }
        #endregion

        #region SetVerticalContentAlignment
        /// <summary>
        /// Sets VerticalContentAlignment on a Control only; other elements are ignored.
        /// </summary>
        public virtual void SetVerticalContentAlignment(object nativeElement, NativeUIComponentVerticalAlignment value)
        {
            Control control = nativeElement as Control;
            if (control != null)
            {
                switch (value)
                {
                    case NativeUIComponentVerticalAlignment.Bottom:
                        {
                            control.VerticalContentAlignment = System.Windows.VerticalAlignment.Bottom;
                            break;
                        }
                    case NativeUIComponentVerticalAlignment.Center:
                        {
                            control.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                            break;
                        }
                    case NativeUIComponentVerticalAlignment.Stretch:
                        {
                            control.VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch;
                            break;
                        }
                    case NativeUIComponentVerticalAlignment.Top:
                        {
                            control.VerticalContentAlignment = System.Windows.VerticalAlignment.Top;
                            break;
                        }
                }
            }
        }
        #endregion

        #region BeforeSetNativeValue
        /// <summary>
        /// Does nothing with the property id and new value by default; it is virtual so a subclass
        /// can react.
        /// </summary>
        public virtual void BeforeSetNativeValue(UIElementPropertyId property, object value)
        {
        }
        #endregion

        /// <summary>
        /// Does nothing by default, as the counterpart to BeforeSetNativeValue for work that
        /// depends on the new value.
        /// </summary>
        public virtual void AfterSetNativeValue( UIElementPropertyId property, object value )
        {
        }

        /// <summary>
        /// Returns null, meaning no export data, unless a subclass supplies a model.
        /// </summary>
        public virtual object ExportVisualData(object target)
        {
            return null;
        }

        #endregion
    }
}
