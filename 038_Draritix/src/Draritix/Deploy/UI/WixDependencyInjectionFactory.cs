using System;
using WixSharp.UI.Forms;

namespace Draritix.Deploy.UI;

/// <summary>
/// Usage in e.g. a Designer generated file or a behaviors file when using Windows forms within e.g. Visual Studio:
/// <code><![CDATA[
/// static ExampleForm()
/// {
///    WixDependencyInjectionFactory.SetFactory(managedForm => new WixLiveDependencyInjection(managedForm));
/// }
/// ]]></code>
/// </summary>
public static class WixDependencyInjectionFactory
{
  /// <summary>
  /// Null means no factory was set, so Resolve falls back to the live implementation.
  /// </summary>
  static Func<ManagedForm, IWixDependencyInjection> _factory;

  /// <summary>
  /// Passing null restores the default live implementation. The factory is shared by every form in
  /// the process.
  /// </summary>
  public static void SetFactory(Func<ManagedForm, IWixDependencyInjection> factory)
  {
    _factory = factory;
  }

  public static IWixDependencyInjection Resolve(ManagedForm managedForm)
  {
    return _factory == null ? new WixLiveDependencyInjection(managedForm) : _factory(managedForm);
  }
}
