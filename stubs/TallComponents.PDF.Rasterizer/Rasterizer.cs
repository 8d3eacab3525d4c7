// Stand-in for the TallComponents PDF rasterizer (not served by any registry), written from 062's callers (UtilityBase,
// PdfFileRasterizer). A PDF renderer is not rebuilt: a document's pages are found in the file (its /Type /Page objects,
// each with its /MediaBox, or A4), and a page is drawn as a blank white page of its size.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using TallComponents.PDF.Rasterizer.Configuration;

namespace TallComponents.Licensing
{
    /// <summary>The licence keys handed to the library; the stand-in only keeps them (it checks nothing).</summary>
    public static class LicenseCollection
    {
        private static readonly Dictionary<string, string> keys = new Dictionary<string, string>();

        public static void Add(string owner, string key)
        {
            if (owner != null)
                keys[owner] = key;
        }
    }
}

namespace TallComponents.PDF.Rasterizer.Configuration
{
    /// <summary>What a page is drawn for.</summary>
    public enum RenderPurpose { Screen, Print }

    /// <summary>How the colours of a page are transformed when it is drawn.</summary>
    public enum ColorTransformationMode { None, DeviceIndependentRGB }

    /// <summary>The colour settings of the drawing of a page.</summary>
    public class ColorSettings
    {
        public ColorTransformationMode TransformationMode { get; set; }
    }

    /// <summary>The settings of the drawing of a page (the stand-in draws blank pages whatever they say).</summary>
    public class RenderSettings
    {
        public RenderPurpose RenderPurpose { get; set; }

        public ColorSettings ColorSettings { get; } = new ColorSettings();
    }
}

namespace TallComponents.PDF.Rasterizer
{
    public enum PageBoundary { Default, Media, Crop, Bleed, Trim, Art }

    public class Page
    {
        internal Page(double width, double height) { Width = width; Height = height; }

        /// <summary>Width in points.</summary>
        public double Width { get; }

        /// <summary>Height in points.</summary>
        public double Height { get; }

        /// <summary>Draws the page onto the graphics: a white page (the renderer is not rebuilt).</summary>
        public void Draw(Graphics graphics) => graphics.Clear(Color.White);
    }

    public class PageCollection : List<Page>
    {
    }

    public class Document
    {
        private static readonly Regex PageObject = new Regex(@"/Type\s*/Page(?!s)[^>]*?(/MediaBox\s*\[\s*([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s*\])?", RegexOptions.Compiled | RegexOptions.Singleline);

        public Document(Stream stream)
        {
            using (var reader = new StreamReader(stream, Encoding.GetEncoding("ISO-8859-1")))
            {
                string text = reader.ReadToEnd();
                if (!text.StartsWith("%PDF", StringComparison.Ordinal))
                    throw new InvalidDataException("Not a PDF document.");
                foreach (Match match in PageObject.Matches(text))
                {
                    double width = 595, height = 842;
                    if (match.Groups[1].Success)
                    {
                        width = Parse(match.Groups[4].Value) - Parse(match.Groups[2].Value);
                        height = Parse(match.Groups[5].Value) - Parse(match.Groups[3].Value);
                    }
                    Pages.Add(new Page(width, height));
                }
            }
        }

        public PageCollection Pages { get; } = new PageCollection();

        private static double Parse(string value) => double.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>Draws a page onto a bitmap: here a white page (the renderer is not rebuilt).</summary>
    public class DrawJob : IDisposable
    {
        private readonly Page page;
        private Bitmap bitmap;

        public DrawJob(Page page) { this.page = page; }

        public void Start(Bitmap target, RenderSettings settings, PageBoundary boundary, Matrix transform)
        {
            bitmap = target;
            using (var graphics = Graphics.FromImage(target))
                graphics.Clear(Color.White);
        }

        public void Wait() { }

        public Bitmap GetBitmap() => bitmap;

        public void Dispose() { }
    }
}
