/*
 * Draws one entry of a design list as a rounded, gradient-filled tile with an image, a title, a
 * subtitle and a close glyph in its top-right corner, and turns mouse input into select and delete
 * requests. The mouse enter, leave and move handlers keep the hover and hoverDelete flags current
 * and invalidate the control, so OnPaint redraws from those flags plus selected. A click first
 * raises DeleteItem when the pointer is over the close glyph, then marks the tile selected, which
 * raises ItemSelected. The item passed to the constructor supplies all drawn content.
 */
using Draritix.Windows.Forms.Properties;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Draritix.Windows.Forms
{
    internal class CustomDesignListItem : Control
    {
        internal const int ITEM_HEIGHT = 60;
        /// <summary>
        /// Assigned 9 in the constructor, which a readonly field allows, so each corner is a
        /// quarter arc inside an 18 by 18 box.
        /// </summary>
        private readonly int ROUNDED_CORNER_RADIUS = 0;

        /// <summary>
        /// True while the pointer is anywhere over the tile; it picks the hover gradient unless the
        /// tile is selected.
        /// </summary>
        private bool hover = false;
        private DesignListItem item;
        private bool selected = false;
        /// <summary>
        /// True while the pointer is inside the 26 by 26 close area at the top right; it picks the
        /// close image and makes a click raise DeleteItem.
        /// </summary>
        private bool hoverDelete = false;

        internal event EventHandler ItemSelected;

        internal event DeleteItemEventHandler DeleteItem;

        public CustomDesignListItem(DesignListItem item)
        {
            ROUNDED_CORNER_RADIUS = 9;

            // Together these styles make the control paint only in OnPaint, into a double buffer,
            // so the invalidations caused by mouse movement do not flicker.
            SetStyle(ControlStyles.AllPaintingInWmPaint, 1 == 1);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, 1 == 1);
            SetStyle(ControlStyles.UserPaint, 1 == 1);

            // OnPaint reads item without a null check, so the item must be non-null whenever the
            // tile paints.
            this.item = item;
        }

        public DesignListItem Item
        {
            get
            {
                return item;
            }
            set
            {
                this.item = value;
                Invalidate();
            }
        }

        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                this.selected = value;
                Invalidate();

                // ItemSelected is raised on every assignment of true, even when the tile is
                // already selected; assigning false only repaints.
                if (selected)
                {
                    if (ItemSelected != null)
                    {
                        ItemSelected(this, EventArgs.Empty);
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            Boolean hoverDeleteOld = hoverDelete;

            // The hit area is the top-right 26 by 26 pixels, the same square where OnPaint draws
            // the close image; on a 300-wide tile that is x 275 to 299 and y 0 to 25.
            if (e.X > Size.Width - 26 && e.Y < 26)
            {
                hoverDelete = true;
            }
            else
            {
                hoverDelete = false;
            }

            // Repainting only when the flag flips avoids a redraw on every mouse move.
            if (hoverDeleteOld != hoverDelete)
            {
                Invalidate();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            hover = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            hover = false;
            // Clearing hoverDelete here keeps the close image from staying highlighted after the
            // pointer leaves through the close area.
            hoverDelete = false;
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // The delete request goes out before selection, so DeleteItem handlers run before
            // ItemSelected is raised; the tile is selected afterwards in either case.
            if (hoverDelete)
            {
                if (DeleteItem != null)
                {
                    Boolean deleted = DeleteItem(this, new DeleteItemEventArgs(item));
                }
            }

            Selected = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;

                // One pixel is taken off the width and height so the border stroke along the right
                // and bottom edges stays inside the client area.
                Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);

                Image closeImage;
                if (hoverDelete)
                {
                    closeImage = Resources.x_hover;
                }
                else
                {
                    closeImage = Resources.NormalBitmap;
                }

                using (GraphicsPath borderPath = GetRoundedCornersGraphicsPath(rect, ROUNDED_CORNER_RADIUS))
                {
                    Color topColor;
                    Color bottomColor;
                    // Selection takes precedence over hover, so a selected tile keeps its gray
                    // gradient while hovered; an idle tile is plain white because both gradient
                    // colors are equal.
                    if (selected)
                    {
                        topColor = Color.FromArgb(200, 200, 200);
                        bottomColor = Color.FromArgb(150, 150, 150);
                    }
                    else if (hover)
                    {
                        topColor = Color.White;
                        bottomColor = Color.FromArgb(185, 185, 185);
                    }
                    else
                    {
                        topColor = bottomColor = Color.White;
                    }

                    using (LinearGradientBrush gradientBrush = new LinearGradientBrush(rect, topColor, bottomColor, LinearGradientMode.ForwardDiagonal))
                    {
                        g.FillPath(gradientBrush, borderPath);

                        g.DrawImage(closeImage, Width - 26, 0, closeImage.Width, closeImage.Height);

                        Int32 textMargin = 0;
                        // Images at least 36 pixels wide are scaled to 36 by 36 at the left edge
                        // and centered vertically (y = 12 on a 60-high tile). Narrower images are
                        // drawn at natural size at x = (Height - image height) / 2 and y = 0, and
                        // textMargin becomes their width.
                        if (item.Image != null)
                        {
                            if (item.Image.Width >= 36 * 1)
                            {
                                g.DrawImage(item.Image, 0, (Height - (36 * 1)) / 2, 36 * 1, 36 * 1);

                                textMargin = 36 * 1;
                            }
                            else
                            {
                                g.DrawImageUnscaled(item.Image, (Height - item.Image.Height) / 2, 0);
                                textMargin = item.Image.Width;
                            }
                        }

                        using (SolidBrush borderBrush = new SolidBrush(Color.FromArgb(120, 120, 120)))
                        {
                            using (SolidBrush textBrush = new SolidBrush(Color.Black))
                            {
                                using (SolidBrush subTextBrush = new SolidBrush(Color.FromArgb(50, 50, 50)))
                                {
                                    using (Pen borderPen = new Pen(borderBrush))
                                    {
                                        g.DrawPath(borderPen, borderPath);

                                        if (!string.IsNullOrEmpty(item.Text))
                                        {
                                            // Text starts 4 pixels past the image area, with the
                                            // title at y 6 and the subtitle at y 28; a 36-pixel
                                            // image puts both at x 40.
                                            g.DrawString(item.Text, new Font(SystemFonts.MessageBoxFont.Name, 10), textBrush, textMargin + 4, 6);
                                        }

                                        if (!string.IsNullOrEmpty(item.SubText))
                                        {
                                            g.DrawString(item.SubText, new Font(SystemFonts.MessageBoxFont.Name, 9), subTextBrush, textMargin + 4, 28);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the outline from the top edge, alternating straight edges with quarter arcs for
        /// the top-right, bottom-right, bottom-left and top-left corners. GraphicsPath joins each
        /// segment to the end of the previous one, and CloseFigure links the last arc back to the
        /// start. The caller disposes the returned path.
        /// </summary>
        private GraphicsPath GetRoundedCornersGraphicsPath(Rectangle rect, float radius)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddLine(rect.X + radius, rect.Y, rect.X + rect.Width - radius * 2, rect.Y);
            graphicsPath.AddArc(rect.X + rect.Width - radius * 2, rect.Y, radius * 2, radius * 2, 270, 90);
            graphicsPath.AddLine(rect.X + rect.Width, rect.Y + radius, rect.X + rect.Width, rect.Y + rect.Height - radius * 2);
            graphicsPath.AddArc(rect.X + rect.Width - radius * 2, rect.Y + rect.Height - radius * 2, radius * 2, radius * 2, 0, 90);
            graphicsPath.AddLine(rect.X + rect.Width - radius * 2, rect.Y + rect.Height, rect.X + radius, rect.Y + rect.Height);
            graphicsPath.AddArc(rect.X, rect.Y + rect.Height - radius * 2, radius * 2, radius * 2, 90, 90);
            graphicsPath.AddLine(rect.X, rect.Y + rect.Height - radius * 2, rect.X, rect.Y + radius);
            graphicsPath.AddArc(rect.X, rect.Y, radius * 2, radius * 2, 180, 90);
            graphicsPath.CloseFigure();

            return graphicsPath;
        }
    }
}
