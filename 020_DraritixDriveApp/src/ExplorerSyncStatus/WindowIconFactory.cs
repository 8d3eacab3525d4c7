/*
 * Builds a 32-pixel window icon by scaling an image asset onto a render target and drawing a
 * white-ringed coloured dot in its lower-right corner. The result is then re-encoded through a
 * memory stream into a WindowIcon.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;

namespace ExplorerSyncStatus;

internal static class WindowIconFactory
{
    private const int displayedIconSize = 32;

    public static WindowIcon CreateWindowIcon(Uri sourceUri, Color dotColor)
    {
        using Stream stream = AssetLoader.Open(sourceUri);
        using Bitmap source = new(stream);
        using RenderTargetBitmap bitmap = new(new PixelSize(displayedIconSize, displayedIconSize));
        using (var drawing = bitmap.CreateDrawingContext())
        {
            drawing.DrawImage(source, new Rect(source.Size), new Rect(0, 0, displayedIconSize, displayedIconSize));
            // The 13-pixel dot spans 18 to 31. The 2-pixel pen is centred on that edge, so the
            // white ring reaches out to 17 and 32, which is the canvas border.
            Rect dotBounds = new(18, 18, 13, 13);
            drawing.DrawEllipse(new SolidColorBrush(dotColor), new Pen(Brushes.White, 2), dotBounds);
        }

        using MemoryStream imageStream = new();
        bitmap.Save(imageStream);
        // Save leaves the stream at its end, so it is rewound here; otherwise WindowIcon would
        // read no image data.
        imageStream.Position = 0;
        return new WindowIcon(imageStream);
    }
}
