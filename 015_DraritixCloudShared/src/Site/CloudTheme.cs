namespace Draritix.Cloud.Shared.Site;

/// <summary>Site theme and accessibility building blocks for the C# pages and the self-hosted cloud administration area.
/// Pages stay readable without JavaScript: the application launcher and the account menu open with native details elements.</summary>
public static class CloudTheme
{
    /// <summary>
    /// Custom properties that the other stylesheets here read through var(); the first :root block
    /// holds the light values and the prefers-color-scheme dark block overrides only part of them.
    /// Variables the dark block leaves out, among them --brand, --button, --accent, --focus-bar,
    /// --field, --field-ink, --code-ink, --th-ink and every --plist variable, keep their light
    /// values in dark mode, so for example the own-account settings list stays light. The
    /// color-scheme:light dark declaration lets native form controls and scrollbars follow the
    /// system scheme as well.
    /// </summary>
    public const string Palette = ":root{color-scheme:light dark;--page:#fff;--surface:#fff;--soft:#f5f6f7;"
        + "--bar:#646464;--bar-ink:#fff;--bar-ink-soft:#e3e3e3;"
        + "--ink:#1f2328;--ink-soft:#3f454b;--heading:#3d4246;--muted:#5b6168;"
        + "--link:#0e6aad;--brand:#2274bb;--button:#1769aa;--button-hover:#0f5a93;--accent:#48aff2;--focus:#0b5f99;--focus-bar:#f0b400;"
        + "--line:#d9dde1;--line-strong:#b9bfc5;--box:#767d84;--reply:#b9d9f0;--info:#e8f3fc;"
        + "--ok:#2e6b1f;--ok-bg:#eef6e8;--mark:#fff3b0;"
        + "--tint:#f0f1f3;--tint-ink:#3f454b;--topic:#e7f1fa;--topic-ink:#0b5f99;"
        + "--warm:#fff4dc;--warm-ink:#7a4b00;--chip:#eef7fd;"
        + "--code:#2b2b2b;--code-ink:#f1f1f1;"
        + "--th:#5f6368;--th-ink:#fff;--zebra:#fafbfc;"
        + "--field:#fff;--field-ink:#1f2328;--field-line:#b9bfc5;--foot:#f5f6f7;--foot-ink:#5b6168;--foot-link:#3f454b;"
        + "--image-filter:none;"
        + "--launcher:#bfbfbf;--launcher-open:#bfbfbf;--menu:#dee0e4;--menu-item:#e9ebed;--menu-ink:#464646;"
        + "--plist:#fff;--plist-ink:#000;--plist-line:#646464;--plist-band:#dee0e4;--plist-band-ink:#5f5f5f;--plist-hover:#e2f4ff;--plist-badge:#707070;--plist-focus:#0b5f99}"
        + "@media(prefers-color-scheme:dark){:root{"
        + "--page:#191919;--surface:#282828;--soft:#2a2a2a;"
        + "--bar:#2a2a2a;--bar-ink:#fff;--bar-ink-soft:#bfbfbf;"
        + "--ink:#fff;--ink-soft:#e3e3e3;--heading:#fff;--muted:#bdbdbd;"
        + "--link:#47aff3;--button-hover:#2274bb;--focus:#f0b400;"
        + "--line:#646464;--line-strong:#8a8a8a;--box:#a0a0a0;--reply:#2f5f86;--info:#1d3346;"
        + "--ok:#8fd16a;--ok-bg:#1f3318;--mark:#5c4d00;"
        + "--tint:#3a3a3a;--tint-ink:#e3e3e3;--topic:#1d3346;--topic-ink:#9fd3f7;"
        + "--warm:#3d2f0f;--warm-ink:#f5c56b;--chip:#1d3346;"
        + "--code:#101010;"
        + "--th:#3e3e3e;--zebra:#222;"
        + "--field-line:#8a8a8a;--foot:#575757;--foot-ink:#fff;--foot-link:#fff;--image-filter:brightness(.75) contrast(1.2);"
        + "--launcher:#bfbfbf;--launcher-open:#bfbfbf;--menu:#2a2a2a;--menu-item:#1e1e1e;--menu-ink:#e6e8ea}}";

    // Layout, top bar, application launcher and footer: Open Sans where present, otherwise the system font,
    // with breakpoints at 1099 and 519 pixels.
    public const string Chrome = "*{box-sizing:border-box}html{-webkit-text-size-adjust:100%;background:var(--page)}body{margin:0;min-height:100vh;display:flex;flex-direction:column;font-family:'Open Sans',system-ui,-apple-system,'Segoe UI',Roboto,sans-serif;color:var(--ink);background:var(--page);line-height:1.6}"
        + "a{color:var(--link)}a:hover{text-decoration-thickness:2px}a:focus-visible,button:focus-visible,input:focus-visible,select:focus-visible,summary:focus-visible,pre:focus-visible,table:focus-visible{outline:3px solid var(--focus);outline-offset:2px}"
        + ".skip{position:absolute;inset-inline-start:-999px;top:0}.skip:focus{inset-inline-start:8px;top:8px;background:var(--page);color:var(--ink);padding:8px 12px;z-index:9}.vh{position:absolute!important;width:1px;height:1px;padding:0;margin:-1px;overflow:hidden;clip:rect(0,0,0,0);white-space:nowrap;border:0}"
        + ".topbar{background:var(--bar);color:var(--bar-ink)}.topbar .bar{display:flex;flex-wrap:wrap;align-items:center;gap:0 16px;min-height:42px;padding-inline-end:16px}.topbar a{color:var(--bar-ink)}.topbar :focus-visible{outline-color:var(--focus-bar)}"
        + ".brand{display:flex;align-items:center;gap:5px;min-width:0;min-height:42px;text-decoration:none;font-size:1rem;font-weight:300;margin-inline:16px auto;white-space:nowrap}.topbar .apps+.brand{margin-inline-start:-6px}.brand span{text-transform:lowercase;overflow:hidden;text-overflow:ellipsis}.brand:hover span{text-decoration:underline}"
        + ".brand .names{display:flex;flex-direction:column;min-width:0;line-height:16px}.brand .names .tagline{font-size:13px;line-height:13px;margin-top:2px;color:var(--bar-ink-soft)}.brand:hover .names,.brand:hover .names .tagline{text-decoration:none}.brand:hover .names>span:first-child{text-decoration:underline}.logo{display:block;flex:none}"
        + "details.apps{position:relative;align-self:stretch;flex:none}details.apps>summary{list-style:none;cursor:pointer;width:45px;height:100%;min-height:42px;background:var(--launcher);display:flex;align-items:center;justify-content:center}details.apps>summary::-webkit-details-marker{display:none}details.apps>summary svg{display:block;flex:none}details.apps>summary:hover,details.apps[open]>summary{background:var(--launcher-open)}"
        + ".appmenu{position:absolute;top:100%;inset-inline-start:0;width:260px;max-width:calc(100vw - 16px);max-height:calc(100vh - 56px);overflow-y:auto;background:var(--menu);box-shadow:2px 0 5px 0 rgba(0,0,0,.25);z-index:30;color:var(--menu-ink)}.appmenu .apphd{background:var(--bar);color:var(--bar-ink);font-size:1rem;font-weight:300;padding:9px 14px}"
        + ".appmenu ul{list-style:none;margin:5px;padding:0}.topbar .appmenu a.app{display:flex;align-items:center;gap:8px;min-height:42px;background:var(--menu-item);color:var(--menu-ink);font-size:.9rem;margin-bottom:5px;padding:5px;text-decoration:none}.topbar .appmenu a.app:hover,.topbar .appmenu a.app:focus-visible{background:var(--button);color:#fff;outline-offset:-3px}"
        + ".appmenu a.app::before{content:'';flex:none;width:32px;height:32px;background:var(--app-sprite) 0 0/200% no-repeat}"
        + ".appmenu .app.osr::before{background-position:100% 0}.appmenu .app.bo::before{background-position:0 11.25%}.appmenu .app.tt::before{background-position:0 44%}.appmenu .app.cq::before{background-position:100% 44%}.appmenu .app.ci::before{background-position:0 56%}.appmenu .app.ra::before{background-position:0 22.25%}.appmenu .app.pe::before{background-position:100% 11%}.appmenu .app.dn::before{background-position:100% 22.25%}.appmenu .app.kb::before{background-position:100% 33%}.appmenu .app.dd::before{background-position:0 33.25%}.appmenu .app.ct::before{background-position:0 67%}.appmenu .app.pr::before{background-position:100% 56%}.appmenu .app.dl::before{background-position:100% 66.6%}.appmenu .app.ao::before{background-position:0 77.7%}.appmenu .app.gm::before{background-position:0 88.8%}.appmenu .app.vt::before{background-position:100% 77.7%}"
        + ".topbar .contact{display:flex;flex:none;align-items:center;gap:0 12px}.topbar .contact a{display:flex;align-items:center;gap:5px;min-height:24px;font-size:.82rem;font-weight:600;text-decoration:none;white-space:nowrap}.topbar .contact a:hover .value{text-decoration:underline}[dir=rtl] .topbar .contact .tel .value{direction:ltr}.topbar .contact svg,.topbar .help svg,.topbar .profile svg{display:block;flex:none}"
        + ".topbar .help,.topbar .profile{display:flex;flex:none;align-items:center;justify-content:center;min-width:24px;min-height:24px}.topbar .profile .ink{fill:var(--bar)}"
        + "@media(max-width:1099px){.topbar .contact .value{position:absolute;width:1px;height:1px;overflow:hidden;clip:rect(0,0,0,0);white-space:nowrap}}"
        + "@media(max-width:519px){.topbar .contact{display:none}.brand .names .tagline{display:none}}"
        + "main{flex:1 0 auto;width:100%;max-width:1240px;margin:0 auto;padding:24px 16px 40px}"
        + ".contactFooter{align-items:flex-start;background:var(--foot);border-top:1px solid var(--accent);box-sizing:border-box;color:var(--foot-ink);display:flex;font-size:10.2px;line-height:normal;justify-content:center;margin:auto;padding:0 25px 0 10px;width:100%}.contactFooter div{margin:5px 25px}.contactFooter div ul{margin:0;padding:0}.contactFooter div ul li{list-style-type:none}.contactFooter div ul li a{color:var(--foot-link)}"
        + ".contactFooter .contactLine{background:var(--line-strong);height:50%;margin:0;transform:translateY(50%);width:1px}"
        + "html[lang=\"ar\"] .postalAddress li:nth-child(3){direction:ltr;display:flex}html[lang=\"ar\"] .postalAddress li:nth-child(3) span.postalCode{margin-right:5px}"
        + "@media only screen and (max-width:767px) and (orientation:portrait){.contactFooter{flex-direction:column;width:auto}}"
        + "@media only screen and (max-width:1023px) and (orientation:landscape){.contactFooter{box-sizing:border-box;flex-direction:column;width:100%}}"
        + "@media print{footer{display:none}}@media(prefers-reduced-motion:reduce){*{scroll-behavior:auto!important;transition:none!important}}";

