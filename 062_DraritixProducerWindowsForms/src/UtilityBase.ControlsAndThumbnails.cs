/*
 * Helpers for a desktop UI that mixes WinForms and WPF, and for building file thumbnails. The two
 * FindParentOrSelf overloads walk up a control tree. At its root they cross the host boundary
 * (WindowsFormsHost or ElementHost) by calling each other, so one search can climb through nested
 * WinForms and WPF layers. Other members add tool strip separators, build icon-prefixed labels and
 * send a window message to buttons. Thumbnail creation picks a path by MIME type, either
 * rasterizing the first PDF page or decoding an image, then shrinks it to sizes taken from
 * application settings and returns PNG bytes, while all-page PDF rendering first registers the
 * rasterizer license behind a flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Forms;

using System.Windows.Forms.Integration;
using Draritix.SqlStudio.Core;
using System.Diagnostics;
using System.IO;
using Draritix.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;
using Size = System.Drawing.Size;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Utilities for tricky user interface or model specific.
    /// </summary>
    public abstract partial class UtilityBase : IApplicationService
    {
        /// <summary>
        /// Maps WinForms control tree to the WPF controls tree.
        /// </summary>
        public T FindParentOrSelf<T>(Control ctl2)
        {
            // Walks from the given control up its Parent chain; the first control assignable to T
            // wins, so the start control itself counts.
            for (Control ctl = ctl2; ctl != null; ctl = ctl.Parent)
            {
                if (ctl is T)
                {
                    return (T)(object)ctl;
                }

                // At the top of the WinForms tree, a Form root ends the search: the loop then sees
                // null and returns null at the end. Any other root is treated as sitting inside a
                // WPF WindowsFormsHost.
                if (ctl.Parent == null)
                {
                    var form = ctl as Form;

                    if (form == null)
                    {
                        try
                        {
                            // The WinForms integration assembly is searched by name for a nested
                            // type. Its non-public instance property DataGridViewHost is then read
                            // from the root control by reflection to reach the hosting
                            // WindowsFormsHost.
                            var assemblyPinkTie = typeof(WindowsFormsHost).Assembly;

                            var propertyPinkTie = assemblyPinkTie.GetType(
                                                                  "System.Windows.Forms.DataGridView" +
                                                                  "+DataGridViewPinkTie");

                            var y =
                                propertyPinkTie.InvokeMember(
                                    "DataGridViewHost"
                                    , System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.NonPublic |
                                      System.Reflection.BindingFlags.Instance
                                    , null
                                    , ctl
                                    , new object[] { });

                            // If the property value is not a WindowsFormsHost, wfh is null and the
                            // WPF overload returns null at once because its loop never runs.
                            WindowsFormsHost wfh = y as WindowsFormsHost;

                            // wfh is statically a WindowsFormsHost, so this resolves to the
                            // DependencyObject overload, which continues the climb through the WPF
                            // visual tree and may cross back into WinForms.
                            var parentesque = FindParentOrSelf<T>(wfh);

                            return parentesque;
                        }
                        catch (Exception ex) {
                            // Any failure in the reflection lookup, such as a type or property not
                            // being found, ends the search with null instead of propagating.
                            return (T)(object)null; }
                    }
                }
            }

            // The cast goes through object because T is unconstrained; returning null this way
            // needs T to be a reference type, since unboxing null to a value type throws.
            return (T)(object)null;
        }

        /// <summary>
        /// Maps WPF control tree to the WinForms controls tree.
        /// </summary>
        public T FindParentOrSelf<T>(System.Windows.DependencyObject ctl2)
        {
            // Climbs the WPF visual tree with VisualTreeHelper.GetParent, testing each element
            // against T, the start element included.
            for (DependencyObject ctl = ctl2; ctl != null; ctl = System.Windows.Media.VisualTreeHelper.GetParent(ctl))
            {
                if (ctl is T)
                {
                    return (T)(object)ctl;
                }

                var ctlParent = VisualTreeHelper.GetParent(ctl);

                if (ctlParent == null)
                {
                    // At the visual root, the element's PresentationSource is cast to HwndSource
                    // and its window handle is mapped to the owning WinForms control. The casts
                    // are direct, so the root must be shown inside an ElementHost or an exception
                    // is thrown.
                    var ps   = PresentationSource.FromDependencyObject(ctl);
                    var hs   = (HwndSource)ps;
                    var ctl3 = System.Windows.Forms.Control.FromChildHandle(hs.Handle);
                    var eh   = (ElementHost)ctl3;

                    // eh is statically an ElementHost, which is a WinForms Control, so this calls
                    // the Control overload and the search continues in the WinForms tree.
                    var parentesque = FindParentOrSelf<T>(eh);
                    return parentesque;
                }
            }

            return (T)(object)null;
        }

        /// <summary>
        /// Appends a ToolStripSeparator only when the strip already has items and the last one is
        /// not a separator. An empty strip therefore gets no leading separator, repeated calls add
        /// at most one, and a null strip is ignored.
        /// </summary>
        public void AddSeperatorIfNeeded(ToolStrip toolStrip)
        {
            // COS2012: Added.

            if (toolStrip != null)
            {
                if (toolStrip.Items.Count > 0)
                {
                    if (toolStrip.Items[toolStrip.Items.Count - 1] as ToolStripSeparator == null)
                    {
                        var ic = toolStrip.Items.Add(new ToolStripSeparator());
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as the ToolStrip overload, applied to a drop-down item's DropDownItems.
        /// </summary>
        public void AddSeperatorIfNeeded(ToolStripDropDownItem toolStripItem)
        {
            // COS2012: Added.
            if (toolStripItem != null)
            {
                if (toolStripItem.DropDownItems.Count > 0)
                {
                    if (toolStripItem.DropDownItems[toolStripItem.DropDownItems.Count - 1] as ToolStripSeparator == null)
                    {
                        var ic = toolStripItem.DropDownItems.Add(new ToolStripSeparator());
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the label in a 20-pixel-high panel with a 20 by 20 icon on its left, chosen by the
        /// prefix type. Enum values the switch does not handle leave image null, so the panel then
        /// holds the label alone.
        /// </summary>
        public Control CreateLabelWithImagePrefix(AdvancedLabel label, LabelPrefixImageType imagePrefix)
        {
            Image image = null;

            switch (imagePrefix)
            {
                case LabelPrefixImageType.PhoneMobile:
                    {
                        image = Resources.phone_mobile;
                        break;
                    }

                case LabelPrefixImageType.PhoneHome:
                    {
                        image = Resources.phone_home;
                        break;
                    }

                case LabelPrefixImageType.PhoneWork:
                    {
                        image = Resources.phone_work;
                        break;
                    }

                case LabelPrefixImageType.PhoneExtension:
                    {
                        image = Resources.phone_extension;
                        break;
                    }

                case LabelPrefixImageType.PhoneFax:
                    {
                        image = Resources.phone_fax;
                        break;
                    }

                case LabelPrefixImageType.PhoneSip:
                    {
                        image = Resources.phone_sip;
                        break;
                    }

                case LabelPrefixImageType.Email:
                    {
                        image = Resources.email;
                        break;
                    }

                case LabelPrefixImageType.Url:
                    {
                        image = Resources.url;
                        break;
                    }
            }

            // The label fills the panel. WinForms lays out docked controls from the end of the
            // Controls collection backwards, so the icon added afterwards claims its left strip
            // first and the label takes what remains.
            label.Dock = DockStyle.Fill;

            var panel =
                new Panel()
                {
                    Height = 20,
                    Margin = new Padding(2)
                };

            panel.Controls.Add(label);

            if (image != null)
            {
                var labelDescription =
                    new PictureBox()
                    {
                        Image = image,
                        Size = new Size(20, 20),
                        Dock = DockStyle.Left
                    };

                panel.Controls.Add(labelDescription);
            }

            return panel;
        }

        public void AddShieldToButton(Button button)
        {
            // A null button fails the assertion and is then skipped by the guard below.
            Trace.Assert(
                button != null
                , "Assumption during persistent settings for window does not hold: Button_Advanced_PowerShell_Execute or Button_Advanced_Schedule_PowerShell_Execute passed.");

            // COS2016: Added.

            if (button != null)
            {
                // FlatStyle.System leaves drawing to the native button control that the following
                // window message goes to; reading button.Handle creates the window handle if it
                // does not exist yet.
                button.FlatStyle = FlatStyle.System;

                var requiringAdministratorSequenceGotTheSame =
                    SendMessage(button.Handle, 0x0000160C, 0, 0xFFFFFFFF);
            }
        }

        /// <summary>
        /// Returns PNG thumbnail bytes, or null when the bytes are null, the extension is null or
        /// empty, or the MIME type matches no case. The extension is only logged, and mimeType must
        /// be non-null once an extension is given because it is lowercased without a check.
        /// </summary>
        public byte[] GetThumbnailFromFile(byte[] fileBytes, string extension, string mimeType)
        {
            // COS2014: Added.
            if (fileBytes != null)
            {
                if (!String.IsNullOrEmpty(extension))
                {
                    Trace.WriteLine($"File thumbnail: Creating for file with size {(int)fileBytes.Length}, mimeType '{mimeType}' and extension '{extension}'.");

                    // Matching ignores case because the MIME type is lowercased first, so
                    // 'Application/PDF' takes the PDF path.
                    switch (mimeType.ToLower())
                    {
                        case "application/pdf":
                            {
                                // Assumption: first page will do for now; we may wish to cycle through the 
                                // other pages.
                                var filePdf = new TallComponents.PDF.Rasterizer.Document(new MemoryStream(fileBytes));

                                using (var streamThumbnailRaw = new MemoryStream())
                                {
                                    // For now, we do not use the supplied presenter backgrounds.
                                    var sizeHeightMin = Int32.Parse(Properties.Settings.Default.ThumbnailPdfHeightMin);
                                    var sizeWidthMin  = Int32.Parse(Properties.Settings.Default.ThumbnailPdfWidthMin);

                                    var renderSettings       = new TallComponents.PDF.Rasterizer.Configuration.RenderSettings();
                                    // Renders page index 0 at 150 dpi. The target size comes from
                                    // string settings parsed with Int32.Parse, so a non-numeric
                                    // setting throws FormatException.
                                    var thumbnailBitmapRaw   = DrawPdfPage(filePdf, renderSettings, 150, 0);
                                    // A flag setting of 0 passes true: ThumbnailSmoothingOff = '0'
                                    // gives true as the third argument and '1' gives false, and
                                    // ThumbnailPaddingOn works the same way for the fourth.
                                    var thumbnailBitmapTiny  =
                                        GetResizedImage(
                                            thumbnailBitmapRaw
                                            , new Size(sizeWidthMin, sizeHeightMin)
                                            , Int32.Parse(Properties.Settings.Default.ThumbnailSmoothingOff) == 0
                                            , Int32.Parse(Properties.Settings.Default.ThumbnailPaddingOn) == 0);

                                    thumbnailBitmapTiny.Save(streamThumbnailRaw, System.Drawing.Imaging.ImageFormat.Png);

                                    return streamThumbnailRaw.ToArray();
                                }
                            }

                        // These types share one path that decodes the raw bytes directly as a GDI+
                        // Bitmap and shrinks it using the 'Other' size settings.
                        case "application/octet-stream":
                        case "application/msword":
                        case "application/vnd.ms-excel":
                        case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
                        case "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet":
                        case "application/vnd.ms-word.document.macroenabled.12":
                        case "application/vnd.ms-excel.sheet.macroenabled.12":
                            {
                                using (var streamThumbnailRaw = new MemoryStream())
                                {
                                    var bitmap = new Bitmap(new MemoryStream(fileBytes));

                                    // For now, we do not use the supplied presenter backgrounds.
                                    var sizeHeightMin = Int32.Parse(Properties.Settings.Default.ThumbnailOtherHeightMin);
                                    var sizeWidthMin  = Int32.Parse(Properties.Settings.Default.ThumbnailOtherWidthMin);

                                    var thumbnailBitmapTiny =
                                        GetResizedImage(
                                            bitmap
                                            , new Size(sizeWidthMin, sizeHeightMin)
                                            , Int32.Parse(Properties.Settings.Default.ThumbnailSmoothingOff) == 0
                                            , Int32.Parse(Properties.Settings.Default.ThumbnailPaddingOn) == 0);

                                    thumbnailBitmapTiny.Save(streamThumbnailRaw, System.Drawing.Imaging.ImageFormat.Png);

                                    return streamThumbnailRaw.ToArray();
                                }
                            }
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the whole file and delegates to the byte-array overload; a missing path returns
        /// null. A missing extension or MIME type is derived from the file name, where
        /// Path.GetExtension keeps the leading dot, so 'report.pdf' gives '.pdf'.
        /// </summary>
        public byte[] GetThumbnailFromFile(string fileName, string extension = null, string mimeType = null)
        {
            // COS2014: Added.

            if (File.Exists(fileName))
            {
                if (String.IsNullOrEmpty(extension))
                {
                    extension = Path.GetExtension(fileName);
                }

                if (String.IsNullOrEmpty(mimeType))
                {
                    mimeType = DetermineMimeType(fileName);
                }

                return GetThumbnailFromFile(File.ReadAllBytes(fileName), extension, mimeType);
            }

            return null;
        }

        /// <summary>
        /// Renders every page at the given dpi into its own Bitmap, in page order. A three-page PDF
        /// yields three bitmaps for page indexes 0, 1 and 2, and a PDF with no pages yields an
        /// empty array; the whole file is read into memory before parsing.
        /// </summary>
        public Bitmap[] DrawAllPdfPages(string filename, int dpi = 150)
        {
            // COS2014: Added.
            ActivateTallComponentsLicense();

            var file           = new TallComponents.PDF.Rasterizer.Document(new MemoryStream(File.ReadAllBytes(filename)));
            var renderSettings = new TallComponents.PDF.Rasterizer.Configuration.RenderSettings();

            var result  = new List<Bitmap>();
            var pageNum = 0;

            while (pageNum < file.Pages.Count)
            {
                result.Add(DrawPdfPage(file, renderSettings, dpi, pageNum));
                pageNum += 1;
            }

            return result.ToArray();
        }

        /// <summary>
        /// Registers the rasterizer license at most once, guarded by didTallComponentsLicense. The
        /// flag is set only after Add returns, so if registration throws, the next call tries
        /// again.
        /// </summary>
        private void ActivateTallComponentsLicense()
        {
            if (!didTallComponentsLicense)
            {
                TallComponents.Licensing.LicenseCollection.Add(
                    Resources.RasterizerLicenseOwner, Resources.RasterizerLicenseKey);

                didTallComponentsLicense = true;
            }
        }

        /// <summary>
        /// Forwards Resources.RasterizerLicenseInfo as the file name, and a 'test' folder under
        /// DraritixCentralSettingsDirectory as the output directory, to the path overload.
        /// </summary>
        public string TestTallComponentsPdfRasterizer()
        {
            return TestTallComponentsPdfRasterizer(Resources.RasterizerLicenseInfo, Path.Combine(DraritixCentralSettingsDirectory, "test"));
        }

        /// <summary>
        /// Reads the file fully and passes its bytes to the byte-array overload, which runs the
        /// test.
        /// </summary>
        public string TestTallComponentsPdfRasterizer(string filename, string outputDirectory)
        {
            return TestTallComponentsPdfRasterizer(File.ReadAllBytes(filename), outputDirectory);
        }
    }
}
