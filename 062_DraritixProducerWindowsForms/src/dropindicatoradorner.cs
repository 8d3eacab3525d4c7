using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>A single WPF accent line/outline shown while dragging data source nodes.</summary>
    public sealed class DropIndicatorAdorner : Adorner
    {
        private const double THICKNESS = 3.0;

        /// <summary>
        /// Only one indicator exists at a time for the whole application; these statics track it
        /// and its layer.
        /// </summary>
        private static DropIndicatorAdorner current;
        private static AdornerLayer currentLayer;

        private readonly Placement placement;
        private readonly bool alongTheSide;

        private DropIndicatorAdorner(UIElement element, Placement placement, bool alongTheSide)
            : base(element)
        {
            this.placement = placement;
            this.alongTheSide = alongTheSide;
            // The adorner must not take hit tests, or it would capture the drag events meant for
            // the element below it.
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Rect bounds = new Rect(AdornedElement.RenderSize);
            // Elements that are not yet laid out have zero size and draw nothing.
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;
            Brush brush = ResolveAccentBrush();
            Pen pen = new Pen(brush, THICKNESS);
            // A frozen pen can be shared and is cheaper to render.
            pen.Freeze();
            if (placement == Placement.Into)
            {
                // The outline is inset by half the thickness so that the stroke stays inside the
                // element's bounds.
                drawingContext.DrawRoundedRectangle(null, pen, Rect.Inflate(bounds, -THICKNESS / 2, -THICKNESS / 2), THICKNESS, THICKNESS);
                return;
            }
            Point start;
            Point end;
            if (alongTheSide)
            {
                // The line is inset by half the thickness so that it is not clipped at the edge.
                double x = placement == Placement.Before ? bounds.Left + THICKNESS / 2 : bounds.Right - THICKNESS / 2;
                start = new Point(x, bounds.Top);
                end = new Point(x, bounds.Bottom);
            }
            else
            {
                double y = placement == Placement.Before ? bounds.Top + THICKNESS / 2 : bounds.Bottom - THICKNESS / 2;
                start = new Point(bounds.Left, y);
                end = new Point(bounds.Right, y);
            }
            drawingContext.DrawLine(pen, start, end);
            // Caps at both ends of the line make the insertion point unmissable.
            drawingContext.DrawEllipse(brush, null, start, THICKNESS, THICKNESS);
            drawingContext.DrawEllipse(brush, null, end, THICKNESS, THICKNESS);
        }

        private static Brush ResolveAccentBrush()
        {
            try
            {
                // If the application has no accent resource, or the lookup throws, DodgerBlue is
                // used.
                if (System.Windows.Application.Current?.TryFindResource("Palette_Accent") is Brush brush)
                    return brush;
            }
            catch (Exception)
            {
                // Falls through to the fallback below.
            }
            return Brushes.DodgerBlue;
        }

        /// <summary>Shows (or re-targets) the single drop indicator; null element hides it.</summary>
        public static void Show(UIElement element, Placement placement, bool alongTheSide)
        {
            if (element == null)
            {
                Hide();
                return;
            }
            // Repeated calls with the same target and placement during a drag do nothing, which
            // avoids flicker.
            if (current != null && ReferenceEquals(current.AdornedElement, element) && current.placement == placement && current.alongTheSide == alongTheSide)
                return;
            // The previous indicator is removed before a new one is added, which keeps at most one
            // shown.
            Hide();
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(element);
            // An element with no adorner layer, for example one not in a visual tree, shows
            // nothing.
            if (layer == null)
                return;
            DropIndicatorAdorner adorner = new DropIndicatorAdorner(element, placement, alongTheSide);
            layer.Add(adorner);
            current = adorner;
            currentLayer = layer;
        }

        /// <summary>Removes the indicator if currently shown.</summary>
        public static void Hide()
        {
            // Both fields are always cleared, even when only one of them was set.
            if (current == null || currentLayer == null)
            {
                current = null;
                currentLayer = null;
                return;
            }
            try
            {
                currentLayer.Remove(current);
            }
            catch (Exception)
            {
                // Element may have been removed while the indicator was active.
            }
            current = null;
            currentLayer = null;
        }

        /// <summary>Maps a pointer position within an element to before or after.</summary>
        public static Placement PlacementFor(Point position, Size size, bool alongTheSide)
        {
            double length = alongTheSide ? size.Width : size.Height;
            double half = length / 2;
            double coordinate = alongTheSide ? position.X : position.Y;
            // The exact midpoint counts as After; Into is never returned here and must be chosen
            // by the caller.
            return coordinate < half ? Placement.Before : Placement.After;
        }

        /// <summary>Where the indicator is drawn relative to the hovered row.</summary>
        public enum Placement
        {
            /// <summary>Insertion point before the row.</summary>
            Before,
            /// <summary>Insertion point after the row.</summary>
            After,
            /// <summary>Move into the hovered group row.</summary>
            Into
        }
    }
}