    // Just the top bar, for pages whose own stylesheets carry everything else.
    // Below 1100 pixels the contact details turn icon-only; below 520 pixels the contact details and the tagline are hidden.
    public const string TopBarCss = ".vh{position:absolute!important;width:1px;height:1px;padding:0;margin:-1px;overflow:hidden;clip:rect(0,0,0,0);white-space:nowrap;border:0}"
        + ".topbar{background:var(--bar);color:var(--bar-ink)}.topbar .bar{display:flex;flex-wrap:wrap;align-items:center;gap:0 16px;min-height:42px;padding-inline-end:16px}.topbar a{color:var(--bar-ink)}.topbar :focus-visible{outline-color:var(--focus-bar)}"
        + ".brand{display:flex;align-items:center;gap:5px;min-width:0;min-height:42px;text-decoration:none;font-size:1rem;font-weight:300;margin-inline:16px auto;white-space:nowrap}.topbar .apps+.brand{margin-inline-start:-6px}.brand span{text-transform:lowercase;overflow:hidden;text-overflow:ellipsis}.brand:hover span{text-decoration:underline}"
        + ".brand .names{display:flex;flex-direction:column;min-width:0;line-height:16px}.brand .names .tagline{font-size:13px;line-height:13px;margin-top:2px;color:var(--bar-ink-soft)}.brand:hover .names,.brand:hover .names .tagline{text-decoration:none}.brand:hover .names>span:first-child{text-decoration:underline}.logo{display:block;flex:none}"
        + "details.apps{position:relative;align-self:stretch;flex:none}details.apps>summary{list-style:none;cursor:pointer;width:45px;height:100%;min-height:42px;background:var(--launcher);display:flex;align-items:center;justify-content:center}details.apps>summary::-webkit-details-marker{display:none}details.apps>summary svg{display:block;flex:none}details.apps>summary:hover,details.apps[open]>summary{background:var(--launcher-open)}"
        + ".appmenu{position:absolute;top:100%;inset-inline-start:0;width:260px;max-width:calc(100vw - 16px);max-height:calc(100vh - 56px);overflow-y:auto;background:var(--menu);box-shadow:2px 0 5px 0 rgba(0,0,0,.25);z-index:30;color:var(--menu-ink)}.appmenu .apphd{background:var(--bar);color:var(--bar-ink);font-size:1rem;font-weight:300;padding:9px 14px}"
        + ".appmenu ul{list-style:none;margin:5px;padding:0}.topbar .appmenu a.app{display:flex;align-items:center;gap:8px;min-height:42px;background:var(--menu-item);color:var(--menu-ink);font-size:.9rem;margin-bottom:5px;padding:5px;text-decoration:none}.topbar .appmenu a.app:hover,.topbar .appmenu a.app:focus-visible{background:var(--button);color:#fff;outline-offset:-3px}"
        + ".appmenu a.app::before{content:'';flex:none;width:32px;height:32px;background:var(--app-sprite) 0 0/200% no-repeat}"
        + ".appmenu .app.osr::before{background-position:100% 0}.appmenu .app.bo::before{background-position:0 11.25%}.appmenu .app.tt::before{background-position:0 44%}.appmenu .app.cq::before{background-position:100% 44%}.appmenu .app.ci::before{background-position:0 56%}.appmenu .app.ra::before{background-position:0 22.25%}.appmenu .app.pe::before{background-position:100% 11%}.appmenu .app.dn::before{background-position:100% 22.25%}.appmenu .app.kb::before{background-position:100% 33%}.appmenu .app.dd::before{background-position:0 33.25%}.appmenu .app.ct::before{background-position:0 67%}.appmenu .app.pr::before{background-position:100% 56%}.appmenu .app.dl::before{background-position:100% 66.6%}.appmenu .app.ao::before{background-position:0 77.7%}.appmenu .app.gm::before{background-position:0 88.8%}.appmenu .app.vt::before{background-position:100% 77.7%}"
        + ".topbar .contact{display:flex;flex:none;align-items:center;gap:0 12px}.topbar .contact a{display:flex;align-items:center;gap:5px;min-height:24px;font-size:.82rem;font-weight:600;text-decoration:none;white-space:nowrap}.topbar .contact a:hover .value{text-decoration:underline}[dir=rtl] .topbar .contact .tel .value{direction:ltr}.topbar .contact svg,.topbar .help svg,.topbar .profile svg{display:block;flex:none}"
        + ".topbar .help,.topbar .profile{display:flex;flex:none;align-items:center;justify-content:center;min-width:24px;min-height:24px}.topbar .profile .ink{fill:var(--bar)}"
        + "@media(max-width:1099px){.topbar .contact .value{position:absolute;width:1px;height:1px;overflow:hidden;clip:rect(0,0,0,0);white-space:nowrap}}"
        + "@media(max-width:519px){.topbar .contact{display:none}.brand .names .tagline{display:none}}";

