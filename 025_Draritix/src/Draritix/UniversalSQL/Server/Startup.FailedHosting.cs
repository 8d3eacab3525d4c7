/*
 * Turns an exception raised while serving a request into an OData-style JSON error, logs it, and
 * writes it to the response when that is still possible. The exception is first unwrapped from any
 * AggregateException. A user message, message code and follow-up request are then chosen by
 * exception kind. These are joined into one text of the form "message. request (code, uid)". The
 * text is placed in an ODataErrorResponse together with request context details. The status code
 * is set only if the response has not started. A wrapping DraritixSqlException is always logged.
 * Finally the connection is aborted, or the error body is written.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core;
using Draritix.Web.Core.Models;
using Microsoft.AspNetCore.Http;
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Draritix.UniversalSQL.Server
{
  public partial class Startup
  {
    /// <summary>
    /// Writes an exception as an error response in OData format.
    /// </summary>
    /// <param name="httpContext">HTTP call context.</param>
    /// <param name="owner">Global state of the caller.</param>
    /// <param name="executionOptions">For who executes the query.</param>
    /// <param name="ex">Exception.</param>
    public static async Task ConfigureFailedHosting(Microsoft.AspNetCore.Http.HttpContext httpContext,
                                                    GlobalState                owner,
                                                    ExecutionOptions           executionOptions,
                                                    Exception              ex)
    {
      // The URL is computed once and reused in every trace, in the Url detail and in the logging
      // data.
      var urlActual = httpContext.Request.GetDisplayUrlFromRoot(owner, executionOptions, true);
      // Taken from the exception as received, before AggregateException unwrapping; it is kept as
      // the "first" message code in every trace and in the logging data.
      var errorMessageCode = ex.GetMessageCode(owner, executionOptions, "itgenutp075");

      DraritixTrace.WriteLine(owner, executionOptions, $"Prepare error message in OData error format for: {ex}", "itgenutp076", LoggingLevel.Info, null, urlActual, null, null, null, null, null, null, null, null, errorMessageCode);

      var includeInnerError = false;

      // Unwrapping lets the type checks below see the real failure instead of the aggregate
      // wrapper.
      if (ex is AggregateException aggregateException)
      {
        ex = aggregateException.GetUnwrappedAggregateException(owner, executionOptions);
      }

      string errorMessageUser;
      string errorMessageCodeUser;
      string translationRequest;

      // A DraritixSystemException is checked first, so it gets the generic internal-error text
      // even if it is also a ValidationException.
      var draritixEx = ex as DraritixSystemException;
      if (draritixEx is not null)
      {
        errorMessageUser = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_internal_error_occurred_dot");
        translationRequest = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_contact_your_supplier_dot");
        errorMessageCodeUser = draritixEx.MessageCode;

        // Fallback code, so the "(code, uid)" suffix built below always carries a code for this
        // kind of exception.
        if (string.IsNullOrEmpty(errorMessageCodeUser))
        {
          errorMessageCodeUser = "itgenutp077";
        }
      }
      else
      {
        if (ex is ValidationException validationException)
        {
          // The returned exception replaces the caught one, so its ErrorMessage, MessageCode and
          // KindRequest are what the user sees.
          validationException = BuildAggregateValidationException(owner, executionOptions, validationException);

          errorMessageUser = validationException.ErrorMessage;
          errorMessageCodeUser = validationException.MessageCode;

          if (string.IsNullOrEmpty(errorMessageCodeUser))
          {
            errorMessageCodeUser = "itgenutp078";
          }

          // For validation failures the follow-up sentence comes from the exception itself, not
          // from the generic "contact your supplier" translation.
          translationRequest = validationException.KindRequest;
        }
        else
        {
          // The full type name goes only to the trace; the user text below gets the abbreviation
          // instead.
          var typeExAsString = ex.GetType().Name;
          var exTypeAbbrevation = ex.GetTypeAbbrevation(owner, executionOptions);

          DraritixTrace.WriteLine(owner, executionOptions, $"Return internal exception of type '{typeExAsString}' in OData format as '{exTypeAbbrevation}'.", "itgenutp079", LoggingLevel.Info, null, urlActual, null, null, null, null, null, null, null, null, errorMessageCode, typeExAsString, exTypeAbbrevation, ex?.Message);

          errorMessageCodeUser = ex.GetMessageCode(owner, executionOptions, "itgenutp080");

          if (string.IsNullOrEmpty(errorMessageCodeUser))
          {
            errorMessageCodeUser = "itgenutp081";
          }

          // The abbreviation fills the single placeholder of the translated internal-error text.
          errorMessageUser = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_internal_error_occurred_dot_par1").FormatSafe(exTypeAbbrevation);

          translationRequest = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_contact_your_supplier_dot");
        }
      }

      string? errorMessageUserInner;
      string? errorMessageCodeUserInner;
      Guid uidUserInner;

      if (includeInnerError)
      {
        // Picks the last ValidationException returned by the tree walk that is not a
        // DraritixSystemException; system exceptions are excluded so their details stay out of the
        // inner error.
        var exValidation = ex
            ?.GetExceptionsInTree(owner, executionOptions)
            .OfType<ValidationException>()
            .Where(c => !(c is DraritixSystemException))
            .LastOrDefault();

        if (exValidation is not null)
        {
          var message = exValidation.Message;
          var kindRequestInner = exValidation.KindRequest;
          errorMessageCodeUserInner = exValidation.MessageCode;

          // Inner text uses the same layout as the main message, "message kind (code, uid)", but
          // with a space and no added period between message and kind.
          var builderMessageUserInner = new StringBuilder(128);

          builderMessageUserInner.Append(message);

          if (!string.IsNullOrEmpty(kindRequestInner))
          {
            builderMessageUserInner.Append(' ');
            builderMessageUserInner.Append(kindRequestInner);
          }

          uidUserInner = exValidation.GetUid();

          builderMessageUserInner.Append(" (");

          if (!string.IsNullOrEmpty(errorMessageCodeUserInner))
          {
            builderMessageUserInner.Append(errorMessageCodeUserInner);
            builderMessageUserInner.Append(", ");
          }

          builderMessageUserInner.Append(uidUserInner);
          builderMessageUserInner.Append(')');

          errorMessageUserInner = builderMessageUserInner.ToString();

        }
        else
        {
          errorMessageUserInner = null;
          errorMessageCodeUserInner = null;
          // All three inner values are reset in every branch that finds nothing, so the
          // definite-assignment rules hold for their later use in the response and logging data.
          uidUserInner = default;
        }
      }
      else
      {
        errorMessageUserInner = null;
        errorMessageCodeUserInner = null;
        uidUserInner = default;
      }

      // Example: message "Value too large", request "Check input." and code X1 give "Value too
      // large. Check input. (X1, <uid>)". A message already ending in '.' or '?' gets no extra
      // period.
      var builderMessageUser = new StringBuilder(256);

      builderMessageUser.Append(errorMessageUser);

      // With an empty request, no period or space is added, and the message is followed directly
      // by the suffix.
      if (!string.IsNullOrEmpty(translationRequest))
      {
        if (!string.IsNullOrEmpty(errorMessageUser)
            && !errorMessageUser.EndsWith('.')
            && !errorMessageUser.EndsWith('?'))
        {
          builderMessageUser.Append('.');
        }

        builderMessageUser.Append(' ');
        builderMessageUser.Append(translationRequest);
      }

      // This uid links the user text, the ExceptionUid detail and the logging data to the same
      // exception.
      var uidUser = ex?.GetUid();

      builderMessageUser.Append(" (");

      // When the code is empty, the suffix is only "(uid)".
      if (!string.IsNullOrEmpty(errorMessageCodeUser))
      {
        builderMessageUser.Append(errorMessageCodeUser);
        builderMessageUser.Append(", ");
      }

      builderMessageUser.Append(uidUser);
      builderMessageUser.Append(')');

      var errorMessageUserFinal = builderMessageUser.ToString();

      // The two billing ids are coalesced to empty strings; the other detail values may stay null.
      // UtcTime uses day-month-year with a 24-hour clock.
      var oDataErrorResponse =
          new ODataErrorResponse
          {
            Error =
              new ODataError
              {
                Code = errorMessageCodeUser,
                Message = errorMessageUserFinal,
                Details = new()
                {
                  new ODataDetail() { Code = "BillingId", Message      = executionOptions.BillingId                                         ?? ""},
                  new ODataDetail() { Code = "BillingPoolIdentityId", Message = executionOptions.BillingPoolIdentityId                    ?? ""},
                  new ODataDetail() { Code = "ExceptionUid", Message = $"{uidUser}"},
                  new ODataDetail() { Code = "GuiModuleName", Message = executionOptions                                  .GuiModuleName},
                  new ODataDetail() { Code = "GuiModuleVersion", Message = executionOptions                               .GuiModuleVersion},
                  new ODataDetail() { Code = "InboundCorrelationIds", Message = executionOptions                          .InboundCorrelationIds},
                  new ODataDetail() { Code = "IpV6Address", Message = executionOptions.GuiExternalIpV6Address?.GetDatabaseString()},
                  new ODataDetail() { Code = "IpV6Port", Message = executionOptions.GuiExternalIpV6Port?.ToString()},
                  new ODataDetail() { Code = "OriginCode", Message = "itgenpgm166"},
                  new ODataDetail() { Code = "PoolIdentityId", Message = executionOptions.PoolIdentityId},
                  new ODataDetail() { Code = "RequestId", Message = executionOptions.RequestId},
                  new ODataDetail() { Code = "Url", Message = urlActual},
                  new ODataDetail() { Code = "UserAgent", Message = executionOptions.CallerClientIdentifier},
                  new ODataDetail() { Code = "UtcTime", Message = DateTime.UtcNow.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss")},
                },
                InnerError = includeInnerError
                ? new ODataError()
                {
                  Code = errorMessageCodeUserInner,
                  Message = errorMessageUserInner,
                }
                : null
              }
          };

      // The serialized text is used for traces only; the body is written further down from the
      // response object itself.
      var content = JsonSerializer.Serialize(oDataErrorResponse, AspNetCoreHelper.GetDefaultJsonSerializerOptionsComplete(owner, executionOptions));

      // Status code and content type can only be changed before the response starts, so this
      // branch does both.
      if (!httpContext.Response.HasStarted)
      {
        // If the client has already disconnected, 499 is reported. Otherwise the code comes from
        // the exception mapping, with 500 used when the mapping returns null.
        var httpStatusCode =
          httpContext.RequestAborted.IsCancellationRequested
          ? (HttpStatusCode)StatusCodes.Status499ClientClosedRequest
          : (ex is null ? null : ErrorUtility.GetStatusCodeForException(owner, executionOptions, ex)) ?? HttpStatusCode.InternalServerError;

        DraritixTrace.WriteLine(owner, executionOptions, $"Prepared HTTP {(int)httpStatusCode} error message in OData error format: {content}", "itgenutp082", LoggingLevel.Info, null, urlActual, null, null, null, null, null, null, null, null, errorMessageCode);

        // There is no status code in the response, set it now.
        httpContext.Response.StatusCode = (int)httpStatusCode;
        httpContext.Response.ContentType = "application/json; charset=utf-8";

        var stp163UserMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cs_stp163_user_message");

        // The original exception becomes the inner exception of a new DraritixSqlException, so the
        // logged entry keeps the full chain plus the context keys attached below.
        var exLogging =
          new DraritixSqlException(
            owner, executionOptions,
            "itgenutp083", stp163UserMessage, null, null, null, ex);

        exLogging.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ls-request-url", urlActual);
        exLogging.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ls-error-message-code", errorMessageCodeUser);
        exLogging.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ls-error-text", errorMessageUserFinal);
        exLogging.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ls-error-uid", uidUser);
        exLogging.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ls-error-first-message-code", errorMessageCode);
        exLogging.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ls-error-last-code", errorMessageCodeUserInner);
        exLogging.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ls-error-last-text", errorMessageUserInner);

        // This branch differs from the started-response branch only in its message code and
        // translation key, which tells the two situations apart in the logs.
        Utility.HandleUnexpectedException(owner, executionOptions, null, exLogging);
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Prepared error message on started response in OData error format: {errorMessageUserFinal}", "itgenutp084", LoggingLevel.Info, null, urlActual, null, null, null, null, null, null, null, null, errorMessageCode);

        var oms165UserMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cs_stp165_user_message");

        // Same wrapping as above, but marked with its own code and text for a response that had
        // already started.
        var exLogging =
          new DraritixSqlException(
            owner, executionOptions,
            "itgenutp085", oms165UserMessage, null, null, null, ex);

        exLogging.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ls-request-url", urlActual);
        exLogging.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ls-error-message-code", errorMessageCodeUser);
        exLogging.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ls-error-text", errorMessageUserFinal);
        exLogging.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ls-error-uid", uidUser);
        exLogging.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ls-error-first-message-code", errorMessageCode);
        exLogging.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ls-error-last-code", errorMessageCodeUserInner);
        exLogging.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ls-error-last-text", errorMessageUserInner);

        Utility.HandleUnexpectedException(owner, executionOptions, null, exLogging);
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"Return error to Draritix user formatted as JSON: {content}", "itgenutp086", LoggingLevel.Info, null, urlActual, null, null, null, null, null, null, null, null, errorMessageCode, errorMessageCodeUser, errorMessageUserFinal, uidUser, null, errorMessageCodeUserInner, errorMessageUserInner);

      // Once headers or body are on the wire, the JSON error cannot be sent as a proper reply.
      // Aborting the connection keeps the client from treating partial output as complete.
      if (httpContext.Response.HasStarted)
      {
        httpContext.Abort();

        return;
      }

      // Write failures are logged and swallowed, so this method does not throw out of error
      // handling itself.
      if (httpContext.Response.Body.CanWrite)
      {
        try
        {
          // The status code set above is read back from the response. The bare user message and
          // request are passed separately from the composed OData text.
          var answer = ErrorAnswer.FromOData(owner, executionOptions, httpContext, httpContext.Response.StatusCode, oDataErrorResponse, errorMessageUser, translationRequest, null);

          await ErrorAnswerWriter.WriteAsync(owner, executionOptions, httpContext, answer).ConfigureAwait(false);
        }
        catch (Exception exWrite)
        {
          Utility.HandleUnexpectedException(owner, executionOptions, null, exWrite);
        }
      }
    }
  }
}
