/*
 * A canvas that draws an org chart two ways: as a bitmap and as live node controls. Nodes that are
 * too small are painted as gray rectangles into a bitmap. Nodes that are large enough and visible
 * become live OrgChartNodeControl children. Connector lines between nodes are collected as
 * geometry into one pooled Path. Render builds a RenderContext holding the bitmap, the clipper and
 * the geometry collection, then passes it to the chart layout's RenderWindowContent.
 * RenderElement, ConnectToParent and RenderArrow read and write that shared context.
 * RenderThumbnail repeats the pass in preview mode for the overview pane. The OrgChart property
 * must be set before rendering, because its setter creates the arrow path and the hidden measuring
 * control.
 */
namespace Infragistics.Controls.Maps
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Collections.Generic;
    using Infragistics;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;

    /// <summary>
    /// Panel whose children are a bitmap image, a non-hit-testable panel holding node layouts, a
    /// transparent measuring control, the pooled arrow path, and one control per currently live
    /// node.
    /// </summary>
    [DesignTimeVisible(false)]
    public class OrgChartNodesPanel : Canvas
    {
        /// <summary>
        /// Centres of a parent and child closer than this on both axes get no connector.
        /// </summary>
        private const double MinLineDistance = 3;
        private XamOrgChart _orgChart;
        /// <summary>
        /// Pool of connector paths, wired in the constructor to CreateArrow, ActivateArrow,
        /// DeactivateArrow and DestroyArrow.
        /// </summary>
        private readonly StackPool<Path> ArrowPool;
        public OrgChartNodesPanel()
        {
            // The pool callbacks bind new paths to OrgChart properties and add or remove them from
            // Children.
            this.ArrowPool = new StackPool<Path> { Create = CreateArrow, Activate = ActivateArrow, Deactivate = DeactivateArrow, Destroy = DestroyArrow };
            // The background bitmap image and the settings panel are added at construction and
            // ignore hit testing, so clicks reach the live node controls. The preview image,
            // rectangle and transforms are only created here, not added.
            this.Image = new Image();
            this.Image.IsHitTestVisible = false;
            this.Children.Add(this.Image);
            this.SettingsPanel = new Grid();
            this.SettingsPanel.IsHitTestVisible = false;
            this.Children.Add(this.SettingsPanel);
            this.PreviewImage = new Image();
            this.PreviewRectangle = new Rectangle { Fill = new SolidColorBrush(Colors.Gray) };
            this.PreviewRectangleTransform = new TranslateTransform();
            this.ElementScaleTransform = new ScaleTransform();
        }
        internal XamOrgChart OrgChart
        {
            get
            {
                return this._orgChart;
            }
            // Assigning the chart takes the connector path from the pool and adds a fully
            // transparent, non-focusable, non-hit-testable control used only to measure node sizes
            // in GetElementSize.
            set
            {
                this._orgChart = value;
                this.Arrows = this.ArrowPool.Pop();
                this.SecretItem = new OrgChartNodeControl();
                this.SecretItem.Opacity = 0;
                this.SecretItem.IsHitTestVisible = false;
                this.SecretItem.IsTabStop = false;
                this.Children.Add(this.SecretItem);
            }
        }
        /// <summary>
        /// Area threshold above which a visible node gets a live control instead of a gray bitmap
        /// rectangle; set by CalculateMinArea on each Render.
        /// </summary>
        private int MinArea { get; set; }
        private OrgChartNodeControl SecretItem { get; set; }
        private Panel SettingsPanel { get; set; }
        private Path Arrows { get; set; }
        private Image Image { get; set; }
        private Image PreviewImage { get; set; }
        private Rectangle PreviewRectangle { get; set; }
        private TranslateTransform PreviewRectangleTransform { get; set; }
        /// <summary>
        /// One scale transform shared by every live node control's TransformGroup, so Render can
        /// apply the zoom level to all of them by setting ScaleX and ScaleY once.
        /// </summary>
        private ScaleTransform ElementScaleTransform { get; set; }
        /// <summary>
        /// Rebuilds the settings panel from scratch: it is cleared, then filled with every layout
        /// returned by GetAllLayouts for both the global and per-node layout collections. The
        /// Contains check keeps a layout reachable from both collections from being added twice.
        /// Nothing happens while no chart is attached, and either collection may be null.
        /// </summary>
        internal void AddSettingsToVisualTree()
        {
            if (this.OrgChart == null)
            {
                return;
            }
            this.RemoveSettingsToVisualTree();
            if (this.OrgChart.GlobalNodeLayouts != null)
            {
                foreach (OrgChartNodeLayout layout in this.OrgChart.GlobalNodeLayouts)
                {
                    foreach (OrgChartNodeLayout settingsLayout in layout.GetAllLayouts())
                    {
                        if (!this.SettingsPanel.Children.Contains(settingsLayout))
                        {
                            this.SettingsPanel.Children.Add(settingsLayout);
                        }
                    }
                }
            }
            if (this.OrgChart.NodeLayouts != null)
            {
                foreach (OrgChartNodeLayout layout in this.OrgChart.NodeLayouts)
                {
                    foreach (OrgChartNodeLayout settingsLayout in layout.GetAllLayouts())
                    {
                        if (!this.SettingsPanel.Children.Contains(settingsLayout))
                        {
                            this.SettingsPanel.Children.Add(settingsLayout);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Empties the settings panel; AddSettingsToVisualTree calls it first so repeated calls do
        /// not accumulate layouts.
        /// </summary>
        internal void RemoveSettingsToVisualTree()
        {
            this.SettingsPanel.Children.Clear();
        }
        /// <summary>
        /// Measures a node by loading its content into the hidden measuring control and reading
        /// DesiredSize, which is also cached on node.ElementSize. The root node is given a zero
        /// size, which matches RenderElement and ConnectToParent never drawing it.
        /// </summary>
        internal Size GetElementSize(OrgChartNode node)
        {
            if (this.OrgChart.RootNode == node)
            {
                node.ElementSize = new Size(0, 0);
            }
            else
            {
                // Style, template and content are reset first so values left over from the
                // previously measured node do not affect this measurement.
                this.SecretItem.ClearValue(OrgChartNodeControl.StyleProperty);
                this.SecretItem.ClearValue(OrgChartNodeControl.ContentTemplateProperty);
                this.SecretItem.Content = null;
                node.InitializeContent(this.SecretItem);
                // When the node supplies no content or an empty string, the control is laid out,
                // then moved to the front of Children, before the final layout pass.
                if (this.SecretItem.Content == null || this.SecretItem.Content as string == string.Empty)
                {
                    this.SecretItem.UpdateLayout();
                    this.Children.Remove(this.SecretItem);
                    this.Children.Insert(0, this.SecretItem);
                }
                this.SecretItem.UpdateLayout();
                node.ElementSize = this.SecretItem.DesiredSize;
            }
            return node.ElementSize;
        }
        /// <summary>
        /// Adds one straight segment plus optional end shapes to geometryCollection and returns the
        /// same collection. Segments of length 1 or less are dropped. A segment with an end outside
        /// the viewport is clipped first. Caps are only drawn at ends that were inside the
        /// viewport, so a clipped end never shows a shape at the viewport edge.
        /// </summary>
        internal GeometryCollection RenderArrow(
           GeometryCollection geometryCollection,
            Point startPoint,
            LineCap startCap,
            Point endPoint,
            LineCap endCap,
            RenderContext context)
        {
            if (MathUtil.Hypot(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y) <= 1)
            {
                return geometryCollection;
            }
            var containsStartPoint = context.ViewportRect.Contains(startPoint);
            var containsEndPoint = context.ViewportRect.Contains(endPoint);
            if (!containsEndPoint
                || !containsStartPoint)
            {
                // The clipper writes into its Target list, which is reused across calls, so it is
                // cleared before the two points are added. After Target is reassigned, the clipped
                // points are read back from the same list.
                var points = context.Clipper.Target;
                points.Clear();
                context.Clipper.Add(startPoint);
                context.Clipper.Add(endPoint);
                context.Clipper.Target = null;
                context.Clipper.Target = points;
                // Any result other than exactly two points draws nothing for this segment.
                if (points.Count != 2)
                {
                    return geometryCollection;
                }
                startPoint = points[0];
                endPoint = points[1];
            }
            endCap = containsEndPoint ? endCap : LineCap.None;
            startCap = containsStartPoint ? startCap : LineCap.None;
            // Cap size scales with zoom. With LineCapSize 10 at ZoomLevel 0.5, capLength is 5.
            // When both caps are None it is 0 and the cap block is skipped.
            double capLength = (endCap == LineCap.None && startCap == LineCap.None) ? 0 : this.OrgChart.LineCapSize * context.Scale;
            // Caps of 2 units or less are too small to draw and are skipped. The line then keeps
            // its full length.
            if (capLength > 2)
            {
                // (dx, dy) is a vector along the line of length capLength / 2. For start (0,0),
                // end (100,0) and capLength 10: dt = 0.05, dx = 5, dy = 0.
                double dt = 0.5 * capLength / MathUtil.Hypot(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);
                double dx = dt * (endPoint.X - startPoint.X);
                double dy = dt * (endPoint.Y - startPoint.Y);
                // Each shape is centred one step (dx, dy) in from the start. Most cases then move
                // startPoint two steps in, so the line begins at the shape's far side. Example:
                // the shape is centred at (5,0) and the line starts at (10,0). Tee does not move
                // the start; Cross moves it one step.
                switch (startCap)
                {
                    case LineCap.None:
                        break;
                    case LineCap.OpenArrow:
                        this.RenderArrow(geometryCollection, startPoint.X + dx, startPoint.Y + dy, dx, dy);
                        startPoint.X += 2 * dx;
                        startPoint.Y += 2 * dy;
                        break;
                    case LineCap.SolidArrow:
                        this.RenderSolidArrow(geometryCollection, startPoint.X + dx, startPoint.Y + dy, dx, dy);
                        startPoint.X += 2 * dx;
                        startPoint.Y += 2 * dy;
                        break;
                    case LineCap.Circle:
                        this.RenderEllipse(geometryCollection, startPoint.X + dx, startPoint.Y + dy, 0.5 * capLength);
                        startPoint.X += 2 * dx;
                        startPoint.Y += 2 * dy;
                        break;
                    case LineCap.Diamond:
                        this.RenderDiamond(geometryCollection, startPoint.X + dx, startPoint.Y + dy, dx, dy);
                        startPoint.X += 2 * dx;
                        startPoint.Y += 2 * dy;
                        break;
                    case LineCap.Tee:
                        this.RenderTee(geometryCollection, startPoint.X + dx, startPoint.Y + dy, dx, dy);
                        break;
                    case LineCap.Square:
                        this.RenderSquare(geometryCollection, startPoint.X + dx, startPoint.Y + dy, dx, dy);
                        startPoint.X += 2 * dx;
                        startPoint.Y += 2 * dy;
                        break;
                    case LineCap.Cross:
                        this.RenderCross(geometryCollection, startPoint.X + dx, startPoint.Y + dy, dx, dy);
                        startPoint.X += dx;
                        startPoint.Y += dy;
                        break;
                }
                // End shapes are centred one step back from endPoint. Cases that shorten the line
                // pull endPoint back toward the start by two steps, or one step for Cross.
                switch (endCap)
                {
                    case LineCap.None:
                        break;
                    case LineCap.OpenArrow:
                        this.RenderArrow(geometryCollection, endPoint.X - dx, endPoint.Y - dy, dx, dy);
                        break;
                    case LineCap.SolidArrow:
                        this.RenderSolidArrow(geometryCollection, endPoint.X - dx, endPoint.Y - dy, dx, dy);
                        endPoint.X -= 2 * dx;
                        endPoint.Y -= 2 * dy;
                        break;
                    case LineCap.Circle:
                        this.RenderEllipse(geometryCollection, endPoint.X - dx, endPoint.Y - dy, 0.5 * capLength);
                        endPoint.X -= 2 * dx;
                        endPoint.Y -= 2 * dy;
                        break;
                    case LineCap.Diamond:
                        this.RenderDiamond(geometryCollection, endPoint.X - dx, endPoint.Y - dy, dx, dy);
                        endPoint.X -= 2 * dx;
                        endPoint.Y -= 2 * dy;
                        break;
                    case LineCap.Tee:
                        this.RenderTee(geometryCollection, endPoint.X - dx, endPoint.Y - dy, dx, dy);
                        break;
                    case LineCap.Square:
                        this.RenderSquare(geometryCollection, endPoint.X - dx, endPoint.Y - dy, dx, dy);
                        endPoint.X -= 2 * dx;
                        endPoint.Y -= 2 * dy;
                        break;
                    case LineCap.Cross:
                        this.RenderCross(geometryCollection, endPoint.X - dx, endPoint.Y - dy, dx, dy);
                        endPoint.X -= dx;
                        endPoint.Y -= dy;
                        break;
                }
            }
            // The remaining, possibly shortened, line is added after its caps.
            geometryCollection.Add(new LineGeometry() { StartPoint = startPoint, EndPoint = endPoint });
            return geometryCollection;
        }
        /// <summary>
        /// Draws the elbow connector from a node's parent to the node as three segments into
        /// context.Arrows. The chart's start cap goes only at the parent end of the first segment,
        /// and the end cap only at the child end of the last. Nodes without a parent, or whose
        /// parent is the zero-sized root, get no connector.
        /// </summary>
        internal void ConnectToParent(OrgChartNode node, RenderContext context)
        {
            OrgChartNode parent = node.ParentNode;
            if (parent == null
                || parent == this.OrgChart.RootNode)
            {
                return;
            }
            Rect parentRect = parent.Bounds;
            Rect nodeRect = node.Bounds;
            Point parentCenter = RectUtil.GetCenter(parentRect);
            Point nodeCenter = RectUtil.GetCenter(nodeRect);
            // Parent and child centres within MinLineDistance on both axes mean the boxes
            // essentially overlap, so no line is drawn.
            if (Math.Abs(parentCenter.X - nodeCenter.X) < MinLineDistance
                && Math.Abs(parentCenter.Y - nodeCenter.Y) < MinLineDistance)
            {
                return;
            }
            LineCap parentLineCap = this.OrgChart.LineStartCap;
            LineCap nodeLineCap = this.OrgChart.LineEndCap;
            // The elbow's mid-line sits half the parent's buffer beyond the parent's edge, scaled
            // by zoom; see GetLinePoints.
            var linePoints = this.GetLinePoints(parentRect, nodeRect, context.Scale, parent.ActualBuffer);
            this.RenderArrow(context.Arrows, linePoints[0], parentLineCap, linePoints[1], LineCap.None, context);
            this.RenderArrow(context.Arrows, linePoints[1], LineCap.None, linePoints[2], LineCap.None, context);
            this.RenderArrow(context.Arrows, linePoints[2], LineCap.None, linePoints[3], nodeLineCap, context);
        }
        /// <summary>
        /// Renders one node for the current pass. In preview mode a rectangle larger than 2 units
        /// of area is painted gray into the bitmap. Otherwise a node that intersects the viewport
        /// and is larger than MinArea gets or keeps a live control positioned over elementRect. One
        /// that intersects but is smaller, with area above 2, is painted gray into the bitmap.
        /// Every non-preview path that does not keep a live control detaches any control the node
        /// had. That covers shrinking below MinArea and leaving the viewport.
        /// </summary>
        internal void RenderElement(OrgChartNode node, Rect elementRect, RenderContext context)
        {
            if (node == this.OrgChart.RootNode)
            {
                return;
            }
            double area = RectUtil.GetArea(elementRect);
            if (context.IsPreview)
            {
                if (area > 2)
                {
                    this.PreviewRectangle.Width = elementRect.Width;
                    this.PreviewRectangle.Height = elementRect.Height;
                    this.PreviewRectangle.Arrange(elementRect);
                    this.BitmapRender(this.PreviewRectangle, context);
                }
                return;
            }
            var viewportRect = context.ViewportRect;
            if (viewportRect.IntersectsWith(elementRect))
            {
                if (area > this.MinArea)
                {
                    // A new control is added to the panel and linked to the node before the
                    // attached event is raised, so handlers see a control that is already in the
                    // tree.
                    if (node.Control == null)
                    {
                        OrgChartNodeControl item = new OrgChartNodeControl();
                        this.ActivateItem(item);
                        node.Control = item;
                        OrgChartNodeEventArgs args = new OrgChartNodeEventArgs(node.Control);
                        this.OrgChart.RaiseNodeControlAttachedEvent(args);
                    }
                    node.Control.UpdateExpansionIndicatorVisibility();
                    node.Control.UpdateExpansionIndicatorStyle();
                    // The group is scale then translate. The translate is applied after the shared
                    // zoom scale, so X and Y position the control directly at elementRect's panel
                    // coordinates.
                    TransformGroup transformGroup = node.Control.RenderTransform as TransformGroup;
                    if (transformGroup == null)
                    {
                        transformGroup = new TransformGroup();
                        TranslateTransform translateTransform = new TranslateTransform { X = elementRect.X, Y = elementRect.Y };
                        transformGroup.Children.Add(this.ElementScaleTransform);
                        transformGroup.Children.Add(translateTransform);
                        node.Control.RenderTransform = transformGroup;
                    }
                    else
                    {
                        // An existing group was built above with the translate as its second
                        // child, so only its offset needs updating.
                        TranslateTransform translateTransform = transformGroup.Children[1] as TranslateTransform;
                        translateTransform.X = elementRect.X;
                        translateTransform.Y = elementRect.Y;
                    }
                    // Returning here keeps the live control; falling through to the end would
                    // detach it.
                    return;
                }
                else if (area > 2)
                {
                    this.PreviewRectangle.Width = elementRect.Width;
                    this.PreviewRectangle.Height = elementRect.Height;
                    this.PreviewRectangle.Arrange(elementRect);
                    this.BitmapRender(this.PreviewRectangle, context);
                }
            }
            if (node.Control != null)
            {
                this.DeactivateItem(node.Control);
            }
        }
        /// <summary>
        /// Detaches live controls from a node and all its descendants recursively.
        /// </summary>
        internal void Derender(OrgChartNode node)
        {
            if (node.Control != null)
            {
                this.DeactivateItem(node.Control);
            }
            foreach (OrgChartNode child in node.ChildItems)
            {
                this.Derender(child);
            }
        }
        /// <summary>
        /// Performs a full render of the visible area. If any of the viewport, window or world
        /// rectangles is empty, every control under root is detached and the connectors are cleared
        /// instead. Otherwise a fresh viewport-sized bitmap, clipper and geometry collection are
        /// handed to the layout, and the collected geometry becomes the connector path's data.
        /// </summary>
        internal void Render(OrgChartNode root)
        {
            if (this.OrgChart.ViewportRect.IsEmpty || this.OrgChart.WindowRect.IsEmpty || this.OrgChart.WorldRect.IsEmpty)
            {
                this.Derender(root);
                this.Arrows.Data = new GeometryGroup();
                return;
            }
            // MinArea depends on the total node count, so it is recomputed before any node is
            // rendered.
            this.CalculateMinArea();
            this.OrgChart.UpdateActualDepth();
            var viewportRect = this.OrgChart.ViewportRect;
            // Bitmap size is the viewport size truncated to whole pixels, at 96 DPI.
            int pixelWidth = (int)viewportRect.Width;
            int pixelHeight = (int)viewportRect.Height;
            RenderContext context = new RenderContext();
            context.Scale = this.OrgChart.ZoomLevel;
            context.ViewportRect = viewportRect;
            context.WindowRect = this.OrgChart.WindowRect;
            context.Bitmap = new RenderTargetBitmap(pixelWidth, pixelHeight, 96, 96, System.Windows.Media.PixelFormats.Default);
            // The clipper bounds connectors to the viewport; its Target list is reused by every
            // RenderArrow call in this pass.
            context.Clipper = new Clipper(viewportRect, false) { Target = new List<Point>() };
            context.Arrows = new GeometryCollection();
            // Updating the shared scale transform rescales every live node control to the current
            // zoom level at once.
            this.ElementScaleTransform.ScaleX = context.Scale;
            this.ElementScaleTransform.ScaleY = context.Scale;
            this.Image.Source = context.Bitmap;
            this.Image.Width = pixelWidth;
            this.Image.Height = pixelHeight;
            var rendered = this.OrgChart.Layout.RenderWindowContent(root, context);
            // If the layout reports it rendered nothing, the previous connector geometry is left
            // in place.
            if (!rendered)
            {
                return;
            }
            this.Arrows.Data = new GeometryGroup() { Children = context.Arrows };
        }
        /// <summary>
        /// Draws the overview pane's thumbnail, in preview mode, into a bitmap sized to the pane's
        /// preview canvas. All nodes become gray rectangles and connectors are drawn in gray over
        /// them. Nothing is drawn unless the pane exists and is visible, its canvas has a numeric,
        /// non-zero size and its window is not empty.
        /// </summary>
        internal void RenderThumbnail(OrgChartNode root)
        {
            if (this.OrgChart == null)
            {
                return;
            }

            var overviewPlusDetailPane = this.OrgChart.OverviewPlusDetailPane;

            if (overviewPlusDetailPane == null || overviewPlusDetailPane.Visibility != Visibility.Visible)
            {
                return;
            }

            if (double.IsNaN(overviewPlusDetailPane.PreviewCanvas.Width)
                || double.IsNaN(overviewPlusDetailPane.PreviewCanvas.Height)
                || overviewPlusDetailPane.Window.IsEmpty)
            {
                return;
            }
            Rect world = overviewPlusDetailPane.World;
            int pixelWidth = (int)overviewPlusDetailPane.PreviewCanvas.Width;
            int pixelHeight = (int)overviewPlusDetailPane.PreviewCanvas.Height;
            // Maps world units to thumbnail pixels: a 200-pixel-wide canvas over a world 1000
            // units wide gives scale 0.2.
            double scale = pixelWidth / this.OrgChart.WorldRect.Width;

            if (pixelWidth == 0 || pixelHeight == 0)
            {
                return;
            }

            RenderContext context = new RenderContext();
            context.IsPreview = true;
            context.ViewportRect = new Rect(scale * overviewPlusDetailPane.Window.X, scale * overviewPlusDetailPane.Window.Y, this.OrgChart.WindowRect.Width, this.OrgChart.WindowRect.Width);
            context.WindowRect = overviewPlusDetailPane.Window;
            context.Scale = scale;
            context.Bitmap = new RenderTargetBitmap(pixelWidth, pixelHeight, 96, 96, System.Windows.Media.PixelFormats.Default);
            context.Clipper = new Clipper(world, false) { Target = new List<Point>() };
            context.Arrows = new GeometryCollection();
            this.PreviewImage.Width = pixelWidth;
            this.PreviewImage.Height = pixelHeight;
            this.PreviewImage.Source = context.Bitmap;
            // The preview image is added to the pane's canvas only once and then reused; its
            // Source is replaced by each new bitmap.
            if (!overviewPlusDetailPane.PreviewCanvas.Children.Contains(this.PreviewImage))
            {
                overviewPlusDetailPane.PreviewCanvas.Children.Add(this.PreviewImage);
            }
            this.OrgChart.Layout.RenderWindowContent(root, context);
            // A new path, not one from the pool, collects the thumbnail connectors. Its stroke is
            // set to gray directly. It is arranged to the bitmap size so it can be rendered into
            // the bitmap after the nodes.
            Path arrow = this.CreateArrow();
            arrow.Stroke = new SolidColorBrush(Colors.Gray);
            arrow.StrokeStartLineCap = PenLineCap.Round;
            arrow.StrokeEndLineCap = PenLineCap.Round;
            arrow.Data = new GeometryGroup() { Children = context.Arrows };
            arrow.Arrange(new Rect(0, 0, pixelWidth, pixelHeight));
            this.BitmapRender(arrow, context);
        }
        /// <summary>
        /// Lists the nodes behind the live node controls currently in the panel, skipping the
        /// hidden measuring control, which is also an OrgChartNodeControl.
        /// </summary>
        internal List<OrgChartNode> GetNodes()
        {
            List<OrgChartNode> nodes = new List<OrgChartNode>();
            foreach (var child in this.Children)
            {
                OrgChartNodeControl item = child as OrgChartNodeControl;
                if (item != null && item != this.SecretItem)
                {
                    nodes.Add(item.Node);
                }
            }
            return nodes;
        }
        /// <summary>
        /// Marks a new node control as rendering and adds it to the panel's children.
        /// </summary>
        private void ActivateItem(OrgChartNodeControl item)
        {
            item.IsRendering = true;
            this.Children.Add(item);
        }
        /// <summary>
        /// The detached event is raised before the node link is cleared, so handlers can still read
        /// item.Node. After that the control and node are unlinked both ways, content is dropped
        /// and the control leaves the panel.
        /// </summary>
        private void DeactivateItem(OrgChartNodeControl item)
        {
            this.OrgChart.RaiseNodeDetachedEvent(new OrgChartNodeEventArgs(item));
            if (item.Node != null)
            {
                item.Node.Control = null;
                item.Node = null;
            }
            item.Content = null;
            this.Children.Remove(item);
        }
        /// <summary>
        /// New connector paths bind stroke brush, thickness and effect to the chart's Line,
        /// LineThickness and LineEffect properties. That needs OrgChart to be set when a path is
        /// created.
        /// </summary>
        private Path CreateArrow()
        {
            Path path = new Path();
            path.SetBinding(Path.StrokeProperty, new Binding("Line") { Source = this.OrgChart });
            path.SetBinding(Path.StrokeThicknessProperty, new Binding("LineThickness") { Source = this.OrgChart });
            path.SetBinding(Path.EffectProperty, new Binding("LineEffect") { Source = this.OrgChart });
            path.StrokeStartLineCap = PenLineCap.Round;
            path.StrokeEndLineCap = PenLineCap.Round;
            return path;
        }
        private void ActivateArrow(Path arrow)
        {
            this.Children.Add(arrow);
        }
        private void DeactivateArrow(Path arrow)
        {
            this.Children.Remove(arrow);
        }
        /// <summary>
        /// Clears the stroke thickness and stroke bindings of a path the pool discards.
        /// </summary>
        private void DestroyArrow(Path arrow)
        {
            arrow.SetBinding(Path.StrokeThicknessProperty, (BindingBase)null);
            arrow.SetBinding(Path.StrokeProperty, (BindingBase)null);
        }
        /// <summary>
        /// Open arrowhead centred at (cx, cy) pointing along (dx, dy). (nx, ny) is (dx, dy) turned
        /// 90 degrees. The tip is at c + d and the two barbs at c - d ± n. With c (5,0) and d
        /// (5,0): tip (10,0), barbs (0,-5) and (0,5), drawn as two lines meeting at the tip.
        /// </summary>
        private void RenderArrow(GeometryCollection geometryCollection, double cx, double cy, double dx, double dy)
        {
            double nx = -dy;
            double ny = dx;
            double sx = cx - dx - nx;
            double sy = cy - dy - ny;
            double ex = cx + dx;
            double ey = cy + dy;
            double wx = cx - dx + nx;
            double wy = cy - dy + ny;
            geometryCollection.Add(new LineGeometry() { StartPoint = new Point(sx, sy), EndPoint = new Point(ex, ey) });
            geometryCollection.Add(new LineGeometry() { StartPoint = new Point(ex, ey), EndPoint = new Point(wx, wy) });
        }
        /// <summary>
        /// Same three points as the open arrow, with a third line closing the base into a triangle
        /// outline.
        /// </summary>
        private void RenderSolidArrow(GeometryCollection geometryCollection, double cx, double cy, double dx, double dy)
        {
            double nx = -dy;
            double ny = dx;
            double sx = cx - dx - nx;
            double sy = cy - dy - ny;
            double ex = cx + dx;
            double ey = cy + dy;
            double wx = cx - dx + nx;
            double wy = cy - dy + ny;
            geometryCollection.Add(new LineGeometry() { StartPoint = new Point(sx, sy), EndPoint = new Point(ex, ey) });
            geometryCollection.Add(new LineGeometry() { StartPoint = new Point(ex, ey), EndPoint = new Point(wx, wy) });
            geometryCollection.Add(new LineGeometry() { StartPoint = new Point(wx, wy), EndPoint = new Point(sx, sy) });
        }
        /// <summary>
        /// Circle of the given radius; RenderArrow passes half the cap length.
        /// </summary>
        private void RenderEllipse(GeometryCollection geometryCollection, double cx, double cy, double radius)
        {
            geometryCollection.Add(new EllipseGeometry() { RadiusX = radius, RadiusY = radius, Center = new Point(cx, cy) });
        }
        /// <summary>
        /// Diamond whose vertices lie one step from the centre along the line (c ± d) and across it
        /// (c ± n), giving a width of capLength both ways.
        /// </summary>
        private void RenderDiamond(GeometryCollection geometryCollection, double cx, double cy, double dx, double dy)
        {
            double nx = -dy;
            double ny = dx;
            Point n = new Point(cx - dx, cy - dy);
            Point s = new Point(cx - nx, cy - ny);
            Point e = new Point(cx + dx, cy + dy);
            Point w = new Point(cx + nx, cy + ny);
            geometryCollection.Add(new LineGeometry() { StartPoint = n, EndPoint = s });
            geometryCollection.Add(new LineGeometry() { StartPoint = s, EndPoint = e });
            geometryCollection.Add(new LineGeometry() { StartPoint = e, EndPoint = w });
            geometryCollection.Add(new LineGeometry() { StartPoint = w, EndPoint = n });
        }
        /// <summary>
        /// Single bar across the line through the centre, from c - n to c + n, so its length equals
        /// capLength.
        /// </summary>
        private void RenderTee(GeometryCollection geometryCollection, double cx, double cy, double dx, double dy)
        {
            double nx = -dy;
            double ny = dx;
            Point s = new Point(cx - nx, cy - ny);
            Point e = new Point(cx + nx, cy + ny);
            geometryCollection.Add(new LineGeometry() { StartPoint = s, EndPoint = e });
        }
        /// <summary>
        /// Square outline with corners at c ± d ± n, so each side is two steps (capLength) long and
        /// the sides run parallel and perpendicular to the line.
        /// </summary>
        private void RenderSquare(GeometryCollection geometryCollection, double cx, double cy, double dx, double dy)
        {
            double nx = -dy;
            double ny = dx;
            Point n = new Point(cx - dx - nx, cy - dy - ny);
            Point e = new Point(cx + dx - nx, cy + dy - ny);
            Point s = new Point(cx + dx + nx, cy + dy + ny);
            Point w = new Point(cx - dx + nx, cy - dy + ny);
            geometryCollection.Add(new LineGeometry() { StartPoint = n, EndPoint = e });
            geometryCollection.Add(new LineGeometry() { StartPoint = e, EndPoint = s });
            geometryCollection.Add(new LineGeometry() { StartPoint = s, EndPoint = w });
            geometryCollection.Add(new LineGeometry() { StartPoint = w, EndPoint = n });
        }
        /// <summary>
        /// The two diagonals of the same square RenderSquare draws, forming an X.
        /// </summary>
        private void RenderCross(GeometryCollection geometryCollection, double cx, double cy, double dx, double dy)
        {
            double nx = -dy;
            double ny = dx;
            Point n = new Point(cx - dx - nx, cy - dy - ny);
            Point e = new Point(cx + dx - nx, cy + dy - ny);
            Point s = new Point(cx + dx + nx, cy + dy + ny);
            Point w = new Point(cx - dx + nx, cy - dy + ny);
            geometryCollection.Add(new LineGeometry() { StartPoint = n, EndPoint = s });
            geometryCollection.Add(new LineGeometry() { StartPoint = e, EndPoint = w });
        }

        /// <summary>
        /// The live-control threshold rises with node count, so large charts keep fewer live
        /// controls. For example, 750 nodes gives 40, 2500 gives 100, and 50 or fewer gives 1.
        /// </summary>
        private void CalculateMinArea()
        {
            int count = this.OrgChart.TotalNodesCount;
            if (count > 2000)
            {
                this.MinArea = 100;
                return;
            }
            if (count > 1000)
            {
                this.MinArea = 80;
                return;
            }
            if (count > 500)
            {
                this.MinArea = 40;
                return;
            }
            if (count > 50)
            {
                this.MinArea = 20;
                return;
            }
            this.MinArea = 1;
        }
        /// <summary>
        /// Returns four points: parent anchor, parent mid, child mid, child anchor. Together they
        /// form an elbow with both mid points on one shared line. Anchors are at the centres of the
        /// facing edges for the flow direction. The shared line lies half the buffer beyond the
        /// parent edge, times scale. Example for Below: parent bottom at y 100, buffer height 40,
        /// scale 0.5 gives a mid-line at y 110. Unmatched directions use the Left layout.
        /// </summary>
        private List<Point> GetLinePoints(
            Rect parentNodeBounds,
            Rect nodeBounds,
            double scale,
            Size actualBuffer)
        {
            List<Point> points = new List<Point>();
            Point parentAnchor;
            Point parentMidPoint;
            Point childMidPoint;
            Point childAnchor;
            switch (this.OrgChart.NodeFlowDirection)
            {
                case NodeFlowDirection.Above:
                    parentAnchor = new Point(parentNodeBounds.X + parentNodeBounds.Width / 2.0, parentNodeBounds.Top);
                    childAnchor = new Point(nodeBounds.X + nodeBounds.Width / 2.0, nodeBounds.Bottom);
                    double bufferF = actualBuffer.Height / 2;
                    double yF = parentAnchor.Y - scale * bufferF;
                    parentMidPoint = new Point(parentAnchor.X, yF);
                    childMidPoint = new Point(childAnchor.X, parentMidPoint.Y);
                    break;
                case NodeFlowDirection.Right:
                    parentAnchor = new Point(parentNodeBounds.Right, parentNodeBounds.Y + parentNodeBounds.Height / 2.0);
                    childAnchor = new Point(nodeBounds.X, nodeBounds.Y + nodeBounds.Height / 2.0);
                    double buffer = actualBuffer.Width / 2;
                    var x = parentAnchor.X + scale * buffer;
                    parentMidPoint = new Point(x, parentAnchor.Y);
                    childMidPoint = new Point(x, childAnchor.Y);
                    break;
                case NodeFlowDirection.Below:
                    parentAnchor = new Point(parentNodeBounds.X + parentNodeBounds.Width / 2.0, parentNodeBounds.Bottom);
                    childAnchor = new Point(nodeBounds.X + nodeBounds.Width / 2.0, nodeBounds.Y);
                    double actualBuffer2 = actualBuffer.Height / 2;
                    double y = parentAnchor.Y + scale * actualBuffer2;
                    parentMidPoint = new Point(parentAnchor.X, y);
                    childMidPoint = new Point(childAnchor.X, parentMidPoint.Y);
                    break;
                case NodeFlowDirection.Left:
                default:
                    parentAnchor = new Point(parentNodeBounds.Left, parentNodeBounds.Y + parentNodeBounds.Height / 2.0);
                    childAnchor = new Point(nodeBounds.Right, nodeBounds.Y + nodeBounds.Height / 2.0);
                    double actualBufferF = actualBuffer.Width / 2;
                    double xF = parentAnchor.X - scale * actualBufferF;
                    parentMidPoint = new Point(xF, parentAnchor.Y);
                    childMidPoint = new Point(xF, childAnchor.Y);
                    break;
            }
            points.Add(parentAnchor);
            points.Add(parentMidPoint);
            points.Add(childMidPoint);
            points.Add(childAnchor);
            return points;
        }
        /// <summary>
        /// Draws the element onto the pass's bitmap; callers arrange the element first so it
        /// renders at the intended position and size.
        /// </summary>
        private void BitmapRender(FrameworkElement element, RenderContext context)
        {
            context.Bitmap.Render(element);
        }
    }
    /// <summary>
    /// Per-pass state shared by Render or RenderThumbnail with RenderElement, ConnectToParent and
    /// RenderArrow: viewport and window rectangles, zoom scale, preview flag, the target bitmap,
    /// the connector clipper and the collected connector geometry.
    /// </summary>
    internal class RenderContext
    {
        public Rect ViewportRect { get; set; }
        public Rect WindowRect { get; set; }
        public double Scale { get; set; }
        public bool IsPreview { get; set; }

        public RenderTargetBitmap Bitmap { get; set; }

        public Clipper Clipper { get; set; }

        public GeometryCollection Arrows { get; set; }
    }
}
