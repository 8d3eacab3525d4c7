// Stand-in for the Office tools runtime's add-in base (Microsoft.Office.Tools.AddInBase): the host creates the add-in with
// its factory and a service provider, calls Initialize, FinishInitialization (which raises Startup) and asks for the
// ribbons; on closing it calls OnShutdown (which raises Shutdown). Host items (the host's Application) come from the
// service provider that the host hands in.
using System;
using System.ComponentModel;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools
{
    public class AddInBase : Component
    {
        private readonly IServiceProvider _serviceProvider;

        protected AddInBase(object factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            HostFactory = factory;
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// The factory that the host handed to the add-in.
        /// </summary>
        public object HostFactory { get; }

        /// <summary>
        /// The provider of cached data: this host caches none.
        /// </summary>
        public object DataHost => null;

        public event EventHandler Startup;
        public event EventHandler Shutdown;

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

        protected virtual IRibbonExtension[] CreateRibbonObjects() => new IRibbonExtension[0];

        protected T GetHostItem<T>(Type type, string cookie) => (T)_serviceProvider.GetService(type);

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
