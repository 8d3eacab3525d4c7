/*
 * Supplies a XAML markup extension that turns Key into a one-way binding on the LanguageCode
 * property of DriveTexts.Current. A nested converter replaces the bound value with the text stored
 * under Key. Each update of the bound language code therefore re-reads the text in the current
 * language.
 */
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;
using Draritix.Drive.Configuration;

namespace Draritix.Drive.App;

public sealed class TrExtension : MarkupExtension
{
    private string key = string.Empty;

    public TrExtension()
    {
    }

    public TrExtension(string key)
    {
        Key = key;
    }

    public string Key
    {
        get => key;
        set => key = value;
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // LanguageCode is only the trigger for updates. The converter ignores it and passes Key
        // along as the converter parameter.
        Binding BindingReport = new(nameof(DriveTexts.Current.LanguageCode))
        {
            Source = DriveTexts.Current,
            Mode = BindingMode.OneWay,
            Converter = DriveTextConverter.Instance,
            ConverterParameter = Key
        };

        return BindingReport;
    }

    private sealed class DriveTextConverter : IValueConverter
    {
        public static DriveTextConverter Instance { get; } = new();

        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // The value argument is unused. The parameter is the Key captured when ProvideValue
            // built the binding.
            return DriveTexts.Current.Get((string)parameter!);
        }

        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
