/*
 * Holds the outcome of a password change. Success creates a new instance with IsPasswordChanged
 * set and the user's identity fields filled in. Failure returns the single shared
 * CredentialsInvalid instance.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

public class CognitoChangePasswordResult
{
    /// <summary>
    /// ForFailedLogon returns this same object on every call, so callers must not expect a fresh
    /// instance.
    /// </summary>
    public static readonly CognitoChangePasswordResult CredentialsInvalid = new()
    {
        IsCredentialsInvalid = true,
    };

    private CognitoChangePasswordResult()
    {
    }

    /// <summary>
    /// owner and executionOptions are accepted but not read; firstName and familyName may be null
    /// and are stored as given.
    /// </summary>
    public static CognitoChangePasswordResult ForSuccessfulPasswordChange(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string cognitoUserId,
        string emailAddress,
        string? firstName,
        string? familyName)
    {
        return new CognitoChangePasswordResult
        {
            IsPasswordChanged = true,
            CognitoUserId = cognitoUserId,
            EmailAddress = emailAddress,
            FirstName = firstName,
            FamilyName = familyName,
        };
    }

    public static CognitoChangePasswordResult ForFailedLogon(
        GlobalState owner,
        ExecutionOptions? executionOptions)
    {
        return CredentialsInvalid;
    }

    public bool IsPasswordChanged { get; init; }

    public bool IsCredentialsInvalid { get; init; }

    public string? CognitoUserId { get; init; }

    public string? EmailAddress { get; init; }

    public string? FirstName { get; init; }

    public string? FamilyName { get; init; }
}
