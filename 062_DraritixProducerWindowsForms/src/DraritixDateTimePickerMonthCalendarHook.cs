using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The month calendar that a date time picker drops down is a native window of its own: each time it drops down, the
/// visible month calendar of the thread gets the theme. A picker is hooked once.
/// </summary>
public static class DraritixDateTimePickerMonthCalendarHook
{
    private static readonly ConditionalWeakTable<DateTimePicker, object> hooked = new ConditionalWeakTable<DateTimePicker, object>();

    public static void EnsureHooked(DateTimePicker dateTimePicker)
    {
        lock (hooked)
        {
            if (hooked.TryGetValue(dateTimePicker, out _))
            {
                return;
            }

            hooked.Add(dateTimePicker, null);
        }

        dateTimePicker.DropDown += (sender, e) => WindowsUIHelper.ApplyThemeToMonthCalendar(WindowsUIHelper.FindVisibleMonthCalendarOfThisThread());
    }
}
