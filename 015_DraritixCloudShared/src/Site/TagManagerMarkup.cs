using System;
using System.Text.Json;

namespace Draritix.Cloud.Shared.Site;

/// <summary>
/// Renders the inline Matomo Tag Manager script.
/// The container with visitor identification is used when the visitor identification cookie holds an id of
/// 36 characters or an email; otherwise the container without visitor identification is used.
/// </summary>
public static class TagManagerMarkup
{
    /// <summary>
    /// Renders the script; returns an empty string when the settings are not configured.
    /// </summary>
    public static string Render(TagManagerSettings settings)
    {
        // The caller gets no markup at all unless both the server address and the container
        // without visitor identification are set.
        if (!settings.IsConfigured)
        {
            return string.Empty;
        }

        // JavaScriptEncoder.Default escapes characters such as <, > and &, so a configured value
        // cannot close the script element. Each Serialize call yields a quoted JavaScript string
        // literal.
        var jsonEncoderSettings = new JsonSerializerOptions
        {
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.Default
        };

        string encodedIwidCookieName = JsonSerializer.Serialize(
            string.IsNullOrWhiteSpace(settings.IwidCookieName) ? TagManagerSettings.IWID_COOKIE_NAME_DEFAULT : settings.IwidCookieName,
            jsonEncoderSettings);

        string encodedContainerIdWithoutIwid = JsonSerializer.Serialize(settings.ContainerIdWithoutIwid, jsonEncoderSettings);

        // With no second container configured, identified visitors get the container without
        // identification, so the script always has a valid id.
        string encodedContainerIdWithIwid = JsonSerializer.Serialize(
            string.IsNullOrWhiteSpace(settings.ContainerIdWithIwid) ? settings.ContainerIdWithoutIwid : settings.ContainerIdWithIwid,
            jsonEncoderSettings);

        string encodedMatomoServerUrl = JsonSerializer.Serialize(settings.MatomoServerUrl.TrimEnd('/'), jsonEncoderSettings);

        // The cookie name is assigned before the function reads it, and the container starts as
        // the one without identification. The try/catch means an unreadable or malformed cookie
        // still loads that default container. The id counts only at exactly 36 characters; an
        // email in em counts at any length.
        string script =
            "<script>" +
            $"window.draritixIwidCookieName={encodedIwidCookieName};" +
            "var _mtm=window._mtm=window._mtm||[];" +
            "_mtm.push({'mtm.startTime':(new Date().getTime()),'event':'mtm.Start'});" +
            "(function(){" +
            $"var container={encodedContainerIdWithoutIwid};" +
            "try{" +
            "var prefix=(window.draritixIwidCookieName||'Draritix.Iwid')+'=';" +
            "var row=document.cookie.split('; ').find(function(c){return c.indexOf(prefix)===0;});" +
            "var payload=row?JSON.parse(decodeURIComponent(row.substring(prefix.length))):null;" +
            "if(payload&&((payload.id&&payload.id.length===36)||payload.em)){" +
            $"container={encodedContainerIdWithIwid};" +
            "}" +
            "}catch(e){}" +
            "var d=document,g=d.createElement('script'),s=d.getElementsByTagName('script')[0];" +
            "g.async=true;" +
            $"g.src={encodedMatomoServerUrl}+'/js/container_'+container+'.js';" +
            "s.parentNode.insertBefore(g,s);" +
            "})();" +
            "</script>";

        return script;
    }
}
