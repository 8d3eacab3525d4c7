/*
 * Bridges one ASP.NET Core request and the cloud module runtime. It reads query, header, route,
 * body and form data from the current HttpContext. It also gathers a response (status code, text
 * or binary body, content type, extra headers, template choice) in private fields for other code
 * to read back. SetHttpContext clears those shared response fields, so an instance pointed at a
 * new request starts from a blank response. Module execution finds an integration provider in the
 * execution options, looks the module up by application and module code, and either runs its PSQL
 * source through that provider's manager or returns the stored source. Form readers and module
 * executors attach their keys or codes to an exception's Data before rethrowing, and subclasses
 * supply logging, breadcrumbs, module lookup, the admin TOTP secret and security auditing.
 */
using System.Net;
using System.Text;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Primitives;

namespace Draritix.Cloud.Shared;

public abstract class DraritixCloudIntegrationBaseProvider: ICloudServerIntegrationProvider
{
  /// <summary>
  /// The HTTP context, the manager and the server cache are required; a null application model is
  /// accepted. Without an application model, ExecuteApplicationModule and
  /// ExecuteApplicationModuleObject have no fallback when the caller passes no application code.
  /// owner and executionOptions are used here only to build the exceptions.
  /// </summary>
  public DraritixCloudIntegrationBaseProvider(
    GlobalState                      owner,
    ExecutionOptions                 executionOptions,
    IProviderManager                 manager,
    HttpContext                      httpContext,
    ApplicationModel                 applicationModel,
    DraritixCloudServerCache        serverCache
  )
  {
    // The checks run in this order, so when several arguments are null, the HTTP context error is
    // the one reported.
    if (httpContext is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp011",
        "HTTP context is null."
      );
    }

