// Stand-in for the Office tools runtime's add-in base (Microsoft.Office.Tools.AddInBase): what a host program hands an
// add-in (its factory and a service provider that serves the host's objects) and the order in which it starts and stops
// it. The host program calls Start once it has created the add-in, and Stop when it closes.
using System;
using System.ComponentModel;

namespace Microsoft.Office.Tools
{
    /// <summary>
    /// Base of an add-in's start class. The host creates it with its factory and a service provider, then calls
    /// <see cref="Start"/>: Initialize, then FinishInitialization (where the add-in's own half raises Startup through
    /// OnStartup). <see cref="Stop"/> raises Shutdown through OnShutdown.
    /// </summary>
    public class AddInBase : Component, ISupportInitialize
    {
        private readonly IServiceProvider _serviceProvider;

        public AddInBase(object factory, IServiceProvider serviceProvider)
        {
            HostFactory = factory;
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// The form of the constructor that older generated add-ins call, with the host item's cookie and identifier.
        /// </summary>
        public AddInBase(object factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
            : this(factory, serviceProvider)
        {
        }

        /// <summary>
        /// The factory that the host handed the add-in.
        /// </summary>
        public object HostFactory { get; }

        /// <summary>
        /// The host's data binding source; the stand-in host has none.
        /// </summary>
        public ICachedDataProvider DataHost { get; protected set; }

        public event EventHandler Startup;

        public event EventHandler Shutdown;

        /// <summary>
        /// Starts the add-in as the host does once it has loaded it.
        /// </summary>
        public void Start()
        {
            Initialize();
            FinishInitialization();
        }

        /// <summary>
        /// Stops the add-in as the host does when it closes.
        /// </summary>
        public void Stop()
        {
            OnShutdown();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual void InitializeDataBindings()
        {
        }

        protected virtual void OnStartup()
        {
            Startup?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            Shutdown?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// One of the host's objects (its application object and the like), as its service provider serves it.
        /// </summary>
        protected T GetHostItem<T>(Type primaryType, string primaryCookie)
        {
            return (T)_serviceProvider?.GetService(primaryType);
        }

        /// <summary>
        /// The ribbons that the add-in hands the host once it has started; none unless the add-in gives them.
        /// </summary>
        protected virtual Microsoft.Office.Tools.Ribbon.IRibbonExtension[] CreateRibbonObjects()
        {
            return new Microsoft.Office.Tools.Ribbon.IRibbonExtension[0];
        }
    }
}

namespace Microsoft.VisualStudio.Tools.Applications.Deployment
{
    /// <summary>
    /// The VSTO installer's state of an add-in when it runs the add-in's post-deployment action.
    /// </summary>
    public enum AddInInstallationStatus
    {
        NewInstall,
        AlreadyInstalledNewVersion,
        InitializedInstall,
        InitializedNewVersion,
        Uninstall
    }

    /// <summary>
    /// What the VSTO installer hands a post-deployment action; no installer runs here, so nothing hands it.
    /// </summary>
    public class AddInPostDeploymentActionArgs
    {
        public AddInPostDeploymentActionArgs(AddInInstallationStatus installationStatus)
        {
            InstallationStatus = installationStatus;
        }

        public AddInInstallationStatus InstallationStatus { get; }
    }

    /// <summary>
    /// An add-in's action that the VSTO installer runs after it installs or removes the add-in.
    /// </summary>
    public interface IAddInPostDeploymentAction
    {
        void Execute(AddInPostDeploymentActionArgs args);
    }
}
