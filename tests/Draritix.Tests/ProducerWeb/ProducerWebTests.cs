using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.ProducerWeb;

/// <summary>
/// Producer Web (061) as its README starts it: the site under Mono's ASP.NET hosting (Draritix.Producer.Web.Host) on
/// loopback, its sessions logging on to the PostgreSQL test database of a settings file. Every screen but the log-on
/// page stays behind the log-on, and the SQL page and the list screens behind the log-on's licence and privilege
/// checks as well, so the tests begin there.
/// </summary>
[TestClass]
public class ProducerWebTests
{
    private static Process site;
    private static Uri address;
    private static readonly System.Collections.Concurrent.BlockingCollection<string> siteAnswers = [];

    [ClassInitialize]
    public static void StartSite(TestContext context)
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "projects", "Draritix.Producer.Web", "Web.config")))
        {
            root = Path.GetDirectoryName(root) ?? throw new InvalidOperationException("The site's folder was not found.");
        }

        string folder = Directory.CreateTempSubdirectory("draritix-producer-web").FullName;
        File.WriteAllText(Path.Combine(folder, "settings.json"), """
            {"version": "5", "default": "Local\\draritix_test", "groups": [{"name": "Local", "databases": [{"name": "draritix_test", "dataContainers": [
             {"provider": "PostgreSql", "userLogonCodeMode": 0, "passwordMode": 0, "connectionString": "Host=127.0.0.1;Port=5432;Database=draritix_test;SSL Mode=Disable"}]}]}]}
            """);

        int port = FreePort();
        string siteFolder = Path.Combine(root, "projects", "Draritix.Producer.Web");
        // The site's server with the tests' calls on its licence system (Draritix.Producer.Web.TestHost).
        var start = new ProcessStartInfo("mono") { WorkingDirectory = siteFolder, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (string argument in new[] { Path.Combine(siteFolder, "bin", "Draritix.Producer.Web.TestHost.exe"), siteFolder, "127.0.0.1", port.ToString() })
        {
            start.ArgumentList.Add(argument);
        }

        start.Environment["DRARITIX_CONFIGURATION_DATABASES_FOLDER"] = folder;

        // Mono's web requests take the proxy of http_proxy and trust the certificates of its own store: the stand-in of
        // the Customer Service (https_proxy, its certificate authority in SSL_CERT_DIR) is given to it that way, in a
        // store of this run.
        string proxy = Environment.GetEnvironmentVariable("https_proxy");
        if (!string.IsNullOrEmpty(proxy))
        {
            string store = Directory.CreateTempSubdirectory("draritix-producer-web-mono").FullName;
            start.Environment["http_proxy"] = proxy;
            start.Environment["XDG_CONFIG_HOME"] = store;

            foreach (string certificate in (Environment.GetEnvironmentVariable("SSL_CERT_DIR") ?? string.Empty).Split(':')
                         .Where(d => d.Length > 0 && d != "/etc/ssl/certs" && Directory.Exists(d)).SelectMany(d => Directory.GetFiles(d, "*.pem")))
            {
                var sync = new ProcessStartInfo("cert-sync") { RedirectStandardOutput = true, RedirectStandardError = true };
                sync.ArgumentList.Add("--user");
                sync.ArgumentList.Add(certificate);
                sync.Environment["XDG_CONFIG_HOME"] = store;
                using Process process = Process.Start(sync);
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
        }
        site = Process.Start(start);
        site.OutputDataReceived += (_, line) =>
        {
            if (line.Data?.EndsWith(" done") == true)
            {
                siteAnswers.Add(line.Data);
            }
        };
        site.ErrorDataReceived += (_, _) => { };
        site.BeginOutputReadLine();
        site.BeginErrorReadLine();

        address = new Uri($"http://127.0.0.1:{port}/");
    }

    [ClassCleanup]
    public static void StopSite()
    {
        if (site is { HasExited: false })
        {
            site.Kill();
        }

        site?.Dispose();
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// The test's own call on the site's licence system: "install" installs the product's test licence system
    /// (StubLicence) in the site's application domain, "restore" puts back the one that was in use.
    /// </summary>
    private static void CallSiteLicence(string call)
    {
        site.StandardInput.WriteLine(call);
        Assert.IsTrue(siteAnswers.TryTake(out string answer, TimeSpan.FromMinutes(1)), call);
        Assert.AreEqual(call + " done", answer);
    }

    private static HttpClient NewBrowser() =>
        new(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false, UseProxy = false }) { BaseAddress = address, Timeout = TimeSpan.FromMinutes(10) };

    /// <summary>
    /// The first page of a session, waiting for the site to listen (the first request compiles the views).
    /// </summary>
    private static async Task<string> GetLogOnPage(HttpClient browser)
    {
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                using HttpResponseMessage response = await browser.GetAsync("Account/LogOn");
                string page = await response.Content.ReadAsStringAsync();
                Assert.AreEqual(HttpStatusCode.OK, response.StatusCode, page);
                return page;
            }
            catch (HttpRequestException) when (attempt < 120 && !site.HasExited)
            {
                await Task.Delay(500);
            }
        }
    }

    private static string Token(string page) => Regex.Match(page, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;

    /// <summary>
    /// The log-on page of MVC 5's Razor view: the form posts the user, the password and the anti-forgery token.
    /// </summary>
    [TestMethod]
    public async Task LogOnPageAnswers()
    {
        using HttpClient browser = NewBrowser();
        string page = await GetLogOnPage(browser);

        StringAssert.Contains(page, "<h1>Log on</h1>");
        StringAssert.Contains(page, "name=\"userLogOnCode\"");
        StringAssert.Contains(page, "type=\"password\"");
        Assert.AreNotEqual(string.Empty, Token(page));
    }

    /// <summary>
    /// A wrong password is refused: the log on stops at the provider's licence check (itgenlic545, no licence is
    /// present and none is made), before the database sees the password; the page answers 401 with the log-on form and
    /// the reason, and the session has no user, so the SQL page still sends it to the log-on page.
    /// </summary>
    [TestMethod]
    public async Task WrongPasswordIsRefusedAtTheLicenceCheck()
    {
        using HttpClient browser = NewBrowser();
        string page = await GetLogOnPage(browser);

        using var form = new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["__RequestVerificationToken"] = Token(page),
            ["userLogOnCode"] = "draritix",
            ["password"] = "wrong",
            ["returnUrl"] = string.Empty
        });
        using HttpResponseMessage refused = await browser.PostAsync("Account/LogOn", form);
        string answer = await refused.Content.ReadAsStringAsync();

        Assert.AreEqual(HttpStatusCode.Unauthorized, refused.StatusCode, answer);
        StringAssert.Contains(answer, "itgenlic545");
        StringAssert.Contains(answer, "name=\"userLogOnCode\"");

        using HttpResponseMessage sql = await browser.GetAsync("Sql/Index");
        Assert.AreEqual(HttpStatusCode.Redirect, sql.StatusCode);
        StringAssert.StartsWith(sql.Headers.Location!.OriginalString, "/Account/LogOn");
    }

    /// <summary>
    /// Without a logged-on user the SQL page's JSON query and a list screen of the repository answer no rows: both
    /// send the session to the log-on page (the filter in front of their controllers).
    /// </summary>
    [TestMethod]
    public async Task SqlAndListScreensStayBehindTheLogOn()
    {
        using HttpClient browser = NewBrowser();
        await GetLogOnPage(browser);

        using var query = new FormUrlEncodedContent(new Dictionary<string, string> { ["sqlStatementToExecute"] = "select 1 as one" });
        using HttpResponseMessage json = await browser.PostAsync("Sql/ResultJson", query);
        using HttpResponseMessage list = await browser.GetAsync("Generic/List?application=fenladex&module=users&filter=-&sorting=-&rowsPerPage=10&currentPage=0");

        foreach (HttpResponseMessage response in new[] { json, list })
        {
            Assert.AreEqual(HttpStatusCode.Redirect, response.StatusCode);
            StringAssert.StartsWith(response.Headers.Location!.OriginalString, "/Account/LogOn");
        }
    }

    /// <summary>
    /// Behind the licence checks (the test installs the product's test licence system in the site for its duration) the
    /// log on passes the provider's licence check (itgenlic545) and opens the connection on the test database with the
    /// user and password of the form (the settings file's data container lets the log on set them); reading
    /// the user from the repository's view FENLADEX_USERS_V then stops at the soft licence's select check
    /// (itgenlic306, which no key grants here), so the session has no user: the page answers 401 with "The log on was
    /// refused." and the SQL page still sends the session to the log-on page.
    /// </summary>
    [TestMethod]
    public async Task LogOnBehindTheLicenceCheckFindsNoRepositoryUser()
    {
        CallSiteLicence("install");
        try
        {
            using HttpClient browser = NewBrowser();
            string page = await GetLogOnPage(browser);
            using var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["__RequestVerificationToken"] = Token(page),
                ["userLogOnCode"] = "draritix",
                ["password"] = "draritix",
                ["returnUrl"] = string.Empty
            });
            using HttpResponseMessage refused = await browser.PostAsync("Account/LogOn", form);
            string answer = await refused.Content.ReadAsStringAsync();

            Assert.AreEqual(HttpStatusCode.Unauthorized, refused.StatusCode, answer);
            StringAssert.Contains(answer, "<li>The log on was refused.</li>");

            using HttpResponseMessage sql = await browser.GetAsync("Sql/Index");
            Assert.AreEqual(HttpStatusCode.Redirect, sql.StatusCode);
        }
        finally
        {
            CallSiteLicence("restore");
        }
    }
}
