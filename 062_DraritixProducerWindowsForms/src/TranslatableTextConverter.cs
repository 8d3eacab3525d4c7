/*
 * Translates a bound string through the shared translator for one-way WPF bindings, and returns
 * null for anything it does not translate. Failures during translation are handed to the
 * application error helper rather than thrown into the binding, and converting back always throws.
 */
using System;
using System.Globalization;

using System.Windows.Data;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Converter converting text
    /// </summary>
    public class TranslatableTextConverter : IValueConverter
    {
        /// <summary>
        /// Owner and execution options are created once per type and passed to every translation,
        /// error report and exception this converter raises.
        /// </summary>
        private static readonly GlobalState owner = GlobalState.ForAuto(
            "c:\\smoke\\ws-27.0\\Draritix.Producer\\src\\Draritix.Producer.Windows.Forms\\WPF\\TranslatableTextConverter.cs", "owner")
            ;
        private static readonly ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(
            owner, null)
            ;

        /// <summary>
        /// Translates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string text=value as string;

                // Null, empty and non-string values skip translation and fall through to the null
                // return.
                if (text!=null && !string.IsNullOrEmpty(text))
                {
                return ((ITranslator)Helpers.Translations).GetTranslation(
                    owner,
                    executionOptions,
                    text);
                }
            }
            catch (ValidationException ve)
            {
                // ValidationException must be caught before the general Exception clause, as C#
                // requires the more specific catch first; it is reported with the shorter
                // overload.
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions, null, ve);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions, null, ex, false, null, true);
            }

            // Reached for untranslatable input and after any handled exception, so the bound
            // target gets null.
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
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgenttr001",
              "Convert back is not available with translatable text.")
            ;
        }
    }
}