    if (manager is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp019",
        "Manager is null."
      );
    }

    if (serverCache is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp024",
        "Server cache is null."
      );
    }

    HttpContext      = httpContext;
    Manager          = manager;
    ApplicationModel = applicationModel;
    ServerCache      = serverCache;
  }

  /// <summary>
  /// Subclasses decide where exceptions are written. Unlike most members here, executionOptions may
  /// be null. The message id, application name and version are optional context.
  /// </summary>
  public abstract void WriteToLogging(
    GlobalState      owner,
    ExecutionOptions? executionOptions,
    Exception          ex,
    Guid?            messageId,
    string?          applicationName,
    string?          applicationVersion
    );

  /// <summary>
  /// After construction this changes only through SetHttpContext, which clears the collected
  /// response in the same call.
  /// </summary>
  public HttpContext? HttpContext { get; private set; }

  /// <summary>
  /// Set once in the constructor. The module executors below use the Manager of the provider found
  /// in the execution options, which need not be this instance.
  /// </summary>
  public IProviderManager? Manager { get; }

  /// <summary>
  /// Supplies the fallback application code for module execution when the caller passes none; may
  /// be null.
  /// </summary>
  public ApplicationModel? ApplicationModel { get; }

  public DraritixCloudServerCache? ServerCache { get; }

  /// <summary>
  /// Null clears the status code. Old and new values are compared as nullable HttpStatusCode, so
  /// setting the same code again, or null over null, only writes the no-change trace and leaves the
  /// field as is.
  /// </summary>
  public void SetResponseStatusCode(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    HttpStatusCode?  statusCode
    )
  {
    if (_responseHttpStatusCode != statusCode)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Change response status code from {_responseHttpStatusCode} to {statusCode}.",
        "itgenclp037",
        LoggingLevel.Info
      );

      _responseHttpStatusCode = statusCode;
    }
    else
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"No change needed in response status code {_responseHttpStatusCode}.",
        "itgenclp038",
        LoggingLevel.Info
      );
    }
  }

  /// <summary>
  /// Returns null until a code is set, and again after SetHttpContext resets the response. The
  /// trace is written on every call.
  /// </summary>
  public HttpStatusCode? GetResponseStatusCode(
    GlobalState      owner,
    ExecutionOptions executionOptions
    )
  {
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Retrieved current response status code {_responseHttpStatusCode}.",
      "itgenclp039",
      LoggingLevel.Info
    );

    return _responseHttpStatusCode;
  }

  /// <summary>
  /// Replaces any text gathered so far rather than appending to it. A null content still creates a
  /// builder, because StringBuilder treats a null start value as empty. GetResponseBodyText then
  /// returns an empty string rather than null, while the traced length is 0 in both cases. Example:
  /// "abc" traces 3 characters.
  /// </summary>
  public void SetResponseBodyText(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           content
    )
  {
    var length = content?.Length ?? 0;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Set response body text to {length:N0} characters.",
      "itgenclp040",
      LoggingLevel.Info,
      rowCount: length
    );

    _responseBodyText = new StringBuilder(content);
  }

  /// <summary>
  /// Unlike the setter, this writes no trace. On a fresh or reset response, the first append starts
  /// a builder holding the content, and later appends add to it. Example: setting "a" and then
  /// appending "b" and "c" yields "abc". Appending null adds nothing.
  /// </summary>
  public void AppendToResponseBodyText(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           content
    )
  {
    if (_responseBodyText == null)
    {
      _responseBodyText = new StringBuilder(content);
    }
    else
    {
      _responseBodyText.Append(content);
    }
  }

  /// <summary>
  /// Each call builds a new string from the builder, so a returned string does not change when text
  /// is appended later. Null means neither the setter nor the append ran since the last reset.
  /// </summary>
  public string? GetResponseBodyText(
    GlobalState      owner,
    ExecutionOptions executionOptions
    )
  {
    var result = _responseBodyText?.ToString();

    var length = result?.Length ?? 0;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Get response body text of {length:N0} characters.",
      "itgenclp041",
      LoggingLevel.Info,
      rowCount: length
    );

    return result;
  }

  /// <summary>
  /// Stores the caller's array reference as given, so later changes to that array show through
  /// GetResponseBodyBinary. Text and binary bodies live in separate fields, and neither setter
  /// clears the other.
  /// </summary>
  public void SetResponseBodyBinary(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    byte[]?          content
    )
  {
    var length = content != null ? content.Length : 0;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Set response body binary to {length:N0} bytes.",
      "itgenclp042",
      LoggingLevel.Info,
      rowCount: length
    );

    _responseBodyBinary = content;
  }

  /// <summary>
  /// Returns the stored reference itself, or null when no binary body was set since the last reset.
  /// </summary>
  public byte[]? GetResponseBodyBinary(
    GlobalState      owner,
    ExecutionOptions executionOptions
    )
  {
    var result = _responseBodyBinary;

    var length = result?.Length ?? 0;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Got response body binary of {length:N0} bytes.",
      "itgenclp043",
      LoggingLevel.Info,
      rowCount: length
    );

    return result;
  }

  /// <summary>
  /// The comparison is ordinal, so "text/html" replacing "Text/HTML" counts as a change and is
  /// logged as one.
  /// </summary>
  public void SetResponseContentType(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           contentType
    )
  {
    if (_responseContentType != contentType)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Change response content type from {_responseContentType} to {contentType}.",
        "itgenclp045",
        LoggingLevel.Info
      );

      _responseContentType = contentType;
    }
    else
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"No change needed in response content type {_responseContentType}.",
        "itgenclp044",
        LoggingLevel.Info
      );
    }
  }

  /// <summary>
  /// Hands out the live list rather than a copy, so entries a caller adds or removes change what
  /// later readers see. The field is initialized to an empty list and reset to one, and is never
  /// assigned null. Despite the nullable return type, reading Count below cannot hit null.
  /// </summary>
  public List<(string key, string value)>? GetResponseHeaderValues(
    GlobalState      owner,
    ExecutionOptions executionOptions
    )
  {
    var result = _responseHttpHeaderValues;

    var count = result.Count;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Get response {count:N0} response header values.",
      "itgenclp054",
      LoggingLevel.Info,
      rowCount: count
    );

    return result;
  }

  /// <summary>
  /// Appends rather than replaces. Calling it twice with key "X-A" leaves two entries, and nothing
  /// here merges or removes earlier ones. The trace names the key but leaves the value out.
  /// </summary>
  public void SetResponseHeaderValue(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           key,
    string           value
    )
  {
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Change response header '{key}' to a value.",
      "itgenclp046",
      LoggingLevel.Info
    );

    _responseHttpHeaderValues.Add((key, value));
  }

  /// <summary>
  /// Null until a content type is set after the last reset.
  /// </summary>
  public string? GetResponseContentType(
    GlobalState      owner,
    ExecutionOptions executionOptions
    )
  {
    var result = _responseContentType;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Get response content type being '{result}'.",
      "itgenclp047",
      LoggingLevel.Info
    );

    return result;
  }

  /// <summary>
  /// The flag is false after construction and after each reset. Only an actual change is logged as
  /// a change.
  /// </summary>
  public void SetResponseUseTemplate(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    bool             useTemplate
    )
  {
    if (_responseUseTemplate != useTemplate)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Change response use template {_responseUseTemplate} to {useTemplate}.",
        "itgenclp048",
        LoggingLevel.Info
      );

      _responseUseTemplate = useTemplate;
    }
    else
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"No change needed in response use template {_responseUseTemplate}.",
        "itgenclp049",
        LoggingLevel.Info
      );
    }
  }

  public bool GetResponseUseTemplate(
    GlobalState      owner,
    ExecutionOptions executionOptions
    )
  {
    var result = _responseUseTemplate;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Get response use template being '{result}'.",
      "itgenclp050",
      LoggingLevel.Info
    );

    return result;
  }

  /// <summary>
  /// Null is allowed and clears the step name. The comparison is ordinal, as for the content type.
  /// </summary>
  public void SetTemplateStepName(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string?          stepName
    )
  {
    if (_responseTemplateStepName != stepName)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Change response template {_responseTemplateStepName} to {stepName}.",
        "itgenclp051",
        LoggingLevel.Info
      );

      _responseTemplateStepName = stepName;
    }
    else
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"No change needed in response template {_responseTemplateStepName}.",
        "itgenclp052",
        LoggingLevel.Info
      );
    }
  }

  /// <summary>
  /// Null unless a step name was set since the last reset. It is stored apart from the use-template
  /// flag, and nothing here ties the two together.
  /// </summary>
  public string? GetTemplateStepName(
    GlobalState      owner,
    ExecutionOptions executionOptions
    )
  {
    var result = _responseTemplateStepName;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Get response use template step name being '{result}'.",
      "itgenclp053",
      LoggingLevel.Info
    );

    return result;
  }

  /// <summary>
  /// Key lookup in the parsed ASP.NET Core query collection ignores case. When a parameter repeats,
  /// as in ?id=1&amp;id=2, only "1" is returned, while GetRequestQueryParameterValues returns both.
  /// An absent key gives null, while ?id= gives an empty string.
  /// </summary>
  public string? GetRequestQueryParameterValue(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           key
    )
  {
    if (HttpContext is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp123",
        "HTTP context is null."
      );
    }

    string? result;

    var queryValue = HttpContext.Request.Query[key];

    // StringValues reports Count 0 for an absent key, and that is the only case mapped to null
    // here.
    if (queryValue.Count == 0)
    {
      result = null;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Get empty request query parameter '{key}' value since there is no query parameter by that name.",
        "itgenclp092",
        LoggingLevel.Info
      );
    }
    else
    {
      result = queryValue.FirstOrDefault();

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Get request query parameter '{key}' value.",
        "itgenclp055",
        LoggingLevel.Info
      );
    }

    return result;
  }

  /// <summary>
  /// The explicit conversion turns StringValues into an array, one entry per occurrence. The trace
  /// and row count fall back to zero when the conversion gives null.
  /// </summary>
  public string[]? GetRequestQueryParameterValues(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           key
    )
  {
    if (HttpContext is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp124",
        "HTTP context is null."
      );
    }

    var result = (string[]?) HttpContext.Request.Query[key];

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Get {result?.Length ?? 0:N0} values of request query parameter '{key}'.",
      "itgenclp056",
      LoggingLevel.Info,
      rowCount: result?.Length ?? 0
    );

    return result;
  }

  /// <summary>
  /// GetDisplayUrl combines scheme, host, path base, path and query into one unescaped string meant
  /// for display, so it need not round-trip as a valid URI. The URL itself is kept out of the
  /// trace.
  /// </summary>
  public string GetRequestUrl(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (HttpContext is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp128",
        "HTTP context is null."
      );
    }

    var result = UriHelper.GetDisplayUrl(HttpContext.Request);

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      "Get request URL.",
      "itgenclp057",
      LoggingLevel.Info
    );

    return result;
  }

  /// <summary>
  /// Reads the route value named path, which exists only when the matched route template declares
  /// such a parameter. An absent value and a non-string value both give null, each with its own
  /// trace code.
  /// </summary>
  public string? GetRequestRelativePath(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (HttpContext is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp010",
        "HTTP context is null."
      );
    }

    string? result;

    if (HttpContext.Request.RouteValues.TryGetValue("path", out var pathObject))
    {
      if (pathObject is string pathString)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Get request URL relative path.",
          "itgenclp058",
          LoggingLevel.Info
        );

        result = pathString;
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Get empty request URL relative path.",
          "itgenclp059",
          LoggingLevel.Info
        );

        result = null;
      }
    }
    else
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Get empty request URL relative path.",
        "itgenclp060",
        LoggingLevel.Info
      );

      result = null;
    }

    return result;
  }

  /// <summary>
  /// Building the path is left to ModuleUrlUtility, using only the request. The trace records the
  /// call but not the resulting path.
  /// </summary>
  public string GetAbsolutePathToModule(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (HttpContext is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp110",
        "HTTP context is null."
      );
    }

    var result = ModuleUrlUtility.GetAbsolutePathToModule(HttpContext.Request);

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      "Get absolute path to module.",
      "itgenclp129",
      LoggingLevel.Info
    );

    return result;
  }

  /// <summary>
  /// Unlike the absolute-path helper, this passes owner, execution options and the whole context to
  /// ModuleUrlUtility, not only the request.
  /// </summary>
  public string GetPublicModuleUrl(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (HttpContext is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp130",
        "HTTP context is null."
      );
    }

    var result = ModuleUrlUtility.GetPublicModuleUrl(owner, executionOptions, HttpContext);

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      "Get public module URL.",
      "itgenclp131",
      LoggingLevel.Info
    );

    return result;
  }

  /// <summary>
  /// Returns ModuleUrlUtility's result directly and, unlike most readers here, writes no trace.
  /// </summary>
  public string GetRequestOrigin(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (HttpContext is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp132",
        "HTTP context is null."
      );
    }

    return ModuleUrlUtility.GetRequestOrigin(HttpContext.Request);
  }

  /// <summary>
  /// Returns null when no IAntiforgery service is registered. GetAndStoreTokens creates the token
  /// pair as needed and stores the cookie token on the response, so a call can add a cookie to the
  /// response. Only the request token is returned.
  /// </summary>
  public string? GetAntiforgeryToken(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (HttpContext is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp134",
        "HTTP context is null."
      );
    }

    var antiforgery = HttpContext.RequestServices.GetService<IAntiforgery>();

    return antiforgery?.GetAndStoreTokens(HttpContext).RequestToken;
  }

  /// <summary>
  /// Delegates to ModuleUrlUtility without a trace.
  /// </summary>
  public string? GetRequestQueryString(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (HttpContext is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp133",
        "HTTP context is null."
      );
    }

    return ModuleUrlUtility.GetRequestQueryString(HttpContext.Request);
  }

  /// <summary>
  /// Builds a relative prefix that climbs from the current page back to the module root. The route
  /// value path is tried first. Only when it is absent, not a string, or empty does the raw request
  /// path decide the result.
  /// </summary>
  public string? GetRequestRelativePathToModule(
    GlobalState      owner,
    ExecutionOptions executionOptions
    )
  {
    if (HttpContext is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp023",
        "HTTP context is null."
      );
    }

    if (HttpContext.Request.RouteValues.TryGetValue("path", out var routeValue))
    {
      if (routeValue is string pathString)
      {
        if (!string.IsNullOrEmpty(pathString))
        {
          // Each slash in the route path is one level below the module root. Example:
          // "reports/year/list" has 2 slashes, so the loop below yields "../../".
          var slashCount = pathString.Count(c => c == '/');

          if (slashCount > 0)
          {
            var relativePath = new StringBuilder(slashCount * 3);

            for (var i = 0; i < slashCount; i++)
            {
              relativePath.Append("../");
            }

            return relativePath.ToString();
          }

          // A non-empty route path with no slash, such as "list", sits at the module root. The
          // method returns null at once without consulting the request path.
          return null;
        }
      }
    }

    // Fallback used when no route path helped. A request path ending in '/' already addresses a
    // folder and gives null. Example: "/app/module" has its last slash at index 4, giving
    // "module/". "/module" has its last slash at index 0, fails the check below and gives null.
    if (HttpContext.Request.Path.HasValue &&
        !HttpContext.Request.Path.Value.EndsWith('/'))
    {
      var fileName     = HttpContext.Request.Path.Value;
      var lastSlashPos = fileName.LastIndexOf('/');

      if (lastSlashPos > 0)
      {
        return fileName.Substring(lastSlashPos + 1) + "/";
      }
    }

    return null;
  }

  /// <summary>
  /// Header lookup in ASP.NET Core ignores case. The request and its header collection are each
  /// checked after the context, so each gap is reported with its own message code.
  /// </summary>
  public string[]? GetRequestHeaderValues(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           key
    )
  {
    if (HttpContext is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp009",
        "HTTP context is null."
      );
    }

    if (HttpContext.Request is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp025",
        "HTTP request is null."
      );
    }

    if (HttpContext.Request.Headers is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp026",
        "HTTP request headers is null."
      );
    }

    // Yields one array entry per stored value. Comma-joined values within a single header line are
    // not split here.
    var result = (string[]?) HttpContext.Request.Headers[key];

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Get {result?.Length ?? 0:N0} values of request header '{key}'.",
      "itgenclp061",
      LoggingLevel.Info,
      rowCount: result?.Length ?? 0
    );

    return result;
  }

  /// <summary>
  /// Returns only the first stored value: a header stored as "a" then "b" yields "a". An absent
  /// header yields null with its own trace code.
  /// </summary>
  public string? GetRequestHeaderValue(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           key
    )
  {
    if (HttpContext is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp007",
        "HTTP context is null."
      );
    }

    if (HttpContext.Request is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp027",
        "HTTP request is null."
      );
    }

    if (HttpContext.Request.Headers is null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp028",
        "HTTP request headers is null."
      );
    }

    string? result;

    var headerValues = HttpContext.Request.Headers[key];

    if (headerValues.Count == 0)
    {
      result = null;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Get empty request header '{key}' value since there is no request header by that name.",
        "itgenclp093",
        LoggingLevel.Info
      );
    }
    else
    {
      result = headerValues.FirstOrDefault();

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Get value of request header '{key}'.",
        "itgenclp062",
        LoggingLevel.Info
      );
    }

    return result;
  }

  /// <summary>
  /// Derives the identity from the user principal of the current context through AspNetCoreHelper;
  /// no trace is written here.
  /// </summary>
  public string? GetPoolIdentity(GlobalState owner, ExecutionOptions executionOptions)
  {
    return AspNetCoreHelper.GetPoolIdentityId(owner, executionOptions, HttpContext.User);
  }

  /// <summary>
  /// Decodes the whole body as UTF-8. A null byte array gives null rather than an empty string.
  /// Encoding.GetString does not strip preambles, so a leading byte order mark in the body stays in
  /// the text as U+FEFF.
  /// </summary>
  public string? GetRequestBodyText(GlobalState owner, ExecutionOptions executionOptions)
  {
    var content = GetRequestBodyBinary(owner, executionOptions);

    if (content == null)
    {
      return null;
    }

    return EncodingUtility.Utf8NoBom.GetString(content);
  }

  /// <summary>
  /// Blocks the calling thread until the asynchronous read of the whole request body finishes. The
  /// read is given the cancellation token from the execution options.
  /// </summary>
  public byte[]? GetRequestBodyBinary(GlobalState owner, ExecutionOptions executionOptions)
  {
    var responseStream = HttpContext.Request.Body.ReadToEndAsync(executionOptions.CancellationToken).GetAwaiter().GetResult();

    return responseStream;
  }

  /// <summary>
  /// The form feature of the request. Reading HasFormContentType first makes ASP.NET Core add the
  /// feature when nothing has read the form or its content type yet.
  /// </summary>
  private IFormFeature? GetFormFeature()
  {
    _ = HttpContext.Request.HasFormContentType;

    return HttpContext.Features.Get<IFormFeature>();
  }

  /// <summary>
  /// Returns the first value of a form field. It returns null when the context has no form feature,
  /// the content type is not form data, or the field is absent. Reading Request.Form parses the
  /// body synchronously on first use. Any exception, including the null-context one thrown inside
  /// the try, gets the key attached before it is rethrown.
  /// </summary>
  public string? GetRequestFormValue(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           key
    )
  {
    try
    {
      if (HttpContext is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenclp125",
          "HTTP context is null."
        );
      }

      string? result;

      // Request.Form is touched only after the feature confirms a form content type, because
      // Request.Form throws for other content types.
      var formFeature = GetFormFeature();

      if (formFeature is not null)
      {
        if (formFeature.HasFormContentType)
        {
          var formValues = HttpContext.Request.Form[key];

          if (formValues.Count == 0)
          {
            result = null;

            // For an absent field, the trace lists the field names that were posted, which helps
            // spot a misspelled key.
            var formKeys = StringifyFormat.JoinNull(", ", HttpContext.Request.Form.Keys);

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Get empty value for non-existing request form '{key}'. Use one of: {formKeys}.",
              "itgenclp091",
              LoggingLevel.Info
            );
          }
          else
          {
            // Count is above zero here, so First cannot throw; for name=a&name=b the result is
            // "a".
            result = formValues.First();

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Get value of request form '{key}'.",
              "itgenclp063",
              LoggingLevel.Info
            );
          }
        }
        else
        {
          result = null;

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Get empty value of request form '{key}'.",
            "itgenclp064",
            LoggingLevel.Info
          );
        }
      }
      else
      {
        result = null;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Get empty value of request form '{key}'.",
          "itgenclp065",
          LoggingLevel.Info
        );
      }

      return result;
    }
    catch (Exception ex)
    {
      // The key goes into the exception's Data so logs show which field was being read. Throw
      // without an operand keeps the original stack trace.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-request-key", key);

      throw;
    }
  }

  /// <summary>
  /// Same flow as GetRequestFormValue, but returns every value. An absent field gives null, not an
  /// empty array.
  /// </summary>
  public string[]? GetRequestFormValues(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           key
    )
  {
    try
    {
      if (HttpContext is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenclp006",
          "HTTP context is null."
        );
      }

      string[]? result;

      var formFeature = GetFormFeature();

      if (formFeature is not null)
      {
        if (formFeature.HasFormContentType)
        {
          var formValues = HttpContext.Request.Form[key];

          if (formValues.Count == 0)
          {
            result = null;

            var formKeys = StringifyFormat.JoinNull(", ", HttpContext.Request.Form.Keys);

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Get empty value for non-existing request form '{key}'. Use one of: {formKeys}.",
              "itgenclp101",
              LoggingLevel.Info
            );
          }
          else
          {
            // The cast yields one entry per submitted value, for example ["a", "b"] for
            // name=a&name=b.
            result = (string[]) formValues;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Get {result?.Length ?? 0:N0} values of request form '{key}'.",
              "itgenclp066",
              LoggingLevel.Info,
              rowCount: result?.Length ?? 0
            );
          }
        }
        else
        {
          result = null;

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Get empty values of request form '{key}'.",
            "itgenclp067",
            LoggingLevel.Info
          );
        }
      }
      else
      {
        result = null;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Get empty values of request form '{key}'.",
          "itgenclp068",
          LoggingLevel.Info
        );
      }

      return result;
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-request-key", key);

      throw;
    }
  }

  /// <summary>
  /// Files[key] returns the first uploaded file whose form field name matches, or null when none
  /// does. The file name returned is the one the client sent in the multipart section.
  /// </summary>
  public string? GetRequestFormFileName(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           key
    )
  {
    try
    {
      if (HttpContext is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenclp030",
          "HTTP context is null."
        );
      }

      string? result;

      var formFeature = GetFormFeature();

      if (formFeature is not null)
      {
        if (formFeature.HasFormContentType)
        {
          var formFile = HttpContext.Request.Form.Files[key];

          if (formFile == null)
          {
            result = null;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Get empty file name of request form file '{key}'.",
              "itgenclp096",
              LoggingLevel.Info
            );
          }
          else
          {
            result = formFile.FileName;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Get file name of request form file '{key}'.",
              "itgenclp069",
              LoggingLevel.Info
            );
          }
        }
        else
        {
          result = null;

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Get empty file name of request form file '{key}'.",
            "itgenclp070",
            LoggingLevel.Info
          );
        }
      }
      else
      {
        result = null;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Get empty file name of request form file '{key}'.",
          "itgenclp071",
          LoggingLevel.Info
        );
      }

      return result;
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-request-key", key);

      throw;
    }
  }

  /// <summary>
  /// The length is the uploaded file's size in bytes. Null, not 0, marks an absent file or a
  /// non-form request, so a present but empty file can be told apart by its 0.
  /// </summary>
  public long? GetRequestFormFileLength(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           key
    )
  {
    try
    {
      if (HttpContext is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenclp031",
          "HTTP context is null."
        );
      }

      long? result;

      var formFeature = GetFormFeature();

      if (formFeature is not null)
      {
        if (formFeature.HasFormContentType)
        {
          var formFile = HttpContext.Request.Form.Files[key];

          if (formFile == null)
          {
            result = null;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Get empty file length of request form file '" + key + "'.",
              "itgenclp097",
              LoggingLevel.Info
            );
          }
          else
          {
            result = formFile.Length;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Get file length of request form file '" + key + "'.",
              "itgenclp072",
              LoggingLevel.Info
            );
          }
        }
        else
        {
          result = null;

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Get empty file length of request form file '" + key + "'.",
            "itgenclp073",
            LoggingLevel.Info
          );
        }
      }
      else
      {
        result = null;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Get empty file length of request form file '" + key + "'.",
          "itgenclp074",
          LoggingLevel.Info
        );
      }

      return result;
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-request-key", key);

      throw;
    }
  }

  /// <summary>
  /// Returns the raw Content-Disposition header of the file's multipart section, which also carries
  /// the field name and the client file name.
  /// </summary>
  public string? GetRequestFormFileContentDisposition(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           key
    )
  {
    try
    {
      if (HttpContext is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenclp032",
          "HTTP context is null."
        );
      }

      string? result;

      var formFeature = GetFormFeature();

      if (formFeature is not null)
      {
        if (formFeature.HasFormContentType)
        {
          var formFile = HttpContext.Request.Form.Files[key];

          if (formFile == null)
          {
            result = null;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Get empty file content disposition of request form file '" + key + "'.",
              "itgenclp098",
              LoggingLevel.Info
            );
          }
          else
          {
            result = formFile.ContentDisposition;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Get file content disposition '{result}' of request form file '{key}'.",
              "itgenclp075",
              LoggingLevel.Info
            );
          }
        }
        else
        {
          result = null;

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Get empty file content disposition of request form file '" + key + "'.",
            "itgenclp076",
            LoggingLevel.Info
          );
        }
      }
      else
      {
        result = null;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Get empty file content disposition of request form file '" + key + "'.",
          "itgenclp077",
          LoggingLevel.Info
        );
      }

      return result;
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-request-key", key);

      throw;
    }
  }

  /// <summary>
  /// The content type is whatever the client declared for the file part; nothing here compares it
  /// with the bytes.
  /// </summary>
  public string? GetRequestFormFileContentType(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           key
    )
  {
    try
    {
      if (HttpContext is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenclp033",
          "HTTP context is null."
        );
      }

      string? result;

      var formFeature = GetFormFeature();

      if (formFeature is not null)
      {
        if (formFeature.HasFormContentType)
        {
          var formFile = HttpContext.Request.Form.Files[key];

          if (formFile == null)
          {
            result = null;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Get empty file content type of request form file '" + key + "'.",
              "itgenclp099",
              LoggingLevel.Info
            );
          }
          else
          {
            result = formFile.ContentType;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Get file content type '{result}' of request form file '{key}'.",
              "itgenclp078",
              LoggingLevel.Info
            );
          }
        }
        else
        {
          result = null;

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Get empty file content type of request form file '" + key + "'.",
            "itgenclp079",
            LoggingLevel.Info
          );
        }
      }
      else
      {
        result = null;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Get empty file content type of request form file '" + key + "'.",
          "itgenclp080",
          LoggingLevel.Info
        );
      }

      return result;
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-request-key", key);

      throw;
    }
  }

  /// <summary>
  /// Copies the whole uploaded file into a MemoryStream and returns a new array, so memory use
  /// grows with file size. An absent file or a non-form request gives null, while a present but
  /// empty file gives an empty array.
  /// </summary>
  public byte[]? GetRequestFormFileContents(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           key
    )
  {
    try
    {
      if (HttpContext is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenclp034",
          "HTTP context is null."
        );
      }

      byte[]? result;

      var formFeature = GetFormFeature();

      if (formFeature is not null)
      {
        if (formFeature.HasFormContentType)
        {
          var formFile = HttpContext.Request.Form.Files[key];

          if (formFile is not null)
          {
            using (var memoryStream = new MemoryStream())
            {
              formFile.CopyTo(memoryStream);

              // ToArray runs inside the using block, before the stream is disposed.
              result = memoryStream.ToArray();
            }

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Get {result?.Length ?? 0:N0} bytes of file content of request form file '{key}'.",
              "itgenclp084",
              LoggingLevel.Info,
              rowCount: result?.Length ?? 0
            );
          }
          else
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Get empty file content of request form file '" + key + "'.",
              "itgenclp081",
              LoggingLevel.Info
            );

            result = null;
          }
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Get empty file content of request form file '" + key + "'.",
            "itgenclp082",
            LoggingLevel.Info
          );

          result = null;
        }
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Get empty file content of request form file '" + key + "'.",
          "itgenclp083",
          LoggingLevel.Info
        );

        result = null;
      }

      return result;
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-request-key", key);

      throw;
    }
  }

  /// <summary>
  /// Reads a header of the file's own multipart section, not of the HTTP request. On failure, both
  /// the field key and the header key are attached to the exception data.
  /// </summary>
  public string[]? GetRequestFormFileHeaderValues(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           key,
    string           headerKey
    )
  {
    try
    {
      if (HttpContext is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenclp035",
          "HTTP context is null."
        );
      }

      string[]? result;

      var formFeature = GetFormFeature();

      if (formFeature is not null)
      {
        if (formFeature.HasFormContentType)
        {
          var formFile = HttpContext.Request.Form.Files[key];

          if (formFile == null)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Get empty file header values  on request form file '{key}' and header '{headerKey}'.",
              "itgenclp100",
              LoggingLevel.Info
            );

            result = null;
          }
          else
          {
            // The trace and row count use zero when the conversion yields null.
            result = (string[]?) formFile.Headers[headerKey];

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Get {result?.Length ?? 0:N0} file header values on request form file '{key}' and header '{headerKey}'.",
              "itgenclp087",
              LoggingLevel.Info,
              rowCount: result?.Length ?? 0
            );
          }
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Get empty file header values  on request form file '{key}' and header '{headerKey}'.",
            "itgenclp086",
            LoggingLevel.Info
          );

          result = null;
        }
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Get empty file header values on request form key '{key}' and header '{headerKey}'.",
          "itgenclp085",
          LoggingLevel.Info
        );

        result = null;
      }

      return result;
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-request-key", key);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-request-header-key", headerKey);

      throw;
    }
  }

  /// <summary>
  /// Returns only the first value of the section header. A present file without that header gets
  /// its own trace code, separate from the codes for an absent file or a non-form request.
  /// </summary>
  public string? GetRequestFormFileHeaderValue(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           key,
    string           headerKey
    )
  {
    try
    {
      if (HttpContext is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenclp036",
          "HTTP context is null."
        );
      }

      string? result;

      var formFeature = GetFormFeature();

      if (formFeature is not null)
      {
        if (formFeature.HasFormContentType)
        {
          var formFile = HttpContext.Request.Form.Files[key];

          if (formFile != null)
          {
            var headerValues = formFile.Headers[headerKey];

            if (headerValues.Count == 0)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Get empty file header value on request form key '{key}' since there is no header by the name '{headerKey}'.",
                "itgenclp095",
                LoggingLevel.Info
              );

              result = null;
            }
            else
            {
              result = headerValues.FirstOrDefault();

              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Get file header value on request form file '{key}' and header '{headerKey}'.",
                "itgenclp090",
                LoggingLevel.Info
              );
            }
          }
          else
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Get empty file header value on request form file '{key}' and header '{headerKey}'.",
              "itgenclp094",
              LoggingLevel.Info
            );

            result = null;
          }
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Get empty file header value on request form file '{key}' and header '{headerKey}'.",
            "itgenclp089",
            LoggingLevel.Info
          );

          result = null;
        }
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Get empty file header value on request form file '{key}' and header '{headerKey}'.",
          "itgenclp088",
          LoggingLevel.Info
        );

        result = null;
      }

      return result;
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-request-key", key);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-request-header-key", headerKey);

      throw;
    }
  }

  /// <summary>
  /// Accepts any object and checks its type at run time, rejecting null and non-HttpContext values
  /// with distinct message codes. It then switches to the new context and clears every response
  /// field.
  /// </summary>
  public void SetHttpContext(GlobalState owner, ExecutionOptions executionOptions, object? httpContext)
  {
    if (httpContext == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp121",
        "HTTP context is null."
      );
    }

    if (httpContext is not HttpContext context)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp122",
        "HTTP context has an incorrect type."
      );
    }

    HttpContext = context;

    // The reset follows the assignment. Without it, the status, bodies, headers and template
    // settings gathered for the previous context would carry over.
    ResetResponse(owner, executionOptions);
  }

  /// <summary>
  /// Returns every response field to its construction default. A fresh header list replaces the old
  /// one, so a list handed out earlier by GetResponseHeaderValues is no longer shared with this
  /// instance.
  /// </summary>
  private void ResetResponse(GlobalState owner, ExecutionOptions executionOptions)
  {
    _responseUseTemplate       = false;
    _responseContentType       = null;
    _responseHttpStatusCode   = null;
    _responseBodyText          = null;
    _responseBodyBinary        = null;
    _responseHttpHeaderValues  = [];
    _responseTemplateStepName  = null;
  }

  /// <summary>
  /// Runs a module and returns a count. Lookup and execution use the provider stored in the
  /// execution options. For PSQL, the manager's PassthroughSqlAction result is returned. For the
  /// listed text languages, 1 is returned and nothing runs. Failures carry the application code,
  /// the module code and the parameter names, not their values, in the exception data.
  /// </summary>
  public long ExecuteApplicationModule(
    GlobalState        owner,
    ExecutionOptions   executionOptions,
    string             applicationCode,
    string?            moduleCode,
    Dictionary<string, object?>? parameters
    )
  {
    try
    {
      // There are three checks, each with its own message code and the same translated message:
      // the data entry is absent, it is null, or it is not an ICloudServerIntegrationProvider.
      if (!executionOptions.TryGetData("Draritix.Data.Interfaces.CloudIntegration", out var getCommand))
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenclp113",
          Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_clp016_user_message"
          )
        );
      }

      if (getCommand is null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenclp111",
          Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_clp016_user_message"
          )
        );
      }

      if (getCommand is not ICloudServerIntegrationProvider cloudIntegration)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenclp016",
          Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_clp016_user_message"
          )
        );
      }

      // A null or empty application code falls back to this instance's application model, and the
      // next check throws if that gives nothing either. The parameter is reassigned, so the catch
      // block records the fallback code.
      if (string.IsNullOrEmpty(applicationCode))
      {
        applicationCode = ApplicationModel?.Code;
      }

      if (string.IsNullOrEmpty(applicationCode))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenclp106",
          "Missing application code."
        );
      }

      // The module code is checked after the application code, so a call lacking both reports the
      // application code first.
      if (string.IsNullOrEmpty(moduleCode))
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenclp021",
          Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_clp021_user_message"
          )
        );
      }

      // A null lookup result becomes a validation error. Its translated text is formatted with the
      // module code first and the application code second.
      var module = cloudIntegration.GetApplicationModuleByCode(owner, executionOptions, applicationCode, moduleCode);

      if (module is null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenclp017",
          Draritix.Basics.Helpers.Translations
            .GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_clp017_user_message_par2")
            .FormatSafe(moduleCode, applicationCode)
        );
      }

      SqlExecutionStep step       = null;
      var              sourceCode = module.SourceCode;

      // Language codes match exactly and case-sensitively, so "psql" or "JavaScript" falls into
      // the default branch and throws.
      switch (module.ModuleLanguageCode)
      {
        case "PSQL":
          if (string.IsNullOrEmpty(sourceCode))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenclp107", "Missing source code.");
          }

          // The source runs through the options provider's manager with a null step and the
          // converted parameters, and the manager's long result is returned as is.
          return cloudIntegration.Manager.PassthroughSqlAction(
            owner,
            executionOptions,
            step,
            sourceCode,
            ExecuteApplicationModuleToParameterList(owner, executionOptions, parameters), null, null
          );

        case "HTML":
        case "JSON":
        case "CSS":
        case "XML":
        case "TXT":
        case "Javascript":
          // Static text modules need no execution. 1 is returned without checking the source, so
          // an empty source is accepted here, unlike for PSQL.
          return 1L;

        default:
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenclp018",
            "Unsupported module language '" + module.ModuleLanguageCode + "'."
          );
      }
    }
    catch (Exception ex)
    {
      // Parameter names are joined with ", " instead of recording values: {"a": 1, "b": 2} is
      // recorded as "a, b".
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-exec-module-application-code", applicationCode);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-exec-module-module-code", moduleCode);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-exec-module-parameters", StringifyFormat.JoinNull(", ", parameters?.Select(k => k.Key)));

      throw;
    }

  }

  /// <summary>
  /// Turns the module result into bytes. A byte array passes through unchanged, and a string is
  /// encoded as UTF-8 without a byte order mark. Any other value is first made text by
  /// DataBasicUtility, so a scalar rendered as "42" becomes two bytes. A value whose text is null
  /// or empty gives null.
  /// </summary>
  public byte[]? ExecuteApplicationModuleBinary(
    GlobalState        owner,
    ExecutionOptions   executionOptions,
    string?            applicationCode,
    string             moduleCode,
    Dictionary<string, object?>? parameters
  )
  {
    try
    {
      var result = ExecuteApplicationModuleObject(owner, executionOptions, applicationCode, moduleCode, parameters);

      if (result is byte[] resultBinary)
      {
        return resultBinary;
      }
      else if (result is string resultText)
      {
        return EncodingUtility.Utf8NoBom.GetBytes(resultText);
      }
      else
      {
        var resultAsString = DataBasicUtility.ConvertToString(owner, executionOptions, result);

        if (!string.IsNullOrEmpty(resultAsString))
        {
          return EncodingUtility.Utf8NoBom.GetBytes(resultAsString);
        }

        return null;
      }
    }
    catch (Exception ex)
    {
      // For exceptions raised inside ExecuteApplicationModuleObject, these calls run a second time
      // after that method's own catch made the same calls. For conversion failures in this method,
      // they are the only ones.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-exec-module-application-code", applicationCode);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-exec-module-module-code", moduleCode);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-exec-module-parameters", StringifyFormat.JoinNull(", ", parameters?.Select(k => k.Key)));

      throw;
    }
  }

  /// <summary>
  /// Returns the module result as text through DataBasicUtility. For text-language modules this is
  /// the stored source code itself.
  /// </summary>
  public string? ExecuteApplicationModuleText(
    GlobalState        owner,
    ExecutionOptions   executionOptions,
    string?            applicationCode,
    string             moduleCode,
    Dictionary<string, object?>? parameters
  )
  {
    try
    {
      var result = ExecuteApplicationModuleObject(owner, executionOptions, applicationCode, moduleCode, parameters);

      return DataBasicUtility.ConvertToString(owner, executionOptions, result);
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-exec-module-application-code", applicationCode);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-exec-module-module-code", moduleCode);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-exec-module-parameters", StringifyFormat.JoinNull(", ", parameters?.Select(k => k.Key)));

      throw;
    }
  }

  /// <summary>
  /// Shared core of the binary and text variants. It validates like ExecuteApplicationModule but
  /// asks the manager for a single scalar value. For the listed text languages it returns the
  /// module's stored source instead of 1, so a JSON module yields its JSON text. Errors use message
  /// codes and translation keys distinct from the long-returning variant.
  /// </summary>
  private object? ExecuteApplicationModuleObject(
    GlobalState        owner,
    ExecutionOptions   executionOptions,
    string?            applicationCode,
    string             moduleCode,
    Dictionary<string, object?>? parameters
    )
  {
    try
    {
      if (!executionOptions.TryGetData("Draritix.Data.Interfaces.CloudIntegration", out var getPluginDataAction))
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenclp114",
          Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_clp014_user_message"
          )
        );
      }

      if (getPluginDataAction is null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenclp112",
          Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_clp014_user_message"
          )
        );
      }

      if (getPluginDataAction is not ICloudServerIntegrationProvider cloudIntegration)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenclp014",
          Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_clp014_user_message"
          )
        );
      }

      if (string.IsNullOrEmpty(applicationCode))
      {
        applicationCode = ApplicationModel?.Code;
      }

      if (string.IsNullOrEmpty(applicationCode))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenclp108",
          "Missing application code."
        );
      }

      if (string.IsNullOrEmpty(moduleCode))
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenclp022",
          Draritix.Basics.Helpers.Translations.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_clp022_user_message"
          )
        );
      }

      var module = cloudIntegration.GetApplicationModuleByCode(
        owner,
        executionOptions,
        applicationCode,
        moduleCode
      );

      if (module is null)
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenclp015",
          Draritix.Basics.Helpers.Translations
            .GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_clp015_user_message_par2")
            .FormatSafe(moduleCode, applicationCode)
        );
      }

      SqlExecutionStep step       = null;
      var              sourceCode = module.SourceCode;

      switch (module.ModuleLanguageCode)
      {
        case "PSQL":
          if (string.IsNullOrEmpty(sourceCode))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenclp109", "Missing source code.");
          }

          // PassthroughSqlActionScalar yields one value, which the callers then convert to bytes
          // or text.
          return cloudIntegration.Manager.PassthroughSqlActionScalar(
            owner,
            executionOptions,
            step,
            sourceCode,
            ExecuteApplicationModuleToParameterList(owner, executionOptions, parameters), null, null
            );

        case "HTML":
        case "JSON":
        case "CSS":
        case "XML":
        case "TXT":
        case "Javascript":
          // The source is returned as stored and may be null or empty, because only the PSQL
          // branch checks it.
          return sourceCode;

        default:
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenclp013",
            "Unsupported module language '" + module.ModuleLanguageCode + "'."
          );
      }
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-exec-module-application-code", applicationCode);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-exec-module-module-code", moduleCode);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-exec-module-parameters", StringifyFormat.JoinNull(", ", parameters?.Select(k => k.Key)));

      throw;
    }
  }

  /// <summary>
  /// Returns null for a null or empty dictionary, so the manager receives no parameter list at all.
  /// Each entry keeps its key and value, and the type name comes from the value's runtime type. A
  /// null value has no type and is declared as "string": {"name": null} adds name typed string with
  /// a null value.
  /// </summary>
  private ParameterList? ExecuteApplicationModuleToParameterList(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object?>? parameters)
  {
    if (parameters is null || parameters.Count is 0)
    {
      return null;
    }

    // The capacity equals the entry count, and entries are added in the dictionary's enumeration
    // order.
    var result = new ParameterList(parameters.Count);

    foreach (var parameter in parameters)
    {
      var value = parameter.Value;

      string typeName;

      if (value is not null)
      {
        typeName = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, value.GetType());
      }
      else
      {
        typeName = "string";
      }

      result.Add(owner, executionOptions, parameter.Key, typeName, value);
    }

    return result;
  }

  /// <summary>
  /// Throws unless the code verifies against the admin TOTP secret that the subclass supplies; a
  /// normal return means success. The empty-code check runs before the secret is fetched, and an
  /// absent secret is reported separately as administration security not set up.
  /// </summary>
  public void ValidateDraritixAdminUser(
    GlobalState owner,
    ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    string adminTotpVerificationCode)
  {
    if (string.IsNullOrEmpty(adminTotpVerificationCode))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp115",
        "The Draritix Cloud administrator TOTP verification code is not valid."
      );
    }

    var adminTotpSecret =
      GetAdminTotpSecret(
        owner,
        executionOptions
      );

    if (string.IsNullOrEmpty(adminTotpSecret))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenclp116",
        "The Draritix Cloud administration security is not yet set up."
      );
    }

    // Verification is delegated to TimebasedOnetimePasswordGenerator together with the SQL
    // execution step; only its boolean result is used here.
    var verified =
      TimebasedOnetimePasswordGenerator.VerifyPasswordLocked(
        owner,
        executionOptions,
        sqlExecutionStep,
        adminTotpSecret,
        adminTotpVerificationCode
      );

    if (!verified)
    {
      // A wrong code surfaces as a DraritixSqlException with a translated message, so the caller
      // sees it like other SQL-level errors.
      throw new DraritixSqlException(
        owner,
        executionOptions,
        "itgenclp117",
        Draritix.Basics.Helpers.Translations
          .GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_clp117_user_message"
          )
      );
    }
  }

  /// <summary>
  /// Subclasses receive the step name, module and database model for breadcrumbs, and any of them
  /// may be null.
  /// </summary>
  public abstract void SetBreadCrumbs(
    GlobalState            owner,
    ExecutionOptions       executionOptions,
    string?                stepName,
    ApplicationModuleModel? applicationModule,
    PartyDatabaseModel?    databaseModel
    );

  /// <summary>
  /// Both module executors call this through the provider found in the execution options and turn a
  /// null result into a validation error.
  /// </summary>
  public abstract ApplicationModuleModel? GetApplicationModuleByCode(
    GlobalState        owner,
    ExecutionOptions   executionOptions,
    string             applicationCode,
    string             moduleCode
  );

  public abstract ApplicationModuleModel? GetApplicationModuleByUid(
    GlobalState        owner,
    ExecutionOptions   executionOptions,
    Guid             moduleUid
  );

  /// <summary>
  /// Read only by ValidateDraritixAdminUser, which treats null or empty as administration security
  /// not set up.
  /// </summary>
  protected abstract string? GetAdminTotpSecret(
    GlobalState        owner,
    ExecutionOptions   executionOptions
  );

  public abstract void RegisterSecurityEventWithAudit(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    bool             success,
    string           messageCode,
    string           messageText,
    string           messageDetails,
    string           deduplicationKey,
    int?             deduplicationLifeTimeSec,
    string?          parameter1,
    string?          parameter2,
    string?          parameter3,
    string?          parameter4,
    string?          parameter5,
    string?          parameter6,
    string?          parameter7,
    string?          parameter8,
    string?          parameter9,
    string?          parameter10
  );

  /// <summary>
  /// Never returns normally. It throws a ValidationException built from messageCode, messageTxt,
  /// kindRequest and naturalKey, with null in the slot between the last two. The HTTP status code
  /// is attached through WithHttpStatusCode before the throw.
  /// </summary>
  public void RaiseApplicationError(GlobalState      owner,
                                    ExecutionOptions executionOptions,
                                    int?             statusCode,
                                    string           messageCode,
                                    string?          messageTxt,
                                    string?          kindRequest,
                                    string?          naturalKey)
  {
    throw new ValidationException(owner,
                                  executionOptions,
                                  messageCode,
                                  messageTxt,
                                  kindRequest,
                                  null,
                                  naturalKey).WithHttpStatusCode(owner,
                                                                       executionOptions,
                                                                       statusCode);


  }

  /// <summary>
  /// Null means no status code was chosen. Only SetResponseStatusCode and ResetResponse assign it.
  /// </summary>
  private HttpStatusCode? _responseHttpStatusCode;
  /// <summary>
  /// A builder lets AppendToResponseBodyText add pieces without copying the whole text on every
  /// call. It stays null until text is set or appended.
  /// </summary>
  private StringBuilder? _responseBodyText;
  /// <summary>
  /// Held apart from the text body; setting one leaves the other as is.
  /// </summary>
  private byte[]? _responseBodyBinary;
  private string? _responseContentType;
  /// <summary>
  /// False after construction and after each reset.
  /// </summary>
  private bool _responseUseTemplate;
  private string? _responseTemplateStepName;
  /// <summary>
  /// An ordered list of key and value pairs rather than a dictionary, so the same key can appear
  /// more than once, in the order added.
  /// </summary>
  private List<(string key, string value)> _responseHttpHeaderValues = [];
}
