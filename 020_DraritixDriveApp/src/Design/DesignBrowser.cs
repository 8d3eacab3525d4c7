using System.Web;
using Draritix.Drive.Configuration;

namespace Draritix.Drive.App.Design;

/// <summary>
/// A browser that does what one would: it opens the connect page, which "signs in" and answers by returning to the product as the authoriser would.
/// </summary>
public sealed class DesignBrowser : IBrowser
{
    public void Open(Uri address)
    {
        // What the page at that address is asking back: which adress to return to, and with what state.
        var parameters = HttpUtility.ParseQueryString(address.Query);
        // A missing parameter becomes an empty string rather than null, so the request below is
        // still made.
        string redirect = parameters["redirect_uri"] ?? string.Empty;
        string state = parameters["state"] ?? string.Empty;

        // The request runs in the background, so Open returns at once as a real browser would, and
        // nothing here waits for the product to handle the code.
        _ = Task.Run(async () =>
        {
            using HttpClient client = new();
            await client.GetAsync($"{redirect}?code=design&state={Uri.EscapeDataString(state)}");
        });
    }
}
