using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// Class of resource a request asks for, as far as the headers say.
/// </summary>
public enum RequestResourceKind
  {
  /// <summary>Nothing and an HTML page.</summary>
  Page,

  /// <summary>Stylesheets, scripts and other dependencies of a page.</summary>
  Asset,

  /// <summary>JSON, XML and OData.</summary>
  Api
  }
