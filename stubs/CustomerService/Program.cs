// Stand-in for the maker's Customer Service and licence server, which cannot be had from here. The code calls them
// over HTTPS by their names (CustomerServiceClientUtility, DraritixLicenceSystem) through its own HTTP handler, which
// honours https_proxy and the trust store that SSL_CERT_DIR names. This program is that proxy, on loopback: it makes
// its own certificate authority and a certificate for the names in its settings at its start, answers CONNECT for
// those names alone, and serves the calls of the code inside the tunnel (Endpoints.cs). start.sh starts it and prints
// the three variables for the runs of the programs and the tests.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using Microsoft.AspNetCore.Connections;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace Draritix.Stubs.CustomerService;

public static class Program
{
    public static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });

        var names = builder.Configuration.GetSection("Names").Get<string[]>() ?? [];
        var folder = builder.Configuration["Folder"];

        if (string.IsNullOrEmpty(folder))
        {
            folder = Directory.CreateTempSubdirectory("customer-service-").FullName;
        }

        Directory.CreateDirectory(Path.Combine(folder, "ca"));

        var certificate = MakeCertificates(names, Path.Combine(folder, "ca", "ca.pem"));

        builder.WebHost.ConfigureKestrel(kestrel =>
            kestrel.Listen(IPAddress.Loopback, builder.Configuration.GetValue<int>("Port"), listen =>
            {
                listen.Use(next => connection => OpenTunnel(connection, names, next));
                listen.UseHttps(certificate);
            }));

        builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);

        var app = builder.Build();

        Endpoints.Map(app, folder, app.Configuration.GetSection("BlockedAddresses").Get<string[]>() ?? []);

        app.Lifetime.ApplicationStarted.Register(() =>
        {
            // The port is written last: start.sh waits for it, and the certificate authority is in place by then.
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
            File.WriteAllText(Path.Combine(folder, "port.tmp"), new Uri(address).Port.ToString());
            File.Move(Path.Combine(folder, "port.tmp"), Path.Combine(folder, "port"), true);
        });

        app.Run();
    }

    /// <summary>
    /// Reads the proxy request that opens a connection: a CONNECT for one of the names is answered with 200 and the
    /// connection goes on into TLS and HTTP; anything else is refused and closed.
    /// </summary>
    private static async Task OpenTunnel(ConnectionContext connection, string[] names, ConnectionDelegate next)
    {
        var input = connection.Transport.Input;
        string? head = null;

        while (head == null)
        {
            var result = await input.ReadAsync();
            var buffer = result.Buffer;
            var text = Encoding.ASCII.GetString(buffer.Slice(0, Math.Min(buffer.Length, 8192)));
            var end = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);

            if (end >= 0)
            {
                head = text[..end];
                input.AdvanceTo(buffer.GetPosition(end + 4));
            }
            else if (result.IsCompleted || buffer.Length >= 8192)
            {
                return;
            }
            else
            {
                input.AdvanceTo(buffer.Start, buffer.End);
            }
        }

        // CONNECT customerservice.vendor.example:443 HTTP/1.1
        var requestLine = head.Split("\r\n")[0].Split(' ');
        var target = requestLine.Length == 3 && requestLine[0] == "CONNECT" ? requestLine[1] : "";
        var host = target.Contains(':') ? target[..target.LastIndexOf(':')] : target;
        var allowed = names.Contains(host, StringComparer.OrdinalIgnoreCase);

        await connection.Transport.Output.WriteAsync(Encoding.ASCII.GetBytes(
            allowed ? "HTTP/1.1 200 Connection established\r\n\r\n" : "HTTP/1.1 403 Forbidden\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));

        if (allowed)
        {
            await next(connection);
        }
        else
        {
            Console.WriteLine($"Refused: {requestLine[0]} {target}");
        }
    }

    /// <summary>
    /// Makes a certificate authority (its certificate written to caFile for SSL_CERT_DIR) and a server certificate that
    /// it signs for the names; the private keys stay in this process.
    /// </summary>
    private static X509Certificate2 MakeCertificates(string[] names, string caFile)
    {
        var now = DateTimeOffset.UtcNow;

        using var caKey = RSA.Create(2048);
        var caRequest = new CertificateRequest("CN=Customer Service stand-in CA", caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        caRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
        caRequest.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(caRequest.PublicKey, false));
        using var ca = caRequest.CreateSelfSigned(now.AddDays(-1), now.AddYears(1));

        using var serverKey = RSA.Create(2048);
        var serverRequest = new CertificateRequest($"CN={names[0]}", serverKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var alternativeNames = new SubjectAlternativeNameBuilder();

        foreach (var name in names)
        {
            alternativeNames.AddDnsName(name);
        }

        serverRequest.CertificateExtensions.Add(alternativeNames.Build());
        serverRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
        serverRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, true));
        serverRequest.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension([new Oid("1.3.6.1.5.5.7.3.1")], false));
        serverRequest.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromCertificate(ca, true, false));

        using var server = serverRequest.Create(ca, now.AddDays(-1), now.AddDays(90), RandomNumberGenerator.GetBytes(16));

        File.WriteAllText(caFile, ca.ExportCertificatePem());

        using var serverWithKey = server.CopyWithPrivateKey(serverKey);

        return X509CertificateLoader.LoadPkcs12(serverWithKey.Export(X509ContentType.Pkcs12), null);
    }
}
