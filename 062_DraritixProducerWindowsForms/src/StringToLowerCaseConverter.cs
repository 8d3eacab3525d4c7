using System;
using System.Globalization;
using System.Windows.Data;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Converter of a string value to lower case.
    /// </summary>
    public class StringToLowerCaseConverter : IValueConverter
    {
        private static readonly GlobalState _owner = GlobalState.ForAuto(
            "ConnectionConverter", "_owner")
            ;

        private static readonly ExecutionOptions _executionOptions = ProducerExecutionOptions.GetExecutionOptions(
            _owner, null
            );

        /// <summary>
        /// Convert object value to lower case.
        /// </summary>
        /// <param name="value">String instance.</param>
        /// <param name="targetType">is not used.</param>
        /// <param name="parameter">is not used.</param>
        /// <param name="culture">is not used.</param>
        /// <returns>Converted result.</returns>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            string stringValue = value as string;

            // Null, empty and non-string values are handed back unchanged rather than turned into
            // a string.
            if (value != null && !string.IsNullOrEmpty(stringValue))
            {
                // ToLower without arguments uses the current thread culture, not the culture
                // parameter, so results can differ by locale.
                return stringValue.ToLower();
            }

            // Example: 5 stays 5 and "" stays "", while "ABC" becomes "abc".
            return value;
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
            throw new DraritixSystemException(
                _owner,
                _executionOptions,
                "itgenslr015",
                "Not available."
                );
        }
    }
}
