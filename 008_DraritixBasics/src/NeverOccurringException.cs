/*
 * Declares the exception for states the code treats as impossible; it adds no state and keeps
 * ValidationException's TypeCode.
 */
using System;

using System.ComponentModel;
using Draritix.Basics;
using ValidationException=Draritix.Basics.ValidationException;

namespace Draritix.Basics;

/// <summary>
/// Serializable and with Message as default property like its siblings, but it declares no
/// serialization constructor.
/// </summary>
[Serializable]
[DefaultProperty("Message")]
public class NeverOccurringException
    : ValidationException
{
    #region Constructors

    /// <summary>
    /// Forwards every argument unchanged and in order to ValidationException, including a nullable
    /// isRecoverable that the system exceptions take as a plain bool; errorMessage defaults to a
    /// generic text, so a caller can pass just owner, options and a message code.
    /// </summary>
    public NeverOccurringException(
        GlobalState? owner,
        ExecutionOptions? executionOptions,
        string messageCode,
        string errorMessage = "An error that should never occur was raised.",
        string? kindRequest = null,
        string? localStackTrace = null,
        string? naturalKey = null,
        Exception? innerException = null,
        bool inheritMessageCodeWhenPresent = false,
        Guid? uid = null,
        bool? isRecoverable = null,
        string? poolIdentityId = null,
        string? url = null,
        Guid? partyUid = null,
        string? partitionCode = null,
        string? tableName = null,
        string? parameter1 = null,
        string? parameter2 = null,
        string? parameter3 = null,
        string? parameter4 = null,
        string? parameter5 = null,
        string? clientId = null)
        : base(
            owner,
            executionOptions,
            messageCode,
            errorMessage,
            kindRequest,
            localStackTrace,
            naturalKey,
            innerException,
            inheritMessageCodeWhenPresent,
            uid,
            isRecoverable,
            poolIdentityId,
            url,
            partyUid,
            partitionCode,
            tableName,
            parameter1,
            parameter2,
            parameter3,
            parameter4,
            parameter5,
            clientId)
    {
    }
    #endregion
}
