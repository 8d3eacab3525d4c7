using System;
using System.Drawing;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Helpers on how the solution presents itself as a host.
/// </summary>
public static class HostAppearance
{
  /// <summary>
  /// Gets the product name used when the host executable cannot provide one.
  /// </summary>
  public const string DefaultProductName = "Draritix Studio";

  /// <summary>
  /// Gets the product name of the host executable;
  /// falls back to <see cref="DefaultProductName"/>.
  /// </summary>
  public static string GetProductName()
  {
    string productName;

    try
    {
      // MainModule can throw for processes without access rights; the catch below turns any such
      // failure into the default name.
      System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(
        System.Diagnostics.Process
          .GetCurrentProcess()
          .MainModule!.FileName);

      // A blank product name counts as missing and falls back to the default.
      if (!string.IsNullOrWhiteSpace(versionInfo.ProductName))
      {
        productName = versionInfo.ProductName.Trim();

        return productName;
      }
    }
    catch (Exception)
    {
      // host executable metadata not available: use the default.
    }

    return HostAppearance.DefaultProductName;
  }

  /// <summary>
  /// Gives the form the icon of its owner or parent, or of the host executable.
  /// </summary>
  /// <param name="form">
  /// form to receive the icon
  /// </param>
  /// <param name="parentGlobalState">
  /// optional global state whose owner may carry the icon
  /// </param>
  public static void ApplyIcon(
    System.Windows.Forms.Form form,
    GlobalState parentGlobalState)
  {
    try
    {
      // The order of precedence is the owning form, then the form of the global state's owner
      // control, then the icon of the executable.
      System.Windows.Forms.Form owner = form.Owner;

      if (owner?.Icon != null)
      {
        form.Icon = owner.Icon;
        return;
      }

      // The owner control may be any control, so its containing form supplies the icon.
      if (parentGlobalState?.WindowsFormsOwner is System.Windows.Forms.Control ownerControl
          && ownerControl.FindForm() is System.Windows.Forms.Form ownerForm
          && ownerForm.Icon != null)
      {
        form.Icon = ownerForm.Icon;
        return;
      }

      string fileName = System.Diagnostics.Process
        .GetCurrentProcess()
        .MainModule?.FileName;

      if (!string.IsNullOrEmpty(fileName))
      {
        // ExtractAssociatedIcon returns the icon Windows shows for the file, which may be a
        // generic icon when the executable has none.
        form.Icon = Icon.ExtractAssociatedIcon(fileName);
      }
    }
    catch (Exception)
    {
      // extraction failures only leave the window without the host icon.
    }
  }
}
