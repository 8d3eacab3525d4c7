using System.Runtime.CompilerServices;

// ReSharper disable InconsistentNaming
namespace Draritix.Data.Providers.Postman
{
    /// <summary>
    /// A named list type for auth attributes. It adds nothing to BaseList of AuthAttribute.
    /// </summary>
    public class AuthAttributeList : BaseList<AuthAttribute>
    {
    }
}
// ReSharper restore InconsistentNaming