    // Landing pages: a full-width hero, cards, numbered steps and a price block instead of the narrower main column.
    public const string Landing = ":root{--hero-from:#174f80;--hero-to:#1d6aa8;--price-line:#5f8f1f}"
        + "@media(prefers-color-scheme:dark){:root{--hero-from:#123c63;--hero-to:#185a91;--price-line:#8cc63f}}"
        + "main{max-width:none;padding:0}.wrap{max-width:1232px;margin:0 auto;padding:0 16px}"
        + ".hero{background:linear-gradient(120deg,var(--hero-from),var(--hero-to));color:#fff;padding:48px 0 52px}"
        + ".hero h1{font-size:clamp(2rem,5vw,3.6rem);font-weight:300;line-height:1.15;margin:0 0 20px;color:#fff;max-width:24ch}"
        + ".hero p{font-size:clamp(1.05rem,1.6vw,1.3rem);line-height:1.55;max-width:62ch;margin:0 0 28px}"
        + ".actions{display:flex;flex-wrap:wrap;gap:12px}"
        + ".button{display:inline-flex;align-items:center;min-height:44px;padding:8px 22px;border-radius:3px;border:1px solid var(--button);font-weight:600;font-size:1.02rem;text-decoration:none}"
        + ".button.primary{background:var(--button);color:#fff}.button.primary:hover{background:var(--button-hover)}"
        + ".button.secondary{background:transparent;color:var(--link);border-color:var(--link)}.button.secondary:hover{background:var(--info)}"
        + ".hero .button.primary{background:#fff;color:#0f4f85;border-color:#fff}.hero .button.primary:hover{background:#e8f3fc}"
        + ".hero .button.secondary{color:#fff;border-color:#fff}.hero .button.secondary:hover{background:rgba(255,255,255,.12)}"
        + ".hero :focus-visible{outline-color:#f0b400}"
        + "section.block{padding:36px 0 8px}section.block h2{font-size:1.5rem;font-weight:400;color:var(--heading);margin:0 0 18px}"
        + ".cards{display:grid;grid-template-columns:repeat(auto-fill,minmax(min(100%,300px),1fr));gap:20px;list-style:none;margin:0;padding:0}"
        + ".cards li{background:var(--surface);border:1px solid var(--line);border-top:5px solid var(--accent);padding:16px 22px 18px}"
        + ".cards h3,.steps h3{font-size:1.15rem;font-weight:600;margin:0 0 8px;color:var(--heading)}.cards p,.steps p{margin:0;color:var(--ink-soft)}"
        + ".steps{display:grid;grid-template-columns:repeat(auto-fill,minmax(min(100%,300px),1fr));gap:20px;list-style:none;counter-reset:step;margin:0;padding:0}"
        + ".steps li{counter-increment:step;position:relative;padding:4px 0 0 56px}"
        + ".steps li::before{content:counter(step);position:absolute;inset-inline-start:0;top:0;width:40px;height:40px;border-radius:50%;background:var(--button);color:#fff;font-weight:600;display:flex;align-items:center;justify-content:center}"
        + ".price{border:1px solid var(--line);border-inline-start:8px solid var(--price-line);background:var(--surface);padding:24px 32px;margin:12px 0 40px}"
        + ".price .kicker{margin:0;color:var(--muted);font-size:1.05rem}.price h2{font-size:clamp(2rem,4vw,3rem);font-weight:300;margin:4px 0 8px}.price p{margin:0 0 20px;color:var(--ink-soft)}"
        + "@media(max-width:599px){.hero{padding:28px 0 32px}.price{padding:18px 18px}}";

    // Language switch: a select with a submit button, narrower on small screens.
    public const string LanguageSwitchCss = ".lang{display:flex;flex:none;gap:4px;align-items:center;margin:5px 0}.lang select,.lang button{font:inherit;font-size:.9rem;border:1px solid var(--field);border-radius:3px;background:var(--field);color:var(--field-ink);min-height:32px;padding:2px 6px}.lang select{cursor:pointer}.lang button{cursor:pointer}"
        + "@media(max-width:699px){.lang select{width:clamp(72px,calc(100vw - 232px),165px);text-overflow:ellipsis}}";

    // Inside head, before every stylesheet or inline style: browser chrome colour tracking the operating colour scheme.
    public const string HeadMeta = "<meta name=\"color-scheme\" content=\"light dark\">\n<meta name=\"theme-color\" content=\"#646464\" media=\"(prefers-color-scheme: light)\">\n<meta name=\"theme-color\" content=\"#2a2a2a\" media=\"(prefers-color-scheme: dark)\">\n";

    // The component is decorative: its parent always carries the accessible name.
    public const string Logo = """<svg class="logo" viewBox="0 0 32 32" width="32" height="32" aria-hidden="true" focusable="false"><defs><linearGradient id="logo-fill" x1="0" y1="0" x2="0" y2="1"><stop offset="0" stop-color="#66a0d6"/><stop offset="1" stop-color="#91b8e1"/></linearGradient></defs><rect width="32" height="32" rx="4" fill="url(#logo-fill)"/><g fill="#fff"><path d="M18.8 24.3c0 .7-.6 1.3-1.3 1.3s-1.3-.6-1.3-1.3v-6.9c0-.7.6-1.3 1.3-1.3s1.3.6 1.3 1.3zM11.3 24.3c0 .7-.6 1.3-1.3 1.3s-1.3-.6-1.3-1.3v-2.6c0-.7.6-1.3 1.3-1.3s1.3.6 1.3 1.3zM22.6 24.3c0 .7-.6 1.3-1.3 1.3s-1.3-.6-1.3-1.3v-8.4c0-.7.6-1.3 1.3-1.3s1.3.6 1.3 1.3zM13.8 19.3c-.7 0-1.3.6-1.3 1.3v3.7c0 .7.6 1.3 1.3 1.3s1.3-.6 1.3-1.3v-3.7c0-.7-.6-1.3-1.3-1.3z"/><path d="M29.4 14.9c-1-1-2.4-1.5-3.9-1.5h-.3c-.3-1.9-1.1-3.6-2.5-5-1.6-1.6-3.7-2.5-6-2.5-3.4 0-6.4 2-7.8 5-.4-.1-.8-.1-1.2-.1-1.5 0-2.8.6-2.9.6-1.1.5-2.1 1.4-2.7 2.4-.7 1.1-1.1 2.3-1.1 3.5 0 3.5 2.8 6.4 6.4 6.6v-1.8c-2.6-.1-4.6-2.2-4.6-4.8 0-1.9 1.1-3.5 2.8-4.3 0 0 1-.5 2.1-.5.5 0 1 .1 1.5.2l.8.2.3-.8c1-2.7 3.5-4.6 6.4-4.6 3.6 0 6.5 2.8 6.8 6.4l.1 1.3 1-.2c.1 0 .2-.1.4-.1h.5c1 0 1.9.4 2.6 1.1.7.7 1.1 1.6 1.1 2.5 0 2-1.7 3.6-3.7 3.6h-1.9v1.8h1.9c3 0 5.5-2.4 5.5-5.3 0-1.4-.6-2.7-1.6-3.7z"/></g></svg>""";

