using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Draritix.Basics;
using Draritix.Web.Core.AttackPrevention;
using Draritix.Web.Core.Monitoring;
using System.Text.Json.Nodes;

namespace Draritix.Web.Core.Site;

/// <summary>
///   The administration pages of an Draritix product under /admin.
///
///   <para>
///   The pages are read only: only a GET or a HEAD is answered, every other method is refused. An operator signs in through the user pool and is admitted by the
///   admission policy, an address check and, without an own policy, a check that the user is one of the allowed operators; anyone else is signed out again.
///   </para>
///
///   <para>
///   The pages share one navigation, layout and set of charts. A product contributes its own pages and builders and inherits the rest.
///   </para>
/// </summary>
public sealed class AdminSite
{
  /// <summary>The prefix of the charting files; a product need not add a path of its own.</summary>
  public const string ASSETS_PATH = "/admin/assets";

  /// <summary>What each page has to show; a product replaces any of them and adds its own.</summary>
  public Dictionary<string, Func<HttpContext, Task<string>>> Builders { get; } = new(StringComparer.Ordinal);

  /// <param name="productName">The name of the product, used in its title and navigation.</param>
  /// <param name="productCode">The code by which its node supervision registers the processes of this product.</param>
  /// <param name="productVersion">The version of the product, shown behind its name.</param>
  /// <param name="cookieScheme">The cookie by which an operator is signed in.</param>
  /// <param name="host">The grounds for every answer.</param>
  /// <param name="config">The authentication settings; an uncompleted one leaves the pages off.</param>
  /// <param name="nodeName">Optional; the name which is shown on every page, where it has to be obvious which node answers; left empty it is the name of the machine.</param>
  /// <param name="texts">The texts of the pages themselves.</param>
  /// <param name="messages">What a refused admission or a warning by the gate reads.</param>
  /// <param name="navigation">The pages in the order of the navigation.</param>
  public AdminSite(string productName, string productCode, string productVersion, string cookieScheme, IMonitoringHost host, AdminSiteConfig config, string nodeName, AdminSiteTexts texts, AdminSiteMessages messages, IReadOnlyList<AdminSitePage> navigation)
  {
    // Sampling of the process resources starts as soon as the site is built, so that the charts
    // already have points when the first operator opens them.
    ProcessResourceHistory.Start();

    ProductName = productName;
    ProductCode = productCode;
    ProductVersion = productVersion;
    CookieScheme = cookieScheme;
    Host = host;
    Config = config;
    NodeName = nodeName;
    Texts = texts;
    Messages = messages;
    Navigation = navigation;
  }

  /// <summary>
  ///   Whether this node is part of Draritix Cloud; passed on to the frame of every page.
  /// </summary>
  public bool PartOfDraritixCloud { get; init; }

  /// <summary>The name of the product, used in its title and navigation.</summary>
  public string ProductName { get; }

  /// <summary>The code by which its node supervision registers the processes of this product.</summary>
  public string ProductCode { get; }

  /// <summary>The version of the product, shown behind its name.</summary>
  public string ProductVersion { get; }

  /// <summary>The cookie by which an operator is signed in.</summary>
  public string CookieScheme { get; }

  /// <summary>The grounds for every answer.</summary>
  public IMonitoringHost Host { get; }

  /// <summary>The authentication settings; an uncompleted one leaves the pages off.</summary>
  public AdminSiteConfig Config { get; }

  /// <summary>The name which is shown on every page, where it has to be obvious which node answers; left empty it is the name of the machine.</summary>
  public string NodeName { get; }

  /// <summary>The texts of the pages themselves.</summary>
  public AdminSiteTexts Texts { get; }

  /// <summary>What a refused admission or a warning by the gate reads.</summary>
  public AdminSiteMessages Messages { get; }

  /// <summary>The pages in the order of the navigation – every one served at its own address and labelled with its own text.</summary>
  public IReadOnlyList<AdminSitePage> Navigation { get; }

  /// <summary>
  ///   The pages of the administration in the order of the navigation – the overview and the activity in front, then whatever the product contributes between, then the
  ///   defences, the dependencies, the monitoring, the configuration, the events and the trace.
  /// </summary>
  public static IReadOnlyList<AdminSitePage> StandardNavigation(IEnumerable<AdminSitePage> pages)
  {
    ArgumentNullException.ThrowIfNull(pages);

    var all = pages.ToList();
    var navigation = new List<AdminSitePage>(all.Count);

    // The leading pages come first, in the order of LeadingPages rather than the order given;
    // every page with a matching key is kept, so a duplicate key appears twice.
    navigation.AddRange(LeadingPages.SelectMany(key => all.Where(_p => _p.Page == key)));
    // The product's own pages keep the order in which they were given and sit between the leading
    // and the trailing pages.
    navigation.AddRange(all.Where(_p => !LeadingPages.Contains(_p.Page) && !TrailingPages.Contains(_p.Page)));
    // The trailing pages follow in the order of TrailingPages; a standard page that was not passed
    // in is simply absent, never added.
    navigation.AddRange(TrailingPages.SelectMany(key => all.Where(_p => _p.Page == key)));

    return navigation;
  }

  /// <summary>As <see cref="StandardNavigation(IEnumerable{AdminSitePage})"/>, with the pages given at their place.</summary>
  public static IReadOnlyList<AdminSitePage> StandardNavigation(params AdminSitePage[] pages) => StandardNavigation((IEnumerable<AdminSitePage>)pages);

  /// <summary>
  ///   The policy by which admission is granted – left empty, the operator policy of the administration applies together with the check on the allowed operators; an own one
  ///   lets a host decide differently.
  /// </summary>
  public string? OwnPolicy { get; init; }

  private string AdmissionPolicy => OwnPolicy ?? "DraritixAdminOperator";

  private static string FileOf(HttpContext context) => context.Request.RouteValues["file"] as string ?? string.Empty;

  /// <summary>
  ///   The language of the pages of this answer.
  /// </summary>
  public static string L => SiteLanguage.Current;

  /// <summary>A text of the pages in the current <see cref="L"/>, its placeholders given as values like those of a format string.</summary>
  public static string T(SiteText text, params object[] values)
  {
    var template = text.In(L);

    // Without values the template is returned untouched, so braces in it need no escaping; with
    // values it is formatted invariantly, so numbers do not follow the culture of the server.
    return values.Length == 0 ? template : string.Format(CultureInfo.InvariantCulture, template, values);
  }

