/*
 * Base of every dashboard card: the name, CSS class, link, partial view name and model a page
 * needs to render it, under a fixed Id.
 */
using System;

namespace Draritix.Cloud.Shared.Models;

public abstract class DashboardItem
{
  private readonly string _id;

  /// <summary>
  /// A fresh GUID in N format, 32 hex digits without hyphens, set before any derived constructor
  /// body runs so those constructors can copy it.
  /// </summary>
  public DashboardItem() => _id = Guid.NewGuid().ToString("N");

  public string Id => _id;

  public string? Name
  {
    get;

    set;
  }

  public string? CssClass
  {
    get;

    set;
  }

  public string? Url
  {
    get;

    set;
  }

  public string? PartialName
  {
    get;

    set;
  }

  public object? PartialModel
  {
    get;

    set;
  }

  public string? MessageCode
  {
    get;
    protected set;
  }

  public abstract string DashboardTypeCssClass
  {
    get;
  }
}
