// Entry point of the Draritix UniversalSQL Server: builds the web host with 025's Startup
// (ConfigureServices, Configure, which starts the TDS listener) and runs it.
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
