using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Nmbrs;

/// <summary>
/// Standard implementation of the connection data for Nmbrs.
/// </summary>
public partial class NmbrsNlProvider
{
}