  /// <summary>
  ///   Signs an operator in with their Draritix user pool account for the admin pages; a sign-in refused by the user pool or a user pool that cannot be reached is
  ///   answered with an error page. Nothing is registered while the settings are incomplete.
  /// </summary>
  public static void AddSignIn(Microsoft.Extensions.DependencyInjection.IServiceCollection services, AdminSiteConfig config, string cookieScheme, string productName, AdminSiteMessages messages)
  {
    // Nothing is registered without complete settings, so the sign-in handlers and their cookie
    // exist only for a configured node.
    if (!config.IsConfiguredForDraritix)
    {
      return;
    }

    AdminSignIn.AddAdminSignIn(services, new AdminSignIn.Settings
    {
      CookieScheme = cookieScheme,
      Authority = config.Authority ?? string.Empty,
      ClientId = config.ClientId ?? string.Empty,
      ClientSecret = config.ClientSecret,
      OnRemoteFailure = _context =>
      {
        // This marks the failure as handled, so the error page written below is the whole answer
        // and ASP.NET Core adds no exception of its own.
        _context.HandleResponse();

        // The failure is read both from the exception and from the query, because the user pool
        // reports a refused sign-in as query parameters on the callback.
        var (_failure, _description) = IdentityProviderFailure.Read(_context.Failure, _context.Request.Query);
        var _cause = IdentityProviderFailure.Classify(_failure);

        // A cause that is not recognised falls back to the general message, so every failure gets
        // some refusal text.
        var _refusal = _cause.Cause switch
        {
          IdentityProviderFailure.Cause.Scope => messages.Scope,
          IdentityProviderFailure.Cause.Client => messages.Client,
          IdentityProviderFailure.Cause.UserRefused => messages.UserRefused,
          _ => messages.Other
        };

        var _text = $"The sign-in to the admin pages was refused by the user pool with '{_cause.Error ?? "unknown"}'. Check the app client of {productName} in Cognito and the section Admin of its configuration.";

        var _global = GlobalState.ForMethod(nameof(AddSignIn));
        var _options = AspNetCoreHelper.GetExecutionOptions(_global, _context.HttpContext);

        DraritixTrace.WriteLine(_global, _options,
          $"{_text} Error '{_failure}', description '{_description}', app client '{config.ClientId}', failure {_context.Failure?.GetType().Name}: {_context.Failure?.Message}",
          _refusal);

        // The status comes from the classified cause, so a refusal by the user pool and a fault of
        // the app client can answer with different codes.
        return ErrorAnswerWriter.WriteAsync(_global, _options, _context.HttpContext, ErrorAnswer.FromStatus(_global, _options, _context.HttpContext, _cause.Status, _refusal, _text, null));
      },
      OnUserPoolUnreachable = (_http, _ex) =>
      {
        var _text = "The user pool of Draritix Cloud could not be reached to sign in to the admin pages of " + productName + ". Try again in a few minutes.";

        var _global = GlobalState.ForMethod(nameof(AddSignIn));
        var _options = AspNetCoreHelper.GetExecutionOptions(_global, _http);

        DraritixTrace.WriteLine(_global, _options,
          $"{_text} Issuer '{config.Authority}', app client '{config.ClientId}', failure {_ex.GetType().Name}: {_ex.Message}",
          messages.Other);

        // An unreachable user pool is answered with 502, since the failure lies upstream and not
        // with the request of the operator.
        return ErrorAnswerWriter.WriteAsync(_global, _options, _http, ErrorAnswer.FromStatus(_global, _options, _http, 502, messages.Other, _text, null));
      }
    });
  }

  /// <summary>
  ///   Declares the paths of the pages as own paths of the product to the attack prevention.
  /// </summary>
  public static void DeclareOwnPaths(AttackPreventionMiddlewareOptions attackPrevention)
  {
    // Both forms are declared, so /admin with and without a trailing slash counts as a path of the
    // product.
    attackPrevention.OwnPaths.Add("/admin");
    attackPrevention.OwnPaths.Add("/admin/");
  }

  /// <summary>
  ///   The places the pages hold for their signed in operators under load, recognised by path and cookie. <c>null</c> while the pages are off.
  /// </summary>
  public static ReservedPlacesSettings? ReservedPlacesOf(AdminSiteConfig config, string cookieScheme)
  {
    // The cookie name follows the default naming of ASP.NET Core cookie authentication,
    // ".AspNetCore." and the scheme, so the places are recognised without reading the cookie
    // itself.
    return config.IsConfigured
      ? new ReservedPlacesSettings { PathPrefix = "/admin", CookieName = ".AspNetCore." + cookieScheme, MaxConcurrentRequests = Math.Max(1, config.AdminConcurrency) }
      : null;
  }

  /// <summary>Registers the pages – writing refused, the sign out, the pages of the navigation, the events, the trace, the requests and the charting files, all under the admission of the administration.</summary>
  public void Map(IEndpointRouteBuilder endpoints)
  {
    // With neither an own policy nor complete sign-in settings, no route under /admin is mapped at
    // all.
    if (OwnPolicy is null && !Config.IsConfiguredForDraritix)
    {
      return;
    }

    // Writing methods get an explicit 405 with a read-only message instead of falling through to a
    // plain 404; GET and HEAD stay with the routes below.
    endpoints.MapMethods("/admin/{**rest}", new[] { "POST", "PUT", "PATCH", "DELETE" }, async (HttpContext _c, string rest) => await RefuseAsync(_c, StatusCodes.Status405MethodNotAllowed, Messages.ReadOnly, "The admin pages are read only."));

    // After signing out, a page with a link to sign in again.
    AdminSignIn.MapAdminSignOut(endpoints, CookieScheme, _c =>
    {
      // Only two fixed texts are shown here, each encoded; the empty operator name keeps the strip
      // and the navigation off the signed-out page.
      var _encoder = HtmlEncoder.Default;

      return Html(Layout(string.Empty, string.Empty, T(Texts.Admin),
        "<p>" + _encoder.Encode(AdminSignIn.LoggedOut.In(L)) + "</p><p><a href=\"/admin\">" + _encoder.Encode(AdminSignIn.LogIn.In(L)) + "</a></p>"));
    });

    // Every page of the navigation under /admin, but the events and the trace, which have routes of their own.
    foreach (var _navigated in Navigation.Where(_n => _n.Page is not ("events" or "trace") && (_n.Href == "/admin" || _n.Href.StartsWith("/admin/", StringComparison.Ordinal))))
    {
      // Each endpoint keeps its own copy of the page it was mapped for.
      var _page = _navigated;

      endpoints.MapGet(_page.Href, (Func<HttpContext, Task<IResult>>)(_c => GuardedAsync(_c, async () =>
      {
        var _operator = AdminSignIn.OperatorName(_c.User);
        var _current = _page.Page;
        var _title = _page.Label.In(L);
        // The body is built only after the gate has admitted the request, because GuardedAsync
        // runs this delegate last.
        var _body = await BuildAsync(_page.Page, _c).ConfigureAwait(false);

        return Html(Layout(_operator, _current, _title, _body));
      })))
        .RequireAuthorization(AdmissionPolicy)
        .InLanguageOfSignedInUser()
        .AnswerNothingWhenReaderLeft();
    }

    // The events have their own route because they redirect to this node when no node is asked
    // for.
    endpoints.MapGet("/admin/events", (Func<HttpContext, Task<IResult>>)(_c => GuardedAsync(_c, () => EventsOfThisNodeAsync(_c)))).RequireAuthorization(AdmissionPolicy).InLanguageOfSignedInUser().AnswerNothingWhenReaderLeft();

    // The history of what this node answered and how long it took.
    endpoints.MapGet("/admin/trace", (Func<HttpContext, Task<IResult>>)(_c => GuardedAsync(_c, () => Task.FromResult<IResult>(AdminMonitoringPages.Trace(_c, _body => Frame(_c, "trace", Texts.Trace, _body)))))).RequireAuthorization(AdmissionPolicy).InLanguageOfSignedInUser().AnswerNothingWhenReaderLeft();

    // A single request is shown inside the frame of the events, so the navigation marks the events
    // as the current page.
    endpoints.MapGet("/admin/requests/{id}", (HttpContext _c, string id) => GuardedAsync(_c, () => AdminMonitoringPages.RequestAsync(_c, Host, Config.Monitoring, id, _body => Frame(_c, "events", Texts.Events, _body)))).RequireAuthorization(AdmissionPolicy).InLanguageOfSignedInUser().AnswerNothingWhenReaderLeft();

    endpoints.MapGet("/admin/assets/{file}", (Func<HttpContext, Task<IResult>>)(_c => GuardedAsync(_c, () =>
    {
      // The charting files come first; their content type is looked up by the same file name that
      // found the bytes.
      if (AdminCharts.Asset(FileOf(_c)) is { } _bytes)
      {
        return Task.FromResult<IResult>(Results.Bytes(_bytes, AdminCharts.AssetFiles[FileOf(_c)]));
      }

      // Only files ending in .svg are served from the theme, always as image/svg+xml.
      if (CloudTheme.Asset(FileOf(_c)) is { } _svg && FileOf(_c).EndsWith(".svg", StringComparison.Ordinal))
      {
        return Task.FromResult<IResult>(Results.Bytes(_svg, "image/svg+xml"));
      }

      return Task.FromResult<IResult>(Results.NotFound());
    }))).RequireAuthorization(AdmissionPolicy);
  }

