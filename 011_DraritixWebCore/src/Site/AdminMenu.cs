using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Draritix.Web.Core.Site;

// The menu of the admin site: its entries, a badge on the pages specific to one product, and a search over the headings of the pages.
public static class AdminMenu
{
    /// <summary>
    /// The script looks this list up by the same id written literally, so a change here has to be
    /// made in Script as well.
    /// </summary>
    public const string LIST_ID = "admin-menu-list";
    /// <summary>
    /// The search field's id is also written literally in Script and in the label's for attribute.
    /// </summary>
    public const string SEARCH_ID = "admin-menu-q";

    public static readonly SiteText
        SpecificToPar1 = new SiteText("fenladex_web_adm_menu_specific_to_par1");

    // A standard page shared by all admin sites carries no product badge.
    public static bool IsSharedPage(string page) => AdminSite.LeadingPages.Contains(page) || AdminSite.TrailingPages.Contains(page);

    // The lower-cased headings of each page, per language and address, as far as the pages registered them.
    static readonly ConcurrentDictionary<string, string[]> headings = new(StringComparer.Ordinal);

    /// <summary>
    /// The backreference closes an h2 only with h2 and an h3 only with h3, and Singleline lets a
    /// heading run over several lines; a heading nested in another one is not matched separately.
    /// </summary>
    static readonly Regex headingPattern = new(@"<h([23])\b[^>]*>(.*?)</h\1>", RegexOptions.Singleline | RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase);
    /// <summary>
    /// A bubble is removed before the other tags go, because its inner text would otherwise stay
    /// behind as words of the heading.
    /// </summary>
    static readonly Regex bubblePattern = new(@"<span class=""qh""[^>]*><span[^>]*>[^<]*</span></span>", RegexOptions.CultureInvariant | RegexOptions.Compiled);
    static readonly Regex tagPattern = new(@"<[^>]*>", RegexOptions.CultureInvariant | RegexOptions.Compiled);
    static readonly Regex spacePattern = new(@"\s+", RegexOptions.CultureInvariant | RegexOptions.Compiled);

    /// <summary>
    /// The language is part of the key, so a page registered in one language never gives its
    /// headings to the menu in another.
    /// </summary>
    static string KeyOf(string href) => SiteLanguage.Current + "|" + href;

    // One page announces its headings as it is handed out, so that they are known without reading the page a second time.
    public static void Register(string href, string body)
    {
        // A null body is ignored while a null address throws, since the address is the key.
        ArgumentNullException.ThrowIfNull(href);

        // Once the cap is reached, only pages already known may update their headings, so the
        // dictionary stops growing at MAX_REGISTERED_PAGES entries per process.
        if (body is null
         || (headings.Count >= MAX_REGISTERED_PAGES && !headings.ContainsKey(KeyOf(href))))
            return;

        // A second registration of the same page replaces its headings rather than adding to them.
        headings[KeyOf(href)] = HeadingsIn(body);
    }

    // The h2 and h3 headings of a page as plain lower-case text, without their help bubbles: a bubble must not bring the page in or keep it out of the search.
    public static string[] HeadingsIn(string body)
    {
        ArgumentNullException.ThrowIfNull(body);

        var found = new List<string>();

        foreach (Match h in headingPattern.Matches(body))
        {
            // Tags become a space rather than nothing, so "a<b>b</b>" reads as "a b"; entities are
            // decoded after that, so an encoded "&lt;" stays text and is not taken for a tag.
            var text = spacePattern.Replace(
                WebUtility.HtmlDecode(
                    tagPattern.Replace(bubblePattern.Replace(h.Groups[2].Value, string.Empty), " ")),
                " ")
               .Trim()
               .ToLowerInvariant();

            // Empty headings and duplicates are dropped while the first order is kept, which is
            // the same as what the script collects in the browser.
            if (text.Length > 0 && !found.Contains(text))
                found.Add(text);
        }

        return found.ToArray();
    }

    // The headings of a page as far as it registered them, otherwise null.
    public static IReadOnlyList<string>? HeadingsOf(string href)
        => href is not null && headings.TryGetValue(KeyOf(href), out var found) ? found : null;

