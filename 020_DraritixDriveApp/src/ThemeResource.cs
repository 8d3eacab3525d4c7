/*
 * Converts a resource key string into the resource found through the current application's
 * resource lookup. It returns null for a non-string value, when there is no current application,
 * or when the key is not found. ConvertBack throws, so the conversion is one-way.
 */
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data.Converters;

namespace Draritix.Drive.App;

public sealed class ThemeResource : IValueConverter
{
    public static ThemeResource Converter { get; } = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not string key || Application.Current is null)
        {
            return null;
        }

        return Application.Current.TryFindResource(key, out object? resource) ? resource : null;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
