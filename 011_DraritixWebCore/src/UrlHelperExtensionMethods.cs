/*
 * Extension methods on ASP.NET Core's IUrlHelper that build action, route and Razor Page URLs.
 * Each one hands its arguments to the matching framework URL method and turns a null helper or an
 * empty result into a DraritixSystemException, tagged with the caller's GlobalState and
 * ExecutionOptions. Shorter RouteUrlChecked and PageChecked overloads fill the missing arguments
 * with null and delegate to the longest overload of their family. The two *LinkChecked methods
 * first fill a missing protocol and host from the current request, so the URL comes out absolute.
 */
using Draritix.Basics;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.AspNetCore.Routing;
using System.Linq;

namespace Draritix.Web.Core;

/// <summary>
/// Every checked helper either returns a non-empty URL or throws DraritixSystemException with a
/// distinct code. Callers can therefore rely on a usable link and never get null or "". Each code
/// appears at exactly one throw site, so keep codes unique when adding overloads.
/// </summary>
public static class UrlHelperExtensionMethods
{
  /// <summary>
  /// Formats route values for error messages only, as key='value' pairs in dictionary order; for
  /// example new { id = 5, tab = "a" } gives "id='5', tab='a'". Both null and an object without
  /// properties give "(none)", so the message never ends in an empty list.
  /// </summary>
  private static string DumpRouteValues(
    object? values
  )
  {
    if (values is null)
    {
      return "(none)";
    }

    // RouteValueDictionary reads the public properties of an anonymous object, or copies the
    // entries if it is already a dictionary, which is why any of these shapes can be passed as
    // values.
    var routeValueDictionary = new RouteValueDictionary(values);
    if (routeValueDictionary.Count == 0)
    {
      return "(none)";
    }

    return string.Join(", ", routeValueDictionary.Select(a => $"{a.Key}='{a.Value}'"));
  }

  /// <summary>
  /// With no arguments the framework resolves a URL for the action of the current request, using
  /// its ambient route values.
  /// </summary>
  public static string ActionChecked(this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions)
  {
    // The null check runs first so that a missing helper reports its own code rather than
    // surfacing as a NullReferenceException from the Action call.
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs012", "Missing helper.");
    }

