/*
 * Rasterizes PDF pages with the TallComponents rasterizer and copies key values between related
 * entities. TestTallComponentsPdfRasterizer draws every page of a PDF byte array to numbered PNG
 * files. It then builds a text report of the custom attributes of the calling, entry and executing
 * assemblies, traces it, writes it next to the images and returns it. DrawPdfPage renders a single
 * page at a chosen DPI through a DrawJob. Both rasterizer methods call
 * ActivateTallComponentsLicense before touching any rasterizer object. MatchSourceAndTargetFields
 * walks the source factory's relations, asks the overridable IsRelationMatching whether one links
 * the two tables, and copies the field values of the first match.
 */
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Dialogs;
using Draritix.Producer.Windows.Forms.Monitoring;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.CodeEditor;
using Infragistics.Win.UltraWinGrid.WordWriter;
using TallComponents.PDF.Rasterizer;
using TallComponents.PDF.Rasterizer.Configuration;
using Draritix.Data.Events;
using Draritix.Producer.Lineage;

namespace Draritix.Producer.Windows.Forms
{
    public abstract partial class UtilityBase : IApplicationService
    {
        #region Tall Components

        /// <summary>
        /// Test for drawing a PDF document.
        /// </summary>
        /// <param name="testDocumentBytes">
        /// Test document to draw.
        /// </param>
        /// <param name="outputDirectory">
        /// Output directory for the PNG images of the PDF pages.
        /// </param>
        /// <returns>
        /// List of log messages from the drawing.
        /// </returns>
        public string TestTallComponentsPdfRasterizer(byte[] testDocumentBytes, string outputDirectory)
        {
            // Called before the Document is constructed; DrawPdfPage keeps the same order,
            // activating the license before it reads any page.
            ActivateTallComponentsLicense();

            if (!Directory.Exists(outputDirectory))
            {
                Directory.CreateDirectory(outputDirectory);
            }

            // The PDF is parsed from an in-memory stream over the caller's bytes, so the input
            // needs no file on disk.
            Document pdfDocument
                = new Document(new MemoryStream(testDocumentBytes));

            // use default settings
            RenderSettings settings = new RenderSettings();

            // Every page bitmap is kept in memory until all pages are drawn, and only then saved
            // and disposed, so a document with many pages holds all its bitmaps at once.
            List<Bitmap> pdfPageBitmaps = new List<Bitmap>();

            for (int i = 0; i < pdfDocument.Pages.Count; i++)
            {
                Page pdfPage = pdfDocument.Pages[i];
                // The bitmap size is the page size truncated to int, with no DPI scaling, so one
                // pixel stands for one page unit; for example, a 595.3 x 841.9 page gives a 595 x
                // 841 bitmap.
                Bitmap pdfPageBitmap = new Bitmap((int)pdfPage.Width, (int)pdfPage.Height);

                Graphics graphics
                    = Graphics.FromImage(pdfPageBitmap);

                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                pdfPage.Draw(graphics);

                pdfPageBitmaps.Add(pdfPageBitmap);
            }

            // Save PNG images to file
            int teller = 1;

            foreach (Bitmap bitmap in pdfPageBitmaps)
            {
                // Files are numbered from 1 with four zero-padded digits, because teller is
                // formatted before it is incremented; the third page becomes Draw-0003.png. Each
                // bitmap is disposed right after it is saved.
                bitmap.Save(Path.Combine(outputDirectory, string.Format(@"Draw-{0:0000}.png", teller++)), System.Drawing.Imaging.ImageFormat.Png);
                bitmap.Dispose();
            }

            // The three assemblies are stored under fixed keys. GetEntryAssembly can return null,
            // for example when called from unmanaged code, and the loop below reports that case
            // instead of reading attributes.
            Dictionary<string, Assembly> assemblies = new Dictionary<string, Assembly>();

            assemblies.AddSafe("calling", Assembly.GetCallingAssembly());
            assemblies.AddSafe("entry", Assembly.GetEntryAssembly());
            assemblies.AddSafe("executing", Assembly.GetExecutingAssembly());

            StringBuilder builder = new StringBuilder();

            foreach (KeyValuePair<string, Assembly> pair in assemblies)
            {
                builder.AppendLine(pair.Key);

                if (null == pair.Value)
                {
                    builder.AppendLine(@" Assembly is null!");

                    continue;
                }

                // With inherit set to true, every custom attribute on the assembly is returned.
                // Each known type is written as one labelled line, or two for DebuggableAttribute,
                // with labels padded so the values line up. Any other attribute falls back to its
                // ToString().
                object[] att = pair.Value.GetCustomAttributes(true);
                for (int i = 0; i < att.Length; i++)
                {
                    Attribute a = (Attribute)att[i];

                    if (a is ComVisibleAttribute)
                    {
                        ComVisibleAttribute ca = (ComVisibleAttribute)a;
                        builder.AppendFormatLine(" ComVisible      {0}", ca.Value);
                    }
                    else if (a is AssemblyTitleAttribute)
                    {
                        AssemblyTitleAttribute ca = (AssemblyTitleAttribute)a;
                        builder.AppendFormatLine(" AssemblyTitle   {0}", ca.Title);
                    }
                    else if (a is AssemblyCompanyAttribute)
                    {
                        AssemblyCompanyAttribute ca = (AssemblyCompanyAttribute)a;
                        builder.AppendFormatLine(" Company         {0}", ca.Company);
                    }
                    else if (a is DebuggableAttribute)
                    {
                        DebuggableAttribute ca = (DebuggableAttribute)a;
                        builder.AppendFormatLine(" JIT disabled    {0}", ca.IsJITOptimizerDisabled);
                        builder.AppendFormatLine(" JIT tracking    {0}", ca.IsJITTrackingEnabled);
                    }
                    else if (a is AssemblyProductAttribute)
                    {
                        AssemblyProductAttribute ca = (AssemblyProductAttribute)a;
                        builder.AppendFormatLine(" Product         {0}", ca.Product);
                    }
                    else if (a is CompilationRelaxationsAttribute)
                    {
                        CompilationRelaxationsAttribute ca = (CompilationRelaxationsAttribute)a;
                        builder.AppendFormatLine(" Relaxations     {0}", ca.CompilationRelaxations);
                    }
                    else if (a is RuntimeCompatibilityAttribute)
                    {
                        RuntimeCompatibilityAttribute ca = (RuntimeCompatibilityAttribute)a;
                        builder.AppendFormatLine(" Catch non-excep {0}", ca.WrapNonExceptionThrows);
                    }
                    else if (a is ExtensionAttribute)
                    {
                        ExtensionAttribute ca = (ExtensionAttribute)a;
                        // ExtensionAttribute carries no value, so only its presence is recorded,
                        // always as True.
                        builder.AppendFormatLine(" Extension       {0}", true);
                    }
                    else if (a is TargetFrameworkAttribute)
                    {
                        TargetFrameworkAttribute ca = (TargetFrameworkAttribute)a;
                        builder.AppendFormatLine(" Framework       {0}", ca.FrameworkDisplayName);
                    }
                    else if (a is GuidAttribute)
                    {
                        GuidAttribute ca = (GuidAttribute)a;
                        builder.AppendFormatLine(" GUID            {0}", ca.Value);
                    }
                    else if (a is AssemblyCopyrightAttribute)
                    {
                        AssemblyCopyrightAttribute ca = (AssemblyCopyrightAttribute)a;
                        builder.AppendFormatLine(" Copyright       {0}", ca.Copyright);
                    }
                    else if (a is AssemblyTrademarkAttribute)
                    {
                        AssemblyTrademarkAttribute ca = (AssemblyTrademarkAttribute)a;
                        builder.AppendFormatLine(" Trademark       {0}", ca.Trademark);
                    }
                    else if (a is AssemblyConfigurationAttribute)
                    {
                        AssemblyConfigurationAttribute ca = (AssemblyConfigurationAttribute)a;
                        builder.AppendFormatLine(" Configuration   {0}", ca.Configuration);
                    }
                    else if (a is AssemblyDescriptionAttribute)
                    {
                        AssemblyDescriptionAttribute ca = (AssemblyDescriptionAttribute)a;
                        builder.AppendFormatLine(" Description     {0}", ca.Description);
                    }
                    else
                    {
                        builder.AppendLine(a.ToString());
                    }
                }

                // A blank line separates the block of one assembly from the next.
                builder.AppendLine();
            }

            string log = builder.ToString();

            Trace.TraceInformation(@"***************************************************************");
            Trace.TraceInformation(@"* 1. Log-report.");
            Trace.TraceInformation(@"***************************************************************");
            // The whole report goes to the trace listeners as one message under a banner.
            Trace.TraceInformation(log);

            Trace.TraceInformation(@"***************************************************************");
            Trace.TraceInformation(@"* 2. Log-test.");
            Trace.TraceInformation(@"***************************************************************");

            // The same text is written to new-file.txt in the output directory, replacing any
            // earlier file of that name, and is then returned to the caller.
            File.WriteAllText(Path.Combine(outputDirectory, @"new-file.txt"), log);
            return log;
        }

