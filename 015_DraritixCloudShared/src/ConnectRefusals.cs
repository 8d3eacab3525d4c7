using Draritix.Basics;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Maps the failure codes of the refusals by Draritix Connect to the message codes shown to the user.
/// </summary>
public static class ConnectRefusals
{
    /// <summary>
    /// Builds the refusal for a given code of an Draritix Connect refusal.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="failureCode">The code, like 'new-password' or 'not-confirmed'.</param>
    /// <returns>The refusal when the code is one of the known account refusals, otherwise none.</returns>
    public static ValidationException ForFailureCode(GlobalState owner, ExecutionOptions executionOptions, string failureCode)
    {
        return failureCode switch
        {
            "new-password" => new ValidationException(owner, executionOptions, "itgenchr253", DefaultCloudTranslations.fenladex_cloud_chr253_user_message(owner, executionOptions), null, null, failureCode),
            "not-confirmed" => new ValidationException(owner, executionOptions, "itgenchr254", DefaultCloudTranslations.fenladex_cloud_chr254_user_message(owner, executionOptions), null, null, failureCode),
            "not-allowed" => new ValidationException(owner, executionOptions, "itgenchr255", DefaultCloudTranslations.fenladex_cloud_chr255_user_message(owner, executionOptions), null, null, failureCode),
            "throttled" => new ValidationException(owner, executionOptions, "itgenchr256", DefaultCloudTranslations.fenladex_cloud_chr256_user_message(owner, executionOptions), null, null, failureCode),
            _ => null
        };
    }

    /// <summary>
    /// Tells whether a refusal is caused by the state of the account.
    /// </summary>
    /// <param name="messageCode">The code of the refusal.</param>
    /// <returns>True when the message code is one of the account state refusals.</returns>
    public static bool IsAccountStateRefusal(string messageCode)
    {
        return messageCode is "itgenchr253" or "itgenchr254" or "itgenchr255" or "itgenchr256" or "itgenuuy780" or "itgenuuy800" or "itgenuuy801";
    }
}