    // Self-hosted cloud administration area: a left menu beside the page content and an own-account menu in the top bar.
    public const string AdminCss = ".topbar .who{font-size:.9rem}"
        // Own-account menu in the top bar, towards the trailing edge.
        + "details.me{position:relative;align-self:stretch;flex:none}details.me>summary{list-style:none;cursor:pointer;display:flex;align-items:center;height:100%;min-height:42px}details.me>summary::-webkit-details-marker{display:none}details.me .who{font-weight:700;font-size:.85rem;margin-inline-end:10px}details.me>summary:hover .who{text-decoration:underline}details.me .arrow{display:inline-block;width:0;height:0;border-inline:5px solid transparent;border-top:7px solid var(--bar-ink);margin-inline-end:10px}details.me[open] .arrow{border-top:0;border-bottom:7px solid var(--bar-ink)}.topbar .me svg{display:block;flex:none;border-radius:16px}.topbar .me .ink{fill:var(--bar)}"
        // Its drop-down settings list.
        + ".settingsList{position:absolute;top:100%;inset-inline-end:0;display:flex;flex-direction:column;width:400px;max-width:100vw;max-height:calc(100vh - 56px);overflow-y:auto;background:var(--plist);color:var(--plist-ink);border:1px solid var(--plist-line);z-index:30;font-size:12px}.settingsList :focus-visible{outline-color:var(--plist-focus)}"
        + ".settingsList .listHeader,.settingsList .listFooter{background:var(--plist-band);padding:5px 10px}.settingsList .listHeader span{color:var(--plist-band-ink);font-size:13px;font-weight:700}"
        + ".settingsList ul{list-style:none;margin:0;padding:0}.settingsList ul li{display:flex;align-items:center;padding-inline-start:5px}.settingsList ul li:hover{background:var(--plist-hover)}.settingsList ul li::before{content:'';display:inline-block;flex:16px 0 0;width:16px;height:16px;margin-inline-end:5px;background:var(--icon-sprite-4) 100% 44.4%/200% no-repeat}.settingsList ul li.my-profile::before{background-image:var(--icon-sprite)}.topbar .settingsList ul li a{color:var(--plist-ink);padding:10px;text-decoration:none;width:100%}"
        + ".settingsList .listFooter{display:flex;align-items:center}.settingsList .listFooter span{color:var(--plist-band-ink);font-size:10px;font-weight:700}.settingsList .listFooter span+span{margin-inline-start:5px}.settingsList .listFooter .node{background:var(--plist-badge);color:#fff;border-radius:3px;padding:2px 5px}.settingsList .listFooter .node+span{margin-inline-start:auto}"
        + "@media(max-width:519px){.topbar .me .who{display:none}.settingsList{position:fixed;top:42px;inset-inline:0;width:auto}}"
        // Administration layout: a side menu beside the content, wide tables scroll sideways.
        + ".shell{flex:1;display:flex;align-items:stretch;min-height:0}.shell>nav{flex:none;width:208px;display:flex;flex-direction:column;background:var(--menu);color:var(--menu-ink);padding:8px 0}.shell>nav a{display:block;min-height:40px;line-height:24px;padding:8px 16px;color:var(--menu-ink);text-decoration:none;border-inline-start:4px solid transparent}.shell>nav a:hover{background:var(--menu-item)}.shell>nav a[aria-current=page]{background:var(--menu-item);border-inline-start-color:var(--button);font-weight:600}@media(max-width:640px){.shell{flex-direction:column}.shell>nav{width:auto}}"
        + "main{flex:1;min-width:0;max-width:none;overflow-x:auto}h1{font-size:1.8rem;font-weight:400;line-height:1.25;color:var(--heading);margin:.2em 0 .4em}h2{font-size:1.2rem;font-weight:600;margin:1.6rem 0 .6rem;padding-bottom:.3rem;border-bottom:1px solid var(--line)}code{font-family:ui-monospace,SFMono-Regular,Menlo,Consolas,monospace;font-size:.88em;background:var(--tint);color:var(--tint-ink);border-radius:3px;padding:.1em .35em}"
        + "table{border-collapse:collapse;margin:0 0 16px;font-size:.9rem}th,td{border:1px solid var(--line);padding:4px 8px;text-align:start;vertical-align:top}th.num,td.num{text-align:end;font-variant-numeric:tabular-nums}th{background:var(--th);color:var(--th-ink);font-weight:600;border-color:var(--th)}tbody tr:nth-child(even) td{background:var(--zebra)}";

    // Page behaviour without dependencies: closes an open menu on an outside click or Escape,
    // and submits a language select on a deliberate change or Enter.
    public const string Script = "<script>(function(){'use strict';document.addEventListener('click',function(e){var o=e.target.closest?e.target.closest('details.apps,details.me'):null;document.querySelectorAll('details.apps[open],details.me[open]').forEach(function(d){if(d!==o){d.open=false;}});});document.addEventListener('keydown',function(e){if(e.key==='Escape'){var d=document.querySelector('details.apps[open],details.me[open]');if(d){d.open=false;d.querySelector('summary').focus();}}});document.querySelectorAll('select[data-switch]').forEach(function(s){var start=s.value,arrow=0;s.addEventListener('keydown',function(e){if(e.key==='Enter'&&s.value!==start){e.preventDefault();s.form.submit();}else if(/^(Arrow|Page|Home|End)/.test(e.key)||e.key.length===1){arrow=Date.now();}});s.addEventListener('change',function(){if(Date.now()-arrow>50&&s.value!==start){s.form.submit();}});});})();</script>\n";

    // Application launcher icon: a three by three grid of squares.
    private const string AppsIcon = """<svg viewBox="0 0 32 32" width="25" height="25" aria-hidden="true" focusable="false"><g fill="#fff"><rect x="2.657" y="2.667" width="6.338" height="6.339"/><rect x="12.768" y="2.667" width="6.341" height="6.339"/><rect x="22.882" y="2.667" width="6.338" height="6.339"/><rect x="2.657" y="12.83" width="6.338" height="6.341"/><rect x="12.768" y="12.83" width="6.341" height="6.341"/><rect x="22.882" y="12.83" width="6.338" height="6.341"/><rect x="2.657" y="22.993" width="6.338" height="6.34"/><rect x="12.768" y="22.993" width="6.341" height="6.34"/><rect x="22.882" y="22.993" width="6.338" height="6.34"/></g></svg>""";

    // Phone icon.
    private const string PhoneIcon = """<svg viewBox="0 0 32 32" width="16" height="16" aria-hidden="true" focusable="false"><path fill="#fff" d="M5.197.034c.967-.559 7.985 6.031 7.842 7.622-.141 1.57-3.951 4.451-3.951 5.07.0.608.206 2.812 3.477 6.029 3.264 3.223 6.17 4.529 6.931 4.458.77-.071 4.174-4.115 4.935-4.187s6.586 3.781 7.563 8.022c.203.828-3.474 4.936-8.398 4.936-4.934.0-11.377-3.629-16.177-8.363C2.638 18.896-5.347 6.275 5.197.034z"/></svg>""";

    // Mail icon.
    private const string MailIcon = """<svg viewBox="0 0 32 32" width="16" height="16" aria-hidden="true" focusable="false"><path fill="#fff" d="M2 27l8.426-9.609 5.57 3.482 5.574-3.482L30.001 27H2zM.473 26.24C.187 25.898.0 25.475.0 24.998V9.372l8.988 6.87L.473 26.24zm31.049.0-8.518-9.999L32 9.372v15.626C32 25.475 31.803 25.898 31.522 26.24zM15.997 16.996.0 6.999C0 5.892.891 5 2 5h28C31.102 5 32 5.892 32 6.999L15.997 16.996z"/></svg>""";

    // Help icon: a question mark in a circle.
    private const string HelpIcon = """<svg viewBox="32 288 32 32" width="20" height="20" aria-hidden="true" focusable="false"><circle fill="#48aff2" stroke="#fff" stroke-width="3" cx="47.908" cy="303.852" r="13.283"/><path fill="#fff" d="M46.314 307.279v-.721c0-.826.149-1.515.451-2.062.301-.548.824-1.114 1.575-1.7.896-.705 1.472-1.254 1.729-1.646.26-.391.39-.854.39-1.396.0-.631-.21-1.114-.631-1.453-.42-.338-1.024-.507-1.812-.507-.716.0-1.375.102-1.982.305-.607.202-1.201.446-1.779.731l-.945-1.981c1.523-.849 3.156-1.271 4.898-1.271 1.471.0 2.639.358 3.502 1.081.863.721 1.295 1.715 1.295 2.982.0.562-.083 1.063-.248 1.504-.165.438-.415.856-.749 1.254-.334.398-.909.916-1.729 1.557-.696.548-1.163 1.002-1.399 1.361-.235.359-.354.846-.354 1.451v.508h-2.211V307.279zM45.854 310.872c0-1.134.554-1.701 1.655-1.701.54.0.953.147 1.238.445.285.297.428.715.428 1.256.0.533-.146.955-.434 1.267-.289.312-.7.467-1.232.467s-.942-.149-1.228-.455C45.997 311.846 45.854 311.42 45.854 310.872z"/></svg>""";