        /// <summary>
        /// Renders a single page of a PDF document.
        /// </summary>
        /// <param name="pdfDocument">
        /// PDF document to draw.
        /// </param>
        /// <param name="renderSettings">
        /// Render settings.
        /// </param>
        /// <param name="dpi">
        /// Dots-Per-Inch to use for the rendered image on the screen.
        /// </param>
        /// <param name="index">
        /// Index of the PDF page.
        /// </param>
        /// <returns>
        /// Bitmap with the drawn PDF page.
        /// </returns>
        public Bitmap DrawPdfPage(Document pdfDocument, RenderSettings renderSettings, int dpi, int index)
        {
            ActivateTallComponentsLicense();
            
            // The index goes straight to the Pages indexer; no range check is made here.
            Page pdfPage = pdfDocument.Pages[index];

            using (DrawJob drawJob = new DrawJob(pdfPage))
            {
                // The division by 72 treats page units as points, 72 per inch, so the pixel size
                // is the page size in inches times dpi, truncated. For example, a 612 x 792 page
                // at 96 dpi gives 8.5 x 11 inches and an 816 x 1056 bitmap.
                Bitmap imageBitmap
                    = new Bitmap((int)(pdfPage.Width / 72 * dpi), (int)(pdfPage.Height / 72 * dpi));

                Matrix scaleMatrix = new Matrix();
                // The scale factors come from the truncated pixel size rather than from dpi / 72,
                // so the page maps exactly onto the bitmap. In the example both factors are 816 /
                // 612 = 1056 / 792 = 1.333.
                scaleMatrix.Scale(imageBitmap.Width / (float)pdfPage.Width, imageBitmap.Height / (float)pdfPage.Height);

                // Renders the crop boundary of the page. Wait blocks until the job is done, so
                // GetBitmap is read only after rendering finishes and before the using block
                // disposes the job.
                drawJob.Start(imageBitmap, renderSettings, PageBoundary.Crop, scaleMatrix);
                drawJob.Wait();
                return drawJob.GetBitmap();
            }
        }

