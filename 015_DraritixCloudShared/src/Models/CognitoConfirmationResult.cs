/*
 * Holds the result of confirming a sign-up. Successful logons and pending confirmations each get a
 * new instance carrying the user id. Invalid credentials and password history violations return
 * one shared instance each. The owner and executionOptions parameters are taken by every factory
 * but read by none.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

public class CognitoConfirmationResult
{
    /// <summary>
    /// Returned by every ForFailedLogon call, so the same object is shared.
    /// </summary>
    public static readonly CognitoConfirmationResult CredentialsInvalid = new()
    {
        IsCredentialsInvalid = true,
    };

    public static readonly CognitoConfirmationResult PasswordHistoryPolicyViolatedAuthenticationResult = new()
    {
        PasswordHistoryPolicyViolation = true,
    };

    private CognitoConfirmationResult()
    {
    }

    /// <summary>
    /// Creates a new instance with IsAuthenticated set, storing the given user id and e-mail
    /// address.
    /// </summary>
    public static CognitoConfirmationResult ForSuccessfulLogon(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string cognitoUserId,
        string emailAddress)
    {
        return new CognitoConfirmationResult
        {
            IsAuthenticated = true,
            CognitoUserId = cognitoUserId,
            EmailAddress = emailAddress,
        };
    }

    public static CognitoConfirmationResult ForFailedLogon(
        GlobalState owner,
        ExecutionOptions? executionOptions)
    {
        return CredentialsInvalid;
    }

    /// <summary>
    /// User needs to be confirmed after sign-up.
    /// </summary>
    public static CognitoConfirmationResult ForNeedConfirmation(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string userName)
    {
        // The userName passed in is stored as CognitoUserId, so in this state that property holds
        // a user name, not a separate id.
        return new CognitoConfirmationResult
        {
            ShouldConfirm = true,
            CognitoUserId = userName
        };
    }

    /// <summary>
    /// userName is accepted but ignored; the shared instance carries no user id.
    /// </summary>
    public static CognitoConfirmationResult ForPasswordHistoryPolicyViolation(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string userName)
    {
        return PasswordHistoryPolicyViolatedAuthenticationResult;
    }

    public bool IsAuthenticated { get; init; }

    public bool IsCredentialsInvalid { get; init; }

    public bool PasswordHistoryPolicyViolation { get; init; }

    public bool ShouldConfirm { get; init; }

    /// <summary>
    /// Null on the two shared failure instances.
    /// </summary>
    public string? CognitoUserId { get; init; }

    public string? EmailAddress { get; init; }
}
