/*
 * Draws one row of a design list as an owner-painted control and turns mouse input into selection
 * and delete requests. Mouse enter, leave and move update the hover and delete-hover flags, and
 * each change calls Invalidate so that OnPaint redraws from those flags plus selected. OnPaint
 * fills a rounded path from CreateRoundedPath with a gradient chosen by state, then draws the
 * delete glyph, the item's image, the border and two text lines. A click raises DeleteItem first,
 * then assigns Selected, whose setter repaints and may raise SelectedChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Draritix.Windows.Forms
{
    internal class DesignListItemControl : Control
    {
        internal const int ItemHeight = 60;

        /// <summary>
        /// Set by OnMouseEnter and OnMouseLeave; OnPaint only uses it when the row is not selected,
        /// because selection colors take precedence.
        /// </summary>
        private bool hover;

        private DesignListItem item;

        private bool selected;

        /// <summary>
        /// Whether the pointer is over the delete glyph zone measured from the right edge;
        /// OnMouseMove recomputes it, OnMouseLeave resets it, and OnClick and OnPaint read it.
        /// </summary>
        private bool deleteHover;

        private int cornerRadius;

        /// <summary>
        /// Sets the resize-redraw, double-buffering and user-paint styles, then stores the item
        /// without a null check, although OnPaint reads the item's members directly.
        /// </summary>
        public DesignListItemControl(DesignListItem item)
        {
            cornerRadius = PRB.A(924);
            SetStyle(ControlStyles.ResizeRedraw, PRB.A(932) != 0);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, PRB.A(940) != 0);
            SetStyle(ControlStyles.UserPaint, PRB.A(948) != 0);
            this.item = item;
        }

        internal event EventHandler SelectedChanged;

        /// <summary>
        /// Raised from OnClick with the current item, before Selected is assigned.
        /// </summary>
        internal event DeleteItemEventHandler DeleteItem;

        public DesignListItem Item
        {
            get
            {
                return item;
            }
            // A new item only triggers a repaint; hover and selection state carry over, and the
            // item must be non-null by the next paint.
            set
            {
                item = value;
                Invalidate();
            }
        }

        public bool Selected
        {
            get
            {
                return selected;
            }
            // Stores the value and invalidates on every assignment without comparing it to the old
            // value, so setting the same value again still repaints and goes through the event
            // test below.
            set
            {
                selected = value;
                Invalidate();
                if ((!selected ? PRB.A(612) : ((object)SelectedChanged == (object)VRB.A ? 1 : 0)) == 0)
                    SelectedChanged(this,
                            EventArgs.Empty);
            }
        }

        /// <summary>
        /// The zone test uses the pointer's offset from Size.Width together with its Y position, so
        /// the zone follows the control's width after a resize.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            bool isDeleteHover = deleteHover;
            if ((e.X <= Size.Width - PRB.A(616)
                    ? PRB.A(628)
                    : ((e.Y < PRB.A(620) ? 1 : 0) == PRB.A(624) ? 1 : 0)) == 0)
                deleteHover = PRB.A(632) != 0;
            else
                deleteHover = PRB.A(636) != 0;
            // Repaints only when the flag flips, so ordinary movement inside or outside the zone
            // causes no redraw.
            if (isDeleteHover != deleteHover)
                Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            hover = PRB.A(640) != 0;
            Invalidate();
        }

        /// <summary>
        /// Clears deleteHover as well as hover, because OnMouseMove stops firing once the pointer
        /// has left and the glyph would otherwise stay highlighted.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hover = PRB.A(644) != 0;
            deleteHover = PRB.A(648) != 0;
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if ((deleteHover ? 1 : 0) != PRB.A(652)
                && (object)DeleteItem != (object)TSB.A)
                DeleteItem(this,
                           new DeleteItemEventArgs(item));
            // Runs on every click, after any DeleteItem handlers have returned, whether or not the
            // click hit the delete zone.
            Selected = PRB.A(656) != 0;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            {
                graphics.SmoothingMode = (SmoothingMode)PRB.A(660);
                // Built from the current Width and Height on each paint, so the path tracks
                // resizing.
                Rectangle rect = new Rectangle(PRB.A(664), PRB.A(668), Width - PRB.A(672), Height - PRB.A(676));
                Bitmap image;
                if ((deleteHover ? 1 : 0) != PRB.A(680))
                    image = DesignListResources.x_hover;
                else
                    image = DesignListResources.x;

                using (GraphicsPath graphicsPath = CreateRoundedPath(rect, (float)cornerRadius))
                {
                    Color colorA;
                    Color colorB;
                    // Selection wins over hover: a selected row uses its own color pair, a hovered
                    // row blends white into a second color, and an idle row gets white at both
                    // ends, so its gradient is a plain white fill.
                    if ((selected ? 1 : 0) != PRB.A(684))
                    {
                        colorA = Color.FromArgb(PRB.A(688), PRB.A(692), PRB.A(696));
                        colorB = Color.FromArgb(PRB.A(700), PRB.A(704), PRB.A(708));
                    }
                    else if ((hover ? 1 : 0) != PRB.A(712))
                    {
                        colorA = Color.White;
                        colorB = Color.FromArgb(PRB.A(716), PRB.A(720), PRB.A(724));
                    }
                    else
                        colorA = colorB = Color.White;

                    using (LinearGradientBrush brush =
                            new LinearGradientBrush(rect,
                                                          colorA,
                                                          colorB,
                                                          (LinearGradientMode)PRB.A(728)))
                    {
                        graphics.FillPath(brush,
                                                graphicsPath);
                        // The glyph's X is counted back from Width and the glyph is drawn at its
                        // own pixel size, so it stays pinned to the right edge.
                        graphics.DrawImage(image,
                                                 Width - PRB.A(732),
                                                 PRB.A(736),
                                                 image.Width,
                                                 image.Height);
                        // Start position for the text; it is replaced by a fixed value for wide
                        // images or by the image width for narrow ones, and a further constant is
                        // added when the strings are drawn.
                        int textOffset = PRB.A(740);
                        if (item.Image != null)
                        {
                            // Images at least as wide as the threshold are scaled into a
                            // fixed-size box whose Y comes from Height; narrower ones are drawn at
                            // their natural size.
                            if (item.Image.Width >= PRB.A(744))
                            {
                                graphics.DrawImage(item.Image,
                                                         PRB.A(748),
                                                         (Height - PRB.A(752))/PRB.A(756),
                                                         PRB.A(760),
                                                         PRB.A(764));
                                textOffset = PRB.A(768);
                            }
                            else
                            {
                                graphics.DrawImageUnscaled(item.Image,
                                                                 (Height -
                                                                 item.Image.Height)/PRB.A(772),
                                                                 PRB.A(776));
                                textOffset = item.Image.Width;
                            }
                        }

                        using (SolidBrush borderBrush =
                                new SolidBrush(Color.FromArgb(PRB.A(780), PRB.A(784), PRB.A(788))))
                        {
                            using (SolidBrush textBrush = new SolidBrush(Color.Black))
                            {
                                using (SolidBrush subTextBrush =
                                        new SolidBrush(Color.FromArgb(PRB.A(792),
                                                                            PRB.A(796),
                                                                            PRB.A(800))))
                                {
                                    using (Pen pen = new Pen(borderBrush))
                                    {
                                        // The outline is stroked over the fill and before the
                                        // text, so the border never covers the text.
                                        graphics.DrawPath(pen,
                                                                graphicsPath);
                                        // Each string is drawn only when non-empty; both use the
                                        // same font family, and the subtext has its own size,
                                        // color and vertical position.
                                        if (!string.IsNullOrEmpty(item.Text))
                                            graphics.DrawString(item.Text,
                                                                      new Font(PackedStrings.Get(253),
                                                                                            PRB.du(804)),
                                                                      textBrush,
                                                                      textOffset + PRB.A(808),
                                                                      PRB.du(812));
                                        if (!string.IsNullOrEmpty(item.SubText))
                                            graphics.DrawString(item.SubText,
                                                                      new Font(PackedStrings.Get(253),
                                                                                            PRB.du(816)),
                                                                      subTextBrush,
                                                                      textOffset + PRB.A(820),
                                                                      PRB.du(824));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Traces a closed outline clockwise: top edge, top-right arc, right edge, bottom-right
        /// arc, bottom edge, bottom-left arc, left edge, top-left arc. The caller owns the returned
        /// path and must dispose it.
        /// </summary>
        private GraphicsPath CreateRoundedPath(Rectangle bounds, float radius)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            // Straight edges start one radius in from each corner; for bounds (0,0,100,60) and
            // radius 8, the top line begins at x 8 and the right line at y 8.
            graphicsPath.AddLine(
                bounds.X + radius,
                bounds.Y,
                bounds.X + bounds.Width - radius*PRB.du(828),
                bounds.Y);
            graphicsPath.AddArc(
                bounds.X + bounds.Width - radius*PRB.du(832),
                bounds.Y,
                radius*PRB.du(836),
                radius*PRB.du(840),
                PRB.du(844),
                PRB.du(848));
            graphicsPath.AddLine(
                bounds.X + bounds.Width,
                bounds.Y + radius,
                bounds.X + bounds.Width,
                bounds.Y + bounds.Height - radius*PRB.du(852));
            graphicsPath.AddArc(
                bounds.X + bounds.Width - radius*PRB.du(856),
                bounds.Y + bounds.Height - radius*PRB.du(860),
                radius*PRB.du(864),
                radius*PRB.du(868),
                PRB.du(872),
                PRB.du(876));
            graphicsPath.AddLine(
                bounds.X + bounds.Width - radius*PRB.du(880),
                bounds.Y + bounds.Height,
                bounds.X + radius,
                bounds.Y + bounds.Height);
            graphicsPath.AddArc(
                bounds.X,
                bounds.Y + bounds.Height - radius*PRB.du(884),
                radius*PRB.du(888),
                radius*PRB.du(892),
                PRB.du(896),
                PRB.du(900));
            graphicsPath.AddLine(
                bounds.X,
                bounds.Y + bounds.Height - radius*PRB.du(904),
                bounds.X,
                bounds.Y + radius);
            graphicsPath.AddArc(
                bounds.X,
                bounds.Y,
                radius*PRB.du(908),
                radius*PRB.du(912),
                PRB.du(916),
                PRB.du(920));
            // Joins the last arc back to the start of the top edge, so that FillPath and DrawPath
            // see one closed shape.
            graphicsPath.CloseFigure();
            return graphicsPath;
        }
    }
}
