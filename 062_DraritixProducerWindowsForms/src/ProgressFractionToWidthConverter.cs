using System;
using System.Globalization;
using System.Windows.Data;


namespace Draritix.Producer.Windows.Forms;
/// <summary>
/// Converts a fraction (0..1) to a control width in (device independent) pixels, clamped between zero and the maximum width passed as parameter.
/// </summary>
public sealed class ProgressFractionToWidthConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    double fraction = (value is double typedFraction) ? typedFraction : 0;
    // A missing or unparsable parameter falls back to a maximum width of 100.
    double maximum   = (parameter != null) && double.TryParse(parameter.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out double parsed) ? parsed : 100;

    // Non-double values, NaN and negative fractions all give width zero.
    if (double.IsNaN(fraction) || (fraction <= 0))
    {
      return 0.0;
    }

    // Fractions above one are clamped: 1.4 at maximum 200 gives 200, not 280.
    return Math.Min(maximum, fraction * maximum);
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    throw new NotSupportedException();
  }
}
