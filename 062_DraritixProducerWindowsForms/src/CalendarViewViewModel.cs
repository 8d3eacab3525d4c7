using System;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The view model of the calendar view (CalendarView, whose XAML is empty and which nothing creates), with the month that
  /// its callback is handed and the day that adding an appointment names (AddAppointmentEventArgs). They are in no file:
  /// declared absent, so making the view model reports that it is not part of the source.
  /// </summary>
  public class CalendarViewViewModel
  {
    public CalendarViewViewModel(object owner, Action<Month> monthChanged)
    {
      throw new NotSupportedException("The calendar's view model is not part of the source.");
    }
  }

  /// <summary>A month of the calendar (in no file).</summary>
  public class Month
  {
  }

  /// <summary>A day of the calendar (in no file).</summary>
  public class Day
  {
  }
}
