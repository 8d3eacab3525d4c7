// The log-on and log-off of the web application: the page that ActiveSessionAuthorizeAttribute sends a session
// without a user to, and the caller of DraritixAuthenticator.Login and Logoff.
using System.Web.Mvc;

namespace Draritix.Producer.Web.Controllers
{
    public class AccountController : BaseController
    {
        [HttpGet]
        public ActionResult LogOn(string returnUrl)
        {
            ViewBag.ReturnUrl = returnUrl;
            return View();
        }

        /// <summary>
        /// Logs the session on with the user's log on code and password; a refusal shows the log-on page again with
        /// the reason, a success goes on to the page asked for (the SQL page by default).
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult LogOn(string userLogOnCode, string password, string returnUrl)
        {
            GlobalState owner = GlobalState.FromAspNetFramework(Helpers.State.SessionId, nameof(LogOn));
            ExecutionOptions executionOptions = Draritix.Web.WebServerUtility.GetExecutionOptions(owner, Request, Draritix.Producer.Data.DataContext.Current.ConnectionManager);

            try
            {
                if (DraritixAuthenticator.Current.Login(owner, executionOptions, userLogOnCode, password, Request.RawUrl)
                    && DraritixAuthenticator.Current.CurrentUser != null)
                {
                    return Redirect(Url.IsLocalUrl(returnUrl) ? returnUrl : Url.Action("Index", "Sql"));
                }

                ModelState.AddModelError(string.Empty, "The log on was refused.");
            }
            catch (Exception exception)
            {
                ModelState.AddModelError(string.Empty, exception.Message);
            }

            Response.StatusCode = 401;
            ViewBag.ReturnUrl = returnUrl;
            return View();
        }

        public ActionResult LogOff()
        {
            DraritixAuthenticator.Current.Logoff(GlobalState.FromAspNetFramework(Helpers.State.SessionId, nameof(LogOff)), null);
            Session.Abandon();
            return RedirectToAction("LogOn");
        }
    }
}
