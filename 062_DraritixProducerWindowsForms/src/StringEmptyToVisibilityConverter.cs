using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Converter of a string value to a visibility indicating whether it is empty.
    /// </summary>
    public class StringEmptyToVisibilityConverter : IValueConverter
    {
        private static readonly GlobalState _owner = GlobalState.ForAuto(
            "ConnectionConverter", "_owner")
            ;

        private static readonly ExecutionOptions _executionOptions = ProducerExecutionOptions.GetExecutionOptions(
            _owner, null
            );

        /// <summary>
        /// Convert object value to a visibility. A non-empty string is visible, otherwise the visibility given as parameter is used (collapsed by default).
        /// </summary>
        /// <param name="value">The object.</param>
        /// <param name="targetType">is not used.</param>
        /// <param name="parameter">Name of the visibility to use when the value is not a non-empty string.</param>
        /// <param name="culture">is not used.</param>
        /// <returns>Converted result.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility emptyVisibility;
            string visibilityText = parameter as string;

            // A missing or unparseable parameter falls back to Collapsed, so a typo in the XAML
            // parameter hides the element rather than failing. Enum.TryParse is case-sensitive
            // here, so "hidden" does not match Hidden.
            if (visibilityText == null || !Enum.TryParse(visibilityText, out emptyVisibility))
            {
                emptyVisibility = Visibility.Collapsed;
            }

            // Any non-string value, including null or a number, counts as empty and gets the
            // fallback visibility.
            bool isEmpty = !(value is string) || string.IsNullOrEmpty((string)value);

            // Example: "abc" gives Visible; "" with parameter "Hidden" gives Hidden; "" with no
            // parameter gives Collapsed.
            return isEmpty
                       ? emptyVisibility
                       : Visibility.Visible;
        }

        /// <summary>
        /// Not used.
        /// </summary>
        /// <param name="value">is not used.</param>
        /// <param name="targetType">is not used.</param>
        /// <param name="parameter">is not used.</param>
        /// <param name="culture">is not used.</param>
        /// <returns>Method throws SystemException.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; a TwoWay binding that writes back reaches this throw.
            throw new DraritixSystemException(
                _owner,
                _executionOptions,
                "itgenser029",
                "Not available."
                );
        }
    }
}