  /// <summary>
  /// The events page; without a node asked for, the reader is sent to the events of this node.
  /// </summary>
  private Task<IResult> EventsOfThisNodeAsync(HttpContext http)
  {
    // Without a node in the query, redirect to this node, keeping the rest of the query.
    if (!http.Request.Query.ContainsKey("node") && ProcessMonitoring.Current?.Node.NodeId is { } _nodeId)
    {
      // The original query is kept without its question mark and appended after the node, so
      // "?horizon=7d" becomes "/admin/events?node=3&horizon=7d".
      var _query = http.Request.QueryString.HasValue ? "&" + http.Request.QueryString.Value!.TrimStart('?') : string.Empty;

      return Task.FromResult<IResult>(Results.Redirect("/admin/events?node=" + _nodeId.ToString(CultureInfo.InvariantCulture) + _query));
    }

    // Without a current process monitoring the events are shown as asked, with no redirect.
    return AdminMonitoringPages.EventsAsync(http, Host, _body => Frame(http, "events", Texts.Events, _body));
  }

  /// <summary>
  ///   Builds the body of a page by its builder; a page without a builder of its own gets the one of the first page of the navigation.
  /// </summary>
  public Task<string> BuildAsync(string page, HttpContext http) => Builders.TryGetValue(page, out var _builder) ? _builder(http) : Builders[Navigation[0].Page](http);

  private async Task<IResult> GuardedAsync(HttpContext http, Func<Task<IResult>> page)
  {
    var (_global, _options) = OwnerOf(http);

    // A refused address gets 404, so from outside the list the pages look as if they were not
    // there at all.
    if (!AdminAddressGate.IsAdmitted(_global, _options, http.Connection.RemoteIpAddress, Config.AdminAllowedAddresses))
    {
      return Results.NotFound();
    }

    // With an own policy the host decides alone; only the standard policy adds the check against
    // the allowed operator ids.
    if (OwnPolicy is null && !AdminSignIn.IsOperator(http.User, Config.AllowedAdminUserIds))
    {
      // The user is signed out before the refusal, so the cookie does not admit the same user
      // again on the next request.
      await AdminSignIn.SignOutAsync(http, CookieScheme).ConfigureAwait(false);

      await RefuseAsync(http, StatusCodes.Status403Forbidden, Messages.NotOperator, "The admin pages are for the system operators of Draritix only; you have been signed out.").ConfigureAwait(false);

      // The refusal has already been written to the response, so the result adds nothing to it.
      return Results.Empty;
    }

    return await page().ConfigureAwait(false);
  }

  private static Task RefuseAsync(HttpContext http, int status, string messageCode, string message)
  {
    var (_global, _options) = OwnerOf(http);

    return ErrorAnswerWriter.WriteAsync(_global, _options, http, ErrorAnswer.FromStatus(_global, _options, http, status, messageCode, message, null));
  }

  /// <summary>A complete page of the administration, marking the given page in the navigation. Rendered in the current <see cref="L"/>.</summary>
  public string Layout(string operatorName, string page, string title, string body) => Layout(ProductName, ProductVersion, Navigation, Texts, operatorName, page, title, body, NodeName, PartOfDraritixCloud);

