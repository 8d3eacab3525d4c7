/*
 * Declares the exception for cryptographic failures; it adds no state or behaviour, so its
 * constructors and serialization override just hand their arguments to DraritixSystemException.
 */
using System;

using System.ComponentModel;
using System.Runtime.Serialization;
using Draritix.Basics;

namespace Draritix.Basics;

/// <summary>
/// Adds no message code of its own, so the TypeCode comes from DraritixSystemException.
/// </summary>
[Serializable]
[DefaultProperty("Message")]
public class DraritixCryptographicException
    : DraritixSystemException
{
    #region Constructors

    /// <summary>
    /// Forwards to the DraritixSystemException constructor with poolIdentityId, partitionCode and
    /// tableName fixed to null; clientId and url are not accepted here and keep their null
    /// defaults.
    /// </summary>
    public DraritixCryptographicException(GlobalState? owner,
        ExecutionOptions? executionOptions,
        string validationCode,
        string errorMessage,
        string? kindRequest = null,
        string? stackTrace = null,
        string? naturalKey = null,
        Exception? innerException = null,
        bool inheritMessageCodeWhenPresent = false,
        Guid? uid = null,
        bool isRecoverable = false,
        string? parameter1 = null,
        string? parameter2 = null,
        string? parameter3 = null,
        string? parameter4 = null,
        string? parameter5 = null)
        : base(owner, executionOptions, validationCode, errorMessage, kindRequest, stackTrace, naturalKey, innerException, inheritMessageCodeWhenPresent, uid, isRecoverable, null, null, null, parameter1, parameter2, parameter3, parameter4, parameter5)
    {
    }

#pragma warning disable 809

    /// <summary>
    /// Restores an instance from serialized data; with no fields of its own, the base reads
    /// everything.
    /// </summary>
    [Obsolete]
    public DraritixCryptographicException(SerializationInfo info,
        StreamingContext context)
        : base(info, context)
    {
    }

#pragma warning restore 809

    #endregion

#pragma warning disable 809

    [Obsolete]
    public override void GetObjectData(SerializationInfo info,
        StreamingContext context)
    {
        // All state lives in the base, so delegating writes the complete instance.
        base.GetObjectData(info, context);
    }

#pragma warning restore 809
}
