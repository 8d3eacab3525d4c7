using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Http;
using Draritix.UniversalSQL.Server.Integration;

namespace Draritix.UniversalSQL.Server.Logic;

/// <summary>
/// Provides helpers to invoke explicit data context operations on the current data context.
/// </summary>
public class DataContextService : IDataContextService
{
  /// <summary>
  /// Create a new instance of this type.
  /// </summary>
  public DataContextService()
  {
  }

  /// <summary>
  /// Gets the current data context, if needed after opening it for this request.
  /// </summary>
  /// <param name="owner">Owning global state.</param>
  /// <param name="executionOptions">Execution options for this request.</param>
  /// <param name="httpContext">HTTP context for data context identification.</param>
  /// <param name="mode">Required connection mode to provide.</param>
  /// <typeparam name="T">Strongly typed data context variant.</typeparam>
  /// <returns>Active Universal SQL data context for further data manipulation.</returns>
  public async Task<T> GetDataContext<T>
         (
         GlobalState                                  owner
         , ExecutionOptions                           executionOptions
         , HttpContext                                httpContext
         , GetDataContextMode                         mode
         )
    where T : DataContextBase
  {
    // The cast throws InvalidCastException when the current data context is not a T.
    // ConfigureAwait(false) lets the continuation run without the captured synchronization
    // context.
    return (T) await GetDataContext
        (
        owner
        , executionOptions
        , httpContext
        , mode
        )
      .ConfigureAwait(false)
      ;
  }

    /// <summary>
  /// Gets the current data context, if needed after opening it for this request.
  /// </summary>
  /// <param name="owner">Owning global state.</param>
  /// <param name="executionOptions">Execution options for this request.</param>
  /// <param name="httpContext">HTTP context for data context identification.</param>
  /// <param name="mode">Required connection mode to provide.</param>
  /// <returns>Active Universal SQL data context for further data manipulation.</returns>
  public async Task<DataContextBase> GetDataContext
         (
         GlobalState                                  owner
         , ExecutionOptions                           executionOptions
         , HttpContext                                httpContext
         , GetDataContextMode                         mode
         )
  {
    // Returns the data context already current for this owner and these execution options. Nothing
    // is awaited, so the returned task is always completed when the method returns. Callers
    // needing a specific variant should use the generic overload, which casts this same result.
    return DataContext.GetCurrent(owner, executionOptions);
  }
}
