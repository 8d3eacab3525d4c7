using System.Drawing;

using ZXing.Common;

namespace Draritix.Barcodes;

/// <summary>
/// Draws barcode modules as images: black modules on white, with a quiet zone around them.
/// </summary>
internal static class BarcodeImages
{
    /// <summary>
    /// Width and height in pixels of one module.
    /// </summary>
    internal const int ModulePixels = 2;

    /// <summary>
    /// Height in pixels of the bars of a one-dimensional barcode.
    /// </summary>
    internal const int BarHeightPixels = 80;

    /// <summary>
    /// Modules of white left free on each side.
    /// </summary>
    internal const int QuietZoneModules = 10;

    /// <summary>
    /// One row of modules as bars of full height; true is a dark module.
    /// </summary>
    internal static Image FromBars(bool[] modules)
    {
        int width = (modules.Length + 2 * QuietZoneModules) * ModulePixels;
        Bitmap bitmap = new Bitmap(width, BarHeightPixels + 2 * QuietZoneModules);

        using (Graphics graphics = Graphics.FromImage(bitmap))
        using (SolidBrush brush = new SolidBrush(Color.Black))
        {
            graphics.Clear(Color.White);

            for (int index = 0; index < modules.Length; index++)
            {
                if (modules[index])
                {
                    graphics.FillRectangle(brush, (QuietZoneModules + index) * ModulePixels, QuietZoneModules, ModulePixels, BarHeightPixels);
                }
            }
        }

        return bitmap;
    }

    /// <summary>
    /// A matrix of modules, each drawn as a square of <see cref="ModulePixels"/>.
    /// </summary>
    internal static Image FromMatrix(BitMatrix matrix, int quietZoneModules)
    {
        Bitmap bitmap = new Bitmap((matrix.Width + 2 * quietZoneModules) * ModulePixels, (matrix.Height + 2 * quietZoneModules) * ModulePixels);

        using (Graphics graphics = Graphics.FromImage(bitmap))
        using (SolidBrush brush = new SolidBrush(Color.Black))
        {
            graphics.Clear(Color.White);

            for (int y = 0; y < matrix.Height; y++)
            {
                for (int x = 0; x < matrix.Width; x++)
                {
                    if (matrix[x, y])
                    {
                        graphics.FillRectangle(brush, (quietZoneModules + x) * ModulePixels, (quietZoneModules + y) * ModulePixels, ModulePixels, ModulePixels);
                    }
                }
            }
        }

        return bitmap;
    }
}