  /// <summary>
  ///   A complete page of the administration – the strip with the user menu on top, the navigation with the current page marked, the styles, the heading, the body and the
  ///   charting files after it (the page is registered with <see cref="AdminMenu.Register"/> when it is part of the navigation).
  /// </summary>
  public static string Layout(string productName, string productVersion, IReadOnlyList<AdminSitePage> navigation, AdminSiteTexts texts, string operatorName, string page, string title, string body, string nodeName, bool partOfDraritixCloud = false)
  {
    var _encoder = HtmlEncoder.Default;
    // A page is registered with the menu only when it is part of the navigation; a page not in it
    // renders but is not registered.
    var _registered = navigation.FirstOrDefault(_p => _p.Page == page);

    if (_registered is not null)
    {
      AdminMenu.Register(_registered.Href, body);
    }

    var _nav = AdminMenu.Nav(productName, navigation, page, "Admin");

    // An empty node name shows the name of the machine instead.
    var _node = nodeName.Length == 0 ? Environment.MachineName : nodeName;

    // Without a signed-in operator there is no user strip, and the navigation and the version are
    // left out below as well.
    var _strip = operatorName.Length == 0 ? string.Empty : CloudTheme.UserMenu(operatorName, null, "/admin/signout", _node, productVersion, DateTime.UtcNow, _code => null);

    return CloudTheme.AdminPage(productName, title, operatorName.Length == 0 ? string.Empty : _nav, operatorName, "<style>.tscroll{overflow-x:auto;max-width:100%}.tscroll:focus-visible{outline:2px solid var(--focus);outline-offset:2px}h1 .ver{font-size:.82rem;font-weight:400;color:var(--muted);white-space:nowrap;font-variant-numeric:tabular-nums;margin-left:.4em}.lead{color:var(--muted);margin:-.2rem 0 1rem}.updated{display:block;font-size:.82rem;line-height:1.5;color:var(--muted);margin:0 0 1rem}.period{display:flex;gap:6px;flex-wrap:wrap;margin:0 0 16px}.period a{white-space:nowrap;padding:4px 12px;border:1px solid var(--line-strong);text-decoration:none;color:var(--ink)}.period a[aria-current]{background:var(--button);border-color:var(--button);color:#fff}.figs{display:grid;grid-template-columns:repeat(auto-fill,minmax(160px,1fr));gap:12px;margin:0 0 16px}.fig{background:var(--surface);border:1px solid var(--line);padding:10px 12px}.fig .k{font-size:.82rem;color:var(--muted)}.fig .v{font-size:1.45rem;line-height:1.2;font-variant-numeric:tabular-nums;overflow-wrap:anywhere}.fig .d,.fig>div>span{font-size:.82rem;color:var(--muted)}.st{display:inline-flex;align-items:flex-start;gap:6px;font-weight:600;font-size:.82rem}.st::before{content:'';flex:none;width:10px;height:10px;margin-top:.35em;margin-top:calc((1lh - 10px) / 2);border-radius:50%;background:currentColor}.st.ok{color:var(--ok)}.st.warn{color:var(--warm-ink)}.st.bad{color:#c62828}@media(prefers-color-scheme:dark){.st.bad{color:#ff8a80}}.st.ico::before{display:none}.st.ico svg{flex:none;width:12px;height:12px;margin-top:.25em;margin-top:calc((1lh - 12px) / 2)}.st.run{color:var(--ok)}.st.fail{color:#c62828}@media(prefers-color-scheme:dark){.st.fail{color:#ff8a80}}.st.done{color:var(--muted);font-weight:400}.node.ended{opacity:.55}.cards{display:grid;grid-template-columns:repeat(auto-fill,minmax(360px,1fr));gap:16px;margin:0 0 16px}.card{background:var(--surface);border:1px solid var(--line);padding:10px 12px 6px;min-width:0}.card.wide{grid-column:1/-1}.cards>.period{grid-column:1/-1;margin:0}.cards>.group{grid-column:1/-1;margin:12px 0 0}.card h2,.card h3{font-size:1rem;font-weight:600;margin:0 0 6px;padding:0;border:0}.card .cv{position:relative;height:220px}.card details{font-size:.82rem;margin:4px 0}.card table{width:100%;font-size:.82rem}.card .empty{color:var(--muted);font-size:.88rem}.nodes{display:grid;grid-template-columns:repeat(auto-fill,minmax(420px,1fr));gap:16px;margin:0 0 8px}.node{border:1px solid var(--line);background:var(--surface);padding:10px 12px}.node h3{margin:0 0 6px;font-size:1rem}.kv{display:grid;grid-template-columns:max-content 1fr;gap:2px 14px;font-size:.88rem;margin:0}.kv dt{color:var(--muted)}.kv dd{margin:0;font-variant-numeric:tabular-nums;overflow-wrap:anywhere}.tag{display:inline-block;font-size:.75rem;padding:0 6px;border:1px solid var(--line-strong);margin-inline-start:6px;font-weight:600}.prog{display:inline-block;width:90px;height:8px;background:var(--tint);vertical-align:middle;margin-inline-end:6px}.prog i{display:block;height:100%;background:var(--brand)}.filters{display:flex;flex-wrap:wrap;gap:8px 12px;align-items:end;margin:0 0 12px;font-size:.85rem}.filters label{display:flex;flex-direction:column;gap:2px;color:var(--muted)}.filters input,.filters select{font:inherit;color:var(--field-ink);background:var(--field);border:1px solid var(--field-line);padding:4px 6px;min-width:120px}.btn,.filters button{font:inherit;background:var(--button);color:#fff;border:0;padding:5px 14px;text-decoration:none;display:inline-block;cursor:pointer}.btn:hover,.filters button:hover{background:var(--button-hover)}.btn[data-copied]::after{content:' \\2713'}.mono,td.mono{font-family:ui-monospace,SFMono-Regular,Menlo,Consolas,monospace;font-size:.8rem;overflow-wrap:anywhere}.lines td{padding:1px 6px}.lines td.msg{white-space:pre-wrap;overflow-wrap:anywhere}table.full{width:100%}.nw td{white-space:nowrap}th.cc,td.cc{text-align:center;white-space:nowrap;overflow-wrap:normal}th.nw,td.nw{white-space:nowrap;overflow-wrap:normal}.qh{position:relative;display:inline-block;width:16px;height:16px;margin-inline-start:5px;vertical-align:middle;cursor:help;background:url(\"data:image/svg+xml,%3Csvg id=%22Layer_1%22 xmlns=%22http://www.w3.org/2000/svg%22 xmlns:xlink=%22http://www.w3.org/1999/xlink%22 width=%2215.764%22 height=%2215.764%22 viewBox=%220 0 15.764 15.764%22 enable-background=%22new 0 0 15.764 15.764%22%3E%3Ccircle fill=%22%2347aff3%22 cx=%227.882%22 cy=%227.882%22 r=%227.882%22/%3E%3Cg%3E%3Cpath fill=%22%23fff%22 d=%22M8.931 3.657c0 .547-.411 1.003-1.064 1.003-.623.0-1.034-.456-1.034-1.003.0-.578.426-1.018 1.049-1.018C8.52 2.639 8.915 3.079 8.931 3.657zM6.939 13.125V5.724h1.870v7.401H6.939z%22/%3E%3C/g%3E%3C/svg%3E\") center/cover no-repeat;flex:none}.qh>span{position:absolute;inset-inline-start:26px;top:-10px;z-index:999;min-width:250px;max-width:360px;padding:10px;background:#74beef;color:#fff;border-radius:5px;box-shadow:2px 2px 0 #177dbf;font-size:.85rem;font-weight:400;line-height:1.4;text-align:start;text-transform:none;white-space:normal;opacity:0;visibility:hidden;transition:opacity .3s}.qh>span::after{content:'';position:absolute;inset-inline-start:-8px;top:15px;border-style:solid;border-color:transparent #74beef;border-width:5px 8px 5px 0}.qh:hover>span,.qh:focus>span{opacity:1;visibility:visible;transition:opacity .6s}p.sectionlead{margin:-4px 0 12px;color:var(--muted,inherit);font-size:.9rem;line-height:1.5}@media(max-width:640px){.cards,.nodes{grid-template-columns:1fr}.card.wide{grid-column:auto}}.fig .spark{display:block;width:100%;height:26px;margin-top:6px;color:var(--brand)}.fig .spark .ref{stroke:var(--line-strong)}.fig .below{overflow-wrap:anywhere}.fig .spark+.below{margin-top:4px}.kv .spark{display:block;width:100%;max-width:180px;height:20px;margin-top:2px;color:var(--brand)}pre.json{padding-left:calc(8px + 1.2ch)}pre.json .jo{position:relative;cursor:pointer;color:var(--link)}pre.json .jo:hover,pre.json .jo:focus-visible{outline:1px solid var(--focus);outline-offset:1px}pre.json .jo::before{content:'';position:absolute;left:calc(-1ch + 1px);top:50%;width:0;height:0;margin-top:-2px;border-left:3px solid transparent;border-right:3px solid transparent;border-top:4px solid var(--link)}pre.json .jz>.jo::before{margin-top:-3px;border-top:3px solid transparent;border-bottom:3px solid transparent;border-left:4px solid var(--link);border-right:0}pre.json .jx{display:none;color:var(--muted);font-style:italic;cursor:pointer}pre.json .jz>.jb{display:none}pre.json .jz>.jx{display:inline}pre.json .jk{color:var(--topic-ink)}pre.json .js{color:var(--ok)}pre.json .jn,pre.json .jl{color:var(--warm-ink)}pre.json .jp,pre.json .jc{color:var(--muted)}pre.json .je{color:var(--muted);font-style:italic;border:1px solid var(--line-strong);padding:0 4px}</style>" + ProductHeading(productName, operatorName.Length == 0 ? string.Empty : productVersion) + "<p>" + _encoder.Encode(texts.ReadOnly.In(L)) + " " + _encoder.Encode(T(texts.ThisNodePar1, _node)) + "</p>" + body + AdminCharts.Scripts(ASSETS_PATH), string.Empty, _strip, ASSETS_PATH, partOfDraritixCloud);
  }

  /// <summary>
  ///   The heading of a page – the name of the product, and its version behind it, set small and quiet. The build follows the version when the build of the entry assembly
  ///   can be read and its version is the one shown, else the version stands on its own.
  /// </summary>
  public static string ProductHeading(string productName, string productVersion)
  {
    var _encoder = HtmlEncoder.Default;

    if (productVersion.Length == 0)
    {
      return "<h1>" + _encoder.Encode(productName) + "</h1>";
    }

    var _assembly = System.Reflection.Assembly.GetEntryAssembly();

    // The build is shown only when the entry assembly has the version that is shown, so a build
    // number never ends up next to a version it does not belong to.
    var _build = _assembly is not null && NodeIdentity.VersionOf(_assembly) == productVersion
      ? NodeIdentity.BuildOf(_assembly)
      : string.Empty;

    // For example, version "5.2" with build "1234" reads "5.2 build 1234".
    var _shown = _build.Length == 0 ? productVersion : productVersion + " build " + _build;

    return "<h1>" + _encoder.Encode(productName) + " <small class=\"ver\" translate=\"no\">" + _encoder.Encode(_shown) + "</small></h1>";
  }

  /// <summary>A complete page of the administration in the current language of the reader, for the operator signed in.</summary>
  public Microsoft.AspNetCore.Http.IResult Frame(HttpContext http, string page, SiteText title, string body) => Html(Layout(AdminSignIn.OperatorName(http.User), page, title.In(L), body));

  /// <summary>Text of a complete page as an answer, as HTML.</summary>
  public static IResult Html(string html) => Results.Content(html, "text/html; charset=utf-8");

  /// <summary>
  ///   The SQL condition that limits rows to the processes of this product on this node and machine, with the parameters <c>@nodename</c> and <c>@machine</c>.
  /// </summary>
  public string ThisNode => ThisNodeOf(ProductCode);

