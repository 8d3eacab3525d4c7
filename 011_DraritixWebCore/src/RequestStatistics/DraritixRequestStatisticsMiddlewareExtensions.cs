/*
 * Wires request statistics into ASP.NET Core: AddDraritixRequestStatistics builds one options
 * object at registration and registers a scoped statistics service made from it, and
 * UseDraritixRequestStatistics puts the middleware into the pipeline. For each request the
 * middleware receives that request's statistics service, stamps the response with the trace
 * identifier and the node name, then passes control on. The service must be registered before the
 * pipeline runs, since the middleware's Invoke asks the container for it on every request.
 */
using System;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Web.Core.Tracing;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Draritix.Web.Core.RequestStatistics;

/// <summary>
/// Extensions for adding Draritix request statistic functionality.
/// </summary>
public static class DraritixRequestStatisticsMiddlewareExtensions
{
  /// <summary>
  /// Add the middleware with configuration.
  /// </summary>
  public static IApplicationBuilder UseDraritixRequestStatistics(this IApplicationBuilder app)
  {
    GlobalState owner = GlobalState.ForMethod("UseDraritixRequestStatistics");

    // Execution options are built before the null check because the exception for a null builder
    // needs them.
    ExecutionOptions executionOptions =
      AspNetCoreHelper.GetDefaultExecutionOptions(owner, null, nameof(UseDraritixRequestStatistics));

    if (app == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenirg002",
        "Missing application builder.");
    }

    return app.UseMiddleware<DraritixRequestStatisticsMiddleware>();
  }

  /// <summary>
  /// Adds draritix request statistics.
  /// </summary>
  /// <param name="services"></param>
  /// <param name="configure"></param>
  public static IServiceCollection AddDraritixRequestStatistics
  (
    this IServiceCollection services,
    Action<DraritixRequestStatisticsServiceOptions> configure
  )
  {
    // The options object is built and configured once, here at registration, and the same instance
    // is captured by the factory below for every scope.
    DraritixRequestStatisticsServiceOptions options = new DraritixRequestStatisticsServiceOptions();
    configure(options);

    // Scoped: each request scope gets its own service, so its counters and start time belong to
    // one request.
    services.AddScoped<IDraritixRequestStatistics>(_ => new DraritixRequestStatisticsService(options));

    return services;
  }
}

public class DraritixRequestStatisticsMiddleware
{
  private readonly RequestDelegate next;

  public DraritixRequestStatisticsMiddleware(RequestDelegate next)
  {
    GlobalState owner = GlobalState.ForMethod("DraritixRequestStatisticsMiddleware");

    ExecutionOptions executionOptions =
      AspNetCoreHelper.GetDefaultExecutionOptions(owner, null, ".ctor");

    if (next == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenirg001",
        "Missing next request delegate.");
    }

    this.next = next;

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      "Configured request statistics middleware.",
      "itgenirg003",
      LoggingLevel.Info);
  }

  /// <summary>
  /// The statistics service is a method parameter rather than a constructor one because the
  /// middleware is created once, while the scoped service has to be resolved from each request's
  /// services.
  /// </summary>
  public async Task Invoke(HttpContext context, IDraritixRequestStatistics statistics)
  {
    // Headers are set before calling next, while the response has not yet started and its headers
    // can still be changed.
    context.Response.Headers["X-Draritix-Request-Id"] = context.TraceIdentifier;
    TraceResponse.Apply(context);
    context.Response.Headers["X-Served-By"] = statistics.NodeName;

    await next(context);
  }
}

/// <inheritdoc />
public class DraritixRequestStatisticsService: IDraritixRequestStatistics
{
  /// <inheritdoc />
  public DraritixRequestStatisticsService(DraritixRequestStatisticsServiceOptions options)
  {
    // Records when this scope first resolves the service, not when the request arrived at the
    // server.
    RequestStartUtc = DateTime.UtcNow;
    NodeName = options.NodeName;
  }

  /// <inheritdoc />
  public DateTime RequestStartUtc { get; }

  /// <inheritdoc />
  public double ThrottleWaitMs { get; private set; }

  /// <inheritdoc />
  public void AddThrottleWaitMs(double waitMs) => ThrottleWaitMs += waitMs;

  public string NodeName { get; }

  public long? BytesSent { get; set; }

  public long? BytesReceived { get; set; }

  public int? RoundTrips { get; set; }

  public long? RowCount { get; set; }

  public long? ApiCallsActual { get; set; }

  public long? ApiCallsFromCache { get; set; }

  public long? ApiRowsActual { get; set; }

  public long? ApiRowsFromCache { get; set; }

  public int RecursionLevel { get; set; }

  public string Partition { get; set; }

  public string Action { get; set; }

  public bool? IsSuccess { get; set; }

  public string ErrorMessage { get; set; }

  public string ErrorMessageCode { get; set; }

  public string LoggingTableName { get; set; }

  public string LoggingProviderName { get; set; }
}

public class DraritixRequestStatisticsServiceOptions
{
  public string NodeName { get; set; }
}
