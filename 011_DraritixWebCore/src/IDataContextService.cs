using Draritix.Basics;

using Draritix.Data;

using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core;

/// <summary>
/// Provider of Data Context.
/// </summary>
public interface IDataContextService
  {
  /// <summary>
  /// Returns the data context for a specific request.
  /// </summary>
  /// <param name="owner">Owner of the request.</param>
  /// <param name="executionOptions">Options for the execution.</param>
  /// <param name="httpContext">Context of the web request.</param>
  /// <param name="mode">Mode the connection needs to be obtained.</param>
  /// <returns>Database Context.</returns>
  /// <exception cref="D1098DataContextProviderForTheRequestIsNotFound">The data context provider for the request is not found.</exception>
  Task<DataContextBase> GetDataContext(
    GlobalState owner,
    ExecutionOptions executionOptions,
    HttpContext httpContext,
    GetDataContextMode mode = GetDataContextMode.DatabaseSpecific);

  /// <summary>
  /// Returns the data context for a specific request.
  /// </summary>
  /// <param name="owner">Owner of the request.</param>
  /// <param name="executionOptions">Options for the execution.</param>
  /// <param name="httpContext">Context of the web request.</param>
  /// <param name="mode">Mode the connection needs to be obtained.</param>
  /// <returns>Database Context.</returns>
  /// <exception cref="D1098DataContextProviderForTheRequestIsNotFound">The data context provider for the request is not found.</exception>
  Task<T> GetDataContext<T>(
    GlobalState owner,
    ExecutionOptions executionOptions,
    HttpContext httpContext,
    GetDataContextMode mode = GetDataContextMode.DatabaseSpecific) where T : DataContextBase;
  }
