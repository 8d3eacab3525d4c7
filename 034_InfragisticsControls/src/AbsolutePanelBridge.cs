/*
 * Positions child components on a WPF Canvas by reading and writing the Canvas Left and Top
 * attached properties on each child's native element, mapping X to Left and Y to Top. RemoveChild
 * detaches a child from both an internal component list and the Canvas given as target. The
 * position methods ignore the target and act on the child element alone.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

namespace Infragistics.Controls
{
    internal class AbsolutePanelBridge : PanelBridge, INativeUIAbsolutePanelBridge, INativeUIContainerBridge, INativeUIElementBridge
    {
        public AbsolutePanelBridge()
        {
            this.NativeChildren = new List<NativeUIComponent>();
        }
        #region Properties

        private List<NativeUIComponent> NativeChildren 
        { 
            get; set; 
        }

        #endregion

        #region Methods

        public override void AddHandler(object target, NativeUIComponent component, NativeUIBuiltInEvents ev, object handler)
        {
        }

        public double GetX( object target, NativeUIComponent child )
        {
            // Returns NaN when Left was never set on the element, because NaN is the Canvas
            // default for that attached property.
            return Canvas.GetLeft( (FrameworkElement)child.NativeElement );
        }

        public double GetY( object target, NativeUIComponent child )
        {
            return Canvas.GetTop( (FrameworkElement)child.NativeElement );
        }

        public override object GetValue( object target, NativeUIBuiltInProperties property )
        {
            return null;
        }

        public void RemoveChild( object target, NativeUIComponent child )
        {
            // The component leaves the list first and its native element then leaves the Canvas
            // Children; the target must be the Canvas itself for the casts to succeed.
            this.NativeChildren.Remove( child );
            ( (Panel)(Canvas)target ).Children.Remove( (UIElement)child.NativeElement );
        }

        public override void RemoveHandler(object target, NativeUIComponent component, NativeUIBuiltInEvents ev, object handler)
        {
        }

        public void SetX( object target, NativeUIComponent currEle, double x )
        {
            Canvas.SetLeft( (FrameworkElement)currEle.NativeElement, x );
        }

        public void SetY( object target, NativeUIComponent currEle, double y )
        {
            Canvas.SetTop( (FrameworkElement)currEle.NativeElement, y );
        }

        public override void SetValue( object target, NativeUIBuiltInProperties property, object value )
        {
        }

        #endregion
    }
}
