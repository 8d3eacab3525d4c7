/*
 * Two event argument types carry calendar data to handlers: one holds an appointment to open, the
 * other the day that gets a new appointment.
 */
using System;

namespace Draritix.Producer.Windows.Forms
{
  public class OpenAppointmentEventArgs : EventArgs
  {
    public OpenAppointmentEventArgs(Appointment appointment)
    {
      Appointment = appointment;
    }

    public Appointment Appointment { get; private set; }
  }

  public class AddAppointmentEventArgs : EventArgs
  {
    public AddAppointmentEventArgs(Day day)
    {
      this.Day = day;
    }

    public Day Day { get; private set; }
  }
}
