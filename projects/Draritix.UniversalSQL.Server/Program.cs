// Entry point of the Draritix UniversalSQL Server: builds the web host with 025's Startup
// (ConfigureServices, Configure, which starts the TDS listener) and runs it.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Draritix.Tests")] // the server's tests reach its internal rewrite rules

namespace Draritix.UniversalSQL.Server;

public static class Program
{
    public static void Main(string[] args)
    {
        Microsoft.AspNetCore.WebHost.CreateDefaultBuilder(args)
            .UseStartup<Startup>()
            .Build()
            .Run();
    }
}
