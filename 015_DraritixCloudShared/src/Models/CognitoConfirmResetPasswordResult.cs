/*
 * Describes how confirming a password reset ended, using five shared instances: one success and
 * four failure kinds, each told apart by its flags. The private constructor means callers can only
 * pick one of these instances.
 */
namespace Draritix.Cloud.Shared.Models;

public class CognitoConfirmResetPasswordResult
{
    public static readonly CognitoConfirmResetPasswordResult Successful = new()
    {
        IsSuccessful = true,
        UserNotFound = false,
        IsTooFrequentReset = false,
    };

    public static readonly CognitoConfirmResetPasswordResult Failed = new()
    {
        IsSuccessful = false,
        UserNotFound = false,
        IsTooFrequentReset = false,
    };

    public static readonly CognitoConfirmResetPasswordResult FailedUserNotFound = new()
    {
        IsSuccessful = false,
        UserNotFound = true,
        IsTooFrequentReset = false,
    };

    /// <summary>
    /// UserNotFound is not set here and so stays false; only IsConfirmationCodeInvalid marks this
    /// failure.
    /// </summary>
    public static readonly CognitoConfirmResetPasswordResult FailedConfirmationCodeInvalid = new()
    {
        IsSuccessful = false,
        IsConfirmationCodeInvalid = true,
        IsTooFrequentReset = false,
    };

    /// <summary>
    /// IsConfirmationCodeInvalid is also false on Successful, Failed and FailedUserNotFound, where
    /// it is left at its default.
    /// </summary>
    public static readonly CognitoConfirmResetPasswordResult TooFrequentPasswordResets = new()
    {
        IsSuccessful = false,
        IsConfirmationCodeInvalid = false,
        IsTooFrequentReset = true,
    };

    private CognitoConfirmResetPasswordResult()
    {
    }

    /// <summary>
    /// False on every instance except Successful.
    /// </summary>
    public bool IsSuccessful { get; init; }

    /// <summary>
    /// This should be avoided to prevent enumeration of e-mail addresses.
    /// </summary>
    public bool UserNotFound { get; set; }

    public bool IsTooFrequentReset { get; set; }

    public bool IsConfirmationCodeInvalid { get; set; }
}
