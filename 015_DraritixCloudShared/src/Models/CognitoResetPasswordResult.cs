/*
 * Lists the possible outcomes of starting a password reset as seven shared instances, told apart
 * by their flags. The private constructor and the lack of factory methods mean these seven fields
 * are the only instances. IsUserFound is true on all of them except NotFound.
 */
namespace Draritix.Cloud.Shared.Models;

public class CognitoResetPasswordResult
{
    /// <summary>
    /// The only instance with IsSuccessful set to true.
    /// </summary>
    public static readonly CognitoResetPasswordResult Successful = new()
    {
        IsSuccessful = true,
        IsUserFound = true,
        NeedsConfirmation = false,
        IsUserDisabled = false,
        IsPreviousPasswordResetExpired = false,
    };

    public static readonly CognitoResetPasswordResult Failed = new()
    {
        IsSuccessful = false,
        IsUserFound = true,
        NeedsConfirmation = false,
        IsUserDisabled = false,
        IsPreviousPasswordResetExpired = false,
    };

    public static readonly CognitoResetPasswordResult UserDisabled = new()
    {
        IsSuccessful = false,
        IsUserFound = true,
        NeedsConfirmation = false,
        IsUserDisabled = true,
        IsPreviousPasswordResetExpired = false,
    };

    public static readonly CognitoResetPasswordResult PreviousPasswordResetExpired = new()
    {
        IsSuccessful = false,
        IsUserFound = true,
        NeedsConfirmation = false,
        IsUserDisabled = false,
        IsPreviousPasswordResetExpired = true,
    };

    /// <summary>
    /// This should be avoided to prevent enumeration of e-mail addresses.
    /// </summary>
    public static readonly CognitoResetPasswordResult NotFound = new()
    {
        IsSuccessful = false,
        IsUserFound = false,
        NeedsConfirmation = false,
        IsUserDisabled = false,
        IsPreviousPasswordResetExpired = false,
    };

    /// <summary>
    /// Sets NeedsConfirmation. NeedsVerification is left false, as it is on every instance except
    /// NotVerified.
    /// </summary>
    public static readonly CognitoResetPasswordResult NotConfirmed = new()
    {
        IsSuccessful = false,
        IsUserFound = true,
        NeedsConfirmation = true,
        IsUserDisabled = false,
        IsPreviousPasswordResetExpired = false,
    };

    /// <summary>
    /// NeedsConfirmation is not set here and stays false, so NotConfirmed and NotVerified are told
    /// apart only by which of the two flags is true.
    /// </summary>
    public static readonly CognitoResetPasswordResult NotVerified = new()
    {
        IsSuccessful = false,
        IsUserFound = true,
        NeedsVerification = true,
        IsUserDisabled = false,
        IsPreviousPasswordResetExpired = false,
    };

    private CognitoResetPasswordResult()
    {
    }

    public bool IsSuccessful { get; init; }

    /// <summary>
    /// This should be avoided to prevent enumeration of e-mail addresses.
    /// </summary>
    public bool IsUserFound { get; init; }

    public bool NeedsConfirmation { get; init; }

    /// <summary>
    /// True only on NotVerified.
    /// </summary>
    public bool NeedsVerification { get; init; }

    public bool IsUserDisabled { get; init; }

    public bool IsPreviousPasswordResetExpired { get; init; }
}
