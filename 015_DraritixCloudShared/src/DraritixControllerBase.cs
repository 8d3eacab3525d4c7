using System;
using Draritix.Basics;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Mvc;

namespace Draritix.Cloud.Shared;

/// <summary>
/// GenICE implementation of the Draritix Controller of ControllerBase.
/// </summary>
public abstract class DraritixControllerBase
    :
    ControllerBase
{
    
    /// <summary>
    /// Create an action to execute in another controller with route values.
    /// </summary>
    /// <param name="actionName">Action to pass from the controller.</param>
    /// <param name="routeValues">Route values.</param>
    /// <returns>Action to execute in another controller.</returns>
    [NonAction]
    public override RedirectToActionResult RedirectToAction(string actionName, object? routeValues)
    {
        // ControllerBase has no view support, so this base serves controllers that return data
        // rather than views. DraritixController mirrors these overrides for Controller with codes
        // itgenice003 to 008. Keep the codes here unique as well.
        GlobalState state = GlobalState.FromAspNetCore("RedirectToAction");

        // Options come from the current request's HttpContext. The trace line and the exceptions
        // below both use them.
        ExecutionOptions options = 
            AspNetCoreHelper.GetExecutionOptions(
                state,
                HttpContext
            );
        
        DraritixTrace.WriteLine(
            state,
            options,
            "Redirect to action '" + actionName + "' using route values.",
            "itgenice009",
            LoggingLevel.Debug,
            value: actionName
        );
        
        return base.RedirectToAction(actionName, routeValues);
    }

    /// <summary>
    /// Create an action to another controller and pass the route values.
    /// </summary>
    /// <param name="actionName">Action to pass from the controller.</param>
    /// <param name="controllerName">Name of the controller to direct to.</param>
    /// <param name="routeValues">Route values.</param>
    /// <returns>Action to execute in another controller.</returns>
    [NonAction]
    public override RedirectToActionResult RedirectToAction(string actionName, string controllerName, object? routeValues)
    {
        GlobalState state = GlobalState.FromAspNetCore("RedirectToAction");

        ExecutionOptions options = 
            AspNetCoreHelper.GetExecutionOptions(
                state,
                HttpContext
            );

        // Interpolation turns a null actionName or controllerName into an empty string, so the
        // message reads '' rather than failing.
        DraritixTrace.WriteLine(
            state,
            options,
            $"Redirect to action '{actionName}' using controller '{controllerName}' using route values.",
            "itgenice010",
            LoggingLevel.Debug,
            value: actionName
        );

        return base.RedirectToAction(actionName, controllerName, routeValues);
    }

    /// <summary>
    /// Create an action to another controller.
    /// </summary>
    /// <param name="actionName">Action to pass from the controller.</param>
    /// <param name="controllerName">Name of the controller to direct to.</param>
    /// <returns>Action to execute in another controller.</returns>
    [NonAction]
    public override RedirectToActionResult RedirectToAction(string actionName, string controllerName)
    {
        GlobalState state = GlobalState.FromAspNetCore("RedirectToAction");

        ExecutionOptions options = 
            AspNetCoreHelper.GetExecutionOptions(
                state,
                HttpContext
            );

        // IsNullOrEmpty does not trim, so a name made only of spaces passes this check and reaches
        // the base call.
        if (String.IsNullOrEmpty(actionName))
        {
            throw new DraritixSystemException(
                state,
                options,
                "itgenice011",
                "Missing action name."
            );
        }

        // This check runs only after the action name passes. If both names are missing, the
        // exception carries itgenice011, the action-name code, never itgenice012.
        if (String.IsNullOrEmpty(controllerName))
        {
            throw new DraritixSystemException(
                state,
                options,
                "itgenice012",
                "Missing controller name."
            );
        }

        // Logged only after both checks pass, so itgenice013 always has a non-empty action and
        // controller.
        DraritixTrace.WriteLine(
            state,
            options,
            $"Redirect to action '{actionName}' using controller '{controllerName}'.",
            "itgenice013",
            LoggingLevel.Debug,
            value: actionName
        );

        return base.RedirectToAction(actionName, controllerName);
    }

    /// <summary>
    /// Create an action to execute.
    /// </summary>
    /// <param name="actionName">Action to pass from the controller.</param>
    /// <returns>Action to execute.</returns>
    [NonAction]
    public override RedirectToActionResult RedirectToAction(string actionName)
    {
        GlobalState state = GlobalState.FromAspNetCore("RedirectToAction");

        ExecutionOptions options = 
            AspNetCoreHelper.GetExecutionOptions(
                state,
                HttpContext
            );
        
        DraritixTrace.WriteLine(
            state,
            options,
            "Redirect to action '" + actionName + "'.",
            "itgenice014",
            LoggingLevel.Debug,
            value: actionName
        );
        
        return base.RedirectToAction(actionName);
    }

    /// <summary>
    /// Create a permanent Redirect (the 301 status code is returned).
    /// </summary>
    /// <param name="url">URL to redirect permanently to.</param>
    /// <returns>An instance of the <see cref="RedirectResult" /> for the redirect to the specified URL.</returns>
    public override RedirectResult RedirectPermanent(string url)
    {
        GlobalState state = GlobalState.FromAspNetCore("RedirectPermanent");

        ExecutionOptions options = 
            AspNetCoreHelper.GetExecutionOptions(
                state,
                HttpContext
            );

        // The URL is written verbatim into the trace, including any query string it carries.
        DraritixTrace.WriteLine(
            state,
            options,
            "Permanent redirect to URL '" + url + "'.",
            "itgenice015",
            LoggingLevel.Debug
        );
                
        return base.RedirectPermanent(url);
    }

    /// <summary>
    /// Create an redirect to the other URL.
    /// </summary>
    /// <param name="url">URL to redirect.</param>
    /// <returns>An instance of the <see cref="RedirectResult" /> for the redirect to the specified URL.</returns>
    public override RedirectResult Redirect(string url)
    {
        // The state name differs from the one in RedirectPermanent, and so does the message code.
        // Either identifies which kind of URL redirect was issued.
        GlobalState state = GlobalState.FromAspNetCore("Redirect");

        ExecutionOptions options = 
            AspNetCoreHelper.GetExecutionOptions(
                state,
                HttpContext
            );

        DraritixTrace.WriteLine(
            state,
            options,
            "Contextual redirect to URL '" + url + "'.",
            "itgenice016",
            LoggingLevel.Debug
        );
                
        return base.Redirect(url);
    }
}
