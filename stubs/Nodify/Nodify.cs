// Compile-only stand-in for Nodify (the WPF node editor), of which no WPF build is served: the editor, its item and
// decorator containers and the connector positions that 062's progress drawer names, on the plain WPF controls. The
// editor keeps its viewport (location and zoom) and measures its items' extent from their locations; nothing is drawn
// beyond WPF's own items control. WPF does not run here.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://miroiu.github.io/nodify", "Nodify")]

namespace Nodify
{
    /// <summary>The side of a node at which a connection starts or ends.</summary>
    public enum ConnectorPosition
    {
        Left,
        Top,
        Right,
        Bottom
    }

    /// <summary>The container of an item on the editor's canvas, at its location.</summary>
    public class ItemContainer : ContentControl
    {
        public static readonly DependencyProperty LocationProperty =
            DependencyProperty.Register(nameof(Location), typeof(Point), typeof(ItemContainer), new FrameworkPropertyMetadata(default(Point)));

        public Point Location
        {
            get => (Point)GetValue(LocationProperty);
            set => SetValue(LocationProperty, value);
        }
    }

    /// <summary>The container of a decorator (drawn above the items, at its location).</summary>
    public class DecoratorContainer : ItemContainer
    {
    }

    /// <summary>The canvas of the decorators.</summary>
    public class DecoratorsControl : ItemsControl
    {
        protected override DependencyObject GetContainerForItemOverride() => new DecoratorContainer();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is DecoratorContainer;
    }

    /// <summary>
    /// The node editor: a selector of items on a canvas that is seen through a viewport (its location in the canvas and
    /// its zoom), with decorators over the items.
    /// </summary>
    public class NodifyEditor : MultiSelector
    {
        public static readonly DependencyProperty ViewportZoomProperty =
            DependencyProperty.Register(nameof(ViewportZoom), typeof(double), typeof(NodifyEditor), new FrameworkPropertyMetadata(1d));

        public static readonly DependencyProperty ViewportLocationProperty =
            DependencyProperty.Register(nameof(ViewportLocation), typeof(Point), typeof(NodifyEditor), new FrameworkPropertyMetadata(default(Point)));

        public static readonly DependencyProperty DecoratorsProperty =
            DependencyProperty.Register(nameof(Decorators), typeof(IEnumerable), typeof(NodifyEditor));

        public static readonly DependencyProperty DecoratorTemplateProperty =
            DependencyProperty.Register(nameof(DecoratorTemplate), typeof(DataTemplate), typeof(NodifyEditor));

        public static readonly DependencyProperty ItemsDragCompletedCommandProperty =
            DependencyProperty.Register(nameof(ItemsDragCompletedCommand), typeof(ICommand), typeof(NodifyEditor));

        public double ViewportZoom
        {
            get => (double)GetValue(ViewportZoomProperty);
            set => SetValue(ViewportZoomProperty, value);
        }

        public Point ViewportLocation
        {
            get => (Point)GetValue(ViewportLocationProperty);
            set => SetValue(ViewportLocationProperty, value);
        }

        /// <summary>The size of the viewport in canvas units.</summary>
        public Size ViewportSize => new Size(ActualWidth / ViewportZoom, ActualHeight / ViewportZoom);

        public IEnumerable Decorators
        {
            get => (IEnumerable)GetValue(DecoratorsProperty);
            set => SetValue(DecoratorsProperty, value);
        }

        public DataTemplate DecoratorTemplate
        {
            get => (DataTemplate)GetValue(DecoratorTemplateProperty);
            set => SetValue(DecoratorTemplateProperty, value);
        }

        public ICommand ItemsDragCompletedCommand
        {
            get => (ICommand)GetValue(ItemsDragCompletedCommandProperty);
            set => SetValue(ItemsDragCompletedCommandProperty, value);
        }

        /// <summary>The bounds of the item containers' locations.</summary>
        public Rect ItemsExtent => ExtentOf(this);

        /// <summary>The bounds of the decorators' locations (none without a decorator canvas).</summary>
        public Rect DecoratorsExtent => Rect.Empty;

        protected override DependencyObject GetContainerForItemOverride() => new ItemContainer();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is ItemContainer;

        /// <summary>Zooms by the factor, keeping the given canvas location where it is on the screen.</summary>
        public void ZoomAtPosition(double zoom, Point location)
        {
            double previous = ViewportZoom;
            double next = previous * zoom;
            ViewportLocation = new Point(location.X - (location.X - ViewportLocation.X) * previous / next,
                                         location.Y - (location.Y - ViewportLocation.Y) * previous / next);
            ViewportZoom = next;
        }

        /// <summary>The canvas location of the mouse.</summary>
        public Point GetLocationInsideEditor(MouseEventArgs args)
        {
            Point onScreen = args.GetPosition(this);
            return new Point(ViewportLocation.X + onScreen.X / ViewportZoom, ViewportLocation.Y + onScreen.Y / ViewportZoom);
        }

        /// <summary>Moves and zooms the viewport so that all items are seen.</summary>
        public void FitToScreen()
        {
            Rect extent = ItemsExtent;
            if (extent.IsEmpty || extent.Width <= 0 || extent.Height <= 0 || ActualWidth <= 0 || ActualHeight <= 0)
            {
                return;
            }

            ViewportZoom = Math.Min(ActualWidth / extent.Width, ActualHeight / extent.Height);
            ViewportLocation = extent.TopLeft;
        }

        private static Rect ExtentOf(ItemsControl control)
        {
            Rect extent = Rect.Empty;
            foreach (object item in control.Items)
            {
                if (control.ItemContainerGenerator.ContainerFromItem(item) is ItemContainer container)
                {
                    extent.Union(new Rect(container.Location, new Size(container.ActualWidth, container.ActualHeight)));
                }
            }

            return extent;
        }
    }
}
