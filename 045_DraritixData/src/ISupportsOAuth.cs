/*
 * Adds OAuth support to a connection provider. It covers fetching OAuth information and tokens for
 * a database and data container, storing a token, deciding whether to use one, and reading the
 * client id and redirect URL. The detailed fetchers report decryption problems through an out
 * flag, and their ignoreDecryptionErrors argument asks the implementation to ignore them. Token
 * and information results are nullable, so callers must handle the case where there is none.
 */
namespace Draritix.Data;


public interface
  ISupportsOAuth : IConnectionDataProvider
{
  string
    Password
  {
    get;
  }

  /// <summary>
  /// state and redirectUri are nullable. Read the out flag after the call to learn whether
  /// decryption errors occurred.
  /// </summary>
  OAuthInformation?
    GetOAuthInformation(GlobalState              owner,
                        ExecutionOptions         executionOptions,
                        SqlExecutionStep         sqlExecutionStep,
                        SerializableDatabase     database,
                        DataContainer            dataContainer,
                        string?                  state,
                        string?                  redirectUri,
                        bool                     forceLogOff,
                        bool                     ignoreDecryptionErrors,
                        out   bool               decryptionErrorsOccurred);

  /// <summary>
  /// credentials may be null; like GetOAuthInformation, this overload reports decryption problems
  /// through its out flag.
  /// </summary>
  OAuthToken?
    GetOAuthToken(GlobalState              owner,
                  ExecutionOptions         executionOptions,
                  SqlExecutionStep         sqlExecutionStep,
                  SerializableDatabase     database,
                  DataContainer            dataContainer,
                  Credentials?             credentials,
                  bool                     ignoreDecryptionErrors,
                  out bool                 decryptionErrorsOccurred
                     );

  /// <summary>
  /// Short overload taking only owner and options, with no database, container, credentials or
  /// decryption flag.
  /// </summary>
  OAuthToken?
    GetOAuthToken(GlobalState              owner,
                  ExecutionOptions         executionOptions);

  void
    SetOAuthToken(GlobalState              owner,
                  ExecutionOptions         executionOptions,
                  SqlExecutionStep         sqlExecutionStep,
                  OAuthToken               token);

  bool
    IsUsingCodeGrantFlow
  {
    get;
  }

  /// <summary>
  /// Decides per database and data container, unlike IsUsingCodeGrantFlow, which takes no
  /// arguments.
  /// </summary>
  bool
    UseOAuthToken(GlobalState              owner,
                  ExecutionOptions         executionOptions,
                  SqlExecutionStep         sqlExecutionStep,
                  SerializableDatabase     database,
                  DataContainer            dataContainer);
  string?
    GetClientId(GlobalState              owner,
                ExecutionOptions         executionOptions,
                SqlExecutionStep         sqlExecutionStep);

  string?
    GetRedirectUrl(GlobalState              owner,
                   ExecutionOptions         executionOptions,
                   SqlExecutionStep         sqlExecutionStep);
}
