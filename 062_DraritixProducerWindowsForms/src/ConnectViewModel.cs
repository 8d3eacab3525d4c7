using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The model of the connect window (ConnectWindow): the connection chosen in its tree, and the window's close command,
    /// which the window hands it.
    /// </summary>
    public class ConnectViewModel : ViewModelBase
    {
        public RelayCommand CloseCommand { get; set; }

        public SerializableConnection CurrentConnection { get; set; }
    }
}
