using System;

namespace Draritix.Basics;

/// <summary>
/// Item from a Managed Files Store.
/// </summary>
public class ManagedFilesStoreItem
{
    /// <summary>
    /// Filename.
    /// </summary>
    private readonly string _fileName;

    /// <summary>
    /// Executed action.
    /// </summary>
    private readonly ManagedFileStoreAction _action;

    /// <summary>
    /// Type.
    /// </summary>
    private readonly ManagedFileTypes _type;

    /// <summary>
    /// Message Code.
    /// </summary>
    private readonly string _messageCode;

    /// <summary>
    /// Pool Identity Id.
    /// </summary>
    private readonly string _poolIdentityId;

    /// <summary>
    /// Lifecycle type.
    /// </summary>
    private readonly ManagedFileLifeCycleTypes _lifeCycleType;

    /// <summary>
    /// Date only allowed to be removed after.
    /// </summary>
    private readonly DateTime? _dateDoNotRemoveBeforeUtc;

    /// <summary>
    /// Creates a new instance of the <c>ManagedFilesStoreItem</c> class.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution Options.</param>
    /// <param name="fileName">Staging file name.</param>
    /// <param name="action">Action.</param>
    /// <param name="type">Type.</param>
    /// <param name="messageCode">Message Code.</param>
    /// <param name="poolIdentityId">Pool Identity Id.</param>
    /// <param name="lifeCycleType">Lifecycle type.</param>
    /// <param name="dateDoNotRemoveBeforeUtc">Date only allowed to be removed after.</param>
    public ManagedFilesStoreItem(
            GlobalState   owner,
            ExecutionOptions executionOptions,
            string        fileName,
            ManagedFileStoreAction   action,
            ManagedFileTypes   type,
            string        messageCode,
            string        poolIdentityId,
            ManagedFileLifeCycleTypes lifeCycleType,
            DateTime?     dateDoNotRemoveBeforeUtc)
    {
        // No argument is validated here: null or empty strings and any enum value, defined or not,
        // are stored as given. All fields are readonly and every property is getter-only, so an
        // instance never changes after this constructor returns.
        _fileName = fileName;
        _action = action;
        _type = type;
        // Message code and pool identity are copied by reference. Strings are immutable, so later
        // changes by the caller cannot alter this item.
        _messageCode = messageCode;
        _poolIdentityId = poolIdentityId;
        _lifeCycleType = lifeCycleType;
        // The date is stored exactly as passed, with no conversion to UTC and no check of its
        // Kind, so callers must already supply a UTC value. Null is kept as null and reaches
        // DateDoNotRemoveBeforeUtc unchanged.
        _dateDoNotRemoveBeforeUtc = dateDoNotRemoveBeforeUtc;
    }

    /// <summary>
    /// Filename.
    /// </summary>
    public string FileName => _fileName;

    /// <summary>
    /// Executed action.
    /// </summary>
    public ManagedFileStoreAction Action => _action;

    /// <summary>
    /// Type.
    /// </summary>
    public ManagedFileTypes Type => _type;

    /// <summary>
    /// Message Code.
    /// </summary>
    public string MessageCode => _messageCode;

    /// <summary>
    /// Pool Identity Id.
    /// </summary>
    public string PoolIdentityId => _poolIdentityId;

    /// <summary>
    /// Lifecycle type.
    /// </summary>
    public ManagedFileLifeCycleTypes LifeCycleType => _lifeCycleType;

    /// <summary>
    /// Date only allowed to be removed after.
    /// </summary>
    public DateTime? DateDoNotRemoveBeforeUtc => _dateDoNotRemoveBeforeUtc;
}
