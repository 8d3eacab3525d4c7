using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Converts a boolean (<c>True</c> in case of remote calls) into a dash-pattern to be used
  /// for a card rim. For non-remote calls the result is null (solid line).
  /// </summary>
  public sealed class ProgressBooleanToDashArrayConverter : IValueConverter
  {
    public object Convert(object value,
                          Type targetType,
                          object parameter,
                          CultureInfo culture)
    {
      // Anything that is not a boolean true, including null, gives a solid line.
      if (!(value is bool hasRemote) || !hasRemote)
      {
        return null;
      }

      // Three units of dash followed by three units of gap. In WPF the units are multiples of the
      // stroke thickness.
      return new DoubleCollection(new[] { 3.0, 3.0 });
    }

    public object ConvertBack(object value,
                              Type targetType,
                              object parameter,
                              CultureInfo culture)
    {
      // One-way converter; only source-to-target bindings are supported.
      throw new NotSupportedException();
    }
  }
}
