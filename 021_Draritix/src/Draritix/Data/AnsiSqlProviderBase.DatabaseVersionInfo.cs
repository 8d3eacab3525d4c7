/*
 * A private value type nested in the provider base that pairs an integer position with a version
 * number string; LayoutKind.Auto lets the runtime choose its field order.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Draritix.Basics;
namespace Draritix.Data;

public abstract partial class AnsiSqlProviderBase :
    GenericConnectionDataProvider,
    IDdlProvider,
    IDmlProvider,
    IDdlLockProvider,
    IDdlStreamingProvider,
    ISlowStatementProbes
{
    [StructLayout(LayoutKind.Auto)]
    private struct DatabaseVersionInfo
    {
        public int position;
        public string databaseVersionNumber;
    }
}
