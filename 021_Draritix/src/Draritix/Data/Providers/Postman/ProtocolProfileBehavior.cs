using System.Runtime.CompilerServices;

// ReSharper disable InconsistentNaming
namespace Draritix.Data.Providers.Postman
{
    /// <summary>
    /// It declares no properties of its own, so its whole shape comes from Base.
    /// </summary>
    public class ProtocolProfileBehavior : Base
    {
    }
}
// ReSharper restore InconsistentNaming
