/*
 * Shows a PDF from Bytes as a list of pages on the left and the selected page, rendered to a
 * bitmap, on the right. Bind builds the split layout, loads the document, adds one list item per
 * page and selects the first item, which through the selection handler calls SelectPage.
 * SelectPage disposes the previous bitmap, renders the chosen page and invalidates the viewer
 * panel. The panel's Paint handler scales that bitmap to fit with a margin, keeping its aspect
 * ratio, and centres it. Resizing the panel repaints it so the fit is recomputed, while percentage
 * resizing is not supported.
 */
using System;
using System.Collections.Generic;

using System.IO;

using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;

using TallComponents.PDF.Rasterizer;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    ///   This class provides support for PDF files in the embedded browser.
    /// </summary>
    public class PdfFileRasterizer: FileRasterizer
    {
        /// <summary>
        /// Resolution passed to DrawPdfPage for every page render.
        /// </summary>
        const int DPI = 150; // normal

        // Fields
        private Infragistics.Win.UltraWinListView.UltraListView pagesListBox;
        private DBLayoutPanel viewerPanel;
        /// <summary>
        /// Loaded in Bind and read by the selection handler and SelectPage, both of which return
        /// without rendering while it is null.
        /// </summary>
        private TallComponents.PDF.Rasterizer.Document pdfDocument;
        /// <summary>
        /// Rendered bitmap of the selected page, which Paint draws and SelectPage disposes and
        /// replaces on each selection.
        /// </summary>
        private System.Drawing.Bitmap bitmap;
        /// <summary>
        /// A single settings instance reused for every page render.
        /// </summary>
        private TallComponents.PDF.Rasterizer.Configuration.RenderSettings renderSettings = new TallComponents.PDF.Rasterizer.Configuration.RenderSettings();


        public PdfFileRasterizer()
            : base()
        {
        }

        public override bool CanResize
        {
            get { return false; }
        }

        public override void ResizeContent(decimal widthPercentage, decimal heightPercentage)
        {
        }

        protected override void Bind()
        {
            try
            {
                this.SuspendLayout();

                // Removes the controls of any earlier Bind so a second call rebuilds the layout
                // instead of adding a second split container.
                this.Controls.Clear();

                // Ordinary Infragistics.Win.UltraTree does not display more than 1000 child nodes.
                // UltraTreeHierarchical does neither.
                // UltraListView does.

                // Make a split screen between the pages list and the document viewer.
                System.Windows.Forms.SplitContainer splitContainer1 = new System.Windows.Forms.SplitContainer();
                splitContainer1.Dock = DockStyle.Fill;
                // The page list keeps its 110 pixel width when the control resizes, and the viewer
                // takes all the extra space.
                splitContainer1.FixedPanel = FixedPanel.Panel1;
                splitContainer1.SplitterDistance = 110;
                splitContainer1.TabStop = false;
                this.Controls.Add(splitContainer1);

                this.pagesListBox = new Infragistics.Win.UltraWinListView.UltraListView();
                this.pagesListBox.View = UltraListViewStyle.List;
                this.pagesListBox.ViewSettingsList.MultiColumn = false;
                this.pagesListBox.ViewSettingsList.ImageSize = Size.Empty;
                this.pagesListBox.Dock = DockStyle.Fill;
                this.pagesListBox.TabIndex = 0;
                // The handler is attached before items are added, so the selection of the first
                // item below already renders page 1.
                this.pagesListBox.ItemSelectionChanged += new ItemSelectionChangedEventHandler(pagesListBox_ItemSelectionChanged);
                splitContainer1.Panel1.Controls.Add(this.pagesListBox);

                this.viewerPanel = new DBLayoutPanel();
                this.viewerPanel.BorderStyle = BorderStyle.Fixed3D;
                this.viewerPanel.Dock = DockStyle.Fill;
                this.viewerPanel.TabIndex = 1;
                this.viewerPanel.Paint += new PaintEventHandler(viewerPanel_Paint);
                this.viewerPanel.Resize += new EventHandler(viewerPanel_Resize);
                splitContainer1.Panel2.Controls.Add(this.viewerPanel);

                this.pdfDocument = new TallComponents.PDF.Rasterizer.Document(new System.IO.MemoryStream(Bytes));

                for (int pageIndex = 0; pageIndex < this.pdfDocument.Pages.Count; pageIndex++)
                {
                    // Labels are 1-based while item indexes stay 0-based and match page indexes,
                    // so the item labelled Page 3 has index 2 and renders page index 2.
                    string pageText = string.Format("Page {0}", (pageIndex + 1));
                    Infragistics.Win.UltraWinListView.UltraListViewItem item = this.pagesListBox.Items.Add(pageText, pageText);

                    ((UltraListViewItemBase)item).Appearance.TextTrimming = Infragistics.Win.TextTrimming.None;
                    ((UltraListViewItemBase)item).Appearance.TextHAlign = Infragistics.Win.HAlign.Left;
                }

                // A document with no pages gets no selection, so no bitmap is made and the viewer
                // shows only white.
                if (this.pagesListBox.Items.Count > 0)
                {
                     this.pagesListBox.SelectedItems.Add(this.pagesListBox.Items[0], true);
                     pagesListBox.Focus();
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        private void pagesListBox_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            try
            {
                // The index of the last selected item is checked against the page count before any
                // page is rendered.
                var pageIndex = e.SelectedItems.Last.Index;
                if (pageIndex >= 0)
                {
                    if (this.pdfDocument != null)
                    {
                        if (pageIndex < this.pdfDocument.Pages.Count)
                        {
                            this.SelectPage(pageIndex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void SelectPage(int index)
        {
            try
            {
                if (this.pdfDocument == null)
                {
                    return;
                }

                try
                {
                    // The finally block restores the arrow cursor even when rendering throws.
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    // Dispose of the last page's PictureBox Image, which should be the current Bitmap.
                    // This prevents a GDI+ error with Bitmaps being locked by other objects.
                    if (this.bitmap != null)
                    {
                        this.bitmap.Dispose();
                        this.bitmap = null;
                    }

                    // If DrawPdfPage throws, bitmap stays null after the earlier dispose, and
                    // Paint shows a blank white panel.
                    this.bitmap = UtilityBase.Current.DrawPdfPage(this.pdfDocument, this.renderSettings, PdfFileRasterizer.DPI, index);

                    // Invalidate triggers viewerPanel_Paint, which draws the new bitmap.
                    this.viewerPanel.Invalidate();
                }
                finally
                {
                    this.Cursor = System.Windows.Forms.Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void viewerPanel_Paint(object sender, PaintEventArgs e)
        {
            // Clear panel to white.
            e.Graphics.Clear(Color.White);

            if (this.bitmap != null)
            {
                // Width-to-height ratio of the page, for example 1275/1650 ≈ 0.773 for a portrait
                // page.
                float scale = (float) this.bitmap.Width / this.bitmap.Height;

                float w, h;
                // Picks the dimension that limits the fit and leaves a 30 pixel margin on it: a
                // 1275x1650 page in a 600x500 panel gives 0.773*500 ≈ 386, which is not over 600,
                // so h = 470 and w ≈ 363.
                if (scale * this.viewerPanel.Height > this.viewerPanel.Width)
                {
                    w = (float)(this.viewerPanel.Width - 30);
                    h = w / scale;
                }
                else
                {
                    h = (float)(this.viewerPanel.Height - 30);
                    w = h * scale;
                }

                // center
                var x = (this.viewerPanel.Width - w) / 2;
                var y = (this.viewerPanel.Height - h) / 2;

                // Bicubic interpolation smooths the scaling of the rendered bitmap to the panel
                // size.
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bicubic;

                // Invalidation on paint will cause re-paint.
                e.Graphics.DrawImage(this.bitmap, x, y, w, h);
                // A gray border outlines the scaled page on the white background.
                e.Graphics.DrawRectangle(new System.Drawing.Pen(Color.Gray), x, y, w, h);
            }
        }

        private void viewerPanel_Resize(object sender, EventArgs e)
        {
            // The fitted size and position depend on the panel size, so any resize must repaint.
            this.viewerPanel.Invalidate();
        }
    }
}
