/*
 * Starts a loopback token endpoint with a fixed JSON reply, exchanges client credentials against
 * it while logging the native call to a temporary file, then checks the returned token, the secret
 * as sent, and its masking in that log.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Tests.Providers;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Data;

/// <summary>
/// The exchange of client credentials for an access token with a JSON body (<see cref="OAuthHelper.ExchangeOAuthClientCredentialsForAccessTokenEncoded"/>)
/// against a token endpoint on 127.0.0.1, with the native call logged to a file.
/// </summary>
[TestClass]
public class OAuthHelperTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(OAuthHelperTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(OAuthHelperTests));

    [TestMethod]
    public void ClientCredentialsGiveTheTokenAndTheSecretIsMaskedInTheNativeCallLog()
    {
        // Every request gets status 200 and this body, so the test's token can only come from its
        // access_token.
        using var service = new LoopbackService(_ => (200, "application/json", "{\"access_token\":\"tok-123\",\"expires_in\":3600}"));
        string logFileNamePath = Path.Combine(Directory.CreateTempSubdirectory("draritix-oauth").FullName, "native-calls.txt");

        var (token, _, _, _, _) = OAuthHelper.ExchangeOAuthClientCredentialsForAccessTokenEncoded(
            owner, executionOptions, null, null, "test", "test", "client-1", "s3cret-value", service.Url + "/oauth/token", null, "user", true, false, logFileNamePath);

        Assert.AreEqual("tok-123", token);
        // The request body must still carry the real secret; only the log masks it.
        StringAssert.Contains(service.Requests[0].Body, "\"client_secret\":\"s3cret-value\"");
        string log = File.ReadAllText(logFileNamePath);
        StringAssert.Contains(log, "\"client_secret\":\"***\"");
        // The log is passed as the message, so a failure shows its contents.
        Assert.IsFalse(log.Contains("s3cret-value"), log);
    }
}
