// Stand-in for the maker's sign-in services of Draritix Drive: Draritix Connect (the OpenID issuer the app signs in
// with) and the Credentials Server (the databases of an account). Sign-in services are not rebuilt: this loopback
// server answers every request with 403 and an OAuth error, so a sign-in and every call for an account is refused.
// The app's settings (ConnectIssuer, CredentialsServer in settings.json) name its address; the first argument gives
// it, else http://127.0.0.1:5091/.
using System.Net;
using System.Text;

string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5091/";
using var listener = new HttpListener();
listener.Prefixes.Add(prefix.EndsWith('/') ? prefix : prefix + "/");
listener.Start();
Console.WriteLine($"The sign-in services of Draritix Drive refuse every request at {prefix}");

byte[] refusal = Encoding.UTF8.GetBytes("""{"error":"access_denied","error_description":"The sign-in services of Draritix are not reachable from here; this stand-in refuses every request."}""");

while (true)
{
    HttpListenerContext context = await listener.GetContextAsync();
    Console.WriteLine($"Refused {context.Request.HttpMethod} {context.Request.Url?.PathAndQuery}");
    context.Response.StatusCode = (int)HttpStatusCode.Forbidden;
    context.Response.ContentType = "application/json";
    await context.Response.OutputStream.WriteAsync(refusal);
    context.Response.Close();
}
