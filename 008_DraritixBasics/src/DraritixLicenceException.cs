using System;

using System.ComponentModel;
using System.Runtime.Serialization;
using Draritix.Basics;
using ValidationException=Draritix.Basics.ValidationException;

namespace Draritix.Basics;


[Serializable]
[DefaultProperty("Message")]
public class DraritixLicenceException
    : ValidationException
{
    #region Constructors

    /// <summary>
    /// A licence failure with a message, a hint on how to resolve it, an optional inner exception
    /// and a natural key such as the licence id or the file the key came from.
    /// </summary>
    public DraritixLicenceException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string messageCode,
        string errorMessage,
        string hint = null,
        string localStackTrace = null,
        Exception innerException = null,
        string naturalKey = null,
        string partitionCode = null,
        Guid? uid = null)
        : base(owner, executionOptions, messageCode, errorMessage, hint, localStackTrace, naturalKey, innerException, partitionCode: partitionCode, uid: uid)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Excluded from data-contract serialization because the value is fixed by the type.
    /// </summary>
    [IgnoreDataMember]
    public override string TypeCode
    {
        // This class declares no constructors of its own, so only a parameterless base
        // constructor, if there is one, can create it.
        get { return "itgenete026"; }
    }

    #endregion
}
