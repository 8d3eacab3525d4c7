using Draritix.Basics;
using System.Net.Http;
using System.Net.Sockets;

// ReSharper disable RedundantUsingDirective
using System.Runtime.CompilerServices;

namespace Draritix.Data.Providers.Http;

public static partial class HttpWorker
{

}
