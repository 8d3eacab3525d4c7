namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class OpenAppointmentEventHandler.
    /// </summary>
    public delegate void OpenAppointmentEventHandler(object sender, OpenAppointmentEventArgs e);

}
