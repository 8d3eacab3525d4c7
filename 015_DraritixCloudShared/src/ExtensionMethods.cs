/*
 * Turns exceptions caught in MVC and API controllers into error pages or JSON error answers, and
 * provides view-data, breadcrumb, title and formatting helpers for Razor views. Each
 * HandleUnexpectedException overload logs the exception to the database, honours a one-shot
 * delegation redirect flag, sends data-guard warning codes to a 404 answer, and then picks a
 * message based on the exception type. Messages go into a store that is cached in ViewData and
 * mirrored as JSON in TempData, so they survive a redirect. JsonAwareView and JsonAwareException
 * then either render a view with the error status or pop the last error message into an
 * ErrorAnswerResult.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.Web.Core;

using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.Net.Http.Headers;

using Newtonsoft.Json;

using Error = Draritix.Data.Error;
using HttpContext = Microsoft.AspNetCore.Http.HttpContext;
using HttpMethods = Microsoft.AspNetCore.Http.HttpMethods;
using JsonSerializer = System.Text.Json.JsonSerializer;
using JsonSerializerOptions = System.Text.Json.JsonSerializerOptions;
using JsonSerializerDefaults = System.Text.Json.JsonSerializerDefaults;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Hosting;


namespace Draritix.Cloud.Shared
{
  /// <summary>
  /// Extension methods.
  /// </summary>
  public static class ExtensionMethods
  {
    /// <summary>
    /// Action and controller that every exception handler redirects to when the delegation redirect
    /// flag is set, so the user lands on the dashboard instead of seeing the error.
    /// </summary>
    private const string DashboardIndexActionName = "Index";
    private const string DashboardControllerName = "Dashboard";
    /// <summary>
    /// Key used in HttpContext.Items, where it is set and consumed by the controller overloads, and
    /// in TempData, where the ITempDataDictionaryFactory overload reads it.
    /// SetRedirectFromDelegation stores the key string as its own value, and the checks only test
    /// that the stored value is a string.
    /// </summary>
    private const string DelegationRedirectKey = "Draritix.Cloud.RedirectFromChangeDelegation";
    /// <summary>
    /// ViewData and TempData use the same key name. ViewData holds the live List of messages for
    /// the current request, and TempData holds its JSON form so it can reach the next request.
    /// </summary>
    private const string ViewDataKeyMessages = "Messages";
    private const string TempDataKeyMessages = "Messages";
    private const string ViewDataKeyPageIsIndexable = "PageIsIndexable";
    private const string ViewDataKeyOrganisationStatus = "OrganisationStatus";
    private const string ViewDataKeyUserStatus = "UserStatus";
    private const string ViewDataKeyTitle = "Title";
    private const string ViewDataKeyBodyCssClassName = "BodyCssClassName";
    /// <summary>
    /// Status returned without a body when the client has gone. HandleUnexpectedExceptionApi uses
    /// it for a TaskCanceledException, and ErrorAnswer.GetStatus may report it. GetStatus never
    /// raises it to 500, and both JsonAware methods end the request early on it.
    /// </summary>
    private const int ClientClosedRequestStatus = 499;

    /// <summary>
    /// Filled on first read by the warningCodes property and then reused for the life of the
    /// process. The HashSet is a copy of the data-guard code values taken at that first read.
    /// </summary>
    private static HashSet<string>? warningCodesCache;

    /// <summary>
    /// Iterates the breadcrumb configuration from the top-most parent down to the child.
    /// </summary>
    public static IEnumerable<BreadcrumbConfig> IterateParentFirst(this BreadcrumbConfig child)
    {
      // The recursion walks up the Parent chain before yielding anything. So for a chain Home <-
      // Orders <- Detail, starting from Detail, the sequence is Home, Orders, Detail. A null start
      // yields nothing, and each level adds one nested iterator.
      if (child != null)
      {
        if (child.Parent != null)
        {
          foreach (var intermediate in IterateParentFirst(child.Parent))
          {
            yield return intermediate;
          }
        }

        yield return child;
      }
    }

    /// <summary>
    /// Builds linked BreadcrumbNode objects parent-first, so the node stored under "BreadcrumbNode"
    /// is the deepest one and its Parent links lead back up to the root. The plain text joins the
    /// titles with " » ", so Home, Orders, Detail gives "Home » Orders » Detail", and that text is
    /// recorded as the page log's breadcrumbs. With a null config no node is stored and the page
    /// log receives null.
    /// </summary>
    public static void SetBreadcrumb<T>(this T controller, GlobalState owner, ExecutionOptions executionOptions, BreadcrumbConfig config)
      where T : Controller, IBreadcrumbController
    {
      string? breadcrumbText = null;

      if (config != null)
      {
        var breadcrumbSb = new StringBuilder(128);

        // crr holds the node built in the previous pass. It is null only on the first pass, which
        // is why the first title gets no separator in front of it and the first node gets no
        // Parent.
        BreadcrumbNode crr = null, node = null;

        // First construct breadcrumb node from parent-first.

        foreach (var crc in config.IterateParentFirst())
        {
          if (crr != null)
          {
            breadcrumbSb.Append(" » ");
          }

          // Each node carries the title and the action URL of its config level; only the title
          // goes into the text form.
          node = new BreadcrumbNode(crc.Title, crc.ActionUrl);
          breadcrumbSb.Append(crc.Title);

          if (crr != null)
          {
            // Linking each new node to the previous one makes the chain point upward, from the
            // child towards the root, matching the order produced by IterateParentFirst.
            node.Parent = crr;
          }

          crr = node;
        }

        // After the loop node is the last one built, the child itself, so views start from the
        // deepest crumb and follow Parent to render the full path.
        controller.ViewData["BreadcrumbNode"] = node;

        breadcrumbText = breadcrumbSb.ToString();
      }

      // HomeTitle is translated on every call, whether or not a config was given, so the home
      // crumb always has text.
      controller.ViewData["HomeTitle"] = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_home");

      // The page log entry is looked up by the request's TraceIdentifier, so the breadcrumb text
      // lands on the log of this request only.
      PageLog.AddPageLogData(owner, executionOptions, controller.HttpContext.TraceIdentifier).Breadcrumbs = breadcrumbText;
    }

    /// <summary>
    /// Only reads the "BreadcrumbNode" entry and discards the value; it stores nothing. Any
    /// exception from that read is logged as a warning with code itgencem018 and is not passed on,
    /// so the exception handlers that call it continue with their own error message.
    /// </summary>
    private static void SetDefaultBreadcrumb(GlobalState owner, ExecutionOptions executionOptions, Controller controller)
    {
      try
      {
        _ = controller.ViewData["BreadcrumbNode"];
      }
      catch (Exception ex)
      {
        // Retrieving a breadcrumb which was not set before can fail.
        DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception setting a default breadcrumb. {ex.ToStringWithData(owner, executionOptions)}", "itgencem018", LoggingLevel.Warning);
      }
    }

    public static async Task WriteExceptionAsJsonError(this HttpResponse response, GlobalState owner, ExecutionOptions executionOptions, Exception ex, string? messageCodeExplicit)
    {
      // Extract traces the exception and supplies the HTTP status; Extract throws itgencem001 when
      // ex is null.
      var errorModelTranslated = Extract(owner, executionOptions, ex, messageCodeExplicit);

      // The traced code is the explicit code when one was given, because Extract lets it override
      // the exception's own code.
      DraritixTrace.WriteLine(owner, executionOptions, $"Instantiate JSON error {errorModelTranslated.MessageCode}:'{errorModelTranslated.MessageText}'.", "itgencem061", LoggingLevel.Warning);

      var path = response.HttpContext.Request.GetDisplayUrl();
      // Matched against the named locals in JsonError, the arguments are: no provider manager, the
      // exception's own message code, GUI language as preferred, no translation language, "en" as
      // default, up to five tips, hints searched, tips not required in the preferred language, and
      // the hint included in the natural-key search. messageCodeExplicit therefore does not affect
      // the tips.
      var tips = AspNetCoreHelper.GetTipsWithAutoExtend(owner, executionOptions, null, null, ex.GetMessageCode(owner, executionOptions, "itgencem094"), executionOptions.GuiLanguage, null, "en", 5, true, false, true, null, null, null, "itgencem095", executionOptions.UserEmailAddress);

      // The payload is built from the original exception plus all the tips found and the request's
      // full display URL.
      var payload = new Web.Core.ApiErrorResponse(owner, executionOptions, null, ex, tips, path);

      // Serialized with the shared complete options from AspNetCoreHelper, not the MVC options
      // that SerializeAsMvcJson uses.
      var sc = AspNetCoreHelper.GetDefaultJsonSerializerOptionsComplete(owner, executionOptions);
      var rsp = JsonSerializer.Serialize(payload, sc);

      // The status comes from the model built by Extract, which falls back to 500 when
      // ErrorUtility has no status for the exception.
      var errorAnswer = ErrorAnswer.FromApiErrorResponse(
        owner,
        executionOptions,
        response.HttpContext,
        (int)(errorModelTranslated.StatusCode),
        payload,
        rsp);

      // Writes straight to the response instead of returning an action result, so the caller must
      // not write to the response afterwards.
      await ErrorAnswerWriter.WriteAsync(owner, executionOptions, response.HttpContext, errorAnswer);
    }

    public static string SerializeAsMvcJson(this HttpContext httpContext, object value)
    {
        // Uses the System.Text.Json options registered for MVC JSON results when a service
        // provider and the options are available. Otherwise it uses the web defaults, which mean
        // camelCase names and case-insensitive reading.
        var jsonOptions = httpContext.RequestServices?.GetService<IOptions<JsonOptions>>()?.Value.JsonSerializerOptions
            ?? new JsonSerializerOptions(JsonSerializerDefaults.Web);

        // Passing value.GetType() serializes the runtime type, so properties declared on derived
        // payload types are written too. For the same reason value must not be null.
        return JsonSerializer.Serialize(value, value.GetType(), jsonOptions);
    }

    /// <summary>
    /// Translates the exception to an error model.
    /// </summary>
    /// <param name="owner">Technical implementation container.</param>
    /// <param name="executionOptions">Options.</param>
    /// <param name="exceptionToTranslate">Exception to extract the error message from.</param>
    /// <param name="messageCodeExplicit">Explicit message code to overrule.</param>
    private static ErrorModel Extract(GlobalState owner, ExecutionOptions executionOptions, Exception exceptionToTranslate, string? messageCodeExplicit)
    {
      // A null exception is rejected with itgencem001, so the problem shows up here instead of as
      // a NullReferenceException further down.
      if (exceptionToTranslate == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencem001", "Missing exception to extract error from.");
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"Extract error from: {exceptionToTranslate}", "itgencem028", LoggingLevel.Warning);

      var result = new ErrorModel();

      // Unpack exceptions.
      //
      // For a scenario while accessing AWS SSM -> CGServerErrorPage:
      //
      //   Asynchronous task throws AggregateException of 1 inner exception of type OriginalError2Exception.

      if (exceptionToTranslate is AggregateException ae && ae.InnerExceptions.Count == 1)
      {
        // Only one level is unwrapped, and only when there is exactly one inner exception. An
        // AggregateException with two inner exceptions stays as it is, so its own message code and
        // status are used.
        exceptionToTranslate = ae.InnerExceptions[0];
      }

      // KindRequest is only taken from a ValidationException; every other type leaves it null.
      if (exceptionToTranslate is ValidationException exceptionWithKindRequest)
      {
        result.KindRequest = exceptionWithKindRequest.KindRequest;
      }
      else
      {
        result.KindRequest = null;
      }

      // An explicit code wins even over the exception's own code. An empty explicit string counts
      // as absent, so the exception's code is used, with itgencem019 as the trace code for that
      // lookup.
      if(string.IsNullOrEmpty(messageCodeExplicit))
      {
        result.MessageCode = exceptionToTranslate.GetMessageCode(owner, executionOptions, "itgencem019");
      }
      else
      {
        result.MessageCode = messageCodeExplicit;
      }

      result.MessageText = exceptionToTranslate.GetAllMessages(owner, executionOptions);
      // The natural key and the partition code come from the Error helpers for the unwrapped
      // exception, not for the aggregate.
      result.NaturalKey = Error.GetNaturalKey(owner, executionOptions, exceptionToTranslate);
      result.PartitionCode = Error.GetPartition(exceptionToTranslate);
      result.StackTrace = exceptionToTranslate.GetAllStackTraces(owner, executionOptions);
      // LoggingLevel is stored as the enum member's name string.
      result.LoggingLevel = exceptionToTranslate.GetLoggingLevel(owner, executionOptions).ToString();
      // Exceptions for which ErrorUtility maps no status become 500 Internal Server Error.
      result.StatusCode = ErrorUtility.GetStatusCodeForException(owner, executionOptions, exceptionToTranslate) ?? System.Net.HttpStatusCode.InternalServerError;

      return result;
    }

    /// <summary>
    /// Creates a result to be returned to the user agent based on the exception.
    /// </summary>
    /// <param name="controller">The controller.</param>
    /// <param name="owner">Technical implementation container.</param>
    /// <param name="executionOptions">Technical information to alter execution.</param>
    /// <param name="manager">Manager of providers to receive connectivity and translation information from.</param>
    /// <param name="ex">Instance of exception to convert to the answer.</param>
    /// <param name="messageCodeExplicit">Explicit message code to use if it is not available in the exception.</param>
    /// <param name="includeTips">Whether to include online help tips for the message code.</param>
    /// <param name="defaultLanguageCode">Language code to use if there is no Gui language.</param>
    /// <param name="userEmailAddress">E-mail address of the signed-in user.</param>
    /// <param name="statusCode">Optional explicit HTTP status code to use instead of the one extracted from the exception. When null, the exception-based status code is used.</param>
    /// <returns>Action result to give to the API caller.</returns>
    public static IActionResult JsonError(
      this Controller controller,
      GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager,
      Exception ex, string messageCodeExplicit, bool includeTips, string defaultLanguageCode, string userEmailAddress,
      int? statusCode = null)
    {
      // The model built here drives only the traced code and text, the tip lookup and the default
      // status. The payload sent to the client is built from ex directly.
      var errorModelTranslated = Extract(owner, executionOptions, ex, messageCodeExplicit);

      DraritixTrace.WriteLine(owner, executionOptions, $"Instantiate JSON error {errorModelTranslated.MessageCode}: {errorModelTranslated.MessageText}", "itgencem029", LoggingLevel.Warning);

      // Tips.

      List<OnlineHelpTip>? helpTips;
      // Tips need both includeTips and a non-empty message code; otherwise the payload carries
      // null tips.
      if (includeTips)
      {
        var mc = errorModelTranslated.MessageCode;

        if (!string.IsNullOrEmpty(mc))
        {
          // The GUI language wins over defaultLanguageCode, and it is also the translation
          // language. Unlike WriteExceptionAsJsonError, the tips must exist in that preferred
          // language.
          var preferredLanguage = executionOptions.GuiLanguage ?? defaultLanguageCode;
          var translationLanguage = preferredLanguage;
          var searchForHints = true;
          var mustBeFoundInPreferredLanguage = true;
          var includeHintInNaturalsKeySearch = true;
          // Up to five candidate tips are requested, with the provider manager passed so the
          // lookup can use its providers, and userEmailAddress passed with them.
          helpTips = AspNetCoreHelper.GetTipsWithAutoExtend(owner, executionOptions, null, manager, mc, preferredLanguage, translationLanguage, defaultLanguageCode, 5, searchForHints, mustBeFoundInPreferredLanguage, includeHintInNaturalsKeySearch, null, null, null, "itgencem091", userEmailAddress);
        }
        else
        {
          helpTips = null;
        }
      }
      else
      {
        helpTips = null;
      }

      var path = controller.HttpContext.Request.GetDisplayUrl();
      // Only the first three tips go into the payload, even though up to five were requested. A
      // null tip list stays null.
      var errorAnswerObject = new Web.Core.ApiErrorResponse(owner, executionOptions, null, ex, helpTips?.Take(3).ToList(), path);
      // Serialized with MVC's own JSON options, so the body uses the same naming as the
      // application's other JSON results.
      var rsp = controller.HttpContext.SerializeAsMvcJson(errorAnswerObject);

      var errorAnswer = ErrorAnswer.FromApiErrorResponse(
        owner,
        executionOptions,
        controller.HttpContext,
        statusCode ?? (int)errorModelTranslated.StatusCode,
        errorAnswerObject,
        rsp);

      return new ErrorAnswerResult(owner, executionOptions, errorAnswer);
    }

    public static bool TryGetCarriedUserMessage(this Exception ex, [NotNullWhen(true)] out string? userMessage, out string? kindRequest, out string? naturalKey)
    {
      // All outputs are reset first, so a false return always leaves them null.
      userMessage = null;
      kindRequest = null;
      naturalKey = null;

      // Walks only the InnerException chain from the outside in, so the outermost exception
      // carrying a non-blank user message wins. For an AggregateException only its first inner
      // exception is followed, since that is what its InnerException property returns.
      for (var current = ex; current != null; current = current.InnerException)
      {
        if (current.Data["draritix-exception-user-message"] is string message &&
            !string.IsNullOrWhiteSpace(message))
        {
          userMessage = message;
          // The kind request and natural key are read from the same exception that carries the
          // message. They stay null when they are not stored there as strings.
          kindRequest = current.Data["draritix-exception-kind-request"] as string;
          naturalKey = current.Data["draritix-exception-natural-key"] as string;
          return true;
        }
      }

      return false;
    }

    private static void SetHandledUnexpectedErrorViewData(
      this Controller controller,
      GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager,
      Exception ex, string hashMessageCode, Guid hashGuid, string hashChecksum, string defaultLanguageCode)
    {
      // A user message attached to the exception's Data replaces the generic text, and its kind
      // request and natural key go along with it. In that case the type checksum is not shown to
      // the user.
      if (ex.TryGetCarriedUserMessage(out var userMessage, out var kindRequest, out var naturalKey))
      {
        SetErrorViewData(controller, owner, executionOptions, manager, hashMessageCode, userMessage, kindRequest, hashGuid, defaultLanguageCode, null, naturalKey, null);
        return;
      }

      // Otherwise the translated generic text is formatted with the six-character checksum of the
      // exception's type name, so users can quote it. The same exception type always yields the
      // same checksum, and the UID still identifies the single occurrence.
      SetErrorViewData(controller, owner, executionOptions, manager, hashMessageCode, StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_generic_error_par1"), hashChecksum), null, hashGuid, defaultLanguageCode, null, null, null);
    }

    /// <summary>
    /// Set the error data intended for <see cref="Views.ViewComponents.ErrorViewComponent"/>.
    /// </summary>
    /// <param name="controller">Intended controller to update view model for.</param>
    /// <param name="owner">Technical implementation container.</param>
    /// <param name="executionOptions">Technical information to alter execution.</param>
    /// <param name="manager">Manager of providers to receive connectivity and translation information from.</param>
    /// <param name="messageCode">Optional message code for online help.</param>
    /// <param name="messageText">Message text to show.</param>
    /// <param name="kindRequest">Identification of the suggested action to take.</param>
    /// <param name="uid">UID of the exception instance.</param>
    /// <param name="defaultLanguageCode">Language code to use if there is no Gui language.</param>
    /// <param name="userEmailAddress">E-mail address of the signed-in user.</param>
    /// <param name="naturalKey">Natural key to refer to the subject of the error.</param>
    public static void SetErrorViewData(
      this Controller controller, 
      GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager,
      string messageCode,
      string messageText,
      string? kindRequest,
      Guid uid,
      string defaultLanguageCode,
      string? userEmailAddress,
      string? naturalKey,
      string? partitionCode)
    {
      // Both code and text are required. A missing one throws a system exception instead of
      // registering an empty message, which is why every handler passes a fallback code such as
      // itgencem063 through ??.
      if (string.IsNullOrEmpty(messageCode))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencem004", "Missing message code.");
      }

      if (string.IsNullOrEmpty(messageText))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencem005", "Missing message text.");
      }

      List<OnlineHelpTip>? helpTips;
      if (!string.IsNullOrEmpty(messageCode))
      {
        // Tips use the GUI language, or defaultLanguageCode when no GUI language is set, and must
        // be found in that language.
        var preferredLanguage = executionOptions.GuiLanguage ?? defaultLanguageCode;
        var translationLanguage = preferredLanguage;
        var searchForHints = true;
        var mustBeFoundInPreferredLanguage = true;
        var includeHintInNaturalsKeySearch = true;
        // All tips found, up to five, are kept here, whereas JsonError and SetWarningViewData keep
        // only the first three.
        helpTips = AspNetCoreHelper.GetTipsWithAutoExtend(owner, executionOptions, null, manager, messageCode, preferredLanguage, translationLanguage, defaultLanguageCode, 5, searchForHints, mustBeFoundInPreferredLanguage, includeHintInNaturalsKeySearch, null, null, null, "itgencem092", userEmailAddress);
      }
      else
      {
        helpTips = null;
      }

      // Only error messages get the request, trace and session identifiers, so a user can quote
      // them when reporting the error.
      var viewErrorMessageModel = new ViewErrorMessageModel
      {
        MessageCode = messageCode,
        MessageText = messageText,
        MessageKindRequest = kindRequest,
        MessageUid = uid,
        CssClass = "error",
        RequestId = controller.HttpContext.TraceIdentifier,
        TraceId = TraceActivity.GetTraceId(),
        SessionId = TraceActivity.GetSessionIdToQuote(owner),
        Tips = helpTips,
        SearchForHints = true,
        UserEmailAddress = userEmailAddress,
        NaturalKey = naturalKey,
        PartitionCode = partitionCode
      };

      // Appends to the message store instead of replacing it, so several errors registered in one
      // request all reach the view and the TempData copy.
      AddMessageViewData(owner, executionOptions, controller.ViewData, controller.TempData, viewErrorMessageModel);
    }

    /// <summary>
    /// Set the success data intended for <see cref="Views.ViewComponents.ErrorViewComponent"/>.
    /// </summary>
    /// <param name="controller">Intended controller to update view model for.</param>
    /// <param name="owner">Technical implementation container.</param>
    /// <param name="executionOptions">Technical information to alter execution.</param>
    /// <param name="manager">Manager of providers to receive connectivity and translation information from.</param>
    /// <param name="messageCode">Optional message code for online help.</param>
    /// <param name="messageText">Message text to show.</param>
    /// <param name="kindRequest">Identification of the suggested action to take.</param>
    /// <param name="uid">UID of the exception instance.</param>
    /// <param name="userEmailAddress">E-mail address of the signed-in user.</param>
    /// <param name="naturalKey">Natural key to refer to the subject of the error.</param>
    public static void SetSuccessViewData(
      this Controller controller, 
      GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager,
      string? messageCode,
      string messageText,
      string? kindRequest,
      Guid? uid,
      string? userEmailAddress,
      string? naturalKey,
      string? partitionCode)
    {
      // Only the text is required. Success messages get no tips and SearchForHints is false, so no
      // help lookup is attached to them.
      if (string.IsNullOrEmpty(messageText))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencem010", "Missing message text.");
      }

      // No request, trace or session identifiers are set for success messages, and the UID may be
      // null.
      var viewErrorMessageModel = new ViewErrorMessageModel
      {
        MessageCode = messageCode,
        MessageText = messageText,
        MessageKindRequest = kindRequest,
        MessageUid = uid,
        CssClass = "success",
        Tips = null,
        SearchForHints = false,
        UserEmailAddress = userEmailAddress,
        NaturalKey = naturalKey,
        PartitionCode = partitionCode
      };

      AddMessageViewData(owner, executionOptions, controller.ViewData, controller.TempData, viewErrorMessageModel);
    }

    /// <summary>
    /// Set the warning data intended for <see cref="Views.ViewComponents.ErrorViewComponent"/>.
    /// </summary>
    /// <param name="controller">Intended controller to update view model for.</param>
    /// <param name="owner">Technical implementation container.</param>
    /// <param name="executionOptions">Technical information to alter execution.</param>
    /// <param name="manager">Manager of providers to receive connectivity and translation information from.</param>
    /// <param name="messageCode">Optional message code for online help.</param>
    /// <param name="messageText">Message text to show.</param>
    /// <param name="kindRequest">Identification of the suggested action to take.</param>
    /// <param name="uid">UID of the exception instance.</param>
    /// <param name="preferredTipLanguageCode">Preferred language to use. Can be different from Gui language in case the message is not yet available in the set Gui language.</param>
    /// <param name="defaultLanguageCode">Language code to use if there is no Gui language.</param>
    /// <param name="userEmailAddress">E-mail address of the signed-in user.</param>
    /// <param name="naturalKey">Natural key to refer to the subject of the error.</param>
    /// <param name="partitionCode">Code of the partition the error refers to.</param>
    public static void SetWarningViewData(
      this Controller controller,
      GlobalState owner,
      ExecutionOptions executionOptions,
      IProviderManager manager,
      string? messageCode,
      string messageText,
      string? kindRequest,
      Guid? uid,
      string preferredTipLanguageCode,
      string defaultLanguageCode,
      string? userEmailAddress,
      string? naturalKey,
      string? partitionCode)
    {
      // Unlike errors, a warning may have no message code; it then simply gets no tips.
      if (string.IsNullOrEmpty(messageText))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencem100", "Missing message text.");
      }

      List<OnlineHelpTip>? helpTips;
      if (!string.IsNullOrEmpty(messageCode))
      {
        // preferredTipLanguageCode is used as both the preferred and the translation language, so
        // a warning can look up tips in a language other than the GUI language when the message
        // does not exist there yet.
        var translationLanguage = preferredTipLanguageCode;
        var searchForHints = true;
        var mustBeFoundInPreferredLanguage = true;
        var includeHintInNaturalsKeySearch = true;
        helpTips = AspNetCoreHelper.GetTipsWithAutoExtend(owner, executionOptions, null, manager, messageCode, preferredTipLanguageCode, translationLanguage, defaultLanguageCode, 5, searchForHints, mustBeFoundInPreferredLanguage, includeHintInNaturalsKeySearch, null, null, null, "itgencem093", userEmailAddress);
      }
      else
      {
        helpTips = null;
      }

      var viewErrorMessageModel = new ViewErrorMessageModel
      {
        MessageCode = messageCode,
        MessageText = messageText,
        MessageKindRequest = kindRequest,
        MessageUid = uid,
        CssClass = "warning",
        Tips = helpTips?.Take(3).ToList(),
        SearchForHints = true,
        UserEmailAddress = userEmailAddress,
        NaturalKey = naturalKey,
        PartitionCode = partitionCode
      };

      AddMessageViewData(owner, executionOptions, controller.ViewData, controller.TempData, viewErrorMessageModel);
    }

    /// <summary>
    /// Public entry for a ready-built model. The text is checked here because the private
    /// AddMessageViewData it calls does not check anything.
    /// </summary>
    public static void AddMessageViewData(this Controller controller, GlobalState owner, ExecutionOptions executionOptions, ViewErrorMessageModel messageModel)
    {
      if (string.IsNullOrEmpty(messageModel.MessageText))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencem010", "Missing message text.");
      }

      AddMessageViewData(owner, executionOptions, controller.ViewData, controller.TempData, messageModel);
    }

    /// <summary>
    /// Adds a message that should appear after a redirect, for callers that have TempData but no
    /// controller at hand.
    /// </summary>
    public static void AddMessageForRedirect(this ITempDataDictionary tempData, GlobalState owner, ExecutionOptions executionOptions, ViewErrorMessageModel messageModel)
    {
      if (string.IsNullOrEmpty(messageModel.MessageText))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencem010", "Missing message text.");
      }

      // A throw-away ViewData is used, so GetMessageStore finds no cached list and loads whatever
      // TempData already holds. Earlier messages are kept, and the new one is appended before the
      // JSON is written back for the next request.
      var viewData = new ViewDataDictionary(new EmptyModelMetadataProvider(), new ModelStateDictionary());

      AddMessageViewData(owner, executionOptions, viewData, tempData, messageModel);
    }

    /// <summary>
    /// Entry point for view components, such as the error view component, to read the messages of
    /// the current request.
    /// </summary>
    public static List<ViewErrorMessageModel> GetMessageStore(this ViewComponent viewComponent, GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetMessageStore(owner, executionOptions, viewComponent.ViewData, viewComponent.TempData);
    }

    private static List<ViewErrorMessageModel> GetMessageStore(
      GlobalState owner, ExecutionOptions executionOptions,
      ViewDataDictionary viewData,
      ITempDataDictionary tempData)
    {
      // ViewData caches the deserialized list for the request. Every later add, clear or pop works
      // on the same List instance, and TempData is parsed only once for each ViewData.
      if (viewData[ViewDataKeyMessages] is not List<ViewErrorMessageModel> storage)
      {
        // Only a string entry is parsed; any other value, or no value, starts an empty list.
        if (tempData[TempDataKeyMessages] is string json)
        {
          try
          {
            // A JSON literal null yields an empty list instead of null, so callers never get null
            // back.
            storage = JsonConvert.DeserializeObject<List<ViewErrorMessageModel>>(json, BasicJsonUtility.DefaultJsonSerializerSettings) ?? [];
          }
          catch (Exception ex)
          {
            // Up to 4096 characters of the offending JSON are attached to the exception's Data,
            // and throw; rethrows the same exception with its original stack trace.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-message-json", json?.CutOutWithEllipsis(4096));
            throw;
          }
        }
        else
        {
          storage = [];
        }

        // The list is cached even when it is empty, so later calls in the same request skip
        // TempData.
        viewData[ViewDataKeyMessages] = storage;
      }

      return storage;
    }

    /// <summary>
    /// Set the error data intended for <see cref="Views.ViewComponents.ErrorViewComponent"/>.
    /// </summary>
    /// <param name="owner">Technical implementation container.</param>
    /// <param name="executionOptions">Technical information to alter execution.</param>
    /// <param name="viewData">View data holding the message store.</param>
    /// <param name="tempData">Temp data to persist the message store in.</param>
    /// <param name="viewModel">Instance of the view model to add to the notices.</param>
    private static void AddMessageViewData(
      GlobalState owner, ExecutionOptions executionOptions,
      ViewDataDictionary viewData,
      ITempDataDictionary tempData,
      ViewErrorMessageModel viewModel)
    {
      // Loads or creates the store for this request before appending, so existing messages from a
      // previous request are kept.
      var messageStore = GetMessageStore(owner, executionOptions, viewData, tempData);

      messageStore.Add(viewModel);

      DraritixTrace.WriteLine(owner, executionOptions, $"Register message in store: {viewModel.MessageCode} - {viewModel.MessageText} ({viewModel.MessageKindRequest}).", "itgencem056", LoggingLevel.Info, userEmailAddress: viewModel.UserEmailAddress, uid: viewModel.MessageUid);

      // Every add rewrites the full list into TempData, so the stored JSON always matches the
      // in-memory store.
      SaveMessageViewData(tempData, messageStore);
    }

    private static void SaveMessageViewData(ITempDataDictionary tempData, List<ViewErrorMessageModel> viewModel)
    {
      // An empty store writes null instead of "[]", so no empty message list is carried to the
      // next request.
      tempData[TempDataKeyMessages] = viewModel.Count == 0 ? null : JsonConvert.SerializeObject(viewModel, BasicJsonUtility.DefaultJsonSerializerSettings);
    }

    public static void ClearMessageViewData(
      this Controller controller,
      GlobalState owner, ExecutionOptions executionOptions)
    {
      // Clears the messages registered for this controller's request, both the cached list and the
      // TempData copy.
      ClearViewData(owner, executionOptions, controller.ViewData, controller.TempData);
    }

    public static void ClearMessageViewData(
      this ViewComponent viewComponent,
      GlobalState owner, ExecutionOptions executionOptions)
    {
      ClearViewData(owner, executionOptions, viewComponent.ViewData, viewComponent.TempData);
    }

    /// <summary>
    /// Clear the data intended for <see cref="Views.ViewComponents.ErrorViewComponent"/>.
    /// </summary>
    private static void ClearViewData(
      GlobalState owner, ExecutionOptions executionOptions,
      ViewDataDictionary viewData,
      ITempDataDictionary tempData)
    {
      // Going through GetMessageStore first makes sure the cached ViewData list itself is emptied,
      // so later reads in the same request also see no messages.
      var messageStore = GetMessageStore(owner, executionOptions, viewData, tempData);

      messageStore.Clear();

      // TempData is cleared as well, so nothing is carried to the next request.
      tempData[TempDataKeyMessages] = null;
    }

    /// <summary>
    /// The data-guard "fetch failed" message codes plus itgendby001. A ValidationException with one
    /// of these codes is answered as "item not found" instead of as an error. The set is built on
    /// first read and kept in warningCodesCache.
    /// </summary>
    private static HashSet<string> warningCodes
    {
      get
      {
        return warningCodesCache ??= new HashSet<string>(
          SharedUtility.DataGuardFetchFailedTableNameToMessageCodes.Values.Append("itgendby001"));
      }
    }

    /// <summary>
    /// Handles the exception which may occur during an MVC controller.
    /// 
    /// Handling entails:
    /// - Logging the error.
    /// - Converting the exception to an error message for the user.
    /// - Setting the error view data for showing in the view.
    /// </summary>
    /// <returns><see cref="IActionResult"/> to return.</returns>
    /// <remarks>
    /// If called in the constructor it will mask the original exception.
    /// </remarks>
    public static async Task<IActionResult> HandleUnexpectedException(
      this Controller controller, 
      GlobalState owner, ExecutionOptions executionOptions, IWebHostEnvironment hostingEnvironment,
      IProviderManager manager,
      Exception ex,
      bool wrapInternalSqlException,
      string defaultLanguageCode)
    {
      // Logging comes first, so the exception is recorded even when the handler then redirects or
      // answers 404.
      await DatabaseHelper.WriteToLogging(owner, executionOptions, controller.HttpContext, manager, ex);

      // Consumes the one-shot flag set by SetRedirectFromDelegation. When the flag is set, no
      // error is shown and the user is sent to the dashboard.
      if (controller.IsRedirectFromDelegation(owner, executionOptions))
      {
        return controller.RedirectToAction(DashboardIndexActionName, DashboardControllerName);
      }

      // Data-guard codes become a 404 answer before any breadcrumb or message is set, with the
      // ValidationException's UID passed along.
      if (ex is ValidationException vex && !string.IsNullOrEmpty(vex.MessageCode) && warningCodes.Contains(vex.MessageCode))
      {
        return controller.ItemNotFoundView(owner, executionOptions, vex.MessageCode, vex);
      }

      // Reads the breadcrumb entry before messages are registered; a failure there is only traced.
      SetDefaultBreadcrumb(owner, executionOptions, controller);

      // The Draritix-specific types are tested before ValidationException, so any of them that is
      // also a ValidationException gets its own fixed translated text instead of its raw message.
      // The order of the branches decides which text is shown.
      if (ex is DraritixCryptographicException cryptographicException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected cryptographic exception on UID '{cryptographicException.Uid}': {cryptographicException.Message}", "itgencem030", LoggingLevel.Warning);

        SetErrorViewData(controller, owner, executionOptions, manager, cryptographicException.MessageCode ?? "itgencem062",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cryptographic_error")
          , null, cryptographicException.Uid, defaultLanguageCode, null, cryptographicException.NaturalKey, cryptographicException.GetPartitionCode(owner, executionOptions));
      }
      else if (ex is DraritixSystemException systemException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected system exception on UID '{systemException.Uid}': {systemException.Message}", "itgencem031", LoggingLevel.Warning);

        SetErrorViewData(controller, owner, executionOptions, manager, systemException.MessageCode ?? "itgencem063",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_system_error")
          , null, systemException.Uid, defaultLanguageCode, null, systemException.NaturalKey, systemException.GetPartitionCode(owner, executionOptions));
      }
      else if (ex is DraritixSqlException sqlException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected SQL exception on UID '{sqlException.Uid}': {sqlException.Message}", "itgencem032", LoggingLevel.Warning, naturalKey: sqlException.NaturalKey);

        // Whether the SQL error counts as internal to the cloud decides, together with
        // wrapInternalSqlException, between two texts. One is a generic translated SQL text
        // without a kind request; the other is the exception's own ErrorMessage and KindRequest.
        var showAsInternal = SharedUtility.IsCloudInternalSqlException(owner, executionOptions, sqlException);

        if (wrapInternalSqlException && showAsInternal)
        {
          SetErrorViewData(controller, owner, executionOptions, manager, sqlException.MessageCode ?? "itgencem064",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql_error")
            , null, sqlException.Uid, defaultLanguageCode, null, sqlException.NaturalKey, sqlException.GetPartitionCode(owner, executionOptions));
        }
        else
        {
          // ErrorMessage may be null; the unknown-error translation is then used, so
          // SetErrorViewData's text check passes.
          SetErrorViewData(controller, owner, executionOptions, manager, sqlException.MessageCode ?? "itgencem065",
            sqlException.ErrorMessage ?? ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unknown_error_message")
            , sqlException.KindRequest, sqlException.Uid, defaultLanguageCode, null, sqlException.NaturalKey, sqlException.GetPartitionCode(owner, executionOptions));
        }
      }
      else if (ex is OAuthException oAuthException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle OAuth exception on UID '{oAuthException.Uid}': {oAuthException.Message}", "itgencem033", LoggingLevel.Warning);

        SetErrorViewData(controller, owner, executionOptions, manager, oAuthException.MessageCode ?? "itgencem066",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_oauth_authentication_failed")
          , null, oAuthException.Uid, defaultLanguageCode, null, oAuthException.NaturalKey, oAuthException.GetPartitionCode(owner, executionOptions));
      }
      else if (ex is ValidationException userException)
      {
        if (!string.IsNullOrEmpty(userException.MessageCode) && warningCodes.Contains(userException.MessageCode))
        {
          return controller.ItemNotFoundView(owner, executionOptions, userException.MessageCode ?? "itgencem067", userException);
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Handle validation exception on UID '{userException.Uid}': {userException.Message}", "itgencem034", LoggingLevel.Warning);

        // Extract merges every non-system ValidationException in the tree into one. The view
        // therefore shows all validation messages joined by line breaks, under the original UID
        // and message code.
        userException = Extract(owner, executionOptions, userException);

        SetErrorViewData(controller, owner, executionOptions, manager, userException.MessageCode ?? "itgencem068",
          userException.ErrorMessage ?? ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unknown_error_message")
          , userException.KindRequest, userException.Uid, defaultLanguageCode, null, userException.NaturalKey, userException.GetPartitionCode(owner, executionOptions));
      }
      else
      {
        // All other exceptions are shown without their details. A six-character checksum of the
        // type name is used instead, so every occurrence of, for example,
        // InvalidOperationException produces the same code in the user's message, while the full
        // exception goes only to the trace.
        var uid = ex.GetUid();
        var t = ex.GetType().Name;

        var chk = Encryption.DetermineChecksum(owner, executionOptions, t).Substring(0, 6);

        // itgencem020 is the trace code for the lookup. When the exception yields no code,
        // itgencem007 is used, so SetErrorViewData's required-code check still passes.
        var messageCode = ex.GetMessageCode(owner, executionOptions, "itgencem020");

        if (string.IsNullOrEmpty(messageCode))
        {
          messageCode = "itgencem007";
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Handle non-Draritix exception with UID '{uid}' as message hash '{chk}': {ex}", "itgencem035", LoggingLevel.Warning);

        // This goes through SetHandledUnexpectedErrorViewData, so a user message carried in the
        // exception's Data still takes precedence over the generic checksum text.
        controller.SetHandledUnexpectedErrorViewData(owner, executionOptions, manager, ex, messageCode, uid, chk, defaultLanguageCode);
      }

      // The caller's wrapInternalSqlException is passed on for the status. A null view name means
      // the action's default view, and JsonAwareView decides between that view and an error
      // answer.
      return controller.JsonAwareView(owner, executionOptions, ex, wrapInternalSqlException, viewName: null, () => controller.View());
    }

    private static IActionResult JsonAwareView(
      this Controller controller,
      GlobalState owner,
      ExecutionOptions executionOptions,
      Exception exception,
      bool wrapInternalSqlException,
      string? viewName,
      Func<IActionResult> renderView)
    {
      // The status also takes the internal-SQL upgrade to 500 into account when wrapping is on.
      var status = GetStatus(controller, owner, executionOptions, exception, wrapInternalSqlException);

      // 499 ends the request with the bare status code and no view or body.
      if (status == ClientClosedRequestStatus)
      {
        // The client has already disconnected; no response body will be seen.

        SetDefaultBreadcrumb(owner, executionOptions, controller);
        return controller.StatusCode(status);
      }

      var httpContext = controller.HttpContext;

      // A JSON answer is used when a GET or HEAD request does not prefer HTML, or when the view to
      // render cannot be found, whatever the method. A POST that prefers JSON still gets the view
      // when it exists.
      var isGetOrHead = HttpMethods.IsGet(httpContext.Request.Method) || HttpMethods.IsHead(httpContext.Request.Method);
      if ((isGetOrHead && !ErrorAnswerWriter.PrefersHtml(httpContext)) || !controller.ViewExists(viewName))
      {
        // The error registered above is popped from the store and sent as the answer, so it is not
        // shown again from TempData later.
        return controller.JsonAwareException(owner, executionOptions, exception, status);
      }

      // The status code and headers can only be changed before the response starts. If it has
      // already started, the view is rendered with whatever status was sent.
      if (!httpContext.Response.HasStarted)
      {
        // Render the view with the error status code.
        httpContext.Response.StatusCode = status;

        if (isGetOrHead)
        {
          // The same URL can return JSON or HTML depending on Accept. Caches are therefore told
          // that the answer varies by Accept and must not store this error page.
          httpContext.Response.Headers.Append(HeaderNames.Vary, HeaderNames.Accept);
          httpContext.Response.Headers[HeaderNames.CacheControl] = "no-store";
        }
      }

      // renderView comes from the caller and picks the default or the named view, with or without
      // a model; the registered messages stay in the store for the view.
      return renderView();
    }

    private static int GetStatus(Controller controller, GlobalState owner, ExecutionOptions executionOptions, Exception exception, bool wrapInternalSqlException)
    {
      // The base status comes from ErrorAnswer, using the same mapping the error answers use.
      var status = ErrorAnswer.GetStatus(owner, executionOptions, controller.HttpContext, exception);

      // Example: if ErrorAnswer gives 404 for an internal SQL exception and wrapping is on, the
      // result is 500. A 503 stays 503, 499 stays 499, and with wrapping off the status is left
      // unchanged.
      if (status < StatusCodes.Status500InternalServerError && status != ClientClosedRequestStatus && wrapInternalSqlException && SharedUtility.IsCloudInternalSqlException(owner, executionOptions, exception))
      {
        status = StatusCodes.Status500InternalServerError;
      }

      return status;
    }

    private static bool ViewExists(this Controller controller, string? viewName)
    {
      var viewEngine = controller.HttpContext.RequestServices?.GetService<ICompositeViewEngine>();
      // The name is the explicit viewName, or else the route's "action" value.
      var actionName = viewName ?? (controller.ControllerContext.ActionDescriptor?.RouteValues?.TryGetValue("action", out var routedActionName) == true ? routedActionName : null);

      // Without a view engine or a name, the view is assumed to exist, so rendering is attempted
      // instead of falling back to JSON.
      if (viewEngine == null || string.IsNullOrEmpty(actionName))
      {
        return true;
      }

      // App-relative ("~/...") and absolute ("/...") paths are resolved with GetView. Plain names
      // such as "Edit" go through FindView's location search for this controller. Both are looked
      // up as a main page.
      var result = actionName.StartsWith('~') || actionName.StartsWith('/')
        ? viewEngine.GetView(null, actionName, true)
        : viewEngine.FindView(controller.ControllerContext, actionName, true);

      return result.Success;
    }

    private static IActionResult JsonAwareException(this Controller controller, GlobalState owner, ExecutionOptions executionOptions, Exception exception, int status)
    {
      // Pops the most recent "error" message registered by SetErrorViewData. The JSON answer then
      // carries the same translated text the view would have shown, and the message is not
      // repeated later from TempData.
      var errorModelTranslated = controller.PopErrorModelTranslated(owner, executionOptions);

      // An error message without text falls through to the answer built from the exception itself.
      if (errorModelTranslated != null && !string.IsNullOrEmpty(errorModelTranslated.MessageText))
      {
        // Prefer the error message registered for the view.

        var renderedError = ErrorAnswer.FromStatus(owner, executionOptions, controller.HttpContext, status, errorModelTranslated.MessageCode, errorModelTranslated.MessageText, errorModelTranslated.MessageKindRequest, errorModelTranslated.Tips ?? []);

        // The UID of the registered message is preferred, and the exception's UID is used when the
        // message has none.
        renderedError.Uid = errorModelTranslated.MessageUid ?? exception.GetUid();
        // The natural key is only filled from the message when FromStatus has not already set one.
        renderedError.NaturalKey ??= errorModelTranslated.NaturalKey;

        return new ErrorAnswerResult(owner, executionOptions, renderedError);
      }

      // With no registered error, the answer is derived from the exception and the given status.
      return new ErrorAnswerResult(owner, executionOptions, ErrorAnswer.FromException(owner, executionOptions, controller.HttpContext, exception, status));
    }

    private static ViewErrorMessageModel? PopErrorModelTranslated(this Controller controller, GlobalState owner, ExecutionOptions executionOptions)
    {
      var messageStore = GetMessageStore(owner, executionOptions, controller.ViewData, controller.TempData);
      // The last error wins. If two errors were registered, the later one is popped and the
      // earlier one stays in the store; warnings and success messages are never touched.
      var errorMessageIndex = messageStore.FindLastIndex(viewModel => viewModel.CssClass == "error");

      if (errorMessageIndex < 0)
      {
        return null;
      }

      var errorMessage = messageStore[errorMessageIndex];
      messageStore.RemoveAt(errorMessageIndex);
      // The shortened list is saved back, so the TempData copy matches the in-memory store. If the
      // list is now empty, null is stored.
      SaveMessageViewData(controller.TempData, messageStore);
      return errorMessage;
    }

    /// <summary>
    /// Handles the exception which may occur during an MVC controller.
    /// 
    /// Handling entails:
    /// - Logging the error.
    /// - Converting the exception to an error message for the user.
    /// - Setting the error view data for showing in the view.
    /// </summary>
    /// <returns><see cref="IActionResult"/> to return.</returns>
    /// <remarks>
    /// If called in the constructor it will mask the original exception.
    /// </remarks>
    public static async Task<IActionResult> HandleUnexpectedException(
      this Controller controller,
      GlobalState owner, ExecutionOptions executionOptions, IWebHostEnvironment hostingEnvironment,
      IProviderManager manager,
      Exception ex, string deviatingViewName,
      string defaultLanguageCode)
    {
      // Same sequence as the other handlers: log, check the delegation flag, handle warning codes,
      // then pick the text by exception type.
      await DatabaseHelper.WriteToLogging(owner, executionOptions, controller.HttpContext, manager, ex);

      if (controller.IsRedirectFromDelegation(owner, executionOptions))
      {
        return controller.RedirectToAction(DashboardIndexActionName, DashboardControllerName);
      }

      if (ex is ValidationException vex && !string.IsNullOrEmpty(vex.MessageCode) && warningCodes.Contains(vex.MessageCode))
      {
        return controller.ItemNotFoundView(owner, executionOptions, vex.MessageCode, vex);
      }

      SetDefaultBreadcrumb(owner, executionOptions, controller);

      if (ex is DraritixCryptographicException cryptographicException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected cryptographic exception for deviating view name '{deviatingViewName}' on UID '{cryptographicException.Uid}': {cryptographicException.Message}", "itgencem036", LoggingLevel.Warning);

        SetErrorViewData(controller, owner, executionOptions, manager, cryptographicException.MessageCode ?? "itgencem069",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cryptographic_error")
          , null, cryptographicException.Uid, defaultLanguageCode, null, cryptographicException.NaturalKey, cryptographicException.GetPartitionCode(owner, executionOptions));
      }
      else if (ex is DraritixSystemException systemException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected system exception for deviating view name '{deviatingViewName}' on UID '{systemException.Uid}': {systemException.Message}", "itgencem037", LoggingLevel.Warning);

        SetErrorViewData(controller, owner, executionOptions, manager, systemException.MessageCode ?? "itgencem070",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_system_error")
          , null, systemException.Uid, defaultLanguageCode, null, systemException.NaturalKey, systemException.GetPartitionCode(owner, executionOptions));
      }
      else if (ex is DraritixSqlException sqlException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle SQL exception for deviating view name '{deviatingViewName}' on UID '{sqlException.Uid}': {sqlException.Message}", "itgencem038", LoggingLevel.Warning);

        // Unlike the bool overload, SQL exceptions here always get the generic translated SQL text
        // without a kind request, whatever IsCloudInternalSqlException says.
        SetErrorViewData(controller, owner, executionOptions, manager, sqlException.MessageCode ?? "itgencem071",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_error")
          , null, sqlException.Uid, defaultLanguageCode, null, sqlException.NaturalKey, sqlException.GetPartitionCode(owner, executionOptions));
      }
      else if (ex is OAuthException oAuthException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle OAuth exception for deviating view name '{deviatingViewName}' on UID '{oAuthException.Uid}': {oAuthException.Message}", "itgencem039", LoggingLevel.Warning);

        SetErrorViewData(controller, owner, executionOptions, manager, oAuthException.MessageCode ?? "itgencem072",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_oauth_authentication_failed")
          , null, oAuthException.Uid, defaultLanguageCode, null, oAuthException.NaturalKey, oAuthException.GetPartitionCode(owner, executionOptions));
      }
      else if (ex is ValidationException userException)
      {
        if (!string.IsNullOrEmpty(userException.MessageCode) && warningCodes.Contains(userException.MessageCode))
        {
          return controller.ItemNotFoundView(owner, executionOptions, userException.MessageCode ?? "itgencem073", userException);
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Handle validation exception for deviating view name '{deviatingViewName}' on UID '{userException.Uid}': {userException.Message}", "itgencem040", LoggingLevel.Warning);

        // The merged validation exception keeps all messages of the tree, joined by line breaks.
        userException = Extract(owner, executionOptions, userException);

        SetErrorViewData(controller, owner, executionOptions, manager, userException.MessageCode ?? "itgencem074",
          userException.ErrorMessage ?? ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unknown_error_message")
          , userException.KindRequest, userException.Uid, defaultLanguageCode, null, userException.NaturalKey, userException.GetPartitionCode(owner, executionOptions));
      }
      else if (ex is NullReferenceException)
      {
        // A NullReferenceException gets the fixed code itgenclr000 and the internal-error
        // translation, instead of the checksum path used for other exceptions.
        controller.SetErrorViewData(owner, executionOptions, manager, "itgenclr000",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_internal_error"),
          null, ex.GetUid(), defaultLanguageCode, null, null, null);
      }
      else
      {
        var uid = ex.GetUid();
        var t   = ex.GetType().Name;

        // [..6] takes the same first six characters as Substring(0, 6) in the bool overload.
        var chk = Encryption.DetermineChecksum(owner, executionOptions, t)[..6];

        var messageCode = ex.GetMessageCode(owner, executionOptions, "itgencem022");

        if (string.IsNullOrEmpty(messageCode))
        {
          messageCode = "itgencem015";
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Handle non-Draritix exception with UID '{uid}' as message hash '{chk}': {ex}", "itgencem041", LoggingLevel.Warning);

        controller.SetHandledUnexpectedErrorViewData(owner, executionOptions, manager, ex, messageCode, uid, chk, defaultLanguageCode);
      }

      // An empty deviating name is treated as null, so the action's default view is used.
      string? viewName = string.IsNullOrEmpty(deviatingViewName) ? null : deviatingViewName;
      // Internal SQL wrapping is always on for the status in this overload, so an internal SQL
      // error below 500 is answered as 500.
      return controller.JsonAwareView(owner, executionOptions, ex, true, viewName, () => viewName switch
        {
        null => controller.View(),
        _ => controller.View(viewName),
        }
        );
    }

    /// <summary>
    /// Handles the exception which may occur during an MVC controller and renders the view with the model.
    /// 
    /// Handling entails:
    /// - Logging the error.
    /// - Converting the exception to an error message for the user.
    /// - Setting the error view data for showing in the view.
    /// </summary>
    /// <returns><see cref="IActionResult"/> to return.</returns>
    /// <remarks>
    /// If called in the constructor it will mask the original exception.
    /// </remarks>
    public static async Task<IActionResult> HandleUnexpectedException<T>(
      this Controller controller,
      GlobalState owner,
      ExecutionOptions executionOptions,
      IWebHostEnvironment hostingEnvironment,
      IProviderManager manager,
      Exception ex,
      bool wrapInternalSqlException,
      T model,
      string deviatingViewName,
      string defaultLanguageCode)
    {
      // Same sequence as the other handlers, but the view is rendered with the caller's model.
      await DatabaseHelper.WriteToLogging(owner, executionOptions, controller.HttpContext, manager, ex);

      if (controller.IsRedirectFromDelegation(owner, executionOptions))
      {
        return controller.RedirectToAction(DashboardIndexActionName, DashboardControllerName);
      }

      if (ex is ValidationException vex && !string.IsNullOrEmpty(vex.MessageCode) && warningCodes.Contains(vex.MessageCode))
      {
        return controller.ItemNotFoundView(owner, executionOptions, vex.MessageCode, vex);
      }

      SetDefaultBreadcrumb(owner, executionOptions, controller);

      if (ex is DraritixCryptographicException cryptographicException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected system exception for deviating view name '{deviatingViewName}' on UID '{cryptographicException.Uid}': {cryptographicException.Message}", "itgencem042", LoggingLevel.Warning);

        SetErrorViewData(controller, owner, executionOptions, manager, cryptographicException.MessageCode ?? "itgencem075",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cryptographic_error")
          , null, cryptographicException.Uid, defaultLanguageCode, null, cryptographicException.NaturalKey, cryptographicException.GetPartitionCode(owner, executionOptions));
      }
      else if (ex is DraritixSystemException systemException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected system exception for deviating view name '{deviatingViewName}' on UID '{systemException.Uid}': {systemException.Message}", "itgencem043", LoggingLevel.Warning);

        SetErrorViewData(controller, owner, executionOptions, manager, systemException.MessageCode ?? "itgencem076",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_system_error")
          , null, systemException.Uid, defaultLanguageCode, null, systemException.NaturalKey, systemException.GetPartitionCode(owner, executionOptions));
      }
      else if (ex is DraritixSqlException sqlException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected SQL exception for deviating view name '{deviatingViewName}' on UID '{sqlException.Uid}': {sqlException.Message}", "itgencem044", LoggingLevel.Warning, naturalKey: sqlException.NaturalKey);

        var showAsInternal = SharedUtility.IsCloudInternalSqlException(owner, executionOptions, sqlException);

        // As in the bool overload, the caller decides through wrapInternalSqlException whether
        // internal SQL errors get the generic text.
        if (wrapInternalSqlException && showAsInternal)
        {
          SetErrorViewData(controller, owner, executionOptions, manager, sqlException.MessageCode ?? "itgencem077",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_error")
            , null, sqlException.Uid, defaultLanguageCode, null, sqlException.NaturalKey, sqlException.GetPartitionCode(owner, executionOptions));
        }
        else
        {
          SetErrorViewData(controller, owner, executionOptions, manager, sqlException.MessageCode ?? "itgencem078",
            sqlException.ErrorMessage ?? ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unknown_error_message")
            , sqlException.KindRequest, sqlException.Uid, defaultLanguageCode, null, sqlException.NaturalKey, sqlException.GetPartitionCode(owner, executionOptions));
        }
      }
      else if (ex is OAuthException oAuthException)
      {
        SetErrorViewData(controller, owner, executionOptions, manager, oAuthException.MessageCode ?? "itgencem079",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_oauth_authentication_failed")
          , null, oAuthException.Uid, defaultLanguageCode, null, oAuthException.NaturalKey, oAuthException.GetPartitionCode(owner, executionOptions));
      }
      else if (ex is ValidationException userException)
      {
        if (!string.IsNullOrEmpty(userException.MessageCode) && warningCodes.Contains(userException.MessageCode))
        {
          return controller.ItemNotFoundView(owner, executionOptions, userException.MessageCode ?? "itgencem080", userException);
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected user exception for deviating view name '{deviatingViewName}' on UID '{userException.Uid}': {userException.Message}", "itgencem045", LoggingLevel.Warning);

        // After merging, the result is checked again. Cryptographic and system exception types get
        // their fixed translated texts; anything else gets its merged message and kind request.
        userException = Extract(owner, executionOptions, userException);

        if (userException is DraritixCryptographicException c1)
        {
          SetErrorViewData(controller, owner, executionOptions, manager, c1.MessageCode ?? "itgencem081",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cryptographic_error"), 
            null, c1.Uid, defaultLanguageCode, null, userException.NaturalKey, userException.GetPartitionCode(owner, executionOptions));
        }
        else if (userException is DraritixSystemException c2)
        {
          SetErrorViewData(controller, owner, executionOptions, manager, c2.MessageCode ?? "itgencem082",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_system_error"), null, 
            c2.Uid, defaultLanguageCode, null, c2.NaturalKey, c2.GetPartitionCode(owner, executionOptions));
        }
        else
        {
          SetErrorViewData(controller, owner, executionOptions, manager, userException.MessageCode ?? "itgencem083",
            userException.ErrorMessage ?? ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_unknown_error_message"), 
            userException.KindRequest, userException.Uid, defaultLanguageCode, null, userException.NaturalKey, userException.GetPartitionCode(owner, executionOptions));
        }
      }
      else if (ex is NullReferenceException)
      {
        // A NullReferenceException gets the fixed code itgencls001 and the internal-error text,
        // with no natural key or partition.
        controller.SetErrorViewData(owner, executionOptions, manager, "itgencls001",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_internal_error"),
          null, ex.GetUid(), defaultLanguageCode, null, null, null);
      }
      else
      {
        var uid = ex.GetUid();
        var t = ex.GetType().Name;

        // The checksum of the type name becomes the six-character code quoted in the generic
        // message.
        var chk = Encryption.DetermineChecksum(owner, executionOptions, t)[..6];

        var messageCode = ex.GetMessageCode(owner, executionOptions, "itgencem021");

        if (string.IsNullOrEmpty(messageCode))
        {
          messageCode = "itgencem006";
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Handle non-Draritix exception with UID '{uid}' as message hash '{chk}': {ex}", "itgencem026", LoggingLevel.Warning);

        controller.SetHandledUnexpectedErrorViewData(owner, executionOptions, manager, ex, messageCode, uid, chk, defaultLanguageCode);
      }

      string? viewName = string.IsNullOrEmpty(deviatingViewName) ? null : deviatingViewName;
      // The caller's model is passed to either the action's default view or the deviating one.
      // Wrapping here follows the caller's flag, unlike the deviating-view overload without a
      // model.
      return controller.JsonAwareView(owner, executionOptions, ex, wrapInternalSqlException, viewName, () => viewName switch
        {
        null => controller.View(model),
        _ => controller.View(viewName, model),
        }
        );
    }

    /// <summary>
    /// Combines the validation exceptions in the exception tree into one validation exception.
    /// </summary>
    /// <param name="owner">Technical implementation container.</param>
    /// <param name="executionOptions">Options.</param>
    /// <param name="exceptionToTranslate">Exception to combine the validation exceptions of.</param>
    private static ValidationException Extract(GlobalState owner, ExecutionOptions executionOptions, ValidationException exceptionToTranslate)
    {
      // Gathers every ValidationException in the exception tree, leaving out system exceptions, in
      // the order GetExceptionsInTree yields them.
      var allValidationExceptions = exceptionToTranslate
          .GetExceptionsInTree(owner, executionOptions)
          .OfType<ValidationException>()
          .Where(ex => ex is not DraritixSystemException)
          .ToArray();

      if (allValidationExceptions.Length != 0)
      {
        // For the kind request, natural key, partition code and billing id, the first non-empty
        // value in tree order is used. So if only an inner exception has a natural key, the merged
        // exception takes it.
        var kindRequest     = allValidationExceptions.Where(q => !string.IsNullOrEmpty(q.KindRequest)).Select(r => r.KindRequest).FirstOrDefault();
        var naturalKey      = allValidationExceptions.Where(q => !string.IsNullOrEmpty(q.NaturalKey)).Select(r => r.NaturalKey).FirstOrDefault();
        var partitionCode   = allValidationExceptions.Where(q => !string.IsNullOrEmpty(q.GetPartitionCode(owner, executionOptions))).Select(x => x.GetPartitionCode(owner, executionOptions)).FirstOrDefault();
        var billingCode     = allValidationExceptions.Where(q => !string.IsNullOrEmpty(q.GetBillingId(owner, executionOptions))).Select(x => x.GetBillingId(owner, executionOptions)).FirstOrDefault();

        // The non-empty messages are joined with Environment.NewLine. Two exceptions saying "Name
        // missing" and "Date invalid" give those two lines in tree order.
        var messageTranslated =
          StringifyFormat.JoinNull(
            Environment.NewLine,
            allValidationExceptions.Where(q => !string.IsNullOrEmpty(q.ErrorMessage)).Select(r => r.ErrorMessage)
            );

        // When no exception has a message, the default unknown-error translation is used, so the
        // merged exception never has empty text.
        if (string.IsNullOrEmpty(messageTranslated))
        {
          messageTranslated = DefaultCloudTranslations.fenladex_cloud_unknown_error_message(owner, executionOptions);
        }

        // Gather all into one validation error.
        var vtTranslation = new ValidationException(owner, executionOptions, exceptionToTranslate.GetMessageCode(owner, executionOptions, "itgencem023"), messageTranslated, kindRequest: kindRequest, naturalKey: naturalKey, uid: exceptionToTranslate.Uid, partitionCode: partitionCode);
        // The billing id is not a constructor argument and is copied separately. The message code
        // and UID come from the root exception, and itgencem023 is the trace code for the code
        // lookup.
        vtTranslation.SetBillingId(owner, executionOptions, billingCode);
        return vtTranslation;
      }

      // When the tree holds no qualifying validation exception, the original is returned
      // unchanged.
      return exceptionToTranslate;
    }

    /// <summary>
    /// Handles the exception which may occur during an MVC controller.
    /// 
    /// Handling entails:
    /// - Logging the error.
    /// - Converting the exception to an error message for the user.
    /// - Setting the error view data for showing in the view.
    /// </summary>
    /// <returns><see cref="IActionResult"/> to return.</returns>
    /// <remarks>
    /// If called in the constructor it will mask the original exception.
    /// </remarks>
    public static async Task<IActionResult> HandleUnexpectedException(
      this Controller controller,
      GlobalState owner,
      ExecutionOptions executionOptions,
      IWebHostEnvironment hostingEnvironment,
      IProviderManager manager,
      Exception ex,
      bool wrapInternalSqlException,
      Func<IActionResult> actionFunc,
      string defaultLanguageCode)
    {
      // Same first steps as the other handlers; from here on each branch registers its message and
      // returns immediately.
      await DatabaseHelper.WriteToLogging(owner, executionOptions, controller.HttpContext, manager, ex);

      if (controller.IsRedirectFromDelegation(owner, executionOptions))
      {
        return controller.RedirectToAction(DashboardIndexActionName, DashboardControllerName);
      }

      if (ex is ValidationException vex && !string.IsNullOrEmpty(vex.MessageCode) && warningCodes.Contains(vex.MessageCode))
      {
        return controller.ItemNotFoundView(owner, executionOptions, vex.MessageCode, vex);
      }

      SetDefaultBreadcrumb(owner, executionOptions, controller);

      if (ex is DraritixCryptographicException cryptographicException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected cryptographic exception for custom action on UID '{cryptographicException.Uid}': {cryptographicException.Message}", "itgencem027", LoggingLevel.Warning);

        SetErrorViewData(controller, owner, executionOptions, manager, cryptographicException.MessageCode ?? "itgencem084",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cryptographic_error")
          , null, cryptographicException.Uid, defaultLanguageCode, null, cryptographicException.NaturalKey, cryptographicException.GetPartitionCode(owner, executionOptions));

        // Each branch returns through JsonAwareException. That runs actionFunc unless the status
        // is 500 or higher, so a 400-range error re-runs the caller's action with the message
        // registered, while a 500-range error becomes an ErrorAnswerResult.
        return controller.JsonAwareException(owner, executionOptions, ex, wrapInternalSqlException, actionFunc);
      }

      if (ex is DraritixSystemException systemException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected system exception for custom action on UID '{systemException.Uid}': {systemException.Message}", "itgencem046", LoggingLevel.Warning);

        SetErrorViewData(controller, owner, executionOptions, manager, systemException.MessageCode ?? "itgencem085",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_system_error")
          , null, systemException.Uid, defaultLanguageCode, null, systemException.NaturalKey, systemException.GetPartitionCode(owner, executionOptions));

        return controller.JsonAwareException(owner, executionOptions, ex, wrapInternalSqlException, actionFunc);
      }

      if (ex is DraritixSqlException sqlException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected SQL exception with a custom action on UID '{sqlException.Uid}': {sqlException.Message}", "itgencem047", LoggingLevel.Warning, naturalKey: sqlException.NaturalKey);

        var showAsInternal = SharedUtility.IsCloudInternalSqlException(owner, executionOptions, sqlException);

        if (wrapInternalSqlException && showAsInternal)
        {
          SetErrorViewData(controller, owner, executionOptions, manager, sqlException.MessageCode ?? "itgencem086",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_error")
            , null, sqlException.Uid, defaultLanguageCode, null, sqlException.NaturalKey, sqlException.GetPartitionCode(owner, executionOptions));
        }
        else
        {
          // For SQL exceptions that are not internal, the text here is GetAllMessages instead of
          // ErrorMessage as in the other overloads, so it is never null.
          SetErrorViewData(controller, owner, executionOptions, manager, sqlException.MessageCode ?? "itgencem087",
            sqlException.GetAllMessages(owner, executionOptions)
            , sqlException.KindRequest, sqlException.Uid, defaultLanguageCode, null, sqlException.NaturalKey, sqlException.GetPartitionCode(owner, executionOptions));
        }

        return controller.JsonAwareException(owner, executionOptions, ex, wrapInternalSqlException, actionFunc);
      }

      if (ex is OAuthException oAuthException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected OAuth exception with a custom action on UID '{oAuthException.Uid}': {oAuthException.Message}", "itgencem048", LoggingLevel.Warning);

        SetErrorViewData(controller, owner, executionOptions, manager, oAuthException.MessageCode ?? "itgencem088",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_oauth_authentication_failed")
          , null, oAuthException.Uid, defaultLanguageCode, null, oAuthException.NaturalKey, oAuthException.GetPartitionCode(owner, executionOptions));

        return controller.JsonAwareException(owner, executionOptions, ex, wrapInternalSqlException, actionFunc);
      }

      if (ex is ValidationException userException)
      {
        if (!string.IsNullOrEmpty(userException.MessageCode) && warningCodes.Contains(userException.MessageCode))
        {
          return controller.ItemNotFoundView(owner, executionOptions, userException.MessageCode ?? "itgencem089", userException);
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected user exception with a custom action on UID '{userException.Uid}': {userException.Message}", "itgencem049", LoggingLevel.Warning);

        userException = Extract(owner, executionOptions, userException);

        // Validation messages here come from GetAllMessages of the merged exception.
        SetErrorViewData(controller, owner, executionOptions, manager, userException.MessageCode ?? "itgencem090",
          userException.GetAllMessages(owner, executionOptions), 
          userException.KindRequest, userException.Uid, defaultLanguageCode, null, userException.NaturalKey, userException.GetPartitionCode(owner, executionOptions));

        return controller.JsonAwareException(owner, executionOptions, ex, wrapInternalSqlException, actionFunc);
      }

      // Anything not matched above, including NullReferenceException, takes the checksum path in
      // this overload.
      var messageCode = ex.GetMessageCode(owner, executionOptions, "itgencem024");

      if (string.IsNullOrEmpty(messageCode))
      {
        messageCode = "itgencem008";
      }

      var uid = ex.GetUid();
      var t = ex.GetType().Name;

      var chk = Encryption.DetermineChecksum(owner, executionOptions, t)[..6];

      DraritixTrace.WriteLine(owner, executionOptions, $"Handle non-Draritix exception with UID '{uid}' as message hash '{chk}': {ex}", "itgencem050", LoggingLevel.Warning);

      controller.SetHandledUnexpectedErrorViewData(owner, executionOptions, manager, ex, messageCode, uid, chk, defaultLanguageCode);

      return controller.JsonAwareException(owner, executionOptions, ex, wrapInternalSqlException, actionFunc);
    }

    private static IActionResult JsonAwareException(
      this Controller controller,
      GlobalState owner,
      ExecutionOptions executionOptions,
      Exception exception,
      bool wrapInternalSqlException,
      Func<IActionResult> renderView)
    {
      // The status is computed the same way as in JsonAwareView, including the internal-SQL
      // upgrade.
      var status = GetStatus(controller, owner, executionOptions, exception, wrapInternalSqlException);

      // 499 again ends the request without a body.
      if (status == ClientClosedRequestStatus)
      {
        // The client has already disconnected; no response body will be seen.

        SetDefaultBreadcrumb(owner, executionOptions, controller);
        return controller.StatusCode(status);
      }

      // Example: a status of 400 runs renderView, which is the caller's actionFunc; 500 or 503
      // returns an error answer built from the popped message.
      return status >= StatusCodes.Status500InternalServerError
        ? controller.JsonAwareException(owner, executionOptions, exception, status)
        : renderView();
    }

    /// <summary>
    /// API controller exception handling.
    /// 
    /// Handling entails:
    /// - Logging the error.
    /// - Converting the exception to an error message for the user/app developer.
    /// </summary>
    /// <returns><see cref="IActionResult"/> to return.</returns>
    public static async Task<IActionResult> HandleUnexpectedExceptionApi(
      this Controller controller,
      GlobalState owner,
      ExecutionOptions executionOptions,
      IWebHostEnvironment hostingEnvironment,
      IProviderManager manager,
      Exception ex,
      bool wrapInternalSqlException,
      bool includeTips,
      string defaultLanguageCode)
    {
      // Same first steps as the MVC handlers, but every later answer is built through JsonError.
      await DatabaseHelper.WriteToLogging(owner, executionOptions, controller.HttpContext, manager, ex);

      // Even API calls return a redirect to the dashboard when the delegation flag is set.
      if (controller.IsRedirectFromDelegation(owner, executionOptions))
      {
        return controller.RedirectToAction(DashboardIndexActionName, DashboardControllerName);
      }

      // Data-guard codes give the item-not-found answer, which is a 404 ErrorAnswer unless the
      // client prefers HTML.
      if (ex is ValidationException vex && !string.IsNullOrEmpty(vex.MessageCode) && warningCodes.Contains(vex.MessageCode))
      {
        return controller.ItemNotFoundView(owner, executionOptions, vex.MessageCode, vex);
      }

      // A TaskCanceledException is answered with 499 and no body, before any status lookup or
      // logging trace.
      if (ex is TaskCanceledException)
      {
        return controller.StatusCode(ClientClosedRequestStatus);
      }

      // In order to get the guiding status code, strip the aggregation-only wrapper first.

      var exceptionForStatus = ex is AggregateException ae && ae.InnerExceptions.Count == 1
        ? ae.InnerExceptions[0]
        : ex;
      // The status is computed once for the singly-unwrapped exception and used for every answer
      // below, except the 404 answers.
      var status             = ErrorAnswer.GetStatus(owner, executionOptions, controller.HttpContext, exceptionForStatus);

      // An I/O failure is replaced by a fixed validation error itgencem012 with a translated
      // message and hint, keeping only the original UID. The original message is not sent to the
      // client.
      if (ex is IOException)
      {
        // I/O errors do not convey the underlying cause (socket peer reset, unexpected SSL EOF, ...).

        var unexpectedError = new ValidationException(
          owner,
          executionOptions,
          "itgencem012",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cem012_user_message"),
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cem012_hint"),
          uid: ex.GetUid());

        return controller.JsonError(owner, executionOptions, manager, unexpectedError, null, includeTips, defaultLanguageCode, null, status);
      }

      if (ex is DraritixSqlException sqlException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Handle unexpected SQL exception with a custom action on UID '{sqlException.Uid}': {sqlException.Message}", "itgencem051", LoggingLevel.Warning, naturalKey: sqlException.NaturalKey);

        // itgencem013 is the fallback when the SQL exception has no code.
        var messageCode     = sqlException.MessageCode;

        if (string.IsNullOrEmpty(messageCode))
        {
          messageCode = "itgencem013";
        }

        var showAsInternal  = SharedUtility.IsCloudInternalSqlException(owner, executionOptions, sqlException);

        // Internal SQL errors get a generic translated text. Otherwise the exception's own
        // ErrorMessage and KindRequest are passed on, both under the same natural key and UID.
        if (wrapInternalSqlException && showAsInternal)
        {
          var translatedExceptionWithMessage = new ValidationException(owner, executionOptions, messageCode
            , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_error_occurred"), uid: sqlException.Uid, naturalKey: sqlException.NaturalKey);

          return controller.JsonError(owner, executionOptions, manager, translatedExceptionWithMessage, null, includeTips, defaultLanguageCode, null, status);
        }

        var translation = new ValidationException(owner, executionOptions, messageCode, sqlException.ErrorMessage, kindRequest: sqlException.KindRequest, naturalKey: sqlException.NaturalKey, uid: sqlException.Uid);

        return controller.JsonError(owner, executionOptions, manager, translation, null, includeTips, defaultLanguageCode, null, status);
      }

      if (ex is OAuthException oAuthException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Handle OAuth authentication exception.", "itgencem052", LoggingLevel.Warning);

        // OAuth errors keep their code (falling back to itgencem014) but get a generic translated
        // text and the original UID, with no natural key.
        var messageCode = oAuthException.MessageCode;

        if (string.IsNullOrEmpty(messageCode))
        {
          messageCode = "itgencem014";
        }

        var translatedExceptionWithMessage = new ValidationException(owner, executionOptions, messageCode
          , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_oauth_authentication_error"), uid: ex.GetUid());

        return controller.JsonError(owner, executionOptions, manager, translatedExceptionWithMessage, null, includeTips, defaultLanguageCode, null, status);
      }

      if (ex is DraritixSystemException systemException)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Handle Draritix internal exception.", "itgencem053", LoggingLevel.Warning);
        
        // System exceptions keep their code (falling back to itgencem002) but their message is
        // replaced by a generic internal-error translation.
        var messageCode = systemException.MessageCode;
        
        if (string.IsNullOrEmpty(messageCode))
        {
          messageCode = @"itgencem002";
        }
        
        var translatedExceptionWithMessage = new ValidationException(owner, executionOptions, messageCode
          , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_internal_error"), uid: ex.GetUid());
        
        return controller.JsonError(owner, executionOptions, manager, translatedExceptionWithMessage, null, includeTips, defaultLanguageCode, null, status);
      }

      if (ex is ValidationException userException)
      {
        if (!string.IsNullOrEmpty(userException.MessageCode) && warningCodes.Contains(userException.MessageCode))
        {
          return controller.JsonError(owner, executionOptions, manager, userException, null, includeTips, defaultLanguageCode, null, 404);
        }

        // The ValidationException itself is passed on with the code as the explicit code, so its
        // own messages reach the client and Extract uses that code; itgencem003 applies when it
        // has none.
        var messageCode = userException.MessageCode;

        if (string.IsNullOrEmpty(messageCode))
        {
          messageCode = "itgencem003";
        }

        return controller.JsonError(owner, executionOptions, manager, ex, messageCode, includeTips, defaultLanguageCode, null, status);
      }

      // Handles an AggregateException whose first inner exception is a ValidationException, taking
      // the code from that inner exception. The aggregate itself is passed to JsonError, whose
      // Extract unwraps it only when it has exactly one inner exception; the status likewise comes
      // from the inner exception only in that case.
      if (ex is AggregateException aggregateException && aggregateException.InnerExceptions?.Any() == true &&
          aggregateException.InnerExceptions.First() is ValidationException ap)
      {
        if (!string.IsNullOrEmpty(ap.MessageCode) && warningCodes.Contains(ap.MessageCode))
        {
          return controller.JsonError(owner, executionOptions, manager, ap, null, includeTips, defaultLanguageCode, null, 404);
        }

        var messageCode = ap.MessageCode;

        if (string.IsNullOrEmpty(messageCode))
        {
          messageCode = "itgencem009";
        }

        return controller.JsonError(owner, executionOptions, manager, ex, messageCode, includeTips, defaultLanguageCode, null, status);
      }

      var exceptionType = ex.GetType().Name;

      DraritixTrace.WriteLine(owner, executionOptions, $"Handle internal exception of type '{exceptionType}'.", "itgencem054", LoggingLevel.Warning);

      // The type-name checksum is sent as the natural key of the generic error. Every exception of
      // the same type therefore gives the same six characters, while the UID identifies the
      // occurrence.
      var chk = Encryption.DetermineChecksum(owner, executionOptions, exceptionType)[..6];

      var messageCode2 = ex.GetMessageCode(owner, executionOptions, "itgencem025");

      if (string.IsNullOrEmpty(messageCode2))
      {
        messageCode2 = "itgencem011";
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"Handle exception of type '{exceptionType}' as message hash '{chk}': {ex}", "itgencem055", LoggingLevel.Warning);

      var translatedException = new ValidationException(owner, executionOptions, messageCode2
        ,
        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_something_went_wrong"),
        naturalKey: chk, uid: ex.GetUid()
        );

      // The generic "something went wrong" text replaces the original message; the original is
      // only traced.
      return controller.JsonError(owner, executionOptions, manager, translatedException, null, includeTips, defaultLanguageCode, null, status);
    }

    /// <summary>
    /// Returns "Item not found" web page.
    /// </summary>
    /// <returns><see cref="IActionResult"/> to return.</returns>
    public static IActionResult ItemNotFoundView(
      this Controller controller,
      GlobalState owner,
      ExecutionOptions executionOptions,
      string messageCode, string msg, string? hint, Guid? exceptionUid = null)
    {
      // The message is traced with messageCode as the trace code, at warning level, before any
      // redirect decision.
      DraritixTrace.WriteLine(owner, executionOptions, msg, messageCode, LoggingLevel.Warning);

      // This second check only matters for direct callers, because the exception handlers have
      // already consumed the flag before getting here.
      if (controller.IsRedirectFromDelegation(owner, executionOptions))
      {
        return controller.RedirectToAction(DashboardIndexActionName, DashboardControllerName);
      }

      return controller.ItemNotFoundAnswer(owner, executionOptions, messageCode, msg, hint, exceptionUid);
    }

    private static IActionResult ItemNotFoundView(this Controller controller, GlobalState owner, ExecutionOptions executionOptions, string messageCode, ValidationException vex)
    {
      // Shows the fixed translated not-found text with no hint and the ValidationException's UID;
      // the exception's own message is not shown.
      return controller.ItemNotFoundView(owner, executionOptions, messageCode, DefaultCloudTranslations.fenladex_cloud_item_not_found_message(owner, executionOptions), null, vex.Uid);
    }

    public static IActionResult ItemNotFoundAnswer(
      this Controller controller,
      GlobalState owner,
      ExecutionOptions executionOptions,
      string messageCode,
      string msg,
      string? hint,
      Guid? exceptionUid = null)
    {
      // The UID is stored before branching, so it is left in HttpContext.Items on both the JSON
      // and the HTML path, even when it is null.
      controller.HttpContext.Items["errorExceptionUid"] = exceptionUid;

      // Callers that do not prefer HTML get a 404 ErrorAnswer carrying the code, text and hint,
      // without tips.
      if (!ErrorAnswerWriter.PrefersHtml(controller.HttpContext))
      {
        return new ErrorAnswerResult(owner, executionOptions, ErrorAnswer.FromStatus(owner, executionOptions, controller.HttpContext, StatusCodes.Status404NotFound, messageCode, msg, hint, null));
      }

      // For HTML, the code, text and hint are left in HttpContext.Items and a plain 404 result is
      // returned, so later code in the same request can read them to render the not-found page.
      controller.HttpContext.Items["errorMessageCode"] = messageCode;
      controller.HttpContext.Items["errorMessageText"] = msg;
      controller.HttpContext.Items["errorMessageHint"] = hint;
      return controller.NotFound();
    }

    /// <summary>
    /// Records that the delegation is no longer the user's asset, so that the user is sent back to the dashboard.
    /// </summary>
    public static void SetRedirectFromDelegation(this Controller self, GlobalState owner, ExecutionOptions executionOptions)
    {
      // The flag lives in HttpContext.Items, so it lasts only for the current request.
      self.HttpContext.Items[DelegationRedirectKey] = DelegationRedirectKey;
    }

    public static bool IsRedirectFromDelegation(this Controller self, GlobalState owner, ExecutionOptions executionOptions)
    {
      // One-shot: the first check removes the flag, so later checks in the same request return
      // false.
      if (self.HttpContext.Items[DelegationRedirectKey] is string)
      {
        self.HttpContext.Items.Remove(DelegationRedirectKey);
        return true;
      }

      return false;
    }

    public static bool IsRedirectFromDelegation(
      this ITempDataDictionaryFactory self,
      GlobalState owner, ExecutionOptions executionOptions,
      HttpContext httpContext)
    {
      // Reads TempData, not HttpContext.Items, and requires a non-empty string; this method does
      // not remove the entry. In ASP.NET Core, reading through the TempData indexer marks the
      // entry for removal at the end of the request.
      return self.GetTempData(httpContext)[DelegationRedirectKey] is string s && !string.IsNullOrEmpty(s);
    }

    /// <summary>
    /// Returns the CSS Class name ("active") for the current active tab/page.
    /// </summary>
    public static string? IsSelected(
      this IHtmlHelper htmlHelper,
      string? actions,
      string? controllers,
      string? cssClassSelected = "active",
      string? cssClassNotSelected = null)
    {
      // The route values are compared as strings; a missing route value is null.
      var currentAction     = htmlHelper.ViewContext.RouteData.Values[@"action"] as string;
      var currentController = htmlHelper.ViewContext.RouteData.Values[@"controller"] as string;

      // The lists are split on commas without trimming and compared case-sensitively, and a null
      // list stands for the current value. Example: actions "Index,Edit" and controllers "Orders"
      // on Orders/Edit give cssClassSelected, whereas "Index, Edit" with a space would not match
      // Edit.
      var acceptedActions = (actions ?? currentAction)?.Split(',') ?? Enumerable.Empty<string>();
      var acceptedControllers = (controllers ?? currentController)?.Split(',') ?? Enumerable.Empty<string>();

      // Both the action and the controller must match; a missing route value with a null list
      // matches nothing and returns cssClassNotSelected.
      return acceptedActions.Contains(currentAction) && acceptedControllers.Contains(currentController) ?
      cssClassSelected :
      cssClassNotSelected;
    }

    /// <summary>
    /// Returns the CSS Class name ("active") for the current active tab/page.
    /// </summary>
    public static string? IsControllerSelected(
      this IHtmlHelper htmlHelper,
      string? controllers,
      string? cssClassSelected = "active",
      string? cssClassNotSelected = null)
    {
      var currentController = htmlHelper.ViewContext.RouteData.Values[@"controller"] as string;

      // Same rules as IsSelected, but for the controller only. A missing controller with a null
      // list makes the split result null, which counts as not selected.
      var acceptedControllers = (controllers ?? currentController)?.Split(',');

      return acceptedControllers?.Contains(currentController) == true ?
      cssClassSelected :
      cssClassNotSelected;
    }

    /// <summary>
    /// Formats a DateTime to a display format.
    /// </summary>
    /// <param name="htmlHelper">Manager to handle HTML.</param>
    /// <param name="date">Date to format.</param>
    [return: NotNullIfNotNull(nameof(date))]
    public static HtmlString? FormatAsDateTime(
      this IHtmlHelper htmlHelper,
      DateTime? date)
    {
      // The quoted separators are literal, so the output is always day-month-year with dashes and
      // a 24-hour time with colons, for example 09:05:03 for three seconds past five past nine,
      // whatever the culture.
      return date == null ? null : new HtmlString((date.Value).ToString(@"dd'-'MM'-'yyyy' 'HH':'mm':'ss"));
    }

    /// <summary>
    /// Formats a DateTime to a display format, including fractions of seconds.
    /// </summary>
    /// <param name="htmlHelper">Manager to handle HTML.</param>
    /// <param name="date">Date to format.</param>
    [return: NotNullIfNotNull(nameof(date))]
    public static HtmlString? FormatAsHiresDateTime(
      this IHtmlHelper htmlHelper,
      DateTime? date)
    {
      // fffff adds five fractional-second digits, which is a resolution of ten microseconds.
      return date == null ? null : new HtmlString((date.Value).ToString(@"dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff"));
    }

    /// <summary>
    /// Formats a DateTime to a display format, only the date.
    /// </summary>
    /// <param name="htmlHelper">Manager to handle HTML.</param>
    /// <param name="date">Date to format.</param>
    [return: NotNullIfNotNull(nameof(date))]
    public static HtmlString? FormatAsDate(
      this IHtmlHelper htmlHelper,
      DateTime? date)
    {
      // "-" is a literal in custom format strings, so the date keeps its dashes in every culture.
      return date == null ? null : new HtmlString((date.Value).ToString("dd-MM-yyyy"));
    }

    /// <summary>
    /// Formats a DateTime to a display format, only the time.
    /// </summary>
    /// <param name="htmlHelper">Manager to handle HTML.</param>
    /// <param name="date">Date to format.</param>
    [return: NotNullIfNotNull(nameof(date))]
    public static HtmlString? FormatAsTime(
      this IHtmlHelper htmlHelper,
      DateTime? date)
    {
      // An unquoted ":" is the culture's time separator, unlike in FormatAsDateTime where it is
      // quoted, so the output can differ between cultures.
      return date == null ? null : new HtmlString((date.Value).ToString("HH:mm:ss"));
    }

    /// <summary>
    /// Formats a decimal to a display format.
    /// </summary>
    /// <param name="htmlHelper">Manager to handle HTML.</param>
    /// <param name="value">Value to format.</param>
    /// <param name="numberOfDecimals">Number of decimals to show.</param>
    [return: NotNullIfNotNull(nameof(value))]
    public static HtmlString? FormatAsDecimal(
      this IHtmlHelper htmlHelper,
      decimal? value,
      int numberOfDecimals)
    {
      // The "N" format adds group separators and numberOfDecimals digits in the current culture;
      // for example 1234.5 with 2 gives "1,234.50" under en-US.
      return value == null ? null : new HtmlString(value.Value.ToString($"N{numberOfDecimals}"));
    }

    /// <summary>
    /// Converts a message level to the matching <see cref="ViewErrorMessageModel.CssClass"/>.
    /// </summary>
    /// <param name="htmlHelper">Manager to handle HTML.</param>
    /// <param name="level">The message level.</param>
    public static HtmlString UserMessageLevelToCssClass(
      this IHtmlHelper htmlHelper,
      string level)
    {
      // Only upper-case "E" and "W" are recognised; lower case, null or any other value maps to
      // "info".
      var text = level switch
      {
        "E" => "error",
        "W" => "warning",
        _ => "info",
      };

      return new HtmlString(text);
    }

    /// <summary>
    /// Replaces carriage returns with a HTML alternative.
    /// </summary>
    /// <param name="htmlHelper">Manager to handle HTML.</param>
    /// <param name="text">Text to replace carriage returns and line feeds in.</param>
    /// <param name="htmlEncode">True to HTML encode; default true.</param>
    public static HtmlString ReplaceLineEndings2(
      this IHtmlHelper htmlHelper,
      string text,
      bool htmlEncode = true)
    {
      if (!string.IsNullOrEmpty(text))
      {
        if (htmlEncode)
        {
          // Encoding happens before the <br> tags are inserted, so the tags survive while the text
          // itself stays encoded. With htmlEncode false, the text goes into the HtmlString as raw
          // markup.
          text = System.Net.WebUtility.HtmlEncode(text);
        }

        text = StringifyFormat.ReplaceLineEndings(text, @"<br>");
      }

      // A null or empty text is wrapped as it is.
      return new HtmlString(text);
    }

    /// <summary>
    /// Converts an IEnumerable&lt;T&gt; into an IEnumerable&lt;SelectListItem&gt;
    /// which is used to populate the list in the Html.DropDownList helper method
    /// </summary>
    /// <param name="items">The items.</param>
    /// <param name="owner">Technical implementation container.</param>
    /// <param name="executionOptions">Options.</param>
    /// <param name="valueSelector">The value selector.</param>
    /// <param name="textSelector">The text selector.</param>
    /// <exception cref="DraritixSystemException">A selector is missing.</exception>
    public static IEnumerable<SelectListItem> ToSelectListItems<T>(
      this IEnumerable<T>? items,
      GlobalState owner,
      ExecutionOptions executionOptions,
      Func<T, string> valueSelector,
      Func<T, string> textSelector)
    {
      // Because this is an iterator, the selector checks run only when enumeration starts, not
      // when the method is called.
      if (valueSelector == null)
        throw new DraritixSystemException(owner, executionOptions, "itgencem016", "Missing value selector.");

      if (textSelector == null)
        throw new DraritixSystemException(owner, executionOptions, "itgencem017", "Missing text selector.");

      // Null items give an empty sequence. SelectListItem takes the text first and the value
      // second, which is why the selectors appear in that order.
      if (items != null)
        foreach (var item in items)
          yield return new SelectListItem(textSelector(item), valueSelector(item));
    }

    /// <summary>
    /// Gets the value of the page-is-indexable view data key.
    /// </summary>
    /// <param name="viewData">ViewData where the ModelView will be searched</param>
    public static bool? GetPageIsIndexable(
      this ViewDataDictionary viewData)
    {
      // Returns null when the key is unset or holds something other than a bool, so callers can
      // tell "not set" apart from false.
      var value = viewData[ViewDataKeyPageIsIndexable];
      if (value is bool result)
        return result;

      return null;
    }

    /// <summary>
    /// Sets the value of the page-is-indexable view data key.
    /// </summary>
    /// <param name="viewData">ViewData where the ModelView will be searched</param>
    /// <param name="value">Value to set</param>
    public static void SetPageIsIndexable(
      this ViewDataDictionary viewData,
      bool value)
    {
      viewData[ViewDataKeyPageIsIndexable] = value;
    }

    /// <summary>
    /// Gets the value of the organisation status view data key.
    /// </summary>
    /// <param name="viewData">ViewData where the ModelView will be searched</param>
    public static PartyStatusModel? GetOrganisationStatus(
      this ViewDataDictionary viewData)
    {
      // Null when unset or when the entry is not a PartyStatusModel.
      var value = viewData[ViewDataKeyOrganisationStatus];
      if (value is PartyStatusModel result)
        return result;

      return null;
    }

    /// <summary>
    /// Sets the value of the organisation status view data key.
    /// </summary>
    /// <param name="viewData">ViewData where the ModelView will be searched</param>
    /// <param name="value">Value to set</param>
    public static void SetOrganisationStatus(
      this ViewDataDictionary viewData,
      PartyStatusModel value)
    {
      viewData[ViewDataKeyOrganisationStatus] = value;
    }

    /// <summary>
    /// Gets the value of the user status view data key.
    /// </summary>
    /// <param name="viewData">ViewData where the ModelView will be searched</param>
    public static UserStatusModel? GetUserStatus(
      this ViewDataDictionary viewData)
    {
      // Null when unset or when the entry is not a UserStatusModel.
      var value = viewData[ViewDataKeyUserStatus];
      if (value is UserStatusModel result)
        return result;

      return null;
    }

    /// <summary>
    /// Sets the value of the user status view data key.
    /// </summary>
    /// <param name="viewData">ViewData where the ModelView will be searched</param>
    /// <param name="value">Value to set</param>
    public static void SetUserStatus(
      this ViewDataDictionary viewData,
      UserStatusModel value)
    {
      viewData[ViewDataKeyUserStatus] = value;
    }

    /// <summary>
    /// Gets the value of the title view data key.
    /// </summary>
    /// <param name="viewData">ViewData where the ModelView will be searched</param>
    public static string? GetTitle(
      this ViewDataDictionary viewData)
    {
      // Null when unset or when the entry is not a string.
      var value = viewData[ViewDataKeyTitle];
      if (value is string result)
        return result;

      return null;
    }

    /// <summary>
    /// Sets the value of the title view data key.
    /// </summary>
    /// <param name="razorPage">Current Razor Page object</param>
    /// <param name="owner">Technical implementation container.</param>
    /// <param name="executionOptions">Options.</param>
    /// <param name="value">Value to set</param>
    public static void SetTitle<TModel>(
      this RazorPage<TModel> razorPage,
      GlobalState owner,
      ExecutionOptions executionOptions,
      [NotNull]
      ref string? value)
    {
      // An empty title is replaced by the default cloud title and written back through ref to the
      // caller's variable, so the page can use the same value; [NotNull] tells the compiler it is
      // non-null afterwards.
      if (string.IsNullOrEmpty(value))
      {
        value = DefaultCloudTranslations.fenladex_cloud_draritix_cloud_lc(owner, executionOptions);
      }

      razorPage.ViewData[ViewDataKeyTitle] = value;

      // The title is also recorded in the page log of this request, looked up by its
      // TraceIdentifier.
      PageLog.AddPageLogData(owner, executionOptions, razorPage.Context.TraceIdentifier).Title = value;
    }

    /// <summary>
    /// Sets the value of the title view data key.
    /// </summary>
    /// <param name="razorPage">Current Razor Page object</param>
    /// <param name="owner">Technical implementation container.</param>
    /// <param name="executionOptions">Options.</param>
    /// <param name="value">Value to set</param>
    public static void SetTitle<TModel>(
      this RazorPage<TModel> razorPage,
      GlobalState owner,
      ExecutionOptions executionOptions,
      string? value)
    {
      // Stores the value as given, including null, in both the view data and the page log.
      razorPage.ViewData[ViewDataKeyTitle] = value;

      PageLog.AddPageLogData(owner, executionOptions, razorPage.Context.TraceIdentifier).Title = value;
    }

    /// <summary>
    /// Sets the value of the title view data key.
    /// </summary>
    /// <param name="viewData">ViewData where the ModelView will be searched</param>
    /// <param name="owner">Technical implementation container.</param>
    /// <param name="executionOptions">Options.</param>
    /// <param name="httpContext">Current HTTP context.</param>
    /// <param name="value">Value to set</param>
    public static void SetTitle(
      this ViewDataDictionary viewData,
      GlobalState owner,
      ExecutionOptions executionOptions,
      HttpContext httpContext,
      string? value)
    {
      // Same as the Razor page overload, but the caller supplies the view data and the context
      // whose TraceIdentifier selects the page log.
      viewData[ViewDataKeyTitle] = value;

      PageLog.AddPageLogData(owner, executionOptions, httpContext.TraceIdentifier).Title = value;
    }

    /// <summary>
    /// Gets the value of the body CSS class name view data key.
    /// </summary>
    /// <param name="viewData">ViewData where the ModelView will be searched</param>
    public static string? GetBodyCssClassName(
      this ViewDataDictionary viewData)
    {
      // Null when unset or when the entry is not a string.
      var value = viewData[ViewDataKeyBodyCssClassName];
      if (value is string result)
        return result;

      return null;
    }

    /// <summary>
    /// Sets the value of the body CSS class name view data key.
    /// </summary>
    /// <param name="razorPage">Current Razor Page object</param>
    /// <param name="value">Value to set</param>
    public static void SetBodyCssClassName<TModel>(
      this RazorPage<TModel> razorPage,
      string value)
    {
      // Overwrites any class name set earlier for this view.
      razorPage.ViewData[ViewDataKeyBodyCssClassName] = value;
    }

    /// <summary>
    /// Sets the value of the body CSS class name view data key.
    /// </summary>
    /// <param name="viewData">ViewData where the ModelView will be searched</param>
    /// <param name="httpContext">Current HTTP context.</param>
    /// <param name="value">Value to set</param>
    public static void SetBodyCssClassName(
      this ViewDataDictionary viewData,
      HttpContext httpContext,
      string? value)
    {
      // Stores the value as given, including null, which GetBodyCssClassName then reports as
      // unset.
      viewData[ViewDataKeyBodyCssClassName] = value;
    }
  }
}
