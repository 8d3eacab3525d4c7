/*
 * Declares the exception for SQL failures, derived directly from ValidationException, with its own
 * TypeCode and a settable LikelyUserErrorCaused flag.
 */
using System;

using System.ComponentModel;
using System.Runtime.Serialization;
using ValidationException=Draritix.Basics.ValidationException;

namespace Draritix.Basics;

[Serializable]
[DefaultProperty("Message")]
public class DraritixSqlException
    : ValidationException
{
    /// <summary>
    /// Whether the error was most likely caused by the user (set by the provider that raises it), rather than by the
    /// program or the service.
    /// </summary>
    public bool LikelyUserErrorCaused { get; set; }

    #region Constructors

    /// <summary>
    /// Forwards in the base's order, fixing url and partyUid to null; the flag is not set here and
    /// stays false until a caller assigns it.
    /// </summary>
    public DraritixSqlException(GlobalState? owner,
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
        string? clientId = null)
        : base(owner, executionOptions, validationCode, errorMessage, kindRequest, stackTrace, naturalKey, innerException, inheritMessageCodeWhenPresent, uid, isRecoverable, poolIdentityId, null, null, partitionCode, tableName, parameter1, parameter2, parameter3, parameter4, parameter5, clientId)
    {
    }

#pragma warning disable 809

    /// <summary>
    /// Reads back only what the base stored.
    /// </summary>
    [Obsolete]
    public DraritixSqlException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

#pragma warning restore 809

    #endregion

#pragma warning disable 809

    [Obsolete]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Only the base state is written; this override adds nothing for LikelyUserErrorCaused.
        base.GetObjectData(info, context);
    }

#pragma warning restore 809

    #region Properties

    /// <summary>
    /// IgnoreDataMember keeps this computed code out of data-contract output; the fixed value tells
    /// this type apart from its siblings, such as the licence and system exceptions.
    /// </summary>
    [IgnoreDataMember]
    public override string TypeCode
    {
        get { return "itgenete027"; }
    }

    #endregion
}
