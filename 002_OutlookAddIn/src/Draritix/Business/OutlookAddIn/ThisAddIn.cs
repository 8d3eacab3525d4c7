using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Office;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Draritix.Business.OutlookAddIn
{
    /// <summary>
    /// The add-in that Outlook loads: Outlook creates it with its factory and services, starts it, then asks for its ribbon
    /// (ActionsRibbon), whose Load starts the add-in's work (its utility, the log-on and the ribbon's state); on closing, it
    /// stops it.
    /// </summary>
    [Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObject(0)]
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.Outlook.OutlookAddInBase
    {
        private static readonly GlobalState owner = GlobalState.ForAuto("ThisAddIn", "owner");

        private static readonly ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null);

        /// <summary>
        /// The add-in's task panes in Outlook's windows.
        /// </summary>
        internal Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;

        /// <summary>
        /// The host's application, whose version the utility and the ribbon read.
        /// </summary>
        internal Outlook.Application VersionInfo;

        public ThisAddIn(Microsoft.Office.Tools.Outlook.Factory factory, IServiceProvider serviceProvider)
            : base(factory, serviceProvider)
        {
            AddInHost.OfficeFactory = factory;
        }

        /// <summary>
        /// The host's objects and the add-in's task panes, before the add-in starts.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            VersionInfo = GetHostItem<Outlook.Application>(typeof(Outlook.Application), "Application");
            AddInHost.AddInInstance = this;
            System.Windows.Forms.Application.EnableVisualStyles();
            CustomTaskPanes = AddInHost.OfficeFactory.CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
        }

        protected override void FinishInitialization()
        {
            InternalStartup();
            OnStartup();
        }

        /// <summary>
        /// The ribbon that the add-in hands Outlook.
        /// </summary>
        protected override IRibbonExtension[] CreateRibbonObjects()
        {
            return new IRibbonExtension[] { new ActionsRibbon() };
        }

        private void InternalStartup()
        {
            Startup += ThisAddIn_Startup;
            Shutdown += ThisAddIn_Shutdown;
        }

        /// <summary>
        /// Registers the add-in's assembly as the application's and the thread that Outlook calls the add-in on.
        /// </summary>
        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            AssemblyInfo.SetApplicationAssembly(owner, executionOptions, System.Reflection.Assembly.GetExecutingAssembly());
            ErrorToTrace.Initialize(owner, executionOptions);
            OfficeUtility.RegisterHostUIThread(owner, executionOptions);

            DraritixTrace.WriteLine(owner, executionOptions, "Execute ThisAddIn_Startup.", "bustan010");
        }

        /// <summary>
        /// Cancels the start still under way, saves the settings of a utility that started and closes the connection; a
        /// failure to save or close is traced and passed over.
        /// </summary>
        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            ActionsRibbon.StartupCancellationToken.Cancel();

            DraritixTrace.WriteLine(owner, executionOptions, "Shut down add-in.", "bustan011");

            try
            {
                if (UtilityBaseCore.CurrentInitialized)
                {
                    ApplicationUtility.Current.SaveApplicationSettings(owner, executionOptions, true);
                }

                Business.Data.DataContext.Current.GetConnectionManager(owner, executionOptions).Close(owner, executionOptions, true, true);
            }
            catch (Exception x)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during {nameof(ThisAddIn_Shutdown)}: {x}", "bustan012", loggingLevel: LoggingLevel.Warning);
            }
        }
    }
}
