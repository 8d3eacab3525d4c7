// The tests' server of Producer Web (mono Draritix.Producer.Web.TestHost.exe <site folder> <address> <port>, from the
// site's bin/): Draritix.Producer.Web.Host's program, whose site request handler also takes a test's own calls on
// standard input: "install" installs the product's test licence system in the site's application domain, "restore"
// puts back the licence system that was in use; each answers its name and "done" on standard output.
using Draritix.Basics;
using Draritix.Producer.Web.Host;
using Draritix.Tests.Sql;

namespace Draritix.Producer.Web.TestHost
{
    public static class TestProgram
    {
        public static int Main(string[] args)
        {
            Program.SiteRequestHandlerType = typeof(LicensingSiteRequestHandler);
            new Thread(() =>
            {
                for (string line; (line = Console.ReadLine()) != null;)
                {
                    var site = (LicensingSiteRequestHandler)Program.Site;
                    if (line == "install")
                    {
                        site.Install();
                    }
                    else if (line == "restore")
                    {
                        site.Restore();
                    }

                    Console.WriteLine(line + " done");
                }
            }) { IsBackground = true }.Start();

            return Program.Main(args);
        }
    }

    /// <summary>
    /// The site's request handler, in the site's application domain, with the tests' calls on its licence system.
    /// </summary>
    public class LicensingSiteRequestHandler : SiteRequestHandler
    {
        private static readonly GlobalState owner = GlobalState.ForMethod(nameof(LicensingSiteRequestHandler));
        private StubLicence licence;

        public void Install() => licence = StubLicence.Install(owner, null);

        public void Restore()
        {
            licence?.Dispose();
            licence = null;
        }
    }
}
