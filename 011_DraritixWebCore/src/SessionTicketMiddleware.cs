using Draritix.Basics;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core;

/// <summary>
/// Middleware that bootstraps the per-request session scope, including the
/// session ticket slot, so that the downstream authentication and data context middleware
/// run related also inside the session slot (i.e., the environment that holds session ticket in case of two-phase loading).
/// </summary>
public sealed class SessionSlotMiddleware
{
    private readonly RequestDelegate _next;

    /// <summary>
    /// Initializes a new instance of the <see cref="SessionSlotMiddleware"/> class.
    /// </summary>
    /// <param name="next">Next request delegate in the pipeline.</param>
    public SessionSlotMiddleware(RequestDelegate next)
    {
        _next = next;
    }

    /// <summary>
    /// Invokes the middleware for the given HTTP context.
    /// </summary>
    /// <param name="httpContext">Current HTTP context.</param>
    /// <returns>Task representing the asynchronous operation.</returns>
    public async Task Invoke(HttpContext httpContext)
    {
        // Entered before authentication, so that authentication and data context middleware
        // already run inside the slot; the scope is disposed only after the rest of the pipeline
        // finishes.
        using (SessionScope.EnterRequestBeforeAuthentication())
        {
            await _next(httpContext);
        }
    }
}

/// <summary>
/// Middleware that bootstraps the per-request session scope and allows the session ticket
/// slot to release, for nested requests in the outer session slot under the freshly assigned
/// session identification and authentication. After the authentication processing has been performed
/// by the middleware executing before this one, the session tickets are relased to allow the
/// inside replica of this pipeline to execute.
/// </summary>
public sealed class SessionTicketMiddleware
{
    private readonly RequestDelegate _next;

    /// <summary>
    /// Initializes a new instance of the <see cref="SessionTicketMiddleware"/> class.
    /// </summary>
    /// <param name="next">Next request delegate in the pipeline.</param>
    public SessionTicketMiddleware(RequestDelegate next)
    {
        _next = next;
    }

    /// <summary>
    /// Invokes the middleware for the given HTTP context. Selects between two paths
    /// based on whether the current request is a nested request waiting to be
    /// released by the outer session-slot middleware.
    /// </summary>
    /// <param name="httpContext">Current HTTP context.</param>
    /// <returns>Task representing the asynchronous operation.</returns>
    public async Task Invoke(HttpContext httpContext)
    {
        var slot = SessionScope.CurrentSlot;

        // A slot opened by the outer middleware that is not process work and has no ticket yet
        // means this is the nested run: release its ticket and reuse the slot rather than open a
        // second one.
        if (slot != null
            && !slot.IsProcessWork
            && !slot.IsTicketAllowed)
        {
            slot.AllowTicket();

            await _next(httpContext);

            // Returning here keeps the slot from also being entered again below.
            return;
        }

        // Without an outer slot, or when a ticket was already allowed, this request gets its own
        // scope.
        using (SessionScope.EnterRequest())
        {
            await _next(httpContext);
        }
    }
}

/// <summary>
/// Extension methods for registering the <see cref="SessionTicketMiddleware"/> in the pipeline.
/// </summary>
public static class SessionTicketMiddlewareExtensions
{
    /// <summary>
    /// Adds the session ticket middleware to the pipeline.
    /// </summary>
    /// <param name="app">Application builder to register the middleware on.</param>
    /// <returns>Application builder for chaining.</returns>
    public static IApplicationBuilder UseDraritixSessionTicket(this IApplicationBuilder app)
    {
        // Fails with a coded error instead of a null reference inside UseMiddleware.
        if (app == null)
        {
            var owner = GlobalState.ForMethod();
            var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, null);

            throw new DraritixSystemException(owner, executionOptions, "itgenasr054", "Missing application builder.");
        }

        return app.UseMiddleware<SessionTicketMiddleware>();
    }

    /// <summary>
    /// Adds the session slot middleware to the pipeline.
    /// </summary>
    /// <param name="app">Application builder to register the middleware on.</param>
    /// <returns>Application builder for chaining.</returns>
    public static IApplicationBuilder UseDraritixSessionSlot(this IApplicationBuilder app)
    {
        if (app == null)
        {
            var owner = GlobalState.ForMethod();
            var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, null);

            throw new DraritixSystemException(owner, executionOptions, "itgenasr059", "Missing application builder.");
        }

        // Register before authentication and before UseDraritixSessionTicket, which looks for the
        // slot this opens.
        return app.UseMiddleware<SessionSlotMiddleware>();
    }
}