  /// <summary>As <see cref="ThisNode"/>, for the processes of another product.</summary>
  public static string ThisNodeOf(string productCode) => "npr_id in (select p.id from cs_node_processes p where p.product_code = '" + productCode.Replace("'", "''", StringComparison.Ordinal) + "' and p.node_name = @nodename and p.machine_name = @machine)";

  /// <summary>The parameters of this node since a period is over.</summary>
  public Action<System.Data.Common.DbCommand> Since(AdminPageKit.Period period, int periodsBack = 0) => Since(period, NodeName, periodsBack);

  /// <summary>The parameters of a node since a period is over – one period back further by the periods given, for the comparison with the one coming.</summary>
  public static Action<System.Data.Common.DbCommand> Since(AdminPageKit.Period period, string nodeName, int periodsBack = 0)
  {
    // The end is taken once, when Since is called, so every command run with the same action
    // covers the same window.
    var _until = DateTime.UtcNow;

    return _c =>
    {
      // For example, a period of one day with periodsBack 1 gives since = now − 2 days and until =
      // now − 1 day, the day before the current one.
      AdminPageKit.Parameter(_c, "since", _until - period.Length * (periodsBack + 1));
      AdminPageKit.Parameter(_c, "until", _until - period.Length * periodsBack);
      AdminPageKit.Parameter(_c, "nodename", nodeName);
      // The machine is always the local one, even when another node name is given.
      AdminPageKit.Parameter(_c, "machine", Environment.MachineName);
    };
  }

  /// <summary>The time bucket of a period, in an expression of SQL for timestamps – by the hour where the period is bucketed by hour, else by the day.</summary>
  public static string Bucket(AdminPageKit.Period period, string column) => "date_trunc('" + (period.Bucket == "hour" ? "hour" : "day") + "', " + column + " at time zone 'UTC')";

  /// <summary>
  ///   The value of each time bucket of a statistic, so that a bucket without any record is there as a zero instead of not being there at all – summed, or the highest
  ///   value when <paramref name="max"/> is set.
  /// </summary>
  public static decimal[] PerBucket(IReadOnlyList<(DateTime Start, string Label)> buckets, IEnumerable<object?[]> rows, int bucketColumn, int valueColumn, bool max = false)
  {
    var _values = new decimal[buckets.Count];
    // Each bucket start maps to its position; two buckets with the same start make ToDictionary
    // throw.
    var _index = buckets.Select((_b, _i) => (_b.Start, _i)).ToDictionary(_p => _p.Start, _p => _p._i);

    foreach (var _row in rows)
    {
      // The value of a row is read as UTC whatever kind it carries, so it matches the bucket
      // starts; a row whose time is not a bucket start, or is not a DateTime, is dropped.
      if (_row[bucketColumn] is DateTime _start && _index.TryGetValue(DateTime.SpecifyKind(_start, DateTimeKind.Utc), out var _at))
      {
        // With max the highest value wins and starts from zero, so negative values never show;
        // otherwise the values are summed, e.g. rows 3 and 4 in one bucket give 7.
        _values[_at] = max ? Math.Max(_values[_at], AdminPageKit.Dec(_row[valueColumn])) : _values[_at] + AdminPageKit.Dec(_row[valueColumn]);
      }
    }

    return _values;
  }

  /// <summary>
  ///   One of the pages as a chart over time – a line per statistic, with its own table so a browser that cannot show the chart loses nothing. When there is nothing to
  ///   chart, the table is all there is.
  /// </summary>
  public string Chart(string id, SiteText title, string type, string[] labels, Draritix.Cloud.Shared.Models.ChartDataSet[] sets, AdminChartView view, bool wide = false, SiteText? help = null)
  {
    return Chart(id, title, type, labels, sets, view, Texts.ShowAsTable, Texts.NoData, wide, help);
  }

  /// <summary>
  ///   As <see cref="Chart(string, SiteText, string, string[], Draritix.Cloud.Shared.Models.ChartDataSet[], AdminChartView, bool, SiteText?)"/>,
  ///   with the texts of the table toggle and of an empty chart given explicitly.
  /// </summary>
  public static string Chart(string id, SiteText title, string type, string[] labels, Draritix.Cloud.Shared.Models.ChartDataSet[] sets, AdminChartView view, SiteText showAsTable, SiteText noData, bool wide = false, SiteText? help = null)
  {
    var _description = help is null ? null : T(help);

    var _data = new Draritix.Cloud.Shared.Models.ChartDashboardResponse(type, labels, sets, null);

    // A row per label, the label in its own column and one figure per statistic.
    var _columns = labels.Select((_l, _i) => new object?[] { _l }.Concat(sets.Select(_s => (object?)(_i < _s.Data.Length ? _s.Data[_i] : 0m))).ToArray());

    // The first column has no heading, because it holds the labels.
    var _table = AdminPageKit.RichTable(new[] { string.Empty }.Concat(sets.Select(_s => _s.Description ?? string.Empty)).ToArray(), _columns, "full", title.In(L));

    return AdminCharts.Chart(id, title.In(L), _data, view, _table, showAsTable.In(L), noData.In(L), wide, _description);
  }

  /// <summary>
  ///   The resources of this process over the horizon asked for – the CPU, the memory, the network, the disk, the runtime, the container and the connections – followed by
  ///   the free disk space and the exception types.
  /// </summary>
  public string ProcessResourceCharts(HttpContext http, IDictionary<string, string>? explanations = null) => ProcessResourceCharts(ProcessResourceHistory.HorizonOf(http), Texts.ShowAsTable, Texts.NoData, explanations);

