#pragma warning disable 1591

using System.Diagnostics;
using System.Windows;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    public class AboutWindow : ApplicationWindowBase<AboutViewModel>, System.Windows.Markup.IComponentConnector
    {
        #region Constructors

        public AboutWindow(GlobalState owner, ExecutionOptions executionOptions)
                : base(owner, executionOptions, null)
        {
            InitializeComponent();

            Name = "WPF_About";
        }

        public AboutWindow(GlobalState owner, ExecutionOptions executionOptions, AboutViewModel model)
                : base(owner, executionOptions, model)
        {
            if (model == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions, "itgenaww001",
                    "Model missing.");
            }

            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(SimpleCloseCommand));
            }
        }

        #endregion Properties

        #region Methods

        #region SimpleCommandHandlers

        private void SimpleCloseCommand(object dummy)
        {
            Close();
        }

        #endregion SimpleCommandHandlers

        #endregion Methods

        #region Fields

        private RelayCommand _closeCommand;
        private bool _contentLoaded;

        #endregion Fields

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.14.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Draritix.Producer.Windows.Forms;component/wpf/aboutwindow.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.14.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.14.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }
    }
}
