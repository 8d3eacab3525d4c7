// The start of the web application: the data layer's helpers, the program's name, the global filters and the routes
// of the controllers; each session logs on to the database that the setting draritix:database names (of the
// settings file of the databases folder, as every program of the product reads it).
using System.Configuration;
using System.Web.Mvc;
using System.Web.Routing;
using Draritix.Producer.Data;

namespace Draritix.Producer.Web
{
    public class MvcApplication : Draritix.Web.HttpApplicationBase
    {
        protected void Application_Start()
        {
            GlobalState owner = GlobalState.ForMethod(nameof(Application_Start));
            ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(Application_Start));

            Draritix.Producer.UtilityBaseCore.RegisterHelpers(owner, executionOptions);
            AssemblyInfo.SetApplicationAssembly(owner, executionOptions, typeof(MvcApplication).Assembly);

            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RegisterRoutes(RouteTable.Routes);
        }

        protected void Session_Start()
        {
            GlobalState owner = GlobalState.FromAspNetFramework(Session.SessionID, nameof(Session_Start));

            ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(Session_Start));
            ConnectionManager connectionManager = DataContext.Current.ConnectionManager;

            Draritix.Data.Core.Providers.Providers.Register(owner, executionOptions, null, connectionManager, false, null);
            connectionManager.ReadSettingsFromFiles(owner, executionOptions, SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions), false, false, true, false);
            connectionManager.SetDatabaseFullName(owner, executionOptions, ConfigurationManager.AppSettings["draritix:database"]);
        }

        /// <summary>
        /// The controllers' actions by name, their arguments from the query or the form; the log-on page first.
        /// </summary>
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.MapRoute("Default", "{controller}/{action}", new { controller = "Account", action = "LogOn" });
        }
    }
}
