/*
 * Declares the base exception for system-level failures; it forwards its arguments to
 * ValidationException and fixes a TypeCode that subclasses such as the cryptographic and known-bug
 * exceptions inherit.
 */
using System;

using System.ComponentModel;
using System.Runtime.Serialization;
using ValidationException=Draritix.Basics.ValidationException;

namespace Draritix.Basics;

/// <summary>
/// Base for system-level failures. Subclasses can replace its TypeCode, as DraritixSqlException
/// does.
/// </summary>
[Serializable]
[DefaultProperty("Message")]
public class DraritixSystemException
    : ValidationException
{
    #region Constructors

    /// <summary>
    /// Passes url into the base's url slot and fixes partyUid to null; every other argument keeps
    /// its position, so reordering parameters here changes what the base receives.
    /// </summary>
    [Localizable(false)]
    public DraritixSystemException(GlobalState? owner,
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
        string? poolIdentityId = null,
        string? partitionCode = null,
        string? tableName = null,
        string? parameter1 = null,
        string? parameter2 = null,
        string? parameter3 = null,
        string? parameter4 = null,
        string? parameter5 = null,
        string? clientId = null,
        string? url = null)
        : base(owner, executionOptions, validationCode, errorMessage, kindRequest, stackTrace, naturalKey, innerException, inheritMessageCodeWhenPresent, uid, isRecoverable,  poolIdentityId, url, null, partitionCode, tableName, parameter1, parameter2, parameter3, parameter4, parameter5, clientId)
    {
    }

#pragma warning disable 809

    /// <summary>
    /// No fields of its own, so the base restores the whole instance.
    /// </summary>
    [Obsolete]
    public DraritixSystemException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

#pragma warning restore 809

    #endregion

#pragma warning disable 809

    [Obsolete]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Writes only the base state, which is all this type holds.
        base.GetObjectData(info, context);
    }

#pragma warning restore 809

    #region Properties

    /// <summary>
    /// Computed on each read and excluded from data-contract serialization, so it never travels
    /// with the data and always reflects this type.
    /// </summary>
    [IgnoreDataMember]
    public override string TypeCode
    {
        get { return "itgenete028"; }
    }

    #endregion
}
