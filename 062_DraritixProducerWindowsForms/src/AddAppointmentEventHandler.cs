namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class AddAppointmentEventHandler.
    /// </summary>
    public delegate void AddAppointmentEventHandler(object sender, AddAppointmentEventArgs e);

}
