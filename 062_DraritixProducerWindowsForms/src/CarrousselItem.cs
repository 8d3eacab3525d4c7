using System.ComponentModel;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// An item of the carrousel (CarrousselModel): whether it is the selected one, told to the model when it changes.
    /// </summary>
    public class CarrousselItem : INotifyPropertyChanged
    {
        private bool isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                }
            }
        }
    }
}
