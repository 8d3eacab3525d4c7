/*
 * Escapes underscores so that WPF access-text controls show them literally instead of treating the
 * next character as an access key. Each _ becomes __; for example, "A_B" becomes "A__B".
 * Non-string values, including null, are returned unchanged, and converting back always throws.
 */
using System;
using System.Windows.Data;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Converter die accent codes (_) escaped. Bedoeld voor weergave van strings in controls waar
    /// accent codes interpreteert worden. Gebruik dus bijvoorbeeld voor enum descriptions.
    /// </summary>
    public class AccessTextEscapeConverter : IValueConverter
    {
        /// <summary>
        /// Created once when the class is initialised, and used only to build the exception thrown
        /// by ConvertBack.
        /// </summary>
        private static readonly GlobalState _owner = GlobalState.ForAuto(nameof(AccessTextEscapeConverter));
        private static readonly ExecutionOptions _executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(_owner, null, null, false, nameof(_executionOptions));

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = value as string;
            if (result != null)
            {
                return result.Replace("_", "__");
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// One-way only: a binding that writes back fails with code itgenaee001.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new DraritixSystemException(
                _owner, _executionOptions, "itgenaee001",
                "Not available.");
        }

        #endregion IValueConverter Members
    }
}