    var result = helper.Action();
    if (string.IsNullOrEmpty(result))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs001", "Could not resolve URL for action.");
    }

    return result;
  }

  public static string ActionChecked(this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions, string action)
  {
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs013", "Missing helper.");
    }

    var result = helper.Action(action);
    if (string.IsNullOrEmpty(result))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs002", $"Could not resolve URL for action '{action}'.");
    }

    return result;
  }

  public static string ActionChecked(this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions, string action, object? values)
  {
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs014", "Missing helper.");
    }

    var result = helper.Action(action, values);
    if (string.IsNullOrEmpty(result))
    {
      // Only this throw site passes extra constructor arguments beyond the message, ending with
      // the action name.
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs003", $"Could not resolve URL for action '{action}' with route values {DumpRouteValues(values)}.", null, null, action);
    }

    return result;
  }

  public static string ActionChecked(this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions, string action, string controller)
  {
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs011", "Missing helper.");
    }

    var result = helper.Action(action, controller);
    if (string.IsNullOrEmpty(result))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs004", $"Could not resolve URL for action '{action}' on controller '{controller}'.");
    }

    return result;
  }

  public static string ActionChecked(this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions, string action, string controller, object? values)
  {
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs015", "Missing helper.");
    }

    var result = helper.Action(action, controller, values);
    if (string.IsNullOrEmpty(result))
    {
      // The messages from here to the fragment overload have the same text, so their codes are
      // what tell these overloads apart in a log.
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs005", $"Could not resolve URL for action '{action}' on controller '{controller}' with route values {DumpRouteValues(values)}.");
    }

    return result;
  }

  public static string ActionChecked(this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions, string action, string controller, object? values, string protocol)
  {
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs016", "Missing helper.");
    }

    // The protocol and host arguments make the framework produce an absolute URL rather than a
    // path.
    var result = helper.Action(action, controller, values, protocol);
    if (string.IsNullOrEmpty(result))
    {
      // The protocol does not appear in this message, so a failure that depends on the scheme is
      // traced through the code.
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs006", $"Could not resolve URL for action '{action}' on controller '{controller}' with route values {DumpRouteValues(values)}.");
    }

    return result;
  }

  public static string ActionChecked(this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions, string action, string controller, object? values, string protocol, string host)
  {
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs017", "Missing helper.");
    }

    var result = helper.Action(action, controller, values, protocol, host);
    if (string.IsNullOrEmpty(result))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs007", $"Could not resolve URL for action '{action}' on controller '{controller}' with route values {DumpRouteValues(values)}.");
    }

    return result;
  }

  public static string ActionChecked(this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions, string action, string controller, object? values, string protocol, string host, string fragment)
  {
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs018", "Missing helper.");
    }

    // All six inputs go on one UrlActionContext and are passed to the core IUrlHelper.Action
    // method, which is the only call here that also carries the fragment.
    var urlActionContext = new UrlActionContext
    {
      Action = action,
      Controller = controller,
      Host = host,
      Values = values,
      Protocol = protocol,
      Fragment = fragment
    };

    var result = helper.Action(urlActionContext);
    if (string.IsNullOrEmpty(result))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs008", $"Could not resolve URL for action '{action}' on controller '{controller}' with route values {DumpRouteValues(values)}.");
    }

    return result;
  }

  public static string RouteUrlChecked(this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions, object? values)
  {
    // Each shorter overload checks the helper itself, even though the full overload checks it
    // again, so a null helper reports the code of the overload the caller actually used instead of
    // itgenuhs024.
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs019", "Missing helper.");
    }

    // A null route name leaves route selection to the supplied values alone.
    return RouteUrlChecked(helper, owner, executionOptions, null, values, null, null, null);
  }

  public static string RouteUrlChecked(this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions, string routeName)
  {
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs020", "Missing helper.");
    }

    return RouteUrlChecked(helper, owner, executionOptions, routeName, null, null, null, null);
  }

  public static string RouteUrlChecked(this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions, string routeName, object? values)
  {
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs021", "Missing helper.");
    }

    return RouteUrlChecked(helper, owner, executionOptions, routeName, values, null, null, null);
  }

  public static string RouteUrlChecked(this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions, string routeName, object? values, string protocol)
  {
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs022", "Missing helper.");
    }

    return RouteUrlChecked(helper, owner, executionOptions, routeName, values, protocol, null, null);
  }

  public static string RouteUrlChecked(this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions, string routeName, object? values, string protocol, string host)
  {
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs023", "Missing helper.");
    }

    return RouteUrlChecked(helper, owner, executionOptions, routeName, values, protocol, host, null);
  }

  public static string RouteUrlChecked(this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions, string routeName, object? values, string protocol, string host, string fragment)
  {
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs024", "Missing helper.");
    }

    // Null protocol, host and fragment are left for the framework to handle, so the shorter
    // overloads add nothing of their own beyond the helper check.
    var urlRouteContext = new UrlRouteContext
    {
      RouteName = routeName,
      Values = values,
      Protocol = protocol,
      Host = host,
      Fragment = fragment
    };

    var result = helper.RouteUrl(urlRouteContext);
    if (string.IsNullOrEmpty(result))
    {
      // The message names only the route; with a null route name it shows ''.
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs009", $"Could not resolve URL for route '{routeName}'.");
    }

    return result;
  }

  /// <summary>
  /// Unlike the RouteUrlChecked overloads, these shorter PageChecked overloads skip the helper
  /// check, so a null helper passed to any of them reports itgenuhs025 from the full overload.
  /// </summary>
  public static string PageChecked(this IUrlHelper urlHelper, GlobalState owner, ExecutionOptions? executionOptions, string pageName)
  {
    // The literal null binds to the string pageHandler overload rather than the object values one,
    // because string is the more specific parameter type.
    return PageChecked(urlHelper, owner, executionOptions, pageName, null);
  }

  public static string PageChecked(this IUrlHelper urlHelper, GlobalState owner, ExecutionOptions? executionOptions, string pageName, string pageHandler)
  {
    return PageChecked(urlHelper, owner, executionOptions, pageName, pageHandler, null);
  }

  public static string PageChecked(this IUrlHelper urlHelper, GlobalState owner, ExecutionOptions? executionOptions, string pageName, object? values)
  {
    return PageChecked(urlHelper, owner, executionOptions, pageName, null, values);
  }

  public static string PageChecked(this IUrlHelper urlHelper, GlobalState owner, ExecutionOptions? executionOptions, string pageName, string pageHandler, object? values)
  {
    return PageChecked(urlHelper, owner, executionOptions, pageName, pageHandler, values, null);
  }

  public static string PageChecked(this IUrlHelper urlHelper, GlobalState owner, ExecutionOptions? executionOptions, string pageName, string pageHandler, object? values, string protocol)
  {
    return PageChecked(urlHelper, owner, executionOptions, pageName, pageHandler, values, protocol, null);
  }

  public static string PageChecked(this IUrlHelper urlHelper, GlobalState owner, ExecutionOptions? executionOptions, string pageName, string pageHandler, object? values, string protocol, string host)
  {
    return PageChecked(urlHelper, owner, executionOptions, pageName, pageHandler, values, protocol, host, null);
  }

  public static string PageChecked(this IUrlHelper urlHelper, GlobalState owner, ExecutionOptions? executionOptions, string pageName, string pageHandler, object? values, string protocol, string host, string fragment)
  {
    // Every PageChecked chain ends here, so this is the single helper check for the whole page
    // family.
    if (urlHelper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs025", "Missing helper.");
    }

    // The helper is passed to the framework's Page extension, which takes all six page arguments
    // directly, so no context object is built.
    var result = urlHelper.Page(pageName, pageHandler, values, protocol, host, fragment);
    if (string.IsNullOrEmpty(result))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs010", $"Could not resolve URL for page '{pageName}'.");
    }

    return result;
  }

  /// <summary>
  /// All parameters after executionOptions are optional, so a call with none of them still yields
  /// an absolute URL for the current request's protocol and host.
  /// </summary>
  public static string ActionLinkChecked(
    this IUrlHelper helper, GlobalState owner, ExecutionOptions? executionOptions,
    string? action = null,
    string? controller = null,
    object? values = null,
    string? protocol = null,
    string? host = null,
    string? fragment = null
    )
  {
    // The check must come before ActionContext is read, because that read would otherwise fail on
    // a null helper.
    if (helper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs026", "Missing helper.");
    }

    var httpContext = helper.ActionContext.HttpContext;

    protocol ??= httpContext.Request.Scheme;
    // ToUriComponent gives the host in its URI form, including the port when the request carried
    // one, so no port is lost.
    host ??= httpContext.Request.Host.ToUriComponent();

    // The call ends in the fragment overload, so a failure here reports itgenuhs008 or, for a null
    // helper, has already reported itgenuhs026.
    return ActionChecked(helper, owner, executionOptions, action, controller, values, protocol, host, fragment);
  }

  /// <summary>
  /// Same as ActionLinkChecked, but for Razor Pages, ending in the full PageChecked overload and
  /// reporting itgenuhs010 when no URL can be built.
  /// </summary>
  public static string PageLinkChecked(
    this IUrlHelper urlHelper,
    GlobalState owner, ExecutionOptions? executionOptions,
    string? pageName = null,
    string? pageHandler = null,
    object? values = null,
    string? protocol = null,
    string? host = null,
    string? fragment = null
    )
  {
    if (urlHelper is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuhs027", "Missing helper.");
    }

    var httpContext = urlHelper.ActionContext.HttpContext;

    // A caller-supplied protocol or host always wins; only nulls are replaced from the current
    // request.
    protocol ??= httpContext.Request.Scheme;
    host ??= httpContext.Request.Host.ToUriComponent();

    return PageChecked(urlHelper, owner, executionOptions, pageName, pageHandler, values, protocol, host, fragment);
  }
}
