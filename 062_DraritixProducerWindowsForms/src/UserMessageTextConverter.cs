using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

using Draritix.Basics;
using Draritix.Data;

using UserMessage = Draritix.Basics.UserMessage;


namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Converter for the user message object to a string. Possibly a user message severity caption.
  /// </summary>
  public class UserMessageTextConverter
    : IValueConverter
  {
    /// <summary>
    /// Binding ConverterParameter that asks for the severity caption instead of the full message
    /// text.
    /// </summary>
    public const string PARAMETER_SEVERITY_CAPTION = "SeverityCaption";

    /// <summary>
    /// Static state is shared by all converter instances, since the converter itself has no
    /// context.
    /// </summary>
    private static GlobalState _owner = GlobalState.ForAuto("UserMessageTextConverter");
    private static readonly ExecutionOptions _executionOptions = ProducerExecutionOptions.GetExecutionOptions(_owner, null, null, false, "_executionOptions");
    
    /// <summary>
    /// Convert a value to the specified type.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="targetType">Type to convert to.</param>
    /// <param name="parameter">Parameters (if any).</param>
    /// <param name="culture">Culture settings.</param>
    /// <returns>Converted value.</returns>
    public object Convert(
      Object value,
      Type targetType,
      Object parameter,
      CultureInfo culture)
    {
      try
      {
        // The caption check comes first, so the parameter wins whatever the target type.
        if(value is UserMessage message
           && PARAMETER_SEVERITY_CAPTION.Equals(parameter))
        {
          return HandleSeverityCaption(message);
        }

        if(value is UserMessage userMessage
           && targetType == typeof(string))
        {
          // The text takes the form "CODE: text kind (key)", and each empty part is left out with
          // its separator; for example "E12: Failed import (Order 7)".
          StringBuilder result = new StringBuilder(128);

          if(!string.IsNullOrEmpty(userMessage.MessageCode))
          {
            result.Append(userMessage.MessageCode);
            result.Append(": ");
          }

          result.Append(userMessage.Text);

          if(!string.IsNullOrEmpty(userMessage.KindRequest))
          {
            result.Append(" ");
            result.Append(userMessage.KindRequest);
          }

          if(!string.IsNullOrEmpty(userMessage.NaturalKey))
          {
            result.Append(" (");
            result.Append(userMessage.NaturalKey);
            result.Append(")");
          }

          return result.ToString();
        }
      }
      catch(ValidationException ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          _owner,
          _executionOptions,
          null,
          ex,
          false,
          null,
          false);
      }
      catch(Exception ex)
      {
        // Errors are handled without rethrowing, so a failing message does not break the binding;
        // the result is then null.
        ApplicationErrorHelper.HandleUnexpectedException(
          _owner,
          _executionOptions,
          null, ex);
      }

      return null;
    }

    /// <summary>
    /// A fatal message is always shown as Error, whatever its own MessageType; any type other than
    /// Warning or Error is shown as information.
    /// </summary>
    private static string HandleSeverityCaption(UserMessage userMessage)
    {
      MessageType severity = userMessage.Fatal
        ? MessageType.Error
        : userMessage.MessageType;

      string translationKey
        = severity == MessageType.Warning
          ? "fenladex_warning"
          : severity == MessageType.Error
            ? "fenladex_error"
            : "fenladex_information";

      string result = Helpers.Translations.GetTranslationOfKey(_owner, _executionOptions, translationKey);

      // A lookup that returns nothing or just echoes the key counts as missing, and the enum name
      // is shown instead.
      if(!string.IsNullOrEmpty(result)
         && !string.Equals(result,
         translationKey,
         StringComparison.Ordinal))
      {
        return result;
      }

      return severity.ToString();
    }

    /// <summary>
    /// Convert a value back from the specified type.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="targetType">Type to convert to.</param>
    /// <param name="parameter">Parameters (if any).</param>
    /// <param name="culture">Culture settings.</param>
    /// <returns>Converted value.</returns>
    public object ConvertBack(
      Object value,
      Type targetType,
      Object parameter,
      CultureInfo culture)
    {
      throw new DraritixSystemException(_owner, _executionOptions, "itgenumr001", "Not available.");
    }
  }
}
