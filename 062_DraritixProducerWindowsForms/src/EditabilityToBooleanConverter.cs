/*
 * Maps an Editability value to a bool for one control per value and back again, with the target
 * value named by the binding parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Converter for <see cref="Draritix.Basics.Editability"/> to boolean.
/// </summary>
public class EditabilityToBooleanConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    // Parsing ignores case; a value of another type or a parameter that does not parse gives
    // false.
    if (value is Editability editability && parameter is string parameterStr && Enum.TryParse<Editability>(parameterStr, true, out var parameterEditability))
    {
      return editability == parameterEditability;
    }

    return false;
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    if (value is bool isChecked && isChecked && parameter is string parameterStr)
    {
      if (Enum.TryParse<Editability>(parameterStr, true, out var parameterEditability))
      {
        return parameterEditability;
      }
    }

    // Unchecking returns DoNothing, so only the checked control writes its value to the source.
    return Binding.DoNothing;
  }
}
