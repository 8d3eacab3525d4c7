using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using Draritix.Basics;
using Microsoft.AspNetCore.Http;



namespace Draritix.Web.Core
{
  /// <summary>
  /// Draritix specific exception handlers.
  /// </summary>
  public static class DraritixExceptionHandlingExtensions
  {
    /// <summary>
    /// One owner is shared by every call of this class.
    /// </summary>
    static GlobalState _owner = GlobalState.ForMethod(nameof(DraritixExceptionHandlingExtensions));

    /// <summary>
    /// Adds an exception logger middleware to the application request pipeline.
    ///
    /// When the exception is an DraritixException, the error is processed according to
    /// the specifications in the error, rather than the default action.
    /// </summary>
    /// <param name="app">IApplicationBuilder for middleware configuration.</param>
    public static IApplicationBuilder UseDraritixExceptionLogger(this IApplicationBuilder app)
    {
      var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(_owner, null, nameof(UseDraritixExceptionLogger));
      var contextAccessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();

      executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(_owner, contextAccessor.HttpContext, nameof(UseDraritixExceptionLogger));

      if (app == null)
      {
        throw new DraritixSystemException(_owner, executionOptions, "itgeniee001", "Missing application builder.");
      }

      // Every call gets its own instance of the default options.
      return app.UseMiddleware<DraritixExceptionLoggerMiddleware>(new DraritixExceptionLoggerMiddlewareOptions());
    }

    /// <summary>
    /// Adds an exception logger middleware to the application request pipeline.
    ///
    /// When the exception is an DraritixException, the error is processed according to
    /// the specifications in the error, rather than the default action.
    /// </summary>
    /// <param name="app">IApplicationBuilder for middleware configuration.</param>
    /// <param name="options">Middleware options.</param>
    public static IApplicationBuilder UseDraritixExceptionLogger(this IApplicationBuilder app
      , DraritixExceptionLoggerMiddlewareOptions options
      )
    {
      var owner = GlobalState.ForMethod(nameof(UseDraritixExceptionLogger));
      var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, null, nameof(UseDraritixExceptionLogger));
      
      if (app == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeniee004", "Missing application builder.");
      }
      
      // Null options are refused rather than replaced by defaults.
      if (options == null)
      {
        var contextAccessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();
        executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, contextAccessor.HttpContext, nameof(UseDraritixExceptionLogger));

        throw new DraritixSystemException(owner, executionOptions, "itgeniee003", "Missing options.");
      }

      // The options instance is passed to the middleware constructor as given.
      return app.UseMiddleware<DraritixExceptionLoggerMiddleware>(options);
    }
  }
}
