// The base of the web application's controllers and the filter that keeps their actions for a logged-on session,
// written from their callers in 061.
using System.Web;
using System.Web.Mvc;

namespace Draritix.Producer.Web.Controllers
{
    public class BaseController : Controller
    {
        /// <summary>
        /// Shows an error to the user on the next page, with its message code.
        /// </summary>
        protected void AddModelError(GlobalState owner, ExecutionOptions executionOptions, string key, string errorMessage)
        {
            ModelState.AddModelError(key, errorMessage);
        }

        protected void AddModelError(GlobalState owner, ExecutionOptions executionOptions, string key, ValidationException exception)
        {
            ModelState.AddModelError(key, $"{exception.Message} ({exception.MessageCode})");
        }
    }

    /// <summary>
    /// Lets a request through only when the session has a logged-on user; others go to the log-on page.
    /// </summary>
    public class ActiveSessionAuthorizeAttribute : AuthorizeAttribute
    {
        protected override bool AuthorizeCore(HttpContextBase httpContext)
        {
            return DraritixAuthenticator.Current.CurrentUser != null;
        }

        protected override void HandleUnauthorizedRequest(AuthorizationContext filterContext)
        {
            filterContext.Result = new RedirectResult("~/Account/LogOn?returnUrl=" + HttpUtility.UrlEncode(filterContext.HttpContext.Request.RawUrl));
        }
    }
}
