/*
 * Holds a sealed exception for known defects and ThrowForDeveloper, which raises it only if an
 * optional start moment has passed, the condition holds, the licence contract code equals one
 * fixed value and the current logon matches; otherwise it just returns.
 */
using System;

using System.ComponentModel;
using System.Runtime.Serialization;
using Draritix.Basics;
using ValidationException=Draritix.Basics.ValidationException;

namespace Draritix.Basics;

[Serializable]
[DefaultProperty("Message")]
public sealed class DraritixKnownBugException
    : DraritixSystemException
{
    public static string DeveloperPho = "dv1";
    public static string DeveloperJha = "dv2";
    public static string DeveloperGle3 = "dv3";
    public static readonly DateTime Date20180101Utc = new DateTime(2018, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    #region Constructors
    public DraritixKnownBugException(GlobalState? owner,
                                      ExecutionOptions? executionOptions,
        string validationCode,
        string errorMessage,
        string? kindRequest = null,
        string? stackTrace = null,
        string? naturalKey = null,
        Exception? innerException = null)
        : base(owner, executionOptions, validationCode, errorMessage, kindRequest, stackTrace, naturalKey, innerException)
    {
    }

#pragma warning disable 809

    [Obsolete]
    public DraritixKnownBugException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

#pragma warning restore 809

    #endregion

#pragma warning disable 809

    [Obsolete]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
    }

    #pragma warning restore 809

    public static void ThrowForDeveloper(GlobalState? owner,
        ExecutionOptions? executionOptions,
        string userName,
        bool condition,
        string validationCode,
        string errorMessage,
        DateTime? appliesAfterUtc = null)
    {
        // A start moment not yet passed ends the check, so the guard arms only once UtcNow is
        // strictly later; with no value it is armed at once.
        if (appliesAfterUtc.HasValue
            && !(DateTime.UtcNow > appliesAfterUtc))
        {
            return;
        }

        if (condition)
        {
            // Missing licence info yields null here, which never equals the literal, so nothing is
            // thrown.
            if (LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode == "L140756761"
                )

            {
                string currentUser = DeviceInfoUtility.UserLogonCodeWithDomain;

                // An empty userName matches every user; otherwise the logon with domain must equal
                // it, or DeveloperPho pairs with the one fixed logon.
                if (string.IsNullOrEmpty(userName)
                    || currentUser == userName
                    || (userName == DeveloperPho && currentUser == "ws001\\developer"))
                {
                    // Only the code and message are passed on.
                    throw new DraritixKnownBugException(owner, executionOptions, validationCode, errorMessage);
                }
            }
        }
    }
}
