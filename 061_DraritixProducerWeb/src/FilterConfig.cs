/*
 * Adds one global MVC filter that handles exceptions thrown by any controller action.
 */
using System.Web;
using System.Web.Mvc;

namespace Draritix.Producer.Web
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
