/*
 * Converts a bound value to the exact numeric, bool or DateTime type that the binding target asks
 * for, and lets nullable targets receive null. Convert checks the target types one after another.
 * In each branch, a value already of that type is returned unchanged; null,
 * DependencyProperty.UnsetValue and WPF's disconnected-item placeholder map to an empty result;
 * anything else is parsed from its ToString text. Nullable targets get null as the empty result,
 * while non-nullable ones get 0 for null and UnsetValue. ConvertBack only passes values through to
 * object targets, and any other target type throws, just as an unlisted target type does in
 * Convert.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class NullableNumericTypeConverter: IValueConverter
  {
    /// <summary>
    /// These are static, so one GlobalState and one set of options serve every instance.
    /// _executionOptions is built after _owner because static initializers run in textual order.
    /// </summary>
    private static readonly GlobalState _owner          = GlobalState.ForAuto("UserMessageTextConverter");
    private static readonly ExecutionOptions _executionOptions = ProducerExecutionOptions.GetExecutionOptions(_owner, null);

    /// <summary>
    /// The culture argument is not used; each Parse call below reads the text with the thread's
    /// current culture.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (targetType == typeof(ulong?))
      {
        // A boxed value of the same type returns as is, with no text round trip. A value of
        // another type, such as a boxed int for a ulong? target, falls through to parsing its
        // text.
        if (value is ulong)
        {
          return (ulong)value;
        }

        // Null is tested before IsDisconnectedItem, which calls GetType on its argument and would
        // throw on null.
        if (value == null)
        {
          return null;
        }

        // UnsetValue is WPF's marker for a binding that produced no value, and it is treated like
        // null.
        if (value == DependencyProperty.UnsetValue)
        {
          return null;
        }

        // WPF rebinds item containers removed from a collection to a disconnected sentinel that
        // has no numeric text, so it maps to null instead of reaching Parse.
        if (IsDisconnectedItem(value))
        {
          return null;
        }

        // Example: the string "42" parses to 42UL, while "-1" throws OverflowException and "abc"
        // throws FormatException; both exceptions propagate out of Convert.
        return ulong.Parse(value.ToString());
      }

      // Non-nullable targets repeat the same checks but answer null and UnsetValue with 0.
      if (targetType == typeof(ulong))
      {
        if (value is ulong)
        {
          return (ulong)value;
        }

        if (value == null)
        {
          return 0;
        }

        if (value == DependencyProperty.UnsetValue)
        {
          return 0;
        }

        if (IsDisconnectedItem(value))
        {
          return null;
        }

        return ulong.Parse(value.ToString());
      }

     if (targetType == typeof(uint?))
     {
       if (value is uint)
       {
         return (uint)value;
       }

       if (value == null)
       {
         return null;
       }

       if (value == DependencyProperty.UnsetValue)
       {
         return null;
       }

       if (IsDisconnectedItem(value))
       {
         return null;
       }

       // Example: a boxed ulong 5 for a uint? target fails the is-check, so its text "5" parses to
       // 5U; text beyond uint.MaxValue overflows.
       return uint.Parse(value.ToString());
      }

     if (targetType == typeof(uint))
     {
       if (value is uint)
       {
         return (uint)value;
       }

       if (value == null)
       {
         return 0;
       }

       if (value == DependencyProperty.UnsetValue)
       {
         return 0;
       }

       if (IsDisconnectedItem(value))
       {
         return null;
       }

       return uint.Parse(value.ToString());
      }

      if (targetType == typeof(ushort?))
      {
        if (value is ushort)
        {
          return (ushort)value;
        }

        if (value == null)
        {
          return null;
        }

        if (value == DependencyProperty.UnsetValue)
        {
          return null;
        }

        if (IsDisconnectedItem(value))
        {
          return null;
        }

        return ushort.Parse(value.ToString());
       }

      if (targetType == typeof(ushort))
      {
        if (value is ushort)
        {
          return (ushort)value;
        }

        if (value == null)
        {
          return 0;
        }

        if (value == DependencyProperty.UnsetValue)
        {
          return 0;
        }

        if (IsDisconnectedItem(value))
        {
          return null;
        }

        return ushort.Parse(value.ToString());
       }

     if (targetType == typeof(long?))
     {
       if (value is long)
       {
         return (long)value;
       }

       if (value == null)
       {
         return null;
       }

       if (value == DependencyProperty.UnsetValue)
       {
         return null;
       }

       if (IsDisconnectedItem(value))
       {
         return null;
       }

       // A boxed int for a long? target takes this path too, since the is-check requires an exact
       // long.
       return long.Parse(value.ToString());
      }

     if (targetType == typeof(long))
     {
       if (value is long)
       {
         return (long)value;
       }

       if (value == null)
       {
         return 0;
       }

       if (value == DependencyProperty.UnsetValue)
       {
         return 0;
       }

       if (IsDisconnectedItem(value))
       {
         return null;
       }

       return long.Parse(value.ToString());
      }

     if (targetType == typeof(int?))
     {
       if (value is int)
       {
         return (int)value;
       }

       if (value == null)
       {
         return null;
       }

       if (value == DependencyProperty.UnsetValue)
       {
         return null;
       }

       if (IsDisconnectedItem(value))
       {
         return null;
       }

       return int.Parse(value.ToString());
      }

     if (targetType == typeof(int))
     {
       if (value is int)
       {
         return (int)value;
       }

       if (value == null)
       {
         return 0;
       }

       if (value == DependencyProperty.UnsetValue)
       {
         return 0;
       }

       if (IsDisconnectedItem(value))
       {
         return null;
       }

       return int.Parse(value.ToString());
      }

      if (targetType == typeof(short?))
      {
        if (value is short)
        {
          return (short)value;
        }

        if (value == null)
        {
          return null;
        }

        if (value == DependencyProperty.UnsetValue)
        {
          return null;
        }

        if (IsDisconnectedItem(value))
        {
          return null;
        }

        return short.Parse(value.ToString());
       }

      if (targetType == typeof(short))
      {
        if (value is short)
        {
          return (short)value;
        }

        if (value == null)
        {
          return 0;
        }

        if (value == DependencyProperty.UnsetValue)
        {
          return 0;
        }

        if (IsDisconnectedItem(value))
        {
          return null;
        }

        return short.Parse(value.ToString());
       }

     // Decimal text is read with the current culture's decimal and group separators, so the same
     // string can give different values under different cultures.
     if (targetType == typeof(decimal?))
     {
       if (value is decimal)
       {
         return (decimal)value;
       }

       if (value == null)
       {
         return null;
       }

       if (value == DependencyProperty.UnsetValue)
       {
         return null;
       }

       if (IsDisconnectedItem(value))
       {
         return null;
       }

       return decimal.Parse(value.ToString());
      }

     if (targetType == typeof(decimal))
     {
       if (value is decimal)
       {
         return (decimal)value;
       }

       if (value == null)
       {
         return 0;
       }

       if (value == DependencyProperty.UnsetValue)
       {
         return 0;
       }

       if (IsDisconnectedItem(value))
       {
         return null;
       }

       return decimal.Parse(value.ToString());
      }

      if (targetType == typeof(float?))
      {
        if (value is float)
        {
          return (float)value;
        }

        if (value == null)
        {
          return null;
        }

        if (value == DependencyProperty.UnsetValue)
        {
          return null;
        }

        if (IsDisconnectedItem(value))
        {
          return null;
        }

        return float.Parse(value.ToString());
      }

      if (targetType == typeof(float))
      {
        if (value is float)
        {
          return (float)value;
        }

        if (value == null)
        {
          return 0;
        }

        if (value == DependencyProperty.UnsetValue)
        {
          return 0;
        }

        if (IsDisconnectedItem(value))
        {
          return null;
        }

        return float.Parse(value.ToString());
      }

     if (targetType == typeof(double?))
     {
       if (value is double)
       {
         return (double)value;
       }

       if (value == null)
       {
         return null;
       }

       if (value == DependencyProperty.UnsetValue)
       {
         return null;
       }

       if (IsDisconnectedItem(value))
       {
         return null;
       }

       return double.Parse(value.ToString());
      }

     if (targetType == typeof(double))
     {
       if (value is double)
       {
         return (double)value;
       }

       if (value == null)
       {
         return 0;
       }

       if (value == DependencyProperty.UnsetValue)
       {
         return 0;
       }

       if (IsDisconnectedItem(value))
       {
         return null;
       }

       return double.Parse(value.ToString());
      }

      if (targetType == typeof(bool?))
      {
        if (value is bool)
        {
          return (bool)value;
        }

        if (value == null)
        {
          return null;
        }

        if (value == DependencyProperty.UnsetValue)
        {
          return null;
        }

        if (IsDisconnectedItem(value))
        {
          return null;
        }

        // bool.Parse accepts only "True" or "False", ignoring case and surrounding whitespace; any
        // other text throws FormatException.
        return bool.Parse(value.ToString());
      }


      if (targetType == typeof(bool))
      {
        if (value is bool)
        {
          return (bool)value;
        }

        if (value == null)
        {
          return 0;
        }

        if (value == DependencyProperty.UnsetValue)
        {
          return 0;
        }

        if (IsDisconnectedItem(value))
        {
          return null;
        }

        return bool.Parse(value.ToString());
      }

      if (targetType == typeof(DateTime?))
      {
        if (value is DateTime)
        {
          return (DateTime)value;
        }

        if (value == null)
        {
          return null;
        }

        if (value == DependencyProperty.UnsetValue)
        {
          return null;
        }

        if (IsDisconnectedItem(value))
        {
          return null;
        }

        // DateTime.Parse reads the text with the current culture's date and time formats.
        return DateTime.Parse(value.ToString());
      }

     if (targetType == typeof(DateTime))
     {
       if (value is DateTime)
       {
         return (DateTime)value;
       }

       if (value == null)
       {
         return 0;
       }

       if (value == DependencyProperty.UnsetValue)
       {
         return 0;
       }

       if (IsDisconnectedItem(value))
       {
         return null;
       }

       return DateTime.Parse(value.ToString());
      }

     // Reached for any target type not listed above, such as byte or string.
     throw new DraritixSystemException(_owner, _executionOptions, "itgennnr009", "Not available.");
    }

    /// <summary>
    /// Compares the type name and the text because MS.Internal.NamedObject is internal to WPF and
    /// cannot be referenced by type here.
    /// </summary>
    private bool IsDisconnectedItem(object valueToTest)
    {
      return valueToTest.GetType().FullName == "MS.Internal.NamedObject" &&
             valueToTest.ToString() == "{DisconnectedItem}";
    }

    /// <summary>
    /// Only an object target is supported, and the value passes back unconverted.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (targetType == typeof(object))
      {
        return value;
      }

      throw new DraritixSystemException(_owner, _executionOptions, "itgennnr008", "Not available.");
    }
  }
}
