/*
 * Obtains an OAuth token for a database and data container from OAuth information and credentials,
 * returning an ActionResultStatus with the token.
 */
namespace Draritix.Data;


public interface
  IOAuthProvider : IBasicProviderInfo
{
  ( ActionResultStatus   OperationStatus
  , OAuthToken           OauthToken
  ) GetOAuthToken
      ( GlobalState              owner
      , ExecutionOptions         executionOptions
      , SqlExecutionStep         sqlExecutionStep
      , SerializableDatabase     database
      , DataContainer            datacontainer
      , SerializableCredentialsDataContainer credentialsDataContainer
      , OAuthInformation         oauthInfo
      , Credentials              credentials
      );
}