    // The field in front of the list of the menu: the shown entries shrink to those whose headings contain the searched text, the pages not yet known are read in the background.
    public static string SearchBox()
    {
        var html = HtmlEncoder.Default;
        var site = SiteLanguage.Current;

        // Every text from the language tables is HTML-encoded; the ids are constants and are
        // inserted as they are.
        return @"<div class=""msearch"" role=""search""><label class=""mvh"" for=""" + SEARCH_ID + @""">" + html.Encode(SearchLabel.In(site)) + @"</label>"
             + @"<input type=""search"" id=""" + SEARCH_ID + @""" autocomplete=""off"" spellcheck=""false"" aria-controls=""" + LIST_ID + @""" placeholder=""" + html.Encode(SearchPlaceholder.In(site)) + @""">"
             + @"<p class=""mnone"" id=""admin-menu-none"" role=""status"" data-none=""" + html.Encode(NoMatch.In(site)) + @"""></p></div>"
             + Script;
    }

    public static readonly SiteText
        SearchLabel = new("fenladex_web_adm_menu_search");

    public static readonly SiteText
        SearchPlaceholder = new("fenladex_web_adm_menu_search_placeholder");

    public static readonly SiteText
        NoMatch = new("fenladex_web_adm_menu_search_none");

    // The badge colour follows the colour scheme; the search box and its messages live in the menu of the shell.
    public const string Css
        = ":root{--menu-badge:#a85400}"
        + "@media(prefers-color-scheme:dark){:root{--menu-badge:#f5a623}}"
        // Entries that do not match a searched text are not shown.
        + ".shell>nav a[hidden]{display:none}"
        // The glyph carries its own weight - stroke only, not the page icons' fill.
        + ".shell>nav .mi{position:relative;flex:none;display:inline-flex;width:18px;height:18px}"
        + ".shell>nav .mi-i{width:18px;height:18px;fill:none;stroke:currentColor;stroke-width:2;stroke-linecap:round;stroke-linejoin:round}"
        + ".shell>nav .mi .pb{position:absolute;top:-4px;inset-inline-end:-5px;width:9px;height:9px;fill:var(--menu-badge);stroke:var(--menu);stroke-width:2}"
        + ".shell>nav .mvh{position:absolute;width:1px;height:1px;padding:0;margin:-1px;overflow:hidden;clip:rect(0,0,0,0);white-space:nowrap;border:0}"
        + ".shell>nav .msearch{padding:4px 12px 8px}"
        + ".shell>nav .msearch input{box-sizing:border-box;width:100%;min-height:32px;font:inherit;font-size:.9rem;color:var(--field-ink);background:var(--field);border:1px solid var(--box);border-radius:3px;padding:4px 8px}"
        + ".shell>nav .msearch input::placeholder{color:#5b6168;opacity:1}"
        + ".shell>nav .msearch input:focus-visible{outline:2px solid var(--focus);outline-offset:1px}"
        + ".shell>nav .mnone{margin:6px 0 0;font-size:.85rem;line-height:1.35;color:var(--menu-ink)}"
        + ".shell>nav .mnone:empty{display:none}";

    // One link of the menu, with a badge and a hidden note when the page is specific to a product, and the known headings of the page for the search.
    public static string Entry(string href, string label, string icon, bool current, string? specificTo = null)
    {
        var html = HtmlEncoder.Default;
        var entry = new StringBuilder();
        // SpecificToPar1 must hold a {0} placeholder; a text without one drops the product name,
        // and a stray brace makes string.Format throw.
        var specific = specificTo is null
            ? null
            : string.Format(CultureInfo.InvariantCulture, SpecificToPar1.In(SiteLanguage.Current), specificTo);
        // The current page gets no data-h, because the script reads its headings from the screen.
        var known = current ? null : HeadingsOf(href);

        entry.Append(@"<a href=""").Append(html.Encode(href)).Append('"').Append(current ? @" aria-current=""page""" : string.Empty);

        if (known is not null)
            entry.Append(@" data-h=""").Append(html.Encode(JsonSerializer.Serialize(known))).Append('"');