        #endregion

        /// <summary>
        /// Check a relation matching the tables provided.
        /// </summary>
        /// <param name="sourceTable1">
        /// Table of the source side of the relation; side 1.
        /// </param>
        /// <param name="sourceTable2">
        /// Table of the target side of the relation; side 1.
        /// </param>
        /// <param name="targetTable1">
        /// Table of the source side of the relation; side 2.
        /// </param>
        /// <param name="targetTable2">
        /// Table of the target side of the relation; side 2.
        /// </param>
        /// <returns>
        /// If the relation can be used for a lookup of side 2 from side 1.
        /// </returns>
        public virtual bool IsRelationMatching(string sourceTable1, string sourceTable2, string targetTable1, string targetTable2)
        {
            // Arguments are compared in pairs by position: the first with the second and the third
            // with the fourth, not the way the parameter names suggest. string.Equals is ordinal
            // and case-sensitive, and two nulls compare equal. Subclasses can override this to
            // loosen the match.
            return string.Equals(sourceTable1, sourceTable2) && string.Equals(targetTable1, targetTable2);
        }

        /// <summary>
        /// Matches the source and the target fields form relations if they can be detected.
        /// </summary>
        /// <param name="source">
        /// Original row being copies and adapted to a target split pair.
        /// </param>
        /// <param name="target">
        /// Target row to be derived from the source.
        /// </param>
        /// <returns>
        /// If a relation could be applied.
        /// </returns>
        public virtual bool MatchSourceAndTargetFields(IEntity source, IEntity target)
        {
            // Relations are tried in the dictionary's Values order. The first one that passes
            // IsRelationMatching is applied and the rest are ignored.
            foreach (EntityRelation value in source.Factory.Relations.Values)
            {
                Trace.WriteLine(
                    string.Format(
                        @"Evaluating if a lookup relation matches: "
                            + @"{0} to {1} matches {2} to {3}"
                            + @"?",
                        value.Source.Factory.EntityFields.TableName,
                        value.Target.Factory.EntityFields.TableName,
                        target.Factory.EntityFields.TableName,
                        source.Factory.EntityFields.TableName));

                // A relation matches when its source table equals the target entity's table and
                // its target table equals the source entity's table. In other words, the relation
                // must point from the entity being filled back to the entity being copied.
                if (!IsRelationMatching(
                    value.Source.Factory.EntityFields.TableName,
                    target.Factory.EntityFields.TableName,
                    value.Target.Factory.EntityFields.TableName,
                    source.Factory.EntityFields.TableName
                    )
                    )
                    continue;

                // Fields are paired by index: the target's Source.Fields[i] receives the source's
                // value of Target.Fields[i]. For example, a relation from Order to Customer with
                // Source.Fields [CustomerId] and Target.Fields [Id] sets the Order's CustomerId to
                // the Customer's Id. Target.Fields must be at least as long as Source.Fields.
                for (int i = 0; i < value.Source.Fields.Length; i++)
                {
                    target.SetField(value.Source.Fields[i], source.GetField(value.Target.Fields[i]));
                }

                return true;
            }

            // Reached when no relation matches, including when the factory has no relations at
            // all; the target entity is then left unchanged.
            return false;
        }
    }
}