    // The human shape, its inner parts coloured from the top bar's background so it works unchanged in dark mode.
    private const string ProfileIcon = """<svg viewBox="0 0 32 32" width="32" height="32" aria-hidden="true" focusable="false"><circle fill="#fff" cx="15.438" cy="16.5" r="13.938"/><circle class="ink" cx="15.438" cy="14.245" r="5.973"/><path class="ink" d="M15.438 29.818c3.82.0 7.28-1.796 9.798-4.286-1.904-3.457-5.571-5.808-9.798-5.808-4.227.0-7.894 2.351-9.798 5.808C8.157 28.022 11.617 29.818 15.438 29.818z"/></svg>""";

    /// <summary>
    /// Built on the first read of Value, which AdminPage triggers when it builds the footer: the
    /// logo asset is read through Asset and base64-encoded into a data URI, so the footer carries
    /// the image inline without a separate request. When the asset is missing, Asset returns null
    /// and the empty-array fallback leaves the base64 part empty instead of throwing. Lazy&lt;T&gt;
    /// in its default mode runs the factory only once, even when several requests read Value at the
    /// same moment.
    /// </summary>
    private static readonly System.Lazy<string> logoDataUri = new(() => "data:image/svg+xml;base64," + System.Convert.ToBase64String(Asset("draritix-logo.svg") ?? System.Array.Empty<byte>()));

    // A column is aligned as numbers when every row holds a number or nothing in it and at least one row holds a value.
    public static string AdminTable(System.Collections.Generic.IReadOnlyList<string> headers, System.Collections.Generic.IEnumerable<object?[]> rows, System.Func<object?[], int, bool>? strong = null, System.Func<object?[], int, string?>? link = null)
    {
        // HtmlEncoder.Default escapes markup characters and quotes and, with its default Basic
        // Latin allowance, writes other characters as numeric character references, so headers,
        // cell text and link addresses arrive as text both inside elements and inside
        // double-quoted attributes.
        var encoder = System.Text.Encodings.Web.HtmlEncoder.Default;
        // The rows are copied into a list once because they are walked twice, first to classify
        // every column and then to render; a lazily produced sequence would otherwise run its
        // query again, and a one-shot sequence would render no rows at all.
        var rowArray = System.Linq.Enumerable.ToList(rows);
        // One flag per header; every loop below is driven by headers.Count, so extra cells in a
        // longer row are never shown and missing cells in a shorter row render as empty cells.
        var numeric = new bool[headers.Count];
        for (int column = 0; column < headers.Count; column++)
        {
            // Besides the rule stated above the method, a row too short to reach the column also
            // makes it non-numeric. For example the values 3, null and 7.5 give a numeric column;
            // 3 and the string "4" do not, nor does a column holding only nulls. All and Any run
            // immediately inside this iteration, so the lambdas see the current value of column
            // rather than its final one.
            numeric[column] = rowArray.Count > 0 && System.Linq.Enumerable.All(rowArray, r => column < r.Length && (r[column] == null || IsNumeric(r[column]!))) && System.Linq.Enumerable.Any(rowArray, r => column < r.Length && r[column] != null);
        }
        // The table has no caption or wrapper, so callers supply any heading; wide tables scroll
        // sideways because AdminCss gives main overflow-x:auto.
        var sb = new System.Text.StringBuilder("<table><thead><tr>");
        // Header cells get scope=col and the same num class as their column, which AdminCss aligns
        // to the end with tabular figures so the heading sits above right-aligned digits in
        // left-to-right pages.
        for (int i = 0; i < headers.Count; i++) sb.Append("<th scope=\"col\"").Append(numeric[i] ? " class=\"num\"" : string.Empty).Append('>').Append(encoder.Encode(headers[i])).Append("</th>");
        sb.Append("</tr></thead><tbody>");
        // Rows are rendered in the order the caller gave them; nothing here sorts or filters.
        foreach (var row in rowArray)
        {
            // Even rows pick up the --zebra background from AdminCss through tbody
            // tr:nth-child(even).
            sb.Append("<tr>");
            for (int column = 0; column < headers.Count; column++)
            {
                // An out-of-range cell reads as null, so it renders empty and never reaches the
                // strong or link callbacks.
                var value = column < row.Length ? row[column] : null;
                // InvariantCulture keeps output independent of the server culture, so 1234.5
                // always renders as 1234.5 and never with a decimal comma; a null value becomes an
                // empty string.
                var text = encoder.Encode(System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty);
                // The callbacks receive the whole row and the column index, so a rule can depend
                // on neighbouring cells; neither is called for null cells, which therefore can
                // never be bold.
                var emphasised = value != null && strong != null && strong(row, column);
                // A null result from link leaves the cell without an anchor, so a callback can
                // link only some cells in a column.
                var href = value != null && link != null ? link(row, column) : null;
                // When both apply, emphasis goes inside the anchor, giving an anchor that wraps a
                // strong element.
                var contents = emphasised ? "<strong>" + text + "</strong>" : text;
                // The address is encoded here, so link callbacks return it unencoded; encoding it
                // in the callback as well would double-escape ampersands in query strings.
                sb.Append("<td").Append(numeric[column] ? " class=\"num\"" : string.Empty).Append('>').Append(href != null ? "<a href=\"" + encoder.Encode(href) + "\">" + contents + "</a>" : contents).Append("</td>");
            }
            // Each row closes before the next one starts, so the output is complete HTML even when
            // rows is empty, leaving only the header row.
            sb.Append("</tr>");
        }
        // The result is a single string with no trailing newline; AdminPage or the caller places
        // it inside main.
        return sb.Append("</tbody></table>").ToString();
    }

    /// <summary>
    /// Only boxed values of these built-in numeric types and BigInteger count; strings of digits,
    /// bool, char and every other type make the column text-aligned.
    /// </summary>
    private static bool IsNumeric(object value) => value is sbyte or byte or short or ushort or int or uint or long or ulong or float or double or decimal or System.Numerics.BigInteger;

