/*
 * Turns a bound value into a bool for a one-way WPF binding. Convert asks Compare for the sign of
 * the value against the binding's comparand, then maps that sign through the operator. ConvertBack
 * always throws. Compare orders nulls first, then tries the value's own IComparable, then falls
 * back to ordinal text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The converter of a comparison binding (ComparisonBinding): whether the bound value compares to the binding's
/// comparand as its operator says. Values that are not comparable compare as text.
/// </summary>
public class ComparisonConverter : IValueConverter
{
    private readonly GlobalState owner;

    private readonly ExecutionOptions executionOptions;

    private readonly ComparisonBinding binding;

    public ComparisonConverter(GlobalState owner, ExecutionOptions executionOptions, ComparisonBinding binding)
    {
        this.owner            = owner;
        this.executionOptions = executionOptions;
        this.binding          = binding;
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        int comparison = Compare(value, binding.Comparand, culture);

        switch (binding.Operator)
        {
            case ComparisonOperators.EQ:  return comparison == 0;
            case ComparisonOperators.NEQ: return comparison != 0;
            case ComparisonOperators.GT:  return comparison > 0;
            case ComparisonOperators.GTE: return comparison >= 0;
            case ComparisonOperators.LT:  return comparison < 0;
            // Any operator not matched above, LTE included, lands here and means less than or
            // equal.
            default:                      return comparison <= 0;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new DraritixSystemException(owner, executionOptions, nameof(DraritixProducerMessages.itgencvr001), "Not available.");
    }

    private static int Compare(object value, object comparand, CultureInfo culture)
    {
        if (value == null || comparand == null)
        {
            // A null sorts before any non-null and two nulls are equal, so a null value against
            // comparand 5 gives -1 and LT yields true.
            return value == null ? (comparand == null ? 0 : -1) : 1;
        }

        if (value is IComparable comparable)
        {
            try
            {
                // The comparand is first converted to the value's runtime type, so int 5 against
                // string "10" becomes 5.CompareTo(10), which is negative. A conversion that throws
                // one of the caught exceptions drops to the text comparison.
                return comparable.CompareTo(System.Convert.ChangeType(comparand, value.GetType(), culture));
            }
            catch (Exception exception) when (exception is InvalidCastException || exception is FormatException || exception is OverflowException || exception is ArgumentException)
            {
            }
        }

        // Ordinal text compares character codes one by one, so "10" sorts before "9" because '1'
        // comes before '9'.
        return string.Compare(System.Convert.ToString(value, culture), System.Convert.ToString(comparand, culture), StringComparison.Ordinal);
    }
}
