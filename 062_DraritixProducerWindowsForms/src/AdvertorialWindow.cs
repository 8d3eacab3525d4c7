/*
 * Hosts an AdvertorialViewModel in a window. The constructor hands the model to the base window,
 * rejects a null model with a system exception before building the component tree, and then names
 * the window. A lazily created command closes it.
 */
using Draritix.Basics;
using Draritix.Producer.Data;


namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Window presenting an advertorial.
    /// </summary>
    public partial class AdvertorialWindow : ApplicationWindowBase<AdvertorialViewModel>
    {
        public AdvertorialWindow(GlobalState owner,
            ExecutionOptions executionOptions)
            : this(owner, executionOptions, null)
        {
        }

        public AdvertorialWindow(GlobalState owner,
            ExecutionOptions executionOptions,
            AdvertorialViewModel model)
            : base(owner, executionOptions, model)
        {
            // The base constructor has already run with the model by the time this check throws.
            if (model == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenaww001",
                    "Model missing.");

            }

            InitializeComponent();

            Name = "WPF_Advertorial";
        }

        /// <summary>
        /// Built on the first read of CloseCommand and reused afterwards.
        /// </summary>
        RelayCommand _closeCommand = null;

        public RelayCommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    _closeCommand = new RelayCommand(execute => CloseExecuted(), null);
                }

                return _closeCommand;
            }
        }

        void CloseExecuted()
        {
            Close();
        }
    }
}
