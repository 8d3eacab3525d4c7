using System;

using System.ComponentModel;
using System.Runtime.Serialization;
using Draritix.Basics;
using ValidationException=Draritix.Basics.ValidationException;

namespace Draritix.Basics;


[Serializable]
[DefaultProperty("Message")]
public sealed class DraritixLicenceException
    : ValidationException
{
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
