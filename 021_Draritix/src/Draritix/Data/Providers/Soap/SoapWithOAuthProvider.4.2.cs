/*
 * Exposes three OAuth override values of the provider (the redirect URL, the token URL and the
 * scope) through private get and set methods that pass straight through to the matching
 * properties. Each method takes global state, execution options and a SQL execution step but never
 * reads them.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Soap.Metadata.XmlMetadata;
using Draritix.Data.Providers.Soap.Metadata;
using Draritix.Data.Support;
using Draritix.Driver.Operations.WebApi.Properties;

using static Draritix.Basics.GlobalState;

namespace Draritix.Data.Providers.Soap;

/// <summary>
/// Base class for Soap OAuth protocol.
/// </summary>
public abstract partial class SoapWithOAuthProvider : SoapProvider, ISupportsOAuth
{
  /// <summary>
  /// Returns the stored value unchanged, with no defaulting or validation in this method.
  /// </summary>
  private string GetRedirectUrlOverride(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    return RedirectUrlOverride;
  }

  /// <summary>
  /// Stores the value as given, so a null or empty string is written without any check here.
  /// </summary>
  private void SetRedirectUrlOverride(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value)
  {
    RedirectUrlOverride = value;
  }

  private string GetTokenUrlOverride(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    return TokenUrlOverride;
  }

  /// <summary>
  /// Follows the same pass-through pattern as the redirect pair, applied to the token URL.
  /// </summary>
  private void SetTokenUrlOverride(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value)
  {
    TokenUrlOverride = value;
  }

  private string GetScopeOverride(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    return ScopeOverride;
  }

  /// <summary>
  /// Overwrites the scope with no merging of earlier values.
  /// </summary>
  private void SetScopeOverride(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value)
  {
    ScopeOverride = value;
  }
}
