/*
 * Describes the outcome of a sign-up through five shared instances, one success and four failure
 * kinds. Message and CreatedUtc have public setters. Clone returns a separate object, so those
 * values can be set on the copy and not on the shared instance.
 */
using System;

namespace Draritix.Cloud.Shared.Models;

public class CognitoSignupResult
{
    public static readonly CognitoSignupResult Successful = new()
    {
        IsSuccessful = true,
    };

    public static readonly CognitoSignupResult Failed = new()
    {
        IsSuccessful = false,
    };

    public static readonly CognitoSignupResult UnauthorizedAttribute = new()
    {
        IsSuccessful = false,
        IsUnauthorized = true,
    };

    public static readonly CognitoSignupResult UserAlreadyExists = new()
    {
        IsSuccessful = false,
        IsUserAlreadyExisting = true,
    };

    public static readonly CognitoSignupResult InvalidPassword = new()
    {
        IsSuccessful = false,
        IsInvalidPassword = true,
    };

    private CognitoSignupResult()
    {
    }

    public bool IsSuccessful { get; init; }

    public bool IsUserAlreadyExisting { get; init; }

    public bool IsInvalidPassword { get; init; }

    public bool IsUnauthorized { get; init; }

    public string? Message { get; set; }

    /// <summary>
    /// Copies the four flags and Message. CreatedUtc is not copied, so the clone gets a new time
    /// from its initializer when it is created.
    /// </summary>
    public CognitoSignupResult Clone()
    {
        return new CognitoSignupResult
        {
            Message = Message,
            IsInvalidPassword = IsInvalidPassword,
            IsUserAlreadyExisting = IsUserAlreadyExisting,
            IsSuccessful = IsSuccessful,
            IsUnauthorized = IsUnauthorized,
        };
    }

    /// <summary>
    /// On the static instances this is set once, when the type is initialized; on clones it is the
    /// time Clone ran.
    /// </summary>
    public DateTime CreatedUtc { get; set; } = DateTime.UtcNow;
}
