namespace Draritix.Office.Starter
{
  using System;
  using Microsoft.Office.Tools;
  using Microsoft.Office.Tools.Ribbon;

  /// <summary>
  /// The add-in that Office loads. It hands the host's factory and services to the AddInLoader,
  /// which starts the add-in named in startup.json, and forwards the ribbons and the shutdown to it.
  /// </summary>
  public sealed class ThisAddIn : AddInBase
  {
    private readonly object factory;
    private readonly IServiceProvider serviceProvider;
    private readonly AddInLoader loader = new AddInLoader();

    public ThisAddIn( object factory, IServiceProvider serviceProvider )
      : base( factory, serviceProvider )
    {
      this.factory = factory;
      this.serviceProvider = serviceProvider;
    }

    protected override void Initialize()
    {
      base.Initialize();
      loader.InitializeAddIn( factory, serviceProvider );
    }

    protected override IRibbonExtension[] CreateRibbonObjects()
    {
      return loader.CreateRibbonObjects();
    }

    protected override void OnShutdown()
    {
      loader.ForwardShutdown();
      base.OnShutdown();
    }
  }
}
