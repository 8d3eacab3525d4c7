using System.Text.Encodings.Web;
using System.Text.Json;

namespace Draritix.Web.Core.Site;

/// <summary>
/// The script loading the Matomo Tag Manager container.
/// </summary>
public static class TagManagerMarkup
{
    /// <summary>
    /// Rendered as a string rather than a razor block, so it can also be inserted into pages served as files.
    ///
    /// <para>The container is chosen client-side: when the identifying cookie is present with a user id or e-mail, the container for identified
    /// users is loaded, otherwise the one for anonymous visitors.</para>
    /// </summary>
    public static string Render(
        TagManagerSettings settings
    )
    {
        // Unconfigured sites get no script at all rather than one loading an unknown container.
        if (!settings.IsConfigured)
        {
            return string.Empty;
        }

        // Each value is emitted as a JSON string literal with the JavaScript encoder, so quotes,
        // angle brackets and similar characters in configuration cannot end the string or the
        // script element.
        var options = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.Default
        };

        var cookieName = JsonSerializer.Serialize(
            string.IsNullOrWhiteSpace(settings.IwidCookieName)
                ? TagManagerSettings.IWID_COOKIE_NAME_DEFAULT
                : settings.IwidCookieName,
            options
        );

        var containerWithoutIwid = JsonSerializer.Serialize(
            settings.ContainerIdWithoutIwid,
            options
        );

        // Without a container for identified users both branches load the same container.
        var containerWithIwid = JsonSerializer.Serialize(
            string.IsNullOrWhiteSpace(settings.ContainerIdWithIwid)
                ? settings.ContainerIdWithoutIwid
                : settings.ContainerIdWithIwid,
            options
        );

        // A trailing slash is removed because the script appends a path starting with '/'.
        var serverUrl = JsonSerializer.Serialize(
            settings.MatomoServerUrl!.TrimEnd('/'),
            options
        );

        // The cookie must hold URL-encoded JSON with an id of 36 characters or an e-mail; an
        // absent or malformed cookie falls through the empty catch to the anonymous container.
        return
            "<script>" +
            $"window.draritixIwidCookieName={cookieName};" +
            "var _mtm=window._mtm=window._mtm||[];" +
            "_mtm.push({'mtm.startTime':(new Date().getTime()),'event':'mtm.Start'});" +
            "(function(){" +
            $"var container={containerWithoutIwid};" +
            "try{" +
            "var prefix=(window.draritixIwidCookieName||'Draritix.Iwid')+'=';" +
            "var row=document.cookie.split('; ').find(function(c){return c.indexOf(prefix)===0;});" +
            "var payload=row?JSON.parse(decodeURIComponent(row.substring(prefix.length))):null;" +
            "if(payload&&((payload.id&&payload.id.length===36)||payload.em)){" +
            $"container={containerWithIwid};" +
            "}" +
            "}catch(e){}" +
            "var d=document,g=d.createElement('script'),s=d.getElementsByTagName('script')[0];" +
            "g.async=true;" +
            $"g.src={serverUrl}+'/js/container_'+container+'.js';" +
            "s.parentNode.insertBefore(g,s);" +
            "})();" +
            "</script>";
    }
}