  /// <summary>As <see cref="ProcessResourceCharts(HttpContext, IDictionary{string, string})"/> on an explicit horizon.</summary>
  public static string ProcessResourceCharts(ProcessResourceHistory.Horizon horizon, SiteText showAsTable, SiteText noData, IDictionary<string, string>? explanations = null)
  {
    static string Group(SiteText heading) => "<h2 class=\"group\">" + HtmlEncoder.Default.Encode(T(heading)) + "</h2>";

    var _points = ProcessResourceHistory.Series(horizon);
    // The label format follows the step and the length: a step under a minute shows seconds, a
    // horizon up to a day shows hours and minutes, a longer one adds day and month.
    var _time = horizon.Step < TimeSpan.FromMinutes(1) ? "HH:mm:ss" : horizon.Length <= TimeSpan.FromDays(1) ? "HH:mm" : "dd-MM HH:mm";
    var _labels = _points.Select(_p => _p.AtUtc.ToString(_time, CultureInfo.InvariantCulture)).ToArray();
    var _horizonLabel = T(HorizonLabel(horizon));
    var _heading = new StringBuilder();

    _heading.Append("<div class=\"period\" role=\"group\" aria-label=\"").Append(HtmlEncoder.Default.Encode(T(AdminPageKit.ProcessTexts.Horizon))).Append("\">");

    foreach (var _choice in ProcessResourceHistory.Horizons)
    {
      // Each choice links to the same page with only the horizon in the query, and the current
      // horizon is marked with aria-current.
      _heading.Append("<a href=\"?horizon=").Append(_choice.Code).Append('"').Append(_choice.Code == horizon.Code ? " aria-current=\"true\"" : string.Empty).Append('>').Append(HtmlEncoder.Default.Encode(T(HorizonLabel(_choice)))).Append("</a>");
    }

    _heading.Append("</div>");

    _heading.Append(Group(AdminPageKit.ProcessTexts.GroupProcess));
    _heading.Append(Lane("process-cpu", AdminPageKit.ProcessTexts.CpuChartPar1, AdminPageKit.ProcessTexts.CpuChartHelp, new[] { Set(AdminPageKit.ProcessTexts.CpuSeries, Series(_ => _.CpuPercent)) }, "%"));

    // One axis across both measures, so the working set and the managed heap read off the same scale – with bands towards the heap limit when one is known.
    var _heap = Mib(ProcessResourceHistory.HeapLimitBytes);
    // The highest of both memory series sets the top, zero when there are no points yet.
    var _maximum = _points.Select(_p => Math.Max(_p.WorkingSetMib, _p.ManagedHeapMib)).DefaultIfEmpty(decimal.Zero).Max();

    // Without a known heap limit the axis is left open; with one it reaches at least the limit,
    // with bands from 75 % and 90 % of it – a limit of 1000 MiB gives bands at 750 and 900 MiB.
    var _view = _heap == decimal.Zero
      ? new AdminChartView { Min = 0, AxisTitle = "MiB" }
      : new AdminChartView { Min = 0, Max = Math.Max(_heap, _maximum), AxisTitle = "MiB", Bands = new AdminChartBands("y", 0.75m * _heap, 0.9m * _heap) };

    // The limit is mentioned in the help only when it is known.
    var _limit = _heap == decimal.Zero ? null : T(AdminPageKit.ProcessTexts.HeapLimitPar1, AdminPageKit.Number(_heap));

    _heading.Append(Lane("process-memory", AdminPageKit.ProcessTexts.MemoryChartPar1, AdminPageKit.ProcessTexts.MemoryChartHelp, new[]
    {
      Set(AdminPageKit.ProcessTexts.WorkingSet, Series(_ => _.WorkingSetMib)), Set(AdminPageKit.ProcessTexts.ManagedHeap, Series(_ => _.ManagedHeapMib))
    }, "MiB", _view, _limit));

    _heading.Append(Lane("process-network", AdminPageKit.ProcessTexts.NetworkChartPar1, AdminPageKit.ProcessTexts.NetworkChartHelp, new[]
    {
      Set(AdminPageKit.ProcessTexts.Received, Series(_ => _.NetReceivedKibPerSecond)), Set(AdminPageKit.ProcessTexts.Sent, Series(_ => _.NetSentKibPerSecond))
    }, "KiB/s"));

    _heading.Append(Lane("process-disk", AdminPageKit.ProcessTexts.DiskChartPar1, AdminPageKit.ProcessTexts.DiskChartHelp, new[]
    {
      Set(AdminPageKit.ProcessTexts.Read, Series(_ => _.DiskReadKibPerSecond)), Set(AdminPageKit.ProcessTexts.Written, Series(_ => _.DiskWrittenKibPerSecond))
    }, "KiB/s"));

    _heading.Append(Lane("process-handles", AdminPageKit.ProcessTexts.HandlesChartPar1, AdminPageKit.ProcessTexts.HandlesChartHelp, new[]
    {
      Set(AdminPageKit.ProcessTexts.Handles, Series(_ => _.Runtime.Handles)), Set(AdminPageKit.ProcessTexts.Threads, Series(_ => _.Runtime.Threads))
    }, string.Empty));

    _heading.Append(Group(AdminPageKit.ProcessTexts.GroupRuntime));

    _heading.Append(Lane("process-gc", AdminPageKit.ProcessTexts.GcChartPar1, AdminPageKit.ProcessTexts.GcChartHelp, new[] { Set(AdminPageKit.ProcessTexts.GcSeries, Series(_ => _.GcPausePercent)) }, "%"));
    _heading.Append(Lane("process-collections", AdminPageKit.ProcessTexts.CollectionsChartPar1, AdminPageKit.ProcessTexts.CollectionsChartHelp, new[]
    {
      Set(AdminPageKit.ProcessTexts.Gen0, Series(_ => _.Runtime.Gen0PerMinute)), Set(AdminPageKit.ProcessTexts.Gen1, Series(_ => _.Runtime.Gen1PerMinute)), Set(AdminPageKit.ProcessTexts.Gen2, Series(_ => _.Runtime.Gen2PerMinute)), Set(AdminPageKit.ProcessTexts.AllocatedMibPerSecond, Series(_ => _.Runtime.AllocatedMibPerSecond))
    }, "/min", new AdminChartView { Min = 0, AxisTitle = "/min", SecondAxis = 3 }));
    _heading.Append(Lane("process-heap", AdminPageKit.ProcessTexts.HeapChartPar1, AdminPageKit.ProcessTexts.HeapChartHelp, new[]
    {
      Set(AdminPageKit.ProcessTexts.Gen0, Series(_ => _.Runtime.Gen0Mib)), Set(AdminPageKit.ProcessTexts.Gen1, Series(_ => _.Runtime.Gen1Mib)), Set(AdminPageKit.ProcessTexts.Gen2, Series(_ => _.Runtime.Gen2Mib)), Set(AdminPageKit.ProcessTexts.LargeObjectHeap, Series(_ => _.Runtime.LargeObjectHeapMib)), Set(AdminPageKit.ProcessTexts.PinnedObjectHeap, Series(_ => _.Runtime.PinnedObjectHeapMib)), Set(AdminPageKit.ProcessTexts.Fragmented, Series(_ => _.Runtime.FragmentedMib))
    }, "MiB"));
    _heading.Append(Lane("process-threadpool", AdminPageKit.ProcessTexts.ThreadPoolChartPar1, AdminPageKit.ProcessTexts.ThreadPoolChartHelp, new[]
    {
      Set(AdminPageKit.ProcessTexts.PoolThreads, Series(_ => _.Runtime.ThreadPoolThreads)), Set(AdminPageKit.ProcessTexts.PoolQueue, Series(_ => _.Runtime.ThreadPoolQueue)), Set(AdminPageKit.ProcessTexts.PoolCompletedPerSecond, Series(_ => _.Runtime.ThreadPoolCompletedPerSecond))
    }, string.Empty, new AdminChartView { Min = 0, SecondAxis = 2 }));
    _heading.Append(Lane("process-exceptions", AdminPageKit.ProcessTexts.ExceptionsChartPar1, AdminPageKit.ProcessTexts.ExceptionsChartHelp, new[]
    {
      Set(AdminPageKit.ProcessTexts.Exceptions, Series(_ => _.Runtime.ExceptionsPerSecond)), Set(AdminPageKit.ProcessTexts.LockContentions, Series(_ => _.Runtime.LockContentionsPerSecond))
    }, "/s"));

    // The container charts get labels only in cgroup v2 when at least one point has a throttling
    // figure; otherwise their labels are empty and they show as having no data.
    var _throttled = ProcessResourceHistory.InCgroupV2 && _points.Any(_p => _p.Runtime.ThrottledPercent is not null) ? _labels : Array.Empty<string>();

    _heading.Append(Group(AdminPageKit.ProcessTexts.GroupContainer));
    // A point without a throttling figure counts as zero.
    _heading.Append(Lane("process-throttling", AdminPageKit.ProcessTexts.ThrottlingChartPar1, AdminPageKit.ProcessTexts.ThrottlingChartHelp, new[] { Set(AdminPageKit.ProcessTexts.Throttled, Series(_ => _.Runtime.ThrottledPercent ?? 0m)) }, "%", ownLabels: _throttled));
    _heading.Append(Lane("process-memory-events", AdminPageKit.ProcessTexts.MemoryEventsChartPar1, AdminPageKit.ProcessTexts.MemoryEventsChartHelp, new[]
    {
      Set(AdminPageKit.ProcessTexts.MemoryHigh, Series(_ => _.Runtime.MemoryHighEvents ?? 0m)), Set(AdminPageKit.ProcessTexts.MemoryMax, Series(_ => _.Runtime.MemoryMaxEvents ?? 0m)), Set(AdminPageKit.ProcessTexts.OomKill, Series(_ => _.Runtime.OomKills ?? 0m))
    }, string.Empty, ownLabels: _throttled));

    // Per host the requests per minute are summed over the horizon and the open connections are
    // taken at their highest; hosts with neither are left out, ties go to more open connections
    // and then to the name, so the order is stable.
    var _topHosts = _points.SelectMany(_p => _p.Runtime.Hosts).GroupBy(_h => _h.Key, StringComparer.Ordinal).Select(_g => (_g.Key, Requests: _g.Sum(_h => _h.Value.RequestsPerMinute), Open: _g.Max(_h => _h.Value.OpenConnections))).Where(_h => _h.Requests > decimal.Zero || _h.Open > decimal.Zero).OrderByDescending(_h => _h.Requests).ThenByDescending(_h => _h.Open).ThenBy(_h => _h.Key, StringComparer.Ordinal).Take(6).Select(_h => _h.Key).ToArray();

    // Only the six busiest hosts get a line; without any host the charts per host show no labels.
    _heading.Append(Group(AdminPageKit.ProcessTexts.GroupConnections));
    _heading.Append(Lane("process-kestrel", AdminPageKit.ProcessTexts.KestrelChartPar1, AdminPageKit.ProcessTexts.KestrelChartHelp, new[]
    {
      Set(AdminPageKit.ProcessTexts.KestrelActive, Series(_ => _.Runtime.KestrelActive)), Set(AdminPageKit.ProcessTexts.KestrelQueued, Series(_ => _.Runtime.KestrelQueued)), Set(AdminPageKit.ProcessTexts.KestrelRejected, Series(_ => _.Runtime.KestrelRejectedPerMinute)), Set(AdminPageKit.ProcessTexts.TlsHandshakeMs, Series(_ => _.Runtime.TlsHandshakeMs))
    }, string.Empty, new AdminChartView { Min = 0, SecondAxis = 3 }));
    // Without a single busy host the labels are empty, so the chart shows as having no data
    // instead of an axis without lines.
    _heading.Append(Lane("process-http-duration", AdminPageKit.ProcessTexts.HttpDurationChartPar1, AdminPageKit.ProcessTexts.HttpDurationChartHelp, Hosts(_h => _h.AverageMs), "ms", ownLabels: _topHosts.Length == 0 ? Array.Empty<string>() : null));
    _heading.Append(Lane("process-http-connections", AdminPageKit.ProcessTexts.HttpConnectionsChartPar1, AdminPageKit.ProcessTexts.HttpConnectionsChartHelp, Hosts(_h => _h.OpenConnections), string.Empty, ownLabels: _topHosts.Length == 0 ? Array.Empty<string>() : null));
    _heading.Append(Lane("process-http-wait", AdminPageKit.ProcessTexts.HttpWaitChartPar1, AdminPageKit.ProcessTexts.HttpWaitChartHelp, new[]
    {
      Set(AdminPageKit.ProcessTexts.ConnectionWait, Series(_ => _.Runtime.HttpQueueMs)), Set(AdminPageKit.ProcessTexts.DnsLookup, Series(_ => _.Runtime.DnsMs))
    }, "ms"));

    _heading.Append(Group(AdminPageKit.ProcessTexts.GroupNow));

    // What holds now rather than over the horizon: the free disk space and the exception types.
    _heading.Append(FreeDiskSpaceCard(explanations));
    _heading.Append(ExceptionTypesCard(explanations));

    return _heading.ToString();

    decimal[] Series(Func<ProcessResourceHistory.Point, decimal> value) => _points.Select(value).ToArray();

    Draritix.Cloud.Shared.Models.ChartDataSet[] Hosts(Func<ProcessResourceHistory.HostPoint, decimal> value) => _topHosts.Select(_h =>
      new Draritix.Cloud.Shared.Models.ChartDataSet(_h, _points.Select(_p => _p.Runtime.Hosts.TryGetValue(_h, out var _point) ? value(_point) : decimal.Zero).ToArray())).ToArray();

    string Lane(string id, SiteText titlePar1, SiteText help, Draritix.Cloud.Shared.Models.ChartDataSet[] sets, string axisTitle, AdminChartView? view = null, string? more = null, string[]? ownLabels = null)
    {
      // The title names the horizon; the help explains the horizon too.
      var _titlePar1 = T(titlePar1, _horizonLabel);
      // The help of a lane is its own text, the extra note when there is one, and the explanation
      // of the horizon, in that order.
      var _help = T(help) + (more is null ? string.Empty : " " + more) + " " + T(AdminPageKit.ProcessTexts.HorizonHelp);
      // Own labels replace those of the horizon, so an empty array leaves the lane without labels.
      var _laneLabels = ownLabels ?? _labels;

      if (explanations is not null)
      {
        // Explanations are keyed by the title; a later lane with the same title replaces an
        // earlier one.
        explanations[_titlePar1] = _help;
      }

      return AdminCharts.Chart(id, _titlePar1, new Draritix.Cloud.Shared.Models.ChartDashboardResponse(
        "line",
        _laneLabels,
        sets,
        null), view ?? new AdminChartView { Min = decimal.Zero, AxisTitle = axisTitle }, AdminPageKit.RichTable(
        new[] { string.Empty }.Concat(sets.Select(_s => _s.Description ?? string.Empty)).ToArray(),
        _laneLabels.Select((_l, _i) => new object?[] { _l }.Concat(sets.Select(_s => (object?)(_i < _s.Data.Length ? _s.Data[_i] : decimal.Zero))).ToArray()),
        "full", _titlePar1),
        T(showAsTable), T(noData), false, _help);
    }
  }

