using System;
using System.Globalization;

using System.Windows.Data;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Converter which ensures the result a text is translated to the current user locale language.
    /// </summary>
    public class TextToTranslatedTextConverter : IValueConverter
    {
        private static readonly GlobalState owner = GlobalState.ForAuto(
            "c:\\smoke\\ws-27.0\\Draritix.Producer\\src\\Draritix.Producer.Windows.Forms\\WPF\\TextToTranslatedTextConverter.cs", "owner")
            ;
        private static readonly ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(
            owner, null)
            ;

        /// <summary>
        /// Translates the specified value.
        /// </summary>
        /// <param name="value">The value which is the current text / Header from the binded object.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">is not used.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
          // Null and non-string values both give null, so the target shows nothing instead of the
          // object's text.
          if (value!=null)
          {
            string text=value as string;

            if (text!=null)
            {
          // Any exception from the translation lookup is not caught here and propagates into the
          // binding.
          return ((ITranslator)Helpers.Translations).GetTranslation(
            owner,
            executionOptions,
            text);
            }
          }
          
          // An empty string is not filtered out and is passed to the translator as it is.
          return null;
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning null writes null back to the source on a TwoWay binding instead of raising
            // an error.
            return null;
        }
    }
}