    /// <summary>Administration page: the top bar with the optional application launcher and own-account menu,
    /// a menu beside the content (above it on narrow screens), and the shared footer.</summary>
    public static string AdminPage(string product, string title, string navHtml, string operatorName, string mainHtml, string launcherHtml = "", string userMenuHtml = "", string imagesPath = "")
    {
        // Used for the language, title, product, operator name and skip link text; navHtml,
        // mainHtml, launcherHtml and userMenuHtml are inserted unchanged. The sprite check below
        // turns, for example, "/static/img/" into url(/static/img/cloud-apps-sprite.svg) and
        // likewise for the two icon sprites named in AdminImages, while an empty path, a full URL
        // or a path with a space yields no sprite variables, leaving the launcher and settings
        // list icons without a background image.
        var encoder = System.Text.Encodings.Web.HtmlEncoder.Default;
        // The sprite paths enter the stylesheet only when they form a plain absolute path.
        string sprites = !imagesPath.StartsWith('/') || !System.Linq.Enumerable.All(imagesPath, c => char.IsAsciiLetterOrDigit(c) || c is '-' or '.' or '/' or '_') ? string.Empty : $":root{{--app-sprite:url({imagesPath.TrimEnd('/')}/cloud-apps-sprite.svg);--icon-sprite:url({imagesPath.TrimEnd('/')}/cloud-icon-sprite.svg);--icon-sprite-4:url({imagesPath.TrimEnd('/')}/cloud-icon-sprite-4.svg)}}";
        // Read once per page: it sets the lang attribute, switches to right-to-left only for "ar",
        // chooses the skip link text and the footer translator, and selects the "nl" footer links
        // for "nl" and the "en" ones for every other language.
        var language = Web.Core.Site.SiteLanguage.Current;
        // The style element joins Palette, Chrome, AdminCss and the sprite variables in that
        // order, so the later main rule from AdminCss replaces the centred 1240-pixel column from
        // Chrome with a full-width area beside the menu. The skip link is the first focusable
        // element and targets the main element's id. The launcher precedes the brand so the
        // .apps+.brand margin applies; a non-empty userMenuHtml wins over operatorName, and with
        // both empty the end of the bar stays empty. Script comes last in the body so the selects
        // it binds already exist.
        return "<!DOCTYPE html>\n<html lang=\"" + encoder.Encode(language) + "\"" + (language == "ar" ? " dir=\"rtl\"" : string.Empty) + ">\n<head>\n<meta charset=\"utf-8\">\n<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">\n<meta name=\"robots\" content=\"noindex\">\n"
            // Browser chrome colour following the system colour scheme.
            + "<meta name=\"color-scheme\" content=\"light dark\">\n<meta name=\"theme-color\" content=\"#646464\" media=\"(prefers-color-scheme: light)\">\n<meta name=\"theme-color\" content=\"#2a2a2a\" media=\"(prefers-color-scheme: dark)\">\n"
            + "<title>" + encoder.Encode(title) + " - " + encoder.Encode(product) + "</title>\n<style>" + Palette + Chrome + AdminCss + sprites + "</style>\n</head>\n"
            + "<body>\n<a class=\"skip\" href=\"#main\">" + encoder.Encode(skipToContent.In(language)) + "</a>\n"
            + "<header class=\"topbar\"><div class=\"bar\">"
            + launcherHtml
            + "<a class=\"brand\" href=\"/admin\"><svg class=\"logo\" viewBox=\"0 0 32 32\" width=\"32\" height=\"32\" aria-hidden=\"true\" focusable=\"false\"><defs><linearGradient id=\"logo-fill\" x1=\"0\" y1=\"0\" x2=\"0\" y2=\"1\"><stop offset=\"0\" stop-color=\"#66a0d6\"/><stop offset=\"1\" stop-color=\"#91b8e1\"/></linearGradient></defs><rect width=\"32\" height=\"32\" rx=\"4\" fill=\"url(#logo-fill)\"/><g fill=\"#fff\"><path d=\"M18.8 24.3c0 .7-.6 1.3-1.3 1.3s-1.3-.6-1.3-1.3v-6.9c0-.7.6-1.3 1.3-1.3s1.3.6 1.3 1.3zM11.3 24.3c0 .7-.6 1.3-1.3 1.3s-1.3-.6-1.3-1.3v-2.6c0-.7.6-1.3 1.3-1.3s1.3.6 1.3 1.3zM22.6 24.3c0 .7-.6 1.3-1.3 1.3s-1.3-.6-1.3-1.3v-8.4c0-.7.6-1.3 1.3-1.3s1.3.6 1.3 1.3zM13.8 19.3c-.7 0-1.3.6-1.3 1.3v3.7c0 .7.6 1.3 1.3 1.3s1.3-.6 1.3-1.3v-3.7c0-.7-.6-1.3-1.3-1.3z\"/><path d=\"M29.4 14.9c-1-1-2.4-1.5-3.9-1.5h-.3c-.3-1.9-1.1-3.6-2.5-5-1.6-1.6-3.7-2.5-6-2.5-3.4 0-6.4 2-7.8 5-.4-.1-.8-.1-1.2-.1-1.5 0-2.8.6-2.9.6-1.1.5-2.1 1.4-2.7 2.4-.7 1.1-1.1 2.3-1.1 3.5 0 3.5 2.8 6.4 6.4 6.6v-1.8c-2.6-.1-4.6-2.2-4.6-4.8 0-1.9 1.1-3.5 2.8-4.3 0 0 1-.5 2.1-.5.5 0 1 .1 1.5.2l.8.2.3-.8c1-2.7 3.5-4.6 6.4-4.6 3.6 0 6.5 2.8 6.8 6.4l.1 1.3 1-.2c.1 0 .2-.1.4-.1h.5c1 0 1.9.4 2.6 1.1.7.7 1.1 1.6 1.1 2.5 0 2-1.7 3.6-3.7 3.6h-1.9v1.8h1.9c3 0 5.5-2.4 5.5-5.3 0-1.4-.6-2.7-1.6-3.7z\"/></g></svg><span>" + encoder.Encode(product) + "</span></a>"
            + (userMenuHtml.Length > 0 ? userMenuHtml : operatorName.Length == 0 ? string.Empty : "<span class=\"who\">" + encoder.Encode(operatorName) + "</span>")
            + "</div></header>\n<div class=\"shell\">\n" + navHtml + "<main id=\"main\">\n"
            + mainHtml
            + "\n</main>\n</div>\n" + Footer(Draritix.Web.Core.Footer.DraritixFooterLinks.ToDraritixCloud(logoDataUri.Value, language == "nl" ? "nl" : "en"), Web.Core.Site.SiteText.Translator(language), string.Empty)
            + Script + "</body>\n</html>\n";
    }

    // Embedded site assets, read once and kept; a missing asset yields null.
    public static byte[]? Asset(string name) => assets.GetOrAdd(name, key =>
    {
        // The resource name is the fixed namespace prefix plus the asset name, so
        // "draritix-logo.svg" is looked up as
        // "Draritix.Cloud.Shared.Site.Assets.draritix-logo.svg".
        using var stream = typeof(CloudTheme).Assembly.GetManifestResourceStream("Draritix.Cloud.Shared.Site.Assets." + key);
        // GetManifestResourceStream returns null for an unknown resource name; GetOrAdd stores
        // that null as well, so a missing asset is not looked up again.
        if (stream == null)
        {
            // Callers get null rather than an exception and choose their own fallback, as
            // logoDataUri does with an empty array.
            return null;
        }
        // The stream is copied into memory so the cached array outlives both disposed streams.
        using var buffer = new System.IO.MemoryStream();
        stream.CopyTo(buffer);
        // The array returned here is the one kept in the cache, and every later call for this name
        // receives that same instance.
        return buffer.ToArray();
    });

    /// <summary>Replaces each {res:code} placeholder by its translated text.</summary>
    public static string Resolve(string? text, System.Func<string, string> translate)
    {
        // A null text resolves to an empty string, which AppLauncher then treats as a missing
        // title or address.
        var result = text ?? string.Empty;
        int start;
        // Each pass searches from the start of the current string and replaces the leftmost
        // placeholder, until none remain. For example "Hi {res:x_y}!" with a translator that
        // returns its code, and no English entry for x_y, becomes "Hi X Y!".
        while ((start = result.IndexOf("{res:", System.StringComparison.Ordinal)) >= 0)
        {
            // The closing brace is the first one after the opening, so the code is everything
            // between "{res:" and that brace, with no nesting.
            var end = result.IndexOf('}', start);
            // An opening without any later closing brace stops the loop and leaves that text, and
            // everything after it, as it stands; placeholders before it have already been
            // replaced.
            if (end < 0)
            {
                break;
            }
            // The offset 5 is the length of "{res:", so the code starts right after it and runs
            // for end - start - 5 characters, skipping the brace.
            result = result.Substring(0, start) + Text(result.Substring(start + 5, end - start - 5), translate) + result.Substring(end + 1);
        }
        // The text is returned without HTML encoding, so callers encode it where it enters markup,
        // as AppLauncher does.
        return result;
    }

