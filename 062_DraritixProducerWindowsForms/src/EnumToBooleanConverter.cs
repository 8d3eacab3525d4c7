using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Converts an Enum value to a Boolean value, or back. This is achieved using an extra Enum instance as the ConverterParameter. The Boolean is True if these
    /// two arguments match.
    /// </summary>
    public class EnumToBooleanConverter : IValueConverter
    {
        public EnumToBooleanConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null source value leaves the target unchanged instead of unchecking it.
            if (value == null)
                return Binding.DoNothing;
            else
                return value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a true value writes back, so unchecking one option button never clears the
            // enum; the newly checked button sets it to its parameter.
            if (!value.Equals(true))
                return Binding.DoNothing;
            else
                return parameter;
        }
    }
}
