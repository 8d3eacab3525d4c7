using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// WPF control to indicate a field is required. Good looking (much better than a red asterisk) and crisp (unlike
  /// images from resources). Multi-size, multi-color icons.
  /// 
  /// Multi-Size ICO files have a problem when used via <c>pack://application:,,,</c>: they are not scaled well.
  /// Referencing a .ico file from a .cs like in <c>FieldRequiredImage = "../Resources/field_required.ico";</c>, too.
  /// 
  /// The traditional way to do is to use a resource converter. That is quite complicated:
  /// <c>modules/product/Draritix.Producer/src/Draritix.Producer.Windows.Forms/WPF/FieldRequiredMarker.xaml.cs</c>.
  /// So we opted out of that approach.
  /// </summary>
  public class FieldRequiredMarker : Image
  {
    #region Fields

    /// <summary>
    /// Icon as used in a a dialog was planned to be 14 pixels. Since you write 150%, that is almost 15.
    /// 16 is about minimal, since it uses the next size for 150% scaling (21-> 24 pixels) and that is crisp. 
    /// </summary>
    private const double RequiredIndicatorLogicalSize=
      16;

    // Notice: this is characterised as Frozen! Please be aware you do not change the icons without
    // recreating this class. Background: reuse of iconos is more efficient, since multiple sizes
    // each dpi and more for this icon.
    //
    // This results in: "System.InvalidOperationException: The Clone operation failed. The type BitmapFrame is not understood by the serializer.
    //            at System.Delegate.CloneInternal()"
    private static readonly Lazy<System.Collections.Generic.IReadOnlyList<BitmapFrame>> _multiSizeRequiredIndicatorFrames=
      new Lazy<IReadOnlyList<BitmapFrame>>(LoadBestMatchingIcon);

    #endregion Fields

    #region Public Methods

    public FieldRequiredMarker()
    {
      // Always 16 logical pixels. WPF multiplies by the window's DPI scale (150% -> 24 device px),
      // DpiChanged then picks the matching frame from _multiSizeRequiredIndicatorFrames.
      Width = RequiredIndicatorLogicalSize;
      Height = RequiredIndicatorLogicalSize;

      // Layout rounding keeps the 16 logical pixel box on whole device pixels, so the chosen frame
      // is not blurred by a half-pixel offset.
      UseLayoutRounding = true;
      RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.HighQuality);

      // The DPI is read on Loaded because before that the control has no window to take a DPI
      // scale from.
      Loaded += UpdateFromCurrentDpi;
    }

    protected override void OnDpiChanged(DpiScale oldDpi, DpiScale newDpi)
    {
      base.OnDpiChanged(oldDpi, newDpi);
      UpdateFromCurrentDpi(newDpi.DpiScaleX);
    }

    #endregion Public Methods

    #region Private Methods

    // Source: chat.openai.com/chat
    private void UpdateFromCurrentDpi(double dpiScaleX)
    {
      // The wanted device width is logical size times DPI scale, for example 16 at 1.5 gives 24
      // device pixels.
      double wanted = RequiredIndicatorLogicalSize * dpiScaleX;

      // Narrowest frame that still covers the wanted device width;
      // fall back to the widest frame when none is wide enough.
      var frame =
        _multiSizeRequiredIndicatorFrames.Value
          .Where(b => b.PixelWidth >= wanted)
          .OrderBy(b => b.PixelWidth)
          .FirstOrDefault()
        ?? _multiSizeRequiredIndicatorFrames.Value
          .OrderByDescending(f => f.PixelWidth)
          .First();

      // Setting Source again on every DPI change picks a crisp frame for each monitor scale
      // instead of letting WPF stretch one bitmap.
      Source = frame;
    }

    // Source: https://stackoverflow.com/a/20374555/9534381
    private static IReadOnlyList<BitmapFrame> LoadBestMatchingIcon()
    {
      // File names follow field_required_<dark-or-light>.ico
      var file =
        AppTheme.IsDark
          ? "field_required_dark.ico"
          : "field_required_light.ico";

      // OnLoad caching reads every frame at once, so the frames stay usable after the decoder's
      // stream is gone.
      var decoder =
        BitmapDecoder.Create(
          new Uri(
            $"pack://application:,,,/Draritix.Producer.Windows.Forms;component/Resources/{file}"),
          BitmapCreateOptions.None,
          BitmapCacheOption.OnLoad);

      // The theme is read once by the static Lazy, so a later theme change does not reload the
      // icon for existing or new markers.
      var frames =
        new List<BitmapFrame>();

      foreach (var frame in decoder.Frames)
      {
        // Must be frozen before sharing between window DPI scales (collection is static).
        if (!frame.IsFrozen)
        {
          frame.Freeze();
        }

        frames.Add(frame);
      }

      return frames;
    }

    #endregion Private Methods

    /// <summary>
    /// Handles Loaded by reading the element's current DPI and passing on its horizontal scale.
    /// </summary>
    private void UpdateFromCurrentDpi(object sender, RoutedEventArgs e)
    {
      UpdateFromCurrentDpi(VisualTreeHelper.GetDpi(this).DpiScaleX);
    }
  }
}
