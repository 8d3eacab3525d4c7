/*
 * Wraps the early OAuth token refresh setting in a private get/set pair that reads or writes the
 * property directly.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.OData
{
  public abstract partial class ODataWithOAuthProvider
  : ODataProvider, ISupportsOAuth
  {
    private int GetRefreshOAuthTokenBeforeExpirationSec(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
      return RefreshOAuthTokenBeforeExpirationSec;
    }

    /// <summary>
    /// The state, options and step arguments go unused here; only the value is stored.
    /// </summary>
    private void SetRefreshOAuthTokenBeforeExpirationSec(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
      RefreshOAuthTokenBeforeExpirationSec = value;
    }
  }
}
