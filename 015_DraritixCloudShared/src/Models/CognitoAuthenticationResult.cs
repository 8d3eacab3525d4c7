using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Outcome of a log-on attempt. Every failure outcome is a single shared instance, so code must
/// never change one through its settable properties. Only success, need-confirmation,
/// need-new-password and need-reset create new objects.
/// </summary>
public class CognitoAuthenticationResult
{
    public static readonly CognitoAuthenticationResult CredentialsInvalidAuthenticationResult = new()
    {
        IsCredentialsInvalid = true,
    };

    public static readonly CognitoAuthenticationResult SecurityReasonResult = new()
    {
        IsSecurityReason = true,
    };

    public static readonly CognitoAuthenticationResult InternalErrorResult = new()
    {
        IsInternalError = true,
    };

    public static readonly CognitoAuthenticationResult UserDisabledAuthenticationResult = new()
    {
        IsUserDisabled = true,
    };

    public static readonly CognitoAuthenticationResult PasswordAttemptsExceededAuthenticationResult = new()
    {
        PasswordAttemptsExceeded = true,
    };

    public static readonly CognitoAuthenticationResult PasswordHistoryPolicyViolatedAuthenticationResult = new()
    {
        PasswordHistoryPolicyViolation = true,
    };

    /// <summary>
    /// Private, so instances come only from the static fields and factory methods.
    /// </summary>
    private CognitoAuthenticationResult()
    {
    }

    public static CognitoAuthenticationResult ForSuccessfulLogon(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        OpenIdUserInfo openIdUserInfo)
    {
        // The OpenID subject claim becomes the user id, so success results always carry one.
        return new CognitoAuthenticationResult
        {
            IsAuthenticated = true,
            CognitoUserId = openIdUserInfo.sub,

            OpenIdUserInfo = openIdUserInfo,
        };
    }

    public static CognitoAuthenticationResult ForFailedLogon(
        GlobalState owner,
        ExecutionOptions? executionOptions)
    {
        // Returns the shared instance, so callers may compare by reference.
        return CredentialsInvalidAuthenticationResult;
    }

    /// <summary>
    /// User is disabled because of security reasons. These may be violation of terms & conditions,
    /// fraud, abuse of the service or other security reasons.
    /// 
    /// As Cognito does not have a way to distinguish between security and invalid credentials,
    /// the user manager of the infrastructure is being inspected at this stage.
    /// </summary>
    public static CognitoAuthenticationResult ForDisabledUser(
        GlobalState owner,
        ExecutionOptions? executionOptions)
    {
        return UserDisabledAuthenticationResult;
    }

    public static CognitoAuthenticationResult ForSecurityReason(
        GlobalState owner,
        ExecutionOptions? executionOptions)
    {
        return SecurityReasonResult;
    }

    /// <summary>
    /// Internal error occurred during authentication, such as user pool migration failures.
    /// </summary>
    public static CognitoAuthenticationResult ForInternalError(
        GlobalState owner,
        ExecutionOptions? executionOptions)
    {
        return InternalErrorResult;
    }

    /// <summary>
    /// User credentials were not accepted for reasons other than an unknown e-mail address or an incorrect password.
    /// 
    /// After too many incorrect attempts to login, the server does not try the next one to limit processor resources,
    /// but uses a "short-cut" to directly deny them access.
    /// </summary>
    public static CognitoAuthenticationResult ForPasswordAttemptsExceeded(
        GlobalState owner,
        ExecutionOptions? executionOptions)
    {
        return PasswordAttemptsExceededAuthenticationResult;
    }

    /// <summary>
    /// User needs to be confirmed after sign-up.
    /// </summary>
    public static CognitoAuthenticationResult ForNeedConfirmation(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string userName)
    {
        // Here the user id is the user name passed in, not an OpenID subject.
        return new CognitoAuthenticationResult
        {
            ShouldConfirm = true,
            CognitoUserId = userName
        };
    }

    public static CognitoAuthenticationResult ForPasswordHistoryPolicyViolation(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string userName)
    {
        // The user name is ignored. The shared instance carries no user id.
        return PasswordHistoryPolicyViolatedAuthenticationResult;
    }

    /// <summary>
    /// New password is needed.
    /// </summary>
    public static CognitoAuthenticationResult ForNeedNewPassword(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string userName,
        string sessionId)
    {
        // The session id is kept so the caller can continue the new-password step with the
        // identity service.
        return new CognitoAuthenticationResult
        {
            NeedNewPassword = true,
            CognitoUserId = userName,
            SessionId = sessionId
        };
    }

    /// <summary>
    /// Password needs to be reset.
    /// </summary>
    public static CognitoAuthenticationResult ForNeedPasswordReset(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string userName)
    {
        return new CognitoAuthenticationResult
        {
            NeedPasswordReset = true,
            CognitoUserId = userName
        };
    }

    public bool IsAuthenticated { get; init; }

    public bool IsCredentialsInvalid { get; init; }

    public bool IsSecurityReason { get; init; }

    public bool IsInternalError { get; init; }

    public bool IsUserDisabled { get; init; }

    /// <summary>
    /// User credentials were not accepted because they were tried to often in a short period.
    /// </summary>
    public bool PasswordAttemptsExceeded { get; init; }

    public bool PasswordHistoryPolicyViolation { get; init; }

    public bool ShouldConfirm { get; init; }

    /// <summary>
    /// Settable, unlike most flags. Setting it on a shared instance changes it for every caller
    /// that holds that instance.
    /// </summary>
    public bool NeedNewPassword { get; set; }

    public bool NeedPasswordReset { get; set; }

    public string? SessionId { get; set; }

    public string? CognitoUserId { get; init; }

    public OpenIdUserInfo? OpenIdUserInfo { get; init; }

    /// <summary>
    /// Decorates data of an exception with additional information.
    /// 
    /// Supports logging.
    /// </summary>
    public void DecorateException(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        System.Exception ex)
    {
        // Each value is added under its own key with AddOrKeep, so an entry that the exception
        // already holds is kept rather than overwritten.
        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-cloud-register-pool-identity-usage-user-id",
            CognitoUserId);

        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-cloud-register-pool-identity-usage-is-security-reason",
            IsSecurityReason);

        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-cloud-register-pool-identity-usage-is-internal-error",
            IsInternalError);

        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-cloud-register-pool-identity-usage-is-authenticated",
            IsAuthenticated);

        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-cloud-register-pool-identity-usage-is-credentials-invalid",
            IsCredentialsInvalid);

        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-cloud-register-pool-identity-usage-password-attempts-exceeded",
            PasswordAttemptsExceeded);

        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-cloud-register-pool-identity-usage-need-new-password",
            NeedNewPassword);

        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-cloud-register-pool-identity-usage-need-password-reset",
            NeedPasswordReset);

        // This is null when no OpenID info is present, which covers all failure results.
        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-cloud-register-pool-identity-usage-email",
            OpenIdUserInfo?.email);

        // Null or empty session ids are logged as they are. Any real value is masked as "***", so
        // the session id never reaches logs.
        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-cloud-register-pool-identity-usage-session-id",
            string.IsNullOrEmpty(SessionId) ? SessionId : "***");

        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-cloud-register-pool-identity-usage-should-confirm",
            ShouldConfirm);
    }
}
