/*
 * Builds the portal's look as strings: stylesheet and icon constants, a drop-down script, and
 * methods that assemble top bar pieces, an administration table and a whole administration page.
 * AdminPage is the hub. It joins Palette, Chrome, AdminCss, RoleBadgeCss and the sprite variables
 * into one style element, and later rules with the same selector override earlier ones. It calls
 * Brand, SystemOperatorBadge and Footer itself, and takes the launcher, user menu, navigation and
 * main content as ready HTML, which it inserts unchanged. Text falls back from the translator to
 * EnglishTexts and then to words built from the key, and Resolve expands {res:...} placeholders
 * through Text. Shared static state is the embedded-asset cache behind Asset, the lazily built
 * logo data URI and the settable FooterConfig read by every Footer call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;

using Draritix.Cloud.Shared.Models;
using Draritix.Web.Core.Footer;
using Draritix.Web.Core.Monitoring;

namespace Draritix.Web.Core.Site;
///
/// <summary>
/// The portal's Draritix Cloud look: the page chrome as stylesheets,
/// the top bar with its application launcher, contact details and user menu,
/// the footer, and the administration pages and tables.
///
/// Colour follows the visitor: the light palette
/// unless the system asks for dark.
/// </summary>
///
public static class CloudTheme
{
    /// <summary>
    /// Built on first use, which is a call to AdminPage, from the embedded logo file: its bytes
    /// become a base64 data URI that is passed on to the footer links. When the asset is missing,
    /// Asset returns null and an empty array is encoded instead, so the result is a data URI with
    /// no payload rather than an exception. Lazy's default thread-safe mode runs the factory once
    /// even when several pages render at the same time, and every later page reuses the same
    /// string.
    /// </summary>
    private static readonly Lazy<string> IconUrl =
        new Lazy<string>(() => "data:image/svg+xml;base64," + Convert.ToBase64String(Asset("draritix-logo.svg") ?? Array.Empty<byte>()));

    /// <summary>
    /// Text of the skip link that opens the body of each administration page. AdminPage reads it
    /// through In, in the site language current at render time, and encodes it before insertion.
    /// </summary>
    private static readonly SiteText SkipToContent = new SiteText("fenladex_cdc_skip_to_content");

    /// <summary>
    /// Image files an administration page may reference beside its stylesheet:
    /// the sprites behind the application launcher and the user menu.
    /// </summary>
    public static readonly IReadOnlyList<string> AdminImages = new[]
    {
        "cloud-apps-sprite.svg",
        "cloud-icon-sprite.svg",
        "cloud-icon-sprite-4.svg"
    };

    /// <summary>
    /// Backing store for Asset, keyed by resource file name. The ordinal comparer makes lookups
    /// case-sensitive, as manifest resource names are. Null is cached as well for a name with no
    /// resource, so a missing file is searched for in the assembly only once. Nothing in this class
    /// removes entries, so every name ever asked for stays cached.
    /// </summary>
    private static readonly ConcurrentDictionary<string, byte[]> adminAssets = new ConcurrentDictionary<string, byte[]>(StringComparer.Ordinal);

    /// <summary>
    /// Label of the operator role badge. SystemOperatorBadge looks it up per language and passes it
    /// to RoleBadge, which encodes it.
    /// </summary>
    private static readonly SiteText role = new SiteText("fenladex_web_adm_role_system_operator");

    /// <summary>
    /// Tooltip for the same badge, placed in its title attribute by RoleBadge.
    /// </summary>
    private static readonly SiteText roleTip = new SiteText("fenladex_web_adm_role_system_operator_tip");

    /// <summary>
    /// The chrome of the portal pages: the base layout, the top bar,
    /// the apps launcher, the contact bar, main and the footer.
    /// </summary>
    ///
    public const string Chrome = "*{box-sizing:border-box}" +
"html{-webkit-text-size-adjust:100%;background:var(--page)}" +
"body{margin:0;min-height:100vh;display:flex;flex-direction:column;font-family:'Open Sans',system-ui,-apple-system,'Segoe UI',Roboto,sans-serif;color:var(--ink);background:var(--page);line-height:1.6}" +
"a{color:var(--link)}" +
"a:hover{text-decoration-thickness:2px}" +
"a:focus-visible,button:focus-visible,input:focus-visible,select:focus-visible,summary:focus-visible,pre:focus-visible,table:focus-visible{outline:3px solid var(--focus);outline-offset:2px}" +
".skip{position:absolute;inset-inline-start:-999px;top:0}" +
".skip:focus{inset-inline-start:8px;top:8px;background:var(--page);color:var(--ink);padding:8px 12px;z-index:9}" +
".vh{position:absolute!important;width:1px;height:1px;padding:0;margin:-1px;overflow:hidden;clip:rect(0,0,0,0);white-space:nowrap;border:0}" +
// The top bar
".topbar{background:var(--bar);color:var(--bar-ink)}" +
".topbar .bar{display:flex;flex-wrap:wrap;align-items:center;gap:0 16px;min-height:42px;padding-inline-end:16px}" +
".topbar a{color:var(--bar-ink)}" +
".topbar :focus-visible{outline-color:var(--focus-bar)}" +
".brand{display:flex;align-items:center;gap:5px;min-width:0;min-height:42px;text-decoration:none;font-size:1rem;font-weight:300;margin-inline:16px auto;white-space:nowrap}" +
".topbar .apps+.brand{margin-inline-start:-6px}" +
".brand span{text-transform:lowercase;overflow:hidden;text-overflow:ellipsis}" +
".brand:hover span{text-decoration:underline}" +
".brand .names{display:flex;flex-direction:column;min-width:0;line-height:16px}" +
".brand .names .tagline{font-size:13px;line-height:13px;margin-top:2px;color:var(--bar-ink-soft)}" +
".brand:hover .names,.brand:hover .names .tagline{text-decoration:none}" +
".brand:hover .names>span:first-child{text-decoration:underline}" +
".logo{display:block;flex:none}" +
// The application launcher
"details.apps{position:relative;align-self:stretch;flex:none}" +
"details.apps>summary{list-style:none;cursor:pointer;width:45px;height:100%;min-height:42px;background:var(--launcher);display:flex;align-items:center;justify-content:center}" +
"details.apps>summary::-webkit-details-marker{display:none}" +
"details.apps>summary svg{display:block;flex:none}" +
"details.apps>summary:hover,details.apps[open]>summary{background:var(--launcher-open)}" +
".appmenu{position:absolute;top:100%;inset-inline-start:0;width:260px;max-width:calc(100vw - 16px);max-height:calc(100vh - 56px);overflow-y:auto;background:var(--menu);box-shadow:2px 0 5px 0 rgba(0,0,0,.25);z-index:30;color:var(--menu-ink)}" +
".appmenu .apphd{background:var(--bar);color:var(--bar-ink);font-size:1rem;font-weight:300;padding:9px 14px}" +
".appmenu ul{list-style:none;margin:5px;padding:0}" +
".topbar .appmenu a.app{display:flex;align-items:center;gap:8px;min-height:42px;background:var(--menu-item);color:var(--menu-ink);font-size:.9rem;margin-bottom:5px;padding:5px;text-decoration:none}" +
".topbar .appmenu a.app:hover,.topbar .appmenu a.app:focus-visible{background:var(--button);color:#fff;outline-offset:-3px}" +
".appmenu a.app::before{content:'';flex:none;width:32px;height:32px;background:var(--app-sprite) 0 0/200% no-repeat}" +
".appmenu .app.osr::before{background-position:100% 0}" +
".appmenu .app.bo::before{background-position:0 11.25%}" +
".appmenu .app.tt::before{background-position:0 44%}" +
".appmenu .app.cq::before{background-position:100% 44%}" +
".appmenu .app.ci::before{background-position:0 56%}" +
".appmenu .app.ra::before{background-position:0 22.25%}" +
".appmenu .app.pe::before{background-position:100% 11%}" +
".appmenu .app.dn::before{background-position:100% 22.25%}" +
".appmenu .app.kb::before{background-position:100% 33%}" +
".appmenu .app.dd::before{background-position:0 33.25%}" +
".appmenu .app.ct::before{background-position:0 67%}" +
".appmenu .app.pr::before{background-position:100% 56%}" +
".appmenu .app.dl::before{background-position:100% 66.6%}" +
".appmenu .app.ao::before{background-position:0 77.7%}" +
".appmenu .app.gm::before{background-position:0 88.8%}" +
".appmenu .app.vt::before{background-position:100% 77.7%}" +
// The contact bar
".topbar .contact{display:flex;flex:none;align-items:center;gap:0 12px}" +
".topbar .contact a{display:flex;align-items:center;gap:5px;min-height:24px;font-size:.82rem;font-weight:600;text-decoration:none;white-space:nowrap}" +
".topbar .contact a:hover .value{text-decoration:underline}" +
"[dir=rtl] .topbar .contact .tel .value{direction:ltr}" +
".topbar .contact svg,.topbar .help svg,.topbar .profile svg{display:block;flex:none}" +
".topbar .help,.topbar .profile{display:flex;flex:none;align-items:center;justify-content:center;min-width:24px;min-height:24px}" +
".topbar .profile .ink{fill:var(--bar)}" +
"@media(max-width:1099px){.topbar .contact .value{position:absolute;width:1px;height:1px;overflow:hidden;clip:rect(0,0,0,0);white-space:nowrap}}" +
"@media(max-width:519px){.topbar .contact{display:none}" +
".brand .names .tagline{display:none}}" +
// The page
"main{flex:1 0 auto;width:100%;max-width:1240px;margin:0 auto;padding:24px 16px 40px}" +
// The footer
".contactFooter{align-items:flex-start;background:var(--foot);border-top:1px solid var(--accent);box-sizing:border-box;color:var(--foot-ink);display:flex;font-size:10.2px;line-height:normal;justify-content:center;margin:auto;padding:0 25px 0 10px;width:100%}" +
".contactFooter div{margin:5px 25px}" +
".contactFooter div ul{margin:0;padding:0}" +
".contactFooter div ul li{list-style-type:none}" +
".contactFooter div ul li a{color:var(--foot-link)}" +
".contactFooter .contactLine{background:var(--line-strong);height:50%;margin:0;transform:translateY(50%);width:1px}" +
"html[lang=\"ar\"] .postalAddress li:nth-child(3){direction:ltr;display:flex}" +
"html[lang=\"ar\"] .postalAddress li:nth-child(3) span.postalCode{margin-right:5px}" +
"@media only screen and (max-width:767px) and (orientation:portrait){.contactFooter{flex-direction:column;width:auto}}" +
"@media only screen and (max-width:1023px) and (orientation:landscape){.contactFooter{box-sizing:border-box;flex-direction:column;width:100%}}" +
"@media print{footer{display:none}}" +
"@media(prefers-reduced-motion:reduce){*{scroll-behavior:auto!important;transition:none!important}}";

    /// <summary>
    /// The chrome of the top bar alone, for the pages that use it without the rest.
    /// </summary>
    ///
    public const string TopBarCss = ".vh{position:absolute!important;width:1px;height:1px;padding:0;margin:-1px;overflow:hidden;clip:rect(0,0,0,0);white-space:nowrap;border:0}" +
".topbar{background:var(--bar);color:var(--bar-ink)}" +
".topbar .bar{display:flex;flex-wrap:wrap;align-items:center;gap:0 16px;min-height:42px;padding-inline-end:16px}" +
".topbar a{color:var(--bar-ink)}" +
".topbar :focus-visible{outline-color:var(--focus-bar)}" +
".brand{display:flex;align-items:center;gap:5px;min-width:0;min-height:42px;text-decoration:none;font-size:1rem;font-weight:300;margin-inline:16px auto;white-space:nowrap}" +
".topbar .apps+.brand{margin-inline-start:-6px}" +
".brand span{text-transform:lowercase;overflow:hidden;text-overflow:ellipsis}" +
".brand:hover span{text-decoration:underline}" +
".brand .names{display:flex;flex-direction:column;min-width:0;line-height:16px}" +
".brand .names .tagline{font-size:13px;line-height:13px;margin-top:2px;color:var(--bar-ink-soft)}" +
".brand:hover .names,.brand:hover .names .tagline{text-decoration:none}" +
".brand:hover .names>span:first-child{text-decoration:underline}" +
".logo{display:block;flex:none}" +
"details.apps{position:relative;align-self:stretch;flex:none}" +
"details.apps>summary{list-style:none;cursor:pointer;width:45px;height:100%;min-height:42px;background:var(--launcher);display:flex;align-items:center;justify-content:center}" +
"details.apps>summary::-webkit-details-marker{display:none}" +
"details.apps>summary svg{display:block;flex:none}" +
"details.apps>summary:hover,details.apps[open]>summary{background:var(--launcher-open)}" +
".appmenu{position:absolute;top:100%;inset-inline-start:0;width:260px;max-width:calc(100vw - 16px);max-height:calc(100vh - 56px);overflow-y:auto;background:var(--menu);box-shadow:2px 0 5px 0 rgba(0,0,0,.25);z-index:30;color:var(--menu-ink)}" +
".appmenu .apphd{background:var(--bar);color:var(--bar-ink);font-size:1rem;font-weight:300;padding:9px 14px}" +
".appmenu ul{list-style:none;margin:5px;padding:0}" +
".topbar .appmenu a.app{display:flex;align-items:center;gap:8px;min-height:42px;background:var(--menu-item);color:var(--menu-ink);font-size:.9rem;margin-bottom:5px;padding:5px;text-decoration:none}" +
".topbar .appmenu a.app:hover,.topbar .appmenu a.app:focus-visible{background:var(--button);color:#fff;outline-offset:-3px}" +
".appmenu a.app::before{content:'';flex:none;width:32px;height:32px;background:var(--app-sprite) 0 0/200% no-repeat}" +
".appmenu .app.osr::before{background-position:100% 0}" +
".appmenu .app.bo::before{background-position:0 11.25%}" +
".appmenu .app.tt::before{background-position:0 44%}" +
".appmenu .app.cq::before{background-position:100% 44%}" +
".appmenu .app.ci::before{background-position:0 56%}" +
".appmenu .app.ra::before{background-position:0 22.25%}" +
".appmenu .app.pe::before{background-position:100% 11%}" +
".appmenu .app.dn::before{background-position:100% 22.25%}" +
".appmenu .app.kb::before{background-position:100% 33%}" +
".appmenu .app.dd::before{background-position:0 33.25%}" +
".appmenu .app.ct::before{background-position:0 67%}" +
".appmenu .app.pr::before{background-position:100% 56%}" +
".appmenu .app.dl::before{background-position:100% 66.6%}" +
".appmenu .app.ao::before{background-position:0 77.7%}" +
".appmenu .app.gm::before{background-position:0 88.8%}" +
".appmenu .app.vt::before{background-position:100% 77.7%}" +
".topbar .contact{display:flex;flex:none;align-items:center;gap:0 12px}" +
".topbar .contact a{display:flex;align-items:center;gap:5px;min-height:24px;font-size:.82rem;font-weight:600;text-decoration:none;white-space:nowrap}" +
".topbar .contact a:hover .value{text-decoration:underline}" +
"[dir=rtl] .topbar .contact .tel .value{direction:ltr}" +
".topbar .contact svg,.topbar .help svg,.topbar .profile svg{display:block;flex:none}" +
".topbar .help,.topbar .profile{display:flex;flex:none;align-items:center;justify-content:center;min-width:24px;min-height:24px}" +
".topbar .profile .ink{fill:var(--bar)}" +
"@media(max-width:1099px){.topbar .contact .value{position:absolute;width:1px;height:1px;overflow:hidden;clip:rect(0,0,0,0);white-space:nowrap}}" +
"@media(max-width:519px){.topbar .contact{display:none}" +
".brand .names .tagline{display:none}}";

    /// <summary>
    /// The landing page: hero, benefit cards, steps and the published price.
    /// </summary>
    public const string Landing = ":root{--hero-from:#174f80;--hero-to:#1d6aa8;--price-line:#5f8f1f}" +
"@media(prefers-color-scheme:dark){:root{--hero-from:#123c63;--hero-to:#185a91;--price-line:#8cc63f}}" +
"main{max-width:none;padding:0}" +
".wrap{max-width:1232px;margin:0 auto;padding:0 16px}" +
".hero{background:linear-gradient(120deg,var(--hero-from),var(--hero-to));color:#fff;padding:48px 0 52px}" +
".hero h1{font-size:clamp(2rem,5vw,3.6rem);font-weight:300;line-height:1.15;margin:0 0 20px;color:#fff;max-width:24ch}" +
".hero p{font-size:clamp(1.05rem,1.6vw,1.3rem);line-height:1.55;max-width:62ch;margin:0 0 28px}" +
".actions{display:flex;flex-wrap:wrap;gap:12px}" +
".button{display:inline-flex;align-items:center;min-height:44px;padding:8px 22px;border-radius:3px;border:1px solid var(--button);font-weight:600;font-size:1.02rem;text-decoration:none}" +
".button.primary{background:var(--button);color:#fff}" +
".button.primary:hover{background:var(--button-hover)}" +
".button.secondary{background:transparent;color:var(--link);border-color:var(--link)}" +
".button.secondary:hover{background:var(--info)}" +
".hero .button.primary{background:#fff;color:#0f4f85;border-color:#fff}" +
".hero .button.primary:hover{background:#e8f3fc}" +
".hero .button.secondary{color:#fff;border-color:#fff}" +
".hero .button.secondary:hover{background:rgba(255,255,255,.12)}" +
".hero :focus-visible{outline-color:#f0b400}" +
"section.block{padding:36px 0 8px}" +
"section.block h2{font-size:1.5rem;font-weight:400;color:var(--heading);margin:0 0 18px}" +
".cards{display:grid;grid-template-columns:repeat(auto-fill,minmax(min(100%,300px),1fr));gap:20px;list-style:none;margin:0;padding:0}" +
".cards li{background:var(--surface);border:1px solid var(--line);border-top:5px solid var(--accent);padding:16px 22px 18px}" +
".cards h3,.steps h3{font-size:1.15rem;font-weight:600;margin:0 0 8px;color:var(--heading)}" +
".cards p,.steps p{margin:0;color:var(--ink-soft)}" +
".steps{display:grid;grid-template-columns:repeat(auto-fill,minmax(min(100%,300px),1fr));gap:20px;list-style:none;counter-reset:step;margin:0;padding:0}" +
".steps li{counter-increment:step;position:relative;padding:4px 0 0 56px}" +
".steps li::before{content:counter(step);position:absolute;inset-inline-start:0;top:0;width:40px;height:40px;border-radius:50%;background:var(--button);color:#fff;font-weight:600;display:flex;align-items:center;justify-content:center}" +
".price{border:1px solid var(--line);border-inline-start:8px solid var(--price-line);background:var(--surface);padding:24px 32px;margin:12px 0 40px}" +
".price .kicker{margin:0;color:var(--muted);font-size:1.05rem}" +
".price h2{font-size:clamp(2rem,4vw,3rem);font-weight:300;margin:4px 0 8px}" +
".price p{margin:0 0 20px;color:var(--ink-soft)}" +
"@media(max-width:599px){.hero{padding:28px 0 32px}.price{padding:18px 18px}}";

    /// <summary>
    /// The language switch in the top bar: a drop-down of the languages
    /// beside a button submitting the choice.
    /// </summary>
    ///
    public const string LanguageSwitchCss = ".lang{display:flex;flex:none;gap:4px;align-items:center;margin:5px 0}" +
".lang select,.lang button{font:inherit;font-size:.9rem;border:1px solid var(--field);border-radius:3px;background:var(--field);color:var(--field-ink);min-height:32px;padding:2px 6px}" +
".lang select{cursor:pointer}" +
".lang button{cursor:pointer}" +
"@media(max-width:699px){.lang select{width:clamp(72px,calc(100vw - 232px),165px);text-overflow:ellipsis}}";

    /// <summary>
    /// The head's meta elements for the colour scheme and the browser's theme colour.
    /// </summary>
    ///
    public const string HeadMeta = "<meta name=\"color-scheme\" content=\"light dark\">\n" +
"<meta name=\"theme-color\" content=\"#646464\" media=\"(prefers-color-scheme: light)\">\n" +
"<meta name=\"theme-color\" content=\"#2a2a2a\" media=\"(prefers-color-scheme: dark)\">\n";

    /// <summary>
    /// The logo shown in the top bar's brand.
    /// </summary>
    ///
    public const string Logo = "<svg class=\"logo\" viewBox=\"0 0 32 32\" width=\"32\" height=\"32\" aria-hidden=\"true\" focusable=\"false\"><defs><linearGradient id=\"logo-fill\" x1=\"0\" y1=\"0\" x2=\"0\" y2=\"1\"><stop offset=\"0\" stop-color=\"#66a0d6\"/><stop offset=\"1\" stop-color=\"#91b8e1\"/></linearGradient></defs><rect width=\"32\" height=\"32\" rx=\"4\" fill=\"url(#logo-fill)\"/><g fill=\"#fff\"><path d=\"M18.8 24.3c0 .7-.6 1.3-1.3 1.3s-1.3-.6-1.3-1.3v-6.9c0-.7.6-1.3 1.3-1.3s1.3.6 1.3 1.3zM11.3 24.3c0 .7-.6 1.3-1.3 1.3s-1.3-.6-1.3-1.3v-2.6c0-.7.6-1.3 1.3-1.3s1.3.6 1.3 1.3zM22.6 24.3c0 .7-.6 1.3-1.3 1.3s-1.3-.6-1.3-1.3v-8.4c0-.7.6-1.3 1.3-1.3s1.3.6 1.3 1.3zM13.8 19.3c-.7 0-1.3.6-1.3 1.3v3.7c0 .7.6 1.3 1.3 1.3s1.3-.6 1.3-1.3v-3.7c0-.7-.6-1.3-1.3-1.3z\"/><path d=\"M29.4 14.9c-1-1-2.4-1.5-3.9-1.5h-.3c-.3-1.9-1.1-3.6-2.5-5-1.6-1.6-3.7-2.5-6-2.5-3.4 0-6.4 2-7.8 5-.4-.1-.8-.1-1.2-.1-1.5 0-2.8.6-2.9.6-1.1.5-2.1 1.4-2.7 2.4-.7 1.1-1.1 2.3-1.1 3.5 0 3.5 2.8 6.4 6.4 6.6v-1.8c-2.6-.1-4.6-2.2-4.6-4.8 0-1.9 1.1-3.5 2.8-4.3 0 0 1-.5 2.1-.5.5 0 1 .1 1.5.2l.8.2.3-.8c1-2.7 3.5-4.6 6.4-4.6 3.6 0 6.5 2.8 6.8 6.4l.1 1.3 1-.2c.1 0 .2-.1.4-.1h.5c1 0 1.9.4 2.6 1.1.7.7 1.1 1.6 1.1 2.5 0 2-1.7 3.6-3.7 3.6h-1.9v1.8h1.9c3 0 5.5-2.4 5.5-5.3 0-1.4-.6-2.7-1.6-3.7z\"/></g></svg>";

    /// <summary>
    /// The chrome's colour palette: light, and dark when the system prefers it.
    /// </summary>
    ///
    public const string Palette = ":root{color-scheme:light dark;--page:#fff;--surface:#fff;--soft:#f5f6f7;--bar:#646464;--bar-ink:#fff;--bar-ink-soft:#e3e3e3;--ink:#1f2328;--ink-soft:#3f454b;--heading:#3d4246;--muted:#5b6168;--link:#0e6aad;--brand:#2274bb;--button:#1769aa;--button-hover:#0f5a93;--accent:#48aff2;--focus:#0b5f99;--focus-bar:#f0b400;--line:#d9dde1;--line-strong:#b9bfc5;--box:#767d84;--reply:#b9d9f0;--info:#e8f3fc;--ok:#2e6b1f;--ok-bg:#eef6e8;--mark:#fff3b0;--tint:#f0f1f3;--tint-ink:#3f454b;--topic:#e7f1fa;--topic-ink:#0b5f99;--warm:#fff4dc;--warm-ink:#7a4b00;--chip:#eef7fd;--code:#2b2b2b;--code-ink:#f1f1f1;--th:#5f6368;--th-ink:#fff;--zebra:#fafbfc;--field:#fff;--field-ink:#1f2328;--field-line:#b9bfc5;--foot:#f5f6f7;--foot-ink:#5b6168;--foot-link:#3f454b;--image-filter:none;--launcher:#bfbfbf;--launcher-open:#bfbfbf;--menu:#dee0e4;--menu-item:#e9ebed;--menu-ink:#464646;--chart-grid:#d9dde1;--chart-ink:#5b6168;--pre:#f8f8f8;--pre-ink:#454545;--pre-line:#bdbdbd;--more-link:#4a4a4a;--more-line:#d5dde3;--plist:#fff;--plist-ink:#000;--plist-line:#646464;--plist-band:#dee0e4;--plist-band-ink:#5f5f5f;--plist-hover:#e2f4ff;--plist-badge:#707070;--plist-focus:#0b5f99}@media(prefers-color-scheme:dark){:root{--page:#191919;--surface:#282828;--soft:#2a2a2a;--bar:#2a2a2a;--bar-ink:#fff;--bar-ink-soft:#bfbfbf;--ink:#fff;--ink-soft:#e3e3e3;--heading:#fff;--muted:#bdbdbd;--link:#47aff3;--button-hover:#2274bb;--focus:#f0b400;--line:#646464;--line-strong:#8a8a8a;--box:#a0a0a0;--reply:#2f5f86;--info:#1d3346;--ok:#8fd16a;--ok-bg:#1f3318;--mark:#5c4d00;--tint:#3a3a3a;--tint-ink:#e3e3e3;--topic:#1d3346;--topic-ink:#9fd3f7;--warm:#3d2f0f;--warm-ink:#f5c56b;--chip:#1d3346;--code:#101010;--th:#3e3e3e;--zebra:#222;--field-line:#8a8a8a;--foot:#575757;--foot-ink:#fff;--foot-link:#fff;--image-filter:brightness(.75) contrast(1.2);--launcher:#bfbfbf;--launcher-open:#bfbfbf;--menu:#2a2a2a;--menu-item:#1e1e1e;--menu-ink:#e6e8ea;--chart-grid:#646464;--chart-ink:#bdbdbd;--pre:#2f2f2f;--pre-ink:#e6e6e6;--more-link:#d8d8d8;--more-line:#555}}";

    /// <summary>
    /// The shell of the admin portal: the navigation bar down the left,
    /// its hover and current-page marks, its item icons and search box,
    /// stacked above the page under a narrow window.
    /// </summary>
    ///
    public const string ShellCss = ".shell{flex:1;display:flex;align-items:stretch;min-height:0}" +
".shell>nav{flex:none;width:208px;display:flex;flex-direction:column;background:var(--menu);color:var(--menu-ink);padding:8px 0}" +
".shell>nav a{display:flex;align-items:center;gap:10px;min-height:40px;line-height:24px;padding:8px 16px;color:var(--menu-ink);text-decoration:none;border-inline-start:4px solid transparent}" +
".shell>nav a:hover{background:var(--menu-item)}" +
".shell>nav a[aria-current=page]{background:var(--menu-item);border-inline-start-color:var(--button);font-weight:600}" +
"@media(max-width:640px){.shell{flex-direction:column}" +
".shell>nav{width:auto}}" +
":root{--menu-badge:#a85400}@media(prefers-color-scheme:dark){:root{--menu-badge:#f5a623}}" +
".shell>nav a[hidden]{display:none}" +
".shell>nav .mi{position:relative;flex:none;display:inline-flex;width:18px;height:18px}" +
".shell>nav .mi-i{width:18px;height:18px;fill:none;stroke:currentColor;stroke-width:2;stroke-linecap:round;stroke-linejoin:round}" +
".shell>nav .mi .pb{position:absolute;top:-4px;inset-inline-end:-5px;width:9px;height:9px;fill:var(--menu-badge);stroke:var(--menu);stroke-width:2}" +
".shell>nav .mvh{position:absolute;width:1px;height:1px;padding:0;margin:-1px;overflow:hidden;clip:rect(0,0,0,0);white-space:nowrap;border:0}" +
".shell>nav .msearch{padding:4px 12px 8px}" +
".shell>nav .msearch input{box-sizing:border-box;width:100%;min-height:32px;font:inherit;font-size:.9rem;color:var(--field-ink);background:var(--field);border:1px solid var(--box);border-radius:3px;padding:4px 8px}" +
".shell>nav .msearch input::placeholder{color:#5b6168;opacity:1}" +
".shell>nav .msearch input:focus-visible{outline:2px solid var(--focus);outline-offset:1px}" +
".shell>nav .mnone{margin:6px 0 0;font-size:.85rem;line-height:1.35;color:var(--menu-ink)}" +
".shell>nav .mnone:empty{display:none}";

    /// <summary>
    /// The user menu: the account's drop-down in the top bar,
    /// holding the profile and log-out links, the node, the version and the time.
    /// </summary>
    ///
    public const string UserMenuCss = "details.me{position:relative;align-self:stretch;flex:none}" +
"details.me>summary{list-style:none;cursor:pointer;display:flex;align-items:center;height:100%;min-height:42px}" +
"details.me>summary::-webkit-details-marker{display:none}" +
"details.me .who{font-weight:700;font-size:.85rem;margin-inline-end:10px}" +
"details.me>summary:hover .who{text-decoration:underline}" +
"details.me .arrow{display:inline-block;width:0;height:0;border-inline:5px solid transparent;border-top:7px solid var(--bar-ink);margin-inline-end:10px}" +
"details.me[open] .arrow{border-top:0;border-bottom:7px solid var(--bar-ink)}" +
".topbar .me svg{display:block;flex:none;border-radius:16px}" +
".topbar .me .ink{fill:var(--bar)}" +
".settingsList{position:absolute;top:100%;inset-inline-end:0;display:flex;flex-direction:column;width:400px;max-width:100vw;max-height:calc(100vh - 56px);overflow-y:auto;background:var(--plist);color:var(--plist-ink);border:1px solid var(--plist-line);z-index:30;font-size:12px}" +
".settingsList :focus-visible{outline-color:var(--plist-focus)}" +
".settingsList .listHeader,.settingsList .listFooter{background:var(--plist-band);padding:5px 10px}" +
".settingsList .listHeader span{color:var(--plist-band-ink);font-size:13px;font-weight:700}" +
".settingsList ul{list-style:none;margin:0;padding:0}" +
".settingsList ul li{display:flex;align-items:center;padding-inline-start:5px}" +
".settingsList ul li:hover{background:var(--plist-hover)}" +
".settingsList ul li::before{content:'';display:inline-block;flex:16px 0 0;width:16px;height:16px;margin-inline-end:5px;background:var(--icon-sprite-4) 100% 44.4%/200% no-repeat}" +
".settingsList ul li.my-profile::before{background-image:var(--icon-sprite)}" +
".settingsList ul li.logoff::before{background-image:var(--icon-sprite);background-position:100% 55.5%}" +
".topbar .settingsList ul li a{color:var(--plist-ink);padding:10px;text-decoration:none;width:100%}" +
".settingsList .listFooter{display:flex;align-items:center}" +
".settingsList .listFooter span{color:var(--plist-band-ink);font-size:10px;font-weight:700}" +
".settingsList .listFooter span+span{margin-inline-start:5px}" +
".settingsList .listFooter .node{background:var(--plist-badge);color:#fff;border-radius:3px;padding:2px 5px}" +
".settingsList .listFooter .node+span{margin-inline-start:auto}" +
"@media(max-width:519px){.topbar .me .who{display:none}" +
".settingsList{position:fixed;top:42px;inset-inline:0;width:auto}}";

    /// <summary>
    /// The admin portal's stylesheet: the user menu, the shell with its navigation,
    /// the page's headings and code, and the tables.
    /// </summary>
    ///
    public const string AdminCss = ".topbar .who{font-size:.9rem}" +
"details.me{position:relative;align-self:stretch;flex:none}" +
"details.me>summary{list-style:none;cursor:pointer;display:flex;align-items:center;height:100%;min-height:42px}" +
"details.me>summary::-webkit-details-marker{display:none}" +
"details.me .who{font-weight:700;font-size:.85rem;margin-inline-end:10px}" +
"details.me>summary:hover .who{text-decoration:underline}" +
"details.me .arrow{display:inline-block;width:0;height:0;border-inline:5px solid transparent;border-top:7px solid var(--bar-ink);margin-inline-end:10px}" +
"details.me[open] .arrow{border-top:0;border-bottom:7px solid var(--bar-ink)}" +
".topbar .me svg{display:block;flex:none;border-radius:16px}" +
".topbar .me .ink{fill:var(--bar)}" +
".settingsList{position:absolute;top:100%;inset-inline-end:0;display:flex;flex-direction:column;width:400px;max-width:100vw;max-height:calc(100vh - 56px);overflow-y:auto;background:var(--plist);color:var(--plist-ink);border:1px solid var(--plist-line);z-index:30;font-size:12px}" +
".settingsList :focus-visible{outline-color:var(--plist-focus)}" +
".settingsList .listHeader,.settingsList .listFooter{background:var(--plist-band);padding:5px 10px}" +
".settingsList .listHeader span{color:var(--plist-band-ink);font-size:13px;font-weight:700}" +
".settingsList ul{list-style:none;margin:0;padding:0}" +
".settingsList ul li{display:flex;align-items:center;padding-inline-start:5px}" +
".settingsList ul li:hover{background:var(--plist-hover)}" +
".settingsList ul li::before{content:'';display:inline-block;flex:16px 0 0;width:16px;height:16px;margin-inline-end:5px;background:var(--icon-sprite-4) 100% 44.4%/200% no-repeat}" +
".settingsList ul li.my-profile::before{background-image:var(--icon-sprite)}" +
".settingsList ul li.logoff::before{background-image:var(--icon-sprite);background-position:100% 55.5%}" +
".topbar .settingsList ul li a{color:var(--plist-ink);padding:10px;text-decoration:none;width:100%}" +
".settingsList .listFooter{display:flex;align-items:center}" +
".settingsList .listFooter span{color:var(--plist-band-ink);font-size:10px;font-weight:700}" +
".settingsList .listFooter span+span{margin-inline-start:5px}" +
".settingsList .listFooter .node{background:var(--plist-badge);color:#fff;border-radius:3px;padding:2px 5px}" +
".settingsList .listFooter .node+span{margin-inline-start:auto}" +
"@media(max-width:519px){.topbar .me .who{display:none}" +
".settingsList{position:fixed;top:42px;inset-inline:0;width:auto}}" +
".shell{flex:1;display:flex;align-items:stretch;min-height:0}" +
".shell>nav{flex:none;width:208px;display:flex;flex-direction:column;background:var(--menu);color:var(--menu-ink);padding:8px 0}" +
".shell>nav a{display:flex;align-items:center;gap:10px;min-height:40px;line-height:24px;padding:8px 16px;color:var(--menu-ink);text-decoration:none;border-inline-start:4px solid transparent}" +
".shell>nav a:hover{background:var(--menu-item)}" +
".shell>nav a[aria-current=page]{background:var(--menu-item);border-inline-start-color:var(--button);font-weight:600}" +
"@media(max-width:640px){.shell{flex-direction:column}" +
".shell>nav{width:auto}}" +
":root{--menu-badge:#a85400}@media(prefers-color-scheme:dark){:root{--menu-badge:#f5a623}}" +
".shell>nav a[hidden]{display:none}" +
".shell>nav .mi{position:relative;flex:none;display:inline-flex;width:18px;height:18px}" +
".shell>nav .mi-i{width:18px;height:18px;fill:none;stroke:currentColor;stroke-width:2;stroke-linecap:round;stroke-linejoin:round}" +
".shell>nav .mi .pb{position:absolute;top:-4px;inset-inline-end:-5px;width:9px;height:9px;fill:var(--menu-badge);stroke:var(--menu);stroke-width:2}" +
".shell>nav .mvh{position:absolute;width:1px;height:1px;padding:0;margin:-1px;overflow:hidden;clip:rect(0,0,0,0);white-space:nowrap;border:0}" +
".shell>nav .msearch{padding:4px 12px 8px}" +
".shell>nav .msearch input{box-sizing:border-box;width:100%;min-height:32px;font:inherit;font-size:.9rem;color:var(--field-ink);background:var(--field);border:1px solid var(--box);border-radius:3px;padding:4px 8px}" +
".shell>nav .msearch input::placeholder{color:#5b6168;opacity:1}" +
".shell>nav .msearch input:focus-visible{outline:2px solid var(--focus);outline-offset:1px}" +
".shell>nav .mnone{margin:6px 0 0;font-size:.85rem;line-height:1.35;color:var(--menu-ink)}" +
".shell>nav .mnone:empty{display:none}" +
"main{flex:1;min-width:0;max-width:none;overflow-x:auto}" +
"h1{font-size:1.8rem;font-weight:400;line-height:1.25;color:var(--heading);margin:.2em 0 .4em}" +
"h2{font-size:1.2rem;font-weight:600;margin:1.6rem 0 .6rem;padding-bottom:.3rem;border-bottom:1px solid var(--line)}" +
"code{font-family:ui-monospace,SFMono-Regular,Menlo,Consolas,monospace;font-size:.88em;background:var(--tint);color:var(--tint-ink);border-radius:3px;padding:.1em .35em}" +
"table{border-collapse:collapse;margin:0 0 16px;font-size:.9rem}" +
"th,td{border:1px solid var(--line);padding:4px 8px;text-align:start;vertical-align:top}" +
"th.num,td.num{text-align:end;font-variant-numeric:tabular-nums}" +
"th.cc,td.cc{text-align:center;white-space:nowrap;overflow-wrap:normal}" +
"th.nw,td.nw{white-space:nowrap;overflow-wrap:normal}" +
".qh{position:relative;display:inline-block;width:16px;height:16px;margin-inline-start:5px;vertical-align:middle;cursor:help;background:url(\"data:image/svg+xml,%3Csvg id=%22Layer_1%22 xmlns=%22http://www.w3.org/2000/svg%22 xmlns:xlink=%22http://www.w3.org/1999/xlink%22 width=%2215.764%22 height=%2215.764%22 viewBox=%220 0 15.764 15.764%22 enable-background=%22new 0 0 15.764 15.764%22%3E%3Ccircle fill=%22%2347aff3%22 cx=%227.882%22 cy=%227.882%22 r=%227.882%22/%3E%3Cg%3E%3Cpath fill=%22%23fff%22 d=%22M8.931 3.657c0 .547-.411 1.003-1.064 1.003-.623.0-1.034-.456-1.034-1.003.0-.578.426-1.018 1.049-1.018C8.52 2.639 8.915 3.079 8.931 3.657zM6.939 13.125V5.724h1.87v7.401H6.939z%22/%3E%3C/g%3E%3C/svg%3E\") center/cover no-repeat;flex:none}" +
".qh>span{position:absolute;inset-inline-start:26px;top:-10px;z-index:999;min-width:250px;max-width:360px;padding:10px;background:#74beef;color:#fff;border-radius:5px;box-shadow:2px 2px 0 #177dbf;font-size:.85rem;font-weight:400;line-height:1.4;text-align:start;text-transform:none;white-space:normal;opacity:0;visibility:hidden;transition:opacity .3s}" +
".qh>span::after{content:'';position:absolute;inset-inline-start:-8px;top:15px;border-style:solid;border-color:transparent #74beef;border-width:5px 8px 5px 0}" +
".qh:hover>span,.qh:focus>span{opacity:1;visibility:visible;transition:opacity .6s}" +
"p.sectionlead{margin:-4px 0 12px;color:var(--muted,inherit);font-size:.9rem;line-height:1.5}" +
"th{background:var(--th);color:var(--th-ink);font-weight:600;border-color:var(--th)}" +
"tbody tr:nth-child(even) td{background:var(--zebra)}";

    /// <summary>
    /// The tables of the administration pages: bordered cells, number and nowrap columns,
    /// the query help mark with its balloon, the section lead,
    /// a grey header row and zebra rows.
    /// </summary>
    ///
    public const string AdminTableCss = "table{border-collapse:collapse;margin:0 0 16px;font-size:.9rem}" +
"th,td{border:1px solid var(--line);padding:4px 8px;text-align:start;vertical-align:top}" +
"th.num,td.num{text-align:end;font-variant-numeric:tabular-nums}" +
"th.cc,td.cc{text-align:center;white-space:nowrap;overflow-wrap:normal}" +
"th.nw,td.nw{white-space:nowrap;overflow-wrap:normal}" +
".qh{position:relative;display:inline-block;width:16px;height:16px;margin-inline-start:5px;vertical-align:middle;cursor:help;background:url(\"data:image/svg+xml,%3Csvg id=%22Layer_1%22 xmlns=%22http://www.w3.org/2000/svg%22 xmlns:xlink=%22http://www.w3.org/1999/xlink%22 width=%2215.764%22 height=%2215.764%22 viewBox=%220 0 15.764 15.764%22 enable-background=%22new 0 0 15.764 15.764%22%3E%3Ccircle fill=%22%2347aff3%22 cx=%227.882%22 cy=%227.882%22 r=%227.882%22/%3E%3Cg%3E%3Cpath fill=%22%23fff%22 d=%22M8.931 3.657c0 .547-.411 1.003-1.064 1.003-.623.0-1.034-.456-1.034-1.003.0-.578.426-1.018 1.049-1.018C8.52 2.639 8.915 3.079 8.931 3.657zM6.939 13.125V5.724h1.87v7.401H6.939z%22/%3E%3C/g%3E%3C/svg%3E\") center/cover no-repeat;flex:none}" +
".qh>span{position:absolute;inset-inline-start:26px;top:-10px;z-index:999;min-width:250px;max-width:360px;padding:10px;background:#74beef;color:#fff;border-radius:5px;box-shadow:2px 2px 0 #177dbf;font-size:.85rem;font-weight:400;line-height:1.4;text-align:start;text-transform:none;white-space:normal;opacity:0;visibility:hidden;transition:opacity .3s}" +
".qh>span::after{content:'';position:absolute;inset-inline-start:-8px;top:15px;border-style:solid;border-color:transparent #74beef;border-width:5px 8px 5px 0}" +
".qh:hover>span,.qh:focus>span{opacity:1;visibility:visible;transition:opacity .6s}" +
"p.sectionlead{margin:-4px 0 12px;color:var(--muted,inherit);font-size:.9rem;line-height:1.5}" +
"th{background:var(--th);color:var(--th-ink);font-weight:600;border-color:var(--th)}" +
"tbody tr:nth-child(even) td{background:var(--zebra)}";

    /// <summary>
    /// The role mark on the top bar: a white-bordered reddish marker.
    /// </summary>
    ///
    public const string RoleBadgeCss = ".rolebadge{display:inline-block;flex:none;background:#a32d2d;border:1px solid rgba(255,255,255,.35);border-radius:4px;color:#fff;cursor:default;font-size:12px;font-weight:500;line-height:18px;padding:1px 7px;white-space:nowrap;margin-inline-end:12px}";

    /// <summary>
    /// The drop-downs' script: a click outside an open drop-down closes it,
    /// Escape closes it and returns focus to its summary,
    /// and a language drop-down submits its form on a changed choice.
    /// </summary>
    ///
    public const string Script = "<script>(function(){'use strict';" +
"document.addEventListener('click',function(e){var o=e.target.closest?e.target.closest('details.apps,details.me'):null;document.querySelectorAll('details.apps[open],details.me[open]').forEach(function(d){if(d!==o){d.open=false;}});});" +
"document.addEventListener('keydown',function(e){if(e.key==='Escape'){var d=document.querySelector('details.apps[open],details.me[open]');if(d){d.open=false;d.querySelector('summary').focus();}}});" +
"document.querySelectorAll('select[data-switch]').forEach(function(s){var start=s.value,arrow=0;" +
"s.addEventListener('keydown',function(e){if(e.key==='Enter'&&s.value!==start){e.preventDefault();s.form.submit();}else if(/^(Arrow|Page|Home|End)/.test(e.key)||e.key.length===1){arrow=Date.now();}});" +
"s.addEventListener('change',function(){if(Date.now()-arrow>50&&s.value!==start){s.form.submit();}});});" +
"})();</script>\n";

    /// <summary>
    /// The application launcher's grid icon.
    /// </summary>
    ///
    private const string LauncherIcon = "<svg viewBox=\"0 0 32 32\" width=\"25\" height=\"25\" aria-hidden=\"true\" focusable=\"false\"><g fill=\"#fff\"><rect x=\"2.657\" y=\"2.667\" width=\"6.338\" height=\"6.339\"/><rect x=\"12.768\" y=\"2.667\" width=\"6.341\" height=\"6.339\"/><rect x=\"22.882\" y=\"2.667\" width=\"6.338\" height=\"6.339\"/><rect x=\"2.657\" y=\"12.83\" width=\"6.338\" height=\"6.341\"/><rect x=\"12.768\" y=\"12.83\" width=\"6.341\" height=\"6.341\"/><rect x=\"22.882\" y=\"12.83\" width=\"6.338\" height=\"6.341\"/><rect x=\"2.657\" y=\"22.993\" width=\"6.338\" height=\"6.34\"/><rect x=\"12.768\" y=\"22.993\" width=\"6.341\" height=\"6.34\"/><rect x=\"22.882\" y=\"22.993\" width=\"6.338\" height=\"6.34\"/></g></svg>";

    /// <summary>
    /// The contact bar's phone icon.</summary>
    ///
    private const string PhoneIcon = "<svg viewBox=\"0 0 32 32\" width=\"16\" height=\"16\" aria-hidden=\"true\" focusable=\"false\"><path fill=\"#fff\" d=\"M5.197.034c.967-.559 7.985 6.031 7.842 7.622-.141 1.57-3.951 4.451-3.951 5.07.0.608.206 2.812 3.477 6.029 3.264 3.223 6.17 4.529 6.931 4.458.77-.071 4.174-4.115 4.935-4.187s6.586 3.781 7.563 8.022c.203.828-3.474 4.936-8.398 4.936-4.934.0-11.377-3.629-16.177-8.363C2.638 18.896-5.347 6.275 5.197.034z\"/></svg>";

    /// <summary>
    /// The contact bar's envelope icon.</summary>
    ///
    private const string MailIcon = "<svg viewBox=\"0 0 32 32\" width=\"16\" height=\"16\" aria-hidden=\"true\" focusable=\"false\"><path fill=\"#fff\" d=\"M2 27l8.426-9.609 5.57 3.482 5.574-3.482L30.001 27H2zM.473 26.24C.187 25.898.0 25.475.0 24.998V9.372l8.988 6.87L.473 26.24zm31.049.0-8.518-9.999L32 9.372v15.626C32 25.475 31.803 25.898 31.522 26.24zM15.997 16.996.0 6.999C0 5.892.891 5 2 5h28C31.102 5 32 5.892 32 6.999L15.997 16.996z\"/></svg>";

    /// <summary>
    /// The top bar's help icon: a question mark in a round blue badge.</summary>
    ///
    private const string HelpIcon = "<svg viewBox=\"32 288 32 32\" width=\"20\" height=\"20\" aria-hidden=\"true\" focusable=\"false\"><circle fill=\"#48aff2\" stroke=\"#fff\" stroke-width=\"3\" cx=\"47.908\" cy=\"303.852\" r=\"13.283\"/><path fill=\"#fff\" d=\"M46.314 307.279v-.721c0-.826.149-1.515.451-2.062.301-.548.824-1.114 1.575-1.7.896-.705 1.472-1.254 1.729-1.646.26-.391.39-.854.39-1.396.0-.631-.21-1.114-.631-1.453-.42-.338-1.024-.507-1.812-.507-.716.0-1.375.102-1.982.305-.607.202-1.201.446-1.779.731l-.945-1.981c1.523-.849 3.156-1.271 4.898-1.271 1.471.0 2.639.358 3.502 1.081.863.721 1.295 1.715 1.295 2.982.0.562-.083 1.063-.248 1.504-.165.438-.415.856-.749 1.254-.334.398-.909.916-1.729 1.557-.696.548-1.163 1.002-1.399 1.361-.235.359-.354.846-.354 1.451v.508h-2.211V307.279zM45.854 310.872c0-1.134.554-1.701 1.655-1.701.54.0.953.147 1.238.445.285.297.428.715.428 1.256.0.533-.146.955-.434 1.267-.289.312-.7.467-1.232.467s-.942-.149-1.228-.455C45.997 311.846 45.854 311.42 45.854 310.872z\"/></svg>";

    /// <summary>
    /// The profile icon: a round badge with a head in the bar's colour.</summary>
    ///
    private const string ProfileIcon = "<svg viewBox=\"0 0 32 32\" width=\"32\" height=\"32\" aria-hidden=\"true\" focusable=\"false\"><circle fill=\"#fff\" cx=\"15.438\" cy=\"16.5\" r=\"13.938\"/><circle class=\"ink\" cx=\"15.438\" cy=\"14.245\" r=\"5.973\"/><path class=\"ink\" d=\"M15.438 29.818c3.82.0 7.28-1.796 9.798-4.286-1.904-3.457-5.571-5.808-9.798-5.808-4.227.0-7.894 2.351-9.798 5.808C8.157 28.022 11.617 29.818 15.438 29.818z\"/></svg>";

    ///
    /// <summary>
    /// An administration table: a header row and one row per item,
    /// each column classed by its content.
    ///
    /// An optional strong and link per cell, for drill-down and score tables.
    /// </summary>
    ///
    public static string AdminTable(IReadOnlyList<string> headers, IEnumerable<object[]> rows,
        Func<object[], int, bool> strong = null, Func<object[], int, string> link = null)
    {
        // One encoder instance serves every header, cell and link target in the table.
        var c = HtmlEncoder.Default;
        // The rows are materialized once because they are walked twice: first to classify every
        // column and then to write the body. A lazy sequence might not survive a second
        // enumeration, or might redo its work.
        var all = rows.ToList();
        // Holds one CSS class per header, computed from the whole column before any markup is
        // written, so the th and every td of a column share the same class. An empty string means
        // the class attribute is left out entirely.
        var classes = new string[headers.Count];
        for (var i = 0; i < headers.Count; i++)
        {
            // Copies the index for the lambda. ToList runs the selection at once, so each column
            // is classified only from its own values. Rows shorter than the headers contribute
            // null for the missing cell. The i == 0 flag tells ColumnClass that it is classifying
            // the first column.
            var at = i;
            classes[i] = AdminPageKit.ColumnClass(all.Select(r => at < r.Length ? r[at] : null).ToList(), i == 0, AdminColumnKind.Auto);
        }

        // Header cells are encoded text with scope="col". The header count alone fixes the number
        // of columns, so any cells beyond it in a row are never written.
        var sb = new StringBuilder("<table><thead><tr>");
        for (var i = 0; i < headers.Count; i++)
            sb.Append("<th scope=\"col\"").Append(classes[i].Length > 0 ? " class=\"" + classes[i] + "\"" : string.Empty).Append('>').Append(c.Encode(headers[i])).Append("</th>");
        // With an empty row list the table still has its header row, followed by an empty tbody.
        sb.Append("</tr></thead><tbody>");
        foreach (var row in all)
        {
            sb.Append("<tr>");
            for (var i = 0; i < headers.Count; i++)
            {
                // A row shorter than the headers yields null here, and the null is still rendered
                // through CellText. The strong and link callbacks are never consulted for a null
                // cell.
                var value = i < row.Length ? row[i] : null;
                // Every ordinary value is encoded after CellText turns it into text, so markup
                // characters in data appear literally. For example, "a&b" becomes "a&amp;b".
                var text = c.Encode(AdminPageKit.CellText(value));
                // Strong is decided per cell from the whole row and the column index, so a
                // callback can compare a cell against others in its row.
                var isStrong = value != null && strong != null && strong(row, i);
                // A null target means no link. The target is encoded as an attribute value, so
                // ampersands in query strings come out as &amp;.
                var target = value != null && link != null ? link(row, i) : null;
                // A string starting with the U+0001 marker is handed whole to
                // AdminCharts.MarkedState. It skips both the encoding above and the strong
                // wrapping. Any other value uses its encoded text, wrapped in strong when the
                // callback says so. For example, a callback returning true for column 0 turns
                // "a&b" into <strong>a&amp;b</strong>.
                var body = value is string state && state.StartsWith('\u0001') ? AdminCharts.MarkedState(state)
                    : isStrong ? "<strong>" + text + "</strong>" : text;
                // The link wraps whatever body was chosen, marked or strong content included, so a
                // strong linked cell comes out as an anchor around a strong element.
                if (target != null) body = "<a href=\"" + c.Encode(target) + "\">" + body + "</a>";
                // The cell repeats the class computed for its column, so number and nowrap
                // alignment from AdminTableCss apply to the whole column.
                sb.Append("<td").Append(classes[i].Length > 0 ? " class=\"" + classes[i] + "\"" : string.Empty).Append('>').Append(body).Append("</td>");
            }

            sb.Append("</tr>");
        }

        // The closing tags are appended last, and the whole table is returned as one string, ready
        // for the main content of AdminPage.
        return sb.Append("</tbody></table>").ToString();
    }

    /// <summary>
    /// The top bar's role mark with its tooltip.
    /// </summary>
    ///
    public static string RoleBadge(string label, string toolTip)
    {
        // Both the label and the tooltip come from callers and are encoded. The tooltip goes into
        // the title attribute, so it shows on hover.
        var c = HtmlEncoder.Default;
        // Every badge carries the fixed id top-role and the rolebadge class that RoleBadgeCss
        // styles. AdminPage places it in the top bar right after the brand.
        return "<span class=\"rolebadge\" id=\"top-role\" title=\"" + c.Encode(toolTip) + "\">" + c.Encode(label) + "</span>";
    }

    /// <summary>
    /// The system operator's role badge in the given language.
    /// </summary>
    ///
    public static string SystemOperatorBadge(string language) => RoleBadge(role.In(language), roleTip.In(language));

    ///
    /// <summary>
    /// One complete administration page in the portal's frame:
    /// the document head, the top bar, the navigation, the main content and the footer.
    ///
    /// launcherHtml is the application launcher, placed before the brand.
    /// </summary>
    ///
    public static string AdminPage(string product, string title, string navHtml, string operatorName, string mainHtml, string launcherHtml = "", string userMenuHtml = "", string imagesPath = "", bool partOfDraritixCloud = false)
    {
        // One encoder serves the title, language, operator name and skip link text of the page.
        var html = HtmlEncoder.Default;
        // Trailing slashes are dropped so the sprite file names join with exactly one slash:
        // "/img/" and "/img" both give "/img/cloud-apps-sprite.svg". TrimEnd removes every
        // trailing slash, so "/" gives an empty base and root-level sprite paths. An empty or
        // relative imagesPath produces no sprite variables at all. The launcher and user-menu
        // icons that read --app-sprite, --icon-sprite and --icon-sprite-4 then show no image.
        var baseDir = imagesPath.TrimEnd('/');

        // Only a rooted path of plain path characters goes into the stylesheet,
        // so no quote or bracket reaches the head.
        var spriteVars = imagesPath.StartsWith('/') && imagesPath.All(c => char.IsAsciiLetterOrDigit(c) || c == '-' || c == '.' || c == '/' || c == '_')
            ? ":root{--app-sprite:url(" + baseDir + "/cloud-apps-sprite.svg);--icon-sprite:url(" + baseDir + "/cloud-icon-sprite.svg);--icon-sprite-4:url(" + baseDir + "/cloud-icon-sprite-4.svg)}"
            : string.Empty;

        // The language is read once and drives the lang attribute, the text direction, the skip
        // link, the brand's tagline and the footer texts. Only "ar" adds dir="rtl", which is what
        // Chrome's [dir=rtl] rules match. The html[lang="ar"] footer rules key on the same
        // attribute.
        var lang = SiteLanguage.Current;
        // The page is built as one concatenation in document order. AdminCss follows Chrome, so
        // its main rule, which flexes with no width cap, overrides Chrome's centered main. The top
        // bar holds the launcher, then the brand linking to /admin. The role badge follows only
        // when operatorName is non-empty. Next comes the given user menu, or, without one, a plain
        // name span when operatorName is non-empty. Footer links are Dutch for "nl" and English
        // for any other language. The closing script makes the launcher and user menu close on an
        // outside click or Escape.
        return "<!DOCTYPE html>\n" +
"<html lang=\"" + html.Encode(lang) + "\"" + (lang == "ar" ? " dir=\"rtl\"" : string.Empty) + ">\n" +
"<head>\n" +
"<meta charset=\"utf-8\">\n" +
"<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">\n" +
"<meta name=\"robots\" content=\"noindex\">\n" +
"<meta name=\"color-scheme\" content=\"light dark\">\n" +
"<meta name=\"theme-color\" content=\"#646464\" media=\"(prefers-color-scheme: light)\">\n" +
"<meta name=\"theme-color\" content=\"#2a2a2a\" media=\"(prefers-color-scheme: dark)\">\n" +
"<title>" + html.Encode(title) + " - " + html.Encode(product) + "</title>\n" +
"<style>" + Palette + Chrome + AdminCss + RoleBadgeCss + spriteVars + "</style>\n" +
"</head>\n" +
"<body>\n" +
"<a class=\"skip\" href=\"#main\">" + html.Encode(SkipToContent.In(lang)) + "</a>\n" +
"<header class=\"topbar\"><div class=\"bar\">" + launcherHtml + Brand("/admin", product, partOfDraritixCloud, SiteText.Translator(lang)) + (operatorName.Length == 0 ? string.Empty : SystemOperatorBadge(lang)) + (userMenuHtml.Length > 0 ? userMenuHtml : (operatorName.Length == 0 ? string.Empty : "<span class=\"who\">" + html.Encode(operatorName) + "</span>")) + "</div></header>\n" +
"<div class=\"shell\">\n" + navHtml + "<main id=\"main\">\n" +
mainHtml + "\n" +
"</main>\n" +
"</div>\n" +
Footer(DraritixFooterLinks.ToDraritixCloud(IconUrl.Value, lang == "nl" ? "nl" : "en"), SiteText.Translator(lang), string.Empty) + "<script>(function(){'use strict';" +
"document.addEventListener('click',function(e){var o=e.target.closest?e.target.closest('details.apps,details.me'):null;document.querySelectorAll('details.apps[open],details.me[open]').forEach(function(d){if(d!==o){d.open=false;}});});" +
"document.addEventListener('keydown',function(e){if(e.key==='Escape'){var d=document.querySelector('details.apps[open],details.me[open]');if(d){d.open=false;d.querySelector('summary').focus();}}});" +
"document.querySelectorAll('select[data-switch]').forEach(function(s){var start=s.value,arrow=0;" +
"s.addEventListener('keydown',function(e){if(e.key==='Enter'&&s.value!==start){e.preventDefault();s.form.submit();}else if(/^(Arrow|Page|Home|End)/.test(e.key)||e.key.length===1){arrow=Date.now();}});" +
"s.addEventListener('change',function(){if(Date.now()-arrow>50&&s.value!==start){s.form.submit();}});});" +
"})();</script>\n" +
"</body>\n" +
"</html>\n";
    }

    ///
    /// <summary>
    /// An image embedded in the assembly's Assets by name,
    /// cached after the first read, or null when there is none by that name.
    /// </summary>
    ///
    public static byte[] Asset(string name) => adminAssets.GetOrAdd(name, n =>
    {
        // Resource names are the assembly's Assets namespace plus the file name. For example
        // "draritix-logo.svg" is read as "Draritix.Web.Core.Site.Assets.draritix-logo.svg", with
        // the case kept exactly.
        using var stream = typeof(CloudTheme).Assembly.GetManifestResourceStream("Draritix.Web.Core.Site.Assets." + n);
        // A name with no embedded resource yields null. GetOrAdd stores that null, so later calls
        // return it without asking the assembly again, and ErrorImage relies on this null to pick
        // its fallback.
        if (stream == null) return null;

        // The resource stream is copied into memory so it can be disposed when the factory returns
        // while the bytes stay cached.
        using var copy = new MemoryStream();
        // Copies the whole resource in one call. Large images are therefore held in memory in full
        // for the rest of the cache's life.
        stream.CopyTo(copy);
        // Every caller receives the same cached array instance. When several first calls for one
        // name race, GetOrAdd may run this factory more than once, but it keeps only one array and
        // returns that one to all of them.
        return copy.ToArray();
    });

    ///
    /// <summary>
    /// The image name for an error status,
    /// unknown-error.svg for a status without an image of its own.</summary>
    ///
    public static string ErrorImage(int status) =>
        Asset("http" + status.ToString(CultureInfo.InvariantCulture) + ".svg") == null
            ? "unknown-error.svg"
            : "http" + status.ToString(CultureInfo.InvariantCulture) + ".svg";

    ///
    /// <summary>
    /// Replaces each '{res:CODE}' in a text by its translation.
    /// </summary>
    ///
    public static string Resolve(string text, Func<string, string> translate)
    {
        // A null text is treated as empty, so the result is never null and the loop below can run
        // safely.
        var result = text ?? string.Empty;
        // Placeholders have the form {res:CODE}. For example "Go to {res:fenladex_cloud_apps}"
        // becomes "Go to Apps" when no translation is served.
        const string open = "{res:";
        // Each pass searches from the start of the current result, so text that a translation put
        // in is scanned again as well.
        while (true)
        {
            // The search is ordinal, so the placeholder opening must be written exactly in lower
            // case: "{RES:" is left alone.
            var start = result.IndexOf(open, StringComparison.Ordinal);
            // With no opening left, every placeholder has been replaced.
            if (start < 0) break;
            // The closing brace taken is the first one after the opening, so a code never contains
            // '}'.
            var end = result.IndexOf('}', start);
            // An opening without a closing brace ends the loop. It stays as literal text, and so
            // does everything after it, later placeholders included. For example, "a {res:x" comes
            // back unchanged.
            if (end < 0) break;

            // Worked example: in "Hi {res:k}!" start is 3 and end is 9. The code starts at 3 + 5 =
            // 8 and has length 9 - 3 - 5 = 1, giving "k". If translate echoes "k" and EnglishTexts
            // has no entry for it, Text gives "K", so the result is "Hi K!".
            result = result.Substring(0, start) + Text(result.Substring(start + open.Length, end - start - open.Length), translate)
                   + result.Substring(end + 1);
        }

        // The result is the text with every well-formed placeholder replaced. It is not
        // HTML-encoded here; callers such as AppLauncher encode it when writing markup.
        return result;
    }

    /// <summary>
    /// English texts of the translation keys the chrome uses.
    /// </summary>
    ///
    public static readonly IReadOnlyDictionary<string, string> EnglishTexts = new Dictionary<string, string>(StringComparer.Ordinal)
    {
        ["fenladex_cloud_draritix_logo_alt"] = "Draritix Logo",
        ["fenladex_cloud_apps"] = "Apps",
        ["fenladex_cloud_corp_invsw_country_name_shorter"] = "Netherlands",
        ["fenladex_cloud_privacy_policy"] = "Privacy Policy",
        ["fenladex_cloud_support"] = "Support",
        ["fenladex_cloud_start_page"] = "start page",
        ["fenladex_cloud_aria_support_start_page"] = "Draritix support start page",
        ["fenladex_cloud_support_forums"] = "Support Forums",
        ["fenladex_cloud_cloud_aria_support_forums"] = "Draritix Support Forums",
        ["fenladex_cloud_videos"] = "Videos",
        ["fenladex_cloud_aria_videos_start_page"] = "Videos page",
        ["fenladex_cloud_sales_phone"] = "Sales Phone",
        ["fenladex_cloud_aria_main_sales_phone"] = "Draritix Sales Phone",
        ["fenladex_cloud_email"] = "Email",
        ["fenladex_cloud_aria_email_address"] = "Draritix email address",
        ["fenladex_cloud_office_hours"] = "Office Hours",
        ["fenladex_cloud_chamber_of_commerce"] = "Chamber of Commerce",
        ["fenladex_cloud_managing_director"] = "Managing Director",
        ["fenladex_cloud_company_domiciled_in"] = "Company domiciled in",
        ["fenladex_cloud_founded"] = "Founded",
        ["fenladex_cloud_2012_naics"] = "2012 NAICS",
        ["fenladex_cloud_vat"] = "VAT",
        ["fenladex_cloud_bank"] = "Bank",
        ["fenladex_cloud_draritix_cloud"] = "Draritix Cloud",
        ["fenladex_cloud_product_documentation"] = "Product Documentation",
        ["fenladex_cloud_data_models"] = "Data Models",
        ["fenladex_cloud_software_downloads"] = "Software Downloads",
        ["fenladex_cloud_book_consultant"] = "Book a Consultant",
        ["fenladex_cloud_leave_public_review"] = "Leave Public Review",
        ["fenladex_cloud_vt_title"] = "Valuta Tools for Exact Online",
        ["fenladex_cloud_gmr_title"] = "Get My Report for Exact Online",
        ["fenladex_cloud_draritix_general_phone_number"] = "Draritix general phone number",
        ["fenladex_cloud_draritix_general_email_address"] = "Draritix general email address",
        ["fenladex_cloud_log_in_sign_up"] = "Log In / Sign Up",
        ["fenladex_cloud_part_of_draritix_cloud_lc"] = "part of draritix cloud",
        ["fenladex_cloud_settings"] = "Settings",
        ["fenladex_cloud_my_profile"] = "My Profile",
        ["fenladex_cloud_log_out"] = "Log Out",
        ["fenladex_cloud_node"] = "Node",
        ["fenladex_cloud_version"] = "Version",
        ["fenladex_cloud_time_utc"] = "Time (UTC)",
    };

    ///
    /// <summary>
    /// The text of a translation key: the translation when it differs from the key,
    /// else the English text, else the key's words capitalized.
    /// </summary>
    ///
    public static string Text(string code, Func<string, string> translate)
    {
        // The translator is asked first for every key, including keys listed in EnglishTexts, so a
        // served translation always takes precedence over the built-in English.
        var served = translate(code);
        // A blank answer, or the key echoed back unchanged, counts as no translation. For example,
        // translate("k") returning "k" falls through to the next step.
        if (!string.IsNullOrWhiteSpace(served) && !string.Equals(served, code, StringComparison.Ordinal)) return served;
        // The built-in English is the second choice, looked up with ordinal, case-sensitive keys.
        // Failing that, the key is turned into words. An empty key has no words and gives an empty
        // string. Doubled underscores are skipped by RemoveEmptyEntries, so "x__y" becomes "X Y",
        // and the rest of each word keeps its case.
        if (EnglishTexts.TryGetValue(code, out var words)) return words;

        // The last resort strips the fenladex_cloud_ prefix and capitalizes each word. For example
        // "fenladex_cloud_help_desk" becomes "Help Desk". Keys with any other prefix keep it, so
        // "fenladex_web_x" becomes "Fenladex Web X".
        return string.Join(' ', code.Replace("fenladex_cloud_", string.Empty, StringComparison.Ordinal).Split('_', StringSplitOptions.RemoveEmptyEntries)
            .Select(c => char.ToUpperInvariant(c[0]) + c.Substring(1)));
    }

    /// <summary>
    /// The application launcher: every configured application with a title and an https address,
    /// each title and address resolved first.
    ///
    /// Empty when none qualifies.
    /// </summary>
    ///
    public static string AppLauncher(IEnumerable<AppLauncherAppConfig> apps, Func<string, string> translate, string label)
    {
        // One encoder serves the titles, addresses, rel values and the label.
        var html = HtmlEncoder.Default;
        // The items are collected first so the whole launcher can be left out when no application
        // qualifies.
        var items = new StringBuilder();
        // A null list of applications is treated as empty and gives no launcher.
        foreach (var app in apps ?? Enumerable.Empty<AppLauncherAppConfig>())
        {
            // The title and the address each go through Resolve, so configured values may contain
            // {res:...} placeholders that are translated before they are checked.
            var title = Resolve(app.Title, translate);
            var url = Resolve(app.ActionUrl, translate);
            if (title.Length == 0 || !url.StartsWith("https://", StringComparison.Ordinal)) continue;

            // Only the letters and digits of the configured icon class go into the class attribute.
            var icon = new string((app.IconClassName ?? string.Empty).Where(char.IsAsciiLetterOrDigit).ToArray());
            // The filtered icon name follows "app" in the class attribute, and Chrome's
            // .app.<name>::before rules use it to pick the application's tile from the sprite; an
            // unknown name shows the sprite's first tile. A null rel defaults to nofollow. The
            // title is marked translate="no" so page translators leave it unchanged.
            items.Append("<li><a class=\"app ").Append(icon).Append("\" rel=\"").Append(html.Encode(app.ActionUrlRel ?? "nofollow")).Append("\" href=\"").Append(html.Encode(url)).Append("\"><span translate=\"no\">").Append(html.Encode(title)).Append("</span></a></li>");
        }

        // With no qualifying application the result is empty, and the caller's top bar carries no
        // launcher at all.
        if (items.Length == 0) return string.Empty;
        // The summary and the nav share the label as their accessible name, and the visible "Apps"
        // header is aria-hidden, so screen readers announce the label only. Script closes an open
        // details.apps on an outside click or Escape.
        return "<details class=\"apps\"><summary aria-label=\"" + html.Encode(label) + "\">" + LauncherIcon + "</summary>" +
               "<nav class=\"appmenu\" aria-label=\"" + html.Encode(label) + "\"><div class=\"apphd\" aria-hidden=\"true\">" + html.Encode(Text("fenladex_cloud_apps", translate)) + "</div><ul>" + items + "</ul></nav></details>";
    }

    ///
    /// <summary>
    /// A top bar brand: the logo, then the product's name,
    /// with the translated "part of draritix cloud" tagline below it when asked.
    /// </summary>
    ///
    public static string Brand(string href, string productName, bool partOfDraritixCloud, Func<string, string> translate)
    {
        // One encoder serves the link target, the product name and the tagline.
        var html = HtmlEncoder.Default;
        // The href is encoded as an attribute value, and the fixed logo SVG goes before the names.
        var brand = new StringBuilder("<a class=\"brand\" href=\"");
        brand.Append(html.Encode(href)).Append("\">").Append(Logo);
        // The nested spans match Chrome's .brand .names rules, which stack the tagline under the
        // name and underline only the first span on hover. The stylesheet hides the tagline on
        // windows narrower than 520 pixels.
        if (partOfDraritixCloud)
        {
            // The tagline text comes through Text, so without a translation it uses the lower-case
            // English entry.
            brand.Append("<span class=\"names\"><span translate=\"no\">").Append(html.Encode(productName)).Append("</span>" +
                         "<span class=\"tagline\">").Append(html.Encode(Text("fenladex_cloud_part_of_draritix_cloud_lc", translate))).Append("</span></span>");
        }
        else
        {
            // Without the tagline, the name is a single span that the .brand span rule lower-cases
            // and truncates with an ellipsis.
            brand.Append("<span translate=\"no\">").Append(html.Encode(productName)).Append("</span>");
        }

        // The anchor is closed last and returned as one string. AdminPage places it after the
        // launcher and links it to /admin.
        return brand.Append("</a>").ToString();
    }

    /// <summary>
    /// The top bar's end: the general number as a phone link and the general email as a mailto
    /// link, each only when configured, then the help link and the log-on link,
    /// each only when given.
    /// </summary>
    ///
    public static string TopBarEnd(string phoneNumber, string emailAddress, string helpUrl, string helpLabel, string logOnUrl, Func<string, string> translate)
    {
        // One encoder serves every address, label and value in the bar's end.
        var html = HtmlEncoder.Default;
        var bar = new StringBuilder();
        // A null value counts as empty, and the value is trimmed, so a whitespace-only phone
        // number counts as absent.
        var phone = (phoneNumber ?? string.Empty).Trim();
        // The email address gets the same treatment: null and whitespace-only addresses are left
        // out.
        var email = (emailAddress ?? string.Empty).Trim();
        // The contact group appears only when at least one of the two is present. It is marked
        // translate="no" so the number and address are not altered.
        if (phone.Length > 0 || email.Length > 0)
        {
            bar.Append("<div class=\"contact\" translate=\"no\">");
            // Only a phone number left non-empty by the trim gets its own link.
            if (phone.Length > 0)
            {
                // The tel: target has all whitespace removed while the visible value keeps its
                // spacing, so "+1 555 0100" links to tel:+15550100. The visually hidden label ends
                // with a space so screen readers keep it apart from the number. Under 1100 pixels
                // the stylesheet hides the value and leaves the icon.
                bar.Append("<a class=\"tel\" href=\"tel:").Append(html.Encode(new string(phone.Where(c => !char.IsWhiteSpace(c)).ToArray()))).Append("\">")
                    .Append(PhoneIcon).Append("<span class=\"vh\">").Append(html.Encode(Text("fenladex_cloud_draritix_general_phone_number", translate))).Append(" </span>" +
                            "<span class=\"value\">").Append(html.Encode(phone)).Append("</span></a>");
            }

            // The email link is written after the phone link, independently of it.
            if (email.Length > 0)
            {
                // The address goes into mailto: unchanged after trimming, encoded as an attribute
                // value. The hidden label precedes the visible address as for the phone.
                bar.Append("<a class=\"mail\" href=\"mailto:").Append(html.Encode(email)).Append("\">")
                    .Append(MailIcon).Append("<span class=\"vh\">").Append(html.Encode(Text("fenladex_cloud_draritix_general_email_address", translate))).Append(" </span>" +
                            "<span class=\"value\">").Append(html.Encode(email)).Append("</span></a>");
            }

            // Closes the contact group, which therefore holds one or two links.
            bar.Append("</div>");
        }

        // The help link appears only for a non-blank address. The help label serves both as its
        // tooltip and as the hidden text that screen readers announce.
        if (!string.IsNullOrWhiteSpace(helpUrl))
            bar.Append("<a class=\"help\" rel=\"help\" href=\"")
               .Append(html.Encode(helpUrl)).Append("\" title=\"").Append(html.Encode(helpLabel)).Append("\">")
               .Append(HelpIcon).Append("<span class=\"vh\">").Append(html.Encode(helpLabel)).Append("</span></a>");

        // The log-on link appears only for a non-blank address. It is marked nofollow, and its
        // tooltip and hidden text come from the same translated key.
        if (!string.IsNullOrWhiteSpace(logOnUrl))
        {
            // Fetched once and used twice, for the title attribute and the visually hidden span.
            var logOn = Text("fenladex_cloud_log_in_sign_up", translate);
            bar.Append("<a class=\"profile\" rel=\"nofollow\" href=\"")
               .Append(html.Encode(logOnUrl)).Append("\" title=\"").Append(html.Encode(logOn)).Append("\">")
               .Append(ProfileIcon).Append("<span class=\"vh\">").Append(html.Encode(logOn)).Append("</span></a>");
        }

        // The order is fixed: contact group, help, log-on. With nothing configured the result is
        // an empty string.
        return bar.ToString();
    }

    /// <summary>
    /// The top bar's account menu: a drop-down showing the user's name,
    /// holding the profile link (only for an https address) and the log-out link,
    /// with the node's name, the version and the current UTC time below.
    ///
    /// The user's initials replace the profile icon when given.
    /// </summary>
    ///
    public static string UserMenu(string name, string profileUrl, string logOutUrl, string nodeName, string version, DateTime nowUtc, Func<string, string> translate, string initials = null)
    {
        // One encoder serves the name, addresses, node, version and time.
        var html = HtmlEncoder.Default;
        // Encoded once and reused for the summary's label, the list header and the nav's label. It
        // is appended below without being encoded again.
        var settings = html.Encode(Text("fenladex_cloud_settings", translate));
        // The summary's accessible name is "name - Settings". When initials are given they replace
        // the profile icon, in an aria-hidden span. The arrow span flips when the details is open,
        // by the rules in UserMenuCss.
        var menu = new StringBuilder(
            "<details class=\"me\"><summary aria-label=\"" + html.Encode(name) + " - " + settings + "\">" +
            "<span class=\"who\" translate=\"no\">").Append(html.Encode(name)).Append("</span>" +
            "<span class=\"arrow\" aria-hidden=\"true\"></span>")
            .Append(string.IsNullOrEmpty(initials) ? ProfileIcon : "<span class=\"av\" aria-hidden=\"true\">" + html.Encode(initials) + "</span>")
            .Append("</summary>");
        // The visible header is aria-hidden because the nav carries the same text as its label.
        menu.Append("<div class=\"settingsList\"><div class=\"listHeader\" aria-hidden=\"true\"><span>").Append(settings).Append("</span></div><nav aria-label=\"").Append(settings).Append("\"><ul>");
        if (!string.IsNullOrWhiteSpace(profileUrl) && profileUrl.StartsWith("https://", StringComparison.Ordinal))
            menu.Append("<li class=\"my-profile\"><a rel=\"nofollow\" href=\"").Append(html.Encode(profileUrl)).Append("\">").Append(html.Encode(Text("fenladex_cloud_my_profile", translate))).Append("</a></li>");

        // The log-out link is always present, after the optional profile link, and the two items
        // close the nav.
        menu.Append("<li class=\"logoff\"><a rel=\"nofollow\" href=\"").Append(html.Encode(logOutUrl)).Append("\">").Append(html.Encode(Text("fenladex_cloud_log_out", translate))).Append("</a></li></ul></nav>");
        // The first footer row shows the node's name as a badge. translate="no" keeps the node and
        // version values exactly as given.
        menu.Append("<div class=\"listFooter\"><span>").Append(html.Encode(Text("fenladex_cloud_node", translate))).Append(":</span><span class=\"node\" translate=\"no\">").Append(html.Encode(nodeName)).Append("</span>");
        // The version follows on the same row; the CSS pushes it to the far end after the node
        // badge.
        menu.Append("<span>").Append(html.Encode(Text("fenladex_cloud_version", translate))).Append(":</span><span translate=\"no\">").Append(html.Encode(version)).Append("</span></div>");
        // The time is written day-month-year with a 24-hour clock under the invariant culture, so
        // separators and digits never follow the server's culture. The caller supplies nowUtc, so
        // this method reads no clock. The same append closes the list and the details.
        menu.Append("<div class=\"listFooter\"><span>").Append(html.Encode(Text("fenladex_cloud_time_utc", translate))).Append(":</span><span>").Append(html.Encode(nowUtc.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture))).Append("</span></div></div></details>");
        // The result is inserted into AdminPage's top bar as userMenuHtml, and it replaces the
        // plain operator name there.
        return menu.ToString();
    }

    ///
    /// <summary>
    /// A style giving the top bar a deviating background,
    /// and nothing for an empty value or one holding characters
    /// that could break out of the declaration.</summary>
    ///
    public static string DeviatingBannerStyle(string backgroundCss)
    {
        // A blank value gives nothing. A value holding '<', '>', '{', '}' or ';' also gives
        // nothing, because it could close the style element, the rule or the declaration. For
        // example, "#8a1c1c" is accepted and "red;color:x" is rejected.
        if (string.IsNullOrWhiteSpace(backgroundCss) || backgroundCss.IndexOfAny(new[] { '<', '>', '{', '}', ';' }) >= 0) return string.Empty;
        // The value is trimmed after the check. The rule has the same selector as Chrome's .topbar
        // background, so it wins only when it comes after that stylesheet in the document.
        return "<style>.topbar{background:" + backgroundCss.Trim() + "}</style>\n";
    }

    ///
    /// <summary>
    /// The configuration of the footer the pages carry under their main.
    /// </summary>
    ///
    public static DraritixFooterConfig FooterConfig { get; set; } = new();

    ///
    /// <summary>
    /// The footer for a page, configured by FooterConfig,
    /// with its links, translated texts and optional extra items.
    /// </summary>
    ///
    public static string Footer(DraritixFooterLinks links, Func<string, string> translate, string moreItemsHtml)
        => DraritixFooter.Html(FooterConfig, links, translate, moreItemsHtml, string.Empty) + "\n";
}
