using System;
using Draritix.Basics;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Mvc;

namespace Draritix.Cloud.Shared;

/// <summary>
/// GenICE implementation of the Draritix Controller.
/// </summary>
public abstract class DraritixController
    :
    Controller
{
    
    /// <summary>
    /// Controller already derives from ControllerBase, so this class cannot build on
    /// DraritixControllerBase and repeats its overrides. Codes itgenice003 to 008 belong here and
    /// 009 to 016 belong there. Keep them unique so a log entry identifies both the base class and
    /// the overload. NonAction stops MVC from routing this public override as an action on every
    /// derived controller.
    /// </summary>
    [NonAction]
    public override RedirectToActionResult RedirectToAction(string actionName, object? routeValues)
    {
        // All RedirectToAction overloads share this state name, so only the message code tells
        // them apart in the trace.
        GlobalState state = GlobalState.FromAspNetCore("RedirectToAction");

        ExecutionOptions options = 
            AspNetCoreHelper.GetExecutionOptions(
                state,
                HttpContext
            );
        
        // The trace line records intent only. The redirect happens later, when MVC executes the
        // returned result. Concatenating a null actionName yields an empty string, so the log
        // shows '' instead of throwing.
        DraritixTrace.WriteLine(
            state,
            options,
            "Redirect to action '" + actionName + "' using route values.",
            "itgenice003",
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

        DraritixTrace.WriteLine(
            state,
            options,
            $"Redirect to action '{actionName}' using controller '{controllerName}' using route values.",
            "itgenice004",
            LoggingLevel.Debug,
            value: actionName
        );

        // Routing and URL generation stay with the base class; the override adds only the trace
        // line.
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

        // Both names are checked before the trace line, so a rejected call throws without logging
        // a redirect. Empty strings are rejected as well as null.
        if (String.IsNullOrEmpty(actionName))
        {
            throw new DraritixSystemException(
                state,
                options,
                "itgenice001",
                "Missing action name."
            );
        }

        if (String.IsNullOrEmpty(controllerName))
        {
            throw new DraritixSystemException(
                state,
                options,
                "itgenice002",
                "Missing controller name."
            );
        }

        DraritixTrace.WriteLine(
            state,
            options,
            $"Redirect to action '{actionName}' using controller '{controllerName}'.",
            "itgenice005",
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
            "itgenice006",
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

        // Unlike the action overloads, this passes no addOnValue, so the URL appears only in the
        // message text.
        DraritixTrace.WriteLine(
            state,
            options,
            "Permanent redirect to URL '" + url + "'.",
            "itgenice007",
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
            "itgenice008",
            LoggingLevel.Debug
        );
                
        return base.Redirect(url);
    }
}