    /// <summary>The translation of a text code, falling back to the English text and otherwise to the code's words capitalised.</summary>
    public static string Text(string code, System.Func<string, string> translate)
    {
        // The translator is asked first; a result that is null, whitespace or the code itself
        // counts as no translation, so a translator that echoes unknown codes still falls through
        // to English.
        var translated = translate(code);
        if (!string.IsNullOrWhiteSpace(translated) && !string.Equals(translated, code, System.StringComparison.Ordinal))
        {
            // A real translation always wins, even for codes that also have an English entry.
            return translated;
        }
        // The ordinal lookup in EnglishTexts gives each listed code readable English text whenever
        // the translator has nothing for it, and matches the code's exact case.
        if (EnglishTexts.TryGetValue(code, out var english))
        {
            // Only codes missing from both the translator and EnglishTexts reach the generated
            // words below.
            return english;
        }
        // The last resort strips "fenladex_cloud_" and capitalises each underscore-separated word, so
        // "fenladex_cloud_my_profile" would read "My Profile"; empty segments from doubled
        // underscores are dropped. An empty code yields an empty string.
        return string.Join(' ', System.Linq.Enumerable.Select(code.Replace("fenladex_cloud_", string.Empty, System.StringComparison.Ordinal).Split('_', System.StringSplitOptions.RemoveEmptyEntries), word => char.ToUpperInvariant(word[0]) + word.Substring(1)));
    }

