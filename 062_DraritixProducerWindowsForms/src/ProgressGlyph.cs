using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Media;


namespace Draritix.Producer.Windows.Forms;
/// <summary>
/// Draws a vector glyph of the Progress Drawer.  The glyph is looked up by <see cref="GlyphKey"/> (for example ProgressGlyph_TableRead)
/// as a pair like maintained for the querytool: _Fill, _Soft and/or _Stroke.  Geometries are drawn on a 32 by 32 viewbox, scaled to
/// the size of the control.
/// </summary>
public class ProgressGlyph : FrameworkElement
{
  /// <summary>
  /// The referenced dependency property for glyph key.
  /// </summary>
  public static readonly DependencyProperty GlyphKeyProperty = DependencyProperty.Register(nameof(GlyphKey), typeof(string), typeof(ProgressGlyph), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

  /// <summary>
  /// The referenced dependency property for foreground brush.
  /// </summary>
  public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register(nameof(Foreground), typeof(Brush), typeof(ProgressGlyph), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

  /// <summary>
  /// The key of the glyph, a resource pair like ProgressGlyph_TableRead, assigned as _Fill, _Soft and/or _Stroke geometry group.
  /// </summary>
  public string GlyphKey
  {
    get => (string)GetValue(GlyphKeyProperty);
    set => SetValue(GlyphKeyProperty, value);
  }

  /// <summary>
  /// The brush of the glyph.  ProgressAccentBrush if not set.
  /// </summary>
  public Brush Foreground
  {
    get => (Brush)GetValue(ForegroundProperty);
    set => SetValue(ForegroundProperty, value);
  }

  /// <summary>
  /// Draws the geometries of the glyph.  _Soft is drawn in a 0.35 opacity brush of the same colour.
  /// </summary>
  protected override void OnRender(DrawingContext drawingContext)
  {
    string key = GlyphKey;

    // Nothing is drawn without a key or before layout has given the control a size.
    if (string.IsNullOrEmpty(key) || (ActualWidth <= 0) || (ActualHeight <= 0))
    {
      return;
    }

    // Falls back first to the ProgressAccentBrush resource, then to gray.
    Brush currentBrush = Foreground ?? (Brush)TryFindResource("ProgressAccentBrush") ?? Brushes.Gray;
    // Geometries are laid out on a 32 by 32 grid; a 16 by 24 control draws at scale 0.5, keeping
    // the aspect ratio from the smaller side.
    double scale = Math.Min(ActualWidth, ActualHeight) / 32;
    drawingContext.PushTransform(new ScaleTransform(scale, scale));

    try
    {
      // The soft layer is drawn first so that the fill and stroke lie on top of it.
      if (TryFindResource(key + "_Soft") is Geometry soft)
      {
        // The brush is cloned before its opacity changes, so the shared foreground or resource
        // brush is left untouched.
        Brush softBrush = currentBrush.Clone();
        softBrush.Opacity = 0.35;
        softBrush.Freeze();
        drawingContext.DrawGeometry(softBrush, null, soft);
      }

      if (TryFindResource(key + "_Fill") is Geometry fill)
      {
        drawingContext.DrawGeometry(currentBrush, null, fill);
      }

      if (TryFindResource(key + "_Stroke") is Geometry stroke)
      {
        // The 2.0 pen width is in viewbox units, so the stroke thickens and thins with the scale.
        Pen pen = new Pen(currentBrush, 2.0) { StartLineCap = PenLineCap.Round, EndLineCap = PenLineCap.Round, LineJoin = PenLineJoin.Round };
        pen.Freeze();
        drawingContext.DrawGeometry(null, pen, stroke);
      }
    }
    finally
    {
      // The pop in finally balances the pushed scale even if a resource lookup or draw throws.
      drawingContext.Pop();
    }
  }

  /// <summary>
  /// Creates the automation peer of the glyph.
  /// </summary>
  protected override AutomationPeer OnCreateAutomationPeer()
  {
    return new ProgressGlyphAutomationPeer(this);
  }

  /// <summary>
  /// Automation peer of a glyph: an image, only exposed to automation when it has an automation name.
  /// </summary>
  private sealed class ProgressGlyphAutomationPeer : FrameworkElementAutomationPeer
  {
    public ProgressGlyphAutomationPeer(ProgressGlyph owner) : base(owner)
    {
    }

    protected override AutomationControlType GetAutomationControlTypeCore()
    {
      return AutomationControlType.Image;
    }

    protected override string GetClassNameCore()
    {
      return "ProgressGlyph";
    }

    protected override bool IsControlElementCore()
    {
      // Glyphs without an automation name stay out of the control and content views, so purely
      // decorative icons are not announced.
      return base.IsControlElementCore() && HasName();
    }

    protected override bool IsContentElementCore()
    {
      return base.IsContentElementCore() && HasName();
    }

    private bool HasName()
    {
      return !string.IsNullOrEmpty(System.Windows.Automation.AutomationProperties.GetName(Owner));
    }
  }
}