  private static string FreeDiskSpaceCard(IDictionary<string, string>? explanations)
  {
    var _rows = new List<object?[]>();
    // Roots already shown are remembered, so folders on the same drive give one row, labelled with
    // the first folder of the list.
    var _mounted = new HashSet<string>(StringComparer.Ordinal);
    var _places = new[]
    {
      (AdminPageKit.ProcessTexts.TemporaryFolder, Path.GetTempPath()),
      (AdminPageKit.ProcessTexts.ApplicationFolder, AppContext.BaseDirectory),
      (AdminPageKit.ProcessTexts.WorkingFolder, Environment.CurrentDirectory)
    };

    foreach (var (_folder, _path) in _places)
    {
      if (DriveOf(_path) is { } _drive && _mounted.Add(_drive.RootDirectory.FullName))
      {
        // Sizes are shown in GiB, 1073741824 bytes being one, e.g. 53687091200 bytes read as 50.0.
        var _size = Math.Round(_drive.TotalSize / 1073741824m, 1);
        var _free = Math.Round(_drive.AvailableFreeSpace / 1073741824m, 1);
        // A drive with a total size of zero counts as 0 % free.
        var _percent = _drive.TotalSize == 0 ? decimal.Zero : Math.Round(100m * _drive.AvailableFreeSpace / _drive.TotalSize, 1);
        // Under 10 % free is shown red, under 20 % orange, anything else green; 15.3 % reads
        // orange.
        var _state = _percent < 10 ? "bad" : _percent < 20 ? "warn" : "ok";

        // The cell begins with the state marker, the same one StateCell writes, so the table
        // colours the percentage.
        _rows.Add(new object?[] { T(_folder), _path, _drive.RootDirectory.FullName, _free, _size, "\u0001" + _state + ":" + _percent.ToString("0.0", CultureInfo.InvariantCulture) });
      }
    }

    var _title = T(AdminPageKit.ProcessTexts.FreeDiskSpace);
    var _help = T(AdminPageKit.ProcessTexts.FreeDiskSpaceHelp);

    if (explanations is not null)
    {
      explanations[_title] = _help;
    }

    return AdminCharts.TableCard(_title, AdminPageKit.RichTable(new[] { T(AdminPageKit.ProcessTexts.Folder), T(AdminPageKit.ProcessTexts.Path), T(AdminPageKit.ProcessTexts.Mount), T(AdminPageKit.ProcessTexts.FreeGib), T(AdminPageKit.ProcessTexts.SizeGib), T(AdminPageKit.ProcessTexts.FreePercent) }, _rows, "full"), false, _help);
  }

