/*
 * Builds an HttpContext that lets work of a run go on after, and apart from, the request that
 * started it. CreateScopeBase always runs first: it opens a new dependency injection scope from
 * the source request's scope factory and carries over the user, trace identifier, a session
 * snapshot, connection details and the access token, while cancellation comes from the run's
 * token. Each of the two public methods then fills in the request. One mirrors the source's
 * request line, route values and a few headers. The other builds a request from a specification
 * and payload, with its own path under a module path, query, headers, body and form. The returned
 * CloudRunHttpContext owns the scope, so the caller must dispose it to release the scoped
 * services.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using Draritix.Basics;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.DependencyInjection;

namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// Creates HTTP contexts for work of a run outside its original request, each with a dependency injection scope of
/// its own and a copy of the parts of the original request it needs.
/// </summary>
public static class CloudRunHttpContextFactory
{
    /// <summary>
    /// Request headers copied from the original request.
    /// </summary>
    public static readonly IReadOnlyList<string> CopiedHeaderNames = new[] { "User-Agent", "Accept-Language", "X-Draritix-Language" };

    public static CloudRunHttpContext CreateFromRequest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpContext source,
        CloudRunAccessToken accessToken,
        CancellationToken runAborted)
    {
        // The base context already holds its scope, user, session, connection and token before any
        // request field is set here.
        DefaultHttpContext context = CreateScopeBase(source, accessToken, runAborted, out AsyncServiceScope scope);
        HttpRequest request = context.Request;
        request.Method = source.Request.Method;
        request.Scheme = source.Request.Scheme;
        request.Host = source.Request.Host;
        request.PathBase = source.Request.PathBase;
        request.Path = source.Request.Path;
        request.QueryString = source.Request.QueryString;

        // Entries are written into the new request's own route dictionary, so later changes to
        // either dictionary do not show in the other; the value objects themselves are the same.
        foreach (KeyValuePair<string, object?> routeValue in source.Request.RouteValues)
            request.RouteValues[routeValue.Key] = routeValue.Value;

        // Only the names in CopiedHeaderNames are carried over; any other header of the source
        // request is absent from the new one.
        CopyHeaders(source.Request.Headers, request.Headers);

        return new CloudRunHttpContext(context, scope, accessToken);
    }

    public static CloudRunHttpContext CreateForRequestSpecification(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpContext source,
        CloudRunAccessToken accessToken,
        CloudRequestSpecification specification,
        CloudRequestPayload payload,
        string modulePath,
        IEnumerable<KeyValuePair<string, object?>> routeValues,
        CancellationToken runAborted)
    {
        DefaultHttpContext context = CreateScopeBase(source, accessToken, runAborted, out AsyncServiceScope scope);
        HttpRequest request = context.Request;

        // With specification path "/orders/7" and modulePath "/api/sales/", the path becomes
        // "/api/sales/orders/7" and the route value "path" becomes "orders/7"; a null path gives
        // "/api/sales/".
        string relativePath = (specification.Path ?? string.Empty).TrimStart('/');
        request.Method = specification.GetMethodOrDefault();
        request.Scheme = source.Request.Scheme;
        request.Host = source.Request.Host;
        request.PathBase = source.Request.PathBase;
        request.Path = new PathString(modulePath.TrimEnd('/') + "/" + relativePath);
        // The query comes only from the specification; the source request's query string is not
        // kept.
        request.QueryString = BuildQueryString(specification.Query);

        foreach (KeyValuePair<string, object?> routeValue in routeValues)
            request.RouteValues[routeValue.Key] = routeValue.Value;
        // Set after the caller's route values, so a "path" entry among them is overwritten.
        request.RouteValues["path"] = relativePath;

        CopyHeaders(source.Request.Headers, request.Headers);

        // The specification's own headers replace copied ones case-insensitively.
        if (specification.Headers is not null)
        {
            // Blank names are filtered out before grouping, and names are trimmed and grouped
            // case-insensitively, so "Accept-Language: de" and "accept-language: fr" become one
            // header with both values, replacing any copied header of that name.
            foreach (IGrouping<string, CloudRequestNameValue> grouped in specification.Headers
                         .Where(header => !string.IsNullOrWhiteSpace(header.Name))
                         .GroupBy(header => header.Name?.Trim() ?? throw new DraritixSystemException(owner, executionOptions, "itgencrr020", "Missing name of the header."), StringComparer.OrdinalIgnoreCase))
                request.Headers[grouped.Key] = new Microsoft.Extensions.Primitives.StringValues(grouped.Select(header => header.Value).ToArray());
        }

        if (!string.IsNullOrEmpty(specification.ContentType))
            request.ContentType = specification.ContentType;

        // The body is a read-only stream over the payload bytes, and ContentLength is set to their
        // count.
        request.Body = new MemoryStream(payload.Body, writable: false);
        request.ContentLength = payload.Body.Length;

        // Forms and their files also arrive as a parsed form collection.
        if ((specification.Form is not null && specification.Form.Count > 0) || payload.Files.Count > 0)
            context.Features.Set<IFormFeature>(new FormFeature(BuildForm(owner, executionOptions, specification.Form, payload.Files)));

        return new CloudRunHttpContext(context, scope, accessToken);
    }

    static DefaultHttpContext CreateScopeBase(HttpContext source, CloudRunAccessToken accessToken, CancellationToken runAborted, out AsyncServiceScope scope)
    {
        // A scope of its own, created from the services of the original request.
        IServiceScopeFactory scopeFactory = source.RequestServices.GetRequiredService<IServiceScopeFactory>();

        // The new scope does not end with the source request; scoped services resolved through it
        // live until CloudRunHttpContext is disposed.
        scope = scopeFactory.CreateAsyncScope();

        DefaultHttpContext context = new();
        context.RequestServices = scope.ServiceProvider;
        // A new principal built from the source user, so the new context does not hold the
        // source's principal object itself.
        context.User = new ClaimsPrincipal(source.User);
        context.TraceIdentifier = source.TraceIdentifier;
        // Cancellation follows the run's token, not the source request, so the original request
        // ending does not abort this work.
        context.RequestAborted = runAborted;

        // A snapshot of the session and the connection details are copied.
        if (source.Features.Get<ISessionFeature>() is { } sessionFeature)
        {
            // A session feature is set only when a snapshot could be taken; otherwise the context
            // has no session feature at all.
            if (CloudRunSessionSnapshot.From(sessionFeature.Session) is { } capturedSession)
                context.Features.Set<ISessionFeature>(new CloudRunSessionSnapshot.Feature(capturedSession));
        }

        if (source.Features.Get<IHttpConnectionFeature>() is { } connectionFeature)
        {
            // The connection values are copied into a new feature object, so the source's feature
            // is not referenced after this call.
            context.Features.Set<IHttpConnectionFeature>(new HttpConnectionFeature
            {
                ConnectionId = connectionFeature.ConnectionId,
                RemoteIpAddress = connectionFeature.RemoteIpAddress,
                RemotePort = connectionFeature.RemotePort,
                LocalIpAddress = connectionFeature.LocalIpAddress,
                LocalPort = connectionFeature.LocalPort
            });
        }

        // The token is kept in Items under the full type name as key, besides being exposed
        // through CloudRunHttpContext.AccessToken.
        context.Items["Draritix.Cloud.Shared.Runs.CloudRunAccessToken"] = accessToken;

        return context;
    }

    static void CopyHeaders(IHeaderDictionary from, IHeaderDictionary to)
    {
        foreach (string headerName in CopiedHeaderNames)
        {
            if (from.TryGetValue(headerName, out Microsoft.Extensions.Primitives.StringValues values))
                to[headerName] = values;
        }
    }

    /// <summary>
    /// Entries with a null or empty name are skipped and null values become empty, so
    /// [("a","1"),("","x"),("b",null)] gives "?a=1&amp;b=".
    /// </summary>
    static QueryString BuildQueryString(List<CloudRequestNameValue>? query)
    {
        if (query is null || query.Count == 0)
            return QueryString.Empty;

        QueryBuilder builder = new();
        foreach (CloudRequestNameValue nameValue in query)
        {
            if (!string.IsNullOrEmpty(nameValue.Name))
                builder.Add(nameValue.Name, nameValue.Value ?? string.Empty);
        }
        return builder.ToQueryString();
    }

    static FormCollection BuildForm(
        GlobalState owner,
        ExecutionOptions executionOptions,
        List<CloudRequestNameValue>? form,
        IReadOnlyList<(CloudRequestFile Descriptor, byte[] Content)> files)
    {
        // Fields with an empty name are dropped, and names that differ only in case merge into one
        // field whose values keep their order.
        Dictionary<string, Microsoft.Extensions.Primitives.StringValues> fields = new(StringComparer.OrdinalIgnoreCase);
        if (form is not null)
        {
            foreach (IGrouping<string, CloudRequestNameValue> grouped in form.Where(c => !string.IsNullOrEmpty(c.Name)).GroupBy(c => c.Name ?? throw new DraritixSystemException(owner, executionOptions, "itgencrr021", "Missing name of the form field."), StringComparer.OrdinalIgnoreCase))
                fields[grouped.Key] = new Microsoft.Extensions.Primitives.StringValues(grouped.Select(c => c.Value).ToArray());
        }

        FormFileCollection fileCollection = new();
        foreach ((CloudRequestFile descriptor, byte[] content) in files)
        {
            // A file without a name gets the empty field name, and its file name falls back to the
            // field name; a missing content type becomes application/octet-stream.
            string fieldName = descriptor.Name ?? string.Empty;
            FormFile formFile = new(new MemoryStream(content, writable: false), 0L, content.Length, fieldName, descriptor.FileName ?? fieldName)
            {
                Headers = new HeaderDictionary()
            };
            formFile.ContentType = string.IsNullOrEmpty(descriptor.ContentType) ? "application/octet-stream" : descriptor.ContentType;
            formFile.ContentDisposition = $"form-data; name=\"{fieldName}\"; filename=\"{descriptor.FileName ?? fieldName}\"";
            fileCollection.Add(formFile);
        }

        return new FormCollection(fields, fileCollection);
    }
}

/// <summary>
/// HTTP context for work of a run outside its original request, owning a dependency injection scope of its own
/// which is disposed together with it.
/// </summary>
public sealed class CloudRunHttpContext : IDisposable
{
    /// <summary>
    /// _disposed is 0 until the first Dispose switches it to 1.
    /// </summary>
    AsyncServiceScope _scope;
    int _disposed;

    /// <summary>
    /// Internal, so contexts come only from CloudRunHttpContextFactory, which hands over a scope
    /// the new object then owns.
    /// </summary>
    internal CloudRunHttpContext(HttpContext httpContext, AsyncServiceScope scope, CloudRunAccessToken accessToken)
    {
        HttpContext = httpContext;
        _scope = scope;
        AccessToken = accessToken;
    }

    public HttpContext HttpContext { get; }

    /// <summary>
    /// Access token of the run the context was created for.
    /// </summary>
    public CloudRunAccessToken AccessToken { get; }

    public void Dispose()
    {
        // Interlocked.Exchange lets only the first of concurrent or repeated Dispose calls dispose
        // the scope.
        if (Interlocked.Exchange(ref _disposed, 1) != 0)
            return;

        // Blocks on asynchronous disposal, so scoped services that implement only IAsyncDisposable
        // are also disposed from this synchronous Dispose.
        _scope.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}