    /// <summary>The application launcher; only applications with a title and an https address are listed, and without any the launcher is left out.</summary>
    public static string AppLauncher(System.Collections.Generic.IEnumerable<Draritix.Cloud.Shared.Models.AppLauncherAppConfig>? apps, System.Func<string, string> translate, string label)
    {
        // Titles, rel values, addresses and the label are encoded; the icon class is filtered
        // instead, because it joins a class list.
        var encoder = System.Text.Encodings.Web.HtmlEncoder.Default;
        var items = new System.Text.StringBuilder();
        // A null list behaves as an empty one, which produces no launcher.
        foreach (var app in apps ?? System.Linq.Enumerable.Empty<Draritix.Cloud.Shared.Models.AppLauncherAppConfig>())
        {
            // Both the title and the address may hold {res:...} placeholders and are resolved
            // before they are checked.
            var appTitle = Resolve(app.Title, translate);
            var url = Resolve(app.ActionUrl, translate);
            if (appTitle.Length == 0 || !url.StartsWith("https://", System.StringComparison.Ordinal))
            {
                // A skipped entry leaves no trace, so a list whose entries all fail these checks
                // yields no launcher.
                continue;
            }
            // Only ASCII letters and digits survive, so the icon name adds at most one class name;
            // a null or empty name leaves just the app class, and its ::before box keeps the 0 0
            // sprite position from Chrome.
            var iconClass = new string(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(app.IconClassName ?? string.Empty, c => char.IsAsciiLetterOrDigit(c))));
            // rel falls back to nofollow when the entry gives none, and translate=no keeps browser
            // translation from altering the application names.
            items.Append("<li><a class=\"app ").Append(iconClass).Append("\" rel=\"").Append(encoder.Encode(app.ActionUrlRel ?? "nofollow")).Append("\" href=\"").Append(encoder.Encode(url)).Append("\"><span translate=\"no\">").Append(encoder.Encode(appTitle)).Append("</span></a></li>");
        }
        // With no usable entries the whole details element is omitted, so AdminPage shows the
        // brand without the launcher button.
        if (items.Length == 0)
        {
            return string.Empty;
        }
        // The label names both the summary, whose only visible content is an icon, and the menu
        // navigation; the visible heading is hidden from assistive technology because it repeats
        // that label. The details element opens and closes without script, and Script closes it on
        // an outside click or Escape.
        return "<details class=\"apps\"><summary aria-label=\"" + encoder.Encode(label) + "\">" + AppsIcon + "</summary><nav class=\"appmenu\" aria-label=\"" + encoder.Encode(label) + "\"><div class=\"apphd\" aria-hidden=\"true\">"
            + encoder.Encode(Text("fenladex_cloud_apps", translate)) + "</div><ul>" + items.ToString() + "</ul></nav></details>";
    }

    /// <summary>The logo and product name linking to the product's start page, optionally with the cloud tagline.</summary>
    public static string Brand(string href, string productName, bool partOfDraritixCloud, System.Func<string, string> translate)
    {
        // Only href and the product name come from callers and both are encoded; the tagline comes
        // from Text.
        var encoder = System.Text.Encodings.Web.HtmlEncoder.Default;
        var sb = new System.Text.StringBuilder("<a class=\"brand\" href=\"");
        // The href is encoded but not checked for scheme, unlike the launcher and profile
        // addresses. Logo is hidden from assistive technology, so the product name becomes the
        // link's accessible name.
        sb.Append(encoder.Encode(href)).Append("\">").Append(Logo);
        // The flag switches to a two-line layout, the name above a smaller tagline, which Chrome
        // and TopBarCss hide below 520 pixels wide.
        if (partOfDraritixCloud)
        {
            // Only the first span is underlined on hover, through .brand:hover
            // .names>span:first-child, so the tagline stays plain.
            sb.Append("<span class=\"names\"><span translate=\"no\">").Append(encoder.Encode(productName)).Append("</span><span class=\"tagline\">").Append(encoder.Encode(Text("fenladex_cloud_part_of_draritix_cloud_lc", translate))).Append("</span></span>");
        }
        else
        {
            // The single span is lowercased and truncated with an ellipsis by the .brand span
            // rules when the bar is too narrow.
            sb.Append("<span translate=\"no\">").Append(encoder.Encode(productName)).Append("</span>");
        }
        // The anchor is closed last, so the logo and names sit inside one link target.
        return sb.Append("</a>").ToString();
    }

    /// <summary>The trailing part of the top bar: contact details, help link and log-on link, each only when given.</summary>
    public static string TopBarEnd(string? phoneNumber, string? emailAddress, string? helpUrl, string helpLabel, string? logOnUrl, System.Func<string, string> translate)
    {
        // Every address and label below is encoded before it enters an attribute or text.
        var encoder = System.Text.Encodings.Web.HtmlEncoder.Default;
        var sb = new System.Text.StringBuilder();
        // Blank and null inputs both become empty strings, so whitespace-only numbers and
        // addresses count as absent.
        var phone = (phoneNumber ?? string.Empty).Trim();
        var email = (emailAddress ?? string.Empty).Trim();
        // The contact wrapper appears only when at least one of the two values is left after
        // trimming.
        if (phone.Length > 0 || email.Length > 0)
        {
            // translate=no keeps browser translation away from the number and address.
            sb.Append("<div class=\"contact\" translate=\"no\">");
            if (phone.Length > 0)
            {
                // The tel: address drops every whitespace character while the shown text keeps
                // them, so "012 345 67" links to tel:01234567. The visually hidden label ends in a
                // space so a screen reader reads it apart from the value, and when the stylesheets
                // hide the value below 1100 pixels both stay in the accessible text.
                sb.Append("<a class=\"tel\" href=\"tel:").Append(encoder.Encode(new string(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(phone, c => !char.IsWhiteSpace(c)))))).Append("\">").Append(PhoneIcon).Append("<span class=\"vh\">").Append(encoder.Encode(Text("fenladex_cloud_draritix_general_phone_number", translate))).Append(" </span><span class=\"value\">").Append(encoder.Encode(phone)).Append("</span></a>");
            }
            // The mail link is independent of the phone link, so either may appear alone inside
            // the wrapper.
            if (email.Length > 0)
            {
                // The address goes into mailto: as it stands after trimming; it is encoded but not
                // validated.
                sb.Append("<a class=\"mail\" href=\"mailto:").Append(encoder.Encode(email)).Append("\">").Append(MailIcon).Append("<span class=\"vh\">").Append(encoder.Encode(Text("fenladex_cloud_draritix_general_email_address", translate))).Append(" </span><span class=\"value\">").Append(encoder.Encode(email)).Append("</span></a>");
            }
            // Below 520 pixels the whole contact wrapper is hidden by the stylesheets, leaving
            // only the help and log-on icons.
            sb.Append("</div>");
        }
        // A blank help address leaves out the link, while helpLabel is used without a check.
        if (!string.IsNullOrWhiteSpace(helpUrl))
        {
            // helpLabel supplies both the tooltip and the hidden link text, since the visible
            // content is only an icon.
            sb.Append("<a class=\"help\" rel=\"help\" href=\"").Append(encoder.Encode(helpUrl)).Append("\" title=\"").Append(encoder.Encode(helpLabel)).Append("\">").Append(HelpIcon).Append("<span class=\"vh\">").Append(encoder.Encode(helpLabel)).Append("</span></a>");
        }
        // The log-on link follows the same pattern, with its label taken from the translated
        // log-in text.
        if (!string.IsNullOrWhiteSpace(logOnUrl))
        {
            var logOnLabel = Text("fenladex_cloud_log_in_sign_up", translate);
            // The profile icon's inner shapes carry the ink class, which the stylesheets fill with
            // the bar colour, so the figure matches the bar in either scheme.
            sb.Append("<a class=\"profile\" rel=\"nofollow\" href=\"").Append(encoder.Encode(logOnUrl)).Append("\" title=\"").Append(encoder.Encode(logOnLabel)).Append("\">").Append(ProfileIcon).Append("<span class=\"vh\">").Append(encoder.Encode(logOnLabel)).Append("</span></a>");
        }
        // An empty string results when nothing is given, so callers can append it without checks.
        return sb.ToString();
    }

    /// <summary>The own-account menu: profile and log-out links, node, version and the current UTC time.</summary>
    public static string UserMenu(string name, string? profileUrl, string logOutUrl, string nodeName, string version, System.DateTime nowUtc, System.Func<string, string> translate)
    {
        // Every translated label and every value below is encoded; name, node and version are
        // marked translate=no.
        var encoder = System.Text.Encodings.Web.HtmlEncoder.Default;
        // Translated once and used twice: as the visible header, hidden from assistive technology,
        // and as the navigation's accessible name.
        var settings = encoder.Encode(Text("fenladex_cloud_settings", translate));
        // The summary holds the name, a CSS triangle that AdminCss flips when the menu is open,
        // and the profile icon; below 520 pixels the name is hidden and the list becomes fixed
        // across the full width under the bar.
        var sb = new System.Text.StringBuilder("<details class=\"me\"><summary><span class=\"who\" translate=\"no\">");
        sb.Append(encoder.Encode(name)).Append("</span><span class=\"arrow\" aria-hidden=\"true\"></span>").Append(ProfileIcon).Append("</summary>");
        // The list has no accessible heading, since the header band is hidden and the nav label
        // already names it.
        sb.Append("<div class=\"settingsList\"><div class=\"listHeader\" aria-hidden=\"true\"><span>").Append(settings).Append("</span></div><nav aria-label=\"").Append(settings).Append("\"><ul>");
        if (!string.IsNullOrWhiteSpace(profileUrl) && profileUrl.StartsWith("https://", System.StringComparison.Ordinal))
        {
            // The my-profile class swaps in the --icon-sprite image for this entry's icon, while
            // the other entries use --icon-sprite-4.
            sb.Append("<li class=\"my-profile\"><a rel=\"nofollow\" href=\"").Append(encoder.Encode(profileUrl)).Append("\">").Append(encoder.Encode(Text("fenladex_cloud_my_profile", translate))).Append("</a></li>");
        }
        // The log-out link is always present and its address is only encoded, not checked.
        sb.Append("<li class=\"logoff\"><a rel=\"nofollow\" href=\"").Append(encoder.Encode(logOutUrl)).Append("\">").Append(encoder.Encode(Text("fenladex_cloud_log_out", translate))).Append("</a></li></ul></nav>");
        // The first footer band shows node and version; the .node+span rule in AdminCss pushes the
        // version label and value to the trailing edge.
        sb.Append("<div class=\"listFooter\"><span>").Append(encoder.Encode(Text("fenladex_cloud_node", translate))).Append(":</span><span class=\"node\" translate=\"no\">").Append(encoder.Encode(nodeName)).Append("</span>");
        // The version is shown as passed and marked translate=no, like the node name.
        sb.Append("<span>").Append(encoder.Encode(Text("fenladex_cloud_version", translate))).Append(":</span><span translate=\"no\">").Append(encoder.Encode(version)).Append("</span></div>");
        // The time is formatted as passed, day-month-year with a 24-hour clock and invariant
        // digits; the value's Kind is not consulted, so callers must pass a UTC time for the label
        // to hold.
        sb.Append("<div class=\"listFooter\"><span>").Append(encoder.Encode(Text("fenladex_cloud_time_utc", translate))).Append(":</span><span>").Append(encoder.Encode(nowUtc.ToString("dd-MM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture))).Append("</span></div></div></details>");
        // The details element is closed last so the settings list stays inside it, which the click
        // handler in Script relies on to keep the menu open for clicks within it.
        return sb.ToString();
    }

    // Overrides the top bar background; values that could break out of the declaration are ignored. Empty input keeps the default appearance.
    public static string DeviatingBannerStyle(string? backgroundCss) => string.IsNullOrWhiteSpace(backgroundCss) || backgroundCss.IndexOfAny(new[] { '<', '>', '{', '}', ';' }) >= 0 ? string.Empty : "<style>.topbar{background:" + backgroundCss.Trim() + "}</style>\n";

    /// <summary>The footer settings, set once at start-up from the configuration.</summary>
    public static Draritix.Web.Core.Footer.DraritixFooterConfig FooterConfig
    {
        // A single static value shared by every page and request; Footer reads it on each call, so
        // an assignment changes the footer of every page rendered afterwards.
        get => footerConfig;
        // The setter does no checking or copying, so the assigned object is the one every later
        // footer reads.
        set => footerConfig = value;
    }
    /// <summary>
    /// Starts as a default-constructed configuration, so footers render with default settings until
    /// start-up assigns the configured one.
    /// </summary>
    private static Draritix.Web.Core.Footer.DraritixFooterConfig footerConfig = new();

    /// <summary>The shared footer for the configured settings.</summary>
    /// <param name="moreItemsHtml">Additional footer items, empty when there are none.</param>
    public static string Footer(Draritix.Web.Core.Footer.DraritixFooterLinks links, System.Func<string, string> translate, string moreItemsHtml) => Draritix.Web.Core.Footer.DraritixFooter.Html(FooterConfig, links, translate, moreItemsHtml, string.Empty) + "\n";

    /// <summary>
    /// Holds the text code and its English fallback; AdminPage asks it for the skip link text in
    /// the current language.
    /// </summary>
    private static readonly Web.Core.Site.SiteText skipToContent = new("fenladex_cdc_skip_to_content", "Skip to content");

    /// <summary>
    /// Ordinal, so codes must match exactly in case; the dictionary is filled once by the static
    /// initialiser and exposed read-only, and Text consults it after the translator.
    /// </summary>
    public static readonly System.Collections.Generic.IReadOnlyDictionary<string, string> EnglishTexts = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.Ordinal)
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
    /// <summary>The pictograms the administration pages reference, copied next to the stylesheet.</summary>
    public static readonly System.Collections.Generic.IReadOnlyList<string> AdminImages = new[] { "cloud-apps-sprite.svg", "cloud-icon-sprite.svg", "cloud-icon-sprite-4.svg" };
    /// <summary>
    /// Shared by every thread, keyed ordinally so asset names are case-sensitive, and it keeps
    /// missing assets as null entries. Static initialisers run in declaration order and this one
    /// comes last, which works because logoDataUri defers its call to Asset until first use; an
    /// eager field above that called Asset would find this dictionary still null.
    /// </summary>
    private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, byte[]?> assets = new(System.StringComparer.Ordinal);
}
