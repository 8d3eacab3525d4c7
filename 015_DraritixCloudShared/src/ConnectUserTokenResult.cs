namespace Draritix.Cloud.Shared;

/// <summary>
/// Result of exchanging the credentials of a person with Draritix Connect.
/// </summary>
/// <param name="Outcome">Outcome of the exchange.</param>
/// <param name="AccessToken">The access token when issued, otherwise none.</param>
/// <param name="FailureCode">The failure code when not issued, otherwise none.</param>
public record ConnectUserTokenResult(ConnectUserTokenOutcome Outcome, string AccessToken, string FailureCode);