        entry.Append('>');
        // The note sits on the icon's title for pointer users and in a visually hidden span for
        // screen readers, and both the badge svg and the icon carry no text.
        entry.Append(@"<span class=""mi""").Append(specific is null ? string.Empty : @" title=""" + html.Encode(specific) + @"""").Append('>').Append(AdminIcons.Svg(icon));

        if (specific is not null)
            entry.Append(@"<svg class=""pb"" viewBox=""0 0 10 10"" aria-hidden=""true"" focusable=""false""><path d=""M5 .8L9.2 5 5 9.2.8 5z""/></svg>");

        entry.Append("</span><span>").Append(html.Encode(label)).Append("</span>");

        if (specific is not null)
            entry.Append(@"<span class=""mvh""> (").Append(html.Encode(specific)).Append(")</span>");

        return entry.Append("</a>").ToString();
    }

    // One page on an admin site, as a menu entry - what the page is is written by the page itself: its icon, its name.
    public static string Entry(AdminSitePage item, bool current, string productName)
    {
        ArgumentNullException.ThrowIfNull(item);

        return Entry(
            item.Href,
            item.Label.In(SiteLanguage.Current),
            AdminIcons.NameOf(item.Icon, item.Page),
            current,
            IsSharedPage(item.Page) ? null : productName);
    }

    public static string Nav(string productName, IEnumerable<AdminSitePage> navigation, string page, string ariaLabel = "Admin")
    {
        ArgumentNullException.ThrowIfNull(navigation);

        // The list that may shrink with a searched text is marked, the field in front of it has to stay in front of every one of its entries.
        var entries = new StringBuilder("<nav aria-label=\"");

        // The search box comes before the list wrapper, which keeps it outside the entries the
        // script hides.
        entries.Append(HtmlEncoder.Default.Encode(ariaLabel)).Append("\">").Append(SearchBox()).Append(@"<div id=""").Append(LIST_ID).Append(@""">");

        // The current page is found by comparing Page ordinally; when none matches, no entry is
        // marked as current.
        foreach (var item in navigation)
            entries.Append(Entry(item, item.Page == page, productName));

        return entries.Append("</div></nav>").ToString();
    }

    /// <summary>
    /// This caps the server-side heading cache only, not the browser's sessionStorage.
    /// </summary>
    const int MAX_REGISTERED_PAGES = 1000;

    /// <summary>
    /// The entries are kept in sessionStorage per language and address for five minutes (300000
    /// ms). Pages that are missing are fetched one after another, starting 300 ms after load, and a
    /// failed fetch counts as a page with no headings, so it is not fetched again until its entry
    /// expires.
    /// </summary>
    public const string Script
        = @"<script>(function(){'use strict';"
        + @"function init(){"
        + @"var q=document.getElementById('admin-menu-q'),list=document.getElementById('admin-menu-list');if(!q||!list){return;}"
        + @"var none=document.getElementById('admin-menu-none'),links=[].slice.call(list.querySelectorAll('a[href]')),"
        + @"heads={},KEY='draritix-admin-menu:'+(document.documentElement.lang||'')+':',TTL=300000;"
        + @"function norm(s){return(s||'').replace(/\s+/g,' ').trim().toLowerCase();}"
        + @"function collect(doc){"
        + @"var m=doc.querySelector('main');if(!m){return[];}"
        + @"return[].slice.call(m.querySelectorAll('h2,h3')).map(function(h){var c=h.cloneNode(true);"
        // The bubble is a symbol, not a heading.
        + @"[].slice.call(c.querySelectorAll('.qh')).forEach(function(b){b.remove();});"
        + @"return norm(c.textContent);"
        + @"}).filter(function(t){return t.length>0;});"
        + @"}"
        + @"function read(k){"
        + @"try{var v=JSON.parse(sessionStorage.getItem(KEY+k)||'null');if(v&&Array.isArray(v.h)&&Date.now()-v.t<TTL){return v.h;}}catch(e){}"
        + @"return null;"
        + @"}"
        + @"function write(k,h){"
        + @"try{sessionStorage.setItem(KEY+k,JSON.stringify({t:Date.now(),h:h}));}catch(e){}"
        + @"}"
        + @"links.forEach(function(a){"
        + @"var k=a.getAttribute('href'),d=a.getAttribute('data-h');"
        + @"if(d){try{heads[k]=JSON.parse(d);}catch(e){}}"
        + @"if(!heads[k]){"
        + @"var c=read(k);if(c){heads[k]=c;}"
        + @"}"
        + @"});"
        // The page itself is never fetched: its own headings are known, still on the screen.
        + @"var here=list.querySelector('a[aria-current=page]');if(here){heads[here.getAttribute('href')]=collect(document);}"
        // An entry whose headings are not known yet stays hidden while the search is pending.
        + @"function filter(){"
        + @"var t=norm(q.value),any=false,pending=false;"
        + @"links.forEach(function(a){"
        + @"var h=heads[a.getAttribute('href')];"
        + @"if(t===''){a.hidden=false;return;}"
        + @"if(!h){a.hidden=true;pending=true;return;}"
        + @"var hit=h.some(function(x){return x.indexOf(t)>=0;});a.hidden=!hit;any=any||hit;"
        + @"});"
        + @"if(none){none.textContent=t===''||any||pending?'':none.getAttribute('data-none');}"
        + @"}"
        + @"var missing=links.filter(function(a){return!heads[a.getAttribute('href')];});"
        + @"function load(i){"
        + @"if(i>=missing.length){return;}"
        + @"var k=missing[i].getAttribute('href');"
        + @"fetch(k,{credentials:'same-origin',headers:{'X-Requested-With':'fetch'}})"
        + @".then(function(r){return r.ok?r.text():'';})"
        + @".then(function(html){var h=html?collect(new DOMParser().parseFromString(html,'text/html')):[];heads[k]=h;write(k,h);})"
        + @".catch(function(){heads[k]=[];write(k,[]);})"
        + @".then(function(){if(q.value!==''){filter();}load(i+1);});"
        + @"}"
        + @"if(missing.length>0){setTimeout(function(){load(0);},300);}"
        + @"q.addEventListener('input',filter);"
        + @"q.addEventListener('keydown',function(e){"
        + @"if(e.key==='Escape'&&q.value!==''){e.preventDefault();e.stopPropagation();q.value='';filter();}"
        + @"});"
        + @"}"
        + @"if(document.readyState==='loading'){document.addEventListener('DOMContentLoaded',init);}else{init();}"
        + @"})();</script>";
}
