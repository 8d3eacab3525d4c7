using System.Windows.Media;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Driver choice view-model, providing display information (name / display name / icon / is licensed).
    /// </summary>
    public class DriverChoiceViewModel
    {
        /// <summary>
        /// Name of the driver.
        /// </summary>
        private readonly string _name;

        /// <summary>
        /// The reason for the license state of the driver with this name, if applicable.
        /// </summary>
        private readonly string _reason;

        /// <summary>
        /// Label of the driver.
        /// </summary>
        private readonly string _label;

        /// <summary>
        /// Icon of the driver.
        /// </summary>
        private readonly ImageSource _icon;

        /// <summary>
        /// Is the driver with this name licensed.
        /// </summary>
        private readonly bool _isLicensed;

        /// <summary>
        /// Initialises a new instance of the DriverChoiceViewModel class.
        /// </summary>
        /// <param name="name">         Name of the driver.</param>
        /// <param name="label">        Label of the driver.</param>
        /// <param name="icon">         Icon of the driver.</param>
        /// <param name="isLicensed">   Is the driver with this name licensed.</param>
        public DriverChoiceViewModel(string name, string label, ImageSource icon, bool isLicensed,
                                     string reason)
        {
            _name       = name;
            _label      = label;
            _icon       = icon;
            _isLicensed = isLicensed;
            _reason     = reason;
        }

        /// <summary>
        /// Driver name.
        /// </summary>
        public string Name {
            get {
                return _name;
            }
        }

        /// <summary>
        /// Driver label.
        /// </summary>
        public string Label {
            get {
                return _label;
            }
        }

        /// <summary>
        /// Driver icon.
        /// </summary>
        public ImageSource Icon {
            get {
                return _icon;
            }
        }

        /// <summary>
        /// Is driver licensed.
        /// </summary>
        public bool IsLicensed {
            get {
                return _isLicensed;
            }
        }

        /// <summary>
        /// The reason for the license state of the driver with this name, if applicable.
        /// </summary>
        public string Reason {
            get {
                return _reason;
            }
        }

        /// <summary>
        /// This is used for display and debugging, for example "SQL (sql); licensed = True".
        /// </summary>
        public override string ToString()
        {
            return $"{Label} ({Name}); licensed = {IsLicensed}";
        }
    }
}