  private static DriveInfo? DriveOf(string path)
  {
    try
    {
      var _full = Path.GetFullPath(path);

      // Of all ready drives whose root starts the path, the one with the longest root wins, so
      // "/data/app" falls under "/data" rather than "/"; on Windows the comparison ignores case.
      return DriveInfo.GetDrives().Where(_d => _d.IsReady && _full.StartsWith(_d.RootDirectory.FullName, OperatingSystem.IsWindows() ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)).OrderByDescending(_d => _d.RootDirectory.FullName.Length).FirstOrDefault();
    }
    catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or ArgumentException)
    {
      // A path or drive that cannot be read has no drive to show.
      return null; // A path or drive that cannot be read has no drive to show.
    }
  }

  private static string ExceptionTypesCard(IDictionary<string, string>? explanations)
  {
    // The title carries the number of exceptions since the start, while the table lists only the
    // ten most frequent types.
    var _title = T(AdminPageKit.ProcessTexts.ExceptionTypesPar1, AdminPageKit.Number(ProcessResourceHistory.ExceptionsSinceStart));
    var _help = T(AdminPageKit.ProcessTexts.ExceptionTypesHelp);

    if (explanations is not null)
    {
      explanations[_title] = _help;
    }

    return AdminCharts.TableCard(_title, AdminPageKit.RichTable(new[] { T(AdminPageKit.ProcessTexts.ExceptionType), T(AdminPageKit.ProcessTexts.Count) }, ProcessResourceHistory.ExceptionTypes(10).Select(_t => new object?[] { _t.Item1, _t.Item2 }), "full"), false, _help);
  }

  /// <summary>
  /// An unknown code is labelled as the last 15 minutes.
  /// </summary>
  private static SiteText HorizonLabel(ProcessResourceHistory.Horizon horizon) => horizon.Code switch
  {
    "1h" => AdminPageKit.ProcessTexts.LastHour,
    "24h" => AdminPageKit.ProcessTexts.Last24Hours,
    "7d" => AdminPageKit.ProcessTexts.Last7Days,
    "30d" => AdminPageKit.ProcessTexts.Last30Days,
    _ => AdminPageKit.ProcessTexts.Last15Minutes
  };

  /// <summary>One series of a graph in the language of the page it is drawn on, a stack of its own when one is given.</summary>
  public static Draritix.Cloud.Shared.Models.ChartDataSet Set(SiteText description, decimal[] data, string? stack = null) =>
    new(description.In(L), data) { Stack = stack };

  /// <summary>The share of a total, in the notation of the numbers of the pages – a dash when there is none to relate it to.</summary>
  public static string Percent(decimal part, decimal total) =>
    total == 0 ? "-" : (100m * part / total).ToString("0.0", CultureInfo.InvariantCulture) + " %";

  /// <summary>
  ///   The share of a total in percents, rounded to one decimal. Nothing where there is nothing to relate it to, not zero.
  /// </summary>
  public static decimal? PercentValue(decimal part, decimal total) =>
    total == 0 ? null : Math.Round(100m * part / total, 1, MidpointRounding.AwayFromZero);

  /// <summary>A heading of an answer in the language of the reader, with an optional short explanation under it.</summary>
  public static string Heading(SiteText text, SiteText? explanation = null) => "<h2>" + HtmlEncoder.Default.Encode(text.In(L)) + "</h2>" + AdminPageKit.SectionLead(explanation?.In(L));

  /// <summary>
  ///   The lead of an answer – what the report contains, in the language the reader has chosen.
  /// </summary>
  public static string Lead(SiteText text, params object[] values) => "<p class=\"lead\">" + HtmlEncoder.Default.Encode(T(text, values)) + "</p>";

  /// <summary>
  ///   A notice when the collection in memory started after the start of the period asked for, so that its numbers cover less than the period.
  /// </summary>
  public static string SinceNotice(MemoryMonitoringStore? memory, DateTime sinceUtc, SiteText text)
  {
    // The notice names the start of collection only when that start lies after the beginning of
    // the period asked for; with no store in memory nothing is said.
    return memory is not null && memory.StartedUtc > sinceUtc ? Lead(text, AdminPageKit.Seconds(memory.StartedUtc)) : string.Empty;
  }

  /// <summary>
  ///   A notice that there is no database behind the statistics; empty when there is one.
  /// </summary>
  public string NoDatabaseNotice() => Host.HasDatabase ? string.Empty : "<p class=\"lead\">" + HtmlEncoder.Default.Encode(T(Texts.NoDatabase)) + "</p>";

  /// <summary>
  ///   A cell with a word and the state it says, so that the pages colour it – green for what needs nothing, orange for what might, red for what must be done about.
  ///   Without a known state the cell holds just the word.
  /// </summary>
  public static string StateCell(AdminState state, string word)
  {
    var _token = state switch
    {
      AdminState.Ok => "ok",
      AdminState.Warning => "warn",
      AdminState.Bad => "bad",
      _ => null
    };

    return _token is null ? word : "\u0001" + _token + ":" + word;
  }

  /// <summary>A snapshot of a page as formatted JSON, with a copy button for it.</summary>
  public static string CopyAsJson(object snapshot, IReadOnlyDictionary<string, string>? explanations = null)
  {
    // With explanations, they are added to the snapshot object under "Explanations".
    string _json;

    // Explanations are added only when there are some and the snapshot serialises to a JSON
    // object; any other snapshot is serialised as it is, without them.
    if (explanations is not null && explanations.Count > 0 && System.Text.Json.JsonSerializer.SerializeToNode(snapshot, AdminPageKit.SnapshotJson) is JsonObject _own)
    {
      // The key "Explanations" replaces a property of that name in the snapshot.
      _own["Explanations"] = System.Text.Json.JsonSerializer.SerializeToNode(explanations, AdminPageKit.SnapshotJson);
      _json = _own.ToJsonString(AdminPageKit.SnapshotJson);
    }
    else
    {
      _json = System.Text.Json.JsonSerializer.Serialize(snapshot, AdminPageKit.SnapshotJson);
    }

    return "<p><button type=\"button\" class=\"btn\" data-copy=\"snapshot\">" + HtmlEncoder.Default.Encode(AdminMonitoringPages.Texts.CopyAsJson.In(L)) + "</button></p>" + AdminPageKit.Snapshot(_json);
  }

  /// <summary>The state and execution options for an answer of the administration.</summary>
  public static (GlobalState Global, ExecutionOptions Options) OwnerOf(HttpContext http) { var _global = GlobalState.ForMethod(nameof(AdminSite)); return (_global, AspNetCoreHelper.GetExecutionOptions(_global, http)); }

  /// <summary>How many entries a sequence carries.</summary>
  public static int EntriesOf(System.Collections.IEnumerable? entries) { var _count = 0; if (entries is not null) { foreach (var _entry in entries) { _count++; } } return _count; }

  /// <summary>
  ///   How many mebibytes a number of bytes is, rounded to whole mebibytes.
  /// </summary>
  public static decimal Mib(long bytes) => Math.Round(bytes / 1048576m);

  // The position of the standard pages in the navigation, so that a product does not have to repeat the order: its own pages are placed between them.

  /// <summary>The pages in front of those of the product.</summary>
  public static IReadOnlyList<string> LeadingPages { get; } = ["dashboard", "activity"];

  /// <summary>The pages after those of the product, in their order.</summary>
  public static IReadOnlyList<string> TrailingPages { get; } = ["defences", "dependencies", "monitoring", "configuration", "events", "trace"];
}
