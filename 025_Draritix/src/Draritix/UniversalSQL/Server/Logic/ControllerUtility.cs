/*
 * Logs an exception through the connection manager of the current data context. When an HTTP
 * context is present, it first attaches web metrics to the exception.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Http;
using System;
using Draritix.UniversalSQL.Server.Integration;

namespace Draritix.UniversalSQL.Server.Logic
{
  /// <summary>
  /// Utility methods for controllers.
  /// </summary>
  public static class ControllerUtility
  {
    /// <summary>
    /// Write an exception to logging, enriched with web metrics when an HTTP context is available.
    /// </summary>
    public static void WriteToLogging(
      GlobalState                owner
    , ExecutionOptions           executionOptions
    , HttpContext?               httpContext
    , Exception                  ex
    , Guid?                      messageId
    , string?                    applicationName
    , string?                    applicationVersion
    , LoggingLevel               level               = LoggingLevel.Error
    )
    {
      // Skipped when called outside a request, so the exception is passed on without web metrics.
      if (httpContext is not null)
      {
        // Runs before the handler call so the exception already carries the metrics when the
        // handler receives it.
        AspNetCoreHelper
          .AddWebMetricsToException
             (
               owner
             , executionOptions
             , httpContext
             , ex
             );
      }

      // Resolves the connection manager from the current data context on every call; the caller's
      // level and application name are forwarded, while application version is not passed.
      DataContext
        .GetCurrent(owner, executionOptions)
        .GetConnectionManager
           (
             owner
           , executionOptions
           )
        .HandleUnexpectedException
           (
             owner
           , executionOptions
           , messageId: messageId
           , ex
           , false
           , level: level
           , applicationName: applicationName
           );
    }
  }
}
