/*
 * Presents numeric source values as decimal to the bound control. Convert widens the source value
 * through DataUtility.ConvertToDecimal. ConvertBack turns the edited value into the numeric type
 * named by the binding's target type. Nullable and non-nullable forms of a type share one
 * conversion, null comes back as null, and object targets receive the value unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Draritix.Data;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  public class NumericToDecimalConverter : IValueConverter
  {
    /// <summary>
    /// These are shared by all instances and initialized in textual order, so owner exists before
    /// executionOptions is built from it.
    /// </summary>
    private static readonly GlobalState owner          = GlobalState.ForAuto();
    private static readonly ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null);

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return DataUtility.ConvertToDecimal(owner, executionOptions, value);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      object convertedValue;

      // Null returns null for every target type, including non-nullable ones, without reaching the
      // type checks.
      if (value != null)
      {
        // Example: a target type of int? sends the value to ConvertToInt32, and int takes the same
        // branch; each numeric pair follows this pattern.
        if (targetType == typeof(float) || targetType == typeof(float?))
        {
          convertedValue = DataUtility.ConvertToFloat(owner, executionOptions, value);
        }
        else if (targetType == typeof(double) || targetType == typeof(double?))
        {
          convertedValue = DataUtility.ConvertToDouble(owner, executionOptions, value);
        }
        else if (targetType == typeof(short) || targetType == typeof(short?))
        {
          convertedValue = DataUtility.ConvertToShort(owner, executionOptions, value);
        }
        else if (targetType == typeof(int) || targetType == typeof(int?))
        {
          convertedValue = DataUtility.ConvertToInt32(owner, executionOptions, value);
        }
        else if (targetType == typeof(long) || targetType == typeof(long?))
        {
          convertedValue = DataUtility.ConvertToLong(owner, executionOptions, value);
        }
        else if (targetType == typeof(ushort) || targetType == typeof(ushort?))
        {
          convertedValue = DataUtility.ConvertToUShort(owner, executionOptions, value);
        }
        else if (targetType == typeof(uint) || targetType == typeof(uint?))
        {
          convertedValue = DataUtility.ConvertToUInt32(owner, executionOptions, value);
        }
        else if (targetType == typeof(ulong) || targetType == typeof(ulong?))
        {
          convertedValue = DataUtility.ConvertToULong(owner, executionOptions, value);
        }
        else if (targetType == typeof(decimal) || targetType == typeof(decimal?))
        {
          convertedValue = DataUtility.ConvertToDecimal(owner, executionOptions, value);
        }
        else if (targetType == typeof(byte) || targetType == typeof(byte?))
        {
          convertedValue = DataUtility.ConvertToByte(owner, executionOptions, value);
        }
        else if (targetType == typeof(sbyte) || targetType == typeof(sbyte?))
        {
          convertedValue = DataUtility.ConvertToSByte(owner, executionOptions, value);
        }
        else if (targetType == typeof(object))
        {
          // An object target gets the value back exactly as received.
          convertedValue = value;
        }
        else
        {
          // Any other target type, such as string, fails, and the message names the type's full
          // name.
          throw new DraritixSystemException(owner, executionOptions, "itgenndr001", "Unknown conversion from decimal to '" + targetType.FullName + "'.");
        }
      }
      else
      {
        convertedValue = null;
      }

      return convertedValue;
    }
  }
}
