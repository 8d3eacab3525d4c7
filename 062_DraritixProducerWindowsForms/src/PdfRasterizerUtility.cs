/*
 * Renders PDF documents to bitmaps with the TallComponents PDF Rasterizer. It produces full pages,
 * thumbnails and first-page previews, and a diagnostic routine writes rendered pages and an
 * assembly attribute report to disk. Every rendering path first calls Check, which registers the
 * rasterizer license once per process under a lock. Check also verifies the product and company
 * attributes of the calling assembly and throws a licence exception if they do not match.
 * DrawAllPdfPages loads the bytes into a Document and yields bitmaps one page at a time through
 * DrawPdfPage, which scales each page from points to the requested dpi. The thumbnail helpers
 * build on these with CreateRenderSettings and CreateDpi, and fall back to a built-in placeholder
 * image when no page is produced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

using TallComponents.Licensing;
using TallComponents.PDF.Rasterizer;
using TallComponents.PDF.Rasterizer.Configuration;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Class for rendering PDF documents; only loaded when really needed for performance.
  /// </summary>
  public static class PdfRasterizerUtility
  {
    /// <summary>
    /// An object for locking on.
    /// </summary>
    private static readonly object _staticLock = new object();

    /// <summary>
    /// Flag to determin if the license has been set.
    /// </summary>
    private static volatile bool _isRegistered;

    /// <summary>
    /// Create the rendersettings object.
    /// </summary>
    private static RenderSettings CreateRenderSettings()
    {
      // Screen-purpose rendering with device independent RGB color transformation; the thumbnail
      // and first-page paths use it, while the general paths fall back to a plain RenderSettings.
      return new RenderSettings
               {
                 RenderPurpose = RenderPurpose.Screen,
                 ColorSettings = { TransformationMode = ColorTransformationMode.DeviceIndependentRGB }
               };
    }

    /// <summary>
    /// Test TallComponents PDF Rasterizer with the document.
    /// </summary>
    public static string TestTallComponentsPdfRasterizer(
      GlobalState owner, ExecutionOptions executionOptions,
      string filename,
      string outputDirectory
    )
    {
      // Reads the whole file into memory and delegates to the byte array overload, so directory
      // handling, file registration and tracing are identical.
      return
        TestTallComponentsPdfRasterizer(
          owner, executionOptions,
          FileBasicUtility.ReadAllBytesFromFile(owner, executionOptions, filename),
          outputDirectory
        );
    }

    /// <summary>
    /// Test TallComponents PDF Rasterizer with the document.
    /// </summary>
    public static string TestTallComponentsPdfRasterizer(
      GlobalState owner, ExecutionOptions executionOptions,
      byte[] testDocumentBytes,
      string outputDirectory
    )
    {
      // Registers the license before anything else, so a licence exception is thrown before the
      // output directory is touched or the PDF is parsed.
      Check(owner, executionOptions);

      // The directory must exist before the PNG files and the log file are written into it.
      if (!Directory.Exists(outputDirectory))
      {
        Directory.CreateDirectory(outputDirectory);
      }

      var pdfSource = new MemoryStream(testDocumentBytes);
      var pdfDoc = new Document(pdfSource);
      var renderSettings = new RenderSettings();

      // Start by rendering all the pages into memory
      var bitmaps = new List<Bitmap>(pdfDoc.Pages.Count);

      // Each page is drawn at its native size with no scale transform, truncating Width and Height
      // to int: a 595.3 × 841.9 page gives a 595 × 841 bitmap.
      for (var pageIndex = 0; pageIndex < pdfDoc.Pages.Count; pageIndex++)
      {
        var page = pdfDoc.Pages[pageIndex];
        var pageBitmap = new Bitmap((int)page.Width, (int)page.Height);

        var graphics = System.Drawing.Graphics.FromImage(pageBitmap);

        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        page.Draw(graphics);

        bitmaps.Add(pageBitmap);
      }

      // Output files are named by zero-based page position, so the first page becomes 0.png, the
      // second 1.png, and so on.
      var number = 0;

      // Write all the images to the output folder.
      foreach (var bitmap in bitmaps)
      {
        var filename = Path.Combine(outputDirectory, StringifyFormat.FormatSafe("{0}.png", number++));
        Exception? exception = null;

        long? payloadSize = null;
        // The file length is read only after a successful save; if Save throws, payloadSize stays
        // null, the exception is recorded for the finally block and then rethrown unchanged.
        try
        {
          bitmap.Save(filename, System.Drawing.Imaging.ImageFormat.Png);

          payloadSize = new FileInfo(filename).Length;
        }
        catch (Exception e)
        {
          exception = e;

          throw;
        }
        finally
        {
          // Each bitmap is disposed right after its save attempt, whether it succeeded or failed,
          // so page memory is released one page at a time.
          bitmap.Dispose();

          // Every write attempt, successful or failed, is registered with the managed file store
          // together with its size and any exception.
          ManagedFilesUtility.RegisterFileAction(
            owner, executionOptions, ManagedFileStoreAction.Write, ManagedFileTypes.Local, "itgenutz344",
            filename,
            payloadSize,
            null,
            false,
            exception);
        }
      }

      // Collects the calling, entry and executing assemblies under fixed keys; GetEntryAssembly
      // can return null, for example when the process was started from unmanaged code, which the
      // loop below handles.
      var assembliesForDebugging = new Dictionary<string, Assembly>(4);

      assembliesForDebugging.AddSafe(
        owner, executionOptions,
        "Calling",
        Assembly.GetCallingAssembly()
      );
      assembliesForDebugging.AddSafe(
        owner, executionOptions,
        "Entry",
        Assembly.GetEntryAssembly());
      assembliesForDebugging.AddSafe(
        owner, executionOptions,
        "Executing",
        AssemblyInfo.ExecutingAssembly);

      var assemblyInfo = new StringBuilder();

      // Each assembly block starts with its key, followed by one line per custom attribute, and
      // ends with a blank line.
      foreach (var assemblyForDebugging in assembliesForDebugging)
      {
        assemblyInfo.AppendLine(assemblyForDebugging.Key);

        if (assemblyForDebugging.Value is { } assemblyForDebugging2)
        {
          // Passing true also includes inherited attributes.
          var customAttributes = assemblyForDebugging2.GetCustomAttributes(true);

          foreach (var customAttribute in customAttributes)
          {
            switch (customAttribute)
            {
              case ComVisibleAttribute comVisibleAttribute:
                assemblyInfo.AppendFormatSeparated("COM visible: {0}", Environment.NewLine, comVisibleAttribute.Value);
                break;

              case AssemblyTitleAttribute assemblyTitleAttribute:
                assemblyInfo.AppendFormatSeparated("Title: {0}", Environment.NewLine, assemblyTitleAttribute.Title);
                break;

              case AssemblyCompanyAttribute assemblyCompanyAttribute:
                assemblyInfo.AppendFormatSeparated(
                  "Company: {0}", Environment.NewLine,
                  assemblyCompanyAttribute.Company);
                break;
              // DebuggableAttribute is the only case that contributes two lines.
              case DebuggableAttribute debuggableAttribute:
                assemblyInfo.AppendFormatSeparated(
                  "JIT optimizer disabled: {0}", Environment.NewLine,
                  debuggableAttribute.IsJITOptimizerDisabled);
                assemblyInfo.AppendFormatSeparated(
                  "JIT tracking enabled: {0}", Environment.NewLine,
                  debuggableAttribute.IsJITTrackingEnabled);
                break;
              case AssemblyProductAttribute assemblyProductAttribute:
                assemblyInfo.AppendFormatSeparated(
                  "Product: {0}", Environment.NewLine,
                  assemblyProductAttribute.Product);
                break;
              case CompilationRelaxationsAttribute compilationRelaxationsAttribute:
                assemblyInfo.AppendFormatSeparated(
                  "Compilation relaxations: {0}", Environment.NewLine,
                  compilationRelaxationsAttribute.CompilationRelaxations);
                break;
              case RuntimeCompatibilityAttribute runtimeCompatibilityAttribute:
                assemblyInfo.AppendFormatSeparated(
                  "Wrap non-exception throws: {0}", Environment.NewLine,
                  runtimeCompatibilityAttribute.WrapNonExceptionThrows);
                break;
              // ExtensionAttribute carries no value, so its presence alone is reported as true.
              case ExtensionAttribute _:
                assemblyInfo.AppendFormatSeparated("Extension: {0}", Environment.NewLine, true);
                break;
              case System.Runtime.Versioning.TargetFrameworkAttribute targetFrameworkAttribute:
                assemblyInfo.AppendFormatSeparated(
                  "Target framework: {0}", Environment.NewLine,
                  targetFrameworkAttribute.FrameworkDisplayName);
                break;
              case GuidAttribute guidAttribute:
                assemblyInfo.AppendFormatSeparated("GUID: {0}", Environment.NewLine, guidAttribute.Value);
                break;
              case AssemblyCopyrightAttribute assemblyCopyrightAttribute:
                assemblyInfo.AppendFormatSeparated(
                  "Copyright: {0}", Environment.NewLine,
                  assemblyCopyrightAttribute.Copyright);
                break;
              case AssemblyTrademarkAttribute assemblyTrademarkAttribute:
                assemblyInfo.AppendFormatSeparated(
                  "Trademark: {0}", Environment.NewLine,
                  assemblyTrademarkAttribute.Trademark);
                break;
              case AssemblyConfigurationAttribute assemblyConfigurationAttribute:
                assemblyInfo.AppendFormatSeparated(
                  "Configuration: {0}", Environment.NewLine,
                  assemblyConfigurationAttribute.Configuration);
                break;
              case AssemblyDescriptionAttribute assemblyDescriptionAttribute:
                assemblyInfo.AppendFormatSeparated(
                  "Description: {0}", Environment.NewLine,
                  assemblyDescriptionAttribute.Description);
                break;
              // Attribute types without a dedicated case are written using their ToString result.
              default:
                assemblyInfo.AppendLine(customAttribute.ToString());
                break;
            }
          }

          assemblyInfo.AppendLine();
        }
        else
        {
          // Reached when the dictionary holds a null assembly, such as a missing entry assembly.
          assemblyInfo.AppendLine("No assembly not specified.");
        }
      }

      var output = assemblyInfo.ToString();

      // The report is framed in the trace by separator lines and start and end markers, each with
      // its own trace id, so it can be located in the log.
      owner.Trace
      (
        executionOptions,
        "***", "itgenutz140"
      );

      owner.Trace
      (
        executionOptions,
        "*** Start TallComponents license output",
        "itgenutz141"
      );

      owner.Trace
      (
        executionOptions,
        "***", "itgenutz142"
      );

      owner.Trace
      (
        executionOptions,
        output,
        "itgenutz143"
      );

      owner.Trace
      (
        executionOptions,
        "***", "itgenutz144"
      );

      owner.Trace
      (
        executionOptions,
        "*** End TallComponents license output",
        "itgenutz145"
      );

      owner.Trace
      (
        executionOptions,
        "***", "itgenutz146"
      );

      // Write the output to a file as well.
      FileBasicUtility.WriteAllTextToFile(owner, executionOptions, Path.Combine(outputDirectory, "tallcomponents.log"), output, false);

      // The same text that was traced and written to tallcomponents.log is returned to the caller.
      return output;
    }

    /// <summary>
    /// Get a Bitmap of the page at the index.
    /// </summary>
    public static Bitmap DrawPdfPage(GlobalState owner, ExecutionOptions executionOptions, Document     pdfDocument,
      RenderSettings                             renderSettings, int       dpi, int index)
    {
      // License registration has to happen before the page is accessed or rendered.
      Check(owner, executionOptions);

      var page = pdfDocument.Pages[index];
      // The start time is captured so that the rendering duration can be traced below.
      var stopwatch = System.DateTime.UtcNow;

      using (var job = new DrawJob(page))
      {
        // PDF page sizes are in points, 72 per inch, so pixels = points / 72 × dpi. An A4 page of
        // 595 × 842 points at 150 dpi gives 1239 × 1754 pixels after truncation.
        var bitmap =
          new Bitmap((int)((page.Width / 72d) * dpi), (int)((page.Height / 72d) * dpi));

        // The scale factors are computed from the truncated bitmap size rather than the raw dpi
        // ratio, so the page fills the bitmap exactly: 1239 / 595 ≈ 2.082 horizontally.
        var scale =
          new System.Drawing.Drawing2D.Matrix();
        scale.Scale(
          (float)bitmap.Width / (float)page.Width,
          (float)bitmap.Height / (float)page.Height
        );

        // Renders the media box; Wait blocks until the job has finished, so the timing covers the
        // whole render and the bitmap is complete before it is returned.
        job.Start(bitmap, renderSettings, PageBoundary.Media, scale);
        job.Wait();

        var duration =
          (System.DateTime.UtcNow - stopwatch).TotalMilliseconds;

        // The trace shows a one-based page number and also passes the duration as a numeric value.
        owner.Trace
        (
          executionOptions,
          StringifyFormat.FormatSafe("Rendering page {0:N0} of PDF took {1:N0} ms.", index + 1, duration),
          "itgenutz147",
          optionalAdditionalNumericValue1: duration
        );

        // The bitmap is taken from the job before the using block disposes the job; the caller is
        // responsible for disposing the returned bitmap.
        return job.GetBitmap();
      }
    }

    /// <summary>
    /// Convert a Pdf page to a thumbnail.
    /// </summary>
    public static Bitmap DrawPdfPageAsThumbnail(GlobalState   owner, ExecutionOptions executionOptions,
      Document                                                pdfDocument, RenderSettings renderSettings, 
      int                                                     dpi, int                    pageNumber, 
      int                                                     sizeX, int                  sizeY, 
      string                                                  pdfSourceFileName)
    {
      // When both sides are at most 200, the page is rendered at a low dpi derived from the target
      // size with the screen settings and then resized to the exact size. Larger sizes use the
      // caller's settings and dpi and are returned without resizing. Example: 160 × 120 renders at
      // 20 dpi.
      if (sizeX <= 200 && sizeY <= 200)
      {
        // The using block disposes the intermediate render once it has been resized; the image
        // name is built from the source file name and the one-based page number.
        using (var result = DrawPdfPage(owner, executionOptions, pdfDocument, CreateRenderSettings(), CreateDpi(sizeX, sizeY), pageNumber))
        {
          return ImageUtility.GetResizedImage(owner, executionOptions, ((DataContextBase)DataContext.Current).GetConnectionManager(owner, executionOptions),
            result, new Size(sizeX, sizeY), true, true, false, false, StringifyFormat.FormatSafe("{0}-page-{1}", pdfSourceFileName, pageNumber + 1));
        }
      }
      else
      {
        return
          DrawPdfPage(
            owner, executionOptions,
            pdfDocument, renderSettings,
            dpi,
            pageNumber);
      }
    }

    /// <summary>
    /// Determine the resolution to render a thumbnail of the given size with.
    /// </summary>
    private static int CreateDpi(int sizeX, int sizeY)
    {
      // Integer division of the larger side by 8: 64 × 64 gives 8 dpi and 200 × 150 gives 25. At 8
      // dpi an A4 page renders at 66 × 93 pixels. A largest side below 8 gives 0.
      return Math.Max(sizeX, sizeY) / 8;
    }

    /// <summary>
    /// Get the first page of a Pdf document and return as an image.
    /// </summary>
    /// <param name="owner">            Owner. </param>
    /// <param name="executionOptions">Execution options. </param>
    /// <param name="dataBytes">        The document with page. </param>
    public static Bitmap GetFirstPageBitmap(GlobalState owner, ExecutionOptions executionOptions, byte[]  dataBytes)
    {
      // Start 0 and end 1 limit rendering to the first page; FirstOrDefault yields null when the
      // document has no pages, because the range is then empty.
      var image =
        DrawAllPdfPages(owner, executionOptions, dataBytes, CreateDpi(64, 64), 0, 1, CreateRenderSettings())
          .FirstOrDefault();

      if (image == null)
      {
        // Falls back to the placeholder resource for an empty document; exceptions are not caught
        // here, unlike in GetFirstPageThumbnail.
        return Properties.Resources.unknown_image_32;
      }
      else
      {
        return image;
      }
    }

    /// <summary>
    /// Get the first page of a Pdf document as a thumbnail image.
    /// </summary>
    /// <param name="owner">            Owner. </param>
    /// <param name="executionOptions">Execution options. </param>
    /// <param name="dataBytes">        The document with page. </param>
    public static Bitmap GetFirstPageThumbnail(GlobalState owner, ExecutionOptions executionOptions,byte[]  dataBytes)
    {
      // Any failure, including license, parsing or resizing errors, is turned into the placeholder
      // image instead of an exception.
      try
      {
        var image =
          DrawAllPdfPages(owner, executionOptions, dataBytes, CreateDpi(64, 64), 0, 1, CreateRenderSettings())
            .FirstOrDefault();

        if (image == null)
        {
          return Properties.Resources.unknown_image_32;
        }

        // Resizes the first page to 64 × 64 using the connection manager of the current data
        // context, then disposes the unscaled render.
        var scaledImage = ImageUtility.GetResizedImage(owner, executionOptions, ((DataContextBase)DataContext.Current).GetConnectionManager(owner, executionOptions), image, new Size(64, 64),
          true, true, false, true, null);

        image.Dispose();

        return scaledImage;
      }
      catch (Exception)
      {
        return Properties.Resources.unknown_image_32;
      }
    }

    /// <summary>
    /// Draw all pages of a Pdf document on separate images.
    /// </summary>
    /// <param name="owner">            Owner. </param>
    /// <param name="executionOptions">Execution options. </param>
    /// <param name="content">          The document with page. </param>
    /// <param name="dpi">              Resolution in dots per inch. </param>
    /// <param name="startPageNumber"> Index of the first page to draw. </param>
    /// <param name="endPageNumber">   Index of the page to stop at, exclusive. </param>
    /// <param name="renderSettings">  The rendersettings. Leave null for default rendering options. </param>
    /// <returns> Iterator of bitmaps with the resulting pages. </returns>
    public static IEnumerable<Bitmap> DrawAllPdfPages(GlobalState owner, ExecutionOptions executionOptions,
      byte[] content,
      int    dpi             = 150,
      int    startPageNumber = 0,
      int    endPageNumber   = 10000000,
      RenderSettings renderSettings = null)
    {
      // Because the method uses yield return, its body, including Check and document parsing, runs
      // only when the result is first enumerated, not when the method is called.
      Check(owner, executionOptions);

      var pdfDocument =
        new Document(new MemoryStream(content));

      if (renderSettings == null)
      {
        renderSettings =
          new RenderSettings();
      }

      // Clamps the range: a negative start becomes 0 and an end past the page count becomes the
      // count, so the default end covers all pages. If start is at or beyond end, nothing is
      // yielded.
      var startPage = Math.Max(0, startPageNumber);
      var endPage   = Math.Min(pdfDocument.Pages.Count, endPageNumber);

      for (var i = startPage; i < endPage; i++)
      {
        // Pages are rendered on demand, so a caller that stops enumerating early skips rendering
        // the remaining pages.
        yield return DrawPdfPage(owner, executionOptions, pdfDocument, renderSettings, dpi, i);
      }
    }

    /// <summary>
    /// Draw all pages of a Pdf document on separate images.
    /// </summary>
    /// <param name="owner">            Owner. </param>
    /// <param name="executionOptions">Execution options. </param>
    /// <param name="filename">        The filename with the document with page. </param>
    /// <param name="dpi">              Resolution in dots per inch. </param>
    /// <param name="startPageNumber"> Index of the first page to draw. </param>
    /// <param name="endPageNumber">   Index of the page to stop at, exclusive. </param>
    /// <param name="renderSettings">  The rendersettings. Leave null for default rendering options. </param>
    /// <returns> Iterator of bitmaps with the resulting pages. </returns>
    public static IEnumerable<Bitmap> DrawAllPdfPages(GlobalState owner, ExecutionOptions executionOptions,
      string filename,
      int    dpi             = 150, 
      int    startPageNumber = 0, 
      int    endPageNumber   = 10000000, 
      RenderSettings? renderSettings = null)
    {
      // Only reading the file and creating the iterator happen inside this try. Errors raised
      // later, while the caller enumerates, pass through without the extra data.
      try
      {
        return
          DrawAllPdfPages(owner, executionOptions, FileBasicUtility.ReadAllBytesFromFile(owner, executionOptions, filename), dpi,
            startPageNumber, endPageNumber, renderSettings);
      }
      catch (Exception e)
      {
        // Attaches the file name, dpi and page range to the exception's Data under fixed keys;
        // throw; below keeps the original stack trace.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-pdf-raster-filename", filename);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-pdf-raster-dpi", dpi);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-pdf-raster-pagenumber-start", startPageNumber);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-pdf-raster-pagenumber-end", endPageNumber);

        throw;
      }
    }

    /// <summary>
    /// To void multiple execution. According to "http://www.codeproject.com/KB/cs/singleton_dcl.aspx", this
    /// is the fastest implementation.
    /// </summary>
    private static void Check(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Double-checked locking: the volatile flag is read without the lock on the fast path, and
      // checked again inside the lock so that only one thread performs registration.
      if (!_isRegistered)
      {
        lock (_staticLock)
        {
          if (!_isRegistered)
          {
            owner.Trace
            (
              executionOptions,
              "Activate TallComponents license.",
              "itgenutz139"
            );

            // The license must be added to the rasterizer's license collection before any Document
            // is used.
            LicenseCollection.Add("PDFRasterizer.NET 3.0 Client Component Key", "YOUR-LICENSE-KEY");

            // The null-forgiving operators below assume that the assembly declares both the
            // product and the company attribute.
            var executionAssembly =
              Assembly.GetCallingAssembly();

            var assemblyProduct =
              executionAssembly.GetCustomAttribute<AssemblyProductAttribute>()!;

            var assemblyCompany =
              executionAssembly.GetCustomAttribute<AssemblyCompanyAttribute>()!;

            // The comparison is an exact, case-sensitive string match; on mismatch, the translated
            // hint names the found value, the expected value and the assembly name.
            if (!"Draritix(R) Studio".Equals(assemblyProduct.Product))
            {
              throw new DraritixLicenceException(owner, executionOptions,
                "itgenube177", Producer.Data.DataContext.Current.Translations.fenladex_ube177_user_message, StringifyFormat.FormatSafe(
                  Producer.Data.DataContext.Current.Translations.fenladex_ube177_hint_par3,
                  assemblyProduct.Product,
                  "Draritix(R) Studio", executionAssembly.GetName().Name));
            }

            if (!"Draritix Software B.V.".Equals(assemblyCompany.Company))
            {
              throw new DraritixLicenceException(owner, executionOptions,
                "itgenube178", Producer.Data.DataContext.Current.Translations.fenladex_ube178_user_message, StringifyFormat.FormatSafe(
                  Producer.Data.DataContext.Current.Translations.fenladex_ube178_hint_par3,
                  assemblyCompany.Company,
                  "Draritix Software B.V.", executionAssembly.GetName().Name));
            }

            // The flag is set only after both checks pass; if either check throws, the flag stays
            // false and the next call retries the whole registration.
            _isRegistered = true;
          }
        }
      }
    }

    /// <summary>
    /// Test for the license.
    /// </summary>
    public static string TestTallComponentsPdfRasterizer(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Runs the test with the PDF embedded in the resources and writes its output to a
      // TallComponents subfolder of the configuration folder.
      return
        PdfRasterizerUtility.TestTallComponentsPdfRasterizer(
          owner, executionOptions,
          Draritix.Producer.Windows.Forms.Properties.Resources.RasterizerLicenseInfo,
          Path.Combine(
            Draritix.Basics.Helpers.Environment.GetConfigurationFolder(
              owner, executionOptions),
            "TallComponents"
          )
        );
    }
  }
}
