/*
 * Turns a user message and a dictionary of tips keyed by message code into that message's tip
 * list, or into a Visibility when the binding target asks for one. It serves a multi-binding, and
 * converting back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Draritix.Basics;


namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Converter for a user message and the tips by message code to the tips of the message, or their visibility.
/// </summary>
public class UserMessageTipsConverter
  : IMultiValueConverter
{
  private static readonly IReadOnlyList<ErrorTipsViewModel> _empty = Array.Empty<ErrorTipsViewModel>();

  public object Convert(
    object[] values,
    Type targetType,
    object parameter,
    CultureInfo culture)
  {
    IReadOnlyList<ErrorTipsViewModel> result = _empty;

    if(values.Length >= 2)
    {
      // All four conditions must hold: the first value is a message with a non-empty code, the
      // second is the dictionary, and the code is found using the dictionary's own comparer.
      // Otherwise the shared empty list stays.
      if(values[0] is UserMessage userMessage
         && !string.IsNullOrEmpty(userMessage.MessageCode)
         && values[1] is IReadOnlyDictionary<string, IReadOnlyList<ErrorTipsViewModel>> tipsByMessageCode
         && tipsByMessageCode.TryGetValue(userMessage.MessageCode, out IReadOnlyList<ErrorTipsViewModel> messageTips))
      {
        result = messageTips;
      }
    }

    // Visible only when at least one tip was found, so an unknown code collapses the tips area.
    if(targetType == typeof(Visibility))
    {
      return result.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    return result;
  }

  public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
  {
    throw new NotSupportedException();
  }
}
